/*
 * Implements one cell of a blood-number puzzle, with the number kept in sub-data. Each tile is a
 * SECRET holding the number to enter, a VALUE already filled in, or a CLUE showing a number.
 * setValue takes the player's answer: the right number costs health and turns the tile into a
 * VALUE, while a wrong one kills the player. Once no SECRET tile remains in the area, the puzzle
 * is solved and the room is opened and rewarded.
 */
using Jaldalin.XML;
using static Rogue.Logic.Creatures.Player;
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{
    // ==============================================================================
    public class Puzzle : Tile
    {
		// ==========================================================================
		public const int SECRET = 0;
        public const int VALUE = 1;
		public const int CLUE = 2;
        private const int INDEX_BASE = 256;

        // --------------------------------------------------------------------------
        public Puzzle()
            : base(TileType.Puzzle)
        {
			setName("bloodstain");
        }

        // --------------------------------------------------------------------------
        public Puzzle(Puzzle puzzle)
            : base(puzzle)
        {
        }

        // --------------------------------------------------------------------------
        public Puzzle(XMLNode node)
			: base(TileType.Puzzle)
        {
            fromXMLNode(node);
        }

        // --------------------------------------------------------------------------
        public override Tile duplicate()
        {
			return new Puzzle(this);
        }

		// --------------------------------------------------------------------------
        public override int getImageIndex()
		{
			// VALUE adds its number to INDEX_BASE, and CLUE adds 10 more; for example, a clue of 3
			// gives 269 and a value of 3 gives 259.
			return isClue() ? INDEX_BASE + 10 + getSubData() : (isValue() ? INDEX_BASE + getSubData() : INDEX_BASE);
		}

        // --------------------------------------------------------------------------
        public override string onEntry()
        {
            return null;
        }

        // --------------------------------------------------------------------------
        public override string onLook()
        {
			int value = getSubData();
            // Any positive sub-data is described, whatever the subtype; zero gives no message.
            return value > 0 ? Localization.getString(StrCat.TileLogs, "You see a number %d written in blood.", value) : null;
        }

		// --------------------------------------------------------------------------
        public bool isSecret()
		{
			return getSubType() == SECRET;
		}

        // --------------------------------------------------------------------------
        public bool isValue()
		{
			return getSubType() == VALUE;
		}

		// --------------------------------------------------------------------------
        public bool isClue()
		{
			return getSubType() == CLUE;
		}

		// --------------------------------------------------------------------------
		public void setSecret(int value)
		{
			setSubType(SECRET);
			setSubData(value);
		}

		// --------------------------------------------------------------------------
		public void setValue(int value)
		{
			// Only SECRET tiles accept a number; a call on a VALUE or CLUE tile does nothing.
			if (getSubType() == SECRET)
			{
				if (getSubData() == value)
				{
					Singletons.combatLog.println(Localization.getString(
						StrCat.TileLogs, "You write down number %d in the puzzle using your own blood.", value), false);

					// Writing the number costs a D6 roll of health.
					Singletons.player.adjustHealth(-Dice.roll("D6"));
					// Must happen before isSolved, so this tile no longer counts as an open
					// SECRET.
					setSubType(VALUE);

					// Death from the health loss only records its cause; the solved check still
					// runs afterwards.
					if (Singletons.player.isDead())
					{
						Singletons.player.setCauseOfDeath(
							Localization.getString(StrCat.CauseOfDeath, Localization.COD_FAIL_PUZZLE,
								Localization.getPronounString(Pronoun.He)));
					}

					if (isSolved())
					{
						Singletons.player.setCompleted(GameEvent.PUZZLE_STARTED, false);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();

						// The gate at (15, 9) and the prize at (15, 5) are fixed cells of the
						// area.
						Tile gate = Singletons.area.getTile(15, 9);

						if (gate is Gate)
						{
							(gate as Gate).setClosed(false);
						}

						Singletons.area.getRoom().clearChasms();
						Singletons.area.rebuild();
						// The prize chest gets the vial, plus a shirt if DRAIN_THE_SWAMP is done
						// and the shirt has not yet spawned. The chest is locked and trapped
						// before it is placed.
						Storage prize = new Storage(3, false);
						prize.addItem(Item.createItem("Vial of Pureblood", true));

						if (Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP) &&
							!Singletons.player.isCompleted(GameEvent.SHIRT_SPAWNED))
						{
							Singletons.player.setCompleted(GameEvent.SHIRT_SPAWNED, true);
							prize.addItem(Item.createItem("Nurse's Shirt", true));
						}

						prize.setLocked(true);
						prize.setTrapped(true);
						Singletons.area.addTile(prize, 15, 5, false);

						SoundDefines.playSound(Sound.WinPuzzleGame);
						Statistics.inc(Statistic.PUZZLES_SOLVED);
						
						// The equality grants the achievement on exactly the third solved puzzle.
						if (Statistics.get(Statistic.PUZZLES_SOLVED) == 3)
						{
							Achievements.setCompleted(Challenge.MOST_ILLOGICAL, true, true);
						}
					}

					Singletons.areaAnim.repaint();
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.TileLogs,
						"You attempt to write down number %d in the puzzle but that is a wrong number.", value), false);

					// The cause of death is recorded before the instant kill.
					Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,
						Localization.COD_LOSE_PUZZLE, Localization.getPronounString(Pronoun.He)));

					Singletons.player.killInstantly(null);
				}
			}
		}

		// --------------------------------------------------------------------------
		public void setClue(int value)
		{
			setSubType(CLUE);
			setSubData(value);
		}

		// --------------------------------------------------------------------------
		private bool isSolved()
		{
			// Scans every tile in the area and reports solved when no SECRET puzzle tile is left,
			// which also holds for an area with no puzzle tiles at all.
			for (int i = 0, count = Singletons.area.getTileCount(); i < count; ++i)
			{
				Tile tile = Singletons.area.getTile(i);

				if (tile is Puzzle && tile.getSubType() == SECRET)
				{
					return false;
				}
			}

			return true;
		}
	}
}
