/*
 * Rolls dice from text expressions and resolves 2D6 checks for creatures. roll parses an
 * expression such as "2D6+3" with a small state machine and returns a random, minimum or maximum
 * total. abilityCheck rolls 2D6 against a difficulty and returns one of the bit-flag result codes.
 * Most named checks build a modifier from a creature's stats and gift flags, call abilityCheck,
 * then ask a matching reroll predicate whether to roll once more: rerollFailed predicates replace
 * a failure and rerollSuccessful ones replace a success. Callers read results with the is*
 * helpers, which test bits rather than compare values.
 */
namespace Rogue.Logic {
    public static class Dice {
        /// <summary>
        /// Result codes are bit sets. SUCCESS sets 1 and FAILURE sets 4, CRITICAL_SUCCESS (3) adds
        /// 2 to success, and CRITICAL_FAILURE (12) adds 8 to failure. So isSuccess holds for 1, 3
        /// and 35, isFailure holds for 4 and 12, and IMPOSSIBLE (16) passes none of the four tests.
        /// </summary>
        public const int SUCCESS = 1;
        public const int CRITICAL_SUCCESS = 3;
        public const int FAILURE = 4;
        public const int CRITICAL_FAILURE = 12;
        public const int IMPOSSIBLE = 16;
        /// <summary>
        /// A critical success with a further bit on top: it passes isSuccess and isCriticalSuccess,
        /// and a throw with this result may wear the thrown weapon.
        /// </summary>
        public const int OVER_CRITICAL = 35;

        /// <summary>
        /// Parser states for roll. SIGN expects a sign, a digit or D; PREFIX collects a multi-digit
        /// count or constant; DICE expects the face count; SUFFIX expects a sign after a die term;
        /// ERROR absorbs the rest of the input.
        /// </summary>
        private const int SIGN = 0;
        private const int PREFIX = 1;
        private const int DICE = 2;
        private const int SUFFIX = 3;
        private const int ERROR = 4;

        /// <summary>
        /// Target numbers for abilityCheck, compared with 2D6 plus a modifier. Besides its role as
        /// a target, HARD also serves in this class as the decimal factor 10.
        /// </summary>
        public const int AUTOMATIC = 2;
        public const int VERY_EASY = 4;
        public const int EASY = 6;
        public const int NORMAL = 7;
        public const int MEDIUM = 8;
        public const int HARD = 10;
        public const int VERY_HARD = 12;

        public static int roll(string expr) => roll(expr, 0);

