namespace Jaldalin.Gfx {
	/** <summary>An x, y position in scene graph units, as AnimObject.setPosition takes it.</summary> */
	public class Position {
		public int x, y;

		public Position(int x, int y) {
			this.x = x;
			this.y = y;
		}
	}
}
