/*
 * Drop receiver; true makes DragAndDropLayer finish the drag, false cancels it.
 */
namespace Jaldalin.Gfx.Anims.DnD
{
	public interface DragAndDropTarget
	{
		bool drop (DragAndDropData data);
	}
}
