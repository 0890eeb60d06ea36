using System.Collections.Generic;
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
}
