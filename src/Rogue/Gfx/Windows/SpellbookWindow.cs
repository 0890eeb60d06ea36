/*
 * Drives the sliding spellbook panel: it lists the player's known talents on tab 0 and known
 * spells on tabs 1 to 6, lets the player bind the highlighted entry to one of seven hotkey slots,
 * and turns a chosen talent or spell into a game action. updateEntries rebuilds every row, icon,
 * hotkey label and the description from the player's knowledge and KeyConfig. It runs on entering
 * the game, on tab or row changes, and on the creature events the window listens for. Clicks,
 * hover, hotkey icons and the mobile action buttons arrive through handleInputEvent. Spells go
 * through castSpell or selfCastSpell, which run canCastSpells and then canCastSpell; talents go
 * through useTalent, which checks status effects and energy before prompting for a target or
 * acting. show and hide slide the panel with a Mutator, and hide saves the key config if a hotkey
 * was rebound while the panel was open.
 */
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using UnityEngine;

namespace Rogue.Gfx.Windows
{
    /// <summary>
    /// The window is also its own input listener and a creature listener on the player, so it can
    /// react both to its child icons and to changes in what the player knows or wears.
    /// </summary>
    public class SpellbookWindow : ImageAnim, InputListener, CreatureListener
    {
        /// <summary>
        /// Number of visible rows per tab; it also sets how many spell bits each spell tab covers,
        /// so tab t spans spell bits (t - 1) * 10 to (t - 1) * 10 + 9.
        /// </summary>
        private const int ENTRIES = 10;
        /// <summary>
        /// Tab 0 holds talents and tabs 1 to 6 hold spells; setCurrentTab rejects any index outside
        /// 0 to 6.
        /// </summary>
        private const int TABS = 7;
        /// <summary>
        /// Tab hit boxes start at TAB_X and TAB_Y, are 54 pixels square and repeat every TAB_DX
        /// pixels, so tab 2 covers x 134 to 188.
        /// </summary>
        private const int TAB_X = 24;
        private const int TAB_Y = 256;
        private const int TAB_DX = 55;

        /// <summary>
        /// Row layout: the highlight sits at TYPE_Y + index * TYPE_DY, and click or hover hit boxes
        /// are the 64-pixel band starting 2 pixels lower.
        /// </summary>
        private const int TYPE_X = 24;
        private const int TYPE_Y = 318;
        private const int TYPE_DY = 66;

        /// <summary>
        /// Event IDs compared against InputEvent.getID() in handleInputEvent; only these four kinds
        /// are handled and all others are ignored.
        /// </summary>
        private const int INPUT_PRESSED = 4;
        private const int INPUT_RELEASED = 5;
        private const int INPUT_MOVED = 9;
        private const int INPUT_ACTION = 17;

        /// <summary>
        /// Fixed title; description is refilled by updateEntries with the text of the highlighted
        /// talent or spell, wrapped at width 352.
        /// </summary>
        private TextAnim titleText;
        private TextAnim description;

        private ImageAnim spellTabAnim;
        private ImageAnim spellHiliteAnim;
        /// <summary>
        /// One icon cell per row. Its frame index encodes the entry: talent bit i is frame i + 1,
        /// spell bit b is frame 64 + b, and 0 means empty. getShownTalent and getShownSpell read
        /// these frames back.
        /// </summary>
        private MultiRectAnim spellIcons;
        /// <summary>
        /// One hotkey label per row. Frame 2 * (slot + 1) marks a bound slot on a plain row and 2 *
        /// (slot + 1) + 1 marks it on the highlighted row; frame 0 means unbound.
        /// </summary>
        private MultiRectAnim hotkeyTexts;
        /// <summary>
        /// The seven hotkey slot icons, which use the same frame encoding as spellIcons; clicking
        /// one binds when the panel is shown and triggers the bound action otherwise.
        /// </summary>
        private IconAnim[] hotkeyIcons;
        private TextAnim[] spellTexts;

        /// <summary>
        /// Mobile-only toggle that switches the active hotkey group; its frame shows
        /// KeyConfig.getHotkeyGroup().
        /// </summary>
        private IconAnim mobileTab;
        /// <summary>
        /// Seven mobile action buttons, shown only by updateMobileButtons; button i is wired to a
        /// fixed action in the INPUT_ACTION branch of handleInputEvent.
        /// </summary>
        private IconAnim[] mobileButtons;
        /// <summary>
        /// Hilite drawn over the cast-button area at x &gt;= 432 above the tabs; toggled from
        /// outside through setCastButtonHilite.
        /// </summary>
        private ImageAnim castButtonHilite;

        /// <summary>
        /// 0 for talents, 1 to 6 for spell tabs.
        /// </summary>
        private int currentTab;
        /// <summary>
        /// Row of the highlight, or -1 when the current tab has no entries; updateEntries clamps it
        /// into range of the entry count.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// At most one of selectedSpell and selectedTalent is non-zero after updateEntries. Both
        /// hold a single bit value, and 0 means nothing is selected.
        /// </summary>
        private long selectedSpell;
        private long selectedTalent;
        /// <summary>
        /// True only while handleHotkeyButton is running handleEnterButton, so a hotkey press can
        /// force a self-cast without shift.
        /// </summary>
        private bool hotkeySelfCast;
        /// <summary>
        /// Set by setHotkey only while the panel is shown; hide then fires SaveKeyConfig once and
        /// clears it.
        /// </summary>
        private bool hotkeysChanged;
        /// <summary>
        /// Animates the slide between the hidden and shown x positions; show and hide stop it and
        /// clear its queue before adding a new move, so a quick toggle replaces the slide that was
        /// running.
        /// </summary>
        private Mutator mutator;
        /// <summary>
        /// Tracks the requested state, not the animation: it flips at once in show and hide even
        /// while the panel is still sliding.
        /// </summary>
        private bool shown;

        /// <summary>
        /// Left offset when shown; under RETINA the panel is shifted 64 pixels further right.
        /// </summary>
        private static int getShowX()
        {
            if (Singletons.RETINA)
            {
                return 5 + 64;
            }
            return 5;
        }

        /// <summary>
        /// Hidden x puts the panel off the left edge; under RETINA the offset grows by 44 to allow
        /// for the 1.25 scale set in the constructor.
        /// </summary>
        private static int getHideX()
        {
            if (Singletons.RETINA)
            {
                return -432 - 44;
            }
            return -432;
        }

