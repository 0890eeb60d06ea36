// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/** The scene asked for by LoadScene, for the host to build again and then clear; null when none. */
		public static string loadRequest;

		public static void LoadScene(string sceneName) { loadRequest = sceneName; }
	}
}
