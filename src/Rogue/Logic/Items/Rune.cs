using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// A rune carries one enchant bit, which it adds to a blessed item holding two enchants, and
	/// is the glyph of that enchant. The Rune of the Imp (bit 30) names a weapon instead.
	/// </summary>
	public class Rune : Item
	{
		/// <summary>
		/// Rows follow the enchant bits, then the Rune of the Imp; set by initStaticData.
		/// </summary>
		private static ItemData[] DATA;

		private long effect;

		public Rune() : base(ItemType.Rune)
		{
		}

		public Rune(Rune rune) : base(rune)
		{
			effect = rune.effect;
		}

		public Rune(XMLNode node) : base(ItemType.Rune)
		{
			fromXMLNode(node);
		}

		/// <summary>
		/// Runs after Enchants.initStaticData. Each enchant rune is the glyph its schematic names,
		/// "Glyph of" and the last word of the enchant, so Mark of Agility gives Glyph of Agility.
		/// Runes cost the 50 that crafting prices them at, and the Rune of the Imp the 100 of its
		/// curio offer; only the glyphs are found at random.
		/// </summary>
		public static void initStaticData()
		{
			DATA = new ItemData[Enchants.ENTRIES + 1];
			for (int i = 0; i < Enchants.ENTRIES; i++)
			{
				string enchant = Enchants.getName(BitDefines.BITSL[i]);
				DATA[i] = new ItemData("Glyph of " + enchant.Substring(enchant.IndexOf(" of ") + 4), StrCat.RuneNames, StrCat.RuneDescs, 50, 1);
			}
			DATA[Enchants.ENTRIES] = new ItemData("Rune of the Imp", StrCat.RuneNames, StrCat.RuneDescs, 100, 0);
		}

		public override Item duplicate()
		{
			return new Rune(this);
		}

		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();
			tree.getRoot().addAttribute("effect", effect.ToString());
			return tree;
		}

		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			if (node != null && node.getAttribute("effect") != null)
			{
				effect = node.getLongAttribute("effect");
			}
		}

		public override string getLocalizedName()
		{
			string name = Localization.getString(StrCat.RuneNames, getName());
			if (isIdentified() && isBlessed())
			{
				return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"), name);
			}
			if ((isIdentified() || isInspected()) && isCursed())
			{
				return Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), name);
			}
			return name;
		}

		public override string getDesc()
		{
			if (base.getDesc() != null)
			{
				return base.getDesc();
			}
			return Localization.getString(StrCat.RuneDescs, getName());
		}

		public long getEffect()
		{
			return effect;
		}

		public void setEffect(long effect)
		{
			this.effect = effect;
		}

		public static XMLTree createRuneList()
		{
			XMLTree tree = new XMLTree("<list name=\"Rune list\" probability=\"0\"/>");
			for (int i = 0; i < DATA.Length; i++)
			{
				Rune rune = new Rune();
				rune.setEffect(BitDefines.BITSL[i]);
				rune.setName(DATA[i].name);
				rune.setProbability(DATA[i].probability);
				rune.setBaseCost(DATA[i].baseCost);
				rune.setSize(1, 1);
				tree.getRoot().addChild(rune.toXMLTree().getRoot());
			}
			return tree;
		}
	}

}