        /// <summary>
        /// The panel starts at the hidden x. Its y is chosen from RETINA first and then screen
        /// height, for example -33 below a height of 1200, -93 from 1200 to 1439, and 33 at 1440 or
        /// more.
        /// </summary>
        public SpellbookWindow() : base("Spellbook", "rogue/images/interface/spellbook", getHideX(), Singletons.RETINA ? -87 : AnimObject.screenHeight >= 1440 ? 33 : AnimObject.screenHeight >= 1200 ? -93 : -33, AnimObject.Align.Left)
        {
            setClickable(true);
            setZOffset(1);

            titleText = new TextAnim("TitleText", 24, 10, Localization.getString(StrCat.SpellbookWindow, "Spellbook"), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.TopLeft);
            titleText.setTintColor(ColorDefines.ORANGE);
            this.addChild(titleText);

            description = new TextAnim("Description", 40, 65, null, FontDefines.DEFAULT_FONT, 23, AnimObject.Align.TopLeft);
            description.setTintColor(ColorDefines.DESC);
            this.addChild(description);

            spellTabAnim = new ImageAnim("SpellSelect", "rogue/images/interface/spellTabs", 24, 256, 4, 2, AnimObject.Align.TopLeft);
            this.addChild(spellTabAnim);

            spellHiliteAnim = new ImageAnim("SpellHilite", "rogue/images/interface/spellTypes", 24, 318, 1, 2, AnimObject.Align.TopLeft);
            spellHiliteAnim.setVisible(false);
            this.addChild(spellHiliteAnim);

            // No row is highlighted until updateEntries finds at least one entry and moves the
            // index to 0.
            currentIndex = -1;

            // Ten icon cells, one per row, stepping 66 pixels to match TYPE_DY.
            List<AnimRect> spellRects = new List<AnimRect>();
            for (int i = 0; i < 10; i++)
            {
                spellRects.Add(new AnimRect(0, 594 - i * 66, 64, 64, AnimObject.Align.Center));
            }
            // The icon atlas is 8 by 16 frames, 128 in all, enough for spell frames up to 64 + 59
            // = 123.
            spellIcons = new MultiRectAnim("SpellIcons", "rogue/images/interface/spellIcons", 26, 320, spellRects, 8, 16, AnimObject.Align.TopLeft);
            this.addChild(spellIcons);

            // The label cells share the row spacing of the icons; the atlas is 2 by 8, so frames 0
            // to 15 cover slots 0 to 6 in both label states.
            List<AnimRect> hotkeyRects = new List<AnimRect>();
            for (int i = 0; i < 10; i++)
            {
                hotkeyRects.Add(new AnimRect(0, 594 - i * 66, 48, 8, AnimObject.Align.Center));
            }
            hotkeyTexts = new MultiRectAnim("HotkeyTexts", "rogue/images/interface/hotkeys", 356, 373, hotkeyRects, 2, 8, AnimObject.Align.TopLeft);
            this.addChild(hotkeyTexts);

            // Each slot icon registers this window as its listener so clicks reach the
            // INPUT_ACTION branch with the icon as source.
            hotkeyIcons = new IconAnim[7];
            for (int i = 0; i < hotkeyIcons.Length; i++)
            {
                hotkeyIcons[i] = new IconAnim("HotkeyIcon" + i, "rogue/images/interface/spellIcons", 445, 371 + i * 82, 8, 16, AnimObject.Align.TopLeft);
                hotkeyIcons[i].addInputListener(this);
                hotkeyIcons[i].setEnabled(true);
                this.addChild(hotkeyIcons[i]);
            }

            // Rows start hidden with no text; updateEntries makes the filled ones visible, and the
            // index getters treat a hidden row as empty.
            spellTexts = new TextAnim[ENTRIES];
            for (int i = 0; i < ENTRIES; i++)
            {
                spellTexts[i] = new TextAnim("SpellText" + i, 110, 332 + i * 66, null, FontDefines.DEFAULT_FONT, 32, AnimObject.Align.TopLeft);
                spellTexts[i].setTintColor(ColorDefines.GREY_EDGE);
                spellTexts[i].setVisible(false);
                this.addChild(spellTexts[i]);
            }

            // Uses TAB_Y so it lines up with the tab strip, to the right of the seven tabs.
            mobileTab = new IconAnim("MobileTab", "rogue/images/interface/mobileTab", 449, TAB_Y, 2, 1, AnimObject.Align.TopLeft);
            mobileTab.addInputListener(this);
            mobileTab.setEnabled(true);
            this.addChild(mobileTab);

            // Each button shows frame i of the shared mobile button image and stays hidden until
            // updateMobileButtons finds a state that needs it.
            mobileButtons = new IconAnim[7];
            for (int i = 0; i < mobileButtons.Length; i++)
            {
                mobileButtons[i] = new IconAnim("MobileButton" + i, ImageDefines.getMobileButtons(), 524, 375 + i * 82, 3, 3, AnimObject.Align.TopLeft);
                mobileButtons[i].addInputListener(this);
                // Frame index equals the button position, so button i always shows the same symbol
                // as the action it triggers.
                mobileButtons[i].setImageIndex(i, 0, 0);
                mobileButtons[i].setEnabled(true);
                mobileButtons[i].setVisible(false);
                this.addChild(mobileButtons[i]);
            }

            // Placed at x 432, the same left edge used by the cast-button click test in
            // handleInputEvent.
            castButtonHilite = new ImageAnim("CastButtonHilite", "rogue/images/interface/castButtonHilite", 432, 0, AnimObject.Align.TopLeft);
            castButtonHilite.setVisible(false);
            this.addChild(castButtonHilite);

            // The mutator needs the window itself as its target, so it is created after all
            // children exist.
            mutator = new Mutator(this);

            addInputListener(this);

            // Scaling is applied last so that the children are laid out in unscaled coordinates
            // first.
            if (Singletons.RETINA)
            {
                setScale(1.25f);
            }
        }

        /// <summary>
        /// Needs Singletons.player to be set, because it registers as a listener on the player
        /// before the first refresh.
        /// </summary>
        public void enterGame()
        {
            Singletons.player.addCreatureListener(this);
            updateEntries();
        }

        /// <summary>
        /// Unregisters from the player and resets every visual and selection field to the empty
        /// state, leaving tab 0 selected and no row highlighted, so the next enterGame starts
        /// clean.
        /// </summary>
        public void exitGame()
        {
            if (Singletons.player != null)
            {
                Singletons.player.removeCreatureListener(this);
            }
            // Clears the description and every row text but leaves the panel's shown state alone;
            // it does not hide the window.
            description.setText();

            spellTabAnim.setX(24);
            spellTabAnim.setImageIndex(0, 0, 0);

            spellHiliteAnim.setVisible(false);

            spellIcons.setImageIndexes(0, true);
            hotkeyTexts.setImageIndexes(0, true);

            for (int i = 0; i < hotkeyIcons.Length; i++)
            {
                hotkeyIcons[i].setImageIndex(0, 0, 0);
            }

            for (int i = 0; i < ENTRIES; i++)
            {
                spellTexts[i].setText();
            }

            // Resetting currentTab here, rather than calling setCurrentTab, avoids a refresh and a
            // sound while no player is attached.
            currentTab = 0;
            currentIndex = -1;

            selectedSpell = 0;
            selectedTalent = 0;
        }

        public bool isShown()
        {
            return shown;
        }

        public long getSelectedTalent()
        {
            return selectedTalent;
        }

        public long getSelectedSpell()
        {
            return selectedSpell;
        }

        /// <summary>
        /// Binds the current selection to a hotkey slot, or unbinds it when the slot already holds
        /// exactly that selection, so clicking a slot twice toggles it.
        /// </summary>
        public void setHotkey(int hotkey)
        {
            // Passive talents cannot be bound, and with neither field set there is nothing to
            // bind.
            if (Talents.isPassiveTalent(selectedTalent) || selectedTalent == 0L && selectedSpell == 0L)
            {
                return;
            }

            // KeyConfig stores a talent and a spell per slot; comparing both keeps a talent
            // binding and a spell binding with the same bit apart.
            long oldTalent = KeyConfig.getHotkeyTalent(hotkey);
            long oldSpell = KeyConfig.getHotkeySpell(hotkey);

            // Different selection: any earlier bindings of this selection are cleared first, one
            // per pass, for at most seven passes, before it is written to the new slot.
            if (oldTalent != selectedTalent || oldSpell != selectedSpell)
            {
                // Each pass asks KeyConfig again where the selection is bound, so a selection
                // bound in several slots is cleared from up to seven of them.
                for (int i = 0; i < hotkeyIcons.Length; i++)
                {
                    int all = KeyConfig.getHotkey(selectedTalent, selectedSpell);
                    if (all >= 0)
                    {
                        KeyConfig.setHotkey(all, 0L, 0L);
                    }
                }

                // The new binding is written after the clearing loop; writing it first would let
                // the loop find and erase it again.
                KeyConfig.setHotkey(hotkey, selectedTalent, selectedSpell);
            }
            else
            {
                // Same selection already in this slot: the slot is emptied.
                KeyConfig.setHotkey(hotkey, 0L, 0L);
            }

            // Changes made while the panel is hidden are not marked here, so hide does not save
            // them.
            if (shown)
            {
                hotkeysChanged = true;
            }

            // This uses gfx.playSound with CLICK_SOUND rather than SoundDefines, unlike the other
            // feedback sounds in this window.
            gfx.playSound(CLICK_SOUND);
        }

