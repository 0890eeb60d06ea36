/*
 * Runs the screen shown after the hero dies. It starts in a summary view, which shows a text
 * report of the dead character, and can switch to a highscore view through showHighscores.
 * setVisible(true) resets the screen to the summary view, rebuilds the summary text, relabels the
 * logout button and starts the music. Button presses become client GUI events, and focus moves in
 * a loop among the visible controls. Scroll keys and mouse presses are passed on to whichever
 * panel can scroll. The static createSummaryString methods read the player singleton and game
 * statistics to build the report, and they mark every listed item as identified.
 */
using UnityEngine;
using Jaldalin.Utils;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Gfx.Screens
{
    /// <summary>
    /// A screen layer that also listens for input from its own child controls, so one handler
    /// serves the buttons, the summary area and the highscore list.
    /// </summary>
    public class DeathScreen : LayerAnim, InputListener
    {
        private const int LINES = 16;

        private ImageAnim screenTitle;
        private TextAreaAnim summaryArea;
        private HighscoreAnim highscores;
        private ButtonAnim logoutButton;
        private ButtonAnim deleteButton;
        private ButtonAnim onwardButton;

        /// <summary>
        /// All child controls are created once here and are only shown, hidden or retexted
        /// afterwards. The delete and onward buttons share the same bottom-right spot, and the two
        /// views make sure only one of them is visible at a time.
        /// </summary>
        public DeathScreen() : base("DeathScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
        {
            // This runs before any child exists, which works only because the hidden branch of the
            // setVisible override touches no child field.
            setVisible(false);

            // Under RETINA the horizontal offsets of the title, summary and highscores are smaller
            // (200 instead of 400, 180 instead of 380), and the whole layer is then scaled by 1.5
            // at the end of the constructor.
            screenTitle = new ImageAnim("TitleImage", ImageDefines.getScreenTitles(), Singletons.RETINA ? 200 : 400, -360, 1, 10, AnimObject.Align.Center);
            // Index 9 is the title for the summary view; showHighscores switches it to 5 and
            // setVisible puts 9 back.
            screenTitle.setImageIndex(9, 0, 0);
            addChild(screenTitle);

            summaryArea = new TextAreaAnim("SummaryArea", null, Singletons.RETINA ? 200 : 400, 0, 800, 20, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            summaryArea.setTintColor(ColorDefines.ORANGE);
            // Registering this screen lets focus traversal events from the summary area reach
            // handleInputEvent, where it sits in the focus loop.
            summaryArea.addInputListener(this);
            addChild(summaryArea);

            highscores = new HighscoreAnim(Singletons.RETINA ? 180 : 380, -7, AnimObject.Align.Center);
            highscores.addInputListener(this);
            addChild(highscores);

            logoutButton = new ButtonAnim("LogoutButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
            logoutButton.addInputListener(this);
            logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));
            addChild(logoutButton);

            deleteButton = new ButtonAnim("DeleteButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight);
            deleteButton.addInputListener(this);
            deleteButton.setText(Localization.getString(StrCat.Buttons, "Rest in peace"));
            addChild(deleteButton);

            onwardButton = new ButtonAnim("OnwardButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight);
            onwardButton.addInputListener(this);
            onwardButton.setText(Localization.getString(StrCat.Buttons, "Journey onward"));
            addChild(onwardButton);

            if (Singletons.RETINA)
            {
                setScale(1.5f, true);
            }
        }

        /// <summary>
        /// Delegates to the two-argument overload with true and dims the layer to half opacity when
        /// disabled, so a disabled screen still shows but looks inactive.
        /// </summary>
        public override void setEnabled(bool enabled)
        {
            setEnabled(enabled, true);
            setOpacity(enabled ? 1.0f : 0.5f, true);
        }

        public override void setVisible(bool visible)
        {
            // The base call comes first; the code below then puts the children into the
            // summary-view state every time the screen is shown.
            base.setVisible(visible);

            if (visible)
            {
                // Each showing resets the screen to the summary view: the summary text is rebuilt,
                // the highscores are hidden and the delete button replaces the onward button.
                // Reopening the screen after showHighscores therefore starts at the summary again.
                setEnabled(true);
                screenTitle.setImageIndex(9, 0, 0);
                summaryArea.setText(createSummaryString());
                summaryArea.setVisible(true);
                highscores.setVisible(false);
                deleteButton.setVisible(true);
                onwardButton.setVisible(false);
                // The delete button gets focus by default, so the first action key press goes to
                // it.
                gfx.requestFocus(deleteButton);

                // The label is set on every showing because the offline and online states use
                // different strings, taken from different categories (Labels versus Buttons).
                // Clicking the button still sends the same Logout event.
                if (Singletons.client.isOffline())
                {
                    logoutButton.setText(Localization.getString(StrCat.Labels, "Select rogue"));
                }
                else
                {
                    logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));
                }

                SoundDefines.playMusic(Music.DeathScreen);
                Singletons.client.setBackground(Background.DeathScreen);
            }
            else
            {
                // Hiding the screen only stops the music and leaves the children as they are.
                SoundDefines.stopMusic();
            }
        }

        /// <summary>
        /// Switches to the highscore view: the summary text is cleared, the list is refreshed and
        /// made visible, and onward takes the place of delete. The summary area itself is not
        /// hidden here, only emptied.
        /// </summary>
        public void showHighscores()
        {
            setEnabled(true);
            screenTitle.setImageIndex(5, 0, 0);
            summaryArea.setText(null);
            highscores.setVisible(true);
            // The list is refreshed each time the view opens, so it shows current scores rather
            // than those of an earlier showing.
            highscores.updateLines(true);
            deleteButton.setVisible(false);
            onwardButton.setVisible(true);
            gfx.requestFocus(onwardButton);
        }

        public void handleInputEvent(InputEvent e)
        {
            // An action event with null text is a button press. Non-null text carries a focus
            // traversal direction, which is compared with the two AnimObject constants below.
            if (e.getID() == InputEvent.ACTION_EVENT)
            {
                string focusString = e.getText();

                if (focusString == null)
                {
                    if (ReferenceEquals(e.getSource(), logoutButton))
                    {
                        // The clicked button is disabled before its event goes out, so a repeated
                        // click cannot send the same event twice while the button stays disabled.
                        logoutButton.setEnabled(false);
                        Singletons.client.handleGUIEvent(GUIEvent.Logout);
                    }
                    else if (ReferenceEquals(e.getSource(), deleteButton))
                    {
                        deleteButton.setEnabled(false);
                        Singletons.client.handleGUIEvent(GUIEvent.DeleteHero);
                    }
                    else if (ReferenceEquals(e.getSource(), onwardButton))
                    {
                        onwardButton.setEnabled(false);
                        Singletons.client.handleGUIEvent(GUIEvent.JourneyOnward);
                    }
                }
                else if (focusString.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
                {
                    // Forward loop in the summary view: logout, then delete, then summary, then
                    // back to logout. In the highscore view it is logout, then onward, then
                    // highscores, then logout. From logout, the delete button's visibility decides
                    // which loop is in use.
                    if (ReferenceEquals(e.getSource(), logoutButton))
                    {
                        if (deleteButton.isVisible())
                        {
                            gfx.requestFocus(deleteButton);
                        }
                        else
                        {
                            gfx.requestFocus(onwardButton);
                        }
                    }
                    else if (ReferenceEquals(e.getSource(), deleteButton))
                    {
                        gfx.requestFocus(summaryArea);
                    }
                    else if (ReferenceEquals(e.getSource(), onwardButton))
                    {
                        gfx.requestFocus(highscores);
                    }
                    else if (ReferenceEquals(e.getSource(), summaryArea) || ReferenceEquals(e.getSource(), highscores))
                    {
                        gfx.requestFocus(logoutButton);
                    }
                }
                else if (focusString.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
                {
                    // Backward traversal runs the same loops in reverse. From logout the target
                    // depends on whether the summary area reports itself visible; otherwise focus
                    // goes to the highscores.
                    if (ReferenceEquals(e.getSource(), logoutButton))
                    {
                        if (summaryArea.isVisible())
                        {
                            gfx.requestFocus(summaryArea);
                        }
                        else
                        {
                            gfx.requestFocus(highscores);
                        }
                    }
                    else if (ReferenceEquals(e.getSource(), deleteButton) || ReferenceEquals(e.getSource(), onwardButton))
                    {
                        gfx.requestFocus(logoutButton);
                    }
                    else if (ReferenceEquals(e.getSource(), summaryArea))
                    {
                        gfx.requestFocus(deleteButton);
                    }
                    else if (ReferenceEquals(e.getSource(), highscores))
                    {
                        gfx.requestFocus(onwardButton);
                    }
                }
            }
            else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
            {
                // Scroll keys are forwarded only while a button holds focus, so the reader can
                // scroll without tabbing to a panel. The summary area comes first if its scroll
                // bar is showing; the highscores are used only if that fails and they are visible.
                if (gfx.getFocusOwner() is ButtonAnim &&
                    ScrollBarAnim.isScrollKey(e.getKey().keyCode))
                {
                    if (summaryArea.isScrollBarVisible())
                    {
                        summaryArea.handleInputEvent(e);
                    }
                    else if (highscores.isVisible())
                    {
                        highscores.handleInputEvent(e);
                    }
                }
            }
            else if (e.getID() == InputEvent.MOUSE_PRESSED)
            {
                // Mouse presses are routed the same way as scroll keys, with the same precedence
                // between the summary area and the highscores.
                if (gfx.getFocusOwner() is ButtonAnim)
                {
                    if (summaryArea.isScrollBarVisible())
                    {
                        summaryArea.handleInputEvent(e);
                    }
                    else if (highscores.isVisible())
                    {
                        highscores.handleInputEvent(e);
                    }
                }
            }
            else if (e.getID() == InputEvent.FOCUS_LOST)
            {
                // A lost focus with no pending requester leads to the pending focus request being
                // cancelled through gfx.
                if (gfx.getFocusRequester() == null)
                {
                    gfx.cancelFocusRequest();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no player. Otherwise it fills the localized summary template
        /// and passes the result to the overload, which appends the detail sections.
        /// </summary>
        public static string createSummaryString()
        {
            if (Singletons.player != null)
            {
                string talentText = "";
                // Known talent counts 1 to 7 each map to their own adjective; for example, 3 gives
                // "limited talent". Any other count, including 0 and anything above 7, falls to
                // the default "zero talent" text.
                switch (Singletons.player.getNumberOfKnownTalents())
                {
                    case 1:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "negligible talent");
                            break;
                        }
                    case 2:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "trivial talent");
                            break;
                        }
                    case 3:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "limited talent");
                            break;
                        }
                    case 4:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "equitable talent");
                            break;
                        }
                    case 5:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "considerable talent");
                            break;
                        }
                    case 6:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "remarkable talent");
                            break;
                        }
                    case 7:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "extraordinary talent");
                            break;
                        }
                    default:
                        {
                            talentText += Localization.getString(StrCat.DeathScreen, "zero talent");
                            break;
                        }
                }

                // Gold shown is what the player holds plus what was spent, so 150 held and 350
                // spent reports 500.
                int combinedGoldCoins = Singletons.player.getCombinedGoldCoins() + Statistics.get(Statistic.GOLD_SPENT);
                int turnCount = Statistics.get(Statistic.TURNS_PLAYED);

                string causeOfDeath = Singletons.player.getCauseOfDeath();
                // If no cause of death was recorded, an unknown-cause text is used instead, filled
                // with the "He" pronoun.
                if (causeOfDeath == null)
                {
                    causeOfDeath = Localization.getString(StrCat.CauseOfDeath, Localization.COD_UNKNOWN, Localization.getPronounString(Pronoun.He));
                }

                // The argument order must match the placeholders of the DEATH_SCREEN_SUMMARY
                // template: name, pronoun, talent text, cause, pronoun, gold, turns, pronoun.
                return createSummaryString(Localization.getString(StrCat.DeathScreen, Localization.DEATH_SCREEN_SUMMARY, Singletons.player.getName(), Localization.getPronounString(Pronoun.a_man), talentText, causeOfDeath, Localization.getPronounString(Pronoun.He), combinedGoldCoins, turnCount, Localization.getPronounString(Pronoun.his)));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Appends the score, abilities, resistances, equipment, inventory, spells, talents and
        /// item knowledge to the given text. It returns null if the player or the text is null.
        /// Sections whose count is zero are left out, except score, abilities, resistances,
        /// equipment and inventory, whose headers always appear.
        /// </summary>
        public static string createSummaryString(string summary)
        {
            if (Singletons.player != null &&
                summary != null)
            {
                summary += "\n\n" + Localization.getString(StrCat.DeathScreen, "SCORE:") + " " + Singletons.player.getScore() + "\n";

                // Each ability is printed as modified value over base value; for example, a
                // strength of 12 raised by gear to 14 shows "Str: 14/12".
                summary += "\n" + Localization.getString(StrCat.DeathScreen, "ABILITIES:") +
                       "\n- Str: " + Singletons.player.getModifiedStrength() + "/" + Singletons.player.getStrength() +
                       " | Agi: " + Singletons.player.getModifiedAgility() + "/" + Singletons.player.getAgility() +
                       " | Sta: " + Singletons.player.getModifiedStamina() + "/" + Singletons.player.getStamina() +
                       " | Cha: " + Singletons.player.getModifiedCharisma() + "/" + Singletons.player.getCharisma() + "\n";

                // Each resistance pair is the value returned with argument true, then the value
                // with false, written in the same "a/b" form as the abilities.
                summary += "\n" + Localization.getString(StrCat.DeathScreen, "RESISTANCES:") +
                       "\n- Ph: " + Singletons.player.getModifiedPhysicalResistance(true) + "/" + Singletons.player.getModifiedPhysicalResistance(false) +
                       " | Fi: " + Singletons.player.getModifiedFireResistance(true) + "/" + Singletons.player.getModifiedFireResistance(false) +
                       " | Fr: " + Singletons.player.getModifiedFrostResistance(true) + "/" + Singletons.player.getModifiedFrostResistance(false) +
                       " | Sh: " + Singletons.player.getModifiedShockResistance(true) + "/" + Singletons.player.getModifiedShockResistance(false) +
                       " | Po: " + Singletons.player.getModifiedPoisonResistance(true) + "/" + Singletons.player.getModifiedPoisonResistance(false) +
                       " | Di: " + Singletons.player.getModifiedDiseaseResistance(true) + "/" + Singletons.player.getModifiedDiseaseResistance(false) + "\n";

                summary += "\n" + Localization.getString(StrCat.DeathScreen, "EQUIPMENT:") + "\n";

                Item item;
                // Equipment slots 0 to 12 are read in order, and empty slots return null and are
                // skipped.
                for (int i = 0; i < 13; i++)
                {
                    item = Singletons.player.getEquippedItem(i);
                    if (item != null)
                    {
                        // Each listed item is marked identified before its name is read. This
                        // changes the player's item itself, so building the summary has a lasting
                        // side effect.
                        item.setIdentified(true);
                        summary += "- " + item.getLocalizedName() + "\n";
                    }
                }

                summary += "\n" + Localization.getString(StrCat.DeathScreen, "INVENTORY:") + "\n";
                ItemArray itemArray = Singletons.player.getItemArray();
                int itemCount = itemArray.getItemCount();
                for (int i = 0; i < itemCount; i++)
                {
                    item = itemArray.getItem(i);
                    // Empty entries and coins are skipped; gold is already counted in the summary
                    // total.
                    if (item == null || item is Coin)
                    {
                        continue;
                    }

                    item.setIdentified(true);

                    summary += "- " + item.getLocalizedName() + "\n";
                }

                // The spell section is added only if at least one spell is known. Entry k is
                // tested with the flag BITSL[k], and the same flag is used to look up its name.
                if (Singletons.player.getNumberOfKnownSpells() > 0)
                {
                    summary += "\n" + Localization.getString(StrCat.DeathScreen, "SPELLS:") + "\n";
                    for (int k = 0; k < Spells.ENTRIES; k++)
                    {
                        long bit = BitDefines.BITSL[k];

                        if (Singletons.player.isSpellKnown(bit))
                        {
                            summary += "- " + Spells.getLocalizedName(bit) + "\n";
                        }
                    }
                }

                // Talents follow the same pattern as spells, with the flag BITSL[k] standing for
                // talent entry k.
                if (Singletons.player.getNumberOfKnownTalents() > 0)
                {
                    summary += "\n" + Localization.getString(StrCat.DeathScreen, "TALENTS:") + "\n";
                    for (int k = 0; k < Talents.ENTRIES; k++)
                    {
                        long bit = BitDefines.BITSL[k];

                        if (Singletons.player.isTalentKnown(bit))
                        {
                            summary += "- " + Talents.getLocalizedName(bit) + "\n";
                        }
                    }
                }

                int numAmulets = Singletons.player.getNumberOfKnownAmulets();
                int numRings = Singletons.player.getNumberOfKnownRings();
                int numWands = Singletons.player.getNumberOfKnownWands();
                int numScrolls = Singletons.player.getNumberOfKnownScrolls();
                int numPotions = Singletons.player.getNumberOfKnownPotions();

                // The knowledge header appears when any of the five categories has a known entry.
                // Each category's loop is skipped when its own count is zero, which saves scanning
                // all of its entries.
                if (numAmulets + numRings + numWands + numScrolls + numPotions > 0)
                {
                    summary += "\n" + Localization.getString(StrCat.DeathScreen, "KNOWLEDGE:") + "\n";

                    if (numAmulets > 0)
                    {
                        for (int k = 0; k < Amulets.ENTRIES; k++)
                        {
                            long bit = BitDefines.BITSL[k];

                            if (Singletons.player.isAmuletKnown(bit))
                            {
                                summary += "- " + Amulets.getLocalizedName(bit) + "\n";
                            }
                        }
                    }
                    if (numRings > 0)
                    {
                        for (int k = 0; k < Rings.ENTRIES; k++)
                        {
                            long bit = BitDefines.BITSL[k];

                            if (Singletons.player.isRingKnown(bit))
                            {
                                summary += "- " + Rings.getLocalizedName(bit) + "\n";
                            }
                        }
                    }
                    if (numWands > 0)
                    {
                        for (int k = 0; k < Wands.ENTRIES; k++)
                        {
                            long bit = BitDefines.BITSL[k];

                            if (Singletons.player.isWandKnown(bit))
                            {
                                summary += "- " + Wands.getLocalizedName(bit) + "\n";
                            }
                        }
                    }
                    if (numScrolls > 0)
                    {
                        for (int k = 0; k < Scrolls.ENTRIES; k++)
                        {
                            long bit = BitDefines.BITSL[k];

                            if (Singletons.player.isScrollKnown(bit))
                            {
                                summary += "- " + Scrolls.getLocalizedName(bit) + "\n";
                            }
                        }
                    }
                    if (numPotions > 0)
                    {
                        for (int k = 0; k < Potions.ENTRIES; k++)
                        {
                            long bit = BitDefines.BITSL[k];

                            if (Singletons.player.isPotionKnown(bit))
                            {
                                summary += "- " + Potions.getLocalizedName(bit) + "\n";
                            }
                        }
                    }
                }

                // The text comes back with every section added; for example, a player with no
                // known spells gets no SPELLS header.
                return summary;
            }
            else
            {
                return null;
            }
        }
    }
}
