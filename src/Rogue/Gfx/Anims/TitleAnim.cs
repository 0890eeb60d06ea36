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
		}
	}
}
