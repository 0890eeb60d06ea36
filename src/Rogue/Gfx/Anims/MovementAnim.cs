/*
 * Plays the on-screen motion of a creature's move, shadowstep, attack, charge or jump, then
 * applies the result in the game. Each entry method refuses to start while the mutator is running,
 * records the movement type, creature, target and path, and decides whether the player should see
 * it. If so, it queues timed pixel mutations on this object, hides the creature's regular area
 * sprite and returns WaitForAnim. Otherwise it applies the result at once and returns
 * FinishAction. When the mutator reports ANIM_ENDED, handleAnimEvent shows the regular sprite
 * again and handleAnimEnded commits location, tile effects and turn handling.
 */
namespace Rogue.Gfx.Anims {

using System;
using System.Collections.Generic;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

using Logic;
using Logic.Creatures;
using Logic.Dungeons;


public class MovementAnim : AnimObject, AnimListener {

    /** the type of this movement animation */
    private MovementType type;
    /** the actual CreatureAnim this movement animation controls */
    private CreatureAnim anim;
    /** the actual CreatureAnim the movement animation is based on */
    private CreatureAnim source;
    /** the target Creature of an attack or charge movement */
    private Creature target;
    /** the particular path the animated Creature takes */
    private List<Location> path;
    /** the Mutator to animate the movement */
    private Mutator mover;

    /** Creates a new MovementAnim. */
    public MovementAnim(string name, int w, int h) : base(name) {
        setBounds(0, 0, 0, 0, Align.Center);

        // Child sprite given the moving creature; it is shown together with this object while the
        // creature's regular area sprite is hidden.
        source = new CreatureAnim("CreatureAnim", 0, 0, w, h, Align.Center);
        addChild(source);

        path = new List<Location>();
        mover = new Mutator(this);
        // Registers itself so that handleAnimEvent receives the mutator's end event.
        addAnimListener(this);
        setVisible(false);
    }

    /** Returns the type of this movement animation. */
    public MovementType getType() {
        return type;
    }

    /** Returns the source Creature of this movement animation. */
    public Creature getSource() {
        return source.getCreature();
    }

    /** Returns the target Creature of this movement animation. */
    public Creature getTarget() {
        return target;
    }

    /** Returns the final movement position on the x-axis. */
    public int getStopX() {
        // The last path entry is where the creature ends up. For an attack, the path holds only
        // the attacker's own tile, so this is its start location. An empty path would throw here.
        return path[path.Count - 1].x;
    }

    /** Returns the final movement position on the y-axis. */
    public int getStopY() {
        return path[path.Count - 1].y;
    }


    /** Performs a default movement to the given location. */
    public ActionState moveAt(Creature source, int x, int y) {
        // Only one movement may run at a time. A request made while the mutator runs is rejected
        // with CancelAction and changes no state.
        if (mover.isRunning()) {
            return ActionState.CancelAction;
        }

        type = MovementType.Move;
        this.source.setPosition(-4096, -4096);
        this.source.setCreature(source);
        target = null;
        path.Clear();
        path.Add(source.getLocation());
        path.Add(new Location(x, y));

        anim = Singletons.areaAnim.getCreatureAnim(source);

        // The motion is shown only when all of these hold: animations are not skipped, the
        // creature has an area sprite, the move is within show range, and the player can see
        // either the creature or the destination. Otherwise the result is applied immediately.
        if (!GameLogic.skipAnim && anim != null
        && isWithinShowRange(source, x, y) &&
          (AI.canSee(Singletons.player, source, false) ||
            AI.canSee(Singletons.player, x, y, false))) {

            SoundDefines.playMoveSound(source);

            mover.clearMutations();
            // A player move uses a time of 100 and other creatures use 200; faster animations
            // halve this, so a monster with faster animations gets 100.
            int time = (object)source == (object)Singletons.player ? 100 : 200;
            if (KeyConfig.isFasterAnims()) {
                time /= 2;
            }

            int fromX = Singletons.areaAnim.getPixelPositionX(path[0].x);
            int fromY = Singletons.areaAnim.getPixelPositionY(path[0].y);
            int toX = Singletons.areaAnim.getPixelPositionX(path[1].x);
            int toY = Singletons.areaAnim.getPixelPositionY(path[1].y);
            mover.addMutation(new Mutation(time, new Position(fromX, fromY), new Position(toX, toY), Mutation.Movement.Linear));

            mover.start();
            setVisible(true);
            anim.setVisible(false);

            return ActionState.WaitForAnim;
        } else {
            // Instant case: state is committed now. For a non-player creature,
            // handleAnimEnded(true) does not notify GameLogic, because the caller receives
            // FinishAction instead.
            handleAnimEnded(true);
            return ActionState.FinishAction;
        }
    }

