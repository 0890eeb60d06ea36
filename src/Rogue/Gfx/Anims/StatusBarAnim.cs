using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Anims
{
	/// <summary>
	/// The hero's status texts on the game screen.
	/// </summary>
	public class StatusBarAnim : LayerAnim
	{
		public StatusBarAnim() : base("StatusBarAnim", 0, 0, LayerType.Point, AnimObject.Align.Center)
		{
		}
	}
}
