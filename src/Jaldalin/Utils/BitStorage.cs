namespace Jaldalin.Utils {
	/** <summary>A set of known entries kept as bits of a long; a subclass gives the number of entries.</summary> */
	public abstract class BitStorage {
		private long value;

		public BitStorage() {
		}

		public BitStorage(long value) {
			this.value = value;
		}

		public BitStorage(BitStorage storage) {
			value = storage.value;
		}

		/** <summary>How many of the lowest bits are in use.</summary> */
		public abstract int getEntries();

		public long getValue() {
			return value;
		}

		public void setValue(long value) {
			this.value = value;
		}

		/** <summary>True if any of the given bits is set.</summary> */
		public bool contains(long bits) {
			return (value & bits) != 0;
		}

		public void setBit(long bits, bool state) {
			value = state ? value | bits : value & ~bits;
		}

		public int getBitCount() {
			return BitDefines.countBits(value, getEntries());
		}

		/** <summary>A random set bit among the entries, or 0 if none is set.</summary> */
		public long getRandomBit() {
			return toBit(BitDefines.getRandomBit(value, getEntries()));
		}

		/** <summary>A random clear bit among the entries, or 0 if all are set.</summary> */
		public long getRandomZeroBit() {
			return toBit(BitDefines.getRandomZeroBit(value, getEntries()));
		}

		private static long toBit(int index) {
			return index < 0 ? 0L : BitDefines.BITSL[index];
		}
	}
}
