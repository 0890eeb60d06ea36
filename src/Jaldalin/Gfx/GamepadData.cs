using UnityEngine;

namespace Jaldalin.Gfx {
	
	/// <summary>
	/// Derived gamepad data governing input variables.
	/// </summary>
	/// <seealso cref="Calibrator"/>
	public class GamepadData {
		
		/// <summary>
		/// Null when this input is a button only. When invert is true, the axis was read at the
		/// opposite sign from the one the step asked for.
		/// </summary>
		public string axis;
		public bool invert;
		public KeyCode keyCode;
		
		public GamepadData(string axis, bool invert, KeyCode keyCode) {
			this.axis = axis;
			this.invert = invert;
			this.keyCode = keyCode;
		}
	}
}
