using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Gate : Tile
	{
		// ==========================================================================
		public Gate(XMLNode node)
			: base(TileType.Gate)
		{
			fromXMLNode(node);
		}
	}
}
