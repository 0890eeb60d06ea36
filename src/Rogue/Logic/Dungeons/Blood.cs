using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Blood : Tile
	{
		// ==========================================================================
		public Blood()
			: base(TileType.Blood)
		{
		}

		// --------------------------------------------------------------------------
		public Blood(XMLNode node)
			: base(TileType.Blood)
		{
			fromXMLNode(node);
		}
	}
}
