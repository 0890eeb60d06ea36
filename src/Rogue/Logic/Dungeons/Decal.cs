using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Decal : Tile
	{
		// ==========================================================================
		public Decal(int subtype)
			: base(TileType.Decal)
		{
			setSubType(subtype);
		}

		// --------------------------------------------------------------------------
		public Decal(XMLNode node)
			: base(TileType.Decal)
		{
			fromXMLNode(node);
		}
	}
}
