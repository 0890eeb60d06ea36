using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using UnityEngine;

namespace Jaldalin.Gfx {
	/**
	 * <summary>The engine component that runs the scene graph. Each frame (Update) it runs the events queued by
	 * other threads, turns the engine's key, mouse and gamepad state into InputEvents, fires due timers,
	 * advances the mutators and calls update() on the visible AnimObjects.</summary>
	 * <remarks>Keys and typed text go to the focus owner while it and its parents are visible, gamepad input
	 * to the focus owner; mouse input goes to the focusable or
	 * clickable AnimObject under the mouse, with x and y counted from its top left corner. Focus changes wait
	 * as requests until the current event is handled: the owner then gets FOCUS_LOST (its listeners may
	 * cancel the request or name another requester) and the requester FOCUS_GAINED.</remarks>
	 */
	public class Sequencer : MonoBehaviour {

		/** <summary>Time a key or button is held before it repeats, and the time between repeats, in ms.</summary> */
		private const long REPEAT_DELAY = 500, REPEAT_INTERVAL = 50;

		/** <summary>Scene graph pixels in one engine unit.</summary> */
		private const float PIXELS_PER_UNIT = 100f;

		private static readonly KeyCode[] KEY_CODES = (KeyCode[]) Enum.GetValues(typeof(KeyCode));
		private static readonly int[] ARROWS = { InputEvent.ARROW_UP, InputEvent.ARROW_RIGHT, InputEvent.ARROW_DOWN, InputEvent.ARROW_LEFT };

		/** <summary>Screen size the game is laid out for, and the tallest screen it keeps at its own size.</summary> */
		public int defaultWidth = 1920, defaultHeight = 1080, maximumHeight = 1440;

		private AnimObject root;
		private ConcurrentQueue<Action> eventQueue = new ConcurrentQueue<Action>();
		private List<Timer> timers = new List<Timer>();
		private AnimObject focusOwner, focusRequester, mouseOver;
		private bool focusRequested;
		private int mouseX = -1, mouseY = -1;
		private Dictionary<KeyCode, long> keyRepeats = new Dictionary<KeyCode, long>();
		private Dictionary<KeyCode, AnimObject> keyTargets = new Dictionary<KeyCode, AnimObject>();
		private long[] mouseRepeats = new long[3];
		private bool[] padDown = new bool[6];
		private long[] padRepeats = new long[6];
		private int[] stickX = new int[2], stickY = new int[2];
		private long[] stickRepeats = new long[2];
		private GamepadType gamepadType = GamepadType.Undefined;
		private Calibrator calibrator = new Calibrator();
		private float soundVolume = 1f, musicVolume = 1f;
		private AudioClip music;
		private int brightness;
		private Texture2D mouseCursor;
		private Vector2 mouseHotspot;

		public void Awake() {
			AnimObject.gfx = this;
		}

		public void Update() {
			long now = getCurrentTime();
			InputEvent.ctrlPressed = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
			InputEvent.shiftPressed = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			InputEvent.altPressed = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
			while (eventQueue.TryDequeue(out Action action)) {
				action();
			}
			processFocusRequest();
			processKeys(now);
			processMouse(now);
			processGamepad(now);
			processTimers(now);
			if (root != null) {
				step(root, true, now);
			}
			processFocusRequest();
		}

		/** <summary>Game time in ms, from the engine's Time.time.</summary> */
		public static long getCurrentTime() {
			return (long) (Time.time * 1000.0);
		}

		public void setRoot(AnimObject root) {
			this.root = root;
		}

		/** <summary>Other threads (ClientSocket) queue work here; Update runs it on the game's thread.</summary> */
		public ConcurrentQueue<Action> getEventQueue() {
			return eventQueue;
		}

		/** <summary>Starts the timer now; it ticks each interval until its ticks are used (-1: until removed).</summary> */
		public void addTimer(Timer timer) {
			timer.setStartTime(getCurrentTime());
			timers.Add(timer);
			timer.processTimerEvent(TimerEvent.TIMER_STARTED);
		}

		public void removeTimer(Timer timer) {
			if (timers.Remove(timer)) {
				timer.processTimerEvent(TimerEvent.TIMER_STOPPED);
			}
		}

