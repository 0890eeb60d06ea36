using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using Jaldalin.Gfx;
using Rogue;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using UnityEngine;
using Xunit;

/** Game tests share the game's statics, so they run one at a time. */
[CollectionDefinition("Game")]
public class GameCollection
{
}

/** Loads the game as its scene does: Main.Rogue's Update runs its load states, with HOME in a temporary folder; again when another scene (the host's) took over. */
public static class GameSetup
{
	private static Main.Rogue rogue;
	private static Sequencer sequencer;

	public static void initialize()
	{
		if (rogue != null && Singletons.client == rogue)
			return;
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		GameObject scene = new GameObject("Scene");
		sequencer = scene.AddComponent<Sequencer>();
		sequencer.Awake();
		rogue = scene.AddComponent<Main.Rogue>();
		rogue.sequencer = sequencer;
		MethodInfo update = typeof(Main.Rogue).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo state = typeof(Main.Rogue).GetField("mainState", BindingFlags.Instance | BindingFlags.NonPublic);
		while (state.GetValue(rogue).ToString() != "WaitFor500ms")
			update.Invoke(rogue, null);
	}

	/** One frame of the scene: time goes on and the sequencer steps its anims. */
	public static void frame()
	{
		Time.time += 1f / 60f;
		sequencer.Update();
	}

	/** A new hero as HeroScreen.getPlayer makes one, with average abilities and full health. */
	public static Player createHero(string name, List<Heritage> heritages)
	{
		Player player = new Player(name, heritages, Player.HeroType.NormalRogue);
		player.setCompleted(Player.GameEvent.VERSION_218, true);
		player.setStrength(7);
		player.setAgility(7);
		player.setStamina(7);
		player.setCharisma(7);
		player.adjustHealth(player.getMaxHealth() - player.getHealth(), null);
		player.adjustEnergy(player.getMaxEnergy() - player.getEnergy());
		return player;
	}

	/** A new hero entering the game on its first area, with the game screen shown. */
	public static Player enterGame(string name)
	{
		Player hero = createHero(name, new List<Heritage>());
		Singletons.player = hero;
		Singletons.area = null;
		Singletons.gameScreen.enterGame();
		Singletons.gameScreen.setVisible(true);
		return hero;
	}

	/** Runs the host's frames until the condition holds and every fed line is taken (at most a minute of game time). */
	public static void runUntil(GameHost host, Func<bool> condition)
	{
		for (int i = 0; i < 3600; i++)
		{
			if (host.isIdle() && condition())
				return;
			Assert.True(host.frame(), "the game quit");
		}
		Assert.Fail("condition not reached");
	}

	/** From the login screen, with Left Alt held as a user holds it, a click on the editor's button (at y) once it has slid in. */
	public static void openEditorAtStart(GameHost host, int y)
	{
		runUntil(host, () => host.sequencer.getFocusOwner()?.getName() == "PlayGameButton");
		Input.setKeyDown(KeyCode.LeftAlt);
		host.feed("click 1760 " + y);
		runUntil(host, () => host.sequencer.getFocusOwner()?.getName() == "DocumentSelect");
		Input.setKeyUp(KeyCode.LeftAlt);
	}

	/** The arrow key of a direction with the given count of bare floor cells ahead of the hero, and its step; null when there is none. */
	public static string findBareFloor(int cells, out int dx, out int dy)
	{
		Area area = Singletons.area;
		int x = Singletons.player.getX(), y = Singletons.player.getY();
		Func<int, int, bool> bare = (cx, cy) => area.isPassable(cx, cy) && !area.isChasm(cx, cy) && area.getTile(cx, cy) == null && area.getTopItem(cx, cy) == null;
		int[][] steps = { new[] { 0, -1 }, new[] { 0, 1 }, new[] { 1, 0 }, new[] { -1, 0 } };
		int d = Array.FindIndex(steps, s => bare(x + s[0], y + s[1]) && (cells < 2 || bare(x + 2 * s[0], y + 2 * s[1])));
		dx = d < 0 ? 0 : steps[d][0];
		dy = d < 0 ? 0 : steps[d][1];
		return d < 0 ? null : new[] { "UpArrow", "DownArrow", "RightArrow", "LeftArrow" }[d];
	}

	/** From the login screen's Play on the first empty slot: a named hero of the first casual class, accepted. */
	public static void createHeroAtStart(GameHost host, string name)
	{
		runUntil(host, () => host.sequencer.getFocusOwner()?.getName() == "PlayGameButton");
		host.feed("Return");
		runUntil(host, () => host.sequencer.getFocusOwner()?.getName() == "HeroNameInput");
		// the first casual class lies in the right half of the class field
		host.feed("type " + name);
		host.feed("click 1050 552");
		host.feed("click 960 760");
	}
}
