using System;
using System.Collections.Generic;

using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Text wrapped to the area's width, of which a number of rows is shown; a scroll bar appears when the text has more lines.</summary>
	 * <remarks>Scroll keys, the mouse wheel and the arrow pad scroll it; Tab and Escape raise the focus traversal commands.</remarks>
	 */
	public class TextAreaAnim : WindowAnim {

		private const int MARGIN = 8;

		private int rows;
		private List<string> lines;
		private TextAnim textAnim;
		private ScrollBarAnim scrollBar;

		/** <summary>Creates a text area w pixels wide and rows lines high; a null file means the default texture.</summary> */
		public TextAreaAnim(string name, string file, int x, int y, int w, int rows, Font font, int fontSize, Align align = Align.Center)
				: base(name, file ?? DEFAULT_TEXT_AREA, x, y, w, rows * fontSize + 2 * MARGIN, align) {
			this.rows = rows;
			textAnim = new TextAnim("TextAnim", MARGIN, MARGIN, null, font, fontSize, Align.TopLeft);
			addChild(textAnim);
			scrollBar = new ScrollBarAnim("ScrollBar", null, 0, 0, getHeight(), ScrollBarAnim.Axis.Vertical, Align.Right);
			scrollBar.setViewRange(rows);
			scrollBar.setEnabled(true);
			scrollBar.addInputListener(this);
			addChild(scrollBar);
			setText(null);
			setFocusable(true);
		}

		public bool isScrollBarVisible() {
			return scrollBar.isVisible();
		}

		/** <summary>Sets the text and shows it from its first line.</summary> */
		public void setText(string text) {
			lines = TextAnim.getLines(text, textAnim.getFont(), textAnim.getFontSize(), getWidth() - 2 * MARGIN - scrollBar.getWidth());
			scrollBar.setLineCount(lines.Count);
			scrollBar.setFirstLine(0);
			scrollBar.setVisible(lines.Count > rows);
			showLines();
		}

		/** <summary>Tints the text.</summary> */
		public override void setTintColor(Color color) {
			textAnim.setTintColor(color);
		}

		public override void setOpacity(float opacity) {
			base.setOpacity(opacity);
			textAnim.setOpacity(opacity);
		}

		private void showLines() {
			int first = scrollBar.getFirstLine();
			textAnim.setText(string.Join("\n", lines.GetRange(first, Math.Min(rows, lines.Count - first))));
		}

		public override void handleInputEvent(InputEvent e) {
			if (e.getSource() == scrollBar) {
				if (e.getID() == InputEvent.BAR_SCROLLED) {
					showLines();
				}
			} else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN) {
				KeyCode key = e.getKey().keyCode;
				if (ScrollBarAnim.isScrollKey(key)) {
					scrollBar.handleInputEvent(e);
				} else if (key == KeyCode.Escape) {
					processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_ESCAPE);
				} else if (key == KeyCode.Tab) {
					processInputEvent(InputEvent.ACTION_EVENT, gfx.shiftPressed() ? FOCUS_TRAVERSE_BACKWARD : FOCUS_TRAVERSE_FORWARD);
				}
			} else {
				// The mouse wheel and the arrow pad.
				scrollBar.handleInputEvent(e);
			}
		}
	}
}
