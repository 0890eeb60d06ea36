using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Anims
{
	/// <summary>
	/// The title shown at the top of the login, loading, menu, account and password screens.
	/// </summary>
	public class TitleAnim : LayerAnim
	{
		public TitleAnim(string version) : base("TitleAnim", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			ImageAnim title = new ImageAnim("GameTitle", "rogue/images/interface/gameTitle", 0, 16, AnimObject.Align.Top);
			addChild(title);

			// The version sits right under the title image, the way the copyright line sits under
			// the logo.
			TextAnim versionLabel = new TextAnim("VersionLabel", 0, -28, version, FontDefines.DEFAULT_FONT, 20, AnimObject.Align.Bottom);
			versionLabel.setTintColor(ColorDefines.ORANGE);
			title.addChild(versionLabel);
		}
	}
}
