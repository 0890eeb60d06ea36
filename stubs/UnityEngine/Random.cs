// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public static class Random {
		private static readonly System.Random random = new System.Random();

		/** A float in [min, max]. */
		public static float Range(float min, float max) { return min + (float) random.NextDouble() * (max - min); }
	}
}
