/*
 * Resolves one step of a creature in direction (dx, dy) and returns ActionState.FinishAction when
 * the step used the turn or ActionState.CancelAction when it did not. The single move method runs
 * its checks in a fixed order: confusion redirection, an opening attack by the player, swimming or
 * climbing out of a chasm, trying to break a snare, sneaking and hidden state, and then whatever
 * occupies the target square. That occupant may be a creature to swap with or attack, a passable
 * square to walk onto with trap and chasm warnings, a breakable object to smash, or a movable
 * object to push. Pushes and sinking objects set the shared finishPush flag and call move again
 * with the same direction, so the creature then takes the step itself. The shared trapWarningShown
 * flag makes the first step toward a visible trap or chasm a warning and the repeated step the
 * real move, and most log lines are printed only when the player is the mover or the target.
 */
using Jaldalin.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Rogue.Logic.Dungeons;

namespace Rogue.Logic
{
    public static partial class Actions
    {
        /// <summary>
        /// How the creature moves in a direction.
        /// This also handles things such as pushing objects or creatures.
        /// </summary>
        public static ActionState move(Creature creature, int dx, int dy, long talent, bool confuse = true)
        {
            // A null creature or a zero offset skips everything below and reaches the final
            // CancelAction, so the caller sees no turn spent.
            if (creature != null && (dx != 0 || dy != 0))
            {
                // Confusion replaces the requested offsets with random ones, and passing confuse
                // as false keeps the given offsets. The loop rejects the pair (0, 0), so a
                // confused creature always tries to step somewhere instead of standing still.
                if (creature.isConfused() && confuse)
                {
                    do
                    {
                        dx = RNG.random(3) - 1;
                        dy = RNG.random(3) - 1;
                    } while (dx == 0 && dy == 0);
                }

                // sx, sy is the start square and x, y the target square. Every check below
                // compares these two, and the locals keep their values even after setLocation
                // moves the creature.
                int sx = creature.getX();
                int sy = creature.getY();
                int x = sx + dx;
                int y = sy + dy;
                // When snareBreak is true, the whole movement section is skipped and the method
                // returns FinishAction. itemPickedUp is set only in the snare branch, and later it
                // decides whether the player sees the entry text of the new square.
                bool snareBreak = false;
                bool itemPickedUp = false;
                // noFreeAction is read only where the entry text of the new square is printed. It
                // starts from the shared finishPush flag, so the second call made after a push or
                // a sinking object begins with it set, and several branches below also turn it on.
                bool noFreeAction = finishPush;
                // KeyConfig.skipNull() forces noFreeAction on, which has the same effect on the
                // entry text as the branches below.
                if (KeyConfig.skipNull())
                {
                    noFreeAction = true;
                }

                // Being backstabbed
                if (creature != Singletons.player && creature.isEnemy(Singletons.player) && 
                    Singletons.player.isTalentKnown(16) && Singletons.player.hasBloodline(4096))
                {
                    // The opening needs a mover that is not the player and is an enemy of the
                    // player, plus a player who knows talent 16 and has bloodline 4096. It fires
                    // only when the mover starts adjacent to the player, diagonals included, and
                    // ends more than one square away on either axis. Example: with the player at
                    // (5,5), a creature at (6,5) moving by (1,0) to (7,5) gives dx2 = 1 and dx3 =
                    // 2, so the player strikes. Moving by (0,1) to (6,6) keeps every distance at
                    // 1, so nothing happens.
                    int px2 = Singletons.player.getX();
                    int py2 = Singletons.player.getY();

                    int dx2 = Math.Abs(sx - px2);
                    int dy2 = Math.Abs(sy - py2);
                    int dx3 = Math.Abs(x - px2);
                    int dy3 = Math.Abs(y - py2);

                    if (dx2 <= 1 && dy2 <= 1 && (dx3 > 1 || dy3 > 1))
                    {
                        // An empty main hand falls back to Weapon.FIST only once the
                        // THE_PANDAMONIUM heritage achievement is completed. Any non-weapon item
                        // in the hand, or an empty hand without the achievement, means no attack.
                        Item wep = Singletons.player.getMainHandItem();

                        if (wep == null && Achievements.isCompleted(Heritage.THE_PANDAMONIUM))
                        {
                            wep = Weapon.FIST;
                        }

                        if (wep is Weapon)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You see an opening and attack %s with %s.", creature.getPrefixedName(), wep.getPrefixedName()));
                            Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Opening"), ColorDefines.ORANGE, Singletons.player.getX(), Singletons.player.getY(), 1000);
                            // The attack runs before the mover's position changes, so it hits the
                            // creature on its starting square. A killed mover ends the action
                            // here, and a survivor carries on with its normal move.
                            handleMeleeAttack(Singletons.player, creature, (Weapon)wep, 0, false);
                            if (creature.isDead())
                            {
                                return ActionState.FinishAction;
                            }
                        }
                    }
                }

                // A swimming creature pays with energy to move. At zero energy, a confused swimmer
                // takes damage and loses the turn, and any other swimmer gets CancelAction, so no
                // turn is spent.
                if (isSwimming(creature))
                {
                    if (creature.getEnergy() == 0)
                    {
                        if (creature.isConfused())
                        {
                            // Builds the damage dice string the same way as the failed climb
                            // further down, using the level read from Singletons.player on the
                            // next line.
                            string strDice = "";
                            string strBonus = "";
                            int creatureLevel = Singletons.player.getLevel();

                            if (creatureLevel / 7 > 0)
                            {
                                strDice = ((creatureLevel / 7) + 1) + "";
                            }
                            if (((creatureLevel % 7) / 4) > 0)
                            {
                                strBonus = "+1";
                            }

                            // The dice string is wrapped in a Damage, passed through
                            // Damage.getEnvironmentalDamage for this creature, and applied with a
                            // null source, so no attacker is credited.
                            Damage dmg = new Damage(strDice + "D3" + strBonus, 64);
                            Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, dmg));
                            // Only the player gets a log line and possibly a cause of death. The
                            // wording follows the area's chasm type, lava or water, and the cause
                            // of death is set only when this damage killed the player.
                            if (creature == Singletons.player)
                            {
                                if (Singletons.area.getChasmType() == ChasmType.Lava)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You attempt to swim while tired and inhale some lava."));
                                    if (creature.isDead())
                                    {
                                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_LAVA_CHASM, Localization.getPronounString(Pronoun.He)));
                                    }
                                }
                                else if (Singletons.area.getChasmType() == ChasmType.Water)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You attempt to swim while tired and inhale some water."));
                                    if (creature.isDead())
                                    {
                                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_WATER_CHASM, Localization.getPronounString(Pronoun.He)));
                                    }
                                }
                            }
                            // The confused swimmer's turn is spent even though it did not move.
                            return ActionState.FinishAction;
                        }
                        else
                        {
                            // The message tells apart swimming further into the chasm and trying
                            // to leave it. Both cases end with CancelAction, so no turn is used.
                            if (creature == Singletons.player)
                            {
                                if (Singletons.area.isChasm(x, y) && !Singletons.area.isBridge(x, y))
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You are too tired to swim at the moment."));
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You are too tired to climb out of the chasm at the moment."));
                                }
                                SoundDefines.playSound(Sound.CantUse);
                            }
                            return ActionState.CancelAction;
                        }
                    }
                    else
                    {
                        // Successful swim action required to climb from a chasm
                        if (Singletons.area.isChasm(x, y) && !Singletons.area.isBridge(x, y))
                        {
                            // Moving from one open chasm square to another costs one energy and
                            // needs no roll. The move then continues to the normal checks below.
                            creature.adjustEnergy(-1);
                        }
                        else
                        {
                            // Leaving the chasm, where the target is not a chasm or is a bridge,
                            // also costs one energy but needs a snare check. The difficulty is 6
                            // below level 5, 7 from level 5 to 9, and 8 from level 10 on.
                            creature.adjustEnergy(-1);
                            int creatureLevel = creature.getLevel();
                            int snareDifficulty = (creatureLevel < 5 ? 6 : (creatureLevel < 10 ? 7 : 8));
                            int roll = Dice.snareCheck(creature, snareDifficulty);

                            // On a critical failure the creature stays in the chasm and takes
                            // damage. A plain failure only loses the turn, and success falls
                            // through to the normal move code.
                            if (Dice.isCriticalFailure(roll))
                            {
                                string strDice = "";
                                string strBonus = "";

                                // The dice count gains one per full 7 levels, and a +1 bonus
                                // appears when the remainder is 4 or more. Level 3 gives no count
                                // and no bonus, so "D3". Level 7 gives "2D3". Level 12 gives 12 /
                                // 7 = 1, so "2", and 12 % 7 = 5 with 5 / 4 = 1, so "+1", for
                                // "2D3+1".
                                if (creatureLevel / 7 > 0)
                                {
                                    strDice = ((creatureLevel / 7) + 1) + "";
                                }
                                if (((creatureLevel % 7) / 4) > 0)
                                {
                                    strBonus = "+1";
                                }

                                Damage dmg = new Damage(strDice + "D3" + strBonus, 64);
                                Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, dmg));
                                if (creature == Singletons.player)
                                {
                                    if (Singletons.area.getChasmType() == ChasmType.Lava)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You attempt to climb out of the lava chasm but you inhale some fumes."));
                                        if (creature.isDead())
                                        {
                                            Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_LAVA_CHASM, Localization.getPronounString(Pronoun.He)));
                                        }
                                    }
                                    else if (Singletons.area.getChasmType() == ChasmType.Water)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You attempt to climb out of the water chasm but you inhale some water."));
                                        if (creature.isDead())
                                        {
                                            Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_WATER_CHASM, Localization.getPronounString(Pronoun.He)));
                                        }
                                    }
                                }
                                // The push sound plays on every climb attempt, whatever the
                                // result.
                                SoundDefines.playPushSound(creature);
                                return ActionState.FinishAction;
                            }
                            else if (Dice.isFailure(roll))
                            {
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You fail to climb out of the chasm."));
                                }
                                SoundDefines.playPushSound(creature);
                                return ActionState.FinishAction;
                            }
                            else
                            {
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You succesfully climb out out of the chasm."));
                                }
                                SoundDefines.playPushSound(creature);
                            }
                        }
                    }
                }
                else if (creature == Singletons.player && Singletons.area.isChasm(x, y) && !Singletons.area.isBridge(x, y))
                {
                    // This branch handles a player who is not swimming stepping onto an open,
                    // non-bridge chasm square. The fall message is printed only if the player is
                    // blinded, or if trapWarningShown is already set from an earlier warning on
                    // this square. A first sighted attempt is stopped further down before any
                    // movement. noFreeAction is set in both chasm types.
                    if (Singletons.area.getChasmType() == ChasmType.Lava)
                    {
                        if (creature.isBlinded())
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You fall down in a lava chasm."));
                        }
                        else if (trapWarningShown)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You step on a lava chasm and fall down."));
                        }
                        noFreeAction = true;
                    }
                    else if (Singletons.area.getChasmType() == ChasmType.Water)
                    {
                        if (creature.isBlinded())
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You fall down in a water chasm."));
                        }
                        else if (trapWarningShown)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You step on a water chasm and fall down."));
                        }
                        noFreeAction = true;
                    }
                }

                // The tile at the start square is cast straight to Snareable. When
                // breaksFreeFromSnare returns true, the movement section is skipped and the turn
                // ends. When it returns false, the step carries on as usual.
                if (isSnared(creature))
                {
                    Tile tile = Singletons.area.getTile(sx, sy);
                    snareBreak = breaksFreeFromSnare(creature, (Snareable)tile);
                    itemPickedUp = true;
                }

                if (!snareBreak)
                {
                    // Sneak and care about removing hidden
                    if (talent == 2048)
                    {
                        // A creature that is neither hidden nor invisible first checks whether any
                        // enemy on its enemy list can see its current square. One watching enemy
                        // is enough to stop the attempt, and enemies that getCreature cannot find
                        // are skipped.
                        bool inEnemySight = false;

                        if (!creature.isHidden() && !creature.isInvisible())
                        {
                            int count = creature.getEnemyCount();
                            for (int i = 0; i < count; i++)
                            {
                                Creature enemy = Singletons.area.getCreature(creature.getEnemy(i));
                                if (enemy != null)
                                {
                                    if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), enemy.getX(), enemy.getY()))
                                    {
                                        inEnemySight = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (!inEnemySight)
                        {
                            // Sneaking while unwatched costs one energy. The difficulty starts at
                            // 6 for an already hidden creature and 8 otherwise. To that it adds
                            // the creature's weight modifier, subtracts 1 when the creature is
                            // invisible, and adds one per creature returned within 3 squares of
                            // the start. Example: a visible creature with weight modifier 1 and
                            // two creatures nearby rolls against 8 + 1 + 2 = 11. A hidden,
                            // invisible creature with modifier 0 and nobody nearby rolls against 6
                            // - 1 = 5.
                            creature.adjustEnergy(-1);
                            List<Creature> creaturesAroundTarget = Singletons.area.getCreaturesWithin(sx, sy, 3, false, false);
                            int weightModifier = (creature.getWeightModifier() - (creature.isInvisible() ? 1 : 0));

                            // A null list counts as no nearby creatures.
                            if (creaturesAroundTarget != null)
                            {
                                weightModifier += creaturesAroundTarget.Count;
                            }

                            int sneakDifficulty = (creature.isHidden() ? 6 : 8) + weightModifier;

                            if (Dice.isSuccess(Dice.sneakCheck(creature, sneakDifficulty)))
                            {
                                // Success hides a visible creature or keeps a hidden one hidden.
                                // The "remain hidden" line is printed only when the target square
                                // is passable and empty, which is the case where the step itself
                                // will go through.
                                if (!creature.isHidden())
                                {
                                    if (creature == Singletons.player)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You move silently and hide in plain sight."));
                                    }
                                    creature.setHidden(true);
                                }
                                else if (creature == Singletons.player)
                                {
                                    if (Singletons.area.isPassable(x, y, false, false) && Singletons.area.getCreature(x, y) == null)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You move silently and remain hidden."));
                                    }
                                }
                            }
                            else
                            {
                                // Failure reveals a hidden creature. The log tells the player when
                                // the player is the one revealed or stands on the target square.
                                if (creature.isHidden())
                                {
                                    if (creature == Singletons.player)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You fail to move silently and become visible."));
                                    }
                                    else if (Singletons.area.getCreature(x, y) == Singletons.player)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s becomes visible.", creature.getLocalizedName()));
                                    }
                                    creature.setHidden(false);
                                }
                                else if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You fail to move silently."));
                                }
                                // After a failed or blocked sneak, the step continues with talent
                                // 0. That makes it eligible for the resting energy roll below, and
                                // attackAt receives 0.
                                talent = 0;
                            }
                        }
                        else
                        {
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You fail to hide due to being watched by someone."));
                            }
                            talent = 0;
                        }
                        // Every sneak attempt sets noFreeAction, whether it succeeded or not.
                        noFreeAction = true;
                    }
                    else if (creature.isHidden())
                    {
                        // Without the sneak talent, a hidden creature stays hidden only if the
                        // target is passable and its equipment reports amulet effect 131072. Every
                        // other step reveals it and sets noFreeAction.
                        if (!Singletons.area.isPassable(x, y, false, false) || !creature.getEquipment().hasAmuletEffect(131072))
                        {
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You are no longer hidden."));
                            }
                            else if (Singletons.area.getCreature(x, y) == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s is no longer hidden.", creature.getLocalizedName()));
                            }
                            creature.setHidden(false);
                            noFreeAction = true;
                        }
                    }

                    // Position taken by passable object
                    if (Singletons.area.isPassable(x, y, false, false))
                    {
                        // A passable square holding a creature leads to a swap, a refusal or an
                        // attack. An empty passable square leads to a real step.
                        Creature enemy = Singletons.area.getCreature(x, y);
                        if (enemy != null)
                        {
                            // Peaceful handling applies only when the mover is not blinded,
                            // confused, charmed, envious, frenzied or lustful, and the occupant is
                            // neither hostile towards it nor its enemy. If any of these fails, the
                            // code goes straight to the bump or attack at the end of this block.
                            if (!creature.isBlinded() && !creature.isConfused() && !creature.isCharmed() && 
                                !creature.isEnvious() && !creature.isFrenzied() && !creature.isLustful() &&
                                !enemy.isHostileTowards(creature) && !enemy.isEnemy(creature))
                            {
                                // Known friend, swap places
                                if (creature.isFriend(enemy))
                                {
                                    // Only the player swaps places with a friend, and only with
                                    // energy left. A non-player creature bumping into a friend, or
                                    // a player with no energy, gets CancelAction without moving.
                                    if (creature == Singletons.player)
                                    {
                                        if (creature.getEnergy() > 0)
                                        {
                                            // Swapping with the player's dog while it stands on a
                                            // Trap of subtype 3 or 4 completes the TRAPS_ARE_BAD
                                            // heritage achievement. It is checked only while that
                                            // achievement is still open.
                                            if (enemy.isPlayerDog() && !Achievements.isCompleted(Heritage.TRAPS_ARE_BAD))
                                            {
                                                Tile ftile = Singletons.area.getTile(enemy.getX(), enemy.getY());

                                                if (ftile != null && ftile is Trap)
                                                {
                                                    if (ftile.getSubType() == 3 || ftile.getSubType() == 4)
                                                    {
                                                        Achievements.setCompleted(Heritage.TRAPS_ARE_BAD, true, true);
                                                    }
                                                }
                                            }

                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You swap places with %s.", enemy.getTheName()));

                                            // Status effect 67 is removed from the friend when
                                            // present. Creatures spawned from broken objects
                                            // further down are given the same effect number.
                                            Effect eff = enemy.getEffects().findEffect(67);
                                            if (eff != null)
                                            {
                                                enemy.getEffects().removeEffect(eff);
                                            }

                                            // The swap costs one energy. The player's position is
                                            // read before either setLocation, so the friend can be
                                            // moved onto it; at this point ex, ey equal sx, sy.
                                            creature.adjustEnergy(-1);
                                            int ex = creature.getX();
                                            int ey = creature.getY();

                                            SoundDefines.playMoveSound(creature);
                                            enemy.setLocation(ex, ey);
                                            creature.setLocation(x, y);

                                            // The player sees the entry text of the square it
                                            // takes. Tile-entry effects then run for the friend
                                            // first and the player second, and the player's free
                                            // actions are processed before the turn ends.
                                            string onEntry = Singletons.area.onEntry(x, y);
                                            if (onEntry != null)
                                            {
                                                Singletons.combatLog.println(onEntry);
                                            }

                                            handleTileEntry(enemy, ex, ey);
                                            handleTileEntry(creature, x, y);
                                            handleFreeActions(creature, false);
                                            return ActionState.FinishAction;
                                        }
                                        else
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You are too tired to swap places with %s.", enemy.getTheName()));
                                            SoundDefines.playSound(Sound.CantUse);
                                        }
                                    }
                                    return ActionState.CancelAction;
                                }
                                // Prevent attacks on people you know
                                else if (enemy.isKnown())
                                {
                                    // A known occupant blocks the player's attack. The player's
                                    // dog, which is never a friend in this branch, is made a
                                    // friend instead, and any other known creature is refused
                                    // unless the player is invisible. An invisible player, or a
                                    // non-player mover, falls through to the bump and attack
                                    // below.
                                    if (creature == Singletons.player)
                                    {
                                        // Known the player's dog, but not really a friend, yet
                                        if (enemy.isPlayerDog() && !creature.isFriend(enemy))
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You pat %s and remind who the master is.", enemy.getLocalizedName()));
                                            creature.addFriend(enemy);
                                            return ActionState.CancelAction;
                                        }
                                        else if (!creature.isInvisible())
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You can't attack people you know before talking to them."));
                                            SoundDefines.playSound(Sound.CantUse);
                                            return ActionState.CancelAction;
                                        }
                                    }
                                } 
                                // Prevent attacks on people with dialoge before talking to them
                                else if(enemy is Human && enemy.getDialogue() != null && creature == Singletons.player && !creature.isInvisible())
                                {
                                    // A visible player bumping a Human that has a non-null
                                    // dialogue is refused with CancelAction. An invisible player
                                    // is let through to the attack.
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You can't attack other people before talking to them."));
                                    SoundDefines.playSound(Sound.CantUse);
                                    return ActionState.CancelAction;
                                }
                            }
                            // Bumped into position
                            SoundDefines.playMoveSound(creature);

                            // Bumping a hidden occupant only reveals it and uses the turn. A
                            // visible occupant is attacked instead, and attackAt's result, with
                            // the current talent passed through, becomes the result of this step.
                            if (enemy.isHidden())
                            {
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You bump into something hidden."));
                                }
                                else if (enemy == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s bumps into you.", creature.getLocalizedName()));
                                }
                                enemy.setHidden(false);
                                return ActionState.FinishAction;
                            }
                            else
                            {
                                return attackAt(creature, x, y, talent);
                            }
                        }
                        else
                        {
                            // The warnings and the two warning flags apply only to the player.
                            // Other creatures step without them.
                            if (creature == Singletons.player)
                            {
                                // trapWarningShown acts as a two-press confirmation. The first
                                // step toward a visible trap, trigger or chasm sets it and
                                // cancels. The repeated step finds it set, clears it in the else
                                // branch below and goes ahead. Being out of control, blinded or
                                // levitated sets it right away, so those steps skip every warning
                                // and also clear the flag.
                                if (creature.isOutOfControl() || creature.isBlinded() || creature.isLevitated())
                                {
                                    trapWarningShown = true;
                                }

                                if (!trapWarningShown)
                                {
                                    // prevent accidentally stepping on chasms
                                    if (!isSwimming(creature) && Singletons.area.isChasm(x, y) && 
                                        !creature.isLevitated() && !creature.isStrider() && !(Singletons.area.getTile(x,y) is Bridge))
                                    {
                                        // Only a first attempt onto an open, non-bridge chasm is
                                        // stopped, and only for a player who is not swimming,
                                        // levitated or a strider. The message follows the area's
                                        // chasm type, and CancelAction spends no turn.
                                        trapWarningShown = true;
                                        if (Singletons.area.getChasmType() == ChasmType.Lava)
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You choose not to step on a lava chasm."));
                                        }
                                        else if (Singletons.area.getChasmType() == ChasmType.Water)
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You choose not to step on a water chasm."));
                                        }
                                        return ActionState.CancelAction;
                                    }

                                    // Only a visible tile can raise a warning, so a tile that is
                                    // not visible gets none.
                                    Tile tile = Singletons.area.getTile(x, y);
                                    if (tile != null && tile.isVisible())
                                    {
                                        if (tile is Trap || tile is Trigger)
                                        {
                                            // For a player who knows talent 8388608, a Trap of
                                            // subtype 0 gets no warning. Neither does one of
                                            // subtype 5 once the ARCANE_GIMMICKRY heritage
                                            // achievement is completed. Every other visible Trap,
                                            // and every visible Trigger, is warned about once.
                                            if (tile is Trap && creature.isTalentKnown(8388608))
                                            {
                                                if (tile.getSubType() != 0 &&
                                                    (tile.getSubType() != 5 ||
                                                    !Achievements.isCompleted(Heritage.ARCANE_GIMMICKRY)))
                                                {
                                                    trapWarningShown = true;
                                                }
                                            }
                                            else
                                            {
                                                trapWarningShown = true;
                                            }
                                            if (trapWarningShown)
                                            {
                                                Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You choose not to step on %s.", tile.getTheName()));
                                                return ActionState.CancelAction;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The confirmed second step clears the flag, so the next trap
                                    // gets its own warning.
                                    trapWarningShown = false;
                                }

                                // reset cast warning as soon as a move happens
                                castWarningShown = false;
                            }

                            // Show an animation when a visible enemy moves when the player is aware
                            if (creature.isHostile() || creature.isEnemy(Singletons.player))
                            {
                                // Don't show a move animation when the enemy is invisible in general, otherwise the animation will reveal it's position
                                if (!creature.isInvisible())
                                {
                                    // If the player can see either the start or the target square,
                                    // the step is handed to the area's movement animation, and its
                                    // result is returned at once. The sound, setLocation, resting
                                    // roll, finishPush reset and tile-entry code below do not run
                                    // in this method for that step.
                                    if (AI.canSee(Singletons.player, sx, sy, false) || AI.canSee(Singletons.player, x, y, false))
                                    {
                                        return Singletons.areaAnim.getMovementAnim(creature).moveAt(creature, x, y);
                                    }
                                }
                            }

                            // This is the plain step: a sound plays, then the location changes, so
                            // every check after this sees the creature at x, y.
                            SoundDefines.playMoveSound(creature);
                            creature.setLocation(x, y);

                            // The resting roll needs energy below its maximum, a step that is not
                            // the follow-up of a push, talent 0, and a creature that is not
                            // swimming.
                            if (creature.getEnergy() < creature.getMaxEnergy())
                            {
                                // Ignore this in finishpush situations
                                if (!finishPush)
                                {
                                    // Extra bonus if resting
                                    if (talent == 0 && !isSwimming(creature))
                                    {
                                        // A successful energyRegenCheck against difficulty 10 adds
                                        // one energy and sets noFreeAction.
                                        if (Dice.isSuccess(Dice.energyRegenCheck(creature, 10)))
                                        {
                                            creature.adjustEnergy(1);
                                            if (creature == Singletons.player)
                                            {
                                                Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You feel a bit more energetic."));
                                            }
                                            noFreeAction = true;
                                        }
                                    }
                                }
                            }

                            // Talent 4 also sets noFreeAction; the value is used as given.
                            if (talent == 4)
                            {
                                noFreeAction = true;
                            }

                            // The push follow-up ends once the creature has actually stepped, so
                            // the shared flag is cleared for the next action.
                            finishPush = false;

                            if (creature == Singletons.player)
                            {
                                // The player's entry text is considered when itemPickedUp is
                                // false, or when the new square has a tile or a top item.
                                if (!itemPickedUp || (Singletons.area.getTile(x, y) != null || Singletons.area.getTopItem(x, y) != null))
                                {
                                    string onEntry = Singletons.area.onEntry(x, y);
                                    // With noFreeAction set, the entry text is printed only when
                                    // onEntry returns one.
                                    if (!noFreeAction || onEntry != null)
                                    {
                                        Singletons.combatLog.println(onEntry);
                                    }
                                }
                            }
                            // Tile-entry effects and free actions run for any creature that
                            // completes a plain step, after its new location is set.
                            handleTileEntry(creature, x, y);
                            handleFreeActions(creature, false);
                        }
                    }
                    // Not able to get access
                    else
                    {
                        // Only a visible tile counts here. A blinded or confused creature cannot
                        // break or push, so it falls through to the bump messages at the end.
                        Tile tile = Singletons.area.getVisibleTile(x, y);
                        if (tile != null && !creature.isBlinded() && !creature.isConfused() && (tile is Breakable || tile is Movable))
                        {
                            // Interaction with breakables
                            if (tile is Breakable)
                            {
                                // Breaking needs at least one energy and costs one, whatever the
                                // roll. The roll is a strength check against the object's break
                                // difficulty.
                                if (creature.getEnergy() > 0)
                                {
                                    SoundDefines.playMoveSound(creature);
                                    creature.adjustEnergy(-1);

                                    Breakable breakable = (Breakable)tile;
                                    int roll = Dice.strengthCheck(creature, breakable.getBreakDifficulty());

                                    // Scavengers get a second try
                                    if (Dice.isFailure(roll) && creature == Singletons.player && creature.isDemonratForm() && Achievements.isCompleted(Heritage.SCAVENGER))
                                    {
                                        // The second roll replaces the first outright and is the
                                        // one every check below uses.
                                        roll = Dice.strengthCheck(creature, breakable.getBreakDifficulty());
                                    }

                                    // Spawnables "always" spawn something when breaking it, regardless of success/failure state
                                    if (Dice.isCriticalFailure(roll) || (tile is Spawnable && ((Spawnable)tile).spawnAlways()))
                                    {
                                        // A critical failure, or any attempt on a Spawnable whose
                                        // spawnAlways() is true, applies the object's break damage
                                        // when there is any and releases its spawn. A Spawnable
                                        // with spawnAlways therefore never reaches the success
                                        // branch, so it is not broken by these attempts.
                                        if (breakable.getBreakDamage() != null)
                                        {
                                            Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, breakable.getBreakDamage()));
                                        }

                                        Spawnable spawnable = tile as Spawnable;
                                        if (spawnable != null)
                                        {
                                            Creature spawn = spawnable.getSpawn();
                                            if (spawn != null)
                                            {
                                                // The spawn receives addStatusEffect(67, 1, 0), is
                                                // placed on the object's square, and takes the
                                                // breaker as an enemy.
                                                spawn.getEffects().addStatusEffect(67, 1, 0);
                                                Singletons.area.addCreature(spawn, x, y);
                                                spawn.addEnemy(creature);
                                            }
                                        }

                                        if (creature == Singletons.player)
                                        {
                                            SoundDefines.playSound(Sound.KickFail);
                                            Singletons.combatLog.println(breakable.onBreakCriticalFailure());
                                        }
                                        // The object supplies the player's cause of death when the
                                        // break damage killed the player.
                                        if (creature.isDead() && creature == Singletons.player)
                                        {
                                            Singletons.player.setCauseOfDeath(breakable.onBreakCauseOfDeath());
                                        }
                                    }
                                    else if (Dice.isFailure(roll))
                                    {
                                        if (creature == Singletons.player)
                                        {
                                            SoundDefines.playSound(Sound.KickFail);
                                            Singletons.combatLog.println(breakable.onBreakFailure());
                                        }
                                    }
                                    else
                                    {
                                        // Breaking a locked, lockable tile grants its break
                                        // experience. The break difficulty is read before the tile
                                        // is marked broken.
                                        if (tile.isLockable() && tile.isLocked())
                                        {
                                            creature.gainExperience(tile.getBreakExperience());
                                        }

                                        int breakDifficulty = breakable.getBreakDifficulty();
                                        tile.setBroken(true);
                                        Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());

                                        if (creature == Singletons.player)
                                        {
                                            if (tile is Lootable)
                                            {
                                                SoundDefines.playSound(Sound.BreakGlass);
                                            }
                                            else
                                            {
                                                SoundDefines.playSound(Sound.BreakSolid);
                                            }
                                            Singletons.combatLog.println(breakable.onBreakSuccess());

                                            // The player also gets a Hardwood item on the square
                                            // in three cases: the roll is a critical success, the
                                            // break difficulty is 12, or the player is in demonrat
                                            // form with SCAVENGER completed and a D6 shows 5 or 6.
                                            // Operator precedence groups those last three
                                            // conditions with &&. Every case also needs
                                            // CRAFTALICIOUS completed and a tile that is not a
                                            // Grave.
                                            if (Dice.isCriticalSuccess(roll) || breakDifficulty == 12 || creature.isDemonratForm() && Achievements.isCompleted(Heritage.SCAVENGER) && Dice.roll("D6") >= 5)
                                            {
                                                if (Achievements.isCompleted(Heritage.CRAFTALICIOUS) && !(tile is Grave))
                                                {
                                                    checkWaterAndAddItem(Item.createItem("Hardwood", true), x, y);
                                                }
                                            }
                                        }

                                        // Everything in a Browsable is dropped on the square
                                        // through checkWaterAndAddItem, one call per item in list
                                        // order.
                                        Browsable b = tile as Browsable;
                                        if (b != null)
                                        {
                                            List<Item> browserItems = b.getItems();
                                            for (int i = 0; i < browserItems.Count; i++)
                                            {
                                                checkWaterAndAddItem(browserItems.ElementAt(i), x, y);
                                            }
                                        }

                                        Lootable lootable = tile as Lootable;
                                        if (lootable != null)
                                        {
                                            // The loop ends only when getLootableItemCount reaches
                                            // zero, so it depends on each getLootableItem call
                                            // lowering that count.
                                            while(lootable.getLootableItemCount() > 0)
                                            {
                                                checkWaterAndAddItem(lootable.getLootableItem(), x, y);
                                            }
                                        }

                                        Triggerable trigger = tile as Triggerable;
                                        if (trigger != null)
                                        {
                                            // The trigger action is tested bit by bit. Bit 4096
                                            // removes the tile, and grants break experience if the
                                            // tile has not been triggered yet. It runs before the
                                            // triggered check below, so it applies even to a tile
                                            // that has already fired.
                                            int triggerAction = trigger.getTriggerAction();

                                            if ((triggerAction & 4096) > 0)
                                            {
                                                if (tile.isTriggerable() && !tile.isTriggered())
                                                {
                                                    creature.gainExperience(tile.getBreakExperience());
                                                }
                                                Singletons.area.removeTile(tile);
                                                Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
                                            }

                                            // Don't do actions twice and bring down a boulder that was already trapped
                                            if (tile.isTriggerable() && tile.isTriggered())
                                            {
                                                return ActionState.FinishAction;
                                            }

                                            // Bits 32768 and 262144 act only on a tile that has
                                            // not been triggered. The first drops a boulder at the
                                            // breaker's own position, the second runs the alarm
                                            // trigger for the breaker, and each removes the tile.
                                            if ((triggerAction & 32768) > 0)
                                            {
                                                Boulder.dropBoulder(creature.getX(), creature.getY());
                                                Singletons.area.removeTile(tile);
                                                Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
                                            }

                                            if ((triggerAction & 262144) > 0)
                                            {
                                                Trigger.handleAlarmTrigger(creature);
                                                Singletons.area.removeTile(tile);
                                                Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (creature == Singletons.player)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You are too tired to break things right now."));
                                        SoundDefines.playSound(Sound.CantUse);
                                    }
                                }
                            }
                            // Interaction with movables
                            else if (tile is Movable)
                            {
                                // The object's destination is one further step in the same
                                // direction, measured from the tile's own position.
                                int nx = tile.getX() + dx;
                                int ny = tile.getY() + dy;

                                // Pushing needs at least one energy and costs one. A strength
                                // check against the push difficulty decides the outcome, and the
                                // push sound plays for every roll.
                                if (creature.getEnergy() > 0)
                                {
                                    creature.adjustEnergy(-1);
                                    Movable m = (Movable)tile;
                                    int roll = Dice.strengthCheck(creature, m.getPushDifficulty());

                                    SoundDefines.playPushSound(creature);

                                    // A critical failure applies the object's push damage when
                                    // there is any, and may set the player's cause of death. A
                                    // plain failure only logs for the player. In both cases the
                                    // object and the creature stay where they are and the turn
                                    // ends.
                                    if (Dice.isCriticalFailure(roll))
                                    {
                                        if (m.getPushDamage() != null)
                                        {
                                            Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, m.getPushDamage()));
                                        }
                                        if (creature == Singletons.player)
                                        {
                                            Singletons.combatLog.println(m.onPushCriticalFailure());
                                        }
                                        if (creature.isDead() && creature == Singletons.player)
                                        {
                                            Singletons.player.setCauseOfDeath(m.onPushCauseOfDeath());
                                        }
                                    }
                                    else if (Dice.isFailure(roll))
                                    {
                                        if (creature == Singletons.player)
                                        {
                                            Singletons.combatLog.println(m.onPushFailure());
                                        }
                                    }
                                    else
                                    {
                                        // nextTile is read before anything moves, so it describes
                                        // whatever lies at the object's destination.
                                        Tile nextTile = Singletons.area.getTile(nx, ny);

                                        // When the destination is a chasm and the area's chasm
                                        // type is above zero, the object sinks. A bridge there is
                                        // torn away with it, sounds follow the chasm type, and the
                                        // object is removed. finishPush is then set and move is
                                        // called again with the same direction and talent, so the
                                        // creature retries the step now that the object is gone.
                                        // That call's result is returned.
                                        if (Singletons.area.isChasm(nx, ny) && Singletons.area.getChasmType() > 0)
                                        {
                                            if (creature == Singletons.player)
                                            {
                                                Singletons.combatLog.println(m.onPushSuccess());
                                            }
                                            if (nextTile is Bridge)
                                            {
                                                if (creature == Singletons.player)
                                                {
                                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls on %s and tears it apart before sinking in a chasm.", tile.getTheName(true), nextTile.getPrefixedName()));
                                                }
                                                Singletons.area.removeTile(nextTile);
                                                SoundDefines.playSound(Sound.BreakWood, creature);
                                                Singletons.areaAnim.explodeOverlayTile(nx, ny, nextTile.getImageIndex());

                                                if (Singletons.area.getChasmType() == ChasmType.Lava)
                                                {
                                                    // Play sfx of the object going down
                                                    SoundDefines.playSound(Sound.OnFire, creature);
                                                }
                                                else if (Singletons.area.getChasmType() == ChasmType.Water)
                                                {
                                                    SoundDefines.playSound(Sound.EnterWaterPit, creature);
                                                }
                                            }
                                            else if (Singletons.area.getChasmType() == ChasmType.Lava)
                                            {
                                                SoundDefines.playSound(Sound.OnFire, creature);
                                                if (creature == Singletons.player)
                                                {
                                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls down and sinks in a lava chasm.", tile.getTheName(true)));
                                                }
                                            }
                                            else if (Singletons.area.getChasmType() == ChasmType.Water)
                                            {
                                                SoundDefines.playSound(Sound.EnterWaterPit, creature);
                                                if (creature == Singletons.player)
                                                {
                                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls down and sinks in a water chasm.", tile.getTheName(true)));
                                                }
                                            }
                                            Singletons.area.removeTile(tile);
                                            Singletons.areaAnim.explodeOverlayTile(nx, ny, tile.getImageIndex());

                                            finishPush = true;
                                            return move(creature, dx, dy, talent);
                                        }

                                        // The push is blocked by an impassable destination, a
                                        // creature standing there, or an Entrance or Portal whose
                                        // goingUp() is true. The player is told, the object stays,
                                        // and the turn ends.
                                        if (!Singletons.area.isPassable(nx, ny, false, false) ||
                                            (Singletons.area.getCreature(nx, ny) != null || 
                                             (nextTile is Entrance && ((Entrance)nextTile).goingUp() ||
                                              (nextTile is Portal && ((Portal)nextTile).goingUp()))))
                                        {
                                            if (creature == Singletons.player)
                                            {
                                                Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You push %s but something seems to be blocking the way.", tile.getPrefixedName()));
                                            }
                                        }
                                        else
                                        {
                                            // The object is moved before its boulder effects and
                                            // before the follow-up call, so it no longer occupies
                                            // the creature's target square when move runs again.
                                            tile.setLocation(nx, ny);

                                            if (creature == Singletons.player)
                                            {
                                                Singletons.combatLog.println(m.onPushSuccess());
                                            }

                                            // Special interaction logic for boulders
                                            if (tile is Boulder)
                                            {
                                                // A Boulder that lands on a snare with
                                                // requiresClimbCheck() true seals it. The boulder,
                                                // the snare, and every dead creature and item on
                                                // that square are removed. On any other snare, the
                                                // boulder breaks the snare for break experience and
                                                // stays where it is.
                                                if (nextTile is Snareable)
                                                {
                                                    // Make a dropping sound
                                                    SoundDefines.playSound(Sound.MoveBoulder);

                                                    if (((Snareable)nextTile).requiresClimbCheck())
                                                    {
                                                        /*
                                                         * Only remove the Floating Boulder Decal (located at (nx - 1, ny - 1) for the Molten Core Zone Boss)
                                                         * if the boulder falls into the chasm and the boss stuff is still in the zone.
                                                         */
                                                        if (((Snareable)nextTile).requiresSwimCheck())
                                                        {
                                                            SoundDefines.playSound(Sound.EnterWaterPit, creature);

                                                            // The check looks one square up and to the left of
                                                            // the landing square. When a Decal of subtype 9 is
                                                            // there, it clears every decal tile in the 3 by 3
                                                            // block centred on the landing square. For nx = 10
                                                            // and ny = 10, that means x and y from 9 to 11, nine
                                                            // squares.
                                                            Tile fltile = Singletons.area.getTile(nx - 1, ny - 1);
                                                            if (fltile != null && fltile is Decal && fltile.getSubType() == 9)
                                                            {
                                                                for (int decalY = ny - 1; decalY <= ny + 1; decalY++)
                                                                {
                                                                    for (int decalX = nx - 1; decalX <= nx + 1; decalX++)
                                                                    {
                                                                        fltile = Singletons.area.getDecalTile(decalX, decalY);
                                                                        if (fltile != null)
                                                                        {
                                                                            Singletons.area.removeTile(fltile);
                                                                            Singletons.areaAnim.explodeOverlayTile(decalX, decalY, fltile.getImageIndex());
                                                                        }
                                                                    }
                                                                }
                                                                // Remove a power-up if the boss still has it
                                                                if (Singletons.area.getBoss() != null)
                                                                {
                                                                    Singletons.area.getBoss().removePowerUp();
                                                                }
                                                            }
                                                        }

                                                        if (creature == Singletons.player)
                                                        {
                                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls on %s and seals it shut.", tile.getTheName(true), nextTile.getPrefixedName()));
                                                        }

                                                        // Disarm experience is withheld from creatures with
                                                        // bloodline 1048576; the value is used as given.
                                                        if (!creature.hasBloodline(1048576))
                                                        {
                                                            creature.gainExperience(tile.getDisarmExperience());
                                                        }

                                                        // Remove both objects
                                                        Singletons.area.removeTile(tile);
                                                        // Both images are exploded at the landing square,
                                                        // and then corpses and items there are cleared, so
                                                        // the sealed square is left empty.
                                                        Singletons.area.removeTile(nextTile);
                                                        Singletons.areaAnim.explodeOverlayTile(nx, ny, tile.getImageIndex());
                                                        Singletons.areaAnim.explodeOverlayTile(nx, ny, nextTile.getImageIndex());
                                                        Singletons.area.removeAllDeadCreatures(nx, ny);
                                                        Singletons.area.removeAllItems(nx, ny);
                                                    }
                                                    else
                                                    {
                                                        if (creature == Singletons.player)
                                                        {
                                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls on %s and breaks it.", tile.getTheName(true), nextTile.getPrefixedName()));
                                                        }

                                                        creature.gainExperience(tile.getBreakExperience());

                                                        // Remove only the snares
                                                        Singletons.area.removeTile(nextTile);
                                                        Singletons.areaAnim.explodeOverlayTile(nx, ny, nextTile.getImageIndex());
                                                    }
                                                }
                                                else if (nextTile is Triggerable)
                                                {
                                                    // Make a dropping sound
                                                    SoundDefines.playSound(Sound.MoveBoulder);

                                                    if (creature == Singletons.player)
                                                    {
                                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls on %s and breaks it.", tile.getTheName(true), nextTile.getPrefixedName()));
                                                    }

                                                    // Execute the actions first. The method checks
                                                    // if the trigger has already been triggered
                                                    if (!nextTile.isTriggerable() || !nextTile.isTriggered())
                                                    {
                                                        handleTriggerActions(creature, (Triggerable)nextTile);
                                                    }

                                                    // Break experience is granted even when the trigger
                                                    // had already fired; only the trigger actions are
                                                    // skipped then.
                                                    creature.gainExperience(tile.getBreakExperience());

                                                    Singletons.area.removeTile(nextTile);
                                                    Singletons.areaAnim.explodeOverlayTile(nx, ny, nextTile.getImageIndex());
                                                }
                                                else if (nextTile is Entrance)
                                                {
                                                    // Sealing an entrance marks the player's
                                                    // AGAINST_THE_ODDS game event as not completed,
                                                    // whichever creature pushed the boulder.
                                                    Singletons.player.setCompleted(Player.GameEvent.AGAINST_THE_ODDS, false);

                                                    // Make a dropping sound
                                                    SoundDefines.playSound(Sound.DropBoulder);

                                                    // Remove both objects
                                                    if (creature == Singletons.player)
                                                    {
                                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls on an entrance and seals it shut.", tile.getTheName(true)));
                                                    }

                                                    Singletons.area.removeTile(tile);
                                                    Singletons.area.removeTile(nextTile);
                                                    Singletons.areaAnim.explodeOverlayTile(nx, ny, tile.getImageIndex());
                                                    Singletons.areaAnim.explodeOverlayTile(nx, ny, nextTile.getImageIndex());
                                                    Singletons.area.removeAllDeadCreatures(nx, ny);
                                                    Singletons.area.removeAllItems(nx, ny);
                                                }
                                                else if (nextTile is Spawner)
                                                {
                                                    // Make a dropping sound
                                                    SoundDefines.playSound(Sound.DropBoulder);

                                                    // Remove both objects
                                                    if (creature == Singletons.player)
                                                    {
                                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "%s rolls on a pit and seals it shut.", tile.getTheName(true)));
                                                    }

                                                    // A Spawner is sealed the same way as an entrance:
                                                    // both tiles are removed, along with every dead
                                                    // creature and item on the square.
                                                    Singletons.area.removeTile(tile);
                                                    Singletons.area.removeTile(nextTile);
                                                    Singletons.areaAnim.explodeOverlayTile(nx, ny, tile.getImageIndex());
                                                    Singletons.areaAnim.explodeOverlayTile(nx, ny, nextTile.getImageIndex());
                                                    Singletons.area.removeAllDeadCreatures(nx, ny);
                                                    Singletons.area.removeAllItems(nx, ny);
                                                }
                                            }

                                            // Second action
                                            finishPush = true;
                                            // The recursive call starts with noFreeAction already
                                            // true from finishPush and skips the resting roll. It
                                            // clears finishPush when it reaches the plain step,
                                            // and its result becomes this call's result.
                                            return move(creature, dx, dy, talent);
                                        }
                                    }
                                }
                                else
                                {
                                    // A tired creature neither breaks nor pushes. Only the player
                                    // is told, and the method still returns FinishAction.
                                    if (creature == Singletons.player)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You are too tired to push %s right now.", tile.getTheName()));
                                        SoundDefines.playSound(Sound.CantUse);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This handles plain obstacles and walls. A blinded or confused player
                            // only bumps. Otherwise the player kicks, and the message reminds how
                            // to use things on the current platform, chosen by Singletons.MOBILE.
                            if (creature == Singletons.player)
                            {
                                if (creature.isBlinded() || creature.isConfused())
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You bump into something solid."));
                                }
                                else
                                {
                                    SoundDefines.playSound(Sound.KickFail);
                                    // A tile is named only when one is visible there and the
                                    // square is not hidden. A hidden square is reported as a wall,
                                    // and anything else as an obstacle.
                                    if (tile != null && !Singletons.area.isHidden(x, y))
                                    {
                                        if (Singletons.MOBILE)
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You kick %s and remember that holding down your finger uses things.", tile.getTheName()));
                                        }
                                        else
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You kick %s and remember that right-click uses things.", tile.getTheName()));
                                        }
                                    }
                                    else if (Singletons.area.isWall(x, y) || Singletons.area.isHidden(x, y))
                                    {
                                        if (Singletons.MOBILE)
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You kick the wall and remember that holding down your finger uses things."));
                                        }
                                        else
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You kick the wall and remember that right-click uses things."));
                                        }
                                    }
                                    else
                                    {
                                        if (Singletons.MOBILE)
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You kick the obstacle and remember that holding down your finger uses things."));
                                        }
                                        else
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You kick the obstacle and remember that right-click uses things."));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // No free action after the method is done
                return ActionState.FinishAction;
            }
            // Invalid action
            return ActionState.CancelAction;
        }
    }
}
