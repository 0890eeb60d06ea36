using System.Collections.Generic;
using Jaldalin.XML;
using Rogue;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using Xunit;

/** The rules that fights, turns, inventory and saves rest on. */
[Collection("Game")]
public class GameRuleTests
{
	public GameRuleTests()
	{
		GameSetup.initialize();
	}

	private static Creature createRat()
	{
		Creature rat = Creature.createNamedCreature("Giant rat", true);
		rat.setHealth(rat.getMaxHealth());
		return rat;
	}

	[Fact]
	public void StatusEffectIsWardedOnlyByAnArmourSealAndWearsOffAfterItsTurns()
	{
		// a seal on a weapon is a chance to blind others: it does not ward its bearer
		Creature rat = createRat();
		Weapon sword = (Weapon)Item.createItem("Sword", true);
		sword.setEnchant(Enchants.SEAL_OF_BLINDING);
		rat.setEquippedItem((int)EquipmentSlots.MainHand, sword);
		Assert.True(rat.getEffects().addEffect(Effects.BLINDED, 3, 5, null));
		// the turns that GameLogic closes count the effect down
		rat.finishTurn();
		rat.finishTurn();
		Assert.True(rat.isBlinded());
		rat.finishTurn();
		Assert.False(rat.isBlinded());

		// the same seal on worn armour refuses the effect, unless it is forced
		Creature warded = createRat();
		Armour armour = (Armour)Item.createItem("Leather Armour", true);
		armour.setEnchant(Enchants.SEAL_OF_BLINDING);
		warded.setEquippedItem((int)EquipmentSlots.Chest, armour);
		Assert.False(warded.getEffects().addEffect(Effects.BLINDED, 3, 5, null));
		Assert.False(warded.isBlinded());
		Assert.True(warded.getEffects().addEffect(Effects.BLINDED, 3, 5, null, forceEffect: true));
		Assert.True(warded.isBlinded());
	}

	[Fact]
	public void HungerAndThirstFallEachTurnFasterWhenHastenedAndStarvingCostsHealth()
	{
		Creature rat = createRat();
		int hunger = rat.getHunger(), thirst = rat.getThirst();
		rat.finishTurn();
		Assert.Equal(hunger - 1, rat.getHunger());
		Assert.Equal(thirst - 1, rat.getThirst());

		// each haste effect takes one more
		rat.getEffects().addEffect(Effects.HASTENED, 10, 5, null);
		rat.finishTurn();
		Assert.Equal(hunger - 3, rat.getHunger());
		Assert.Equal(thirst - 3, rat.getThirst());

		// past famished the creature is dying of hunger and loses a point of health a turn
		rat.getEffects().removeEffect(rat.getEffects().findEffect(Effects.HASTENED));
		rat.setHunger(-1);
		int health = rat.getHealth();
		rat.finishTurn();
		Assert.Equal(Hunger.DYING, rat.getHungerLevel());
		Assert.Equal(health - 1, rat.getHealth());
	}

	/** A curse of wrath whose roll gets through leaves its creature frenzied, not gluttonous. */
	[Fact]
	public void ACurseOfWrathFrenziesItsCreature()
	{
		Creature rat = createRat();
		rat.getEffects().addCurseEffect(Effects.CURSE_OF_WRATH, 100, Effect.MAX_POWER_LEVEL, null, forceEffect: true);
		for (int turn = 0; turn < 30 && !rat.isFrenzied(); turn++)
			rat.finishTurn();
		Assert.True(rat.isFrenzied());
		Assert.False(rat.isAffectedBy(Effects.GLUTTONOUS));
	}

	/** The milk jar, drunk from the backpack, cures the hero's dungeon fever. */
	[Fact]
	public void DrinkingTheMilkJarCuresDungeonFever()
	{
		Player hero = GameSetup.enterGame("Drinker");
		Assert.True(hero.getEffects().addDiseaseEffect(Effects.DUNGEON_FEVER, 100, forceEffect: true));
		Item milk = Item.createItem("Milk Jar", true);
		Assert.True(hero.getItemArray().addItem(milk));
		Actions.useItem(hero, milk);
		Assert.False(hero.isAffectedBy(Effects.DUNGEON_FEVER));
	}

