namespace Jaldalin.Gfx.Anims.DnD {
	/** <summary>One drag: where it started, the dragged anim, the grab offset inside it and, once dropped, the target.</summary> */
	public class DragAndDropData {
		public DragAndDropSource source;
		public DragAndDropTarget target;
		public AnimObject anim;
		public int mdx, mdy;
		public bool firstTouch;

		public DragAndDropData(DragAndDropSource source, AnimObject anim, int mdx, int mdy, bool firstTouch) {
			this.source = source;
			this.anim = anim;
			this.mdx = mdx;
			this.mdy = mdy;
			this.firstTouch = firstTouch;
		}
	}
}
