using System.Collections.Generic;
using Rogue;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Xunit;

[Collection("Game")]
public class CombatTests
{
	[Fact]
	public void PlayerAndMonsterFightThroughActionsUntilOnesHealthFalls()
	{
		GameSetup.initialize();
		Singletons.player = GameSetup.createHero("Fighter", new List<Heritage>());
		Singletons.area = null;
		// as the hero load does: the game screen makes the first area and puts the hero in it
		Singletons.gameScreen.enterGame();
		Singletons.gameScreen.setVisible(true);
		Player player = Singletons.player;
		Location location = Singletons.area.getRandomAdjacentLocation(player.getX(), player.getY(), allowActor: false);
		Creature monster = Creature.createNamedCreature("Giant rat", true);
		Singletons.area.addCreature(monster, location.x, location.y);

		int playerHealth = player.getHealth(), monsterHealth = monster.getHealth();
		for (int i = 0; i < 20000 && player.getHealth() >= playerHealth && monster.getHealth() >= monsterHealth; i++)
		{
			// the player's move key into the monster is a melee attack; the monster's AI answers in the creature loop
			if (GameLogic.getGameState() == GameState.WaitForInput)
				GameLogic.move(monster.getX() - player.getX(), monster.getY() - player.getY());
			GameSetup.frame();
		}
		Assert.True(player.getHealth() < playerHealth || monster.getHealth() < monsterHealth);
	}
}
