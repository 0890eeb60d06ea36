/*
 * A contract giving the Item a tile yields, how many of it, and a removeTileAfterLooting flag.
 */
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{

	public interface Lootable
	{
		Item getLootableItem();
		int getLootableItemCount();

		bool removeTileAfterLooting();
	}

}