        /// <summary>
        /// Captures the highlighted entry as the selection, starts a 150-unit linear slide to the
        /// shown x, refreshes the mobile buttons, and asks the dialogue window for the hotkey
        /// tutorial.
        /// </summary>
        public void show()
        {
            if (!shown)
            {
                // Read from the visible rows so the selection matches the highlight even if a
                // hotkey press changed the selection fields earlier.
                selectedTalent = getShownTalent();
                selectedSpell = getShownSpell();

                shown = true;

                mutator.stop();
                mutator.clearMutations();
                // The target x is measured from the screen center: screenWidth / 2 - 960 plus the
                // show offset, so on a 1920-wide screen it equals getShowX().
                mutator.addMutation(new Mutation(150, getPosition(), new Position(screenWidth / 2 - 960 + getShowX(), getY()), Mutation.Movement.Linear));
                mutator.start();

                // The shown flag must be set before this call, since updateMobileButtons hides
                // every mobile button while the spellbook is open.
                updateMobileButtons();

                SoundDefines.playSound(Sound.ShowWindow);

                // Called on every show; showTutorial receives the tutorial id and decides itself
                // whether to display anything.
                Singletons.dialogueWindow.showTutorial(Tutorial.BIND_HOTKEYS);
            }
        }

        /// <summary>
        /// Slides back to the hidden x, refreshes the mobile buttons now that the panel is closed,
        /// and saves the key config once if a hotkey was changed while it was open.
        /// </summary>
        public void hide()
        {
            if (shown)
            {
                shown = false;

                mutator.stop();
                mutator.clearMutations();
                // Only x changes; getY() keeps the current vertical position.
                mutator.addMutation(new Mutation(150, getPosition(), new Position(getHideX(), getY()), Mutation.Movement.Linear));
                mutator.start();

                updateMobileButtons();

                SoundDefines.playSound(Sound.HideWindow);

                // The flag is cleared before the event is sent, so a second hide cannot save twice
                // for one change.
                if (hotkeysChanged)
                {
                    hotkeysChanged = false;
                    Singletons.client.handleGUIEvent(GUIEvent.SaveKeyConfig);
                }
            }
        }

        /// <summary>
        /// Both branches are guarded inside show and hide, so a toggle always flips the state
        /// exactly once.
        /// </summary>
        public void toggleShown()
        {
            if (shown)
            {
                hide();
            }
            else
            {
                show();
            }
        }

        /// <summary>
        /// Only changes visibility; it does not track or change the shown state.
        /// </summary>
        public void setCastButtonHilite(bool visible)
        {
            castButtonHilite.setVisible(visible);
        }

        /// <summary>
        /// Returns the talent bit of the highlighted row on tab 0, or 0 when no visible row is
        /// highlighted or a spell tab is open.
        /// </summary>
        public long getShownTalent()
        {
            if (currentTab == 0 && currentIndex >= 0 && spellTexts[currentIndex].isVisible())
            {
                // Talent icons use frame i + 1, so subtracting 1 recovers the bit index: frame 6
                // gives BITSL[5].
                return BitDefines.BITSL[spellIcons.getImageIndex(currentIndex) - 1];
            }
            return 0L;
        }

        /// <summary>
        /// Returns the spell bit of the highlighted row on tabs 1 to 6, or 0 on the talent tab or
        /// when no visible row is highlighted.
        /// </summary>
        public long getShownSpell()
        {
            if (currentTab > 0 && currentIndex >= 0 && spellTexts[currentIndex].isVisible())
            {
                // Spell icons use frame 64 + bit index; for tab 2 row 3, bit index 13 is stored as
                // frame 77, and 77 - 64 gives BITSL[13].
                return BitDefines.BITSL[spellIcons.getImageIndex(currentIndex) - 64];
            }
            return 0L;
        }

        /// <summary>
        /// Pure horizontal moves change tab and pure vertical moves change row; a diagonal or zero
        /// move does nothing. Out-of-range tabs are ignored, so there is no wrap-around.
        /// </summary>
        public void moveCursor(int dx, int dy)
        {
            if (dx != 0 && dy == 0)
            {
                setCurrentTab(currentTab + dx);
            }
            else if (dx == 0 && dy != 0)
            {
                setCurrentIndex(currentIndex + dy);
            }
        }

        /// <summary>
        /// Rebuilds the whole panel from the current tab and index. It clamps the index, fills rows
        /// in bit order with known entries, sets the selection to the highlighted one, marks hotkey
        /// labels, refreshes the seven slot icons and the description, and ends by updating the
        /// mobile buttons.
        /// </summary>
        private void updateEntries()
        {
            int entryCount = getEntryCount();
            int[] spellIconIndexes = new int[ENTRIES];
            int[] hotkeyTextIndexes = new int[ENTRIES];

            // Clamping happens before the loops so the entry == currentIndex test below matches a
            // real row; for example, with 4 entries an index of 7 becomes 3.
            if (entryCount > 0)
            {
                // An index of -1, for example after moving up from the first row, is pulled back
                // to 0 whenever entries exist.
                if (currentIndex < 0)
                {
                    currentIndex = 0;
                }
                else if (currentIndex >= entryCount)
                {
                    currentIndex = entryCount - 1;
                }

                spellHiliteAnim.setVisible(true);
                spellHiliteAnim.setY(TYPE_Y + currentIndex * TYPE_DY);
            }
            else
            {
                spellHiliteAnim.setVisible(false);
                // With no entries the highlight is hidden and the getters return 0.
                currentIndex = -1;
            }

            // Cleared first, so that a tab with no highlighted known entry leaves nothing
            // selected.
            selectedTalent = 0L;
            selectedSpell = 0L;

            // Talent tab: scan talent bits from 0 upward and stop after ten known talents, so only
            // the first ten known talents in bit order get rows.
            if (currentTab == 0)
            {
                int entry = 0;

                if (Singletons.player != null)
                {
                    // entry counts filled rows while i walks every talent bit, so rows stay packed
                    // even when unknown talents fall in between.
                    for (int i = 0; i < Talents.ENTRIES && entry < ENTRIES; i++)
                    {
                        long talent = BitDefines.BITSL[i];

                        if (Singletons.player.isTalentKnown(talent))
                        {
                            spellTexts[entry].setVisible(true);
                            spellTexts[entry].setText(Talents.getLocalizedName(talent));

                            // The highlighted row sets the selection; its tint and highlight frame
                            // tell active talents (green, frame 0) from passive ones (red, frame
                            // 1).
                            if (entry == currentIndex)
                            {
                                // isActiveTalent also decides binding: setHotkey refuses passive
                                // talents.
                                if (Talents.isActiveTalent(talent))
                                {
                                    spellTexts[entry].setTintColor(ColorDefines.GREEN_EDGE);

                                    spellHiliteAnim.setImageIndex(0, 0, 0);
                                }
                                else
                                {
                                    spellTexts[entry].setTintColor(ColorDefines.RED_EDGE);

                                    spellHiliteAnim.setImageIndex(1, 0, 0);
                                }

                                // getHotkey returns the slot or a negative value; adding 1 turns
                                // slot 0 into 1 and no binding into 0 or less, which the test
                                // skips.
                                int talentIndex = KeyConfig.getHotkey(talent, 0L) + 1;
                                if (talentIndex > 0)
                                {
                                    // Highlighted labels use the odd frame: slot 2 gives 3 * 2 + 1
                                    // = 7.
                                    hotkeyTextIndexes[entry] = talentIndex * 2 + 1;
                                }

                                selectedTalent = talent;
                            }
                            else
                            {
                                spellTexts[entry].setTintColor(ColorDefines.GREY_EDGE);

                                int talentIndex = KeyConfig.getHotkey(talent, 0L) + 1;
                                if (talentIndex > 0)
                                {
                                    // Plain rows use the even frame: slot 2 gives 3 * 2 = 6.
                                    hotkeyTextIndexes[entry] = talentIndex * 2;
                                }
                            }

                            // Stores the talent bit index plus 1 so that frame 0 stays free for an
                            // empty row; getShownTalent reverses this.
                            spellIconIndexes[entry] = i + 1;
                            entry++;
                        }
                    }
                }
            }
            else
            {
                int entry = 0;

                if (Singletons.player != null)
                {
                    // Spell tab: only the ten bits belonging to this tab are scanned, so a tab
                    // shows at most ten spells and never spells of another tab.
                    for (int i = 0; i < ENTRIES; i++)
                    {
                        // Tab 1 maps to bits 0 to 9, tab 6 to bits 50 to 59.
                        long spell = BitDefines.BITSL[((currentTab - 1) * ENTRIES) + i];

                        if (Singletons.player.isSpellKnown(spell))
                        {
                            spellTexts[entry].setVisible(true);
                            spellTexts[entry].setText(Spells.getLocalizedName(spell));

                            if (entry == currentIndex)
                            {
                                spellTexts[entry].setTintColor(ColorDefines.GREEN_EDGE);

                                spellHiliteAnim.setImageIndex(0, 0, 0);

                                int spellIndex = KeyConfig.getHotkey(0L, spell) + 1;
                                if (spellIndex > 0)
                                {
                                    hotkeyTextIndexes[entry] = spellIndex * 2 + 1;
                                }

                                selectedSpell = spell;
                            }
                            else
                            {
                                spellTexts[entry].setTintColor(ColorDefines.GREY_EDGE);

                                int spellIndex = KeyConfig.getHotkey(0L, spell) + 1;
                                if (spellIndex > 0)
                                {
                                    hotkeyTextIndexes[entry] = spellIndex * 2;
                                }
                            }

                            // The frame is 64 plus the spell's bit index, which is the same index
                            // used to read BITSL above; getShownSpell subtracts 64 to get it back.
                            spellIconIndexes[entry] = 64 + (currentTab - 1) * ENTRIES + i;
                            entry++;
                        }
                    }
                }
            }

            // Rows from the entry count onward are hidden and zeroed; this relies on getEntryCount
            // and the fill loops agreeing on how many rows were filled.
            for (int entry = entryCount; entry < ENTRIES; entry++)
            {
                spellTexts[entry].setVisible(false);
                spellIconIndexes[entry] = 0;
                hotkeyTextIndexes[entry] = 0;
            }

            // The arrays are pushed in one call each after all rows are decided, so the icon and
            // label strips change together.
            spellIcons.setImageIndexes(spellIconIndexes, true);
            hotkeyTexts.setImageIndexes(hotkeyTextIndexes, true);

            // Slot icons use the entry frame encoding; a talent binding takes precedence when a
            // slot holds both.
            for (int i = 0; i < hotkeyIcons.Length; i++)
            {
                long hotkeyTalent = KeyConfig.getHotkeyTalent(i);
                long hotkeySpell = KeyConfig.getHotkeySpell(i);

                // A non-zero talent shows frame bit + 1, a spell shows bit + 64, and an empty slot
                // shows frame 0.
                if (hotkeyTalent > 0)
                {
                    hotkeyIcons[i].setImageIndex(BitDefines.getBit(hotkeyTalent) + 1, 0, 0);
                }
                else if (hotkeySpell > 0)
                {
                    hotkeyIcons[i].setImageIndex(BitDefines.getBit(hotkeySpell) + 64, 0, 0);
                }
                else
                {
                    hotkeyIcons[i].setImageIndex(0, 0, 0);
                }
            }

            // Talent text wins over spell text; at most one is set here anyway.
            if (selectedTalent > 0L)
            {
                description.setText(Talents.getDesc(selectedTalent), 352);
            }
            else if (selectedSpell > 0L)
            {
                description.setText(Spells.getDesc(selectedSpell), 352);
            }
            else
            {
                description.setText();
            }

            // The group indicator is refreshed on every rebuild, so toggling the group followed by
            // a hotkey change event keeps it current.
            mobileTab.setImageIndex(KeyConfig.getHotkeyGroup(), 0, 0);

            updateMobileButtons();
        }

