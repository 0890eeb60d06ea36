/*
 * Builds the player's status bar: name and title, health numbers with a shader-cut fill image, up
 * to nine energy pips, an optional shield line and a half-scale creature view. Making the bar
 * visible binds it to Singletons.player as a creature listener and refreshes it; hiding it
 * unbinds. updateValues reads every value from the player, or shows fixed placeholder values when
 * there is no player. Presses either finish a pending cursor action or escape, then return focus
 * to the game screen. Held presses are passed on to the game screen in screen coordinates, and
 * hovering fades the bar.
 */
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Creatures;

namespace Rogue.Gfx.Anims
{
    public class HealthBarAnim : ImageAnim, InputListener, CreatureListener
    {
        /// <summary>
        /// Cap on drawn energy pips; each pip is 36 wide, so the row spans at most 9 * 36 = 324.
        /// </summary>
        private const int MAX_ENERGY = 9;
        private TextAnim nameText;
        private TextAnim healthText;
        private ImageAnim healthLevel;
        private MultiRectAnim energyLevels;
        private TextAnim shieldText;
        private CreatureAnim creatureAnim;

        public HealthBarAnim() : base("HealthBar", "rogue/images/interface/healthBar", 0, 50, Align.Top)
        {
            setClickable(true);
            setZOffset(0.6f);
            nameText = new TextAnim("NameText", 94, -30, null, FontDefines.DEFAULT_FONT, 32, Align.TopLeft);
            addChild(nameText);
            healthText = new TextAnim("HealthText", 160, -3, null, FontDefines.DEFAULT_FONT, 32, Align.Center);
            addChild(healthText);
            healthLevel = new ImageAnim("HealthLevel", "rogue/images/interface/healthLevel", 87, 19, Align.TopLeft);
            healthLevel.setShader((Shader)Resources.Load("rogue/shaders/HealthShader"));
            addChild(healthLevel);
            var rects = new System.Collections.Generic.List<AnimRect>();
            // One 36x36 rect per pip, laid side by side: pip 3 starts at x 108.
            for (int i = 0; i < MAX_ENERGY; i++)
                rects.Add(new AnimRect(i * 36, 0, 36, 36, Align.Center));
            // The pip image has three frames; updateValues uses 2 for filled and 1 for empty, and
            // leaves 0 for pips beyond the player's maximum.
            energyLevels = new MultiRectAnim("EnergyLevels", "rogue/images/interface/energyLevel", 88, 82, rects, 3, 1, Align.TopLeft);
            addChild(energyLevels);
            shieldText = new TextAnim("ShieldText", 0, -5, null, FontDefines.DEFAULT_FONT, 24, Align.Left);
            shieldText.setTintColor(new Color32(95, 159, 255, 255));
            shieldText.setVisible(false);
            // The shield text is a child of the pip row, so its x is relative to that row and is
            // set from the pip count.
            energyLevels.addChild(shieldText);
            creatureAnim = new CreatureAnim("PlayerAnim", -56, -30, Align.Left);
            creatureAnim.setAnimScale(0.5f);
            addChild(creatureAnim);
            addInputListener(this);
        }
        public override void setOpacity(float opacity)
        {
            base.setOpacity(opacity);
            AnimObject child = getChild();
            int count = countChildren();
            // Walks the direct children as a linked list, taking countChildren() steps from
            // getChild().
            for (int i = 0; i < count; i++) {
                child.setOpacity(opacity);
                child = child.getNext();
            }
            // shieldText is a child of energyLevels, not of this bar, so the loop over direct
            // children does not reach it.
            shieldText.setOpacity(opacity);
        }
        public override void setVisible(bool visible)
        {
            base.setVisible(visible);
            if (visible) {
                // Listener registration follows visibility, so only a visible bar receives player
                // events; hiding also clears the creature view.
                if (Singletons.player != null) {
                    creatureAnim.setCreature(Singletons.player);
                    Singletons.player.addCreatureListener(this);
                }
                updateValues();
            } else {
                if (Singletons.player != null) {
                    creatureAnim.setCreature(null);
                    Singletons.player.removeCreatureListener(this);
                }
            }
        }
        private void updateValues()
        {
            if (Singletons.player != null) {
                string title = Singletons.player.getLocalizedTitle();
                if (title != null)
                    nameText.setText(Singletons.player.getName() + " " + title, 0);
                else
                    nameText.setText(Singletons.player.getName(), 0);
                healthText.setText(Singletons.player.getHealth() + "/" + Singletons.player.getMaxHealth(), 0);
                // The fraction of health left drives the shader's _Cutoff: 3 of 7 health gives
                // about 0.43, and a negative value is clamped to 0.
                float health = (float)Singletons.player.getHealth() / (float)Singletons.player.getMaxHealth();
                healthLevel.getMaterial().SetFloat("_Cutoff", health > 0 ? health : 0);
                int[] energies = new int[MAX_ENERGY];
                int count = Singletons.player.getMaxEnergy();
                // With a maximum energy of 12 only 9 pips are drawn; with 5, the last four pips
                // stay at frame 0.
                if (count > MAX_ENERGY)
                    count = MAX_ENERGY;
                for (int i = 0; i < count; i++)
                    energies[i] = Singletons.player.getEnergy() > i ? 2 : 1;
                energyLevels.setImageIndexes(energies);
                // Places the shield text 6 past the last pip: 5 pips gives x 186.
                shieldText.setX(count * 36 + 6);
                string shieldString = "";
                // Mana shield numbers appear only while the ring of shielding modifier is
                // positive.
                if (Singletons.player.getEquipment().getRingOfShieldingModifier() > 0)
                    shieldString = Singletons.player.getManaShield() + "/" + Singletons.player.getMaxManaShield();
                Effect effect = Singletons.player.getEffects().findEffect(Effects.DIVINE_SHIELD);
                if (effect != null) {
                    // Divine shield duration is integer-divided by 10, plus 1, then capped at 36:
                    // a duration of 95 shows 10, and 400 shows 36.
                    int duration = effect.getDuration() / 10 + 1;
                    if (duration > 36)
                        duration = 36;
                    if (shieldString.Length > 0)
                        shieldString = shieldString + " DS: " + duration;
                    else
                        shieldString = "DS: " + duration;
                }
                if (shieldString.Length > 0) {
                    shieldText.setText(shieldString, 0);
                    shieldText.setVisible(true);
                } else
                    shieldText.setVisible(false);
            } else {
                // Placeholder values when there is no player: a full health fill and three filled
                // pips, with the remaining pips at frame 0.
                nameText.setText("Player", 0);
                healthText.setText("7/7", 0);
                healthLevel.getMaterial().SetFloat("_Cutoff", 1f);
                int[] energies = new int[MAX_ENERGY];
                {
                    energies[0] = 2;
                    energies[1] = 2;
                    energies[2] = 2;
                }
                energyLevels.setImageIndexes(energies);
                shieldText.setVisible(false);
            }
        }
        public void handleInputEvent(InputEvent e)
        {
            int id = e.getID();
            switch (id) {
                case InputEvent.MOUSE_PRESSED:
                    // While the cursor is visible, a left press finishes its action and any other
                    // button is treated as escape.
                    if (Singletons.cursorAnim.isVisible()) {
                        if (e.getButton() == InputEvent.LEFT_BUTTON)
                            Singletons.cursorAnim.finishCursorAction();
                        else if (Singletons.cursorAnim.isVisible())
                            Singletons.gameScreen.handleEscapeButton();
                    }
                    // After any press on the bar, focus goes back to the game screen if that
                    // screen is visible.
                    if (Singletons.gameScreen.isVisible())
                        gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
                    break;
                case InputEvent.MOUSE_HELD_DOWN:
                    if (Singletons.gameScreen.isVisible())
                        Singletons.gameScreen.handleInputEvent(new InputEvent(InputEvent.MOUSE_HELD_DOWN, Singletons.gameScreen, 0, getScreenX() + e.getX(), getScreenY() + e.getY()));
                    break;
                case InputEvent.MOUSE_ENTERED:
                    // Hovering sets the bar and its children to 0.1 opacity; leaving restores 1.
                    setOpacity(0.1f);
                    break;
                case InputEvent.MOUSE_EXITED:
                    setOpacity(1f);
                    break;
            }
        }
        public void handleCreatureEvent(CreatureEvent e)
        {
            int id = e.getID();
            switch (id) {
                // Event 2 refreshes only while divine shield is active; the IDs listed below
                // always refresh.
                case 2:
                    if (Singletons.player.isAffectedBy(Effects.DIVINE_SHIELD))
                        updateValues();
                    break;
                case 3:
                case 4:
                case 18:
                case 19:
                case 20:
                case 30:
                    updateValues();
                    break;
            }
        }
    }
}
