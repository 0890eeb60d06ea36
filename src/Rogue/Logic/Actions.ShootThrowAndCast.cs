/*
 * Resolves ranged actions for any creature, the player included: shooting arrows, throwing items,
 * blasting with a weapon's imbued spell, casting spells at a tile, at oneself or at an item, and
 * casting from an amulet. Most of the tile-targeted methods follow one sequence. The player is
 * refused on a tile whose shadow value is 47, and the tile must pass canBeSeen or wallCanBeSeen. A
 * distance-based penalty feeds a to-hit roll, the caster's invisibility is halved, and a creature
 * on the tile is made an enemy and must pass canAttackCheck. Shooting, throwing and tile-targeted
 * casting then move a failed shot to a neighbouring tile and return the ActionState of the started
 * projectile animation. castWarningShown is shared by castSpellAt and selfCastSpell so that a
 * warning about a hostile self-cast is shown once.
 */
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using System;

namespace Rogue.Logic
{
    public static partial class Actions
    {
        /// <summary>
        /// Fires the main-hand weapon using the arrow stack held in the off hand at tile (x, y), or
        /// fans arrows out when talent is 2, and returns the projectile animation's state or a
        /// cancel/finish state. A creature that lacks a weapon and arrows, or whose weapon is
        /// slowed, is cancelled without any message.
        /// </summary>
        public static ActionState shootAt(Creature creature, int x, int y, long talent, bool printLog = true)
        {
            if (creature != null)
            {
                // The shadow-tile test only ever blocks the player, because for any other creature
                // the second operand is true; other creatures may therefore target tiles the
                // player has no view of.
                if (Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
                {
                    Item mainHandItem = creature.getMainHandItem();
                    Item offhandItem = creature.getOffhandItem();
                    // Both hands are checked by type, so an off-hand item that is not an Arrow
                    // cancels the shot even when the main hand holds a Weapon.
                    if (mainHandItem == null || !(mainHandItem is Weapon) || offhandItem == null || !(offhandItem is Arrow))
                    {
                        return ActionState.CancelAction;
                    }
                    Weapon weapon = (Weapon)mainHandItem;
                    Arrow arrow = (Arrow)offhandItem;
                    // The slowed flag is set further down, after a shot with a slow weapon, so a
                    // slow weapon cannot fire again while that flag stays set.
                    if (weapon.isSlowed())
                    {
                        return ActionState.CancelAction;
                    }
                    // Either test is enough: a target tile the creature can see directly, or a
                    // wall it can see, may be aimed at.
                    if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), x, y) || Singletons.area.wallCanBeSeen(creature, x, y))
                    {
                        // Integer division halves the distance and drops the remainder, and the
                        // result is then scaled and offset; for example a distance of 7 gives 3, a
                        // beholder multiplier of 2 makes it 6, and a deflect modifier of 1 brings
                        // it to 7.
                        int penalty = getDistance(creature.getX(), creature.getY(), x, y) / 2;
                        penalty *= getBeholderMultiplier(creature, Singletons.area.getCreature(x, y));
                        penalty += getDeflectModifier(x, y);
                        // This single roll decides the hit for a normal shot; the multi-shot path
                        // below rolls again for each arrow, reusing this penalty, which is based
                        // on the distance to the original target.
                        int roll = Actions.rangedToHitCheck(creature, weapon, penalty, talent);
                        Effect effect = creature.getEffects().findEffect(Effects.INVISIBLE);
                        // Halving uses integer division and is skipped when the duration is 1 or
                        // less, so a duration of 5 becomes 2 and 3 becomes 1, and this step never
                        // brings it to 0.
                        if (effect != null && effect.getDuration() > 1)
                        {
                            effect.setDuration(effect.getDuration() / 2);
                        }
                        Creature creature2 = Singletons.area.getCreature(x, y);
                        // The text from onHit is the target's description for the combat log; it
                        // is replaced by the creature's prefixed name when a creature stands on
                        // the tile.
                        string text = Singletons.area.onHit(x, y);
                        if (creature2 != null)
                        {
                            // Shooting at one's own tile is reported through Debugger.error and
                            // cancelled before any arrow is spent.
                            if (creature2 == creature)
                            {
                                string text2 = ((creature != null) ? creature.ToString() : null);
                                Debugger.error(text2 + " attempts to shoot at itself (bug?).");
                                return ActionState.CancelAction;
                            }
                            // Any shot at a creature that is not yet an enemy makes it one, and
                            // this happens before canAttackCheck, so a blocked attack still
                            // records the hostility.
                            if (creature != creature2 && !creature.isEnemy(creature2))
                            {
                                creature.addEnemy(creature2);
                            }
                            // When the attack is not allowed, no arrow is used, but a talent shot
                            // still costs one energy, the shooter is revealed, and the turn counts
                            // as taken (FinishAction).
                            if (!canAttackCheck(creature, creature2))
                            {
                                if (talent > 0L)
                                {
                                    creature.adjustEnergy(-1);
                                }
                                revealHiddenCreature(creature);
                                return ActionState.FinishAction;
                            }
                            text = creature2.getPrefixedName(false);
                        }
                        // With talent 2 the volley replaces the single shot, and this branch
                        // always returns CancelAction, whether or not arrows were fired.
                        if (talent == 2L)
                        {
                            // The agility modifier is passed to getMultiShotLocations along with
                            // the aim point; a null or empty list means no volley is possible.
                            System.Collections.Generic.List<Location> multiShotLocations = getMultiShotLocations(creature, x, y, creature.getAgilityModifier(false));
                            if (multiShotLocations != null && multiShotLocations.Count > 0 && arrow.getItemCount() > 0)
                            {
                                // The volley size is the smaller of the stack count and the number
                                // of locations, fixed before any arrow is removed; for example 3
                                // arrows and 5 locations fire 3 arrows at the first 3 locations.
                                Arrow[] array = new Arrow[(arrow.getItemCount() < multiShotLocations.Count) ? arrow.getItemCount() : multiShotLocations.Count];
                                for (int i = 0; i < array.Length; i++)
                                {
                                    // Each removeArrow call takes one arrow from the stack, or
                                    // copies a static arrow without using it up, and the next
                                    // location replaces x and y for this arrow only.
                                    array[i] = Actions.removeArrow(creature, arrow);
                                    Location location = multiShotLocations[i];
                                    x = location.x;
                                    y = location.y;
                                    roll = Actions.rangedToHitCheck(creature, weapon, penalty, talent);
                                    // A failed roll of exactly 12 also calls handleDamageToWeapon,
                                    // and every failed roll moves the impact by one step.
                                    if (Dice.isFailure(roll))
                                    {
                                        if (roll == 12)
                                        {
                                            Actions.handleDamageToWeapon(creature, weapon);
                                        }
                                        int missX = 0;
                                        int missY = 0;
                                        // The offsets are drawn again while both are 0, so a
                                        // missed arrow never lands on its intended tile.
                                        do
                                        {
                                            missX = RNG.random(3) - 1;
                                            missY = RNG.random(3) - 1;
                                        }
                                        while (missX == 0 && missY == 0);
                                        x += missX;
                                        y += missY;
                                    }
                                    // The hit or miss sound depends only on whether a creature
                                    // occupies the final tile, not on the roll.
                                    if (Singletons.area.getCreature(x, y) != null)
                                    {
                                        SoundDefines.playSound(Sound.RangedHit, creature, new Location(x, y));
                                    }
                                    else
                                    {
                                        SoundDefines.playSound(Sound.RangedMiss, creature, new Location(x, y));
                                    }
                                    // With the "Instant Elf" legendary effect, arrows are given
                                    // decreasing delays so that the last one fires first; for 3
                                    // arrows the delays are 400, 200 and 0, and without the effect
                                    // all delays are 0.
                                    int delay = creature.hasLegendaryEffect("Instant Elf") ? ((array.Length - i - 1) * 200) : 0;
                                    // The first arrow passes talent 2 to the animation and later
                                    // arrows pass a different talent value, so only one arrow in
                                    // the volley is tagged with the multi-shot talent.
                                    Singletons.areaAnim.getProjectileAnim().shootArrowAt(creature, array[i], x, y, roll, (i > 0) ? 2305843009213693952L : 2L, delay);
                                }
                                if (creature == Singletons.player)
                                {
                                    // The log names the original target text, not the scattered
                                    // locations the arrows were sent to.
                                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You shoot a multi shot at %s.", new object[] { text }));
                                }
                                else if (printLog && AI.canSee(Singletons.player, creature, false))
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s shoots a multi shot at %s.", new object[]
                                    {
                                        creature.getLocalizedName(),
                                        text
                                    }));
                                }
                                // The whole volley costs one energy no matter how many arrows were
                                // fired.
                                creature.adjustEnergy(-1);
                                revealHiddenCreature(creature);
                                // Raising EQUIPMENT_CHANGED lets listeners react to the off-hand
                                // arrow count dropping, or to the stack leaving the inventory.
                                creature.processCreatureEvent(new CreatureEvent(CreatureEvent.EQUIPMENT_CHANGED, creature, 0L));
                            }
                            else if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't shoot multi shot there."));
                                SoundDefines.playSound(Sound.CantUse);
                            }
                            return ActionState.CancelAction;
                        }
                        // For a single shot the arrow is removed before the miss check, so a miss
                        // still uses up ammunition unless the arrow is static or the shooter is an
                        // Illusion.
                        Arrow arrow2 = Actions.removeArrow(creature, arrow);
                        if (Dice.isFailure(roll))
                        {
                            // Only a failed roll of exactly 12 damages the weapon; other failures
                            // just scatter the arrow to a neighbouring tile.
                            if (roll == 12)
                            {
                                Actions.handleDamageToWeapon(creature, weapon);
                            }
                            int missX = 0;
                            int missY = 0;
                            do
                            {
                                missX = RNG.random(3) - 1;
                                missY = RNG.random(3) - 1;
                            }
                            while (missX == 0 && missY == 0);
                            x += missX;
                            y += missY;
                        }
                        // These swaps must come before revealHiddenCreature further down, since
                        // they depend on the shooter still being hidden: talent 8 is replaced by
                        // 2048, and a plain shot with a slow weapon becomes talent 134217728 if
                        // that talent is known.
                        if (creature.isHidden())
                        {
                            if (talent == 8L)
                            {
                                talent = 2048L;
                            }
                            else if (talent == 0L && creature.isTalentKnown(134217728L) && weapon.isSlow())
                            {
                                talent = 134217728L;
                            }
                        }
                        if (Singletons.area.getCreature(x, y) != null)
                        {
                            SoundDefines.playSound(Sound.RangedHit, creature, new Location(x, y));
                        }
                        else
                        {
                            SoundDefines.playSound(Sound.RangedMiss, creature, new Location(x, y));
                        }
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You shoot %s at %s.", new object[]
                            {
                                arrow2.getPrefixedName(false),
                                text
                            }));
                        }
                        else if (printLog && AI.canSee(Singletons.player, creature, false))
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s shoots %s at %s.", new object[]
                            {
                                creature.getLocalizedName(),
                                arrow2.getPrefixedName(false),
                                text
                            }));
                        }
                        // The energy cost is taken only for talent shots, and it uses the talent
                        // value after any swap made above.
                        if (talent > 0L)
                        {
                            creature.adjustEnergy(-1);
                        }
                        // Marking a slow weapon as slowed is what makes the isSlowed check at the
                        // top cancel the next shot.
                        if (weapon.isSlow())
                        {
                            weapon.setSlowed(true);
                        }
                        revealHiddenCreature(creature);
                        creature.processCreatureEvent(new CreatureEvent(CreatureEvent.EQUIPMENT_CHANGED, creature, 0L));
                        // The shot's outcome, including damage, comes from the animation that is
                        // started here with the possibly scattered coordinates, and its
                        // ActionState becomes this method's result.
                        return Singletons.areaAnim.getProjectileAnim().shootArrowAt(creature, arrow2, x, y, roll, talent, 0);
                    }
                    else if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't shoot there."));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't shoot where you can't see."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return ActionState.CancelAction;
        }

        /// <summary>
        /// Produces the single arrow to be fired from the given stack. Illusions and static stacks
        /// receive a static one-arrow copy and leave the stack as it was, so their supply never
        /// runs out. Otherwise one arrow is taken from the stack, and a stack that reaches 0 is
        /// removed from the creature's inventory. The method returns null when the creature is null
        /// or the stack is empty.
        /// </summary>
        private static Arrow removeArrow(Creature creature, Arrow arrow)
        {
            if (creature != null)
            {
                if (creature is Illusion || arrow.isStatic())
                {
                    // The copy is flagged static so that a fired copy does not count as real loot.
                    Arrow arrow2 = (Arrow)arrow.duplicate();
                    arrow2.setStatic(true);
                    arrow2.setItemCount(1);
                    arrow2.setShot(true);
                    return arrow2;
                }
                // This path needs a positive count; a zero-count, non-static stack returns null.
                if (!(creature == null) && !(arrow == null) && arrow.getItemCount() > 0)
                {
                    Arrow arrow3 = (Arrow)arrow.duplicate();
                    arrow3.setStatic(false);
                    arrow3.setItemCount(1);
                    arrow3.setShot(true);
                    arrow.removeArrow();
                    // Removing the empty stack keeps a zero-count arrow item out of the off hand,
                    // which would otherwise fail the count checks in shootAt.
                    if (arrow.getItemCount() == 0)
                    {
                        creature.removeItem(arrow);
                    }
                    return arrow3;
                }
            }
            return null;
        }

        /// <summary>
        /// Throws any carried item at tile (x, y) and returns the animation's state. The item
        /// leaves the inventory before the outcome is resolved, so it ends up either on the target
        /// path or, if the attack is not allowed, on the thrower's own tile.
        /// </summary>
        public static ActionState throwAt(Creature creature, int x, int y, Item item, long talent, bool printLog = true)
        {
            if (creature != null && item != null)
            {
                if (Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
                {
                    // Whether the item was equipped is recorded before removeItem, because after
                    // removal this cannot be asked; it later decides whether checkItemEffects
                    // runs.
                    bool flag = creature.isEquipped(item);
                    if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), x, y) || Singletons.area.wallCanBeSeen(creature, x, y))
                    {
                        int penalty = getDistance(creature.getX(), creature.getY(), x, y) / 2;
                        penalty *= getBeholderMultiplier(creature, Singletons.area.getCreature(x, y));
                        penalty += getDeflectModifier(x, y);
                        // The throw roll takes only the creature and penalty, with no weapon or
                        // talent, unlike the arrow check.
                        int roll = thrownToHitCheck(creature, penalty);
                        // If the item cannot be removed (for example, it is not held), the throw
                        // is cancelled before any effect or state change.
                        if (!creature.removeItem(item))
                        {
                            return ActionState.CancelAction;
                        }
                        // Charm effects are checked right after the item leaves the inventory,
                        // before the target is examined.
                        Actions.checkCharmEffects(creature, item);
                        Effect effect = creature.getEffects().findEffect(Effects.INVISIBLE);
                        if (effect != null && effect.getDuration() > 1)
                        {
                            effect.setDuration(effect.getDuration() / 2);
                        }
                        Creature creature2 = Singletons.area.getCreature(x, y);
                        string text = Singletons.area.onHit(x, y);
                        if (creature2 != null)
                        {
                            if (creature2 == creature)
                            {
                                string text2 = ((creature != null) ? creature.ToString() : null);
                                Debugger.error(text2 + " attempts to throw at itself (bug?).");
                                return ActionState.CancelAction;
                            }
                            // A throw does not make the target an enemy in two cases: the player
                            // throwing at the player's own dog, or anyone throwing an item named
                            // "Meat" at a Beast named "Dog". Each name comparison uses CompareTo,
                            // which must return 0 for an exact match.
                            if (creature != creature2 && !creature.isEnemy(creature2) && (creature != Singletons.player || !creature2.isPlayerDog()) && (!(creature2 is Beast) || creature2.getName().CompareTo("Dog") != 0 || item.getName().CompareTo("Meat") != 0))
                            {
                                creature.addEnemy(creature2);
                            }
                            if (!canAttackCheck(creature, creature2))
                            {
                                if (talent > 0L)
                                {
                                    creature.adjustEnergy(-1);
                                }
                                // When the attack is not allowed, the removed item is dropped at
                                // the thrower's own position through checkWaterAndAddItem, so it
                                // is not lost, and the turn is still finished.
                                Actions.printDropItem(creature, item, printLog);
                                checkWaterAndAddItem(item, creature.getX(), creature.getY(), creature);
                                // Effects granted by the thrown item are re-evaluated only if it
                                // was equipped when the throw began.
                                if (flag)
                                {
                                    Actions.checkItemEffects(creature, item, null);
                                }
                                revealHiddenCreature(creature);
                                return ActionState.FinishAction;
                            }
                            text = creature2.getPrefixedName(false);
                        }
                        // Unlike shooting, a failed throw never damages anything; it only moves
                        // the landing tile by one step.
                        if (Dice.isFailure(roll))
                        {
                            int missX = 0;
                            int missY = 0;
                            do
                            {
                                missX = RNG.random(3) - 1;
                                missY = RNG.random(3) - 1;
                            }
                            while (missX == 0 && missY == 0);
                            x += missX;
                            y += missY;
                        }
                        // The sound is chosen in order: a creature on the tile gives a hit, unless
                        // the item is a Potion; otherwise a fragile item gives a break sound;
                        // anything else gives a miss sound. So a Potion thrown at a creature makes
                        // the break sound if it is fragile.
                        if (Singletons.area.getCreature(x, y) != null && !(item is Potion))
                        {
                            SoundDefines.playSound(Sound.ThrownHit, creature, new Location(x, y));
                        }
                        else if (item.isFragile())
                        {
                            SoundDefines.playSound(Sound.ThrownBreak, creature, new Location(x, y));
                        }
                        else
                        {
                            SoundDefines.playSound(Sound.ThrownMiss, creature, new Location(x, y));
                        }
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You throw %s at %s.", new object[]
                            {
                                item.getPrefixedName(false),
                                text
                            }));
                        }
                        else if (printLog && AI.canSee(Singletons.player, creature, false))
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s throws %s at %s.", new object[]
                            {
                                creature.getLocalizedName(),
                                item.getPrefixedName(false),
                                text
                            }));
                        }
                        if (talent > 0L)
                        {
                            creature.adjustEnergy(-1);
                        }
                        // Effects are re-evaluated after the log line, matching the drop path
                        // above.
                        if (flag)
                        {
                            Actions.checkItemEffects(creature, item, null);
                        }
                        revealHiddenCreature(creature);
                        // The thrown item itself, not a copy, is passed to the animation, which is
                        // responsible for where it ends up.
                        return Singletons.areaAnim.getProjectileAnim().throwItemAt(creature, item, x, y, roll, talent);
                    }
                    else if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't throw %s there.", new object[]
                        {
                            item.getPrefixedName(false)
                        }));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't throw where you can't see."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return ActionState.CancelAction;
        }

        /// <summary>
        /// Discharges the spell imbued in a weapon at tile (x, y). Unlike shooting and throwing, a
        /// failed roll does not scatter; the blast fails outright with a miscast effect and damage
        /// to the weapon. Every path that gets past the checks returns FinishAction, and the hit is
        /// resolved at once through Spells.handleBlastHit rather than through a projectile
        /// animation.
        /// </summary>
        public static ActionState blastAt(Creature creature, int x, int y, Weapon weapon, bool printLog = true)
        {
            if (creature != null && weapon != null)
            {
                if (Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
                {
                    if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), x, y) || Singletons.area.wallCanBeSeen(creature, x, y))
                    {
                        int penalty = getDistance(creature.getX(), creature.getY(), x, y) / 2;
                        penalty *= getBeholderMultiplier(creature, Singletons.area.getCreature(x, y));
                        penalty += getDeflectModifier(x, y);
                        // The blast roll takes only the penalty; the weapon's imbued spell affects
                        // the hit modifier used later, not this roll.
                        int roll = Actions.blastToHitCheck(creature, penalty);
                        // Charm effects are checked before the target is examined, so even a blast
                        // that ends up blocked has triggered them.
                        Actions.checkCharmEffects(creature, weapon);
                        Effect effect = creature.getEffects().findEffect(Effects.INVISIBLE);
                        if (effect != null && effect.getDuration() > 1)
                        {
                            effect.setDuration(effect.getDuration() / 2);
                        }
                        Creature creature2 = Singletons.area.getCreature(x, y);
                        string text = Singletons.area.onHit(x, y);
                        if (creature2 != null)
                        {
                            if (creature2 == creature)
                            {
                                string text2 = ((creature != null) ? creature.ToString() : null);
                                Debugger.error(text2 + " attempts to blast at itself (bug?).");
                                return ActionState.CancelAction;
                            }
                            if (creature != creature2 && !creature.isEnemy(creature2))
                            {
                                creature.addEnemy(creature2);
                            }
                            // A blocked blast costs no energy and does not damage the weapon; it
                            // only reveals the caster and ends the turn.
                            if (!canAttackCheck(creature, creature2))
                            {
                                revealHiddenCreature(creature);
                                return ActionState.FinishAction;
                            }
                            text = creature2.getPrefixedName(false);
                        }
                        if (Dice.isFailure(roll))
                        {
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You fail to blast %s at %s.", new object[]
                                {
                                    weapon.getPrefixedName(false),
                                    text
                                }));
                            }
                            else if (printLog && AI.canSee(Singletons.player, creature, false))
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s fails to blast %s at %s.", new object[]
                                {
                                    creature.getLocalizedName(),
                                    weapon.getPrefixedName(false),
                                    text
                                }));
                            }
                            revealHiddenCreature(creature);
                            // A failed blast shows the miscast effect on the aimed tile, because
                            // no scatter is applied on this path.
                            ParticleEffects.showMiscastEffect(x, y, 0);
                            // Every failure damages the weapon once, and a critical failure
                            // damages it a second time.
                            Actions.handleDamageToWeapon(creature, weapon);
                            if (Dice.isCriticalFailure(roll))
                            {
                                Actions.handleDamageToWeapon(creature, weapon);
                            }
                            return ActionState.FinishAction;
                        }
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You blast %s at %s.", new object[]
                            {
                                weapon.getPrefixedName(false),
                                text
                            }));
                        }
                        else if (printLog && AI.canSee(Singletons.player, creature, false))
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s blasts %s at %s.", new object[]
                            {
                                creature.getLocalizedName(),
                                weapon.getPrefixedName(false),
                                text
                            }));
                        }
                        revealHiddenCreature(creature);
                        // The last argument is true when the player can see either the caster or
                        // the target tile, so the result is shown if either end is visible.
                        Spells.handleBlastHit(creature, weapon, getSpellHitModifier(creature, weapon.getImbuedSpell()), roll, x, y, (AI.canSee(Singletons.player, creature, false) || AI.canSee(Singletons.player, x, y, false)) ? true : false);
                        return ActionState.FinishAction;
                    }
                    else if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't blast there."));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't blast where you can't see."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return ActionState.CancelAction;
        }

        /// <summary>
        /// Casts a known spell at tile (x, y) and returns the projectile animation's state. Only
        /// spells targeted by Cursor or Select are accepted; any other target type returns
        /// CancelAction without a message, even for the player.
        /// </summary>
        public static ActionState castSpellAt(Creature creature, int x, int y, long spell, bool printLog = true)
        {
            if (creature != null && spell > 0L)
            {
                if (Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
                {
                    if (Spells.getTargetType(spell) == TargetType.Cursor || Spells.getTargetType(spell) == TargetType.Select)
                    {
                        if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), x, y) || Singletons.area.wallCanBeSeen(creature, x, y))
                        {
                            // The modifier feeds the roll while it may still be negative, and is
                            // then clamped to 0 for the animation; for example a modifier of -2
                            // lowers the roll but 0 is passed on.
                            int modifier = getSpellHitModifier(creature, spell);
                            int penalty = getDistance(creature.getX(), creature.getY(), x, y) / 2;
                            penalty *= getBeholderMultiplier(creature, Singletons.area.getCreature(x, y));
                            penalty += getDeflectModifier(x, y);
                            int roll = Spells.spellToHitCheck(creature, modifier, penalty, spell);
                            if (modifier < 0)
                            {
                                modifier = 0;
                            }
                            Effect effect = creature.getEffects().findEffect(Effects.INVISIBLE);
                            if (effect != null && effect.getDuration() > 1)
                            {
                                effect.setDuration(effect.getDuration() / 2);
                            }
                            Creature creature2 = Singletons.area.getCreature(x, y);
                            string text = Singletons.area.onHit(x, y);
                            if (creature2 != null)
                            {
                                // Aiming at a creature clears the player's self-cast warning, so
                                // the next hostile self-cast will warn again.
                                if (creature == Singletons.player)
                                {
                                    Actions.castWarningShown = false;
                                }
                                // Only spells that Spells.isHostileAgainst reports as hostile
                                // toward the target turn it into an enemy, so beneficial spells on
                                // allies do not change their stance.
                                if (creature != creature2 && !creature.isEnemy(creature2) && Spells.isHostileAgainst(spell, creature2))
                                {
                                    creature.addEnemy(creature2);
                                }
                                if (!canAttackCheck(creature, creature2))
                                {
                                    revealHiddenCreature(creature);
                                    return ActionState.FinishAction;
                                }
                                text = creature2.getPrefixedName(false);
                            }
                            if (Dice.isFailure(roll))
                            {
                                // A failed roll of exactly 12 becomes a miscast with no
                                // projectile, and the turn finishes; other failures scatter the
                                // spell to a neighbouring tile.
                                if (roll == 12)
                                {
                                    Spells.handleMiscast(creature, spell);
                                    revealHiddenCreature(creature);
                                    return ActionState.FinishAction;
                                }
                                else
                                {
                                    int missX = 0;
                                    int missY = 0;
                                    do
                                    {
                                        missX = RNG.random(3) - 1;
                                        missY = RNG.random(3) - 1;
                                    }
                                    while (missX == 0 && missY == 0);
                                    x += missX;
                                    y += missY;
                                }
                            }
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s at %s.", new object[]
                                {
                                    Spells.getLowerCaseName(spell),
                                    text
                                }));
                            }
                            else if (printLog && AI.canSee(Singletons.player, creature, false))
                            {
                                // Other creatures' spells are named only if the player knows that
                                // spell; otherwise the log reports only that a spell was cast.
                                if (Singletons.player.isSpellKnown(spell))
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts %s at %s.", new object[]
                                    {
                                        creature.getLocalizedName(),
                                        Spells.getLowerCaseName(spell),
                                        text
                                    }));
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts a spell at %s.", new object[]
                                    {
                                        creature.getLocalizedName(),
                                        text
                                    }));
                                }
                            }
                            revealHiddenCreature(creature);
                            // The silenced state is passed along so the animation can handle a
                            // silenced caster; the possibly scattered x and y are the impact
                            // point.
                            return Singletons.areaAnim.getProjectileAnim().castSpellAt(creature, spell, x, y, roll, modifier, creature.isAffectedBy(Effects.SILENCED));
                        }
                        else if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast %s there.", new object[]
                            {
                                Spells.getLowerCaseName(spell)
                            }));
                            SoundDefines.playSound(Sound.CantUse);
                        }
                    }
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast where you can't see."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return ActionState.CancelAction;
        }

        /// <summary>
        /// Casts a spell with the caster as the target, applying it at once at the caster's
        /// position. For the player, a spell that is hostile to the player is refused on the first
        /// attempt with a message; a repeated attempt goes ahead because castWarningShown is then
        /// true.
        /// </summary>
        public static ActionState selfCastSpell(Creature creature, long spell, bool printLog = true)
        {
            if (creature != null && spell > 0L)
            {
                // On the hostile path the flag is left set after a cast goes through, so later
                // hostile self-casts proceed without a warning until castSpellAt at a creature or
                // a non-hostile self-cast clears it.
                if (creature == Singletons.player && Spells.isHostileAgainst(spell, creature))
                {
                    if (!Actions.castWarningShown)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You choose not to cast %s at yourself.", new object[]
                        {
                            Spells.getLowerCaseName(spell)
                        }));
                        Actions.castWarningShown = true;
                        return ActionState.CancelAction;
                    }
                }
                else
                {
                    Actions.castWarningShown = false;
                }
                int modifier = getSpellHitModifier(creature, spell);
                // Self-casts roll with no distance penalty, and the modifier is clamped to 0 only
                // after the roll, as in castSpellAt.
                int roll = Spells.spellToHitCheck(creature, modifier, 0, spell);
                if (modifier < 0)
                {
                    modifier = 0;
                }
                // Item-targeted spells cannot be self-cast and are turned down with a message for
                // the player; all other target types continue.
                if (Spells.getTargetType(spell) != TargetType.Item)
                {
                    // A roll of exactly 12 miscasts, reveals the caster and still ends the turn.
                    if (roll == 12)
                    {
                        Spells.handleMiscast(creature, spell);
                        revealHiddenCreature(creature);
                        return ActionState.FinishAction;
                    }
                    if (creature == Singletons.player)
                    {
                        // Self-type spells are reported as starting, and every other type accepted
                        // here is reported as cast on yourself.
                        if (Spells.getTargetType(spell) == TargetType.Self)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You start to cast %s.", new object[]
                            {
                                Spells.getLowerCaseName(spell)
                            }));
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s on yourself.", new object[]
                            {
                                Spells.getLowerCaseName(spell)
                            }));
                        }
                    }
                    else if (printLog && AI.canSee(Singletons.player, creature, false))
                    {
                        if (Singletons.player.isSpellKnown(spell))
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts %s on %s.", new object[]
                            {
                                creature.getLocalizedName(),
                                Spells.getLowerCaseName(spell),
                                Localization.getPronounString(Pronoun.himself, creature)
                            }));
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts a spell on %s.", new object[]
                            {
                                creature.getLocalizedName(),
                                Localization.getPronounString(Pronoun.himself, creature)
                            }));
                        }
                    }
                    // The last argument is true here, whereas castAmuletAt and castSpellAt leave
                    // the hit to the projectile animation.
                    Spells.handleSpellHit(creature, spell, roll, modifier, creature.getX(), creature.getY(), true);
                    revealHiddenCreature(creature);
                    return ActionState.FinishAction;
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast %s on yourself.", new object[]
                    {
                        Spells.getLowerCaseName(spell)
                    }));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return ActionState.CancelAction;
        }

        /// <summary>
        /// Casts a spell on an item and returns true only when the spell was applied; a miscast or
        /// an unsuitable target type returns false. There is no printLog parameter, so casts by
        /// other creatures are always logged, whether or not the player can see them.
        /// </summary>
        public static bool selfCastOnItem(Creature creature, Item item, long spell)
        {
            if (creature != null && item != null && spell > 0L)
            {
                int modifier = getSpellHitModifier(creature, spell);
                // The roll uses no distance penalty, and the modifier is clamped to 0 only after
                // the roll.
                int roll = Spells.spellToHitCheck(creature, modifier, 0, spell);
                if (modifier < 0)
                {
                    modifier = 0;
                }
                // Both Select and Item target types are accepted here, whereas selfCastSpell
                // rejects Item; other types are rejected, with a message only for the player.
                if (Spells.getTargetType(spell) == TargetType.Select || Spells.getTargetType(spell) == TargetType.Item)
                {
                    // A roll of exactly 12 miscasts and returns false, so the caller sees the same
                    // result as for a refused cast.
                    if (roll == 12)
                    {
                        Spells.handleMiscast(creature, spell);
                        revealHiddenCreature(creature);
                        return false;
                    }
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s on %s.", new object[]
                        {
                            Spells.getLowerCaseName(spell),
                            item.getPrefixedName(false)
                        }));
                    }
                    else if (Singletons.player.isSpellKnown(spell))
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts %s on %s.", new object[]
                        {
                            creature.getLocalizedName(),
                            Spells.getLowerCaseName(spell),
                            item.getPrefixedName(false)
                        }));
                    }
                    else
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts a spell on %s.", new object[]
                        {
                            creature.getLocalizedName(),
                            item.getPrefixedName(false)
                        }));
                    }
                    // The item effect is applied before the caster is revealed, and the caster is
                    // revealed only when the spell takes effect.
                    Spells.handleSpellHitOnItem(creature, item, spell, roll, modifier);
                    revealHiddenCreature(creature);
                    return true;
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast %s on %s.", new object[]
                    {
                        Spells.getLowerCaseName(spell),
                        item.getPrefixedName(false)
                    }));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return false;
        }

        /// <summary>
        /// Casts the spell imbued in an amulet's effect at tile (x, y), returning the projectile
        /// animation's state. No to-hit roll or distance penalty is made here, and a failed attack
        /// check still finishes the turn.
        /// </summary>
        public static ActionState castAmuletAt(Creature creature, Amulet amulet, int x, int y, bool printLog = true)
        {
            if (creature != null && amulet != null)
            {
                if (Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
                {
                    long effect = amulet.getEffect();
                    // The spell comes from the amulet's effect value, so the target-type check and
                    // the log text are based on that spell rather than on the amulet itself.
                    long imbuedSpell = Amulets.getImbuedSpell(effect);
                    if (Spells.getTargetType(imbuedSpell) == TargetType.Cursor || Spells.getTargetType(imbuedSpell) == TargetType.Select)
                    {
                        if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), x, y) || Singletons.area.wallCanBeSeen(creature, x, y))
                        {
                            // The caster's invisibility is halved here too, even though no roll is
                            // made.
                            Effect effect2 = creature.getEffects().findEffect(Effects.INVISIBLE);
                            if (effect2 != null && effect2.getDuration() > 1)
                            {
                                effect2.setDuration(effect2.getDuration() / 2);
                            }
                            Creature creature2 = Singletons.area.getCreature(x, y);
                            string text = Singletons.area.onHit(x, y);
                            if (creature2 != null)
                            {
                                // As in castSpellAt, only a spell that is hostile toward the
                                // target makes it an enemy; unlike castSpellAt, castWarningShown
                                // is not changed here.
                                if (creature != creature2 && !creature.isEnemy(creature2) && Spells.isHostileAgainst(imbuedSpell, creature2))
                                {
                                    creature.addEnemy(creature2);
                                }
                                if (!canAttackCheck(creature, creature2))
                                {
                                    revealHiddenCreature(creature);
                                    return ActionState.FinishAction;
                                }
                                text = creature2.getPrefixedName(false);
                            }
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s at %s.", new object[]
                                {
                                    Spells.getLowerCaseName(imbuedSpell),
                                    text
                                }));
                            }
                            else if (printLog && AI.canSee(Singletons.player, creature, false))
                            {
                                // Whether the player may see the spell's name depends on knowing
                                // the amulet effect, not the spell.
                                if (Singletons.player.isAmuletKnown(effect))
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts %s at %s.", new object[]
                                    {
                                        creature.getLocalizedName(),
                                        Spells.getLowerCaseName(imbuedSpell),
                                        text
                                    }));
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts a spell at %s.", new object[]
                                    {
                                        creature.getLocalizedName(),
                                        text
                                    }));
                                }
                            }
                            revealHiddenCreature(creature);
                            // The amulet item itself is handed to the animation, with a fixed
                            // final argument of 1 instead of a rolled value.
                            return Singletons.areaAnim.getProjectileAnim().castSpellAt(creature, (Item)amulet, x, y, 1);
                        }
                        else if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast %s there.", new object[]
                            {
                                Spells.getLowerCaseName(imbuedSpell)
                            }));
                            SoundDefines.playSound(Sound.CantUse);
                        }
                    }
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast where you can't see."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return ActionState.CancelAction;
        }
    }
}
