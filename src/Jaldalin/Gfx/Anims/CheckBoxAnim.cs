using UnityEngine;

namespace Jaldalin.Gfx.Anims
{
	/// <summary>
	/// A check box animation is a similar visual and interactive compound element to the button animation.
	/// Other then a text animation, the check box animation supports focusing and interaction of the following events:
	/// <li>mouse entering (focus gain),
	/// <li>mouse leaving  (focus lost, restores a button from the pressed state if needed),
	/// <li>mouse wheel up: animation engine sends a focus traverse backward,
	/// <li>mouse wheel down: animation engine sends a focus traverse forward,
	/// <li>mouse button down,
	/// <li>mouse button up (toggles a check box),
	/// <li>keyboard pressed (space key: toggles button, enter key: action, escape key: focus traverse escape, tab key: focus traverse forward, shift + tab: focus traverse backward).
	/// <p>
	/// The check box behaves like a member of some GUI components hierarchy where check box action events interveen in
	/// scope of the animations hierarchy.
	/// </summary>
	public class CheckBoxAnim : ImageAnim, InputListener
	{
		private bool state;		// state of this check box (checked / not checked)
		/// <summary>
		/// When false, Space, gamepad A and mouse release leave the state unchanged and send
		/// nothing.
		/// </summary>
		private bool togglable;	// maybe check box can't be checked / unchecked permanently?
		/// <summary>
		/// Sent on Enter only; toggling sends the check traversal command instead.
		/// </summary>
		private string action;	// what action will send this check box on the state change
		private TextAnim textAnim;	// text animation to display text
		private Color tintColor;// how does the text look like in enabled state


		public CheckBoxAnim(string name, string file, int x, int y, int w, AnimObject.Align align, bool mirrored = false)
		: this(name, file, x, y, w, null, 24, align, mirrored)
		{
		}

		public CheckBoxAnim(string name, string file, int x, int y, int w, Font font = null, int fontSize = 26,
		                    AnimObject.Align align = AnimObject.Align.Center, bool mirrored = false)
		: base(name, loadTexture(file, w, mirrored), x, y, 1, 8, align)
		{
			togglable = true;
			// The caption sits left aligned, offset to clear the box on the side the texture uses.
			textAnim = new TextAnim("TextAnim", mirrored ? 49 : 8, 0, null, font, fontSize, AnimObject.Align.Left);
			tintColor = ENABLED_TEXT_COLOR;

			addChild(textAnim);
			addInputListener(this);
			setFocusable(true);
		}

		/// <summary>Loads texture from Resources folder and fits it in width if specified.</summary>
		private static Texture2D loadTexture(string file, int w, bool mirrored)
		{
			Texture2D texture;
			// An explicit file wins; otherwise the mirrored flag picks between the two built-in
			// textures.
			if (file != null)
				texture = (Texture2D)Resources.Load(file);
			else if (mirrored)
				texture = (Texture2D)Resources.Load(MIRRORED_CHECK_BOX);
			else
				texture = (Texture2D)Resources.Load(DEFAULT_CHECK_BOX);
			// A width of zero or less keeps the texture at its own size.
			if (w <= 0)
				return texture;
			return Texturer.expandTexture(texture, w);
		}

		public bool isChecked()
		{
			return state;
		}

		public bool isTogglable()
		{
			return togglable;
		}

		public string getAction()
		{
			return action;
		}

		public string getText()
		{
			return textAnim.getText();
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
			textAnim.setTintColor(isEnabled() ? tintColor : DISABLED_TEXT_COLOR);
		}

		/// <summary>
		/// Sets the state silently: no action is sent, unlike a user toggle.
		/// </summary>
		public void setChecked(bool state)
		{
			this.state = state;
		}

		/// <summary>
		/// Turning this off freezes the state only for user input; setChecked still works.
		/// </summary>
		public void setTogglable(bool togglable)
		{
			this.togglable = togglable;
		}

		public void setAction(string action)
		{
			this.action = action;
		}

		/// <summary>
		/// textOffset is not applied; the caption is always set with offset 0.
		/// </summary>
		public void setText(string text, int textOffset = 8)
		{
			textAnim.setText(text, 0);
		}

		/// <summary>Updates texture for currently assigned state.</summary>
		public override void update()
		{
			// Eight frames in pairs of unchecked/checked: 0-1 disabled, 2-3 normal, 4-5 focused,
			// 6-7 pressed.
			if (isEnabled())
			{
				if (mousePressed)
				{
					if (state)
					{
						if (imageIndex != 7)
							setImageIndex(7);
					}
					else if (imageIndex != 6)
						setImageIndex(6);
				}
				else if (focusGained)
				{
					if (state)
					{
						if (imageIndex != 5)
							setImageIndex(5);
					}
					else if (imageIndex != 4)
						setImageIndex(4);
				}
				else
				{
					if (state)
					{
						if (imageIndex != 3)
							setImageIndex(3);
					}
					else if (imageIndex != 2)
						setImageIndex(2);
				}
			}
			else
			{
				// Disabled still shows the checked state, just in its disabled pair.
				if (state)
				{
					if (imageIndex != 1)
						setImageIndex(1);
				}
				else
				{
					if (imageIndex != 0)
						setImageIndex(0);
				}
			}
		}

		public void handleInputEvent(InputEvent e)
		{
			switch (e.getID())
			{
			// k e y b o a r d
			case InputEvent.KEY_PRESSED:
				// A disabled check box ignores keys but still tracks the mouse and the wheel.
				if (isEnabled())
				{
					KeyCode key = e.getKey().keyCode;
					
					// Space toggles and Enter sends the action, so the two keys are not
					// interchangeable here.
					if (key == KeyCode.Space)
					{
						if (togglable)
						{
							// The state flips before the command is sent, so listeners already see
							// the new value.
							state = !state;
							processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_CHECK, false);
						}
					}
					else if (key == KeyCode.Return || key == KeyCode.KeypadEnter)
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
						// is Custom; A toggles like Space.
						if (gfx.getGamepadType() == GamepadType.Custom)
						{
							if (key == Gamepad.getKeyCode(Gamepad.A))
							{
								if (togglable)
								{
									state = !state;
									processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_CHECK, false);
								}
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
				// A press only counts when it starts inside the bounds.
				if (e.getButton() == InputEvent.LEFT_BUTTON && bounds.isInside(e.getX(), e.getY()))
				{
					mousePressed = true;
				}
				break;
			// m o u s e    b u t t o n    u p
			case InputEvent.MOUSE_RELEASED:
				if (e.getButton() == InputEvent.LEFT_BUTTON)
				{
					// The toggle needs the release inside the bounds on an enabled, togglable box;
					// dragging off cancels it.
					if (mousePressed && isEnabled() && bounds.isInside(e.getX(), e.getY()) && togglable)
					{
						state = !state;
						processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_CHECK, false);
					}
					// Cleared on any left release so the pressed frame never sticks.
					mousePressed = false;
				}
			// m o u s e    w h e e l
				// Unlike the button, the wheel always moves focus; there is no switch to turn it
				// off.
				if (e.getButton() == InputEvent.WHEEL_UP)
				{
					processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_BACKWARD, false);
				}
				else if (e.getButton() == InputEvent.WHEEL_DOWN)
				{
					processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_FORWARD, false);
				}
				break;
			// focus gained
			case InputEvent.MOUSE_ENTERED:
				focusGained = true;
				break;
			// focus lost
			case InputEvent.MOUSE_EXITED:
				focusGained = false;
				// Leaving the bounds drops the pressed state, so returning without a new press
				// toggles nothing.
				mousePressed = false;
				break;
			}
		}
	}
}
