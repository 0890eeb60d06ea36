/*
 * Two centred buttons, under a title, a description and a logo, hand the choice to the client: one
 * raises RetireHero, the other Return. Showing the screen enables it, focuses the retire button,
 * starts the menu music and sets the login background, and hiding it stops the music. The Move_N
 * and Move_S keys become focus-traversal actions fed back through handleInputEvent.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The screen that retires the current hero, opened from the menu screen. Its retire button
	/// raises RetireHero and its return button, or escape, raises Return.
	/// </summary>
	public class RetireScreen : LayerAnim, InputListener
	{
		private ButtonAnim retireButton, returnButton;
		private LogoAnim logoAnim;

		public RetireScreen(string version) : base("RetireScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			// This goes through the override below; its hidden branch only stops the music, so it
			// needs none of the widgets made after it.
			setVisible(false);

			TitleAnim titleAnim = new TitleAnim(version);
			addChild(titleAnim);

			// The description is filled in with the retire button's own label, so the text names
			// the button as it is shown.
			addChild(new TextAnim("RetireDesc", 0, -220,
					Localization.getString(StrCat.Labels, Localization.RETIRE_ROGUE_DESC,
						Localization.getString(StrCat.Buttons, "Retire rogue")),
					FontDefines.DEFAULT_FONT, 26));

			retireButton = new ButtonAnim("RetireButton", null, 0, 0, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			retireButton.addInputListener(this);
			retireButton.setText(Localization.getString(StrCat.Buttons, "Retire rogue"));
			addChild(retireButton);

			returnButton = new ButtonAnim("ReturnButton", null, 0, 110, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			returnButton.addInputListener(this);
			returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
			addChild(returnButton);

			logoAnim = new LogoAnim();
			addChild(logoAnim);

			if (Singletons.RETINA) setScale(1.5f, true);
		}

		public override void setEnabled(bool enabled)
		{
			setEnabled(enabled, true);
			// A disabled screen is drawn at half opacity.
			setOpacity(enabled ? 1.0f : 0.5f, true);
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);

			if (visible)
			{
				setEnabled(true);
				logoAnim.hideBloom();
				// Focusing the retire button lets Enter and the movement keys act at once.
				gfx.requestFocus(retireButton);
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
					if (e.getSource() == retireButton)
						Singletons.client.handleGUIEvent(GUIEvent.RetireHero);
					else if (e.getSource() == returnButton)
						Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
				else if (s.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0 || s.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
					// With two buttons, both directions go to the other one.
					if (e.getSource() == retireButton)
						gfx.requestFocus(returnButton);
					else if (e.getSource() == returnButton)
						gfx.requestFocus(retireButton);
				}
				else if (s.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
			}
			else if (e.getID() == InputEvent.KEY_PRESSED)
			{
				switch (KeyConfig.getKey(e.getKey().keyCode))
				{
					case KeyConfig.Key.Move_N:
						// The new event keeps the key event's source, which the traversal branch
						// compares with the two buttons.
						handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
						break;

					case KeyConfig.Key.Move_S:
						handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
						break;
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				// When the focus goes to no requester, the request is cancelled and the current
				// owner keeps the focus.
				if (gfx.getFocusRequester() == null) gfx.cancelFocusRequest();
			}
		}
	}
}