	[Fact]
	public void KillsGiveTheHeroExperienceAndLevelsRaiseMaxHealthUpToTheLastLevel()
	{
		Player hero = GameSetup.createHero("Learner", new List<Heritage>());
		Singletons.player = hero;
		Singletons.area = null;
		Singletons.gameScreen.enterGame();

		// one point short of level 4 is level 3; the point that reaches it gives the next tier of health
		hero.gainExperience(Experience.LEVELS[4] - 1);
		Assert.Equal(3, hero.getLevel());
		int maxHealth = hero.getMaxHealth();
		hero.gainExperience(1);
		Assert.Equal(4, hero.getLevel());
		Assert.Equal(2 * maxHealth, hero.getMaxHealth());

		// the hero's kill pays the monster's kill experience; a kill by a monster pays nothing
		Location location = Singletons.area.getRandomAdjacentLocation(hero.getX(), hero.getY(), allowActor: false);
		Creature prey = createRat(), rival = createRat();
		Singletons.area.addCreature(prey, location.x, location.y);
		Singletons.area.addCreature(rival, location.x, location.y);
		int experience = hero.getExperience().getValue();
		Assert.True(prey.getKillExp() > 0);
		prey.adjustHealth(-prey.getHealth(), rival.getID());
		Assert.True(prey.isDead());
		Assert.Equal(experience, hero.getExperience().getValue());
		rival.adjustHealth(-rival.getHealth(), hero.getID());
		Assert.Equal(experience + rival.getKillExp(), hero.getExperience().getValue());

		// experience past the last threshold stops at the last level
		hero.gainExperience(Experience.LEVELS[Experience.MAX_LEVEL] * 2);
		Assert.Equal(Experience.MAX_LEVEL, hero.getLevel());
		Assert.Equal(Experience.LEVELS[Experience.MAX_LEVEL], hero.getExperience().getValue());
	}

	[Fact]
	public void EquippingFromTheBackpackSwapsTheOldItemBackAndOnlyTheActiveWeaponSetCounts()
	{
		Player hero = GameSetup.createHero("Wearer", new List<Heritage> { Heritage.SWORD_AND_BUCKLER, Heritage.LEATHER_ARMOUR_SET });
		Singletons.player = hero;
		Item leather = hero.getEquippedItem((int)EquipmentSlots.Chest);
		int strength = hero.getModifiedStrength(), maxHealth = hero.getMaxHealth();
		int resistance = hero.getModifiedPhysicalResistance(false);

		// a larger armour of might and life, put on from the backpack as the inventory does it
		Armour chain = (Armour)Item.createItem("Chain Armour", true);
		chain.setEnchant(8L | Enchants.SYMBOL_OF_LIFE);
		Assert.True(hero.getItemArray().addItem(chain));
		Assert.True(Actions.equipItem(hero, chain, false));
		Assert.Same(chain, hero.getEquippedItem((int)EquipmentSlots.Chest));
		Assert.False(hero.getItemArray().contains(chain));
		Assert.True(hero.getItemArray().contains(leather));
		Assert.Equal(strength + 1, hero.getModifiedStrength());
		Assert.True(hero.getMaxHealth() > maxHealth);
		Assert.Equal(resistance - 2 + 4, hero.getModifiedPhysicalResistance(false));

		// a sword of might wielded in the second weapon set counts only while that set is in hand
		strength = hero.getModifiedStrength();
		Weapon mighty = (Weapon)Item.createItem("Sword", true);
		mighty.setEnchant(8L);
		Assert.True(hero.getItemArray().addItem(mighty));
		hero.getEquipment().toggleWeaponSet();
		Assert.True(Actions.equipItem(hero, mighty, false));
		Assert.Same(mighty, hero.getEquippedItem((int)EquipmentSlots.Ranged));
		Assert.Equal(strength + 1, hero.getModifiedStrength());
		hero.getEquipment().toggleWeaponSet();
		Assert.Equal(strength, hero.getModifiedStrength());
	}

	[Fact]
	public void BackpackCellsOfALargeItemAreTakenUntilItIsRemoved()
	{
		ItemArray backpack = new ItemArray(7, 7);
		Item chain = Item.createItem("Chain Armour", true);
		Assert.Null(backpack.setItem(chain, 0, 0));
		// every cell it covers finds it and is taken; the grid's edge is no room either
		Assert.Same(chain, backpack.getItem(1, 2));
		Assert.False(backpack.isVacantLocation(1, 2, 1, 1));
		Assert.True(backpack.isVacantLocation(2, 0, 1, 1));
		Assert.False(backpack.isVacantLocation(6, 0, 2, 1));
		Assert.True(backpack.isVacantLocationIgnoringItem(0, 0, 2, 3, chain));

		// a second one goes where it overlaps nothing
		Item plate = Item.createItem("Plate Armour", true);
		Assert.True(backpack.addItem(plate));
		for (int x = plate.getTempX(); x < plate.getTempX() + plate.getWidth(); x++)
			for (int y = plate.getTempY(); y < plate.getTempY() + plate.getHeight(); y++)
				Assert.Same(plate, backpack.getItem(x, y));

		// an item put on a taken cell gives back the one that was there
		Item dagger = Item.createItem("Dagger", true);
		Assert.Same(chain, backpack.setItem(dagger, 1, 1));
		Assert.False(backpack.contains(chain));
		Assert.True(backpack.removeItem(dagger));
		Assert.True(backpack.isVacantLocation(0, 0, 2, 3));
		Assert.Null(backpack.getItem(1, 1));
	}

