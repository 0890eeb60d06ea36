using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Trap : Tile, Usable, Snareable
	{
		// ==========================================================================
		public Trap()
			: base(TileType.Trap)
		{
		}

		// --------------------------------------------------------------------------
		public Trap(int subtype)
			: base(TileType.Trap)
		{
			setSubType(subtype);
		}

		// --------------------------------------------------------------------------
		public Trap(XMLNode node)
			: base(TileType.Trap)
		{
			fromXMLNode(node);
		}
	}
}
