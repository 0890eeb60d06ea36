/*
 * Defines the shield item: block modifiers, an off-hand image index, bash damage, and an enchant
 * bit set that feeds the name and the stat getters. Each stat or resistance getter returns 1 when
 * its own enchant bit is set and 0 otherwise. Two shared instances are created when the type
 * initializes, and getStaticShield finds them by name. Shields round-trip through the copy
 * constructor, duplicate, and the XML pair toXMLTree and fromXMLNode, and createShieldList builds
 * the master shield list.
 */
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items;

public class Shield : Item, Enchantable
{
	/// <summary>
	/// The static fields initialize in the order written. Their names come from Localization at
	/// that time, and getStaticShield compares against those stored names.
	/// </summary>
	public static Shield FIST = createFist();

	public static Shield TIMEWORN_SHIELD = createTimewornShield();

	private int offHandImage;

	private int minBlockMod;

	private int maxBlockMod;

	/// <summary>
	/// The bash damage can be null. getLootTipString calls into it without checking, so only call
	/// that method on shields that have damage set.
	/// </summary>
	private Damage damage;

	private long enchant;

	private static Shield createFist()
	{
		Shield shield = new Shield();
		shield.setName(Localization.getString(StrCat.ShieldNames, "Fist"));
		shield.setDamage(new Damage("1"));
		shield.setProperties(134225920L);
		return shield;
	}

	private static Shield createTimewornShield()
	{
		Shield shield = new Shield();
		shield.setName(Localization.getString(StrCat.ShieldNames, "Timeworn Shield"));
		shield.setDamage(new Damage("D6+D3"));
		shield.setProperties(134225920L);
		shield.setEnchant(150994952L);
		shield.setMinBlockModifier(2);
		shield.setMaxBlockModifier(4);
		return shield;
	}

	/// <summary>
	/// The method returns the shared instance itself, not a copy, so any change a caller makes
	/// affects every user. Call duplicate first when an independent shield is needed. A null name
	/// or an unmatched name returns null.
	/// </summary>
	public static Shield getStaticShield(string name)
	{
		if (name != null)
		{
			if (name.CompareTo(FIST.getName()) == 0)
			{
				return FIST;
			}
			if (name.CompareTo(TIMEWORN_SHIELD.getName()) == 0)
			{
				return TIMEWORN_SHIELD;
			}
		}
		return null;
	}

	public Shield() : base(ItemType.Shield)
	{
	}

	public Shield(Shield shield) : base(shield)
	{
		offHandImage = shield.offHandImage;
		minBlockMod = shield.minBlockMod;
		maxBlockMod = shield.maxBlockMod;
		if (shield.damage != null)
		{
			// Damage is copied into a new object, so the copy and the source do not share it.
			damage = new Damage(shield.damage);
		}
		enchant = shield.enchant;
	}

	public Shield(XMLNode node) : base(ItemType.Shield)
	{
		fromXMLNode(node);
	}

	public override Item duplicate()
	{
		Shield ret = new Shield(this);
		return ret;
	}

	public override XMLTree toXMLTree()
	{
		XMLTree ret = base.toXMLTree();
		// The off-hand image is always written. The block modifiers and the enchant are written
		// only when positive, and damage is added as a copied child node.
		ret.getRoot().addAttribute("offhandimage", offHandImage.ToString());
		if (minBlockMod > 0)
		{
			ret.getRoot().addAttribute("minblockmod", minBlockMod.ToString());
		}
		if (maxBlockMod > 0)
		{
			ret.getRoot().addAttribute("maxblockmod", maxBlockMod.ToString());
		}
		if (enchant > 0L)
		{
			ret.getRoot().addAttribute("enchant", enchant.ToString());
		}
		if (damage != null)
		{
			XMLNode node = damage.toXMLTree().getRoot();
			ret.getRoot().addChild(new XMLNode(node));
		}
		return ret;
	}

