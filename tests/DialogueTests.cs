using System.Reflection;
using Jaldalin.Gfx;
using Jaldalin.Utils;
using Rogue;
using Rogue.Gfx.Windows;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using UnityEngine;
using Xunit;

/** The dialogues as the game opens them: the quest exit prompt on an entrance, a talk with a creature; replies picked with the keys. */
[Collection("Game")]
public class DialogueTests
{
	public DialogueTests()
	{
		GameSetup.initialize();
	}

	/** Return as the sequencer hands it to the window, which asked for the focus when it opened. */
	private static void pressReturn()
	{
		Singletons.dialogueWindow.processInputEvent(InputEvent.KEY_PRESSED, new InputKey(KeyCode.Return));
	}

	[Fact]
	public void LeavingTheFrozenCemeteryThroughItsExitPromptEndsTheQuestInTown()
	{
		Player hero = GameSetup.enterGame("Leaver");
		// the quest as ResetWindow offers it and QuestWindow starts it: the hero stands on its entrance
		Singletons.startQuest(new QuestData("sideQuestCemetery", QuestType.Cemetery, QuestIcon.Cemetery, "Frozen Cemetery", "", "", "", "", 0, Player.GameEvent.CEMETERY_STARTED));
		Assert.True(hero.isQuestInProgress());
		Assert.True(Singletons.area.isEnterPossible());
		// Return on the entrance asks first; its first reply leaves with the quest done
		GameLogic.enter();
		Assert.Equal(DialogueMode.Dialogue, Singletons.dialogueWindow.getMode());
		Assert.Same(hero, Singletons.dialogueWindow.getCreature());
		pressReturn();
		Assert.False(Singletons.dialogueWindow.isShown());
		Assert.False(hero.isQuestInProgress());
		Assert.True(hero.isCompleted(Player.GameEvent.CEMETERY_FINISHED));
		Assert.True(Singletons.townWindow.isVisible());
	}

	[Fact]
	public void TheOutcastsFirstReplyOpensTheAlbum()
	{
		Player hero = GameSetup.enterGame("Collector");
		Item album = Item.createItem("Tragical Album", true);
		album.setSubType(1);
		Assert.True(hero.getItemArray().addItem(album, false));
		Creature outcast = Creature.createNamedCreature("Outcast", false);
		Assert.NotNull(GameSetup.findBareFloor(1, out int dx, out int dy));
		Singletons.area.addCreature(outcast, hero.getX() + dx, hero.getY() + dy);
		// Ctrl and a direction use the cell: a talk opens the window with the intro's replies
		GameLogic.use(dx, dy);
		Assert.Same(outcast, Singletons.dialogueWindow.getCreature());
		Assert.True(Singletons.dialogueWindow.findChild("TextAnim1").isVisible());
		pressReturn();
		Assert.Equal(2, album.getSubType());
		Assert.False(Singletons.dialogueWindow.isShown());
	}

	/** Dice that always show their highest face. */
	private class Sixes : System.Random
	{
		public override int Next(int maxValue)
		{
			return maxValue - 1;
		}
	}

	[Fact]
	public void APersuadedCreatureBecomesTheNewHerosFriendDespiteTheFirstFriendsTip()
	{
		Player hero = GameSetup.enterGame("Charmer");
		hero.setFemale(true);
		hero.setCharisma(12);
		Achievements.setCompleted(Tutorial.ORDER_BUTTON, false);
		Creature marksman = new Human("Marksman");
		marksman.setFemale(false);
		// on a bare cell, which use takes for the talk
		Assert.NotNull(GameSetup.findBareFloor(1, out int dx, out int dy));
		Singletons.area.addCreature(marksman, hero.getX() + dx, hero.getY() + dy);
		GameLogic.use(dx, dy);
		// the replies: the name, the attack, then the persuasion
		for (int i = 0; i < 2; i++)
			Singletons.dialogueWindow.processInputEvent(InputEvent.KEY_PRESSED, new InputKey(KeyCode.DownArrow));
		FieldInfo dice = typeof(RNG).GetField("generator", BindingFlags.Static | BindingFlags.NonPublic);
		object fair = dice.GetValue(null);
		dice.SetValue(null, new Sixes());
		try
		{
			pressReturn();
		}
		finally
		{
			dice.SetValue(null, fair);
		}
		Assert.True(marksman.isFriend(hero));
		Assert.Equal("smitten", marksman.getDialogue().getEntry());
		Assert.True(Achievements.isCompleted(Tutorial.ORDER_BUTTON));
		Assert.False(Singletons.dialogueWindow.isShown());
	}
}
