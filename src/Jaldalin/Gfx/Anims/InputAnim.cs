/*
 * Provides an editable single-line text field: a background image stretched to the requested
 * width, with three children (a left-aligned text child, a colour child that highlights the
 * selection, and a blinking caret image). Key, mouse, trigger and focus events arrive in
 * handleInputEvent, which moves caretIndex and selectionIndex and builds new strings for the
 * private setText. That setText is the path that changes the text: it refuses text too wide for
 * the field, clamps the caret, clears the selection, repositions caret and highlight through
 * updateCaretPosition and raises TEXT_CHANGED. On mobile and console platforms a click opens a
 * touch-screen keyboard that update polls each frame and mirrors back into the field.
 */
using System;
using UnityEngine;

namespace Jaldalin.Gfx.Anims {
    public class InputAnim : ImageAnim, InputListener {
        /// <summary>
        /// Padding between the field's left edge and the text; setText also reserves it on the
        /// right when computing the width limit, and it is subtracted from pointer x before
        /// characters are hit-tested.
        /// </summary>
        public static int TEXT_OFFSET = 16;
        /// <summary>
        /// The real text, null when empty; textAnim holds the displayed form, which is a row of
        /// echo characters when masking is on, and caret, selection and hit-test measurements are
        /// taken on that displayed form.
        /// </summary>
        private string text;
        private string action;
        private bool limited;
        private bool clipboardEnabled;
        private bool doneActionEnabled;
        private Font font;
        private int fontSize;
        /// <summary>
        /// Either '\0' for no masking or a character at or above space that replaces every
        /// displayed character.
        /// </summary>
        private char echoChar;
        /// <summary>
        /// Caret position counted in characters, from 0 (before the first) to text.Length (after
        /// the last).
        /// </summary>
        private int caretIndex;
        /// <summary>
        /// Anchor where the current selection started, or -1 for none; the selected range runs
        /// between this and caretIndex in whichever order they fall.
        /// </summary>
        private int selectionIndex;
        private TextAnim textAnim;
        private ColorAnim colorAnim;
        private ImageAnim caretAnim;
        private TouchScreenKeyboard keyboard;
        /// <summary>
        /// Text at the moment the touch-screen keyboard opened, restored if that keyboard is
        /// canceled.
        /// </summary>
        private string cancelText;

        public InputAnim(string name, string file, int x, int y, int w,
                Align align) : this(name, file, x, y, w, null,
                26, align) {}

        public InputAnim(string name, string file, int x, int y, int w,
                Font font = null, int fontSize = 26, Align align = Align.Center)
                : base(name, loadTexture(file, w), x, y, 1, 1, align) {
            // A null font falls back to the default sans font, which is what all width
            // measurements in this class use.
            this.font = font ?? DEFAULT_SANS_FONT;
            this.fontSize = fontSize;
            // -1 marks no selection; the int default of 0 would read as a selection anchored at
            // the start.
            selectionIndex = -1;
            textAnim = new TextAnim("TextAnim", TEXT_OFFSET, 0, null, font,
                fontSize, Align.Left);
            addChild(textAnim);
            colorAnim = new ColorAnim("ColorAnim", SELECTED_TEXT_COLOR, Align.Left);
            colorAnim.setVisible(false);
            addChild(colorAnim);
            caretAnim = new ImageAnim("Caret", DEFAULT_CARET, TEXT_OFFSET, 0,
                Align.TopLeft);
            caretAnim.setVisible(false);
            addChild(caretAnim);
            // Blend cycle that makes the caret blink: held at 1 for 400, taken to 0.1 over 50,
            // held at 0.1 for 100 and brought back to 1 over 50, 600 per pass.
            Mutator caretBlender = new Mutator(caretAnim);
            caretBlender.addMutation(new Mutation(400, 1, 1));
            caretBlender.addMutation(new Mutation(50, 1, 0.1f));
            caretBlender.addMutation(new Mutation(100, 0.1f, 0.1f));
            caretBlender.addMutation(new Mutation(50, 0.1f, 1));
            caretBlender.start();
            // The field listens to its own input events, so everything dispatched to it reaches
            // handleInputEvent below.
            addInputListener(this);
            setFocusable(true);
        }