    /** Performs a movement to the given location along the given path. */
    public ActionState moveAt(Creature source, List<Location> path) {
        if (mover.isRunning()) {
            return ActionState.CancelAction;
        }

        int x = path[path.Count - 1].x;
        int y = path[path.Count - 1].y;

        type = MovementType.Shadowstep;
        this.source.setPosition(-4096, -4096);
        this.source.setCreature(source);
        target = null;
        // The caller's list is stored as it is, not copied. Its first entry is the start of the
        // first segment.
        this.path = path;

        anim = Singletons.areaAnim.getCreatureAnim(source);

        if (!GameLogic.skipAnim && anim != null
        && isWithinShowRange(source, x, y) &&
          (AI.canSee(Singletons.player, source, false) ||
            AI.canSee(Singletons.player, x, y, false))) {

            SoundDefines.playMoveSound(source);

            int time = KeyConfig.isFasterAnims() ? 50 : 100;
            mover.clearMutations();
            // One linear segment per consecutive pair of path tiles, each with the same time; a
            // 4-entry path gives three segments.
            for (int i = 0; i < path.Count - 1; i++) {
                int fromX = Singletons.areaAnim.getPixelPositionX(path[i].x);
                int fromY = Singletons.areaAnim.getPixelPositionY(path[i].y);
                int toX = Singletons.areaAnim.getPixelPositionX(path[i + 1].x);
                int toY = Singletons.areaAnim.getPixelPositionY(path[i + 1].y);
                mover.addMutation(new Mutation(time, new Position(fromX, fromY), new Position(toX, toY), Mutation.Movement.Linear));
            }

            mover.start();
            setVisible(true);
            anim.setVisible(false);

            return ActionState.WaitForAnim;
        } else {
            handleAnimEnded(true);
            return ActionState.FinishAction;
        }
    }

    /** Performs a melee attack onto the given Creature. */
    public ActionState attackAt(Creature source, Creature target) {
        if (mover.isRunning()) {
            return ActionState.CancelAction;
        }

        type = MovementType.Attack;
        this.source.setPosition(-4096, -4096);
        this.source.setCreature(source);
        this.target = target;
        path.Clear();
        // An attack never leaves its tile, so the path holds only the start. handleAnimEnded has
        // no Attack case, so no location changes.
        path.Add(source.getLocation());

        anim = Singletons.areaAnim.getCreatureAnim(source);

        if (!GameLogic.skipAnim && anim != null
        && isWithinShowRange(source, target) &&
          (AI.canSee(Singletons.player, source, false) ||
            AI.canSee(Singletons.player, target, false))) {

            ParticleEffects.showMeleeAttack(target.getX(), target.getY());

            int time = KeyConfig.isFasterAnims() ? 50 : 100;
            mover.clearMutations();
            int fromX = Singletons.areaAnim.getPixelPositionX(path[0].x);
            int fromY = Singletons.areaAnim.getPixelPositionY(path[0].y);
            // Lunge point half a tile toward the target, treating a tile as 64 pixels. A target
            // one tile east gives middleX = fromX + 32 and middleY = fromY.
            int middleX = fromX + (target.getX() - source.getX()) * 64 / 2;
            int middleY = fromY + (target.getY() - source.getY()) * 64 / 2;
            mover.addMutation(new Mutation(time, new Position(fromX, fromY), new Position(middleX, middleY), Mutation.Movement.Linear));
            mover.addMutation(new Mutation(time, new Position(middleX, middleY), new Position(fromX, fromY), Mutation.Movement.Linear));
            // After lunging out and back, the sprite holds still for six times the step time (600
            // at normal speed) before the end event fires.
            mover.addMutation(new Mutation(time * 6, new Position(fromX, fromY), new Position(fromX, fromY), Mutation.Movement.Linear));

            mover.start();
            setVisible(true);
            anim.setVisible(false);

            return ActionState.WaitForAnim;
        } else {
            handleAnimEnded(true);
            return ActionState.FinishAction;
        }
    }

