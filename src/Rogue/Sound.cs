/*
 * Lists sound identifiers, grouped by the comments into general, door, gate, boulder, trap, event,
 * skill, dungeon, inventory, loot, combat, movement, emote, effect, spell, interface, voice,
 * achievement, card and undead-boss sounds. Values follow declaration order from Undefined at
 * zero, so placing a member anywhere but the end renumbers every member after it. That matters
 * wherever a sound is stored as a number rather than by name.
 */
using Rogue.Gfx;

namespace Rogue
{
	public enum Sound
	{
		/// <summary>
		/// Zero, so this is also the value of an unset Sound field or of default(Sound).
		/// </summary>
		Undefined,

		// General
		CantUse,
		/// <summary>
		/// Counting from Undefined at zero, CantUse is 1, BreakGlass is 2, and each later member is
		/// one more than the member before it.
		/// </summary>
		BreakGlass,
		BreakSolid,
		BreakWood,
		KickFail,
		StepOnWood,
		LoseHealth,
		Search,
		SwapWeapons,
		LightTorch,
		DouseTorch,

		// Doors
		TryOpen,
		OpenDoor,
		CloseDoor,

		// Gates
		OpenGate,
		CloseGate,

		// Boulders
		DigWall,
		DropBoulder,
		PushBoulder,
		MoveBoulder,

		// Traps
		AlarmTrigger,

		// Event
		OrderFriends,
		ChargeAt,

		// Skills
		PickLockFailure,
		PickLockSuccess,
		EnterBearTrap,
		EnterSpikeTrap,
		EnterSpikedPit,
		EnterWaterPit,
		DisarmBearTrap,
		DisarmSpikeTrap,
		DisarmMagicTrap,
		BearTrapDisarmed,
		SpikeTrapDisarmed,
		MagicTrapDisarmed,
		RestFailure,
		RestSuccess,

		// Dungeon
		UseStairs,
		SpawnSpider,
		SpawnUndead,
		SpawnTreeman,
		TriggerDemonrat,
		InstantKill,

		// Inventory
		UseShrooms,
		FailShrooms,
		DropItem,
		BreakItem,
		EquipItem,
		DisarmItem,

		// Actions/Loot
		LookAt,
		LootArrow,
		LootRing,
		LootAmulet,
		LootPotion,
		LootScroll,
		LootTome,
		LootWand,
		LootTrap,
		LootItem,
		LootCoins,
		UseCoins,
		FlipCoin,
		RearmWeapon,

		// Combat
		MeleeHit,
		MeleeMiss,
		MeleeBlock,
		MeleeParry,
		RangedHit,
		RangedMiss,
		ArrowLands,
		ThrownHit,
		ThrownMiss,
		ThrownBreak,
		GunTrigger,
		Equalizer,

		// Movement
		BatMove,
		DogMove,
		RatMove,
		SnailMove,
		SnakeMove,
		SpiderMove,
		WhelpMove,
		WolfMove,
		FireWurmMove,
		BearlingMove,
		CaveCrabMove,
		BigMouthMove,
		ShroomlingMove,
		LootHoarderMove,
		ChriMove,
		BaltharMove,
		BierkoffMove,
		HumanMove,
		LivingAirMove,
		LivingEarthMove,
		LivingFireMove,
		LivingWaterMove,
		AirMove,
		BearMove,
		DemonratMove,
		DrakeMove,
		EarthMove,
		FireMove,
		FloaterMove,
		GlutopodMove,
		InfernalMove,
		LasherMove,
		MamalobMove,
		TreemanMove,
		TrollMove,
		WaterMove,
		WraithMove,
		AbyssalClawMove,
		DancingWeaponMove,
		SkaldirMove,
		PeargeleMove,
		GurmurMove,
		BadakathMove,
		BadakathWins,
		Earthquake,
		ZombieBite,
		Gulp,
		Drink,
		/// <summary>
		/// Three numbered variants of one sound, declared one after another so their values are
		/// adjacent.
		/// </summary>
		Whirlwind1,
		Whirlwind2,
		Whirlwind3,
		ClockTick,

		// Creature Emotes
		SniffSnort,
		Sneeze,
		Cough,
		Groan,
		Gasp,
		Laugh,
		Sigh,

		// Creature Effects
		GainCurse,
		Identify,
		Horror,
		Afraid,
		Asleep,
		Blinded,
		Charmed,
		Chilled,
		Deafened,
		Clearcast,
		Energised,
		Envious,
		Frenzied,
		Greedy,
		Hastened,
		Insightful,
		Invisible,
		Levitated,
		Lustful,
		OnFire,
		Paralysed,
		Polymorphed,
		Reckless,
		Shocked,
		Silenced,
		Slowed,
		Stunned,
		Vitalised,
		Revitalised,
		Wounded,

		// Player Effects
		SpellCastBlast,
		/// <summary>
		/// Cast and hit sounds form parallel families, and Blast, Buff, Dispel and Effect appear in
		/// both.
		/// </summary>
		SpellCastBuff1,
		SpellCastBuff2,
		SpellCastDispel,
		SpellCastEffect,
		SpellHitBlast1,
		SpellHitBlast2,
		SpellHitBlast3,
		SpellHitBuff1,
		SpellHitBuff2,
		SpellHitBurst,
		SpellHitDispel,
		SpellHitEffect,
		SpellHitSwirl,
		SpellMiscast,

		// Interface
		ShowWindow,
		HideWindow,
		LevelUpDing,
		HeritageGained,
		StartGainAbility,
		StopGainAbility,
		StartGainTalent,
		StopGainTalent,
		TalentGained,
		SelectSpell,
		UnlockTcgCard,
		WinPuzzleGame,

		// Voices
		FpsVoiceCrazy,
		FpsVoiceDefeat,
		FpsVoiceDominating,
		FpsVoiceDoublekill,
		FpsVoiceFight,
		FpsVoiceFrenzy,
		FpsVoiceFury,
		FpsVoiceGameOver,
		FpsVoiceHeadShot,
		FpsVoiceHumiliation,
		FpsVoiceKillingSpree,
		FpsVoiceManiac,
		FpsVoiceRampage,
		FpsVoiceTriplekill,
		FpsVoiceVictory,

		// Achievements
		SlurpCowrain,
		GrailHumming,

		// TCG
		RecallCard,
		ManaBurn,
		DealCard,
		MoveCard,
		Discard,
		ExpireCard,
		ExhaustCard,
		/// <summary>
		/// These card-game move sounds sit here, apart from the creature move sounds in the
		/// Movement group.
		/// </summary>
		DummyMove,
		AbominationMove,
		BebeMove,
		HooklerMove,

		// Undead bosses
		/// <summary>
		/// Appended last, so no earlier value (some creature data stores move sounds as numbers)
		/// shifts.
		/// </summary>
		Zombie
	}
}
