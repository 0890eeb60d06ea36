using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Field that shows a whole number and steps it within a range.</summary>
	 * <remarks>The left and right arrow keys, or a click on the left or right half, lower or raise the value by one
	 * and raise an ACTION_EVENT with no text; Tab and Escape raise the focus traversal commands.</remarks>
	 */
	public class RangeAnim : ImageAnim, InputListener {

		private int minValue;
		private int maxValue;
		private int value;
		private TextAnim textAnim;

		/** <summary>Creates a field w pixels wide; a null file means the default texture.</summary> */
		public RangeAnim(string name, string file, int x, int y, int w, Font font, int fontSize, Align align = Align.Center)
				: base(name, Texturer.expandTexture((Texture2D) Resources.Load(file ?? DEFAULT_RANGE), w), x, y, 1, 1, align) {
			textAnim = new TextAnim("TextAnim", 0, 0, null, font, fontSize);
			addChild(textAnim);
			setValue(0);
			addInputListener(this);
			setFocusable(true);
		}

		public int getMinValue() {
			return minValue;
		}

		public int getValue() {
			return value;
		}

		/** <summary>Whether the user can change the value: enabled, with more than one value in the range.</summary> */
		public bool isAdjustable() {
			return isEnabled() && minValue < maxValue;
		}

		/** <summary>Sets the range; the value is kept within it.</summary> */
		public void setRange(int minValue, int maxValue) {
			this.minValue = minValue;
			this.maxValue = maxValue;
			setValue(value);
		}

		/** <summary>Sets the value, kept within the range.</summary> */
		public void setValue(int value) {
			this.value = Mathf.Clamp(value, minValue, maxValue);
			textAnim.setText(this.value.ToString());
		}

		private void step(int delta) {
			int old = value;
			setValue(value + delta);
			if (value != old) {
				processInputEvent(InputEvent.ACTION_EVENT, (string) null);
			}
		}

		public void handleInputEvent(InputEvent e) {
			if (!isEnabled()) {
				return;
			}
			switch (e.getID()) {
			case InputEvent.KEY_PRESSED:
			case InputEvent.KEY_HELD_DOWN:
				KeyCode key = e.getKey().keyCode;
				if (key == KeyCode.LeftArrow) {
					step(-1);
				} else if (key == KeyCode.RightArrow) {
					step(1);
				} else if (key == KeyCode.Escape) {
					processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_ESCAPE);
				} else if (key == KeyCode.Tab) {
					processInputEvent(InputEvent.ACTION_EVENT, gfx.shiftPressed() ? FOCUS_TRAVERSE_BACKWARD : FOCUS_TRAVERSE_FORWARD);
				}
				break;
			case InputEvent.MOUSE_PRESSED:
				if (e.getButton() == InputEvent.LEFT_BUTTON && bounds.isInside(e.getX(), e.getY())) {
					step(e.getX() < bounds.w / 2 ? -1 : 1);
				}
				break;
			}
		}
	}
}
