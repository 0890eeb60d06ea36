using System;
using System.Collections;
using System.Reflection;
using Jaldalin.XML;
using Rogue;
using Rogue.Gfx.Screens;
using Rogue.Gfx.Windows;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using Xunit;

/** The strings file holds the ids that the game's own tables look up, and its formats carry the values passed. */
[Collection("Game")]
public class LocalizationTests
{
	public LocalizationTests()
	{
		GameSetup.initialize();
	}

	/** Every id of a private table of the type (or the member of its entries that the lookup reads) is in the category. */
	private static void assertTableResolves(StrCat category, Type type, string table, string member = null)
	{
		foreach (object entry in (IEnumerable)type.GetField(table, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
		{
			string id = (string)(member == null ? entry : entry.GetType().GetField(member).GetValue(entry));
			Assert.True(Localization.getString(category, id) != null, category + ": " + id);
		}
	}

	[Fact]
	public void GameTablesResolveToStringsAndFormatsCarryTheirValues()
	{
		foreach (Func<XMLTree> list in new Func<XMLTree>[] { Beast.createBeastList, Human.createHumanList, Orc.createOrcList, Daemon.createDaemonList,
			Undead.createUndeadList, Verman.createVermanList, Elemental.createElementalList, Monster.createMonsterList, Boss.createBossList })
			for (XMLNode node = list().getRoot().getChild(); node != null; node = node.getNext())
				Assert.True(Creature.createNamedCreature(node.getAttribute("name")).getLocalizedName() != null, node.getAttribute("name"));
		assertTableResolves(StrCat.HeroScreen, typeof(HeroScreen), "CLASS_NAMES");
		assertTableResolves(StrCat.HeroScreen, typeof(HeroScreen), "ITEM_REWARDS", "name");
		assertTableResolves(StrCat.GUITown, typeof(TownWindow), "SERVICES", "title");
		assertTableResolves(StrCat.KeyNames, typeof(ConfigScreen), "KEYS", "name");
		assertTableResolves(StrCat.KeyDescs, typeof(ConfigScreen), "KEYS", "desc");
		// a status effect's start is logged through its name, for the hero and for others
		for (int effect = 0; effect < Effects.ENTRIES; effect++)
			if (Effects.isStatusEffect(effect))
			{
				Assert.NotNull(Localization.getString(StrCat.EffectFeels, Effects.getName(effect)));
				Assert.Contains("Rat", Localization.getString(StrCat.EffectSeems, Effects.getName(effect), "Rat"));
			}

		// an enchanted sword keeps its name, with the enchant's suffix after it
		Weapon sword = (Weapon)Item.createItem("Sword", true);
		sword.setEnchant(Enchants.SEAL_OF_BLINDING);
		sword.setIdentified(true);
		Assert.Equal(Localization.getString(StrCat.WeaponNames, "Sword") + Enchants.getWeaponSuffix(Enchants.SEAL_OF_BLINDING), sword.getLocalizedName());
	}
}
