/*
 * Draws a scrollable highscore table, sixteen rows at a time, in four text columns: rank, name,
 * turns and score. A vertical scroll bar with 99 lines chooses the first row shown. updateLines
 * rebuilds every column as newline-joined text starting from that row, and the bar's scroll events
 * call it again. Entries come from the online list unless the parent is the death screen or the
 * client is offline. Key, mouse, gamepad, arrow and trigger input either goes to the scroll bar
 * when it is visible or becomes a focus-traversal action event.
 */
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Gfx.Screens;

namespace Rogue.Gfx.Anims
{
    public class HighscoreAnim : ImageAnim, InputListener
    {
        /// <summary>
        /// Rows shown at once; also used as the scroll bar's view range.
        /// </summary>
        private const int LINES = 16;
        private TextAnim ranks;
        private TextAnim names;
        private TextAnim turns;
        private TextAnim scores;
        private ScrollBarAnim scrollBar;

        public HighscoreAnim(int x, int y, Align align) : base("HighscoreAnim", "rogue/images/interface/highscores", x, y, 1, 1, align)
        {
            ranks = new TextAnim("Ranks", 638, 17, null, FontDefines.DEFAULT_FONT, 26, Align.TopRight);
            ranks.setTintColor(ColorDefines.ORANGE);
            addChild(ranks);
            names = new TextAnim("Names", 58, 17, null, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
            names.setTintColor(ColorDefines.WHITE);
            addChild(names);
            turns = new TextAnim("Turns", 168, 17, null, FontDefines.DEFAULT_FONT, 26, Align.TopRight);
            turns.setTintColor(ColorDefines.SILVER);
            addChild(turns);
            scores = new TextAnim("Scores", 8, 17, null, FontDefines.DEFAULT_FONT, 26, Align.TopRight);
            scores.setTintColor(ColorDefines.WHITE);
            addChild(scores);
            scrollBar = new ScrollBarAnim("ScrollBar", null, -60, 7, 536, ScrollBarAnim.Axis.Vertical, Align.Right);
            // The line count is fixed at 99 however many entries exist; rows past the last entry
            // are blank in the name, turns and score columns but still get a rank.
            scrollBar.setLineCount(99);
            scrollBar.setViewRange(LINES);
            scrollBar.setEnabled(true);
            scrollBar.addInputListener(this);
            addChild(scrollBar);
            addInputListener(this);
            setFocusable(true);
        }
        public bool isScrollBarVisible()
        {
            return scrollBar.isVisible();
        }
        public override void setEnabled(bool enabled)
        {
            base.setEnabled(enabled);
            scrollBar.setEnabled(enabled);
        }
        public void updateLines(bool resetFirstLine)
        {
            if (resetFirstLine)
                scrollBar.setFirstLine(0);
            string line = "";
            for (int i = 0; i < LINES; i++) {
                // Rank numbers are 1-based: with the first line at 20 the ranks run from 21 to 36.
                line = line + (scrollBar.getFirstLine() + i + 1) + ".\n";
            }
            ranks.setText(line, 0);
            // The death screen always uses the local list, and so does an offline client.
            bool net = !(getParent() is DeathScreen) && !Singletons.client.isOffline();
            string texts = "";
            string textt = "";
            string texte = "";
            for (int a = 0; a < LINES; a++) {
                // Rows past the end of the list add no line, so the name, turns and score columns
                // end early while the ranks continue.
                if (a + scrollBar.getFirstLine() < Highscores.getEntries(net)) {
                    Highscore h = Highscores.get(net, a + scrollBar.getFirstLine());
                    texts = texts + h.name + "\n";
                    textt = textt + h.turns + "\n";
                    // A score of exactly 1000000000 shows the localized Queen or King title in
                    // asterisks instead of the number, chosen by the entry's female flag.
                    if (h.score == 1000000000)
                        texte = texte + (h.female ? "* " + Localization.getString(StrCat.CreatureNames, "Queen") + " *\n" : "* " + Localization.getString(StrCat.CreatureNames, "King") + " *\n");
                    else
                        texte = texte + h.score + "\n";
                }
            }
            names.setText(texts, 0);
            turns.setText(textt, 0);
            scores.setText(texte, 0);
        }
        public void handleInputEvent(InputEvent e)
        {
            switch (e.getID()) {
                case InputEvent.KEY_PRESSED:
                case InputEvent.KEY_HELD_DOWN:
                    if (isEnabled()) {
                        KeyCode code = e.getKey().keyCode;
                        // Scroll keys go to the bar only when it is visible; otherwise they are
                        // dropped and not treated as focus keys.
                        if (ScrollBarAnim.isScrollKey(code)) {
                            if (scrollBar.isVisible())
                                scrollBar.handleInputEvent(e);
                        } else if (code == KeyCode.Escape)
                            processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_ESCAPE);
                        else if (code == KeyCode.Tab) {
                            // Tab moves focus forward and Shift+Tab moves it backward.
                            if (gfx.shiftPressed())
                                processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_BACKWARD);
                            else
                                processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_FORWARD);
                        } else if (gfx.getGamepadType() == GamepadType.Custom) {
                            // On custom gamepads, buttons 19, 2 and 3 map to escape, backward and
                            // forward.
                            if (code == Gamepad.getKeyCode(19))
                                processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_ESCAPE);
                            else if (code == Gamepad.getKeyCode(2))
                                processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_BACKWARD);
                            else if (code == Gamepad.getKeyCode(3))
                                processInputEvent(InputEvent.ACTION_EVENT, FOCUS_TRAVERSE_FORWARD);
                        }
                    }
                    break;
                case InputEvent.MOUSE_PRESSED:
                    // Only mouse buttons 7 and 6 are passed to the scroll bar; other presses are
                    // ignored.
                    if ((e.getButton() == 7 || e.getButton() == 6) && scrollBar.isVisible())
                        scrollBar.handleInputEvent(e);
                    break;
                case InputEvent.GAMEPAD_INPUT:
                    if ((e.getButton() == 10 || e.getButton() == 11) && scrollBar.isVisible())
                        scrollBar.handleInputEvent(e);
                    break;
                case InputEvent.ARROW_PRESSED:
                case InputEvent.TRIGGER_PRESSED:
                    if (scrollBar.isVisible())
                        scrollBar.handleInputEvent(e);
                    break;
                case InputEvent.BAR_SCROLLED:
                    // Redraws without resetting the first line, so the rows follow the bar's
                    // position.
                    if (e.getSource() == scrollBar)
                        updateLines(false);
                    break;
            }
        }
    }
}