    /** Performs a charge movement to the location with the given Creature on
     *  it along the given path. */
    public ActionState chargeAt(Creature source, Creature target, List<Location> path) {
        if (mover.isRunning()) {
            return ActionState.CancelAction;
        }

        type = MovementType.Charge;
        this.source.setPosition(-4096, -4096);
        this.source.setCreature(source);
        this.target = target;
        // The caller's list is changed in place: the source's tile is put first and the last entry
        // dropped, so the creature stops one step short of that entry. For example, [A, B, T]
        // becomes [S, A, B] and the stop tile is B.
        path.Insert(0, source.getLocation());
        path.RemoveAt(path.Count - 1);
        this.path = path;

        anim = Singletons.areaAnim.getCreatureAnim(source);

        if (!GameLogic.skipAnim && anim != null
        && isWithinShowRange(source, target) &&
          (AI.canSee(Singletons.player, source, false) ||
            AI.canSee(Singletons.player, target, false))) {

            SoundDefines.playChargeSound(source);

            int time = KeyConfig.isFasterAnims() ? 50 : 100;
            mover.clearMutations();
            for (int i = 0; i < path.Count - 1; i++) {
                int fromX = Singletons.areaAnim.getPixelPositionX(path[i].x);
                int fromY = Singletons.areaAnim.getPixelPositionY(path[i].y);
                int toX = Singletons.areaAnim.getPixelPositionX(path[i + 1].x);
                int toY = Singletons.areaAnim.getPixelPositionY(path[i + 1].y);
                mover.addMutation(new Mutation(time, new Position(fromX, fromY), new Position(toX, toY), Mutation.Movement.Linear));
            }

            mover.start();
            setVisible(true);
            anim.setVisible(false);

            return ActionState.WaitForAnim;
        } else {
            handleAnimEnded(true);
            return ActionState.FinishAction;
        }
    }

    /** Performs a jump movement to the given location. */
    public ActionState jumpAt(Creature source, int x, int y) {
        if (mover.isRunning()) {
            return ActionState.CancelAction;
        }

        type = MovementType.Jump;
        this.source.setPosition(-4096, -4096);
        this.source.setCreature(source);
        target = null;
        path.Clear();
        path.Add(source.getLocation());
        path.Add(new Location(x, y));

        anim = Singletons.areaAnim.getCreatureAnim(source);

        if (!GameLogic.skipAnim && anim != null
        && isWithinShowRange(source, x, y) &&
          (AI.canSee(Singletons.player, source, false) ||
            AI.canSee(Singletons.player, x, y, false))) {

            SoundDefines.playPushSound(source);

            int time = KeyConfig.isFasterAnims() ? 50 : 100;
            mover.clearMutations();

            Mutation.Movement movementType = Mutation.Movement.Elliptic;
            int fromX = Singletons.areaAnim.getPixelPositionX(path[0].x);
            int fromY = Singletons.areaAnim.getPixelPositionY(path[0].y);
            int toX = Singletons.areaAnim.getPixelPositionX(path[1].x);
            int toY = Singletons.areaAnim.getPixelPositionY(path[1].y);
            // The arc's midpoint lies halfway between the tiles and is lifted 16 pixels for any
            // horizontal jump, using EllipticCCW when heading left. A purely vertical jump instead
            // bows 12 pixels right when moving down and left when moving up. Example: from (0, 0)
            // to (128, 0) gives a midpoint of (64, -16) with Elliptic.
            int middleX = fromX + (toX - fromX) / 2;
            int middleY = fromY + (toY - fromY) / 2;
            if (fromX != toX) {
                middleY -= 16;
                if (toX < fromX) {
                    movementType = Mutation.Movement.EllipticCCW;
                }
            } else {
                if (toY > fromY) {
                    middleX += 12;
                } else {
                    middleX -= 12;
                }
            }

            mover.addMutation(new Mutation(time, new Position(fromX, fromY), new Position(middleX, middleY), movementType));
            mover.addMutation(new Mutation(time, new Position(middleX, middleY), new Position(toX, toY), movementType));

            mover.start();
            setVisible(true);
            anim.setVisible(false);

            return ActionState.WaitForAnim;
        } else {
            handleAnimEnded(true);
            return ActionState.FinishAction;
        }
    }


