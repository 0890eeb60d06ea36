using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Door : Tile, Usable, Breakable
	{
		// ==========================================================================
		public Door(XMLNode node)
			: base(TileType.Door)
		{
			fromXMLNode(node);
		}
	}
}
