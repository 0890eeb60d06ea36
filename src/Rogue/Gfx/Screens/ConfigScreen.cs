/*
 * Builds a screen for rebinding keys and toggling settings. It shows one button per action in
 * KEYS, each paired with two framed labels for the action's secondary and primary key codes, plus
 * five checkboxes and a return button. handleInputEvent does the work: it binds a key on key
 * release, resets a binding on activation or escape, and copies checkbox state into KeyConfig.
 * Each change sets configChanged, and hiding the screen then raises a single SaveKeyConfig event.
 * setVisible(true) reloads every shown value from KeyConfig, so the screen keeps no bindings of
 * its own.
 */
using System;
using UnityEngine;
using Jaldalin;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
    public class ConfigScreen : LayerAnim, InputListener
    {
        /// <summary>
        /// Index order matters here. It sets each button's grid position (11 rows per column), and
        /// handleInputEvent relies on indices 24 to 27 being Move_N, Move_S, Move_E and Move_W. The
        /// name string is the localization key for the button label and, through KeyData, for its
        /// tooltip description.
        /// </summary>
        private static KeyData[] KEYS = new KeyData[]
        {
            new KeyData(KeyConfig.Key.Loot, "Loot"),
            new KeyData(KeyConfig.Key.Pri_Use, "Pri. Use"),
            new KeyData(KeyConfig.Key.Sec_Use, "Sec. Use"),
            new KeyData(KeyConfig.Key.Enter, "Enter"),
            new KeyData(KeyConfig.Key.Hotkey_1, "Hotkey 1"),
            new KeyData(KeyConfig.Key.Hotkey_2, "Hotkey 2"),
            new KeyData(KeyConfig.Key.Hotkey_3, "Hotkey 3"),
            new KeyData(KeyConfig.Key.Hotkey_4, "Hotkey 4"),
            new KeyData(KeyConfig.Key.Hotkey_5, "Hotkey 5"),
            new KeyData(KeyConfig.Key.Hotkey_6, "Hotkey 6"),
            new KeyData(KeyConfig.Key.Hotkey_7, "Hotkey 7"),
            new KeyData(KeyConfig.Key.Chat, "Chat"),
            new KeyData(KeyConfig.Key.Jump, "Jump"),
            new KeyData(KeyConfig.Key.Swap, "Swap"),
            new KeyData(KeyConfig.Key.Equip, "Equip"),
            new KeyData(KeyConfig.Key.Sort, "Sort"),
            new KeyData(KeyConfig.Key.Travel, "Travel"),
            new KeyData(KeyConfig.Key.Attack, "Attack"),
            new KeyData(KeyConfig.Key.Search, "Search"),
            new KeyData(KeyConfig.Key.Drop, "Drop"),
            new KeyData(KeyConfig.Key.Throw, "Throw"),
            new KeyData(KeyConfig.Key.Focus, "Focus"),
            new KeyData(KeyConfig.Key.Cast, "Cast"),
            new KeyData(KeyConfig.Key.Look, "Look"),
            new KeyData(KeyConfig.Key.Move_N, "Move N"),
            new KeyData(KeyConfig.Key.Move_S, "Move S"),
            new KeyData(KeyConfig.Key.Move_E, "Move E"),
            new KeyData(KeyConfig.Key.Move_W, "Move W"),
            new KeyData(KeyConfig.Key.Move_NE, "Move NE"),
            new KeyData(KeyConfig.Key.Move_SE, "Move SE"),
            new KeyData(KeyConfig.Key.Move_NW, "Move NW"),
            new KeyData(KeyConfig.Key.Move_SW, "Move SW"),
            new KeyData(KeyConfig.Key.Rest, "Rest")
        };

        /// <summary>
        /// These per-key arrays are parallel to KEYS: entry i of each belongs to KEYS[i].
        /// </summary>
        private ButtonAnim[] keyButtons;
        /// <summary>
        /// Frames and labels for the secondary key code; showDefaultKey hides the frame when that
        /// code is None.
        /// </summary>
        private ImageAnim[] defaultFrames;
        private TextAnim[] defaultKeys;
        /// <summary>
        /// Frames and labels for the primary key code, hidden the same way by showOptionalKey.
        /// </summary>
        private ImageAnim[] optionalFrames;
        private TextAnim[] optionalKeys;
        private TextAnim infoText;
        private ButtonAnim returnButton;
        /// <summary>
        /// Fixed order: indices 0 to 4 are vertical sort, skip null, limited mouse, faster anims
        /// and two step discard, both in setVisible and in the FOCUS_TRAVERSE_CHECK branch.
        /// </summary>
        private CheckBoxAnim[] options;

        /// <summary>
        /// Sequencer time of the last show; mouse-enter focus is ignored until 500 units after it.
        /// </summary>
        private long showTime;
        /// <summary>
        /// Set on key press when that key moved focus, so the matching key release is not taken as
        /// a new binding.
        /// </summary>
        private bool focusTraveled;
        /// <summary>
        /// True once any binding or option changed since the screen was last shown; checked when
        /// the screen is hidden.
        /// </summary>
        private bool configChanged;

        public ConfigScreen(string version)
            : base("ConfigScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
        {
            // This runs the override's hide branch: it stops music, and no save is raised because
            // configChanged is still false.
            setVisible(false);

            ImageAnim image = new ImageAnim("TitleImage", ImageDefines.getScreenTitles(), 0, -360, 1, 10, AnimObject.Align.Center);
            image.setImageIndex(8);
            addChild(image);

            keyButtons = new ButtonAnim[KEYS.Length];
            defaultFrames = new ImageAnim[KEYS.Length];
            optionalFrames = new ImageAnim[KEYS.Length];
            defaultKeys = new TextAnim[KEYS.Length];
            optionalKeys = new TextAnim[KEYS.Length];

            for (int i = 0; i < KEYS.Length; i++)
            {
                // Column is i / 11 and row is i % 11, so the 33 actions fill three columns of 11.
                // For i = 12: column 1, row 1, x = -680 + 510 = -170 and y = -250 + 50 = -200. The
                // two frames sit 170 and 340 to the right of their button.
                keyButtons[i] = new ButtonAnim("Key" + i, null, -680 + (i / 11) * 510, -250 + (i % 11) * 50, 160, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
                keyButtons[i].addInputListener(this);
                keyButtons[i].setText(Localization.getString(StrCat.KeyNames, KEYS[i].name));
                addChild(keyButtons[i]);

                defaultFrames[i] = new ImageAnim("DefaultFrame" + i, "rogue/images/interface/keyConfig", -510 + (i / 11) * 510, -250 + (i % 11) * 50, 1, 1, AnimObject.Align.Center);
                addChild(defaultFrames[i]);
                defaultKeys[i] = new TextAnim("DefaultKey" + i, 0, 0, null, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
                defaultKeys[i].setTintColor(ColorDefines.ORANGE);
                defaultFrames[i].addChild(defaultKeys[i]);

                optionalFrames[i] = new ImageAnim("OptionalFrame" + i, "rogue/images/interface/keyConfig", -340 + (i / 11) * 510, -250 + (i % 11) * 50, 1, 1, AnimObject.Align.Center);
                addChild(optionalFrames[i]);
                optionalKeys[i] = new TextAnim("OptionalKey" + i, 0, 0, null, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
                optionalKeys[i].setTintColor(ColorDefines.ORANGE);
                optionalFrames[i].addChild(optionalKeys[i]);
            }

            // The four bracketed key names are passed as arguments to the localized description
            // string.
            infoText = new TextAnim("InfoText", -480, 400, Localization.getString(StrCat.Labels, Localization.CONFIG_SCREEN_DESC, "[Escape]", "[Tab]", "[Enter]", "[F1-F4]"), FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            infoText.setTintColor(ColorDefines.ORANGE);
            addChild(infoText);

            returnButton = new ButtonAnim("ReturnButton", null, 0, 340, 320, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
            returnButton.addInputListener(this);
            addChild(returnButton);

            // These English strings are localization keys, looked up below for the checkbox text.
            string[] labels = new string[]
            {
                "Sort items vertically",
                "Skip null log strings",
                "Use 3 button mouse",
                "Faster animations",
                "Two step discard"
            };

            LayerAnim optionLayer = new LayerAnim("OptionLayer", 220, 320, LayerType.Point, AnimObject.Align.Center);
            addChild(optionLayer);

            // Laid out four per column: i = 4 goes to x = 280, y = 0 inside the option layer.
            options = new CheckBoxAnim[5];

            for (int i = 0; i < options.Length; i++)
            {
                options[i] = new CheckBoxAnim("Options" + i, null, (i / 4) * 280, (i % 4) * 45, 260, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft);
                options[i].setTintColor(ColorDefines.ORANGE);
                options[i].addInputListener(this);
                options[i].setText(Localization.getString(StrCat.Labels, labels[i]), 8);
                optionLayer.addChild(options[i]);
            }

            if (Singletons.RETINA)
                setScale(1.5f);
        }

        /// <summary>
        /// Passes the flag on to the two-argument overload and dims the whole screen to half
        /// opacity while it is disabled.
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
                // Recorded so that hover events in the first 500 units after showing do not pull
                // focus from the return button.
                showTime = Sequencer.getCurrentTime();

                setEnabled(true);
                configChanged = false;

                // Every frame and label is rebuilt from KeyConfig on each show.
                updateAndShowKeyStrokes();

                // With a gamepad, all key buttons are disabled. getKeyButton then returns -1 for
                // them, so they can't be rebound and focus traversal skips them.
                if (gfx.getGamepadType() == GamepadType.Undefined)
                {
                    for (int i = 0; i < KEYS.Length; i++)
                        keyButtons[i].setEnabled(true);
                }
                else
                {
                    for (int i = 0; i < KEYS.Length; i++)
                        keyButtons[i].setEnabled(false);
                }

                // The checkboxes mirror current KeyConfig values; this index order must match the
                // FOCUS_TRAVERSE_CHECK branch.
                options[0].setChecked(KeyConfig.isVerticalSort());
                options[1].setChecked(KeyConfig.skipNull());
                options[2].setChecked(KeyConfig.isLimitedMouse());
                options[3].setChecked(KeyConfig.isFasterAnims());
                options[4].setChecked(KeyConfig.isTwoStepDiscard());
                
                // Focus starts on the return button, which is the first stop of the traversal
                // cycle.
                gfx.requestFocus(returnButton);
                
                SoundDefines.playMusic(Music.MenuScreen);
                Singletons.client.setBackground(Background.LoginScreen);
            }
            else
            {
                SoundDefines.stopMusic();

                // The flag is cleared so that a later hide with no new changes does not raise
                // another save.
                if (configChanged)
                {
                    configChanged = false;
                    Singletons.client.handleGUIEvent(GUIEvent.SaveKeyConfig);
                }
            }
        }

        /// <summary>
        /// Maps an event source to its KEYS index, or returns -1 if the source is not a key button
        /// or that button is disabled. Callers treat -1 as "not a key button".
        /// </summary>
        private int getKeyButton(AnimObject animObj)
        {
            for (int i = 0; i < KEYS.Length; i++)
            {
                if (keyButtons[i] == animObj && keyButtons[i].isEnabled())
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the first action whose primary key code equals keyCode, or -1.
        /// KeyCode.None is never matched, so unbound actions are not reported as sharing a key.
        /// </summary>
        private int getBoundButton(KeyCode keyCode)
        {
            if (keyCode != KeyCode.None)
            {
                for (int i = 0; i < KEYS.Length; i++)
                {
                    if (KeyConfig.getPrimaryKeyCode(KEYS[i].key) == keyCode)
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Shows or hides the secondary slot; updateAndShowKeyStrokes passes the secondary key code
        /// here.
        /// </summary>
        private void showDefaultKey(int button, KeyCode keyCode)
        {
            if (keyCode != KeyCode.None)
            {
                defaultFrames[button].setVisible(true);
                defaultKeys[button].setText(getKeyCodeName(keyCode));
                if (getBoundButton(keyCode) != -1)
                    defaultKeys[button].setTintColor(ColorDefines.ORANGE);
                else
                    defaultKeys[button].setTintColor(ColorDefines.ORANGE);
            }
            else
            {
                defaultFrames[button].setVisible(false);
                defaultKeys[button].setText(null);
            }
        }

        /// <summary>
        /// Shows or hides the primary slot in the same way.
        /// </summary>
        private void showOptionalKey(int button, KeyCode keyCode)
        {
            if (keyCode != KeyCode.None)
            {
                optionalFrames[button].setVisible(true);
                optionalKeys[button].setText(getKeyCodeName(keyCode));
            }
            else
            {
                optionalFrames[button].setVisible(false);
                optionalKeys[button].setText(null);
            }
        }

        /// <summary>
        /// Refreshes every slot, not just the one that changed, so any action whose shown code
        /// changed after a rebind is updated too.
        /// </summary>
        private void updateAndShowKeyStrokes()
        {
            for (int i = 0; i < KEYS.Length; i++)
            {
                showDefaultKey(i, KeyConfig.getSecondaryKeyCode(KEYS[i].key));
                showOptionalKey(i, KeyConfig.getPrimaryKeyCode(KEYS[i].key));
            }
        }

        /// <summary>
        /// Turns the enum name into display text. Return becomes Enter, and Alpha-prefixed names
        /// drop the prefix, e.g. Alpha7 becomes 7; the length check leaves a bare Alpha unchanged.
        /// </summary>
        private string getKeyCodeName(KeyCode keyCode)
        {
            string name = keyCode + "";

            if (name.CompareTo("Return") == 0)
                return "Enter";
            else if (name.StartsWith("Alpha") && name.Length > 5)
                return name.Substring(5);
            else
                return name;
        }

        /// <summary>
        /// Dispatches on event ID. An ACTION_EVENT with null text is a click or activation;
        /// non-null text names a focus traversal command.
        /// </summary>
        public void handleInputEvent(InputEvent e)
        {
            if (e.getID() == InputEvent.ACTION_EVENT)
            {
                string type = e.getText();

                if (type == null)
                {
                    if (e.getSource() == returnButton)
                    {
                        Singletons.client.handleGUIEvent(GUIEvent.Return);
                    }
                    else
                    {
                        // Activating a key button resets it. The four cardinal moves at indices 24
                        // to 27 get their arrow keys back, and every other action is cleared to
                        // None; e.g. activating Move_E (26) binds RightArrow.
                        int button = getKeyButton(e.getSource());

                        if (button >= 0 && button < KEYS.Length)
                        {
                            if (button == 24)
                                KeyConfig.setKey(KEYS[button].key, KeyCode.UpArrow);
                            else if (button == 25)
                                KeyConfig.setKey(KEYS[button].key, KeyCode.DownArrow);
                            else if (button == 26)
                                KeyConfig.setKey(KEYS[button].key, KeyCode.RightArrow);
                            else if (button == 27)
                                KeyConfig.setKey(KEYS[button].key, KeyCode.LeftArrow);
                            else
                                KeyConfig.setKey(KEYS[button].key, KeyCode.None);
                            updateAndShowKeyStrokes();
                            configChanged = true;
                        }
                    }
                }
                else
                {
                    // Forward order is: return button, options 0 to 4, key buttons 0 to 32 when no
                    // gamepad is attached, then back to the return button.
                    if (type.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
                    {
                        if (e.getSource() == returnButton)
                        {
                            gfx.requestFocus(options[0]);
                        }
                        else if (e.getSource() == options[options.Length - 1])
                        {
                            // With a gamepad the key buttons are disabled, so the cycle closes at
                            // the last checkbox.
                            if (gfx.getGamepadType() == GamepadType.Undefined)
                                gfx.requestFocus(keyButtons[0]);
                            else
                                gfx.requestFocus(returnButton);
                        }
                        else if (e.getSource() is CheckBoxAnim)
                        {
                            // The last checkbox is handled above, so the loop stops before Length
                            // - 1 and i + 1 stays in range.
                            for (int i = 0; i < options.Length - 1; ++i)
                            {
                                if (e.getSource() == options[i])
                                {
                                    gfx.requestFocus(options[i + 1]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The last key button, or a disabled one for which getKeyButton gives
                            // -1, wraps to the return button.
                            int current = getKeyButton(e.getSource());

                            if (current >= 0 && current < KEYS.Length - 1)
                                gfx.requestFocus(keyButtons[current + 1]);
                            else
                                gfx.requestFocus(returnButton);
                        }
                    }
                    else if (type.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
                    {
                        // Backward order is the exact reverse of the forward cycle, including the
                        // gamepad shortcut.
                        if (e.getSource() == returnButton)
                        {
                            if (gfx.getGamepadType() == GamepadType.Undefined)
                                gfx.requestFocus(keyButtons[KEYS.Length - 1]);
                            else
                                gfx.requestFocus(options[options.Length - 1]);
                        }
                        else if (e.getSource() == options[0])
                        {
                            gfx.requestFocus(returnButton);
                        }
                        else if (e.getSource() is CheckBoxAnim)
                        {
                            // The loop stops above 0 because options[0] is handled above, which
                            // keeps i - 1 in range.
                            for (int i = options.Length - 1; i > 0; --i)
                            {
                                if (e.getSource() == options[i])
                                {
                                    gfx.requestFocus(options[i - 1]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            int current = getKeyButton(e.getSource());

                            // Key button 0, or a source getKeyButton doesn't recognize, steps back
                            // to the last checkbox.
                            if (current > 0 && current < KEYS.Length)
                                gfx.requestFocus(keyButtons[current - 1]);
                            else
                                gfx.requestFocus(options[options.Length - 1]);
                        }
                    }
                    else if (type.CompareTo(AnimObject.FOCUS_TRAVERSE_CHECK) == 0)
                    {
                        // Copies the checkbox's current state into KeyConfig through the setter
                        // that matches its index.
                        if (e.getSource() == options[0])
                            KeyConfig.setVerticalSort(options[0].isChecked());
                        else if (e.getSource() == options[1])
                            KeyConfig.setSkipNull(options[1].isChecked());
                        else if (e.getSource() == options[2])
                            KeyConfig.setLimitedMouse(options[2].isChecked());
                        else if (e.getSource() == options[3])
                            KeyConfig.setFasterAnims(options[3].isChecked());
                        else if (e.getSource() == options[4])
                            KeyConfig.setTwoStepDiscard(options[4].isChecked());
                        // Set for every CHECK event, even one whose source matched none of the
                        // checkboxes.
                        configChanged = true;
                    }
                    else if (type.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
                    {
                        // Escape on the return button leaves the screen; on a key button it resets
                        // that binding exactly as activation does.
                        if (e.getSource() == returnButton)
                        {
                            Singletons.client.handleGUIEvent(GUIEvent.Return);
                        }
                        else
                        {
                            int button = getKeyButton(e.getSource());

                            if (button >= 0 && button < KEYS.Length)
                            {
                                if (button == 24)
                                    KeyConfig.setKey(KEYS[button].key, KeyCode.UpArrow);
                                else if (button == 25)
                                    KeyConfig.setKey(KEYS[button].key, KeyCode.DownArrow);
                                else if (button == 26)
                                    KeyConfig.setKey(KEYS[button].key, KeyCode.RightArrow);
                                else if (button == 27)
                                    KeyConfig.setKey(KEYS[button].key, KeyCode.LeftArrow);
                                else
                                    KeyConfig.setKey(KEYS[button].key, KeyCode.None);
                                updateAndShowKeyStrokes();
                                configChanged = true;
                            }
                        }
                    }
                }
            }
            else if (e.getID() == InputEvent.MOUSE_ENTERED)
            {
                // Hover focus applies only without a gamepad and only once 500 units have passed
                // since the screen was shown.
                if (gfx.getGamepadType() == GamepadType.Undefined && Sequencer.getCurrentTime() > showTime + 500L)
                {
                    // The tooltip is shifted left by xOffset and placed above the button: button
                    // screen y, minus tooltip height, minus yOffset. Both offsets are larger under
                    // RETINA.
                    int xOffset = (Singletons.RETINA ? 74 : 27);
                    int yOffset = (Singletons.RETINA ? 15 : 0);
                    int button = getKeyButton(e.getSource());

                    if (button >= 0 && button < KEYS.Length)
                    {
                        gfx.requestFocus(keyButtons[button]);
                        // desc is the tooltip key; all seven hotkeys share the one Hotkey
                        // description.
                        ToolTipAnim.defaultToolTip.setText(Localization.getString(StrCat.KeyDescs, KEYS[button].desc));
                        ToolTipAnim.defaultToolTip.setVisible(true);
                        ToolTipAnim.defaultToolTip.setPosition(keyButtons[button].getScreenX() - xOffset, keyButtons[button].getScreenY() - ToolTipAnim.defaultToolTip.getHeight() - yOffset);
                    }
                }
            }
            else if (e.getID() == InputEvent.MOUSE_EXITED)
            {
                // Only leaving a key button hides the tooltip.
                int button = getKeyButton(e.getSource());

                if (button >= 0 && button < KEYS.Length)
                    ToolTipAnim.defaultToolTip.setVisible(false);
            }
            else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
            {
                // Tab and the arrow keys mark this press as navigation, so the release that
                // follows is not bound.
                KeyCode keyCode = e.getKey().keyCode;

                /* Override traverse focus keys */
                if (keyCode == KeyCode.Tab
                 || keyCode == KeyCode.UpArrow
                 || keyCode == KeyCode.DownArrow
                 || keyCode == KeyCode.RightArrow
                 || keyCode == KeyCode.LeftArrow)
                    focusTraveled = true;
                else
                    focusTraveled = false;

                // Whatever keys are bound to Move_N and Move_S also step focus backward and
                // forward. The press is fed back into this method as a synthetic traversal action,
                // and focusTraveled then blocks binding on release.
                switch (KeyConfig.getKey(e.getKey().keyCode))
                {
                    case KeyConfig.Key.Move_N:
                        handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
                        focusTraveled = true;
                        break;
                    case KeyConfig.Key.Move_S:
                        handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
                        focusTraveled = true;
                        break;
                }
            }
            else if (e.getID() == InputEvent.KEY_RELEASED)
            {
                // Binding happens on release, not on press.
                if (!focusTraveled)
                {
                    KeyCode keyCode = e.getKey().keyCode;

                    // Navigation keys, Escape, F1 to F4, Numlock and None are never bound here,
                    // and a release whose source is the return button is ignored.
                    if (keyCode == KeyCode.Tab
                     || keyCode == KeyCode.UpArrow
                     || keyCode == KeyCode.DownArrow
                     || keyCode == KeyCode.RightArrow
                     || keyCode == KeyCode.LeftArrow
                     || keyCode == KeyCode.Escape
                     || keyCode == KeyCode.F1
                     || keyCode == KeyCode.F2
                     || keyCode == KeyCode.F3
                     || keyCode == KeyCode.F4
                     || keyCode == KeyCode.Numlock
                     || e.getSource() == returnButton
                     || keyCode == KeyCode.None)
                        return;

                    // Binds the released key to the action whose button sent the event; e.g.
                    // releasing G on the Loot button sets Loot to G.
                    int button = getKeyButton(e.getSource());

                    if (button >= 0 && button < KEYS.Length)
                    {
                        KeyConfig.setKey(KEYS[button].key, keyCode);
                        updateAndShowKeyStrokes();
                        configChanged = true;
                    }
                }
            }
            else if (e.getID() == InputEvent.FOCUS_LOST)
            {
                if (gfx.getFocusRequester() == null)
                    gfx.cancelFocusRequest();
            }
        }

        /// <summary>
        /// Pairs a KeyConfig action with its label key. desc is the tooltip key, which the
        /// constructor sets to Hotkey for every name starting with Hotkey.
        /// </summary>
        private struct KeyData
        {
            public KeyConfig.Key key;
            public string name;
            public string desc;

            public KeyData(KeyConfig.Key key, string name)
            {
                this.key = key;
                this.name = name;

                if (name.StartsWith("Hotkey"))
                    desc = "Hotkey";
                else
                    desc = name;
            }
        }
    }
}
