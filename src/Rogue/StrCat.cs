namespace Rogue
{
	/// <summary>
	/// Categories take implicit zero-based values, so inserting or reordering one renumbers every
	/// later category; anything that maps texts to categories by number then points at the wrong
	/// set.
	/// </summary>
	public enum StrCat
	{
		/// <summary>
		/// A lot of grammatical constructions which
		/// don't belong anywhere else.
		/// </summary>
		Grammar,

		/// <summary>
		/// Text appearing on labels in a GUI.
		/// </summary>
		Labels,

		/// <summary>
		/// Texts of widely-employed labels on buttons in a GUI.
		/// </summary>
		Buttons,
		
		/// <summary>
		/// Names of keys, usually plural, used a lot for controls.
		/// </summary>
		KeyNames,

		/// <summary>
		/// Descriptions of keys, usually singular, used a lot for controls.
		/// </summary>
		KeyDescs,

		/// <summary>
		/// Tooltips and short help-texts in a GUI.
		/// </summary>
		Tooltips,

		/// <summary>
		/// Names of services provided by GUI service windows.
		/// </summary>
		GUITown,

		/// <summary>
		/// Descriptions of services provided by GUI service windows.
		/// </summary>
		GUIDesc,

		/// <summary>
		/// Messages and descriptions in logs of the GUI.
		/// </summary>
		GUILogs,

		/// <summary>
		/// Brief messages and descriptions in logs of the GUI.
		/// </summary>
		GUIPops,

		/// <summary>
		/// Names and descriptions of quests.
		/// </summary>
		Quests,

		/// <summary>
		/// Names and descriptions of encounters.
		/// </summary>
		Encounters,

		/// <summary>
		/// Names and descriptions of travelers.
		/// </summary>
		Travelers,

		/// <summary>
		/// Brief descriptions of items.
		/// </summary>
		LootTips,

		/// <summary>
		/// A set of verbs describing looking/viewing.
		/// </summary>
		LookLogs,

		/// <summary>
		/// A set of verbs describing investigating/checking.
		/// </summary>
		FocusLogs,

		/// <summary>
		/// A set of verbs describing jumping/moving.
		/// </summary>
		JumpLogs,

		/// <summary>
		/// A set of verbs describing attacking actions.
		/// </summary>
		AttackLogs,

		/// <summary>
		/// A set of verbs describing casting/using actions.
		/// </summary>
		CastLogs,

		/// <summary>
		/// A set of verbs describing searching/finding actions.
		/// </summary>
		SearchLogs,

		/// <summary>
		/// A set of verbs describing moving/navigating actions.
		/// </summary>
		MoveLogs,

		/// <summary>
		/// A set of verbs describing sleeping/resting actions.
		/// </summary>
		RestLogs,

		/// <summary>
		/// A set of verbs describing using actions.
		/// </summary>
		UseLogs,

		/// <summary>
		/// Some miscellaneous actions remained unsorted.
		/// </summary>
		ActionLogs,

		/// <summary>
		/// Adjectives/intensifiers/descriptions of various status-effects.
		/// </summary>
		CombatTexts,

		/// <summary>
		/// Names and descriptions of abilities.
		/// </summary>
		Abilities,

		/// <summary>
		/// Names and descriptions of final damage types.
		/// </summary>
		Resistances,

		/// <summary>
		/// A prefix to describe curses.
		/// </summary>
		CurseNames,

		/// <summary>
		/// A prefix to describe poisons.
		/// </summary>
		PoisonNames,

		/// <summary>
		/// A prefix to describe diseases.
		/// </summary>
		DiseaseNames,

		/// <summary>
		/// Descriptions of status-effects.
		/// </summary>
		EffectNames,

		/// <summary>
		/// Descriptions of creature feelings.
		/// </summary>
		EffectFeels,

		/// <summary>
		/// Descriptions of creature senses.
		/// </summary>
		EffectSeems,

		/// <summary>
		/// Random messages on status-effects transitioning.
		/// </summary>
		EffectLogs,

		/// <summary>
		/// Names of talents.
		/// </summary>
		TalentNames,

		/// <summary>
		/// Descriptions of talents.
		/// </summary>
		TalentDescs,

		/// <summary>
		/// Names of spells.
		/// </summary>
		SpellNames,

		/// <summary>
		/// Descriptions of spells.
		/// </summary>
		SpellDescs,

		/// <summary>
		/// Random messages on casting certain spells.
		/// </summary>
		SpellLogs,

		/// <summary>
		/// Names of enchantments.
		/// </summary>
		EnchantNames,

		/// <summary>
		/// Intensifiers of enchantment effects.
		/// </summary>
		EnchantEffects,

		/// <summary>
		/// An item base's relation to an enchantment, eg. "flaming".
		/// </summary>
		EnchantPrefixes,

		/// <summary>
		/// An item base's relation to an enchantment, eg. "of illumination".
		/// </summary>
		EnchantSuffixes,

		/// <summary>
		/// Names of bloodlines.
		/// </summary>
		BloodlineNames,

		/// <summary>
		/// A gift given by a bloodline's founder.
		/// </summary>
		GiftDescs,

		/// <summary>
		/// Names of items in general.
		/// </summary>
		ItemNames,

		/// <summary>
		/// Random messages on using specific items.
		/// </summary>
		ItemLogs,

		/// <summary>
		/// Names of item collection sets.
		/// </summary>
		ItemSets,

		/// <summary>
		/// Names of addons.
		/// </summary>
		AddonNames,

		/// <summary>
		/// Descriptions of addons.
		/// </summary>
		AddonDescs,

		/// <summary>
		/// Names of amulets.
		/// </summary>
		AmuletNames,

		/// <summary>
		/// Descriptions of amulets.
		/// </summary>
		AmuletDescs,

		/// <summary>
		/// Names of armours.
		/// </summary>
		ArmourNames,

		/// <summary>
		/// Descriptions of armours.
		/// </summary>
		ArmourDescs,

		/// <summary>
		/// Names of arrows.
		/// </summary>
		ArrowNames,

		/// <summary>
		/// Names of arrow stacks; plural arrows.
		/// </summary>
		ArrowStacks,

		/// <summary>
		/// Descriptions of arrows.
		/// </summary>
		ArrowDescs,

		/// <summary>
		/// Names of charms.
		/// </summary>
		CharmNames,

		/// <summary>
		/// Descriptions of charms.
		/// </summary>
		CharmDescs,

		/// <summary>
		/// Random messages on equipping or using a charm.
		/// </summary>
		CharmEffects,

		/// <summary>
		/// Names of coins.
		/// </summary>
		CoinNames,

		/// <summary>
		/// Names of coin stacks, plural coins.
		/// </summary>
		CoinStacks,

		/// <summary>
		/// Descriptions of coins.
		/// </summary>
		CoinDescs,

		/// <summary>
		/// Names of food.
		/// </summary>
		FoodNames,

		/// <summary>
		/// Descriptions of food.
		/// </summary>
		FoodDescs,

		/// <summary>
		/// Random messages on using food.
		/// </summary>
		FoodLogs,

		/// <summary>
		/// Names of potions.
		/// </summary>
		PotionNames,

		/// <summary>
		/// Descriptions of potions.
		/// </summary>
		PotionDescs,

		/// <summary>
		/// Random messages on drinking a potion.
		/// </summary>
		PotionLogs,

		/// <summary>
		/// Names of rings.
		/// </summary>
		RingNames,

		/// <summary>
		/// Descriptions of rings.
		/// </summary>
		RingDescs,

		/// <summary>
		/// Names of rune-bag items.
		/// </summary>
		RuneNames,

		/// <summary>
		/// Descriptions of rune-bag items.
		/// </summary>
		RuneDescs,

		/// <summary>
		/// Names of scrolls.
		/// </summary>
		ScrollNames,

		/// <summary>
		/// Descriptions of scrolls.
		/// </summary>
		ScrollDescs,

		/// <summary>
		/// Random messages on reading scrolls.
		/// </summary>
		ScrollLogs,

		/// <summary>
		/// Names of shields.
		/// </summary>
		ShieldNames,

		/// <summary>
		/// Descriptions of shields.
		/// </summary>
		ShieldDescs,

		/// <summary>
		/// Names of tomes.
		/// </summary>
		TomeNames,

		/// <summary>
		/// Descriptions of tomes.
		/// </summary>
		TomeDescs,

		/// <summary>
		/// Random messages on reading tomes.
		/// </summary>
		TomeLogs,

		/// <summary>
		/// Names of tools.
		/// </summary>
		ToolNames,

		/// <summary>
		/// Descriptions of tools.
		/// </summary>
		ToolDescs,

		/// <summary>
		/// Names of wands.
		/// </summary>
		WandNames,

		/// <summary>
		/// Descriptions of wands.
		/// </summary>
		WandDescs,

		/// <summary>
		/// Random messages on using some wands.
		/// </summary>
		WandLogs,

		/// <summary>
		/// Names of weapons.
		/// </summary>
		WeaponNames,

		/// <summary>
		/// Descriptions of weapons.
		/// </summary>
		WeaponDescs,

		/// <summary>
		/// Names of legendary and mythical-level weapons.
		/// </summary>
		LegendaryNames,

		/// <summary>
		/// Descriptions of legendary and mythical-level weapons.
		/// </summary>
		LegendaryDescs,

		/// <summary>
		/// Names of creatures.
		/// </summary>
		CreatureNames,

		/// <summary>
		/// Random messages describing a creature.
		/// </summary>
		CreatureLogs,

		/// <summary>
		/// Names of tiles.
		/// </summary>
		TileNames,

		/// <summary>
		/// Random messages describing a tile.
		/// </summary>
		TileLogs,

		/// <summary>
		/// Titles printed onto graves on death.
		/// </summary>
		RIPTitles,

		/// <summary>
		/// Names of male characters.
		/// </summary>
		MaleNames,

		/// <summary>
		/// Names of female characters.
		/// </summary>
		FemaleNames,

		/// <summary>
		/// Causes of death.
		/// </summary>
		CauseOfDeath,

		/// <summary>
		/// Names of damage-types for various health transitions.
		/// </summary>
		DamageTypes,

		/// <summary>
		/// Titles of achievements.
		/// </summary>
		Achievements,

		/// <summary>
		/// Titles of tutorial slides.
		/// </summary>
		TutorialNames,

		/// <summary>
		/// Contents of tutorial slides.
		/// </summary>
		TutorialDescs,

		/// <summary>
		/// Mobile-exclusive tutorial slides.
		/// </summary>
		MobileTutorials,

		/// <summary>
		/// Name of heritages.
		/// </summary>
		HeritageNames,

		/// <summary>
		/// Description of heritages.
		/// </summary>
		HeritageDescs,

		/// <summary>
		/// Names of challenges.
		/// </summary>
		ChallengeNames,

		/// <summary>
		/// Descriptions of challenges.
		/// </summary>
		ChallengeDescs,

		/// <summary>
		/// Difficulty and other titles of challenges.
		/// </summary>
		ChallengeTitles,

		/// <summary>
		/// Random message in logics.
		/// </summary>
		GameLogic,

		/// <summary>
		/// Random message on the game screen.
		/// </summary>
		GameScreen,

		/// <summary>
		/// Random message in the loot-window.
		/// </summary>
		LootWindow,

		/// <summary>
		/// Random message in the enchant-window.
		/// </summary>
		EnchantWindow,

		/// <summary>
		/// Random message in the inventory-window.
		/// </summary>
		InventoryWindow,

		/// <summary>
		/// Random message in the spellbook-window.
		/// </summary>
		SpellbookWindow,

		/// <summary>
		/// Random message in the ability gain-window.
		/// </summary>
		AbilityGainWindow,

		/// <summary>
		/// Random message in the talent gain-window.
		/// </summary>
		TalentGainWindow,

		/// <summary>
		/// Random message in the dialogue-window.
		/// </summary>
		DialogueWindow,

		/// <summary>
		/// Random message in the status-bar (animation).
		/// </summary>
		StatusBarAnim,

		/// <summary>
		/// Random messages in the console (animation).
		/// </summary>
		ConsoleAnim,

		/// <summary>
		/// Random messages describing cursor actions (animation).
		/// </summary>
		CursorAnim,

		/// <summary>
		/// Random messages associated with some visual effects (animation).
		/// </summary>
		EffectAnim,

		/// <summary>
		/// Random messages on the death screen.
		/// </summary>
		DeathScreen,

		/// <summary>
		/// Random messages on a player's hero screen (visual).
		/// </summary>
		HeroScreen,

		/// <summary>
		/// Error messages.
		/// </summary>
		ErrorStrings,

		/// <summary>
		/// Chatter for the creatures to talk about.
		/// </summary>
		ChatStrings,

		/// <summary>
		/// Random helpful tips.
		/// </summary>
		RogueTips,

		/// <summary>
		/// Random messages on signs.
		/// </summary>
		SignTexts,

		/// <summary>
		/// Names of card types.
		/// </summary>
		TcgCardTypes,

		/// <summary>
		/// Names of cards.
		/// </summary>
		TcgCardNames,

		/// <summary>
		/// Description of cards.
		/// </summary>
		TcgCardEffects,

		/// <summary>
		/// Names of status effects.
		/// </summary>
		TcgStatusEffects,

		/// <summary>
		/// Descriptions of the overlay panels.
		/// </summary>
		TcgInfoTexts
	}
}
