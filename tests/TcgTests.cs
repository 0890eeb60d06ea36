using System.Collections.Generic;
using Jaldalin.Gfx;
using Rogue;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Tcg;
using Tcg.Gfx.Anims;
using Tcg.Gfx.Screens;
using Tcg.Logic;
using Xunit;

/** The card game as a pile of skulls starts it: the tutorial against the dummy, cards played by clicking them in the hand; after it, the Casual tier on the refuge's other pile. */
[Collection("Game")]
public class TcgTests
{
	[Fact]
	public void TutorialAttackCostsEnergyHurtsTheDummyThroughItsArmourAndKillingItWinsTheGame()
	{
		GameSetup.initialize();
		Singletons.player = GameSetup.createHero("Gambler", new List<Heritage>());
		Singletons.area = null;
		Singletons.gameScreen.enterGame();
		Singletons.gameScreen.setVisible(true);
		// a hero with a read Tragical Album uses a pile of skulls
		Item album = Item.createItem("Tragical Album", true);
		album.setSubType(3);
		Assert.True(Singletons.player.getItemArray().addItem(album, false));
		new Trainer(Trainer.PILE_OF_SKULLS).onUseSuccess();
		TcgGameScreen screen = TcgPlayer.screen;
		Assert.Equal(TcgGameType.Tutorial, screen.getGameType());
		NPC dummy = ((NPCAnim) screen.findChild("NPCAnim2")).getNPC();
		HandAnim handAnim = screen.getHandAnim();

		bool dealt = false, checkedCard = false;
		for (int i = 0; i < 20000 && screen.getGameState() != TcgGameState.PlayerWon; i++)
		{
			GameSetup.frame();
			// the opening: one of the three drawn cards is clicked to go to the bottom of the deck
			if (screen.getGameState() == TcgGameState.SelectCard)
				screen.handleInputEvent(new InputEvent(InputEvent.MOUSE_PRESSED, screen.findChild("SelectableCard0"), InputEvent.LEFT_BUTTON, 0, 0));
			if (!screen.canPlayHandCards())
				continue;
			// the first turn deals three cards to the two kept from the opening
			if (!dealt)
				Assert.Equal(5, TcgPlayer.hand.getCardCount());
			dealt = true;
			int index = -1;
			for (int j = 0; j < TcgPlayer.hand.getCardCount() && index < 0; j++)
				if (TcgPlayer.hand.getCard(j).hasEffect(CardEffect.DealXDamage) && TcgPlayer.hand.getCard(j).getPlayCost() <= TcgPlayer.getEnergy())
					index = j;
			if (index < 0)
			{
				screen.handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, screen.findChild("EndTurnButton")));
				continue;
			}
			// the attack is hovered, then clicked
			Card card = TcgPlayer.hand.getCard(index);
			int health = dummy.getHealth(), armour = dummy.getArmour(), energy = TcgPlayer.getEnergy(), cost = card.getPlayCost();
			AnimObject cardAnim = handAnim.findChild("Card" + index);
			handAnim.handleInputEvent(new InputEvent(InputEvent.MOUSE_ENTERED, cardAnim));
			handAnim.handleInputEvent(new InputEvent(InputEvent.MOUSE_PRESSED, cardAnim, InputEvent.LEFT_BUTTON, 0, 0));
			if (!checkedCard)
			{
				// the card's damage less the dummy's armour, which loses a point a hit
				Assert.Equal(energy - cost, TcgPlayer.getEnergy());
				Assert.Equal(health - System.Math.Max(0, card.getValue(CardEffect.DealXDamage) - armour), dummy.getHealth());
				Assert.Equal(armour - 1, dummy.getArmour());
				checkedCard = true;
				// worn down to its last point, the next hit that gets through kills it
				dummy.setHealth(1);
			}
		}
		Assert.Equal(TcgGameState.PlayerWon, screen.getGameState());
		// after the fade the game ends: back in the dungeon, the won tutorial marks the album
		for (int i = 0; i < 600 && screen.isVisible(); i++)
			GameSetup.frame();
		Assert.True(Singletons.gameScreen.isVisible());
		Assert.Equal(4, album.getSubType());
	}

	[Fact]
	public void AfterTheTutorialsHeritageTheRefugesSecondPileSeatsTheCasualOpponentsWhoPlayTheirTurn()
	{
		GameSetup.initialize();
		Player hero = GameSetup.createHero("Gatherer", new List<Heritage>());
		Singletons.player = hero;
		Singletons.area = null;
		Singletons.gameScreen.enterGame();
		Singletons.gameScreen.setVisible(true);
		Item album = Item.createItem("Tragical Album", true);
		album.setSubType(3);
		Assert.True(hero.getItemArray().addItem(album, false));
		Achievements.setCompleted(Heritage.TRAGICAL_GATHERING, true, false);
		try
		{
			// in the refuge as the quest window starts it, the hero (not casual) uses the second pile from below
			Singletons.startQuest(new QuestData("sideQuestOutcast", QuestType.Outcast, QuestIcon.Outcast, "Outcast's Refuge", "", "", "", "", 0, Player.GameEvent.OUTCAST_SPAWNED));
			hero.setLocation(5, 2);
			GameLogic.use(0, -1);
			TcgGameScreen screen = TcgPlayer.screen;
			Assert.Equal(TcgGameType.Casual, screen.getGameType());
			// the Casual opponents for the games won so far take the table, seated left to right
			List<NPCType> table = new List<NPCType>();
			for (int i = 0; i < 5; i++)
			{
				NPC npc = ((NPCAnim) screen.findChild("NPCAnim" + i)).getNPC();
				if (npc != null)
					table.Add(npc.getType());
			}
			Assert.Equal(TcgData.getCasualNPCs(Singletons.getTragedyLevel()).ConvertAll(npc => npc.getType()), table);
			// the opening's card to the bottom, then the hero ends his first turn and they act before his next
			bool theirTurn = false;
			for (int i = 0; i < 20000 && !(theirTurn && screen.canPlayHandCards()); i++)
			{
				GameSetup.frame();
				if (screen.getGameState() == TcgGameState.SelectCard)
					screen.handleInputEvent(new InputEvent(InputEvent.MOUSE_PRESSED, screen.findChild("SelectableCard0"), InputEvent.LEFT_BUTTON, 0, 0));
				if (!theirTurn && screen.canPlayHandCards())
					screen.handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, screen.findChild("EndTurnButton")));
				theirTurn |= screen.getGameState() >= TcgGameState.HandleNPC0 && screen.getGameState() <= TcgGameState.HandleNPC4;
			}
			Assert.True(theirTurn && screen.canPlayHandCards());
		}
		finally
		{
			Achievements.setCompleted(Heritage.TRAGICAL_GATHERING, false, false);
		}
	}

	[Fact]
	public void FromFiftyTwoGamesWonThePileOfSkullsStillSeatsTheMythicTier()
	{
		GameSetup.initialize();
		Player hero = GameSetup.enterGame("Veteran");
		Item album = Item.createItem("Tragical Album", true);
		album.setSubType(3);
		Assert.True(hero.getItemArray().addItem(album, false));
		Achievements.setCompleted(Heritage.TRAGICAL_GATHERING, true, false);
		int won = Statistics.get(Statistic.TCG_GAMES_WON);
		Statistics.set(Statistic.TCG_GAMES_WON, 52);
		try
		{
			new Trainer(Trainer.PILE_OF_SKULLS).onUseSuccess();
			Assert.True(TcgPlayer.screen.isVisible());
			Assert.Equal(TcgGameType.Mythic, TcgPlayer.screen.getGameType());
		}
		finally
		{
			Achievements.setCompleted(Heritage.TRAGICAL_GATHERING, false, false);
			Statistics.set(Statistic.TCG_GAMES_WON, won);
		}
	}
}
