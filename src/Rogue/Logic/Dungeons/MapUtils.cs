namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public static class MapUtils
	{
	}
}
