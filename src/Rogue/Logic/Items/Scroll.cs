/*
 * Defines the scroll item: it pairs an effect bit value with a mastery level from 0 to 5, and
 * these decide the displayed name, the description, the cost and whether blessing or cursing
 * applies. The name and description show the real scroll only when the player already knows the
 * effect or the item is identified. State moves through the copy constructor, duplicate, and the
 * XML pair toXMLTree and fromXMLNode. createScrollList builds the master scroll list, with one
 * serialized scroll for each effect bit.
 */
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items;

public class Scroll : Item
{
	public const int MIN_MASTERY = 0;
	public const int MAX_MASTERY = 5;

	/// <summary>
	/// The effect is the key for the Scrolls lookups and for player knowledge. It also decides
	/// whether setMastery, setCursed and setBlessed take effect, so set it before calling them.
	/// </summary>
	private long effect;
	private int mastery;

	public Scroll() : base(ItemType.Scroll)
	{
	}

	public Scroll(Scroll scroll) : base(scroll)
	{
		effect = scroll.effect;
		mastery = scroll.mastery;
	}

	public Scroll(XMLNode node) : base(ItemType.Scroll)
	{
		fromXMLNode(node);
	}

	public override Item duplicate()
	{
		Scroll ret = new Scroll(this);
		return ret;
	}

	public override XMLTree toXMLTree()
	{
		XMLTree ret = base.toXMLTree();
		ret.getRoot().addAttribute("effect", effect.ToString());
		// A mastery of 0 is left out of the XML. On reload the field then keeps its current value,
		// which is 0 for a newly built scroll.
		if (mastery > 0)
		{
			ret.getRoot().addAttribute("mastery", mastery.ToString());
		}
		return ret;
	}

	public override void fromXMLNode(XMLNode node)
	{
		base.fromXMLNode(node);
		// An attribute that is missing leaves its field unchanged instead of resetting it.
		if (node != null)
		{
			if (node.getAttribute("effect") != null)
			{
				effect = node.getLongAttribute("effect");
			}
			if (node.getAttribute("mastery") != null)
			{
				mastery = node.getIntAttribute("mastery");
			}
		}
	}

	public override string getLocalizedName()
	{
		// The real scroll name appears if the player knows this effect or the item is identified.
		// Otherwise the generic "Scroll" string is used.
		string name = ((Singletons.player.isScrollKnown(effect) || isIdentified()) ? Localization.getString(StrCat.ScrollNames, getName()) : Localization.getString(StrCat.ScrollNames, "Scroll"));
		if (isIdentified())
		{
			// Only one prefix is applied, in priority order: blessed, then cursed, then adept,
			// then master. A novice scroll (mastery 0 or 1) gets no prefix.
			if (isBlessed())
			{
				name = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"), name);
			}
			else if (isCursed())
			{
				name = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
			}
			else if (isAdept())
			{
				name = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Adept's"), name);
			}
			else if (isMaster())
			{
				name = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Master's"), name);
			}
			// An identified, tradable scroll whose effect the player has not learned gets the
			// "Unidentified" suffix.
			if (isTradable() && !Singletons.player.isScrollKnown(effect))
			{
				return name + Localization.getString(StrCat.ItemNames, "Unidentified");
			}
			return name;
		}
		// An unidentified scroll shows only the cursed prefix, and only after it has been
		// inspected.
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
		if (Singletons.player.isScrollKnown(effect) || isIdentified())
		{
			return Scrolls.getDesc(effect);
		}
		return Localization.getString(StrCat.ScrollDescs, "ScrollDesc");
	}

	public bool isNovice()
	{
		return mastery < 2;
	}

	/// <summary>
	/// Adept covers mastery 2 and 3. Together with isNovice (below 2) and isMaster (above 3), every
	/// value from 0 to 5 falls into exactly one tier.
	/// </summary>
	public bool isAdept()
	{
		if (mastery != 2)
		{
			return mastery == 3;
		}
		return true;
	}

	public bool isMaster()
	{
		return mastery > 3;
	}

	public long getEffect()
	{
		return effect;
	}

	public int getMastery()
	{
		// A blessed scroll always reports mastery 5, whatever the stored value is.
		if (isBlessed())
		{
			return 5;
		}
		return mastery;
	}

	public override int getBaseCost()
	{
		double ret = base.getBaseCost();
		// The price uses the stored mastery, not getMastery, so blessing does not raise it.
		// Example: base 15 at mastery 3 gives 15 × 1.9 = 28.5, which truncates to 28. Mastery 0
		// leaves the base unchanged.
		switch (mastery)
		{
			case 1:
				ret *= 1.2;
				break;
			case 2:
				ret *= 1.5;
				break;
			case 3:
				ret *= 1.9;
				break;
			case 4:
				ret *= 2.4;
				break;
			case 5:
				ret *= 3.0;
				break;
		}
		return (int)ret;
	}

	public void setEffect(long effect)
	{
		this.effect = effect;
	}

	public void setMastery(int mastery)
	{
		// If the effect shares any bit with this mask, the call is ignored. Otherwise the value is
		// clamped to the range 0 to 5, so 7 becomes 5 and −2 becomes 0.
		if ((effect & 537139159L) > 0L)
		{
			return;
		}
		if (mastery < 0)
		{
			this.mastery = 0;
		}
		else if (mastery > 5)
		{
			this.mastery = 5;
		}
		else
		{
			this.mastery = mastery;
		}
	}

	public override void setCursed(bool state)
	{
		// For the effect values 16, CURSED and DAMAGED, the cursed and blessed flags are never
		// changed.
		if (effect != 16 && effect != CURSED && effect != DAMAGED)
		{
			base.setCursed(state);
		}
	}

	public override void setBlessed(bool state)
	{
		if (effect != 16 && effect != CURSED && effect != DAMAGED)
		{
			base.setBlessed(state);
		}
	}

	public override string getLootTipString()
	{
		return null;
	}

	public static XMLTree createScrollList()
	{
		XMLTree tree = new XMLTree("<list name=\"Scroll list\" probability=\"4\"/>");
		// Each effect is the i-th entry of BITSL. Mastery stays 0, so no mastery attribute is
		// written for these entries.
		for (int i = 0; i < Scrolls.ENTRIES; i++)
		{
			long effect = Jaldalin.Utils.BitDefines.BITSL[i];
			Scroll scroll = new Scroll();
			scroll.setEffect(effect);
			scroll.setName(Scrolls.getName(effect));
			scroll.setProbability(Scrolls.getProbability(effect));
			scroll.setBaseCost(Scrolls.getBaseCost(effect));
			scroll.setProperties(537133056L);
			scroll.setSize(1, 2);
			tree.getRoot().addChild(scroll.toXMLTree().getRoot());
		}
		// The extra entry keeps its default effect of 0, which matches the 0L key used for its
		// name, probability and cost.
		if (Singletons.THE_HOARD)
		{
			Scroll scroll2 = new Scroll();
			scroll2.setName(Scrolls.getName(0L));
			scroll2.setProbability(Scrolls.getProbability(0L));
			scroll2.setBaseCost(Scrolls.getBaseCost(0L));
			scroll2.setProperties(537133056L);
			scroll2.setSize(1, 2);
			tree.getRoot().addChild(scroll2.toXMLTree().getRoot());
		}
		return tree;
	}
}