    /** Returns whether the given location is far away enough from the player
     *  or close to the given Creature. */
    private bool isWithinShowRange(Creature source, Creature target) {
        // Attacks or charges aimed at the player are always shown; otherwise the target's tile is
        // checked as the destination.
        return ((object)target == (object)Singletons.player ||
            isWithinShowRange(source, target.getX(), target.getY()));
    }

    /** Returns whether the given location is far away enough from the player
     *  or close to the given Creature. */
    private bool isWithinShowRange(Creature source, int x, int y) {
        // The player's own movements are always shown.
        if ((object)source == (object)Singletons.player) {
            return true;
        }

        // Both checks use a square of the player's light radius. With radius 3 and the player at
        // (10, 10), a source at (14, 10) fails (distX 4), but a destination at (13, 10) passes
        // (distX 3).
        int range = Singletons.player.getLightRadius();

        int distX = Math.Abs(Singletons.player.getX() - source.getX());
        int distY = Math.Abs(Singletons.player.getY() - source.getY());
        if (distX <= range && distY <= range) {
            return true;
        }

        distX = Math.Abs(Singletons.player.getX() - x);
        distY = Math.Abs(Singletons.player.getY() - y);
        if (distX <= range && distY <= range) {
            return true;
        }

        return false;
    }


    /** Handles the state of the animated Creature after this animation finished. */
    private void handleAnimEnded(bool instant) {
        Creature source = this.source.getCreature();
        int stopX = getStopX();
        int stopY = getStopY();
        // Attack has no case here, so only the knockback and turn handling below apply to it.
        switch (type) {
            case MovementType.Move: {
                source.setLocation(stopX, stopY);
                // A move regains 1 energy only when below maximum, not swimming, and the dice
                // check passes.
                if (source.getEnergy() < source.getMaxEnergy() &&
                  !Actions.isSwimming(source) &&
                  Dice.isSuccess(Dice.energyRegenCheck(source, 10))) {

                    source.adjustEnergy(1);
                }
                Actions.handleTileEntry(source, stopX, stopY);
                Actions.handleFreeActions(source, false);

                break;
            } case MovementType.Charge: {
                Actions.finishCharge(source, target, stopX, stopY);

                break;
            } case MovementType.Jump: {
                source.setLocation(stopX, stopY);
                Actions.handleTileEntry(source, stopX, stopY);

                break;
            } case MovementType.Shadowstep: {
                source.setLocation(stopX, stopY);
                Actions.handleTileEntry(source, stopX, stopY);

                break;
            }
        }

        // A pending knockback location moves the player there and is then cleared, so it is
        // applied only once.
        if (Damage.knockBackLocation != null) {
            Location loc = Damage.knockBackLocation;

            Singletons.player.setLocation(loc.x, loc.y);
            Actions.handleTileEntry(Singletons.player, loc.x, loc.y);

            Damage.knockBackLocation = null;
        }

        // A player action ends with skipTurn(0). GameLogic is told about other creatures only
        // after a real animation, since instant movements already returned FinishAction.
        if ((object)source == (object)Singletons.player) {
            GameLogic.skipTurn(0);
        } else if (!instant) {
            GameLogic.handleAnimEnded(source);
        }
    }


    /** Handles the given animation event. */
    public void handleAnimEvent(AnimEvent e) {
        // Reacts only to the end event of this object's own mutator; other events are ignored.
        if (e.getID() == AnimEvent.ANIM_ENDED && (object)e.getMutator() == (object)mover) {
            // The regular sprite is restored before state is committed, undoing the hide done when
            // the movement started.
            anim.setVisible(true);
            setVisible(false);

            handleAnimEnded(false);
        }
    }

} /* MovementAnim */
} /* Rogue.Gfx.Anims */
