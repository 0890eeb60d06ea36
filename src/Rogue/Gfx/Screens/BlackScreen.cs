/*
 * Full-screen black overlay that fades in or out by animating its own opacity through a single
 * Mutator. It hides itself once a fade ends at zero opacity.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
    public class BlackScreen : ScreenAnim, AnimListener
    {
        private Mutator blender;


        public BlackScreen() : base("BlackScreen", "rogue/images/interface/blackScreen", false)
        {
            setVisible(false);
            // The Z offset of 4.5 is set once, when the overlay is constructed.
            setZOffset(4.5f);

            blender = new Mutator(this);
            addAnimListener(this);
        }
        
        public void fadeIn(int time)
        {
            // The opacity is set to the mutation's start value before showing, so the overlay
            // doesn't flash at an old opacity before the animation begins.
            setOpacity(0);
            setVisible(true);
            
            // Clearing first makes a new fade replace one in progress instead of queuing behind
            // it.
            blender.clearMutations();
            blender.addMutation(new Mutation(time, 0, 1));
            blender.start();
        }
    
        public void fadeOut(int time)
        {
            setOpacity(1);
            setVisible(true);
            
            blender.clearMutations();
            blender.addMutation(new Mutation(time, 1, 0));
            blender.start();
        }

        public void handleAnimEvent(AnimEvent e)
        {
            if (e.getID() == AnimEvent.ANIM_ENDED &&
                 e.getMutator() == blender)
            {
                // Only a fade that ends at zero opacity hides the overlay. After fadeIn it stays
                // visible and fully black.
                if (getOpacity() == 0)
                {
                    setVisible(false);
                }
            }
        }
    }
}
