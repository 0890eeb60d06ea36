/*
 * Models one timed condition on a creature: its type, subtype, remaining duration, power level,
 * the creature it acts on and the ID string of whatever caused it. Each tick a caller invokes
 * processEffect. That method counts the duration down, then dispatches on type to a private
 * handler. The handler rolls dice and changes health, energy, hunger, thirst or inventory, or adds
 * further effects through the creature's effect collection. processEffect returns true once the
 * duration reaches zero, telling the caller the effect has expired. Handlers read the shared
 * duration after the decrement, so their thresholds count turns left. State is saved with
 * toXMLTree and restored through the XMLNode constructor, which receives the creature separately.
 */
using System;
using Jaldalin;
using Jaldalin.XML;
using Jaldalin.Utils;
using Rogue.Logic.Knowledge;
using Rogue.Logic.Items;

namespace Rogue.Logic.Creatures
{
    /*************************************************************************
     *  Effect Class
     *
     *  An effect holds the type, duration, power level, target and source
     *  of a condition on a creature.  Timed effects are processed once per
     *  tick through Effect.processEffect(), which applies the effect and
     *  reports whether it has expired.
     *
     *  To add a new timed effect, one must:
     *      (1) Add it to the Effects class
     *
     *      (2) Add it to the Effect.processEffect() method
     *
     *      (3) Add an Effect.handle<Effect>() method for it
     *
     *************************************************************************/

    public class Effect : Extensible
    {
        /// <summary>
        /// setPowerLevel keeps power inside these bounds: a request of -2 becomes 0 and a request
        /// of 9 becomes 6. Handlers add powerLevel straight into roll thresholds, damage and dice
        /// counts, so these bounds cap how strong any effect built through the setter can get.
        /// </summary>
        public const int MIN_POWER_LEVEL = 0;
        public const int MAX_POWER_LEVEL = 6;
        /// <summary>
        /// setDuration uses this together with DOUBLE_MAX. Requests strictly between 360 and 720
        /// are cut down to 360, while 720 and above are kept as given. The curses of hunger and
        /// thirst also reuse this value as the size of their critical penalty.
        /// </summary>
        public const int MAX_DURATION = 360;
        public const int DOUBLE_MAX = 720;
        /// <summary>
        /// 6000 is above DOUBLE_MAX, so setDuration stores it unchanged rather than capping it at
        /// MAX_DURATION.
        /// </summary>
        public const int INFINITE = 6000;

        /// <summary>
        /// Index into the Effects tables. setType keeps it between 1 and Effects.ENTRIES - 1, or
        /// sets it to 0 when out of range. Values copied from another effect or loaded from XML are
        /// stored without that check.
        /// </summary>
        private int type;
        /// <summary>
        /// The main constructor sets this to 0, and only setSubType or loading change it
        /// afterwards. Within this class it is only saved and returned by its getter.
        /// </summary>
        private int subtype;
        /// <summary>
        /// Turns remaining. A value of -1 is never counted down by processEffect, so such an effect
        /// never expires through that path. A positive value drops by one each tick the creature is
        /// alive until it reaches 0.
        /// </summary>
        private int duration;
        private int powerLevel;
        /// <summary>
        /// The creature the effect acts on. processEffect calls getHealth on it before anything
        /// else, so it must be set whenever the effect is processed.
        /// </summary>
        private Creature creature;
        /// <summary>
        /// Identifier string of the responsible creature, compared against getID() values, or null
        /// when there is none. It is passed to adjustHealth and to any effect a handler spawns, so
        /// follow-up damage and effects carry the same source.
        /// </summary>
        private String source;

        public Effect(int type, int duration, int powerLevel, Creature creature, String source)
        {
            // Type, duration and power go through their setters so the clamping rules apply. For
            // example, Effect(t, 500, 9, c, s) stores duration 360 and power 6, and a requested
            // duration of 0 is stored as -1.
            setType(type);
            setSubType(0);
            setDuration(duration);
            setPowerLevel(powerLevel);
            this.creature = creature;
            this.source = source;
        }

        //--------------------
        public Effect(Effect effect)
        {
            // Copies every field directly, without the setters, so values stored in the original
            // carry over exactly. The copy refers to the same creature object as the original.
            type = effect.type;
            subtype = effect.subtype;
            duration = effect.duration;
            powerLevel = effect.powerLevel;
            creature = effect.creature;
            source = effect.source;
        }

        //--------------------
        // Restore an effect for the given creature from a saved node.
        public Effect(XMLNode node, Creature creature)
        {
            // The creature is assigned before loading because it is not part of the saved data.
            // Any attribute missing from the node leaves its field at the default 0, and a missing
            // source ends up null.
            this.creature = creature;
            fromXMLNode(node);
        }

