/*
 * A contract reporting whether an item is cookable and which Item it becomes.
 */
namespace Rogue.Logic.Items
{

	public interface Cookable
	{
		bool isCookable();
		Item getCookedItem();
	}

}
