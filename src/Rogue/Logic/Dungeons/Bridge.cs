using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Bridge : Tile, Triggerable
	{
		// ==========================================================================
		public Bridge(XMLNode node)
			: base(TileType.Bridge)
		{
			fromXMLNode(node);
		}
	}
}
