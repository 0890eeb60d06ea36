using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Creatures;

namespace Rogue.Gfx.Anims
{
	/// <summary>
	/// The hero's status texts on the game screen: level and experience, hunger and thirst. They
	/// sit at the top right and follow the player's creature events while visible.
	/// </summary>
	public class StatusBarAnim : LayerAnim, CreatureListener
	{
		/// <summary>
		/// Distance of the texts from the right screen edge.
		/// </summary>
		private const int MARGIN = 16;

		private LayerAnim statusTexts;
		private TextAnim levelText;
		private TextAnim hungerText;
		private TextAnim thirstText;
		private Mutator mover;

		/// <summary>
		/// While the inventory window is shown the texts stand left of it: its 512 wide panel sits
		/// 5 from the right edge, or 640 wide at 69 when scaled by 1.25 for retina.
		/// </summary>
		private static int getMovedX() { return Singletons.RETINA ? 69 + 640 + MARGIN : 5 + 512 + MARGIN; }

		public StatusBarAnim() : base("StatusBarAnim", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			setZOffset(0.6f);
			statusTexts = new LayerAnim("StatusTexts", MARGIN, 16, LayerType.Point, Align.TopRight);
			addChild(statusTexts);
			levelText = new TextAnim("LevelText", 0, 0, null, FontDefines.DEFAULT_FONT, 26, Align.Right);
			levelText.setTintColor(ColorDefines.WHITE);
			statusTexts.addChild(levelText);
			hungerText = new TextAnim("HungerText", 0, 32, null, FontDefines.DEFAULT_FONT, 26, Align.Right);
			statusTexts.addChild(hungerText);
			thirstText = new TextAnim("ThirstText", 0, 64, null, FontDefines.DEFAULT_FONT, 26, Align.Right);
			statusTexts.addChild(thirstText);
			mover = new Mutator(statusTexts);
		}

		/// <summary>
		/// The listener is added on show and removed on hide, as the health bar does, so the texts
		/// only follow the player while visible.
		/// </summary>
		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			if (Singletons.player != null)
			{
				if (visible)
				{
					Singletons.player.addCreatureListener(this);
				}
				else
				{
					Singletons.player.removeCreatureListener(this);
				}
			}
			if (visible)
			{
				updateTexts();
			}
		}

		/// <summary>
		/// Slides the texts left of the inventory window while it is shown (true) and back to the
		/// screen edge when it hides (false), over the same 150 the window takes.
		/// </summary>
		public void moveStatusTexts(bool moved)
		{
			mover.stop();
			mover.clearMutations();
			mover.addMutation(new Mutation(150, statusTexts.getPosition(), new Position(moved ? getMovedX() : MARGIN, statusTexts.getY()), Mutation.Movement.Linear));
			mover.start();
		}

		private void updateTexts()
		{
			if (Singletons.player != null)
			{
				levelText.setText(Singletons.player.getExperience().ToString());
				int hungerLevel = Singletons.player.getHungerLevel();
				hungerText.setText(Hunger.getLocalizedName(hungerLevel));
				hungerText.setTintColor(getLevelColor(hungerLevel));
				int thirstLevel = Singletons.player.getThirstLevel();
				thirstText.setText(Thirst.getLocalizedName(thirstLevel));
				thirstText.setTintColor(getLevelColor(thirstLevel));
			}
			else
			{
				levelText.setText(null);
				hungerText.setText(null);
				thirstText.setText(null);
			}
		}

		/// <summary>
		/// The same colours the game screen uses for its hunger and thirst combat texts: levels 1
		/// and 5 are orange, 0, 6 and 7 red, and the rest white.
		/// </summary>
		private static Color getLevelColor(int level)
		{
			switch (level)
			{
			case 1:
			case 5:
				return ColorDefines.ORANGE;
			case 0:
			case 6:
			case 7:
				return ColorDefines.RED;
			}
			return ColorDefines.WHITE;
		}

		public void handleCreatureEvent(CreatureEvent e)
		{
			switch (e.getID())
			{
			case CreatureEvent.HUNGER_MODIFIED:
			case CreatureEvent.THIRST_MODIFIED:
			case CreatureEvent.EXPERIENCE_GAINED:
			case CreatureEvent.LEVEL_GAINED:
			case CreatureEvent.STATUS_CHANGED:
				updateTexts();
				break;
			}
		}
	}
}
