using Jaldalin.XML;
using Jaldalin.Utils;
using Rogue.Logic.Items;

namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// The Hunger class defines constants and methods class related to hunger levels
	/// as used by Creatures.
	/// </summary>
	public static class Hunger
	{
		/// <summary>
		/// Width of a hunger level.
		/// </summary>
		public const int LEVEL_RANGE = 6 * 60;
		
		/// <summary>
		/// Minimum allowed hunger-level number.
		/// </summary>
		public const int MIN_LEVEL = 0;
		
		/// <summary>
		/// Max allowed hunger-level number.
		/// </summary>
		public const int MAX_LEVEL = 6;
		
		/// <summary>
		/// Minimum allowed hunger value.
		/// </summary>
		public const int MIN_VALUE = 0;
		
		/// <summary>
		/// Maximum allowed hunger value.
		/// </summary>
		public const int MAX_VALUE = (7 * LEVEL_RANGE) - 1;
		
		/// <summary>
		/// Hunger-level Famished.
		/// </summary>
		public const int FAMISHED = 0;
		
		/// <summary>
		/// Hunger-level Starving.
		/// </summary>
		public const int STARVING = 1;
		
		/// <summary>
		/// Hunger-level Hungry.
		/// </summary>
		public const int HUNGRY = 2;
		
		/// <summary>
		/// Hunger-level Not hungry.
		/// </summary>
		public const int NOT_HUNGRY = 3;
		
		/// <summary>
		/// Hunger-level Satiated.
		/// </summary>
		public const int SATIATED = 4;
		
		/// <summary>
		/// Hunger-level Bloated.
		/// </summary>
		public const int BLOATED = 5;
		
		/// <summary>
		/// Hunger-level Choking.
		/// </summary>
		public const int CHOKING = 6;
		
		/// <summary>
		/// Hunger-level Dying.
		/// May also indicate a hunger-level higher than 6 (Choking).
		/// </summary>
		public const int DYING = 7;
		
		/// <summary>
		/// Gets the localized name of a hunger-level.
		/// </summary>
		/// <returns>
		/// The localized name of a hunger-level.
		/// </returns>
		/// <param name='hungerLevel'>
		/// The number index of a hunger level.
		/// </param>
		public static string getLocalizedName(int hungerLevel)
		{
			// Only Not hungry (3) and out-of-range values other than 7 fall through to the empty
			// string, so the status bar shows nothing for a normal appetite.
			switch (hungerLevel) {
			case FAMISHED:
				return Localization.getString(StrCat.StatusBarAnim, "Famished");
			case STARVING:
				return Localization.getString(StrCat.StatusBarAnim, "Starving");
			case HUNGRY:
				return Localization.getString(StrCat.StatusBarAnim, "Hungry");
			case SATIATED:
				return Localization.getString(StrCat.StatusBarAnim, "Satiated");
			case BLOATED:
				return Localization.getString(StrCat.StatusBarAnim, "Bloated");
			case CHOKING:
				return Localization.getString(StrCat.StatusBarAnim, "Choking");
			case DYING:
				return Localization.getString(StrCat.StatusBarAnim, "Dying");	
			}
			
			// Hunger level Not hungry is intentionally excluded (returns empty string).
			
			return "";
		}
		
		
		
		/// <summary>
		/// Each level spans LEVEL_RANGE (360) values: Famished is 0..359, Starving 360..719, and so
		/// on up to Choking at 2160..2519.
		/// </summary>
		public static bool isFamished(int hunger)
		{
			return hunger >= 0 && hunger < LEVEL_RANGE;
		}
		
		
		public static bool isStarving(int hunger)
		{
			return hunger >= LEVEL_RANGE && hunger < LEVEL_RANGE + LEVEL_RANGE;
		}
		
		
		public static bool isHungry(int hunger)
		{
			return hunger >= LEVEL_RANGE + LEVEL_RANGE && hunger < (3 * LEVEL_RANGE);
		}
		
		
		public static bool isNotHungry(int hunger)
		{
			return hunger >= (3 * LEVEL_RANGE) && hunger < (4 * LEVEL_RANGE);
		}
		
		
		public static bool isSatiated(int hunger)
		{
			return hunger >= (4 * LEVEL_RANGE) && hunger < (5 * LEVEL_RANGE);
		}
		
		
		public static bool isBloated(int hunger)
		{
			return hunger >= (5 * LEVEL_RANGE) && hunger < (6 * LEVEL_RANGE);
		}
		
		
		public static bool isChoking(int hunger)
		{
			return hunger >= (6 * LEVEL_RANGE) && hunger < (7 * LEVEL_RANGE);
		}
		
		
		/// <summary>
		/// Dying covers both ends, below 0 (starved) and above MAX_VALUE 2519 (overeaten), so it
		/// has no single numeric band.
		/// </summary>
		public static bool isDying(int hunger)
		{
			return hunger < 0 || hunger > MAX_VALUE;
		}
		
		
		/// <summary>
		/// Consumes the specified creature.
		/// The creature is checked into: if it not undead, not a friend to player
		/// or an illusion etc., it's hunger level is reduced once, twice or thrice,
		/// depending on how many haste effects are active on the creature.
		/// 
		/// Lastly, if the creature is dying of hunger, 1 hp is taken away.
		/// </summary>
		/// <param name='creature'>
		/// The creature that need to be consumed
		/// </param>
		public static void consume(Creature creature)
		{
			if (creature != null) {
			if (!creature.isUndead() && !creature.isIllusion() && !creature.isFriend(Singletons.player)
				&& !creature.isImmobile()) {
				int hunger = creature.getHunger();
				
				// Base cost is one per turn plus one per active haste effect, e.g. two haste
				// effects make it 3 before rings apply.
				int consumption = 1 + creature.getNumberOfHasteEffects();
				
				// Check for special equipment
				Equipment equipment = creature.getEquipment();
				if (equipment != null) {
					// Slots 7 and 8 hold the two rings; a non-ring item in either slot would make
					// this cast throw.
					Ring ring = (Ring)equipment.getItem(7);
					consumption = getConsumption(consumption, ring, false);
					
					ring = (Ring)equipment.getItem(8);
					// Ring multipliers stack across both hands, e.g. a base of 1 with two matching
					// triple rings gives 9.
					consumption = getConsumption(consumption, ring, true);
				}
				
				// This effect zeroes consumption after the rings, so it overrides every ring
				// multiplier.
				if (creature.hasThirdLegEffect(1048576L)) {
					consumption = 0;
				}
				
				// The dying check below uses the hunger value from before this turn's consumption,
				// so damage starts one turn after crossing a boundary.
				creature.setHunger(hunger - consumption);

				if (isDying(hunger)) {
					if (creature == Singletons.player) {
						// Above MAX_VALUE means overeating; anything else that is dying is
						// starvation.
						if (Singletons.player.getHunger() > Hunger.MAX_VALUE) {
							Singletons.combatLog.println(Localization.getString(StrCat.StatusBarAnim, "You feel like choking to death."), false);
						} else {
							Singletons.combatLog.println(Localization.getString(StrCat.StatusBarAnim, "You feel like dying of hunger."), false);
						}
						
						creature.adjustHealth(-1, null);
						
						// The cause of death is only recorded for the player; other creatures just
						// lose the point of health.
						if (Singletons.player.isDead()) {
							if (Singletons.player.getHunger() > Hunger.MAX_VALUE) {
								Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_EAT_TOO_MUCH, Localization.getPronounString(Pronoun.He)));
							} else {
								Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_HUNGER_DAMAGE, Localization.getPronounString(Pronoun.He)));
							}
						}
					} else {
						creature.adjustHealth(-1, null);
					}
				}
			}
			}
		}
		
		private static int getConsumption(int consumption, Ring ring, bool offhand)
		{
			if (ring != null) {
				long eff = ring.getEffect();
				
				// A blessed ring of this kind does not double the cost.
				if ((eff & 4096L) > 0 && !ring.isBlessed()) {
					consumption *= 2;
				}
				
				if ((eff & 8192L) > 0) {
					consumption *= 3;
				}	
				
				// An unblessed ring of this kind only works on alternate turns, the main hand on
				// even turns and the off hand on odd ones, so a pair of them together covers every
				// turn.
				if ((eff & 1048576L) > 0) {
					bool even = Statistics.isEvenTurn();
					if (ring.isBlessed() || (even && !offhand) || (!even && offhand)) {
						consumption = 0;
					}
				}
			}
			
			return consumption;
		}
	}
}