		/** <summary>Asks for the anim (null: nobody) to get the focus once the current event is handled; the latest request wins.</summary> */
		public void requestFocus(AnimObject anim) {
			if (focusRequested || anim != focusOwner) {
				focusRequester = anim;
				focusRequested = true;
			}
		}

		/** <summary>Drops the pending request, so the owner keeps the focus.</summary> */
		public void cancelFocusRequest() {
			focusRequested = false;
			focusRequester = null;
		}

		public AnimObject getFocusOwner() {
			return focusOwner;
		}

		/** <summary>The anim a pending request is for; null when nothing is pending or the request is for nobody.</summary> */
		public AnimObject getFocusRequester() {
			return focusRequester;
		}

		/** <summary>The focusable or clickable anim under the mouse, or null.</summary> */
		public AnimObject getMouseOver() {
			return mouseOver;
		}

		/** <summary>The visible focusable or clickable anim nearest to the viewer at the screen point, or null.</summary> */
		public AnimObject getAnimObjectAt(int x, int y) {
			return root != null ? findAt(root, x, y, null) : null;
		}

		public float getUnits(float pixels) {
			return pixels / PIXELS_PER_UNIT;
		}

		public int getPixels(float units) {
			return (int) Math.Round(units * PIXELS_PER_UNIT);
		}

		public bool ctrlPressed() {
			return InputEvent.ctrlPressed;
		}

		public bool shiftPressed() {
			return InputEvent.shiftPressed;
		}

		public bool altPressed() {
			return InputEvent.altPressed;
		}

		/** <summary>This build has no audio output.</summary> */
		public void playSound(AudioClip clip, long delay = 0) {
		}

		public void playMusic(AudioClip clip) {
			music = clip;
		}

		public void stopMusic(AudioClip clip) {
			if (music == clip) {
				music = null;
			}
		}

		public void setSoundVolume(float volume) {
			soundVolume = volume;
		}

		public void setMusicVolume(float volume) {
			musicVolume = volume;
		}

		public void setBrightness(int brightness) {
			this.brightness = brightness;
		}

		public void setMouseCursor(Texture2D cursor, Vector2 hotspot) {
			mouseCursor = cursor;
			mouseHotspot = hotspot;
		}

		public GamepadType getGamepadType() {
			return gamepadType;
		}

		/** <summary>Custom sends the calibrated gamepad's input; Calibrate feeds it to the Calibrator instead.</summary> */
		public void setGamepadType(GamepadType gamepadType) {
			this.gamepadType = gamepadType;
		}

		/** <summary>Runs the Calibrator in the default dialog; focus returns to focusTarget when it closes.</summary> */
		public void calibrateGamepad(AnimObject focusTarget, string[] infoTexts) {
			calibrator.show(this, focusTarget, infoTexts);
		}

		private void processFocusRequest() {
			if (focusRequested) {
				if (focusOwner != null) {
					focusOwner.processInputEvent(InputEvent.FOCUS_LOST);
				}
				if (focusRequested) {
					focusOwner = focusRequester;
					cancelFocusRequest();
					if (focusOwner != null) {
						focusOwner.processInputEvent(InputEvent.FOCUS_GAINED);
					}
				}
			}
		}

		/** <summary>Pressed, repeated while held, released (to the anim that got the press); then the text typed this frame.</summary> */
		private void processKeys(long now) {
			foreach (KeyCode key in KEY_CODES) {
				if (Input.GetKeyDown(key)) {
					keyRepeats[key] = now + REPEAT_DELAY;
					keyTargets[key] = focusOwner;
					sendKey(InputEvent.KEY_PRESSED, key);
				} else if (Input.GetKey(key) && keyRepeats.TryGetValue(key, out long repeat) && now >= repeat) {
					keyRepeats[key] = now + REPEAT_INTERVAL;
					sendKey(InputEvent.KEY_HELD_DOWN, key);
				}
				if (Input.GetKeyUp(key)) {
					keyRepeats.Remove(key);
					if (keyTargets.Remove(key, out AnimObject target) && target != null && target != focusOwner) {
						target.processInputEvent(InputEvent.KEY_RELEASED, new InputKey(key));
						processFocusRequest();
					} else {
						sendKey(InputEvent.KEY_RELEASED, key);
					}
				}
			}
			if (!string.IsNullOrEmpty(Input.inputString) && isFocusOwnerShown()) {
				focusOwner.processInputEvent(InputEvent.TEXT_TYPED, Input.inputString);
				processFocusRequest();
			}
		}

