// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Values the host sets: time is the seconds since the start, set each frame. */
	public static class Time {
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}
}
