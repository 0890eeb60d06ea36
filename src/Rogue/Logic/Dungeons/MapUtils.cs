using System;
using System.Collections.Generic;
using System.Text;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	/// <summary>
	/// Makes areas: generated levels from the CellMap and Cavern grids, and custom maps read from
	/// the game's map files. The grids hold one code a cell, listed below.
	/// </summary>
	public static class MapUtils
	{
		public const int WALL = 0;
		public const int FLOOR = 1;
		public const int TRAP = 2;
		public const int GRAVE = 3;
		public const int BOULDER = 4;
		public const int TRAINER = 5;
		public const int TRIGGER = 6;
		public const int STORAGE = 7;
		public const int SHROOM = 8;
		/// <summary>
		/// A torch on a wall, facing the floor to its north, south, east or west, in the order of
		/// Direction.
		/// </summary>
		public const int TORCH = 9;
		public const int ENTRANCE_DOWN = 55;
		public const int ENTRANCE_UP = 56;
		public const int WATER = 78;

		/// <summary>
		/// The base the generators scale their feature counts by, as CellMap and Cavern do.
		/// </summary>
		private const int THRESHOLD = 30;

		/// <summary>
		/// The monster each Traveler stands for, by the Traveler value.
		/// </summary>
		private static string[] TRAVELERS = {
			"Cave bear", "Drake", "Floater", "Glutopod", "Infernal", "Mamalob", "Wraith", "Banshee",
			"Air elemental", "Earth elemental", "Fire elemental", "Water elemental", "Troll", "Demonrat"
		};

		/*===============
		 * Areas
		 ===============*/

		// --------------------------------------------------------------------------
		/// <summary>
		/// Generates a level with one entrance up, or up and down for two entrances, as stairs or
		/// ladders. Random picks a size and the CellMap or Cavern layout; the layouts without a
		/// generator of their own use the cavern. updateFov lights the new area at once.
		/// </summary>
		public static Area createArea(MapType type, MapSize size, int entrances, bool stairs = true, bool updateFov = false)
		{
			return createArea(type, size, entrances, stairs, updateFov, OverlayType.Default);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A cavern of ice.
		/// </summary>
		public static Area createGlacialArea(MapSize size, int entrances, bool stairs)
		{
			return createArea(MapType.Cavern, size, entrances, stairs, false, OverlayType.Glacial);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A small cell map where the traveler's monster waits as the quest boss.
		/// </summary>
		public static Area createTravelerArea(Traveler traveler)
		{
			return createBossArea(TRAVELERS[(int)traveler]);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A small cell map where the orc chieftain waits as the quest boss.
		/// </summary>
		public static Area createChieftainArea()
		{
			return createBossArea("Orc boss");
		}

		// --------------------------------------------------------------------------
		private static Area createBossArea(string name)
		{
			Area area = createArea(MapType.CellMap, MapSize.Small, 2, false);
			Location location = area.getRandomLocation();
			Creature boss = Creature.createNamedCreature(name, true);
			if (location != null && boss != null)
			{
				boss.setQuestBoss(true);
				area.addCreature(boss, location.x, location.y);
			}
			return area;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Reads a map file, from a mod folder or the game's own maps. Its entrances become stairs
		/// or ladders. Null when there is no such map.
		/// </summary>
		public static Area loadCustomArea(string file, bool stairs, bool updateFov)
		{
			XMLTree tree = Singletons.readModableData(file, "dungeons");
			if (tree == null)
			{
				return null;
			}

			Area area = new Area(tree.getRoot());
			for (int i = 0; i < area.getTileCount(); i++)
			{
				Tile tile = area.getTile(i);
				if (tile is Entrance)
				{
					tile.setSubType((stairs ? Entrance.STAIRS_UP : Entrance.LADDER_UP) + (((Entrance)tile).goingUp() ? 0 : 1));
				}
			}
			if (updateFov)
			{
				area.createShadows();
			}
			return area;
		}

		// --------------------------------------------------------------------------
		private static Area createArea(MapType type, MapSize size, int entrances, bool stairs, bool updateFov, OverlayType overlayType)
		{
			if (size == MapSize.Random)
			{
				size = (MapSize)RNG.random((int)MapSize.Random);
			}
			if (type == MapType.Random)
			{
				type = RNG.random(2) == 0 ? MapType.CellMap : MapType.Cavern;
			}

			int[,] array = type == MapType.CellMap ? new CellMap(size, entrances).getArray() : new Cavern(size, entrances).getArray();
			int width = array.GetLength(0);
			int height = array.GetLength(1);
			Area area = new Area(type, size, width, height, overlayType);
			int floors = 0;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int value = array[x, y];
					area.setOverlay(x, y, overlayType == OverlayType.Glacial);
					if (value != WALL && (value < TORCH || value > TORCH + 3))
					{
						area.setFloor(x, y, true);
						floors++;
					}
					switch (value)
					{
						case TRAP: area.addTile(new Trap(), x, y); break;
						case GRAVE: area.addTile(new Grave(), x, y); break;
						case BOULDER: area.addTile(new Boulder(), x, y); break;
						case TRAINER: area.addTile(new Trainer(), x, y); break;
						case TRIGGER: area.addTile(new Trigger(RNG.random(2)), x, y); break;
						case STORAGE: area.addTile(new Storage(), x, y); break;
						case SHROOM: area.addTile(new Shroom(), x, y); break;
						case ENTRANCE_DOWN: area.addTile(new Entrance(stairs ? Entrance.STAIRS_DOWN : Entrance.LADDER_DOWN), x, y); break;
						case ENTRANCE_UP: area.addTile(new Entrance(stairs ? Entrance.STAIRS_UP : Entrance.LADDER_UP), x, y); break;
						case WATER:
							area.setChasm(x, y, true);
							area.setChasmType(ChasmType.Water);
							break;
						default:
							if (value >= TORCH && value <= TORCH + 3)
							{
								area.addTile(new Torch((Direction)(value - TORCH)), x, y);
							}
							break;
					}
				}
			}

			// Monsters and loot, scaled by the floor like the other features.
			for (int i = 0; i < floors / (2 * THRESHOLD); i++)
			{
				Location location = area.getRandomLocation();
				Creature creature = Creature.createRandomCreature();
				if (location != null && creature != null)
				{
					area.addCreature(creature, location.x, location.y);
				}
			}
			for (int i = 0; i < floors / (4 * THRESHOLD); i++)
			{
				Location location = area.getRandomLocation();
				Item item = Item.createRandomItem();
				if (location != null && item != null)
				{
					area.addItem(item, location.x, location.y);
				}
			}

			area.rebuild();
			if (updateFov)
			{
				area.createShadows();
			}
			return area;
		}

		/*===============
		 * Grids
		 ===============*/

		// --------------------------------------------------------------------------
		public static string toString(int[,] array, int width, int height)
		{
			StringBuilder builder = new StringBuilder();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int value = array[x, y];
					builder.Append(value == WALL ? '#' : (value == FLOOR ? '.' : (value < 0 ? ',' : '*')));
				}
				builder.Append('\n');
			}
			return builder.ToString();
		}

		// --------------------------------------------------------------------------
		public static void replaceValues(int[,] array, int value, int replacement)
		{
			for (int y = 0; y < array.GetLength(1); y++)
			{
				for (int x = 0; x < array.GetLength(0); x++)
				{
					if (array[x, y] == value)
					{
						array[x, y] = replacement;
					}
				}
			}
		}

		// --------------------------------------------------------------------------
		public static int countValues(int[,] array, int value)
		{
			int count = 0;
			foreach (int cell in array)
			{
				if (cell == value)
				{
					count++;
				}
			}
			return count;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Gives the value to the cell and to every cell of the same value joined to it side by
		/// side.
		/// </summary>
		public static void floodFill(int[,] array, int x, int y, int value)
		{
			int old = array[x, y];
			if (old == value)
			{
				return;
			}
			Stack<Location> stack = new Stack<Location>();
			stack.Push(new Location(x, y));
			while (stack.Count > 0)
			{
				Location location = stack.Pop();
				if (location.x >= 0 && location.y >= 0 && location.x < array.GetLength(0) && location.y < array.GetLength(1) &&
					array[location.x, location.y] == old)
				{
					array[location.x, location.y] = value;
					stack.Push(new Location(location.x + 1, location.y));
					stack.Push(new Location(location.x - 1, location.y));
					stack.Push(new Location(location.x, location.y + 1));
					stack.Push(new Location(location.x, location.y - 1));
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Four passes in which a cell becomes wall when five or more of the nine cells around
		/// and on it are walls, and floor otherwise. The edge is left alone.
		/// </summary>
		public static void smoothenWalls(int[,] cell, int width, int height)
		{
			for (int pass = 0; pass < 4; pass++)
			{
				int[,] copy = (int[,])cell.Clone();
				for (int y = 1; y < height - 1; y++)
				{
					for (int x = 1; x < width - 1; x++)
					{
						int walls = 0;
						for (int dy = -1; dy <= 1; dy++)
						{
							for (int dx = -1; dx <= 1; dx++)
							{
								if (copy[x + dx, y + dy] == WALL)
								{
									walls++;
								}
							}
						}
						cell[x, y] = walls >= 5 ? WALL : FLOOR;
					}
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Fills in the floor cells that have fewer than three floor cells around them.
		/// </summary>
		public static void smoothenFloors(int[,] cell, int width, int height)
		{
			int[,] copy = (int[,])cell.Clone();
			for (int y = 1; y < height - 1; y++)
			{
				for (int x = 1; x < width - 1; x++)
				{
					int floors = 0;
					for (int dy = -1; dy <= 1; dy++)
					{
						for (int dx = -1; dx <= 1; dx++)
						{
							if ((dx != 0 || dy != 0) && copy[x + dx, y + dy] == FLOOR)
							{
								floors++;
							}
						}
					}
					if (copy[x, y] == FLOOR && floors < 3)
					{
						cell[x, y] = WALL;
					}
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The closest pair of a cell holding from and a cell holding to, as the corridor's entry
		/// and exit, or null when either value is missing.
		/// </summary>
		public static Corridor findShortestCorridor(int[,] array, int from, int to)
		{
			List<Location> entries = new List<Location>();
			List<Location> exits = new List<Location>();
			for (int y = 0; y < array.GetLength(1); y++)
			{
				for (int x = 0; x < array.GetLength(0); x++)
				{
					if (array[x, y] == from)
					{
						entries.Add(new Location(x, y));
					}
					else if (array[x, y] == to)
					{
						exits.Add(new Location(x, y));
					}
				}
			}

			Corridor shortest = null;
			foreach (Location entry in entries)
			{
				foreach (Location exit in exits)
				{
					Corridor corridor = new Corridor(entry, exit);
					if (shortest == null || corridor.getDistance() < shortest.getDistance())
					{
						shortest = corridor;
					}
				}
			}
			return shortest;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Digs floor from the entry across to the exit's column, then along it to the exit.
		/// </summary>
		public static void carveCorridor(int[,] array, Corridor corridor)
		{
			int x = corridor.entry.x;
			int y = corridor.entry.y;
			while (x != corridor.exit.x || y != corridor.exit.y)
			{
				if (x != corridor.exit.x)
				{
					x += Math.Sign(corridor.exit.x - x);
				}
				else
				{
					y += Math.Sign(corridor.exit.y - y);
				}
				if (array[x, y] == WALL)
				{
					array[x, y] = FLOOR;
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Turns the room labels left in the grid to floor and counts the floor.
		/// </summary>
		public static int clearFloors(int[,] array)
		{
			for (int y = 0; y < array.GetLength(1); y++)
			{
				for (int x = 0; x < array.GetLength(0); x++)
				{
					if (array[x, y] < 0)
					{
						array[x, y] = FLOOR;
					}
				}
			}
			return countValues(array, FLOOR);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A square grid is turned a quarter counter-clockwise; any other can't be turned in place
		/// and is kept.
		/// </summary>
		public static void rotateLeft(int[,] array)
		{
			int n = array.GetLength(0);
			if (n == array.GetLength(1))
			{
				int[,] copy = (int[,])array.Clone();
				for (int y = 0; y < n; y++)
				{
					for (int x = 0; x < n; x++)
					{
						array[y, n - 1 - x] = copy[x, y];
					}
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// As rotateLeft, clockwise.
		/// </summary>
		public static void rotateRight(int[,] array)
		{
			int n = array.GetLength(0);
			if (n == array.GetLength(1))
			{
				int[,] copy = (int[,])array.Clone();
				for (int y = 0; y < n; y++)
				{
					for (int x = 0; x < n; x++)
					{
						array[n - 1 - y, x] = copy[x, y];
					}
				}
			}
		}

		/*===============
		 * Features
		 ===============*/

		// --------------------------------------------------------------------------
		/// <summary>
		/// Puts the value on random floor cells, one for each threshold of floor; returns the
		/// floor left. A blocking value goes only where the eight cells around are bare floor,
		/// so it never closes a passage; a roll that hits another cell places nothing.
		/// </summary>
		private static int addValues(int[,] array, int floors, int count, int value, bool blocking = false)
		{
			for (int i = 0; i < count && floors > 0; i++)
			{
				int index = RNG.random(floors);
				for (int y = 0; y < array.GetLength(1) && index >= 0; y++)
				{
					for (int x = 0; x < array.GetLength(0) && index >= 0; x++)
					{
						if (array[x, y] == FLOOR && index-- == 0 && (!blocking || countAround(array, x, y, FLOOR) == 8))
						{
							array[x, y] = value;
							floors--;
						}
					}
				}
			}
			return floors;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// How many of the eight cells around hold the value.
		/// </summary>
		private static int countAround(int[,] array, int x, int y, int value)
		{
			int count = 0;
			for (int dy = -1; dy <= 1; dy++)
			{
				for (int dx = -1; dx <= 1; dx++)
				{
					if ((dx != 0 || dy != 0) && array[x + dx, y + dy] == value)
					{
						count++;
					}
				}
			}
			return count;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// An entrance up, and with two entrances one down as well.
		/// </summary>
		public static int addEntrances(int[,] array, int floors, int entrances)
		{
			floors = addValues(array, floors, 1, ENTRANCE_UP);
			return addValues(array, floors, entrances - 1, ENTRANCE_DOWN);
		}

		// --------------------------------------------------------------------------
		public static int addTraps(int[,] array, int floors, int threshold)
		{
			return addValues(array, floors, floors / threshold, TRAP);
		}

		// --------------------------------------------------------------------------
		public static int addGraves(int[,] array, int floors, int threshold)
		{
			return addValues(array, floors, floors / threshold, GRAVE, true);
		}

		// --------------------------------------------------------------------------
		public static int addBoulders(int[,] array, int floors, int threshold)
		{
			return addValues(array, floors, floors / threshold, BOULDER, true);
		}

		// --------------------------------------------------------------------------
		public static int addTrainers(int[,] array, int floors, int threshold)
		{
			return addValues(array, floors, floors / threshold, TRAINER, true);
		}

		// --------------------------------------------------------------------------
		public static int addTriggers(int[,] array, int floors, int threshold)
		{
			return addValues(array, floors, floors / threshold, TRIGGER);
		}

		// --------------------------------------------------------------------------
		public static int addStorages(int[,] array, int floors, int threshold)
		{
			return addValues(array, floors, floors / threshold, STORAGE, true);
		}

		// --------------------------------------------------------------------------
		public static int addShrooms(int[,] array, int floors)
		{
			return addValues(array, floors, floors / (4 * THRESHOLD), SHROOM);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Hangs torches on random walls next to the floor, one for each four thresholds of floor.
		/// The floor is not used up.
		/// </summary>
		public static int addTorches(int[,] array, int floors)
		{
			int width = array.GetLength(0);
			int height = array.GetLength(1);
			int[] dx = { 0, 0, 1, -1 };
			int[] dy = { -1, 1, 0, 0 };
			for (int i = 0, tries = 0; i < floors / (4 * THRESHOLD) && tries < width * height; tries++)
			{
				int x = RNG.random(width - 2) + 1;
				int y = RNG.random(height - 2) + 1;
				int direction = RNG.random(4);
				if (array[x, y] == WALL && array[x + dx[direction], y + dy[direction]] == FLOOR)
				{
					array[x, y] = TORCH + direction;
					i++;
				}
			}
			return floors;
		}
	}
}
