/*
 * Draws the player's health panel: an armour value, a shader-cut health fill with its text, a row
 * of up to nine energy pips, and up to ten status effect icons with counters. updateAnims reads
 * every value from TcgPlayer and runs at construction and on each TcgEvent this object receives.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using System.Collections.Generic;
using Rogue;
using Tcg.Logic;
using UnityEngine;

namespace Tcg.Gfx.Anims
{
    public class HealthAnim : ImageAnim, TcgListener
    {
        /// <summary>
        /// Number of slots for status icons and their counters.
        /// </summary>
        private const int EFFECT_ICONS = 10;

        private ImageAnim armourValue;

        private ImageAnim healthLevel;

        private TextAnim healthText;

        private MultiRectAnim energyLevels;

        private MultiRectAnim statusEffects;

        private MultiRectAnim statusCounters;

        public HealthAnim() : base("HealthAnim", "rogue/images/interface/healthBar", 7, 340, AnimObject.Align.BottomLeft)
        {
            armourValue = new ImageAnim("ArmourValue", "tcg/images/interface/armourValues", 12, 8, 5, 2, AnimObject.Align.TopLeft);
            this.addChild(armourValue);
            healthLevel = new ImageAnim("HealthLevel", "rogue/images/interface/healthLevel", 87, 19, AnimObject.Align.TopLeft);
            // The fill length is driven through this shader's _Cutoff value.
            healthLevel.setShader((Shader)Resources.Load("rogue/shaders/HealthShader"));
            this.addChild(healthLevel);
            healthText = new TextAnim("HealthText", 160, -3, null, FontDefines.DEFAULT_FONT, 32);
            this.addChild(healthText);
            List<AnimRect> rects = new List<AnimRect>();
            // Nine energy pip rects, 36 units apart.
            for (int i = 0; i < 9; i++)
            {
                rects.Add(new AnimRect(i * 36, 0, 36, 36));
            }
            energyLevels = new MultiRectAnim("EnergyLevels", "rogue/images/interface/energyLevel", 88, 82, rects, 3, 1, AnimObject.Align.TopLeft);
            this.addChild(energyLevels);
            rects = new List<AnimRect>();
            for (int i = 0; i < EFFECT_ICONS; i++)
            {
                rects.Add(new AnimRect(i * 32, 0, 32, 32));
            }
            statusEffects = new MultiRectAnim("StatusEffects", "tcg/images/interface/statusEffects", 90, -24, rects, 4, 4, AnimObject.Align.TopLeft);
            this.addChild(statusEffects);
            rects = new List<AnimRect>();
            for (int i = 0; i < EFFECT_ICONS; i++)
            {
                // Counter rects are 18x14 but keep the 32-unit spacing, so each one sits on its
                // icon.
                rects.Add(new AnimRect(i * 32, 0, 18, 14));
            }
            statusCounters = new MultiRectAnim("StatusCounters", "tcg/images/interface/statusCounters", 88, -24, rects, EFFECT_ICONS, EFFECT_ICONS, AnimObject.Align.TopLeft);
            this.addChild(statusCounters);
            updateAnims();
        }

        public void updateAnims()
        {
            // The armour value is used directly as the frame index.
            armourValue.setImageIndex(TcgPlayer.getArmour());
            // Fraction of max health: 30 of 40 gives 0.75, and a negative health is clamped to 0
            // before it reaches the shader.
            float cutoff = TcgPlayer.getHealth() / (float)TcgPlayer.getMaxHealth();
            healthLevel.getMaterial().SetFloat("_Cutoff", cutoff > 0.0f ? cutoff : 0.0f);
            healthText.setText("" + TcgPlayer.getHealth() + "/" + TcgPlayer.getMaxHealth());
            // Pips up to max energy use frame 2 when filled and frame 1 when empty, and pips
            // beyond the max stay at 0. Energy 3 of max 5 gives 2,2,2,1,1,0,0,0,0.
            int[] indexes = new int[9];
            int energyLevel = TcgPlayer.getEnergy();
            for (int i = 0, maxEnergy = TcgPlayer.getMaxEnergy(); i < maxEnergy; i++)
            {
                indexes[i] = energyLevel > i ? 2 : 1;
            }
            energyLevels.setImageIndexes(indexes);
            int statusCount = 0;
            // The 16 status values are scanned in order, and active ones are packed into the
            // leftmost slots; the icon frame is the effect value and the counter frame is its
            // count.
            for (int i = 0, effectCount = 16; i < effectCount; i++)
            {
                StatusEffect effect = (StatusEffect)i;
                int count = TcgPlayer.getEffectCount(effect);
                if (count > 0)
                {
                    statusEffects.setImageIndex(statusCount, (int)effect);
                    statusCounters.setImageIndex(statusCount, count);
                    statusCount++;
                }
            }
            // Leftover slots are reset to frame 0, so icons from the previous update disappear.
            for (int i = statusCount; i < EFFECT_ICONS; i++)
            {
                statusEffects.setImageIndex(i, 0);
                statusCounters.setImageIndex(i, 0);
            }
        }

        public void handleTcgEvent(TcgEvent e)
        {
            // Any event triggers a full redraw of the panel.
            updateAnims();
        }
    }
}
