// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** A texture holding its pixels in memory, row by row from the bottom. */
	public class Texture2D : Texture {
		private Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[]) pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[]) colors.Clone(); }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/** Sends the pixels to the graphics card: nothing to do here. */
		public void Apply() { }
	}
}
