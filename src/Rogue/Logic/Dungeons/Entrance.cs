using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Entrance : Tile
	{
		// ==========================================================================
		public Entrance(XMLNode node)
			: base(TileType.Entrance)
		{
			fromXMLNode(node);
		}
	}
}
