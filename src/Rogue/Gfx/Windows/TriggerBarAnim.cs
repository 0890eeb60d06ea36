/*
 * Draws a radial bar of seven hotkey icons that scales in when a trigger is held and out when it
 * is released, showing the name of the selected talent or spell. show picks hotkey group 0 for the
 * left trigger and 1 for the right, fills the icons from KeyConfig through updateEntries, and
 * restores that trigger's remembered selection. Each trigger keeps its own selected index, which
 * getHotkey, getTalent and getSpell read for whichever trigger is active. Clicking an icon selects
 * it and passes it to the spellbook window, and HOTKEY_CHANGED events from the player re-sync the
 * active trigger and the icons.
 */
using UnityEngine;
using Jaldalin;
using Jaldalin.Utils;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx;
using Rogue.Logic;
using Rogue.Logic.Knowledge;

namespace Rogue.Gfx.Windows {
    public class TriggerBarAnim : ImageAnim, CreatureListener, InputListener {
        private TextAnim spellName;
        private ImageAnim iconHilite;
        private IconAnim[] hotkeyIcons;
        private Mutator mutator;
        /// <summary>
        /// True between show and hide; guards both so repeated calls neither restart the scale
        /// animation nor replay sounds.
        /// </summary>
        private bool shown;
        /// <summary>
        /// Which trigger owns the bar: false selects the left hotkey slot and group 0, true the
        /// right slot and group 1.
        /// </summary>
        private bool rightTrigger;
        /// <summary>
        /// Selected icon index per trigger; 7, as set by exitGame, is one past the last icon and
        /// means no selection.
        /// </summary>
        private int leftHotkey;
        private int rightHotkey;
        
        public TriggerBarAnim() : base("TriggerBar", "rogue/images/interface/triggerBar", 0, 0, Align.Center) {
            setZOffset(1f);
            // Starts collapsed at scale 0; show and hide animate the scale between 0 and 1.
            setScale(0f, false);
            
            spellName = new TextAnim("SpellName", 0, 0, null, FontDefines.DEFAULT_FONT, 42, Align.Center);
            spellName.setTintColor(ColorDefines.INFOTEXT);
            // Placeholder text, later replaced by selectHotkey or cleared by exitGame.
            spellName.setText("Dispel Magic", 0);
            addChild(spellName);
            
            iconHilite = new ImageAnim("IconHilite", "rogue/images/interface/triggerHilite", 52, 368, Align.TopLeft);
            addChild(iconHilite);
            
            hotkeyIcons = new IconAnim[7];
            for (int i = 0; i < hotkeyIcons.Length; i++) {
                hotkeyIcons[i] = new IconAnim("HotkeyIcon" + i, "rogue/images/interface/spellIcons", 
                    ICON_COORDS[i, 0], ICON_COORDS[i, 1], 8, 16, Align.TopLeft);
                // Each icon starts on image 1 until updateEntries sets its real image.
                hotkeyIcons[i].setImageIndex(1, 0, 0);
                hotkeyIcons[i].addInputListener(this);
                hotkeyIcons[i].setEnabled(true);
                addChild(hotkeyIcons[i]);
            }
            
            mutator = new Mutator(this);
        }
        
        /// <summary>
        /// Top-left corner of each icon in bar coordinates, indexed like the hotkeys. selectHotkey
        /// offsets these by -14 for the highlight, so index 0 at (66, 382) gives (52, 368), the
        /// highlight's initial position.
        /// </summary>
        private static int[,] ICON_COORDS = new int[,] {
            {66, 382},
            {4, 224},
            {66, 66},
            {224, 4},
            {382, 66},
            {444, 224},
            {382, 382}
        };

        public void enterGame() {
            Singletons.player.addCreatureListener(this);
        }
        
        /// <summary>
        /// Player may be null here, so listener removal is guarded. The rest resets the bar to
        /// blank icons, no highlight, the left trigger and no selection on either side.
        /// </summary>
        public void exitGame() {
            if (Singletons.player != null) {
                Singletons.player.removeCreatureListener(this);
            }
            spellName.setText(null, 0);
            for (int i = 0; i < hotkeyIcons.Length; i++) {
                hotkeyIcons[i].setImageIndex(0, 0, 0);
            }
            iconHilite.setVisible(false);
            rightTrigger = false;
            leftHotkey = 7;
            rightHotkey = 7;
        }

        public bool isShown() {
            return shown;
        }
        
        public int getHotkey() {
            if (!rightTrigger) {
                return leftHotkey;
            } else {
                return rightHotkey;
            }
        }
        
        public long getTalent() {
            if (!rightTrigger) {
                return KeyConfig.getHotkeyTalent(leftHotkey);
            } else {
                return KeyConfig.getHotkeyTalent(rightHotkey);
            }
        }
        
