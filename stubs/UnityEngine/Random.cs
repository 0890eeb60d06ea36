// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public static class Random {
		private static readonly System.Random random = new System.Random();

		/** A float in [min, max]. */
		public static float Range(float min, float max) { return min + (float) random.NextDouble() * (max - min); }
		/** An int in [min, max), or min when max is not above it. */
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
		public static float value { get { return (float) random.NextDouble(); } }
	}
}
