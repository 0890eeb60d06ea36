using UnityEngine;

namespace Jaldalin.Gfx.Anims
{
	/// <summary>
	/// A button animation is the most frequently used visual and interactive compound element in Gfx.Anims package.
	/// Other then an text animation, the button animation supports focusing and interaction of the following events:
	/// <li>mouse entering (focus gain),
	/// <li>mouse leaving  (focus lost),
	/// <li>mouse wheel up   (focus traverse backward),
	/// <li>mouse wheel down (focus traverse forward),
	/// <li>mouse button down,
	/// <li>mouse button up,
	/// <li>keyboard pressed (space / enter key: action, escape key: focus traverse escape, tab key: focus traverse forward, shift + tab: focus traverse backward).
	/// <p>
	/// The button behaves like a member of some GUI components hierarchy where button action events interveen in
	/// scope of the animations hierarchy.
	/// </summary>
	public class ButtonAnim : ImageAnim, InputListener
	{
		/// <summary>
		/// Sent as the action string when the button is activated by key, gamepad or mouse release.
		/// </summary>
		private string action; // what action does this button send
		private TextAnim textAnim; // text animation to display text
		private Color tintColor; // how does the text look like in enabled state
		private bool arrowsDisabled; // arrow focus traversal disabled even if the button's in focus?

		public ButtonAnim(string name, string file, int x, int y, int w, AnimObject.Align align)
		: this(name, file, x, y, w, null, 26, align)
		{
		}

		public ButtonAnim(string name, string file, int x, int y, int w, Font font = null, int fontSize = 26,
		                  AnimObject.Align align = AnimObject.Align.Center)
		: base(name, loadTexture(file, w), x, y, 1, 4, align)
		{
			// The caption is a child, so it moves with the button and is restyled by the overrides
			// below.
			textAnim = new TextAnim("TextAnim", 0, 0, null, font, fontSize);
			// Remembered so the enabled colour can be restored after the button was disabled.
			tintColor = AnimObject.ENABLED_TEXT_COLOR;

			addChild(textAnim);
			addInputListener(this);
			setFocusable(true);
		}

		/// <summary>Loads texture from Resources folder and fits it in width if specified.</summary>
		private static Texture2D loadTexture(string file, int w)
		{
			// A null file name falls back to the default button texture.
			Texture2D texture = file != null ? (Texture2D)Resources.Load(file)
			                                 : (Texture2D)Resources.Load(DEFAULT_BUTTON);
			// A width of zero or less keeps the texture at its own size.
			if (w <= 0)
				return texture;
			return Texturer.expandTexture(texture, w);
		}

		public string getAction()
		{
			return action;
		}

		public string getText()
		{
			return textAnim.getText();
		}

		public bool isArrowsDisabled()
		{
			return arrowsDisabled;
		}

		public override void setEnabled(bool enabled)
		{
			base.setEnabled(enabled);
			// The stored tint is kept while disabled, so re-enabling brings back the last colour
			// set.
			textAnim.setTintColor(isEnabled() ? tintColor : DISABLED_TEXT_COLOR);
		}

		public override void setOpacity(float opacity)
		{
			base.setOpacity(opacity);
			textAnim.setOpacity(opacity);
		}

		public override void setTintColor(Color tintColor)
		{
			this.tintColor = tintColor;
			// The colour is stored even while disabled and shown only once the button is enabled
			// again.
			textAnim.setTintColor(isEnabled() ? tintColor : DISABLED_TEXT_COLOR);
		}

		public void setAction(string action)
		{
			this.action = action;
		}

		public void setText(string text)
		{
			// The base tint is left alone; only the caption text changes colour.
			textAnim.setText(text, 0);
		}

		public void setArrowsDisabled(bool state)
		{
			arrowsDisabled = state;
		}

