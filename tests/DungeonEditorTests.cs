using System;
using System.IO;
using Host;
using Jaldalin.Gfx;
using Rogue;
using Rogue.Gfx.Screens;
using Rogue.Gfx.Windows;
using Rogue.Logic.Dungeons;
using Steamworks;
using UnityEngine;
using Xunit;

/** The dungeon editor as the login screen offers it with Left Alt held: a map made, painted, saved, test-played. */
[Collection("Game")]
public class DungeonEditorTests
{
	private readonly GameHost host = new GameHost();
	private readonly AnimObject editor;

	public DungeonEditorTests()
	{
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		Application.quitRequested = false;
		SteamManager.setInitializedForTest(true);
		host.start();
		GameSetup.openEditorAtStart(host, 118);
		editor = Singletons.areaAnim.getParent().findChild("DungeonEditor");
		// the name typed, then New: an empty map is written and shown for editing
		host.feed("click 680 72");
		host.feed("type Crypt");
		host.feed("click 255 128");
		GameSetup.runUntil(host, () => Singletons.areaAnim.isEditable());
	}

	/** Once the palette has popped in, a click on the centre of the mode's cell: 8 cells a row on a 66 px pitch from (26,57) in the window. */
	private void choose(PaintMode paintMode)
	{
		AnimObject palette = editor.findChild("TileSelectWindow");
		GameSetup.runUntil(host, () => palette.getScaleX() == 1);
		host.feed("click " + (palette.getScreenX() + 59 + (int)paintMode % 8 * 66) + " " + (palette.getScreenY() + 90 + (int)paintMode / 8 * 66));
	}

	[Fact]
	public void APaintedMapIsSavedAsAModAndNewUnderItsNameOverwritesNothing()
	{
		// the centre of the screen is the map's centre cell
		host.feed("click 960 540");
		GameSetup.runUntil(host, () => true);
		choose(PaintMode.Door);
		host.feed("click 1024 540");
		host.feed("click 415 128");
		GameSetup.runUntil(host, () => true);
		Area map = new Area(Singletons.readModableData("Crypt", "dungeons").getRoot());
		Assert.True(map.isFloor(15, 15));
		Assert.IsType<Door>(map.getTile(16, 15));
		Assert.True(map.getTile(16, 15).isImpassable());
		host.feed("click 255 128");
		GameSetup.runUntil(host, () => true);
		map = new Area(Singletons.readModableData("Crypt", "dungeons").getRoot());
		Assert.True(map.isFloor(15, 15));
		Assert.IsType<Door>(Singletons.area.getTile(16, 15));
	}

	[Fact]
	public void TestPlayStartsTheTesterAtTheMapsEntranceTradesInTownAndTheGameMenuGoesBackToTheEditor()
	{
		host.feed("click 960 540");
		GameSetup.runUntil(host, () => true);
		choose(PaintMode.ExitUp);
		host.feed("click 960 540");
		host.feed("click 1375 128");
		GameSetup.runUntil(host, () => Singletons.gameScreen.isVisible());
		Assert.False(editor.isVisible());
		Assert.Equal("[DungeonTester]", Singletons.player.getName());
		Assert.Equal(15, Singletons.player.getX());
		Assert.Equal(15, Singletons.player.getY());
		// Return on the way in, once the two seconds after entering have passed, leaves for the town, whose first button, Trade items, shows the weaponsmith's wares to buy
		GameSetup.runUntil(host, () => Sequencer.getCurrentTime() > Singletons.entryTime + 2000);
		host.feed("Return");
		GameSetup.runUntil(host, () => Singletons.townWindow.isShown() && host.sequencer.getFocusOwner().getName() == "Button0");
		host.feed("Return");
		GameSetup.runUntil(host, () => Singletons.lootWindow.isShown());
		Assert.Equal(InventoryMode.Buy, Singletons.inventoryWindow.getMode());
		Assert.Same(Singletons.getMerchandise(Merchant.Weaponsmith), Singletons.lootWindow.getItemArray());
		Assert.NotEqual(0, Singletons.lootWindow.getItemArray().getItemCount());
		// Escape ends the trade, then opens the game menu, which takes the tester back to the map being edited
		host.feed("Escape");
		host.feed("Escape");
		GameSetup.runUntil(host, () => editor.isVisible() && Singletons.areaAnim.isEditable());
		Assert.False(Singletons.gameScreen.isVisible());
		Assert.IsType<Entrance>(Singletons.area.getTile(15, 15));
	}
}
