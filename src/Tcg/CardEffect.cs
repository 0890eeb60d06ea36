/*
 * Card effect codes. Undefined is pinned to 0, and every other member takes the next implicit
 * value, from Unplayable at 1 to ApplyMorphOnAttack at 170. Blank lines split the list into four
 * groups: card and turn control, then damage and defence, then healing and gains, then status
 * applications.
 */
namespace Tcg
{
	public enum CardEffect
	{
	// Support
		Undefined = 0,

	// Runtime/Default
		Unplayable, IgnoreUnplayable, RandomPlay, Duration, Innate, 
		EoT_AddCurseToDeck, EoT_AddPoisonToDeck, EoT_AddDiseaseToDeck, EoT_AddEffectToDeck, SoT_AddEntrapToHand,
		AllCardsCostPlus, AttacksCostPlus, DefensesCostPlus, EnchantsCostPlus, SpellsCostPlus, ReduceCardCostsByX,

		/// <summary>
		/// ImmuneToCurse is 17, coming after the sixteen members on the lines above.
		/// </summary>
		ImmuneToCurse, ImmuneToPoison, ImmuneToDisease, ImmuneToSilence, ImmuneToBurn, ImmuneToChill, ImmuneToShock, ImmuneToFear, ImmuneToStun,
		CantPlayCards, CantPlayAttacks, CantPlayDefenses, CantPlayEnchants, CantPlaySpells,
		MustPlayAttacks, MustPlayDefenses, MustPlayEnchants, MustPlaySpells,
		SoT_LoseXEnergy, EoT_LoseXEnergy,
		DrawXLessCards, CantDrawCards, PeekXCards,
		DrawXCards, SoT_DrawXCards, EoT_DrawXCards,
		CopyXCards,
		UpgradeXCards, UpgradeAllCards, CopyAndUpgradeXCards,
		EoT_ReturnToDeck, EoT_ReturnToHand,
		EoT_Discard, DiscardX, EoT_DiscardX, DiscardHand, EoT_DiscardHand,
		ShuffleAllCards,
		TakeAnotherTurn,
		Exhaust, EoT_Exhaust, ExhaustX, EoT_ExhaustX, ExhaustXCurses, ExhaustXPoisons, ExhaustXDiseases, ExhaustXEffects, ExhaustDiscards,
		RemoveXStrength, RemoveXPowerUp,
		StealEnemyAction,

		/// <summary>
		/// DealXDamage is 68; adding or removing any earlier member renumbers it and every effect
		/// after it.
		/// </summary>
		DealXDamage,  SoT_DealXDamage,  EoT_DealXDamage,  DealDamageEqualToX, DealXDamageToAll, SoT_DealXDamageToAll, EoT_DealXDamageToAll,
		TakeXDamage,  SoT_TakeXDamage,  EoT_TakeXDamage,
		RestoreXHealth,  RestoreXHealthPE,  SoT_RestoreXHealth,  EoT_RestoreXHealth,  EoT_RestoreXHealthPE,  RestoreXHealthOnAttack, OD_RestoreXHealth,
		RestoreXEnergy,  CardsRestoreEnergy, AttacksRestoreEnergy, DefensesRestoreEnergy, EnchantsRestoreEnergy, SpellsRestoreEnergy,
		MultiIfHidden,  MultiVsUnarmoured,
		ExtraAttacks,  
		/// <summary>
		/// These seven kill variants take the values 94 to 100.
		/// </summary>
		InstantKill,  InstantKillDaemon,  InstantKillUndead, InstantKillHolyWater, InstantKillAll, InstantKillDaemons, InstantKillUndeads,
		RequiresSoulGem, OK_GainXSoulGem,
		BreakXArmour,
		ReflectXDamage,
		GainXArmour, SoT_GainXArmour, EoT_GainXArmour, EoT_GainUpToXArmour,
		/// <summary>
		/// Each line from here through GainXEnergy holds three members, so GainXEvasion is 109 and
		/// EoT_GainXEnergy is 138.
		/// </summary>
		GainXEvasion, SoT_GainXEvasion, EoT_GainXEvasion,
		GainXResist, SoT_GainXResist, EoT_GainXResist,
		GainXHidden, SoT_GainXHidden, EoT_GainXHidden,
		GainXDecoy, SoT_GainXDecoy, EoT_GainXDecoy,
		GainXSpikes, SoT_GainXSpikes, EoT_GainXSpikes,
		GainXPowerUp, SoT_GainXPowerUp, EoT_GainXPowerUp,
		GainXStrength, SoT_GainXStrength, EoT_GainXStrength,
		GainXFocus, SoT_GainXFocus, EoT_GainXFocus,
		GainXHealth, SoT_GainXHealth, EoT_GainXHealth,
		GainXEnergy, SoT_GainXEnergy, EoT_GainXEnergy,
		IgnoreDefenses, IgnoreArmour, IgnoreEvasion, IgnoreHidden, IgnoreSpikes,
		AttacksIgnoreArmour, AttacksIgnoreEvasion, AttacksIgnoreHidden, AttacksIgnoreSpikes,
		SpellsIgnoreArmour, SpellsIgnoreEvasion, SpellsIgnoreHidden,
		OrbSpellsHitAll,		

		/// <summary>
		/// The status group starts at 152 with ApplyXAgony; only the Charm line has a fourth
		/// member, so ApplyXCharmToDaemon is 163.
		/// </summary>
		ApplyXAgony, ApplyXAgonyToAll, ApplyAgonyOnAttack,
		ApplyXBurn,  ApplyXBurnToAll,  ApplyBurnOnAttack,
		ApplyXWound, ApplyXWoundToAll, ApplyWoundOnAttack,
		ApplyXCharm, ApplyXCharmToAll, ApplyXCharmToDaemon, ApplyCharmOnAttack,
		ApplyXDaze,  ApplyXDazeToAll,  ApplyDazeOnAttack,
		ApplyXMorph, ApplyXMorphToAll, ApplyMorphOnAttack,
	}
}
