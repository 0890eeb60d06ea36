using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Extra : Tile
	{
		// ==========================================================================
		public Extra(XMLNode node)
			: base(TileType.Extra)
		{
			fromXMLNode(node);
		}
	}
}
