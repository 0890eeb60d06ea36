/*
 * Resolves melee combat. attackAt looks up the creature on the target tile and asks canAttackCheck
 * whether taming, friendship, charm or fear replace the swing before any dice are rolled. If the
 * attack goes ahead, attackAt picks a pattern of swings from the talent code and the equipped
 * items, calls handleMeleeAttack once per swing, spends energy for several talents, reveals the
 * attacker and returns the movement animation's state. handleMeleeAttack rolls 2D6 against 7 plus
 * the defender's block, dodge and parry modifiers, and its block or parry outcomes can call it
 * again with the roles swapped. handleZombieBite, handleWristbowAttack and handleShieldBash are
 * side paths reached from that flow, and all of them read shared state through Singletons.
 */
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rogue.Logic
{
    public static partial class Actions
    {
        /// <summary>
        /// Returns true only when src should go on to roll a real attack against dst. False means
        /// the swing is replaced by a side effect (a tame, a friendly gesture, or a new friendship
        /// or fear status), or that either creature is null. The checks run in a fixed order and
        /// the first one that applies decides the result. A drake or bear tame therefore wins over
        /// the daemon wristband, which wins over src's friendship and charm, then dst's charm aura,
        /// and fear comes last.
        /// </summary>
        public static bool canAttackCheck(Creature src, Creature dst)
        {
            // With either creature null the method drops to the final return false, so attackAt
            // treats the attack as blocked and spends the turn.
            if (src != null && dst != null)
            {
                //do some quick checks to see if this needs to actually become handled
                if(src is Monster && ( (Monster)src).isInstanceOf("drake") && dst.hasThirdLegEffect(256L)) //IF the drake is tamed by the target's effect
                {
                    // Applies status effect 67 for a D3 duration with dst's ID as its source. This
                    // is the same effect id that a successful shield bash applies.
                    src.getEffects().addStatusEffect(67, Dice.roll("D3"), 0, dst.getID(), false);
                    ParticleEffects.showPrefab(src.getX(), src.getY(), 0, PrefabColor.Divine, PrefabEffect.Blast, Variation.Default, false);
                    // The drake's existing friend and enemy lists are cleared against the current
                    // area before it is made non-hostile and added as dst's friend, so it does not
                    // keep its old allegiances.
                    src.removeAllFriends(Singletons.area);
                    src.removeAllEnemies(Singletons.area);
                    src.setHostile(false);
                    dst.addFriend(src);
                    // Returning false cancels the swing; attackAt still treats the turn as spent.
                    return false;
                }

                // Same sequence as the drake tame, with a fire-coloured blast instead of a divine
                // one; it is keyed on dst's legendary effect rather than on a third-leg effect.
                if (src is Monster && ((Monster)src).isInstanceOf("bear") && dst.hasLegendaryEffect("Cheesy Musk")) //IF the bear is tamed by the target's legendary effect
                {
                    src.getEffects().addStatusEffect(67, Dice.roll("D3"), 0, dst.getID(), false);
                    ParticleEffects.showPrefab(src.getX(), src.getY(), 0, PrefabColor.Fire, PrefabEffect.Blast, Variation.Default, false);
                    src.removeAllFriends(Singletons.area);
                    src.removeAllEnemies(Singletons.area);
                    src.setHostile(false);
                    dst.addFriend(src);
                    return false;
                }

                // Quest bosses are excluded. Once this branch is entered it always returns, so a
                // daemon never reaches the friendship, charm or fear checks below.
                if (src.isDaemon() && !src.isQuestBoss() && dst.getItemArray().contains("Wristband of Liberalism", -1)) //if the wristband may tame the daemon instead of a normal attack
                {
                    // The daemon's mental check uses difficulty 6 if it is a monster and 8
                    // otherwise. Only a failed check takes effect, so the daemon is affected when
                    // it fails its save.
                    if (Dice.isFailure(Dice.mentalCheck(src, src.isMonster() ? 6 : 8)))
                    {
                        src.getEffects().addStatusEffect(67, Dice.roll("D3"), 0, dst.getID(), false);
                        ParticleEffects.showPrefab(src.getX(), src.getY(), 0, PrefabColor.Divine, PrefabEffect.Blast, Variation.Default, false);
                        // Status effect 67 is applied on every failed save, but the daemon is only
                        // recruited when dst also carries the Glove and has fewer than 8 friends.
                        // The friend cap is checked before adding, so the 8th recruit can still
                        // join when dst has 7 friends.
                        if (dst.getItemArray().contains("Glove of Liberalism", -1) && dst.getFriendCount() < 8)
                        {
                            src.removeAllFriends(Singletons.area);
                            src.removeAllEnemies(Singletons.area);
                            src.setHostile(false);
                            dst.addFriend(src);
                        }
                        // The swing is lost whether or not the daemon was recruited.
                        return false;
                    }
                    // The daemon resisted, so the attack goes ahead without the later checks.
                    return true;
                }

                //All the normal checks, start with having source friendly
                Effect srcFriendEffect = src.getEffects().findEffect(47);
                // Effect 47 is the same effect added further down when src fails a save against
                // dst's charm aura, so losing that save blocks later attacks while the effect
                // lasts.
                if (srcFriendEffect != null)
                {
                    string srcFriendEffectSrc = srcFriendEffect.getSource();
                    // CompareTo returning 0 means the effect's source string equals dst's ID.
                    // Friendship that belongs to another creature does not stop this attack.
                    if (srcFriendEffectSrc != null && srcFriendEffectSrc.CompareTo(dst.getID()) == 0) //if the source is friendly
                    {
                        // Only the player gets a combat-log message; other creatures silently lose
                        // the swing.
                        if (src == Singletons.player)
                        {
                            // A distance greater than 1 means the target is not adjacent, so the
                            // message is a blown kiss instead of a hug.
                            if(getDistance(src.getX(), src.getY(), dst.getX(), dst.getY()) > 1)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You blow kisses at %s.", new object[] { dst.getPrefixedName(false) }), false);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You lovingly hug %s.", new object[] { dst.getPrefixedName(false) }), false);
                            }
                        }
                        // Friendship toward dst always blocks the attack; there is no save.
                        return false;
                    }
                }

                //then check to see if there's still some charm running
                Effect srcCharmEffect = src.getEffects().findEffect(25);
                // Unlike friendship, a charm effect can be resisted on each attack. The mental
                // check difficulty is 7 plus the effect's power level, so a power 2 charm means
                // difficulty 9.
                if (srcCharmEffect != null)
                {
                    string srcCharmEffectSrc = srcCharmEffect.getSource();
                    if (srcCharmEffectSrc != null && srcCharmEffectSrc.CompareTo(dst.getID()) == 0)
                    {
                        // Failing the save keeps src charmed for this swing and prints the same
                        // messages as the friendship case.
                        if (Dice.isFailure(Dice.mentalCheck(src, 7 + srcCharmEffect.getPowerLevel()))) //IF we will fail the attack
                        {
                            if (src == Singletons.player)
                            {
                                if (getDistance(src.getX(), src.getY(), dst.getX(), dst.getY()) > 1)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You blow kisses at %s.", new object[] { dst.getPrefixedName(false) }), false);
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You lovingly hug %s.", new object[] { dst.getPrefixedName(false) }), false);
                                }
                            }
                            return false;
                        }
                        // Passing the charm save lets the attack proceed and skips dst's charm
                        // aura and the fear check.
                        return true;
                    }
                }

                //if the source is not charmed, see if the destination is
                if (!src.isImmuneToCharm() && dst.isCharming())
                {
                    int charmModifier = dst.getSizeModifier();
                    if (Dice.isFailure(Dice.mentalCheck(src, 7 + charmModifier))) //IF we fail the charming, source will become friendly
                    {
                        // Failing adds effect 47 with dst's ID as source for a D3 duration. The
                        // friendship check above then blocks further attacks against dst until
                        // that effect ends.
                        src.getEffects().addStatusEffect(47, Dice.roll("D3"), 0, dst.getID(), false);
                        return false;
                    }
                    // Resisting dst's charm lets the attack go ahead without a fear check.
                    return true;
                }

                //if all that fails, see if the source can safely fail the save against the destination's fear
                if (!src.isImmuneToFear())
                {
                    // Effect 12 on dst counts as a fear aura. Undead, daemons and monsters
                    // frighten even without that effect.
                    Effect dstFearEffect = dst.getEffects().findEffect(12);
                    if (dst.isUndead() || dst.isDaemon() || dst.isMonster() || dstFearEffect != null)
                    {
                        // The difficulty bonus starts as dst's size modifier, but an effect 12 on
                        // dst replaces it with that effect's power level. For example, size
                        // modifier 1 with a fear effect of power 3 gives difficulty 7 + 3 = 10.
                        int frightenModifier = dst.getSizeModifier();
                        if (dstFearEffect != null)
                        {
                            frightenModifier = dstFearEffect.getPowerLevel();
                        }

                        if (Dice.isFailure(Dice.mentalCheck(src, 7 + frightenModifier)))
                        {
                            // A failed fear save adds effect 44 with dst's ID as source for a D3
                            // duration and cancels the swing.
                            src.getEffects().addStatusEffect(44, Dice.roll("D3"), 0, dst.getID(), false);
                            return false;
                        }
                        // Once src has passed a fear check, the attack proceeds.
                        return true;
                    }
                }

                //if all else passes, we're safe to actually try to resolve this attack
                return true;
            }
            return false;
        }
        /// <summary>
        /// Performs creature's melee action on tile (x, y). The talent code is 0 for a plain
        /// attack. Returns CancelAction only when the player targets an empty tile, so no turn is
        /// spent. An empty tile for any other creature, or a null creature, gives FinishAction. A
        /// swing that goes ahead returns whatever the creature's movement animation returns from
        /// attackAt.
        /// </summary>
        public static ActionState attackAt(Creature creature, int x, int y, long talent)
        {
            if (creature != null)
            {
                Creature enemy = Singletons.area.getCreature(x, y);
                if (enemy != null) //if there's an enemy where they're trying to attack
                {
                    // Each attack attempt halves a daze (effect 57) longer than 1 with integer
                    // division, so a duration of 5 becomes 2 and then 1. A duration of 1 is left
                    // unchanged.
                    Effect dazed = creature.getEffects().findEffect(57);
                    if (dazed != null && dazed.getDuration() > 1)
                    {
                        dazed.setDuration(dazed.getDuration() / 2);
                    }
                    // The target is added as an enemy before any blocking check, so even a tamed
                    // or charmed attempt marks it as hostile. Attacking one's own tile skips this
                    // step.
                    if (creature != enemy && !creature.isEnemy(enemy))
                    {
                        creature.addEnemy(enemy);
                    }
                    // The player's dog refuses to attack the player and becomes the player's
                    // friend again. This costs the action but no energy.
                    if (creature.isPlayerDog() && enemy == Singletons.player) //if we're a player dog about to attack the player for some reason...
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s notices its master and stops attacking.",
                            new object[] { creature.getLocalizedName() }),
                            false);
                        creature.addFriend(enemy);
                        return ActionState.FinishAction;
                    }
                    // A blocked attack still ends the action. Talent attacks other than 2048 cost
                    // one energy, and the attacker is revealed as if it had swung.
                    if (!canAttackCheck(creature, enemy)) //If we're blocked from attacking, the turn is still spent
                    {
                        if (talent > 0L && talent != 2048L)
                        {
                            creature.adjustEnergy(-1);
                        }
                        revealHiddenCreature(creature);
                        return ActionState.FinishAction;
                    }

                    Item offhandItem;
                    Item mainHandItem = creature.getMainHandItem();
                    // With the pandamonium heritage, an empty-handed player counts as wielding
                    // fists. The player then uses the weapon path below with all of its talents
                    // instead of the plain unarmed path.
                    if(mainHandItem == null && creature == Singletons.player && Achievements.isCompleted(Heritage.THE_PANDAMONIUM, false)) //if we're the player, with pandamonium, and fists everywhere
                    {
                        mainHandItem = Weapon.FIST;
                    }
                    // A main-hand item that is null or not a Weapon goes to the unarmed branch at
                    // the end, which ignores the talent for the swing itself.
                    if (mainHandItem != null && mainHandItem is Weapon)
                    {
                        Weapon weapon = (Weapon)mainHandItem;
                        // A hidden creature making a plain attack with energy left and amulet
                        // effect 131072 turns it into a 2048 sneak attack. The energy is paid
                        // here, which is why case 2048 does not pay again.
                        if (talent == 0L && creature.getEnergy() > 0 && creature.isHidden() && creature.getEquipment().hasAmuletEffect(131072L, false)) //IF we're going to be sneak attacking with an eligible item
                        {
                            talent = 2048L;
                            creature.adjustEnergy(-1);
                        }
                        switch (talent)
                        {
                            // Talent 16 with an offhand weapon alternates main, offhand, main and
                            // offhand swings, stopping once the enemy dies. The fourth swing needs
                            // an agility modifier above 2.
                            case 16L:
                                offhandItem = getOffhandItem(creature, talent);
                                if (offhandItem != null && offhandItem is Weapon) // IF we have an offhand weapon
                                {
                                    if (!enemy.isDead())
                                    {
                                        handleMeleeAttack(creature, enemy, weapon, talent, false);  // handle our main attack
                                        if (!enemy.isDead())
                                        {
                                            handleMeleeAttack(creature, enemy, (Weapon)offhandItem, talent, true); // try offhand attack
                                            if (!enemy.isDead())
                                            {
                                                handleMeleeAttack(creature, enemy, weapon, talent, false); // try main attack (again)
                                                if (!enemy.isDead() && creature.getAgilityModifier(false) > 2)
                                                {
                                                    handleMeleeAttack(creature, enemy, (Weapon)offhandItem, talent, true); // IF our agility is AMAZING, try offhand attack (again)
                                                }
                                            }
                                        }
                                    }
                                }
                                else // ELSE, only one weapon, do the thing with the loop.
                                {
                                    // With a single weapon the loop bound j is 2 for a positive
                                    // agility modifier and 1 otherwise. An agility modifier of 1
                                    // therefore gives two main-hand swings unless the first one
                                    // kills.
                                    for (int j = creature.getAgilityModifier(false) > 0 ? 2 : 1, hitCount = 0; j > hitCount && !enemy.isDead(); hitCount++)
                                    {
                                        handleMeleeAttack(creature, enemy, weapon, talent, false);
                                    }
                                }
                                // Talent 16 costs one energy however many swings were made.
                                creature.adjustEnergy(-1);
                                revealHiddenCreature(creature);
                                return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                            // Sneak attack: the 2048 code is passed to both swings, so
                            // handleMeleeAttack zeroes the defender's block, dodge and parry for
                            // the offhand swing too. A two-handed weapon gets no offhand swing.
                            case 2048L:
                                handleMeleeAttack(creature, enemy, weapon, talent, false);
                                if (!weapon.isTwoHanded() && !enemy.isDead())
                                {
                                    offhandItem = getOffhandItem(creature, talent);
                                    if (offhandItem != null && offhandItem is Weapon)
                                    {
                                        handleMeleeAttack(creature, enemy, (Weapon)offhandItem, talent, true);
                                    }
                                }
                                revealHiddenCreature(creature);
                                return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                            // Only the main-hand swing carries talent 128. The offhand follow-up
                            // uses code 0, so only the first swing gets the talent's effect in the
                            // damage code.
                            case 128L:
                                handleMeleeAttack(creature, enemy, weapon, talent, false);
                                if (!weapon.isTwoHanded() && !enemy.isDead())
                                {
                                    offhandItem = getOffhandItem(creature, talent);
                                    if (offhandItem != null && offhandItem is Weapon)
                                    {
                                        handleMeleeAttack(creature, enemy, (Weapon)offhandItem, 0L, true);
                                    }
                                }
                                creature.adjustEnergy(-1);
                                revealHiddenCreature(creature);
                                return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                            // Same shape as talent 128: the talent goes on the main swing only,
                            // the offhand swing uses code 0, and one energy is spent.
                            case 256L:
                                handleMeleeAttack(creature, enemy, weapon, talent, false);
                                if (!weapon.isTwoHanded() && !enemy.isDead())
                                {
                                    offhandItem = getOffhandItem(creature, talent);
                                    if (offhandItem != null && offhandItem is Weapon)
                                    {
                                        handleMeleeAttack(creature, enemy, (Weapon)offhandItem, 0L, true);
                                    }
                                }
                                creature.adjustEnergy(-1);
                                revealHiddenCreature(creature);
                                return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                            case 512L:
                                {
                                    // The swept set is chosen by the strength modifier and may be
                                    // null. In that case no one is hit by the sweep and the
                                    // offhand follow-up targets the originally clicked enemy.
                                    IEnumerable sweepingBlowCreatures = getSweepingBlowCreatures(creature, x, y, creature.getStrengthModifier(false));
                                    int deadCreatureCount = 0;
                                    if (sweepingBlowCreatures != null)
                                    {
                                        foreach (Creature targetedCreature in sweepingBlowCreatures)
                                        {
                                            // enemy is overwritten on each pass, so after the loop
                                            // it refers to the last swept creature. The offhand
                                            // swing and the returned animation use that creature.
                                            enemy = targetedCreature;
                                            handleMeleeAttack(creature, enemy, weapon, talent, false);
                                            if (creature.hasBloodline(128L)) //IF the bloodline grants extra sweeping hits
                                            {
                                                // The bloodline grants strength modifier divided by
                                                // 3 extra swings, truncated. A modifier of 7 gives 2
                                                // bonus swings and the third whirlwind sound. The
                                                // sound plays once per swept creature: 0 bonus hits
                                                // gives sound 1, 1 gives sound 2, and any other
                                                // value gives sound 3.
                                                int bonusHits = creature.getStrengthModifier(false) / 3;
                                                for (int i = 0; i < bonusHits; i++)
                                                {
                                                    handleMeleeAttack(creature, enemy, weapon, talent, false);
                                                }
                                                switch (bonusHits)
                                                {
                                                    case 0:
                                                        SoundDefines.playSound(Sound.Whirlwind1, creature, null);
                                                        break;
                                                    case 1:
                                                        SoundDefines.playSound(Sound.Whirlwind2, creature, null);
                                                        break;
                                                    default:
                                                        SoundDefines.playSound(Sound.Whirlwind3, creature, null);
                                                        break;
                                                }
                                            }
                                            // Deaths are counted per swept creature after its
                                            // swings. A creature killed by the later offhand swing
                                            // is counted separately below.
                                            if (enemy.isDead())
                                            {
                                                deadCreatureCount++;
                                            }
                                        }
                                    }
                                    if (!weapon.isTwoHanded() && !enemy.isDead())
                                    {
                                        offhandItem = getOffhandItem(creature, talent);
                                        if (offhandItem != null && offhandItem is Weapon)
                                        {
                                            handleMeleeAttack(creature, enemy, (Weapon)offhandItem, 0L, true);
                                            if (enemy.isDead())
                                            {
                                                deadCreatureCount++;
                                            }
                                        }
                                    }
                                    // Five or more kills from a single sweep, including the
                                    // offhand follow-up, complete the red mist challenge.
                                    if (deadCreatureCount >= 5)
                                    {
                                        Achievements.setCompleted(Challenge.THE_RED_MIST, true, true);
                                    }
                                    creature.adjustEnergy(-1);
                                    revealHiddenCreature(creature);
                                    return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                                }
                            case 1024L:
                                // With 6 or more Ebonheart pieces, a free main-hand swing with
                                // code 0 comes before the bash. Without the set, talent 1024 makes
                                // no weapon swing at all.
                                if (creature.getSetItemCount("Ebonheart", false) >= 6) //IF we have the full set, give a free attack
                                {
                                    handleMeleeAttack(creature, enemy, weapon, 0L, false);
                                }
                                offhandItem = getOffhandItem(creature, talent);
                                // The bash only happens when the offhand item is a Shield; there
                                // is no offhand weapon swing in this case. Energy is spent either
                                // way.
                                if (offhandItem != null && offhandItem is Shield)
                                {
                                    handleShieldBash(creature, enemy, (Shield)offhandItem);
                                }
                                creature.adjustEnergy(-1);
                                revealHiddenCreature(creature);
                                return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                            default:
                                // Any other talent code, including 0, swings with code 0, so
                                // unlisted talents add nothing to the swing. getOffhandItem still
                                // receives the original talent.
                                handleMeleeAttack(creature, enemy, weapon, 0L, false);
                                if (!weapon.isTwoHanded() && !enemy.isDead())
                                {
                                    offhandItem = getOffhandItem(creature, talent);
                                    if (offhandItem != null && offhandItem is Weapon)
                                    {
                                        handleMeleeAttack(creature, enemy, (Weapon)offhandItem, 0L, true);
                                    }
                                }
                                revealHiddenCreature(creature);
                                return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                        }
                    }
                    else //IF we're attempting this without a weapon in our hand
                    {
                        // Passing null makes handleMeleeAttack substitute fists. The talent is
                        // ignored for both swings here but still costs one energy when it is
                        // positive.
                        handleMeleeAttack(creature, enemy, null, 0L, false);
                        offhandItem = getOffhandItem(creature, talent);
                        if (offhandItem != null && offhandItem is Weapon)
                        {
                            handleMeleeAttack(creature, enemy, (Weapon)offhandItem, 0L, true);
                        }
                        if(talent > 0L)
                        {
                            creature.adjustEnergy(-1);
                        }
                        revealHiddenCreature(creature);

                        return Singletons.areaAnim.getMovementAnim(creature).attackAt(creature, enemy);
                    }
                }
                else if(creature == Singletons.player)
                {
                    // Only the player cancels on an empty tile; other creatures fall through to
                    // FinishAction.
                    return ActionState.CancelAction;
                }
            }
            return ActionState.FinishAction;
        }

        /// <summary>
        /// Resolves one swing from src at dst. It computes attacker modifiers, folds ring bonuses
        /// into the defender's block, dodge and parry, rolls 2D6 with at most one reroll, and then
        /// picks a single outcome from a fixed order: critical failure, critical hit, hit, block,
        /// dodge, parry, miss. Defender counters call this method again with the roles swapped. The
        /// defender is revealed at the end unless the swing is aborted early.
        /// </summary>
        public static void handleMeleeAttack(Creature src, Creature dst, Weapon weapon, long talent, bool offhand = false)
        {
            // A ranged or missing weapon is swung as fists, so every later weapon check sees a
            // real melee Weapon.
            if (weapon == null || !weapon.isMelee()) // IF we have no melee weapon, use fists
            {
                weapon = Weapon.FIST;
            }
            if (src != null && dst != null)
            {
                int strengthModifier;
                int agilityModifier;
                int toHitModifier;
                int damageModifier;
                int killingBlowModifier;
                int blockModifier;
                int dodgeModifier;
                int parryModifier;
                Equipment dstEquipment;
                int ringOfVelnsModifier;
                bool rerollFailedToHit;
                bool rerollSuccessfulToHit;
                int toHitRoll;
                int toHitD1;
                int toHitD2;
                int hitModifier;
                bool criticalFailureRoll;
                Damage.Result result;

                // Fists skip the grease check. When handleRingOfGrease returns true the swing is
                // aborted before any roll, and the defender is not revealed.
                if (weapon != Weapon.FIST && handleRingOfGrease(src, weapon))
                {
                    return;
                }

                if (src.isZombie() && dst == Singletons.player)
                {
                    // The location is only tested for null, as a sign that the player has an
                    // adjacent square to wriggle into.
                    Location adjacentEncroachLocation = Singletons.area.getRandomAdjacentLocation(Singletons.player.getX(), Singletons.player.getY(), false);
                    //if the player is immobile, or can't encroach to wiggle free, or rolls 6 or better
                    if (dst.isImmobile() || adjacentEncroachLocation == null || Dice.roll("D6") + dst.getCriticalFailureModifier() >= 6)
                    {
                        // A zombie attacking the player bites instead of swinging when the player
                        // is immobile, has no free adjacent square, or rolls D6 plus their
                        // critical failure modifier at 6 or more. Otherwise a normal swing
                        // follows. handleZombieBite still grants its own reflex save.
                        handleZombieBite(src, dst);
                        return;
                    }
                }

                strengthModifier = src.getStrengthModifier(false);
                agilityModifier = src.getAgilityModifier(false);
                toHitModifier = strengthModifier;
                damageModifier = strengthModifier;

                // A higher agility modifier replaces strength for both to-hit and damage with
                // small weapons, or with medium weapons held with an empty offhand. For example,
                // strength 1 and agility 3 with a small weapon gives 3 for both.
                if (agilityModifier > strengthModifier && (weapon.isSmall() || weapon.isMedium() && src.getOffhandItem() == null))
                {
                    toHitModifier = agilityModifier;
                    damageModifier = agilityModifier;
                }

                // The melee hit modifier affects only to-hit, not damage.
                toHitModifier += src.getMeleeHitModifier();

                if (talent == 64L) // + 1 damage
                {
                    damageModifier++;
                }

                if (src.hasGift(32L)) // + 1 damage
                {
                    damageModifier++;
                }

                // Offhand swings without talent 524288 take -2 to hit. A non-negative damage
                // modifier becomes -1 and a negative one doubles, so -2 becomes -4. The two-handed
                // bonus below is then skipped for this swing.
                if (offhand && !src.isTalentKnown(524288L)) // if we are attacking offhand without the proficiency
                {
                    toHitModifier -= 2; // -2 to hit modifier

                    if (damageModifier >= 0)
                    {
                        damageModifier = -1;
                    }
                    else // damage modifier <= -1
                    {
                        damageModifier *= 2; // double negative modifier
                    }
                }
                else if (weapon.isMedium() && src.getOffhandItem() == null || weapon.isLarge())
                {
                    if (damageModifier > 0)
                    {
                        damageModifier = (int)Math.Ceiling(damageModifier * 1.5); // (50% increase to damage)
                    }
                    else // Damage modifier <= 0
                    {
                        damageModifier = 0; // Negative damage rounds to nothing
                    }
                }

                blockModifier = dst.getBlockModifier();
                dodgeModifier = dst.getDodgeModifier();
                parryModifier = dst.getParryModifier();
                dstEquipment = dst.getEquipment();

                // ringOfVelnsModifier holds the deflection ring value. It is only used inside the
                // evasion branch below, so deflection without an evasion ring adds nothing.
                ringOfVelnsModifier = dstEquipment.getRingOfDeflectionModifier();
                int ringOfEvasionModifier = dstEquipment.getRingOfEvasionModifier();
                // The evasion bonus goes into the first defence that still fits under its cap:
                // block, then dodge. Failing both, deflection goes to parry, and failing that,
                // evasion goes to parry. At most one bonus is added, and none if nothing fits.
                if (ringOfEvasionModifier > 0) //If we have a ring of evasion
                {
                    if (blockModifier + ringOfEvasionModifier <= dstEquipment.getMaxBlockModifier()) //IF we aren't at block cap, but can fit evasion in it
                    {
                        blockModifier += ringOfEvasionModifier;
                    }
                    else if (dodgeModifier + ringOfEvasionModifier <= dstEquipment.getMaxDodgeModifier()) //IF evasion fits under the dodge cap
                    {
                        dodgeModifier += ringOfEvasionModifier;
                    }
                    else if (ringOfVelnsModifier > 0 && parryModifier + ringOfVelnsModifier <= dstEquipment.getMaxParryModifier()) //IF we have deflection, and it fits under the parry cap
                    {
                        parryModifier += ringOfVelnsModifier;
                    }
                    else if (parryModifier + ringOfEvasionModifier <= dstEquipment.getMaxParryModifier()) //IF evasion fits under the parry cap
                    {
                        parryModifier += ringOfEvasionModifier;
                    }
                }

                // Flailing weapons ignore block and parry on a 5 or 6, a one-in-three chance;
                // dodge still counts.
                if (weapon != null && weapon.isFlailing() && Dice.roll("D6") >= 5) //5+ on D6, reduce block and parry modifiers to 0
                {
                    blockModifier = 0;
                    parryModifier = 0;
                }
                // An invisible attacker or a sneak attack removes all three defences, so the
                // target number drops to a flat 7.
                if (src.isInvisible() || talent == 2048L)
                {
                    blockModifier = 0;
                    dodgeModifier = 0;
                    parryModifier = 0;
                }

                // This runs after the zeroing above, so an unseen invisible defender keeps a dodge
                // of 5 even against a sneak attack. It replaces the defender's own dodge instead
                // of adding to it.
                if (dst.isInvisible() && !AI.canSeeInvisible(src))
                {
                    dodgeModifier = 5; //5 mods for dodge
                } 

                // For example, block 1, dodge 2 and parry 0 give a target of 10 for dice plus
                // toHitModifier.
                toHitRoll = 7 + blockModifier + dodgeModifier + parryModifier;
                rerollFailedToHit = Dice.rerollFailedMeleeToHitRolls(src);
                rerollSuccessfulToHit = Dice.rerollSuccessfulMeleeToHitRolls(src);

                // The two dice are kept separately so that doubles can be detected for
                // criticalFailureRoll.
                toHitD1 = Dice.roll("D6");
                toHitD2 = Dice.roll("D6");
                hitModifier = toHitD1 + toHitD2;
                // At most one reroll happens. Whether it triggers depends on which side of the
                // target the first roll fell, and the second roll stands even if it is worse.
                if ((hitModifier + toHitModifier < toHitRoll && rerollFailedToHit) //Failed To Hit, but Re-rollable
                        || (hitModifier + toHitModifier >= toHitRoll && rerollSuccessfulToHit)) //Suceeded to hit, but is Re-rollable
                {
                    toHitD1 = Dice.roll("D6");
                    toHitD2 = Dice.roll("D6");
                    hitModifier = toHitD1 + toHitD2;
                }
                // is1mod13fix forces the normal-hit branch for a helpless defender whose bonus
                // roll did not turn into a critical.
                bool is1mod13fix = false; //a helpless defender is always hit
                // Against a sleeping, paralysed, shocked, stunned or powerless defender, D6 plus
                // the critical success modifier at 6 or more sets the total to 12. That reaches
                // the critical-hit branch.
                if (dst.isAsleep() || dst.isParalysed() || dst.isShocked() || dst.isStunned() || dst.isPowerless()) //IF defender is 'helpless'
                {
                    if (Dice.roll("D6") + src.getCriticalSuccessModifier() >= 6) // 6 or better, then critical hit
                    {
                        hitModifier = 12;
                    }
                    else //else hit as normal
                    {
                        is1mod13fix = true;
                    }
                }

                // && binds before ||, so the flag is set by any doubles, or by the bloodline when
                // swinging a large melee weapon with a total of exactly 7. It is only forwarded to
                // Damage.getWeaponDamage.
                criticalFailureRoll = (toHitD1 == toHitD2) || src.hasBloodline(67108864L) && weapon.isMelee() && weapon.isLarge() && hitModifier == 7;

                // This test ignores toHitModifier and the defences. A total of 3 with a critical
                // failure modifier of 1 gives 2, a critical failure, which only damages the
                // attacker's own weapon.
                if (hitModifier - src.getCriticalFailureModifier() <= 2) //Critical Failure
                {
                    SoundDefines.playSound(Sound.MeleeMiss, dst, null);
                    printMeleeMiss(src, dst, weapon);
                    handleDamageToWeapon(src, weapon, false);
                }
                else if (hitModifier + src.getCriticalSuccessModifier() >= 12) //Critical Hit
                {
                    SoundDefines.playSound(Sound.MeleeHit, dst, null);
                    result = Damage.getWeaponDamage(src, dst, weapon, null, talent, damageModifier, true, false, criticalFailureRoll);
                    if (result != null)
                    {
                        printMeleeHit(src, dst, weapon, result);
                        Damage.applyDamageEffects(src, dst, result);
                        // Dispossess needs gift 262144, the defender not immune to disarm, a
                        // natural 6 on D6 and a passed disarmCheck, checked in that order.
                        if (!dst.isImmuneToDisarm() && src.hasGift(262144L) && Dice.roll("D6") == 6 && Dice.disarmCheck(src, dst)) //Dispossess chance
                        {
                            disarmItem(src, dst, false);
                        }
                    }
                    // The shapeshift extras run on any player critical, even when getWeaponDamage
                    // returned null.
                    if (src == Singletons.player)
                    {
                        if (src.isBearForm())
                        {
                            // With blood frenzy completed, a bear-form critical triggers spell 256
                            // at the player's own tile, using the charisma modifier floored at 0.
                            // Before completion, a bear-form critical against a unique Human
                            // completes it instead.
                            if (Achievements.isCompleted(Heritage.BLOOD_FRENZY, false))
                            {
                                killingBlowModifier = src.getCharismaModifier(false);
                                if (killingBlowModifier < 0)
                                {
                                    killingBlowModifier = 0;
                                }
                                Spells.handleSpellHit(src, 256L, 1, killingBlowModifier, src.getX(), src.getY(), true);
                            }
                            else if (dst is Human && ((Human)dst).isUniqueCharacter())
                            {
                                Achievements.setCompleted(Heritage.BLOOD_FRENZY, true, true);
                            }
                        }
                        // A wolf form with face muncher completed gets the same spell 256
                        // follow-up as the bear.
                        if (src.isWolfForm() && Achievements.isCompleted(Heritage.FACE_MUNCHER, false))
                        {
                            killingBlowModifier = src.getCharismaModifier(false);
                            if (killingBlowModifier < 0)
                            {
                                killingBlowModifier = 0;
                            }
                            Spells.handleSpellHit(src, 256L, 1, killingBlowModifier, src.getX(), src.getY(), true);
                        }
                    }
                }
                else if (hitModifier + toHitModifier >= toHitRoll || is1mod13fix) //Normal hit
                {
                    SoundDefines.playSound(Sound.MeleeHit, dst, null);
                    result = Damage.getWeaponDamage(src, dst, weapon, null, talent, damageModifier, false, false, criticalFailureRoll);
                    if (result != null)
                    {
                        printMeleeHit(src, dst, weapon, result);
                        Damage.applyDamageEffects(src, dst, result);
                        if (!dst.isImmuneToDisarm() && src.hasGift(262144L) && Dice.roll("D6") == 6 && Dice.disarmCheck(src, dst)) //Dispossess chance
                        {
                            disarmItem(src, dst, false);
                        }
                    }
                }
                else if (hitModifier + toHitModifier >= toHitRoll - blockModifier) //Blocked
                {
                    SoundDefines.playSound(Sound.MeleeBlock, dst, null);
                    printIsBlockedBy(src, dst, weapon);
                    handleDamageToWeapon(src, weapon, false);
                    // The defender's weapon or shield wear is skipped when handleRingOfGrease
                    // returns true for the defender's offhand item.
                    if (!handleRingOfGrease(dst, dst.getOffhandItem()))
                    {
                        handleDamageToWeaponOrShield(dst);
                    }
                    // Clears the defender's block state after it has absorbed this attack.
                    dst.setBlockState(false); // remove 'block' state since our attack was blocked
                    // Revenge needs talent 1024 and bloodline 16 on the defender. It is a full
                    // handleMeleeAttack with the roles swapped and code 0, so its own block or
                    // parry can trigger the original attacker's counters in turn.
                    if (dst.isTalentKnown(1024L) && dst.hasBloodline(16L)) //revenge attack after a block
                    {
                        Item storedItemAsWeapon = dst.getMainHandItem();
                        // The same pandamonium fist rule as in attackAt lets an empty-handed
                        // player counterattack.
                        if (storedItemAsWeapon == null && dst == Singletons.player && Achievements.isCompleted(Heritage.THE_PANDAMONIUM, false)) //fists count as a weapon
                        {
                            storedItemAsWeapon = Weapon.FIST;
                        }
                        if (storedItemAsWeapon != null && storedItemAsWeapon is Weapon)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You perform a revenge attack against %s with %s.",
                                    new object[] { src.getPrefixedName(false), storedItemAsWeapon.getPrefixedName(false) }),
                                    false);

                            Singletons.gameScreen.showCombatText(
                                Localization.getString(StrCat.CombatTexts, "Revenge"), ColorDefines.ORANGE, dst.getX(), dst.getY(), 1000);

                            handleMeleeAttack(dst, src, (Weapon)storedItemAsWeapon, 0L, false);
                        }
                    }
                }
                else if (hitModifier + toHitModifier >= toHitRoll - blockModifier - dodgeModifier) //Dodged
                {
                    SoundDefines.playSound(Sound.MeleeMiss, dst, null);
                    printIsDodgedBy(src, dst, weapon);
                    // Clears the defender's dodge state after a successful dodge. A dodge does not
                    // wear either creature's weapon.
                    dst.setDodgeState(false);
                }
                else if (hitModifier + toHitModifier >= toHitRoll - blockModifier - dodgeModifier - parryModifier) //Parried
                {
                    SoundDefines.playSound(Sound.MeleeParry, dst, null);
                    printIsParriedBy(src, dst, weapon);
                    handleDamageToWeapon(src, weapon, false);
                    if (!handleRingOfGrease(dst, dst.getOffhandItem()))
                    {
                        handleDamageToWeaponOrShield(dst);
                    }
                    dst.setParryState(false);
                    // Riposte needs talent 524288 and bloodline 16384 on the defender and works
                    // like the revenge counter.
                    if (dst.isTalentKnown(524288L) && dst.hasBloodline(16384L)) //parry riposte
                    {
                        Item storedItemAsWeapon = dst.getMainHandItem();
                        if (storedItemAsWeapon == null && dst == Singletons.player && Achievements.isCompleted(Heritage.THE_PANDAMONIUM, false)) //fists count as a weapon
                        {
                            storedItemAsWeapon = Weapon.FIST;
                        }
                        if (storedItemAsWeapon != null && storedItemAsWeapon is Weapon)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You perform a riposte attack against %s with %s.",
                                    new object[] { src.getPrefixedName(false), storedItemAsWeapon.getPrefixedName(false) }),
                                    false);

                            Singletons.gameScreen.showCombatText(
                                Localization.getString(StrCat.CombatTexts, "Riposte"),
                                ColorDefines.ORANGE, dst.getX(), dst.getY(), 1000);

                            handleMeleeAttack(dst, src, (Weapon)storedItemAsWeapon, 0L, false);
                        }
                    }
                    // The wristbow counter fires after any parry by a defender carrying it,
                    // independent of the riposte requirements, so both can happen on one parry.
                    if (dst.getItemArray().contains("Duelist's Wristbow", -1))
                    {
                        handleWristbowAttack(dst, src);
                    }
                }
                else //Missed
                {
                    SoundDefines.playSound(Sound.MeleeMiss, dst, null);
                    printMeleeMiss(src, dst, weapon);
                }
                // The defender is revealed after every outcome, because being attacked exposes it.
                revealHiddenCreature(dst);
            }
        }
        /// <summary>
        /// Gives dst a reflex save against difficulty 7. On failure it deals D3 physical damage and
        /// adds misc effect 86 with duration 6000, sourced to the zombie.
        /// </summary>
        public static void handleZombieBite(Creature src, Creature dst)
        {
            if (src != null && dst != null)
            {
                if (dst == Singletons.player)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s attempts to grab and bite you.",
                        new object[] { src.getLocalizedName() }),
                        false);
                }
                SoundDefines.playSound(Sound.ZombieBite, null, null);
                int reflexSaveMod = Dice.reflexCheck(dst, 7);
                // The adjacent location is only tested for existence. dst is not moved into it.
                Location adjacentEncroachLocation = Singletons.area.getRandomAdjacentLocation(dst.getX(), dst.getY(), false);
                // Escaping needs all three: dst is mobile, the reflex save succeeds, and an
                // adjacent location exists. Any other case is bitten.
                if (!dst.isImmobile() && Dice.isSuccess(reflexSaveMod) && adjacentEncroachLocation != null)
                {
                    if (dst == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You quickly lean back before being bitten by %s.",
                            new object[] { src.getTheName(false) }),
                            false);
                        // The reflex-save statistic and combat text are only recorded for the
                        // player.
                        Statistics.inc(Statistic.REFLEX_SAVES, 1);
                        Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Reflex Save"), ColorDefines.ORANGE, dst.getX(), dst.getY(), 1000);
                    }
                }
                else
                {
                    if (dst == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s grabs you and bites a chunk of your flesh.",
                        new object[] { src.getLocalizedName() }),
                        false);
                    }
                    Damage.Result result = new Damage.Result();
                    result.setPhysicalDamage(Dice.roll("D3"));
                    Damage.applyDamageEffects(src, dst, result);
                    dst.getEffects().addMiscEffect(86, 6000, 0, src.getID());

                }
            }
        }
        /// <summary>
        /// Makes dst-bound crossbow counter-shot from src with no to-hit roll. It lands whenever
        /// Damage.getWeaponDamage returns a result.
        /// </summary>
        public static void handleWristbowAttack(Creature src, Creature dst)
        {
            if (src != null && dst != null)
            {
                // The damage modifier is agility plus 1 with gift 32768, floored at 0. Unlike
                // melee, a negative agility never lowers the shot's damage.
                int dexModifier = src.getAgilityModifier(false);
                if (src.hasGift(32768L)) // + 1 damage
                {
                    dexModifier++;
                }
                if (dexModifier < 0) //fix up damage
                {
                    dexModifier = 0;
                }
                // A Crossbow and a Bolt are built through Item.createItem only to feed the damage
                // calculation and the hit message.
                Weapon crossbow = (Weapon)Item.createItem("Crossbow", true); //make fake stuff
                Arrow bolt = (Arrow)Item.createItem("Bolt", true);

                Damage.Result result = Damage.getWeaponDamage(src, dst, crossbow, bolt, 0L, dexModifier, false, false, false);

                if (result != null)
                {
                    // Log lines are written only when the player is the shooter or the target;
                    // printArrowHits runs either way.
                    if (src == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You perform a counter attack and shoot a bolt at %s with your wristbow.",
                            new object[] { dst.getPrefixedName(false) }),
                            false);
                    }
                    else if (dst == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s performs a counter attack and shoots a bolt at you with a wristbow.",
                            new object[] { src.getPrefixedName(true) }),
                            false);
                    }
                    printArrowHits(src, dst, bolt, result, 1);
                    Damage.applyDamageEffects(src, dst, result);
                    SoundDefines.playSound(Sound.RearmWeapon, null, null);
                }
            }
        }
        /// <summary>
        /// Resolves a shield bash from the 1024 talent. It uses a flat target of 7 with no defender
        /// block, dodge or parry. On a hit or critical hit it deals shield damage plus modifiers
        /// minus physical resistance, with knockback 1, and may add status effect 67 to a survivor.
        /// </summary>
        public static void handleShieldBash(Creature src, Creature dst, Shield shield)
        {
            if (src != null && dst != null && shield != null)
            {
                // Greasy hands end the bash before any roll, and the defender is not revealed.
                if (handleRingOfGrease(src, shield))
                {
                    return;
                }
                int toHitModifier;
                int damageModifier;
                // Strength drives both to-hit and damage here; agility is never used.
                toHitModifier = damageModifier = src.getStrengthModifier(false);

                toHitModifier += src.getMeleeHitModifier();
                if (src.hasGift(32L)) // + 1 damage
                {
                    damageModifier++;
                }
                // The same talent 524288 gates the offhand penalty: -2 to hit, and a damage
                // modifier of -1 or double its negative value.
                if (!src.isTalentKnown(524288L))
                {
                    toHitModifier -= 2; // -2 to hit modifier
                    if (damageModifier >= 0)
                    {
                        damageModifier = -1;
                    }
                    else // damage modifier <= -1
                    {
                        damageModifier *= 2;
                    }
                }

                bool rerollFailedToHit = Dice.rerollFailedMeleeToHitRolls(src);
                bool rerollSuccessfulToHit = Dice.rerollSuccessfulMeleeToHitRolls(src);
                int toHitRoll = 7;
                // Rolled as a single 2D6, so there is no doubles check here and nothing is passed
                // as a critical-failure flag.
                int hitModifier = Dice.roll("2D6");
                if ((hitModifier + toHitModifier < toHitRoll && rerollFailedToHit) //Failed To Hit, but Re-rollable
                        || (hitModifier + toHitModifier >= toHitRoll && rerollSuccessfulToHit)) //Suceeded to hit, but is Re-rollable
                {
                    hitModifier = Dice.roll("2D6");
                }
                if (dst.isAsleep() || dst.isParalysed() || dst.isShocked() || dst.isStunned() || dst.isPowerless()) //IF defender is 'helpless'
                {
                    if (Dice.roll("D6") + src.getCriticalSuccessModifier() >= 6) // 6 or better, then critical hit
                    {
                        hitModifier = 12;
                    }
                    else //else hit as normal
                    {
                        // Setting the total to 7 minus toHitModifier makes dice plus modifier land
                        // exactly on the target of 7. With toHitModifier 2 the total becomes 5.
                        hitModifier = toHitRoll - toHitModifier;
                    }
                }

                if (hitModifier - src.getCriticalFailureModifier() <= 2) //Critical Failure
                {
                    SoundDefines.playSound(Sound.MeleeMiss, dst, null);
                    printShieldBashMiss(src, dst);
                    handleDamageToWeaponOrShield(src);
                }
                else if (hitModifier + src.getCriticalSuccessModifier() >= 12) //Critical Hit
                {
                    // For example, shield damage 4 plus modifier 1 minus resistance 2 gives 3. A
                    // result of 0 or less still prints a message but applies nothing.
                    int rawShieldBashDamage = shield.getDamage().getDamage() + damageModifier;
                    int damageReduction = dst.getModifiedResistance(src, Resistance.Type.Physical, true);
                    int shieldBashDamage = rawShieldBashDamage - damageReduction;
                    SoundDefines.playSound(Sound.MeleeBlock, dst, null);
                    printShieldBashHits(src, dst, shieldBashDamage, true);
                    if (shieldBashDamage > 0)
                    {
                        Damage.Result shieldBashResult = new Damage.Result(true);
                        shieldBashResult.setPhysicalDamage(shieldBashDamage);
                        shieldBashResult.setKnockBackDamage(1);
                        Damage.applyDamageEffects(src, dst, shieldBashResult);
                        if (!dst.isImmuneToDisarm() && src.hasGift(262144L) && Dice.roll("D6") == 6 && Dice.disarmCheck(src, dst))
                        {
                            disarmItem(src, dst, false);
                        }
                        if (dst.getHealth() > 0)
                        {
                            if (!dst.isImmuneToStun())
                            {
                                // The duration of effect 67 on a critical is 2D3, halved when the
                                // item in equipment slot 4 is closed Armour, and raised to at
                                // least 1. A roll of 5 against closed armour gives 2.
                                int strippedDurationModifier = Dice.roll("2D3");
                                Item clothingItem = dst.getEquippedItem(4);
                                if (clothingItem != null && clothingItem is Armour && ((Armour)clothingItem).isClosed())
                                {
                                    strippedDurationModifier /= 2;
                                }
                                if (strippedDurationModifier == 0)
                                {
                                    strippedDurationModifier = 1;
                                }
                                dst.getEffects().addStatusEffect(67, strippedDurationModifier, 0, src.getID(), false);
                            }
                        }
                        else if (dst == Singletons.player)
                        {
                            Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_SHIELD_BASH,
                                new object[] { Localization.getPronounString(Pronoun.He), src.getPrefixedName(false) }));
                        }
                    }
                }
                else if (hitModifier + toHitModifier >= toHitRoll) //hit
                {
                    int rawShieldBashDamage = shield.getDamage().getDamage() + damageModifier;
                    // On a normal hit the resistance lookup passes false where the critical passed
                    // true.
                    int damageReduction = dst.getModifiedResistance(src, Resistance.Type.Physical, false);
                    int shieldBashDamage = rawShieldBashDamage - damageReduction;
                    SoundDefines.playSound(Sound.MeleeBlock, dst, null);
                    printShieldBashHits(src, dst, shieldBashDamage, false);
                    if (shieldBashDamage > 0)
                    {
                        Damage.Result shieldBashResult = new Damage.Result(false);
                        shieldBashResult.setPhysicalDamage(shieldBashDamage);
                        shieldBashResult.setKnockBackDamage(1);
                        Damage.applyDamageEffects(src, dst, shieldBashResult);
                        if (!dst.isImmuneToDisarm() && src.hasGift(262144L) && Dice.roll("D6") == 6 && Dice.disarmCheck(src, dst))
                        {
                            disarmItem(src, dst, false);
                        }
                        if (dst.getHealth() > 0)
                        {
                            if (!dst.isImmuneToStun())
                            {
                                // A normal hit uses D3 instead of 2D3 for the duration. A roll of
                                // 1 halved to 0 by closed armour is raised back to 1.
                                int strippedDurationModifier = Dice.roll("D3");
                                Item clothingItem = dst.getEquippedItem(4);
                                if (clothingItem != null && clothingItem is Armour && ((Armour)clothingItem).isClosed())
                                {
                                    strippedDurationModifier /= 2;
                                }
                                if (strippedDurationModifier == 0)
                                {
                                    strippedDurationModifier = 1;
                                }
                                dst.getEffects().addStatusEffect(67, strippedDurationModifier, 0, src.getID(), false);
                            }
                        }
                        else if (dst == Singletons.player)
                        {
                            Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_SHIELD_BASH,
                                new object[] { Localization.getPronounString(Pronoun.He), src.getPrefixedName(false) }));
                        }
                    }
                }
                else
                {
                    // A miss makes no weapon or shield wear, unlike a critical failure.
                    SoundDefines.playSound(Sound.MeleeMiss, dst, null);
                    printShieldBashMiss(src, dst);
                }
                // The defender is revealed after every bash that got past the grease check.
                revealHiddenCreature(dst);
            }
        }
    }
}
