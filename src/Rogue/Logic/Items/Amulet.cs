/*
 * Models an amulet item whose behaviour comes from two bit sets: effect, which selects the amulet
 * kind and drives its resistances, descriptions and loot tips, and enchant, whose bits each add
 * one point to a stat or resistance. Amulets is looked up by effect for names, spells, costs and
 * cooldowns, and createAmuletList builds one template per entry. Amulets save to and load from XML
 * through the base Item serialization, with this class adding its own attributes. The legendary
 * index picks a name from LEGENDARIES, where index 0 is not a real effect.
 */
using Jaldalin;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Knowledge;
namespace Rogue.Logic.Items
{
	public class Amulet : Item, Enchantable, Legendary
	{
		/// <summary>
		/// Index 0 is never chosen by setLegendaryEffect, so legendary == 0 means the amulet has no
		/// legendary effect.
		/// </summary>
		private static string[] LEGENDARIES = new string[] { "EffectDesc", "Blessed Twins" };

		private long effect;

		private long enchant;

		private int cooldown;

		private int legendary;

		public Amulet()
			: base(ItemType.Amulet)
		{
		}

		public Amulet(Amulet amulet)
			: base((Item)amulet)
		{
			// The base constructor copies the shared Item state, and these four fields complete
			// the copy that duplicate relies on.
			effect = amulet.effect;
			enchant = amulet.enchant;
			cooldown = amulet.cooldown;
			legendary = amulet.legendary;
		}

		public Amulet(XMLNode node)
			: base(ItemType.Amulet)
		{
			fromXMLNode(node);
		}

		public override Item duplicate()
		{
			return new Amulet(this);
		}

		public override XMLTree toXMLTree()
		{
			XMLTree xMLTree = base.toXMLTree();
			// effect is always written, but the other three only when positive. Since fromXMLNode
			// leaves absent attributes at their default of zero, a save and load still gives back
			// the same values.
			xMLTree.getRoot().addAttribute("effect", effect.ToString() ?? "");
			if (enchant > 0)
			{
				xMLTree.getRoot().addAttribute("enchant", enchant.ToString() ?? "");
			}
			if (cooldown > 0)
			{
				xMLTree.getRoot().addAttribute("cooldown", cooldown.ToString() ?? "");
			}
			if (legendary > 0)
			{
				xMLTree.getRoot().addAttribute("legendary", legendary.ToString() ?? "");
			}
			return xMLTree;
		}

		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			// The base class is given the node first, even a null one; this class then reads
			// nothing from a null node.
			if (node == null)
			{
				return;
			}
			if (node.getAttribute("effect") != null)
			{
				effect = node.getLongAttribute("effect");
			}
			if (node.getAttribute("enchant") != null)
			{
				enchant = node.getLongAttribute("enchant");
			}
			if (node.getAttribute("cooldown") != null)
			{
				cooldown = node.getIntAttribute("cooldown");
			}
			if (node.getAttribute("legendary") != null)
			{
				legendary = node.getIntAttribute("legendary");
			}
		}

		public bool isEnchanted()
		{
			return enchant > 0;
		}

		public bool isSpellKnown(long spell)
		{
			// A spell of 0 never matches, even when the effect's imbued spell is also 0.
			if (spell != 0)
			{
				return Amulets.getImbuedSpell(effect) == spell;
			}
			return false;
		}

