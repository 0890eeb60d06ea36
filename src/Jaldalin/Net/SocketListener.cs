/*
 * Callback interface whose single method receives socket events.
 */
namespace Jaldalin.Net
{
	public interface SocketListener
	{
		void handleSocketEvent (SocketEvent e);
	}
}
