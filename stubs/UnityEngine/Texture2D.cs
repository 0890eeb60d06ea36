// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** A texture holding its pixels in memory. */
	public class Texture2D : Texture {
		private Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[]) pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[]) colors.Clone(); }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}
}
