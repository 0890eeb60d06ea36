/*
 * A contract with a single consume call that takes the Creature and returns a bool.
 */
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Items
{

	public interface Consumable
	{
		bool consume(Creature creature);
	}

}
