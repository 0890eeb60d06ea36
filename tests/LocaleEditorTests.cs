using System;
using System.IO;
using Host;
using Rogue;
using Steamworks;
using UnityEngine;
using Xunit;

/** The locale editor as the login screen opens it (Left Alt held): a string translated, saved and put in use. */
[Collection("Game")]
public class LocaleEditorTests
{
	private readonly GameHost host = new GameHost();

	public LocaleEditorTests()
	{
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		Application.quitRequested = false;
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
	public void ATranslatedStringIsSavedAndUsedAfterTheRestartAndTheEnglishIconGivesTheEnglishBack()
	{
		SteamManager.setInitializedForTest(true);
		host.start();
		GameSetup.openEditorAtStart(host, 18);
		// the shipped strings are signed, so Open reads them as it reads a mod
		Assert.NotNull(Singletons.readModableData("English", "locales"));
		// A new locale "Pirate" from the loaded strings (the New button); it opens on its first category.
		host.feed("Tab");
		host.feed("type Pirate");
		host.feed("click 255 128");
		runUntil(() => isFocused("CategorySelect"));
		// Buttons is the third category; typing "Save" in the find input picks that id.
		foreach (string line in new[] { "RightArrow", "RightArrow", "Tab", "Tab", "type Save", "Tab", "type Sail" })
			host.feed(line);
		// Save, then Use, which restarts the game in the locale.
		host.feed("click 415 128");
		host.feed("click 1375 128");
		runUntil(() => isFocused("PlayGameButton") && Localization.isCustomLocale());
		Assert.Equal("Sail", Localization.getString(StrCat.Buttons, "Save"));

		host.feed("click 1878 22");
		runUntil(() => isFocused("PlayGameButton") && Localization.isEnglish());
		Assert.Equal("Save", Localization.getString(StrCat.Buttons, "Save"));
	}
}
