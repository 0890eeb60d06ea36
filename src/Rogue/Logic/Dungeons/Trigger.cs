using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Trigger : Tile, Usable, Triggerable
	{
		// ==========================================================================
		public Trigger(XMLNode node)
			: base(TileType.Trigger)
		{
			fromXMLNode(node);
		}
	}
}
