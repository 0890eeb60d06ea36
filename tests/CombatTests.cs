using System;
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
		// only the two of them are left in the area, so no one else deals the damage
		for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
			if (Singletons.area.getCreature(i) != player)
				Singletons.area.removeCreature(Singletons.area.getCreature(i));
		Location location = Singletons.area.getRandomAdjacentLocation(player.getX(), player.getY(), allowActor: false);
		Creature monster = Creature.createNamedCreature("Giant rat", true);
		Singletons.area.addCreature(monster, location.x, location.y);

		int playerHealth = player.getHealth(), monsterHealth = monster.getHealth();
		for (int i = 0; i < 20000 && player.getHealth() >= playerHealth && monster.getHealth() >= monsterHealth; i++)
		{
			// the move key towards the monster is the player's melee attack; the monster's AI answers in the creature loop
			if (GameLogic.getGameState() == GameState.WaitForInput)
				GameLogic.move(Math.Sign(monster.getX() - player.getX()), Math.Sign(monster.getY() - player.getY()));
			GameSetup.frame();
		}
		Assert.True(player.getHealth() < playerHealth || monster.getHealth() < monsterHealth);
	}

	[Fact]
	public void LashersAndDwellersSpareOnlyTheirKinAndTurnOnTheHero()
	{
		GameSetup.initialize();
		Player hero = GameSetup.createHero("Prey", new List<Heritage>());
		// the monsters a corpse spawns: each spares its own kind and snakes, and no one else
		foreach (string[] kin in new[] { new[] { "Lasher", "Slicer" }, new[] { "Dweller", "Lurker" } })
		{
			Creature monster = Creature.createNamedCreature(kin[0], true), other = Creature.createNamedCreature(kin[1], true);
			Assert.False(monster.isFriendlyTowards(hero));
			Assert.True(monster.isHostileTowards(hero));
			Assert.True(monster.isFriendlyTowards(other));
			Assert.False(monster.isHostileTowards(other));
			Assert.False(monster.isHostileTowards(null));
		}
	}
}
