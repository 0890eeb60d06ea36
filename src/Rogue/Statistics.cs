/*
 * Keeps game-wide counters in a fixed table indexed by the Statistic enum, alongside a second
 * table holding a derived check value for each counter. Every read and write through get and set
 * recomputes the check value from the stored counter and, on mismatch, sends a PlayerCheat event
 * to the client before going on. Each write through set also runs checkRewards, which marks
 * achievements complete once counters reach their thresholds and, for stored gold, advances
 * another counter through set again. initialize must run before any access so both tables exist;
 * fromXMLNode calls it itself and restores counters written by toXMLTree.
 */
using Rogue.Logic.Items;
using Jaldalin.Utils;
using Jaldalin.XML;

namespace Rogue
{
	/// <summary>
	/// All state is static, so one set of counters is shared by the whole process; loading or
	/// re-initializing replaces it for every caller.
	/// </summary>
	public static class Statistics
	{
		/// <summary>
		/// Counter values, one slot per Statistic value; an enum value cast to 327 or more would
		/// throw IndexOutOfRangeException on access.
		/// </summary>
		private static int[] statistics;
		/// <summary>
		/// Parallel to statistics: slot i holds checksum(statistics[i]) as of the last write to
		/// statistics[i] by set or fromXMLNode.
		/// </summary>
		private static int[] checksums;
		
		/// <summary>
		/// Replaces both tables with fresh zeroed arrays and discards any counters held before. The
		/// zero tables agree with each other because checksum(0) is 0.
		/// </summary>
		public static void initialize(){
			Debugger.debug("Statistics.initialize();");
			statistics = new int[327];
			checksums = new int[327];
		}
		
		/// <summary>
		/// Writes every counter, zeros included, as one comma-separated "values" attribute on a
		/// statistics root element; checksums are not written because loading rebuilds them.
		/// </summary>
		public static XMLTree toXMLTree(){
			XMLTree output = new XMLTree("<statistics/>\n");
			output.getRoot().addAttribute("values", ArrayUtils.arrayToString(statistics, ','));
			return output;
		}
		
		/// <summary>
		/// Always starts from zeroed tables, so a null node or a node without "values" leaves every
		/// counter at zero.
		/// </summary>
		public static void fromXMLNode(XMLNode node){
			initialize();
			if (node != null && node.getAttribute("values") != null){
				int[] values = ArrayUtils.stringToArray(node.getAttribute("values"), ',');
				// Saved values beyond 327 are ignored and missing trailing ones stay zero. Each
				// copied value gets its checksum recomputed so later get calls on it match.
				// Loading writes the arrays directly, so no achievements are checked here.
				for (int i = 0; i < values.Length && i < statistics.Length; i++){
					statistics[i] = values[i];
					checksums[i] = checksum(values[i]);
				}
			}
		}
		
		public static int get(Statistic statistic){
			// A mismatch only raises the event; the stored value is still returned unchanged.
			if (checksums[(int)(statistic)] != checksum(statistics[(int)(statistic)])){
				Singletons.client.handleGUIEvent(GUIEvent.PlayerCheat);
			}
			return statistics[(int)(statistic)];
		}
		
		/// <summary>
		/// Checks the old value's checksum before overwriting it, so a tampered previous value is
		/// reported even though it is about to be replaced.
		/// </summary>
		public static void set(Statistic statistic, int value){
			if (checksums[(int)(statistic)] != checksum(statistics[(int)(statistic)])){
				Singletons.client.handleGUIEvent(GUIEvent.PlayerCheat);
			}
			statistics[(int)(statistic)] = value;
			// Writing value and checksum together keeps the pair consistent for the next get or
			// set.
			checksums[(int)(statistic)] = checksum(value);
			// Runs after the store so the reward checks see the new value.
			checkRewards(statistic);
		}
		
		/// <summary>
		/// Reads the raw slot without a checksum check; the check happens inside set. A negative
		/// increment lowers the counter.
		/// </summary>
		public static void inc(Statistic statistic, int increment = 1){
			set(statistic, statistics[(int)(statistic)] + increment);
		}
		
		/// <summary>
		/// Integer division, then remainder. For example, 100 gives 100/7 = 14 and 14 % 42 = 14,
		/// while 300 gives 42 and 42 % 42 = 0. Values 0 to 6 all give 0. A negative value gives
		/// zero or a negative result, since C# truncates toward zero.
		/// </summary>
		private static int checksum(int value){
			return ((value/7) % 42);
		}

