using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Scroll bar over a number of lines of which a view range is shown from the first line on.</summary>
	 * <remarks>Arrow keys scroll by a line, page keys by a view range, Home and End to either end, the mouse wheel and the
	 * arrow pad by a line; a change is raised as BAR_SCROLLED. Its owner passes it the input, so it takes no focus itself.</remarks>
	 */
	public class ScrollBarAnim : ImageAnim, InputListener {

		/** <summary>Direction in which the bar runs.</summary> */
		public enum Axis {
			Horizontal,
			Vertical
		}

		private int lineCount;
		private int viewRange = 1;
		private int firstLine;

		/** <summary>Creates a scroll bar length pixels long; a null file means the default bar of the axis.</summary> */
		public ScrollBarAnim(string name, string file, int x, int y, int length, Axis axis, Align align = Align.Center)
				: base(name, file ?? (axis == Axis.Vertical ? DEFAULT_VRT_BAR : DEFAULT_HRZ_BAR), x, y, 1, 1, align) {
			// The texture is stretched along the axis.
			int w = axis == Axis.Vertical ? bounds.w : length, h = axis == Axis.Vertical ? length : bounds.h;
			meshFilter.mesh = Modeller.createMesh(getName(), gfx.getUnits(w), gfx.getUnits(h), Jaldalin.Gfx.Axis.Y);
			setBounds(x, y, w, h, align);
			addInputListener(this);
		}

		/** <summary>Whether the key scrolls: an arrow, page up or down, home or end.</summary> */
		public static bool isScrollKey(KeyCode key) {
			return key == KeyCode.UpArrow || key == KeyCode.DownArrow || key == KeyCode.LeftArrow || key == KeyCode.RightArrow
				|| key == KeyCode.PageUp || key == KeyCode.PageDown || key == KeyCode.Home || key == KeyCode.End;
		}

		public int getFirstLine() {
			return firstLine;
		}

		public int getLineCount() {
			return lineCount;
		}

		/** <summary>Sets the first shown line, kept between 0 and the last line that still fills the view range.</summary> */
		public void setFirstLine(int firstLine) {
			this.firstLine = Mathf.Clamp(firstLine, 0, Mathf.Max(0, lineCount - viewRange));
		}

		public void setLineCount(int lineCount) {
			this.lineCount = lineCount;
			setFirstLine(firstLine);
		}

		/** <summary>Sets the number of lines shown at once.</summary> */
		public void setViewRange(int viewRange) {
			this.viewRange = viewRange;
			setFirstLine(firstLine);
		}

		public void handleInputEvent(InputEvent e) {
			if (!isEnabled()) {
				return;
			}
			int line = firstLine;
			switch (e.getID()) {
			case InputEvent.KEY_PRESSED:
			case InputEvent.KEY_HELD_DOWN:
				KeyCode key = e.getKey().keyCode;
				if (key == KeyCode.UpArrow || key == KeyCode.LeftArrow) {
					line--;
				} else if (key == KeyCode.DownArrow || key == KeyCode.RightArrow) {
					line++;
				} else if (key == KeyCode.PageUp) {
					line -= viewRange;
				} else if (key == KeyCode.PageDown) {
					line += viewRange;
				} else if (key == KeyCode.Home) {
					line = 0;
				} else if (key == KeyCode.End) {
					line = lineCount;
				}
				break;
			case InputEvent.MOUSE_PRESSED:
				if (e.getButton() == InputEvent.WHEEL_UP) {
					line--;
				} else if (e.getButton() == InputEvent.WHEEL_DOWN) {
					line++;
				}
				break;
			case InputEvent.ARROW_PRESSED:
			case InputEvent.ARROW_HELD_DOWN:
				line += e.getButton() == InputEvent.ARROW_UP || e.getButton() == InputEvent.ARROW_LEFT ? -1 : 1;
				break;
			}
			int old = firstLine;
			setFirstLine(line);
			if (firstLine != old) {
				processInputEvent(InputEvent.BAR_SCROLLED);
			}
		}
	}
}
