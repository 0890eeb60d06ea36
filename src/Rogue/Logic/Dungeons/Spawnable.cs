/*
 * A contract that supplies a spawn Creature and a spawnAlways flag, with hooks called on tile
 * entry and at end of turn.
 */
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Dungeons
{

	public interface Spawnable
	{
		Creature getSpawn();
		bool spawnAlways();

		void handleTileEntry();
		void handleEndOfTurn();
	}
}
