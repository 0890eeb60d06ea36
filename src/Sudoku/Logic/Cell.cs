/*
 * Holds one Sudoku square: its digit, with 0 for empty, and a bitmask of candidate digits that
 * getPencilMarks turns into text.
 */
using Jaldalin.Utils;
using UnityEngine;

namespace Sudoku.Logic
{
	public class Cell
	{
		public int value = 0;
		public int marks = 0; // Bitmask of possible values.

		public Cell()
		{
		}

		public Cell(Cell cell)
		{
			value = cell.value;
			marks = cell.marks;
		}

		public override string ToString()
		{
			return value + "";
		}

		// Returns the marks as a string.
		public string getPencilMarks()
		{
			string ret = "";
			// Starts at 1 because BITS[0] is 0; marks 5 gives "13".
			for (int i = 1; i < Constants.BITS.Length; ++i)
			{
				if ((marks & Constants.BITS[i]) > 0)
				{
					ret += i;
				}
			}
			return ret;
		}
	}
}
