using System;
using Jaldalin.Utils;

namespace Rogue.Logic.Dungeons
{
	public class CellMap
	{
		private const int THRESHOLD = 30;
		
		private int width;
		private int height;
		private int entrances;
		
		private int[,] array = null;
		
		/// <summary>
		/// Counts rooms across every cell and every retry; its negative form labels each room's
		/// flood fill, so it is never reset.
		/// </summary>
		private int rooms = 0;

		public CellMap(MapSize size, int entrances, int threshold = THRESHOLD)
		{
			int odds = RNG.random(100);
			
			int hrzCells = 2;
			int	vrtCells = 2;
			
			switch (size)
			{
				case MapSize.Small:
					this.width = 31;
					this.height = 31;

					// With THRESHOLD 30: odds 0-9 give one column, 10-19 one row, 20-29 a single
					// cell, 30 and up keep the 2x2 grid.
					if (odds < THRESHOLD)
					{
						// Vertical corridor
						if (odds < THRESHOLD / 3)
						{
							hrzCells = 1;
						}
						// Horizontal corridor
						else if (odds < THRESHOLD * 2 / 3)
						{
							vrtCells = 1;
						}
						// Single room
						else
						{
							hrzCells = 1;
							vrtCells = 1;
						}
					}
					
					break;
				case MapSize.Wide:
					this.width = 63;
					this.height = 31;
					
					// 2 to 4 columns of cells
					hrzCells = RNG.random(3) + 2;
					
					// Horizontal corridor
					if (odds < THRESHOLD * 2 / 3)
					{
						vrtCells = 1;
					}
					// Two rows of cells
					else
					{
						vrtCells = 2;
					}
					
					break;
				case MapSize.Tall:
					this.width = 31;
					this.height = 63;

					// Vertical corridor
					if (odds < THRESHOLD * 2 / 3)
					{
						hrzCells = 1;
					}
					// Two columns of cells
					else
					{
						hrzCells = 2;
					}

					// 2 to 4 rows of cells
					vrtCells = RNG.random(3) + 2;

					break;
				case MapSize.Large:
					this.width = 63;
					this.height = 63;

					// 2 to 4 columns and rows of cells
					hrzCells = RNG.random(3) + 2;
					vrtCells = RNG.random(3) + 2;
					
					break;
			}
			
			this.entrances = entrances;
			
			// CPU MUNCHER...
			while (this.rooms == 0)
			{
				this.array = this.generateMap(hrzCells, vrtCells, threshold);
			}
		}
		
