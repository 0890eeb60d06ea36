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
	/// One dungeon level or quest map: a grid of floor, wall and chasm cells with the tiles,
	/// items and creatures on it, linked to the areas above and below it.
	/// </summary>
	public class Area
	{
		/// <summary>
		/// Cell flags. A hidden cell is a floor that looks like a wall until its room is revealed.
		/// </summary>
		private const int WALL = 1;
		private const int OVERLAY = 2;
		private const int GRANITE = 4;
		private const int HIDDEN = 8;
		private const int CHASM = 16;

		/// <summary>
		/// One character a cell when saved, indexed by the cell's flags: '0' floor, '1' wall, '5'
		/// granite wall, '8' hidden floor, 'G' chasm.
		/// </summary>
		private const string CELL_CODES = "0123456789ABCDEFGHIJKLMNOPQRSTUV";

		/// <summary>
		/// Neighbours clockwise from north; bit i of a neighbour mask is neighbour i.
		/// </summary>
		private static readonly int[] DX = { 0, 1, 1, 1, 0, -1, -1, -1 };
		private static readonly int[] DY = { -1, -1, 0, 1, 1, 1, 0, -1 };

		/// <summary>
		/// Maps each neighbour mask to one of the 47 shapes of a blob tile set, 1 to 47. A corner
		/// counts only when both sides next to it are set, and 47 means all eight are set.
		/// </summary>
		private static readonly int[] SHAPES = createShapes();

		/// <summary>
		/// The player's dog while it is stored in its collar.
		/// </summary>
		private static Creature storedDog;

		private MapType type;
		private MapSize size;
		private int width;
		private int height;
		private ChasmType chasmType;
		private OverlayType overlayType;
		private bool revealed;

		private int[,] cells;
		private bool[,] known;
		private bool[,] lit;
		private int[,] overlayTiles;
		private int[,] wallTiles;
		private int[,] chasmTiles;
		private int[,] shadowTiles;
		private int[,] fogTiles;

		private Location[] spawns = new Location[3];
		private Location playerSpawn;

		private List<Tile> tiles = new List<Tile>();
		private List<Creature> creatures = new List<Creature>();
		private List<Item> items = new List<Item>();

		private Area prevArea;
		private Area nextArea;

		// ==========================================================================
		/// <summary>
		/// Creates an area of solid wall; the map makers carve it.
		/// </summary>
		public Area(MapType type, MapSize size, int width, int height, OverlayType overlayType)
		{
			this.type = type;
			this.size = size;
			this.overlayType = overlayType;
			init(width, height);
		}

		// --------------------------------------------------------------------------
		public Area(XMLNode node)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		private void init(int width, int height)
		{
			this.width = width;
			this.height = height;
			cells = new int[width, height];
			known = new bool[width, height];
			lit = new bool[width, height];
			overlayTiles = new int[width, height];
			wallTiles = new int[width, height];
			chasmTiles = new int[width, height];
			shadowTiles = new int[width, height];
			fogTiles = new int[width, height];

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					cells[x, y] = WALL;
					shadowTiles[x, y] = 47;
				}
			}
		}

		// --------------------------------------------------------------------------
		private static int[] createShapes()
		{
			int[] reduced = new int[256];
			SortedSet<int> distinct = new SortedSet<int>();

			for (int mask = 0; mask < 256; mask++)
			{
				reduced[mask] = mask;
				for (int i = 1; i < 8; i += 2)
				{
					if ((mask & (1 << (i - 1))) == 0 || (mask & (1 << ((i + 1) % 8))) == 0)
					{
						reduced[mask] &= ~(1 << i);
					}
				}
				distinct.Add(reduced[mask]);
			}

			List<int> shapes = new List<int>(distinct);
			int[] result = new int[256];
			for (int mask = 0; mask < 256; mask++)
			{
				result[mask] = shapes.IndexOf(reduced[mask]) + 1;
			}
			return result;
		}

		// --------------------------------------------------------------------------
		private int getMask(int x, int y, Func<int, int, bool> same)
		{
			int mask = 0;
			for (int i = 0; i < 8; i++)
			{
				if (same(x + DX[i], y + DY[i]))
				{
					mask |= 1 << i;
				}
			}
			return mask;
		}

		// --------------------------------------------------------------------------
		private bool inBounds(int x, int y)
		{
			return x >= 0 && y >= 0 && x < width && y < height;
		}

		// --------------------------------------------------------------------------
		private bool hasFlag(int x, int y, int flag)
		{
			return inBounds(x, y) && (cells[x, y] & flag) != 0;
		}

		// --------------------------------------------------------------------------
		private void setFlag(int x, int y, int flag, bool state)
		{
			if (inBounds(x, y))
			{
				cells[x, y] = state ? cells[x, y] | flag : cells[x, y] & ~flag;
			}
		}

		/*===============
		 * Size and cells
		 ===============*/

		// --------------------------------------------------------------------------
		public int getWidth()
		{
			return width;
		}

		// --------------------------------------------------------------------------
		public int getHeight()
		{
			return height;
		}

		// --------------------------------------------------------------------------
		public MapSize getMapSize()
		{
			return size;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Cells outside the map count as wall.
		/// </summary>
		public bool isWall(int x, int y)
		{
			return !inBounds(x, y) || (cells[x, y] & WALL) != 0;
		}

		// --------------------------------------------------------------------------
		public bool isFloor(int x, int y)
		{
			return inBounds(x, y) && (cells[x, y] & WALL) == 0;
		}

		// --------------------------------------------------------------------------
		public bool isVisibleFloor(int x, int y)
		{
			return isFloor(x, y) && !isHidden(x, y);
		}

		// --------------------------------------------------------------------------
		public bool isGranite(int x, int y)
		{
			return hasFlag(x, y, GRANITE);
		}

		// --------------------------------------------------------------------------
		public bool isHidden(int x, int y)
		{
			return hasFlag(x, y, HIDDEN);
		}

		// --------------------------------------------------------------------------
		public bool isOverlay(int x, int y)
		{
			return hasFlag(x, y, OVERLAY);
		}

		// --------------------------------------------------------------------------
		public bool isChasm(int x, int y)
		{
			return hasFlag(x, y, CHASM);
		}

		// --------------------------------------------------------------------------
		public bool isBridge(int x, int y)
		{
			foreach (Tile tile in tiles)
			{
				if (tile is Bridge && tile.getX() == x && tile.getY() == y)
				{
					return true;
				}
			}
			return false;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// setFloor(x, y) raises a wall, setFloor(x, y, true) lays a floor. Call rebuild after.
		/// </summary>
		public void setFloor(int x, int y, bool floor = false)
		{
			setFlag(x, y, WALL, !floor);
		}

		// --------------------------------------------------------------------------
		public void setChasm(int x, int y, bool state)
		{
			setFlag(x, y, CHASM, state);
		}

		// --------------------------------------------------------------------------
		public void setOverlay(int x, int y, bool state)
		{
			setFlag(x, y, OVERLAY, state);
		}

		// --------------------------------------------------------------------------
		public ChasmType getChasmType()
		{
			return chasmType;
		}

		// --------------------------------------------------------------------------
		public void setChasmType(ChasmType chasmType)
		{
			this.chasmType = chasmType;
		}

		// --------------------------------------------------------------------------
		public OverlayType getOverlayType()
		{
			return overlayType;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The wall shape of a wall or hidden cell, 1 to 47; 0 for any other cell.
		/// </summary>
		public int getWallTile(int x, int y)
		{
			return inBounds(x, y) ? wallTiles[x, y] : 0;
		}

		// --------------------------------------------------------------------------
		public int getChasmTile(int x, int y)
		{
			return inBounds(x, y) ? chasmTiles[x, y] : 0;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// An image a map painted over the cell, 0 for none.
		/// </summary>
		public int getOverlayTile(int x, int y)
		{
			return inBounds(x, y) ? overlayTiles[x, y] : 0;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// 0 for a lit cell in the open, 47 for darkness, and the edge shapes between.
		/// </summary>
		public int getShadowTile(int x, int y)
		{
			return inBounds(x, y) ? shadowTiles[x, y] : 47;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The edge shape of an unknown cell next to a known one, 0 for any other cell.
		/// </summary>
		public int getFogOfWarTile(int x, int y)
		{
			return inBounds(x, y) ? fogTiles[x, y] : 0;
		}

		// --------------------------------------------------------------------------
		public bool isLit(int x, int y)
		{
			return getShadowTile(x, y) != 47;
		}

		// --------------------------------------------------------------------------
		public bool isKnown(int x, int y)
		{
			return inBounds(x, y) && known[x, y];
		}

		// --------------------------------------------------------------------------
		public bool isRevealed()
		{
			return revealed;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Opens the hidden room the cell belongs to.
		/// </summary>
		public void revealHiddenRoom(int x, int y)
		{
			Stack<Location> stack = new Stack<Location>();
			stack.Push(new Location(x, y));
			while (stack.Count > 0)
			{
				Location location = stack.Pop();
				if (isHidden(location.x, location.y))
				{
					setFlag(location.x, location.y, HIDDEN, false);
					for (int i = 0; i < 8; i += 2)
					{
						stack.Push(new Location(location.x + DX[i], location.y + DY[i]));
					}
				}
			}
			rebuild();
		}

		// --------------------------------------------------------------------------
		public void revealHiddenRooms()
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					setFlag(x, y, HIDDEN, false);
				}
			}
			revealed = true;
			rebuild();
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The connected open cells around the player.
		/// </summary>
		public Room getRoom()
		{
			List<Location> room = new List<Location>();
			bool[,] seen = new bool[width, height];
			Stack<Location> stack = new Stack<Location>();
			stack.Push(new Location(Singletons.player.getX(), Singletons.player.getY()));
			while (stack.Count > 0)
			{
				Location location = stack.Pop();
				if (isFloor(location.x, location.y) && !seen[location.x, location.y])
				{
					seen[location.x, location.y] = true;
					room.Add(location);
					for (int i = 0; i < 8; i++)
					{
						stack.Push(new Location(location.x + DX[i], location.y + DY[i]));
					}
				}
			}
			return new Room(this, room);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Works out the wall and chasm shapes again after the cells have changed.
		/// </summary>
		public void rebuild()
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					wallTiles[x, y] = hasFlag(x, y, WALL | HIDDEN) ?
						SHAPES[getMask(x, y, (a, b) => !inBounds(a, b) || hasFlag(a, b, WALL | HIDDEN))] : 0;
					chasmTiles[x, y] = isChasm(x, y) ? SHAPES[getMask(x, y, isChasm)] : 0;
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Lights every cell that a creature's or tile's light reaches. Lights reach their radius
		/// in both axes, as far as nothing blocks the view.
		/// </summary>
		public void createShadows()
		{
			Array.Clear(lit, 0, lit.Length);

			foreach (Creature creature in creatures)
			{
				if (!creature.isDead())
				{
					lightFrom(creature.getX(), creature.getY(), creature.getLightRadius());
				}
			}

			foreach (Tile tile in tiles)
			{
				Tile light = tile is Torch ? ((Torch)tile).getLamp() : tile;
				lightFrom(light.getX(), light.getY(), light.getLightRadius());
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					shadowTiles[x, y] = lit[x, y] ? 47 - SHAPES[getMask(x, y, (a, b) => inBounds(a, b) && lit[a, b])] : 47;
				}
			}
		}

		// --------------------------------------------------------------------------
		private void lightFrom(int sx, int sy, int radius)
		{
			for (int y = sy - radius; y <= sy + radius; y++)
			{
				for (int x = sx - radius; x <= sx + radius; x++)
				{
					if (radius > 0 && inBounds(x, y) && isLineClear(sx, sy, x, y))
					{
						lit[x, y] = true;
					}
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Marks as known what the player sees now, then shapes the edge of the unknown.
		/// </summary>
		public void createFogOfWar()
		{
			Player player = Singletons.player;
			if (player != null && creatures.Contains(player))
			{
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						if (lit[x, y] && isLineClear(player.getX(), player.getY(), x, y))
						{
							known[x, y] = true;
						}
					}
				}
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int mask = getMask(x, y, (a, b) => !isKnown(a, b));
					fogTiles[x, y] = !known[x, y] && mask != 255 ? SHAPES[mask] : 0;
				}
			}
		}

		/*===============
		 * Sight
		 ===============*/

		// --------------------------------------------------------------------------
		/// <summary>
		/// Walls, hidden cells, closed doors and boulders block the view.
		/// </summary>
		private bool isTransparent(int x, int y)
		{
			if (!inBounds(x, y) || hasFlag(x, y, WALL | HIDDEN))
			{
				return false;
			}
			foreach (Tile tile in tiles)
			{
				if (tile.getX() == x && tile.getY() == y && (tile is Boulder || (tile is Door && tile.isImpassable())))
				{
					return false;
				}
			}
			return true;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The cells of a straight line from the first point to the second, both included.
		/// </summary>
		private static List<Location> getLine(int x1, int y1, int x2, int y2)
		{
			List<Location> line = new List<Location>();
			int dx = Math.Abs(x2 - x1);
			int dy = -Math.Abs(y2 - y1);
			int sx = x1 < x2 ? 1 : -1;
			int sy = y1 < y2 ? 1 : -1;
			int error = dx + dy;

			while (true)
			{
				line.Add(new Location(x1, y1));
				if (x1 == x2 && y1 == y2)
				{
					return line;
				}
				int e2 = 2 * error;
				if (e2 >= dy)
				{
					error += dy;
					x1 += sx;
				}
				if (e2 <= dx)
				{
					error += dx;
					y1 += sy;
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// True when every cell between the two points lets the view through.
		/// </summary>
		private bool isLineClear(int x1, int y1, int x2, int y2)
		{
			List<Location> line = getLine(x1, y1, x2, y2);
			for (int i = 1; i < line.Count - 1; i++)
			{
				if (!isTransparent(line[i].x, line[i].y))
				{
					return false;
				}
			}
			return true;
		}

		// --------------------------------------------------------------------------
		public bool canBeSeen(int x1, int y1, int x2, int y2)
		{
			return isLineClear(x1, y1, x2, y2) && ((x1 == x2 && y1 == y2) || isTransparent(x2, y2));
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// True for a wall or other view blocker that the creature has a clear line to.
		/// </summary>
		public bool wallCanBeSeen(Creature creature, int x, int y)
		{
			return inBounds(x, y) && !isTransparent(x, y) && isLineClear(creature.getX(), creature.getY(), x, y);
		}

		/*===============
		 * Tiles
		 ===============*/

		// --------------------------------------------------------------------------
		/// <summary>
		/// Puts the tile on the cell; unless replace is false, the tiles already there are removed.
		/// </summary>
		public void addTile(Tile tile, int x, int y, bool replace = true)
		{
			if (replace)
			{
				removeAllTiles(x, y);
			}
			tile.setLocation(x, y);
			tiles.Add(tile);
		}

		// --------------------------------------------------------------------------
		public void removeTile(Tile tile)
		{
			if (tiles.Remove(tile))
			{
				tile.setPrefab(null);
			}
		}

		// --------------------------------------------------------------------------
		public void removeAllTiles(int x, int y)
		{
			for (int i = tiles.Count - 1; i >= 0; i--)
			{
				if (tiles[i].getX() == x && tiles[i].getY() == y)
				{
					removeTile(tiles[i]);
				}
			}
		}

		// --------------------------------------------------------------------------
		public int getTileCount()
		{
			return tiles.Count;
		}

		// --------------------------------------------------------------------------
		public Tile getTile(int index)
		{
			return tiles[index];
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The tile on a cell: the last one put there, except that blood and decals lying under
		/// another tile give way to it.
		/// </summary>
		public Tile getTile(int x, int y)
		{
			return findTile(x, y, false);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// As getTile, but only a tile that is not hidden, on a cell that is not hidden.
		/// </summary>
		public Tile getVisibleTile(int x, int y)
		{
			return isHidden(x, y) ? null : findTile(x, y, true);
		}

		// --------------------------------------------------------------------------
		private Tile findTile(int x, int y, bool visibleOnly)
		{
			Tile result = null;
			for (int i = tiles.Count - 1; i >= 0; i--)
			{
				Tile tile = tiles[i];
				if (tile.getX() == x && tile.getY() == y && (!visibleOnly || tile.isVisible()))
				{
					if (!(tile is Blood || tile is Decal))
					{
						return tile;
					}
					result = result ?? tile;
				}
			}
			return result;
		}

		// --------------------------------------------------------------------------
		public Tile getDecalTile(int x, int y)
		{
			foreach (Tile tile in tiles)
			{
				if (tile is Decal && tile.getX() == x && tile.getY() == y)
				{
					return tile;
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
		public int getBloodCount()
		{
			int count = 0;
			foreach (Tile tile in tiles)
			{
				if (tile is Blood)
				{
					count++;
				}
			}
			return count;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The nearest tile of the type within the radius in both axes, by default only one the
		/// creature has a clear view of.
		/// </summary>
		public Tile getNearestTile(TileType type, Creature creature, int radius, bool lineOfSight = true)
		{
			Tile nearest = null;
			int best = radius + 1;
			foreach (Tile tile in tiles)
			{
				int distance = getDistance(creature, tile.getX(), tile.getY());
				if (tile.getType() == type && distance < best &&
					(!lineOfSight || isLineClear(creature.getX(), creature.getY(), tile.getX(), tile.getY())))
				{
					nearest = tile;
					best = distance;
				}
			}
			return nearest;
		}

		// --------------------------------------------------------------------------
		private static int getDistance(Creature creature, int x, int y)
		{
			return Math.Max(Math.Abs(creature.getX() - x), Math.Abs(creature.getY() - y));
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The stairs or ladder Location where the player arrives from above, or null.
		/// </summary>
		public Location getEntranceUp()
		{
			foreach (Tile tile in tiles)
			{
				if (tile is Entrance && ((Entrance)tile).goingUp())
				{
					return new Location(tile.getX(), tile.getY());
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
		public Location getEntranceDown(bool includeLadders)
		{
			foreach (Tile tile in tiles)
			{
				if (tile is Entrance && !((Entrance)tile).goingUp() && (includeLadders || ((Entrance)tile).isStairs()))
				{
					return new Location(tile.getX(), tile.getY());
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The nearest portal leading the other way.
		/// </summary>
		public Location getOppositePortal(Portal portal)
		{
			Location nearest = null;
			int best = int.MaxValue;
			foreach (Tile tile in tiles)
			{
				int distance = Math.Max(Math.Abs(tile.getX() - portal.getX()), Math.Abs(tile.getY() - portal.getY()));
				if (tile is Portal && tile != portal && tile.getSubType() == portal.getOppositeType() && distance < best)
				{
					nearest = new Location(tile.getX(), tile.getY());
					best = distance;
				}
			}
			return nearest;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Where the loot of a card game is put: the pile of skulls it is played at, the one
		/// nearest the player.
		/// </summary>
		public Location getTcgLocation()
		{
			Location nearest = null;
			int best = int.MaxValue;
			foreach (Tile tile in tiles)
			{
				int distance = Math.Max(Math.Abs(tile.getX() - Singletons.player.getX()), Math.Abs(tile.getY() - Singletons.player.getY()));
				if (tile is Trainer && tile.getSubType() == Trainer.PILE_OF_SKULLS && distance < best)
				{
					nearest = new Location(tile.getX(), tile.getY());
					best = distance;
				}
			}
			return nearest;
		}

		// --------------------------------------------------------------------------
		public Location getSpawnLocation(SpawnType spawnType)
		{
			Location spawn = spawns[(int)spawnType];
			return spawn != null ? new Location(spawn) : null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Where the player starts on a map that has no stairs up, or null.
		/// </summary>
		public Location getPlayerSpawn()
		{
			return playerSpawn != null ? new Location(playerSpawn) : null;
		}

		/*===============
		 * Creatures
		 ===============*/

		// --------------------------------------------------------------------------
		public void addCreature(Creature creature, int x, int y)
		{
			creature.setLocation(x, y);
			if (!creatures.Contains(creature))
			{
				creatures.Add(creature);
			}
		}

		// --------------------------------------------------------------------------
		public void removeCreature(Creature creature)
		{
			creatures.Remove(creature);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Counts the living and the dead.
		/// </summary>
		public int getCreatureCount()
		{
			return creatures.Count;
		}

		// --------------------------------------------------------------------------
		public int getCreatureCount(string name)
		{
			int count = 0;
			foreach (Creature creature in creatures)
			{
				if (!creature.isDead() && name.CompareTo(creature.getName()) == 0)
				{
					count++;
				}
			}
			return count;
		}

		// --------------------------------------------------------------------------
		public Creature getCreature(int index)
		{
			return creatures[index];
		}

		// --------------------------------------------------------------------------
		public Creature getCreature(string id)
		{
			foreach (Creature creature in creatures)
			{
				if (id != null && id.CompareTo(creature.getID()) == 0)
				{
					return creature;
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The living creature on a cell, counting the whole footprint of a boss.
		/// </summary>
		public Creature getCreature(int x, int y)
		{
			foreach (Creature creature in creatures)
			{
				if (!creature.isDead() && (creature is Boss ? ((Boss)creature).isLocatedOver(x, y) : creature.getX() == x && creature.getY() == y))
				{
					return creature;
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
		public Creature getDeadCreature(int x, int y)
		{
			for (int i = creatures.Count - 1; i >= 0; i--)
			{
				Creature creature = creatures[i];
				if (creature.isDead() && creature.getX() == x && creature.getY() == y)
				{
					return creature;
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Removes the corpses on a cell, leaving what they carried, and what they wore, on the
		/// floor when asked to.
		/// </summary>
		public void removeAllDeadCreatures(int x, int y, bool dropItems = false, bool dropEquipment = false)
		{
			for (int i = creatures.Count - 1; i >= 0; i--)
			{
				Creature corpse = creatures[i];
				if (corpse.isDead() && corpse.getX() == x && corpse.getY() == y)
				{
					if (dropItems)
					{
						ItemArray itemArray = corpse.getItemArray();
						for (int j = 0; j < itemArray.getItemCount(); j++)
						{
							addItem(itemArray.getItem(j), x, y);
						}
					}
					if (dropEquipment)
					{
						for (int slot = 0; slot <= (int)EquipmentSlots.Boots; slot++)
						{
							Item item = corpse.getEquippedItem(slot);
							if (item != null)
							{
								addItem(item, x, y);
							}
						}
					}
					creatures.RemoveAt(i);
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The creatures within the radius in both axes, not counting the centre cell.
		/// </summary>
		public List<Creature> getCreaturesWithin(int x, int y, int radius, bool lineOfSight = false, bool includeDead = false)
		{
			List<Creature> result = new List<Creature>();
			foreach (Creature creature in creatures)
			{
				int dx = Math.Abs(creature.getX() - x);
				int dy = Math.Abs(creature.getY() - y);
				if ((includeDead || !creature.isDead()) && dx <= radius && dy <= radius && (dx > 0 || dy > 0) &&
					(!lineOfSight || canBeSeen(x, y, creature.getX(), creature.getY())))
				{
					result.Add(creature);
				}
			}
			return result;
		}

		// --------------------------------------------------------------------------
		public List<Creature> getCreaturesWithinLineOfSight(Creature creature, bool includeDead)
		{
			List<Creature> result = new List<Creature>();
			foreach (Creature other in creatures)
			{
				if (other != creature && (includeDead || !other.isDead()) && canBeSeen(creature.getX(), creature.getY(), other.getX(), other.getY()))
				{
					result.Add(other);
				}
			}
			return result;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The creatures next to the one hit that a chain of lightning jumps to: any but the
		/// attacker and its friends.
		/// </summary>
		public List<Creature> getChainDamageCreatures(Creature src, Creature dst)
		{
			List<Creature> result = getCreaturesWithin(dst.getX(), dst.getY(), 1);
			result.RemoveAll(creature => src != null && (creature == src || src.isFriend(creature)));
			return result;
		}

		// --------------------------------------------------------------------------
		private Creature getNearestCreature(Creature src, int radius, Predicate<Creature> match)
		{
			Creature nearest = null;
			int best = radius + 1;
			foreach (Creature creature in creatures)
			{
				int distance = getDistance(src, creature.getX(), creature.getY());
				if (creature != src && distance < best && match(creature))
				{
					nearest = creature;
					best = distance;
				}
			}
			return nearest;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The nearest living creature that src can see, within the radius in both axes.
		/// </summary>
		public Creature getNearestCreature(Creature src, int radius)
		{
			return getNearestCreature(src, radius, creature => !creature.isDead() && AI.canSee(src, creature));
		}

		// --------------------------------------------------------------------------
		public Creature getNearestEnemy(Creature src, int radius)
		{
			return getNearestCreature(src, radius, creature => !creature.isDead() && src.isEnemy(creature) && AI.canSee(src, creature));
		}

		// --------------------------------------------------------------------------
		public Creature getNearestCreatureOfGender(Creature src, bool female, int radius)
		{
			return getNearestCreature(src, radius, creature => !creature.isDead() && creature.isFemale() == female && AI.canSee(src, creature));
		}

		// --------------------------------------------------------------------------
		public Creature getNearestDeadCreature(Creature src, int radius)
		{
			return getNearestCreature(src, radius, creature => creature.isDead() && AI.canSee(src, creature.getX(), creature.getY()));
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The nearest living creature the player can see and is not friends with.
		/// </summary>
		public Creature getNearestPlayerTarget(int radius)
		{
			Player player = Singletons.player;
			return getNearestCreature(player, radius, creature => !creature.isDead() && !player.isFriend(creature) && AI.canSee(player, creature));
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The first boss in the area, alive or dead.
		/// </summary>
		public Boss getBoss()
		{
			foreach (Creature creature in creatures)
			{
				if (creature is Boss)
				{
					return (Boss)creature;
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
		public bool containsNamedCreature(string name)
		{
			return getCreatureCount(name) > 0;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The creatures to draw: the dead first, so the living are drawn over them.
		/// </summary>
		public List<Creature> getCreatureRepaintList()
		{
			List<Creature> result = creatures.FindAll(creature => creature.isDead());
			result.AddRange(creatures.FindAll(creature => !creature.isDead()));
			return result;
		}

		// --------------------------------------------------------------------------
		public bool playerDogExists()
		{
			return creatures.Exists(creature => !creature.isDead() && creature.isPlayerDog());
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Brings the stored dog, or a new one, next to the player. False when there is no room.
		/// </summary>
		public bool spawnPlayerDog()
		{
			Location location = getRandomAdjacentLocation(Singletons.player.getX(), Singletons.player.getY());
			if (location != null)
			{
				Creature dog = storedDog ?? new Beast("Woof");
				storedDog = null;
				addCreature(dog, location.x, location.y);
				dog.setTarget(new Target(Singletons.player));
				dog.addFriend(Singletons.player);
				return true;
			}
			return false;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Takes the player's dog off the map until it is spawned again.
		/// </summary>
		public bool storePlayerDog()
		{
			Creature dog = creatures.Find(creature => !creature.isDead() && creature.isPlayerDog());
			if (dog != null)
			{
				removeCreature(dog);
				storedDog = dog;
				return true;
			}
			return false;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Moves the player's living friends from the old area to free cells near the player.
		/// False when some found no room and stayed behind.
		/// </summary>
		public bool transferFriendsFrom(Area oldArea, Creature player)
		{
			bool all = true;
			if (oldArea != null && oldArea != this)
			{
				for (int i = 0; i < player.getFriendCount(); i++)
				{
					Creature friend = oldArea.getCreature(player.getFriend(i));
					if (friend != null && !friend.isDead())
					{
						Location location = getRandomLocationWithin(player.getX(), player.getY(), 2);
						if (location != null)
						{
							oldArea.removeCreature(friend);
							addCreature(friend, location.x, location.y);
						}
						else
						{
							all = false;
						}
					}
				}
			}
			return all;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The friends that can see the portal follow the player through it.
		/// </summary>
		public void transferFriendsToPortal(Portal portal, Creature player)
		{
			for (int i = 0; i < player.getFriendCount(); i++)
			{
				Creature friend = getCreature(player.getFriend(i));
				if (friend != null && !friend.isDead() && isLineClear(friend.getX(), friend.getY(), portal.getX(), portal.getY()))
				{
					Location location = getRandomLocationWithin(player.getX(), player.getY(), 2);
					if (location != null)
					{
						friend.setLocation(location.x, location.y);
					}
				}
			}
		}

		/*===============
		 * Items
		 ===============*/

		// --------------------------------------------------------------------------
		/// <summary>
		/// Puts the item on the cell, onto a stack of the same kind when it fits there.
		/// </summary>
		public void addItem(Item item, int x, int y)
		{
			if (item is Stackable)
			{
				Stackable stackable = (Stackable)item;
				foreach (Item other in items)
				{
					if (other != item && other.getX() == x && other.getY() == y && other is Stackable && ((Stackable)other).stacksWith(stackable) &&
						((Stackable)other).getItemCount() + stackable.getItemCount() <= ((Stackable)other).getStackSize())
					{
						((Stackable)other).setItemCount(((Stackable)other).getItemCount() + stackable.getItemCount());
						return;
					}
				}
			}
			addStack(item, x, y);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Puts the item on the cell as a stack of its own.
		/// </summary>
		public void addStack(Item item, int x, int y)
		{
			item.setLocation(x, y);
			if (!items.Contains(item))
			{
				items.Add(item);
			}
		}

		// --------------------------------------------------------------------------
		public bool removeItem(Item item)
		{
			return items.Remove(item);
		}

		// --------------------------------------------------------------------------
		public void removeAllItems(int x, int y)
		{
			items.RemoveAll(item => item.getX() == x && item.getY() == y);
		}

		// --------------------------------------------------------------------------
		public int getItemCount()
		{
			return items.Count;
		}

		// --------------------------------------------------------------------------
		public Item getItem(int index)
		{
			return items[index];
		}

		// --------------------------------------------------------------------------
		public int getItemCountAt(int x, int y)
		{
			return getItems(x, y).Count;
		}

		// --------------------------------------------------------------------------
		public List<Item> getItems(int x, int y)
		{
			return items.FindAll(item => item.getX() == x && item.getY() == y);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The last item put on the cell, or null.
		/// </summary>
		public Item getTopItem(int x, int y)
		{
			return items.FindLast(item => item.getX() == x && item.getY() == y);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Every cell that holds items, once.
		/// </summary>
		public List<Location> getItemRepaintList()
		{
			List<Location> result = new List<Location>();
			foreach (Item item in items)
			{
				if (!result.Exists(location => location.x == item.getX() && location.y == item.getY()))
				{
					result.Add(new Location(item.getX(), item.getY()));
				}
			}
			return result;
		}

		// --------------------------------------------------------------------------
		private Item getNearestItem(Creature src, int radius, Predicate<Item> match)
		{
			Item nearest = null;
			int best = radius + 1;
			foreach (Item item in items)
			{
				int distance = getDistance(src, item.getX(), item.getY());
				if (distance < best && match(item) && AI.canSee(src, item.getX(), item.getY()))
				{
					nearest = item;
					best = distance;
				}
			}
			return nearest;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The nearest item that src can see, within the radius in both axes.
		/// </summary>
		public Item getNearestItem(Creature src, int radius)
		{
			return getNearestItem(src, radius, item => true);
		}

		// --------------------------------------------------------------------------
		public Item getNearestItem(ItemType type, Creature src, int radius)
		{
			return getNearestItem(src, radius, item => item.getType() == type);
		}

		// --------------------------------------------------------------------------
		public Item getNearestMeleeWeapon(Creature src, int radius)
		{
			return getNearestItem(src, radius, item => item is Weapon && ((Weapon)item).isMelee());
		}

		/*===============
		 * Movement and locations
		 ===============*/

		// --------------------------------------------------------------------------
		/// <summary>
		/// True when the cell can be walked on: not a wall nor hidden, and with no tile that
		/// blocks, a closed door aside when ignoreDoors is set, or any tile when ignoreTiles is.
		/// Creatures are not checked.
		/// </summary>
		public bool isPassable(int x, int y, bool ignoreDoors = false, bool ignoreTiles = false)
		{
			if (!inBounds(x, y) || hasFlag(x, y, WALL | HIDDEN))
			{
				return false;
			}
			if (!ignoreTiles)
			{
				foreach (Tile tile in tiles)
				{
					if (tile.getX() == x && tile.getY() == y && tile.isImpassable() && !(ignoreDoors && tile is Door))
					{
						return false;
					}
				}
			}
			return true;
		}

		// --------------------------------------------------------------------------
		private bool isOpenChasm(int x, int y)
		{
			return isChasm(x, y) && !isBridge(x, y);
		}

		// --------------------------------------------------------------------------
		private bool isVisibleTrap(int x, int y)
		{
			Tile tile = getVisibleTile(x, y);
			return tile is Trap || tile is Trigger;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A cell a creature may be put on: passable, empty and not an open chasm.
		/// </summary>
		private bool isVacant(int x, int y)
		{
			return isPassable(x, y) && !isOpenChasm(x, y) && getCreature(x, y) == null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The shortest walk from the first cell to the second, both included, or null. Closed
		/// doors, visible traps, creatures and chasms are kept clear of unless ignored.
		/// </summary>
		public List<Location> getShortestPath(int x1, int y1, int x2, int y2, bool ignoreDoors = false, bool ignoreTraps = false,
			bool ignoreFriends = false, bool ignoreChasms = false)
		{
			if (!inBounds(x1, y1) || !inBounds(x2, y2))
			{
				return null;
			}
			if (x1 == x2 && y1 == y2)
			{
				return new List<Location> { new Location(x1, y1) };
			}

			bool[,] blocked = new bool[width, height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					blocked[x, y] = hasFlag(x, y, WALL | HIDDEN) || (!ignoreChasms && isChasm(x, y));
				}
			}
			foreach (Tile tile in tiles)
			{
				if (tile is Bridge && !hasFlag(tile.getX(), tile.getY(), WALL | HIDDEN))
				{
					blocked[tile.getX(), tile.getY()] = false;
				}
			}
			foreach (Tile tile in tiles)
			{
				if ((tile.isImpassable() && !(ignoreDoors && tile is Door)) || (!ignoreTraps && (tile is Trap || tile is Trigger) && tile.isVisible()))
				{
					blocked[tile.getX(), tile.getY()] = true;
				}
			}
			if (!ignoreFriends)
			{
				foreach (Creature creature in creatures)
				{
					if (!creature.isDead() && inBounds(creature.getX(), creature.getY()))
					{
						blocked[creature.getX(), creature.getY()] = true;
					}
				}
			}

			Location[,] from = new Location[width, height];
			Queue<Location> queue = new Queue<Location>();
			Location start = new Location(x1, y1);
			from[x1, y1] = start;
			queue.Enqueue(start);
			while (queue.Count > 0 && from[x2, y2] == null)
			{
				Location current = queue.Dequeue();
				for (int i = 0; i < 8; i++)
				{
					int x = current.x + DX[i];
					int y = current.y + DY[i];
					if (inBounds(x, y) && from[x, y] == null && (!blocked[x, y] || (x == x2 && y == y2)))
					{
						from[x, y] = current;
						queue.Enqueue(new Location(x, y));
					}
				}
			}
			if (from[x2, y2] == null)
			{
				return null;
			}

			List<Location> path = new List<Location>();
			for (Location location = new Location(x2, y2); location != start; location = from[location.x, location.y])
			{
				path.Insert(0, location);
			}
			path.Insert(0, new Location(start));
			return path;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The cells a bolt crosses from the first cell towards the second, stopping before
		/// anything that blocks the view, widened by the radius.
		/// </summary>
		public List<Location> getLocationsWithinPath(int x1, int y1, int x2, int y2, int radius)
		{
			List<Location> path = new List<Location>();
			List<Location> line = getLine(x1, y1, x2, y2);
			for (int i = 0; i < line.Count && (i == 0 || isTransparent(line[i].x, line[i].y)); i++)
			{
				for (int y = line[i].y - radius; y <= line[i].y + radius; y++)
				{
					for (int x = line[i].x - radius; x <= line[i].x + radius; x++)
					{
						if (((x == line[i].x && y == line[i].y) || isTransparent(x, y)) && !path.Exists(location => location.x == x && location.y == y))
						{
							path.Add(new Location(x, y));
						}
					}
				}
			}
			return path;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The passable cells, not open chasms, within the radius in both axes. Cells holding a
		/// creature count only with includeCreatures, and only cells in view of the centre with
		/// lineOfSight.
		/// </summary>
		public List<Location> getLocationsWithinRadius(int x, int y, int radius, bool lineOfSight = false, bool includeCreatures = false)
		{
			List<Location> result = new List<Location>();
			for (int cy = y - radius; cy <= y + radius; cy++)
			{
				for (int cx = x - radius; cx <= x + radius; cx++)
				{
					if (isPassable(cx, cy) && !isOpenChasm(cx, cy) && (includeCreatures || getCreature(cx, cy) == null) &&
						(!lineOfSight || canBeSeen(x, y, cx, cy)))
					{
						result.Add(new Location(cx, cy));
					}
				}
			}
			return result;
		}

		// --------------------------------------------------------------------------
		public Location getRandomLocationWithin(int x, int y, int radius, bool lineOfSight = false, bool includeCreatures = false)
		{
			List<Location> locations = getLocationsWithinRadius(x, y, radius, lineOfSight, includeCreatures);
			return locations.Count > 0 ? locations[RNG.random(locations.Count)] : null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A random empty cell within the radius of a cell.
		/// </summary>
		public Location getRandomLocation(int x, int y, int radius)
		{
			return getRandomLocationWithin(x, y, radius);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A random passable cell anywhere, by default not an open chasm and not taken.
		/// </summary>
		public Location getRandomLocation(bool includeChasms = false, bool includeCreatures = false)
		{
			List<Location> locations = new List<Location>();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (isPassable(x, y) && (includeChasms || !isOpenChasm(x, y)) && (includeCreatures || getCreature(x, y) == null))
					{
						locations.Add(new Location(x, y));
					}
				}
			}
			return locations.Count > 0 ? locations[RNG.random(locations.Count)] : null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A random empty neighbour of a cell, or the cell itself when allowActor is set.
		/// </summary>
		public Location getRandomAdjacentLocation(int x, int y, bool allowActor = false)
		{
			List<Location> locations = new List<Location>();
			for (int i = 0; i < 8; i++)
			{
				if (isVacant(x + DX[i], y + DY[i]))
				{
					locations.Add(new Location(x + DX[i], y + DY[i]));
				}
			}
			if (allowActor)
			{
				locations.Add(new Location(x, y));
			}
			return locations.Count > 0 ? locations[RNG.random(locations.Count)] : null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The cell a blow in the given direction pushes the creature to, or null when it is taken.
		/// The player may sidestep it with a reflex save, and then keeps its own cell.
		/// </summary>
		public Location getKnockBackLocation(Creature creature, int xDir, int yDir)
		{
			int x = creature.getX() + Math.Sign(xDir);
			int y = creature.getY() + Math.Sign(yDir);
			if (!isPassable(x, y) || getCreature(x, y) != null)
			{
				return null;
			}
			if (creature == Singletons.player && Dice.isSuccess(Dice.reflexCheck(creature, 7)))
			{
				return new Location(creature.getX(), creature.getY());
			}
			return new Location(x, y);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The empty neighbour that leads furthest in the direction (dx, dy), or null.
		/// </summary>
		public Location getRunAwayLocation(int x, int y, int dx, int dy, bool ignoreTraps = false)
		{
			List<Location> best = new List<Location>();
			int bestScore = 0;
			for (int i = 0; i < 8; i++)
			{
				int score = DX[i] * Math.Sign(dx) + DY[i] * Math.Sign(dy);
				int nx = x + DX[i];
				int ny = y + DY[i];
				if (score > 0 && score >= bestScore && isVacant(nx, ny) && (ignoreTraps || !isVisibleTrap(nx, ny)))
				{
					if (score > bestScore)
					{
						best.Clear();
						bestScore = score;
					}
					best.Add(new Location(nx, ny));
				}
			}
			return best.Count > 0 ? best[RNG.random(best.Count)] : null;
		}

		/*===============
		 * Hooks for tiles and actions
		 ===============*/

		// --------------------------------------------------------------------------
		public bool isEnterPossible()
		{
			return getTile(Singletons.player.getX(), Singletons.player.getY()) is Entrance;
		}

		// --------------------------------------------------------------------------
		public bool isPortalPossible()
		{
			return getTile(Singletons.player.getX(), Singletons.player.getY()) is Portal;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Travel back to town is possible unless, when enemies are checked, a creature hostile to
		/// the player can see it.
		/// </summary>
		public bool isTravelPossible(bool checkEnemies)
		{
			Player player = Singletons.player;
			return !checkEnemies || !creatures.Exists(creature => creature != player && !creature.isDead() &&
				(creature.isHostileTowards(player) || creature.isEnemy(player)) && AI.canSee(creature, player));
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// What the player notices on entering the cell: its tile's text, else the top item, or null.
		/// </summary>
		public string onEntry(int x, int y)
		{
			Tile tile = isHidden(x, y) ? null : getTile(x, y);
			string text = tile != null ? tile.onEntry() : null;
			Item item = getTopItem(x, y);
			return text != null || item == null ? text : Localization.getString(StrCat.TileLogs, "You see %s here.", item.getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// What the player sees of a visible tile on the cell, or null.
		/// </summary>
		public string onLook(int x, int y)
		{
			Tile tile = getVisibleTile(x, y);
			return tile != null ? tile.onLook() : null;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The name, with "a", of what lies on the cell: its visible tile, a wall, a chasm or the
		/// floor.
		/// </summary>
		public string onHit(int x, int y)
		{
			Tile tile = getVisibleTile(x, y);
			if (tile != null)
			{
				return tile.getPrefixedName(false);
			}
			if (isWall(x, y) || isHidden(x, y))
			{
				return Localization.getString(StrCat.TileNames, "a wall");
			}
			if (isChasm(x, y) && chasmType == ChasmType.Lava)
			{
				return Localization.getString(StrCat.TileNames, "a lava chasm");
			}
			if (isChasm(x, y) && chasmType == ChasmType.Water)
			{
				return Localization.getString(StrCat.TileNames, "a water chasm");
			}
			return Localization.getString(StrCat.TileNames, "a floor");
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// As onHit, with "the".
		/// </summary>
		public string onTheHit(int x, int y)
		{
			Tile tile = getVisibleTile(x, y);
			if (tile != null)
			{
				return tile.getTheName(false);
			}
			if (isWall(x, y) || isHidden(x, y))
			{
				return Localization.getString(StrCat.TileNames, "the wall");
			}
			if (isChasm(x, y) && chasmType == ChasmType.Lava)
			{
				return Localization.getString(StrCat.TileNames, "the lava chasm");
			}
			if (isChasm(x, y) && chasmType == ChasmType.Water)
			{
				return Localization.getString(StrCat.TileNames, "the water chasm");
			}
			return Localization.getString(StrCat.TileNames, "the floor");
		}

		/*===============
		 * Linked areas
		 ===============*/

		// --------------------------------------------------------------------------
		public Area getPrevArea()
		{
			return prevArea;
		}

		// --------------------------------------------------------------------------
		public Area getNextArea()
		{
			return nextArea;
		}

		// --------------------------------------------------------------------------
		public void setPrevArea(Area prevArea)
		{
			this.prevArea = prevArea;
		}

		// --------------------------------------------------------------------------
		public void setNextArea(Area nextArea)
		{
			this.nextArea = nextArea;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// The topmost area of the chain this one is in.
		/// </summary>
		public Area getFirstArea()
		{
			Area area = this;
			while (area.prevArea != null)
			{
				area = area.prevArea;
			}
			return area;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// How deep this area is in its chain, 0 for the first.
		/// </summary>
		public int getAreaIndex()
		{
			int index = 0;
			for (Area area = prevArea; area != null; area = area.prevArea)
			{
				index++;
			}
			return index;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// How many areas the whole chain holds.
		/// </summary>
		public int getAreaCount()
		{
			int count = 0;
			for (Area area = getFirstArea(); area != null; area = area.nextArea)
			{
				count++;
			}
			return count;
		}

		/*===============
		 * Saving
		 ===============*/

		// --------------------------------------------------------------------------
		/// <summary>
		/// Saves the cells, the tiles, the items and every creature but the player, which is
		/// saved on its own.
		/// </summary>
		public XMLTree toXMLTree()
		{
			StringBuilder cellCodes = new StringBuilder();
			StringBuilder knownCodes = new StringBuilder();
			StringBuilder overlays = new StringBuilder();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					cellCodes.Append(CELL_CODES[cells[x, y]]);
					knownCodes.Append(known[x, y] ? '1' : '0');
					if (overlayTiles[x, y] != 0)
					{
						overlays.Append(x + "," + y + "," + overlayTiles[x, y] + ";");
					}
				}
			}

			XMLNode root = new XMLNode("area");
			root.addAttribute("type", type.ToString());
			root.addAttribute("size", size.ToString());
			root.addAttribute("width", width.ToString());
			root.addAttribute("height", height.ToString());
			root.addAttribute("chasmtype", chasmType.ToString());
			root.addAttribute("overlaytype", overlayType.ToString());
			root.addAttribute("revealed", revealed.ToString());
			root.addAttribute("cells", cellCodes.ToString());
			root.addAttribute("known", knownCodes.ToString());
			root.addAttribute("overlays", overlays.ToString());
			for (int i = 0; i < spawns.Length; i++)
			{
				if (spawns[i] != null)
				{
					root.addAttribute("spawn" + i, spawns[i].x + "," + spawns[i].y);
				}
			}
			if (playerSpawn != null)
			{
				root.addAttribute("playerspawn", playerSpawn.x + "," + playerSpawn.y);
			}

			foreach (Tile tile in tiles)
			{
				root.addChild(tile.toXMLTree().getRoot());
			}
			foreach (Item item in items)
			{
				root.addChild(item.toXMLTree().getRoot());
			}
			foreach (Creature creature in creatures)
			{
				if (creature != Singletons.player)
				{
					root.addChild(creature.toXMLTree().getRoot());
				}
			}
			return new XMLTree(root);
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Reads what toXMLTree saved; a map file holds the same. Missing known cells stay unknown.
		/// </summary>
		public void fromXMLNode(XMLNode node)
		{
			type = (MapType)Enum.Parse(typeof(MapType), node.getAttribute("type"));
			size = (MapSize)Enum.Parse(typeof(MapSize), node.getAttribute("size"));
			chasmType = (ChasmType)Enum.Parse(typeof(ChasmType), node.getAttribute("chasmtype"));
			overlayType = (OverlayType)Enum.Parse(typeof(OverlayType), node.getAttribute("overlaytype"));
			revealed = node.getBooleanAttribute("revealed");
			init(node.getIntAttribute("width"), node.getIntAttribute("height"));

			string cellCodes = node.getAttribute("cells");
			string knownCodes = node.getAttribute("known");
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					cells[x, y] = CELL_CODES.IndexOf(cellCodes[y * width + x]);
					known[x, y] = knownCodes != null && knownCodes[y * width + x] == '1';
				}
			}
			string overlays = node.getAttribute("overlays");
			if (overlays != null)
			{
				foreach (string overlay in overlays.Split(';', StringSplitOptions.RemoveEmptyEntries))
				{
					string[] values = overlay.Split(',');
					overlayTiles[int.Parse(values[0]), int.Parse(values[1])] = int.Parse(values[2]);
				}
			}
			for (int i = 0; i < spawns.Length; i++)
			{
				spawns[i] = parseLocation(node.getAttribute("spawn" + i));
			}
			playerSpawn = parseLocation(node.getAttribute("playerspawn"));

			for (XMLNode child = node.getChild(); child != null; child = child.getNext())
			{
				if (Tile.isSubClass(child.getName()))
				{
					tiles.Add(Tile.createSubClass(child));
				}
				else if (Item.isSubClass(child.getName()))
				{
					items.Add(Item.createSubClass(child));
				}
				else
				{
					Creature creature = Creature.createSubClass(child);
					if (creature != null)
					{
						creatures.Add(creature);
					}
				}
			}
			rebuild();
		}

		// --------------------------------------------------------------------------
		private static Location parseLocation(string value)
		{
			if (value == null)
			{
				return null;
			}
			string[] values = value.Split(',');
			return new Location(int.Parse(values[0]), int.Parse(values[1]));
		}
	}
}
