namespace Jaldalin.Utils {
	/** <summary>Keeps the newest objects up to a fixed count; adding to a full buffer drops the oldest. A null is not kept.</summary> */
	public class RingBuffer {
		private object[] objects;
		private int first;
		private int size;

		public RingBuffer(int capacity) {
			objects = new object[capacity];
		}

		public int getSize() {
			return size;
		}

		public bool isFull() {
			return size == objects.Length;
		}

		public void addObject(object obj) {
			if (obj == null)
				return;
			objects[(first + size) % objects.Length] = obj;
			if (isFull())
				first = (first + 1) % objects.Length;
			else
				size++;
		}

		/** <summary>Replaces the newest object, or adds one to an empty buffer.</summary> */
		public void setLastObject(object obj) {
			if (size == 0)
				addObject(obj);
			else
				objects[(first + size - 1) % objects.Length] = obj;
		}

		/** <summary>The object back from the newest (0 is the newest), or null past the oldest.</summary> */
		public object getLastObject(int back) {
			return back < size ? objects[(first + size - 1 - back) % objects.Length] : null;
		}

		public void removeAll() {
			first = 0;
			size = 0;
		}
	}
}