        /// <summary>
        /// A null file selects DEFAULT_INPUT; a width of zero or less keeps the texture's own
        /// width, otherwise Texturer stretches it to w.
        /// </summary>
        private static Texture2D loadTexture(string file, int w) {
            Texture2D texture = file != null ? (Texture2D) Resources.Load(file) :
                (Texture2D) Resources.Load(DEFAULT_INPUT);
            return w <= 0 ? texture : Texturer.expandTexture(texture, w);
        }

        /// <summary>
        /// True when every character is an ASCII digit or letter, so "ab12" passes and "a b" fails;
        /// null and empty strings pass because the loop finds nothing to reject.
        /// </summary>
        public static bool isLimitedText(string text) {
            if (text != null) {
                for (int i = 0; i < text.Length; i++) {
                    if (text[i] < '0' || text[i] > '9') {
                        if (text[i] < 'a' || text[i] > 'z') {
                            if (text[i] < 'A' || text[i] > 'Z') {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        public string getText() {
            return text;
        }

        public string getAction() {
            return action;
        }

        public bool isLimited() {
            return limited;
        }

        public bool isClipboardEnabled() {
            return clipboardEnabled;
        }

        public bool isDoneActionEnabled() {
            return doneActionEnabled;
        }

        public char getEchoChar() {
            return echoChar;
        }

        public int getCaretIndex() {
            return caretIndex;
        }

        public int getSelectionIndex() {
            return selectionIndex;
        }

        /// <summary>
        /// Reads the displayed text, so with an echo character set this returns mask characters
        /// rather than the real ones. With anchor 2 and caret 5 it returns Substring(2, 3); it
        /// returns null when nothing is selected or the caret sits on the anchor.
        /// </summary>
        public string getSelectedText() {
            string text = textAnim.getText();
            if (text != null && selectionIndex >= 0) {
                if (caretIndex > selectionIndex) {
                    return text.Substring(selectionIndex, caretIndex - selectionIndex);
                } else if (caretIndex < selectionIndex) {
                    return text.Substring(caretIndex, selectionIndex - caretIndex);
                }
            }
            return null;
        }

        public void setText(string text) {
            setText(text, false);
        }

        /// <summary>
        /// typed is true only from typeCharacter, which has just inserted one character at the
        /// caret, so the caret advances by one; every other caller positions caretIndex itself
        /// before calling.
        /// </summary>
        private void setText(string text, bool typed) {
            if (text != null) {
                string displayText = "";
                if (echoChar >= ' ') {
                    for (int i = 0; i < text.Length; i++) {
                        displayText += echoChar;
                    }
                } else {
                    displayText = text;
                }
                // Room for text is the width minus padding on both sides and the caret width; for
                // a 200-wide field with a 2-wide caret that is 200 - 32 - 2 = 166.
                int maxTextWidth = bounds.w - 2 * TEXT_OFFSET -
                    caretAnim.getWidth();
                // Too-wide text is dropped without notice: text, caret and selection stay as they
                // were and no TEXT_CHANGED is raised, which is how typing stops at the field's
                // edge.
                if (TextAnim.getTextWidth(displayText, font, fontSize)
                        > maxTextWidth) {
                    return;
                }
                if (typed) {
                    caretIndex++;
                }
                // Keeps the caret in range after the text shrinks, e.g. a caret at 5 becomes 3
                // when the text becomes "abc".
                if (caretIndex > text.Length) {
                    caretIndex = text.Length;
                }
                textAnim.setText(displayText);
            } else {
                caretIndex = 0;
                textAnim.setText(null);
            }
            this.text = text;
            // Any accepted change, even one that leaves the text identical, clears the selection
            // and raises TEXT_CHANGED.
            selectionIndex = -1;
            updateCaretPosition();
            processInputEvent(InputEvent.TEXT_CHANGED);
        }

        public void setAction(string action) {
            this.action = action;
        }

        public void setLimited(bool limited) {
            this.limited = limited;
        }

        public void setClipboardEnabled(bool clipboardEnabled) {
            this.clipboardEnabled = clipboardEnabled;
        }

        public void setDoneActionEnabled(bool doneActionEnabled) {
            this.doneActionEnabled = doneActionEnabled;
        }

        /// <summary>
        /// Control characters below space turn masking off; the current text is then passed back
        /// through setText so it is redisplayed with or without the mask, which also clears the
        /// selection and raises TEXT_CHANGED.
        /// </summary>
        public void setEchoChar(char echoChar) {
            if (echoChar >= ' ') {
                this.echoChar = echoChar;
            } else {
                this.echoChar = '\0';
            }
            setText(text);
        }

        /// <summary>
        /// Out-of-range values and calls while the text is null are ignored; the selection anchor
        /// is kept, so this can also resize a selection.
        /// </summary>
        public void setCaretIndex(int caretIndex) {
            if (text != null && caretIndex >= 0 && caretIndex <= text.Length) {
                this.caretIndex = caretIndex;
                updateCaretPosition();
            }
        }

        /// <summary>
        /// The anchor must lie before the last character; anything else, including text.Length,
        /// clears the selection, although the Shift-arrow and End keys can leave the anchor at
        /// text.Length.
        /// </summary>
        public void setSelectionIndex(int selectionIndex) {
            if (text != null && selectionIndex >= 0 && selectionIndex <
                    text.Length) {
                this.selectionIndex = selectionIndex;
            } else {
                this.selectionIndex = -1;
            }
            updateCaretPosition();
        }

        /// <summary>
        /// Cuts the text between caret and anchor and leaves the caret where the cut began; setText
        /// then clears the selection. When the caret is the lower index it needs no change; when
        /// the anchor is lower, the caret is moved to the anchor first. Example: "hello" with
        /// anchor 1 and caret 4 becomes "h" + "o" = "ho" with the caret at 1. If caret and anchor
        /// are equal the text is rebuilt unchanged and only the selection is dropped.
        /// </summary>
        private void deleteSelectedText() {
            if (text != null && selectionIndex >= 0) {
                if (caretIndex < selectionIndex) {
                    if (caretIndex == 0) {
                        // A selection covering the whole text empties the field to null.
                        if (selectionIndex == text.Length) {
                            setText(null);
                        } else {
                            setText(text.Substring(selectionIndex));
                        }
                    } else if (selectionIndex == text.Length) {
                        setText(text.Substring(0, caretIndex));
                    } else {
                        setText(text.Substring(0, caretIndex) +
                            text.Substring(selectionIndex));
                    }
                } else if (selectionIndex == 0) {
                    if (caretIndex == text.Length) {
                        setText(null);
                    } else {
                        string displayText = text.Substring(caretIndex);
                        caretIndex = 0;
                        setText(displayText);
                    }
                } else if (caretIndex == text.Length) {
                    // With the caret at the end it is left alone; setText clamps it to the new
                    // length, which equals the anchor.
                    setText(text.Substring(0, selectionIndex));
                } else {
                    string displayText = text.Substring(0, selectionIndex) +
                        text.Substring(caretIndex);
                    caretIndex = selectionIndex;
                    setText(displayText);
                }
            }
        }

        /// <summary>
        /// Single-character form of isLimitedText: ASCII digits and letters only.
        /// </summary>
        private bool isLimited(char chr) {
            if (chr < '0' || chr > '9') {
                if (chr < 'a' || chr > 'z') {
                    if (chr < 'A' || chr > 'Z') {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Input is dropped while disabled, for control characters below space (which includes
        /// '\b'), and for non-alphanumerics when limited. A pending selection is cut first, so
        /// typing replaces it; that cut stays even if the insertion is then refused as too wide.
        /// </summary>
        private void typeCharacter(char chr) {
            if (!isEnabled() || chr < ' ' || limited && !isLimited(chr)) {
                return;
            } else if (selectionIndex >= 0) {
                deleteSelectedText();
            }
            // Inserts at the caret; setText with typed true then moves the caret past the new
            // character, e.g. "ac" with caret 1 and 'b' gives "abc" with caret 2.
            if (text != null) {
                if (caretIndex == 0) {
                    setText(chr + text, true);
                } else if (caretIndex == text.Length) {
                    setText(text + chr, true);
                } else {
                    setText(text.Substring(0, caretIndex) + chr +
                        text.Substring(caretIndex), true);
                }
            } else {
                // First character into an empty field; the caret goes from 0 to 1.
                setText("" + chr, true);
            }
        }

        /// <summary>
        /// Caret x is the padding minus one plus the width of the displayed text before the caret,
        /// so with padding 16 and a 40-wide prefix the caret sits at 55.
        /// </summary>
        private void updateCaretPosition() {
            string text = textAnim.getText();
            int caretX = TEXT_OFFSET - 1;
            if (text != null && caretIndex > 0) {
                if (caretIndex == text.Length) {
                    caretX += TextAnim.getTextWidth(text, font, fontSize);
                } else {
                    caretX += TextAnim.getTextWidth(text.Substring(0, caretIndex),
                        font, fontSize);
                }
            }
            caretAnim.setX(caretX);
            if (selectionIndex >= 0) {
                int selectionWidth = TextAnim.getTextWidth(getSelectedText(),
                    font, fontSize);
                // Height comes from the Font asset's own fontSize property rather than the
                // fontSize field this field draws with.
                colorAnim.setSize(selectionWidth, font.fontSize);
                // With the anchor right of the caret the highlight starts just past the caret
                // image; otherwise it ends at the caret.
                if (selectionIndex > caretIndex) {
                    colorAnim.setPosition(caretAnim.getX() +
                        caretAnim.getWidth() - 2, 0);
                } else {
                    colorAnim.setPosition(caretAnim.getX() - selectionWidth + 1,
                        0);
                }
                colorAnim.setVisible(true);
            } else {
                colorAnim.setSize(0, 0);
                colorAnim.setVisible(false);
            }
        }

        /// <summary>
        /// Key events need the field enabled, while mouse, trigger and focus events are handled
        /// regardless.
        /// </summary>
        public void handleInputEvent(InputEvent e) {
            switch (e.getID()) {
                case InputEvent.KEY_PRESSED:
                case InputEvent.KEY_HELD_DOWN:
                    if (!isEnabled()) {
                        return;
                    }
                    KeyCode keyCode = e.getKey().keyCode;
                    // Enter raises an action carrying the configured action string.
                    if (keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter) {
                        processInputEvent(InputEvent.ACTION_EVENT, action);
                    } else if (keyCode == KeyCode.Escape) {
                        selectionIndex = -1;
                        updateCaretPosition();
                        processInputEvent(InputEvent.ACTION_EVENT,
                            FOCUS_TRAVERSE_ESCAPE);
                    } else if (keyCode == KeyCode.Tab) {
                        if (gfx.shiftPressed()) {
                            processInputEvent(InputEvent.ACTION_EVENT,
                                FOCUS_TRAVERSE_BACKWARD);
                        } else {
                            processInputEvent(InputEvent.ACTION_EVENT,
                                FOCUS_TRAVERSE_FORWARD);
                        }
                    } else if (keyCode >= KeyCode.JoystickButton0 &&
                            keyCode <= KeyCode.JoystickButton19) {
                        // Gamepad buttons are read only when the gamepad type is Custom; for other
                        // types the empty branch swallows them. A submits, B escapes, X and Y move
                        // focus back and forward.
                        if (gfx.getGamepadType() != GamepadType.Custom) {
                        } else if (keyCode == Gamepad.getKeyCode(Gamepad.A)) {
                            processInputEvent(InputEvent.ACTION_EVENT, action);
                        } else if (keyCode == Gamepad.getKeyCode(Gamepad.B)) {
                            processInputEvent(InputEvent.ACTION_EVENT,
                                FOCUS_TRAVERSE_ESCAPE);
                        } else if (keyCode == Gamepad.getKeyCode(Gamepad.X)) {
                            processInputEvent(InputEvent.ACTION_EVENT,
                                FOCUS_TRAVERSE_BACKWARD);
                        } else if (keyCode == Gamepad.getKeyCode(Gamepad.Y)) {
                            processInputEvent(InputEvent.ACTION_EVENT,
                                FOCUS_TRAVERSE_FORWARD);
                        }
                    } else if (keyCode == KeyCode.LeftArrow) {
                        // Shift extends a selection: the anchor is set only on the first shifted
                        // move, so later moves keep the original anchor. Without Shift, or with no
                        // text, the selection is dropped. Right, Home, End and shift-clicks follow
                        // the same pattern.
                        if (e.isShiftPressed() && text != null) {
                            if (selectionIndex == -1) {
                                selectionIndex = caretIndex;
                            }
                        } else {
                            selectionIndex = -1;
                        }
                        if (caretIndex > 0) {
                            caretIndex--;
                        }
                        updateCaretPosition();
                    } else if (keyCode == KeyCode.RightArrow) {
                        if (e.isShiftPressed() && text != null) {
                            if (selectionIndex == -1) {
                                selectionIndex = caretIndex;
                            }
                        } else {
                            selectionIndex = -1;
                        }
                        // The caret stops at the end; with null text it stays at 0.
                        if (text != null && caretIndex < text.Length) {
                            caretIndex++;
                        }
                        updateCaretPosition();
                    } else if (keyCode == KeyCode.Home) {
                        if (e.isShiftPressed() && text != null) {
                            if (selectionIndex == -1) {
                                selectionIndex = caretIndex;
                            }
                        } else {
                            selectionIndex = -1;
                        }
                        caretIndex = 0;
                        updateCaretPosition();
                    } else if (keyCode == KeyCode.End) {
                        if (e.isShiftPressed() && text != null) {
                            if (selectionIndex == -1) {
                                selectionIndex = caretIndex;
                            }
                        } else {
                            selectionIndex = -1;
                        }
                        if (text != null) {
                            caretIndex = text.Length;
                        } else {
                            caretIndex = 0;
                        }
                        updateCaretPosition();
                    } else if (keyCode == KeyCode.Delete) {
                        // Delete removes the character after the caret, e.g. "abc" with caret 1
                        // becomes "ac"; with the caret at the end no branch matches and nothing
                        // changes, though the sound still plays.
                        if (text == null) {
                        } else if (selectionIndex >= 0) {
                            deleteSelectedText();
                        } else if (caretIndex == 0) {
                            // At the start the first character goes; a one-character text becomes
                            // null.
                            if (text.Length > 1) {
                                setText(text.Substring(1));
                            } else {
                                setText(null);
                            }
                        } else if (caretIndex < text.Length - 1) {
                            setText(text.Substring(0, caretIndex) +
                                text.Substring(caretIndex + 1));
                        } else if (caretIndex == text.Length - 1) {
                            setText(text.Substring(0, text.Length - 1));
                        }
                        gfx.playSound(TYPE_SOUND);
                    } else if (keyCode == KeyCode.Backspace) {
                        // Backspace removes the character before the caret and moves the caret
                        // back by one before calling setText, which does not move it for non-typed
                        // changes; "abc" with caret 2 becomes "ac" with caret 1. With the caret at
                        // 0 nothing is removed.
                        if (text == null) {
                        } else if (selectionIndex >= 0) {
                            deleteSelectedText();
                        } else if (caretIndex == text.Length) {
                            // With the caret at the end the last character goes; a one-character
                            // text empties to null.
                            if (text.Length > 1) {
                                string displayText = text.Substring(0, text.Length - 1);
                                caretIndex--;
                                setText(displayText);
                            } else {
                                setText(null);
                            }
                        } else if (caretIndex > 1) {
                            string displayText = text.Substring(0, caretIndex - 1) +
                                text.Substring(caretIndex);
                            caretIndex--;
                            setText(displayText);
                        } else if (caretIndex == 1) {
                            if (text.Length > 1) {
                                string displayText = text.Substring(caretIndex);
                                caretIndex--;
                                setText(displayText);
                            } else {
                                setText(null);
                            }
                        }
                        gfx.playSound(TYPE_SOUND);
                    } else if (e.isCtrlPressed()) {
                        // Select all: anchor at 0, caret at the end.
                        if (keyCode == KeyCode.A) {
                            if (text != null) {
                                selectionIndex = 0;
                                caretIndex = text.Length;
                                updateCaretPosition();
                            }
                        } else if (keyCode == KeyCode.X) {
                            if (clipboardEnabled) {
                                // Cut copies the displayed selection, so a masked field puts mask
                                // characters on the clipboard; with no selection null is stored
                                // and nothing is deleted.
                                Utils.Clipboard.content = getSelectedText();
                                deleteSelectedText();
                            }
                        } else if (keyCode == KeyCode.C) {
                            if (clipboardEnabled) {
                                Utils.Clipboard.content = getSelectedText();
                                // Copy leaves the text but drops the selection.
                                selectionIndex = -1;
                                updateCaretPosition();
                            }
                        } else if (keyCode == KeyCode.V) {
                            if (clipboardEnabled) {
                                string chrs = Utils.Clipboard.content;
                                if (chrs != null) {
                                    // Paste types character by character, so each one is filtered
                                    // like a keystroke and any that would overflow the width are
                                    // dropped one by one.
                                    for (int i = 0; i < chrs.Length; i++) {
                                        typeCharacter(chrs[i]);
                                    }
                                }
                            }
                        }
                    }
                    break;
                // A left click inside the field places the caret (Shift extends the selection),
                // sets mousePressed so later MOUSE_MOVED events drag a selection, and opens the
                // touch-screen keyboard where the platform has one. A click on an empty field
                // skips caret placement but still does the rest.
                case InputEvent.MOUSE_PRESSED: {
                    if (e.getButton() == InputEvent.LEFT_BUTTON && bounds.isInside(
                            e.getX(), e.getY())) {
                        int x = e.getX() - TEXT_OFFSET;
                        string text = textAnim.getText();
                        if (text != null && text.Length > 0) {
                            int width = TextAnim.getTextWidth(text, font, fontSize);
                            if (e.isShiftPressed()) {
                                if (selectionIndex == -1) {
                                    selectionIndex = caretIndex;
                                }
                            } else {
                                selectionIndex = -1;
                            }
                            // A point left of the text puts the caret at 0, one right of it at the
                            // end.
                            if (x < 0) {
                                caretIndex = 0;
                            } else if (x > width) {
                                caretIndex = text.Length;
                            } else {
                                int textX = 0;
                                // Hit test: character i spans textX to the width of the first i+1
                                // characters; a point in its left half puts the caret before it,
                                // in its right half after it. Example: a character spanning 20 to
                                // 30 gives caret i for x = 24 and i + 1 for x = 27.
                                for (int i = 0; i < text.Length; i++) {
                                    int textWidth = TextAnim.getTextWidth(
                                        text.Substring(0, i + 1), font, fontSize);
                                    if (x >= textX && x <= textX +
                                            (textWidth - textX) / 2) {
                                        caretIndex = i;
                                        break;
                                    } else if (x <= textWidth) {
                                        caretIndex = i + 1;
                                        break;
                                    } else {
                                        textX = textWidth;
                                    }
                                }
                            }
                            updateCaretPosition();
                        }
                        mousePressed = true;
                        showVirtualKeyboard();
                    }
                    break;
                }
                case InputEvent.MOUSE_RELEASED:
                    // Only a left-button release ends the drag.
                    if (e.getButton() != InputEvent.LEFT_BUTTON) {
                        return;
                    }
                    mousePressed = false;
                    break;
                case InputEvent.MOUSE_MOVED: {
                    // Drag selection works only while the left button went down inside the field
                    // and the pointer stays inside. The anchor is taken from the caret on the
                    // first move, and the caret then follows the pointer with the same
                    // half-character hit test as a click.
                    if (!mousePressed || !bounds.isInside(e.getX(), e.getY())) {
                        return;
                    }
                    int x = e.getX() - TEXT_OFFSET;
                    string text = textAnim.getText();
                    int width = TextAnim.getTextWidth(text, font, fontSize);
                    if (selectionIndex == -1) {
                        selectionIndex = caretIndex;
                    }
                    if (x < 0) {
                        caretIndex = 0;
                    } else if (x > width || text == null) {
                        // A null text measures as width 0 and always lands here, so the loop below
                        // is never reached with null.
                        caretIndex = text != null ? text.Length : 0;
                    } else {
                        int textX = 0;
                        for (int i = 0; i < text.Length; i++) {
                            int textWidth = TextAnim.getTextWidth(
                                text.Substring(0, i + 1), font, fontSize);
                            if (x >= textX && x <= textX + (
                                    textWidth - textX) / 2) {
                                caretIndex = i;
                                break;
                            } else if (x <= textWidth) {
                                caretIndex = i + 1;
                                break;
                            } else {
                                textX = textWidth;
                            }
                        }
                    }
                    updateCaretPosition();
                    break;
                }
                case InputEvent.TEXT_TYPED: {
                    string characterInput = Input.inputString;
                    // Several characters delivered at once are typed in order with one sound;
                    // otherwise the event's single key char is used.
                    if (characterInput != null && characterInput.Length > 1) {
                        for (int i = 0; i < characterInput.Length; i++) {
                            typeCharacter(characterInput[i]);
                        }
                        gfx.playSound(TYPE_SOUND);
                    } else {
                        char chr = e.getKeyChar();
                        if (SystemInfo.operatingSystemFamily ==
                                OperatingSystemFamily.MacOSX) {
                            // On macOS characters in this range are treated as backspace and
                            // skipped with it; backspace itself is handled as a key press, not as
                            // typed text.
                            if (chr >= 0xf700 && chr <= 0xf70f) {
                                chr = '\b';
                            }
                        }
                        if (chr == '\b') {
                            break;
                        }
                        typeCharacter(chr);
                        // The sound plays even when typeCharacter rejects the character.
                        gfx.playSound(TYPE_SOUND);
                    }
                    break;
                }
                case InputEvent.TRIGGER_PRESSED:
                case InputEvent.TRIGGER_HELD_DOWN:
                    // Triggers move focus even while the field is disabled.
                    if (e.getButton() == InputEvent.LEFT_TRIGGER) {
                        processInputEvent(InputEvent.ACTION_EVENT,
                            FOCUS_TRAVERSE_BACKWARD);
                    } else if (e.getButton() == InputEvent.RIGHT_TRIGGER) {
                        processInputEvent(InputEvent.ACTION_EVENT,
                            FOCUS_TRAVERSE_FORWARD);
                    }
                    break;
                case InputEvent.FOCUS_GAINED:
                    // IME composition is on only while the field has focus; the caret shows only
                    // if the field is enabled.
                    Input.imeCompositionMode = IMECompositionMode.On;
                    if (isEnabled()) {
                        caretAnim.setVisible(true);
                    }
                    focusGained = true;
                    updateCaretPosition();
                    break;
                case InputEvent.FOCUS_LOST:
                    // Losing focus hides the caret, ends any drag and drops the selection.
                    Input.imeCompositionMode = IMECompositionMode.Off;
                    caretAnim.setVisible(false);
                    focusGained = false;
                    mousePressed = false;
                    selectionIndex = -1;
                    updateCaretPosition();
                    break;
            }
        }

        /// <summary>
        /// Opens at most one keyboard at a time and records the current text for a cancel; on other
        /// platforms it does nothing.
        /// </summary>
        private void showVirtualKeyboard() {
            if (Application.isMobilePlatform || Application.isConsolePlatform) {
                if (keyboard == null) {
                    cancelText = text;
                    if (text != null) {
                        keyboard = TouchScreenKeyboard.Open(text);
                    } else {
                        keyboard = TouchScreenKeyboard.Open("");
                    }
                }
            }
        }

        /// <summary>
        /// Polls the open touch-screen keyboard each frame. While it is visible its text is pushed
        /// through setText, and if the field refused it as too wide, Open is called again with the
        /// field's text. Done keeps the text and fires the action when doneActionEnabled; Canceled
        /// restores the text from when it opened; LostFocus only forgets the keyboard.
        /// </summary>
        public override void update() {
            if (keyboard != null) {
                switch (keyboard.status) {
                    case TouchScreenKeyboard.Status.Visible:
                        setText(keyboard.text);
                        processInputEvent(InputEvent.TEXT_TYPED, keyboard.text, true);
                        if (text != null && text.CompareTo(keyboard.text) != 0) {
                            TouchScreenKeyboard.Open(text);
                        }
                        break;
                    case TouchScreenKeyboard.Status.Done:
                        setText(keyboard.text);
                        processInputEvent(InputEvent.TEXT_TYPED, keyboard.text, true);
                        keyboard = null;
                        cancelText = null;
                        if (doneActionEnabled) {
                            processInputEvent(InputEvent.ACTION_EVENT, action);
                        }
                        break;
                    case TouchScreenKeyboard.Status.Canceled:
                        setText(cancelText);
                        processInputEvent(InputEvent.TEXT_TYPED, cancelText, true);
                        keyboard = null;
                        cancelText = null;
                        break;
                    case TouchScreenKeyboard.Status.LostFocus:
                        keyboard = null;
                        cancelText = null;
                        break;
                }
                // After any status the caret goes to the end of the text, including on the frame
                // the keyboard closes.
                if (text != null) {
                    caretIndex = text.Length;
                    updateCaretPosition();
                }
            }
        }
    }
}
