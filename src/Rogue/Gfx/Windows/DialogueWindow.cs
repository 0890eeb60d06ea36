using Jaldalin;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rogue.Gfx.Windows
{
    /**
     * GUI class for letting the player engage in a conversation with a creature.
     */
    public class DialogueWindow : WindowAnim, AnimListener, InputListener
    {
        /** the number of dialogue lines shown */
        private const int LINES = 4;
        /** the maximum width of dialogue text lines */
        private const int WRAP_WIDTH = 24 * 26;
        /** the height of a dialogue line */
        private const int LINE_HEIGHT = 38;
        /** the horizontal start of the pointer */
        private const int POINTER_X = 192;
        /** the vertical start of first pointer position */
        private const int POINTER_Y = 27;

        /** the portrait of a non-player creature */
        private CreatureAnim creatureAnim;
        /** the portrait of player or other entity */
        private ImageAnim portraits;
        /** the text pointer */
        private ImageAnim pointer;
        /** the text area where we can write stuff onto */
        private TextAnim textArea;
        /** the text areas where we can write dialogue lines */
        private TextAnim[] textAnims;
        /** the XML data nodes of the text lines, for looking up the action type, etc. */
        private XMLNode[] dataNodes;
        /** the tint colour of each text line */
        private Color32[] tintColors;
        /** the close button for closing the window */
        private ButtonAnim closeButton;

        /** which kind of dialogue it is */
        private DialogueMode mode;
        /** the current tutorial message, or UNDEFINED if none */
        private Tutorial tutorial;
        /** the creature we're talking with */
        private Creature creature;
        /** the currently selected dialogue line */
        private int choice;
        /** the mutator to use for the showing/hiding in/out animation */
        private Mutator mover;
        /** whether we are shown or not */
        private bool shown;
        /** the vertical position to show at (the x position is keept unchanged) */
        private int showY;
        /** whether the left mouse button is pressed */
        private bool leftPressed;

        /**
         * Creates a new instance of DialogueWindow.
         * @param x the x co-ordinate offset
         * @param y the y co-ordinate offset
         * @param align the anchor position (used when screen is resized)
         */
        public DialogueWindow(int x, int y, AnimObject.Align align) : base("DialogueWindow", null, x, -192, 840, 192, align)
        {
            // Clickable so the window itself becomes the source of the mouse events that
            // handleInputEvent maps onto dialogue lines.
            setClickable(true);
            setZOffset(1.5f);
            // Only the target y is kept. The base constructor places the window at y -192, its own
            // negative height, so it starts fully above the screen until show() slides it down to
            // showY.
            showY = y;
            // UNDEFINED marks that no tutorial is active; handleEscapeButton reads this field only
            // in tutorial mode, to find the next hint in the chain.
            tutorial = Tutorial.UNDEFINED;

            // Non-player creatures are drawn by this CreatureAnim, offset to (-8, -40) from the
            // panel origin. It stays hidden until showDialogue picks it for a creature other than
            // the player or the genie.
            creatureAnim = new CreatureAnim("Portrait", -8, -40, AnimObject.Align.Left);
            creatureAnim.setBaseScale(1);
            creatureAnim.setAnimScale(1);
            creatureAnim.setVisible(false);
            addChild(creatureAnim);

            // One image strip serves the fixed portraits. Index 0 is used for the player,
            // tutorials, the verdict and the genie; index 1 is used only for the death summary.
            portraits = new ImageAnim("Portraits", ImageDefines.PORTRAITS, 24, 24, 2, 1, AnimObject.Align.TopLeft);
            portraits.setVisible(false);
            addChild(portraits);

            pointer = new ImageAnim("TextPointer", "rogue/images/interface/textPointer", POINTER_X, 0, 4, 2, AnimObject.Align.TopLeft);
            pointer.setVisible(false);
            addChild(pointer);

            textArea = new TextAnim("TutorialText", POINTER_X, 20, null, FontDefines.DEFAULT_FONT, 30, AnimObject.Align.TopLeft);
            textArea.setTintColor(ColorDefines.DESC);
            addChild(textArea);

            tintColors = new Color32[LINES];
            tintColors[0] = ColorDefines.ORANGE;
            tintColors[1] = ColorDefines.DESC;
            tintColors[2] = ColorDefines.DESC;
            tintColors[3] = ColorDefines.DESC;
            textAnims = new TextAnim[LINES];
            for (int i = 0; i < LINES; i++)
            {
                textAnims[i] = new TextAnim("TextAnim" + i, (i == 0 ? POINTER_X : (POINTER_X + 36)), 20 + i * LINE_HEIGHT, null, FontDefines.DEFAULT_FONT, 30, AnimObject.Align.TopLeft);
                textAnims[i].setTintColor(tintColors[i]);
                addChild(textAnims[i]);
            }
            // dataNodes[i] holds the XML node whose text is on line i, or null. show() clears the
            // array and handleEnterButton reads the entry at the chosen index.
            dataNodes = new XMLNode[LINES];

            // The close button is anchored 10 pixels from the bottom right corner and reports its
            // events to this window. Its label is set per mode, and show() hides it until a mode
            // turns it on.
            closeButton = new ButtonAnim("CloseButton", null, 10, 10, 120, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight);
            closeButton.addInputListener(this);
            closeButton.setEnabled(true);
            addChild(closeButton);

            // One Mutator drives both the slide-in and the slide-out. show() and hide() stop it
            // and clear its queued mutations before adding new ones, so reversing direction
            // mid-animation never mixes the two paths.
            mover = new Mutator(this);
            // The window listens to its own animation events so handleAnimEvent can make it
            // invisible once the slide-out finishes.
            addAnimListener(this);

            // On RETINA the panel is drawn 1.5 times larger, which is why show() and hide() scale
            // their off-screen start and bounce offsets by the same factor.
            if (Singletons.RETINA)
            {
                setScale(1.5f, false);
            }
        }

        /**
         * Parses the given string.
         * @param title the string to process
         * @param creature the creature the text is directed at
         * @return the parsed string
         */
        private string parseString(string title, Creature creature)
        {
            // A null title falls through to the final return and yields the literal text "null",
            // so a node without a title still produces a visible line.
            if (title != null)
            {
                string txt = title;
                // Each known key is matched with StartsWith and the whole title is replaced by
                // that key's localized string, so any text after the key is dropped: a title of
                // STR_INTRO_BORED_X becomes the same text as STR_INTRO_BORED. A title that matches
                // no key passes unchanged to the placeholder step after the chain, so plain text
                // written in the XML is shown as written.
                if (txt.StartsWith("STR_INTRO_BORED"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_BORED");
                }
                else if (txt.StartsWith("STR_INTRO_STERN"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_STERN");
                }
                else if (txt.StartsWith("STR_INTRO_SHADY"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_SHADY");
                }
                else if (txt.StartsWith("STR_INTRO_TOUGH"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_TOUGH");
                }
                else if (txt.StartsWith("STR_INTRO_POMPOUS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_POMPOUS");
                }
                else if (txt.StartsWith("STR_INTRO_PIOUS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_PIOUS");
                }
                else if (txt.StartsWith("STR_INTRO_HOLIER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_HOLIER");
                }
                else if (txt.StartsWith("STR_INTRO_RUGGED"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_RUGGED");
                }
                else if (txt.StartsWith("STR_ASK_NAME_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_NAME_1");
                }
                else if (txt.StartsWith("STR_ASK_NAME_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_NAME_2");
                }
                else if (txt.StartsWith("STR_TELL_NAME_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TELL_NAME_1");
                }
                else if (txt.StartsWith("STR_TELL_NAME_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TELL_NAME_2");
                }
                else if (txt.StartsWith("STR_SAY_PLAYER"))
                {
                    // Whatever text a branch returns still goes through the placeholder
                    // replacements after the chain, so a localized string may itself carry tokens
                    // such as STR_PLAYER or STR_ALIAS and have them filled.
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_SAY_PLAYER");
                }
                else if (txt.StartsWith("STR_SAY_ALIAS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_SAY_ALIAS");
                }
                else if (txt.StartsWith("STR_MEET_PLAYER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_MEET_PLAYER");
                }
                else if (txt.StartsWith("STR_MEET_ALIAS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_MEET_ALIAS");
                }
                else if (txt.StartsWith("STR_ASK_JOB_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_JOB_1");
                }
                else if (txt.StartsWith("STR_ASK_JOB_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_JOB_2");
                }
                else if (txt.StartsWith("STR_SECRET"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_SECRET");
                }
                else if (txt.StartsWith("STR_ARCHER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ARCHER");
                }
                else if (txt.StartsWith("STR_BOWMAN"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_BOWMAN");
                }
                else if (txt.StartsWith("STR_MARKSMAN"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_MARKSMAN");
                }
                else if (txt.StartsWith("STR_CLERIC"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_CLERIC");
                }
                else if (txt.StartsWith("STR_FIGHTER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_FIGHTER");
                }
                else if (txt.StartsWith("STR_HENCHMAN"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_HENCHMAN");
                }
                else if (txt.StartsWith("STR_MERCHANT_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_MERCHANT_1");
                }
                else if (txt.StartsWith("STR_MERCHANT_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_MERCHANT_2");
                }
                else if (txt.StartsWith("STR_PALADIN"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_PALADIN");
                }
                else if (txt.StartsWith("STR_PRIEST"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_PRIEST");
                }
                else if (txt.StartsWith("STR_RANGER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_RANGER");
                }
                else if (txt.StartsWith("STR_WARLOCK"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_WARLOCK");
                }
                else if (txt.StartsWith("STR_WARRIOR"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_WARRIOR");
                }
                else if (txt.StartsWith("STR_WIZARD"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_WIZARD");
                }
                else if (txt.StartsWith("STR_INTRO_1"))
                {
                    // The numbered intro keys are tested after the named ones such as
                    // STR_INTRO_BORED. Because matching is by prefix, the digit is the last
                    // character compared and whatever follows it is ignored.
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_1");
                }
                else if (txt.StartsWith("STR_INTRO_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_2");
                }
                else if (txt.StartsWith("STR_INTRO_3"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_3");
                }
                else if (txt.StartsWith("STR_INTRO_4"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_4");
                }
                else if (txt.StartsWith("STR_INTRO_5"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_5");
                }
                else if (txt.StartsWith("STR_INTRO_6"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_6");
                }
                else if (txt.StartsWith("STR_TAUNT_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TAUNT_1");
                }
                else if (txt.StartsWith("STR_WARNING_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_WARNING_1");
                }
                else if (txt.StartsWith("STR_ATTACK_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_1");
                }
                else if (txt.StartsWith("STR_ATTACK_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_2");
                }
                else if (txt.StartsWith("STR_ATTACK_3"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_3");
                }
                else if (txt.StartsWith("STR_ATTACK_4"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_4");
                }
                else if (txt.StartsWith("STR_ATTACK_5"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_5");
                }
                else if (txt.StartsWith("STR_ATTACK_6"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_6");
                }
                else if (txt.StartsWith("STR_ATTACK_7"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_7");
                }
                else if (txt.StartsWith("STR_ATTACK_8"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_8");
                }
                else if (txt.StartsWith("STR_FUBAR") && !txt.StartsWith("STR_FUBAR_SOUL_MATE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_FUBAR");
                }
                else if (txt.StartsWith("STR_ASK_MASTER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_MASTER");
                }
                else if (txt.StartsWith("STR_TELL_YOU_CANT"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TELL_YOU_CANT");
                }
                else if (txt.StartsWith("STR_INTIMIDATE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTIMIDATE");
                }
                else if (txt.StartsWith("STR_PERSUADE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_PERSUADE");
                }
                else if (txt.StartsWith("STR_INTRO_SCARED"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_SCARED");
                }
                else if (txt.StartsWith("STR_INTRO_SMITTEN"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_SMITTEN");
                }
                else if (txt.StartsWith("STR_BREAK_UP_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_BREAK_UP_1");
                }
                else if (txt.StartsWith("STR_BREAK_UP_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_BREAK_UP_2");
                }
                else if (txt.StartsWith("STR_INTRO_SOUL_MATE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_SOUL_MATE");
                }
                else if (txt.StartsWith("STR_ATTACK_SOUL_MATE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ATTACK_SOUL_MATE");
                }
                else if (txt.StartsWith("STR_FUBAR_SOUL_MATE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_FUBAR_SOUL_MATE");
                }
                else if (txt.StartsWith("STR_ASK_TRICKS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_TRICKS");
                }
                else if (txt.StartsWith("STR_ASK_MOVES"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_MOVES");
                }
                else if (txt.StartsWith("STR_SHOW_WARES"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_SHOW_WARES");
                }
                else if (txt.StartsWith("STR_IDENTIFY"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_IDENTIFY");
                }
                else if (txt.StartsWith("STR_TELL_PERHAPS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TELL_PERHAPS");
                }
                else if (txt.StartsWith("STR_INTRO_TRICKS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_TRICKS");
                }
                else if (txt.StartsWith("STR_INTRO_MOVES"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_MOVES");
                }
                else if (txt.StartsWith("STR_ASK_SPELLS_1"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_SPELLS_1");
                }
                else if (txt.StartsWith("STR_ASK_SPELLS_2"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_SPELLS_2");
                }
                else if (txt.StartsWith("STR_TELL_SPELLS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TELL_SPELLS");
                }
                else if (txt.StartsWith("STR_ASK_TEACH_OTHER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ASK_TEACH_OTHER");
                }
                else if (txt.StartsWith("STR_INTRO_LESSON"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_LESSON");
                }
                else if (txt.StartsWith("STR_INTRO_READY"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_READY");
                }
                else if (txt.StartsWith("STR_INTRO_GO_AWAY"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_INTRO_GO_AWAY");
                }
                else if (txt.StartsWith("STR_CONFIRM"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_CONFIRM");
                }
                else if (txt.StartsWith("STR_YES_PLEASE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_YES_PLEASE");
                }
                else if (txt.StartsWith("STR_NO_THANKS"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_NO_THANKS");
                }
                else if (txt.StartsWith("STR_YES"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_YES");
                }
                else if (txt.StartsWith("STR_NO"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_NO");
                }
                else if (txt.StartsWith("STR_OF_COURSE"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_OF_COURSE");
                }
                else if (txt.StartsWith("STR_ALLRIGHT"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_ALLRIGHT");
                }
                else if (txt.StartsWith("STR_CERTAINLY"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_CERTAINLY");
                }
                else if (txt.StartsWith("STR_WHATEVER"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_WHATEVER");
                }
                else if (txt.StartsWith("STR_RETHINK"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_RETHINK");
                }
                else if (txt.StartsWith("STR_TEACH_TALENT"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TEACH_TALENT");
                }
                else if (txt.StartsWith("STR_TEACH_SPELL"))
                {
                    txt = Localization.getString(StrCat.DialogueWindow, "STR_TEACH_SPELL");
                }
                else if (txt.StartsWith("STR_ASK_TEACH_TALENT_"))
                {
                    // Talent-teaching titles carry a numeric index after the 21-character prefix
                    // STR_ASK_TEACH_TALENT_, and only lengths 22 and 23, that is one or two
                    // digits, are parsed. STR_ASK_TEACH_TALENT_7 gives index 7 and the talent
                    // whose bit is BitDefines.BITSL[7]. Any other length, or an index outside 0 to
                    // Talents.ENTRIES - 1, leaves the raw key as the text.
                    if (txt.Length == 22 || txt.Length == 23)
                    {
                        try
                        {
                            // int.Parse throws on a non-digit suffix. The empty catch keeps the
                            // unparsed title rather than letting the exception break the whole
                            // dialogue.
                            int index = int.Parse(txt.Substring(21));
                            if (index >= 0 && index < Talents.ENTRIES)
                            {
                                txt = Localization.getString(StrCat.DialogueWindow, "I would like to learn this '%s'.", Talents.getLocalizedName(BitDefines.BITSL[index]));
                            }
                        }
                        catch (Exception) { /* do nothing */ }
                    }
                }
                else if (txt.StartsWith("STR_ASK_TEACH_SPELL_"))
                {
                    // Same scheme for spells, with the 20-character prefix STR_ASK_TEACH_SPELL_:
                    // STR_ASK_TEACH_SPELL_12 reads index 12 and is checked against Spells.ENTRIES
                    // before its localized name is used.
                    if (txt.Length == 21 || txt.Length == 22)
                    {
                        try
                        {
                            int index = int.Parse(txt.Substring(20));
                            if (index >= 0 && index < Spells.ENTRIES)
                            {
                                txt = Localization.getString(StrCat.DialogueWindow, "Can you teach me this '%s' spell?", Spells.getLocalizedName(BitDefines.BITSL[index]));
                            }
                        }
                        catch (Exception) { /* do nothing */ }
                    }
                }
                else if (txt.StartsWith("STR_BUY"))
                {
                    // The purchase is carried out here, at parse time, so whichever caller parses
                    // a STR_BUY string performs it. The payload starts at index 8, after STR_BUY
                    // and one separator character, and the last character is dropped: a title such
                    // as STR_BUY(Rope,25) leaves Rope,25.
                    try
                    {
                        string[] vars = txt.Substring(8, txt.Length - 9).Split(',');
                        // Exactly two comma-separated fields are accepted, so the item name itself
                        // cannot contain a comma. With any other count txt stays the raw title,
                        // since this branch has no else.
                        if (vars != null && vars.Length == 2)
                        {
                            // The item is looked up by name among the seller's own items, which is
                            // why parseString takes the creature. A missing item or a price of 0
                            // or less gives STR_BUY_ERROR, and a price that fails int.Parse lands
                            // in the catch with the same text.
                            Item item = creature.getItemArray().getFirstItem(vars[0], false);
                            int price = int.Parse(vars[1]);
                            if (item != null && price > 0)
                            {
                                // Gold is removed first, and only when removeGoldCoins reports
                                // success. Then the spend is counted, the item moves from seller
                                // to player and is identified, and if the player's inventory
                                // refuses it, checkWaterAndAddItem places it at the player's
                                // square instead.
                                if (Singletons.player.getItemArray().removeGoldCoins(price))
                                {
                                    Statistics.inc(Statistic.GOLD_SPENT, price);
                                    SoundDefines.playSound(Sound.UseCoins, null, null);
                                    creature.removeItem(item);
                                    Actions.identifyItem(Singletons.player, item);
                                    if (!Singletons.player.getItemArray().addItem(item))
                                    {
                                        Actions.checkWaterAndAddItem(item, Singletons.player.getX(), Singletons.player.getY(), null);
                                    }
                                    txt = Localization.getString(StrCat.DialogueWindow, "STR_BUY_SUCCESS", item.getLocalizedName().ToLower());
                                }
                                else
                                {
                                    // A failed payment leaves both inventories unchanged, and the
                                    // refusal text names the item.
                                    txt = Localization.getString(StrCat.DialogueWindow, "STR_BUY_FAILURE", item.getTheName(false));
                                }
                            }
                            else
                            {
                                txt = Localization.getString(StrCat.DialogueWindow, "STR_BUY_ERROR");
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception turns into the generic error text instead of propagating.
                        // For example, a bare STR_BUY has length 7, so Substring(8, -2) throws.
                        txt = Localization.getString(StrCat.DialogueWindow, "STR_BUY_ERROR");
                    }
                }
                // Placeholder replacement runs on every result, localized or raw, and
                // string.Replace swaps every occurrence of a token, not only the first.
                if (txt.IndexOf("STR_PLAYER") >= 0)
                {
                    txt = txt.Replace("STR_PLAYER", Singletons.player.getName());
                }
                if (txt.IndexOf("STR_ALIAS") >= 0)
                {
                    // STR_ALIAS follows the player's sex, choosing between the female and male
                    // alias strings. STR_MAN and the pronoun tokens below follow the sex of the
                    // creature being spoken to.
                    string alias = Singletons.player.isFemale() ? Localization.getString(StrCat.DialogueWindow, "STR_FEMALE_ALIAS") : Localization.getString(StrCat.DialogueWindow, "STR_MALE_ALIAS");
                    txt = txt.Replace("STR_ALIAS", alias);
                }
                if (txt.IndexOf("STR_NAME") >= 0)
                {
                    // STR_NAME and the pronoun tokens read the creature parameter, so they
                    // describe whoever is being spoken to, not the player.
                    txt = txt.Replace("STR_NAME", creature.getLocalizedName());
                }
                if (txt.IndexOf("STR_MAN") >= 0)
                {
                    string man = creature.isFemale() ? Localization.getString(StrCat.DialogueWindow, "STR_WOMAN") : Localization.getString(StrCat.DialogueWindow, "STR_MAN");
                    txt = txt.Replace("STR_MAN", man);
                }
                // STR_HIMSELF contains STR_HIM, so it must be replaced before the STR_HIM step. In
                // the other order, STR_HIMSELF would become the short pronoun followed by SELF.
                if (txt.IndexOf("STR_HIMSELF") >= 0)
                {
                    string himself = creature.isFemale() ? Localization.getString(StrCat.Grammar, Localization.PRONOUN_herself) : Localization.getString(StrCat.Grammar, Localization.PRONOUN_himself);
                    txt = txt.Replace("STR_HIMSELF", himself);
                }
                if (txt.IndexOf("STR_HIM") >= 0)
                {
                    string him = creature.isFemale() ? Localization.getString(StrCat.Grammar, Localization.PRONOUN_her) : Localization.getString(StrCat.Grammar, Localization.PRONOUN_him);
                    txt = txt.Replace("STR_HIM", him);
                }
                if (txt.IndexOf("STR_HIS") >= 0)
                {
                    string his = creature.isFemale() ? Localization.getString(StrCat.Grammar, Localization.PRONOUN_hers) : Localization.getString(StrCat.Grammar, Localization.PRONOUN_his);
                    txt = txt.Replace("STR_HIS", his);
                }
                // STR_MASTER names the creature listed as friend 0 of the speaker. An unknown
                // human master that has a dialogue first receives a random alias and is marked
                // known, so naming it here also introduces it.
                if (txt.IndexOf("STR_MASTER") >= 0)
                {
                    string mst = null;
                    // With no friend 0, the generic localized STR_MASTER text is used. When friend
                    // 0 exists but does not resolve to a Human, mst stays null, and string.Replace
                    // with a null replacement removes the token from the text.
                    if ((creature.getFriend(0) != null))
                    {
                        Creature master = Singletons.area.getCreature(creature.getFriend(0));
                        if (master != null && master is Human)
                        {
                            if (!master.isKnown() && master.getDialogue() != null)
                            {
                                master.getDialogue().setAlias(Human.getRandomName(master.isFemale()));
                                master.setKnown(true);
                            }
                            mst = master.getLocalizedName();
                        }
                    }
                    else
                    {
                        mst = Localization.getString(StrCat.DialogueWindow, "STR_MASTER");
                    }
                    txt = txt.Replace("STR_MASTER", mst);
                }
                return txt;
            }
            return "null";
        }

        /**
         * Returns whether the dialogue is visible or not.
         * @return true if shown, false otherwise
         */
        public bool isShown()
        {
            return shown;
        }

        /**
         * Returns the dialogue mode.
         * @return the mode
         */
        public DialogueMode getMode()
        {
            return mode;
        }

        /**
         * Returns the current tutorial message, or UNDEFINED if none.
         * @return the tutorial message
         */
        public Tutorial getTutorial()
        {
            return tutorial;
        }

        /**
         * Returns the creature being conversated with.
         * @return the creature
         */
        public Creature getCreature()
        {
            return creature;
        }

        /**
         * Returns a list of all the known dialogue results.
         * @return the list of dialogue results
         */
        public static List<string> getResultStrings()
        {
            // Builds the list of result names, headed by a "(Clear)" entry, that can be assigned
            // to a dialogue node; the names match the results handled in showDialogue and
            // handleEnterButton.
            List<string> results = new List<string>();
            results.Add("(Clear)");
            results.Add("SET_KNOWN");
            results.Add("SET_ENEMY");
            results.Add("SET_FRIEND");
            results.Add("INTIMIDATE");
            results.Add("PERSUADE");
            results.Add("SHOW_WARES");
            results.Add("IDENTIFY");
            results.Add("ABORT_QUEST");
            results.Add("FINISH_QUEST");
            results.Add("CLOSE_DIALOGUE");
            results.Add("SET_TCG_1");
            results.Add("SET_TCG_2");
            results.Add("GIVE_RUNE_STONE");
            // These results are listed only when running inside the Unity editor;
            // handleEnterButton acts on them in any build.
            if (Application.isEditor)
            {
                results.Add("SET_FIRST_WISH");
                results.Add("SET_SECOND_WISH");
                results.Add("SET_THIRD_WISH");
                results.Add("SET_THREE_WISHES");
                results.Add("SET_DWARFAGEDDON");
                results.Add("SET_FINAL_PHASE_2");
                results.Add("SET_FINAL_PHASE_3");
                results.Add("SET_FINAL_PHASE_4");
                results.Add("SET_CRUEL");
                results.Add("SET_FAIR");
                results.Add("SET_GENTLE");
                results.Add("SET_VERDICT");
                results.Add("STEAL_RING_1");
                results.Add("STEAL_RING_2");
                results.Add("SET_INFORMED");
                results.Add("TAKE_CONTRACT");
                results.Add("RETURN_CONTRACT");
                results.Add("TELEPORT_AWAY");
            }
            // One LEARN_ entry is added per talent, then per spell, from the same arrays that
            // showDialogue and handleEnterButton scan with EndsWith. A name added to TALENTS or
            // SPELLS therefore becomes both listable and learnable, provided its index matches its
            // bit in BitDefines.BITSL.
            for (int i = 0; i < TALENTS.Length; i++)
            {
                results.Add("LEARN_" + TALENTS[i]);
            }
            for (int i = 0; i < SPELLS.Length; i++)
            {
                results.Add("LEARN_" + SPELLS[i]);
            }
            return results;
        }

        /**
         * Shows the window.
         */
        private void show()
        {
            // Every call resets the panel to an empty state: the pointer is hidden with choice 0,
            // all portraits, texts and the close button are hidden, and dataNodes is cleared. The
            // caller then turns on only what its mode needs, and the cleared nodes keep
            // handleEnterButton from reading a reply left from an earlier screen.
            setPointer(0);
            creatureAnim.setVisible(false);
            portraits.setVisible(false);
            textArea.setVisible(false);
            for (int i = 0; i < LINES; i++)
            {
                textAnims[i].setVisible(false);
            }
            for (int i = 0; i < dataNodes.Length; i++)
            {
                dataNodes[i] = null;
            }
            closeButton.setVisible(false);

            // The slide-in runs only when the window is not already shown. Re-showing while
            // visible, as when a dialogue moves to its next node or a tutorial chains to the next
            // one, just swaps the content in place with no sound.
            if (!shown)
            {
                shown = true;
                mover.stop();
                mover.clearMutations();
                if (Singletons.RETINA)
                {
                    // Four linear steps: drop from above the screen to 24 below the target in 300,
                    // bounce up to 12 above it in 100, down to 6 below in 50, then settle on showY
                    // in 50. Both the offsets and the start height are the normal-scale values
                    // times 1.5, to match the scaled panel.
                    mover.addMutation(new Mutation(300, new Position(getX(), (int)(-getHeight() * 1.5f)), new Position(getX(), showY + 24), Mutation.Movement.Linear));
                    mover.addMutation(new Mutation(100, new Position(getX(), showY + 24), new Position(getX(), showY - 12), Mutation.Movement.Linear));
                    mover.addMutation(new Mutation(50, new Position(getX(), showY - 12), new Position(getX(), showY + 6), Mutation.Movement.Linear));
                    mover.addMutation(new Mutation(50, new Position(getX(), showY + 6), new Position(getX(), showY), Mutation.Movement.Linear));
                }
                else
                {
                    // Same bounce path at normal scale, from -height through showY + 16, showY - 8
                    // and showY + 4 to showY. With showY 20 the window passes 36, 12 and 24 and
                    // stops at 20.
                    mover.addMutation(new Mutation(300, new Position(getX(), -getHeight()), new Position(getX(), showY + 16), Mutation.Movement.Linear));
                    mover.addMutation(new Mutation(100, new Position(getX(), showY + 16), new Position(getX(), showY - 8), Mutation.Movement.Linear));
                    mover.addMutation(new Mutation(50, new Position(getX(), showY - 8), new Position(getX(), showY + 4), Mutation.Movement.Linear));
                    mover.addMutation(new Mutation(50, new Position(getX(), showY + 4), new Position(getX(), showY), Mutation.Movement.Linear));
                }
                // The window must be made visible before the mover starts, because handleAnimEvent
                // is the only place here that hides it again, after a slide-out.
                setVisible(true);
                mover.start();
                SoundDefines.playSound(Sound.ShowWindow, null, null);
            }
        }

        /**
         * Hides the window.
         */
        public void hide()
        {
            // Only a shown window animates out, so repeated calls do nothing after the first and
            // the hide sound plays once.
            if (shown)
            {
                shown = false;
                mover.stop();
                mover.clearMutations();
                if (Singletons.RETINA)
                {
                    // A single 150-long linear move from showY to the off-screen height. When it
                    // ends, handleAnimEvent finds the window at or above -height and makes it
                    // invisible.
                    mover.addMutation(new Mutation(150, new Position(getX(), showY), new Position(getX(), (int)(-getHeight() * 1.5f)), Mutation.Movement.Linear));
                }
                else
                {
                    mover.addMutation(new Mutation(150, new Position(getX(), showY), new Position(getX(), -getHeight()), Mutation.Movement.Linear));
                }
                mover.start();
                SoundDefines.playSound(Sound.HideWindow, null, null);
                // The button highlights set by showTutorial are all cleared here, whatever the
                // mode, so a highlight lasts only while its hint is on screen.
                Singletons.gameScreen.setMoveButtonHilite(false);
                Singletons.gameScreen.setRestButtonHilite(false);
                Singletons.spellbookWindow.setCastButtonHilite(false);
                Singletons.inventoryWindow.setEquipButtonHilite(false);
                Singletons.combatLog.setChatButtonHilite(false);
                // Focus returns to the game screen except after death, whose own path hides the
                // window without this method. Only creature conversations then call
                // GameLogic.skipTurn(0); tutorials and verdicts close without it.
                if (mode != DialogueMode.Death && Singletons.gameScreen.isVisible())
                {
                    AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
                    if (mode == DialogueMode.Dialogue)
                    {
                        GameLogic.skipTurn(0);
                    }
                }
            }
        }

        /**
         * Shows the given tutorial message, unless it has already been
         * completed, and highlights the button it refers to.
         * @param tutorial the tutorial message to show
         */
        public void showTutorial(Tutorial tutorial)
        {
            // The tutorial is marked completed before it is shown, so each hint appears at most
            // once, even if the player never presses Okay.
            if (!Achievements.isCompleted(tutorial))
            {
                Achievements.setCompleted(tutorial, true);
                mode = DialogueMode.Tutorial;
                this.tutorial = tutorial;

                // Tutorials have no conversation partner. creature is cleared so that nothing in
                // this window acts on a creature left from an earlier dialogue.
                creature = null;
                show();
                portraits.setImageIndex(0, 0, 0);
                portraits.setVisible(true);
                textArea.setText(Achievements.getTutorialDesc(tutorial), WRAP_WIDTH);
                textArea.setVisible(true);
                closeButton.setText(Localization.getString(StrCat.Buttons, "Okay"));
                closeButton.setVisible(true);

                // Focus goes to the Okay button. Its action event runs handleEscapeButton, which
                // in tutorial mode chains to the next hint or hides the window.
                AnimObject.gfx.requestFocus(closeButton);
                // Each pair of related hints highlights one shared on-screen button, and hide()
                // clears all of these highlights together.
                if (tutorial == Tutorial.MOVE_BUTTONS || tutorial == Tutorial.USE_BUTTON)
                {
                    Singletons.gameScreen.setMoveButtonHilite(true);
                }
                else if (tutorial == Tutorial.REST_BUTTON || tutorial == Tutorial.USE_ENTRANCES)
                {
                    Singletons.gameScreen.setRestButtonHilite(true);
                }
                else if (tutorial == Tutorial.USE_TALENTS || tutorial == Tutorial.CAST_SPELLS)
                {
                    Singletons.spellbookWindow.setCastButtonHilite(true);
                }
                else if (tutorial == Tutorial.LOOT_BUTTON || tutorial == Tutorial.EQUIP_BUTTON)
                {
                    // On mobile the loot or equip hint also marks the equip, drop and sort hints
                    // completed, so those later hints never appear there.
                    if (Singletons.MOBILE)
                    {
                        Achievements.setCompleted(Tutorial.EQUIP_BUTTON, true);
                        Achievements.setCompleted(Tutorial.DROP_BUTTON, true);
                        Achievements.setCompleted(Tutorial.SORT_BUTTON, true);
                    }
                    Singletons.inventoryWindow.setEquipButtonHilite(true);
                }
                if (tutorial == Tutorial.CHAT_BUTTON)
                {
                    Singletons.combatLog.setChatButtonHilite(true);
                }
            }
        }

        /**
         * Shows dialogue with the given creature, if it has a dialogue.
         * @param creature the creature to interact with
         */
        public void showDialogue(Creature creature)
        {
            // Nothing happens for a null creature or one without a dialogue. mode, tutorial and
            // creature are set before the XML checks, so a dialogue with no data or no entry still
            // switches the window into dialogue mode without showing anything.
            if (creature != null && creature.getDialogue() != null)
            {
                mode = DialogueMode.Dialogue;
                tutorial = Tutorial.UNDEFINED;
                this.creature = creature;
                Dialogue dialogue = creature.getDialogue();
                XMLTree tree = dialogue.getData();
                if (tree != null && tree.getRoot() != null)
                {
                    string entry = dialogue.getEntry();
                    if (entry != null)
                    {
                        // show() runs once an entry string exists and before the id lookup, so the
                        // panel is reset and, if hidden, slid in before its lines are filled.
                        show();
                        XMLNode entryNode = tree.getRoot().findChildByAttribute("id", entry);
                        if (entryNode != null)
                        {
                            string title = entryNode.getAttribute("title");
                            textAnims[0].setText(parseString(title, creature), 0);
                            textAnims[0].setVisible(true);
                            dataNodes[0] = entryNode;
                            // This local counter, starting at 1, is the next free reply line. It
                            // hides the field of the same name within this method; the field is
                            // left as show() set it.
                            int shown = 1;
                            XMLNode node = entryNode.getChild();
                            // Children are walked with getChild and getNext for countChildren
                            // steps. Each child is one candidate reply, and node advances to the
                            // next sibling whether or not the reply is displayed.
                            int children = entryNode.countChildren();
                            for (int i = 0; i < children; i++)
                            {
                                // A reply is withheld by setting txt to null. Its colour defaults
                                // to the description colour and is changed below for special
                                // results, which later decides the pointer frame in setPointer.
                                string txt = parseString(node.getAttribute("title"), creature);
                                Color32 color = ColorDefines.DESC;
                                string next = node.getAttribute("next");
                                string result = node.getAttribute("result");
                                // The link into the fourth_wish_0 node is withdrawn once the
                                // DWARFAGEDDON challenge is completed, which the SET_DWARFAGEDDON
                                // result in handleEnterButton does. Because this is the first
                                // branch, a node with that next value skips every result check
                                // below.
                                if (next != null && next.CompareTo("fourth_wish_0") == 0)
                                {
                                    if (Achievements.isCompleted(Challenge.DWARFAGEDDON))
                                    {
                                        txt = null;
                                    }
                                }
                                else if (result != null && result.Length > 0)
                                {
                                    if (result.CompareTo("SET_ENEMY") == 0)
                                    {
                                        // Hostile and friendly results are only coloured red or
                                        // green here; they stay selectable and are acted on in
                                        // handleEnterButton.
                                        color = ColorDefines.RED;
                                    }
                                    else if (result.CompareTo("SET_FRIEND") == 0)
                                    {
                                        color = ColorDefines.GREEN;
                                    }
                                    else if (result.CompareTo("INTIMIDATE") == 0)
                                    {
                                        // The intimidation reply appears only for a male player
                                        // talking to a female creature, and only when the player's
                                        // modified strength reaches the threshold: 10 by default
                                        // or the node's threshold attribute, lowered by 2 with
                                        // gift 256L. With threshold 13 and that gift, strength 11
                                        // shows the line in the ENCHANT colour, while strength 10
                                        // hides it.
                                        int threshold = 10;
                                        if (node.getAttribute("threshold") != null)
                                        {
                                            threshold = node.getIntAttribute("threshold");
                                        }
                                        if (Singletons.player.hasGift(256L))
                                        {
                                            threshold -= 2;
                                        }
                                        if (creature.isFemale() && Singletons.player.isMale() && Singletons.player.getModifiedStrength() >= threshold)
                                        {
                                            color = ColorDefines.ENCHANT;
                                        }
                                        else
                                        {
                                            txt = null;
                                        }
                                    }
                                    else if (result.CompareTo("PERSUADE") == 0)
                                    {
                                        // Mirror rule for persuasion: a female player, a male
                                        // creature, and modified charisma at or above the
                                        // threshold. The default is again 10, lowered by 2 with
                                        // the gift tested here, which is a different value from
                                        // the intimidation one.
                                        int threshold = 10;
                                        if (node.getAttribute("threshold") != null)
                                        {
                                            threshold = node.getIntAttribute("threshold");
                                        }
                                        if (Singletons.player.hasGift(274877906944L))
                                        {
                                            threshold -= 2;
                                        }
                                        if (creature.isMale() && Singletons.player.isFemale() && Singletons.player.getModifiedCharisma() >= threshold)
                                        {
                                            color = ColorDefines.ENCHANT;
                                        }
                                        else
                                        {
                                            txt = null;
                                        }
                                    }
                                    else if (result.CompareTo("SET_FIRST_WISH") == 0)
                                    {
                                        // Each wish reply disappears once its game event is
                                        // completed, and the matching result handler sets that
                                        // event, so each wish can be chosen once.
                                        if (Singletons.player.isCompleted(Player.GameEvent.FIRST_WISH))
                                        {
                                            txt = null;
                                        }
                                    }
                                    else if (result.CompareTo("SET_SECOND_WISH") == 0)
                                    {
                                        if (Singletons.player.isCompleted(Player.GameEvent.SECOND_WISH))
                                        {
                                            txt = null;
                                        }
                                    }
                                    else if (result.CompareTo("SET_THIRD_WISH") == 0)
                                    {
                                        if (Singletons.player.isCompleted(Player.GameEvent.THIRD_WISH))
                                        {
                                            txt = null;
                                        }
                                    }
                                    else if (result.StartsWith("LEARN_"))
                                    {
                                        // The talent or spell is found from the suffix of the
                                        // result name. LEARN_DUAL_WIELD ends with DUAL_WIELD,
                                        // which is at index 19 of TALENTS, so talent becomes
                                        // BitDefines.BITSL[19]. Talents are searched first and
                                        // spells only when no talent matched, and the first
                                        // matching array entry wins.
                                        long talent = 0;
                                        long spell = 0;
                                        for (int j = 0; j < TALENTS.Length; j++)
                                        {
                                            if (result.EndsWith(TALENTS[j]))
                                            {
                                                talent = BitDefines.BITSL[j];
                                                break;
                                            }
                                        }
                                        if (talent == 0)
                                        {
                                            for (int j = 0; j < SPELLS.Length; j++)
                                            {
                                                if (result.EndsWith(SPELLS[j]))
                                                {
                                                    spell = BitDefines.BITSL[j];
                                                    break;
                                                }
                                            }
                                        }
                                        if (talent > 0)
                                        {
                                            if (Singletons.player.isTalentKnown(talent))
                                            {
                                                txt = Localization.getString(StrCat.DialogueWindow, "You already know %s.", Talents.getLowerCaseName(talent));
                                                Singletons.combatLog.reprintln(txt);
                                                textAnims[0].setText(txt, 0);
                                                txt = null;
                                            }
                                            else if (Singletons.player.getNumberOfKnownTalents() >= Singletons.player.getTalentChoices())
                                            {
                                                txt = Localization.getString(StrCat.DialogueWindow, "You can't learn more talents at the moment.");
                                                Singletons.combatLog.reprintln(txt);
                                                textAnims[0].setText(txt, 0);
                                                txt = null;
                                            }
                                        }
                                        // Spells have only the already-known check; no count limit
                                        // applies to them here.
                                        if (spell > 0 && Singletons.player.isSpellKnown(spell))
                                        {
                                            txt = Localization.getString(StrCat.DialogueWindow, "You already know %s.", Spells.getLowerCaseName(spell));
                                            Singletons.combatLog.reprintln(txt);
                                            textAnims[0].setText(txt, 0);
                                            txt = null;
                                        }
                                    }
                                }
                                if (txt != null && shown < LINES)
                                {
                                    tintColors[shown] = color;
                                    textAnims[shown].setTintColor(color);
                                    textAnims[shown].setText(txt, 0);
                                    textAnims[shown].setVisible(true);
                                    dataNodes[shown] = node;
                                    shown++;
                                }
                                node = node.getNext();
                            }
                            // The pointer starts on the first reply when at least one is shown.
                            // Otherwise it stays hidden with choice 0, as show() left it, and
                            // Enter then does nothing.
                            if (shown > 1)
                            {
                                setPointer(1);
                            }
                            // When the player talks to itself, as in showExitPrompt, the fixed
                            // player portrait is used and no close button is shown; Escape and the
                            // replies remain.
                            if (creature == Singletons.player)
                            {
                                portraits.setImageIndex(0, 0, 0);
                                portraits.setVisible(true);
                            }
                            else if (creature == Illusion.EVIL_GENIE)
                            {
                                // The genie uses the fixed portrait at index 0 instead of a
                                // CreatureAnim but, unlike the player case, keeps a Close button.
                                portraits.setImageIndex(0, 0, 0);
                                portraits.setVisible(true);
                                closeButton.setText(Localization.getString(StrCat.Buttons, "Close"));
                                closeButton.setVisible(true);
                            }
                            else
                            {
                                // Any other creature is drawn by creatureAnim and gets the Close
                                // button. Its action leads to handleEscapeButton, which stores the
                                // outro entry before hiding.
                                creatureAnim.setCreature(creature);
                                creatureAnim.setVisible(true);
                                closeButton.setText(Localization.getString(StrCat.Buttons, "Close"));
                                closeButton.setVisible(true);
                            }
                            // children counts every child node, including replies filtered out
                            // above. So the window takes keyboard and gamepad focus whenever the
                            // entry has any child, and only an entry without children gives focus
                            // straight to the close button.
                            if (children > 0)
                            {   // listen for keyboard/gamepad input
                                AnimObject.gfx.requestFocus(this);
                            }
                            else
                            {   // only the close button is available
                                AnimObject.gfx.requestFocus(closeButton);
                            }
                        }
                    }
                }
            }
        }

        /**
         * Shows a dialogue for prompting the player that he has to exit the
         * quest right away.
         */
        public void showExitPrompt()
        {
            // Replaces the player's current dialogue with the sideQuestExitPrompt data starting at
            // its intro node. showDialogue then takes the player branch: fixed portrait and no
            // close button.
            Singletons.player.setDialogue(new Dialogue("sideQuestExitPrompt"));
            Singletons.player.getDialogue().setEntry("intro");
            showDialogue(Singletons.player);
        }

        /**
         * Shows a dialogue with the outcome of the game.
         */
        public void showVerdict()
        {
            // Verdict mode shows wrapped text only, with no close button and no focus request, and
            // handleEscapeButton does nothing in this mode.
            mode = DialogueMode.Verdict;
            tutorial = Tutorial.UNDEFINED;

            creature = null;
            // The title word depends on the player's sex. It is passed with the player's name and
            // verdict title as the three format arguments of DLG_FINAL_VERDICT.
            string title = Singletons.player.isFemale() ? Localization.getString(StrCat.CreatureNames, "Queen") : Localization.getString(StrCat.CreatureNames, "King");
            string txt = Localization.getString(StrCat.DialogueWindow, Localization.DLG_FINAL_VERDICT, title, Singletons.player.getName(), Singletons.player.getVerdictTitle());
            show();
            portraits.setImageIndex(0, 0, 0);
            portraits.setVisible(true);
            textArea.setText(txt, WRAP_WIDTH);
            textArea.setVisible(true);
        }

        /**
         * Shows a dialogue with the verdict of not being tough enough for the game.
         */
        public void showDeath()
        {
            // Death mode stays up until the Okay button is used. Its escape handling then removes
            // the window at once, without the slide-out, and reports the death to the client.
            mode = DialogueMode.Death;
            tutorial = Tutorial.UNDEFINED;

            creature = null;
            // The greeting and the rounds remark are joined by a single space.
            string txt = Localization.getString(StrCat.DialogueWindow, Localization.DLG_DEATH_GREETING) + " ";
            // The closing remark is picked by powers of ten of the turns played. 2500 turns fall
            // into the >= 1000 bucket and give DLG_ROUNDS_PLAYED_2, 100000 or more give
            // DLG_ROUNDS_PLAYED_0, and anything under 10 gives DLG_ROUNDS_PLAYED_5.
            int turns = Statistics.get(Statistic.TURNS_PLAYED);
            if (turns >= 100000)
            {
                txt += Localization.getString(StrCat.DialogueWindow, Localization.DLG_ROUNDS_PLAYED_0);
            }
            else if (turns >= 10000)
            {
                txt += Localization.getString(StrCat.DialogueWindow, Localization.DLG_ROUNDS_PLAYED_1);
            }
            else if (turns >= 1000)
            {
                txt += Localization.getString(StrCat.DialogueWindow, Localization.DLG_ROUNDS_PLAYED_2);
            }
            else if (turns >= 100)
            {
                txt += Localization.getString(StrCat.DialogueWindow, Localization.DLG_ROUNDS_PLAYED_3);
            }
            else if (turns >= 10)
            {
                txt += Localization.getString(StrCat.DialogueWindow, Localization.DLG_ROUNDS_PLAYED_4);
            }
            else
            {
                txt += Localization.getString(StrCat.DialogueWindow, Localization.DLG_ROUNDS_PLAYED_5);
            }
            show();
            portraits.setImageIndex(1, 0, 0);
            portraits.setVisible(true);
            textArea.setText(txt, WRAP_WIDTH);
            textArea.setVisible(true);
            closeButton.setText(Localization.getString(StrCat.Buttons, "Okay"));
            closeButton.setVisible(true);

            AnimObject.gfx.requestFocus(closeButton);
        }

        /**
         * Sets the position of the text pointer, or hides it if choice is out
         * of range.
         * @param choice the index of the dialogue line
         */
        private void setPointer(int choice)
        {
            if (choice > 0 && choice < LINES)
            {
                if (textAnims[choice].isVisible())
                {
                    // POINTER_Y lies 7 pixels below each line's text top: choice 2 puts the
                    // pointer at 27 + 2 x 38 = 103, against the line's y of 96.
                    pointer.setY(POINTER_Y + choice * LINE_HEIGHT);
                    // The frame follows the line's tint: 1 for red enemy results, 2 for green
                    // friend results, 3 for the enchant colour of intimidate and persuade, and 0
                    // for anything else. These are the unpressed frames; the mouse handler adds
                    // getHrzImageCount to show the pressed form.
                    Color32 c = tintColors[choice];
                    if (c.Equals(ColorDefines.RED))
                    {
                        pointer.setImageIndex(1, 0, 0);
                    }
                    else if (c.Equals(ColorDefines.GREEN))
                    {
                        pointer.setImageIndex(2, 0, 0);
                    }
                    else if (c.Equals(ColorDefines.ENCHANT))
                    {
                        pointer.setImageIndex(3, 0, 0);
                    }
                    else
                    {
                        pointer.setImageIndex(0, 0, 0);
                    }
                    pointer.setVisible(true);
                    this.choice = choice;
                }
            }
            else
            {
                pointer.setVisible(false);
                this.choice = 0;
            }
        }

        /**
         * Moves the text pointer up or down.
         * @param dy direction: +1 for down, -1 for up
         */
        private void movePointer(int dy)
        {
            int newChoice = choice + dy;
            if (newChoice > 0 && newChoice < LINES)
            {
                if (textAnims[newChoice].isVisible())
                {
                    SoundDefines.playDefaultTypeSound();
                    setPointer(newChoice);
                }
            }
        }

        /**
         * Handles the escape key event.
         */
        private void handleEscapeButton()
        {
            switch (mode)
            {
                case DialogueMode.Tutorial:
                    // Closing a tutorial shows the next one from Achievements.getNextTutorial in
                    // the already open window, or hides the window when that returns UNDEFINED.
                    Tutorial tut = Achievements.getNextTutorial(tutorial);
                    if (tut != Tutorial.UNDEFINED)
                    {
                        showTutorial(tut);
                    }
                    else
                    {
                        hide();
                    }
                    break;
                case DialogueMode.Dialogue:
                    // Leaving a conversation moves the dialogue's entry to the node named by the
                    // title of the outro node, if a node with that id exists. The next
                    // conversation with this creature then opens there rather than where this one
                    // started.
                    Dialogue dialogue = creature.getDialogue();
                    XMLTree tree = dialogue.getData();
                    if (tree != null && tree.getRoot() != null)
                    {
                        XMLNode node = tree.getRoot().findChildByAttribute("id", "outro");
                        if (node != null)
                        {
                            string outro = node.getAttribute("title");
                            if (outro != null && tree.getRoot().findChildByAttribute("id", outro) != null)
                            {
                                dialogue.setEntry(outro);
                            }
                        }
                    }
                    // One creature, matched by the exact name string compared here, turns hostile
                    // toward the player when its conversation is left, and its entry moves to
                    // set_enemy if the dialogue has such a node.
                    if (creature.getName().CompareTo("Dreadlord Nabon") == 0)
                    {   // specifically for this creature
                        creature.addEnemy(Singletons.player);
                        if (creature.getDialogue().contains("set_enemy"))
                        {
                            creature.getDialogue().setEntry("set_enemy");
                        }
                    }
                    hide();
                    break;
                case DialogueMode.Death:
                    // Death does not go through hide(). The window vanishes at once with no slide
                    // or sound, so shown has to be cleared here by hand; then the combat log
                    // history is closed and the client receives PlayerDied.
                    shown = false;
                    setVisible(false);
                    Singletons.combatLog.hideHistory();
                    Singletons.client.handleGUIEvent(GUIEvent.PlayerDied);
                    if (SoundDefines.isBloodyClub())
                    {
                        SoundDefines.playSound(Sound.FpsVoiceGameOver, null, null);
                    }
                    break;
                case DialogueMode.Verdict:
                    // The verdict screen ignores Escape and the close action.
                    break;
            }
        }

        /**
         * Handles the enter key event.
         */
        private void handleEnterButton()
        {
            // Acts only on the selected reply. choice 0 means nothing is selected, and a hidden
            // line, as after a reply without next, blocks a second selection.
            if (choice > 0 && choice < LINES)
            {
                if (textAnims[choice].isVisible())
                {
                    // The XML node stored for this line supplies the result name and the title,
                    // response, success, failure, next, threshold and difficulty attributes used
                    // below.
                    XMLNode node = dataNodes[choice];
                    SoundDefines.playDefaultClickSound();
                    string result = node.getAttribute("result");
                    // Intimidation gets its own path only while the sex condition from
                    // showDialogue still holds. Otherwise the reply falls into the generic branch
                    // further down, where INTIMIDATE matches none of the named results.
                    if (result != null && result.CompareTo("INTIMIDATE") == 0 && Singletons.player.isMale() && creature.isFemale())
                    {
                        Singletons.combatLog.println("$6- " + parseString(node.getAttribute("title"), creature), false);
                        // The threshold is worked out exactly as in showDialogue, so the stat
                        // check is repeated in case strength changed since the list was drawn. If
                        // it now fails, only the title has been logged and the window stays as it
                        // is.
                        int threshold = 10;
                        if (node.getAttribute("threshold") != null)
                        {
                            threshold = node.getIntAttribute("threshold");
                        }
                        if (Singletons.player.hasGift(256L))
                        {
                            threshold -= 2;
                        }
                        if (Singletons.player.getModifiedStrength() >= threshold)
                        {
                            // The roll's difficulty is 12 by default or the node's difficulty
                            // attribute, and the same gift that lowered the threshold lowers it by
                            // another 2: difficulty 14 with the gift is rolled as 12.
                            int difficulty = 12;
                            if (node.getAttribute("difficulty") != null)
                            {
                                difficulty = node.getIntAttribute("difficulty");
                            }
                            if (Singletons.player.hasGift(256L))
                            {
                                difficulty -= 2;
                            }
                            if (Dice.isSuccess(Dice.intimidateCheck(Singletons.player, difficulty)))
                            {
                                // The field is restored from a local copy after changeAllegiance,
                                // so the steps that follow act on the creature that was won over.
                                // Its items are then made static and the node's success text is
                                // logged.
                                Creature talker = creature;
                                creature.changeAllegiance(Singletons.player);
                                creature = talker;
                                creature.setAllItemsStatic();
                                string success = parseString(node.getAttribute("success"), creature);
                                Singletons.combatLog.println("- " + success, false);
                                // With a next node, the entry moves there and showDialogue refills
                                // the panel, but hide() follows at once. In effect the new entry
                                // is kept for the next conversation while the window slides out.
                                string next = node.getAttribute("next");
                                if (next != null && next.Length > 0)
                                {
                                    creature.getDialogue().setEntry(next);
                                    showDialogue(creature);
                                }
                                hide();
                                return;
                            }
                            else
                            {
                                // A failed roll logs the failure text and makes the creature an
                                // enemy of the player; the dialogue entry is not changed.
                                string failure = parseString(node.getAttribute("failure"), creature);
                                Singletons.combatLog.println("- " + failure, false);
                                creature.addEnemy(Singletons.player);
                                hide();
                                return;
                            }
                        }
                    }
                    else if (result != null && result.CompareTo("PERSUADE") == 0 && Singletons.player.isFemale() && creature.isMale())
                    {
                        // Persuasion follows the same steps as intimidation, using charisma, the
                        // opposite sexes, its own gift value and Dice.persuadeCheck for the roll.
                        Singletons.combatLog.println("$6- " + parseString(node.getAttribute("title"), creature), false);
                        int threshold = 10;
                        if (node.getAttribute("threshold") != null)
                        {
                            threshold = node.getIntAttribute("threshold");
                        }
                        if (Singletons.player.hasGift(274877906944L))
                        {
                            threshold -= 2;
                        }
                        if (Singletons.player.getModifiedCharisma() >= threshold)
                        {
                            int difficulty = 12;
                            if (node.getAttribute("difficulty") != null)
                            {
                                difficulty = node.getIntAttribute("difficulty");
                            }
                            if (Singletons.player.hasGift(274877906944L))
                            {
                                difficulty -= 2;
                            }
                            if (Dice.isSuccess(Dice.persuadeCheck(Singletons.player, difficulty)))
                            {
                                Creature talker = creature;
                                creature.changeAllegiance(Singletons.player);
                                creature = talker;
                                creature.setAllItemsStatic();
                                string success = parseString(node.getAttribute("success"), creature);
                                Singletons.combatLog.println("- " + success, false);
                                string next = node.getAttribute("next");
                                if (next != null && next.Length > 0)
                                {
                                    creature.getDialogue().setEntry(next);
                                    showDialogue(creature);
                                }
                                hide();
                                return;
                            }
                            else
                            {
                                string failure = parseString(node.getAttribute("failure"), creature);
                                Singletons.combatLog.println("- " + failure, false);
                                creature.addEnemy(Singletons.player);
                                hide();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // SET_KNOWN gives the creature a random alias when it is unknown or has no
                        // alias. This happens before the title and response are parsed, so their
                        // placeholders are filled after the alias and known flag are set.
                        if (result != null && result.CompareTo("SET_KNOWN") == 0)
                        {
                            if (!creature.isKnown() || creature.getDialogue().getAlias() == null)
                            {
                                string alias = Human.getRandomName(creature.isFemale());
                                creature.getDialogue().setAlias(alias);
                                creature.setKnown(true);
                            }
                        }
                        // Both the chosen reply, parsed again from its node, and the creature's
                        // response go to the combat log.
                        Singletons.combatLog.println("$6- " + parseString(node.getAttribute("title"), creature), false);
                        string response = parseString(node.getAttribute("response"), creature);
                        Singletons.combatLog.println("- " + response, false);
                        for (int i = 1; i < LINES; i++)
                        {
                            textAnims[i].setVisible(false);
                        }
                        string next = node.getAttribute("next");
                        if (next != null && next.Length > 0)
                        {
                            creature.getDialogue().setEntry(next);
                            showDialogue(creature);
                        }
                        else
                        {
                            pointer.setVisible(false);
                        }
                        textAnims[0].setText(response, 0);
                        // Result handlers run after the next node has been shown. Most end with
                        // hide() and return; those that only return, or that fall through to the
                        // end, leave the window open on the new node.
                        if (result != null && result.Length > 0)
                        {
                            if (result.CompareTo("SHOW_WARES") == 0)
                            {
                                // Opens the loot window on the creature's location and closes the
                                // dialogue.
                                Singletons.lootWindow.show(creature.getLocation());
                                hide();
                                return;
                            }
                            else if (result.CompareTo("IDENTIFY") == 0)
                            {
                                // Opens the inventory in identify mode and closes the dialogue.
                                Singletons.inventoryWindow.toggleShown(InventoryMode.Identify);
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_ENEMY") == 0)
                            {
                                // Adds the player as an enemy and, if the dialogue has a set_enemy
                                // node, makes it the entry for the next conversation.
                                creature.addEnemy(Singletons.player);
                                if (creature.getDialogue().contains("set_enemy"))
                                {
                                    creature.getDialogue().setEntry("set_enemy");
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("ABORT_QUEST") == 0)
                            {
                                // ABORT_QUEST and FINISH_QUEST differ only in the failed flag
                                // passed to finishQuest; the panel is hidden after the area or
                                // town change that finishQuest makes.
                                finishQuest(true);
                                hide();
                                return;
                            }
                            else if (result.CompareTo("FINISH_QUEST") == 0)
                            {
                                finishQuest(false);
                                hide();
                                return;
                            }
                            else if (result.CompareTo("CLOSE_DIALOGUE") == 0)
                            {
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_TCG_1") == 0)
                            {
                                // The album's sub-type works as a stage counter advanced one step
                                // per result: SET_TCG_1 moves 1 to 2 and SET_TCG_2 moves 2 to 3.
                                // An album at any other stage, or no album at all, is left
                                // unchanged.
                                Item item = Singletons.player.getItemArray().getFirstItem("Tragical Album", false);
                                if (item != null && item.getSubType() == 1)
                                {
                                    item.setSubType(2);
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_TCG_2") == 0)
                            {
                                Item item = Singletons.player.getItemArray().getFirstItem("Tragical Album", false);
                                if (item != null && item.getSubType() == 2)
                                {
                                    item.setSubType(3);
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("GIVE_RUNE_STONE") == 0)
                            {
                                // Gives a Rune Stone, placed on the player's square when the
                                // inventory refuses it. This result neither hides nor returns, so
                                // the window stays on the next node.
                                Item runestone = Item.createItem("Rune Stone");
                                if (!Singletons.player.getItemArray().addItem(runestone))
                                {
                                    Singletons.area.addItem(runestone, Singletons.player.getX(), Singletons.player.getY());
                                }
                            }
                            else if (result.CompareTo("SET_FIRST_WISH") == 0)
                            {   // Grant player's first wish. What will it be...
                                // Every wish result reads the genie's first item and does nothing
                                // unless that item is a Wand. The wish's game event is set first,
                                // which removes its reply from later showDialogue lists.
                                Item wand = Illusion.EVIL_GENIE.getItemArray().getItem(0);
                                if (wand != null && wand is Wand)
                                {
                                    Singletons.player.setCompleted(Player.GameEvent.FIRST_WISH, true);
                                    Wand wanddyWand = (Wand)wand;
                                    // A blessed wand is only unblessed and yields 50 coin stacks,
                                    // so it survives for another wish. Otherwise a cursed wand
                                    // surrounds the player with giant rats and a plain one yields
                                    // 30 stacks, and either way the wand is then destroyed.
                                    if (wanddyWand.isBlessed())
                                    {
                                        wanddyWand.setBlessed(false);
                                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer blessed.", wanddyWand.getTheName(true)), false);
                                        summonCoins(50);
                                    }
                                    else
                                    {
                                        if (wanddyWand.isCursed())
                                        {
                                            // A rat is placed on every location within radius 2
                                            // that getLocationsWithinRadius returns, each with a
                                            // summon effect; with no locations, only the log line
                                            // is printed.
                                            List<Location> locs = Singletons.area.getLocationsWithinRadius(Singletons.player.getX(), Singletons.player.getY(), 2, false, false);
                                            if (locs != null && locs.Count > 0)
                                            {
                                                for (int i = 0; i < locs.Count; i++)
                                                {
                                                    Location loc = locs[i];
                                                    Creature c = Creature.createNamedCreature("Giant rat", true);
                                                    if (c != null)
                                                    {
                                                        Singletons.area.addCreature(c, loc.x, loc.y);
                                                        ParticleEffects.showSpellEffect(134217728L, loc.x, loc.y, false);
                                                    }
                                                }
                                            }
                                            Singletons.combatLog.println(Localization.getString(StrCat.DialogueWindow, Localization.DLG_FIRST_WISH), false);
                                        }
                                        else
                                        {
                                            summonCoins(30);
                                        }
                                        destroyWand(wanddyWand);
                                    }
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_SECOND_WISH") == 0)
                            {   // Grant player's second wish. What will it be...
                                Item wand = Illusion.EVIL_GENIE.getItemArray().getItem(0);
                                if (wand != null && wand is Wand)
                                {
                                    Singletons.player.setCompleted(Player.GameEvent.SECOND_WISH, true);
                                    Wand wanddyWand = (Wand)wand;
                                    if (wanddyWand.isBlessed())
                                    {
                                        wanddyWand.setBlessed(false);
                                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer blessed.", wanddyWand.getTheName(true)), false);
                                        // The second summon is tried only if the first succeeded,
                                        // and the wish text is logged only when both Wizards
                                        // arrived.
                                        if (summonFriend("Wizard") && summonFriend("Wizard"))
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.DialogueWindow, Localization.DLG_SECOND_WISH), false);
                                        }
                                    }
                                    else
                                    {
                                        // An unblessed wand summons one companion, a Giant snail
                                        // if cursed or a Wizard otherwise, before being destroyed.
                                        // summonFriend gives every creature it creates the
                                        // soul-mate dialogue.
                                        if (wanddyWand.isCursed())
                                        {
                                            summonFriend("Giant snail");
                                        }
                                        else
                                        {
                                            summonFriend("Wizard");
                                        }
                                        destroyWand(wanddyWand);
                                    }
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_THIRD_WISH") == 0)
                            {   // Grant player's third wish. What will it be...
                                Item wand = Illusion.EVIL_GENIE.getItemArray().getItem(0);
                                if (wand != null && wand is Wand)
                                {
                                    Singletons.player.setCompleted(Player.GameEvent.THIRD_WISH, true);
                                    Wand wanddyWand = (Wand)wand;
                                    // The third wish logs DLG_THIRD_WISH and shows the miscast
                                    // effect whatever the wand's state. Only a cursed, unblessed
                                    // wand also gives the player a brown cloak, and only an
                                    // unblessed wand is destroyed.
                                    if (wanddyWand.isBlessed())
                                    {
                                        wanddyWand.setBlessed(false);
                                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer blessed.", wanddyWand.getTheName(true)), false);
                                    }
                                    else
                                    {
                                        if (wanddyWand.isCursed())
                                        {   // brown cloak
                                            Singletons.player.setCloaked(true);
                                            Singletons.player.setCloakColor(CloakColor.Brown);
                                        }
                                        destroyWand(wanddyWand);
                                    }
                                    Singletons.combatLog.println(Localization.getString(StrCat.DialogueWindow, Localization.DLG_THIRD_WISH), false);
                                    ParticleEffects.showMiscastEffect(Singletons.player.getX(), Singletons.player.getY(), 0);
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_THREE_WISHES") == 0)
                            {
                                // Unlike the single wishes, this result sets no game event. One
                                // creature appears on a random location within radius 2: a Troll
                                // for a cursed wand, a Loot hoarder otherwise. A blessed wand is
                                // unblessed and kept; any other is destroyed.
                                Item wand = Illusion.EVIL_GENIE.getItemArray().getItem(0);
                                if (wand != null && wand is Wand)
                                {
                                    Wand wanddyWand = (Wand)wand;
                                    List<Location> locs = Singletons.area.getLocationsWithinRadius(Singletons.player.getX(), Singletons.player.getY(), 2, false, false);
                                    if (locs.Count > 0)
                                    {
                                        Location loc = locs[RNG.random(locs.Count)];
                                        Creature c = null;
                                        if (wanddyWand.isCursed())
                                        {
                                            c = Creature.createNamedCreature("Troll", true);
                                        }
                                        else
                                        {
                                            c = Creature.createNamedCreature("Loot hoarder", true);
                                        }
                                        if (c != null)
                                        {
                                            Singletons.area.addCreature(c, loc.x, loc.y);
                                            ParticleEffects.showSpellEffect(134217728L, loc.x, loc.y, false);
                                        }
                                    }
                                    if (wanddyWand.isBlessed())
                                    {
                                        wanddyWand.setBlessed(false);
                                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer blessed.", wanddyWand.getTheName(true)), false);
                                    }
                                    else
                                    {
                                        destroyWand(wanddyWand);
                                    }
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_DWARFAGEDDON") == 0)
                            {   // Grant player's dwarfaggedon. Will there be runes?
                                // Completing the DWARFAGEDDON challenge also withdraws the
                                // fourth_wish_0 link in showDialogue. The wand is destroyed first,
                                // but its flags are still read from the object afterwards: 6 runes
                                // when blessed, 1 when cursed, 3 otherwise.
                                Item wand = Illusion.EVIL_GENIE.getItemArray().getItem(0);
                                if (wand != null && wand is Wand)
                                {
                                    Achievements.setCompleted(Challenge.DWARFAGEDDON, true, true);
                                    Wand wanddyWand = (Wand)wand;
                                    destroyWand(wanddyWand);
                                    if (wanddyWand.isBlessed())
                                    {
                                        summonRunes(6);
                                    }
                                    else if (wanddyWand.isCursed())
                                    {
                                        summonRunes(1);
                                    }
                                    else
                                    {
                                        summonRunes(3);
                                    }
                                }
                                hide();
                                return;
                            }
                            else if (result.CompareTo("SET_FINAL_PHASE_2") == 0)
                            {
                                // Each final phase runs only when the previous phase is completed
                                // and its own is not, so choosing the reply again does nothing.
                                // All three phases leave the window open and only move focus to
                                // the close button.
                                if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_1) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_2))
                                {
                                    Singletons.player.setCompleted(Player.GameEvent.FINAL_PHASE_2, true);
                                    Amulet amulet = (Amulet)Item.createItem("Amulet of Necromancy", true);
                                    // Creatures are scanned from the last index down, so removing
                                    // one during the loop does not change the index of any
                                    // creature still to be visited.
                                    for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
                                    {
                                        Creature c = Singletons.area.getCreature(i);
                                        if (c.isDead() && c is Human)
                                        {
                                            // Dead humans at least 16 rows from the top and bottom
                                            // map edges, on a square with no creature, are hit
                                            // with the new Amulet of Necromancy on the king's
                                            // behalf; those nearer the edges or under another
                                            // creature are removed. On an area 60 rows high, only
                                            // rows 16 to 43 qualify.
                                            if (c.getY() >= 16 && c.getY() < (Singletons.area.getHeight() - 16) && Singletons.area.getCreature(c.getX(), c.getY()) == null)
                                            {
                                                Amulets.handleAmuletHit(Singletons.king, amulet, c.getX(), c.getY());
                                            }
                                            else
                                            {
                                                Singletons.area.removeCreature(c);
                                            }
                                        }
                                    }
                                    // A Pillar at (15, 19) with sub-type 7 is switched to 8, and
                                    // the named creature appears on it. The sub-type changes only
                                    // when the creature was created, and any other tile skips the
                                    // step.
                                    Tile tile = Singletons.area.getTile(15, 19);
                                    if (tile is Pillar && tile.getSubType() == 7)
                                    {
                                        Creature c = Creature.createNamedCreature("Indivis the Fair", false);
                                        if (c != null)
                                        {
                                            tile.setSubType(8);
                                            Singletons.area.addCreature(c, 15, 19);
                                            ParticleEffects.showSpellEffect(2251799813685248L, 15, 19, false);
                                        }
                                    }
                                    // The repaint, the undead sound and the hero save happen only
                                    // inside the guarded block, so a repeated choice changes
                                    // nothing.
                                    Singletons.areaAnim.repaint();
                                    SoundDefines.playSound(Sound.SpawnUndead, null, null);
                                    Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
                                }
                                AnimObject.gfx.requestFocus(closeButton);
                                return;
                            }
                            else if (result.CompareTo("SET_FINAL_PHASE_3") == 0)
                            {
                                if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_2) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3))
                                {
                                    // Effect 57 is removed from the player if present, and its
                                    // removal text is logged.
                                    Effect effect = Singletons.player.getEffects().findEffect(57);
                                    if (effect != null)
                                    {
                                        Singletons.combatLog.println(Effects.getRemoveString(Singletons.player, effect.getType()), false);
                                        Singletons.player.getEffects().removeEffect(effect);
                                    }
                                    Singletons.player.setCompleted(Player.GameEvent.FINAL_PHASE_3, true);
                                    // Not being in dingbat form at this point records
                                    // BATMAN_ROYALE_FAILED, which phase 4 checks, so the challenge
                                    // needs that form at both phase 3 and phase 4.
                                    if (!Singletons.player.isDingbatForm())
                                    {
                                        Singletons.player.setCompleted(Player.GameEvent.BATMAN_ROYALE_FAILED, true);
                                    }
                                    // Dead undead are removed together with every item on their
                                    // square, again scanning backwards.
                                    for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
                                    {
                                        Creature c = Singletons.area.getCreature(i);
                                        if (c.isDead() && c is Undead)
                                        {
                                            int x = c.getX();
                                            int y = c.getY();
                                            ParticleEffects.showBloodSplash(x, y);
                                            Singletons.area.removeCreature(c);
                                            Singletons.area.removeAllItems(x, y);
                                        }
                                    }
                                    // The king and escort appear only if the area has a third
                                    // spawn location. Knights stand one column left and right of
                                    // the spawn, 8 and 4 rows below; archmages stand at 6 and 2
                                    // rows below. Spawn (20, 10) puts knights on (19, 18), (21,
                                    // 18), (19, 14), (21, 14) and archmages on (19, 16), (21, 16),
                                    // (19, 12), (21, 12), each made the king's friend.
                                    Location spawn = Singletons.area.getSpawnLocation(SpawnType.Third);
                                    if (spawn != null)
                                    {
                                        Singletons.area.addCreature(Singletons.king, spawn.x, spawn.y);
                                        Location[] knightLocs = new Location[] { new Location(spawn.x-1, spawn.y+8), new Location(spawn.x+1, spawn.y+8), 
                                            new Location(spawn.x-1, spawn.y+4), new Location(spawn.x+1, spawn.y+4) };
                                        Location[] wizardLocs = new Location[] { new Location(spawn.x-1, spawn.y+6), new Location(spawn.x+1, spawn.y+6), 
                                            new Location(spawn.x-1, spawn.y+2), new Location(spawn.x+1, spawn.y+2) };
                                        for (int i = 0; i < knightLocs.Length; i++)
                                        {
                                            Creature knight = Creature.createNamedCreature("Knight", true);
                                            if (knight != null)
                                            {
                                                Singletons.area.addCreature(knight, knightLocs[i].x, knightLocs[i].y);
                                                Singletons.king.addFriend(knight);
                                            }
                                        }
                                        for (int i = 0; i < wizardLocs.Length; i++)
                                        {
                                            Creature wizard = Creature.createNamedCreature("Archmage", true);
                                            if (wizard != null)
                                            {
                                                Singletons.area.addCreature(wizard, wizardLocs[i].x, wizardLocs[i].y);
                                                Singletons.king.addFriend(wizard);
                                            }
                                        }
                                    }
                                    Singletons.areaAnim.repaint();
                                    SoundDefines.playSound(Sound.UseStairs, null, null);
                                    Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
                                }
                                AnimObject.gfx.requestFocus(closeButton);
                                return;
                            }
                            else if (result.CompareTo("SET_FINAL_PHASE_4") == 0)
                            {   // success
                                if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
                                {
                                    // Music stops, the king's square is cleared of tiles and given
                                    // SFXTile(0), whose prefab is updated only after it is placed,
                                    // and then the screen's music resumes with the victory sound.
                                    SoundDefines.stopMusic();
                                    Singletons.player.setCompleted(Player.GameEvent.FINAL_PHASE_4, true);
                                    // BATMAN_ROYALE is awarded only when the player is in dingbat
                                    // form now and phase 3 did not record a failure.
                                    if (Singletons.player.isDingbatForm() && !Singletons.player.isCompleted(Player.GameEvent.BATMAN_ROYALE_FAILED))
                                    {
                                        Achievements.setCompleted(Challenge.BATMAN_ROYALE, true, true);
                                    }
                                    SFXTile stair = new SFXTile(0);
                                    Singletons.area.removeAllTiles(Singletons.king.getX(), Singletons.king.getY());
                                    Singletons.area.addTile(stair, Singletons.king.getX(), Singletons.king.getY(), false);
                                    stair.updatePrefab();
                                    SoundDefines.playMusic(Singletons.gameScreen.getCurrentMusic());
                                    SoundDefines.playVictorySound();
                                    // Outside heroic mode, every living Human whose localized name
                                    // is Knight or Archmage receives status effect 47, with the
                                    // arguments 6000 and 5 and the player's id.
                                    if (!Singletons.isHeroic())
                                    {
                                        for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
                                        {
                                            Creature c = Singletons.area.getCreature(i);
                                            if (!c.isDead() && c is Human)
                                            {
                                                string name = c.getLocalizedName();
                                                if (name != null)
                                                {
                                                    if (name.CompareTo("Knight") == 0 || name.CompareTo("Archmage") == 0)
                                                    {
                                                        c.getEffects().addStatusEffect(47, 6000, 5, Singletons.player.getID(), false);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // PlayerWon is sent last, after the map and the escort have
                                    // been updated.
                                    Singletons.client.handleGUIEvent(GUIEvent.PlayerWon);
                                }
                                AnimObject.gfx.requestFocus(closeButton);
                                return;
                            }
                            else if (result.CompareTo("SET_CRUEL") == 0)
                            {   // verdicts
                                // Each verdict sets its game event, then passes input event 17
                                // with the result name to processInputEvent. The window is neither
                                // hidden nor refocused here.
                                Singletons.player.setCompleted(Player.GameEvent.CRUEL, true);
                                processInputEvent(17, "SET_CRUEL", false);
                                return;
                            }
                            else if (result.CompareTo("SET_FAIR") == 0)
                            {
                                Singletons.player.setCompleted(Player.GameEvent.FAIR, true);
                                processInputEvent(17, "SET_FAIR", false);
                                return;
                            }
                            else if (result.CompareTo("SET_GENTLE") == 0)
                            {
                                Singletons.player.setCompleted(Player.GameEvent.GENTLE, true);
                                processInputEvent(17, "SET_GENTLE", false);
                                return;
                            }
                            else if (result.CompareTo("SET_VERDICT") == 0)
                            {
                                Singletons.player.setCompleted(Player.GameEvent.VERDICT, true);
                                processInputEvent(17, "SET_VERDICT", false);
                                return;
                            }
                            else if (result.CompareTo("STEAL_RING_1") == 0)
                            {
                                // The equipped item in slot 7 (slot 8 for STEAL_RING_2) is taken
                                // from the player and added to the speaker's items. Whether or not
                                // it was taken, the window stays on the next node.
                                Item ring = Singletons.player.getEquippedItem(7);
                                if (ring != null && Singletons.player.removeItem(ring))
                                {
                                    creature.getItemArray().addItem(ring);
                                    return;
                                }
                            }
                            else if (result.CompareTo("STEAL_RING_2") == 0)
                            {
                                Item ring = Singletons.player.getEquippedItem(8);
                                if (ring != null && Singletons.player.removeItem(ring))
                                {
                                    creature.getItemArray().addItem(ring);
                                    return;
                                }
                            }
                            else if (result.CompareTo("SET_INFORMED") == 0)
                            {
                                // Acts only while the game screen is visible: status effect 71 is
                                // added unless DWARFAGEDDON is completed, and the YOUNG_ADVENTURER
                                // heritage is marked. On any other screen this result does
                                // nothing.
                                if (Singletons.gameScreen.isVisible())
                                {
                                    if (!Achievements.isCompleted(Challenge.DWARFAGEDDON))
                                    {
                                        Singletons.player.getEffects().addStatusEffect(71, 6000, 5, null, false);
                                    }
                                    Achievements.setCompleted(Heritage.YOUNG_ADVENTURER, true, true);
                                    return;
                                }
                            }
                            else if (result.CompareTo("TAKE_CONTRACT") == 0)
                            {
                                // Gives an Unsigned Contract, placed through checkWaterAndAddItem
                                // at the player's square when addItem refuses it, then closes the
                                // window.
                                Item contract = Item.createItem("Unsigned Contract", true);
                                if (!Singletons.player.getItemArray().addItem(contract))
                                {
                                    Actions.checkWaterAndAddItem(contract, Singletons.player.getX(), Singletons.player.getY(), Singletons.player);
                                }
                                SoundDefines.playLootSound(contract);
                                hide();
                                return;
                            }
                            else if (result.CompareTo("RETURN_CONTRACT") == 0)
                            {
                                // A Signed Contract is swapped for a Strange Device and the
                                // BEST_DEAL_EVER heritage, and the window stays open. Without one,
                                // any Unsigned Contract is taken back, the speaker's parting line
                                // is logged, it vanishes, and the encounter ends the same way as
                                // TELEPORT_AWAY.
                                Item contract = Singletons.player.getItemArray().getFirstItem("Signed Contract", false);
                                if (contract != null)
                                {   // great success
                                    Singletons.player.getItemArray().removeItem(contract);
                                    Item reward = Item.createItem("Strange Device", true);
                                    Singletons.player.getItemArray().addItem(reward);
                                    SoundDefines.playLootSound(reward);
                                    Achievements.setCompleted(Heritage.BEST_DEAL_EVER, true, true);
                                }
                                else
                                {
                                    contract = Singletons.player.getItemArray().getFirstItem("Unsigned Contract", false);
                                    if (contract != null)
                                    {
                                        Singletons.player.getItemArray().removeItem(contract);
                                    }
                                    Singletons.combatLog.println("$6- " + Localization.getString(StrCat.DialogueWindow, "You didn't sign it. Now I have to make the deal with your child instead."), false);
                                    ParticleEffects.showSpellEffect(33554432L, creature.getX(), creature.getY(), false);
                                    Singletons.area.removeCreature(creature);
                                    hide();
                                    Singletons.player.setCompleted(Player.GameEvent.SALESMAN_FINISHED, true);
                                    Singletons.player.setEncounterModifier(0);
                                    Singletons.gameScreen.finishAction();
                                    SoundDefines.playSound(Sound.UseStairs, null, null);
                                    return;
                                }
                            }
                            else if (result.CompareTo("TELEPORT_AWAY") == 0)
                            {
                                // The speaker disappears with an effect and the window closes.
                                // SALESMAN_FINISHED is then set and the encounter modifier reset
                                // to 0 before the game screen's action is finished.
                                ParticleEffects.showSpellEffect(33554432L, creature.getX(), creature.getY(), false);
                                Singletons.area.removeCreature(creature);
                                hide();
                                Singletons.player.setCompleted(Player.GameEvent.SALESMAN_FINISHED, true);
                                Singletons.player.setEncounterModifier(0);
                                Singletons.gameScreen.finishAction();
                                SoundDefines.playSound(Sound.UseStairs, null, null);
                                return;
                            }
                            else if (result.StartsWith("LEARN_"))
                            {
                                // Uses the same suffix lookup as showDialogue, which already
                                // withheld this reply if the talent or spell was known or no
                                // talent choice was left. A talent is set known; a spell sets both
                                // its tome and the spell known and plays the spell's own effect,
                                // using the spell bit as the effect id.
                                long talent = 0;
                                long spell = 0;
                                for (int i = 0; i < TALENTS.Length; i++)
                                {
                                    if (result.EndsWith(TALENTS[i]))
                                    {
                                        talent = BitDefines.BITSL[i];
                                        break;
                                    }
                                }
                                if (talent == 0)
                                {
                                    for (int i = 0; i < SPELLS.Length; i++)
                                    {
                                        if (result.EndsWith(SPELLS[i]))
                                        {
                                            spell = BitDefines.BITSL[i];
                                            break;
                                        }
                                    }
                                }
                                if (talent > 0)
                                {
                                    Singletons.player.setTalentKnown(talent, true);
                                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.SpellLogs, "You have learned a new talent."), false);
                                    SoundDefines.playSound(Sound.TalentGained, null, null);
                                }
                                else if (spell > 0)
                                {
                                    Singletons.player.setTomeKnown(spell, true);
                                    Singletons.player.setSpellKnown(spell, true);
                                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.SpellLogs, "You learn how to cast %s.", Spells.getLowerCaseName(spell)), false);
                                    ParticleEffects.showSpellEffect(spell, Singletons.player.getX(), Singletons.player.getY(), false);
                                }
                                // Any LEARN_ result closes the window, even one whose name matched
                                // neither array.
                                hide();
                            }
                        }
                    }
                }
            }
        }

        /**
         * Handles an animation event.
         * @param e the event
         */
        public void handleAnimEvent(AnimEvent e)
        {
            // Only the end of the show/hide mutator matters, and only when it left the window at
            // or above its negative height, which is where hide() sends it. The end of a slide-in
            // at showY leaves the window visible.
            if (e.getID() == AnimEvent.ANIM_ENDED)
            {
                if (e.getMutator() == mover && getY() <= -getHeight())
                {   // hide not shown window
                    setVisible(false);
                }
            }
        }

        /**
         * Handles an input event.
         * @param e the event
         */
        public override void handleInputEvent(InputEvent e)
        {
            // Events come from two sources. The close button's events cover focus, its click, and
            // key presses while it holds focus; the window's own events cover dialogue navigation
            // and mouse picks.
            if (e.getSource() == closeButton)
            {
                if (e.getID() == InputEvent.FOCUS_LOST)
                {
                    // In tutorial and death mode the close button is the only control, so when it
                    // loses focus the pending focus request is cancelled to let key events reach
                    // the main container. In other modes the request is cancelled only when this
                    // window and the close button are both not the current requester.
                    if (shown && closeButton.isVisible() && (mode == DialogueMode.Tutorial || mode == DialogueMode.Death))
                    {   // toss focus up to main container to listen for key events
                        AnimObject.gfx.cancelFocusRequest();
                    }
                    else if (shown && closeButton.isVisible() && AnimObject.gfx.getFocusRequester() != this && AnimObject.gfx.getFocusRequester() != closeButton)
                    {   // if unmapping window, cancel the focus request
                        AnimObject.gfx.cancelFocusRequest();
                    }
                }
                else if (e.getID() == InputEvent.ACTION_EVENT)
                {
                    // A click on the button carries no text and counts as Escape. A focus
                    // traversal action counts only when its text is FOCUS_TRAVERSE_ESCAPE.
                    if (e.getText() != null)
                    {
                        if (e.getText().CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
                        {
                            handleEscapeButton();
                        }
                    }
                    else
                    {
                        handleEscapeButton();
                    }
                }
                else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
                {
                    KeyConfig.Key key = KeyConfig.getKey(e.getKey().keyCode);
                    // The secondary use key toggles the combat log history on the first press
                    // only, ignoring held-down repeats. While the history is open, the movement
                    // keys scroll it by line, by page, or to either end.
                    if (key == KeyConfig.Key.Sec_Use && e.getID() == InputEvent.KEY_PRESSED)
                    {
                        if (Singletons.combatLog.isHistoryShown())
                        {
                            Singletons.combatLog.hideHistory();
                        }
                        else
                        {
                            Singletons.combatLog.showHistory();
                        }
                    }
                    else if (Singletons.combatLog.isHistoryShown())
                    {
                        switch (key)
                        {
                            case KeyConfig.Key.Move_N:
                                Singletons.combatLog.handleKeyUp();
                                break;
                            case KeyConfig.Key.Move_S:
                                Singletons.combatLog.handleKeyDown();
                                break;
                            case KeyConfig.Key.Move_NE:
                                Singletons.combatLog.handlePageUp();
                                break;
                            case KeyConfig.Key.Move_SE:
                                Singletons.combatLog.handlePageDown();
                                break;
                            case KeyConfig.Key.Move_NW:
                                Singletons.combatLog.handleHomeKey();
                                break;
                            case KeyConfig.Key.Move_SW:
                                Singletons.combatLog.handleEndKey();
                                break;
                        }
                    }
                }
            }
            else if (e.getSource() == this)
            {
                int x = e.getX();
                int y = e.getY();
                int line = 0;
                if (x >= POINTER_X && x < 820 && y >= 58 && y < 58 + (LINES - 1) * LINE_HEIGHT)
                {
                    line = (y - 58) / LINE_HEIGHT + 1;
                }
                switch (e.getID())
                {
                    case InputEvent.KEY_PRESSED:
                    case InputEvent.KEY_HELD_DOWN:
                        KeyCode key = e.getKey().keyCode;
                        KeyConfig.Key rogueKey = KeyConfig.getKey(key);
                        // Escape and Space are read as raw key codes. The remaining tests below
                        // use the gamepad mapping and the key configuration.
                        if (key == KeyCode.Escape)
                        {
                            handleEscapeButton();
                        }
                        else if (key == KeyCode.Space)
                        {
                            handleEnterButton();
                        }
                        // With a custom gamepad, two configured buttons also confirm and cancel,
                        // checked through Gamepad.getKeyCode.
                        if (gfx.getGamepadType() == GamepadType.Custom)
                        {
                            if (key == Gamepad.getKeyCode(20))
                            {
                                handleEnterButton();
                            }
                            else if (key == Gamepad.getKeyCode(19))
                            {
                                handleEscapeButton();
                            }
                        }
                        // Enter and the north and south movement keys come from the key
                        // configuration, so remapped keys also navigate the replies.
                        if (rogueKey == KeyConfig.Key.Enter)
                        {
                            handleEnterButton();
                        }
                        else if (rogueKey == KeyConfig.Key.Move_N)
                        {
                            movePointer(-1);
                        }
                        else if (rogueKey == KeyConfig.Key.Move_S)
                        {
                            movePointer(1);
                        }
                        break;
                    case InputEvent.MOUSE_PRESSED:
                        // Pressing on a line only switches the pointer to its pressed frame; the
                        // selection is made on release.
                        if (e.getButton() == InputEvent.LEFT_BUTTON && line > 0)
                        {
                            // Only unpressed frames, those below the horizontal frame count, are
                            // shifted, so a second press event cannot push the frame past the
                            // pressed row.
                            if (pointer.getImageIndex() < pointer.getHrzImageCount())
                            {   // colouring the text
                                pointer.setImageIndex(pointer.getImageIndex() + pointer.getHrzImageCount(), 0, 0);
                            }
                            leftPressed = true;
                        }
                        break;
                    case InputEvent.MOUSE_RELEASED:
                        if (e.getButton() == InputEvent.LEFT_BUTTON)
                        {
                            // A release selects only when it is over the line the pointer is on,
                            // which hovering has set. Either way, the pressed frame is reverted
                            // and the press state cleared.
                            if (line == choice)
                            {
                                handleEnterButton();
                            }
                            if (pointer.getImageIndex() >= pointer.getHrzImageCount())
                            {   // uncolouring the text
                                pointer.setImageIndex(pointer.getImageIndex() - pointer.getHrzImageCount(), 0, 0);
                            }
                            leftPressed = false;
                        }
                        break;
                    case InputEvent.MOUSE_MOVED:
                        // Hovering moves the pointer when no button is held. Dragging off the
                        // pointed line cancels the press and reverts the frame before any release.
                        if (!leftPressed && line > 0)
                        {
                            setPointer(line);
                        }
                        else if (leftPressed && line != choice)
                        {   // uncolouring the text if left mouse button dragged out
                            if (pointer.getImageIndex() >= pointer.getHrzImageCount())
                            {
                                pointer.setImageIndex(pointer.getImageIndex() - pointer.getHrzImageCount(), 0, 0);
                            }
                            leftPressed = false;
                        }
                        break;
                    case InputEvent.ARROW_PRESSED:
                    case InputEvent.ARROW_HELD_DOWN:
                        // Arrow buttons 12 and 13 move the pointer up and down, including repeats
                        // while held.
                        if (e.getButton() == 12)
                        {
                            movePointer(-1);
                        }
                        else if (e.getButton() == 13)
                        {
                            movePointer(1);
                        }
                        break;
                    case InputEvent.FOCUS_LOST:
                        // When focus passes to the close button, the selection is cleared. If the
                        // window is shown with its close button and focus goes anywhere other than
                        // this window, the request is cancelled. For a shown instance other than
                        // Singletons.dialogueWindow, losing focus with no new requester cancels
                        // the request; otherwise it hides the window when the game screen is
                        // visible or the player is named [DialogueTester].
                        if (AnimObject.gfx.getFocusRequester() == closeButton)
                        {
                            setPointer(0);
                        }
                        else if (shown && closeButton.isVisible() && AnimObject.gfx.getFocusRequester() != this)
                        {   // if unmapping window, cancel the focus request
                            AnimObject.gfx.cancelFocusRequest();
                        }
                        else if (shown && this != Singletons.dialogueWindow)
                        {
                            if (AnimObject.gfx.getFocusRequester() == null)
                            {   // if unmapping window, cancel the focus request/disable shortcut keys
                                AnimObject.gfx.cancelFocusRequest();
                            }
                            else if (Singletons.gameScreen.isVisible() || Singletons.player.getName().CompareTo("[DialogueTester]") == 0)
                            {
                                hide();
                            }
                        }
                        break;
                }
            }
        }
        
        /**
         * Destroys the passed wand and makes a puff of smoke.
         * @param wand the Wand to destroy
         * @return true if removed
         */
        private bool destroyWand(Wand wand)
        {
            // Succeeds only when the player's removeItem accepts the wand. The miscast puff at the
            // player is shown only then, and the result tells the caller whether it was removed.
            if (wand != null && Singletons.player.removeItem(wand))
            {
                ParticleEffects.showMiscastEffect(Singletons.player.getX(), Singletons.player.getY(), 0);
                return true;
            }
            return false;
        }

        /**
         * Summons a friend adjacent to the player.
         * @param name the name of the creature to create
         * @return true if summoned
         */
        private bool summonFriend(string name)
        {
            if (name != null)
            {
                // Requires a random adjacent location next to the player. The companion is created
                // there as the opposite sex of the player, without a face cover, not hostile, and
                // with the npcHumanSoulMate dialogue.
                Location loc = Singletons.area.getRandomAdjacentLocation(Singletons.player.getX(), Singletons.player.getY(), false);
                if (loc != null)
                {
                    Creature creature = Creature.createNamedCreature(name, true);
                    if (creature != null)
                    {
                        creature.setFemale(!Singletons.player.isFemale());
                        creature.setFaceCover(false);
                        creature.setHostile(false);
                        creature.setDialogue(new Dialogue("npcHumanSoulMate"));
                        // The creature is added to the area before the player's friend and enemy
                        // lists are copied to it, since those calls take the area. It becomes the
                        // player's friend last, then its items are made static.
                        Singletons.area.addCreature(creature, loc.x, loc.y);
                        Singletons.player.copyFriendsToFriend(Singletons.area, creature);
                        Singletons.player.copyEnemiesToFriend(Singletons.area, creature);
                        Singletons.player.addFriend(creature);
                        ParticleEffects.showSpellEffect(134217728L, loc.x, loc.y, false);
                        creature.setAllItemsStatic();
                        return true;
                    }
                }
            }
            return false;
        }

        /**
         * Summons coins within radius 2 from the player
         * @param stacks how many stacks of coins to create
         * @return true if summoned
         */
        private bool summonCoins(int stacks)
        {
            if (stacks > 0)
            {
                // Each stack is one Gold Coin item whose count is a 6D6 roll, 6 to 36 coins,
                // dropped on a randomly picked location within radius 2; picks may repeat. 50
                // stacks average about 50 x 21 = 1050 coins. The two sounds play once for all
                // stacks.
                List<Location> locs = Singletons.area.getLocationsWithinRadius(Singletons.player.getX(), Singletons.player.getY(), 2, true, false);
                if (locs != null && locs.Count > 0)
                {
                    for (int i = 0; i < stacks; i++)
                    {
                        Item coins = Item.createItem("Gold Coin");
                        ((Coin)coins).setItemCount(Dice.roll("6D6"));
                        Location loc = locs[RNG.random(locs.Count)];
                        Actions.checkWaterAndAddItem(coins, loc.x, loc.y, null);
                        ParticleEffects.showPrefab(loc.x, loc.y, 0, PrefabColor.Arcane, PrefabEffect.Blast, Variation.Default, true);
                    }
                    SoundDefines.playSound(Sound.SpellCastBlast, Singletons.player, null);
                    SoundDefines.playSound(Sound.SpellCastEffect, Singletons.player, null);
                    return true;
                }
            }
            return false;
        }

        /**
         * Summons runes within radius 1 from the player
         * @param runes how many runestones to create
         * @return true if summoned
         */
        private bool summonRunes(int runes)
        {
            if (runes > 0)
            {
                // Same scheme within radius 1, each rune being a random item of type Rune; the
                // Death-coloured blast marks each drop point.
                List<Location> locs = Singletons.area.getLocationsWithinRadius(Singletons.player.getX(), Singletons.player.getY(), 1, true, false);
                if (locs != null && locs.Count > 0)
                {
                    for (int i = 0; i < runes; i++)
                    {
                        Item rune = Item.createRandomItem(ItemType.Rune);
                        Location loc = locs[RNG.random(locs.Count)];
                        Actions.checkWaterAndAddItem(rune, loc.x, loc.y, null);
                        ParticleEffects.showPrefab(loc.x, loc.y, 0, PrefabColor.Death, PrefabEffect.Blast, Variation.Default, true);
                    }
                    SoundDefines.playSound(Sound.SpellCastBlast, Singletons.player, null);
                    SoundDefines.playSound(Sound.SpellCastEffect, Singletons.player, null);
                    return true;
                }
            }
            return false;
        }
        
        /**
         * Finishes or aborts a side quest.
         * @param failed true for quest that's aborted
         */
        private void finishQuest(bool failed)
        {
            // Aborting while the Crumbling Abyss statistic is above 0 does not end the quest.
            // Instead the counter goes up and the player is sent down into a newly built level;
            // every other call ends the quest and returns to town.
            if (failed && Statistics.get(Statistic.CRUMBLING_ABYSS) > 0)
            {
                Statistics.inc(Statistic.CRUMBLING_ABYSS, 1);
                int stat = Statistics.get(Statistic.CRUMBLING_ABYSS);
                // The cast requires the player to stand on an Entrance tile; any other tile type
                // makes it throw InvalidCastException. The entrance's stairs flag selects the
                // descent text and is passed to the area builders.
                Entrance entry = (Entrance)Singletons.area.getTile(Singletons.player.getX(), Singletons.player.getY());
                Area newArea = null;
                // From level 30 on, the fixed sideQuestCalfaxx area is loaded. Below that, even
                // levels use a small Custom map and odd ones a small CellMap, both built with the
                // value 2: going from 7 to 8 gives a Custom map, and from 8 to 9 a CellMap.
                if (stat >= 30)
                {
                    newArea = MapUtils.loadCustomArea("sideQuestCalfaxx", entry.isStairs(), false);
                }
                else if (stat % 2 == 0)
                {
                    newArea = MapUtils.createArea(MapType.Custom, MapSize.Small, 2, entry.isStairs());
                }
                else
                {
                    newArea = MapUtils.createArea(MapType.CellMap, MapSize.Small, 2, entry.isStairs());
                }
                Location spawn = newArea.getEntranceUp();
                Location exit = newArea.getEntranceDown(true);
                if (entry.isStairs())
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You descend the stairs."), false);
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You descend the ladder."), false);
                }
                if (exit != null)
                {
                    // On every fifth level below 30, a Merchant is placed next to the down
                    // entrance when a spot is found and its health is positive. KILLS_REMAINING is
                    // set to 1 whether or not it was placed; level 15 gets one, level 30 does not.
                    if (stat % 5 == 0 && stat < 30)
                    {
                        Location loc = newArea.getRandomAdjacentLocation(exit.x, exit.y, false);
                        // A new Human named Merchant is created each time; one whose health is not
                        // positive is not added.
                        Human h = new Human("Merchant");
                        if (loc != null && h.getHealth() > 0)
                        {
                            newArea.addCreature(h, loc.x, loc.y);
                        }
                        Statistics.set(Statistic.KILLS_REMAINING, 1);
                    }
                }
                // The player is unhidden before the area switch. Then the tile at the arrival
                // point is exploded visually and all tiles there are removed, so no entrance tile
                // remains under the player.
                Singletons.player.setHidden(false);
                Singletons.setArea(newArea, spawn, true);
                Tile tile = newArea.getTile(spawn.x, spawn.y);
                Singletons.areaAnim.explodeTerrainTile(spawn.x, spawn.y, tile.getImageIndex());
                newArea.removeAllTiles(spawn.x, spawn.y);
                SoundDefines.playSound(Sound.MoveBoulder, null, null);
                SoundDefines.playSound(Sound.UseStairs, null, null);
                Singletons.areaAnim.repaint();
                // The banner names the level by the new counter value, for example Crumbling Abyss
                // 9 after going from 8 to 9.
                Singletons.infoTextAnim.showText(Localization.getString(StrCat.GUIPops, "You have entered"), Localization.getString(StrCat.Quests, "Crumbling Abyss %d", stat), Sound.Undefined);
                return;
            }
            // A normal finish, or an abort outside the abyss, runs these steps in order: close the
            // player's quest with the failed flag, finish the pending action, show the town
            // window, reset the dungeon, and update the town buttons.
            Singletons.player.finishQuest(failed);
            Singletons.gameScreen.finishAction();
            Singletons.townWindow.show();
            Singletons.resetDungeon();
            Singletons.townWindow.updateButtonStates();
        }

        /* for completing the list of talents and spells when testing the dialogue file */
        private static string[] TALENTS = new string[]{
            "AIMED_SHOT", "MULTI_SHOT",
            "QUICK_SHOT", "STEADY_SHOT",
            "BLADE_FLURRY", "DEADLY_THROW",
            "HEROIC_CHARGE", "CRUSHING_BLOW",
            "KILLING_BLOW", "SWEEPING_BLOW",
            "SHIELD_BASH", "SILENT_MOVE",
            "LITERACY_COMMON", "LITERACY_CELESTIAL",
            "LITERACY_DRACONIC", "LITERACY_INFERNAL",
            "FOCUSED_CAST", "SILENT_CAST",
            "DARK_VISION", "DUAL_WIELD",
            "KEEN_EYE", "SIXTH_SENSE",
            "STRONG_WILL", "TRAP_MASTER",
            "SHAPESHIFT_WOLF", "SHAPESHIFT_BEAR",
            "BESTIAL_WRATH",
            "SLOW_AND_STEADY",
            "SHAPESHIFT_DINGBAT", "SHAPESHIFT_DEMONRAT"
        };
        /// <summary>
        /// SPELLS follows the same index-to-bit rule as TALENTS: CURE_DISEASE at index 0 maps to
        /// BitDefines.BITSL[0]. Reordering any of the 60 names would change which spell a LEARN_
        /// result teaches.
        /// </summary>
        private static string[] SPELLS = new string[]{
            "CURE_DISEASE", "CURE_POISON",
            "DISPEL_MAGIC", "DIVINE_GRACE",
            "DIVINE_MIGHT", "DIVINE_REACH",
            "HEALING_TOUCH", "HEALING_WAVE",
            "RENEWING_TOUCH", "TURN_UNDEAD",
            "AMPLIFY_MAGIC", "ELECTRIC_ORB",
            "ENLARGE_ORB", "FLAMING_ORB",
            "FROZEN_ORB", "ILLUMINATION",
            "MAGE_ARMOUR", "MIRROR_IMAGE",
            "REMOVE_CURSE", "TELEKINESIS",
            "BANISH_DAEMON", "BESTOW_CURSE",
            "CAPTURE_SOUL", "DEMONIC_VISAGE",
            "ENSLAVE_DAEMON", "PLANE_SHIFT",
            "RELEASE_SOUL", "SUMMON_DAEMON",
            "VENOMOUS_ORB", "VIRULENT_ORB",
            "DIVINE_SHIELD", "CONJURE_DAEMON",
            "IDENTIFY_ITEM", "ENCHANT_ITEM",
            "ELEMENTAL_ORB", "CLONE_CREATURE",
            "ANIMATE_DEAD", "TRANSMUTE_ITEM",
            "ARCANE_MISSILE", "ALTER_TERRAIN",
            "BIG_BEAR_SLAP", "COMMAND_BEAST",
            "CURE_BLEEDING", "EXPOSE_ROOTS",
            "FAIRY_FLIGHT", "INSECT_SWARM",
            "RAPTOR_STRIKE", "SHROOM_GRENADE",
            "SOOTHE_BEAST", "SPIRIT_WOLVES",
            "ABYSSAL_GRASP", "ARMY_OF_THE_DEAD",
            "CORRUPTING_CLOUD", "DANCING_WEAPONS",
            "GROUNDING_ORB", "MASS_DISMISSAL",
            "REPELLING_SMITE", "RITUAL_SACRIFICE",
            "SACRIFICIAL_CIRCLE", "SPECTRAL_GATEWAY"
        };
    }
}
