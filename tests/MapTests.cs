using System.Collections.Generic;
using Rogue;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Xunit;

[Collection("Game")]
public class MapTests
{
	public MapTests()
	{
		GameSetup.initialize();
	}

	[Fact]
	public void NewLevelsJoinTheirEntrancesByAWalkablePath()
	{
		// new lower levels, as GameLogic.enter makes them, of both layouts and all sizes
		for (int i = 0; i < 30; i++)
		{
			Area area = MapUtils.createArea(MapType.Random, MapSize.Random, 2, true);
			Location up = area.getEntranceUp();
			Location down = area.getEntranceDown(true);
			Assert.NotNull(up);
			Assert.NotNull(down);
			// creatures move and traps only hurt, so neither closes the way
			List<Location> path = area.getShortestPath(up.x, up.y, down.x, down.y, ignoreTraps: true, ignoreFriends: true);
			Assert.NotNull(path);
			foreach (Location step in path)
				Assert.True(area.isPassable(step.x, step.y));
		}
	}

	[Fact]
	public void EveryQuestMapHoldsWhatItsQuestReads()
	{
		// each map startQuest loads: the spawns its quest fills, the creature whose death or dialogue ends it, and the tile its quest reads
		string[,] quests = {
			{ "sideQuestArtificer", "0", "Leo Noerde" }, { "sideQuestEqualizer", "1", null }, { "sideQuestSpiderCave", "3", null },
			{ "sideQuestWorshippers", "3", null }, { "sideQuestBalthar", "3", "Balthar" }, { "sideQuestStealer", "0", "Ch'Ri" },
			{ "sideQuestMarksman", "0", "Boarstone" }, { "sideQuestBierkoff", "0", "Bierkoff" }, { "sideQuestOutcast", "0", "Outcast" },
			{ "sideQuestPeargele", "2", "Shaydana" }, { "sideQuestPuzzle", "0", null }, { "sideQuestDreamweaver", "3", "Dreamweaver" },
			{ "sideQuestCaretaker", "0", "Caretaker" }, { "sideQuestCemetery", "0", "Zombie" }, { "sideQuestSalesman", "0", "Archie" },
			{ "sideQuestGurmur", "0", "Gurmur" }, { "sideQuestBadakath", "0", "Badakath" }, { "sideQuestNabon", "0", "Dreadlord Nabon" },
			{ "sideQuestCalfaxx", "0", "Calfaxx" }, { "mainQuestCastle", "3", "Mercen" } };
		King king = Singletons.king;
		List<Tile> tiles = new List<Tile>();
		for (int q = 0; q < quests.GetLength(0); q++)
		{
			Area area = MapUtils.loadCustomArea(quests[q, 0], false, false);
			Location entrance = area.getEntranceUp();
			List<Location> needed = new List<Location>();
			for (int s = 0; s < int.Parse(quests[q, 1]); s++)
				needed.Add(area.getSpawnLocation((SpawnType)s));
			if (quests[q, 2] != null)
				Assert.True(area.getCreatureCount(quests[q, 2]) > 0, quests[q, 0]);
			for (int i = 0; i < area.getCreatureCount(); i++)
				needed.Add(area.getCreature(i).getLocation());
			for (int i = 0; i < area.getTileCount(); i++)
				tiles.Add(area.getTile(i));
			// the refuge's two piles of skulls: the tutorial on one, the next game on the other
			if (quests[q, 0] == "sideQuestOutcast")
				foreach (Location pile in new[] { new Location(1, 1), new Location(5, 1) })
				{
					Assert.Equal(Trainer.PILE_OF_SKULLS, Assert.IsType<Trainer>(area.getTile(pile.x, pile.y)).getSubType());
					needed.Add(pile);
				}
			// all within reach of the entrance
			foreach (Location location in needed)
				Assert.NotNull(area.getShortestPath(entrance.x, entrance.y, location.x, location.y));
			if (quests[q, 0] == "mainQuestCastle")
			{
				// the keep's king becomes the game's king and carries the crown that ends the game
				King crowned = Singletons.king;
				Singletons.king = king;
				Assert.Same(crowned, area.getCreature(15, 5));
				Assert.True(crowned.getItemArray().contains("Crown"));
				Assert.Equal(7, area.getTile(15, 19).getSubType());
			}
			if (quests[q, 0] == "sideQuestPuzzle")
			{
				int[] cells = { 10, 11, 12, 14, 15, 16, 18, 19, 20 };
				foreach (int y in cells)
					foreach (int x in cells)
						Assert.IsType<Puzzle>(area.getTile(x, y));
				Assert.IsType<Gate>(area.getTile(15, 9));
			}
		}
		Assert.Contains(tiles, tile => tile is Storage && tile.getSubType() == 1);
		Assert.Contains(tiles, tile => tile is Trainer && tile.getSubType() == Trainer.CAMP_FIRE);
	}
}
