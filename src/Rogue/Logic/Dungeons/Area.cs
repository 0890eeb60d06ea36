using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Area
	{
		// ==========================================================================
		public Area(XMLNode node)
		{
		}
	}
}
