namespace Jaldalin.Utils {
	/** <summary>An int array as one object, so arrays of them can be listed in tables.</summary> */
	public class IntArray {
		public int[] values;

		public IntArray(int[] values) {
			this.values = values;
		}
	}
}
