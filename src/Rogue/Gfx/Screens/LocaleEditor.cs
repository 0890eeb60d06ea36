using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editor build's screen for editing the localized strings.
	/// </summary>
	public class LocaleEditor : LayerAnim
	{
		public LocaleEditor() : base("LocaleEditor", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			// Hidden until Main/Rogue.cs shows it; it checks isVisible to route Return.
			setVisible(false);
		}
	}
}
