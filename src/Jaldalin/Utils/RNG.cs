namespace Jaldalin.Utils {
	/** <summary>The shared random number source.</summary> */
	public static class RNG {
		private static System.Random generator = new System.Random();

		/** <summary>A random int from 0 to n-1 (0 when n is 0).</summary> */
		public static int random(int n) {
			return generator.Next(n);
		}
	}
}
