namespace Jaldalin.Gfx {
	/** <summary>Rectangle of an AnimObject: position relative to its parent, size, alignment and angle.</summary> */
	public class AnimRect {
		public int x, y, w, h;
		public AnimObject.Align align;
		public int angle;

		public AnimRect(int x, int y, int w, int h, AnimObject.Align align = AnimObject.Align.Center) {
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
			this.align = align;
		}

		public AnimRect(AnimRect rect) : this(rect.x, rect.y, rect.w, rect.h, rect.align) {
			angle = rect.angle;
		}

		/** <summary>Whether a point given from the rectangle's top left corner (as mouse events carry it) lies within its size.</summary> */
		public bool isInside(int x, int y) {
			return x >= 0 && y >= 0 && x < w && y < h;
		}
	}
}
