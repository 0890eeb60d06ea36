/*
 * Callback interface whose single method receives animation events.
 */
namespace Jaldalin.Gfx
{
	public interface AnimListener
	{
		void handleAnimEvent (AnimEvent e);
	}
}
