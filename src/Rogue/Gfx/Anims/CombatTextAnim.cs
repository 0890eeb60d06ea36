/*
 * Shows a short piece of floating text at a grid cell and animates it with three mutators that run
 * side by side: one moves it, one scales it and one fades it. Each mutator has a 300 ms pop phase
 * followed by a phase of `time` ms, so all three end together. The text is hidden when the fade
 * mutator ends. Calling show again restarts all three mutators, and hide stops them at once.
 */
using System;
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Anims
{
    public class CombatTextAnim : TextAnim, AnimListener
    {
        Mutator mover;
        Mutator scaler;
        Mutator blender;

        public CombatTextAnim( String name)
            : base( name, 0, 0, ( String)null, FontDefines.DEFAULT_FONT, 36, AnimObject.Align.Center)
        {
            mover = new Mutator( this);
            scaler = new Mutator( this);
            blender = new Mutator( this);

            addAnimListener( this);
        }

        public void show( String text, Color32 color, int dx, int dy, int time = 1000)
        {
            // Cell coordinates become pixels at 64 per cell, so dx = 2 gives x = 128.
            int x = dx * 64;
            int y = dy * 64;

            // Random target: xo lies from x - 32 up to x + 32, and yo from y - 96 to y - 32. For x
            // = 128, xo falls between 96 and 160.
            int xo = x + ( int)( UnityEngine.Random.Range( 0, 1f) * 64f) - 32;
            int yo = y - ( int)( UnityEngine.Random.Range( 0, 1f) * 64f) - 32;

            setText( text);
            setTintColor( ( Color)color);
            setPosition( x, y);

            setOpacity( 1);
            setScale( 0.5f, false);

            // Each mutator is stopped and cleared before its phases are added, so a repeated show
            // replaces the old phases rather than queuing after them.
            mover.stop();
            mover.clearMutations();
            mover.addMutation( new Mutation( 300, new Position( x, y), new Position( xo, yo), Mutation.Movement.Linear));
            mover.addMutation( new Mutation( time, new Position( xo, yo), new Position( xo, yo), Mutation.Movement.Linear));
            mover.start();

            scaler.stop();
            scaler.clearMutations();
            scaler.addMutation( new Mutation( 300, new Scale( 0.5f), new Scale( 1)));
            scaler.addMutation( new Mutation( time, new Scale( 1), new Scale( 1)));
            scaler.start();

            blender.stop();
            blender.clearMutations();
            // Opacity stays at 1 through the pop phase, then falls to 0.5 over `time`.
            blender.addMutation( new Mutation( 300, 1, 1));
            blender.addMutation( new Mutation( time, 1, 0.5f));
            blender.start();

            setVisible( true);
        }

        public void hide()
        {
            mover.stop();
            scaler.stop();
            blender.stop();
            setVisible( false);
            setOpacity( 1);
        }

        public void handleAnimEvent( AnimEvent e)
        {
            // Only the fade mutator's end hides the text. Its total length matches the other two
            // mutators.
            if( e.getID()==AnimEvent.ANIM_ENDED && e.getMutator()==blender)
            {
                setVisible( false);
            }
        }
    }
}