        /// <summary>
        /// Mobile only: hides all seven buttons, then shows a subset only when no blocking window,
        /// the console or this spellbook is open.
        /// </summary>
        public void updateMobileButtons()
        {
            // Requires a player and an area, since the visibility tests below query both; on other
            // platforms the buttons stay hidden.
            if (Singletons.MOBILE && Singletons.player != null && Singletons.area != null)
            {
                for (int i = 0; i < mobileButtons.Length; i++)
                {
                    mobileButtons[i].setVisible(false);
                }

                // Any one of these open windows, or the visible console, leaves all mobile buttons
                // hidden.
                if (!Singletons.spellbookWindow.isShown() && !Singletons.inventoryWindow.isShown() && !Singletons.consoleAnim.isVisible() && !Singletons.manualWindow.isShown() && !Singletons.highscoreWindow.isShown() && !Singletons.achievementWindow.isShown() && !Singletons.tcgAlbumWindow.isShown() && !Singletons.giftWindow.isShown())
                {
                    // In town only the travel button can appear, and only while the player carries
                    // the named item checked here.
                    if (Singletons.townWindow.isShown())
                    {
                        if (Singletons.player.getItemArray().contains("Uberlyft's Lost Shoe"))
                        {
                            mobileButtons[6].setVisible(true);
                        }
                    }
                    else if (GameLogic.getGameState() == GameState.WaitForInput)
                    {
                        // Outside town the buttons appear only while the game waits for input.
                        // Attack needs a positive attack radius, focus needs at least one friend,
                        // and travel needs the area to allow it.
                        mobileButtons[0].setVisible(Singletons.player.getAttackRadius() > 0);
                        mobileButtons[1].setVisible(true);
                        mobileButtons[2].setVisible(true);
                        mobileButtons[3].setVisible(true);
                        mobileButtons[4].setVisible(true);
                        mobileButtons[5].setVisible(Singletons.player.getFriendCount() > 0);
                        mobileButtons[6].setVisible(Singletons.area.isTravelPossible(true));
                    }
                }
            }
        }

