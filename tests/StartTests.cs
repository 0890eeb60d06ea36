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
		string key = GameSetup.findBareFloor(2, out int dx, out int dy);
		Assert.True(key != null, "no bare floor ahead");

		string[] shown = getShownLogLines();
		host.feed(key);
		runUntil(() => player.getX() == x + dx && player.getY() == y + dy);
		Assert.Equal(shown, getShownLogLines());

		area.addItem(Item.createItem("Dagger", true), x + 2 * dx, y + 2 * dy);
		host.feed(key);
		runUntil(() => player.getX() == x + 2 * dx && player.getY() == y + 2 * dy);
		Assert.Equal("You see a dagger here.", getShownLogLines()[2]);
	}

	[Fact]
	public void AfterTheAlbumClosesOnEscapeReturnLeavesTheDeckAndAnArrowMovesTheHero()
	{
		SteamManager.setInitializedForTest(true);
		host.start();
		GameSetup.createHeroAtStart(host, "Hero");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "ScreenShadow");
		Item album = Item.createItem("Tragical Album", true);
		album.setSubType((int) ItemSubType.Album);
		Singletons.player.getItemArray().addItem(album);
		// E opens the inventory and its two tutorials, each closed by Return; Return on the album opens its window
		host.feed("E");
		host.feed("Return");
		host.feed("Return");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "ScreenShadow");
		// the inventory takes Return once it has slid in
		for (int i = 0; i < 10; i++)
			host.frame();
		Singletons.inventoryWindow.setCursorLocation(album);
		host.feed("Return");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "CardAnim0");
		// Tab takes the focus to the deck's first button; Escape closes the window
		host.feed("Tab");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "DeckButton0");
		int cards = Singletons.tcgAlbumWindow.getDeck().getCardCount();
		host.feed("Escape");
		runUntil(() => !Singletons.tcgAlbumWindow.isVisible());

		// the keyboard is back with the game: an arrow moves the hero, and Return leaves the deck as it was
		int x = Singletons.player.getX(), y = Singletons.player.getY();
		host.feed(GameSetup.findBareFloor(1, out int dx, out int dy));
		runUntil(() => Singletons.player.getX() == x + dx && Singletons.player.getY() == y + dy);
		host.feed("Return");
		runUntil(() => true);
		Assert.Equal(cards, Singletons.tcgAlbumWindow.getDeck().getCardCount());
		// that Return outside the windows holds off the next for two seconds, and the next test's clock starts at 0
		Singletons.entryTime = 0;
	}

	[Fact]
	public void ACrownedHeroLoadsToTheKingScreenWhoseIntroTakesNoReturn()
	{
		SteamManager.setInitializedForTest(true);
		host.start();
		GameSetup.createHeroAtStart(host, "Hero");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "ScreenShadow");
		// The hero has won; "Select rogue" in the Escape menu saves it, and Play loads it to the king screen.
		Singletons.player.setCompleted(Player.GameEvent.GAME_OVER, true);
		host.feed("Escape");
		host.feed("Tab");
		host.feed("Return");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "PlayGameButton");
		host.feed("Return");
		AnimObject king = Singletons.gameScreen.getParent().findChild("KingScreen");
		runUntil(() => king.isVisible());

		// Return on the hidden login screen would play again: a new hero loaded, the intro started over.
		Player hero = Singletons.player;
		host.feed("Return");
		runUntil(() => true);
		Assert.Same(hero, Singletons.player);
	}
}