		/// <summary>Updates texture for currently assigned state.</summary>
		public override void update()
		{
			// Frame 0 is disabled, 1 normal, 2 focused, 3 pressed; pressed wins over focused. The
			// texture is built with 4 frames to match.
			if (isEnabled())
			{
				if (mousePressed)
				{
					// Only changing the frame on a real change avoids resetting the image every
					// update.
					if (imageIndex != 3)
						setImageIndex(3);
				}
				else if (focusGained)
				{
					if (imageIndex != 2)
						setImageIndex(2);
				}
				else
				{
					if (imageIndex != 1)
						setImageIndex(1);
				}
			}
			else if (imageIndex != 0)
				setImageIndex(0);
		}

		public void handleInputEvent(InputEvent e)
		{
			switch (e.getID())
			{
			// k e y b o a r d
			case InputEvent.KEY_PRESSED:
				// A disabled button ignores keys but still tracks the mouse and the wheel.
				if (isEnabled())
				{
					KeyCode key = e.getKey().keyCode;
					
					if (key == KeyCode.Space || key == KeyCode.Return || key == KeyCode.KeypadEnter)
					{
						processInputEvent(InputEvent.ACTION_EVENT, action, false);
					}
					else if (key == KeyCode.Escape)
					{
						processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_ESCAPE, false);
					}
					else if (key == KeyCode.Tab)
					{
						// Shift held with Tab reverses the direction of focus traversal.
						if (gfx.shiftPressed())
							processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_BACKWARD, false);
						else
							processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_FORWARD, false);
					}
					else
					{
						// Gamepad buttons mirror the keyboard mapping only when the gamepad type
						// is Custom.
						if (gfx.getGamepadType() == GamepadType.Custom)
						{
							if (key == Gamepad.getKeyCode(Gamepad.A))
							{
								processInputEvent(InputEvent.ACTION_EVENT, action, false);
							}
							else if (key == Gamepad.getKeyCode(Gamepad.B))
							{
								processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_ESCAPE, false);
							}
							else if (key == Gamepad.getKeyCode(Gamepad.L))
							{
								processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_BACKWARD, false);
							}
							else if (key == Gamepad.getKeyCode(Gamepad.R))
							{
								processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_FORWARD, false);
							}
						}
					}
				}
				break;
			// m o u s e    b u t t o n    d o w n
			case InputEvent.MOUSE_PRESSED:
				// A press only counts when it starts inside the bounds; a disabled button still
				// records it, so it can show the pressed frame once enabled.
				if (e.getButton() == InputEvent.LEFT_BUTTON && bounds.isInside(e.getX(), e.getY()))
				{
					mousePressed = true;
				}
				break;
			// m o u s e    b u t t o n    u p
			case InputEvent.MOUSE_RELEASED:
				if (e.getButton() == InputEvent.LEFT_BUTTON)
				{
					// The action fires only if the press started inside the bounds and the release
					// is also inside them, so dragging off cancels the click.
					if (mousePressed && isEnabled() && bounds.isInside(e.getX(), e.getY()))
					{
						processInputEvent(InputEvent.ACTION_EVENT, action, false);
					}
					// Cleared on any left release, inside or outside, so the pressed look never
					// sticks.
					mousePressed = false;
				}
			// m o u s e    w h e e l
				// The wheel moves focus unless arrow traversal is switched off for this button.
				if (!arrowsDisabled)
				{
					if (e.getButton() == InputEvent.WHEEL_UP)
					{
						processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_BACKWARD, false);
					}
					else if (e.getButton() == InputEvent.WHEEL_DOWN)
					{
						processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_FORWARD, false);
					}
				}
				break;
			// focus gained
			case InputEvent.MOUSE_ENTERED:
				focusGained = true;
				break;
			// focus lost
			case InputEvent.MOUSE_EXITED:
				focusGained = false;
				// Leaving the bounds also drops the pressed state, so returning without a new
				// press fires nothing.
				mousePressed = false;
				break;
			}
		}
	}
}
