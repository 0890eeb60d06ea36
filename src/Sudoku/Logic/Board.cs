/*
 * Stores a 9x9 Sudoku grid as a 3x3 array of blocks, and turns absolute cell coordinates into a
 * block index and an in-block index on every read and write. Rows, columns and blocks are
 * summarized as bitmasks of used digits built from Constants.BITS; isSolved compares these masks
 * with the full mask and updateMarks combines them into candidate marks. A value of 0 means an
 * empty cell, so counting, clearing and mask building all skip or test for it.
 */
using System.Text;
using UnityEngine;
using System.Linq;
using Jaldalin.Utils;

namespace Sudoku.Logic
{
	public class Board
	{
		private Block[,] blocks; // 3x3 array of blocks.

		public Board()
		{
			// Indexed [bx, by] with the column first, which matches the x / 3, y / 3 lookups used
			// by every accessor.
			blocks = new Block[3, 3];
			for (int y = 0; y < 3; ++y)
			{ 
				for (int x = 0; x < 3; ++x)
				{
					blocks[x, y] = new Block();
				}
			}
		}

		public Board(Board board)
		{
			blocks = new Block[3, 3];
			for (int y = 0; y < 3; ++y)
			{
				for (int x = 0; x < 3; ++x)
				{
					blocks[x, y] = new Block(board.blocks[x, y]);
				}
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int y = 0; y < 9; ++y)
			{
				for (int x = 0; x < 9; ++x)
				{
					int val = getValue(x, y);
					// Filled cells print as their digit and empty cells as a dot, so a row reads
					// like "12. 4.6 789".
					sb.Append((char)(val > 0 ? '0' + val : '.'));
					// A space follows columns 2 and 5 only, because x < 8 excludes the last block;
					// x > 0 never changes the result.
					if (x % 3 == 2 && x > 0 && x < 8)
					{
						sb.Append(" ");
					}
				}
				sb.Append("\n");
				// A spacer line follows rows 2 and 5, giving three bands of three rows.
				if (y % 3 == 2 && y > 0 && y < 8)
				{
					sb.Append("           \n");
				}
			}
			return sb.ToString();
		}

		// Returns true if the board contains 'value' in column 'col'.
		// 'col' is NOT a block index. It is a literal column index.
		public bool colContains(int col, int value)
		{
			for (int cy = 0; cy < 9; ++cy)
			{
				if (getValue(col, cy) == value)
				{
					return true;
				}
			}
			return false;
		}