        /// <summary>
        /// Counts rows the current tab would fill, using the same scan and the same ten-entry cap
        /// as updateEntries; both clamping in updateEntries and setCurrentIndex depend on the two
        /// agreeing.
        /// </summary>
        private int getEntryCount()
        {
            if (currentTab == 0)
            {
                int count = 0;
                if (Singletons.player != null)
                {
                    // The count < ENTRIES bound matches the entry < ENTRIES bound in
                    // updateEntries, so more than ten known talents still count as 10.
                    for (int i = 0; i < Talents.ENTRIES && count < ENTRIES; i++)
                    {
                        if (Singletons.player.isTalentKnown(BitDefines.BITSL[i]))
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
            else
            {
                int count = 0;
                if (Singletons.player != null)
                {
                    for (int i = 0; i < ENTRIES; i++)
                    {
                        int spellIndex = (currentTab - 1) * ENTRIES + i;
                        long spell = BitDefines.BITSL[spellIndex];

                        if (Singletons.player.isSpellKnown(spell))
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Accepts only tabs 0 to 6 that differ from the current one; a click on the open tab does
        /// nothing, with no sound and no refresh.
        /// </summary>
        private void setCurrentTab(int index)
        {
            if (index >= 0 && index < TABS && currentTab != index)
            {
                SoundDefines.playSound(Sound.SelectSpell);

                // The selected-tab image slides to the clicked tab: tab 3 sits at 24 + 3 * 55 =
                // 189.
                spellTabAnim.setX(TAB_X + index * TAB_DX);
                spellTabAnim.setImageIndex(index, 0, 0);

                currentTab = index;

                updateEntries();
            }
        }

        /// <summary>
        /// Clamps the requested row against the live entry count, and plays a sound and refreshes
        /// only when the clamped row differs from the current one.
        /// </summary>
        private void setCurrentIndex(int index)
        {
            int entryCount = getEntryCount();
            // An index past the end goes to the last row, and any negative index goes to -1. With
            // 4 entries, 9 becomes 3 and -1 stays -1; with 0 entries every input becomes -1.
            int newIndex = index >= 0 && index < entryCount ? index : index >= entryCount ? entryCount - 1 : -1;
            if (newIndex != currentIndex)
            {
                SoundDefines.playSound(Sound.SelectSpell);

                currentIndex = newIndex;

                updateEntries();
            }
        }

        /// <summary>
        /// Acts on whichever selection field is set: a talent goes to useTalent, and a spell is
        /// self-cast or cast with a target.
        /// </summary>
        public void handleEnterButton()
        {
            if (selectedTalent > 0)
            {
                useTalent(selectedTalent);
            }
            else if (selectedSpell > 0)
            {
                // Parsed as (shift held and trigger bar not shown) or hotkeySelfCast, so a hotkey
                // self-cast ignores the trigger bar.
                if (gfx.shiftPressed() && !Singletons.triggerBarAnim.isShown() || hotkeySelfCast)
                {
                    selfCastSpell(selectedSpell);
                }
                else
                {
                    castSpell(selectedSpell);
                }
            }
        }

        /// <summary>
        /// Runs the action bound to a hotkey slot. It refuses while certain windows are open or the
        /// player is blinded, confused or polymorphed, then loads the bound talent or spell into
        /// the selection and reuses handleEnterButton.
        /// </summary>
        public void handleHotkeyButton(int hotkey, bool selfCast)
        {
            // The spellbook itself is not in this list; when it is shown, clicks on slot icons go
            // to setHotkey instead of here.
            if (!Singletons.townWindow.isShown() && !Singletons.manualWindow.isShown() && !Singletons.highscoreWindow.isShown() && !Singletons.achievementWindow.isShown() && !Singletons.tcgAlbumWindow.isShown() && !Singletons.inventoryWindow.isShown())
            {
                if (Singletons.player.isBlinded())
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or use talents while blinded."));
                    SoundDefines.playSound(Sound.CantUse);
                    return;
                }
                if (Singletons.player.isConfused())
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or use talents while confused."));
                    SoundDefines.playSound(Sound.CantUse);
                    return;
                }
                // Knowing this one talent bit lets the player act while polymorphed; the same bit
                // also lifts the silence check below.
                if (Singletons.player.isPolymorphed() && !Singletons.player.isTalentKnown(131072L))
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or use talents while polymorphed."));
                    SoundDefines.playSound(Sound.CantUse);
                    return;
                }

                long hotkeyTalent = KeyConfig.getHotkeyTalent(hotkey);
                long hotkeySpell = KeyConfig.getHotkeySpell(hotkey);

                // The talent binding is checked first; a slot with both set only ever runs its
                // talent.
                if (hotkeyTalent > 0L)
                {
                    if (!Singletons.player.isTalentKnown(hotkeyTalent))
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use %s at the moment.", Talents.getName(hotkeyTalent)));
                        SoundDefines.playSound(Sound.CantUse);
                        return;
                    }

                    // These fields stay set to the hotkey's entry after the call; the next
                    // updateEntries replaces them with the highlighted row.
                    selectedTalent = hotkeyTalent;
                    selectedSpell = 0L;
                    hotkeySelfCast = selfCast;

                    handleEnterButton();

                    // Reset right after the call so later Enter presses use the shift rule again.
                    hotkeySelfCast = false;
                }
                else if (hotkeySpell > 0L)
                {
                    // Silence only blocks spells; a bound talent is not checked for it.
                    if (Singletons.player.isSilenced() && !Singletons.player.isTalentKnown(131072L))
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells while silenced."));
                        SoundDefines.playSound(Sound.CantUse);
                        return;
                    }

                    if (!Singletons.player.isSpellKnown(hotkeySpell))
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast %s at the moment.", Spells.getName(hotkeySpell)));
                        SoundDefines.playSound(Sound.CantUse);
                        return;
                    }

                    selectedTalent = 0L;
                    selectedSpell = hotkeySpell;
                    hotkeySelfCast = selfCast;

                    handleEnterButton();

                    hotkeySelfCast = false;
                }
            }
        }

        /// <summary>
        /// Ignores all input while the default dialog or the dialogue window is visible.
        /// Coordinates are compared against the panel's own layout constants.
        /// </summary>
        public void handleInputEvent(InputEvent e)
        {
            // Blocking here also keeps hotkey and mobile-button actions from firing under a
            // dialog.
            if (!DialogAnim.defaultDialog.isVisible() && !Singletons.dialogueWindow.isVisible())
            {
                int x = e.getX();
                int y = e.getY();

                switch (e.getID())
                {
                    // Left press: a hit on a tab switches to it, and a press right of x 432 above
                    // the tab strip goes to the game screen's cast button.
                    case INPUT_PRESSED:
                        if (e.getButton() == InputEvent.LEFT_BUTTON)
                        {
                            // The y test is repeated per tab, and the loop breaks at the first
                            // hit, so at most one setCurrentTab call happens.
                            for (int i = 0; i < TABS; i++)
                            {
                                if (y >= TAB_Y && y <= TAB_Y + 54)
                                {
                                    int tabX = TAB_X + i * TAB_DX;
                                    int tabRight = tabX + 54;

                                    if (x >= tabX && x <= tabRight)
                                    {
                                        setCurrentTab(i);
                                        break;
                                    }
                                }
                            }

                            // e.getX() and e.getY() are the same values as x and y; the band ends
                            // 8 pixels above TAB_Y.
                            if (e.getX() >= 432 && e.getY() < TAB_Y - 8)
                            {
                                Singletons.gameScreen.handleCastButton();
                            }
                        }
                        break;
                    case INPUT_RELEASED:
                        if (e.getButton() == InputEvent.LEFT_BUTTON)
                        {
                            // Rows cover x 26 to 406. A release on the highlighted row activates
                            // it; on mobile a release on another row only moves the highlight,
                            // because there is no hover there.
                            if (x >= TYPE_X + 2 && x <= TYPE_X + 382)
                            {
                                for (int i = 0; i < 10; i++)
                                {
                                    // Row i spans y 320 + i * 66 through 64 pixels lower, so y 400
                                    // falls in row 1 (386 to 450).
                                    int typeY = TYPE_Y + 2 + i * TYPE_DY;
                                    int typeBottom = typeY + 64;

                                    if (y >= typeY && y <= typeBottom)
                                    {
                                        // On desktop, hover has normally already moved the
                                        // highlight, so a release usually lands on the current row
                                        // and casts.
                                        if (i == currentIndex)
                                        {
                                            handleEnterButton();
                                        }
                                        else if (Singletons.MOBILE)
                                        {
                                            setCurrentIndex(i);
                                        }
                                    }
                                }
                            }

                            // After any left release, focus goes back to what the game screen
                            // names, so keyboard input does not stay on the panel.
                            var focusTarget = Singletons.gameScreen.getFocusTarget(false);
                            gfx.requestFocus(focusTarget);
                        }
                        break;
                    case INPUT_MOVED:
                        // Desktop hover highlights the row under the pointer; setCurrentIndex
                        // ignores rows past the last entry by clamping.
                        if (!Singletons.MOBILE && x >= TYPE_X + 2 && x <= TYPE_X + 382)
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                int typeY = TYPE_Y + 2 + i * TYPE_DY;
                                int typeBottom = typeY + 64;

                                if (y >= typeY && y <= typeBottom)
                                {
                                    setCurrentIndex(i);
                                }
                            }
                        }
                        break;
                    case INPUT_ACTION:
                        // The default action sound is muted so each branch can play its own sound
                        // or none.
                        e.setSoundMuted(true);
                        // The mobile tab toggles the hotkey group; the indicator frame is
                        // refreshed by the next updateEntries.
                        if (e.getSource() == mobileTab)
                        {
                            SoundDefines.playDefaultFocusSound();
                            KeyConfig.toggleHotkeyGroup();
                        }
                        else if (e.getSource() == mobileButtons[0])
                        {
                            // Attack, throw, look and focus work as two-step buttons: if the
                            // cursor of that type is already up, a second press confirms it like
                            // Enter.
                            if (Singletons.cursorAnim.isVisible() && Singletons.cursorAnim.getType() == CursorType.Attack)
                            {
                                Singletons.gameScreen.handleEnterButton();
                            }
                            else
                            {
                                Singletons.gameScreen.handleAttackButton();
                            }
                        }
                        else if (e.getSource() == mobileButtons[1])
                        {
                            if (Singletons.cursorAnim.isVisible() && Singletons.cursorAnim.getType() == CursorType.Throw)
                            {
                                Singletons.gameScreen.handleEnterButton();
                            }
                            else
                            {
                                Singletons.gameScreen.handleThrowButton();
                            }
                        }
                        else if (e.getSource() == mobileButtons[2])
                        {
                            if (Singletons.cursorAnim.isVisible() && Singletons.cursorAnim.getType() == CursorType.Look)
                            {
                                Singletons.gameScreen.handleEnterButton();
                            }
                            else
                            {
                                Singletons.gameScreen.handleLookButton();
                            }
                        }
                        else if (e.getSource() == mobileButtons[3])
                        {
                            Singletons.gameScreen.handleJumpButton();
                        }
                        else if (e.getSource() == mobileButtons[4])
                        {
                            Singletons.gameScreen.handleSearchButton();
                        }
                        else if (e.getSource() == mobileButtons[5])
                        {
                            if (Singletons.cursorAnim.isVisible() && Singletons.cursorAnim.getType() == CursorType.Focus)
                            {
                                Singletons.gameScreen.handleEnterButton();
                            }
                            else
                            {
                                Singletons.gameScreen.handleFocusButton();
                            }
                        }
                        else if (e.getSource() == mobileButtons[6])
                        {
                            if (Singletons.townWindow.isShown())
                            {
                                Singletons.townWindow.handleTravelButton();
                            }
                            else
                            {
                                Singletons.gameScreen.handleTravelButton();
                            }
                        }
                        else
                        {
                            // Slot icons: while the panel is shown a click binds the selection,
                            // otherwise it runs the slot's action without a forced self-cast.
                            for (int i = 0; i < hotkeyIcons.Length; i++)
                            {
                                if (e.getSource() == hotkeyIcons[i])
                                {
                                    if (shown)
                                    {
                                        setHotkey(i);
                                    }
                                    else
                                    {
                                        handleHotkeyButton(i, false);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the panel on any change that can alter known entries, their usability or
        /// hotkeys; other creature events are ignored.
        /// </summary>
        public void handleCreatureEvent(CreatureEvent e)
        {
            switch (e.getID())
            {
                case CreatureEvent.EQUIPMENT_CHANGED:
                case CreatureEvent.TALENT_LEARNED:
                case CreatureEvent.TALENT_FORGOTTEN:
                case CreatureEvent.SPELL_LEARNED:
                case CreatureEvent.SPELL_FORGOTTEN:
                case CreatureEvent.HOTKEY_CHANGED:
                case CreatureEvent.SHAPE_CHANGED:
                    updateEntries();
                    break;
            }
        }

        /// <summary>
        /// Tries to start a talent. It returns true when the talent was performed or now waits for
        /// a target, direction or item, and false when it was refused or no input is pending. The
        /// panel is hidden first in every case.
        /// </summary>
        public bool useTalent(long talent)
        {
            // Hiding comes before any checks, so even a refused talent closes the panel.
            if (shown)
            {
                hide();
            }

            if (talent > 0L)
            {
                // One guard for four blocking states; the inner chain prints only the first that
                // applies, in this order.
                if (Singletons.player.isBlinded() || Singletons.player.isConfused() || Singletons.player.isPolymorphed() || Actions.isSwimming(Singletons.player))
                {
                    if (Singletons.player.isBlinded())
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use talents while blinded."));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                    else if (Singletons.player.isConfused())
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use talents while confused."));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                    else if (Singletons.player.isPolymorphed())
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use talents while polymorphed."));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                    else if (Actions.isSwimming(Singletons.player))
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use talents while swimming."));
                        SoundDefines.playSound(Sound.CantUse);
                    }
                    return false;
                }

                // The four talent values here are the same ones later passed to
                // Actions.shapeshift, so snaring blocks only those.
                if (Actions.isSnared(Singletons.player))
                {
                    if (talent == 16777216L || talent == 33554432L || talent == 268435456L || talent == 2147483648L)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't shapeshift while snared."));
                        SoundDefines.playSound(Sound.CantUse);
                        return false;
                    }
                }

                // With no energy left, every talent is refused with the tired message.
                if (Singletons.player.getEnergy() > 0)
                {
                    int talentRadius = Talents.getUseRadius(Singletons.player, talent);
                    bool request = false;

                    // A use radius above 1 needs a cursor target; a radius of exactly 1 asks for a
                    // direction; a radius below 1 acts at once for specific talents.
                    if (talentRadius > 1)
                    {
                        SoundDefines.playDefaultClickSound();

                        // This talent needs a thrown weapon. A main-hand weapon with the Boomerang
                        // legendary effect is thrown straight away; otherwise the inventory opens
                        // in DeadlyThrow mode to pick one.
                        if (talent == 32L)
                        {
                            if (!Singletons.inventoryWindow.isDeadlyThrowPossible())
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use deadly throw without a thrown weapon."));
                                SoundDefines.playSound(Sound.CantUse);
                                return false;
                            }
                            // After the possibility check, the main-hand weapon is thrown at once
                            // only if it has the Boomerang effect.
                            Item itemToThrow = Singletons.player.getMainHandItem();
                            if (itemToThrow is Weapon && ((Weapon)itemToThrow).hasLegendaryEffect("Boomerang"))
                            {
                                Singletons.inventoryWindow.deadlyThrow(itemToThrow);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a thrown weapon for deadly throw:"));
                                Singletons.inventoryWindow.show(InventoryMode.DeadlyThrow);
                                request = true;
                            }
                        }
                        else if (talent == 4L)
                        {
                            // This talent waits for the player's next move: quick moving is
                            // switched on and the talent is stored in GameLogic.
                            Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Start quick shot by moving:"));
                            Singletons.player.setQuickMoving(true);
                            GameLogic.setTalent(talent);
                            request = true;
                        }
                        else if (talent == 64L)
                        {
                            // Charging is refused while snared, and request stays false.
                            if (Actions.isSnared(Singletons.player))
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't charge while snared."));
                                SoundDefines.playSound(Sound.CantUse);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a target to charge at and press %s:", "$7[Enter]$0"));
                                Singletons.cursorAnim.setData(CursorType.Charge, 0, 0, talentRadius, 0L, 0L);
                                request = true;
                            }
                        }
                        else if (talent == 2048L)
                        {
                            // This talent has two forms. Hidden players with the checked bloodline
                            // get a shadowstep cursor; everyone else gets the normal attack
                            // cursor.
                            if (Singletons.player.isHidden() && Singletons.player.hasBloodline(32768L))
                            {
                                if (Actions.isSnared(Singletons.player))
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't move silently while snared."));
                                    SoundDefines.playSound(Sound.CantUse);
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a target to move silently at and press %s:", "$7[Enter]$0"));
                                    Singletons.cursorAnim.setData(CursorType.Shadowstep, 0, 0, talentRadius, 0L, 0L);
                                    request = true;
                                }
                            }
                            else
                            {
                                Singletons.cursorAnim.showAttackCursor(talent);
                                request = true;
                            }
                        }
                        else
                        {
                            Singletons.cursorAnim.showAttackCursor(talent);
                            request = true;
                        }
                    }
                    else if (talentRadius == 1)
                    {
                        // Direction talents are stored in GameLogic and finish on the next
                        // direction input.
                        SoundDefines.playDefaultClickSound();

                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a direction to use %s at:", Talents.getLowerCaseName(talent)));
                        GameLogic.setTalent(talent);
                        request = true;
                    }
                    else if (talent == 2048L)
                    {
                        // Reached only when the use radius is 0 or less for this talent, in which
                        // case it asks for a direction instead of a target.
                        SoundDefines.playDefaultClickSound();

                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a direction to move silently at:"));
                        GameLogic.setTalent(talent);
                        request = true;
                    }
                    else if (talent == 16777216L || talent == 33554432L || talent == 268435456L || talent == 2147483648L)
                    {
                        // Shapeshift and the two summon talents act immediately and end the turn
                        // with skipTurn(0).
                        Actions.shapeshift(Singletons.player, talent);
                        GameLogic.skipTurn(0);

                        request = true;
                    }
                    else if (talent == 536870912L)
                    {
                        Actions.summonPlagueBat(Singletons.player);
                        GameLogic.skipTurn(0);

                        request = true;
                    }
                    else if (talent == 4294967296L)
                    {
                        Actions.summonRatSwarm(Singletons.player);
                        GameLogic.skipTurn(0);

                        request = true;
                    }
                    else if (Talents.isActiveTalent(talent))
                    {
                        // An active talent reaching here has a use radius of 0 or less and no
                        // immediate action; the general message is followed by a requirement hint
                        // for five specific talents.
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use that talent at the moment."));

                        switch (talent)
                        {
                            case 16L:
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Requires AGI 8+ and either two small weapons or a single medium weapon."));
                                break;
                            case 128L:
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Requires STR 8+ and either a medium or large weapon."));
                                break;
                            case 256L:
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Requires a medium or large weapon."));
                                break;
                            case 512L:
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Requires a medium or large weapon."));
                                break;
                            case 1024L:
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Requires a melee weapon and a shield."));
                                break;
                        }

                        SoundDefines.playSound(Sound.CantUse);
                    }
                    else
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use passive talents."));
                        SoundDefines.playSound(Sound.CantUse);
                    }

                    // True when the player was asked for more input or an instant talent ran.
                    return request;
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You are too tired to use talents at the moment."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
            return false;
        }

        /// <summary>
        /// Casts a spell that needs a target or item, or self-casts a Self spell. Arcane spells the
        /// player does not know are routed through the amulet in equipment slot 6 instead. The
        /// panel is hidden first.
        /// </summary>
        public void castSpell(long spell)
        {
            if (shown)
            {
                hide();
            }

            // canCastSpells covers status effects, then canCastSpell covers school items and
            // per-spell components; both print their own reason and sound.
            if (!canCastSpells(spell))
            {
                return;
            }

            if (canCastSpell(spell))
            {
                // An arcane spell outside the known list is cast as the amulet's effect: the
                // cursor carries the item, and the spell id passed is 0.
                if (Spells.getSchool(spell) == SpellSchool.Arcane && !Singletons.player.getKnownSpells().contains(spell))
                {
                    // canCastSpell already refused arcane spells without an amulet in this slot,
                    // so the is-Amulet test normally passes here.
                    Item item = Singletons.player.getEquippedItem(6);
                    if (item is Amulet)
                    {
                        if (Spells.getTargetType(spell) == TargetType.Cursor || Spells.getTargetType(spell) == TargetType.Select)
                        {
                            Singletons.cursorAnim.setData(CursorType.Amulet, 0, 0, 8, 0L, 0L, item);

                            if (Spells.getTargetType(spell) == TargetType.Select)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a target or item to cast %s at and press %s:", Spells.getLowerCaseName(spell), "$7[Enter]$0"));
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a target to cast %s at and press %s:", Spells.getLowerCaseName(spell), "$7[Enter]$0"));
                            }
                            SoundDefines.playDefaultClickSound();
                        }
                        else if (Spells.getTargetType(spell) == TargetType.Self)
                        {
                            // The turn ends only when the action reports FinishAction; any other
                            // state leaves the turn open.
                            if (Actions.selfCastAmulet(Singletons.player, (Amulet)item) == ActionState.FinishAction)
                            {
                                GameLogic.skipTurn(0);
                            }
                        }
                        else if (Spells.getTargetType(spell) == TargetType.Item)
                        {
                            Singletons.cursorAnim.setData(CursorType.Amulet, 0, 0, 0, 0L, 0L, item);

                            Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select an item to cast %s on and press %s:", Spells.getLowerCaseName(spell), "$7[Enter]$0"));
                            Singletons.inventoryWindow.show(InventoryMode.Select);
                            SoundDefines.playDefaultClickSound();
                        }
                    }
                }
                else
                {
                    // Known spells use the player's cast radius for cursor targeting, or radius 0
                    // plus the inventory in Select mode for item targets; castSpellOrItemAtItem
                    // later completes item targets.
                    if (Spells.getTargetType(spell) == TargetType.Cursor || Spells.getTargetType(spell) == TargetType.Select)
                    {
                        Singletons.cursorAnim.setData(CursorType.Cast, 0, 0, Singletons.player.getCastRadius(), 0L, spell);

                        if (Spells.getTargetType(spell) == TargetType.Select)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a target or item to cast %s at and press %s:", Spells.getLowerCaseName(spell), "$7[Enter]$0"));
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select a target to cast %s at and press %s:", Spells.getLowerCaseName(spell), "$7[Enter]$0"));
                        }
                        SoundDefines.playDefaultClickSound();
                    }
                    else if (Spells.getTargetType(spell) == TargetType.Self)
                    {
                        // Self spells go through selfCastSpell, which runs both check methods a
                        // second time.
                        selfCastSpell(spell);
                    }
                    else if (Spells.getTargetType(spell) == TargetType.Item)
                    {
                        Singletons.cursorAnim.setData(CursorType.Cast, 0, 0, 0, 0L, spell);

                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "Select an item to cast %s on and press %s:", Spells.getLowerCaseName(spell), "$7[Enter]$0"));
                        Singletons.inventoryWindow.show(InventoryMode.Select);
                        SoundDefines.playDefaultClickSound();
                    }
                }
            }
        }

        /// <summary>
        /// Finishes an item-targeted action for whatever the cursor holds: a scroll, wand, amulet
        /// or rune item, or otherwise a spell. It ends the turn on success and clears the cursor
        /// data. A null item does nothing, not even clearing the cursor.
        /// </summary>
        public void castSpellOrItemAtItem(Item item)
        {
            if (shown)
            {
                hide();
            }

            if (item != null)
            {
                Item cursorItem = Singletons.cursorAnim.getItem();
                long cursorSpell = Singletons.cursorAnim.getSpell();

                // A held item takes precedence over a held spell; if the item is none of the four
                // handled types, nothing happens apart from clearing the cursor.
                if (cursorItem != null)
                {
                    if (cursorItem is Scroll)
                    {
                        // A scroll cannot target itself. Otherwise it is applied to the item,
                        // removed from the inventory, and the turn ends.
                        if (cursorItem != item)
                        {
                            Scroll scroll = (Scroll)cursorItem;
                            Scrolls.handleScrollHitOnItem(Singletons.player, scroll, item);
                            // Wands and amulets below are not removed, so only the scroll is
                            // consumed here.
                            Singletons.player.getItemArray().removeItem(scroll);

                            GameLogic.skipTurn(0);
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast a scroll on itself, nice try though!"));
                            SoundDefines.playSound(Sound.CantUse);
                        }
                    }
                    else if (cursorItem is Wand)
                    {
                        Wand wand = (Wand)cursorItem;
                        Wands.handleWandHitOnItem(Singletons.player, wand, item);

                        GameLogic.skipTurn(0);
                    }
                    else if (cursorItem is Amulet)
                    {
                        Amulet amulet = (Amulet)cursorItem;
                        Amulets.handleAmuletHitOnItem(Singletons.player, amulet, item);

                        GameLogic.skipTurn(0);
                    }
                    else if (cursorItem is Rune)
                    {
                        Rune rune = (Rune)cursorItem;

                        // A rune with this effect value only works on melee or ranged weapons. A
                        // unique weapon keeps its name; any other weapon opens the console
                        // prefilled with a name, and the rune is finished later by the console.
                        if (rune.getEffect() == 1073741824L)
                        {
                            if (item is Weapon)
                            {
                                Weapon weapon = (Weapon)item;

                                if (weapon.isMelee() || weapon.isRanged())
                                {
                                    // Either way the method returns early after clearing the
                                    // cursor, without ending the turn here.
                                    if (weapon.isUnique())
                                    {
                                        Enchants.handleRuneOfTheImp(rune, weapon, weapon.getName());
                                    }
                                    else
                                    {
                                        if (Singletons.MOBILE)
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.ConsoleAnim, "Type the name of your legendary weapon or tap the game area to cancel."));
                                        }
                                        else
                                        {
                                            Singletons.combatLog.println(Localization.getString(StrCat.ConsoleAnim, "Type the name of your legendary weapon or press %s to cancel:", "$7[Escape]$0"));
                                        }
                                        // The caret is set to 10, the length of the prefilled
                                        // text, so typing continues after it.
                                        Singletons.consoleAnim.setText("Orangutang");
                                        Singletons.consoleAnim.setCaretIndex(10);
                                        Singletons.consoleAnim.show(rune, weapon);
                                    }
                                    // Cursor data is cleared before the early return, because the
                                    // shared clear at the end of the method is skipped.
                                    Singletons.cursorAnim.clearData(false);
                                    return;
                                }
                            }

                            Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use %s on items that are not wieldable weapons.", rune.getTheName(false)));
                            SoundDefines.playSound(Sound.CantUse);
                        }
                        else
                        {
                            // Other runes apply through Enchants; a blessed rune survives the use
                            // but loses its blessing, while an unblessed one is removed.
                            if (Enchants.handleRuneUseOnItem(Singletons.player, rune, item))
                            {
                                if (rune.isBlessed())
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s shines brightly for a moment.", rune.getTheName(true)));
                                    ParticleEffects.showRefillEffect(Singletons.player.getX(), Singletons.player.getY(), 0);
                                    rune.setBlessed(false);
                                }
                                else
                                {
                                    Singletons.player.getItemArray().removeItem(rune);
                                }

                                GameLogic.skipTurn(0);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't use runes on items that are not blessed and double enchanted."));
                                SoundDefines.playSound(Sound.CantUse);
                            }
                        }
                    }
                }
                else if (cursorSpell > 0)
                {
                    // A held spell is applied to the item by Actions.selfCastOnItem, and only a
                    // true result ends the turn.
                    if (Actions.selfCastOnItem(Singletons.player, item, cursorSpell))
                    {
                        GameLogic.skipTurn(0);
                    }
                }

                // Reached in every non-null case except the weapon-rune early return, so the
                // cursor never keeps a stale item or spell.
                Singletons.cursorAnim.clearData(false);
            }
        }

        /// <summary>
        /// Casts a spell on the player without a target cursor, after the same two checks as
        /// castSpell, and ends the turn only on FinishAction. Unknown arcane spells use the
        /// amulet's self-cast instead.
        /// </summary>
        public void selfCastSpell(long spell)
        {
            if (shown)
            {
                hide();
            }

            if (!canCastSpells(spell))
            {
                return;
            }

            if (canCastSpell(spell))
            {
                // If slot 6 does not hold an Amulet here, the call does nothing further.
                if (Spells.getSchool(spell) == SpellSchool.Arcane && !Singletons.player.getKnownSpells().contains(spell))
                {
                    Item item = Singletons.player.getEquippedItem(6);
                    if (item is Amulet && Actions.selfCastAmulet(Singletons.player, (Amulet)item) == ActionState.FinishAction)
                    {
                        GameLogic.skipTurn(0);
                    }
                }
                else
                {
                    // The true argument is passed to Actions.selfCastSpell as given; its meaning
                    // lies in Actions.
                    if (Actions.selfCastSpell(Singletons.player, spell, true) == ActionState.FinishAction)
                    {
                        GameLogic.skipTurn(0);
                    }
                }
            }
        }

        /// <summary>
        /// Checks, in order, two statuses that block whole spell groups by bit mask, then
        /// blindness, confusion, polymorph and shapeshift. It returns false with a message and a
        /// sound at the first failure.
        /// </summary>
        private bool canCastSpells(long spell)
        {
            // Status 83 blocks every spell whose bit falls in this mask, which the message calls
            // summon spells; status 84 does the same for the teleport mask below.
            if (Singletons.player.isAffectedBy(83))
            {
                if ((spell & 10704845342244864L) > 0L)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast summon spells while exhausted."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }
            if (Singletons.player.isAffectedBy(84))
            {
                if ((spell & 576460752336977920L) > 0L)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast teleport spells while disoriented."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }

            // The school is fetched once and used only by the shapeshift check at the end.
            SpellSchool spellSchool = Spells.getSchool(spell);

            if (Singletons.player.isBlinded())
            {
                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast spells while blinded."));
                SoundDefines.playSound(Sound.CantUse);
                return false;
            }
            if (Singletons.player.isConfused())
            {
                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast spells while confused."));
                SoundDefines.playSound(Sound.CantUse);
                return false;
            }
            if (Singletons.player.isPolymorphed() && !Singletons.player.isTalentKnown(131072L))
            {
                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast spells while polymorphed."));
                SoundDefines.playSound(Sound.CantUse);
                return false;
            }
            // While shapeshifted, only Bestial spells are allowed, unless isDingbatForm() is true,
            // which allows every school.
            if (Singletons.player.isShapeshifted() && spellSchool != SpellSchool.Bestial && !Singletons.player.isDingbatForm())
            {
                Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast spells while shapeshifted."));
                SoundDefines.playSound(Sound.CantUse);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the item each school needs and the component some single spells need, returning
        /// false with a message at the first miss. A spell value of 0 passes the checks but still
        /// returns false from the last line.
        /// </summary>
        private bool canCastSpell(long spell)
        {
            // Arcane needs an Amulet in equipment slot 6 that is off cooldown and not being
            // channeled.
            if (Spells.getSchool(spell) == SpellSchool.Arcane)
            {
                Item item = Singletons.player.getEquippedItem(6);
                if (item is Amulet)
                {
                    Amulet amulet = (Amulet)item;
                    if (amulet.getCooldown() > 0)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "The spell is on a cooldown with %d turns remaining.", amulet.getCooldown()));
                        SoundDefines.playSound(Sound.CantUse);
                        return false;
                    }
                    // Channeling is stopped here as a side effect: the channeler is reset to null
                    // even though the cast is refused.
                    if (Singletons.player.isChanneling())
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't channel arcane spells through the wand."));
                        SoundDefines.playSound(Sound.CantUse);
                        Singletons.player.setChanneler(null);
                        return false;
                    }
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast arcane spells without an amulet."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }
            else if (Spells.getSchool(spell) == SpellSchool.Bestial)
            {
                // Bestial and Abyssal schools each need a specific named item in the inventory.
                if (!Singletons.player.getItemArray().contains("Fairy Jizzed Bull Horn"))
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast bestial spells without a bull horn."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }
            else if (Spells.getSchool(spell) == SpellSchool.Abyssal)
            {
                if (!Singletons.player.getItemArray().contains("Engraved Pyramidion"))
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast abyssal spells without a pyramidion."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }

            // Per-spell components are checked after the school; two of these spells share the
            // Soul Gem test, and one defers to Spells.canCastRitualSacrifice.
            if (spell == 67108864L)
            {
                if (!Singletons.player.getItemArray().contains("Soul Gem"))
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast release soul without a soul gem."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }
            else if (spell == 140737488355328L)
            {
                if (!Singletons.player.getItemArray().contains("Blood Cap"))
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast shroom grenade without a blood cap."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }
            else if (spell == 2251799813685248L)
            {
                if (!Singletons.player.getItemArray().contains("Soul Gem"))
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast army of the dead without a soul gem."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }
            else if (spell == 144115188075855872L)
            {
                if (!Spells.canCastRitualSacrifice(Singletons.player, 0, 0, true))
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.SpellbookWindow, "You can't cast ritual sacrifice without an amulet of sacrifice."));
                    SoundDefines.playSound(Sound.CantUse);
                    return false;
                }
            }
            // Returns false for spell 0 or a negative spell value even when every item check
            // passed.
            return spell > 0L;
        }
    }
}
