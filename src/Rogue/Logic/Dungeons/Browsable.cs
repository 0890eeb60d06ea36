/*
 * A contract that exposes a list of Items, its count, and a removeItem that returns a bool.
 */
using System.Collections.Generic;

using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{

	public interface Browsable
	{
		int getItemCount();
		List<Item> getItems();

		bool removeItem(Item item);
	}

}
