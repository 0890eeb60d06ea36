/*
 * Shows a male or female selector image that becomes checked when it is left-clicked inside its
 * bounds. The image is a 2x2 grid: frames 0 and 2 are male unchecked and checked, 1 and 3 are
 * female unchecked and checked. update picks the frame from the female flag, the checked state and
 * whether the anim is enabled. A press sets the checked state and fires an action event carrying
 * the stored action string; clicking never clears the state, so unchecking is done only through
 * setChecked.
 */
using System;
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Anims
{
    public class GenderAnim : ImageAnim, InputListener
    {
        private bool state;
        private bool female;
        private string action;

        public GenderAnim(string name, string file, int x, int y, Align align, bool female) : base(name, (Texture2D)Resources.Load(file), x, y, 2, 2, align)
        {
            this.female = female;
            setImageIndex(female ? 1 : 0, 0, 0);
            addInputListener(this);
            setFocusable(true);
        }
        public bool isChecked()
        {
            return state;
        }
        public String getAction()
        {
            return action;
        }
        public void setChecked(bool state)
        {
            this.state = state;
        }
        public void setAction(String action)
        {
            this.action = action;
        }
        public override void update()
        {
            if (female) {
                if (isEnabled() && state) {
                    // setImageIndex is called only when the frame actually differs, so a matching
                    // frame is left untouched.
                    if (imageIndex != 3)
                        setImageIndex(3, 0, 0);
                }
                else if (imageIndex != 1)
                    setImageIndex(1, 0, 0);
            } else if (isEnabled() && state) {
                if (imageIndex != 2)
                    setImageIndex(2, 0, 0);
            } else if (imageIndex != 0) {
                setImageIndex(0, 0, 0);
            }
        }
        public void handleInputEvent(InputEvent e)
        {
            // Needs a left-button press, an enabled anim and a point inside the bounds; a press
            // while disabled changes nothing.
            if (e.getID() == InputEvent.MOUSE_PRESSED && e.getButton() == InputEvent.LEFT_BUTTON && isEnabled() && bounds.isInside(e.getX(), e.getY())) {
                state = true;
                processInputEvent(InputEvent.ACTION_EVENT, action);
            }
        }
    }
}