		/// <summary>
		/// When the player holds a Time Dilation Device that is a Charm, its sub-data decides the
		/// answer (0 means even) regardless of the turn count. Otherwise turn parity is used: 14
		/// turns played gives true and 15 gives false.
		/// </summary>
		public static bool isEvenTurn() {
			if (Singletons.player != null) {
				Item item = Singletons.player.getItemArray().getFirstItem("Time Dilation Device", false);
				if (item != null && item is Charm)
					return item.getSubData() == 0;
			}
			// Goes through get, so a tampered turn counter also raises the cheat event here.
			return (get(Statistic.TURNS_PLAYED) % 2 == 0);
		}

		#region Reward notifications
		
		/// <summary>
		/// Only the statistic just written is examined, and a statistic not listed does nothing.
		/// Grouped cases share one test, so changing any member of a group re-checks all its
		/// members.
		/// </summary>
		private static void checkRewards(Statistic statistic){
			switch(statistic){
				case Statistic.REFLEX_SAVES:
					if (statistics[(int)(Statistic.REFLEX_SAVES)] >= 3)
						Achievements.setCompleted(Heritage.LIGHTNING_REFLEXES);
					break;
				case Statistic.TRAPS_FOUND:
					if (statistics[(int)(Statistic.TRAPS_FOUND)] >= 3)
						Achievements.setCompleted(Heritage.ARCANE_GIMMICKRY);
					break;
				case Statistic.BESTIAL_REGEN:
					if (statistics[(int)(Statistic.BESTIAL_REGEN)] >= 666)
						Achievements.setCompleted(Heritage.BESTIAL_VIGOUR);
					break;
				case Statistic.MONSTERS_EATEN:
					if (statistics[(int)(Statistic.MONSTERS_EATEN)] >= 3)
						Achievements.setCompleted(Heritage.MONSTER_CHOW);
					break;
				
				case Statistic.UNTOUCHABLE_KILLS:
					if (statistics[(int)(Statistic.UNTOUCHABLE_KILLS)] >= 21)
						Achievements.setCompleted(Challenge.TAX_EVASION);
					break;
				case Statistic.VAMPIRE_DRAINS:
					if (statistics[(int)(Statistic.VAMPIRE_DRAINS)] >= 42)
						Achievements.setCompleted(Challenge.BLOOD_SUCKER);
					break;
				// Exact equality: only a write that leaves the counter at exactly 5 completes this
				// challenge.
				case Statistic.TRUMP_GOALS:
					if (statistics[(int)(Statistic.TRUMP_GOALS)] == 5)
						Achievements.setCompleted(Challenge.EL_PRESIDENTE);
					break;
				case Statistic.MUNCHKIN_BEARS:
				case Statistic.MUNCHKIN_DRAKES:
				case Statistic.MUNCHKIN_FLOATERS:
				case Statistic.MUNCHKIN_GLUTOPODS:
				case Statistic.MUNCHKIN_INFERNALS:
				case Statistic.MUNCHKIN_MAMALOBS:
					// All six counters must be above zero. With five nonzero and one still zero,
					// nothing is completed until that last counter is written.
					if (statistics[(int)(Statistic.MUNCHKIN_BEARS)] > 0 &&
							statistics[(int)(Statistic.MUNCHKIN_DRAKES)] > 0 &&
							statistics[(int)(Statistic.MUNCHKIN_FLOATERS)] > 0 &&
							statistics[(int)(Statistic.MUNCHKIN_GLUTOPODS)] > 0 &&
							statistics[(int)(Statistic.MUNCHKIN_INFERNALS)] > 0 &&
							statistics[(int)(Statistic.MUNCHKIN_MAMALOBS)] > 0)
						Achievements.setCompleted(Challenge.MAIN_COURSE);
					break;
				case Statistic.SAINTS_KILLED:
					if (statistics[(int)(Statistic.SAINTS_KILLED)] >= 66)
						Achievements.setCompleted(Challenge.ROAD_TO_HELL);
					break;
				case Statistic.TROLLS_KILLED:
					if (statistics[(int)(Statistic.TROLLS_KILLED)] >= 24)
						Achievements.setCompleted(Challenge.WHOS_TROLLING);
					break;
				
				// The braces scope the two locals to this case. This case steps TRUMP_GOALS from 0
				// to 1 once 10000 or more gold is stored, from 1 to 2 when stored gold is back to
				// exactly 0, and from 3 to 4 on reaching 10000 again. A counter at 2, or at 4 or
				// above, is not changed here.
				case Statistic.GOLD_STORED: {
					int trumpGoals = statistics[(int)(Statistic.TRUMP_GOALS)];
					int goldStored = statistics[(int)(Statistic.GOLD_STORED)];
					// The nested set validates and updates TRUMP_GOALS, then re-enters
					// checkRewards for TRUMP_GOALS. That check completes its challenge only on a
					// value of 5, so none of these steps can finish it.
					if (trumpGoals == 0 && goldStored >= 10000)
						set(Statistic.TRUMP_GOALS, 1);
					else if (trumpGoals == 1 && goldStored == 0)
						set(Statistic.TRUMP_GOALS, 2);
					else if (trumpGoals == 3 && goldStored >= 10000)
						set(Statistic.TRUMP_GOALS, 4);
				}
					break;
				
				/* Swords & Stuff */
				case Statistic.TALONS_CRAFTED:
				case Statistic.SWORDS_CRAFTED:
				case Statistic.CLAWS_CRAFTED:
					// Crafting groups follow one pattern: a write to any listed counter grants the
					// heritage only once every counter in the group is above zero.
					if (statistics[(int)(Statistic.TALONS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.SWORDS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CLAWS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.SWORDS_N_STUFF);
					break;
				
				/* Just Smashing */
				case Statistic.FLAILS_CRAFTED:
				case Statistic.MACES_CRAFTED:
				case Statistic.HAMMERS_CRAFTED:
					if (statistics[(int)(Statistic.FLAILS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.MACES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.HAMMERS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.JUST_SMASHING);
					break;
				
				/* Heavy Hitters */
				case Statistic.MANGLERS_CRAFTED:
				case Statistic.CHOPPERS_CRAFTED:
				case Statistic.CRUSHERS_CRAFTED:
					if (statistics[(int)(Statistic.MANGLERS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CHOPPERS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CRUSHERS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.HEAVY_HITTERS);
					break;
				
				/* Flying Tithril */
				case Statistic.HATCHETS_CRAFTED:
				case Statistic.THROWING_KNIFES_CRAFTED:
				case Statistic.THROWING_STARS_CRAFTED:
					if (statistics[(int)(Statistic.HATCHETS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.THROWING_KNIFES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.THROWING_STARS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.FLYING_TITHRIL);
					break;
				
				/* Complex Tension */
				case Statistic.RECURVES_CRAFTED:
				case Statistic.CROSSBOWS_CRAFTED:
				case Statistic.REPEATERS_CRAFTED:
					if (statistics[(int)(Statistic.RECURVES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CROSSBOWS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.REPEATERS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.COMPLEX_TENSION);
					break;
				
				/* Solid Protection */
				case Statistic.TARGETS_CRAFTED:
				case Statistic.SHIELDS_CRAFTED:
				case Statistic.BARRIERS_CRAFTED:
					if (statistics[(int)(Statistic.TARGETS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.SHIELDS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.BARRIERS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.SOLID_PROTECTION);
					break;
				
				/* Hardened Skull */
				case Statistic.LEATHER_HELMS_CRAFTED:
				case Statistic.STUDDED_HELMS_CRAFTED:
				case Statistic.CHAIN_HELMS_CRAFTED:
				case Statistic.PLATE_HELMS_CRAFTED:
					// Four-member groups use the same all-above-zero rule, so crafting three of
					// the four kinds any number of times completes nothing.
					if (statistics[(int)(Statistic.LEATHER_HELMS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.STUDDED_HELMS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CHAIN_HELMS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.PLATE_HELMS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.HARDENED_SKULL);
					break;
				
				/* Smart Clothing */
				case Statistic.LEATHER_ARMOURS_CRAFTED:
				case Statistic.STUDDED_ARMOURS_CRAFTED:
				case Statistic.CHAIN_ARMOURS_CRAFTED:
				case Statistic.PLATE_ARMOURS_CRAFTED:
					if (statistics[(int)(Statistic.LEATHER_ARMOURS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.STUDDED_ARMOURS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CHAIN_ARMOURS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.PLATE_ARMOURS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.SMART_CLOTHING);
					break;
				case Statistic.LEATHER_SPAULDERS_CRAFTED:
				case Statistic.STUDDED_SPAULDERS_CRAFTED:
				case Statistic.CHAIN_SPAULDERS_CRAFTED:
				case Statistic.PLATE_SPAULDERS_CRAFTED:
					if (statistics[(int)(Statistic.LEATHER_SPAULDERS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.STUDDED_SPAULDERS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CHAIN_SPAULDERS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.PLATE_SPAULDERS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.CRY_ON_MY_SHOULDER);
					break;
				case Statistic.LEATHER_VAMBRACES_CRAFTED:
				case Statistic.STUDDED_VAMBRACES_CRAFTED:
				case Statistic.CHAIN_VAMBRACES_CRAFTED:
				case Statistic.PLATE_VAMBRACES_CRAFTED:
					if (statistics[(int)(Statistic.LEATHER_VAMBRACES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.STUDDED_VAMBRACES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CHAIN_VAMBRACES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.PLATE_VAMBRACES_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.BRACE_FOR_IMPACT);
					break;
				case Statistic.LEATHER_GLOVES_CRAFTED:
				case Statistic.STUDDED_GLOVES_CRAFTED:
				case Statistic.CHAIN_GLOVES_CRAFTED:
				// In this group the fourth counter checked is the plate gauntlets one, matching
				// the case labels above.
				case Statistic.PLATE_GAUNTLETS_CRAFTED:
					if (statistics[(int)(Statistic.LEATHER_GLOVES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.STUDDED_GLOVES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CHAIN_GLOVES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.PLATE_GAUNTLETS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.HAIRY_HANDGUARDS);
					break;
				case Statistic.LEATHER_BOOTS_CRAFTED:
				case Statistic.STUDDED_BOOTS_CRAFTED:
				case Statistic.CHAIN_BOOTS_CRAFTED:
				case Statistic.PLATE_SABATONS_CRAFTED:
					if (statistics[(int)(Statistic.LEATHER_BOOTS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.STUDDED_BOOTS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.CHAIN_BOOTS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.PLATE_SABATONS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.DONT_TREAD_ON_ME);
					break;
				
				/* Elemental Missiles */
				case Statistic.FLAMING_ARROWS_CRAFTED:
				case Statistic.FREEZING_ARROWS_CRAFTED:
				case Statistic.SHOCKING_ARROWS_CRAFTED:
				case Statistic.KNOCKOUT_ARROWS_CRAFTED:
					if (statistics[(int)(Statistic.FLAMING_ARROWS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.FREEZING_ARROWS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.SHOCKING_ARROWS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.KNOCKOUT_ARROWS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.ELEMENTAL_ARROWS);
					break;
				
				case Statistic.FLAMING_BOLTS_CRAFTED:
				case Statistic.FREEZING_BOLTS_CRAFTED:
				case Statistic.SHOCKING_BOLTS_CRAFTED:
				case Statistic.KNOCKOUT_BOLTS_CRAFTED:
					if (statistics[(int)(Statistic.FLAMING_BOLTS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.FREEZING_BOLTS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.SHOCKING_BOLTS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.KNOCKOUT_BOLTS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.ELEMENTAL_BOLTS);
					break;
				
				/* Winter Warrior */
				case Statistic.WINTER_HELMS_CRAFTED:
				case Statistic.WINTER_ARMOURS_CRAFTED:
				case Statistic.WINTER_SPAULDERS_CRAFTED:
				case Statistic.WINTER_VAMBRACES_CRAFTED:
				case Statistic.WINTER_GLOVES_CRAFTED:
				case Statistic.WINTER_BOOTS_CRAFTED:
					// A write to any of the six winter counters triggers the check, and all six
					// must be above zero.
					if (statistics[(int)(Statistic.WINTER_HELMS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.WINTER_ARMOURS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.WINTER_SPAULDERS_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.WINTER_VAMBRACES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.WINTER_GLOVES_CRAFTED)] > 0 &&
							statistics[(int)(Statistic.WINTER_BOOTS_CRAFTED)] > 0)
						Achievements.setCompleted(Heritage.WINTER_WARRIOR);
					break;
			}
		}
		
		#endregion
	}
}
