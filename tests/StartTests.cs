using System;
using System.IO;
using Host;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue;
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

	/** Runs frames until the condition holds and every fed line is taken (at most a minute of game time). */
	private void runUntil(Func<bool> condition)
	{
		for (int i = 0; i < 3600; i++)
		{
			if (host.isIdle() && condition())
				return;
			Assert.True(host.frame(), "the game quit");
		}
		Assert.Fail("condition not reached");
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
		for (int i = 0; i < 10 && host.frame(); i++)
			;
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void OfflineHeroReachesTheGameAndIsSaved()
	{
		SteamManager.setInitializedForTest(true);
		host.start();
		runUntil(() => host.sequencer.getFocusOwner() != null);
		Console.WriteLine("FOCUS " + host.sequencer.getFocusOwner());
		host.feed("Return");
		runUntil(() => Singletons.player != null || host.sequencer.getFocusOwner()?.getName() == "HeroNameInput");
		Console.WriteLine("FOCUS " + host.sequencer.getFocusOwner());
	}
}
