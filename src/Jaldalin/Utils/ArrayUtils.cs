using System;

namespace Jaldalin.Utils {
	/** <summary>Int arrays to and from text, and shuffling.</summary> */
	public static class ArrayUtils {
		/** <summary>The values joined by the separator, e.g. "1,2,3".</summary> */
		public static string arrayToString(int[] values, char separator) {
			return string.Join(separator, values);
		}

		/** <summary>Reads what arrayToString wrote.</summary> */
		public static int[] stringToArray(string text, char separator) {
			return Array.ConvertAll(text.Split(separator, StringSplitOptions.RemoveEmptyEntries), int.Parse);
		}

		/** <summary>The numbers 0 to count-1 in random order.</summary> */
		public static int[] getRandomizedArray(int count) {
			int[] values = new int[count];
			for (int i = 0; i < count; i++)
				values[i] = i;
			randomize(values);
			return values;
		}

		/** <summary>Shuffles the values in place.</summary> */
		public static void randomize(int[] values) {
			for (int i = values.Length - 1; i > 0; i--) {
				int j = RNG.random(i + 1);
				(values[i], values[j]) = (values[j], values[i]);
			}
		}
	}
}