        //--------------------
        // Process a generic timed effect.  Return whether the effect has
        // expired or not.
        public bool processEffect()
        {
            // A creature at zero or lower health gets nothing: the duration is not decremented, no
            // handler runs and false is returned. An effect on such a creature therefore never
            // reports expiry from here.
            if (creature.getHealth() > 0)
            {
                // Decrement the duration, but don't allow players to have a negative time
                if (duration > 0)
                {
                    // Only positive durations count down, so -1 stays -1 and never meets the
                    // expiry check below. Because this runs before the switch, a handler testing
                    // duration == 5 fires on the tick that began with 6 turns left. An effect
                    // started at duration 1 has its handler see 0 on its first and only tick.
                    duration--;
                }

                // Process the effects
                switch (type)
                {
                        // Boons
                    case Effects.DIVINE_GRACE: handleDivineGrace(); break;
                    case Effects.DIVINE_MIGHT: handleDivineMight(); break;
                    case Effects.DIVINE_REACH: handleDivineReach(); break;
                    case Effects.DIVINE_SHIELD: handleDivineShield(); break;
                    case Effects.RENEWING_TOUCH: handleRenewingTouch(); break;

                        // Rituals
                    case Effects.AMPLIFY_MAGIC: handleAmplifyMagic(); break;
                    case Effects.ENLARGE_ORB: handleEnlargeOrb(); break;
                    case Effects.ILLUMINATION: handleIllumination(); break;
                    case Effects.MAGE_ARMOUR: handleMageArmour(); break;
                    case Effects.MIRROR_IMAGE: handleMirrorImage(); break;

                        // Invocations
                    case Effects.CAPTURE_SOUL: handleCaptureSoul(); break;
                    case Effects.DEMONIC_VISAGE: handleDemonicVisage(); break;
                    case Effects.ENSLAVE_DAEMON: handleEnslaveDaemon(); break;

                        // Curses
                    case Effects.CURSE_OF_AGONY: handleCurseOfAgony(); break;
                    case Effects.CURSE_OF_ENVY: handleCurseOfEnvy(); break;
                    case Effects.CURSE_OF_GLUTTONY: handleCurseOfGluttony(); break;
                    case Effects.CURSE_OF_GREED: handleCurseOfGreed(); break;
                    case Effects.CURSE_OF_HUNGER: handleCurseOfHunger(); break;
                    case Effects.CURSE_OF_LUST: handleCurseOfLust(); break;
                    case Effects.CURSE_OF_PRIDE: handleCurseOfPride(); break;
                    case Effects.CURSE_OF_SLOTH: handleCurseOfSloth(); break;
                    case Effects.CURSE_OF_THIRST: handleCurseOfThirst(); break;
                    case Effects.CURSE_OF_WRATH: handleCurseOfWrath(); break;

                        // Poisons
                    case Effects.BLINDING_POISON: handleBlindingPoison(); break;
                    case Effects.CHARMING_POISON: handleCharmingPoison(); break;
                    case Effects.CONFUSING_POISON: handleConfusingPoison(); break;
                    case Effects.DEADLY_POISON: handleDeadlyPoison(); break;
                    case Effects.DEAFENING_POISON: handleDeafeningPoison(); break;
                    case Effects.DRAINING_POISON: handleDrainingPoison(); break;
                    case Effects.LEECHING_POISON: handleLeechingPoison(); break;
                    case Effects.PARALYTIC_POISON: handleParalyticPoison(); break;
                    case Effects.SILENCING_POISON: handleSilencingPoison(); break;
                    case Effects.SLEEPING_POISON: handleSleepingPoison(); break;
                    case Effects.SLOWING_POISON: handleSlowingPoison(); break;

                        // Diseases
                    case Effects.ACHING_MUSCLE: handleAchingMuscleDisease(); break;
                    case Effects.BLOODY_FLUX: handleBloodyFluxDisease(); break;
                    case Effects.BONE_PLAGUE: handleBonePlagueDisease(); break;
                    case Effects.BURNING_LUNG: handleBurningLungDisease(); break;
                    case Effects.DUNGEON_FEVER:
                        // Dungeon fever has no handler of its own. Each tick RNG.random(8) chooses
                        // one of the eight disease handlers listed under cases 0 to 7, so the
                        // symptom changes from tick to tick. Whichever handler runs uses the
                        // fever's own powerLevel and source.
                        switch (RNG.random(8))
                        {
                            case 0: handleAchingMuscleDisease(); break;
                            case 1: handleBloodyFluxDisease(); break;
                            case 2: handleBonePlagueDisease(); break;
                            case 3: handleBurningLungDisease(); break;
                            case 4: handleItchingGroinDisease(); break;
                            case 5: handlePutridBreathDisease(); break;
                            case 6: handleSwollenJointDisease(); break;
                            case 7: handleRottingFleshDisease(); break;
                        }

                        break;
                    case Effects.ITCHING_GROIN: handleItchingGroinDisease(); break;
                    case Effects.PUTRID_BREATH: handlePutridBreathDisease(); break;
                    case Effects.SWOLLEN_JOINT: handleSwollenJointDisease(); break;
                    case Effects.ROTTING_FLESH: handleRottingFleshDisease(); break;

                        // Misc effects
                    case Effects.ON_FIRE: handleOnFire(); break;
                    case Effects.REVITALISED: handleRevitalised(); break;
                    case Effects.WOUNDED: handleWounded(); break;
                    // The four pox types share one handler and differ only in the bite count
                    // passed in. A higher count raises both the chance of a fever and its size.
                    case Effects.ZOMBIE_POX_1: handleZombiePox(1); break;
                    case Effects.ZOMBIE_POX_2: handleZombiePox(2); break;
                    case Effects.ZOMBIE_POX_3: handleZombiePox(3); break;
                    case Effects.ZOMBIE_POX_4: handleZombiePox(4); break;
                }

                // This check runs after the handler, so a handler that sets duration to 0 itself,
                // as handleWounded does for the bloodborn, ends the effect on that same tick. A
                // type with no case above, including 0, still counts down and expires here
                // normally. Returning true tells the caller the effect has finished.
                if (duration == 0)
                {
                    // Print the text of the item spell or potion wearing off
                    String removeString = Effects.getRemoveString(creature, type);

                    // The remove text is logged only for the player, and only when Effects
                    // supplies a non-null string for this type.
                    if (creature == Singletons.player && removeString != null)
                    {
                        Singletons.combatLog.println(removeString, false);
                    }
                    return true;
                }
            }

            return false;
        }