        /// <summary>
        /// Parses expr left to right and sums signed constants and dice terms. minMax -1 gives the
        /// lowest possible total, 1 the highest, and any other value rolls. Null, empty or
        /// malformed input returns 0. Example for "2D6+3" with minMax 1: '2' enters PREFIX with num
        /// 2, 'D' enters DICE, '6' adds 6 twice, '+' returns to SIGN and the final '3' adds 3,
        /// giving 15. With minMax -1 each die adds 1, giving 5.
        /// </summary>
        public static int roll(string expr, int minMax) {
            if (expr != null) {
                int l = expr.Length;
                int state = SIGN;
                int res = 0;
                int num = 0;
                int sgn = 1;
                for (int i = 0; i < l; ++i) {
                    char c = expr[i];
                    switch (state) {
                        case SIGN: {
                            num = 0;
                            if (c == '+') {
                                sgn = 1;
                            } else if (c == '-') {
                                sgn = -1;
                            } else if (c == 'D') {
                                // A bare D sets the count to 1, so "D6" rolls one die.
                                state = DICE;
                                num = 1;
                            } else if (c > '0' && c <= '9') {
                                if (i == l - 1) {
                                    res += ((c - '0') * sgn);
                                } else {
                                    num = c - '0';
                                    state = PREFIX;
                                }
                            } else {
                                state = ERROR;
                            }
                            break;
                        }
                        
                        case PREFIX: {
                            if (c == '+') {
                                // A sign ends a constant term: the term is added with its own
                                // sign, and the new sign applies to the next term.
                                res += (num * sgn);
                                state = SIGN;
                                sgn = 1;
                            } else if (c == '-') {
                                res += (num * sgn);
                                state = SIGN;
                                sgn = -1;
                            } else if (c == 'D') {
                                state = DICE; 
                            } else if (c >= '0' && c <= '9') {
                                // HARD is 10, so each digit shifts the number one decimal place,
                                // e.g. "12" builds 1 and then 12.
                                num = num * HARD + (c - '0');
                            } else {
                                state = ERROR;
                            }
                            break;
                        }
                        
                        case DICE: {
                            // Only 2, 3 and 6 are accepted as face counts, and only one character
                            // is read. "D10" or "D4" therefore leaves the parser in ERROR, and the
                            // whole roll returns 0.
                            if (c == '2' || c == '3' || c == '6') {
                                for (int j = 0; j < num; ++j) {
                                    // For the minimum total a negative die subtracts its full face
                                    // and a positive die adds 1; for the maximum these swap. So
                                    // "1D6-1D6" gives -5 with minMax -1 and 5 with minMax 1.
                                    if (minMax == -1) {
                                        if (sgn < 0) {
                                            res += -(c - '0');
                                        } else {
                                            ++res;
                                        }
                                    } else if (minMax == 1) {
                                        if (sgn < 0) {
                                            res += -1;
                                        } else {
                                            res += (c - '0');
                                        }
                                    } else {
                                        // Each die adds RNG.random of the face count plus 1,
                                        // multiplied by the term's sign.
                                        res += (Jaldalin.Utils.RNG.random(c - '0') + 1) * sgn;
                                    }
                                }
                                state = SUFFIX;
                            } else {
                                state = ERROR;
                            }
                            break;
                        }
                        
                        // A die term must be followed by a sign or by the end of the string; a
                        // further digit or letter is an error.
                        case SUFFIX: {
                            if (c == '+') {
                                state = SIGN;
                                sgn = 1;
                            } else if (c == '-') {
                                state = SIGN;
                                sgn = -1;
                            } else {
                                state = ERROR;
                            }
                            break;
                        }
                    }
                }
                // A number still being collected when the input ends is a trailing constant, as in
                // "D6+12"; without this add it would be lost.
                if (state == PREFIX) {
                    res += (num * sgn);
                }
                // Any malformed character discards all partial sums and yields 0, which cannot be
                // told apart from a genuine zero total.
                if (state == ERROR) {
                    return 0;
                } else {
                    return res;
                }
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Builds a two-digit value whose tens digit comes from one D3 and whose units digit comes
        /// from another, e.g. rolls of 2 and 3 give 23.
        /// </summary>
        public static int rollD33() => roll("D3") * HARD + roll("D3");

        /// <summary>
        /// Same scheme with D6 digits, e.g. rolls of 4 and 1 give 41.
        /// </summary>
        public static int rollD66() => roll("D6") * HARD + roll("D6");

        /// <summary>
        /// The critical tests need every bit of their code, so a plain SUCCESS (1) is not a
        /// critical success. isSuccess and isFailure need only the SUCCESS or FAILURE bit.
        /// </summary>
        public static bool isCriticalFailure(int result) => (result & CRITICAL_FAILURE) == CRITICAL_FAILURE;

        public static bool isCriticalSuccess(int result) => (result & CRITICAL_SUCCESS) == CRITICAL_SUCCESS;

        public static bool isFailure(int result) => (result & FAILURE) > 0;

        public static bool isSuccess(int result) => (result & SUCCESS) > 0;

        /// <summary>
        /// Unless ignoreLimits is set, a difficulty at or below AUTOMATIC succeeds and one at or
        /// above IMPOSSIBLE fails without a roll. Criticals are tested first and use the creature's
        /// own critical modifiers, not the modifier argument, so a critical failure stands however
        /// large the modifier is. Example: a roll of 7 with modifier 1 against NORMAL gives 8
        /// against 7 and returns SUCCESS.
        /// </summary>
        public static int abilityCheck(Creatures.Creature creature, int difficulty, int modifier, bool ignoreLimits = false) {
            if (!ignoreLimits) {
                if (difficulty <= AUTOMATIC) {
                    return SUCCESS;
                } else if (difficulty >= IMPOSSIBLE) {
                    return FAILURE;
                }
            }

            int total = roll("2D6");
            if (total - creature.getCriticalFailureModifier() <= 2) {
                return CRITICAL_FAILURE;
            } else if (total + creature.getCriticalSuccessModifier() >= 12) {
                return CRITICAL_SUCCESS;
            } else if (total + modifier >= difficulty) {
                return SUCCESS;
            } else {
                return FAILURE;
            }
        }

        /// <summary>
        /// Plain stat checks use the stat modifier alone, with no gift bonus and no reroll.
        /// </summary>
        public static int strengthCheck(Creatures.Creature creature, int difficulty) => abilityCheck(creature, difficulty, creature.getStrengthModifier(false), false);

        public static int agilityCheck(Creatures.Creature creature, int difficulty) => abilityCheck(creature, difficulty, creature.getAgilityModifier(false), false);

        public static int staminaCheck(Creatures.Creature creature, int difficulty) => abilityCheck(creature, difficulty, creature.getStaminaModifier(false), false);

        public static int charismaCheck(Creatures.Creature creature, int difficulty) => abilityCheck(creature, difficulty, creature.getCharismaModifier(false), false);

        /// <summary>
        /// Regeneration can happen only when hunger and thirst are both at level 4 (rolled against
        /// HARD) or one is at 4 and the other at 3 (rolled against VERY_HARD). Any other pair
        /// returns IMPOSSIBLE without a roll, and that result passes neither isSuccess nor
        /// isFailure.
        /// </summary>
        public static int healthRegenCheck(Creatures.Creature creature) {
            int hunger = creature.getHungerLevel();
            int thirst = creature.getThirstLevel();

            if (hunger == 4 && thirst == 4) {
                int modifier = creature.getHealthRegenModifier();
                int result = abilityCheck(creature, HARD, modifier);
                // There is at most one reroll, and the second result replaces the first whether it
                // is better or worse.
                if ((rerollFailedHealthRegenRolls(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) || 
                    (rerollSuccessfulHealthRegenRolls(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                    result = abilityCheck(creature, HARD, modifier);
                }
                return result;
            } else if ((hunger == 4 && thirst == 3) || 
                       (hunger == 3 && thirst == 4)) {
                int modifier = creature.getHealthRegenModifier();
                int result = abilityCheck(creature, VERY_HARD, modifier);
                if ((rerollFailedHealthRegenRolls(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                    (rerollSuccessfulHealthRegenRolls(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                    result = abilityCheck(creature, VERY_HARD, modifier);
                }
                return result;
            } else {
                return IMPOSSIBLE;
            }
        }

        public static int energyRegenCheck(Creatures.Creature creature, int difficulty) {
            // Level 7 hunger or thirst blocks regeneration outright; at any other level the check
            // rolls against the caller's difficulty.
            if (creature.getHungerLevel() == 7 || creature.getThirstLevel() == 7) {
                return IMPOSSIBLE;
            } else {
                int modifier = creature.getEnergyRegenModifier();
                int result = abilityCheck(creature, difficulty, modifier);
                if ((rerollFailedEnergyRegenRolls(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                    (rerollSuccessfulEnergyRegenRolls(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                    result = abilityCheck(creature, difficulty, modifier);
                }
                return result;
            }
        }

        public static int mentalCheck(Creatures.Creature creature, int difficulty) {
            int modifier = creature.getStaminaModifier(false);
            if (creature.hasGift(8388608L)) { ++modifier; }
            // The first roll passes ignoreLimits, so even AUTOMATIC or IMPOSSIBLE difficulties are
            // actually rolled.
            int result = abilityCheck(creature, difficulty, modifier, true);
            if ((rerollFailedMentalChecks(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                (rerollSuccessfulMentalChecks(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                result = abilityCheck(creature, difficulty, modifier);
            }
            return result;
        }

        /// <summary>
        /// Search, intimidate, persuade, snare and sneak share one shape: a stat modifier, plus 1
        /// for one gift flag, one check and an optional reroll.
        /// </summary>
        public static int searchCheck(Creatures.Creature creature, int difficulty) {
            int modifier = creature.getStaminaModifier(false);
            if (creature.hasGift(4096L)) { ++modifier; }
            int result = abilityCheck(creature, difficulty, modifier);
            if ((rerollFailedSearchChecks(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                (rerollSuccessfulSearchChecks(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                result = abilityCheck(creature, difficulty, modifier);
            }
            return result;
        }

        public static int intimidateCheck(Creatures.Creature creature, int difficulty) {
            int modifier = creature.getStrengthModifier(false);
            if (creature.hasGift(8L)) { ++modifier; }
            int result = abilityCheck(creature, difficulty, modifier);
            if ((rerollFailedIntimidateChecks(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                (rerollSuccessfulIntimidateChecks(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                result = abilityCheck(creature, difficulty, modifier);
            }
            return result;
        }

        public static int persuadeCheck(Creatures.Creature creature, int difficulty) {
            int modifier = creature.getCharismaModifier(false);
            if (creature.hasGift(8589934592L)) { ++modifier; }
            int result = abilityCheck(creature, difficulty, modifier);
            if ((rerollFailedPersuadeChecks(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                (rerollSuccessfulPersuadeChecks(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                result = abilityCheck(creature, difficulty, modifier);
            }
            return result;
        }

        public static int snareCheck(Creatures.Creature creature, int difficulty) {
            int modifier = creature.getStrengthModifier(false);
            if (creature.hasGift(2L)) { ++modifier; }
            int result = abilityCheck(creature, difficulty, modifier);
            if ((rerollFailedSnareChecks(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                (rerollSuccessfulSnareChecks(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                result = abilityCheck(creature, difficulty, modifier);
            }
            return result;
        }

        public static int sneakCheck(Creatures.Creature creature, int difficulty) {
            int modifier = creature.getAgilityModifier(false);
            if (creature.hasGift(2048L)) { ++modifier; }
            int result = abilityCheck(creature, difficulty, modifier);
            if ((rerollFailedSneakChecks(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                (rerollSuccessfulSneakChecks(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                result = abilityCheck(creature, difficulty, modifier);
            }
            return result;
        }

        public static bool disarmCheck(Creatures.Creature source, Creatures.Creature target) {
            if (source != null && target != null) {
                // Difficulty rises from NORMAL to MEDIUM when the target has an item in equipment
                // slot 9.
                int difficulty = target.getEquippedItem(9) != null ? MEDIUM : NORMAL;
                int modifier = source.getStrengthModifier(false);
                if (source.hasGift(4L)) { ++modifier; }
                int theirStrength = target.getStrengthModifier(false);
                if (target.hasGift(4L)) { ++theirStrength; }
                // The modifier is the strength gap, floored at 0: source 3 against target 1 gives
                // 2, while source 1 against target 3 gives 0 rather than -2.
                modifier = modifier - theirStrength;
                if (modifier < 0) {
                    modifier = 0;
                }

                int result = abilityCheck(source, difficulty, modifier);
                if ((rerollFailedDisarmChecks(source, target) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                    (rerollSuccessfulDisarmChecks(source, target) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                    result = abilityCheck(source, difficulty, modifier);
                }

                // The result is collapsed to a bool, so a critical success and a plain success
                // count alike.
                return result == CRITICAL_SUCCESS || result == SUCCESS;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Takes the better of agility and strength (agility 1 and strength 2 gives 2). It then
        /// adds 1 when the creature is the very Singletons.player object and LIGHTNING_REFLEXES is
        /// completed, and 1 more for a gift flag.
        /// </summary>
        public static int reflexCheck(Creatures.Creature creature, int difficulty) {
            int modifier = creature.getAgilityModifier(false);
            int strength = creature.getStrengthModifier(false);
            if (strength > modifier) {
                modifier = strength;
            }
            if (creature == Singletons.player && Achievements.isCompleted(Heritage.LIGHTNING_REFLEXES, false)) {
                ++modifier;
            }
            if (creature.hasGift(8192L)) { ++modifier; }
            int result = abilityCheck(creature, difficulty, modifier);
            if ((rerollFailedReflexChecks(creature) && (result == CRITICAL_FAILURE || result == FAILURE)) ||
                (rerollSuccessfulReflexChecks(creature) && (result == CRITICAL_SUCCESS || result == SUCCESS))) {
                result = abilityCheck(creature, difficulty, modifier);
            }

            return result;
        }

        /// <summary>
        /// Reroll predicates return false for a null creature, and the flags they consult differ
        /// from check to check.
        /// </summary>
        public static bool rerollFailedMeleeToHitRolls(Creatures.Creature creature) {
            if (creature != null) {
                if (creature.getEquipment().hasRingEffect(4L, false) || creature.hasThirdLegEffect(4L)) {
                    return true;
                }
            }
            return false;
        }

        public static bool rerollFailedRangedToHitRolls(Creatures.Creature creature) {
            if (creature != null) {
                if (creature.getEquipment().hasRingEffect(1L, false) || creature.hasThirdLegEffect(1L)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true in dingbat form, for a Daemon that is an instance of "bierkoff", or when
        /// either hand holds a Weapon that is a conduit.
        /// </summary>
        public static bool rerollFailedSpellToHitRolls(Creatures.Creature creature, long spell) {
            if (creature != null) {
                if (creature.isDingbatForm() || (creature is Creatures.Daemon && creature.isInstanceOf("bierkoff"))) {
                    return true;
                }

                Items.Item item = creature.getMainHandItem();
                if (item != null && item is Items.Weapon && ((Items.Weapon)item).isConduit()) {
                    return true;
                }
                item = creature.getOffhandItem();
                if (item != null && item is Items.Weapon && ((Items.Weapon)item).isConduit()) {
                    return true;
                }
            }
            return false;
        }

        public static bool rerollFailedHealthRegenRolls(Creatures.Creature creature) => creature != null && (creature.isVitalised() || creature.hasGift(268435456L));

        public static bool rerollFailedEnergyRegenRolls(Creatures.Creature creature) => creature != null && (creature.isEnergised() || creature.hasThirdLegEffect(65536L) || creature.getEquipment().hasRingEffect(65536L, false) || creature.hasGift(67108864L));

        public static bool rerollFailedMentalChecks(Creatures.Creature creature) => creature != null && creature.isTalentKnown(4194304L);

        public static bool rerollFailedSearchChecks(Creatures.Creature creature) => creature != null && (creature.isTalentKnown(1048576L) || creature.hasThirdLegEffect(524288L) || creature.getEquipment().hasRingEffect(524288L, false));

        /// <summary>
        /// Set bonuses count equipped pieces, with a threshold of 6 for the first set named and 4
        /// for the second.
        /// </summary>
        public static bool rerollFailedIntimidateChecks(Creatures.Creature creature) => creature != null && (creature.getSetItemCount("Plate", false) >= 6 || creature.getSetItemCount("Ebonheart", false) >= 4 || creature.hasGift(64L));

        public static bool rerollFailedPersuadeChecks(Creatures.Creature creature) => creature != null && (creature.getSetItemCount("Studded", false) >= 6 || creature.getSetItemCount("Bloodrage", false) >= 4 || creature.hasGift(68719476736L));

        public static bool rerollFailedSnareChecks(Creatures.Creature creature) => creature != null && (creature.getSetItemCount("Padded", false) >= 6 || creature.getSetItemCount("Winter", false) >= 4 || creature.hasBloodline(1024L));

        /// <summary>
        /// !(count &lt; 4) is the same as count &gt;= 4; this predicate has no gift or bloodline
        /// alternative.
        /// </summary>
        public static bool rerollFailedSneakChecks(Creatures.Creature creature) => creature != null && (creature.getSetItemCount("Leather", false) >= 6 || !(creature.getSetItemCount("Dragonhide", false) < 4));

        /// <summary>
        /// Depends only on the source's gift flag.
        /// </summary>
        public static bool rerollFailedDisarmChecks(Creatures.Creature source, Creatures.Creature target) => source != null && source.hasGift(65536L);

        public static bool rerollFailedReflexChecks(Creatures.Creature creature) => creature != null && creature.isTalentKnown(2097152L);

        /// <summary>
        /// A predicate that always returns false means successes on that check are never forced to
        /// reroll.
        /// </summary>
        public static bool rerollSuccessfulMeleeToHitRolls(Creatures.Creature creature) => false;

        public static bool rerollSuccessfulRangedToHitRolls(Creatures.Creature creature) {
            if (creature != null) {
                if (creature.getEquipment().hasRingEffect(2048L, false)) {
                    return true;
                }
            }
            return false;
        }

        public static bool rerollSuccessfulSpellToHitRolls(Creatures.Creature creature, long spell) {
            if (creature != null) {
                Items.Item item = creature.getOffhandItem();
                // A successful spell roll is rerolled when the offhand holds a Shield and none of
                // the lowest ten bits of spell are set.
                if (item != null && item is Items.Shield && (spell & 0b1111111111) == 0) {
                    return true;
                }
            }
            return false;
        }

        public static bool rerollSuccessfulHealthRegenRolls(Creatures.Creature creature) => creature != null && creature.isAffectedBy(27);

        public static bool rerollSuccessfulEnergyRegenRolls(Creatures.Creature creature) => creature != null && creature.isAffectedBy(21);

        public static bool rerollSuccessfulMentalChecks(Creatures.Creature creature) => false;

        public static bool rerollSuccessfulSearchChecks(Creatures.Creature creature) => false;

        public static bool rerollSuccessfulIntimidateChecks(Creatures.Creature creature) => false;

        public static bool rerollSuccessfulPersuadeChecks(Creatures.Creature creature) => false;

        /// <summary>
        /// Beasts must reroll their successful snare checks.
        /// </summary>
        public static bool rerollSuccessfulSnareChecks(Creatures.Creature creature) => creature != null && creature.isBeast();

        public static bool rerollSuccessfulSneakChecks(Creatures.Creature creature) => false;

        /// <summary>
        /// A successful disarm is rolled again when the target has an item in equipment slot 10.
        /// </summary>
        public static bool rerollSuccessfulDisarmChecks(Creatures.Creature source, Creatures.Creature target) => target != null && target.getEquippedItem(10) != null;

        public static bool rerollSuccessfulReflexChecks(Creatures.Creature creature) => false;
    }
}
