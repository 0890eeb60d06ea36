/*
 * Lets the player type a new password twice and ask for the change. The Change password button is
 * enabled only while both masked fields hold the same non-empty text. Each time the screen is
 * shown, both fields are cleared, the button is disabled and the first field gets focus. Every
 * TEXT_TYPED event from either field re-runs getPassword to update the button. Button actions and
 * Escape become GUIEvent.ChangePassword or GUIEvent.Return for the client, and focus moves through
 * a fixed four-stop cycle that skips the button while it is disabled.
 */
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
    public class PasswordScreen : LayerAnim, InputListener
    {
        private InputAnim passwordInput, confirmInput;
        private ButtonAnim changeButton, returnButton;
        private LogoAnim logoAnim;

        public PasswordScreen(string version) : base("RetireScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
        {
            setVisible(false);
			
			TitleAnim titleAnim = new TitleAnim(version);
			addChild(titleAnim);

			passwordInput = new InputAnim("PasswordInput", null, 0, -180, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			passwordInput.setEchoChar('*');
			passwordInput.addInputListener(this);
			addChild(passwordInput);
			TextAnim passwordLabel = new TextAnim("PasswordLabel", 0, -32, Localization.getString(StrCat.Labels, "Type new password"), FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
			passwordLabel.setTintColor(ColorDefines.ORANGE);
			passwordInput.addChild(passwordLabel);

            confirmInput = new InputAnim("ConfirmInput", null, 0, -80, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			confirmInput.setEchoChar('*');
			confirmInput.addInputListener(this);
			addChild(confirmInput);
			TextAnim confirmLabel = new TextAnim("ConfirmLabel", 0, -32, Localization.getString(StrCat.Labels, "Retype new password"), FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
			confirmLabel.setTintColor(ColorDefines.ORANGE);
			confirmInput.addChild(confirmLabel);

            changeButton = new ButtonAnim("ChangeButton", null, 0, 0, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            changeButton.addInputListener(this);
            changeButton.setText(Localization.getString(StrCat.Buttons, "Change password"));
			addChild(changeButton);

            returnButton = new ButtonAnim("ExitGameButton", null, 0, 110, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            returnButton.addInputListener(this);
            returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
			addChild(returnButton);
			
			logoAnim = new LogoAnim();
			addChild(logoAnim);
			
			if (Singletons.RETINA) setScale(1.5f, true);
        }
		
		/// <summary>
		/// Returns the password only when both fields are non-null, non-empty and CompareTo reports
		/// them equal, otherwise null. For example, "abc"/"abc" gives "abc", while "abc"/"abd" or
		/// "abc"/"" gives null. The change button's enabled state comes from this result.
		/// </summary>
		public string getPassword()
		{
			string pass1 = passwordInput.getText();
			string pass2 = confirmInput.getText();
			if (pass1 != null && pass1.Length > 0 && pass2 != null && pass2.Length > 0 && pass1.CompareTo(pass2) == 0)
			{
				return pass1;
			}
			else return null;
		}
		
		public override void setEnabled(bool enabled)
		{
			setEnabled(enabled, true);
			setOpacity(enabled ? 1.0f : 0.5f, true);
		}

        public override void setVisible(bool visible)
        {
            base.setVisible(visible);

            if (visible)
			{
				setEnabled(true);
				logoAnim.hideBloom();
				
		        // Both fields are cleared before the button is disabled, so the button state
		        // matches getPassword, which returns null for the cleared fields.
		        passwordInput.setText(null);
				confirmInput.setText(null);
				changeButton.setEnabled(false);
		        gfx.requestFocus(passwordInput);
				SoundDefines.playMusic(Music.MenuScreen);
				Singletons.client.setBackground(Background.LoginScreen);
            }
            else
            {
				SoundDefines.stopMusic();
            }
        }

        public void handleInputEvent(InputEvent e)
        {
            if (e.getID() == InputEvent.ACTION_EVENT)
            {
                string s = e.getText();
                if (s == null)
                {
                    if (e.getSource() == changeButton)
						Singletons.client.handleGUIEvent(GUIEvent.ChangePassword);
                    else if (e.getSource() == returnButton)
						Singletons.client.handleGUIEvent(GUIEvent.Return);
                }
                else if (s.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0)
				{
                    // Forward cycle: password, confirm, change (only if enabled, otherwise
                    // return), return, then back to password.
                    if (e.getSource() == passwordInput)
                    {
						gfx.requestFocus(confirmInput);
                    }
                    else if (e.getSource() == confirmInput)
                    {
						if (changeButton.isEnabled())
							gfx.requestFocus(changeButton);
						else
							gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == changeButton)
                    {
						gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == returnButton)
                    {
						gfx.requestFocus(passwordInput);
                    }
				}
                else if (s.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
                    // The backward cycle is the reverse, and again it passes over a disabled
                    // change button when going from Return to the confirm field.
                    if (e.getSource() == passwordInput)
                    {
						gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == confirmInput)
                    {
						gfx.requestFocus(passwordInput);
                    }
                    else if (e.getSource() == changeButton)
                    {
						gfx.requestFocus(confirmInput);
                    }
                    else if (e.getSource() == returnButton)
                    {
						if (changeButton.isEnabled())
							gfx.requestFocus(changeButton);
						else
							gfx.requestFocus(confirmInput);
                    }
				}
				else if (s.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
			}
            else if (e.getID() == InputEvent.TEXT_TYPED)
            {
				// This is re-checked on every keystroke in either field, so typing a mismatch
				// after a match disables the button again.
				if (e.getSource() == passwordInput || e.getSource() == confirmInput)
				{
					if (getPassword() != null)
					{
						changeButton.setEnabled(true);
					}
					else
					{
						changeButton.setEnabled(false);
					}
				}
			}
			else if (e.getID() == InputEvent.KEY_PRESSED)
			{
				// North and south movement keys are replayed as backward and forward traversal
				// actions from the same source, reusing the cycle above.
				switch (KeyConfig.getKey(e.getKey().keyCode))
				{
					case KeyConfig.Key.Move_N:
						handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
						break;

					case KeyConfig.Key.Move_S:
						handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
						break;
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				if (gfx.getFocusRequester() == null) gfx.cancelFocusRequest();
			}
        }
    }
}
