using UnityEngine;

namespace Jaldalin.Gfx {
	/** <summary>The key of a key event; KeyCode.None in other events.</summary> */
	public struct InputKey {
		public KeyCode keyCode;

		public InputKey(KeyCode keyCode) {
			this.keyCode = keyCode;
		}

		public override string ToString() {
			return keyCode.ToString();
		}
	}
}
