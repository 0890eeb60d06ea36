using System;
using System.IO;
using Host;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Steamworks;
using UnityEngine;
using Xunit;

/** The start as a user makes it: the host's loop runs Main.Rogue's scene, lines of input drive it. */
[Collection("Game")]
public class StartTests
{
	private readonly GameHost host = new GameHost();

	public StartTests()
	{
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		Application.quitRequested = false;
	}

	private void runUntil(Func<bool> condition)
	{
		GameSetup.runUntil(host, condition);
	}

	private static string getDialogText()
	{
		return ((TextAnim) DialogAnim.defaultDialog.getChild()).getText();
	}

	[Fact]
	public void WithoutSteamShowsTheSteamErrorAndQuitsOnReturn()
	{
		SteamManager.setInitializedForTest(false);
		host.start();
		runUntil(() => DialogAnim.defaultDialog != null && DialogAnim.defaultDialog.isVisible());
		Assert.Equal("Steam must be running to play this game.", getDialogText());
		host.feed("Return");
		for (int i = 0; i < 10 && !Application.quitRequested; i++)
			host.frame();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void OfflineHeroReachesTheGameAndIsSaved()
	{
		SteamManager.setInitializedForTest(true);
		host.start();
		// The login screen opens on the offline server with the focus on Play; the first save slot is empty.
		GameSetup.createHeroAtStart(host, "Hero");
		runUntil(() => Singletons.gameScreen.isVisible());
		Creature player = Singletons.player;
		Assert.Equal("Hero", player.getName());
		Assert.True(Singletons.area.isFloor(player.getX(), player.getY()));
		Assert.Same(player, Singletons.area.getCreature(player.getX(), player.getY()));

		// What creating the hero wrote goes, so that only the save can bring the files back.
		foreach (string file in Directory.GetFiles(FileManager.BASE_PATH + "users", "profile0.*"))
			File.Delete(file);
		// Escape opens the menu on its key bindings; the next button is "Select rogue", which saves offline.
		host.feed("Escape");
		host.feed("Tab");
		host.feed("Return");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "PlayGameButton");
		foreach (string kind in new[] { "herodata", "singletons", "achievements", "highscores", "keyconfig", "statistics" })
			Assert.True(File.Exists(FileManager.BASE_PATH + "users/profile0." + kind), kind);

		// A fresh start lists the saved hero in the first slot, one key up from Play.
		host.start();
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "PlayGameButton");
		host.feed("UpArrow");
		runUntil(() => host.sequencer.getFocusOwner() is SelectAnim);
		Assert.Equal("Hero (Level 1)", ((SelectAnim) host.sequencer.getFocusOwner()).getSelection());
	}

	private static string[] getShownLogLines()
	{
		return Array.ConvertAll(new[] { 25, 26, 27 }, i => ((TextAnim) Singletons.combatLog.getChild(i)).getText());
	}

	[Fact]
	public void AStepOnBareFloorLeavesTheLogAsItWasAndAStepOntoAnItemNamesIt()
	{
		SteamManager.setInitializedForTest(true);
		host.start();
		GameSetup.createHeroAtStart(host, "Hero");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "ScreenShadow");
		Area area = Singletons.area;
		Creature player = Singletons.player;
		// Only the hero is left, so nothing else writes to the log.
		for (int i = area.getCreatureCount() - 1; i >= 0; i--)
			if (area.getCreature(i) != player)
				area.removeCreature(area.getCreature(i));
		// A direction with two cells of bare floor ahead.
		int x = player.getX(), y = player.getY();
		Func<int, int, bool> bare = (cx, cy) => area.isPassable(cx, cy) && !area.isChasm(cx, cy) && area.getTile(cx, cy) == null && area.getTopItem(cx, cy) == null;
		int[][] steps = { new[] { 0, -1 }, new[] { 0, 1 }, new[] { 1, 0 }, new[] { -1, 0 } };
		string[] keys = { "UpArrow", "DownArrow", "RightArrow", "LeftArrow" };
		int d = Array.FindIndex(steps, s => bare(x + s[0], y + s[1]) && bare(x + 2 * s[0], y + 2 * s[1]));
		Assert.True(d >= 0, "no bare floor ahead");
		int dx = steps[d][0], dy = steps[d][1];

		string[] shown = getShownLogLines();
		host.feed(keys[d]);
		runUntil(() => player.getX() == x + dx && player.getY() == y + dy);
		Assert.Equal(shown, getShownLogLines());

		area.addItem(Item.createItem("Dagger", true), x + 2 * dx, y + 2 * dy);
		host.feed(keys[d]);
		runUntil(() => player.getX() == x + 2 * dx && player.getY() == y + 2 * dy);
		Assert.Equal("You see a dagger here.", getShownLogLines()[2]);
	}
}
