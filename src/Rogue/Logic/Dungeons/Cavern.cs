using System;
using Jaldalin.Utils;

namespace Rogue.Logic.Dungeons
{
	/// <summary>
	/// Builds one winding horizontal tunnel with blown-out side caverns, stairs at both ends, items
	/// and water, then may rotate the whole grid.
	/// </summary>
	public class Cavern
	{
		private const int THRESHOLD = 30;
		
		private int width;
		private int height;
		private int entrances;
		
		private int[,] array = null;
		
		public Cavern(MapSize size, int entrances, int threshold = THRESHOLD)
		{
			switch (size)
			{
				case MapSize.Small:
					width = 31;
					height = 31;
					break;
				case MapSize.Wide:
					width = 63;
					height = 31;
					break;
				case MapSize.Tall:
					width = 31;
					height = 63;
					break;
				case MapSize.Large:
					width = 63;
					height = 63;
					break;
			}
			
			this.entrances = entrances;
			
			this.array = this.generateMap(threshold);
		}
		
		private int[,] generateMap(int threshold)
		{
			int[,] array = new int[this.width, this.height];
			
			int floorWidth = 3;
			int offset = 0;
			
			bool randomize_floor_width = false;
			bool randomize_offset = false;
			
			// Make the floor and a vertical tunnel
			for (int x = 1; x < this.width - 1; x++)
			{
				int random = RNG.random(100);
				
				if (!randomize_floor_width)
				{
					// A change in width or offset blocks another change on the next column, so
					// each steps by at most one every two columns, apart from the occasional +2
					// growth.
					if (random < 25 && floorWidth > 3)
					{
						floorWidth--;
						randomize_floor_width = true;
					}
					else if (random >= 75 && floorWidth < 5)
					{
						// Narrow tunnels have a 33% chance to grow by 2, instead of 1
						if (RNG.random(100) < 33 && floorWidth <= 3)
						{
							floorWidth += 2;
						}
						else
						{
							floorWidth++;
						}
						
						randomize_floor_width = true;
					}
				}
				else
				{
					randomize_floor_width = false;
				}
				
				random = RNG.random(100);
				
				// Offset stays fixed in the first and last three columns so the tunnel meets the
				// stair tiles at both ends.
				if (!randomize_offset && x > 3 && x < this.width - 4)
				{
					if (random < 25 && offset > -(this.height / 4))
					{
						offset--;
						randomize_offset = true;
					}
					else if (random >= 75 && offset < this.height / 4)
					{
						offset++;
						randomize_offset = true;
					}
				}
				else
				{
					randomize_offset = false;
				}
				
				// Carve the tunnel based on the randomized tunnel width
				for (int y = 0; y < floorWidth; y++)
				{
					// Rows run from height/2 + offset - 1 over floorWidth cells; with offset
					// capped at height/4 and width at most 5, a 31-high map spans rows 6 to 26 at
					// the extremes.
					array[x, this.height / 2 + offset + y - 1] = 1;
				}
			}
			
			// Blow up walls 6-11 times to create outskirt caverns along the tunnel
			{
				int n = RNG.random(6) + 6;
				
				for (int i = 0; i < n; i++)
				{
					// Picks a column in the middle half, e.g. 15 to 45 on a 63-wide map, so blasts
					// stay away from the stairs.
					int random = RNG.random(this.width / 2) + this.width / 4;
					
					int y = -1;
					
					if (RNG.random(100) < 50)
					{
						for (int j = 0; j < this.height; j++)
						{
							if (array[random, j] == 1)
							{
								// The blast centres on the wall just above or below the tunnel; y
								// stays -1 if the column has no floor, and explodeWalls then skips
								// it.
								y = j - 1;
								break;
							}
						}
					}
					else
					{
						for (int j = this.height - 1; j >= 0; j--)
						{
							if (array[random, j] == 1)
							{
								y = j + 1;
								break;
							}
						}
					}
					
					this.explodeWalls(array, random, y);
				}
			}
			
			/*
			 * Place the staircases in the center of the map's left and right edges
			 * and keep track of which staircase is sloped downwards and which upwards
			 */
			bool rightDown = false;
			
			// If it's true, the first staircases is down and the other (if any) is up
			if (RNG.random(100) < 50)
			{
				array[2, this.height / 2] = 55;
				
				if (this.entrances == 2)
				{
					// The right stair uses the final offset, which is the tunnel's row at that
					// edge; the left one needs none because offset is still 0 there.
					array[this.width - 3, this.height / 2 + offset] = 56;
				}
				
				rightDown = true;
			}
			// If it's false, the first staircases is up and the other is down
			else
			{
				array[2, this.height / 2] = 56;
				
				if (entrances == 2)
				{
					array[this.width - 3, this.height / 2 + offset] = 55;
				}
			}
			
			// Place items across the floor tiles
			int floors = MapUtils.clearFloors(array);
			
			floors = MapUtils.addTraps(array, floors, 2 * threshold);
			floors = MapUtils.addGraves(array, floors, 5 * threshold);
			floors = MapUtils.addBoulders(array, floors, 2 * threshold);
			floors = MapUtils.addTrainers(array, floors, 5 * threshold);
			floors = MapUtils.addTriggers(array, floors, 4 * threshold);
			floors = MapUtils.addStorages(array, floors, 5 * threshold);
			floors = MapUtils.addShrooms(array, floors);
			
			floors = MapUtils.addTorches(array, floors);
			
			// Turn ~10% of the floor tiles in the top and bottom 10 rows into water
			for (int i = 0; i < this.width; i++)
			{
				for (int j = 0; j < 10; j++)
				{
					if (array[i, j] == 1 && RNG.random(100) < 10)
					{
						array[i, j] = 78;
					}
					
					if (array[i, this.height - 1 - j] == 1 && RNG.random(100) < 10)
					{
						array[i, this.height - 1 - j] = 78;
					}
				}
			}
			
			/*
			 * 50/50 chance to rotate the array so the two staircases aren't always
			 * on the left and right edges of the map
			 */
			if (RNG.random(100) < 50)
			{
				/*
				 * If the first staircases is down and the other up
				 * rotate the map counter-clock-wise
				 */
				if (rightDown)
				{
					MapUtils.rotateLeft(array);
				}
				/*
				 * If the first staircases is up and the other down
				 * rotate the map clock-wise
				 */
				else
				{
					MapUtils.rotateRight(array);
				}
			}
			
			return array;
		}
		
		/// <summary>
		/// Carves a 5x5 square minus its four corners; the bounds checks keep the whole blast at
		/// least one tile inside the map edges.
		/// </summary>
		private void explodeWalls(int[,] array, int x, int y)
		{
			if (array != null)
			{
				if (x < 3)
				{
					return;
				}
				
				if (x >= this.width - 4)
				{
					return;
				}
				
				if (y < 3)
				{
					return;
				}
				
				if (y >= this.height - 4)
				{
					return;
				}
				
				for (int k = y - 2; k <= y + 2; k++)
				{
					for (int l = x - 2; l <= x + 2; l++)
					{
						int dX = Math.Abs(l - x);
						int dY = Math.Abs(k - y);
						
						if (dX != 2 || dY != 2)
						{
							array[l, k] = 1;
						}
					}
				}
			}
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
