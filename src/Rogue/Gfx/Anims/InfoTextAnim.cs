/*
 * Pops up a centered banner with a title and a larger info line, drops it from above the screen
 * with a small bounce, then fades it out. The constructor builds two fixed Mutators. mover has
 * four linear position steps. blender holds full opacity for 5000, then fades to 0 over 1000.
 * showText plays a sound, sets both texts and restarts both Mutators; when blender ends at zero
 * opacity the banner hides itself. showLevelUp chooses the sound from the level number.
 */
using System;
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Items;

namespace Rogue.Gfx.Anims
{
    public class InfoTextAnim : ImageAnim, AnimListener
    {
        private TextAnim titleText;
        private TextAnim infoText;
        private Mutator mover;
        private Mutator blender;

        public InfoTextAnim() : base("InfoTextAnim", "rogue/images/interface/infoText", 0, 0, Align.Center)
        {
            setZOffset(0.6f);
            titleText = new TextAnim("TitleText", 0, -26, null, FontDefines.DEFAULT_FONT, 32, Align.Center);
            titleText.setTintColor(ColorDefines.WHITE);
            addChild(titleText);
            infoText = new TextAnim("InfoText", 0, 21, null, FontDefines.DEFAULT_FONT, 42, Align.Center);
            infoText.setTintColor(ColorDefines.INFOTEXT);
            addChild(infoText);
            mover = new Mutator(this);
            // Retina uses a different resting y and bounce offsets 1.5 times larger (24, -12, 6
            // against 16, -8, 4), along with the 1.5 scale applied at the end.
            int endy = Singletons.RETINA ? -370 : -240;
            if (Singletons.RETINA) {
                mover.addMutation(new Mutation(400, new Position(0, -screenHeight / 2), new Position(0, endy + 24), Mutation.Movement.Linear));
                mover.addMutation(new Mutation(100, new Position(0, endy + 24), new Position(0, endy - 12), Mutation.Movement.Linear));
                mover.addMutation(new Mutation(50, new Position(0, endy - 12), new Position(0, endy + 6), Mutation.Movement.Linear));
                mover.addMutation(new Mutation(50, new Position(0, endy + 6), new Position(0, endy), Mutation.Movement.Linear));
            } else {
                // Non-retina trace: from half a screen height above to -224, overshoot to -248,
                // back to -236, and settle at -240, for a total length of 600.
                mover.addMutation(new Mutation(400, new Position(0, -screenHeight / 2), new Position(0, endy + 16), Mutation.Movement.Linear));
                mover.addMutation(new Mutation(100, new Position(0, endy + 16), new Position(0, endy - 8), Mutation.Movement.Linear));
                mover.addMutation(new Mutation(50, new Position(0, endy - 8), new Position(0, endy + 4), Mutation.Movement.Linear));
                mover.addMutation(new Mutation(50, new Position(0, endy + 4), new Position(0, endy), Mutation.Movement.Linear));
            }
            blender = new Mutator(this);
            // Opacity stays at 1 for 5000, then falls to 0 over 1000.
            blender.addMutation(new Mutation(5000, 1, 1));
            blender.addMutation(new Mutation(1000, 1, 0));
            addAnimListener(this);
            if (Singletons.RETINA)
                setScale(1.5f, false);
        }
        public override void setOpacity(float opacity)
        {
            base.setOpacity(opacity);
            titleText.setOpacity(opacity);
            infoText.setOpacity(opacity);
        }
        public void showLevelUp(int level)
        {
            showText(Localization.getString(StrCat.GUIPops, "You have reached"), 
                Localization.getString(StrCat.GUIPops, "Level %d", level), 
                level % 3 != 2 ? Sound.LevelUpDing : Sound.HeritageGained
            );
        }
        public void showText(String title, String info, Sound sound = Sound.Undefined)
        {
            SoundDefines.playSound(sound);
            titleText.setText(title, 0);
            infoText.setText(info, 0);
            // Both Mutators are stopped and started on every call, so a new message replays the
            // same drop and fade sequence.
            mover.stop();
            mover.start();
            blender.stop();
            blender.start();
            setVisible(true);
        }
        public void handleAnimEvent(AnimEvent e)
        {
            // Hides only when blender, not mover, ends and the opacity has reached exactly 0.
            if (e.getID() == AnimEvent.ANIM_ENDED && e.getMutator() == blender && getOpacity() == 0f)
                setVisible(false);
        }
    }
}