		private int[,] generateMap(int hrzCells, int vrtCells, int threshold)
		{
			int[,] array = new int[this.width, this.height];
			
			// One wall column separates neighbouring cells, e.g. 63 wide with 3 columns gives (63
			// - 2) / 3 = 20 wide cells at x 0, 21 and 42.
			int cellWidth = (this.width - (hrzCells - 1)) / hrzCells;
			int cellHeight = (this.height - (vrtCells - 1)) / vrtCells;
			
			/*
			 * Give every cell a 15% chance to be unbuildable (empty)
			 * before generating the rooms & adding corridors between them
			 */
			int numEmptyCells = 0;
			bool[] emptyCells = new bool[hrzCells * vrtCells];
			
			for (int i = 0; i < emptyCells.Length; i++)
			{
				if (RNG.random(100) < 15)
				{
					emptyCells[i] = true;
					numEmptyCells++;
				}
			}
			
			// Keep at least one cell buildable
			if (numEmptyCells == emptyCells.Length)
			{
				emptyCells[RNG.random(emptyCells.Length)] = false;
			}
			
			// Generate the map
			for (int i = 0; i < vrtCells; i++)
			{
				// NOTICE, this will be called repeatedly (in heavy processing)
				for (int j = 0; j < hrzCells; j++)
				{
					if (!emptyCells[i * hrzCells + j])
					{
						int[,] cell = null;
						
						/*
						 * Don't stop until a playable cell has been returned
						 */
						do
						{
							cell = this.generateCell(cellWidth, cellHeight, threshold);
						}
						while (cell == null);
						
						for (int k = 0; k < cell.GetLength(1); k++)
						{
							for (int l = 0; l < cell.GetLength(0); l++)
							{
								int x = j * cellWidth+ j + l;
								int y = i * cellHeight + i + k;
								
								array[x, y] = cell[l, k];
							}
						}
					}
				}
			}
			
			// Generate the smallest/shortest path between every room
			if (this.rooms > 1)
			{
				// Room 1 (value -1) becomes plain floor, then each later room -(i + 1) is joined
				// to the floor grown so far and merged into it.
				MapUtils.replaceValues(array, -1, 1);
			
				for (int i = 1; i < this.rooms; i++)
				{
					Corridor corridor = MapUtils.findShortestCorridor(array, 1, -(i + 1));
					
					if (corridor != null)
					{
						// The exit tile carries the reached room's label, so the whole room turns
						// to floor before the corridor is carved.
						int value = array[corridor.exit.x, corridor.exit.y];
						
						MapUtils.replaceValues(array, value, 1);
						MapUtils.carveCorridor(array, corridor);
					}
				}
			}
			
			// Place items across all the empty spaces
			int floors = MapUtils.clearFloors(array);

			floors = MapUtils.addEntrances(array, floors, this.entrances);
			floors = MapUtils.addTraps(array, floors, 3 * threshold);
			floors = MapUtils.addGraves(array, floors, 5 * threshold);
			floors = MapUtils.addBoulders(array, floors, 2 * threshold);
			floors = MapUtils.addTrainers(array, floors, 4 * threshold);
			floors = MapUtils.addTriggers(array, floors, 5 * threshold);
			floors = MapUtils.addStorages(array, floors, 4 * threshold);
			floors = MapUtils.addShrooms(array, floors);
			
			floors = MapUtils.addTorches(array, floors);
			
			return array;
		}
		
		private int[,] generateCell(int width, int height, int threshold)
		{
			// The border ring stays wall (0), which keeps rooms of adjacent cells from touching.
			int[,] cell = new int[width, height];
			
			// Randomly set cell walls and floors
			// Don't mask/conceal the cell edge walls
			for (int y = 1; y < height - 1; y++)
			{
				for (int x = 1; x < width - 1; x++)
				{
					if (RNG.random(100) < 50)
					{
						cell[x, y] = 1;
					}
				}
			}
			
			// Run Smoothing algorithms
			MapUtils.smoothenWalls(cell, width, height);
			MapUtils.smoothenFloors(cell, width, height);
			
			// Try to identify continuous floor areas
			bool floorsFound = false;
			
			for (int y = 1; y < height - 1; y++)
			{
				for (int x = 1; x < width - 1; x++)
				{
					// Using Floor Filling algorithm
					if (cell[x, y] == 1)
					{
						MapUtils.floodFill(cell, x, y, -(this.rooms + 1));
						
						// Reset to unbuildable,
						// if the area doesn't exceed a certain threshold
						if (MapUtils.countValues(cell, -(this.rooms + 1)) < threshold)
						{
							MapUtils.replaceValues(cell, -(this.rooms + 1), 0);
						}
						// Otherwise, it's a valid room
						else
						{
							floorsFound = true;
							this.rooms++;
						}
					}
				}
			}
			
			// Otherwise return null,
			// if no safe areas were identified in this cell
			if (!floorsFound)
			{
				return null;
			}
			
			return cell;
		}

		public override string ToString()
		{
			return MapUtils.toString(this.array, this.width, this.height);
		}

		public int getWidth()
		{
			return this.width;
		}

		public int getHeight()
		{
			return this.height;
		}

		public int getEntrances()
		{
			return this.entrances;
		}

		public int[,] getArray()
		{
			return this.array;
		}
	}
}
