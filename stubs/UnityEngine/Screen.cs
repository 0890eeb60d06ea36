// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Values the host sets; SetResolution only records the asked size. */
	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720, refreshRate = 60 } };

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