        public long getSpell() {
            if (!rightTrigger) {
                return KeyConfig.getHotkeySpell(leftHotkey);
            } else {
                return KeyConfig.getHotkeySpell(rightHotkey);
            }
        }
        
        /// <summary>
        /// Ignored while already shown, so pressing the other trigger does not switch sides until
        /// the bar has been hidden.
        /// </summary>
        public void show(bool rightTrigger) {
            if (!shown) {
                this.rightTrigger = rightTrigger;
                int group = rightTrigger ? 1 : 0;
                // updateEntries is called here only when the group is already active; when the
                // group differs, only KeyConfig.setHotkeyGroup is called at this point.
                if (KeyConfig.getHotkeyGroup() != group) {
                    KeyConfig.setHotkeyGroup(group);
                } else {
                    updateEntries();
                }
                shown = true;
                mutator.stop();
                mutator.clearMutations();
                // The animation starts from the current scale, so showing during an unfinished
                // hide grows from wherever the bar is, reaching full size over a duration of 150.
                mutator.addMutation(new Mutation(150L, new Scale(getScaleX(), getScaleY()), new Scale(1f, 1f)));
                mutator.start();
                SoundDefines.playSound(Sound.ShowWindow, null, null);
            }
        }
        
        public void hide(bool rightTrigger) {
            // Releasing the trigger that did not open the bar leaves it shown.
            if (shown && this.rightTrigger == rightTrigger) {
                shown = false;
                mutator.stop();
                mutator.clearMutations();
                mutator.addMutation(new Mutation(150L, new Scale(getScaleX(), getScaleY()), new Scale(0f, 0f)));
                mutator.start();
                SoundDefines.playSound(Sound.HideWindow, null, null);
            }
        }
        
        /// <summary>
        /// Talents take precedence over spells in a slot. With getBit returning 3, a talent shows
        /// image 4 and a spell image 67, while an empty slot shows image 0.
        /// </summary>
        private void updateEntries() {
            for (int i = 0; i < hotkeyIcons.Length; i++) {
                long talent = KeyConfig.getHotkeyTalent(i);
                long spell = KeyConfig.getHotkeySpell(i);
                if (talent > 0) {
                    hotkeyIcons[i].setImageIndex(BitDefines.getBit(talent) + 1, 0, 0);
                } else if (spell > 0) {
                    hotkeyIcons[i].setImageIndex(BitDefines.getBit(spell) + 64, 0, 0);
                } else {
                    hotkeyIcons[i].setImageIndex(0, 0, 0);
                }
            }
            // Reapplies the active trigger's remembered index so the name and highlight match the
            // refreshed icons.
            selectHotkey(rightTrigger ? rightHotkey : leftHotkey);
        }
        
        /// <summary>
        /// The index is stored even when out of range; in that case the highlight is hidden and the
        /// name is cleared.
        /// </summary>
        public void selectHotkey(int index) {
            if (rightTrigger) {
                rightHotkey = index;
            } else {
                leftHotkey = index;
            }
            if (index >= 0 && index < hotkeyIcons.Length) {
                long talent = KeyConfig.getHotkeyTalent(index);
                long spell = KeyConfig.getHotkeySpell(index);
                if (talent > 0) {
                    spellName.setText(Talents.getLocalizedName(talent), 0);
                } else if (spell > 0) {
                    spellName.setText(Spells.getLocalizedName(spell), 0);
                } else {
                    spellName.setText(null, 0);
                }
                // The highlight sits 14 units up and to the left of the icon's corner.
                iconHilite.setPosition(ICON_COORDS[index, 0] - 14, ICON_COORDS[index, 1] - 14);
                iconHilite.setVisible(true);
            } else {
                iconHilite.setVisible(false);
                spellName.setText(null, 0);
            }
        }
        
        public void handleInputEvent(InputEvent e) {
            if (e.getID() == InputEvent.ACTION_EVENT) {
                // Only the first matching icon is handled. After selecting it, the spellbook
                // window receives the index and focus returns to the game screen's target.
                for (int i = 0; i < hotkeyIcons.Length; i++) {
                    if (e.getSource() == hotkeyIcons[i]) {
                        selectHotkey(i);
                        Singletons.spellbookWindow.handleHotkeyButton(i, false);
                        AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
                        break;
                    }
                }
            }
        }

        public void handleCreatureEvent(CreatureEvent e) {
            if (e.getID() == CreatureEvent.HOTKEY_CHANGED) {
                // Keeps the active trigger in step with the current group, then reloads the icons
                // and the selection.
                rightTrigger = KeyConfig.getHotkeyGroup() == 1;
                updateEntries();
            }
        }
    }
}