		public override string getLocalizedName()
		{
			if (isUnique())
			{
				return getName();
			}
			// The real name shows once the player knows this effect or this copy is identified;
			// otherwise the generic amulet name is used.
			string text = (Singletons.player.isAmuletKnown(effect) || isIdentified()) ? Localization.getString(StrCat.AmuletNames, getName()) : Localization.getString(StrCat.AmuletNames, "Amulet");
			if (isIdentified())
			{
				// At most one prefix is added, chosen in the order blessed, cursed, then worn.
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
				// An identified, tradable amulet still gets the unidentified suffix while the
				// player has not learned its effect in general.
				if (isTradable() && !Singletons.player.isAmuletKnown(effect))
				{
					return text + Localization.getString(StrCat.ItemNames, "Unidentified");
				}
				return text;
			}
			// Without identification, only a curse found by inspection is shown.
			if (isInspected() && isCursed())
			{
				text = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), text);
			}
			return text;
		}

		public override string getDesc()
		{
			// A description set on the item itself takes precedence over every description derived
			// from the effect.
			if (base.getDesc() != null)
			{
				return base.getDesc();
			}
			if (isUnique())
			{
				return Localization.getString(StrCat.AmuletDescs, getName());
			}
			if (Singletons.player.isAmuletKnown(effect) || isIdentified())
			{
				// Blessed, identified amulets of these six effects get their own text; any other
				// effect falls through to the normal Amulets description.
				if (isIdentified() && isBlessed())
				{
					switch (effect)
					{
					case DAMAGED:
						return Localization.getString(StrCat.AmuletDescs, "BlessedGhostForm");
					case THROWABLE:
						return Localization.getString(StrCat.AmuletDescs, "BlessedRadiance");
					case FRAGILE:
						return Localization.getString(StrCat.AmuletDescs, "BlessedDomination");
					case DISPELLABLE:
						return Localization.getString(StrCat.AmuletDescs, "BlessedBattlemage");
					case WEARABLE:
						return Localization.getString(StrCat.AmuletDescs, "BlessedUberlyft");
					case STACKABLE:
						return Localization.getString(StrCat.AmuletDescs, "BlessedSacrifice");
					}
				}
				return Amulets.getDesc(effect);
			}
			return Localization.getString(StrCat.AmuletDescs, "AmuletDesc");
		}

		public long getEffect()
		{
			return effect;
		}

		public override long getImbuedSpell()
		{
			return Amulets.getImbuedSpell(effect);
		}

		public long getEnchant()
		{
			return enchant;
		}

		public int getCooldown()
		{
			return cooldown;
		}

		public int getStrength()
		{
			// Each stat getter returns 1 when its enchant bit is set and 0 otherwise, so enchant
			// works as a set of one-point bonuses.
			if ((enchant & 8) <= 0)
			{
				return 0;
			}
			return 1;
		}

		public int getAgility()
		{
			if ((enchant & 1) <= 0)
			{
				return 0;
			}
			return 1;
		}

		public int getStamina()
		{
			if ((enchant & 4) <= 0)
			{
				return 0;
			}
			return 1;
		}

		public int getCharisma()
		{
			if ((enchant & 2) <= 0)
			{
				return 0;
			}
			return 1;
		}

		public int getPhysicalResistance(bool critical)
		{
			int num = 0;
			// Each resistance is the sum of up to three parts: the IDENTIFIED effect bit gives 1
			// (2 if blessed), a specific element effect bit gives 5 (8 if blessed), and a matching
			// enchant bit adds 1. For example, a blessed amulet with IDENTIFIED and the fire
			// effect bit plus the FREEZABLE enchant gives 2 + 8 + 1 = 11 fire resistance.
			if ((effect & IDENTIFIED) > 0)
			{
				num = ((!isBlessed()) ? (num + 1) : (num + 2));
			}
			if ((enchant & WIELDABLE) > 0)
			{
				num++;
			}
			return num;
		}

		public int getDiseaseResistance(bool critical)
		{
			int num = 0;
			if ((effect & IDENTIFIED) > 0)
			{
				num = ((!isBlessed()) ? (num + 1) : (num + 2));
			}
			if ((enchant & UNBREAKABLE) > 0)
			{
				num++;
			}
			return num;
		}

		public int getPoisonResistance(bool critical)
		{
			int num = 0;
			if ((effect & IDENTIFIED) > 0)
			{
				num = ((!isBlessed()) ? (num + 1) : (num + 2));
			}
			if ((enchant & BURNABLE) > 0)
			{
				num++;
			}
			return num;
		}

		public int getFireResistance(bool critical)
		{
			int num = 0;
			if ((effect & IDENTIFIED) > 0)
			{
				num = ((!isBlessed()) ? (num + 1) : (num + 2));
			}
			if ((effect & 0x80) > 0)
			{
				num = ((!isBlessed()) ? (num + 5) : (num + 8));
			}
			if ((enchant & FREEZABLE) > 0)
			{
				num++;
			}
			return num;
		}

		public int getFrostResistance(bool critical)
		{
			int num = 0;
			if ((effect & IDENTIFIED) > 0)
			{
				num = ((!isBlessed()) ? (num + 1) : (num + 2));
			}
			if ((effect & BLESSED) > 0)
			{
				num = ((!isBlessed()) ? (num + 5) : (num + 8));
			}
			if ((enchant & SHOCKABLE) > 0)
			{
				num++;
			}
			return num;
		}

		public int getShockResistance(bool critical)
		{
			int num = 0;
			if ((effect & IDENTIFIED) > 0)
			{
				num = ((!isBlessed()) ? (num + 1) : (num + 2));
			}
			if ((effect & BURNABLE) > 0)
			{
				num = ((!isBlessed()) ? (num + 5) : (num + 8));
			}
			if ((enchant & DECURSABLE) > 0)
			{
				num++;
			}
			return num;
		}

		public int getHealthMultiplier()
		{
			if ((enchant & SHOOTABLE) <= 0)
			{
				return 0;
			}
			return 1;
		}

		public int getEnergyModifier()
		{
			if ((enchant & READABLE) <= 0)
			{
				return 0;
			}
			return 1;
		}

		public int getLuckModifier()
		{
			if ((enchant & STACKABLE) <= 0)
			{
				return 0;
			}
			return 1;
		}

		public int getLightRadius()
		{
			if ((enchant & THROWABLE) <= 0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Amulets give no search radius bonus, whatever their bits.
		/// </summary>
		public int getSearchRadius()
		{
			return 0;
		}

		public void setEffect(long effect)
		{
			this.effect = effect;
		}

		public void setEnchant(long enchant)
		{
			this.enchant = enchant;
		}

		public void setCooldown(int cooldown)
		{
			// A negative cooldown is stored as 0.
			this.cooldown = ((cooldown >= 0) ? cooldown : 0);
		}

		public void setBaseCooldown()
		{
			setCooldown(Amulets.getBaseCooldown(effect));
		}

		public override void setCursed(bool state)
		{
			// Amulets whose effect overlaps this mask keep their current blessed or cursed state,
			// because the change is ignored.
			if ((effect & 0x8284042L) == 0L)
			{
				base.setCursed(state);
			}
		}

		public override void setBlessed(bool state)
		{
			if ((effect & 0x8284042L) == 0L)
			{
				base.setBlessed(state);
			}
		}

		public override string getLootTipString()
		{
			// Lines are joined with newlines and use the same 5/8 and 1/2 values as the resistance
			// getters. An unidentified amulet, or an identified one that produces no text, returns
			// null.
			if (isIdentified())
			{
				string text = "";
				if ((effect & 0x80) > 0)
				{
					if (text.Length > 0)
					{
						text += "\n";
					}
					text = ((!isBlessed()) ? (text + Localization.getString(StrCat.LootTips, "Fire Resistance: %d", 5)) : (text + Localization.getString(StrCat.LootTips, "Fire Resistance: %d", 8)));
				}
				if ((effect & BLESSED) > 0)
				{
					if (text.Length > 0)
					{
						text += "\n";
					}
					text = ((!isBlessed()) ? (text + Localization.getString(StrCat.LootTips, "Frost Resistance: %d", 5)) : (text + Localization.getString(StrCat.LootTips, "Frost Resistance: %d", 8)));
				}
				if ((effect & BURNABLE) > 0)
				{
					if (text.Length > 0)
					{
						text += "\n";
					}
					text = ((!isBlessed()) ? (text + Localization.getString(StrCat.LootTips, "Shock Resistance: %d", 5)) : (text + Localization.getString(StrCat.LootTips, "Shock Resistance: %d", 8)));
				}
				if ((effect & IDENTIFIED) > 0)
				{
					if (text.Length > 0)
					{
						text += "\n";
					}
					text = ((!isBlessed()) ? (text + Localization.getString(StrCat.LootTips, "All Resistances: %d", 1)) : (text + Localization.getString(StrCat.LootTips, "All Resistances: %d", 2)));
				}
				if ((effect & THROWABLE) > 0)
				{
					if (text.Length > 0)
					{
						text += "\n";
					}
					// The aura element comes from the item subtype; a subtype outside 0 to 4 adds
					// no aura text.
					switch (getSubType())
					{
					case 0:
						text += Localization.getString(StrCat.LootTips, "Fire Aura");
						break;
					case 1:
						text += Localization.getString(StrCat.LootTips, "Frost Aura");
						break;
					case 2:
						text += Localization.getString(StrCat.LootTips, "Shock Aura");
						break;
					case 3:
						text += Localization.getString(StrCat.LootTips, "Poison Aura");
						break;
					case 4:
						text += Localization.getString(StrCat.LootTips, "Disease Aura");
						break;
					}
				}
				if (text.Length > 0)
				{
					return text;
				}
			}
			return null;
		}

		public bool canInbueLegendaryEffect()
		{
			return false;
		}

		public string getLegendaryEffectName()
		{
			// The name is null only when there is no legendary effect and the challenge is not
			// completed. With the challenge completed, index 0 is looked up even though no effect
			// is set.
			if (legendary == 0 && !Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP))
			{
				return null;
			}
			return Localization.getString(StrCat.LegendaryNames, LEGENDARIES[legendary]);
		}

		public string getLegendaryEffectDesc()
		{
			if (legendary == 1)
			{
				// The twins description is filled in with the localized names of the first and
				// last effect entries found in effect.
				return Localization.getString(StrCat.LegendaryDescs, LEGENDARIES[1], Amulets.getLocalizedName(getFirstTwinEffect()), Amulets.getLocalizedName(getLastTwinEffect()));
			}
			return Localization.getString(StrCat.LegendaryDescs, LEGENDARIES[legendary]);
		}

		public bool hasLegendaryEffect(string name)
		{
			if (legendary > 0)
			{
				// Only exact, case-sensitive string matches count, and index 0 is never matched.
				return LEGENDARIES[legendary].CompareTo(name) == 0;
			}
			return false;
		}

		public void setLegendaryEffect(string name)
		{
			int num = 0;
			if (name != null)
			{
				// A null or unknown name sets legendary to 0, which clears the effect.
				for (int i = 1; i < LEGENDARIES.Length; i++)
				{
					if (LEGENDARIES[i].CompareTo(name) == 0)
					{
						num = i;
						break;
					}
				}
			}
			legendary = num;
		}

		private long getFirstTwinEffect()
		{
			// Scans from the lowest entry upward and returns the first BitDefines.BITSL value that
			// overlaps effect. If only one matches, this and getLastTwinEffect return the same
			// value; if none match, the result is 0.
			for (int i = 0; i < Amulets.ENTRIES; i++)
			{
				if ((effect & BitDefines.BITSL[i]) > 0)
				{
					return BitDefines.BITSL[i];
				}
			}
			return 0L;
		}

		private long getLastTwinEffect()
		{
			// Mirrors getFirstTwinEffect but scans downward, so it returns the highest-index
			// matching entry.
			for (int num = Amulets.ENTRIES - 1; num >= 0; num--)
			{
				if ((effect & BitDefines.BITSL[num]) > 0)
				{
					return BitDefines.BITSL[num];
				}
			}
			return 0L;
		}

		public static XMLTree createAmuletList()
		{
			XMLTree xMLTree = new XMLTree("<list name=\"Amulet list\" probability=\"1\"/>");
			for (int i = 0; i < Amulets.ENTRIES; i++)
			{
				// Each template gets a single effect taken from entry i, and all per-effect data
				// is then read from Amulets using that same value.
				long num = BitDefines.BITSL[i];
				Amulet amulet = new Amulet();
				// effect must be set before serializing, because toXMLTree always writes it and
				// the loaded amulets rely on it.
				amulet.setEffect(num);
				amulet.setName(Amulets.getName(num));
				amulet.setProbability(Amulets.getProbability(num));
				amulet.setBaseCost(Amulets.getBaseCost(num));
				amulet.setProperties(WEARABLE);
				amulet.setSize(1, 1);
				// Templates whose effect overlaps this mask are marked dispellable.
				if ((num & 0x8084042L) > 0)
				{
					amulet.setDispellable(dispellable: true);
				}
				xMLTree.getRoot().addChild(amulet.toXMLTree().getRoot());
			}
			return xMLTree;
		}
	}
}