	public override void fromXMLNode(XMLNode node)
	{
		base.fromXMLNode(node);
		// Missing attributes leave their fields unchanged. With no children the method returns
		// before any damage is read.
		if (node == null)
		{
			return;
		}
		if (node.getAttribute("offhandimage") != null)
		{
			offHandImage = node.getIntAttribute("offhandimage");
		}
		if (node.getAttribute("minblockmod") != null)
		{
			minBlockMod = node.getIntAttribute("minblockmod");
		}
		if (node.getAttribute("maxblockmod") != null)
		{
			maxBlockMod = node.getIntAttribute("maxblockmod");
		}
		if (node.getAttribute("enchant") != null)
		{
			enchant = node.getLongAttribute("enchant");
		}
		if (node.getChild() == null)
		{
			return;
		}
		XMLNode child = node.getChild();
		int childCount = node.countChildren();
		// The loop walks exactly countChildren siblings through getNext. If several children are
		// named "damage", the last one wins.
		for (int i = 0; i < childCount; i++)
		{
			if (child.getName().CompareTo("damage") == 0)
			{
				damage = new Damage(child);
			}
			child = child.getNext();
		}
	}

	public bool isEnchanted()
	{
		return enchant > 0;
	}

	public override string getLocalizedName()
	{
		string name = Localization.getString(StrCat.ShieldNames, getName());
		// A unique shield skips every prefix and suffix. When the localized lookup returns null it
		// falls back to the raw name.
		if (isUnique())
		{
			if (name != null)
			{
				return name;
			}
			return getName();
		}
		if (isIdentified())
		{
			if (isEnchanted())
			{
				// An enchant count of 2 uses both the item prefix and the armour suffix. Any other
				// count uses only the suffix.
				if (Enchants.getEnchantCount(enchant) == 2)
				{
					name = Localization.getString(StrCat.ItemNames, "DoubleEnchant", Enchants.getItemPrefix(enchant), name, Enchants.getArmourSuffix(enchant));
				}
				else
				{
					name = Localization.getString(StrCat.ItemNames, "SingleEnchant", name, Enchants.getArmourSuffix(enchant));
				}
			}
			// The blessed and cursed prefixes return at once, so an identified blessed or cursed
			// shield never gets the "Worn" prefix.
			if (isBlessed())
			{
				return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"), name);
			}
			if (isCursed())
			{
				return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
			}
		}
		else if (isInspected() && isCursed())
		{
			return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
		}
		// The "Worn" prefix is reached only when no blessed or cursed prefix was returned above.
		if (isDamaged())
		{
			return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Worn"), name);
		}
		return name;
	}

	public override string getDesc()
	{
		if (base.getDesc() != null)
		{
			return base.getDesc();
		}
		return Localization.getString(StrCat.ShieldDescs, "ShieldDesc");
	}

	public int getOffhandImage()
	{
		return offHandImage;
	}

	public int getMinBlockModifier()
	{
		return minBlockMod;
	}

	public int getMaxBlockModifier()
	{
		return maxBlockMod;
	}

	public Damage getDamage()
	{
		return damage;
	}

	public long getEnchant()
	{
		return enchant;
	}

