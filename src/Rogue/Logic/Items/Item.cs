using System;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// Base of every item. Subclasses pass their ItemType, or the item they copy, to the constructor.
	/// Bits 0-3 of the properties hold the sub type and bits 4-7 the sub data (0..15 each, as on
	/// Tile); the single flags start at bit 8, and bits 48 and up belong to the subclasses.
	/// </summary>
	public abstract class Item : Extensible
	{
		public const long CURSED		= 1L << 8;
		public const long BLESSED		= 1L << 9;
		public const long DAMAGED		= 1L << 10;
		public const long BROKEN		= 1L << 11;
		public const long UNIQUE		= 1L << 12;
		public const long STATIC		= 1L << 13;
		public const long INSPECTED		= 1L << 14;
		public const long IDENTIFIED	= 1L << 15;
		public const long DAMAGABLE		= 1L << 16;
		public const long UNBREAKABLE	= 1L << 17;
		public const long BURNABLE		= 1L << 18;
		public const long FREEZABLE		= 1L << 19;
		public const long SHOCKABLE		= 1L << 20;
		public const long DECURSABLE	= 1L << 21;
		public const long DISPELLABLE	= 1L << 22;
		public const long FRAGILE		= 1L << 23;
		public const long SHOOTABLE		= 1L << 24;
		public const long THROWABLE		= 1L << 25;
		public const long STACKABLE		= 1L << 26;
		public const long WIELDABLE		= 1L << 27;
		public const long WEARABLE		= 1L << 28;
		public const long READABLE		= 1L << 29;
		public const long EATABLE		= 1L << 30;
		public const long DRINKABLE		= 1L << 31;
		private const long TRADABLE		= 1L << 32;
		private const long OFFHAND1		= 1L << 33;
		private const long TRAGICAL		= 1L << 34;

		private const long SUB_TYPE_MASK = 0x0F;
		private const long SUB_DATA_MASK = 0xF0;

		/// <summary>
		/// Element names indexed by (int)ItemType, so the order must follow ItemType.
		/// </summary>
		private static string[] SUB_CLASSES = new string[] {
			"armour", "weapon", "shield", "arrow", "amulet", "ring", "scroll", "potion",
			"wand", "tome", "tool", "food", "coin", "rune", "charm", "addon"
		};

		/// <summary>
		/// One "list" tree per ItemType, built by createItemLists.
		/// </summary>
		private static XMLTree[] lists;

		private ItemType type;
		private string name;
		private string desc;
		private int x = -1;
		private int y = -1;
		private int tempX;
		private int tempY;
		private int imageIndex;
		private int width = 1;
		private int height = 1;
		private int probability;
		private int baseCost;
		private long properties;

		public Item(ItemType type)
		{
			this.type = type;
		}

		public Item(Item item)
		{
			type = item.type;
			name = item.name;
			desc = item.desc;
			x = item.x;
			y = item.y;
			tempX = item.tempX;
			tempY = item.tempY;
			imageIndex = item.imageIndex;
			width = item.width;
			height = item.height;
			probability = item.probability;
			baseCost = item.baseCost;
			properties = item.properties;
		}

		public abstract Item duplicate();

		/// <summary>
		/// The element is named after the item type; desc is written only when set.
		/// </summary>
		public virtual XMLTree toXMLTree()
		{
			return new XMLTree("<" + SUB_CLASSES[(int)type] +
				XMLAttribute.toString("name", name) +
				(desc != null ? XMLAttribute.toString("desc", desc) : "") +
				XMLAttribute.toString("x", x) +
				XMLAttribute.toString("y", y) +
				XMLAttribute.toString("tempx", tempX) +
				XMLAttribute.toString("tempy", tempY) +
				XMLAttribute.toString("imageindex", imageIndex) +
				XMLAttribute.toString("width", width) +
				XMLAttribute.toString("height", height) +
				XMLAttribute.toString("probability", probability) +
				XMLAttribute.toString("basecost", baseCost) +
				XMLAttribute.toString("properties", properties) +
				"/>");
		}

		/// <summary>
		/// A null node or a missing attribute leaves the field as it is.
		/// </summary>
		public virtual void fromXMLNode(XMLNode node)
		{
			if (node != null)
			{
				if (node.getAttribute("name") != null)
					name = node.getAttribute("name");
				if (node.getAttribute("desc") != null)
					desc = node.getAttribute("desc");
				if (node.getAttribute("x") != null)
					x = node.getIntAttribute("x");
				if (node.getAttribute("y") != null)
					y = node.getIntAttribute("y");
				if (node.getAttribute("tempx") != null)
					tempX = node.getIntAttribute("tempx");
				if (node.getAttribute("tempy") != null)
					tempY = node.getIntAttribute("tempy");
				if (node.getAttribute("imageindex") != null)
					imageIndex = node.getIntAttribute("imageindex");
				if (node.getAttribute("width") != null)
					width = node.getIntAttribute("width");
				if (node.getAttribute("height") != null)
					height = node.getIntAttribute("height");
				if (node.getAttribute("probability") != null)
					probability = node.getIntAttribute("probability");
				if (node.getAttribute("basecost") != null)
					baseCost = node.getIntAttribute("basecost");
				if (node.getAttribute("properties") != null)
					properties = node.getLongAttribute("properties");
			}
		}

		internal ItemType getType()
		{
			return type;
		}

		/*===============
		 * Names and texts
		 ===============*/
		public string getName()
		{
			return name;
		}

		public void setName(string name)
		{
			this.name = name;
		}

		public abstract string getLocalizedName();

		/// <summary>
		/// Case forms follow ItemData: the first letter as localized and the rest lowercased.
		/// </summary>
		public string getUpperCaseName()
		{
			string name = getLocalizedName();
			if (name != null && name.Length > 0)
				return name.Substring(0, 1) + name.Substring(1).ToLower();
			return name;
		}

		public string getLowerCaseName()
		{
			string name = getLocalizedName();
			return name != null ? name.ToLower() : null;
		}

		/// <summary>
		/// "the dagger", as Tile.getTheName does it.
		/// </summary>
		public string getTheName(bool uppercase = false)
		{
			string name = getLocalizedName();
			if (name != null && name.Length > 0)
			{
				string the = Localization.getString(StrCat.Grammar, uppercase ? "The" : "the");
				if (the.Length > 0)
					the += " ";
				return the + name.ToLower();
			}
			return name;
		}

		/// <summary>
		/// "a dagger" or "an axe", as Tile.getPrefixedName does it. A stack of more or less than
		/// one already names its count, so it takes no article.
		/// </summary>
		public string getPrefixedName(bool uppercase = false)
		{
			string name = getLocalizedName();
			if (name != null && name.Length > 0)
			{
				if (this is Stackable && ((Stackable)this).getItemCount() != 1)
					return name.ToLower();
				string a = Localization.getString(StrCat.Grammar, uppercase ? "A" : "a");
				if ("AEIOUaeiou".IndexOf(name[0]) >= 0)
					a = Localization.getString(StrCat.Grammar, uppercase ? "An" : "an");
				if (a.Length > 0)
					return a + " " + name.ToLower();
				return name.ToLower();
			}
			return name;
		}

		/// <summary>
		/// The description set on the item, or null; subclasses fall back to their own text.
		/// </summary>
		public virtual string getDesc()
		{
			return desc;
		}

		public void setDesc(string desc)
		{
			this.desc = desc;
		}

		/// <summary>
		/// Null means the item has no loot tip.
		/// </summary>
		public virtual string getLootTipString()
		{
			return null;
		}

		/// <summary>
		/// Stacks match by name.
		/// </summary>
		public string getStackID()
		{
			return name;
		}

		public int getItemCount()
		{
			return this is Stackable ? ((Stackable)this).getItemCount() : 1;
		}

		/// <summary>
		/// The spell an item lets its holder cast, 0 for none.
		/// </summary>
		public virtual long getImbuedSpell()
		{
			return 0L;
		}

		/*===============
		 * Image, size and location
		 ===============*/
		public int getImageIndex()
		{
			return imageIndex;
		}

		public void setImageIndex(int imageIndex)
		{
			this.imageIndex = imageIndex;
		}

		/// <summary>
		/// Width and height in inventory tiles.
		/// </summary>
		public int getWidth()
		{
			return width;
		}

		public int getHeight()
		{
			return height;
		}

		public void setSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// The map cell the item lies on.
		/// </summary>
		public int getX()
		{
			return x;
		}

		public int getY()
		{
			return y;
		}

		public Location getLocation()
		{
			return new Location(x, y);
		}

		public void setLocation(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// The top-left cell the item takes in an ItemArray.
		/// </summary>
		public int getTempX()
		{
			return tempX;
		}

		public int getTempY()
		{
			return tempY;
		}

		public void setTempLocation(int x, int y)
		{
			tempX = x;
			tempY = y;
		}

		/*===============
		 * Costs
		 ===============*/
		public virtual int getBaseCost()
		{
			return baseCost;
		}

		public void setBaseCost(int baseCost)
		{
			this.baseCost = baseCost;
		}

		public int getProbability()
		{
			return probability;
		}

		public void setProbability(int probability)
		{
			this.probability = probability;
		}

		/// <summary>
		/// The price of the whole stack. Tragical items cost their base in dust. A tradable item
		/// is the merchant's and sells at the base cost, 5% more for each point of charisma below
		/// 10 and 5% less for each above, then 10% off with the discount gift; the player's own
		/// items fetch half of that, with one more charisma point for the selling gift. A
		/// suspicious player counts as charisma 7.
		/// </summary>
		public int getTradeCost()
		{
			int cost = getBaseCost() * getItemCount();
			if (isTragical() || Singletons.player == null)
				return cost;
			int charisma = Singletons.player.getModifiedCharisma();
			if (Singletons.player.hasBloodline(Bloodlines.SUSPICIOUS) && !Singletons.player.hasGift(Gifts.IGNORE_SUSPICIOUS))
				charisma = 7;
			if (isTradable())
			{
				double price = cost * (1.0 + (10 - charisma) * 0.05);
				if (Singletons.player.hasGift(Gifts.PURCHASE_DISCOUNT))
					price *= 0.9;
				return Math.Max(cost > 0 ? 1 : 0, (int)price);
			}
			if (Singletons.player.hasGift(Gifts.MOD_CHARISMA_SELL))
				charisma++;
			return Math.Max(0, (int)(cost * (1.0 + (charisma - 10) * 0.05) / 2));
		}

		/// <summary>
		/// A quarter of the base cost, at least 1, while the item is unidentified; 0 otherwise.
		/// </summary>
		public int getIdentifyCost()
		{
			return isIdentified() ? 0 : Math.Max(1, getBaseCost() / 4);
		}

		/// <summary>
		/// A quarter of the base cost, at least 1, while the item is damaged; 0 otherwise.
		/// </summary>
		public int getRepairCost()
		{
			return isDamaged() ? Math.Max(1, getBaseCost() / 4) : 0;
		}

		/// <summary>
		/// The base cost, at least 1, once more for each enchant it holds; 0 for items that are
		/// not enchantable or not identified.
		/// </summary>
		public int getEnchantCost()
		{
			if (this is Enchantable && isIdentified())
				return Math.Max(1, getBaseCost()) * (1 + Enchants.getEnchantCount(((Enchantable)this).getEnchant()));
			return 0;
		}

		/*===============
		 * Properties
		 ===============*/
		public long getProperties()
		{
			return properties;
		}

		public void setProperties(long properties)
		{
			this.properties = properties;
		}

		/// <summary>
		/// True if any bit of the mask is set.
		/// </summary>
		public bool getProperty(long property)
		{
			return (properties & property) != 0;
		}

		public void setProperty(long property, bool state)
		{
			if (state)
				properties |= property;
			else
				properties &= ~property;
		}

		public int getSubType()
		{
			return (int)(properties & SUB_TYPE_MASK);
		}

		/// <summary>
		/// Clamped to 0..15.
		/// </summary>
		public void setSubType(int subtype)
		{
			properties = (properties & ~SUB_TYPE_MASK) | (long)Math.Clamp(subtype, 0, 15);
		}

		public int getSubData()
		{
			return (int)((properties & SUB_DATA_MASK) >> 4);
		}

		/// <summary>
		/// Clamped to 0..15.
		/// </summary>
		public void setSubData(int subdata)
		{
			properties = (properties & ~SUB_DATA_MASK) | ((long)Math.Clamp(subdata, 0, 15) << 4);
		}

		public virtual bool isCursed()
		{
			return getProperty(CURSED);
		}

		public virtual void setCursed(bool state)
		{
			setProperty(CURSED, state);
		}

		public virtual bool isBlessed()
		{
			return getProperty(BLESSED);
		}

		public virtual void setBlessed(bool state)
		{
			setProperty(BLESSED, state);
		}

		public virtual bool isIdentified()
		{
			return getProperty(IDENTIFIED);
		}

		public void setIdentified(bool state)
		{
			setProperty(IDENTIFIED, state);
		}

		public bool isInspected()
		{
			return getProperty(INSPECTED);
		}

		public void setInspected(bool state)
		{
			setProperty(INSPECTED, state);
		}

		public bool isDamaged()
		{
			return getProperty(DAMAGED);
		}

		public void setDamaged(bool state)
		{
			setProperty(DAMAGED, state);
		}

		public bool isDamagable()
		{
			return getProperty(DAMAGABLE);
		}

		public bool isStatic()
		{
			return getProperty(STATIC);
		}

		public void setStatic(bool state)
		{
			setProperty(STATIC, state);
		}

		public bool isUnique()
		{
			return getProperty(UNIQUE);
		}

		public void setUnique(bool state)
		{
			setProperty(UNIQUE, state);
		}

		public bool isUnbreakable()
		{
			return getProperty(UNBREAKABLE);
		}

		public void setUnbreakable(bool state)
		{
			setProperty(UNBREAKABLE, state);
		}

		public bool isFragile()
		{
			return getProperty(FRAGILE);
		}

		public void setFragile(bool state)
		{
			setProperty(FRAGILE, state);
		}

		public bool isDecursable()
		{
			return getProperty(DECURSABLE);
		}

		public bool isDispellable()
		{
			return getProperty(DISPELLABLE);
		}

		public void setDispellable(bool dispellable)
		{
			setProperty(DISPELLABLE, dispellable);
		}

		public bool isStackable()
		{
			return getProperty(STACKABLE);
		}

		public bool isThrowable()
		{
			return getProperty(THROWABLE);
		}

		public bool isWieldable()
		{
			return getProperty(WIELDABLE);
		}

		public bool isWearable()
		{
			return getProperty(WEARABLE);
		}

		public bool isEatable()
		{
			return getProperty(EATABLE);
		}

		public bool isDrinkable()
		{
			return getProperty(DRINKABLE);
		}

		/// <summary>
		/// True for an offhand weapon held the way a main hand one is, such as a claw.
		/// </summary>
		public bool isOffhand1()
		{
			return getProperty(OFFHAND1);
		}

		/// <summary>
		/// A tradable item belongs to a merchant and is bought rather than sold.
		/// </summary>
		public bool isTradable()
		{
			return getProperty(TRADABLE);
		}

		public void setTradable(bool state)
		{
			setProperty(TRADABLE, state);
		}

		/// <summary>
		/// A tragical item is bought with tragical dust instead of gold.
		/// </summary>
		public bool isTragical()
		{
			return getProperty(TRAGICAL);
		}

		public void setTragical(bool state)
		{
			setProperty(TRAGICAL, state);
		}

		/*===============
		 * Static methods
		 ===============*/
		/// <summary>
		/// False for null or for any name not in SUB_CLASSES.
		/// </summary>
		public static bool isSubClass(string name)
		{
			return name != null && Array.IndexOf(SUB_CLASSES, name) >= 0;
		}

		/// <summary>
		/// Null for a null node or an unknown element name.
		/// </summary>
		public static Item createSubClass(XMLNode node)
		{
			if (node == null)
				return null;
			switch ((ItemType)Array.IndexOf(SUB_CLASSES, node.getName()))
			{
				case ItemType.Armour:	return new Armour(node);
				case ItemType.Weapon:	return new Weapon(node);
				case ItemType.Shield:	return new Shield(node);
				case ItemType.Arrow:	return new Arrow(node);
				case ItemType.Amulet:	return new Amulet(node);
				case ItemType.Ring:		return new Ring(node);
				case ItemType.Scroll:	return new Scroll(node);
				case ItemType.Potion:	return new Potion(node);
				case ItemType.Wand:		return new Wand(node);
				case ItemType.Tome:		return new Tome(node);
				case ItemType.Tool:		return new Tool(node);
				case ItemType.Food:		return new Food(node);
				case ItemType.Coin:		return new Coin(node);
				case ItemType.Rune:		return new Rune(node);
				case ItemType.Charm:	return new Charm(node);
				case ItemType.Addon:	return new Addon(node);
			}
			return null;
		}

		/// <summary>
		/// Builds the item lists from the subclasses' tables, one list per ItemType. The
		/// knowledge tables must be initialised first.
		/// </summary>
		public static void createItemLists()
		{
			lists = new XMLTree[] {
				Armour.createArmourList(), Weapon.createWeaponList(), Shield.createShieldList(),
				Arrow.createArrowList(), Amulet.createAmuletList(), Ring.createRingList(),
				Scroll.createScrollList(), Potion.createPotionList(), Wand.createWandList(),
				Tome.createTomeList(), Tool.createToolList(), Food.createFoodList(),
				Coin.createCoinList(), Rune.createRuneList(), Charm.createCharmList(),
				Addon.createAddonList()
			};
		}

		/// <summary>
		/// Creates the listed item of that name, or null if no list holds it. Unless plain, it is
		/// given the random state of a found item (see applyRandomProperties).
		/// </summary>
		public static Item createItem(string name, bool plain = false)
		{
			if (name != null)
			{
				foreach (XMLTree list in lists)
				{
					XMLNode node = list.getRoot().findChildByAttribute("name", name);
					if (node != null)
					{
						Item item = createSubClass(node);
						if (item is Stackable)
							((Stackable)item).setItemCount(1);
						if (!plain)
							applyRandomProperties(item);
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A random item: first a list, weighted by the list probabilities, then an item of it,
		/// weighted by the item probabilities.
		/// </summary>
		public static Item createRandomItem()
		{
			int total = 0;
			foreach (XMLTree list in lists)
				total += list.getRoot().getIntAttribute("probability");
			int roll = RNG.random(total);
			for (int i = 0; i < lists.Length; i++)
			{
				roll -= lists[i].getRoot().getIntAttribute("probability");
				if (roll < 0)
					return createRandomItem((ItemType)i);
			}
			return null;
		}

		/// <summary>
		/// A random item of that type, weighted by the item probabilities; null if none of them
		/// has any. A stack gets 1 to its stack size.
		/// </summary>
		public static Item createRandomItem(ItemType type)
		{
			Item item = createSubClass(pickNode(type, null));
			if (item != null)
			{
				if (item is Stackable)
					((Stackable)item).setItemCount(RNG.random(((Stackable)item).getStackSize()) + 1);
				applyRandomProperties(item);
			}
			return item;
		}

		/// <summary>
		/// A random weapon, armour, shield or addon holding a random enchant, blessed or not.
		/// </summary>
		public static Item createEnchantedItem(bool blessed)
		{
			ItemType[] types = { ItemType.Weapon, ItemType.Armour, ItemType.Shield, ItemType.Addon };
			Item item = createRandomItem(types[RNG.random(types.Length)]);
			item.setCursed(false);
			item.setBlessed(blessed);
			Enchants.applyRandomEnchant((Enchantable)item);
			return item;
		}

		/// <summary>
		/// A found item is cursed on a D6 roll of 1 and blessed on a 6, and a damagable one is
		/// damaged on another roll of 1. Potions get potency D3 and wands D3 charges.
		/// </summary>
		private static void applyRandomProperties(Item item)
		{
			int roll = Dice.roll("D6");
			if (roll == 1)
				item.setCursed(true);
			else if (roll == 6)
				item.setBlessed(true);
			if (item.isDamagable() && Dice.roll("D6") == 1)
				item.setDamaged(true);
			if (item is Potion)
				((Potion)item).setPotency(Dice.roll("D3"));
			else if (item is Wand)
				((Wand)item).setCharges(Dice.roll("D3"));
		}

		/// <summary>
		/// What a merchant sells is whole, identified and tradable; the better pieces also hold a
		/// random enchant.
		/// </summary>
		public static void applyMerchantProperties(Item item, bool enchanted)
		{
			if (item != null)
			{
				item.setCursed(false);
				item.setDamaged(false);
				item.setIdentified(true);
				item.setTradable(true);
				if (enchanted && item is Enchantable)
					Enchants.applyRandomEnchant((Enchantable)item);
			}
		}

		public static Item createMerchantWeapon(bool enchanted)
		{
			return createMerchantItem(ItemType.Weapon, null, enchanted);
		}

		public static Item createMerchantArmour(bool enchanted)
		{
			return createMerchantItem(ItemType.Armour, node => !getNodeProperty(node, Armour.HELMET), enchanted);
		}

		public static Item createMerchantHelmet(bool enchanted)
		{
			return createMerchantItem(ItemType.Armour, node => getNodeProperty(node, Armour.HELMET), enchanted);
		}

		public static Item createMerchantSpaulder(bool enchanted)
		{
			return createMerchantItem(ItemType.Addon, node => getNodeProperty(node, Addon.SPAULDERS), enchanted);
		}

		public static Item createMerchantVambrace(bool enchanted)
		{
			return createMerchantItem(ItemType.Addon, node => getNodeProperty(node, Addon.VAMBRACES), enchanted);
		}

		public static Item createMerchantGauntlet(bool enchanted)
		{
			return createMerchantItem(ItemType.Addon, node => getNodeProperty(node, Addon.GLOVES), enchanted);
		}

		public static Item createMerchantSabaton(bool enchanted)
		{
			return createMerchantItem(ItemType.Addon, node => getNodeProperty(node, Addon.BOOTS), enchanted);
		}

		public static Item createMerchantShield(bool enchanted)
		{
			return createMerchantItem(ItemType.Shield, null, enchanted);
		}

		/// <summary>
		/// Arrows are sold as full stacks.
		/// </summary>
		public static Item createMerchantArrow(bool enchanted)
		{
			Item item = createMerchantItem(ItemType.Arrow, null, enchanted);
			if (item is Stackable)
				((Stackable)item).setItemCount(((Stackable)item).getStackSize());
			return item;
		}

		public static Item createMerchantAmulet(bool enchanted)
		{
			return createMerchantItem(ItemType.Amulet, null, enchanted);
		}

		public static Item createMerchantRing(bool enchanted)
		{
			return createMerchantItem(ItemType.Ring, null, enchanted);
		}

		public static Item createMerchantScroll(bool enchanted)
		{
			return createMerchantItem(ItemType.Scroll, null, enchanted);
		}

		public static Item createMerchantPotion(bool enchanted)
		{
			return createMerchantItem(ItemType.Potion, null, enchanted);
		}

		public static Item createMerchantTome(bool enchanted)
		{
			return createMerchantItem(ItemType.Tome, null, enchanted);
		}

		public static Item createMerchantWand(bool enchanted)
		{
			return createMerchantItem(ItemType.Wand, null, enchanted);
		}

		/// <summary>
		/// A curio is tragical: it is bought with tragical dust at the given cost.
		/// </summary>
		public static Item createCurioItem(string name, int cost)
		{
			return makeCurio(createItem(name, true), cost);
		}

		/// <summary>
		/// A card of the given album index (1 is the first card), named after its colour.
		/// </summary>
		public static Item createCurioCard(int cardIndex, int cost)
		{
			Tcg.Logic.Card card = Tcg.TcgData.getCard((Tcg.CardID)(cardIndex + Tcg.CardID.Hack - 1));
			Tool tool = (Tool)createItem(card.getColor() + " Card", true);
			tool?.setCardIndex(cardIndex);
			return makeCurio(tool, cost);
		}

		/// <summary>
		/// A random charm, at the dust cost of the Rune of the Imp curio.
		/// </summary>
		public static Item createCurioCharm()
		{
			return makeCurio(createSubClass(pickNode(ItemType.Charm, null)), 100);
		}

		private static Item makeCurio(Item item, int cost)
		{
			if (item != null)
			{
				applyMerchantProperties(item, false);
				item.setBaseCost(cost);
				item.setTragical(true);
			}
			return item;
		}

		private static Item createMerchantItem(ItemType type, Predicate<XMLNode> filter, bool enchanted)
		{
			Item item = createSubClass(pickNode(type, filter));
			if (item != null)
			{
				if (item is Stackable)
					((Stackable)item).setItemCount(1);
				if (item is Potion)
					((Potion)item).setPotency(Dice.roll("D3"));
				else if (item is Wand)
					((Wand)item).setCharges(((Wand)item).getMaxCharges());
				applyMerchantProperties(item, enchanted);
			}
			return item;
		}

		private static bool getNodeProperty(XMLNode node, long property)
		{
			return (node.getLongAttribute("properties") & property) != 0;
		}

		/// <summary>
		/// Picks a node of the type's list that passes the filter, weighted by probability.
		/// </summary>
		private static XMLNode pickNode(ItemType type, Predicate<XMLNode> filter)
		{
			XMLNode root = lists[(int)type].getRoot();
			int total = 0;
			for (XMLNode node = root.getChild(); node != null; node = node.getNext())
				if (filter == null || filter(node))
					total += node.getIntAttribute("probability");
			if (total <= 0)
				return null;
			int roll = RNG.random(total);
			for (XMLNode node = root.getChild(); node != null; node = node.getNext())
			{
				if (filter == null || filter(node))
				{
					roll -= node.getIntAttribute("probability");
					if (roll < 0)
						return node;
				}
			}
			return null;
		}
	}

}
