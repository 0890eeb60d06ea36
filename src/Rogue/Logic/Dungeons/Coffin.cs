using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Coffin : Tile
	{
		// ==========================================================================
		public Coffin(XMLNode node)
			: base(TileType.Coffin)
		{
			fromXMLNode(node);
		}
	}
}