		/** <summary>Whether the focus owner and all its parents are visible: a hidden screen takes no keys.</summary> */
		private bool isFocusOwnerShown() {
			AnimObject anim = focusOwner;
			while (anim != null && anim.isVisible()) {
				anim = anim.getParent();
			}
			return focusOwner != null && anim == null;
		}

		private void sendKey(int id, KeyCode key) {
			if (isFocusOwnerShown()) {
				focusOwner.processInputEvent(id, new InputKey(key));
			}
			processFocusRequest();
		}

		/**
		 * <summary>Entered/exited as the anim under the mouse changes, moved, then per button pressed (which
		 * also asks the focus for the anim if it is focusable, else for nobody), repeated while held and
		 * released; a wheel step is a press and release of WHEEL_UP or WHEEL_DOWN.</summary>
		 */
		private void processMouse(long now) {
			int x = (int) (Input.mousePosition.x * AnimObject.screenWidth / Screen.width);
			int y = (int) ((Screen.height - Input.mousePosition.y) * AnimObject.screenHeight / Screen.height);
			AnimObject under = getAnimObjectAt(x, y);
			if (under != mouseOver) {
				AnimObject old = mouseOver;
				mouseOver = under;
				sendMouse(old, InputEvent.MOUSE_EXITED, 0, x, y);
				sendMouse(under, InputEvent.MOUSE_ENTERED, 0, x, y);
			}
			if (x != mouseX || y != mouseY) {
				mouseX = x;
				mouseY = y;
				sendMouse(under, InputEvent.MOUSE_MOVED, 0, x, y);
			}
			for (int b = 0; b < 3; b++) {
				if (Input.GetMouseButtonDown(b)) {
					mouseRepeats[b] = now + REPEAT_DELAY;
					requestFocus(under != null && under.isFocusable() ? under : null);
					sendMouse(under, InputEvent.MOUSE_PRESSED, b + 1, x, y);
				} else if (Input.GetMouseButton(b) && now >= mouseRepeats[b]) {
					mouseRepeats[b] = now + REPEAT_INTERVAL;
					sendMouse(under, InputEvent.MOUSE_HELD_DOWN, b + 1, x, y);
				}
				if (Input.GetMouseButtonUp(b)) {
					sendMouse(under, InputEvent.MOUSE_RELEASED, b + 1, x, y);
				}
			}
			if (Input.mouseScrollDelta.y != 0f) {
				int wheel = Input.mouseScrollDelta.y > 0f ? InputEvent.WHEEL_UP : InputEvent.WHEEL_DOWN;
				sendMouse(under, InputEvent.MOUSE_PRESSED, wheel, x, y);
				sendMouse(under, InputEvent.MOUSE_RELEASED, wheel, x, y);
			}
		}

		private void sendMouse(AnimObject anim, int id, int button, int x, int y) {
			if (anim != null) {
				// The point is turned into the anim's own unscaled pixels, from its top left corner.
				float w = anim.getWidth() / 2f, h = anim.getHeight() / 2f;
				anim.processInputEvent(id, button,
					(int) Math.Floor((x - anim.getScreenX() - w) / anim.getScreenScaleX() + w),
					(int) Math.Floor((y - anim.getScreenY() - h) / anim.getScreenScaleY() + h));
			}
			processFocusRequest();
		}

		/** <summary>Later (nearer) anims win, so a child beats its parent and a later sibling an earlier one.</summary> */
		private static AnimObject findAt(AnimObject node, int x, int y, AnimObject found) {
			if (!node.isVisible()) {
				return found;
			}
			if ((node.isFocusable() || node.isClickable()) && contains(node, x, y) && (found == null
					|| node.getGameObject().transform.position.z <= found.getGameObject().transform.position.z)) {
				found = node;
			}
			AnimObject child = node.getChild();
			if (child != null) {
				AnimObject iter = child;
				do {
					found = findAt(iter, x, y, found);
					iter = iter.getNext();
				} while (iter != child);
			}
			return found;
		}

