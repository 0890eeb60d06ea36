/*
 * Describes something that happened to an AnimObject (a start, stop, loop, end or trigger)
 * together with the Mutator involved, and exposes these through getters.
 */
namespace Jaldalin.Gfx {
	public class AnimEvent {
		
		public const int ANIM_STARTED = 1;
		public const int ANIM_STOPPED = 2;
		public const int ANIM_LOOPED = 3;
		public const int ANIM_ENDED = 4;
		public const int TRIGGERED = 5;
		
		private static readonly string[] EVENTS = {
			"UNDEFINED", "ANIM_STARTED", "ANIM_STOPPED", "ANIM_LOOPED", "ANIM_ENDED", "TRIGGERED"
		};
		
		private int id;
		private AnimObject src;
		private Mutator mutator;
		
		public AnimEvent(int id, AnimObject src, Mutator mutator) {
			this.id = id;
			this.src = src;
			this.mutator = mutator;
		}
		
		/// <summary>
		/// EVENTS is indexed by id, so ToString needs an id from 0 to 5.
		/// </summary>
		public override string ToString() {
			return "AnimEvent (id=" + EVENTS[id]
				+ ", src="+src
				+ ", mutator="+mutator
				+ ")";
		}
		
		public int getID() {
			return id;
		}
		
		public AnimObject getSource() {
			return src;
		}
		
		public Mutator getMutator() {
			return mutator;
		}
	}
}
