using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Boulder : Tile, Movable
	{
		// ==========================================================================
		public Boulder()
			: base(TileType.Boulder)
		{
		}

		// --------------------------------------------------------------------------
		public Boulder(XMLNode node)
			: base(TileType.Boulder)
		{
			fromXMLNode(node);
		}
	}
}
