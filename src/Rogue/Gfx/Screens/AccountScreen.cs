/*
 * Account-deletion confirmation screen: the player has to type the localized DELETE word into an
 * input field, and only then does activating the field or the delete button send
 * GUIEvent.DeleteAccount to the client. Each time the screen is shown, setVisible(true) clears the
 * field and disables the delete button. TEXT_TYPED events then keep the button's enabled state
 * matched to the field's text. Focus cycles through the field, the delete button and the return
 * button, and skips the delete button while it is disabled. Escape, or activating the return
 * button, sends GUIEvent.Return.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using KeyCode = UnityEngine.KeyCode;
using Jaldalin;

namespace Rogue.Gfx.Screens
{
    /// <summary>
    /// The screen registers itself as the input listener of the field and both buttons, so all
    /// their events are handled in handleInputEvent below.
    /// </summary>
    public class AccountScreen : LayerAnim, InputListener
    {
        private InputAnim confirmInput;

        private ButtonAnim deleteButton;
        private ButtonAnim returnButton;
        private Rogue.Gfx.Anims.LogoAnim logoAnim;
        /// <summary>
        /// Holds the localized confirmation word. It is looked up once in the constructor and used
        /// in the description text, in the label and in both text comparisons.
        /// </summary>
        private string DELETE;


        public AccountScreen(string version) : base("RetireScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
        {
            // This runs the overridden setVisible with false, whose hidden branch only stops the
            // music. That matters because confirmInput, deleteButton and logoAnim are still null
            // at this point, and the visible branch would touch them.
            setVisible(false);
            DELETE = Localization.getString(StrCat.Labels, "DELETE");

            // Title
            Rogue.Gfx.Anims.TitleAnim title = new Rogue.Gfx.Anims.TitleAnim(version);
            addChild(title);

            // Confirm
            addChild(new TextAnim("RetireDesc", 0, -220,
                    Localization.getString(StrCat.Labels, Localization.DELETE_ACCOUNT_DESC,
                        DELETE, Localization.getString(StrCat.Buttons, "Delete account")),
                    FontDefines.DEFAULT_FONT, 26));
            confirmInput = new InputAnim("ConfirmInput", null, 0, -80, 300,
                    FontDefines.DEFAULT_FONT, 26);
            // Activation, traversal and TEXT_TYPED events from the field arrive here, and the
            // TEXT_TYPED events are what drive the delete button's enabled state.
            confirmInput.addInputListener(this);
            addChild(confirmInput);
            TextAnim confirmLabel = new TextAnim("ConfirmLabel", 0, -32,
                    Localization.getString(StrCat.Labels, "Type \"%s\"", DELETE),
                    FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
            confirmLabel.setTintColor(ColorDefines.ORANGE);
            // The prompt label is added as a child of the input field instead of the screen, so it
            // sits in the field's subtree.
            confirmInput.addChild(confirmLabel);

            // Delete Button
            deleteButton = new ButtonAnim("RetireButton", null, 0, 0, 300,
                    FontDefines.DEFAULT_FONT, 26);
            deleteButton.addInputListener(this);
            deleteButton.setText(Localization.getString(StrCat.Buttons, "Delete account"));
            addChild(deleteButton);

            // Return Button
            returnButton = new ButtonAnim("ReturnButton", null, 0, 110, 300,
                                FontDefines.DEFAULT_FONT,26);
            returnButton.addInputListener(this);
            returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
            addChild(returnButton);

            // Logo
            logoAnim = new Rogue.Gfx.Anims.LogoAnim();
            addChild(logoAnim);

            // The 1.5 scale is applied once, at construction, and covers the whole layer with all
            // its children.
            if (Singletons.RETINA)
            {
                setScale(1.5f, true);
            }
        }

        public override void setEnabled(bool enabled)
        {
            // Hands off to the two-argument overload. A disabled screen is then drawn at half
            // opacity instead of being hidden.
            setEnabled(enabled, true);
            setOpacity(enabled?(1.0f):(0.5f), true);
        }

        public override void setVisible(bool visible)
        {
            base.setVisible(visible);

            if (visible)
            {
                setEnabled(true);
                logoAnim.hideBloom();
                // Clearing the text and disabling the delete button on every show means a word
                // typed during an earlier visit never carries over to allow an immediate delete.
                confirmInput.setText(null);
                deleteButton.setEnabled(false);
                // The field gets focus first, so typing can start right away.
                gfx.requestFocus(confirmInput);
                SoundDefines.playMusic(Music.MenuScreen);
                Singletons.client.setBackground(Background.LoginScreen);
            }
            else
            {
                // Hiding the screen stops the menu music that the visible branch started.
                SoundDefines.stopMusic();
            }
        }

        public void handleInputEvent(InputEvent e)
        {
            if (e.getID() == InputEvent.ACTION_EVENT)
            {
                string action = e.getText();
                // An action event with null text is an activation. Non-null text names a
                // focus-traversal action, which the branches below handle.
                if (action == null)
                {
                    // Pressing activation in the field deletes just like the button does, and both
                    // check the text again. So even a delete-button event that arrives while the
                    // field doesn't match does nothing.
                    if (e.getSource() == confirmInput ||
                         e.getSource() == deleteButton)
                    {
                        string name = confirmInput.getText();
                        // The comparison must come out equal to DELETE. A null field, or text one
                        // letter short of the word, is ignored silently.
                        if (name != null && name.CompareTo(DELETE) == 0)
                        {
                            Singletons.client.handleGUIEvent(GUIEvent.DeleteAccount);
                        }
                    }
                    else if (e.getSource() == returnButton)
                    {
                        Singletons.client.handleGUIEvent(GUIEvent.Return);
                    }
                }
                else if (action.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
                {
                    /* Forward focus traverse */
                    if (e.getSource() == confirmInput)
                    {
                        // Forward cycle: field, then delete button if enabled, then return button,
                        // then back to the field. With the button disabled, the field goes
                        // straight to the return button.
                        if (deleteButton.isEnabled())
                        {
                            gfx.requestFocus(deleteButton);
                        }
                        else
                        {
                            gfx.requestFocus(returnButton);
                        }
                    }
                    else if (e.getSource() == deleteButton)
                    {
                        gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == returnButton)
                    {
                        gfx.requestFocus(confirmInput);
                    }
                }
                else if (action.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
                {
                    /* Backward focus traverse */
                    if (e.getSource() == confirmInput)
                    {
                        gfx.requestFocus(returnButton);
                    }
                    else if (e.getSource() == deleteButton)
                    {
                        gfx.requestFocus(confirmInput);
                    }
                    else if (e.getSource() == returnButton)
                    {
                        // The backward cycle mirrors the forward one: from the return button it
                        // goes to the delete button only while that is enabled, and otherwise to
                        // the field.
                        if (deleteButton.isEnabled())
                        {
                            gfx.requestFocus(deleteButton);
                        }
                        else
                        {
                            gfx.requestFocus(confirmInput);
                        }
                    }
                }
                else if (action.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
                {
                    /* Focus traverse escape */
                    Singletons.client.handleGUIEvent(GUIEvent.Return);
                }
            }
            else if (e.getID() == InputEvent.TEXT_TYPED)
            {
                // Runs on every typed character. For example, while the text is one letter short
                // of DELETE the button stays disabled, and it turns on once the last letter
                // completes the word.
                if (e.getSource() == confirmInput)
                {
                    string name = confirmInput.getText();
                    if (name != null && name.CompareTo(DELETE) == 0)
                    {
                        deleteButton.setEnabled(true);
                    }
                    else
                    {
                        deleteButton.setEnabled(false);
                    }
                }
            }
            else if (e.getID() == InputEvent.KEY_PRESSED ||
                      e.getID() == InputEvent.KEY_HELD_DOWN)
            {
                // Raw key codes are mapped through KeyConfig, so the configured north and south
                // movement keys also move focus.
                KeyConfig.Key key = KeyConfig.getKey(e.getKey().keyCode);
                switch (key)
                {
                    case KeyConfig.Key.Move_N:
                        // The north key is sent back through this method as a new event carrying
                        // the backward-traverse text from the same source. The south key below
                        // does the same with the forward-traverse text.
                        handleInputEvent(new InputEvent(17,
                                            e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
                        break;
                    case KeyConfig.Key.Move_S:
                        handleInputEvent(new InputEvent(17,
                                            e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
                        break;
                }
            }
            else if (e.getID() == InputEvent.FOCUS_LOST)
            {
                // When focus is lost and nothing else has requested it, any pending focus request
                // is cancelled.
                if (gfx.getFocusRequester() == null)
                {
                    gfx.cancelFocusRequest();
                }
            }
        }
    }
}
