namespace Jaldalin.Gfx {
	/** <summary>An x, y scale, as AnimObject.setScale takes it.</summary> */
	public class Scale {
		public float x, y;

		public Scale(float scale) : this(scale, scale) {
		}

		public Scale(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}
}
