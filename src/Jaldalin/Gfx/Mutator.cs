using System;
using System.Collections.Generic;

namespace Jaldalin.Gfx {
	/**
	 * <summary>Animates an AnimObject through a list of mutations, one after the other. The Sequencer advances it
	 * each frame by the time passed; the anim's listeners hear ANIM_STARTED, ANIM_STOPPED, ANIM_LOOPED and,
	 * once the last run is done, ANIM_ENDED.</summary>
	 */
	public class Mutator {
		private AnimObject anim;
		private List<Mutation> mutations = new List<Mutation>();
		private bool running;
		private int loops;
		private int index;
		private long mutationStart;

		public Mutator(AnimObject anim) {
			this.anim = anim;
			anim.addMutator(this);
		}

		/**
		 * <summary>Angle in degrees from the first point to the second, 0 pointing up and growing clockwise
		 * (y grows downward); for example (0, 0) to (1, 0) gives 90.</summary>
		 */
		public static int getAngle(int x0, int y0, int x1, int y1) {
			int angle = (int) Math.Round(Math.Atan2(x1 - x0, y0 - y1) * 180.0 / Math.PI);
			return angle < 0 ? angle + 360 : angle % 360;
		}

		public void addMutation(Mutation mutation) {
			mutations.Add(mutation);
		}

		/** <summary>Also stops the mutator, as there is nothing left to run.</summary> */
		public void clearMutations() {
			mutations.Clear();
			running = false;
		}

		/** <summary>Total time of one run through all mutations, in ms.</summary> */
		public long getLength() {
			long length = 0;
			foreach (Mutation mutation in mutations) {
				length += mutation.getTime();
			}
			return length;
		}

		public bool isRunning() {
			return running;
		}

		/** <summary>Runs the mutations from the first, loops times through (-1: forever).</summary> */
		public void start(int loops = 1) {
			this.loops = loops;
			index = 0;
			mutationStart = Sequencer.getCurrentTime();
			running = mutations.Count > 0;
			anim.processAnimEvent(AnimEvent.ANIM_STARTED, this);
		}

		/** <summary>Leaves the anim as it is now.</summary> */
		public void stop() {
			if (running) {
				running = false;
				anim.processAnimEvent(AnimEvent.ANIM_STOPPED, this);
			}
		}

		/** <summary>Called by the Sequencer each frame: applies the mutation due at the time, finishing those passed.</summary> */
		public void update(long now) {
			while (running) {
				Mutation mutation = mutations[index];
				long t = now - mutationStart;
				if (t < mutation.getTime()) {
					mutation.apply(anim, (float) t / mutation.getTime());
					return;
				}
				mutation.apply(anim, 1f);
				mutationStart += mutation.getTime();
				if (++index == mutations.Count) {
					index = 0;
					if (loops == -1 || --loops > 0) {
						anim.processAnimEvent(AnimEvent.ANIM_LOOPED, this);
					} else {
						running = false;
						anim.processAnimEvent(AnimEvent.ANIM_ENDED, this);
					}
				}
			}
		}
	}
}
