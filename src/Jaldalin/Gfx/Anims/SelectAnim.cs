using System.Collections.Generic;

using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Field that shows one entry of a list and steps through the list.</summary>
	 * <remarks>The left and right arrow keys, or a click on the left or right half, step back or forward (wrapping
	 * around) and raise an ACTION_EVENT with no text; Tab and Escape raise the focus traversal commands.</remarks>
	 */
	public class SelectAnim : ImageAnim, InputListener {

		/** <summary>Look of the stepping buttons: arrows or minus and plus.</summary> */
		public enum Mode {
			Arrows,
			PlusMinus
		}

		private Mode mode;
		private List<string> data;
		private int index;
		private TextAnim textAnim;

		/** <summary>Creates a field w pixels wide; a null file means the default texture.</summary> */
		public SelectAnim(string name, string file, int x, int y, int w, Font font, int fontSize, Align align = Align.Center)
				: base(name, Texturer.expandTexture((Texture2D) Resources.Load(file ?? DEFAULT_SELECT), w), x, y, 1, 1, align) {
			textAnim = new TextAnim("TextAnim", 0, 0, null, font, fontSize);
			addChild(textAnim);
			addInputListener(this);
			setFocusable(true);
		}

		public List<string> getData() {
			return data;
		}

		public int getIndex() {
			return index;
		}

		/** <summary>The shown entry, null when the list is empty.</summary> */
		public string getSelection() {
			return data != null && index < data.Count ? data[index] : null;
		}

		/** <summary>Sets the list and shows the entry at the index, or the first one when the index is outside the list.</summary> */
		public void setData(List<string> data, int index) {
			this.data = data;
			this.index = 0;
			textAnim.setText(getSelection());
			setIndex(index);
		}

		/** <summary>Shows the entry at the index; an index outside the list is ignored.</summary> */
		public void setIndex(int index) {
			if (data != null && index >= 0 && index < data.Count) {
				this.index = index;
				textAnim.setText(data[index]);
			}
		}

		public void setMode(Mode mode) {
			this.mode = mode;
		}

		private void step(int delta) {
			if (data != null && data.Count > 1) {
				setIndex((index + delta + data.Count) % data.Count);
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
