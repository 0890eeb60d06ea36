/*
 * Carries one input notification from an AnimObject source: an event id plus whichever payload the
 * chosen constructor fills, which is a key, a button with x and y, or a text. Fields a constructor
 * does not set keep their defaults of null or 0. The muted flag is copied from the static
 * muteSound when the event is built. By contrast, the Alt, Ctrl and Shift getters read shared
 * static flags at call time, so they report the state when asked, not when the event was created.
 */
namespace Jaldalin.Gfx {
	public class InputEvent {
		
		public const int KEY_PRESSED = 1;
		public const int KEY_RELEASED = 2;
		public const int KEY_HELD_DOWN = 3;
		public const int MOUSE_PRESSED = 4;
		public const int MOUSE_RELEASED = 5;
		public const int MOUSE_HELD_DOWN = 6;
		public const int MOUSE_ENTERED = 7;
		public const int MOUSE_EXITED = 8;
		public const int MOUSE_MOVED = 9;
		public const int GAMEPAD_INPUT = 10;
		public const int TRIGGER_PRESSED = 11;
		public const int TRIGGER_RELEASED = 12;
		public const int TRIGGER_HELD_DOWN = 13;
		public const int ARROW_PRESSED = 14;
		public const int ARROW_RELEASED = 15;
		public const int ARROW_HELD_DOWN = 16;
		public const int ACTION_EVENT = 17;
		public const int TEXT_TYPED = 18, FOCUS_GAINED = 19, FOCUS_LOST = 20, TEXT_CHANGED = 21;
		public const int BAR_SCROLLED = 22;
		public const int TREE_ACCESSED = 23;
		public const int TREE_MODIFIED = 24;
		public const int MENU_TRIGGERED = 25;
		
		public const int LEFT_BUTTON = 1;
		public const int RIGHT_BUTTON = 2;
		public const int MIDDLE_BUTTON = 3;
		public const int X_BUTTON_1 = 4;
		public const int X_BUTTON_2 = 5;
		public const int WHEEL_DOWN = 6;
		public const int WHEEL_UP = 7;
		
		public const int LEFT_TRIGGER = 8;
		public const int RIGHT_TRIGGER = 9;
		public const int LEFT_STICK = 10;
		public const int RIGHT_STICK = 11;
		public const int ARROW_UP = 12;
		public const int ARROW_DOWN = 13;
		public const int ARROW_LEFT = 14;
		public const int ARROW_RIGHT = 15;
		
		/// <summary>
		/// Indexed by id, so ToString needs an id from 0 to 25; the names follow the constants'
		/// values in order.
		/// </summary>
		private static readonly string[] EVENTS = {
			"UNDEFINED", "KEY_PRESSED", "KEY_RELEASED", "KEY_HELD_DOWN", "MOUSE_PRESSED",
			"MOUSE_RELEASED", "MOUSE_HELD_DOWN", "MOUSE_ENTERED", "MOUSE_EXITED", "MOUSE_MOVED",
			"GAMEPAD_INPUT", "TRIGGER_PRESSED", "TRIGGER_RELEASED", "TRIGGER_HELD_DOWN", "ARROW_PRESSED",
			"ARROW_RELEASED", "ARROW_HELD_DOWN", "ACTION_EVENT", "TEXT_TYPED", "FOCUS_GAINED", "FOCUS_LOST",
			"TEXT_CHANGED", "BAR_SCROLLED", "TREE_ACCESSED", "TREE_MODIFIED", "MENU_TRIGGERED"
		};
		
		/// <summary>
		/// Indexed by button, 0 to 15; mouse buttons use 1 to 7 and gamepad controls 8 to 15 in the
		/// same numbering.
		/// </summary>
		private static readonly string[] BUTTONS = {
			"UNDEFINED", "LEFT_BUTTON", "RIGHT_BUTTON", "MIDDLE_BUTTON", "X_BUTTON_1", "X_BUTTON_2",
			"WHEEL_DOWN", "WHEEL_UP",
			"LEFT_TRIGGER", "RIGHT_TRIGGER", "LEFT_STICK", "RIGHT_STICK", "ARROW_UP", "ARROW_DOWN", "ARROW_LEFT",
			"ARROW_RIGHT"
		};
		
		public static bool muteSound = false;
		public static bool altPressed, ctrlPressed, shiftPressed;
		
		private int id;
		private AnimObject src;
		private InputKey key;	// for key/trigger/arrow inputs
		private int button;	// for mouse inputs
		private int x, y;	// for mouse/action inputs
		private string text;	// for action/text inputs
		private bool muted;
		
		public InputEvent(int id, AnimObject src) {
			this.id = id;
			this.src = src;
			// Snapshot: later changes to muteSound do not affect this event, only setSoundMuted
			// does.
			this.muted = muteSound;
		}
		
		public InputEvent(int id, AnimObject src, InputKey key) {
			this.id = id;
			this.src = src;
			this.key = key;
			this.muted = muteSound;
		}
		
		public InputEvent(int id, AnimObject src, int button, int x, int y) {
			this.id = id;
			this.src = src;
			this.button = button;
			this.x = x;
			this.y = y;
			this.muted = muteSound;
		}
		
		public InputEvent(int id, AnimObject src, string text) {
			this.id = id;
			this.src = src;
			this.text = text;
			this.muted = muteSound;
		}
		
		/// <summary>
		/// Picks the fields to print by id range: below 4 the key, 4 to 16 the button and
		/// coordinates, 17 and 18 the text, and the rest only the source.
		/// </summary>
		public override string ToString() {
			if (id < 4) //key
				return "InputEvent (id=" + EVENTS[id]
					+ ", src=" + src
					+ ", key=" + key
					+ ")";
			else if(id < InputEvent.ACTION_EVENT) //mouse, gamepad
				return "InputEvent (id=" + EVENTS[id]
					+ ", src=" + src
					+ ", button=" + BUTTONS[button]
					+ ", x=" + x + ", y=" + y
					+ ")";
			else if(id < InputEvent.FOCUS_GAINED) //text
				return "InputEvent (id=" + EVENTS[id]
					+ ", src=" + src
					+ ", text=" + text
					+ ")";
			else
				return "InputEvent (id=" + EVENTS[id]
					+ ", src=" + src
					+ ")";
		}
		
		public int getID() {
			return id;
		}
		
		public AnimObject getSource() {
			return src;
		}
		
		public InputKey getKey() {
			return key;
		}
		
		/// <summary>
		/// Returns the first character of text, or '\0' when none was given; an empty string
		/// throws, since it has no first character.
		/// </summary>
		public char getKeyChar() {
			if(text != null) {
				return text[0];
			}
			else {
				return '\0';
			}
		}
		
		public int getButton() {
			return button;
		}
		
		public int getX() {
			return x;
		}
		
		public int getY() {
			return y;
		}
		
		public string getText() {
			return text;
		}
		
		public bool isSoundMuted() {
			return muted;
		}
		
		public bool isAltPressed() {
			return altPressed;
		}
		
		public bool isCtrlPressed() {
			return ctrlPressed;
		}
		
		public bool isShiftPressed() {
			return shiftPressed;
		}
		
		/// <summary>
		/// Trigger and stick forces share the x and y fields used for mouse positions; only the
		/// button, x, y constructor sets them.
		/// </summary>
		public int getTriggerForce() {
			return x;
		}
		
		public int getStickForceX() {
			return x;
		}
		
		public int getStickForceY() {
			return y;
		}
		
		public void setSoundMuted(bool muted) {
			this.muted = muted;
		}
	}
}
