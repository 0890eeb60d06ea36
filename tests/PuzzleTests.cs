using System.Collections.Generic;
using Rogue;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Sudoku.Logic;
using Xunit;

[Collection("Game")]
public class PuzzleTests
{
	public PuzzleTests()
	{
		GameSetup.initialize();
	}

	[Fact]
	public void PuzzleQuestGateOpensOnlyWhenTheBoardIsSolved()
	{
		Player hero = GameSetup.createHero("Solver", new List<Heritage>());
		Singletons.player = hero;
		Singletons.area = null;
		Singletons.gameScreen.enterGame();
		// the quest as ResetWindow offers it and QuestWindow starts it
		Singletons.startQuest(new QuestData("sideQuestPuzzle", QuestType.Puzzle, QuestIcon.Puzzle, "The Puzzle Room", "", "", "", "", 0, Player.GameEvent.PUZZLE_STARTED));
		Assert.True(hero.isCompleted(Player.GameEvent.PUZZLE_STARTED));
		Board solved = Filler.getSolvedBoard();
		int[] cells = { 10, 11, 12, 14, 15, 16, 18, 19, 20 };
		Tile gate = Singletons.area.getTile(15, 9);
		Assert.True(Singletons.area.isChasm(15, 7));
		List<Puzzle> secrets = new List<Puzzle>();
		List<int> answers = new List<int>();
		for (int cy = 0; cy < 9; ++cy)
			for (int cx = 0; cx < 9; ++cx)
			{
				Puzzle tile = Assert.IsType<Puzzle>(Singletons.area.getTile(cells[cx], cells[cy]));
				if (tile.isClue())
					Assert.Equal(solved.getValue(cx, cy), tile.getSubData());
				else
				{
					secrets.Add(tile);
					answers.Add(solved.getValue(cx, cy));
				}
			}
		Assert.NotEmpty(secrets);
		// each right digit costs blood: the hero heals between writes; the last cell first gets a wrong digit
		int last = secrets.Count - 1;
		for (int i = 0; i < last; ++i)
		{
			hero.adjustHealth(hero.getMaxHealth() - hero.getHealth(), null);
			hero.setLocation(secrets[i].getX(), secrets[i].getY());
			secrets[i].setValue(answers[i]);
			Assert.True(secrets[i].isValue());
		}
		Assert.True(gate.isClosed());
		hero.setLocation(secrets[last].getX(), secrets[last].getY());
		secrets[last].setValue(answers[last] % 9 + 1);
		Assert.True(hero.isDead());
		Assert.True(secrets[last].isSecret());
		Assert.True(gate.isClosed());
		// a new hero writes the right digit into the last cell
		Singletons.player = hero = GameSetup.createHero("Heir", new List<Heritage>());
		hero.setLocation(secrets[last].getX(), secrets[last].getY());
		secrets[last].setValue(answers[last]);
		// the gate opens, the lava before it is filled and the prize waits behind it
		Assert.False(gate.isClosed());
		Assert.False(Singletons.area.isChasm(15, 7));
		Assert.IsType<Storage>(Singletons.area.getTile(15, 5));
		Assert.False(hero.isCompleted(Player.GameEvent.PUZZLE_STARTED));
	}
}