		// Returns true if the board contains 'value' in row 'row'.
		// 'row' is NOT a block index. It is a literal row index.
		public bool rowContains(int row, int value)
		{
			for (int cx = 0; cx < 9; ++cx)
			{
				if (getValue(cx, row) == value)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 511 is bits 0 to 8 set, meaning a row, column or block holds every digit 1 to 9.
		/// </summary>
		public bool isSolved()
		{
			for (int y = 0; y < 9; ++y) // Check rows.
			{
				if (getUsedValuesInRow(y) != 511)
				{
					return false;
				}
			}
			for (int x = 0; x < 9; ++x) // Check cols.
			{
				if (getUsedValuesInCol(x) != 511)
				{
					return false;
				}
			}
			for (int by = 0; by < 3; ++by) // Check blocks.
			{
				for (int bx = 0; bx < 3; ++bx)
				{
					if (getUsedValuesInBlock(bx, by) != 511)
					{
						return false;
					}
				}
			}
			return true;
		}

		public Block getBlock(int bx, int by)
		{
			return blocks[bx, by];
		}

		public Cell getCell(int x, int y)
		{
			// Example: x = 7, y = 4 selects block (2, 1) and the cell (1, 1) inside it.
			return blocks[x / 3, y / 3].getCell(x % 3, y % 3);
		}

		public int getValue(int x, int y)
		{
			return blocks[x / 3, y / 3].getValue(x % 3, y % 3);
		}

		public int getMarks(int x, int y)
		{
			return blocks[x / 3, y / 3].getMarks(x % 3, y % 3);
		}

		public string getPencilMarks(int x, int y)
		{
			return blocks[x / 3, y / 3].getPencilMarks(x % 3, y % 3);
		}

		public int getUsedValuesInCol(int col)
		{
			int used = 0;
			for (int y = 0; y < 9; ++y)
			{
				int val = getValue(col, y);
				if (val > 0)
				{
					// Empty cells are skipped, so a column holding only 1 and 3 gives 1 | 4 = 5.
					used |= Constants.BITS[val];
				}
			}
			return used;
		}

		public int getUsedValuesInRow(int row)
		{
			int used = 0;
			for (int x = 0; x < 9; ++x)
			{
				int val = getValue(x, row);
				if (val > 0)
				{
					used |= Constants.BITS[val];
				}
			}
			return used;
		}

		public int getUsedValuesInBlock(int bx, int by)
		{
			return blocks[bx, by].getUsedValues();
		}

		public int getUsedValues(int x, int y)
		{
			// Union of the digits already in the cell's block, column and row, which are the
			// digits the cell can no longer take.
			return blocks[x / 3, y / 3].getUsedValues() | getUsedValuesInCol(x) | getUsedValuesInRow(y);
		}

		public int getRemaining()
		{
			int remaining = 0;
			for (int y = 0; y < 9; ++y)
			{
				for (int x = 0; x < 9; ++x)
				{
					if (getValue(x, y) > 0)
					{
						remaining++;
					}
				}
			}
			// Counts filled cells and returns the empty ones, so an empty board gives 81 and a
			// full one gives 0.
			return 81 - remaining;
		}

		public void setValue(int x, int y, int value)
		{
			blocks[x / 3, y / 3].setValue(x % 3, y % 3, value);
		}

		public void setMarks(int x, int y, int marks)
		{
			blocks[x / 3, y / 3].setMarks(x % 3, y % 3, marks);
		}

		public void clearValues(int value = 0)
		{
			for (int y = 0; y < 9; ++y)
			{
				for (int x = 0; x < 9; ++x)
				{
					// A value of 0 empties every cell; any other value empties only the cells
					// holding that digit.
					if (value == 0 || getValue(x, y) == value)
					{
						setValue(x, y, 0);
					}
				}
			}
		}

		public void clearMarks(int marks = 0)
		{
			for (int y = 0; y < 9; ++y)
			{
				for (int x = 0; x < 9; ++x)
				{
					if (marks == 0)
					{
						setMarks(x, y, 0);
					}
					else
					{
						int m = getMarks(x, y);
						// Only the given bits are removed, so marks 7 (digits 1 to 3) with marks 2
						// (digit 2) become 5.
						m &= ~marks;
						setMarks(x, y, m);
					}
				}
			}
		}

		// Sets random clue values to the board.
		public void initClues()
		{
			int[] nums = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
			ArrayUtils.randomize(nums);

			// The index pattern is fixed and only the digits are shuffled, so each call hands four
			// digits to one block, 36 in all across the nine blocks.
			blocks[0, 0].initClues(nums[1], nums[3], nums[4], nums[7]);
			blocks[1, 0].initClues(nums[0], nums[5], nums[6], nums[8]);
			blocks[2, 0].initClues(nums[1], nums[2], nums[4], nums[8]);
			blocks[0, 1].initClues(nums[0], nums[5], nums[7], nums[8]);
			blocks[1, 1].initClues(nums[1], nums[2], nums[3], nums[4]);
			blocks[2, 1].initClues(nums[0], nums[5], nums[6], nums[7]);
			blocks[0, 2].initClues(nums[2], nums[3], nums[4], nums[6]);
			blocks[1, 2].initClues(nums[0], nums[6], nums[7], nums[8]);
			blocks[2, 2].initClues(nums[1], nums[2], nums[3], nums[5]);
		}

		// Update all the marks of each empty cell on the board.
		public void updateMarks()
		{
			for (int y = 0; y < 9; ++y)
			{
				for (int x = 0; x < 9; ++x)
				{
					if (getValue(x, y) == 0)
					{
						int used = getUsedValues(x, y);
						// Candidates are the digits not yet used nearby, limited to the nine digit
						// bits; used 5 (digits 1 and 3) gives 506. Filled cells keep their old
						// marks.
						setMarks(x, y, ~used & 511);
					}
				}
			}
		}
	}
}
