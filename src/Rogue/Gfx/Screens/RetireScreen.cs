using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The screen that retires the current hero, opened from the menu screen.
	/// </summary>
	public class RetireScreen : LayerAnim
	{
		public RetireScreen(string version) : base("RetireScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
		}
	}
}
