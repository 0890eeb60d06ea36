/*
 * Map kinds with implicit values, CellMap at 0 through Random at 6.
 */
namespace Rogue.Logic.Dungeons
{

	public enum MapType
	{
	// Runtime
		 CellMap,
		  Cavern,
		    Mine,
		    Maze,
		 Vendor,
		 Custom,
		 Random,
	}

}