	[Fact]
	public void SavedBackpackReadsBackItsItemsWithTheirBlessingsCursesEnchantsAndStackCounts()
	{
		ItemArray backpack = new ItemArray(7, 7);
		Armour chain = (Armour)Item.createItem("Chain Armour", true);
		chain.setEnchant(Enchants.SEAL_OF_BLINDING);
		chain.setBlessed(true);
		chain.setIdentified(true);
		Arrow arrows = (Arrow)Item.createItem("Arrow", true);
		arrows.setItemCount(9);
		arrows.setCursed(true);
		Ring ring = (Ring)Item.createItem("Ring of Courage", true);
		ring.setEnchant(Enchants.MARK_OF_STRENGTH);
		ring.setCursed(true);
		backpack.addItem(chain);
		backpack.setItem(arrows, 5, 6);
		backpack.setItem(ring, 6, 0);

		XMLTree saved = new XMLTree(backpack.toXMLTree().ToString());
		ItemArray loaded = new ItemArray(saved.getRoot());

		Armour chain2 = (Armour)loaded.getItem(chain.getTempX(), chain.getTempY());
		Assert.Equal("Chain Armour", chain2.getName());
		Assert.True(chain2.isBlessed() && chain2.isIdentified() && !chain2.isCursed());
		Assert.Equal(Enchants.SEAL_OF_BLINDING, chain2.getEnchant());
		Assert.Equal((chain.getWidth(), chain.getHeight()), (chain2.getWidth(), chain2.getHeight()));
		Arrow arrows2 = (Arrow)loaded.getItem(5, 6);
		Assert.Equal("Arrow", arrows2.getName());
		Assert.Equal(9, arrows2.getItemCount());
		Assert.True(arrows2.isCursed() && !arrows2.isBlessed());
		Ring ring2 = (Ring)loaded.getItem(6, 0);
		Assert.Equal(ring.getEffect(), ring2.getEffect());
		Assert.Equal(Enchants.MARK_OF_STRENGTH, ring2.getEnchant());
		Assert.True(ring2.isCursed() && !ring2.isIdentified());
		Assert.Equal(3, loaded.getItemCount());
	}

	[Fact]
	public void AWallBlocksTheLineOfSightThatAnOpenFloorLeavesClear()
	{
		// a room of 7 by 3 floor cells in a 9 by 5 map, with a pillar in its middle
		Area area = new Area(MapType.Custom, MapSize.Small, 9, 5, OverlayType.Default);
		for (int x = 1; x < 8; x++)
			for (int y = 1; y < 4; y++)
				area.setFloor(x, y, true);
		area.setFloor(4, 2);
		area.rebuild();
		Creature watcher = createRat(), hidden = createRat(), seen = createRat();
		area.addCreature(watcher, 1, 2);
		area.addCreature(hidden, 7, 2);
		area.addCreature(seen, 7, 1);

		Assert.False(area.canBeSeen(1, 2, 7, 2));
		Assert.True(area.canBeSeen(1, 2, 7, 1));
		List<Creature> inSight = area.getCreaturesWithinLineOfSight(watcher, false);
		Assert.Contains(seen, inSight);
		Assert.DoesNotContain(hidden, inSight);
		// the wall itself is in view, the cell past it is not
		Assert.True(area.wallCanBeSeen(watcher, 4, 2));
		Assert.DoesNotContain(area.getLocationsWithinRadius(1, 2, 6, lineOfSight: true), l => l.x == 5 && l.y == 2);

		// with the pillar gone the view is clear
		area.setFloor(4, 2, true);
		Assert.True(area.canBeSeen(1, 2, 7, 2));
	}

	[Fact]
	public void ArmourResistanceLowersHazardDamageAndTheHelmetAloneTakesCriticals()
	{
		Player hero = GameSetup.createHero("Guard", new List<Heritage> { Heritage.LEATHER_ARMOUR_SET });
		Singletons.player = hero;
		Armour chest = (Armour)Item.createItem("Chain Armour", true);
		hero.setEquippedItem((int)EquipmentSlots.Chest, chest);
		Armour helm = (Armour)hero.getEquippedItem((int)EquipmentSlots.Helm);
		int body = chest.getPhysicalResistance(false), head = helm.getPhysicalResistance(true);
		Assert.True(body > head && head > 0);
		Assert.Equal(body, hero.getModifiedPhysicalResistance(false));
		Assert.Equal(head, hero.getModifiedPhysicalResistance(true));

		// a boulder's blow of 10, less the armour on a hit and the helmet on a critical
		Damage blow = new Damage("10");
		Assert.Equal(10 - body, Damage.getEnvironmentalDamage(hero, blow).getPhysicalDamage());
		Assert.Equal(10 - head, Damage.getEnvironmentalDamage(hero, blow, true).getPhysicalDamage());
		// resistance above the damage leaves none, never healing
		Assert.Equal(0, Damage.getEnvironmentalDamage(hero, new Damage("1")).getPhysicalDamage());

		int health = hero.getHealth();
		Damage.applyDamageEffects(null, hero, Damage.getEnvironmentalDamage(hero, blow));
		Assert.Equal(health - (10 - body), hero.getHealth());
	}
}