        // Support for printing (useful for debugging)
        public override String ToString()
        {
            // Returns the Effects table name for the type, so two effects of the same type print
            // identically whatever their duration or power.
            return getName();
        }

        //--------------------
        public XMLTree toXMLTree()
        {
            // Saves every field except the creature, which the XMLNode constructor receives as a
            // separate argument on load. Values are written as stored, so a duration of -1 is
            // saved as -1 and read back as -1.
            return new XMLTree("<effect" +
                               XMLAttribute.toString("type", type) +
                               XMLAttribute.toString("subtype", subtype) +
                               XMLAttribute.toString("duration", duration) +
                               XMLAttribute.toString("powerlevel", powerLevel) +
                               XMLAttribute.toString("source", source) + "/>");
        }

        //--------------------
        public void fromXMLNode(XMLNode node)
        {
            // A null node leaves every field untouched. Each attribute is read only when present
            // and is assigned directly rather than through the setters, so loaded type, duration
            // and power are not clamped.
            if (node != null)
            {
                if (node.getAttribute("type") != null)
                {
                    type = node.getIntAttribute("type");
                }
                if (node.getAttribute("subtype") != null)
                {
                    subtype = node.getIntAttribute("subtype");
                }
                if (node.getAttribute("duration") != null)
                {
                    duration = node.getIntAttribute("duration");
                }
                if (node.getAttribute("powerlevel") != null)
                {
                    powerLevel = node.getIntAttribute("powerlevel");
                }

                // A null source is saved as 'null'
                String tempSource = node.getAttribute("source");
                // A missing attribute and the literal text null both produce a null source, so
                // after loading the two cases cannot be told apart.
                if (tempSource != null && tempSource.CompareTo("null") != 0)
                {
                    source = tempSource;
                }
                else
                {
                    source = null;
                }
            }
        }

        //--------------------
        // Utility methods to see whether an effect is one of a particular group.
        public bool isBuffEffect()
        {
            // Each group test forwards the type to Effects, so group membership is defined in that
            // class. It is not tied to the handler switch in processEffect.
            return Effects.isBuffEffect(type);
        }

        //--------------------
        public bool isMagicEffect()
        {
            return Effects.isMagicEffect(type);
        }

        //--------------------
        public bool isCurseEffect()
        {
            return Effects.isCurseEffect(type);
        }

        //--------------------
        public bool isPoisonEffect()
        {
            return Effects.isPoisonEffect(type);
        }

        //--------------------
        public bool isDiseaseEffect()
        {
            return Effects.isDiseaseEffect(type);
        }

        //--------------------
        public bool isDamageEffect()
        {
            return Effects.isDamageEffect(type);
        }

        //--------------------
        public bool isMiscEffect()
        {
            return Effects.isMiscEffect(type);
        }

        //--------------------
        public bool isZombiePox()
        {
            // The four pox types are separate Effects entries; this asks Effects whether the type
            // is one of them.
            return Effects.isZombiePox(type);
        }

        //--------------------
        // Check to see if the passed in creature is the source of this effect.
        public bool isSource(Creature creature)
        {
            // The source, the creature and the creature's ID are each checked for null before
            // comparing. If any of them is null the result is false rather than an exception.
            // CompareTo returning 0 means the two strings match.
            return source != null && creature != null && creature.getID() != null && source.CompareTo(creature.getID()) == 0;
        }

        //--------------------
        public String getName()
        {
            // The name comes from Effects by type alone, so an effect whose type was stored as 0
            // reports the table's name for 0.
            return Effects.getName(type);
        }

        //--------------------
        public String getLocalizedName()
        {
            return Effects.getLocalizedName(type);
        }

        //--------------------
        public int getType()
        {
            return type;
        }

        //--------------------
        public int getSubType()
        {
            return subtype;
        }

        //--------------------
        public int getDuration()
        {
            return duration;
        }

        //--------------------
        public int getPowerLevel()
        {
            return powerLevel;
        }

        //--------------------
        public Creature getCreature()
        {
            return creature;
        }

        //--------------------
        public String getSource()
        {
            return source;
        }

        //--------------------
        public void setType(int type)
        {
            // Accepts 1 to Effects.ENTRIES - 1. Anything else, such as 0, a negative value or
            // ENTRIES itself, is stored as 0, which has no case in processEffect.
            if ((type > 0) && (type < Effects.ENTRIES))
            {
                this.type = type;
            }
            else
            {
                this.type = 0;
            }
        }

        //--------------------
        public void setSubType(int subtype)
        {
            // No range check; any integer is kept as given.
            this.subtype = subtype;
        }

        //--------------------
        public void setDuration(int duration)
        {
            // Three cases. Zero or negative becomes -1, so the effect never counts down. Values
            // from 361 to 719 are cut to 360. Everything else is kept: setDuration(400) stores
            // 360, while setDuration(360), setDuration(720) and setDuration(6000) store their own
            // values.
            if (duration <= 0)
            {
                this.duration = -1;
            }
            else if ((duration > MAX_DURATION) && (duration < DOUBLE_MAX))
            {
                this.duration = MAX_DURATION;
            }
            else
            {
                this.duration = duration;
            }
        }

