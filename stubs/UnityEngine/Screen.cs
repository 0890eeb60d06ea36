// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Window size the host sets; SetResolution records the asked size. */
	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
		public static Resolution[] resolutions = { new Resolution { width = 1920, height = 1080 } };

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
}
