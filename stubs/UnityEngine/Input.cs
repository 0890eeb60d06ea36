// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/** Key and mouse state that the host sets for each frame (setters below), then clears with endFrame. No gamepad. */
	public static class Input {
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static readonly bool[] buttons = new bool[3];
		private static readonly bool[] buttonsDown = new bool[3];
		private static readonly bool[] buttonsUp = new bool[3];

		/** Mouse position in pixels, origin bottom-left as in the engine. */
		public static Vector3 mousePosition;
		/** Characters typed this frame. */
		public static string inputString = "";
		/** Wheel movement this frame (y). */
		public static Vector2 mouseScrollDelta;
		public static IMECompositionMode imeCompositionMode;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
		public static float GetAxis(string axis) { return 0f; }

		// For the host.
		public static void setKeyDown(KeyCode key) { held.Add(key); down.Add(key); }
		public static void setKeyUp(KeyCode key) { held.Remove(key); up.Add(key); }
		public static void setMouseButtonDown(int button) { buttons[button] = true; buttonsDown[button] = true; }
		public static void setMouseButtonUp(int button) { buttons[button] = false; buttonsUp[button] = true; }
		/** Clears this frame's presses, releases, typed text and wheel; held keys and buttons stay. */
		public static void endFrame() {
			down.Clear();
			up.Clear();
			Array.Clear(buttonsDown);
			Array.Clear(buttonsUp);
			inputString = "";
			mouseScrollDelta = new Vector2(0f, 0f);
		}
	}
}
