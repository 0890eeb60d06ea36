/*
 * Builds the in-game menu of seven stacked buttons and turns their actions into GUIEvents sent to
 * the client. Each time the menu is shown, the buttons are relabelled, hidden and moved to suit
 * mobile, offline or online mode. The constructor records each button's starting y position.
 * setVisible uses those positions to move the Retire button, and in offline mode the Key bindings
 * button, into slots left by hidden buttons, and to put them back later. handleInputEvent handles
 * clicks and walks focus forward and backward through a hand-written order that skips disabled
 * buttons. It also maps the north and south movement keys onto that same order.
 */
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
    public class MenuScreen : LayerAnim, InputListener
    {
        private ButtonAnim retireButton, configButton, passwordButton, accountButton, logoutButton, exitGameButton, returnButton;
        private LogoAnim logoAnim;
        private int[] buttonCoords;

        /// <summary>
        /// The version string goes only to the title.
        /// </summary>
        public MenuScreen(string version) : base("MenuScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
        {
            setVisible(false);
			
			TitleAnim titleAnim = new TitleAnim(version);
			addChild(titleAnim);

            retireButton = new ButtonAnim("RetireButton", null, 0, -220, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            retireButton.addInputListener(this);
            retireButton.setText(Localization.getString(StrCat.Buttons, "Retire rogue"));
			addChild(retireButton);

            configButton = new ButtonAnim("ConfigButton", null, 0, -165, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            configButton.addInputListener(this);
            configButton.setText(Localization.getString(StrCat.Buttons, "Key bindings"));
			addChild(configButton);

            passwordButton = new ButtonAnim("PasswordButton", null, 0, -110, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            passwordButton.addInputListener(this);
            passwordButton.setText(Localization.getString(StrCat.Buttons, "Change password"));
			addChild(passwordButton);

            accountButton = new ButtonAnim("AccountButton", null, 0, -55, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            accountButton.addInputListener(this);
            accountButton.setText(Localization.getString(StrCat.Buttons, "Delete account"));
			addChild(accountButton);
			
            logoutButton = new ButtonAnim("LogoutButton", null, 0, 0, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            logoutButton.addInputListener(this);
            logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));
			addChild(logoutButton);

            exitGameButton = new ButtonAnim("ExitGameButton", null, 0, 55, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            exitGameButton.addInputListener(this);
            exitGameButton.setText(Localization.getString(StrCat.Buttons, "Exit game"));
			addChild(exitGameButton);
			
            returnButton = new ButtonAnim("ExitGameButton", null, 0, 165, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            returnButton.addInputListener(this);
            returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
			addChild(returnButton);
			
			logoAnim = new LogoAnim();
			addChild(logoAnim);
			
			if (Singletons.RETINA) setScale(1.5f, true);
			
			// Slot table from top to bottom (retire 0 … return 6), read after setScale. setVisible
			// depends on it to restore the online layout after a mobile or offline showing has
			// moved buttons.
			buttonCoords = new int[7];
			buttonCoords[0] = retireButton.getY();
			buttonCoords[1] = configButton.getY();
			buttonCoords[2] = passwordButton.getY();
			buttonCoords[3] = accountButton.getY();
			buttonCoords[4] = logoutButton.getY();
			buttonCoords[5] = exitGameButton.getY();
			buttonCoords[6] = returnButton.getY();
        }
		
		/// <summary>
		/// Enabling or disabling goes through the two-argument overload, and opacity is set to 1.0
		/// or 0.5 to show the state.
		/// </summary>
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
				
				// Retire is offered in the editor or once at least 100 turns have been played.
				// Otherwise it is disabled, and first focus goes to Return on mobile, where Key
				// bindings is hidden, or to Key bindings elsewhere.
				if (Application.isEditor || Statistics.get(Statistic.TURNS_PLAYED) >= 100)
				{
					retireButton.setEnabled(true);
					gfx.requestFocus(retireButton);
				}
				else
				{
					retireButton.setEnabled(false);
					if (Singletons.MOBILE)
					{
						gfx.requestFocus(returnButton);
					}
					else
					{
						gfx.requestFocus(configButton);
					}
				}
				
				// Mobile: Retire takes the Change password slot, Logout becomes Select rogue, and
				// the Key bindings, password and account buttons are hidden and disabled. Exit
				// game is also removed when the client itself reports mobile.
				if (Singletons.MOBILE)
				{
					retireButton.setY(buttonCoords[2]);
					logoutButton.setText(Localization.getString(StrCat.Labels, "Select rogue"));
					configButton.setVisible(false);
					configButton.setEnabled(false);
					passwordButton.setVisible(false);
					passwordButton.setEnabled(false);
					accountButton.setVisible(false);
					accountButton.setEnabled(false);
					if (Singletons.client.isMobile())
					{
						exitGameButton.setVisible(false);
						exitGameButton.setEnabled(false);
					}
				}
				else if (Singletons.client.isOffline())
				{
					// Offline: Retire and Key bindings each move down one slot to fill the gap
					// left by the hidden password button, and Logout is relabelled.
					retireButton.setY(buttonCoords[1]);
					configButton.setY(buttonCoords[2]);
					logoutButton.setText(Localization.getString(StrCat.Labels, "Select rogue"));
					configButton.setVisible(true);
					configButton.setEnabled(true);
					passwordButton.setVisible(false);
					passwordButton.setEnabled(false);
					accountButton.setVisible(false);
					accountButton.setEnabled(false);
				}
				else
				{
					// Online puts both moved buttons back in their recorded slots and restores the
					// Logout label, undoing any earlier offline layout.
					retireButton.setY(buttonCoords[0]);
					configButton.setY(buttonCoords[1]);
					logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));
					configButton.setVisible(true);
					configButton.setEnabled(true);
					passwordButton.setVisible(true);
					passwordButton.setEnabled(true);
					accountButton.setVisible(true);
					accountButton.setEnabled(true);
				}
				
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
                    // A plain action, with no traversal text, from a button maps directly to one
                    // GUIEvent.
                    if (e.getSource() == retireButton)
						Singletons.client.handleGUIEvent(GUIEvent.RetireMenu);
                    else if (e.getSource() == configButton)
						Singletons.client.handleGUIEvent(GUIEvent.ConfigMenu);
                    else if (e.getSource() == passwordButton)
						Singletons.client.handleGUIEvent(GUIEvent.PasswordMenu);
                    else if (e.getSource() == accountButton)
						Singletons.client.handleGUIEvent(GUIEvent.AccountMenu);
                    else if (e.getSource() == logoutButton)
						Singletons.client.handleGUIEvent(GUIEvent.Logout);
                    else if (e.getSource() == exitGameButton)
						Singletons.client.handleGUIEvent(GUIEvent.ExitGame);
                    else if (e.getSource() == returnButton)
						Singletons.client.handleGUIEvent(GUIEvent.Return);
                }
                else if (s.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0)
				{
                    // Forward order is retire, config, password, account, logout, exit, return,
                    // then back to retire. Disabled buttons are skipped by checking isEnabled on
                    // the next candidates; for example, offline, Key bindings goes straight to
                    // Logout.
                    if (e.getSource() == retireButton)
                    {
						if (configButton.isEnabled())
							gfx.requestFocus(configButton);
						else if (passwordButton.isEnabled())
							gfx.requestFocus(passwordButton);
						else
							gfx.requestFocus(logoutButton);
                    }
                    else if (e.getSource() == configButton)
                    {
						if (passwordButton.isEnabled())
							gfx.requestFocus(passwordButton);
						else
							gfx.requestFocus(logoutButton);
                    }
                    else if (e.getSource() == passwordButton)
						gfx.requestFocus(accountButton);
                    else if (e.getSource() == accountButton)
						gfx.requestFocus(logoutButton);
                    else if (e.getSource() == logoutButton)
                    {
						if (exitGameButton.isEnabled())
							gfx.requestFocus(exitGameButton);
						else
							gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == exitGameButton)
						gfx.requestFocus(returnButton);
                    else if (e.getSource() == returnButton)
                    {
						if (retireButton.isEnabled())
							gfx.requestFocus(retireButton);
						else
							gfx.requestFocus(configButton);
                    }
				}
                else if (s.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
                    // Backward order mirrors the forward one. From Logout it tries account, then
                    // config, then retire before wrapping to Return, so on mobile with all of
                    // these off it lands on Return.
                    if (e.getSource() == retireButton)
						gfx.requestFocus(returnButton);
                    else if (e.getSource() == configButton)
                    {
						if (retireButton.isEnabled())
							gfx.requestFocus(retireButton);
						else
							gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == passwordButton)
						gfx.requestFocus(configButton);
                    else if (e.getSource() == accountButton)
						gfx.requestFocus(passwordButton);
                    else if (e.getSource() == logoutButton)
                    {
						if (accountButton.isEnabled())
							gfx.requestFocus(accountButton);
						else if (configButton.isEnabled())
							gfx.requestFocus(configButton);
						else if (retireButton.isEnabled())
							gfx.requestFocus(retireButton);
						else
							gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == exitGameButton)
						gfx.requestFocus(logoutButton);
                    else if (e.getSource() == returnButton)
                    {
						if (exitGameButton.isEnabled())
							gfx.requestFocus(exitGameButton);
						else
							gfx.requestFocus(logoutButton);
                    }
				}
				else if (s.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
			}
			else if (e.getID() == InputEvent.KEY_PRESSED)
			{
				// Movement keys are looked up through KeyConfig, and north and south are fed back
				// into this method as new ACTION_EVENTs with the original source, so they follow
				// exactly the traversal order above.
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
				// If focus is lost while no focus requester is pending, any outstanding focus
				// request is cancelled.
				if (gfx.getFocusRequester() == null) gfx.cancelFocusRequest();
			}
        }
    }
}
