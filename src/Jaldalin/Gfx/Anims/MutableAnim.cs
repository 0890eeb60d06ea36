using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Image with its own mutators to move, scale and blend it, and a spin it runs itself.</summary>
	 * <remarks>When the mutator chosen by <tt>setTrigger</tt> ends, it sends <tt>AnimEvent.TRIGGERED</tt> once; <tt>getAckID</tt> tells which motion it was.</remarks>
	 */
	public class MutableAnim : ImageAnim, AnimListener {

		/** <summary>Mutators whose end can send the trigger.</summary> */
		public enum Trigger {
			Mover,
			Blender
		}

		private Mutator mover;
		private Mutator blender;
		private Mutator scaler;

		/** <summary>Spin in progress: start time in ms, length in ms and the angles it runs between.</summary> */
		private bool spinning;
		private long spinStart;
		private int spinTime, spinFrom, spinTo;

		/** <summary>Mutator whose end sends the trigger, null when none is waited for.</summary> */
		private Mutator trigger;

		/** <summary>Number given with the trigger, for the listeners to tell motions apart.</summary> */
		private int ackID;

		public MutableAnim(string name, string file, int x, int y, Align align = Align.Center)
				: this(name, (Texture2D) Resources.Load(file), x, y, 1, 1, align) {
		}

		public MutableAnim(string name, string file, int x, int y, int hrzImages, int vrtImages, Align align = Align.Center)
				: this(name, (Texture2D) Resources.Load(file), x, y, hrzImages, vrtImages, align) {
		}

		public MutableAnim(string name, Texture2D texture, int x, int y, int hrzImages, int vrtImages, Align align = Align.Center)
				: base(name, texture, x, y, hrzImages, vrtImages, align) {
			mover = new Mutator(this);
			blender = new Mutator(this);
			scaler = new Mutator(this);
			addAnimListener(this);
		}

		public Mutator getBlender() {
			return blender;
		}

		public int getAckID() {
			return ackID;
		}

		/** <summary>Sends <tt>AnimEvent.TRIGGERED</tt> with the id once the chosen mutator next ends.</summary> */
		public void setTrigger(Trigger trigger, int ackID) {
			this.trigger = trigger == Trigger.Mover ? mover : blender;
			this.ackID = ackID;
		}

		/** <summary>Moves the image in a straight line.</summary> */
		public void move(int time, int fromX, int fromY, int toX, int toY) {
			restart(mover, new Mutation(time, new Position(fromX, fromY), new Position(toX, toY), Mutation.Movement.Linear));
		}

		/** <summary>Scales the image evenly.</summary> */
		public void scale(int time, float from, float to) {
			restart(scaler, new Mutation(time, new Scale(from), new Scale(to)));
		}

		/** <summary>Turns the image between the angles in degrees, clockwise for a growing angle, after the delay in ms.</summary> */
		public void spin(int time, int from, int to, int delay = 0) {
			spinning = true;
			spinStart = Sequencer.getCurrentTime() + delay;
			spinTime = time;
			spinFrom = from;
			spinTo = to;
		}

		/** <summary>Sets the angle the spin has reached; its last frame sets the last angle exactly.</summary> */
		public override void update() {
			long t = Sequencer.getCurrentTime() - spinStart;
			if (spinning && t >= 0) {
				spinning = t < spinTime;
				setAngle(spinning ? spinFrom + (int) ((spinTo - spinFrom) * t / spinTime) : spinTo);
			}
		}

		/**
		 * <summary>Fades the image between the opacities, after the delay in milliseconds.</summary>
		 * <param name="loop">if true, the fade repeats until stopped</param>
		 */
		public void blend(int time, float from, float to, int delay = 0, bool loop = false) {
			blender.stop();
			blender.clearMutations();
			if (delay > 0) {
				blender.addMutation(new Mutation(delay, from, from));
			}
			blender.addMutation(new Mutation(time, from, to));
			blender.start(loop ? -1 : 1);
		}

		/** <summary>Brightens the image from one opacity to the other, where it stays.</summary> */
		public void bloom(int time, float from, float to, int delay = 0) {
			blend(time, from, to, delay);
		}

		/** <summary>Replaces the mutator's motion with the mutation and starts it.</summary> */
		private static void restart(Mutator mutator, Mutation mutation) {
			mutator.stop();
			mutator.clearMutations();
			mutator.addMutation(mutation);
			mutator.start();
		}

		/** <summary>Sends the trigger when its mutator ends.</summary> */
		public virtual void handleAnimEvent(AnimEvent e) {
			if (e.getID() == AnimEvent.ANIM_ENDED && trigger != null && e.getMutator() == trigger) {
				trigger = null;
				processAnimEvent(AnimEvent.TRIGGERED, e.getMutator());
			}
		}
	}
}
