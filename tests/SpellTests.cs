using System.Collections.Generic;
using Rogue;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Xunit;

[Collection("Game")]
public class SpellTests
{
	private const long BESTOW_CURSE = 1L << 21;

	[Fact]
	public void BestowCurseCastThroughActionsCursesTheMonster()
	{
		GameSetup.initialize();
		Singletons.player = GameSetup.createHero("Caster", new List<Heritage>());
		Singletons.area = null;
		Singletons.gameScreen.enterGame();
		Singletons.gameScreen.setVisible(true);
		Player player = Singletons.player;
		// a caster's charisma, and the spell learnt as reading its tome does
		player.setCharisma(10);
		player.setSpellKnown(BESTOW_CURSE, true);
		// the level's own monsters are taken away: the rat alone faces the hero
		for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
			if (Singletons.area.getCreature(i) != player)
				Singletons.area.removeCreature(Singletons.area.getCreature(i));
		// the rat stands as far off as the hero sees within three steps, so it comes to bite late
		Location location = null;
		foreach (Location cell in Singletons.area.getLocationsWithinRadius(player.getX(), player.getY(), 3, lineOfSight: true))
			if (location == null || Actions.getDistance(player.getX(), player.getY(), cell.x, cell.y) > Actions.getDistance(player.getX(), player.getY(), location.x, location.y))
				location = cell;
		Creature monster = Creature.createNamedCreature("Giant rat", true);
		Singletons.area.addCreature(monster, location.x, location.y);
		Assert.Null(monster.getEffects().findCurseEffect());

		// the dice may fail the cast; each try is one turn, as the cast cursor plays it
		for (int cast = 0; cast < 20 && monster.getEffects().findCurseEffect() == null && !player.isDead(); cast++)
		{
			ActionState action = Actions.castSpellAt(player, monster.getX(), monster.getY(), BESTOW_CURSE, true);
			System.Console.WriteLine("DBG cast " + cast + " " + action + " " + player.getHealth());
			if (action == ActionState.WaitForAnim)
				GameLogic.setGameState(GameState.WaitForAnim);
			else if (action == ActionState.FinishAction)
				GameLogic.skipTurn(0);
			for (int i = 0; i < 600 && GameLogic.getGameState() != GameState.WaitForInput; i++)
				GameSetup.frame();
		}
		Assert.NotNull(monster.getEffects().findCurseEffect());
	}
}
