using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Tool tip: a text on a window that fits itself around the text.</summary>
	 */
	public class ToolTipAnim : WindowAnim {

		/** <summary>The tool tip shared by the whole user interface.</summary> */
		public static ToolTipAnim defaultToolTip;

		private const int MARGIN = 8;

		private int width;
		private TextAnim textAnim;

		/** <summary>Creates a tool tip whose text is wrapped to the width unless setText is given another one; positions are from the top left.</summary> */
		public ToolTipAnim(string name, string file, int width, Font font, int fontSize)
				: base(name, file ?? DEFAULT_TOOL_TIP, 0, 0, width, fontSize + 2 * MARGIN, Align.TopLeft) {
			this.width = width;
			textAnim = new TextAnim("TextAnim", MARGIN, MARGIN, null, font, fontSize, Align.TopLeft);
			addChild(textAnim);
		}

		/** <summary>Sets the text, wrapped to the width, or to the tool tip's own width when it is 0, and fits the tool tip around it.</summary> */
		public void setText(string text, int width = 0) {
			textAnim.setText(text, width > 0 ? width : this.width);
			setSize(textAnim.getWidth() + 2 * MARGIN, textAnim.getHeight() + 2 * MARGIN);
		}
	}
}
