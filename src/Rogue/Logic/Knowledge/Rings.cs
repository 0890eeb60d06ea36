using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge
{
	/// <summary>
	/// Known rings as one bit each, like Amulets. Bits 0 to 22 are in alphabetical order and the
	/// rings added later follow in bits 23 to 29.
	/// </summary>
	public class Rings: BitStorage
	{
		/// <summary>
		/// Set by initStaticData; it stays zero until that runs.
		/// </summary>
		public static int ENTRIES;
		/// <summary>
		/// Indexed by the bit position of a ring effect, so row order must match the bit order.
		/// </summary>
		private static ItemData[] DATA;
		
		public Rings(): base() { }
		public Rings(long known): base(known) { }
		public Rings(Rings rings): base(rings) { }
		
		public override int getEntries()
		{
			return ENTRIES;
		}
		
		public static void initStaticData()
		{
			// Columns are name, base cost and probability. The cursed rings (grease, hunger,
			// thirst, weakness) cost nothing, as the cursed amulets do.
			ItemData[] data = new ItemData[] {
				new ItemData("Ring of Accuracy",     StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Awareness",    StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Brutality",    StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Clarity",      StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Courage",      StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Defence",      StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Elements",     StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Evasion",      StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Familiar",     StrCat.RingNames, StrCat.RingDescs, 250, 1),
				new ItemData("Ring of Fortitude",    StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Fury",         StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Grease",       StrCat.RingNames, StrCat.RingDescs,   0, 2),
				new ItemData("Ring of Haste",        StrCat.RingNames, StrCat.RingDescs, 250, 1),
				new ItemData("Ring of Hunger",       StrCat.RingNames, StrCat.RingDescs,   0, 2),
				new ItemData("Ring of Immunity",     StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Outcasts",     StrCat.RingNames, StrCat.RingDescs, 150, 2),
				new ItemData("Ring of Recovery",     StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Regeneration", StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Scholars",     StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Searching",    StrCat.RingNames, StrCat.RingDescs, 150, 3),
				new ItemData("Ring of Sustenance",   StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Thirst",       StrCat.RingNames, StrCat.RingDescs,   0, 2),
				new ItemData("Ring of Weakness",     StrCat.RingNames, StrCat.RingDescs,   0, 2),
				new ItemData("Ring of Bloodlust",    StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Conversion",   StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Cracking",     StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Noobery",      StrCat.RingNames, StrCat.RingDescs, 100, 2),
				new ItemData("Ring of Shadows",      StrCat.RingNames, StrCat.RingDescs, 200, 2),
				new ItemData("Ring of Shielding",    StrCat.RingNames, StrCat.RingDescs, 250, 1),
				new ItemData("Ring of Underdog",     StrCat.RingNames, StrCat.RingDescs, 250, 1)
			};
			
			DATA = data;
			ENTRIES = data.Length;
		}
		
		public static string getName(long ring)
		{
			int eff = BitDefines.getBit(ring);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].name;
			
			return null;
		}
		
		public static string getLocalizedName(long ring)
		{
			int eff = BitDefines.getBit(ring);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].localized;
			
			return null;
		}
		
		public static string getLowerCaseName(long ring)
		{
			int eff = BitDefines.getBit(ring);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].lowercase;
			
			return null;
		}
		
		public static string getDesc(long ring)
		{
			int eff = BitDefines.getBit(ring);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].desc;
			
			return null;
		}
		
		public static int getBaseCost(long ring)
		{
			int eff = BitDefines.getBit(ring);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].baseCost;
			
			return 0;
		}
		
		public static int getProbability(long ring)
		{
			int eff = BitDefines.getBit(ring);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].probability;
			
			return 0;
		}
		
		/// <summary>
		/// The counterpart of Amulets.checkAmuletOfNecromancy: when a ring of familiar (bit 8) is
		/// taken off or replaced, the familiar bound to it stops being the wearer's friend and
		/// turns on it.
		/// </summary>
		public static void checkRingOfFamiliar(Creature creature, Item oldItem, Item newItem)
		{
			if (creature != null && oldItem is Ring && !ReferenceEquals(oldItem, newItem))
			{
				Ring ring = (Ring)oldItem;
				
				if ((ring.getEffect() & 256L) > 0 && ring.getOwner() != null)
				{
					Creature familiar = Singletons.area.getCreature(ring.getOwner());
					
					if (familiar != null && creature.isFriend(familiar))
					{
						creature.removeFriend(familiar);
						creature.addEnemy(familiar);
					}
				}
			}
		}
	}
}
