/*
 * Checks the board generator: the solved board still solves and each block is full, clues match
 * the solution, and solving the clue board rebuilds exactly that solution.
 */
using Sudoku.Logic;
using Xunit;

[Collection("Game")]
public class SudokuTests
{
	[Fact]
	public void FillerMakesSolvedBoardAndConsistentClues()
	{
		Board clues = Filler.generateBoard();
		Board solved = Filler.getSolvedBoard();
		Assert.True(Solver.solve(new Board(solved)));
		// b walks all nine blocks, b % 3 as column and b / 3 as row, so b = 5 is block (2, 1).
		for (int b = 0; b < 9; ++b)
			Assert.Equal(511, solved.getUsedValuesInBlock(b % 3, b / 3));
		Assert.InRange(clues.getRemaining(), 45, 80);
		for (int y = 0; y < 9; ++y)
			for (int x = 0; x < 9; ++x)
				if (clues.getValue(x, y) > 0)
					Assert.Equal(solved.getValue(x, y), clues.getValue(x, y));
		Board solvedClues = new Board(clues);
		Assert.True(Solver.solve(solvedClues));
		Assert.Equal(solved.ToString(), solvedClues.ToString());
	}
}
