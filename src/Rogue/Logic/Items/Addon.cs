/*
 * Represents wearable add-on armour pieces and builds their item list. An addon carries its kind
 * as one of four property bits and an enchant bit set. The enchant is saved as an attribute only
 * when positive, and each stat getter tests it against one Enchants flag to return a flat bonus.
 * The localized name wraps the enchant wording with at most one Blessed, Cursed or Worn prefix,
 * chosen by identification state. createAddonList generates the whole list through createAddon,
 * which configures a template addon and keeps only its XML root.
 */
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// Spaulders, vambraces, gloves or boots: armour pieces for the four add-on slots. The kind
	/// sits in the high property bits, as Armour's does, and the enchant bits read as an armour's.
	/// </summary>
	public class Addon : Item, Enchantable
	{
		/// <summary>
		/// Bits 48 to 51 of the item property set. createAddon ORs exactly one of them with
		/// WEARABLE.
		/// </summary>
		public const long SPAULDERS = 1L << 48;
		public const long VAMBRACES = 1L << 49;
		public const long GLOVES = 1L << 50;
		public const long BOOTS = 1L << 51;

		/// <summary>
		/// Enchant flags from Enchants. Zero means unenchanted and is not written to XML.
		/// </summary>
		private long enchant;

		public Addon() : base(ItemType.Addon)
		{
		}

		public Addon(Addon addon) : base(addon)
		{
			// Only enchant is copied here; everything else comes from Item's copy constructor.
			enchant = addon.enchant;
		}

		public Addon(XMLNode node) : base(ItemType.Addon)
		{
			fromXMLNode(node);
		}

		public override Item duplicate()
		{
			return new Addon(this);
		}

		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();
			// A zero enchant is left out of the XML.
			if (enchant > 0)
			{
				tree.getRoot().addAttribute("enchant", enchant.ToString());
			}
			return tree;
		}

		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			// When the attribute is absent, the field keeps its current value, which is zero for
			// an addon built from a node.
			if (node != null && node.getAttribute("enchant") != null)
			{
				enchant = node.getLongAttribute("enchant");
			}
		}

		public bool isSpaulders()
		{
			return getProperty(SPAULDERS);
		}

		public bool isVambraces()
		{
			return getProperty(VAMBRACES);
		}

		public bool isGloves()
		{
			return getProperty(GLOVES);
		}

		public bool isBoots()
		{
			return getProperty(BOOTS);
		}

		/// <summary>
		/// Named as Armour names its pieces: enchants and one Blessed, Cursed or Worn prefix.
		/// </summary>
		public override string getLocalizedName()
		{
			string name = Localization.getString(StrCat.AddonNames, getName());
			// A unique item shows only its localized name, or the raw name when no localized
			// string is found. It gets no enchant wording or prefix.
			if (isUnique())
				return name ?? getName();
			if (isIdentified())
			{
				if (isEnchanted())
				{
					// Exactly two enchants get both a prefix and a suffix. Any other count uses
					// the single form, which has only the suffix.
					if (Enchants.getEnchantCount(enchant) == 2)
						name = Localization.getString(StrCat.ItemNames, "DoubleEnchant", Enchants.getItemPrefix(enchant), name, Enchants.getArmourSuffix(enchant));
					else
						name = Localization.getString(StrCat.ItemNames, "SingleEnchant", name, Enchants.getArmourSuffix(enchant));
				}
				// Blessed and Cursed return at once, so an identified blessed or cursed piece
				// never also shows Worn. An identified, cursed, damaged piece, for example, reads
				// only with Cursed.
				if (isBlessed())
					return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"), name);
				if (isCursed())
					return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
			}
			else if (isInspected() && isCursed())
				return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
			// Reached by identified pieces with no blessing or curse, and by unidentified ones not
			// both inspected and cursed. Damage then adds Worn.
			if (isDamaged())
				return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Worn"), name);
			return name;
		}

		public override string getDesc()
		{
			// A description stored on the item takes precedence over the one looked up by name.
			if (base.getDesc() != null)
				return base.getDesc();
			return Localization.getString(StrCat.AddonDescs, getName());
		}

		//Enchantable, with the enchant bits read as on Armour
		public bool isEnchanted()
		{
			return enchant > 0;
		}

		public long getEnchant()
		{
			return enchant;
		}

		public void setEnchant(long enchant)
		{
			this.enchant = enchant;
		}

		public int getStrength()
		{
			// Each attribute mark adds a flat 1 and never more.
			return (enchant & Enchants.MARK_OF_STRENGTH) > 0 ? 1 : 0;
		}

		public int getAgility()
		{
			return (enchant & Enchants.MARK_OF_AGILITY) > 0 ? 1 : 0;
		}

		public int getStamina()
		{
			return (enchant & Enchants.MARK_OF_STAMINA) > 0 ? 1 : 0;
		}

		public int getCharisma()
		{
			return (enchant & Enchants.MARK_OF_CHARISMA) > 0 ? 1 : 0;
		}

		/// <summary>
		/// Like a body armour's, the resistances count against normal hits, not critical ones.
		/// </summary>
		public int getPhysicalResistance(bool critical)
		{
			// Each resistance is 2 when its enchant bit is set. It is 0 on a critical hit, even
			// when enchanted.
			return !critical && (enchant & Enchants.SYMBOL_OF_MIGHT) > 0 ? 2 : 0;
		}

		public int getDiseaseResistance(bool critical)
		{
			return !critical && (enchant & Enchants.SIGIL_OF_DISEASE) > 0 ? 2 : 0;
		}

		public int getPoisonResistance(bool critical)
		{
			return !critical && (enchant & Enchants.SIGIL_OF_POISON) > 0 ? 2 : 0;
		}

		public int getFireResistance(bool critical)
		{
			return !critical && (enchant & Enchants.SIGN_OF_FIRE) > 0 ? 2 : 0;
		}

		public int getFrostResistance(bool critical)
		{
			return !critical && (enchant & Enchants.SIGN_OF_FROST) > 0 ? 2 : 0;
		}

		public int getShockResistance(bool critical)
		{
			return !critical && (enchant & Enchants.SIGN_OF_SHOCK) > 0 ? 2 : 0;
		}

		public int getHealthMultiplier()
		{
			return (enchant & Enchants.SYMBOL_OF_LIFE) > 0 ? 1 : 0;
		}

		public int getEnergyModifier()
		{
			return (enchant & Enchants.SYMBOL_OF_VIGOR) > 0 ? 1 : 0;
		}

		public int getLuckModifier()
		{
			return (enchant & Enchants.SYMBOL_OF_LUCK) > 0 ? 1 : 0;
		}

		public int getLightRadius()
		{
			return (enchant & Enchants.SYMBOL_OF_LIGHT) > 0 ? 1 : 0;
		}

		public int getSearchRadius()
		{
			// Addons never add search radius.
			return 0;
		}

		/// <summary>
		/// The five materials of each kind, as the armour sets have them (probability and a
		/// quarter of the body armour's cost), their fine versions for crafting, and the winter
		/// set. Each piece takes two cells side by side.
		/// </summary>
		public static XMLTree createAddonList()
		{
			// The whole list carries probability 16.
			XMLTree tree = new XMLTree("<list name=\"Addon list\" probability=\"16\"/>");
			string[] materials = { "Padded", "Leather", "Studded", "Chain", "Plate" };
			int[] probabilities = { 10, 8, 6, 4, 2 };
			int[] costs = { 6, 12, 25, 37, 50 };
			long[] kinds = { SPAULDERS, VAMBRACES, GLOVES, BOOTS };
			string[] names = { "Spaulders", "Vambraces", "Gloves", "Boots" };
			for (int k = 0; k < kinds.Length; k++)
			{
				for (int m = 0; m < materials.Length; m++)
				{
					// Only the fifth material renames gloves and boots, to Plate Gauntlets and
					// Plate Sabatons. Plate Spaulders and Plate Vambraces keep the kind name.
					string name = materials[m] + " " + (m < 4 ? names[k] : k == 2 ? "Gauntlets" : k == 3 ? "Sabatons" : names[k]);
					tree.getRoot().addChild(createAddon(name, kinds[k], probabilities[m], costs[m]));
					// Fine versions never drop (probability 0) and cost 7/5 of the base with
					// integer division: 6 gives 8, 12 gives 16, 25 gives 35, 37 gives 51 and 50
					// gives 70.
					tree.getRoot().addChild(createAddon("Fine " + name, kinds[k], 0, costs[m] * 7 / 5));
				}
				// One winter piece per kind gives 11 entries per kind, 44 in all.
				tree.getRoot().addChild(createAddon("Winter " + names[k], kinds[k], 1, 10));
			}
			return tree;
		}

		private static XMLNode createAddon(string name, long kind, int probability, int baseCost)
		{
			Addon addon = new Addon();
			addon.setName(name);
			addon.setProbability(probability);
			addon.setSize(2, 1);
			addon.setProperties(kind | WEARABLE);
			addon.setBaseCost(baseCost);
			// Only the XML root is kept; the Addon object serves as a template for it.
			return addon.toXMLTree().getRoot();
		}
	}

}
