using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// A potion: one Potions effect bit (0 is the empty potion) and a potency that sets how long
	/// and how hard it works.
	/// </summary>
	public class Potion : Item, Consumable
	{
		private long effect;
		private int potency;

		public Potion() : base(ItemType.Potion)
		{
		}

		public Potion(Potion potion) : base(potion)
		{
			effect = potion.effect;
			potency = potion.potency;
		}

		public Potion(XMLNode node) : base(ItemType.Potion)
		{
			fromXMLNode(node);
		}

		public override Item duplicate()
		{
			return new Potion(this);
		}

		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();
			tree.getRoot().addAttribute("effect", effect.ToString());
			if (potency > 0)
			{
				tree.getRoot().addAttribute("potency", potency.ToString());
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
				if (node.getAttribute("potency") != null)
				{
					potency = node.getIntAttribute("potency");
				}
			}
		}

		/// <summary>
		/// An empty potion, or one whose effect is known or that is identified, shows its name;
		/// others the generic one. Prefixes follow Scroll.
		/// </summary>
		public override string getLocalizedName()
		{
			bool known = effect <= 0 || Singletons.player.isPotionKnown(effect);
			string name = (known || isIdentified()) ? Localization.getString(StrCat.PotionNames, getName()) : Localization.getString(StrCat.PotionNames, "Potion");
			if (isIdentified())
			{
				if (isBlessed())
				{
					name = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"), name);
				}
				else if (isCursed())
				{
					name = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
				}
				if (isTradable() && !known)
				{
					return name + Localization.getString(StrCat.ItemNames, "Unidentified");
				}
				return name;
			}
			if (isInspected() && isCursed())
			{
				name = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
			}
			return name;
		}

		public override string getDesc()
		{
			if (base.getDesc() != null)
			{
				return base.getDesc();
			}
			if (effect <= 0 || Singletons.player.isPotionKnown(effect) || isIdentified())
			{
				return Potions.getDesc(effect);
			}
			return Localization.getString(StrCat.PotionDescs, "PotionDesc");
		}

		public long getEffect()
		{
			return effect;
		}

		public void setEffect(long effect)
		{
			this.effect = effect;
		}

		public int getPotency()
		{
			return potency;
		}

		public void setPotency(int potency)
		{
			this.potency = potency;
		}

		/// <summary>
		/// Potency 4 and 5 are potent; a blessing scroll raises a weaker potion to one of them.
		/// </summary>
		public bool isPotent()
		{
			return potency >= 4;
		}

		/// <summary>
		/// Drinks the potion; true when it is used up.
		/// </summary>
		public bool consume(Creature creature)
		{
			return Potions.usePotion(creature, this, null);
		}

		/// <summary>
		/// One potion per effect bit and the empty potion, with their table data.
		/// </summary>
		public static XMLTree createPotionList()
		{
			XMLTree tree = new XMLTree("<list name=\"Potion list\" probability=\"4\"/>");
			for (int i = -1; i < Potions.ENTRIES; i++)
			{
				long effect = i < 0 ? 0L : BitDefines.BITSL[i];
				Potion potion = new Potion();
				potion.setEffect(effect);
				potion.setName(Potions.getName(effect));
				potion.setProbability(Potions.getProbability(effect));
				potion.setBaseCost(Potions.getBaseCost(effect));
				potion.setProperties(THROWABLE | DRINKABLE);
				potion.setSize(1, 1);
				tree.getRoot().addChild(potion.toXMLTree().getRoot());
			}
			return tree;
		}
	}

}
