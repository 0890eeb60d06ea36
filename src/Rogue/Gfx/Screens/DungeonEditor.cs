using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editor build's screen for painting dungeon maps and test-playing them.
	/// </summary>
	public class DungeonEditor : LayerAnim
	{
		public DungeonEditor() : base("DungeonEditor", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
		}
	}
}
