/*
 * Models a creature's thirst as an integer counter split into bands of 360 points, levels 0 to 6.
 * Values outside 0..2519 count as dying. Each consume call lowers the counter by a drain shaped by
 * haste effects and two equipped rings. It then deals one point of damage when the value read
 * before the decrement was out of range, with player-only messages and cause of death.
 */
using System;
using Rogue.Logic.Items;

namespace Rogue.Logic.Creatures
{
    public static class Thirst
    {
        /// <summary>
        /// Width of each band: level N covers values N*360 through N*360+359.
        /// </summary>
        public const int LEVEL_RANGE = 360;
        public const int MIN_LEVEL = 0;
        public const int MAX_LEVEL = 6;
        public const int MIN_VALUE = MIN_LEVEL * LEVEL_RANGE;
        /// <summary>
        /// Largest in-range value, 7*360-1 = 2519.
        /// </summary>
        public const int MAX_VALUE = (MAX_LEVEL + 1) * LEVEL_RANGE - 1;
        public const int PARCHED = 0;
        public const int DEHYDRATED = 1;
        public const int THIRSTY = 2;
        public const int NOT_THIRSTY = 3;
        public const int SATIATED = 4;
        public const int HYDRATED = 5;
        public const int DRENCHED = 6;
        public const int DYING = 7;
        /// <summary>
        /// Returns an empty string for any level code without a case here.
        /// </summary>
        public static String getLocalizedName(int thirstLevel)
        {
            switch (thirstLevel)
            {
                case PARCHED: return Localization.getString(StrCat.StatusBarAnim, "Parched");
                case DEHYDRATED: return Localization.getString(StrCat.StatusBarAnim, "Dehydrated");
                case THIRSTY: return Localization.getString(StrCat.StatusBarAnim, "Thirsty");
                case SATIATED: return Localization.getString(StrCat.StatusBarAnim, "Satiated");
                case HYDRATED: return Localization.getString(StrCat.StatusBarAnim, "Hydrated");
                case DRENCHED: return Localization.getString(StrCat.StatusBarAnim, "Drenched");
                case DYING: return Localization.getString(StrCat.StatusBarAnim, "Dying");
                default: return "";
            }
        }
        /// <summary>
        /// Each level check tests a half-open band [level*360, (level+1)*360). For example, 800
        /// falls in [720, 1080) and counts as Thirsty.
        /// </summary>
        public static bool isParched(int thirst)
        {
            return thirst >= (PARCHED) * LEVEL_RANGE && thirst < (PARCHED + 1) * LEVEL_RANGE;
        }
        public static bool isDehydrated(int thirst)
        {
            return thirst >= (DEHYDRATED) * LEVEL_RANGE && thirst < (DEHYDRATED + 1) * LEVEL_RANGE;
        }
        public static bool isThirsty(int thirst)
        {
            return thirst >= (THIRSTY) * LEVEL_RANGE && thirst < (THIRSTY + 1) * LEVEL_RANGE;
        }
        public static bool isNotThirsty(int thirst)
        {
            return thirst >= (NOT_THIRSTY) * LEVEL_RANGE && thirst < (NOT_THIRSTY + 1) * LEVEL_RANGE;
        }
        public static bool isSatiated(int thirst)
        {
            return thirst >= (SATIATED) * LEVEL_RANGE && thirst < (SATIATED + 1) * LEVEL_RANGE;
        }
        public static bool isHydrated(int thirst)
        {
            return thirst >= (HYDRATED) * LEVEL_RANGE && thirst < (HYDRATED + 1) * LEVEL_RANGE;
        }
        public static bool isDrenched(int thirst)
        {
            return thirst >= (DRENCHED) * LEVEL_RANGE && thirst < (DRENCHED + 1) * LEVEL_RANGE;
        }
        public static bool isDying(int thirst)
        {
            return thirst < MIN_VALUE || thirst > MAX_VALUE;
        }
        /// <summary>
        /// Null, undead, illusory, player-friendly and immobile creatures return here, so they
        /// neither lose thirst nor take thirst damage.
        /// </summary>
        public static void consume(Creature creature)
        {
            if (creature == null || creature.isUndead() || creature.isIllusion() || creature.isFriend(Singletons.player) || creature.isImmobile())
            {
                return;
            }
            int thirst = creature.getThirst();
            // Base drain is one point plus one per haste effect, so two haste effects give 3.
            int consumption = 1 + creature.getNumberOfHasteEffects();

            Equipment equip = creature.getEquipment();
            if (equip != null)
            {
                // Slot 7 is passed with offhand false and slot 8 with offhand true. The ring
                // multipliers therefore apply in that order.
                Ring ring = (Ring)equip.getItem(7);
                consumption = getConsumption(consumption, ring, false);
                ring = (Ring)equip.getItem(8);
                consumption = getConsumption(consumption, ring, true);
            }
            // This bit on the creature itself forces drain to zero, overriding anything the rings
            // produced.
            if (creature.hasThirdLegEffect(1048576L))
            {
                consumption = 0;
            }

            creature.setThirst(thirst - consumption);

            // Tests the value read before setThirst. The messages below read the updated value to
            // tell drowning (above MAX_VALUE) from thirst.
            if (isDying(thirst))
            {
                if (creature == Singletons.player)
                {
                    if (Singletons.player.getThirst() > Thirst.MAX_VALUE)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.StatusBarAnim, "You feel like drowning to death."), false);
                    }
                    else
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.StatusBarAnim, "You feel like dying of thirst."), false);
                    }
                    creature.adjustHealth(-1, null);

                    // The cause of death is recorded only for the player, and only when this
                    // one-point hit has killed them.
                    if (Singletons.player.isDead())
                    {
                        if (Singletons.player.getThirst() > Thirst.MAX_VALUE)
                        {
                            Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_DRINK_TOO_MUCH, new object[] { Localization.getPronounString(Pronoun.He) }));
                        }
                        else
                        {
                            Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_THIRST_DAMAGE, new object[] { Localization.getPronounString(Pronoun.He) }));
                        }
                    }
                }
                else
                {
                    creature.adjustHealth(-1, null);
                }

            }
        }
        /// <summary>
        /// Applies ring bits in turn: one doubles drain unless the ring is blessed, one triples it.
        /// For example, a drain of 2 becomes 4, then 12.
        /// </summary>
        private static int getConsumption(int consumption, Ring ring, bool offhand)
        {
            if (ring != null)
            {
                long effect = ring.getEffect();

                if ((effect & 4096L) > 0 && !ring.isBlessed())
                {
                    consumption *= 2;
                }
                if ((effect & 2097152L) > 0)
                {
                    consumption *= 3;
                }
                // This bit zeroes drain when the ring is blessed. Otherwise it zeroes drain on
                // even turns for the offhand-false ring and on odd turns for the offhand ring.
                if ((effect & 1048576L) > 0)
                {
                    bool even = Statistics.isEvenTurn();
                    if (ring.isBlessed() || (even && !offhand) || (!even && offhand))
                    {
                        consumption = 0;
                    }
                }
            }
            return consumption;
        }
    }
}
