using System;
using System.IO;
using Host;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Steamworks;
using UnityEngine;
using Xunit;

/** The dialogue editor as a user reaches it: Left Alt held on the login screen, then its button. */
[Collection("Game")]
public class DialogueEditorTests
{
	private readonly GameHost host = new GameHost();

	public DialogueEditorTests()
	{
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		Application.quitRequested = false;
	}

	[Fact]
	public void AResultChangedInTheExitPromptIsSavedAsAModThatTheGameReads()
	{
		SteamManager.setInitializedForTest(true);
		host.start();
		GameSetup.openEditorAtStart(host, 68);
		// the name, Open; the first reply's result one step on (FINISH_QUEST, then CLOSE_DIALOGUE); Save
		host.feed("click 600 70");
		host.feed("type sideQuestExitPrompt");
		host.feed("click 90 127");
		host.feed("click 1850 370");
		host.feed("click 410 127");
		GameSetup.runUntil(host, () => true);

		XMLNode intro = new Dialogue("sideQuestExitPrompt").getData().getRoot().findChildByAttribute("id", "intro");
		Assert.Equal("CLOSE_DIALOGUE", intro.getChild(0).getAttribute("result"));
		Assert.Equal("ABORT_QUEST", intro.getChild(1).getAttribute("result"));
	}
}
