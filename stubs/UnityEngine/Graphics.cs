// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Draws nothing: the stand-in does no rendering. */
	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material material) { }
	}
}
