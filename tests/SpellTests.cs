using System.Collections.Generic;
using Rogue;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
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
		// a caster: charisma, a staff (a conduit: failed casts are rolled again), and the spell learnt as its tome teaches it
		player.setCharisma(10);
		player.setEquippedItem((int)EquipmentSlots.MainHand, Item.createItem("Staff", true));
		player.setSpellKnown(BESTOW_CURSE, true);
		// the level's own monsters are taken away; a rat stands as far off as the hero's light shows it
		for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
			if (Singletons.area.getCreature(i) != player)
				Singletons.area.removeCreature(Singletons.area.getCreature(i));
		Location location = null;
		foreach (Location cell in Singletons.area.getLocationsWithinRadius(player.getX(), player.getY(), player.getLightRadius(), lineOfSight: true))
			if (Singletons.area.getShadowTile(cell.x, cell.y) != 47 && (location == null ||
				Actions.getDistance(player.getX(), player.getY(), cell.x, cell.y) > Actions.getDistance(player.getX(), player.getY(), location.x, location.y)))
				location = cell;
		Creature monster = Creature.createNamedCreature("Giant rat", true);
		Singletons.area.addCreature(monster, location.x, location.y);
		Assert.Null(monster.getEffects().findCurseEffect());

		// each try is one turn, played as the cast cursor plays it; the dice may still miss
		for (int cast = 0; cast < 10 && monster.getEffects().findCurseEffect() == null && !player.isDead(); cast++)
		{
			ActionState action = Actions.castSpellAt(player, monster.getX(), monster.getY(), BESTOW_CURSE, true);
			if (action == ActionState.WaitForAnim)
				GameLogic.setGameState(GameState.WaitForAnim);
			else if (action == ActionState.FinishAction)
				GameLogic.skipTurn(0);
			for (int i = 0; i < 600 && GameLogic.getGameState() != GameState.WaitForInput; i++)
				GameSetup.frame();
		}
		Assert.NotNull(monster.getEffects().findCurseEffect());
	}

	/** A seeing caster may aim a spell at a visible creature two tiles off; a blind one only beside it. */
	[Fact]
	public void ASpellAimsAtAVisibleCreatureInRangeUnlessTheCasterIsBlind()
	{
		GameSetup.initialize();
		Player player = GameSetup.enterGame("Aimer");
		Location location = null;
		foreach (Location cell in Singletons.area.getLocationsWithinRadius(player.getX(), player.getY(), 2, lineOfSight: true))
			if (System.Math.Max(System.Math.Abs(cell.x - player.getX()), System.Math.Abs(cell.y - player.getY())) == 2 && Singletons.area.isPassable(cell.x, cell.y)
				&& Singletons.area.getCreature(cell.x, cell.y) == null && Singletons.area.isLit(cell.x, cell.y) && Singletons.area.canBeSeen(player.getX(), player.getY(), cell.x, cell.y))
				location = cell;
		Creature monster = Creature.createNamedCreature("Giant rat", true);
		Singletons.area.addCreature(monster, location.x, location.y);
		Assert.True(new Target(monster).canBeTargeted(player, 3, BESTOW_CURSE));
		player.getEffects().addStatusEffect(Effects.BLINDED, 10, forceEffect: true);
		Assert.False(new Target(monster).canBeTargeted(player, 3, BESTOW_CURSE));
	}

	[Fact]
	public void AChainedShockThatKillsTheKingCarriesNoWeaponAndEndsHim()
	{
		GameSetup.initialize();
		Player player = GameSetup.enterGame("Sparker");
		King king = new King();
		Location location = Singletons.area.getRandomAdjacentLocation(player.getX(), player.getY(), allowActor: false);
		Singletons.area.addCreature(king, location.x, location.y);
		// the shock that a Chainspark weapon chains on to a creature beside its target: a result with no weapon
		Damage.Result chained = new Damage.Result();
		chained.setShockDamage(king.getHealth());
		Damage.applyDamageEffects(player, king, chained);
		Assert.True(king.isDead());
	}
}
