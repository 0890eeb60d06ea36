/*
 * Describes a start, stop or tick of a Timer, holding the id and the source timer; ToString names
 * the id through EVENTS, so ids must be 0 to 3.
 */
namespace Jaldalin.Gfx {
	public class TimerEvent {
		
		public const int TIMER_STARTED = 1;
		public const int TIMER_STOPPED = 2;
		public const int TIMER_TICKED = 3;
		
		private static readonly string[] EVENTS = { "UNDEFINED", "TIMER_STARTED", "TIMER_STOPPED", "TIMER_TICKED" };
		
		private int id;
		private Timer src;
		
		public TimerEvent(int id, Timer src) {
			this.id = id;
			this.src = src;
		}
		
		public override string ToString() {
			return "TimerEvent (id=" + EVENTS[id] + ", src=" + src + ")";
		}
		
		public int getID() {
			return id;
		}
		
		public Timer getSource() {
			return src;
		}
	}
}
