namespace Sudoku.Logic
{
	/// <summary>
	/// A 3x3 block of cells; x, y are cell coordinates 0 to 2 within the block.
	/// </summary>
	public class Block
	{
		private Cell[,] cells; // 3x3 array of cells.

		public Block()
		{
			cells = new Cell[3, 3];
			for (int y = 0; y < 3; ++y)
			{
				for (int x = 0; x < 3; ++x)
				{
					cells[x, y] = new Cell();
				}
			}
		}

		public Block(Block block)
		{
			cells = new Cell[3, 3];
			for (int y = 0; y < 3; ++y)
			{
				for (int x = 0; x < 3; ++x)
				{
					cells[x, y] = new Cell(block.cells[x, y]);
				}
			}
		}

		// Returns true if the block contains 'value'.
		public bool contains(int value)
		{
			foreach (Cell cell in cells)
			{
				if (cell.value == value)
				{
					return true;
				}
			}
			return false;
		}

		public Cell getCell(int x, int y)
		{
			return cells[x, y];
		}

		public int getValue(int x, int y)
		{
			return cells[x, y].value;
		}

		public int getMarks(int x, int y)
		{
			return cells[x, y].marks;
		}

		public string getPencilMarks(int x, int y)
		{
			return cells[x, y].getPencilMarks();
		}

		/// <summary>
		/// Mask of every digit in the block, one Constants.BITS bit per digit.
		/// </summary>
		public int getUsedValues()
		{
			int used = 0;
			foreach (Cell cell in cells)
			{
				used |= Constants.BITS[cell.value];
			}
			return used;
		}

		public void setValue(int x, int y, int value)
		{
			cells[x, y].value = value;
		}

		public void setMarks(int x, int y, int marks)
		{
			cells[x, y].marks = marks;
		}

		/// <summary>
		/// Keeps the four clue digits where they stand and clears every other cell, so a filled
		/// board keeps four digits in each block.
		/// </summary>
		public void initClues(int a, int b, int c, int d)
		{
			foreach (Cell cell in cells)
			{
				if (cell.value != a && cell.value != b && cell.value != c && cell.value != d)
				{
					cell.value = 0;
				}
			}
		}
	}
}
