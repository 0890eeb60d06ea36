/*
 * Tile kinds in alphabetical order from Blood 0 to Trigger 22, with SFXTile placed after them at
 * 23.
 */
namespace Rogue.Logic.Dungeons
{

	public enum TileType
	{
	// Support
		Blood,
		Boulder,
		Bridge,
		Coffin,
		Decal,
		Door,
		Entrance,
		 Extra,
		  Gate,
		 Grave,
		  Lamp,
		 Lever,
		Pillar,
		Portal,
		Puzzle,
		Shroom,
		  Sign,
		Spawner,
		Storage,
		 Torch,
		Trainer,
		  Trap,
		Trigger,

		SFXTile
	}

}
