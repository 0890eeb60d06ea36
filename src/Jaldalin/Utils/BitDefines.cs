using System.Collections.Generic;

namespace Jaldalin.Utils {
	/** <summary>Single-bit values by index and helpers for bit masks.</summary> */
	public static class BitDefines {
		/** <summary>BITS[i] is 1 &lt;&lt; i for the 32 bits of an int.</summary> */
		public static readonly int[] BITS = new int[32];
		/** <summary>BITSL[i] is 1L &lt;&lt; i for the 64 bits of a long.</summary> */
		public static readonly long[] BITSL = new long[64];

		static BitDefines() {
			for (int i = 0; i < 64; i++) {
				BITSL[i] = 1L << i;
				if (i < 32)
					BITS[i] = 1 << i;
			}
		}

		/** <summary>The index of the lowest set bit, or -1 for 0.</summary> */
		public static int getBit(long bits) {
			return bits == 0 ? -1 : System.Numerics.BitOperations.TrailingZeroCount(bits);
		}

		/** <summary>The number of set bits among the lowest count bits.</summary> */
		public static int countBits(long bits, int count = 64) {
			return getIndexes(bits, count, true).Count;
		}

		/** <summary>The index of a random set bit among the lowest count bits, or -1 if none is set.</summary> */
		public static int getRandomBit(long bits, int count) {
			return getRandomIndex(getIndexes(bits, count, true));
		}

		/** <summary>The index of a random clear bit among the lowest count bits, or -1 if none is clear.</summary> */
		public static int getRandomZeroBit(long bits, int count) {
			return getRandomIndex(getIndexes(bits, count, false));
		}

		private static List<int> getIndexes(long bits, int count, bool set) {
			List<int> indexes = new List<int>();
			for (int i = 0; i < count && i < 64; i++)
				if (((bits & BITSL[i]) != 0) == set)
					indexes.Add(i);
			return indexes;
		}

		private static int getRandomIndex(List<int> indexes) {
			return indexes.Count == 0 ? -1 : indexes[RNG.random(indexes.Count)];
		}
	}
}