		/** <summary>Whether the screen point lies in the anim's scaled rectangle.</summary> */
		private static bool contains(AnimObject anim, int x, int y) {
			int w = anim.getScaledWidth(), h = anim.getScaledHeight();
			int x0 = anim.getScreenX() + anim.getWidth() / 2 - w / 2, y0 = anim.getScreenY() + anim.getHeight() / 2 - h / 2;
			return x >= x0 && y >= y0 && x < x0 + w && y < y0 + h;
		}

		/**
		 * <summary>With a Custom gamepad the triggers and the arrow pad send pressed, held (repeated) and
		 * released events with their force (0 to 100) as x, and each stick its x and y force (-100 to 100,
		 * y downward) when it changes and repeatedly while pushed. Its buttons come as keys.</summary>
		 */
		private void processGamepad(long now) {
			if (gamepadType == GamepadType.Calibrate) {
				calibrator.processGamepadInput();
			} else if (gamepadType == GamepadType.Custom) {
				for (int i = 0; i < 6; i++) {
					// Triggers are slots 0 and 1, the arrow pad slots 4 to 7.
					bool trigger = i < 2;
					int button = trigger ? InputEvent.LEFT_TRIGGER + i : ARROWS[i - 2];
					int force = (int) (Gamepad.getForce(trigger ? i : i + 2) * 100);
					bool down = force >= 50;
					if (down && !padDown[i]) {
						padRepeats[i] = now + REPEAT_DELAY;
						sendPad(trigger ? InputEvent.TRIGGER_PRESSED : InputEvent.ARROW_PRESSED, button, force, 0);
					} else if (down && now >= padRepeats[i]) {
						padRepeats[i] = now + REPEAT_INTERVAL;
						sendPad(trigger ? InputEvent.TRIGGER_HELD_DOWN : InputEvent.ARROW_HELD_DOWN, button, force, 0);
					} else if (!down && padDown[i]) {
						sendPad(trigger ? InputEvent.TRIGGER_RELEASED : InputEvent.ARROW_RELEASED, button, force, 0);
					}
					padDown[i] = down;
				}
				for (int s = 0; s < 2; s++) {
					// North slot of the stick; east, south and west follow it.
					int n = s == 0 ? 8 : 13;
					int fx = (int) ((Gamepad.getForce(n + 1) - Gamepad.getForce(n + 3)) * 100);
					int fy = (int) ((Gamepad.getForce(n + 2) - Gamepad.getForce(n)) * 100);
					bool moved = fx != stickX[s] || fy != stickY[s];
					if (moved || (fx != 0 || fy != 0) && now >= stickRepeats[s]) {
						stickRepeats[s] = now + (moved ? REPEAT_DELAY : REPEAT_INTERVAL);
						stickX[s] = fx;
						stickY[s] = fy;
						sendPad(InputEvent.GAMEPAD_INPUT, InputEvent.LEFT_STICK + s, fx, fy);
					}
				}
			}
		}

		private void sendPad(int id, int button, int x, int y) {
			if (focusOwner != null) {
				focusOwner.processInputEvent(id, button, x, y);
			}
			processFocusRequest();
		}

		/** <summary>A timer ticks once for every full interval passed since its start.</summary> */
		private void processTimers(long now) {
			foreach (Timer timer in timers.ToArray()) {
				while (timers.Contains(timer) && now - timer.getStartTime() > timer.getInterval()) {
					timer.setStartTime(timer.getStartTime() + timer.getInterval());
					if (timer.getTicks() > 0) {
						timer.setTicks(timer.getTicks() - 1);
					}
					timer.processTimerEvent(TimerEvent.TIMER_TICKED);
					if (timer.getTicks() == 0) {
						removeTimer(timer);
					}
				}
			}
		}

		/** <summary>Advances the mutators of the whole tree and calls update() on the visible part.</summary> */
		private void step(AnimObject node, bool visible, long now) {
			visible = visible && node.isVisible();
			if (visible) {
				node.update();
			}
			for (int i = 0; i < node.getMutatorCount(); i++) {
				node.getMutator(i).update(now);
			}
			foreach (AnimObject child in node.listChildren()) {
				step(child, visible, now);
			}
		}
	}
}
