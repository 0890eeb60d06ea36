/*
 * Receives input events; DragAndDropLayer implements it to run its drag gesture.
 */
namespace Jaldalin.Gfx
{
	public interface InputListener
	{
		void handleInputEvent (InputEvent e);
	}
}
