/*
 * Callbacks DragAndDropLayer makes on a drag's source: cancel, finish, right click.
 */
namespace Jaldalin.Gfx.Anims.DnD
{
	public interface DragAndDropSource
	{
		void cancelDrag (DragAndDropData data);

		void finishDrag (DragAndDropData data);

		void rightClick (DragAndDropData data);
	}
}
