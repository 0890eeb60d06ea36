/*
 * Draws a top-right bar holding four clickable function icons and slides it in or out of view. The
 * constructor cuts all four icons from one shared image strip and registers the bar as the
 * listener on each icon. It also creates a Mutator that moves the bar itself. show and hide each
 * drop any slide in progress and start a 150-long linear slide to y 0 or -72, keeping the current
 * x; toggleShown picks between them from the shown flag. An action event from an icon is passed to
 * the game screen as that icon's index.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Screens;

namespace Rogue.Gfx.Anims
{
    public class FunctionBarAnim : ImageAnim, InputListener
    {
        private const int SHOW_Y = 0;
        private const int HIDE_Y = -72;
        private IconAnim[] icons;
        private Mutator mover;
        private bool shown;

        public FunctionBarAnim() : base("StatusBar", "rogue/images/interface/functionBar", 0, SHOW_Y, Align.TopRight)
        {
            setClickable(false);
            setZOffset(0.6f);
            shown = true;
            icons = new IconAnim[4];
            for (int i = 0; i < icons.Length; i++) {
                // Icons sit 72 apart starting at x 40, so icon 2 is at 40 + 2 * 72 = 184.
                icons[i] = new IconAnim("FunctionIcon" + i, "rogue/images/interface/functionIcons", 40 + (i * 72), 14, 2, 2, Align.TopLeft);
                icons[i].addInputListener(this);
                // Frame i of the strip, so the icon's array index, its image and the function
                // number passed on all match.
                icons[i].setImageIndex(i, 0, 0);
                icons[i].setEnabled(true);
                addChild(icons[i]);
            }
            mover = new Mutator(this);
            addInputListener(this);
        }
        public bool isShown()
        {
            return shown;
        }
        public void show()
        {
            shown = true;
            mover.stop();
            mover.clearMutations();
            mover.addMutation(new Mutation(150, getPosition(), new Position(getX(), SHOW_Y), Mutation.Movement.Linear));
            mover.start();
        }
        public void hide()
        {
            // hide does nothing when already hidden, whereas show always restarts its slide, even
            // when already shown.
            if (shown) {
                shown = false;
                mover.stop();
                mover.clearMutations();
                mover.addMutation(new Mutation(150, getPosition(), new Position(getX(), HIDE_Y), Mutation.Movement.Linear));
                mover.start();
            }
        }
        public void toggleShown()
        {
            if (shown)
                hide();
            else {
                show();
            }
        }
        public void handleInputEvent(InputEvent e)
        {
            if (e.getID() == InputEvent.ACTION_EVENT) {
                for (int i = 0; i < icons.Length; i++) {
                    // The matching icon's position in the array is the function number sent to the
                    // game screen; events from other sources are ignored.
                    if (e.getSource() == icons[i]) {
                        Singletons.gameScreen.handleFunctionButton(i);
                        return;
                    }
                }
            }
        }
    }
}
