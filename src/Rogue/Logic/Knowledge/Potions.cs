/*
 * Defines thirty potion kinds as single bits of a long, keeps a static table of their item data,
 * and carries out what each potion does when drunk, applied to a weapon or thrown. Instances are
 * BitStorage sets of potion bits that report the static entry count. initStaticData must run
 * first, because every name, cost and probability getter reads DATA. usePotion is the entry point:
 * it decides between weapon poisoning, drinking and throwing, logs and plays sounds only for
 * Singletons.player, and dispatches on the exact effect value to one private handler. It then
 * settles what happens to the bottle: blessed refill, a troll-blood empty bottle, or consumption.
 */
using System;

using Jaldalin.Utils;

using Rogue.Logic.Items;
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Knowledge
{
    /// <summary>
    /// Instances hold a set of potion bits through BitStorage. The static members hold the per-kind
    /// data and the effect logic.
    /// </summary>
    public class Potions : BitStorage
    {
        /// <summary>
        /// Each constant is one bit, and its bit index is also its row in DATA. For example,
        /// HEALING is 0x400, which is bit 10, so it reads the eleventh row, "Potion of Healing".
        /// Adding a kind means adding both a new bit and a DATA row in the same position.
        /// </summary>
        public const long ANTIDOTE = 0x1;
        public const long AWARENESS = 0x2;
        public const long BLINDNESS = 0x4;
        public const long BURNING = 0x8;
        public const long CHARMING = 0x10;
        public const long CONFUSION = 0x20;
        public const long DEAFNESS = 0x40;
        public const long DEATH = 0x80;
        public const long DRAINING = 0x100;
        public const long ENERGY = 0x200;
        public const long HEALING = 0x400;
        public const long HOLY_WATER = 0x800;
        public const long INSIGHT = 0x1000;
        public const long LEECHING = 0x2000;
        public const long LITERACY = 0x4000;
        public const long PARALYSIS = 0x8000;
        public const long SICKNESS = 0x10000;
        public const long SILENCING = 0x20000;
        public const long SLEEPING = 0x40000;
        public const long SLOWNESS = 0x80000;
        public const long SWIFTNESS = 0x100000;
        public const long TROLL_BLOOD = 0x200000;
        public const long WILLPOWER = 0x400000;
        public const long WOLF_FORM = 0x800000;
        public const long STRENGTH = 0x1000000;
        public const long AGILITY = 0x2000000;
        public const long STAMINA = 0x4000000;
        public const long CHARISMA = 0x8000000;
        public const long CLOTTING = 0x10000000;
        public const long FLOATING = 0x20000000;

        /// <summary>
        /// Covers the thirty bits from ANTIDOTE (bit 0) to FLOATING (bit 29).
        /// </summary>
        public const long POTION_MASK = 0x3FFFFFFF;
        /// <summary>
        /// Made of the bits for BLINDNESS, CHARMING, CONFUSION, DEAFNESS, DEATH, DRAINING,
        /// LEECHING, PARALYSIS, SILENCING, SLEEPING and SLOWNESS. These are exactly the eleven
        /// cases that getPoisonEffect maps to a weapon poison.
        /// </summary>
        public const long POISON_MASK = 0xEA1F4;
        /// <summary>
        /// Holds only the SICKNESS bit, the one case handled by getDiseaseEffect.
        /// </summary>
        public const long DISEASE_MASK = 0x10000;
        /// <summary>
        /// Combines BURNING (0x8) and HOLY_WATER (0x800).
        /// </summary>
        public const long DAMAGE_MASK = 0x808;

        /// <summary>
        /// Stays 0 until initStaticData sets it to DATA.Length, which is 30.
        /// </summary>
        public static int ENTRIES;
        /// <summary>
        /// Null until initStaticData runs. Any getter called before then throws when it reads
        /// DATA.Length.
        /// </summary>
        private static ItemData[] DATA;
        /// <summary>
        /// Returned by every getter when the bit index lies outside DATA, so invalid effect values
        /// still get a name, description, cost and probability.
        /// </summary>
        private static ItemData EMPTY_POTION = new ItemData("Empty Potion", StrCat.PotionNames, StrCat.PotionDescs, 10, 5);

        /// <summary>
        /// Must run once before any getter or getEntries is used, because it both fills DATA and
        /// sets ENTRIES.
        /// </summary>
        public static void initStaticData()
        {
            // Row order must follow the constants' bit order exactly, because each getter indexes
            // this array by bit number.
            DATA = new ItemData[] {
                new ItemData("Potion of Antidote", StrCat.PotionNames, StrCat.PotionDescs, 20, 5),
                new ItemData("Potion of Awareness", StrCat.PotionNames, StrCat.PotionDescs, 50, 1),
                new ItemData("Potion of Blindness", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Burning", StrCat.PotionNames, StrCat.PotionDescs, 20, 3),
                new ItemData("Potion of Charming", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Confusion", StrCat.PotionNames, StrCat.PotionDescs, 30, 3),
                new ItemData("Potion of Deafness", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Death", StrCat.PotionNames, StrCat.PotionDescs, 30, 3),
                new ItemData("Potion of Draining", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Energy", StrCat.PotionNames, StrCat.PotionDescs, 20, 5),
                new ItemData("Potion of Healing", StrCat.PotionNames, StrCat.PotionDescs, 20, 5),
                new ItemData("Potion of Holy Water", StrCat.PotionNames, StrCat.PotionDescs, 10, 5),
                new ItemData("Potion of Insight", StrCat.PotionNames, StrCat.PotionDescs, 50, 3),
                new ItemData("Potion of Leeching", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Literacy", StrCat.PotionNames, StrCat.PotionDescs, 50, 1),
                new ItemData("Potion of Paralysis", StrCat.PotionNames, StrCat.PotionDescs, 30, 3),
                new ItemData("Potion of Sickness", StrCat.PotionNames, StrCat.PotionDescs, 10, 5),
                new ItemData("Potion of Silencing", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Sleeping", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Slowness", StrCat.PotionNames, StrCat.PotionDescs, 20, 2),
                new ItemData("Potion of Swiftness", StrCat.PotionNames, StrCat.PotionDescs, 30, 3),
                new ItemData("Potion of Troll Blood", StrCat.PotionNames, StrCat.PotionDescs, 30, 2),
                new ItemData("Potion of Willpower", StrCat.PotionNames, StrCat.PotionDescs, 50, 1),
                new ItemData("Potion of Wolf Form", StrCat.PotionNames, StrCat.PotionDescs, 50, 1),
                new ItemData("Potion of Strength", StrCat.PotionNames, StrCat.PotionDescs, 30, 2),
                new ItemData("Potion of Agility", StrCat.PotionNames, StrCat.PotionDescs, 30, 2),
                new ItemData("Potion of Stamina", StrCat.PotionNames, StrCat.PotionDescs, 30, 2),
                new ItemData("Potion of Charisma", StrCat.PotionNames, StrCat.PotionDescs, 30, 2),
                new ItemData("Potion of Clotting", StrCat.PotionNames, StrCat.PotionDescs, 10, 5),
                new ItemData("Potion of Floating", StrCat.PotionNames, StrCat.PotionDescs, 30, 2),
            };

            // ENTRIES is derived from the table rather than hard-coded, so it always matches the
            // number of rows.
            ENTRIES = DATA.Length;
        }

        /// <summary>
        /// Turns the effect value into a bit index with BitDefines.getBit and reads the matching
        /// row. A negative index or one past the table falls back to the empty potion. The five
        /// getters that follow use the same lookup for other fields.
        /// </summary>
        public static string getName(long potion)
        {
            int bit = BitDefines.getBit(potion);
            if (bit >= 0 && bit < DATA.Length)
                return DATA[bit].name;
            return EMPTY_POTION.name;
        }

        /// <summary>
        /// Same lookup as getName, returning the localized field.
        /// </summary>
        public static string getLocalizedName(long potion)
        {
            int bit = BitDefines.getBit(potion);
            if (bit >= 0 && bit < DATA.Length)
                return DATA[bit].localized;
            return EMPTY_POTION.localized;
        }

        /// <summary>
        /// Same bounds-checked lookup, returning the uppercase form.
        /// </summary>
        public static string getUpperCaseName(long potion)
        {
            int bit = BitDefines.getBit(potion);
            if (bit >= 0 && bit < DATA.Length)
                return DATA[bit].uppercase;
            return EMPTY_POTION.uppercase;
        }

        /// <summary>
        /// Same bounds-checked lookup, returning the lowercase form.
        /// </summary>
        public static string getLowerCaseName(long potion)
        {
            int bit = BitDefines.getBit(potion);
            if (bit >= 0 && bit < DATA.Length)
                return DATA[bit].lowercase;
            return EMPTY_POTION.lowercase;
        }

        /// <summary>
        /// Same bounds-checked lookup, returning the description text.
        /// </summary>
        public static string getDesc(long potion)
        {
            int bit = BitDefines.getBit(potion);
            if (bit >= 0 && bit < DATA.Length)
                return DATA[bit].desc;
            return EMPTY_POTION.desc;
        }

        /// <summary>
        /// Same bounds-checked lookup. An out-of-range effect gets the empty potion's cost.
        /// </summary>
        public static int getBaseCost(long potion)
        {
            int bit = BitDefines.getBit(potion);
            if (bit >= 0 && bit < DATA.Length)
                return DATA[bit].baseCost;
            return EMPTY_POTION.baseCost;
        }

        /// <summary>
        /// Same bounds-checked lookup, returning the row's probability value.
        /// </summary>
        public static int getProbability(long potion)
        {
            int bit = BitDefines.getBit(potion);
            if (bit >= 0 && bit < DATA.Length)
                return DATA[bit].probability;
            return EMPTY_POTION.probability;
        }

        /// <summary>
        /// Maps a poison potion to the Poisons constant used when coating a weapon, and returns 0
        /// otherwise. The switch matches only a value that is exactly one constant. A value that
        /// overlaps POISON_MASK but has other bits set passes the mask test and still returns 0.
        /// </summary>
        public static long getPoisonEffect(long potion)
        {
            // Make sure the effect is a poison one
            if ((potion & POISON_MASK) > 0)
            {
                // Eleven cases, one for each bit in POISON_MASK.
                switch (potion)
                {
                    case BLINDNESS: return Poisons.BLINDING_POISON;
                    case CHARMING: return Poisons.CHARMING_POISON;
                    case CONFUSION: return Poisons.CONFUSING_POISON;
                    case DEAFNESS: return Poisons.DEAFENING_POISON;
                    case DEATH: return Poisons.DEADLY_POISON;
                    case DRAINING: return Poisons.DRAINING_POISON;
                    case LEECHING: return Poisons.LEECHING_POISON;
                    case PARALYSIS: return Poisons.PARALYTIC_POISON;
                    case SILENCING: return Poisons.SILENCING_POISON;
                    case SLEEPING: return Poisons.SLEEPING_POISON;
                    case SLOWNESS: return Poisons.SLOWING_POISON;
                }
            }
            // The value 0 means "no poison". usePotion only calls this after confirming the effect
            // overlaps POISON_MASK.
            return 0;                       
        }

        /// <summary>
        /// Works like getPoisonEffect, but only SICKNESS maps to a disease, DUNGEON_FEVER. Every
        /// other value returns 0.
        /// </summary>
        public static long getDiseaseEffect(long potion)
        {
            // Make sure the effect is a disease one
            if ((potion & DISEASE_MASK) > 0)
            {
                switch (potion)
                {
                    case SICKNESS: return Diseases.DUNGEON_FEVER;
                }
            }
            return 0;
        }

        /// <summary>
        /// Drinking, weapon poisoning and throwing all come through here. A non-null target means
        /// the potion was thrown at that target. A true result means the caller should remove the
        /// potion, as the comment on the poisoning path says. False is returned for bad input, for
        /// a blessed refill, and for a troll-blood save, where the bottle has already been swapped
        /// here.
        /// </summary>
        public static bool usePotion(Creature creature, Potion potion, Creature target)
        {
            // A missing user, a missing potion or an effect of zero or less does nothing and keeps
            // the bottle.
            if (creature == null || potion == null || potion.getEffect() <= 0)
                return false;

            long effect = potion.getEffect();

            // Drinking and weapon poisoning happen only on this non-thrown branch. A thrown potion
            // skips straight to splashing the target.
            bool thrown = (target != null);
            if (!thrown)
            {
                // Only a potion the user already knows can be put on a weapon. An unknown one is
                // always drunk.
                if (creature.isPotionKnown(effect))
                {
                    // A known poison potion is applied to the equipped weapon
                    if ((effect & POISON_MASK) > 0)
                    {
                        // Poison the equipped weapon
                        Item mainItem = creature.getMainHandItem();
                        // If the main-hand item is missing or cannot take poison, control falls
                        // through to the drinking message below. A known poison potion is
                        // therefore drunk when the user is not holding a poisonable weapon.
                        if (mainItem != null && mainItem is Poisonable)
                        {
                            Poisonable poisonable = (Poisonable)mainItem;
                            long poison = getPoisonEffect(effect);
                            // Averages the weapon's current potency with the potion's, using
                            // integer division. For example, a weapon at 1 and a potion at 4 give
                            // (1 + 4) / 2 = 2. A blessed potion or the Nightshade legendary effect
                            // overrides the result with 3.
                            int potency = (poisonable.getPotency() + potion.getPotency()) / 2;
                            if (potion.isBlessed() || creature.hasLegendaryEffect("Nightshade"))
                                potency = 3;
                            poisonable.addPoison(poison, potency);
                            // Poisoning consumes a turn!
                            creature.processCreatureEvent(new CreatureEvent(CreatureEvent.TURN_FINISHED, creature));
                            // Display events
                            if (creature == Singletons.player)
                            {
                                // Logging, sound and the achievement check apply only to the
                                // player. A monster poisoning its weapon does so silently.
                                Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "You apply %s on your %s.", Poisons.getLowerCaseName(poison), mainItem.getLowerCaseName()));
                                SoundDefines.playLootSound(potion);
                                if (poison == Poisons.DEADLY_POISON)
                                {
                                    // Make sure to register the achievement
                                    if (potion.isBlessed() || potion.isPotent())
                                        Enchants.imbueLegendaryEffect(Challenge.NIGHTSHADE, "Nightshade");
                                }
                            }
                            // Just refill it if blessed
                            if (potion.isBlessed())
                            {
                                // The weapon-poisoning path returns early, so it repeats the
                                // blessed refill logic from the end of the method.
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "%s magically refills.", potion.getTheName(true)));
                                    ParticleEffects.showRefillEffect(creature.getX(), creature.getY());
                                }
                                // A refill raises potency to at least 3 and removes the blessing,
                                // so a bottle refills only once. Returning false keeps it in the
                                // inventory.
                                if (potion.getPotency() < 3)
                                    potion.setPotency(3);
                                potion.setBlessed(false);
                                return false;
                            }
                            // ...or make sure the player loses the poison bottle
                            return true;
                        }
                    }

                    // This point is reached when drinking a known non-poison potion, or a known
                    // poison potion with no poisonable weapon.
                    if (creature == Singletons.player)
                    {
                        SoundDefines.playSound(Sound.Drink, creature, null);
                        Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "You drink %s.", potion.getPrefixedName(false)));
                    }
                }
                else
                {
                    // Potion isn't known to the player (or creature), play the drinking sound
                    if (creature == Singletons.player)
                    {
                        // Drinking an unknown potion teaches it to the player. Other creatures
                        // learn nothing here.
                        SoundDefines.playSound(Sound.Drink, creature, null);
                        Singletons.player.setPotionKnown(effect, true);
                        // The log shows the real name only when this bottle is identified.
                        // Otherwise it says an unknown potion was drunk, even though the kind has
                        // just become known.
                        if (potion.isIdentified())
                            Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "You drink %s.", potion.getPrefixedName(false)));
                        else
                            Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "You drink an unknown potion."));
                    }
                }
            }

            // From here on, target is always non-null, so every handler can act on it. When
            // drinking, the drinker is the target.
            if (target == null)
                target = creature;

            // A thrown potion is still consumed, because the blessed and troll-blood branches
            // below both require the potion not to have been thrown.
            if (creature == Singletons.player && thrown)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "The potion breaks and its contents splash on %s.", target.getTheName(false)));
            }

            // Dispatches on the exact effect value. A value with more than one bit set matches no
            // case and applies nothing, yet still returns true. The integer arguments passed to
            // handlePoisonEffect are effect type ids given to Effects as they are.
            switch (effect)
            {
                case ANTIDOTE: handleAntidote(creature, potion, target); break;
                // For the talent potions, the long passed as the talent serves as a key.
                // handleTalentEffect maps SWIFTNESS to INFORMED, INSIGHT to LITERATE, WILLPOWER to
                // FEARLESS and STRENGTH to BESTIAL, and checks isTalentKnown with the same value.
                case AWARENESS: handleTalentEffect(creature, potion, SWIFTNESS, target); break;
                case BLINDNESS: handlePoisonEffect(creature, potion, 24, target); break;
                case BURNING: handleBurning(creature, potion, target); break;
                case CHARMING: handlePoisonEffect(creature, potion, 25, target); break;
                case CONFUSION: handlePoisonEffect(creature, potion, 26, target); break;
                case DEAFNESS: handlePoisonEffect(creature, potion, 28, target); break;
                case DEATH: handlePoisonEffect(creature, potion, 27, target); break;
                case DRAINING: handlePoisonEffect(creature, potion, 29, target); break;
                case ENERGY: handleEnergy(creature, potion, target); break;
                case HEALING: handleHealing(creature, potion, target); break;
                case HOLY_WATER: handleHolyWater(creature, potion, target); break;
                case INSIGHT: handleInsight(creature, potion, target); break;
                case LEECHING: handlePoisonEffect(creature, potion, 30, target); break;
                case LITERACY: handleTalentEffect(creature, potion, INSIGHT, target); break;
                case PARALYSIS: handlePoisonEffect(creature, potion, 31, target); break;
                case SICKNESS: handleSickness(creature, potion, target); break;
                case SILENCING: handlePoisonEffect(creature, potion, 32, target); break;
                case SLEEPING: handlePoisonEffect(creature, potion, 33, target); break;
                case SLOWNESS: handlePoisonEffect(creature, potion, 34, target); break;
                case SWIFTNESS: handleSwiftness(creature, potion, target); break;
                case TROLL_BLOOD: handleTrollBlood(creature, potion, target); break;
                case WILLPOWER: handleTalentEffect(creature, potion, WILLPOWER, target); break;
                case WOLF_FORM: handleTalentEffect(creature, potion, STRENGTH, target); break;
                // Each ability potion passes both its bonus and its damage effect. The curse
                // decides which of the two is applied.
                case STRENGTH: handleAbilityEffect(creature, potion, Effects.STRENGTH_BONUS, Effects.STRENGTH_DAMAGE, target); break;
                case AGILITY: handleAbilityEffect(creature, potion, Effects.AGILITY_BONUS, Effects.AGILITY_DAMAGE, target); break;
                case STAMINA: handleAbilityEffect(creature, potion, Effects.STAMINA_BONUS, Effects.STAMINA_DAMAGE, target); break;
                case CHARISMA: handleAbilityEffect(creature, potion, Effects.CHARISMA_BONUS, Effects.CHARISMA_DAMAGE, target); break;
                case CLOTTING: handleClotting(creature, potion, target); break;
                case FLOATING: handleFloating(creature, potion, target); break;
            }

            // Only a drunk, blessed bottle refills. The rule is the same as on the poisoning path:
            // potency at least 3, the blessing cleared, and the bottle kept.
            if (!thrown && potion.isBlessed())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "%s magically refills.", potion.getTheName(true)));
                    ParticleEffects.showRefillEffect(creature.getX(), creature.getY());
                }
                if (potion.getPotency() < 3)
                    potion.setPotency(3);
                potion.setBlessed(false);
                return false;
            }
            else if (!thrown) 
            {
                // A user with the troll-blood bloodline who drinks may keep the bottle as an empty
                // one.
                if (creature.hasBloodline(TROLL_BLOOD))
                {
                    // Succeeds when D6 plus the critical modifier reaches 6. With a modifier of 0
                    // the chance is 1 in 6; with a modifier of 2, rolls of 4 to 6 succeed, a 3 in
                    // 6 chance.
                    if (Dice.roll("D6") + creature.getCriticalSuccessModifier() >= 6)
                    {
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.PotionLogs, "You resist the urge to eat glass."));
                            SoundDefines.playSound(Sound.Identify, creature, null);
                        }
                        // The empty bottle inherits the potency and curse state and is marked
                        // identified. The original is removed and the empty one added here, so
                        // false is returned to stop the caller removing anything else.
                        Potion emptyPotion = (Potion)Item.createItem("Empty Potion", true);
                        emptyPotion.setPotency(potion.getPotency());
                        emptyPotion.setCursed(potion.isCursed());
                        emptyPotion.setIdentified(true);
                        creature.getItemArray().removeItem(potion);
                        creature.getItemArray().addItem(emptyPotion);
                        return false;
                    }                       
                }                   
            }

            return true;
        }

        /// <summary>
        /// Rolls potency d6 and multiplies by 10, using 1D6 when potency is 0 or lower. For
        /// example, potency 3 with a roll of 11 gives 110.
        /// </summary>
        private static int getDefaultDuration(Potion potion)
        {
            if (potion.getPotency() > 0)
                return Dice.roll(potion.getPotency() + "D6") * 10;
            else
                return Dice.roll("D6") * 10;
        }

        /// <summary>
        /// The dice count falls as potency rises: 5 minus potency. For example, potency 2 rolls 3D6
        /// and potency 4 rolls 1D6. A potency of 5 or more uses 1D6.
        /// </summary>
        private static int getInverseDuration(Potion potion)
        {
            int potency = 5 - potion.getPotency();
            if (potency > 0)
                return Dice.roll(potency + "D6") * 10;
            else
                return Dice.roll("D6") * 10;
        }

        /// <summary>
        /// Potency sets both the number of stacked effects and their length. For example, potency 2
        /// adds two effects, each lasting 2 * 360 = 720 at strength 2. Potency 0 adds one effect
        /// lasting 360 at strength 0. A cursed potion adds the damage effect in place of the bonus.
        /// </summary>
        private static void handleAbilityEffect(Creature creature, Potion potion, int bonusEffect, int damageEffect, Creature target)
        {
            int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
            if (potion.isCursed())
            {
                for (int i = 0; i < duration; ++i)
                {
                    target.getEffects().addDamageEffect(damageEffect, duration * 360, potion.getPotency(), creature.getID());
                }
            }
            else
            {
                for (int i = 0; i < duration; ++i)
                {
                    target.getEffects().addBonusEffect(bonusEffect, duration * 360, potion.getPotency(), creature.getID());
                }
            }
        }

        /// <summary>
        /// A cursed potion removes one random known talent, and only from the player. A cursed
        /// Literacy potion then also grants the seventh talent. An uncursed potion gives a timed
        /// status effect only to a target that lacks the matching talent.
        /// </summary>
        private static void handleTalentEffect(Creature creature, Potion potion, long talent, Creature target)
        {
            if (potion.isCursed())
            {
                // Make the target forget one of its talents
                long forget = target.getKnownTalents().getRandomBit();
                // A monster target, or a player with no known talents, gets the "no effect"
                // message.
                if (forget > 0 && target == Singletons.player)
                {
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You feel that you have forgotten something."));
                    Singletons.player.setTalentKnown(forget, false);
                    if (talent == INSIGHT)
                    {
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.SpellLogs, "You have learned a new talent."));
                        Singletons.player.setTalentKnown(Talents.SEVENTH_TALENT, true);
                        SoundDefines.playSound(Sound.TalentGained);
                    }
                }
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
            else
            {
                // Any talent key outside the four cases leaves the value at -1 and falls through
                // to "no effect".
                int effectType = -1;
                switch (talent)
                {
                    case INSIGHT: effectType = Effects.LITERATE; break;
                    case SWIFTNESS: effectType = Effects.INFORMED; break;
                    case WILLPOWER: effectType = Effects.FEARLESS; break;
                    case STRENGTH: effectType = Effects.BESTIAL; break;
                }
                if (effectType >= 0 && !target.isTalentKnown(talent))
                {
                    // Lasts one thousand per point of potency, with at least one point. For
                    // example, potency 3 gives 3000.
                    int duration = (potion.getPotency() > 0 ? potion.getPotency() : 1) * 1000;
                    // A true result is treated as a new effect, which fires EFFECTS_CHANGED for
                    // the player so listeners update. False is reported as a refresh.
                    if (target.getEffects().addStatusEffect(effectType, duration, potion.getPotency(), creature.getID()))
                    {
                        if (target == Singletons.player)
                            Singletons.player.processCreatureEvent(new CreatureEvent(CreatureEvent.EFFECTS_CHANGED, Singletons.player));
                    }
                    else
                        Localization.printRefreshedByPotion(target, potion, Effects.getLowerCaseName(effectType));
                }
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
        }

        /// <summary>
        /// The effect id comes from the dispatch in usePotion. Poison-immune targets are
        /// unaffected. Otherwise the poison lasts the default duration at the potion's potency,
        /// with separate messages for a new effect and a refreshed one.
        /// </summary>
        private static void handlePoisonEffect(Creature creature, Potion potion, int effect, Creature target)
        {
            if (!target.isImmuneToPoison())
            {
                string effectName = Effects.getLowerCaseName(effect);
                if (target.getEffects().addPoisonEffect(effect, getDefaultDuration(potion), potion.getPotency(), creature.getID()))
                    Localization.printAffectedByPotion(target, potion, effectName);
                else
                    Localization.printRefreshedByPotion(target, potion, effectName);
            }
            else
                Localization.printPotionHasNoEffect(target, potion);
        }

        /// <summary>
        /// A cursed antidote inflicts the deadly poison for max(potency, 1) * 20, so potency 2
        /// gives 40. An uncursed one removes up to max(potency, 1) poison or disease effects.
        /// </summary>
        private static void handleAntidote(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                if (!target.isImmuneToPoison())
                {
                    string effectName = Effects.getLowerCaseName(Effects.DEADLY_POISON);
                    int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
                    if (target.getEffects().addPoisonEffect(Effects.DEADLY_POISON, duration * 20, potion.getPotency(), creature.getID()))
                        Localization.printAffectedByPotion(target, potion, effectName);
                    else
                        Localization.printRefreshedByPotion(target, potion, effectName);                              
                }       
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
            else
            {
                int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
                Effects elist = target.getEffects();
                int effectsRemoved = 0;
                
                // Each pass removes at most one effect. The break stops iterating over a list that
                // has just shrunk, and the count is read again on the next pass. For example,
                // potency 2 with three poisons removes two of them.
                for (int i = 0; i < duration; ++i)
                {
                    // Go through the list of effects and find a poison/disease one
                    int effectCount = elist.getEffectCount();
                    for (int j = 0; j < effectCount; ++j)
                    {
                        Effect effect = elist.getEffect(j);                            
                        if (effect.isDiseaseEffect() || effect.isPoisonEffect())
                        {
                            Singletons.combatLog.println(Effects.getRemoveString(target, effect.getType()));
                            elist.removeEffect(effect);
                            ++effectsRemoved;
                            break;
                        }
                    }
                }
                    
                // The "no effect" message appears only when nothing was removed.
                if (effectsRemoved == 0)
                    Localization.printPotionHasNoEffect(target, potion);
            }
        }

        /// <summary>
        /// Deals potency d6 fire damage, with at least one die, then sets the target on fire unless
        /// it is immune.
        /// </summary>
        private static void handleBurning(Creature creature, Potion potion, Creature target)
        {
            int times = (potion.getPotency() > 0 ? potion.getPotency() : 1);
            int damage = Dice.roll(times + "D6");

            // Fire resistance reduces the damage only when the potion hits someone other than the
            // user. For example, a 2D6 roll of 8 against resistance 3 deals 5. Drinking it
            // yourself ignores resistance.
            if (target != creature)
                damage -= target.getModifiedResistance(creature, Resistance.Type.Fire, false);

            // A result of zero or less leaves health unchanged, so high resistance never heals.
            if (damage > 0)
                target.adjustHealth(-damage, creature.getID());
            // The cause of death is recorded after the damage, and only for the player.
            if (target.isDead() && target == Singletons.player)
                Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_BURNING, Localization.getPronounString(Pronoun.He)));              
            // The fire status is added even when resistance absorbed all the damage. It lasts D6
            // plus potency.
            if (!target.isImmuneToFire())
            {
                target.getEffects().addStatusEffect(Effects.ON_FIRE, Dice.roll("D6") + potion.getPotency(), potion.getPotency(), creature.getID());
                SoundDefines.playSound(Sound.OnFire, target, null);
            }
        }

        /// <summary>
        /// A cursed potion empties energy and adds the draining poison, both only on a
        /// poison-immune check failing. An uncursed one restores energy and adds the energised
        /// status.
        /// </summary>
        private static void handleEnergy(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                if (!target.isImmuneToPoison())
                {
                    // Make him lose all energy
                    target.adjustEnergy(-target.getEnergy());
                    string effectName = Effects.getLowerCaseName(Effects.DRAINING_POISON);
                    int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
                    // Lasts max(potency, 1) * 20. A refreshed poison prints nothing on this
                    // branch.
                    if (target.getEffects().addPoisonEffect(Effects.DRAINING_POISON, duration * 20, potion.getPotency(), creature.getID()))
                        Localization.printAffectedByPotion(target, potion, effectName);
                }
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
            else
            {                          
                // Restores one energy point per potency, with at least one. The
                // FULL_RESTORE_POTIONS gift restores the full maximum.
                int energy = (potion.getPotency() > 0 ? potion.getPotency() : 1);
                if (target.hasGift(Gifts.FULL_RESTORE_POTIONS))
                    target.adjustEnergy(target.getMaxEnergy());
                else
                    target.adjustEnergy(energy);
                // A new energised effect prints nothing here. Only a refresh is announced.
                if (!target.getEffects().addStatusEffect(Effects.ENERGISED, getDefaultDuration(potion), potion.getPotency(), creature.getID()))
                    Localization.printRefreshedByPotion(target, potion, Localization.getString(StrCat.PotionLogs, "energised effect"));
            }
        }

        /// <summary>
        /// A cursed potion deals 5D6 damage with no attributed source. An uncursed one heals,
        /// clears one damage effect and adds the vitalised status.
        /// </summary>
        private static void handleHealing(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                target.adjustHealth(-Dice.roll("5D6"), null);
                if (target.isDead() && target == Singletons.player)
                    Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_CURSED_HEALING, Localization.getPronounString(Pronoun.He)));               
            }
            else
            {
                int times = potion.getPotency() > 0 ? potion.getPotency() : 1;
                // Heals ten percent of maximum health per potency point, rounded up, plus potency
                // d6. For example, maximum health 47 at potency 1 gives ceil(4.7) = 5 plus 1D6.
                // The FULL_RESTORE_POTIONS gift replaces this with full maximum health.
                int constant = (int)Math.Ceiling(times * 0.1 * target.getMaxHealth());
                if (target.hasGift(Gifts.FULL_RESTORE_POTIONS))
                    target.adjustHealth(target.getMaxHealth(), null);
                else
                    target.adjustHealth(constant + Dice.roll(times + "D6"), null);
                // Only the first damage effect found is removed for each potion.
                Effect damage = target.getEffects().findDamageEffect();              
                if (damage != null)
                    target.getEffects().removeDamageEffect(damage);
                if (!target.getEffects().addStatusEffect(Effects.VITALISED, getDefaultDuration(potion), potion.getPotency(), creature.getID()))
                    Localization.printRefreshedByPotion(target, potion, Localization.getString(StrCat.PotionLogs, "vitalised effect"));
            }
        }

        /// <summary>
        /// Affects only daemons and undead, which take potency d6 damage and may also be killed
        /// outright.
        /// </summary>
        private static void handleHolyWater(Creature creature, Potion potion, Creature target)
        {  
            bool isUnholy = target.isDaemon() || target.isUndead();
            if (isUnholy)
            {
                int times = potion.getPotency() > 0 ? potion.getPotency() : 1;
                int damage = Dice.roll(times + "D6");
                target.adjustHealth(-damage, creature.getID());
                if (target.isDead() && target == Singletons.player)
                    Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_HOLY_WATER_1, Localization.getPronounString(Pronoun.He)));
                // The instant kill needs D6 plus potency to reach 6. Potency 0 succeeds 1 time in
                // 6, potency 3 succeeds 4 times in 6, and potency 5 or more always succeeds unless
                // the target is immune. The check runs even if the damage already killed the
                // target.
                if (!target.isImmuneToInstantDeath() && Dice.roll("D6") + potion.getPotency() >= 6)
                {
                    // For the player, this second cause of death overwrites the one just recorded
                    // for the damage.
                    if (target == Singletons.player)
                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_HOLY_WATER_2, Localization.getPronounString(Pronoun.He)));
                    target.killInstantly(creature.getID());
                }
            }
            else
                Localization.printPotionHasNoEffect(target, potion);
        }

        /// <summary>
        /// A cursed potion blinds for max(potency, 1) * 20, unless the target is immune to poison.
        /// An uncursed one grants the insightful status for the default duration.
        /// </summary>
        private static void handleInsight(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                if (!target.isImmuneToPoison())
                {
                    string effectName = Effects.getLowerCaseName(Effects.BLINDING_POISON);
                    int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
                    if (target.getEffects().addPoisonEffect(Effects.BLINDING_POISON, duration * 20, potion.getPotency(), creature.getID()))
                        Localization.printAffectedByPotion(target, potion, effectName);
                }
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
            else
            {
                int time = getDefaultDuration(potion);
                // The gift is checked on the user, not the target, and sets the duration to a flat
                // 6000.
                if (creature.hasGift(Gifts.INFINITE_INSIGHT))
                    time = 6000;
                if (!target.getEffects().addStatusEffect(Effects.INSIGHTFUL, time, potion.getPotency(), creature.getID()))
                    Localization.printRefreshedByPotion(target, potion, Localization.getString(StrCat.PotionLogs, "insightful effect"));
            }
        }

        /// <summary>
        /// Adds one fixed disease effect, then one more per point of potency. The potency is not
        /// raised to a minimum here, so potency 0 adds only the first. Disease strength is half the
        /// potency with integer division, so potency 3 gives 1.
        /// </summary>
        private static void handleSickness(Creature creature, Potion potion, Creature target)
        {
            int times = potion.getPotency();

            if (!target.isImmuneToDisease())
            {
                // Indexed by the disease bit number chosen below. Diseases.ENTRIES must not exceed
                // its nine entries, because the range check uses ENTRIES rather than the array's
                // length.
                int[] effects = { 35, 36, 37, 38, 39, 40, 41, 42, 43 };
                string effectName = Effects.getLowerCaseName(39);
                if (target.getEffects().addDiseaseEffect(39, getDefaultDuration(potion), potion.getPotency() / 2, creature.getID()))
                    Localization.printAffectedByPotion(target, potion, effectName);
                else
                    Localization.printRefreshedByPotion(target, potion, effectName);
                                    
                // bits starts with DUNGEON_FEVER and is passed to getRandomZeroBit on each pass.
                // The chosen bit's mask is then added to it.
                long bits = Diseases.DUNGEON_FEVER;
                for (int i = 0; i < times; ++i)
                {
                    int bit = BitDefines.getRandomZeroBit(bits, Diseases.ENTRIES);
                    // Skips the pass when the returned index lies outside the disease range, so
                    // fewer than potency extra diseases may be added.
                    if (bit >= 0 && bit < Diseases.ENTRIES)
                    {   
                        long diseaseMask = BitDefines.BITSL[bit];                      
                        effectName = Effects.getLowerCaseName(effects[bit]);                     
                        if (target.getEffects().addDiseaseEffect(effects[bit], getDefaultDuration(potion), potion.getPotency() / 2, creature.getID()))
                            Localization.printAffectedByPotion(target, potion, effectName);
                        else
                            Localization.printRefreshedByPotion(target, potion, effectName);

                        bits += diseaseMask;
                    }
                }
            }
            else
                Localization.printPotionHasNoEffect(target, potion);
        }

        /// <summary>
        /// A cursed potion slows for max(potency, 1) * 20, unless the target is immune to poison.
        /// An uncursed one adds status effect 55 for the default duration and reports only a
        /// refresh.
        /// </summary>
        private static void handleSwiftness(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                if (!target.isImmuneToPoison())
                {
                    string effectName = Effects.getLowerCaseName(Effects.SLOWING_POISON);
                    int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
                    if (target.getEffects().addPoisonEffect(Effects.SLOWING_POISON, duration * 20, potion.getPotency(), creature.getID()))
                        Localization.printAffectedByPotion(target, potion, effectName);
                    else
                        Localization.printRefreshedByPotion(target, potion, effectName);
                }
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
            else
            {
                if (!target.getEffects().addStatusEffect(55, getDefaultDuration(potion), potion.getPotency(), creature.getID()))
                    Localization.printRefreshedByPotion(target, potion, Localization.getString(StrCat.PotionLogs, "hastened effect"));
            }
        }

        /// <summary>
        /// A cursed potion inflicts the deadly poison for max(potency, 1) * 20. An uncursed one
        /// adds the revitalised status for the default duration.
        /// </summary>
        private static void handleTrollBlood(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                if (!target.isImmuneToPoison())
                {
                    string effectName = Effects.getLowerCaseName(Effects.DEADLY_POISON);
                    int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
                    if (target.getEffects().addPoisonEffect(Effects.DEADLY_POISON, duration * 20, potion.getPotency(), creature.getID()))
                        Localization.printAffectedByPotion(target, potion, effectName);
                    else
                        Localization.printRefreshedByPotion(target, potion, effectName);
                }
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
            else
            {
                if (!target.getEffects().addStatusEffect(Effects.REVITALISED, getDefaultDuration(potion), potion.getPotency(), creature.getID()))
                    Localization.printRefreshedByPotion(target, potion, Localization.getString(StrCat.PotionLogs, "regeneration effect"));
            }
        }

        /// <summary>
        /// A cursed potion causes bleeding. An uncursed one stops one bleed and then, unless the
        /// potion is blessed or the target is immune to poison, adds a draining poison whose
        /// strength falls as potency rises.
        /// </summary>
        private static void handleClotting(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                if (!target.isImmuneToBleed())
                {
                    int duration = potion.getPotency() > 0 ? potion.getPotency() : 1;
                    // The bleed lasts max(potency, 1) * 10. A new bleed prints nothing here.
                    if (!target.getEffects().addStatusEffect(Effects.WOUNDED, duration * 10, potion.getPotency(), creature.getID()))
                        Localization.printRefreshedByPotion(target, potion, Localization.getString(StrCat.PotionLogs, "bleed effect"));
                }
                else
                    Localization.printPotionHasNoEffect(target, potion);                                              
            }
            else
            {
                // Inverse potency: potency 4 gives a draining poison of strength 1, rolled over
                // 1D6 * 10. Potency 1 gives strength 4, rolled over 4D6 * 10.
                int potency = 5 - potion.getPotency();
                Effects elist = target.getEffects();              
                int effectsRemoved = 0;
                
                Effect bleed = elist.findEffect(Effects.WOUNDED);
                if (bleed != null)
                {
                    Singletons.combatLog.println(Effects.getRemoveString(target, bleed.getType()));
                    elist.removeEffect(bleed);
                    ++effectsRemoved;
                }   
                                              
                // When the poison is skipped, "no effect" appears only if no bleed was removed
                // either.
                if (!target.isImmuneToPoison() && !potion.isBlessed())
                {  
                    string effectName = Effects.getLowerCaseName(Effects.DRAINING_POISON);
                    if (target.getEffects().addPoisonEffect(Effects.DRAINING_POISON, getInverseDuration(potion), potency, creature.getID()))
                        Localization.printAffectedByPotion(target, potion, effectName);
                    else
                        Localization.printRefreshedByPotion(target, potion, effectName);
                }
                else if (effectsRemoved == 0)
                    Localization.printPotionHasNoEffect(target, potion);                      
            }
        }

        /// <summary>
        /// A cursed potion stuns for 12 at strength 5 and prints nothing on success. An uncursed
        /// one adds the levitated status for the default duration.
        /// </summary>
        private static void handleFloating(Creature creature, Potion potion, Creature target)
        {
            if (potion.isCursed())
            {
                if (!target.isImmuneToStun())
                    target.getEffects().addStatusEffect(Effects.STUNNED, 12, 5, creature.getID());
                else
                    Localization.printPotionHasNoEffect(target, potion);
            }
            else
            {
                if (!target.getEffects().addStatusEffect(Effects.LEVITATED, getDefaultDuration(potion), potion.getPotency(), creature.getID()))
                    Localization.printRefreshedByPotion(target, potion, Localization.getString(StrCat.PotionLogs, "levitation effect"));
            }
        }


        /// <summary>
        /// The empty set, a set built from a known bitmask, and a copy all defer to BitStorage.
        /// </summary>
        public Potions() : base() { }
        public Potions(long known) : base(known) { }
        public Potions(Potions potions) : base(potions) { }

        /// <summary>
        /// Gives BitStorage the number of potion kinds. This is 0 until initStaticData has run.
        /// </summary>
        public override int getEntries()
        {
            return ENTRIES;
        }
    }
}
