// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class RenderTexture : Texture {
		public RenderTexture(int width, int height) { this.width = width; this.height = height; }

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height); }
		public static void ReleaseTemporary(RenderTexture texture) { }
	}
}