        //--------------------
        public void setPowerLevel(int powerLevel)
        {
            // Clamps into 0 to 6: for example -3 becomes 0, 4 stays 4 and 10 becomes 6.
            if (powerLevel < MIN_POWER_LEVEL)
            {
                this.powerLevel = MIN_POWER_LEVEL;
            }
            else if (powerLevel > MAX_POWER_LEVEL)
            {
                this.powerLevel = MAX_POWER_LEVEL;
            }
            else
            {
                this.powerLevel = powerLevel;
            }
        }

        //--------------------
        // The following methods handle the specific timed effects that we allow
        // to the character.

        //--------------------
        // Boons
        //--------------------
        private void handleDivineGrace()
        {
            // DIVINE GRACE uses no counters
            if (duration == 5 && creature == Singletons.player)
            {
                // The check sees the duration after processEffect's decrement, so this warning
                // appears five ticks before the remove string. An effect created with 5 or fewer
                // turns never shows it, and an effect on any creature other than the player stays
                // silent.
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.DIVINE_GRACE)), false);
            }
        }

        /// <summary>
        /// Follows the divine grace pattern: one warning to the player with five turns left and no
        /// other per-tick work.
        /// </summary>
        private void handleDivineMight()
        {
            // DIVINE MIGHT uses no counter
            if (duration == 5 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.DIVINE_MIGHT)), false);
            }
        }

        /// <summary>
        /// Same five-turn warning as the other boons; the spell name comes from Spells, so
        /// localization of the name happens there.
        /// </summary>
        private void handleDivineReach()
        {
            // DIVINE REACH uses no counters
            if (duration == 5 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.DIVINE_REACH)), false);
            }
        }

        /// <summary>
        /// Same five-turn warning as the other boons, logged only when the shield is on the player.
        /// </summary>
        private void handleDivineShield()
        {
            // DIVINE SHIELD uses no counters
            if (duration == 5 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.DIVINE_SHIELD)), false);
            }
        }

        /// <summary>
        /// Warns at duration 1, a single tick before expiry, rather than at 5. It still heals on
        /// every tick, including the last one after the warning.
        /// </summary>
        private void handleRenewingTouch()
        {
            // RENEWING TOUCH heals the target
            if (duration == 1 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.RENEWING_TOUCH)), false);
            }
            // Health is captured before healing so the message below prints only when health
            // actually rose. The heal is D3 plus power: power 2 gives 3 to 5 per tick.
            int health = creature.getHealth();
            if (health > 0)
            {
                creature.adjustHealth(Dice.roll("D3") + powerLevel, null);
            }
            if (creature == Singletons.player && creature.getHealth() > health)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s heals you.", Spells.getUpperCaseName(Spells.RENEWING_TOUCH)), false);
            }
        }

        //--------------------
        // Rituals
        //--------------------
        private void handleAmplifyMagic()
        {
            // AMPLIFY MAGIC uses no counters
            if (duration == 5 && creature == Singletons.player)
            {
                // Five-turn warning, logged only when the ritual is on the player.
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.AMPLIFY_MAGIC)), false);
            }
        }

        /// <summary>
        /// This ritual warns at duration 1, one tick before expiry, unlike the five-turn warning of
        /// the other rituals. It uses the spell entry ENLARGE_MAGIC_ORB for its name.
        /// </summary>
        private void handleEnlargeOrb()
        {
            // ENLARGE ORB uses no counters
            if (duration == 1 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.ENLARGE_MAGIC_ORB)), false);
            }
        }

        /// <summary>
        /// Five-turn warning, logged only for the player.
        /// </summary>
        private void handleIllumination()
        {
            // ILLUMINATION uses no counters
            if (duration == 5 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.ILLUMINATION)), false);
            }
        }

        private void handleMageArmour()
        {
            // Five-turn warning, logged only when the armour is on the player.
            if (duration == 5 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.MAGE_ARMOUR)), false);
            }
        }

        private void handleMirrorImage()
        {
            // Messages here depend on who cast the image, not on who carries it. They print when
            // the source matches the player's ID, whatever creature the effect is on, and nothing
            // prints when source is null.
            if (source != null)
            {
                if (duration == 5 && source.CompareTo(Singletons.player.getID()) == 0)
                {
                    // Wearing off
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.MIRROR_IMAGE)), false);
                }
                else if (duration == 0 && source.CompareTo(Singletons.player.getID()) == 0)
                {
                    // This line prints on the final tick, the same tick processEffect reports
                    // expiry. If the effect is also on the player, the remove string from Effects
                    // can print as well.
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s has worn off.", Spells.getUpperCaseName(Spells.MIRROR_IMAGE)), false);
                }
            }
        }

        //--------------------
        // Invocations
        //--------------------     
        private void handleCaptureSoul()
        {
            // CAPTURE SOUL
            if (source != null)
            {
                // Warns one tick before expiry using the captured creature's localized name. Like
                // mirror image, it reports only to a player who is the source.
                if (duration == 1 && source.CompareTo(Singletons.player.getID()) == 0)
                {
                    // Wearing off
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s's %s is wearing off.", creature.getLocalizedName(), Spells.getLowerCaseName(Spells.CAPTURE_SOUL)), false);
                }
                else if (duration == 0 && source.CompareTo(Singletons.player.getID()) == 0)
                {
                    // Final-tick notice for the caster, printed in the same tick processEffect
                    // returns true.
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s's %s has worn off.", creature.getLocalizedName(), Spells.getLowerCaseName(Spells.CAPTURE_SOUL)), false);
                }
            }
        }

        private void handleDemonicVisage()
        {
            // DEMONIC VISAGE uses no counters
            if (duration == 5 && creature == Singletons.player)
            {
                // Five-turn warning, logged only when the visage is on the player.
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s is wearing off.", Spells.getUpperCaseName(Spells.DEMONIC_VISAGE)), false);
            }
        }

        private void handleEnslaveDaemon()
        {
            // ENSLAVE DAEMON
            if (source != null)
            {
                // Warns with five turns left, naming the enslaved creature, and only when the
                // player is the source.
                if (duration == 5 && source.CompareTo(Singletons.player.getID()) == 0)
                {
                    // Wearing off
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s's %s is wearing off.", creature.getLocalizedName(), Spells.getLowerCaseName(Spells.ENSLAVE_DAEMON)), false);
                }
                else if (duration == 0 && source.CompareTo(Singletons.player.getID()) == 0)
                {
                    // Final-tick notice for the caster, printed alongside expiry.
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s's %s has worn off.", creature.getLocalizedName(), Spells.getLowerCaseName(Spells.ENSLAVE_DAEMON)), false);
                }
            }
        }

        //--------------------
        // Curses
        //--------------------
        private void handleCurseOfAgony()
        {
            // This curse may deal damage to the target each turn, reduced
            // by its magical resistance.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // This branch is reached when 2D6 is at most 2 + power + the creature's critical
                // failure modifier. With power 3 and modifier 0 that is a roll of 5 or less, 10
                // chances in 36. The base damage is D3 plus power, before the multipliers below.
                int damage = Dice.roll("D3") + powerLevel;
                // Magical vulnerability and ethereal form without blessed ghost form each double
                // the damage, so both together quadruple it. For example, a D3 roll of 2 at power
                // 2 gives 4, then 8, then 16.
                if (creature.isVulnerableToMagical())
                {
                    damage *= 2;
                }
                if (creature.isEthereal() && !creature.isBlessedGhostForm())
                {
                    damage *= 2;
                }

                // Resistance is subtracted after the multipliers, so it can cancel the whole hit.
                // For example, 4 damage against resistance 5 leaves -1, and no damage or message
                // follows.
                damage -= creature.getModifiedMagicalResistance(false);

                if (damage > 0)
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You feel agonized."), false);
                    }
                    // The loss is passed to adjustHealth together with the curse's source.
                    creature.adjustHealth(-damage, source);

                    // The cause of death is recorded only for the player, and only when this
                    // tick's damage left it dead.
                    if (creature.isDead() && creature == Singletons.player)
                    {
                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_CURSE_OF_AGONY, Localization.getPronounString(Pronoun.He)));
                    }
                }
            }
        }

        //--------------------
        private void handleCurseOfEnvy()
        {
            // This curse has a chance to apply the envious status
            // effect to the target
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                // The status curses test 2D6 <= 1 + power + modifier, one lower than the curse of
                // agony. At power 0 with modifier 0 no roll can reach 1, so they never trigger. On
                // success the status lasts D6 turns at the curse's power and source.
                creature.getEffects().addStatusEffect(Effects.ENVIOUS, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleCurseOfGluttony()
        {
            // This curse has a chance to eat one of the target's food
            // items.  If the target has no food items, it applies the
            // gluttonous status effect.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                // Uses the lower curse threshold, and only the first Food item found is used. It
                // is removed only when consume returns true. Either way the creature loses its
                // turn and the method returns at once, so removing an item never disturbs the loop
                // index.
                ItemArray inventory = creature.getItemArray();
                int itemCount = inventory.getItemCount();
                for (int i = 0; i < itemCount; i++)
                {
                    Item item = inventory.getItem(i);
                    if (item is Food)
                    {
                        if (((Food)item).consume(creature))
                        {
                            // Removal happens only when consume reports true, so a food item it
                            // does not use up stays in the inventory.
                            inventory.removeItem(item);
                        }
                        creature.setMissTurn(true);
                        return;
                    }
                }

                // If no food, then become gluttonous
                creature.getEffects().addStatusEffect(Effects.GLUTTONOUS, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleCurseOfGreed()
        {
            // This curse has a chance to apply the greedy status
            // effect to the target
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                // Lower curse threshold; on success the creature becomes greedy for D6 turns.
                creature.getEffects().addStatusEffect(Effects.GREEDY, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleCurseOfHunger()
        {
            // This curse has a chance to make the target hungrier.
            int rollValue = Dice.roll("2D6");
            // The critical branch tests 2D6 <= 1 + modifier and ignores power, so it cannot
            // trigger while the modifier is 0 or less. A modifier of 2 makes a roll of 2 or 3
            // succeed. The hunger value is lowered by MAX_DURATION, 360, to make the creature
            // hungrier.
            if (rollValue <= 2 + creature.getCriticalFailureModifier() - 1)
            {
                // A critical success here makes the target much hungrier
                creature.setHunger(creature.getHunger() - Effect.MAX_DURATION);
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You feel unnaturally hungry."), false);
                }
                // Returning here keeps the critical and normal penalties from stacking on one
                // tick.
                return;
            }
            // Normal branch: 2D6 <= 1 + power + modifier. The dice string grows with power, so
            // power 2 builds "6D6" and takes 6 to 36 off hunger.
            if (rollValue <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                creature.setHunger(creature.getHunger() - Dice.roll((4 + powerLevel) + "D6"));
            }
        }

        //--------------------
        private void handleCurseOfLust()
        {
            // This curse has a chance to apply the lustful status
            // effect to the target
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                // Lower curse threshold; on success the creature becomes lustful for D6 turns.
                creature.getEffects().addStatusEffect(Effects.LUSTFUL, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleCurseOfPride()
        {
            // This curse has a chance to apply the proud status
            // effect to the target
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                // Lower curse threshold; on success the creature becomes proud for D6 turns.
                creature.getEffects().addStatusEffect(Effects.PROUD, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleCurseOfSloth()
        {
            // This curse reduces the target's energy and its
            // ability to act.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                // Each success costs exactly one energy point and the creature's next turn,
                // whatever the curse's power.
                creature.adjustEnergy(-1);
                creature.setMissTurn(true);
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You feel exhausted."), false);
                }
            }
        }

        //--------------------
        private void handleCurseOfThirst()
        {
            // This curse has a chance to make the target thirstier.
            int rollValue = Dice.roll("2D6");
            // The critical branch works as in the curse of hunger: 2D6 <= 1 + modifier, with a
            // 360-point cut and an early return.
            if (rollValue <= 2 + creature.getCriticalFailureModifier() - 1)
            {
                // A critical success here makes the target much thirstier
                creature.setThirst(creature.getThirst() - Effect.MAX_DURATION);
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You feel unnaturally thirsty."), false);
                }
                return;
            }
            // Normal branch: 2D6 <= 2 + power + modifier. For example, a roll of 4 or less
            // succeeds at power 2 with modifier 0.
            if (rollValue <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // (4 + power)D6 is taken off thirst: 5D6 at power 1, or 10D6 at the maximum power
                // of 6.
                creature.setThirst(creature.getThirst() - Dice.roll((4 + powerLevel) + "D6"));
            }
        }

        //--------------------
        private void handleCurseOfWrath()
        {
            // This curse has a chance to apply the frenzied status
            // effect to the target
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() - 1)
            {
                // Lower curse threshold; on success the creature becomes frenzied for D6 turns.
                creature.getEffects().addStatusEffect(Effects.FRENZIED, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        // Poisons
        //--------------------
        private void handleBlindingPoison()
        {
            // This poison may blind the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // The status poisons test 2D6 <= 2 + power + modifier and apply their status for
                // D6 turns with the poison's power and source. At power 0 with modifier 0 only a
                // roll of 2 succeeds, 1 chance in 36.
                creature.getEffects().addStatusEffect(Effects.BLINDED, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleCharmingPoison()
        {
            // This poison may charm the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Same threshold and duration as the blinding poison; on success the creature is
                // charmed.
                creature.getEffects().addStatusEffect(Effects.CHARMED, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleConfusingPoison()
        {
            // This poison may confuse the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Same threshold and duration as the blinding poison; on success the creature is
                // confused.
                creature.getEffects().addStatusEffect(Effects.CONFUSED, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------        
        private void handleDeadlyPoison()
        {
            // This poison deals damage to the target each turn as long as
            // it still has poison in it.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() && !creature.isImmuneToPoison())
            {
                // The immunity test is in the roll condition, so dice are rolled but an immune
                // creature takes nothing. Vulnerability doubles and ethereal form halves with
                // integer division. For example, a D3 roll of 1 at power 0 gives 1, halved to 0,
                // so nothing is dealt or logged.
                int damage = Dice.roll("D3") + powerLevel;
                if (creature.isVulnerableToPoison())
                {
                    damage *= 2;
                }
                if (creature.isEthereal())
                {
                    damage /= 2;
                }
                if (damage > 0)
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You are damaged by a poison."), false);
                    }
                    // The health loss carries the poison's source.
                    creature.adjustHealth(-damage, source);

                    // The cause of death is recorded only when the player died from this tick's
                    // damage.
                    if (creature.isDead() && creature == Singletons.player)
                    {
                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_DEADLY_POISON, Localization.getPronounString(Pronoun.He)));
                    }
                }
            }
        }

        //--------------------
        private void handleDeafeningPoison()
        {
            // This poison may deafen the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Same threshold and duration as the blinding poison; on success the creature is
                // deafened.
                creature.getEffects().addStatusEffect(Effects.DEAFENED, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleDrainingPoison()
        {
            // This poison reduces the target's energy.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Energy is read first so a creature already at 0 loses nothing and gets no
                // message. Immunity to poison or to energy drain also blocks the loss. Each
                // success drains exactly one point regardless of power.
                int energy = creature.getEnergy();
                if (!creature.isImmuneToPoison() && !creature.isImmuneToEnergyDrain() && energy > 0)
                {
                    creature.adjustEnergy(-1);

                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your energy is drained by a poison."), false);
                    }
                }
            }
        }

        //--------------------
        private void handleLeechingPoison()
        {
            // This poison deals damage to the target each turn as long as
            // it still has poison in it.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() && !creature.isImmuneToPoison()
                && !creature.isImmuneToHealthDrain())
            {
                // Uses the same damage formula as the deadly poison, but immunity to health drain
                // blocks it too. Only the log text and the recorded cause of death differ.
                int damage = Dice.roll("D3") + powerLevel;
                if (creature.isVulnerableToPoison())
                {
                    damage *= 2;
                }
                if (creature.isEthereal())
                {
                    damage /= 2;
                }
                if (damage > 0)
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your health is drained by a poison."), false);
                    }
                    // Health loss carries the poison's source.
                    creature.adjustHealth(-damage, source);

                    if (creature.isDead() && creature == Singletons.player)
                    {
                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_LEECHING_POISON, Localization.getPronounString(Pronoun.He)));
                    }
                }
            }
        }

        //--------------------
        private void handleParalyticPoison()
        {
            // This poison may paralyze the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Same threshold and duration as the blinding poison; on success the creature is
                // paralysed.
                creature.getEffects().addStatusEffect(Effects.PARALYSED, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleSilencingPoison()
        {
            // This poison may silence the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Same threshold and duration as the blinding poison; on success the creature is
                // silenced.
                creature.getEffects().addStatusEffect(Effects.SILENCED, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleSleepingPoison()
        {
            // This poison may let the target sleep.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Same threshold and duration as the blinding poison; on success the creature
                // falls asleep.
                creature.getEffects().addStatusEffect(Effects.ASLEEP, Dice.roll("D6"), powerLevel, source, false);
            }
        }

        //--------------------
        private void handleSlowingPoison()
        {
            // This poison may slow the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier() && !creature.isImmuneToPoison())
            {
                // A success adds no status effect; it only costs the creature its next turn.
                // Poison immunity blocks it.
                creature.setMissTurn(true);
            }
        }

        //--------------------
        // Diseases
        //--------------------
        private void handleAchingMuscleDisease()
        {
            // This disease may deal a small amount of damage and/or slow the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Each disease makes two independent rolls per tick against the same threshold, so
                // both, one or neither may land. When both land, the player sees the same message
                // twice.
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your muscles ache badly."), false);
                }
                // Adds strength damage, passing 0 as the duration argument along with the
                // disease's power and source.
                creature.getEffects().addDamageEffect(Effects.STRENGTH_DAMAGE, 0, powerLevel, source);

            }
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your muscles ache badly."), false);
                }
                // This status call passes true as its last argument, while the status effects
                // added by curses and poisons pass false.
                creature.getEffects().addStatusEffect(Effects.SLOWED, Dice.roll("D6"), powerLevel, source, true);
            }
        }

        //--------------------
        private void handleBloodyFluxDisease()
        {
            // This disease may deal a small amount of damage and damage the
            // target's stamina.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You bleed from every orifice."), false);
                }
                // First roll: stamina damage at the disease's power.
                creature.getEffects().addDamageEffect(Effects.STAMINA_DAMAGE, 0, powerLevel, source);
            }

            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                // Health damage scales like the poisons but uses disease vulnerability. For
                // example, a D3 roll of 3 at power 1 gives 4, doubled to 8 if vulnerable, then
                // halved to 4 if also ethereal.
                int damage = Dice.roll("D3") + powerLevel;
                if (creature.isVulnerableToDisease())
                {
                    damage *= 2;
                }
                if (creature.isEthereal())
                {
                    damage /= 2;
                }
                if (damage > 0)
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You bleed from every orifice."), false);
                    }
                    // Health loss carries the disease's source.
                    creature.adjustHealth(-damage, source);

                    // Cause of death is set only for the player and only after this tick's damage
                    // killed it.
                    if (creature.isDead() && creature == Singletons.player)
                    {
                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_BLOODY_FLUX, Localization.getPronounString(Pronoun.He)));
                    }
                }
            }
        }

        //--------------------
        private void handleBonePlagueDisease()
        {
            // This disease may deal a small amount of damage and paralyze the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your bones feel plagued."), false);
                }
                // First roll: strength damage.
                creature.getEffects().addDamageEffect(Effects.STRENGTH_DAMAGE, 0, powerLevel, source);
            }

            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your bones feel plagued."), false);
                }
                // Second roll: paralysis for D6 turns, passing true as the last argument like the
                // other disease statuses.
                creature.getEffects().addStatusEffect(Effects.PARALYSED, Dice.roll("D6"), powerLevel, source, true);
            }
        }

        //--------------------
        private void handleBurningLungDisease()
        {
            // This disease may deal a small amount of damage and damage the
            // target's energy.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your lungs feel like burning."), false);
                }
                // First roll: stamina damage.
                creature.getEffects().addDamageEffect(Effects.STAMINA_DAMAGE, 0, powerLevel, source);
            }

            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your lungs feel like burning."), false);
                }
                // Second roll: takes 1 to 3 energy directly, independent of power, with no status
                // effect added.
                creature.adjustEnergy(-Dice.roll("D3"));
            }
        }

        //--------------------
        private void handleItchingGroinDisease()
        {
            // This disease may deal a small amount of damage and blind the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your groin feels itchy."), false);
                }
                // First roll: agility damage.
                creature.getEffects().addDamageEffect(Effects.AGILITY_DAMAGE, 0, powerLevel, source);
            }

            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your groin feels itchy."), false);
                }
                // Second roll: blindness for D6 turns.
                creature.getEffects().addStatusEffect(Effects.BLINDED, Dice.roll("D6"), powerLevel, source, true);
            }
        }

        //--------------------
        private void handlePutridBreathDisease()
        {
            // This disease may deal a small amount of damage and silence the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your breath smells putrid."), false);
                }
                // First roll: charisma damage.
                creature.getEffects().addDamageEffect(Effects.CHARISMA_DAMAGE, 0, powerLevel, source);
            }

            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your breath smells putrid."), false);
                }
                // Second roll: silence for D6 turns.
                creature.getEffects().addStatusEffect(Effects.SILENCED, Dice.roll("D6"), powerLevel, source, true);
            }
        }

        //--------------------
        private void handleSwollenJointDisease()
        {
            // This disease may deal a small amount of damage and confuse the target.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your joints feel swollen."), false);
                }
                // First roll: agility damage, as with the itching groin disease.
                creature.getEffects().addDamageEffect(Effects.AGILITY_DAMAGE, 0, powerLevel, source);
            }

            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your joints feel swollen."), false);
                }
                // Second roll: confusion for D6 turns.
                creature.getEffects().addStatusEffect(Effects.CONFUSED, Dice.roll("D6"), powerLevel, source, true);
            }
        }

        //--------------------
        private void handleRottingFleshDisease()
        {
            // This disease may deal a small amount of damage and let the target sleep.
            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your flesh feels rotten."), false);
                }
                // First roll: charisma damage, as with putrid breath.
                creature.getEffects().addDamageEffect(Effects.CHARISMA_DAMAGE, 0, powerLevel, source);
            }

            if (Dice.roll("2D6") <= 2 + powerLevel + creature.getCriticalFailureModifier())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Your flesh feels rotten."), false);
                }
                // Second roll: sleep for D6 turns.
                creature.getEffects().addStatusEffect(Effects.ASLEEP, Dice.roll("D6"), powerLevel, source, true);
            }
        }

        //--------------------
        // Misc
        //--------------------
        private void handleOnFire()
        {
            // Unless immune, the creature will take damage.
            if (!creature.isImmuneToFire())
            {
                // Burning needs no roll. Every tick on a creature that is not fire-immune plays
                // the sound and deals damage.
                SoundDefines.playSound(Sound.OnFire, creature, null);
                // No resistance is subtracted and no damage > 0 test is made. Damage is doubled
                // for fire vulnerability and again for ethereal form without blessed ghost form.
                // For example, a D3 roll of 2 at power 1 gives 3, then 6, then 12.
                int damage = Dice.roll("D3") + powerLevel;
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Fire burns you."), false);
                }
                if (creature.isVulnerableToFire())
                {
                    damage *= 2;
                }
                if (creature.isEthereal() && !creature.isBlessedGhostForm())
                {
                    damage *= 2;
                }
                // The burn damage carries the effect's source.
                creature.adjustHealth(-damage, source);

                if (creature.isDead() && creature == Singletons.player)
                {
                    Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_BEING_ON_FIRE, Localization.getPronounString(Pronoun.He)));
                }
            }
        }

        //--------------------
        private void handleRevitalised()
        {
            // The five-turn warning uses fixed text rather than a spell name.
            if (duration == 5 && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "Troll blood is wearing off."), false);
            }
            int health = creature.getHealth();
            // Heals 1 + regeneration modifier each tick, but only while health is below maximum.
            // The loss of health is not attributed to any source.
            if (health > 0 && health < creature.getMaxHealth())
            {
                creature.adjustHealth(1 + creature.getRegenerationModifier(), null);
            }
        }

        //--------------------
        private void handleWounded()
        {
            // Unless immune, this effect causes the creature to bleed.
            if (!creature.isImmuneToBleed())
            {
                // Bleeding ignores vulnerability, ethereal form and resistance; only bleed
                // immunity stops it. Damage is D3 plus power, so power 2 bleeds 3 to 5 a tick.
                int damage = Dice.roll("D3") + powerLevel;
                if (damage > 0)
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You are bleeding."), false);
                    }
                    // Health loss carries the wound's source.
                    creature.adjustHealth(-damage, source);

                    if (creature.isDead() && creature == Singletons.player)
                    {
                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_BLEEDING_WOUND, Localization.getPronounString(Pronoun.He)));
                    }
                    // For a creature with the bloodborn bloodline the wound closes after its first
                    // damaging tick. Setting duration to 0 here makes processEffect report expiry
                    // on this same tick, because its check runs after the handler.
                    if (creature.hasBloodline(Bloodlines.BLOODBORN))
                    {
                        duration = 0;
                    }
                }
            }
        }

        //--------------------
        private void handleZombiePox(int bites)
        {
            // The pox may give the creature a disease; more bites make it likelier.
            if (Dice.roll("2D6") - bites <= 1)
            {
                // This succeeds when 2D6 <= 1 + bites. One bite needs a 2, 1 chance in 36; four
                // bites need 5 or less, 10 chances in 36.
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println("$1" + Localization.getString(StrCat.EffectLogs, "Zombie pox gives you a dungeon fever."), false);
                }
                // The fever lasts (1 + bites)D6 turns, so two bites give 3D6. Its power is (bites
                // - 1) / 2 in integer division: 0 for one or two bites, 1 for three or four. No
                // source is passed, so the fever's later damage carries none.
                creature.getEffects().addDiseaseEffect(Effects.DUNGEON_FEVER, Dice.roll((1 + bites) + "D6"), (bites - 1) / 2, null, true);
            }
        }
    }
}
