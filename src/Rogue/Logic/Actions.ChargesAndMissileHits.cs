/*
 * Resolves special movement and the outcome of ranged and thrown attacks for the static Actions
 * class. The moves covered are charges, silent two-square moves, fishing and weapon wear. chargeAt
 * only validates a charge and hands its path to the movement animation; relocating the charger and
 * striking are done separately by finishCharge. The three to-hit checks each return a Dice result
 * code. handleRangedHit and handleThrownHit take that code as `result`, and it decides crits,
 * amulet swaps, cooking and weapon wear. All state is read and changed through the Singletons
 * (area, player, combat log, animations, cursor). handleDamageToWeapon is shared with the thrown
 * path, where a broken weapon is marked fragile so that handleThrownHit's landing code breaks it.
 */
using System;
using System.Collections.Generic;

using Jaldalin.Utils;

using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic
{
    public static partial class Actions
    {
        /// <summary>
        /// Tries to charge a visible creature that is not adjacent and returns an ActionState. It
        /// returns FinishAction when the attack check fails, the movement animation's own state
        /// when a charge starts, and CancelAction otherwise, including for a null creature. When
        /// the player targets a dark or empty square, the player is sent to leapAt if they have the
        /// Athletics bloodline.
        /// </summary>
        public static ActionState chargeAt(Creature creature, int x, int y, bool printLog = true)
        {
            if (creature != null)
            {
                // A charge needs a creature on a lit square; anything else drops to the
                // leap-or-refuse branch at the end of the method.
                Creature target = Singletons.area.getCreature(x, y);
                if (Singletons.area.isLit(x, y) && target != null)
                {
                    int deltaX = target.getX() - creature.getX();
                    int deltaY = target.getY() - creature.getY();
                    // Chebyshev distance check: a target at deltaX 2, deltaY 0 passes, while one
                    // at deltaX 1, deltaY 1 counts as adjacent and is refused further down.
                    if (Math.Abs(deltaX) > 1 || Math.Abs(deltaY) > 1)
                    {
                        // The target is made an enemy before the attack check and the path search,
                        // so it stays an enemy even if the charge is then refused.
                        if (creature != target && !creature.isEnemy(target))
                        {
                            creature.addEnemy(target);
                        }
                        // A failed attack check still costs one energy and reveals the charger. It
                        // returns FinishAction rather than CancelAction, so the attempt uses the
                        // turn.
                        if (!canAttackCheck(creature, target))
                        {
                            creature.adjustEnergy(-1);
                            revealHiddenCreature(creature);
                            return ActionState.FinishAction;
                        }
                        // Levitating or striding creatures set the last pathfinder flag; for
                        // everyone else it is false, like the other three flags.
                        bool braveEnough = creature.isLevitated() || creature.isStrider();
                        List<Location> path = Singletons.area.getShortestPath(creature.getX(), creature.getY(), x, y, false, false, false, braveEnough);
                        if (path != null)
                        {
                            // The path starts with the creature's own square, as shadowstep's step
                            // from path[0] to path[1] shows. A count of 3 therefore means the
                            // target is two steps away and 4 means three. Any other length falls
                            // through to the refusal.
                            if (path.Count == 3 || path.Count == 4)
                            {
                                // Energy is spent and the charger revealed only once a valid path
                                // exists. The log line is always written for the player, and for
                                // other chargers only when printLog is set and the player can see
                                // them.
                                creature.adjustEnergy(-1);
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You charge at %s.", new object[] { target.getPrefixedName() }));
                                }
                                else if (printLog && AI.canSee(Singletons.player, creature, false))
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s charges at %s.", new object[] { creature.getLocalizedName(), target.getPrefixedName() }));
                                }
                                revealHiddenCreature(creature);
                                // The whole path goes to the creature's movement animation, whose
                                // state is returned. This method neither moves the creature nor
                                // attacks; finishCharge does both.
                                return Singletons.areaAnim.getMovementAnim(creature).chargeAt(creature, target, path);
                            }
                        }
                        // Reached when no path exists or its length is wrong. Only the player gets
                        // a message and sound; monsters just get CancelAction.
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't charge there."));
                            SoundDefines.playSound(Sound.CantUse);
                        }
                        return ActionState.CancelAction;
                    }
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't charge adjacent targets."));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                    return ActionState.CancelAction;
                }
                if (creature == Singletons.player)
                {
                    if (creature.hasBloodline(Bloodlines.ATHLETICS))
                    {
                        // Leaping replaces the refusal only for the player with Athletics; a
                        // monster aiming at a dark or empty square simply gets CancelAction.
                        return leapAt(creature, x, y, printLog);
                    }
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't charge there."));
                    SoundDefines.playSound(Sound.CantUse);
                }
                return ActionState.CancelAction;
            }
            return ActionState.CancelAction;
        }

        /// <summary>
        /// Completes a charge landing at (x, y): it clears the square, moves the charger in, then
        /// strikes the target unless the charger ended up snared. Nothing happens when either
        /// creature is null.
        /// </summary>
        public static void finishCharge(Creature creature, Creature target, int x, int y)
        {
            if (creature != null && target != null)
            {
                // Whoever stands on the landing square is pushed first to a random adjacent
                // location and gets its own tile-entry handling. If no location is returned, that
                // occupant is left in place.
                Creature other = Singletons.area.getCreature(x, y);
                if (other != null)
                {
                    Location randomLoc = Singletons.area.getRandomAdjacentLocation(x, y, false);
                    if (randomLoc != null)
                    {
                        other.setLocation(randomLoc.x, randomLoc.y);
                        handleTileEntry(other, randomLoc.x, randomLoc.y);
                    }
                }
                creature.setLocation(x, y);
                // handleTileEntry runs before the snare test, so anything the landing tile does on
                // entry is already in effect when isSnared is checked.
                handleTileEntry(creature, x, y);
                if (!isSnared(creature))
                {
                    long melee = Talents.HEROIC_CHARGE;
                    Item item = creature.getMainHandItem();
                    if (item != null && item is Weapon)
                    {
                        // The main-hand blow carries the Heroic Charge talent. An off-hand
                        // follow-up, with no talent (0L) and the extra true flag, happens only
                        // when the main weapon is one-handed, the target survived, and the off
                        // hand also holds a Weapon.
                        handleMeleeAttack(creature, target, (Weapon)item, melee);
                        if (!((Weapon)item).isTwoHanded() && !target.isDead())
                        {
                            item = creature.getOffhandItem();
                            if (item != null && item is Weapon)
                            {
                                handleMeleeAttack(creature, target, (Weapon)item, 0L, true);
                            }
                        }
                    }
                    else
                    {
                        // With no weapon in the main hand the charge lands as an unarmed attack,
                        // still with the charge talent. The melee particle effect plays on the
                        // target in both cases.
                        handleMeleeAttack(creature, target, null, melee);
                    }
                    ParticleEffects.showMeleeAttack(target.getX(), target.getY());
                }
                else if (creature == Singletons.player)
                {
                    // A snared player sees the landing square's entry text instead of attacking;
                    // other snared creatures stop without a message.
                    string onEntry = Singletons.area.onEntry(x, y);
                    if (onEntry != null)
                    {
                        Singletons.combatLog.println(onEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Moves two squares while trying to stay hidden. The destination needs a path of exactly
        /// three locations (start plus two steps), and must be lit, passable and unoccupied.
        /// Otherwise the player is told and CancelAction is returned, as it also is for a null
        /// creature.
        /// </summary>
        public static ActionState shadowstep(Creature creature, int x, int y, bool printLog = true)
        {
            if (creature != null)
            {
                List<Location> path = Singletons.area.getShortestPath(creature.getX(), creature.getY(), x, y, false, false, false, false);
                if (path != null
                    && path.Count == 3
                    && Singletons.area.isLit(x, y)
                    && Singletons.area.isPassable(x, y, false, false)
                    && Singletons.area.getCreature(x, y) == null)
                {
                    // Every creature returned within three squares makes the sneak harder by one.
                    List<Creature> creatures = Singletons.area.getCreaturesWithin(creature.getX(), creature.getY(), 3, false, false);
                    // Difficulty adjustment: the weight modifier, minus one if invisible, plus the
                    // nearby count. Example: weight modifier 1, invisible, two creatures nearby
                    // gives 1 - 1 + 2 = 2, so the sneak check is made against 8.
                    int sneakBonus = creature.getWeightModifier() - (creature.isInvisible() ? 1 : 0);
                    if (creatures != null)
                    {
                        sneakBonus += creatures.Count;
                    }
                    // Energy is deducted before the roll, so a failed attempt still costs it.
                    creature.adjustEnergy(-1);
                    int result = Dice.sneakCheck(creature, 6 + sneakBonus);
                    // With the Ghost Form amulet effect the roll is replaced by the fixed value 1
                    // before the failure test, so the dice no longer decide the outcome.
                    if (creature.getEquipment().hasAmuletEffect((long)Amulets.GHOST_FORM))
                    {
                        result = 1;
                    }
                    if (Dice.isFailure(result))
                    {
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You fail to move silently and become visible."));
                        }
                        // On failure the creature loses hidden status and takes only the first
                        // step of the path, through the normal move action. The step is the
                        // difference between path[1] and path[0].
                        creature.setHidden(false);
                        return move(creature, path[1].x - path[0].x, path[1].y - path[0].y, 0L, true);
                    }
                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You move silently and remain hidden."));
                    // On success the whole path is handed to the movement animation and hidden
                    // status is left as it was.
                    return Singletons.areaAnim.getMovementAnim(creature).moveAt(creature, path);
                }
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You can't move silently there."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return ActionState.CancelAction;
        }

        /// <summary>
        /// Rolls a shot's to-hit and returns a Dice result code; a null source or weapon yields
        /// Dice.FAILURE. The roll is made against 7 plus the range modifier, with agility plus the
        /// ranged hit modifier as the bonus, and allows at most one reroll.
        /// </summary>
        public static int rangedToHitCheck(Creature src, Weapon weapon, int rangeModifier, long talent)
        {
            if (src != null && weapon != null)
            {
                if (src.isTalentKnown(Talents.KEEN_EYE))
                {
                    // Keen Eye halves the range penalty with integer division, which truncates
                    // toward zero: 5 becomes 2, 3 becomes 1, and -3 becomes -1.
                    rangeModifier /= 2;
                }
                int qualityModifier = src.getAgilityModifier();
                int strengthModifier = src.getStrengthModifier();
                // With a slow weapon, Slow and Steady overrides the caller's talent and lets
                // strength replace agility when higher. For example, agility 1 and strength 3 give
                // 3 before the ranged hit modifier is added.
                if (weapon.isSlow() && src.isTalentKnown(Talents.SLOW_AND_STEADY))
                {
                    talent = Talents.SLOW_AND_STEADY;
                    if (strengthModifier > qualityModifier)
                    {
                        qualityModifier = strengthModifier;
                    }
                }
                qualityModifier += src.getRangedHitModifier();
                // There are two independent reroll flags: one rerolls a failed roll, the other
                // forces a successful roll to be rolled again. Aimed Shot and Slow and Steady
                // always turn on the failure reroll.
                bool rerollFailure = Dice.rerollFailedRangedToHitRolls(src);
                bool rerollSuccess = Dice.rerollSuccessfulRangedToHitRolls(src);
                if (talent == Talents.AIMED_SHOT || talent == Talents.SLOW_AND_STEADY)
                {
                    rerollFailure = true;
                }
                int result = Dice.abilityCheck(src, 7 + rangeModifier, qualityModifier);
                // Only one reroll happens even when both flags are set, and the second roll stands
                // whatever it shows.
                if ((rerollFailure && Dice.isFailure(result)) || (rerollSuccess && Dice.isSuccess(result)))
                {
                    result = Dice.abilityCheck(src, 7 + rangeModifier, qualityModifier);
                }
                return result;
            }
            return Dice.FAILURE;
        }

        /// <summary>
        /// Resolves where a shot arrow ends at (x, y). It returns true only when the arrow hit an
        /// impassable square with no creature on it and broke. Only arrows still flagged as shot
        /// are processed.
        /// </summary>
        public static bool handleRangedHit(Creature src, Arrow arrow, int result, int x, int y, long talent, bool printLog)
        {
            bool arrowBroken = false;
            if (src != null && arrow != null && arrow.isShot())
            {
                Creature target = Singletons.area.getCreature(x, y);
                // The shot flag is cleared before anything else, so a second call with the same
                // arrow does nothing and returns false.
                arrow.setShot(false);
                if (target != null)
                {
                    // Both CRITICAL_SUCCESS and OVER_CRITICAL count as critical for damage.
                    bool isCrit = result == Dice.CRITICAL_SUCCESS || result == Dice.OVER_CRITICAL;
                    // Damage is computed only when the shooter holds a Weapon in the main hand,
                    // but the target is revealed either way. In this branch the arrow is neither
                    // placed on the map nor reported as broken.
                    if (src.getMainHandItem() is Weapon)
                    {
                        Weapon weapon = ((Weapon)src.getMainHandItem());
                        // Damage quality starts from agility; with a slow weapon and Slow and
                        // Steady, strength is used when higher, and the ranged-damage gift adds
                        // one. Unlike the to-hit roll, no ranged hit modifier is added. Example:
                        // agility 2, strength 1 and the gift give 3.
                        int quality = src.getAgilityModifier();
                        int strengthModifier = src.getStrengthModifier();
                        if (weapon.isSlow() && src.isTalentKnown(Talents.SLOW_AND_STEADY))
                        {
                            if (strengthModifier > quality)
                            {
                                quality = strengthModifier;
                            }
                        }
                        if (src.hasGift(Gifts.MOD_RANGED_DAMAGE))
                        {
                            quality++;
                        }
                        Damage.Result result2 = Damage.getWeaponDamage(src, target, weapon, arrow, talent, quality, isCrit);
                        if (result2 != null)
                        {
                            if (printLog)
                            {
                                printArrowHits(src, target, arrow, result2, result);
                            }
                            Damage.applyDamageEffects(src, target, result2);
                        }
                    }
                    revealHiddenCreature(target);
                }
                else if (Singletons.area.isPassable(x, y, false, false))
                {
                    // On a passable square the sound and message depend on printLog, but the arrow
                    // is put on the map through checkWaterAndAddItem either way.
                    if (printLog)
                    {
                        SoundDefines.playSound(Sound.ArrowLands, null, new Location(x, y));
                        printArrowLands(src, arrow, result, x, y);
                    }
                    checkWaterAndAddItem(arrow, x, y);
                }
                else
                {
                    if (printLog)
                    {
                        printArrowBreaks(src, arrow, result, x, y);
                    }
                    // An impassable square with no creature destroys the arrow; this is the only
                    // case that returns true.
                    arrowBroken = true;
                }
            }
            return arrowBroken;
        }

        /// <summary>
        /// Thrown-item version of rangedToHitCheck. It rolls against 7 plus the range modifier
        /// (halved by Keen Eye), with agility plus the ranged hit modifier as the bonus and one
        /// optional reroll; a null source returns Dice.FAILURE. No talent forces the failure reroll
        /// here.
        /// </summary>
        public static int thrownToHitCheck(Creature src, int rangeModifier)
        {
            if (src != null)
            {
                if (src.isTalentKnown(Talents.KEEN_EYE))
                {
                    rangeModifier /= 2;
                }
                int qualityModifier = src.getAgilityModifier();
                int rangedModifier = src.getRangedHitModifier();
                int qualitySum = qualityModifier + rangedModifier;
                // Deadly Throw uses strength when it beats agility, keeping the ranged hit
                // modifier. For example, agility 0, strength 2 and ranged 1 give 3 instead of 1.
                if (src.isTalentKnown(Talents.DEADLY_THROW))
                {
                    int strengthModifier = src.getStrengthModifier();
                    if (strengthModifier > qualityModifier)
                    {
                        qualitySum = strengthModifier + rangedModifier;
                    }
                }
                bool rerollFailure = Dice.rerollFailedRangedToHitRolls(src);
                bool rerollSuccess = Dice.rerollSuccessfulRangedToHitRolls(src);
                int result = Dice.abilityCheck(src, 7 + rangeModifier, qualitySum);
                if ((rerollFailure && Dice.isFailure(result)) || (rerollSuccess && Dice.isSuccess(result)))
                {
                    result = Dice.abilityCheck(src, 7 + rangeModifier, qualitySum);
                }
                return result;
            }
            return Dice.FAILURE;
        }

        /// <summary>
        /// Blast attacks use stamina plus the ranged hit modifier as the bonus. The target number,
        /// Keen Eye halving and reroll rules match the other two checks, and no talent changes the
        /// bonus.
        /// </summary>
        public static int blastToHitCheck(Creature src, int rangeModifier)
        {
            if (src != null)
            {
                if (src.isTalentKnown(Talents.KEEN_EYE))
                {
                    rangeModifier /= 2;
                }
                int quality = src.getStaminaModifier();
                int rangedModifier = src.getRangedHitModifier();
                int qualitySum = quality + rangedModifier;
                bool rerollFailure = Dice.rerollFailedRangedToHitRolls(src);
                bool rerollSuccess = Dice.rerollSuccessfulRangedToHitRolls(src);
                int result = Dice.abilityCheck(src, 7 + rangeModifier, qualitySum);
                if ((rerollFailure && Dice.isFailure(result)) || (rerollSuccess && Dice.isSuccess(result)))
                {
                    result = Dice.abilityCheck(src, 7 + rangeModifier, qualitySum);
                }
                return result;
            }
            return Dice.FAILURE;
        }

        /// <summary>
        /// Turns dst into a companion of src once a thrown item has been accepted. The player sees
        /// a swallowing message for Food and a draining message for anything else. No null checks
        /// are made, so callers pass a real src and dst.
        /// </summary>
        private static void tameCreature(Creature src, Creature dst, Item item)
        {
            if (src == Singletons.player)
            {
                if (item is Food)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s snaps %s and swallows it whole.", new object[2] { dst.getTheName(true), item.getTheName()}));
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s snaps %s and drains its power.", new object[2] { dst.getTheName(true), item.getTheName()}));
                }
            }
            // dst's own enemy list is emptied before src's enemies are copied onto it, so enemies
            // dst had before taming are not kept. Its hunger and thirst levels are then both set
            // to 4.
            dst.removeAllEnemies(Singletons.area);
            dst.setHostile(false);
            dst.setHungerLevel(4);
            dst.setThirstLevel(4);
            // src's friends and enemies are copied to dst before dst is added as src's friend, and
            // dst finally targets src.
            src.copyFriendsToFriend(dst);
            src.copyEnemiesToFriend(dst);
            src.addFriend(dst);
            if (src == Singletons.player)
            {
                Singletons.cursorAnim.clearData(true);
            }
            dst.setTarget(new Target(src));
        }

        /// <summary>
        /// Resolves a thrown item arriving at (x, y). It returns true when the item ends here:
        /// broken, eaten, equipped, used for taming, cooked, or a charm that took effect. It
        /// returns false otherwise, including when the item landed, came back to the thrower, or a
        /// charm had no effect. Special cases are tested in order, and each returns before any
        /// damage.
        /// </summary>
        public static bool handleThrownHit(Creature src, Item item, int result, int x, int y, long talent)
        {
            bool itemBroken = false;
            if (src != null && item != null)
            {
                if (item is Tool)
                {
                    string itemName = item.getName();
                    // A Tool whose name contains "Core of " is broken at the impact point whether
                    // or not a creature is there. Its critical flag is set only for exactly
                    // CRITICAL_SUCCESS.
                    if (itemName != null && itemName.IndexOf("Core of ") >= 0)
                    {
                        Tool.breakElementalCore(src, item, x, y, result == Dice.CRITICAL_SUCCESS);
                        return true;
                    }
                }
                Creature target = Singletons.area.getCreature(x, y);
                if (target != null)
                {
                    if (target is Beast)
                    {
                        // The player's dog takes any Food before the taming table is consulted.
                        // Meat also grants Renewing Touch for D3+2 (3 to 5) and an Empathic status
                        // effect, and the dog is not tamed again.
                        if (target.isPlayerDog() && item is Food)
                        {
                            if (src == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s snaps %s and swallows it whole.", new object[2] { target.getTheName(true), item.getTheName()}));
                            }
                            if (item.getName().CompareTo("Meat") == 0)
                            {
                                target.getEffects().addMagicEffect(Effects.RENEWING_TOUCH, Dice.roll("D3+2"));
                                target.getEffects().addStatusEffect(Effects.EMPATHIC, 60, 2);
                            }
                            if (src == Singletons.player)
                            {
                                Singletons.cursorAnim.clearData(true);
                            }
                            return true;
                        }
                        // Taming table: each beast name accepts one item name, compared with
                        // CompareTo as exact strings, so "meat" would not match "Meat". The to-hit
                        // result plays no part in taming.
                        if (target.getName().CompareTo("Dog") == 0
                            && item.getName().CompareTo("Meat") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Dire wolf") == 0
                            && item.getName().CompareTo("Fried Meat") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Dread bat") == 0
                            && item.getName().CompareTo("Fried Cap") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Giant rat") == 0
                            && item.getName().CompareTo("Cheese") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        // The giant snail takes any Potion whose effect has the slowness bit set.
                        // After taming, its slowness is cleared and it is made fast.
                        if (target.getName().CompareTo("Giant snail") == 0
                            && item is Potion
                            && (((Potion)item).getEffect() & Potions.SLOWNESS) > 0)
                        {
                            tameCreature(src, target, item);
                            target.setSlow(false);
                            target.setFast(true);
                            return true;
                        }
                        if (target.getName().CompareTo("Snake") == 0
                            && item.getName().CompareTo("Egg") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Spider") == 0
                            && item.getName().CompareTo("Bread") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Fire wurm") == 0
                            && item.getName().CompareTo("Pepper") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Cave crab") == 0
                            && item.getName().CompareTo("Fish") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Whelp") == 0
                            && item.getName().CompareTo("Soul Gem") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Bearling") == 0
                            && item.getName().CompareTo("Plum") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                        if (target.getName().CompareTo("Big mouth") == 0
                            && item.getName().CompareTo("Potato") == 0)
                        {
                            tameCreature(src, target, item);
                            return true;
                        }
                    }
                    // Swapping amulets needs a humanoid target, a dispellable Amulet and exactly
                    // CRITICAL_SUCCESS; OVER_CRITICAL does not qualify. The amulet the target wore
                    // goes into its item array, and the thrown one is equipped in the amulet slot.
                    if (target.isHumanoid()
                        && item is Amulet
                        && ((Amulet)item).isDispellable()
                        && result == Dice.CRITICAL_SUCCESS)
                    {
                        target.getItemArray().addItem(target.getEquippedItem(Equipment.AMULET));
                        target.setEquippedItem(Equipment.AMULET, item);
                        if (src == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s folds around %s's neck and it is equipped.", new object[2] { item.getTheName(true), target.getTheName()}));
                        }
                        return true;
                    }
                    // A polymorphed Monster named "Cave bear" fed Cheese is tamed with the same
                    // steps as tameCreature but its own message. The player also gets the Cheesy
                    // Musk legendary effect.
                    if (target is Monster
                        && target.getName().CompareTo("Cave bear") == 0
                        && target.isPolymorphed()
                        && item.getName().CompareTo("Cheese") == 0)
                    {
                        if (src == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Polymorphed cave bear snaps %s and swallows it whole.", new object[] { item.getTheName()}));
                        }
                        target.removeAllEnemies(Singletons.area);
                        target.setHostile(false);
                        target.setHungerLevel(4);
                        target.setThirstLevel(4);
                        src.copyFriendsToFriend(target);
                        src.copyEnemiesToFriend(target);
                        src.addFriend(target);
                        if (src == Singletons.player)
                        {
                            Singletons.cursorAnim.clearData(true);
                            Enchants.imbueLegendaryEffect(Challenge.CHEESY_MUSK, "Cheesy Musk");
                        }
                        target.setTarget(new Target(src));
                        return true;
                    }
                    if (item is Charm)
                    {
                        // This charm always shows its combat text over the target. Kings, Bosses
                        // and Monsters of the four listed instance types are unaffected, and false
                        // is returned. Targets flagged unequal lose 900 health; all others are
                        // killed outright, with credit going to src's ID.
                        string itemName = item.getName();
                        if (itemName != null
                            && itemName.CompareTo("Deadly Ghoul Tooth") == 0)
                        {
                            Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "'Molar Varghulis'"), ColorDefines.ORANGE, target.getX(), target.getY(), 1000);
                            if (target is King
                                || target is Boss
                                || (target is Monster
                                    && (target.isInstanceOf("skaldir")
                                        || target.isInstanceOf("calfaxx")
                                        || target.isInstanceOf("indivis")
                                        || target.isInstanceOf("peargele"))))
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s has no effect and falls to the ground.", new object[] { item.getTheName()}));
                                return false;
                            }
                            else if (target.isUnequal())
                            {
                                target.adjustHealth(-900, src.getID());
                            }
                            else
                            {
                                target.killInstantly(src.getID());
                            }
                            return true;
                        }
                    }
                    // Generic damage path. Base quality is strength; Deadly Throw swaps in agility
                    // when higher, the reverse of the to-hit check, and the ranged-damage gift
                    // adds one.
                    bool isCrit = result == Dice.CRITICAL_SUCCESS || result == Dice.OVER_CRITICAL;
                    int quality = src.getStrengthModifier();
                    if (src.isTalentKnown(Talents.DEADLY_THROW))
                    {
                        int agilityModifier = src.getAgilityModifier();
                        if (agilityModifier > quality)
                        {
                            quality = agilityModifier;
                        }
                    }
                    if (src.hasGift(Gifts.MOD_RANGED_DAMAGE))
                    {
                        quality++;
                    }
                    Damage.Result result2 = null;
                    // Throwable weapons use full weapon damage with the thrown flag. Any other
                    // item deals flat physical damage equal to quality if throwable, or half by
                    // integer division if not, so quality 3 gives 3 or 1.
                    if (item is Weapon
                        && item.isThrowable())
                    {
                        result2 = Damage.getWeaponDamage(src, target, (Weapon)item, null, talent, quality, isCrit, true);
                    }
                    else
                    {
                        result2 = new Damage.Result(isCrit);
                        if (item.isThrowable())
                        {
                            result2.setPhysicalDamage(quality);
                        }
                        else
                        {
                            result2.setPhysicalDamage(quality / 2);
                        }
                        // A Ring hitting a Daemon of instance type ch'ri sets a player game event
                        // and an achievement, and adds magical damage equal to the ring's trade
                        // cost.
                        if (item is Ring
                            && target is Daemon
                            && target.isInstanceOf("ch'ri"))
                        {
                            Singletons.player.setCompleted(Player.GameEvent.SHROOMPION_FAILED, true);
                            Achievements.setCompleted(Challenge.CIRCULAR_STRIKE, true, true);
                            result2.setMagicalDamage(item.getTradeCost());
                        }
                    }
                    if (result2 != null)
                    {
                        bool heal = false;
                        // A Potion's hit is printed with a heal flag taken from its healing bit.
                        // The potion is applied to the target when the hit did damage, heals, or
                        // has any poison bit. Damage bits tag the result with the Bottled Rage
                        // challenge before damage effects are applied.
                        if (item is Potion)
                        {
                            heal = (((Potion)item).getEffect() & Potions.HEALING) > 0;
                            printThrownHits(src, target, item, result2, result, heal);
                            if (result2.getCombinedDamage() > 0 || heal || (((Potion)item).getEffect() & Potions.POISON_MASK) > 0)
                            {
                                Potions.usePotion(src, (Potion)item, target);
                            }
                            if ((((Potion)item).getEffect() & Potions.DAMAGE_MASK) > 0)
                            {
                                result2.setChallenge(Challenge.BOTTLED_RAGE);
                            }
                        }
                        else
                        {
                            printThrownHits(src, target, item, result2, result, heal);
                        }
                        Damage.applyDamageEffects(src, target, result2);
                    }
                    // An OVER_CRITICAL throw may wear the thrown weapon. With thrown set, a broken
                    // weapon is made fragile, so the fragile check right after breaks it unless it
                    // is Stackable or returns as a boomerang.
                    if (result == Dice.OVER_CRITICAL
                        && item is Weapon)
                    {
                        handleDamageToWeapon(src, (Weapon)item, true);
                    }
                    // The returning weapon is tried first. Otherwise an item that is not fragile,
                    // or is Stackable, drops at the target's square, and a fragile single item
                    // breaks. The target is revealed in every case.
                    if (!handleBoomerax(src, item, x, y))
                    {
                        if (!item.isFragile()
                            || item is Stackable)
                        {
                            checkWaterAndAddItem(item, x, y);
                        }
                        else
                        {
                            itemBroken = true;
                        }
                    }
                    revealHiddenCreature(target);
                }
                else
                {
                    // With no creature there, distance is Chebyshev, the larger of the two axis
                    // differences, so a square 2 across and 1 down is at distance 2.
                    int deltaX = x - src.getX();
                    int deltaY = y - src.getY();
                    int absDeltaX = Math.Abs(deltaX);
                    int absDeltaY = Math.Abs(deltaY);
                    int distance = absDeltaX > absDeltaY ? absDeltaX : absDeltaY;
                    Tile tile = Singletons.area.getTile(x, y);
                    // A successful throw of a cookable item onto an adjacent, untriggered Trainer
                    // tile of subtype 4 puts its cooked version into the thrower's item array. The
                    // thrown item counts as used up.
                    if (distance == 1
                        && Dice.isSuccess(result)
                        && tile != null
                        && tile is Trainer
                        && tile.getSubType() == 4
                        && !tile.isTriggered()
                        && item is Cookable
                        && ((Cookable)item).isCookable())
                    {
                        Item cookedItem = ((Cookable)item).getCookedItem();
                        src.getItemArray().addItem(cookedItem);
                        printThrownCooked(src, item, x, y);
                        SoundDefines.playSound(Sound.OnFire, src);
                        itemBroken = true;
                    }
                    else
                    {
                        // The item lands only on a passable square, only if it is not static, and
                        // only if it is not fragile or is Stackable. The fragile test is repeated
                        // inside because an OVER_CRITICAL can make a weapon fragile between the
                        // two checks.
                        if (Singletons.area.isPassable(x, y, false, false)
                            && !item.isStatic()
                            && (!item.isFragile()
                                || item is Stackable))
                        {
                            printThrownLands(src, item, result, x, y);
                            if (result == Dice.OVER_CRITICAL
                                && item is Weapon)
                            {
                                handleDamageToWeapon(src, (Weapon)item, true);
                            }
                            if (!handleBoomerax(src, item, x, y))
                            {
                                if (!item.isFragile()
                                    || item is Stackable)
                                {
                                    checkWaterAndAddItem(item, x, y);
                                }
                                else
                                {
                                    itemBroken = true;
                                }
                            }
                        }
                        else if (!handleBoomerax(src, item, x, y))
                        {
                            // In every other case the item breaks, unless a boomerang weapon
                            // returns to the thrower first.
                            printThrownBreaks(src, item, result, x, y);
                            itemBroken = true;
                            if (src == Singletons.player)
                            {
                                // Salvage is for the player only. The item must be identified or
                                // thrown with a critical success, the Craftalicious heritage must
                                // be completed, and the item must be a Weapon, Armour, Addon or
                                // Shield. A Rock yields only a message; anything else adds one
                                // Scrap.
                                if (item.isIdentified() || Dice.isCriticalSuccess(result))
                                {
                                    if (Achievements.isCompleted(Heritage.CRAFTALICIOUS))
                                    {
                                        if (item is Weapon || item is Armour || item is Addon || item is Shield)
                                        {
                                            if (item.getName().CompareTo("Rock") == 0)
                                            {
                                                Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Oh my G'awd, rocks can no longer be turned into scrap!"));
                                            }
                                            else
                                            {
                                                Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You salvage a piece of reusable scrap from the debris."));
                                                Item scrap = Item.createItem("Scrap", true);
                                                src.getItemArray().addItem(scrap);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return itemBroken;
        }

        /// <summary>
        /// Puts a thrown Weapon with the Boomerang legendary effect back into the thrower's main
        /// hand and returns true. It applies only while the main hand is empty, so it never
        /// replaces a held item. It returns false otherwise, and the caller then decides between
        /// landing and breaking.
        /// </summary>
        private static bool handleBoomerax(Creature src, Item item, int x, int y)
        {
            if (src != null
                && src.getMainHandItem() == null
                && item is Weapon
                && ((Weapon)item).hasLegendaryEffect("Boomerang"))
            {
                if (src == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s returns to your hand.", new object[] { item.getTheName(true)}));
                }
                ParticleEffects.showPrefab(src.getX(), src.getY(), 0, PrefabColor.Magic, PrefabEffect.Blast);
                ParticleEffects.showPrefab(x, y, 0, PrefabColor.Magic, PrefabEffect.Burst);
                src.getEquipment().setMainHandItem(item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Player-only fishing at (x, y), decided by one 2D6 roll. A total of 12 or more with the
        /// critical success modifier brings up one of the special finds not yet found. A total of
        /// 10 or more catches a fish. If the roll minus the critical failure modifier is 2 or
        /// below, a lurker spawns at (x, y); anything else catches nothing.
        /// </summary>
        public static void handleFishingAttempt(Creature creature, int x, int y)
        {
            if (creature != null
                && creature == Singletons.player)
            {
                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You attempt to catch some fish."));
                SoundDefines.playSound(Sound.Search, creature);
                revealHiddenCreature(creature);
                // Special finds exist only when BLOODLINES is on, and each is offered only until
                // its game event is marked complete.
                List<string> blessedFish = new List<string>();
                if (Singletons.BLOODLINES)
                {
                    if (!Singletons.player.isCompleted(Player.GameEvent.ERNIES_HAT_FOUND))
                    {
                        blessedFish.Add("Ernie's Hat");
                    }
                    if (!Singletons.player.isCompleted(Player.GameEvent.LESCOS_BOOT_FOUND))
                    {
                        blessedFish.Add("Lesco's Boot");
                    }
                    if (!Singletons.player.isCompleted(Player.GameEvent.DIRTY_DIARY_FOUND))
                    {
                        blessedFish.Add("Dirty Diary");
                    }
                }
                int result = Dice.roll("2D6");
                // Once every find is collected the list is empty, so a total of 12 falls through
                // to the fish branch. With a modifier of 1, a roll of 11 also reaches 12.
                if (result + creature.getCriticalSuccessModifier() >= 12
                    && blessedFish.Count > 0)
                {
                    int random = RNG.random(blessedFish.Count);
                    Item fish = Item.createItem(blessedFish[random]);
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You reel in something and put it in your backpack."));
                    SoundDefines.playLootSound(fish);
                    // When the backpack is full, the find is dropped at the player's square
                    // through checkWaterAndAddItem. An insightful creature identifies it only when
                    // it fits.
                    if (!creature.getItemArray().addItem(fish))
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You don't have room for %s.", new object[] { fish.getPrefixedName() }));
                        checkWaterAndAddItem(fish, creature.getX(), creature.getY(), creature);
                    }
                    else
                    {
                        if (creature.isInsightful())
                        {
                            identifyItem(creature, fish);
                        }
                        SoundDefines.playLootSound(fish);
                    }
                    // The event matching the chosen name is set, so the same find is never offered
                    // again.
                    if (blessedFish[random].CompareTo("Ernie's Hat") == 0)
                    {
                        Singletons.player.setCompleted(Player.GameEvent.ERNIES_HAT_FOUND, true);
                    }
                    else if (blessedFish[random].CompareTo("Lesco's Boot") == 0)
                    {
                        Singletons.player.setCompleted(Player.GameEvent.LESCOS_BOOT_FOUND, true);
                    }
                    else if (blessedFish[random].CompareTo("Dirty Diary") == 0)
                    {
                        Singletons.player.setCompleted(Player.GameEvent.DIRTY_DIARY_FOUND, true);
                    }
                }
                else if (result + creature.getCriticalSuccessModifier() >= 10)
                {
                    // Plain Fish is always in the pool, and each of the two special items the
                    // player carries adds five more types. With both carried there are 11 names,
                    // so plain Fish comes up 1 time in 11.
                    List<string> fish = new List<string>();
                    fish.Add("Fish");
                    if (Singletons.BLOODLINES)
                    {
                        if (Singletons.player.getItemArray().contains("Ernie's Hat"))
                        {
                            fish.Add("Goldback Fish");
                            fish.Add("Brawny Fish");
                            fish.Add("Nimble Fish");
                            fish.Add("Fattie Fish");
                            fish.Add("Fluffy Fish");
                        }
                        if (Singletons.player.getItemArray().contains("Lesco's Boot"))
                        {
                            fish.Add("Ballsack Fish");
                            fish.Add("Crazyeye Fish");
                            fish.Add("Zoomali Fish");
                            fish.Add("Deadsea Fish");
                            fish.Add("Ornstar Fish");
                        }
                    }
                    Item fishItem = Item.createItem(fish[RNG.random(fish.Count)]);
                    if (fishItem != null)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You catch a fish and put it in your backpack."));
                        SoundDefines.playLootSound(fishItem);
                        if (!creature.getItemArray().addItem(fishItem))
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You don't have room for %s.", new object[] { fishItem.getPrefixedName() }));
                            checkWaterAndAddItem(fishItem, creature.getX(), creature.getY(), creature);
                        }
                        else
                        {
                            if (creature.isInsightful())
                            {
                                identifyItem(creature, fishItem);
                            }
                            SoundDefines.playLootSound(fishItem);
                        }
                    }
                }
                else if (result - creature.getCriticalFailureModifier() <= 2)
                {
                    // With no modifier, only a natural 2 (1 in 36) spawns a lurker; a critical
                    // failure modifier of 1 lets a 3 do so too.
                    Monster.spawnLurker(x, y);
                }
            }
        }

        /// <summary>
        /// Two-stage wear roll, skipped for a null owner or weapon and for static or unbreakable
        /// weapons. Stage one passes if the weapon is fragile or 2D6 is at most 2 plus the critical
        /// failure modifier (only a 2 with modifier 0). Stage two passes if it is not durable or D6
        /// is at most 1 plus the modifier. The weapon then worsens by one step: it loses its
        /// blessing, else becomes damaged if damagable, else breaks.
        /// </summary>
        public static void handleDamageToWeapon(Creature owner, Weapon weapon, bool thrown = false)
        {
            if (owner != null
                && weapon != null
                && !weapon.isStatic()
                && !weapon.isUnbreakable())
            {
                int distanceX = Math.Abs(owner.getX() - Singletons.player.getX());
                int distanceY = Math.Abs(owner.getY() - Singletons.player.getY());
                // Messages are shown only when the owner is within 8 squares of the player on both
                // axes; the wear itself happens regardless of distance.
                bool printMessage = distanceX <= 8 && distanceY <= 8;
                if (weapon.isFragile()
                    || Dice.roll("2D6") <= 2 + owner.getCriticalFailureModifier())
                {
                    if (!weapon.isDurable()
                        || Dice.roll("D6") <= 1 + owner.getCriticalFailureModifier())
                    {
                        // Blessing absorbs the first hit that gets through both rolls, so a
                        // blessed weapon needs at least one more such hit before it can be
                        // damaged.
                        if (weapon.isBlessed())
                        {
                            weapon.setBlessed(false);
                            if (printMessage)
                            {
                                if (owner == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s has lost its shine.", new object[] { weapon.getLowerCaseName()}));
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s has lost its shine.", new object[] { owner.getLocalizedName(), weapon.getLowerCaseName()}));
                                }
                            }
                        }
                        else if (!weapon.isDamaged()
                            && weapon.isDamagable())
                        {
                            if (printMessage)
                            {
                                if (owner == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s is damaged.", new object[] { weapon.getLowerCaseName()}));
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s is damaged.", new object[] { owner.getLocalizedName(), weapon.getLowerCaseName()}));
                                }
                            }
                            // Damaged is the middle step; an already damaged weapon, or one that
                            // is not damagable, goes straight to broken below.
                            weapon.setDamaged(true);
                        }
                        else
                        {
                            if (printMessage)
                            {
                                if (owner == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s is broken.", new object[] { weapon.getLowerCaseName()}));
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s is broken.", new object[] { owner.getLocalizedName(), weapon.getLowerCaseName()}));
                                }
                            }
                            // A broken thrown weapon is marked fragile instead of removed, leaving
                            // handleThrownHit's fragile check to break it. A wielded weapon is
                            // removed from the owner's equipment.
                            if (thrown)
                            {
                                weapon.setFragile(true);
                            }
                            else
                            {
                                owner.getEquipment().removeItem(weapon);
                            }
                        }
                        // The break sound plays for all three outcomes once both rolls have
                        // passed, whether or not a message was printed.
                        SoundDefines.playSound(Sound.BreakItem, owner);
                    }
                }
            }
        }
    }
}
