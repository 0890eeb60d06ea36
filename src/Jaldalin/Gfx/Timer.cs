namespace Jaldalin.Gfx
{
	/// <summary>
	/// A timer class as your default Java timer but agnostic of the real world time:
	/// timer ticks need to be tested / polled from some parent animation.
	/// <p>
	/// Timers are based on the Game Loop algorithm, just runs under the GFX Game Loop instead of the real time:
	/// <code>
	///		nowTime = getGameTime();
	///		while (nowTime - lastTime > timeFrame) {
	///			update(timeFrame);
	///			lastTime += timeFrame;
	///		}
	/// </code>
	/// </summary>
	public class Timer
	{
		private long startTime	= 0;	// local start time
		private long interval	= 0;	// how long to wait between two consecutive ticks
		private int ticks		= 0;	// how many times to fire the event, -1 = forever

		/// <summary>The object which will do something after firing a timer event.</summary>
		private TimerListener listener;

		/// <summary>
		/// Creates a timer along with the animation (one animation = one event) which will handle the timer events if
		/// the timer set to run with more than one tick, i.e. ticks > 1. Otherwise if the timer set to run forever
		/// (ticks = -1) or just once, the second parameter's reference can be null.
		/// </summary>
		public Timer(TimerListener listener, long interval, int ticks = 1)
		{
			this.listener = listener;
			// A zero or negative interval falls back to 1000, so a tick always has a positive
			// length.
			this.interval = interval > 0 ? interval : 1000;
			// Zero ticks would never fire, so it becomes a single tick; -1 is kept and means
			// forever.
			this.ticks = ticks != 0 ? ticks : 1;
		}

		public TimerListener getListener()
		{
			return listener;
		}

		public long getStartTime()
		{
			return startTime;
		}

		/// <summary>
		/// The end of the first interval only; later ticks are not counted in.
		/// </summary>
		public long getStopTime()
		{
			return startTime + interval;
		}

		public long getInterval()
		{
			return interval;
		}

		public int getTicks()
		{
			return ticks;
		}

		public void setStartTime(long startTime)
		{
			this.startTime = startTime;
		}

		/// <summary>
		/// Non-positive values are ignored, keeping the interval positive as the constructor does.
		/// </summary>
		public void setInterval(long interval)
		{
			if (interval > 0)
				this.interval = interval;
		}

		/// <summary>
		/// Unlike the constructor, zero is accepted here as it stands.
		/// </summary>
		public void setTicks(int ticks)
		{
			this.ticks = ticks;
		}

		/// <summary>Fires new timer event along with processing the event.</summary>
		public void processTimerEvent(int id)
		{
			// With no listener the event is neither built nor logged.
			if (listener != null)
			{
				TimerEvent e = new TimerEvent(id, this);
				listener.handleTimerEvent(e);
				Utils.Debugger.flood(e.ToString());
			}
		}
	}
}
