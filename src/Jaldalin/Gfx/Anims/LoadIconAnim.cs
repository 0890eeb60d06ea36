/*
 * A load icon that hides itself when its animation ends; showLoadIcon makes it visible, spins it
 * and fades it in and out over the requested duration.
 */
using UnityEngine;

namespace Jaldalin.Gfx.Anims {
    public class LoadIconAnim : MutableAnim, AnimListener {
        public LoadIconAnim(string name, string file, int x, int y,
                Align align = Align.Center) : base(name, file ?? DEFAULT_LOAD_ICON,
                x, y, align) {
            addAnimListener(this);
        }

        public void showLoadIcon(int duration) {
            // Durations under 1000 are ignored since the two 500-long fades need 1000; for 3000
            // the blender fades in over 500, holds for 2000 and fades out over 500.
            if (duration >= 1000) {
                setOpacity(0);
                setVisible(true);
                spin(duration, 0, duration / 5, 0);
                Mutator blender = getBlender();
                blender.stop();
                blender.clearMutations();
                blender.addMutation(new Mutation(500, 0, 1));
                if (duration > 1000) {
                    blender.addMutation(new Mutation(duration - 1000, 1, 1));
                }
                blender.addMutation(new Mutation(500, 1, 0));
                setTrigger(Trigger.Blender, 1);
                blender.start();
            }
        }

        public void handleAnimEvent(AnimEvent e) {
            if (e.getID() == AnimEvent.ANIM_ENDED) {
                setVisible(false);
            }
        }
    }
}
