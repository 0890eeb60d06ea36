/*
 * Builds a levelled, wounded hero with three heritages and saves its XML tree to the first
 * profile's herodata file. It then reads the file back, wraps it in a heroload message and builds
 * a new Player from that message's first child. Name, level and health are compared directly,
 * while every equipment slot, the shirt, the hood and the inventory are compared by their XML
 * text.
 */
using System.Collections.Generic;
using Jaldalin.XML;
using Rogue;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Xunit;

[Collection("Game")]
public class PlayerSaveTests
{
	/// <summary>
	/// Returns null for an empty slot, so two empty slots compare equal instead of throwing.
	/// </summary>
	private static string xml(Item item)
	{
		return item?.toXMLTree().ToString();
	}

	[Fact]
	public void PlayerSavedToXMLReadsBackEqual()
	{
		GameSetup.initialize();
		Player hero = GameSetup.createHero("Keeper", new List<Heritage> { Heritage.SWORD_AND_BUCKLER, Heritage.LEATHER_ARMOUR_SET, Heritage.THROWING_KNIVES });
		hero.setShirtColor(ShirtColor.Red);
		Singletons.player = hero;
		Singletons.area = null;
		Singletons.gameScreen.enterGame();
		hero.gainExperience(Experience.LEVELS[2]);
		hero.adjustHealth(-1, null);

		// saved and read back as Main.Rogue's HeroSave and offline HeroLoad do
		Assert.True(Singletons.writeData("users/profile0.herodata", hero.toXMLTree()));
		XMLTree data = Singletons.readData("users/profile0.herodata");
		XMLNode child = new XMLTree("<msg id=\"heroload\">" + data.ToString() + "</msg>").getRoot().getChild();
		Player loaded = new Player(child, false);

		Assert.Equal("Keeper", loaded.getName());
		// Shows the experience gain took effect, so the level check below compares more than a
		// fresh hero's level.
		Assert.True(loaded.getLevel() > 1);
		Assert.Equal(hero.getLevel(), loaded.getLevel());
		Assert.Equal(hero.getHealth(), loaded.getHealth());
		for (int slot = 0; slot < 13; slot++)
			Assert.Equal(xml(hero.getEquipment().getItem(slot)), xml(loaded.getEquipment().getItem(slot)));
		Assert.Equal(xml(hero.getShirt()), xml(loaded.getShirt()));
		Assert.Equal(xml(hero.getHood()), xml(loaded.getHood()));
		Assert.Equal(hero.getItemArray().toXMLTree().ToString(), loaded.getItemArray().toXMLTree().ToString());
	}
}
