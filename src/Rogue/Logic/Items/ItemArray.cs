using System;
using System.Collections.Generic;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Dungeons;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// A grid of items, such as a backpack, a stash or a merchant's wares. Each item takes
	/// getWidth() x getHeight() cells from its temp location, its top-left cell; items never
	/// overlap. The flag of the getFirst calls skips cursed items when true.
	/// </summary>
	public class ItemArray : Extensible
	{
		private int hrzTiles;
		private int vrtTiles;
		private List<Item> items = new List<Item>();

		public ItemArray(int hrzTiles, int vrtTiles)
		{
			this.hrzTiles = hrzTiles;
			this.vrtTiles = vrtTiles;
		}

		public ItemArray(XMLNode node)
		{
			fromXMLNode(node);
		}

		/// <summary>
		/// The items are children of the element, each at its temp location.
		/// </summary>
		public XMLTree toXMLTree()
		{
			XMLTree tree = new XMLTree("<itemarray" + XMLAttribute.toString("width", hrzTiles) + XMLAttribute.toString("height", vrtTiles) + "/>");
			foreach (Item item in items)
			{
				tree.getRoot().addChild(item.toXMLTree().getRoot());
			}
			return tree;
		}

		public void fromXMLNode(XMLNode node)
		{
			items.Clear();
			if (node != null)
			{
				if (node.getAttribute("width") != null)
					hrzTiles = node.getIntAttribute("width");
				if (node.getAttribute("height") != null)
					vrtTiles = node.getIntAttribute("height");
				for (XMLNode child = node.getChild(); child != null; child = child.getNext())
				{
					if (Item.isSubClass(child.getName()))
						items.Add(Item.createSubClass(child));
				}
			}
		}

		public int getWidth()
		{
			return hrzTiles;
		}

		public int getHeight()
		{
			return vrtTiles;
		}

		public int getItemCount()
		{
			return items.Count;
		}

		/// <summary>
		/// Null for an index out of range, such as -1 from getItemIndex.
		/// </summary>
		public Item getItem(int index)
		{
			return index >= 0 && index < items.Count ? items[index] : null;
		}

		/// <summary>
		/// The item covering the cell, or null.
		/// </summary>
		public Item getItem(int x, int y)
		{
			return getItem(getItemIndex(x, y));
		}

		public int getItemIndex(int x, int y)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Item item = items[i];
				if (x >= item.getTempX() && x < item.getTempX() + item.getWidth() && y >= item.getTempY() && y < item.getTempY() + item.getHeight())
					return i;
			}
			return -1;
		}

		public bool contains(Item item)
		{
			return items.Contains(item);
		}

		/// <summary>
		/// True if an item of that name, and of that sub type unless it is -1, is held.
		/// </summary>
		public bool contains(string name, int subType = -1)
		{
			foreach (Item item in items)
			{
				if (item.getName() == name && (subType < 0 || item.getSubType() == subType))
					return true;
			}
			return false;
		}

		/*===============
		 * Placing
		 ===============*/
		public bool isVacantLocation(int x, int y, int width, int height)
		{
			return isVacantLocationIgnoringItem(x, y, width, height, null);
		}

		/// <summary>
		/// True if the area lies in the grid and no item but the ignored one covers it.
		/// </summary>
		public bool isVacantLocationIgnoringItem(int x, int y, int width, int height, Item itemToIgnore)
		{
			if (x < 0 || y < 0 || x + width > hrzTiles || y + height > vrtTiles)
				return false;
			foreach (Item item in items)
			{
				if (item != itemToIgnore && x < item.getTempX() + item.getWidth() && item.getTempX() < x + width
					&& y < item.getTempY() + item.getHeight() && item.getTempY() < y + height)
					return false;
			}
			return true;
		}

		public Location getVacantLocation(Item item)
		{
			return getVacantLocationIgnoringItem(item.getWidth(), item.getHeight(), null);
		}

		public Location getVacantLocation(int width, int height)
		{
			return getVacantLocationIgnoringItem(width, height, null);
		}

		public Location getVacantLocationIgnoringItem(Item item, Item itemToIgnore)
		{
			return getVacantLocationIgnoringItem(item.getWidth(), item.getHeight(), itemToIgnore);
		}

		/// <summary>
		/// The first free area, searched column by column from the left, or null.
		/// </summary>
		private Location getVacantLocationIgnoringItem(int width, int height, Item itemToIgnore)
		{
			for (int x = 0; x + width <= hrzTiles; x++)
			{
				for (int y = 0; y + height <= vrtTiles; y++)
				{
					if (isVacantLocationIgnoringItem(x, y, width, height, itemToIgnore))
						return new Location(x, y);
				}
			}
			return null;
		}

		public bool addItem(Item item)
		{
			return addItem(item, true);
		}

		/// <summary>
		/// Without relocate the item keeps its temp location when that is free. False when no
		/// room is found.
		/// </summary>
		public bool addItem(Item item, bool relocate)
		{
			if (item == null || items.Contains(item))
				return false;
			if (relocate || !isVacantLocation(item.getTempX(), item.getTempY(), item.getWidth(), item.getHeight()))
			{
				Location location = getVacantLocation(item);
				if (location == null)
					return false;
				item.setTempLocation(location.x, location.y);
			}
			items.Add(item);
			return true;
		}

		/// <summary>
		/// Puts the item at the cell and gives back the item that was there, which is taken out,
		/// or null.
		/// </summary>
		public Item setItem(Item item, int x, int y)
		{
			Item prev = getItem(x, y);
			if (prev != null && prev != item)
				items.Remove(prev);
			item.setTempLocation(x, y);
			if (!items.Contains(item))
				items.Add(item);
			return prev != item ? prev : null;
		}

		public bool removeItem(Item item)
		{
			return items.Remove(item);
		}

		public Item removeItem(int index)
		{
			Item item = getItem(index);
			if (item != null)
				items.RemoveAt(index);
			return item;
		}

		public void removeAllItems()
		{
			items.Clear();
		}

		/// <summary>
		/// Lays the items out again by type, name and size. Items that no longer fit are left out
		/// and added to lostItems; false if there were any.
		/// </summary>
		public bool sortItems(List<Item> lostItems = null)
		{
			List<Item> sorted = new List<Item>(items);
			sorted.Sort((a, b) => a.getType() != b.getType() ? a.getType().CompareTo(b.getType())
				: string.CompareOrdinal(a.getName(), b.getName()) != 0 ? string.CompareOrdinal(a.getName(), b.getName())
				: (b.getWidth() * b.getHeight()).CompareTo(a.getWidth() * a.getHeight()));
			items.Clear();
			bool all = true;
			foreach (Item item in sorted)
			{
				if (!addItem(item))
				{
					all = false;
					if (lostItems != null)
						lostItems.Add(item);
				}
			}
			return all;
		}

		/// <summary>
		/// Merges a stackable item into the matching stacks held here, up to their stack size.
		/// True when all of it went in; otherwise its count drops to what is left.
		/// </summary>
		public bool stackItem(Item item)
		{
			if (!(item is Stackable))
				return false;
			Stackable stack = (Stackable)item;
			int count = stack.getItemCount();
			int remains = count;
			foreach (Item other in items)
			{
				if (other != item && other is Stackable && ((Stackable)other).stacksWith(stack))
				{
					Stackable target = (Stackable)other;
					int moved = Math.Min(remains, target.getStackSize() - target.getItemCount());
					if (moved > 0)
					{
						target.setItemCount(target.getItemCount() + moved);
						remains -= moved;
					}
					if (remains == 0)
						return true;
				}
			}
			if (remains < count)
				stack.setItemCount(remains);
			return false;
		}

		/*===============
		 * Gold
		 ===============*/
		public int getCombinedGoldCoins()
		{
			int total = 0;
			foreach (Item item in items)
			{
				if (item is Coin && ((Coin)item).isGoldCoin())
					total += ((Coin)item).getItemCount();
			}
			return total;
		}

		/// <summary>
		/// Fills the gold stacks held, then new ones. False, with nothing changed, when the coins
		/// do not fit.
		/// </summary>
		public bool addGoldCoins(int amount)
		{
			int before = getCombinedGoldCoins();
			List<Item> added = new List<Item>();
			while (amount > 0)
			{
				Coin coins = (Coin)Item.createItem("Gold Coin", true);
				int count = Math.Min(amount, Coin.STACK_SIZE);
				coins.setItemCount(count);
				if (!stackItem(coins))
				{
					if (!addItem(coins))
					{
						foreach (Item item in added)
							items.Remove(item);
						removeGoldCoins(getCombinedGoldCoins() - before);
						return false;
					}
					added.Add(coins);
				}
				amount -= count;
			}
			return true;
		}

		/// <summary>
		/// Takes the amount from the gold stacks, removing emptied ones. False, with nothing
		/// taken, when there is not enough.
		/// </summary>
		public bool removeGoldCoins(int amount)
		{
			if (getCombinedGoldCoins() < amount)
				return false;
			for (int i = items.Count - 1; i >= 0 && amount > 0; i--)
			{
				if (items[i] is Coin && ((Coin)items[i]).isGoldCoin())
				{
					Coin coin = (Coin)items[i];
					if (coin.getItemCount() <= amount)
					{
						amount -= coin.getItemCount();
						items.RemoveAt(i);
					}
					else
					{
						coin.setItemCount(coin.getItemCount() - amount);
						amount = 0;
					}
				}
			}
			return true;
		}

		/*===============
		 * Searching
		 ===============*/
		private Item getFirst(Predicate<Item> match, bool uncursed = false)
		{
			foreach (Item item in items)
			{
				if (match(item) && !(uncursed && item.isCursed()))
					return item;
			}
			return null;
		}

		public Item getFirstItem(string name, bool uncursed = false)
		{
			return getFirst(item => item.getName() == name, uncursed);
		}

		public Item getFirstItemByType(ItemType type)
		{
			return getFirst(item => item.getType() == type);
		}

		/// <summary>
		/// A Black Meistercard that still has credits, in its sub data.
		/// </summary>
		public Item getMeisterCard(bool uncursed)
		{
			return getFirst(item => item.getName() == "Black Meistercard" && item.getSubData() > 0, uncursed);
		}

		public Item getRandomItem(string name)
		{
			List<Item> found = items.FindAll(item => item.getName() == name);
			return found.Count > 0 ? found[RNG.random(found.Count)] : null;
		}

		public Item getFirstAmulet(bool uncursed)
		{
			return getFirst(item => item is Amulet, uncursed);
		}

		public Item getFirstRing(bool uncursed)
		{
			return getFirst(item => item is Ring, uncursed);
		}

		public Item getFirstArmour()
		{
			return getFirst(item => item is Armour && !((Armour)item).isHelmet());
		}

		public Item getFirstHelmet()
		{
			return getFirst(item => item is Armour && ((Armour)item).isHelmet());
		}

		public Item getFirstShield()
		{
			return getFirst(item => item is Shield);
		}

		public Item getFirstSpaulders()
		{
			return getFirst(item => item is Addon && ((Addon)item).isSpaulders());
		}

		public Item getFirstVambraces()
		{
			return getFirst(item => item is Addon && ((Addon)item).isVambraces());
		}

		public Item getFirstGloves()
		{
			return getFirst(item => item is Addon && ((Addon)item).isGloves());
		}

		public Item getFirstBoots()
		{
			return getFirst(item => item is Addon && ((Addon)item).isBoots());
		}

		public Item getFirstArrows()
		{
			return getFirst(item => item is Arrow && ((Arrow)item).isArrow());
		}

		public Item getFirstBolts()
		{
			return getFirst(item => item is Arrow && ((Arrow)item).isBolt());
		}

		public Item getFirstMeleeWeapon()
		{
			return getFirst(item => item is Weapon && ((Weapon)item).isMelee());
		}

		public Item getFirstSmallMeleeWeapon()
		{
			return getFirst(item => item is Weapon && ((Weapon)item).isMelee() && ((Weapon)item).isSmall());
		}

		public Item getFirstMediumMeleeWeapon()
		{
			return getFirst(item => item is Weapon && ((Weapon)item).isMelee() && ((Weapon)item).isMedium());
		}

		public Item getFirstLargeMeleeWeapon()
		{
			return getFirst(item => item is Weapon && ((Weapon)item).isMelee() && ((Weapon)item).isLarge());
		}

		public Item getFirstRangedWeapon()
		{
			return getFirst(item => item is Weapon && ((Weapon)item).isRanged());
		}

		public Item getFirstThrownWeapon()
		{
			return getFirst(item => item is Weapon && ((Weapon)item).isThrown());
		}

		public Item getRandomThrownWeapon()
		{
			List<Item> found = items.FindAll(item => item is Weapon && ((Weapon)item).isThrown());
			return found.Count > 0 ? found[RNG.random(found.Count)] : null;
		}

		public Item getFirstHungerRegenFood()
		{
			return getFirst(item => item is Food && !((Food)item).getHungerRegen().isNull());
		}

		public Item getFirstThirstRegenFood()
		{
			return getFirst(item => item is Food && !((Food)item).getThirstRegen().isNull());
		}

		public bool containsArmours()
		{
			return getFirstArmour() != null;
		}

		public bool containsHelmets()
		{
			return getFirstHelmet() != null;
		}

		public bool containsShields()
		{
			return getFirstShield() != null;
		}

		public bool containsSpaulders()
		{
			return getFirstSpaulders() != null;
		}

		public bool containsVambraces()
		{
			return getFirstVambraces() != null;
		}

		public bool containsGloves()
		{
			return getFirstGloves() != null;
		}

		public bool containsBoots()
		{
			return getFirstBoots() != null;
		}

		public bool containsArrows()
		{
			return getFirstArrows() != null;
		}

		public bool containsBolts()
		{
			return getFirstBolts() != null;
		}

		public bool containsMeleeWeapons()
		{
			return getFirstMeleeWeapon() != null;
		}

		public bool containsSmallMeleeWeapons()
		{
			return getFirstSmallMeleeWeapon() != null;
		}

		public bool containsMediumMeleeWeapons()
		{
			return getFirstMediumMeleeWeapon() != null;
		}

		public bool containsLargeMeleeWeapons()
		{
			return getFirstLargeMeleeWeapon() != null;
		}

		public bool containsRangedWeapons()
		{
			return getFirstRangedWeapon() != null;
		}

		public bool containsThrownWeapons()
		{
			return getFirstThrownWeapon() != null;
		}

		public bool containsHungerRegenFood()
		{
			return getFirstHungerRegenFood() != null;
		}

		public bool containsThirstRegenFood()
		{
			return getFirstThirstRegenFood() != null;
		}
	}

}
