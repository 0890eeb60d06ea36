using System;
using System.Collections.Generic;
using System.IO;
using Host;
using Rogue;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Steamworks;
using Sudoku.Logic;
using UnityEngine;
using Xunit;

/** The puzzle quest of the Bloodlines DLC, as the host runs the game with the DLC installed. */
[Collection("Game")]
public class PuzzleTests : IDisposable
{
	private readonly GameHost host = new GameHost();

	public PuzzleTests()
	{
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		Application.quitRequested = false;
	}

	/** Steam's answer and the flags the game read from it go back to "not installed". */
	public void Dispose()
	{
		SteamApps.setDlcInstalledForTest(false);
		Singletons.BLOODLINES = Singletons.THE_HOARD = false;
	}

	private void runUntil(Func<bool> condition)
	{
		GameSetup.runUntil(host, condition);
	}

	private bool isFocused(string name)
	{
		return host.sequencer.getFocusOwner()?.getName() == name;
	}

	[Fact]
	public void DirtyDiaryOffersThePuzzleRoomAndTheChatFillsItsBoard()
	{
		SteamManager.setInitializedForTest(true);
		SteamApps.setDlcInstalledForTest(true);
		host.start();
		runUntil(() => isFocused("PlayGameButton"));
		Assert.True(Singletons.BLOODLINES);
		// a new casual hero, back in town with the dungeon to reset and an identified Dirty Diary
		GameSetup.createHeroAtStart(host, "Solver");
		runUntil(() => Singletons.gameScreen.isVisible());
		Player hero = Singletons.player;
		Item diary = Item.createItem("Dirty Diary", true);
		diary.setIdentified(true);
		Assert.True(hero.getItemArray().addItem(diary));
		hero.setCompleted(Player.GameEvent.RESET_DUNGEON, true);
		hero.setCompleted(Player.GameEvent.IS_IN_TOWN, true);
		Singletons.gameScreen.setVisible(true);
		runUntil(() => isFocused("Button0"));
		// Reset dungeon is the second button up from the first
		host.feed("UpArrow");
		host.feed("UpArrow");
		host.feed("Return");
		// tick "I'm fully prepared!", go down past the reset button to the offered quest, tick it, down to accept
		runUntil(() => isFocused("ConfirmBox"));
		host.feed("Space");
		host.feed("DownArrow");
		host.feed("DownArrow");
		host.feed("Space");
		host.feed("DownArrow");
		runUntil(() => isFocused("AcceptButton"));
		host.feed("Return");
		runUntil(() => hero.isCompleted(Player.GameEvent.PUZZLE_STARTED));
		// Enter dungeon, which the town takes two seconds after the quest took the hero to its area
		for (int i = 0; i < 150; i++)
			host.frame();
		host.feed("DownArrow");
		host.feed("Return");
		runUntil(() => !Singletons.townWindow.isShown() && Singletons.areaAnim.isVisible());
		// the board holds the generated clues; the rest are secrets of the solved board
		Board solved = Filler.getSolvedBoard();
		int[] cells = { 10, 11, 12, 14, 15, 16, 18, 19, 20 };
		Tile gate = Singletons.area.getTile(15, 9);
		Assert.True(Singletons.area.isChasm(15, 7));
		List<Puzzle> secrets = new List<Puzzle>();
		List<int> answers = new List<int>();
		for (int cy = 0; cy < 9; ++cy)
			for (int cx = 0; cx < 9; ++cx)
			{
				Puzzle tile = Assert.IsType<Puzzle>(Singletons.area.getTile(cells[cx], cells[cy]));
				if (tile.isClue())
					Assert.Equal(solved.getValue(cx, cy), tile.getSubData());
				else
				{
					Assert.True(tile.isSecret());
					secrets.Add(tile);
					answers.Add(solved.getValue(cx, cy));
				}
			}
		Assert.NotEmpty(secrets);
		// standing on a cell, the hero writes through the chat; each right digit costs blood, so he heals between
		int last = secrets.Count - 1;
		for (int i = 0; i < last; ++i)
		{
			hero.adjustHealth(hero.getMaxHealth() - hero.getHealth(), null);
			hero.setLocation(secrets[i].getX(), secrets[i].getY());
			host.feed("G");
			runUntil(() => isFocused("ConsoleAnim"));
			host.feed("type " + answers[i]);
			host.feed("Return");
			runUntil(() => !Singletons.consoleAnim.isVisible());
			Assert.True(secrets[i].isValue());
		}
		Assert.True(gate.isClosed());
		// a wrong digit kills
		hero.setLocation(secrets[last].getX(), secrets[last].getY());
		host.feed("G");
		runUntil(() => isFocused("ConsoleAnim"));
		host.feed("type " + (answers[last] % 9 + 1));
		host.feed("Return");
		runUntil(() => !Singletons.consoleAnim.isVisible());
		Assert.True(hero.isDead());
		Assert.True(secrets[last].isSecret());
		Assert.True(gate.isClosed());
		// an heir writes the right digit into the last cell: the gate opens, the lava before it is filled and the prize waits behind it
		Singletons.player = hero = GameSetup.createHero("Heir", new List<Heritage>());
		hero.setLocation(secrets[last].getX(), secrets[last].getY());
		secrets[last].setValue(answers[last]);
		Assert.False(gate.isClosed());
		Assert.False(Singletons.area.isChasm(15, 7));
		Assert.Contains(Assert.IsType<Storage>(Singletons.area.getTile(15, 5)).getItems(), item => item.getName() == "Vial of Pureblood");
		Assert.False(hero.isCompleted(Player.GameEvent.PUZZLE_STARTED));
	}
}
