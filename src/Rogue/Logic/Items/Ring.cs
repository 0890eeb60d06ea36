using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// A ring: its type is one Rings effect bit and its extra bonuses are enchant bits, as on an
	/// amulet. A ring of familiar remembers the id of the creature bound to it.
	/// </summary>
	public class Ring : Item, Enchantable
	{
		private long effect;
		private long enchant;
		private string owner;

		public Ring() : base(ItemType.Ring)
		{
		}

		public Ring(Ring ring) : base(ring)
		{
			effect = ring.effect;
			enchant = ring.enchant;
			owner = ring.owner;
		}

		public Ring(XMLNode node) : base(ItemType.Ring)
		{
			fromXMLNode(node);
		}

		public override Item duplicate()
		{
			return new Ring(this);
		}

		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();
			tree.getRoot().addAttribute("effect", effect.ToString());
			if (enchant > 0)
			{
				tree.getRoot().addAttribute("enchant", enchant.ToString());
			}
			if (owner != null)
			{
				tree.getRoot().addAttribute("owner", owner);
			}
			return tree;
		}

		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			if (node != null)
			{
				if (node.getAttribute("effect") != null)
				{
					effect = node.getLongAttribute("effect");
				}
				if (node.getAttribute("enchant") != null)
				{
					enchant = node.getLongAttribute("enchant");
				}
				if (node.getAttribute("owner") != null)
				{
					owner = node.getAttribute("owner");
				}
			}
		}

		/// <summary>
		/// Named like an amulet: the real name once the effect is known or the ring identified,
		/// then one of the Blessed, Cursed or Worn prefixes.
		/// </summary>
		public override string getLocalizedName()
		{
			if (isUnique())
			{
				return getName();
			}
			string text = (Singletons.player.isRingKnown(effect) || isIdentified()) ? Localization.getString(StrCat.RingNames, getName()) : Localization.getString(StrCat.RingNames, "Ring");
			if (isIdentified())
			{
				if (isBlessed())
				{
					text = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"), text);
				}
				else if (isCursed())
				{
					text = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), text);
				}
				else if (isDamaged())
				{
					text = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Worn"), text);
				}
				if (isTradable() && !Singletons.player.isRingKnown(effect))
				{
					return text + Localization.getString(StrCat.ItemNames, "Unidentified");
				}
				return text;
			}
			if (isInspected() && isCursed())
			{
				text = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), text);
			}
			return text;
		}

		public override string getDesc()
		{
			if (base.getDesc() != null)
			{
				return base.getDesc();
			}
			if (Singletons.player.isRingKnown(effect) || isIdentified())
			{
				return Rings.getDesc(effect);
			}
			return Localization.getString(StrCat.RingDescs, "RingDesc");
		}

		public long getEffect()
		{
			return effect;
		}

		public void setEffect(long effect)
		{
			this.effect = effect;
		}

		/// <summary>
		/// The id of the creature bound to a ring of familiar, or null.
		/// </summary>
		public string getOwner()
		{
			return owner;
		}

		public void setOwner(string owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// True when all four marks are on the ring.
		/// </summary>
		public bool isRingOfEbbin()
		{
			return (enchant & Enchants.RING_OF_EBBIN) == Enchants.RING_OF_EBBIN;
		}

		//Enchantable, with the enchant bits read as on an amulet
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

		public int getPhysicalResistance(bool critical)
		{
			return (enchant & Enchants.SYMBOL_OF_MIGHT) > 0 ? 1 : 0;
		}

		public int getDiseaseResistance(bool critical)
		{
			return (enchant & Enchants.SIGIL_OF_DISEASE) > 0 ? 1 : 0;
		}

		public int getPoisonResistance(bool critical)
		{
			return (enchant & Enchants.SIGIL_OF_POISON) > 0 ? 1 : 0;
		}

		public int getFireResistance(bool critical)
		{
			return (enchant & Enchants.SIGN_OF_FIRE) > 0 ? 1 : 0;
		}

		public int getFrostResistance(bool critical)
		{
			return (enchant & Enchants.SIGN_OF_FROST) > 0 ? 1 : 0;
		}

		public int getShockResistance(bool critical)
		{
			return (enchant & Enchants.SIGN_OF_SHOCK) > 0 ? 1 : 0;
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
			return 0;
		}

		/// <summary>
		/// One ring per effect bit, with the Rings table data, as createAmuletList does.
		/// </summary>
		public static XMLTree createRingList()
		{
			XMLTree tree = new XMLTree("<list name=\"Ring list\" probability=\"1\"/>");
			for (int i = 0; i < Rings.ENTRIES; i++)
			{
				long effect = BitDefines.BITSL[i];
				Ring ring = new Ring();
				ring.setEffect(effect);
				ring.setName(Rings.getName(effect));
				ring.setProbability(Rings.getProbability(effect));
				ring.setBaseCost(Rings.getBaseCost(effect));
				ring.setProperties(WEARABLE);
				ring.setSize(1, 1);
				tree.getRoot().addChild(ring.toXMLTree().getRoot());
			}
			return tree;
		}
	}

}