	public int getStrength()
	{
		// Each attribute getter tests a single bit of enchant, so the result is always 0 or 1 and
		// never accumulates.
		if ((enchant & 8L) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getAgility()
	{
		if ((enchant & 1L) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getStamina()
	{
		if ((enchant & 4L) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getCharisma()
	{
		if ((enchant & 2L) > 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The critical argument is not used. The result depends only on the enchant bit.
	/// </summary>
	public int getPhysicalResistance(bool critical)
	{
		if ((enchant & WIELDABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getFireResistance(bool critical)
	{
		if ((enchant & FREEZABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getFrostResistance(bool critical)
	{
		if ((enchant & SHOCKABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getShockResistance(bool critical)
	{
		if ((enchant & DECURSABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getPoisonResistance(bool critical)
	{
		if ((enchant & BURNABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getDiseaseResistance(bool critical)
	{
		if ((enchant & UNBREAKABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getHealthMultiplier()
	{
		if ((enchant & SHOOTABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getEnergyModifier()
	{
		if ((enchant & READABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getLuckModifier()
	{
		if ((enchant & STACKABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	public int getLightRadius()
	{
		if ((enchant & THROWABLE) > 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Search radius is always 0 for shields, whatever the enchant.
	/// </summary>
	public int getSearchRadius()
	{
		return 0;
	}

	public void setOffhandImage(int offHandImage)
	{
		this.offHandImage = offHandImage;
	}

	public void setMinBlockModifier(int minBlockMod)
	{
		this.minBlockMod = minBlockMod;
	}

	public void setMaxBlockModifier(int maxBlockMod)
	{
		this.maxBlockMod = maxBlockMod;
	}

	public void setDamage(Damage damage)
	{
		this.damage = damage;
	}

	public void setEnchant(long enchant)
	{
		this.enchant = enchant;
	}

	public override string getLootTipString()
	{
		// The three lines are joined with newlines. The strings are filled in with the two block
		// modifiers and the damage expression.
		return Localization.getString(StrCat.LootTips, "Min Block Modifier: %d", minBlockMod) + "\n" + Localization.getString(StrCat.LootTips, "Max Block Modifier: %d", maxBlockMod) + "\n" + Localization.getString(StrCat.LootTips, "Shield Bash Damage: %s", damage.getExpression());
	}

	public static XMLTree createShieldList()
	{
		// The names here are raw keys. getLocalizedName later looks them up in the ShieldNames
		// table.
		XMLTree tree = new XMLTree("<list name=\"Shield list\" probability=\"8\"/>");
		Shield shield = null;
		shield = new Shield();
		shield.setName("Buckler");
		shield.setImageIndex(200);
		shield.setOffhandImage(66);
		shield.setDamage(new Damage("D3"));
		shield.setProbability(10);
		shield.setSize(2, 2);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(25);
		shield.setMinBlockModifier(1);
		shield.setMaxBlockModifier(2);
		// The shield is serialized as soon as it is configured. Reassigning the variable to a new
		// Shield afterwards cannot change the entries already added.
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Target");
		shield.setImageIndex(202);
		shield.setOffhandImage(67);
		shield.setDamage(new Damage("D3"));
		shield.setProbability(10);
		shield.setSize(2, 2);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(40);
		shield.setMinBlockModifier(1);
		shield.setMaxBlockModifier(3);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Shield");
		shield.setImageIndex(88);
		shield.setOffhandImage(68);
		shield.setDamage(new Damage("D6"));
		shield.setProbability(5);
		shield.setSize(2, 3);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(60);
		shield.setMinBlockModifier(2);
		shield.setMaxBlockModifier(4);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Barrier");
		shield.setImageIndex(90);
		shield.setOffhandImage(69);
		shield.setDamage(new Damage("D6"));
		shield.setProbability(5);
		shield.setSize(2, 3);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(80);
		shield.setMinBlockModifier(2);
		shield.setMaxBlockModifier(5);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Fine Buckler");
		shield.setImageIndex(204);
		shield.setOffhandImage(76);
		shield.setDamage(new Damage("D3+1"));
		shield.setProbability(2);
		shield.setSize(2, 2);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(35);
		shield.setMinBlockModifier(1);
		shield.setMaxBlockModifier(2);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Fine Target");
		shield.setImageIndex(206);
		shield.setOffhandImage(77);
		shield.setDamage(new Damage("D3+1"));
		shield.setProbability(2);
		shield.setSize(2, 2);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(50);
		shield.setMinBlockModifier(1);
		shield.setMaxBlockModifier(3);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Fine Shield");
		shield.setImageIndex(92);
		shield.setOffhandImage(78);
		shield.setDamage(new Damage("D6+1"));
		shield.setProbability(1);
		shield.setSize(2, 3);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(70);
		shield.setMinBlockModifier(2);
		shield.setMaxBlockModifier(4);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Fine Barrier");
		shield.setImageIndex(94);
		shield.setOffhandImage(79);
		shield.setDamage(new Damage("D6+1"));
		shield.setProbability(1);
		shield.setSize(2, 3);
		shield.setProperties(WIELDABLE);
		shield.setBaseCost(90);
		shield.setMinBlockModifier(2);
		shield.setMaxBlockModifier(5);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		shield = new Shield();
		shield.setName("Aldric's Shield");
		shield.setDesc(Localization.getString(StrCat.ShieldDescs, "Aldric's Shield"));
		shield.setImageIndex(100);
		shield.setOffhandImage(73);
		shield.setDamage(new Damage("D6+D3"));
		// The last entry has probability 0 and its own description. Because getDesc returns a
		// stored description first, this text replaces the generic shield description.
		shield.setProbability(0);
		shield.setSize(2, 3);
		shield.setProperties(134221824L);
		shield.setEnchant(134217736L);
		shield.setBaseCost(100);
		shield.setMinBlockModifier(2);
		shield.setMaxBlockModifier(4);
		tree.getRoot().addChild(shield.toXMLTree().getRoot());
		return tree;
	}
}
