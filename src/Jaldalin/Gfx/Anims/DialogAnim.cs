using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Dialog: a text above one button, in the middle of the screen.</summary>
	 * <remarks>The button's ACTION_EVENTs (its action, or a focus traversal command) are raised again by the dialog to its own listeners.</remarks>
	 */
	public class DialogAnim : WindowAnim {

		/** <summary>The dialog shared by the whole user interface.</summary> */
		public static DialogAnim defaultDialog;

		private const int MARGIN = 16;

		private TextAnim textAnim;
		private ButtonAnim button;

		/** <summary>Creates a dialog w pixels wide with room for the given number of text lines.</summary> */
		public DialogAnim(string name, string file, int w, int lines, Font font, int fontSize)
				: base(name, file, 0, 0, w, 0, Align.Center) {
			textAnim = new TextAnim("TextAnim", 0, MARGIN, null, font, fontSize, Align.Top);
			addChild(textAnim);
			button = new ButtonAnim("ButtonAnim", null, 0, MARGIN, 0, font, fontSize, Align.Bottom);
			button.addInputListener(this);
			addChild(button);
			setSize(w, lines * fontSize + 3 * MARGIN + button.getHeight());
		}

		/** <summary>Sets the text, wrapped to the dialog's width.</summary> */
		public void setText(string text) {
			textAnim.setText(text, getWidth() - 2 * MARGIN);
		}

		/** <summary>Sets the action that the button sends.</summary> */
		public void setAction(string action) {
			button.setAction(action);
		}

		public void setButtonText(string text) {
			button.setText(text);
		}

		/** <summary>Tints the text.</summary> */
		public override void setTintColor(Color color) {
			textAnim.setTintColor(color);
		}

		public override void setEnabled(bool enabled) {
			base.setEnabled(enabled);
			button.setEnabled(enabled);
		}

		/** <summary>A shown dialog takes the focus onto its button.</summary> */
		public override void setVisible(bool visible) {
			base.setVisible(visible);
			if (visible) {
				gfx.requestFocus(button);
			}
		}

		public override void handleInputEvent(InputEvent e) {
			if (e.getSource() == button && e.getID() == InputEvent.ACTION_EVENT) {
				processInputEvent(InputEvent.ACTION_EVENT, e.getText());
			}
		}
	}
}
