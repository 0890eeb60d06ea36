/*
 * Decides whether a creature is held by a snaring tile or is swimming in a chasm, resolves a roll
 * to move out of a snare, and carries out one rest action. canSnare is the shared gate that
 * isSnared builds on, while breaksFreeFromSnare and rest read difficulty, damage and log text
 * straight from the Snareable tile. On both the escape and rest paths, a critical failure applies
 * the snare's environmental damage and, while the area holds fewer than 64 creatures, hands off to
 * handleSpiderWeb. Log lines and most sounds are produced only when the creature is the player.
 */
namespace Rogue.Logic;

using System;
using Dungeons;
using Items;
using Creatures;
using Random = System.Random;
using RNG = Jaldalin.Utils.RNG;
using Trap = Dungeons.Trap;

public static partial class Actions
{
    /// <summary>
    /// True only for a non-null Snareable tile and a creature not immune to snares; a levitating
    /// creature also needs a tile that snares floaters, and an ethereal one a tile that can damage
    /// ethereals.
    /// </summary>
    public static bool canSnare(Tile tile, Creature creature)
    {
        if (tile != null && tile is Snareable && !creature.isImmuneToSnare())
        {
            return (!creature.isLevitated() || ((Snareable)tile).canSnareFloaters()) && 
                (!creature.isEthereal() || ((Snareable)tile).canDamageEthereals());
        }
        return false;
    }

    public static bool isSnared(Creature creature)
    {
        var tile = Singletons.area.getTile(creature.getX(), creature.getY());
        // A snare difficulty of exactly 2 counts as not held, even when canSnare allows the tile
        // to snare this creature.
        return canSnare(tile, creature) && ((Snareable)tile).getSnareDifficulty(creature) != 2;
    }

    public static bool isSwimming(Creature creature)
    {
        // Needs a chasm whose type is above None, a creature that is not levitating, immobile or a
        // strider, and a tile that is not a Bridge.
        return Singletons.area.isChasm(creature.getX(), creature.getY()) && Singletons.area.getChasmType() > ChasmType.None &&
            !creature.isLevitated() && !creature.isImmobile() && !creature.isStrider() && !(Singletons.area.getTile(creature.getX(), creature.getY()) is Bridge);
    }

