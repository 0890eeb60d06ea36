using UnityEngine;

using Jaldalin.Utils;
using Jaldalin.XML;

namespace Jaldalin.Gfx {
	/**
	 * <summary>The custom gamepad mapping that the Calibrator saves to gamepad.xml: 24 slots in calibration
	 * order (triggers, bumpers, arrow pad, left stick, right stick, button pad, info and options button),
	 * each an axis and/or a joystick button.</summary>
	 */
	public static class Gamepad {

		/** <summary>Slots of the left and right bumper, the button pad (north Y, east B, south A, west X) and the info and options buttons.</summary> */
		public const int L = 2, R = 3, Y = 18, B = 19, A = 20, X = 21, Select = 22, Start = 23;

		/** <summary>Stick force on one axis that counts as a deliberate push.</summary> */
		public const int HIGH_FORCE = 95;

		/** <summary>Axis sign that pushes each slot: the north and west steps are calibrated at -1.</summary> */
		private static readonly int[] SIGNS = { 1, 1, 1, 1, -1, 1, 1, -1, -1, 1, 1, -1, 1, -1, 1, 1, -1, 1, 1, 1, 1, 1, 1, 1 };

		private static GamepadData[] data = new GamepadData[24];

		/** <summary>Loads gamepad.xml; without it every slot is empty.</summary> */
		public static void initialize() {
			data = new GamepadData[24];
			if (FileManager.fileExists("gamepad.xml")) {
				XMLNode root = new XMLTree(FileManager.readFile("gamepad.xml")).getRoot();
				XMLNode child = root.getChild();
				int count = Mathf.Min(root.countChildren(), data.Length);
				for (int i = 0; i < count; i++) {
					string axis = child.getAttribute("axis");
					data[i] = new GamepadData(axis, axis != null && child.getBooleanAttribute("inv"), (KeyCode) child.getIntAttribute("key"));
					child = child.getNext();
				}
			}
		}

		/** <summary>The joystick button of the slot, KeyCode.None if it has none.</summary> */
		public static KeyCode getKeyCode(int slot) {
			return data[slot] != null ? data[slot].keyCode : KeyCode.None;
		}

		/** <summary>How far the slot is pushed, 0 to 1: its axis in the calibrated direction, or 1 while its button is held.</summary> */
		public static float getForce(int slot) {
			GamepadData d = data[slot];
			if (d == null) {
				return 0f;
			}
			float force = d.axis != null ? Mathf.Clamp01(Input.GetAxis(d.axis) * SIGNS[slot] * (d.invert ? -1 : 1)) : 0f;
			return d.keyCode != KeyCode.None && Input.GetKey(d.keyCode) ? 1f : force;
		}
	}
}
