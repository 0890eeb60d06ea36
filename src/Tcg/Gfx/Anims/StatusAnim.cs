/*
 * Shows floating text such as damage numbers: it pops in at a point, drifts to a random nearby
 * spot while growing, then fades, and it is hidden when the fade ends. Three separate mutators run
 * position, scale and opacity in parallel.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using UnityEngine;

namespace Tcg.Gfx.Anims
{
	public class StatusAnim : TextAnim, AnimListener
	{
		private Mutator mover;
		private Mutator scaler;
		private Mutator blender;

		public StatusAnim(string name, Font font, int fontSize) :
			base(name, 0, 0, null, font, fontSize, Align.Center)
		{
			mover = new Mutator(this);
			scaler = new Mutator(this);
			blender = new Mutator(this);
			addAnimListener(this);
		}

		public void show(string text, Color32 color, int x, int y, int time = 1000)
		{
			// With a random factor of 0.5 the text drifts to x and y - 80; x varies by up to 32
			// either side, and y drops by 32 to 128.
			int newx = x + (int)(UnityEngine.Random.Range(0.0f, 1.0f) * 64) - 32;
			int newy = y - (int)(UnityEngine.Random.Range(0.0f, 1.0f) * 96) - 32;

			setText(text);
			setTintColor(color);
			setPosition(x, y);
			setOpacity(1.0f);
			setScale(0.5f);

			// Stopping and clearing first lets a repeated show restart the animation rather than
			// stack steps.
			mover.stop();
			mover.clearMutations();
			mover.addMutation(new Mutation(300, new Position(x, y), new Position(newx, newy), Mutation.Movement.Linear));
			mover.addMutation(new Mutation(time, new Position(newx, newy), new Position(newx, newy), Mutation.Movement.Linear));
			mover.start();

			scaler.stop();
			scaler.clearMutations();
			scaler.addMutation(new Mutation(300, new Scale(0.5f), new Scale(1.0f)));
			scaler.addMutation(new Mutation(time, new Scale(1.0f), new Scale(1.0f)));
			scaler.start();

			blender.stop();
			blender.clearMutations();
			blender.addMutation(new Mutation(300, 1.0f, 1.0f));
			// Opacity stays full during the 300 ms pop, then falls to half over time, and the text
			// is hidden when this mutator ends.
			blender.addMutation(new Mutation(time, 1.0f, 0.5f));
			blender.start();
			setVisible(true);
		}

		public void hide()
		{
			mover.stop();
			scaler.stop();
			blender.stop();
			setVisible(false);
			// Restores full opacity so the next show starts visible.
			setOpacity(1.0f);
		}

		public void handleAnimEvent(AnimEvent e)
		{
			if (e.getID() == AnimEvent.ANIM_ENDED)
			{
				if (e.getMutator() == blender)
				{
					setVisible(false);
				}
			}
		}
	}
}
