using Jaldalin.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Sudoku.Logic
{
	public static class Filler
	{
		static Board solved;

		// Returns all possible cells for 'value' in block 'bx,by'.
		private static List<Cell> getPossibleCellsInBlock(Board board, int bx, int by, int value)
		{
			List<Cell> ret = new List<Cell>();
			Block block = board.getBlock(bx, by);
			if (block.contains(value))
			{
				return ret; // Block already contains the value.
			}

			// Store whether the columns of the block contain the value we're filling.
			// 'bx' is the block index. Each block has three columns.
			bool col0 = board.colContains(bx * 3, value);
			bool col1 = board.colContains(bx * 3 + 1, value);
			bool col2 = board.colContains(bx * 3 + 2, value);

			// Store whether the rows of the block contain the value we're filling.
			// 'by' is the block index. Each block has three rows.
			bool row0 = board.rowContains(by * 3, value);
			bool row1 = board.rowContains(by * 3 + 1, value);
			bool row2 = board.rowContains(by * 3 + 2, value);

			if (block.getCell(0, 0).value == 0 && !col0 && !row0)
			{
				ret.Add(block.getCell(0, 0));
			}
			if (block.getCell(1, 0).value == 0 && !col1 && !row0)
			{
				ret.Add(block.getCell(1, 0));
			}
			if (block.getCell(2, 0).value == 0 && !col2 && !row0)
			{
				ret.Add(block.getCell(2, 0));
			}

			if (block.getCell(0, 1).value == 0 && !col0 && !row1)
			{
				ret.Add(block.getCell(0, 1));
			}
			if (block.getCell(1, 1).value == 0 && !col1 && !row1)
			{
				ret.Add(block.getCell(1, 1));
			}
			if (block.getCell(2, 1).value == 0 && !col2 && !row1)
			{
				ret.Add(block.getCell(2, 1));
			}

			if (block.getCell(0, 2).value == 0 && !col0 && !row2)
			{
				ret.Add(block.getCell(0, 2));
			}
			if (block.getCell(1, 2).value == 0 && !col1 && !row2)
			{
				ret.Add(block.getCell(1, 2));
			}
			if (block.getCell(2, 2).value == 0 && !col2 && !row2)
			{
				ret.Add(block.getCell(2, 2));
			}
			return ret;
		}

		// Adds 'value' to block 'bx,by'. Returns true on success.
		private static bool addValueToBlock(Board board, int bx, int by, int value)
		{
			List<Cell> cells = getPossibleCellsInBlock(board, bx, by, value);
			if (cells.Count > 0)
			{
				int cell = RNG.random(cells.Count);
				cells[cell].value = value;
				return true;
			}
			return false;
		}

		// Attempts to complete the 'board'. Returns # of attempts made.
		private static int fillBoard(Board board, int maxRetries)
		{
			int attempts = 0;
			int value = 1;
			do
			{
				for (int by = 0; by < 3; ++by) // Blocks horizontal.
				{
					for (int bx = 0; bx < 3; ++bx) // Blocks vertical.
					{
						if (!addValueToBlock(board, bx, by, value))
						{
							if (++attempts == maxRetries)
							{
								return attempts;
							}
							if (attempts % 10 == 0) // Attempt to regress every tenth attempt.
							{
								// With value 1, value - 1 is 0, and clearValues(0) wipes the whole
								// board.
								board.clearValues(value - 1);
								board.clearValues(value);
								value -= 2;
								by = 3; // Leave the block-row loop too.
								break;
							}
							board.clearValues(value);
							value--;
							by = 3; // Leave the block-row loop too.
							break;
						}
					}
				}
				value++;
			}
			while (value < 10);
			return attempts;
		}

		// Returns a random used cell on 'board'.
		private static Cell getRandomUsedCell(Board board)
		{
			int remaining = 81 - board.getRemaining();
			if (remaining > 0)
			{
				int random = RNG.random(remaining);
				for (int y = 0; y < 9; ++y)
				{
					for (int x = 0; x < 9; ++x)
					{
						if (board.getValue(x, y) > 0)
						{
							// Counts down through the filled cells until the randomly chosen one
							// is reached.
							if (--random == -1)
							{
								return board.getCell(x, y);
							}
						}
					}
				}
			}
			return null;
		}

		// Attempts to remove 'attempts' values from 'board' while keeping it solvable.
		private static int hardenBoard(Board board, int attempts)
		{
			int removed = 0;
			for (int i = 0; i < attempts; ++i)
			{
				Cell cell = getRandomUsedCell(board);
				if (cell != null)
				{
					int val = cell.value;
					cell.value = 0;
					// Solving a copy tests the removal without filling the working board.
					if (Solver.solve(new Board(board)))
					{
						removed++;
					}
					else
					{
						cell.value = val; // Put the value back.
					}
				}
			}
			return removed;
		}

		public static Board generateBoard()
		{
			Board board = new Board();
			fillBoard(board, 500);
			// The clues are written on top of the filled board, replacing its values in those
			// cells.
			board.initClues();

			solved = new Board(board);

			// The board is kept only if the singles-only solver can finish it; otherwise
			// generation starts over.
			if (Solver.solve(solved))
			{
				Debugger.debug(solved.ToString());
				Debugger.debug("Created a unique board with 36 digits.");
				Debugger.debug(board.ToString());
				Debugger.debug("Removing digits from the board.");

				int removed = hardenBoard(board, 500);
				Debugger.debug(board.ToString());
				Debugger.debug("Removed " + removed + " digits from the board.");

				return board;
			}
			else
			{
				Debugger.debug("Failed to generate a unique board, retrying.");
				return generateBoard();
			}
		}

		public static Board getSolvedBoard()
		{
			return solved;
		}
	}
}