    /// <summary>
    /// Returns true after a fatigue message, after an ordinary failed roll, and after a critical
    /// failure unless the difficulty is 2; returns false after a successful roll and after a
    /// critical failure at difficulty 2.
    /// </summary>
    private static bool breaksFreeFromSnare(Creature creature, Snareable snare)
    {
        var lvl = snare.getSnareDifficulty(creature);
        // A creature with no energy rolls only at difficulty 2; otherwise it gets the fatigue
        // message and the method returns true.
        if (creature.getEnergy() > 0 || lvl == 2)
        {
            // Only difficulties above 2 cost one energy. Climb or swim snares also add the weight
            // modifier, so difficulty 5 with modifier 2 is rolled at 7.
            if (lvl > 2)
            {
                if (snare.requiresClimbCheck() || snare.requiresSwimCheck())
                {
                    lvl += creature.getWeightModifier();
                }
                creature.adjustEnergy(-1);
            }
            var test = Dice.snareCheck(creature, lvl);
            if (Dice.isCriticalFailure(test))
            {
                if (snare.getSnareDamage() != null)
                {
                    Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, snare.getSnareDamage()));
                }
                // The cause of death is set whether or not the creature cap below lets the
                // critical-failure message and web handling run.
                if (creature.isDead() && creature == Singletons.player)
                {
                    Singletons.player.setCauseOfDeath(snare.onMoveOutCauseOfDeath());
                }
                // With 64 or more creatures in the area, the player gets no critical-failure line
                // and handleSpiderWeb is skipped, but damage still applies.
                if (Singletons.area.getCreatureCount() < 64)
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(snare.onMoveOutCriticalFailure());
                    }
                    handleSpiderWeb(creature, snare);
                }
                if (lvl == 2)
                {
                    return false;
                }
                else
                {
                    SoundDefines.playPushSound(creature);
                    return true;
                }
            }
            else if (Dice.isFailure(test))
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(snare.onMoveOutFailure());
                }
                // Difficulty 2 rolls stay silent; every other outcome plays the push sound.
                if (lvl != 2)
                {
                    SoundDefines.playPushSound(creature);
                }
                return true;
            }
            else
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(snare.onMoveOutSuccess());
                }
                if (lvl != 2)
                {
                    SoundDefines.playPushSound(creature);
                }
                return false;
            }
        }
        else if (creature == Singletons.player)
        {
            Singletons.combatLog.println(snare.onMoveOutFatigue());
        }
        return true;
    }

    public static ActionState rest(Creature creature, bool printLog = true)
    {
        if (creature != null)
        {
            // A slowed main-hand weapon uses up the whole rest. The slowed flag is cleared, and
            // the method returns before any regeneration or free actions, so energy and health are
            // unchanged this turn.
            var wpn = creature.getMainHandItem();
            if (wpn != null && wpn is Weapon && ((Weapon)wpn).isSlowed() &&
                !creature.isPolymorphed() && !creature.isShapeshifted())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, "You rearm %s.", new object[] { wpn.getPrefixedName() }));
                    SoundDefines.playSound(Sound.RearmWeapon);
                }
                else if (printLog && AI.canSee(Singletons.player, creature))
                {
                    // A creature other than the player is reported only when printLog is set and
                    // the player can see it.
                    Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, "%s rearms %s.",
                        new object[] { creature.getLocalizedName(), wpn.getPrefixedName() }));
                }
                ((Weapon)wpn).setSlowed(false);
                // The equipment-changed event lets the creature's own handlers react to the weapon
                // no longer being slowed.
                creature.processCreatureEvent(new CreatureEvent(CreatureEvent.EQUIPMENT_CHANGED, creature, 0L));
                return ActionState.FinishAction;
            }

            var tile = Singletons.area.getTile(creature.getX(), creature.getY());
            if (tile != null && tile is Snareable)
            {
                var snare = (Snareable)tile;
                // Resting in a snare that needs a swim check removes ON_FIRE before the
                // regeneration roll.
                if (snare.requiresSwimCheck())
                {
                    var effects = creature.getEffects();
                    var eff = effects.findEffect(Effects.ON_FIRE);
                    if (eff != null)
                    {
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Effects.getRemoveString(creature, Effects.ON_FIRE));
                        }
                        effects.removeEffect(eff);
                    }
                }

                // The energy roll here uses 8 on a snare tile, while the roll off snares uses 7.
                var test = Dice.energyRegenCheck(creature, 8);
                // A critical failure harms the creature only when trapMasterCanLoot is false.
                // Otherwise the roll falls through to the regeneration branches below.
                if (Dice.isCriticalFailure(test) && !Trap.trapMasterCanLoot(creature, tile))
                {
                    if (snare.getSnareDamage() != null)
                    {
                        Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, snare.getSnareDamage()));
                        if (creature.isDead() && creature == Singletons.player)
                        {
                            Singletons.player.setCauseOfDeath(snare.onRestCauseOfDeath());
                        }
                    }

                    if (creature == Singletons.player)
                    {
                        SoundDefines.playSound(Sound.RestFailure);
                        if (Singletons.area.getCreatureCount() < 64)
                        {
                            Singletons.combatLog.println(snare.onRestCriticalFailure());
                        }
                    }
                    if (Singletons.area.getCreatureCount() < 64)
                    {
                        handleSpiderWeb(creature, snare);
                    }
                }
                else
                {
                    // On snares without a swim check any roll that reaches here restores one
                    // energy below the maximum; swim snares need a successful roll.
                    if (creature.getEnergy() < creature.getMaxEnergy() && 
                        (!snare.requiresSwimCheck() || Dice.isSuccess(test)))
                    {
                        creature.adjustEnergy(1);
                        if (creature == Singletons.player)
                        {
                            SoundDefines.playSound(Sound.RestSuccess);
                            Singletons.combatLog.println(snare.onRestSuccess());
                        }
                    }
                    else if (snare.requiresSwimCheck() && Dice.isFailure(test))
                    {
                        if (creature == Singletons.player)
                        {
                            SoundDefines.playSound(Sound.RestFailure);
                            Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, "You rest but don't feel any better."));
                        }
                    }
                    else
                    {
                        if (creature == Singletons.player)
                        {
                            SoundDefines.playSound(Sound.RestFailure);
                            Singletons.combatLog.println(snare.onRestFailure());
                        }
                    }
                }
            }
            else if (creature.getEnergy() < creature.getMaxEnergy())
            {
                // Off snares, energy is restored first, and health is only rolled once energy is
                // full.
                if (Dice.isSuccess(Dice.energyRegenCheck(creature, 7)))
                {
                    creature.adjustEnergy(1);
                    if (creature == Singletons.player)
                    {
                        SoundDefines.playSound(Sound.RestSuccess);
                        Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, "You rest and feel a bit more energetic."));
                    }
                }
                else if (creature == Singletons.player)
                {
                    SoundDefines.playSound(Sound.RestFailure);
                    Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, "You rest but don't feel any better."));
                }
            }
            else
            {
                // 16 marks "no failed health roll": it stays 16 at full health, so only then does
                // the flavour branch below run, unless healthRegenCheck itself returns 16.
                var test = 16;
                if (creature.getHealth() < creature.getMaxHealth())
                {
                    test = Dice.healthRegenCheck(creature);
                    if (Dice.isSuccess(test))
                    {
                        creature.adjustHealth(1);
                        if (creature == Singletons.player)
                        {
                            SoundDefines.playSound(Sound.RestSuccess, creature);
                            Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, "You rest and feel a bit more healthy."));
                        }
                    }
                    else if (test != 16 && creature == Singletons.player)
                    {
                        SoundDefines.playSound(Sound.RestFailure, creature);
                        Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, "You rest but don't feel any better."));
                    }
                }

                // A health roll that returns 16 also reaches this branch, after any health already
                // gained, and no failure line is printed.
                if (test == 16)
                {
                    if (creature == Singletons.player)
                    {
                        SoundDefines.playSound(Sound.SniffSnort, creature);
                        // Holding either book, checked by item name, replaces the random
                        // REST_STRINGS line with handleFadingMemories.
                        if (creature.getItemArray().contains("Book of Fading Memories") || creature.getItemArray().contains("Strange Book"))
                        {
                            handleFadingMemories(creature);
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.RestLogs, REST_STRINGS[RNG.random(REST_STRINGS.Length)]));
                        }
                    }
                }
            }
            // Free actions follow every completed rest except the rearm path, which returned
            // earlier.
            handleFreeActions(creature);
            return ActionState.FinishAction;
        }
        // Only a null creature cancels the action.
        return ActionState.CancelAction;
    }
}
