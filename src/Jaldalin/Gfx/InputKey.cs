using UnityEngine;

namespace Jaldalin.Gfx {
	/** <summary>The key of a key event.</summary> */
	public class InputKey {
		public KeyCode keyCode;

		public InputKey(KeyCode keyCode) {
			this.keyCode = keyCode;
		}

		public override string ToString() {
			return keyCode.ToString();
		}
	}
}
