using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Host;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue;
using Steamworks;
using UnityEngine;
using Xunit;

/** Playing online: the host's loop runs Main.Rogue's scene against the game server stand-in on a free loopback port. */
[Collection("Game")]
public class ServerTests
{
	private readonly GameHost host = new GameHost();

	public ServerTests()
	{
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		Application.quitRequested = false;
		SteamManager.setInitializedForTest(true);
		int port = new GameServer.Server().start(0);
		// The first start writes the game's server list; the Localhost entry is pointed at the port and chosen in
		// that file, and the next start reads it.
		host.start();
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "PlayGameButton");
		File.WriteAllText(FileManager.BASE_PATH + "servers.xml", File.ReadAllText(FileManager.BASE_PATH + "servers.xml")
			.Replace("index=\"0\"", "index=\"1\"").Replace("port=\"45678\"", "port=\"" + port + "\""));
		host.start();
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "UsernameInput");
	}

	/** Runs frames, giving the server's replies time to come, until the condition holds and every fed line is taken. */
	private void runUntil(Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!host.isIdle() || !condition())
		{
			Assert.True(watch.ElapsedMilliseconds < 20000, "condition not reached");
			Assert.True(host.frame(), "the game quit");
			Thread.Sleep(1);
		}
	}

	/** Name, password, the "Create new account" box if asked (Space), then Return on the box to log in. */
	private void login(string name, string password, bool newAccount)
	{
		host.feed("type " + name);
		host.feed("Tab");
		host.feed("type " + password);
		host.feed("Tab");
		host.feed("Tab");
		if (newAccount)
			host.feed("Space");
		host.feed("Return");
	}

	[Fact]
	public void NewAccountLogsInAndReachesTheHeroScreen()
	{
		login("alice", "secret", true);
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "HeroNameInput");
	}

	[Fact]
	public void WrongPasswordShowsTheServersError()
	{
		login("bob", "secret", true);
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "HeroNameInput");
		host.start();
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "UsernameInput");
		login("bob", "guess", false);
		runUntil(() => DialogAnim.defaultDialog.isVisible());
		Assert.Equal("Wrong password.", ((TextAnim) DialogAnim.defaultDialog.getChild()).getText());
	}

	[Fact]
	public void DeletingTheAccountReturnsToTheLoginWithNoError()
	{
		login("carl", "secret", true);
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "HeroNameInput");
		host.feed("type Carl");
		host.feed("click 1050 552");
		host.feed("click 960 760");
		runUntil(() => Singletons.gameScreen.isVisible());
		// Escape opens the menu; its "Delete account" button asks for DELETE before its own delete button.
		host.feed("Escape");
		host.feed("click 960 485");
		host.feed("type DELETE");
		host.feed("click 960 540");
		runUntil(() => DialogAnim.defaultDialog.isVisible());
		Assert.Equal("Account deleted successfully.", ((TextAnim) DialogAnim.defaultDialog.getChild()).getText());
		host.feed("Return");
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "UsernameInput" || DialogAnim.defaultDialog.isVisible());
		Assert.False(DialogAnim.defaultDialog.isVisible(), ((TextAnim) DialogAnim.defaultDialog.getChild()).getText());
	}

	[Fact]
	public void ClosingTheWindowOnTheHeroScreenLogsOutAndThenQuits()
	{
		login("dana", "secret", true);
		runUntil(() => host.sequencer.getFocusOwner()?.getName() == "HeroNameInput");
		// no hero is loaded yet: the close waits for the logout, then goes through
		Application.Quit();
		Assert.False(Application.quitRequested);
		Stopwatch watch = Stopwatch.StartNew();
		while (host.frame())
		{
			Assert.True(watch.ElapsedMilliseconds < 20000, "the window did not close");
			Thread.Sleep(1);
		}
		Assert.True(Application.quitRequested);
	}
}
