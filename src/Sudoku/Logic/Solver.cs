using UnityEngine;
using System;
using Jaldalin.Utils;

namespace Sudoku.Logic
{
	public static class Solver
	{
		// Returns the value for a "naked single" type cell, where the
		// cell in question has a used value list comparable to the list
		// in the Constants.SINGLES array. If that happens the cell must
		// be filled with the missing value. Returns 0 if no naked single
		// is found for the cell in question.
		public static int getNakedSingleValue(Board board, int x, int y)
		{
			if (board.getValue(x, y) == 0)
			{
				int used = board.getUsedValues(x, y);
				for (int i = 0; i < Constants.SINGLES.Length; ++i)
				{
					if (Constants.SINGLES[i] == used)
					{
						return i; // Naked Single found!
					}
				}
			}
			return 0;
		}

		public static int getHiddenSingleValue(Board board, int x, int y)
		{
			if (board.getValue(x, y) == 0)
			{
				// For example, x=4 gives the other columns in its block as 5 and 3.
				int cx1 = x / 3 * 3 + (x+1) % 3; // other column in block
				int cx2 = x / 3 * 3 + (x+2) % 3; // other column in block
				int cy1 = y / 3 * 3 + (y+1) % 3; // other row in block
				int cy2 = y / 3 * 3 + (y+2) % 3; // other row in block
				int used = board.getUsedValues(x, y);
				for (int val = 1; val < 10; ++val)
				{
					// Is this value still free for this cell's block, row and col?
					if ((used & Constants.BITS[val]) == 0)
					{
						int hidden = 0;
						if (board.getValue(cx1, y) > 0) hidden += 2; // other col, this row
						if (board.getValue(cx2, y) > 0) hidden += 4; // other col, this row
						if (board.getValue(x, cy1) > 0) hidden += 8; // other row, this col
						if (board.getValue(cx1, cy1) > 0) hidden += 16; // other col, other row
						if (board.getValue(cx2, cy1) > 0) hidden += 32; // other col, other row
						if (board.getValue(x, cy2) > 0) hidden += 64; // other row, this col
						if (board.getValue(cx1, cy2) > 0) hidden += 128; // other col, other row
						if (board.getValue(cx2, cy2) > 0) hidden += 256; // other col, other row
						// 146, 292, 56 and 448 are the hidden-bit groups for column cx1, column
						// cx2, row cy1 and row cy2, marking every cell they cover as blocked.
						if (board.colContains(cx1, val)) hidden |= 146;
						if (board.colContains(cx2, val)) hidden |= 292;
						if (board.rowContains(cy1, val)) hidden |= 56;
						if (board.rowContains(cy2, val)) hidden |= 448;
						// 510 means all eight other cells in the block are filled or cannot take
						// val, so only this cell can hold it.
						if (hidden == 510)
						{
							return val; // Hidden Single found!
						}
					}
				}
			}
			return 0;
		}

		// Solves 'board'. Returns true if 'board' is solved.
		public static bool solve(Board board)
		{
			// One sweep per empty cell is enough, since every productive sweep places at least one
			// value.
			int attempts = board.getRemaining();
			for (int i = 0; i < attempts; ++i)
			{
				for (int y = 0; y < 9; ++y)
				{
					for (int x = 0; x < 9; ++x)
					{
						if (board.getValue(x, y) == 0)
						{
							int value = getNakedSingleValue(board, x, y);
							if (value > 0)
							{
								board.setValue(x, y, value);
							}
							else
							{
								value = getHiddenSingleValue(board, x, y);
								if (value > 0)
								{
									board.setValue(x, y, value);
								}
							}
						}
					}
				}
			}
			return board.isSolved();
		}
	}
}
