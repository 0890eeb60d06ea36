/*
 * Callback interface whose single method receives timer events.
 */
namespace Jaldalin.Gfx
{
	public interface TimerListener
	{
		void handleTimerEvent (TimerEvent e);
	}
}
