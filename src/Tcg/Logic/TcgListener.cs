/*
 * A callback contract with one handler method that takes a TcgEvent.
 */
namespace Tcg.Logic
{

	public interface TcgListener
	{
		void handleTcgEvent(TcgEvent e);
	}

}
