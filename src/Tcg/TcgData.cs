/*
 * Holds the game's static content tables and builds card and enemy objects from them. The
 * catalogue is a single Card array. getCard and createCard index it by the numeric value of a
 * CardID. getPrereq and getRandomCard scan it, and the curse, poison, disease and effect factories
 * read fixed positions inside it. Shared Intent objects are gathered into one move list per NPC
 * type while the class initialises, and switches give each type its maximum health and move sound.
 * The encounter builders turn a difficulty tier and a level into a list of up to five new NPCs,
 * some drawn at random through RNG.
 */
using System.Collections.Generic;
using Tcg.Logic;
using Rogue;
using Jaldalin.Utils;

namespace Tcg {
	
	/// <summary>
	/// Every member is static, so all state sits in static fields that are set once, in declaration
	/// order. CARDS comes first, then the named Intent fields, then INTENTS, whose initializer
	/// calls createIntents and reads those Intent fields. C# runs static field initializers in the
	/// order they are written. If INTENTS were moved above any Intent it uses, the built lists
	/// would hold null in that Intent's place. The Intent fields and INTENTS are public and not
	/// readonly, so other code can reassign them after initialisation.
	/// </summary>
	public static class TcgData {
		
		/// <summary>
		/// Each entry passes, in order: its CardID, a display name, the CardID it upgrades from, an
		/// integer between 0 and 3, a type, a colour, and three effect/value pairs. Base cards give
		/// CardID.Undefined as the third argument, and each "+ ... +" card names its base card
		/// there. Unused effect slots are filled with CardEffect.Undefined, 0. getCard and
		/// createCard use (int)id as the position, so every entry must sit at the position equal to
		/// its CardID's numeric value. The four status factories also hard-code positions 0 to 40,
		/// so inserting or reordering anything before position 41 breaks them.
		/// </summary>
		private static Card[] CARDS = new Card[] {
			
			//Curses
			new Card ( CardID.CurseOfAgony, "Curse of Agony", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_TakeXDamage, 3, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfEnvy, "Curse of Envy", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_DiscardHand, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfGluttony, "Curse of Gluttony", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_ExhaustX, 1, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfGreed, "Curse of Greed", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.SoT_DrawXCards, 3, 
						CardEffect.ExhaustDiscards, 0 ),
			
			new Card ( CardID.CurseOfHunger, "Curse of Hunger", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.SoT_LoseXEnergy, 1, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfLust, "Curse of Lust", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.MustPlayDefenses, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfPride, "Curse of Pride", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.CantPlayDefenses, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfSloth, "Curse of Sloth", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.CantPlayAttacks, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfThirst, "Curse of Thirst", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.SoT_LoseXEnergy, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurseOfWrath, "Curse of Wrath", CardID.Undefined, 1, CardType.Curse, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.MustPlayAttacks, 0, 
						CardEffect.Undefined, 0 ),
			
			//Poisons
			new Card ( CardID.BlindingPoison, "Blinding Poison", CardID.Undefined, 2, CardType.Poison, CardColor.Status, 
						CardEffect.RandomPlay, 0, 
						CardEffect.Exhaust, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CharmingPoison, "Charming Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.CantPlayCards, 0, 
						CardEffect.EoT_Exhaust, 0 ),
			
			new Card ( CardID.ConfusingPoison, "Confusing Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_DiscardHand, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DeadlyPoison, "Deadly Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_TakeXDamage, 3, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DeafeningPoison, "Deafening Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.DrawXLessCards, 1, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DrainingPoison, "Draining Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.SoT_LoseXEnergy, 1, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.LeechingPoison, "Leeching Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.SoT_TakeXDamage, 1,
						CardEffect.EoT_TakeXDamage, 1 ),
			
			new Card ( CardID.ParalyticPoison, "Paralytic Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.AllCardsCostPlus, 1, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SilencingPoison, "Silencing Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.CantPlaySpells, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SleepingPoison, "Sleeping Poison", CardID.Undefined, 2, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 6, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SlowingPoison, "Slowing Poison", CardID.Undefined, 1, CardType.Poison, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.CantDrawCards, 0, 
						CardEffect.Undefined, 0 ),
			
			//Diseases
			new Card ( CardID.AchingMuscle, "Aching Muscle", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 9, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.BloodyFlux, "Bloody Flux", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 4, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.BonePlague, "Bone Plague", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 9, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.BurningLung, "Burning Lung", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 4, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DungeonFever, "Dungeon Fever", CardID.Undefined, 3, CardType.Disease, CardColor.Status, 
						CardEffect.EoT_AddDiseaseToDeck, -1, 
						CardEffect.Exhaust, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ItchingGroin, "Itching Groin", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 8, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PutridBreath, "Putrid Breath", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 2, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SwollenJoint, "Swollen Joint", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 8, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RottingFlesh, "Rotting Flesh", CardID.Undefined, 1, CardType.Disease, CardColor.Status, 
						CardEffect.Unplayable, 0, 
						CardEffect.EoT_AddEffectToDeck, 2, 
						CardEffect.Undefined, 0 ),
			
			//Unique/Temporary Status Effects
			new Card ( CardID.Burn, "Burn", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.EoT_TakeXDamage, 3,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Chill, "Chill", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.AllCardsCostPlus, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Deform, "Deform", CardID.Undefined, 1, CardType.Effect, CardColor.Status, 
						CardEffect.EnchantsCostPlus, 1,
						CardEffect.Exhaust, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Fear, "Fear", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.Unplayable, 0,
					   CardEffect.CantPlayCards, 0,
					   CardEffect.EoT_Exhaust, 0 ),
			
			new Card ( CardID.Enfeeble, "Enfeeble", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.SpellsCostPlus, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Shock, "Shock", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.DrawXLessCards, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Sleep, "Sleep", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Stun, "Stun", CardID.Undefined, 1, CardType.Effect, CardColor.Status, 
						CardEffect.Unplayable, 0,
						CardEffect.CantPlayCards, 0,
						CardEffect.EoT_Exhaust, 0 ),
			
			new Card ( CardID.Swell, "Swell", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.DefensesCostPlus, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Weaken, "Weaken", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.AttacksCostPlus, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Wound, "Wound", CardID.Undefined, 1, CardType.Effect, CardColor.Status,
					   CardEffect.EoT_TakeXDamage, 3,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			//Common Attack Cards
			new Card ( CardID.Hack, "Hack", CardID.Undefined, 1, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 6, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Slash, "Slash", CardID.Undefined, 1, CardType.Attack, CardColor.Common,
						CardEffect.DealXDamage, 6, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Smash, "Smash", CardID.Undefined, 1, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 6, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Swing, "Swing", CardID.Undefined, 1, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 6, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Shoot, "Shoot", CardID.Undefined, 1, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 6, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Stab, "Stab", CardID.Undefined, 1, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 4, 
						CardEffect.MultiIfHidden, 2,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Chop, "Chop", CardID.Undefined, 2, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 9, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Crush, "Crush", CardID.Undefined, 2, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 9, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Mangle, "Mangle", CardID.Undefined, 2, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 9, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Pierce, "Pierce", CardID.Undefined, 2, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 9, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Snipe, "Snipe", CardID.Undefined, 2, CardType.Attack, CardColor.Common, 
						CardEffect.DealXDamage, 9, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			//Common Defense Cards
			new Card ( CardID.Hide, "Hide", CardID.Undefined, 1, CardType.Defense, CardColor.Common, 
						CardEffect.GainXHidden, 1,
						CardEffect.Exhaust, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Block, "Block", CardID.Undefined, 1, CardType.Defense, CardColor.Common, 
						CardEffect.GainXEvasion, 1,
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Dodge, "Dodge", CardID.Undefined, 1, CardType.Defense, CardColor.Common, 
						CardEffect.GainXEvasion, 1,
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Parry, "Parry", CardID.Undefined, 1, CardType.Defense, CardColor.Common, 
						CardEffect.GainXEvasion, 1,
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Hold, "Hold", CardID.Undefined, 0, CardType.Defense, CardColor.Common, 
						CardEffect.GainXArmour, 2,
						CardEffect.Exhaust, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Fend, "Fend", CardID.Undefined, 1, CardType.Defense, CardColor.Common, 
						CardEffect.GainXArmour, 3,
						CardEffect.Undefined, 0,
						CardEffect.Undefined, 0 ),
		
			new Card ( CardID.Guard, "Guard", CardID.Undefined, 1, CardType.Defense, CardColor.Common, 
						CardEffect.GainXArmour, 4,
						CardEffect.Exhaust, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Defend, "Defend", CardID.Undefined, 2, CardType.Defense, CardColor.Common, 
						CardEffect.GainXArmour, 5,
						CardEffect.Undefined, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Entrap, "Entrap", CardID.Undefined, 0, CardType.Defense, CardColor.Common, 
						CardEffect.GainXSpikes, 1,
						CardEffect.Exhaust, 0,
						CardEffect.Undefined, 0 ),
			
			//Uncommon Attack Cards
			new Card ( CardID.HackPlus, "+ Hack +", CardID.Hack, 1, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 9, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SlashPlus, "+ Slash +", CardID.Slash, 1, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 6, 
						CardEffect.MultiVsUnarmoured, 2,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SmashPlus, "+ Smash +", CardID.Smash, 1, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 6,
						CardEffect.BreakXArmour, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SwingPlus, "+ Swing +", CardID.Swing, 1, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 6,
						CardEffect.DrawXCards, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ShootPlus, "+ Shoot +", CardID.Shoot, 1, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 6,
						CardEffect.IgnoreSpikes, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.StabPlus, "+ Stab +", CardID.Stab, 1, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 4,
						CardEffect.MultiIfHidden, 2,
						CardEffect.IgnoreDefenses, 0 ),
			
			new Card ( CardID.ChopPlus, "+ Chop +", CardID.Chop, 2, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 12, 
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CrushPlus, "+ Crush +", CardID.Crush, 2, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 9,
						CardEffect.BreakXArmour, 2,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ManglePlus, "+ Mangle +", CardID.Mangle, 2, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 9,
						CardEffect.MultiVsUnarmoured, 2,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PiercePlus, "+ Pierce +", CardID.Pierce, 2, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 9,
						CardEffect.IgnoreArmour, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SnipePlus, "+ Snipe +", CardID.Snipe, 2, CardType.Attack, CardColor.Uncommon, 
						CardEffect.DealXDamage, 9,
						CardEffect.IgnoreSpikes, 0,
						CardEffect.Undefined, 0 ),
			
			//Uncommon Defense Cards
			new Card ( CardID.HidePlus, "+ Hide +", CardID.Hide, 1, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXHidden, 1,
						CardEffect.Undefined, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.BlockPlus, "+ Block +", CardID.Block, 0, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXEvasion, 1,
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DodgePlus, "+ Dodge +", CardID.Dodge, 0, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXEvasion, 1,
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ParryPlus, "+ Parry +", CardID.Parry, 0, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXEvasion, 1,
						CardEffect.Undefined, 0, 
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.HoldPlus, "+ Hold +", CardID.Hold, 0, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXArmour, 2,
						CardEffect.Undefined, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.FendPlus, "+ Fend +", CardID.Fend, 1, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXArmour, 3,
						CardEffect.GainXResist, 1,
						CardEffect.Undefined, 0 ),
		
			new Card ( CardID.GuardPlus, "+ Guard +", CardID.Guard, 1, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXArmour, 4,
						CardEffect.Undefined, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DefendPlus, "+ Defend +", CardID.Defend, 2, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXArmour, 5,
						CardEffect.GainXResist, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.EntrapPlus, "+ Entrap +", CardID.Entrap, 0, CardType.Defense, CardColor.Uncommon, 
						CardEffect.GainXSpikes, 1,
						CardEffect.Undefined, 0,
						CardEffect.Undefined, 0 ),
			
			//Ranged Attacks
			new Card ( CardID.AimedShot, "Aimed Shot", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 9,
						CardEffect.IgnoreEvasion, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.MultiShot, "Multi Shot", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamageToAll, 6,
						CardEffect.IgnoreSpikes, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.QuickShot, "Quick Shot", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 6,
						CardEffect.IgnoreEvasion, 0,
						CardEffect.GainXEvasion, 1 ),
			
			new Card ( CardID.SteadyShot, "Steady Shot", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 6,
						CardEffect.MultiIfHidden, 2,
						CardEffect.IgnoreEvasion, 0 ),
			
			//Melee Attacks
			new Card ( CardID.BladeFlurry, "Blade Flurry", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 6,
						CardEffect.ExtraAttacks, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DeadlyThrow, "Deadly Throw", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 9,
						CardEffect.IgnoreArmour, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.HeroicCharge, "Heroic Charge", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 9,
						CardEffect.DrawXCards, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CrushingBlow, "Crushing Blow", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 9,
						CardEffect.BreakXArmour, 2,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.KillingBlow, "Killing Blow", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 6,
						CardEffect.InstantKill, 25,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SweepingBlow, "Sweeping Blow", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamageToAll, 6,
						CardEffect.MultiVsUnarmoured, 2,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ShieldBash, "Shield Bash", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 4,
						CardEffect.ApplyXDaze, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SilentMove, "Silent Move", CardID.Undefined, 1, CardType.Attack, CardColor.Uncommon,
						CardEffect.DealXDamage, 6,
						CardEffect.MultiIfHidden, 2,
						CardEffect.IgnoreDefenses, 0 ),
			
			//Overdrive Enchants
			new Card ( CardID.FocusedCast, "Focused Cast", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.GainXFocus, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SilentCast, "Silent Cast", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.ImmuneToSilence, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DarkVision, "Dark Vision", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.AttacksIgnoreHidden, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DualWield, "Dual Wield", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.AttacksRestoreEnergy, 2,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.KeenEye, "Keen Eye", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.AttacksIgnoreSpikes, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SixthSense, "Sixth Sense", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.ImmuneToCurse, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.StrongWill, "Strong Will", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.ImmuneToFear, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.TrapMaster, "Trap Master", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.SoT_AddEntrapToHand, 1, 
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Unique Attack Cards
			new Card ( CardID.AimedShotPlus, "+ Aimed Shot +", CardID.AimedShot, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 12,
						CardEffect.IgnoreEvasion, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.MultiShotPlus, "+ Multi Shot +", CardID.MultiShot, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamageToAll, 9,
						CardEffect.IgnoreSpikes, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.QuickShotPlus, "+ Quick Shot +", CardID.QuickShot, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 9,
						CardEffect.IgnoreEvasion, 0,
						CardEffect.GainXEvasion, 1 ),
			
			new Card ( CardID.SteadyShotPlus, "+ Steady Shot +", CardID.SteadyShot, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 9,
						CardEffect.MultiIfHidden, 2,
						CardEffect.IgnoreEvasion, 0 ),
			
			new Card ( CardID.BladeFlurryPlus, "+ Blade Flurry +", CardID.BladeFlurry, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 9,
						CardEffect.ExtraAttacks, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DeadlyThrowPlus, "+ Deadly Throw +", CardID.DeadlyThrow, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 12,
						CardEffect.IgnoreArmour, 0,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.HeroicChargePlus, "+ Heroic Charge +", CardID.HeroicCharge, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 12,
						CardEffect.DrawXCards, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CrushingBlowPlus, "+ Crushing Blow +", CardID.CrushingBlow, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 9,
						CardEffect.BreakXArmour, 3,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.KillingBlowPlus, "+ Killing Blow +", CardID.KillingBlow, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 6,
						CardEffect.InstantKill, 33,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SweepingBlowPlus, "+ Sweeping Blow +", CardID.SweepingBlow, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamageToAll, 9,
						CardEffect.MultiVsUnarmoured, 2,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ShieldBashPlus, "+ Shield Bash +", CardID.ShieldBash, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 6,
						CardEffect.ApplyXDaze, 1,
						CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SilentMovePlus, "+ Silent Move +", CardID.SilentMove, 1, CardType.Attack, CardColor.Unique,
						CardEffect.DealXDamage, 9,
						CardEffect.MultiIfHidden, 2,
						CardEffect.IgnoreDefenses, 0 ),
			
			//Unique Enchants
			new Card ( CardID.FocusedCastPlus, "+ Focused Cast +", CardID.FocusedCast, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.GainXFocus, 1,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SilentCastPlus, "+ Silent Cast +", CardID.SilentCast, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.ImmuneToSilence, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DarkVisionPlus, "+ Dark Vision +", CardID.DarkVision, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.AttacksIgnoreHidden, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DualWieldPlus, "+ Dual Wield +", CardID.DualWield, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.AttacksRestoreEnergy, 2,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.KeenEyePlus, "+ Keen Eye +", CardID.KeenEye, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.AttacksIgnoreSpikes, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SixthSensePlus, "+ Sixth Sense +", CardID.SixthSense, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.ImmuneToCurse, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.StrongWillPlus, "+ Strong Will +", CardID.StrongWill, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.ImmuneToFear, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.TrapMasterPlus, "+ Trap Master +", CardID.TrapMaster, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.SoT_AddEntrapToHand, 1,
					   CardEffect.Undefined, 0 ),
			
			//Common Spells
			new Card ( CardID.CureDisease, "Cure Disease", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.ExhaustXDiseases, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurePoison, "Cure Poison", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.ExhaustXPoisons, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DispelMagic, "Dispel Magic", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.RemoveXStrength, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DivineGrace, "Divine Grace", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.EoT_GainXEvasion, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DivineMight, "Divine Might", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.GainXStrength, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DivineReach, "Divine Reach", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.SpellsIgnoreEvasion, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.HealingTouch, "Healing Touch", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.RestoreXHealth, 6,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.HealingWave, "Healing Wave", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.RestoreXHealthPE, 4,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RenewingTouch, "Renewing Touch", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.EoT_RestoreXHealth, 4,
					   CardEffect.Duration, 2,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.TurnUndead, "Turn Undead", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.InstantKillUndead, 33,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Common Enchants
			new Card ( CardID.AmplifyMagic, "Amplify Magic", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.GainXFocus, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ElectricOrb, "Electric Orb", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.DealXDamage, 6,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.EnlargeOrb, "Enlarge Orb", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.OrbSpellsHitAll, 0,
					   CardEffect.EoT_ReturnToHand, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.FlamingOrb, "Flaming Orb", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.DealXDamage, 6,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.FrozenOrb, "Frozen Orb", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.DealXDamage, 6,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Illumination, "Illumination", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.SpellsIgnoreHidden, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.MageArmour, "Mage Armour", CardID.Undefined, 1, CardType.Enchant, CardColor.Uncommon,
					   CardEffect.SoT_GainXArmour, 2,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.MirrorImage, "Mirror Image", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.GainXDecoy, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RemoveCurse, "Remove Curse", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.ExhaustXCurses, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.Telekinesis, "Telekinesis", CardID.Undefined, 0, CardType.Spell, CardColor.Uncommon,
					   CardEffect.ApplyXWound, 2, 
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Overdrive Spells
			new Card ( CardID.BanishDaemon, "Banish Daemon", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.InstantKillDaemon, 33,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.BestowCurse, "Bestow Curse", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.ApplyXAgony, 3, 
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CaptureSoul, "Capture Soul", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.DealXDamage, 6,
					   CardEffect.OK_GainXSoulGem, 1,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DemonicVisage, "Demonic Visage", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.ApplyXDaze, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.EnslaveDaemon, "Enslave Daemon", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.ApplyXCharmToDaemon, 2,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PlaneShift, "Plane Shift", CardID.Undefined, 0, CardType.Spell, CardColor.Uncommon, 
					   CardEffect.DrawXCards, 2, 
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ReleaseSoul, "Release Soul", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon, 
					   CardEffect.InstantKill, 33,
					   CardEffect.RequiresSoulGem, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SummonDaemon, "Summon Daemon", CardID.Undefined, 2, CardType.Enchant, CardColor.Uncommon, 
					   CardEffect.EoT_DealXDamage, 6, 
					   CardEffect.EoT_GainXDecoy, 1, 
					   CardEffect.Duration, 2 ),
			
			new Card ( CardID.VenomousOrb, "Venomous Orb", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.DealXDamage, 6,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.VirulentOrb, "Virulent Orb", CardID.Undefined, 1, CardType.Spell, CardColor.Uncommon,
					   CardEffect.DealXDamage, 6,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Unique Spells
			new Card ( CardID.CureDiseasePlus, "+ Cure Disease +", CardID.CureDisease, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.ExhaustXDiseases, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CurePoisonPlus, "+ Cure Poison +", CardID.CurePoison, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.ExhaustXPoisons, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DispelMagicPlus, "+ Dispel Magic +", CardID.DispelMagic, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.RemoveXStrength, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DivineGracePlus, "+ Divine Grace +", CardID.DivineGrace, 0, CardType.Enchant, CardColor.Unique,
					   CardEffect.EoT_GainXEvasion, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DivineMightPlus, "+ Divine Might +", CardID.DivineMight, 0, CardType.Enchant, CardColor.Unique,
					   CardEffect.GainXStrength, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DivineReachPlus, "+ Divine Reach +", CardID.DivineReach, 0, CardType.Enchant, CardColor.Unique,
					   CardEffect.SpellsIgnoreEvasion, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.HealingTouchPlus, "+ Healing Touch +", CardID.HealingTouch, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.RestoreXHealth, 9,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.HealingWavePlus, "+ Healing Wave +", CardID.HealingWave, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.RestoreXHealthPE, 6,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RenewingTouchPlus, "+ Renewing Touch +", CardID.RenewingTouch, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.EoT_RestoreXHealth, 4,
					   CardEffect.Duration, 3,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.TurnUndeadPlus, "+ Turn Undead +", CardID.TurnUndead, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.InstantKillUndead, 50,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Common Enchants
			new Card ( CardID.AmplifyMagicPlus, "+ Amplify Magic +", CardID.AmplifyMagic, 0, CardType.Enchant, CardColor.Unique,
					   CardEffect.GainXFocus, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ElectricOrbPlus, "+ Electric Orb +", CardID.ElectricOrb, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.DealXDamage, 6,
					   CardEffect.ApplyXDaze, 1,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.EnlargeOrbPlus, "+ Enlarge Orb +", CardID.EnlargeOrb, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.OrbSpellsHitAll, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.FlamingOrbPlus, "+ Flaming Orb +", CardID.FlamingOrb, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.DealXDamage, 6,
					   CardEffect.ApplyXBurn, 1,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.FrozenOrbPlus, "+ Frozen Orb +", CardID.FrozenOrb, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.DealXDamage, 9,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.IlluminationPlus, "+ Illumination +", CardID.Illumination, 0, CardType.Enchant, CardColor.Unique,
					   CardEffect.SpellsIgnoreHidden, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.MageArmourPlus, "+ Mage Armour +", CardID.MageArmour, 1, CardType.Enchant, CardColor.Unique,
					   CardEffect.SoT_GainXArmour, 3,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.MirrorImagePlus, "+ Mirror Image +", CardID.MirrorImage, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.GainXDecoy, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RemoveCursePlus, "+ Remove Curse +", CardID.RemoveCurse, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.ExhaustXCurses, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.TelekinesisPlus, "+ Telekinesis +", CardID.Telekinesis, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.ApplyXWound, 3,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Overdrive Spells
			new Card ( CardID.BanishDaemonPlus, "+ Banish Daemon +", CardID.BanishDaemon, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.InstantKillDaemon, 50,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.BestowCursePlus, "+ Bestow Curse +", CardID.BestowCurse, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.ApplyXAgony, 5,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.CaptureSoulPlus, "+ Capture Soul +", CardID.CaptureSoul, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.DealXDamage, 9,
					   CardEffect.OK_GainXSoulGem, 1,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.DemonicVisagePlus, "+ Demonic Visage +", CardID.DemonicVisage, 0, CardType.Spell, CardColor.Unique,
					   CardEffect.ApplyXDaze, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.EnslaveDaemonPlus, "+ Enslave Daemon +", CardID.EnslaveDaemon, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.ApplyXCharmToDaemon, 3,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PlaneShiftPlus, "+ Plane Shift +", CardID.PlaneShift, 0, CardType.Spell, CardColor.Unique, 
					   CardEffect.DrawXCards, 3,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ReleaseSoulPlus, "+ Release Soul +", CardID.ReleaseSoul, 1, CardType.Spell, CardColor.Unique, 
					   CardEffect.InstantKill, 50,
					   CardEffect.RequiresSoulGem, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.SummonDaemonPlus, "+ Summon Daemon +", CardID.SummonDaemon, 2, CardType.Enchant, CardColor.Unique, 
					   CardEffect.EoT_DealXDamage, 6,
					   CardEffect.EoT_GainXDecoy, 1,
					   CardEffect.Duration, 3 ),
			
			new Card ( CardID.VenomousOrbPlus, "+ Venomous Orb +", CardID.VenomousOrb, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.DealXDamage, 6,
					   CardEffect.ApplyXWound, 1,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.VirulentOrbPlus, "+ Virulent Orb +", CardID.VirulentOrb, 1, CardType.Spell, CardColor.Unique,
					   CardEffect.DealXDamage, 6,
					   CardEffect.ApplyXWound, 1,
					   CardEffect.Undefined, 0 ),
			
			//Uncommon Amulets
			new Card ( CardID.AmuletOfFireWard, "Amulet of Fire Ward", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.ImmuneToBurn, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfFrostWard, "Amulet of Frost Ward", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.ImmuneToChill, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfShockWard, "Amulet of Shock Ward", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.ImmuneToShock, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfProtection, "Amulet of Protection", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.ImmuneToStun, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfDomination, "Amulet of Domination", CardID.Undefined, 2, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.ApplyCharmOnAttack, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfFreeAction, "Amulet of Free Action", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.SoT_DrawXCards, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfNineLives, "Amulet of Nine Lives", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.OD_RestoreXHealth, 33,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfRadiance, "Amulet of Radiance", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.EoT_DealXDamageToAll, 3,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfReflection, "Amulet of Reflection", CardID.Undefined, 1, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.ReflectXDamage, 33,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfSevenKeys, "Amulet of Seven Keys", CardID.Undefined, 2, CardType.Amulet, CardColor.Uncommon,
					   CardEffect.EoT_GainXHidden, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Unique Amulets
			new Card ( CardID.AmuletOfFireWardPlus, "+ Amulet of Fire Ward +", CardID.AmuletOfFireWard, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.ImmuneToBurn, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfFrostWardPlus, "+ Amulet of Frost Ward +", CardID.AmuletOfFrostWard, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.ImmuneToChill, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfShockWardPlus, "+ Amulet of Shock Ward +", CardID.AmuletOfShockWard, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.ImmuneToShock, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfProtectionPlus, "+ Amulet of Protection +", CardID.AmuletOfProtection, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.Innate, 0,
					   CardEffect.ImmuneToStun, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfDominationPlus, "+ Amulet of Domination +", CardID.AmuletOfDomination, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.ApplyCharmOnAttack, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfFreeActionPlus, "+ Amulet of Free Action +", CardID.AmuletOfFreeAction, 0, CardType.Amulet, CardColor.Unique,
					   CardEffect.SoT_DrawXCards, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfNineLivesPlus, "+ Amulet of Nine Lives +", CardID.AmuletOfNineLives, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.OD_RestoreXHealth, 50,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfRadiancePlus, "+ Amulet of Radiance +", CardID.AmuletOfRadiance, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.EoT_DealXDamageToAll, 5,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfReflectionPlus, "+ Amulet of Reflection +", CardID.AmuletOfReflection, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.ReflectXDamage, 50,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfSevenKeysPlus, "+ Amulet of Seven Keys +", CardID.AmuletOfSevenKeys, 1, CardType.Amulet, CardColor.Unique,
					   CardEffect.EoT_GainXHidden, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Uncommon Rings
			new Card ( CardID.RingOfBloodlust, "Ring of Bloodlust", CardID.Undefined, 1, CardType.Ring, CardColor.Uncommon,
					   CardEffect.RestoreXHealthOnAttack, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfElements, "Ring of Elements", CardID.Undefined, 2, CardType.Ring, CardColor.Uncommon,
					   CardEffect.ImmuneToBurn, 0,
					   CardEffect.ImmuneToChill, 0,
					   CardEffect.ImmuneToShock, 0 ),
			
			new Card ( CardID.RingOfEvasion, "Ring of Evasion", CardID.Undefined, 1, CardType.Ring, CardColor.Uncommon,
					   CardEffect.EoT_GainXEvasion, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfFamiliar, "Ring of Familiar", CardID.Undefined, 2, CardType.Ring, CardColor.Uncommon,
					   CardEffect.EoT_DealXDamage, 6,
					   CardEffect.EoT_GainXDecoy, 1,
					   CardEffect.Duration, 2 ),
			
			new Card ( CardID.RingOfFortitude, "Ring of Fortitude", CardID.Undefined, 1, CardType.Ring, CardColor.Uncommon,
					   CardEffect.GainXHealth, 10,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfHaste, "Ring of Haste", CardID.Undefined, 1, CardType.Ring, CardColor.Uncommon,
					   CardEffect.SoT_DrawXCards, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfImmunity, "Ring of Immunity", CardID.Undefined, 2, CardType.Ring, CardColor.Uncommon,
					   CardEffect.ImmuneToCurse, 0,
					   CardEffect.ImmuneToPoison, 0,
					   CardEffect.ImmuneToDisease, 0 ),
			
			new Card ( CardID.RingOfOutcasts, "Ring of Outcasts", CardID.Undefined, 1, CardType.Ring, CardColor.Uncommon,
					   CardEffect.GainXEnergy, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfShielding, "Ring of Shielding", CardID.Undefined, 1, CardType.Ring, CardColor.Uncommon,
					   CardEffect.EoT_RestoreXHealthPE, 3,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfUnderdog, "Ring of Underdog", CardID.Undefined, 1, CardType.Ring, CardColor.Uncommon,
					   CardEffect.EoT_GainUpToXArmour, 3,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Unique Rings
			new Card ( CardID.RingOfBloodlustPlus, "+ Ring of Bloodlust +", CardID.RingOfBloodlust, 1, CardType.Ring, CardColor.Unique,
					   CardEffect.RestoreXHealthOnAttack, 2,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfElementsPlus, "+ Ring of Elements +", CardID.RingOfElements, 1, CardType.Ring, CardColor.Unique,
					   CardEffect.ImmuneToBurn, 0,
					   CardEffect.ImmuneToChill, 0,
					   CardEffect.ImmuneToShock, 0 ),
			
			new Card ( CardID.RingOfEvasionPlus, "+ Ring of Evasion +", CardID.RingOfEvasion, 0, CardType.Ring, CardColor.Unique,
					   CardEffect.EoT_GainXEvasion, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfFamiliarPlus, "+ Ring of Familiar +", CardID.RingOfFamiliar, 2, CardType.Ring, CardColor.Unique,
					   CardEffect.EoT_DealXDamage, 6,
					   CardEffect.EoT_GainXDecoy, 1,
					   CardEffect.Duration, 3 ),
			
			new Card ( CardID.RingOfFortitudePlus, "+ Ring of Fortitude +", CardID.RingOfFortitude, 1, CardType.Ring, CardColor.Unique,
					   CardEffect.GainXHealth, 15,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfHastePlus, "+ Ring of Haste +", CardID.RingOfHaste, 0, CardType.Ring, CardColor.Unique,
					   CardEffect.SoT_DrawXCards, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfImmunityPlus, "+ Ring of Immunity +", CardID.RingOfImmunity, 1, CardType.Ring, CardColor.Unique,
					   CardEffect.ImmuneToCurse, 0,
					   CardEffect.ImmuneToPoison, 0,
					   CardEffect.ImmuneToDisease, 0 ),
			
			new Card ( CardID.RingOfOutcastsPlus, "+ Ring of Outcasts +", CardID.RingOfOutcasts, 1, CardType.Ring, CardColor.Unique,
					   CardEffect.GainXEnergy, 1,
					   CardEffect.GainXStrength, 1,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfShieldingPlus, "+ Ring of Shielding +", CardID.RingOfShielding, 1, CardType.Ring, CardColor.Unique,
					   CardEffect.EoT_RestoreXHealthPE, 5,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfUnderdogPlus, "+ Ring of Underdog +", CardID.RingOfUnderdog, 2, CardType.Ring, CardColor.Unique,
					   CardEffect.EoT_GainUpToXArmour, 5,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			//Common Items
			new Card ( CardID.PotionOfAntidote, "Potion of Antidote", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.ExhaustXPoisons, 0,
					   CardEffect.ExhaustXDiseases, 0,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.PotionOfBurning, "Potion of Burning", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.DealXDamage, 6,
					   CardEffect.ApplyXBurn, 2,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.PotionOfCharming, "Potion of Charming", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.ApplyXCharm, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfConfusion, "Potion of Confusion", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.ApplyXDaze, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfEnergy, "Potion of Energy", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.RestoreXEnergy, 2,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfHealing, "Potion of Healing", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.RestoreXHealth, 12,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfHolyWater, "Potion of Holy Water", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.InstantKillHolyWater, 25,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfSickness, "Potion of Sickness", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.ApplyXWound, 3,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfStrength, "Potion of Strength", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.GainXStrength, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfSwiftness, "Potion of Swiftness", CardID.Undefined, 0, CardType.Item, CardColor.Common,
					   CardEffect.DrawXCards, 3,
					   CardEffect.DiscardX, 1,
					   CardEffect.Exhaust, 0 ),
			
			//Uncommon Items
			new Card ( CardID.PotionOfAntidotePlus, "+ Potion of Antidote +", CardID.PotionOfAntidote, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.ExhaustXPoisons, 0,
					   CardEffect.ExhaustXDiseases, 0,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.PotionOfBurningPlus, "+ Potion of Burning +", CardID.PotionOfBurning, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.DealXDamage, 6,
					   CardEffect.ApplyXBurn, 3,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.PotionOfCharmingPlus, "+ Potion of Charming +", CardID.PotionOfCharming, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.ApplyXCharm, 2,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfConfusionPlus, "+ Potion of Confusion +", CardID.PotionOfConfusion, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.ApplyXDaze, 2,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfEnergyPlus, "+ Potion of Energy +", CardID.PotionOfEnergy, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.RestoreXEnergy, 3,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfHealingPlus, "+ Potion of Healing +", CardID.PotionOfHealing, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.RestoreXHealth, 18,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfHolyWaterPlus, "+ Potion of Holy Water +", CardID.PotionOfHolyWater, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.InstantKillHolyWater, 33,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfSicknessPlus, "+ Potion of Sickness +", CardID.PotionOfSickness, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.ApplyXWoundToAll, 3,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfStrengthPlus, "+ Potion of Strength +", CardID.PotionOfStrength, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.GainXStrength, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfSwiftnessPlus, "+ Potion of Swiftness +", CardID.PotionOfSwiftness, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.DrawXCards, 3,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfBanishment, "Scroll of Banishment", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.InstantKillDaemons, 33,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfBlessing, "Scroll of Blessing", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.ExhaustXCurses, 0,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfDispel, "Scroll of Dispel", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.RemoveXPowerUp, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfDistraction, "Scroll of Distraction", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.GainXDecoy, 2,
					   CardEffect.GainXHidden, 1,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.ScrollOfEnchanting, "Scroll of Enchanting", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.UpgradeXCards, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfGimmiedat, "Scroll of Gimmiedat", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.StealEnemyAction, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfKnowledge, "Scroll of Knowledge", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.PeekXCards, 3,
					   CardEffect.DrawXCards, 2,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.ScrollOfPolymorph, "Scroll of Polymorph", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.ApplyXMorph, 2, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfSummoning, "Scroll of Summoning", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.DealXDamage, 12, 
					   CardEffect.GainXDecoy, 1,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.ScrollOfTurning, "Scroll of Turning", CardID.Undefined, 1, CardType.Item, CardColor.Common,
					   CardEffect.InstantKillUndeads, 33, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			//Uncommon Items
			new Card ( CardID.ScrollOfBanishmentPlus, "+ Scroll of Banishment +", CardID.ScrollOfBanishment, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.InstantKillDaemons, 50,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfBlessingPlus, "+ Scroll of Blessing +", CardID.ScrollOfBlessing, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.ExhaustXCurses, 0,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfDispelPlus, "+ Scroll of Dispel +", CardID.ScrollOfDispel, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.RemoveXPowerUp, 0,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfDistractionPlus, "+ Scroll of Distraction +", CardID.ScrollOfDistraction, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.GainXDecoy, 2,
					   CardEffect.GainXHidden, 1,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.ScrollOfEnchantingPlus, "+ Scroll of Enchanting +", CardID.ScrollOfEnchanting, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.UpgradeXCards, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfGimmiedatPlus, "+ Scroll of Gimmiedat +", CardID.ScrollOfGimmiedat, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.StealEnemyAction, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfKnowledgePlus, "+ Scroll of Knowledge +", CardID.ScrollOfKnowledge, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.PeekXCards, 3,
					   CardEffect.DrawXCards, 2,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.ScrollOfPolymorphPlus, "+ Scroll of Polymorph +", CardID.ScrollOfPolymorph, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.ApplyXMorph, 3, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfSummoningPlus, "+ Scroll of Summoning +", CardID.ScrollOfSummoning, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.DealXDamage, 12, 
					   CardEffect.GainXDecoy, 1,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.ScrollOfTurningPlus, "+ Scroll of Turning +", CardID.ScrollOfTurning, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.InstantKillUndeads, 50, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			//Common Wands
			new Card ( CardID.WandOfBaffling, "Wand of Baffling", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.ApplyXCharmToAll, 1,
					   CardEffect.GainXHidden, 2,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfBlizzard, "Wand of Blizzard", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.DealXDamageToAll, 10,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfChanneling, "Wand of Channeling", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.ReduceCardCostsByX, 1, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfInferno, "Wand of Inferno", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.DealXDamageToAll, 6,
					   CardEffect.ApplyXBurnToAll, 2,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfMaelstrom, "Wand of Maelstrom", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.InstantKillAll, 25,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfScripting, "Wand of Scripting", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.CopyXCards, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfShifting, "Wand of Shifting", CardID.Undefined, 0, CardType.Item, CardColor.Uncommon,
					   CardEffect.DrawXCards, 3,
					   CardEffect.RestoreXEnergy, 1,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfTempest, "Wand of Tempest", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.DealXDamageToAll, 6,
					   CardEffect.ApplyXDazeToAll, 1,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfTorture, "Wand of Torture", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.DealDamageEqualToX, 25,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfWonders, "Wand of Wonders", CardID.Undefined, 1, CardType.Item, CardColor.Uncommon,
					   CardEffect.ShuffleAllCards, 0, 
					   CardEffect.DrawXCards, 5,
					   CardEffect.Exhaust, 0 ),
			
			//Unique Wands
			new Card ( CardID.WandOfBafflingPlus, "+ Wand of Baffling +", CardID.WandOfBaffling, 0, CardType.Item, CardColor.Unique,
					   CardEffect.ApplyXCharmToAll, 1,
					   CardEffect.GainXHidden, 2,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfBlizzardPlus, "+ Wand of Blizzard +", CardID.WandOfBlizzard, 1, CardType.Item, CardColor.Unique,
					   CardEffect.DealXDamageToAll, 15,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfChannelingPlus, "+ Wand of Channeling +", CardID.WandOfChanneling, 0, CardType.Item, CardColor.Unique,
					   CardEffect.ReduceCardCostsByX, 0,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfInfernoPlus, "+ Wand of Inferno +", CardID.WandOfInferno, 1, CardType.Item, CardColor.Unique,
					   CardEffect.DealXDamageToAll, 9,
					   CardEffect.ApplyXBurnToAll, 3,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfMaelstromPlus, "+ Wand of Maelstrom +", CardID.WandOfMaelstrom, 1, CardType.Item, CardColor.Unique,
					   CardEffect.InstantKillAll, 33,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfScriptingPlus, "+ Wand of Scripting +", CardID.WandOfScripting, 1, CardType.Item, CardColor.Unique,
					   CardEffect.CopyAndUpgradeXCards, 1,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfShiftingPlus, "+ Wand of Shifting +", CardID.WandOfShifting, 0, CardType.Item, CardColor.Unique,
					   CardEffect.DrawXCards, 3,
					   CardEffect.RestoreXEnergy, 2,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfTempestPlus, "+ Wand of Tempest +", CardID.WandOfTempest, 1, CardType.Item, CardColor.Unique,
					   CardEffect.DealXDamageToAll, 9,
					   CardEffect.ApplyXDazeToAll, 1,
					   CardEffect.Exhaust, 0 ),
			
			new Card ( CardID.WandOfTorturePlus, "+ Wand of Torture +", CardID.WandOfTorture, 1, CardType.Item, CardColor.Unique,
					   CardEffect.DealDamageEqualToX, 33,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfWondersPlus, "+ Wand of Wonders +", CardID.WandOfWonders, 0, CardType.Item, CardColor.Unique,
					   CardEffect.ShuffleAllCards, 0, 
					   CardEffect.DrawXCards, 5,
					   CardEffect.Exhaust, 0 ),
			
			//Legendary Cards
			new Card ( CardID.AltrensKiss, "Altren's Kiss", CardID.Undefined, 1, CardType.Attack, CardColor.Legendary,
					   CardEffect.DealXDamage, 12,
					   CardEffect.IgnoreArmour, 0,
					   CardEffect.IgnoreEvasion, 0 ),
			
			new Card ( CardID.RoyalArmour, "Royal Armour", CardID.Undefined, 1, CardType.Defense, CardColor.Legendary,
					   CardEffect.GainXArmour, 5,
					   CardEffect.GainXEvasion, 1,
					   CardEffect.GainXResist, 1 ),
			
			new Card ( CardID.UnholyPower, "Unholy Power", CardID.Undefined, 1, CardType.Enchant, CardColor.Legendary,
					   CardEffect.GainXPowerUp, 1,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.AmuletOfWiser, "Amulet of Wiser", CardID.Undefined, 1, CardType.Amulet, CardColor.Legendary,
					   CardEffect.IgnoreUnplayable, 0,
					   CardEffect.Undefined, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.RingOfEbbin, "Ring of Ebbin", CardID.Undefined, 1, CardType.Ring, CardColor.Legendary,
					   CardEffect.GainXEnergy, 1,
					   CardEffect.GainXStrength, 1,
					   CardEffect.EoT_GainXHidden, 1 ),
			
			new Card ( CardID.AltarasBlast, "Altara's Blast", CardID.Undefined, 1, CardType.Spell, CardColor.Legendary,
					   CardEffect.DealXDamageToAll, 12,
					   CardEffect.IgnoreEvasion, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.PotionOfFubar, "Potion of Fubar", CardID.Undefined, 0, CardType.Item, CardColor.Legendary,
					   CardEffect.RestoreXHealth, 60,
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.ScrollOfEnder, "Scroll of Ender", CardID.Undefined, 0, CardType.Item, CardColor.Legendary,
					   CardEffect.TakeAnotherTurn, 0, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.WandOfArming, "Wand of Arming", CardID.Undefined, 1, CardType.Item, CardColor.Legendary,
					   CardEffect.UpgradeAllCards, 0, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 ),
			
			new Card ( CardID.TheEqualizer, "The Equalizer", CardID.Undefined, 1, CardType.Item, CardColor.Legendary,
					   CardEffect.InstantKill, 0, 
					   CardEffect.Exhaust, 0,
					   CardEffect.Undefined, 0 )
		};
		
		/// <summary>
		/// Returns the catalogue entry itself, not a new Card, so every caller asking for the same
		/// id gets the one instance stored in CARDS; createCard is the method that builds a
		/// separate object. Nothing checks that the entry found really carries the requested id: if
		/// the table order drifted from the enum, a wrong card would come back without any error.
		/// </summary>
		public static Card getCard ( CardID id ) {
			// The cast takes the enum's underlying integer directly; a value that is negative or
			// not less than CARDS.Length makes the array access throw IndexOutOfRangeException.
			return CARDS[ (int)id ];
		}
		
		/// <summary>
		/// Despite its name, this finds the card that lists id as its prerequisite, which is the
		/// upgraded form of id. getPrereq(CardID.Hack) walks the table and stops at "+ Hack +",
		/// whose third constructor argument is CardID.Hack. The first match in table order wins.
		/// Any card that no entry names as prerequisite, such as every "+ ... +" card, yields null.
		/// Like getCard, a match is the shared catalogue instance, not a new object.
		/// </summary>
		public static Card getPrereq ( CardID id ) {
			// Undefined is excluded up front because every base card stores CardID.Undefined as
			// its prerequisite. Without this guard the search would return CARDS[0], Curse of
			// Agony, the first entry carrying that value.
			if ( id != CardID.Undefined ) {
				// A linear scan of the whole catalogue on each call; no mapping from base card to
				// upgrade is kept, so the cost grows with the table length.
				for ( int ii = 0; ii < CARDS.Length; ii++ ) {
					// Compares each entry's stored prerequisite against id, not the entry's own
					// id; this is what turns the lookup from a base card into its upgrade.
					if ( CARDS[ii].getPrereq() == id ) {
						return CARDS[ii];
					}
				}
			}
			// Reached both for Undefined and for any id that no entry upgrades from, so callers
			// must be ready for null.
			return null;
		}
		
		/// <summary>
		/// Builds a new Card from the catalogue entry through Card's single-argument constructor,
		/// so the caller gets an object distinct from the stored template. The same bounds rule as
		/// getCard applies: an id outside the array throws IndexOutOfRangeException.
		/// getGimmiedatCard uses this method for every card it hands out.
		/// </summary>
		public static Card createCard ( CardID id ) {
			return new Card( CARDS[ (int)id ] );
		}
		
		/// <summary>
		/// Maps index 0 to 9 onto the ten curse entries at CARDS positions 0 to 9, in table order
		/// from Curse of Agony to Curse of Wrath, each returned as a new Card. Any other index,
		/// negative or too large, picks one at random. createCurse(-1) calls
		/// createCurse(RNG.random(10)), and that nested call returns directly whenever the random
		/// value falls within 0 to 9.
		/// </summary>
		public static Card createCurse ( int index ) {
			switch ( index ) {
				// These are literal array positions, not CardID values, so they stay correct only
				// while the ten curses remain the first ten entries of CARDS.
				case 0 : return new Card( CARDS[ 0 ] );
				case 1 : return new Card( CARDS[ 1 ] );
				case 2 : return new Card( CARDS[ 2 ] );
				case 3 : return new Card( CARDS[ 3 ] );
				case 4 : return new Card( CARDS[ 4 ] );
				case 5 : return new Card( CARDS[ 5 ] );
				case 6 : return new Card( CARDS[ 6 ] );
				case 7 : return new Card( CARDS[ 7 ] );
				case 8 : return new Card( CARDS[ 8 ] );
				case 9 : return new Card( CARDS[ 9 ] );
				// The recursion goes deeper only if RNG.random(10) returns something outside 0 to
				// 9; an in-range result ends it after one extra call.
				default: return createCurse( RNG.random ( 10 ) );
			}
		}
		
		/// <summary>
		/// Same scheme as createCurse for the eleven poison entries at CARDS positions 10 to 20.
		/// The position is always the index plus 10: index 0 gives Blinding Poison at position 10,
		/// and index 10 gives Slowing Poison at position 20.
		/// </summary>
		public static Card createPoison ( int index ) {
			switch ( index ) {
				// Poison positions begin right after the ten curses. An extra curse inserted
				// before them would shift every poison, and every disease and effect position
				// after them, without any compiler error.
				case 0 : return new Card( CARDS[ 10 ] );
				case 1 : return new Card( CARDS[ 11 ] );
				case 2 : return new Card( CARDS[ 12 ] );
				case 3 : return new Card( CARDS[ 13 ] );
				case 4 : return new Card( CARDS[ 14 ] );
				case 5 : return new Card( CARDS[ 15 ] );
				case 6 : return new Card( CARDS[ 16 ] );
				case 7 : return new Card( CARDS[ 17 ] );
				case 8 : return new Card( CARDS[ 18 ] );
				case 9 : return new Card( CARDS[ 19 ] );
				case 10: return new Card( CARDS[ 20 ] );
				// The random range is 11, not 10, so that index 10, Slowing Poison, can also be
				// drawn; a smaller range would leave the last poison unreachable by a random pick.
				default: return createPoison( RNG.random ( 11 ) );
			}
		}
		
		/// <summary>
		/// Explicit indices 0 to 8 map onto the nine disease entries at positions 21 to 29, index
		/// plus 21, including index 4, Dungeon Fever at position 25. Any other index falls out of
		/// the first switch, which has no default, and goes on to the random pick below.
		/// </summary>
		public static Card createDisease ( int index ) {
			switch ( index ) {
				// Index 0 gives Aching Muscle at position 21 and index 8 gives Rotting Flesh at
				// position 29.
				case 0 : return new Card( CARDS[ 21 ] );
				case 1 : return new Card( CARDS[ 22 ] );
				case 2 : return new Card( CARDS[ 23 ] );
				case 3 : return new Card( CARDS[ 24 ] );
				// Index 4 is the only way this method returns Dungeon Fever.
				case 4 : return new Card( CARDS[ 25 ] );
				case 5 : return new Card( CARDS[ 26 ] );
				case 6 : return new Card( CARDS[ 27 ] );
				case 7 : return new Card( CARDS[ 28 ] );
				case 8 : return new Card( CARDS[ 29 ] );
			}
			
			//Random pick leaves out Dungeon Fever
			switch ( RNG.random ( 8 ) ) {
				// The random table skips position 25, so from case 4 on, the offset from value to
				// position becomes 22. A random 4 gives Itching Groin at 26, and a random 7 gives
				// Rotting Flesh at 29. Eight values cover the eight remaining diseases.
				case 0 : return new Card( CARDS[ 21 ] );
				case 1 : return new Card( CARDS[ 22 ] );
				case 2 : return new Card( CARDS[ 23 ] );
				case 3 : return new Card( CARDS[ 24 ] );
				case 4 : return new Card( CARDS[ 26 ] );
				case 5 : return new Card( CARDS[ 27 ] );
				case 6 : return new Card( CARDS[ 28 ] );
				case 7 : return new Card( CARDS[ 29 ] );
				// Unlike the curse, poison and effect factories, this branch does not retry. A
				// random value outside 0 to 7 returns null instead of a card.
				default: return null;
			}
		}
		
		/// <summary>
		/// Handles the eleven status-effect cards at positions 30 to 40, index plus 30, from Burn
		/// to Wound; for example, index 6 returns a new Sleep card from position 36. Out-of-range
		/// indices draw again through RNG.random(11), the same retry as createPoison.
		/// </summary>
		public static Card createEffect ( int index ) {
			switch ( index ) {
				case 0 : return new Card( CARDS[ 30 ] );
				case 1 : return new Card( CARDS[ 31 ] );
				case 2 : return new Card( CARDS[ 32 ] );
				case 3 : return new Card( CARDS[ 33 ] );
				case 4 : return new Card( CARDS[ 34 ] );
				case 5 : return new Card( CARDS[ 35 ] );
				case 6 : return new Card( CARDS[ 36 ] );
				case 7 : return new Card( CARDS[ 37 ] );
				case 8 : return new Card( CARDS[ 38 ] );
				case 9 : return new Card( CARDS[ 39 ] );
				case 10: return new Card( CARDS[ 40 ] );
				// Eleven values, so every effect from Burn (0) to Wound (10) can come out of a
				// random draw.
				default: return createEffect ( RNG.random ( 11 ) );
			}
		}
		
		/// <summary>
		/// Collects every catalogue entry whose colour equals the argument, then returns one chosen
		/// by RNG.random(Count). With CardColor.Legendary the list holds the ten legendary cards.
		/// With CardColor.Status it holds exactly the 41 entries at positions 0 to 40, so any
		/// curse, poison, disease or effect card can come back. The result is the shared catalogue
		/// instance, not a new Card.
		/// </summary>
		public static Card getRandomCard ( CardColor color ) {
			// A fresh list is built on every call; the filtered result is never cached, so each
			// call scans the whole catalogue.
			List<Card> cards = new List<Card>();
			for ( int ii = 0; ii < CARDS.Length; ii++ ) {
				// Only the colour is compared, so base cards and upgrades of the same colour mix
				// freely. CardColor.Uncommon includes base cards such as Aimed Shot alongside
				// upgrades such as "+ Hack +" and "+ Potion of Healing +".
				if ( CARDS[ii].getColor() == color ) {
					cards.Add( CARDS[ii] );
				}
			}
			
			// Guarding on Count avoids calling RNG.random(0) and indexing an empty list when no
			// entry has that colour.
			if ( cards.Count > 0 ) {
				// The random value is used as the list index; it must lie within 0 to Count - 1,
				// otherwise the List indexer throws ArgumentOutOfRangeException.
				return cards[ RNG.random( cards.Count ) ];
			}
			// Returned when no catalogue entry has the requested colour, so callers must be ready
			// for null.
			return null;
		}
		
		//--------------------------------------------------------------------------------
		
		public static Intent SLEEP = new Intent( CardID.Undefined, IntentIcon.MissTurn, 0, 0, 0 );
		/// <summary>
		/// The seven-argument Intent form adds a StatusEffect and an amount to the card id, icon
		/// and three integers of the short form. DODGE names the Dodge card and carries Evasion
		/// with amount 1, the same value the Dodge card passes with GainXEvasion.
		/// </summary>
		public static Intent DODGE = new Intent( CardID.Dodge, IntentIcon.Unknown, 0, 0, 0, StatusEffect.Evasion, 1 );
		/// <summary>
		/// HOLD, FEND, GUARD and DEFEND put 2, 3, 4 and 5 in the last integer slot, the same values
		/// the Hold, Fend, Guard and Defend cards pass with GainXArmour. All of them show
		/// IntentIcon.Unknown.
		/// </summary>
		public static Intent HOLD = new Intent( CardID.Hold, IntentIcon.Unknown, 0, 0, 2 );
		public static Intent FEND = new Intent( CardID.Fend, IntentIcon.Unknown, 0, 0, 3 );
		/// <summary>
		/// The FEND_E_ and FEND_S_ variants keep Fend's 3 and add Evasion or Spikes, with the
		/// amount given by the suffix digit, so FEND_S_3 carries Spikes 3. Each is a single shared
		/// object: createIntents puts the same instance into several NPC lists, so anything done to
		/// one of them is seen by every list that holds it.
		/// </summary>
		public static Intent FEND_E_1 = new Intent( CardID.Fend, IntentIcon.Unknown, 0, 0, 3, StatusEffect.Evasion, 1 );
		public static Intent FEND_E_2 = new Intent( CardID.Fend, IntentIcon.Unknown, 0, 0, 3, StatusEffect.Evasion, 2 );
		public static Intent FEND_S_1 = new Intent( CardID.Fend, IntentIcon.Unknown, 0, 0, 3, StatusEffect.Spikes, 1 );
		public static Intent FEND_S_2 = new Intent( CardID.Fend, IntentIcon.Unknown, 0, 0, 3, StatusEffect.Spikes, 2 );
		public static Intent FEND_S_3 = new Intent( CardID.Fend, IntentIcon.Unknown, 0, 0, 3, StatusEffect.Spikes, 3 );
		/// <summary>
		/// FEND_STR names the Divine Might card and pairs Strength 1, matching that card's
		/// GainXStrength 1, with Fend's 3 in the last slot. DEFEND_STR below does the same with
		/// Defend's 5.
		/// </summary>
		public static Intent FEND_STR = new Intent( CardID.DivineMight, IntentIcon.Unknown, 0, 0, 3, StatusEffect.Strength, 1 );
		/// <summary>
		/// FEND_PWR and DEFEND_PWR differ from the plain fends by showing IntentIcon.Special. They
		/// name Unholy Power and carry PowerUp 1, the amount that card's GainXPowerUp passes.
		/// </summary>
		public static Intent FEND_PWR = new Intent( CardID.UnholyPower, IntentIcon.Special, 0, 0, 3, StatusEffect.PowerUp, 1 );
		/// <summary>
		/// FEND_SUM names Summon Daemon, shows the Special icon and carries StatusEffect.Summon
		/// with amount 2. Among the lists createIntents builds, only Bebe's contains it, twice.
		/// </summary>
		public static Intent FEND_SUM = new Intent( CardID.SummonDaemon, IntentIcon.Special, 0, 0, 3, StatusEffect.Summon, 2 );
		
		/// <summary>
		/// GUARD holds 4 in the last slot, the value the Guard card passes with GainXArmour, and
		/// has no status part.
		/// </summary>
		public static Intent GUARD = new Intent( CardID.Guard, IntentIcon.Unknown, 0, 0, 4 );
		/// <summary>
		/// DEFEND_E_2 and DEFEND_R_2 combine Defend's 5 with Evasion 2 or Resist 2 respectively.
		/// </summary>
		public static Intent DEFEND_E_2 = new Intent( CardID.Defend, IntentIcon.Unknown, 0, 0, 5, StatusEffect.Evasion, 2 );
		public static Intent DEFEND_R_2 = new Intent( CardID.Defend, IntentIcon.Unknown, 0, 0, 5, StatusEffect.Resist, 2 );
		public static Intent DEFEND_STR = new Intent( CardID.DivineMight, IntentIcon.Unknown, 0, 0, 5, StatusEffect.Strength, 1 );
		public static Intent DEFEND_PWR = new Intent( CardID.UnholyPower, IntentIcon.Special, 0, 0, 5, StatusEffect.PowerUp, 1 );
		
		/// <summary>
		/// From here on, the offensive intents put their number in the first integer slot and come
		/// in 6 and 9 forms, the two values getGimmiedatCard switches on. ATTACK_6 and ATTACK_9
		/// name no card (CardID.Undefined), so getGimmiedatCard can turn them into a card only
		/// through its damage check.
		/// </summary>
		public static Intent ATTACK_6 = new Intent( CardID.Undefined, IntentIcon.Attack, 6, 0, 0 );
		public static Intent ATTACK_9 = new Intent( CardID.Undefined, IntentIcon.Attack, 9, 0, 0 );
		/// <summary>
		/// CURSE_6 and CURSE_9 name Curse of Agony, while CURSE_R pairs the curse icon with
		/// CardID.Undefined instead of a specific card. The POISON_ and DISEASE_ groups below
		/// follow the same pattern of two named forms plus an _R form.
		/// </summary>
		public static Intent CURSE_6 = new Intent( CardID.CurseOfAgony, IntentIcon.Curse, 6, 0, 0 );
		public static Intent CURSE_9 = new Intent( CardID.CurseOfAgony, IntentIcon.Curse, 9, 0, 0 );
		public static Intent CURSE_R = new Intent( CardID.Undefined, IntentIcon.Curse, 6, 0, 0 );
		/// <summary>
		/// The poison intents name specific poison cards (Deadly, Confusing or Silencing Poison),
		/// all drawn from the status section of CARDS at positions 10 to 20, and all share
		/// IntentIcon.Poison.
		/// </summary>
		public static Intent POISON_6 = new Intent( CardID.DeadlyPoison, IntentIcon.Poison, 6, 0, 0 );
		public static Intent POISON_9 = new Intent( CardID.DeadlyPoison, IntentIcon.Poison, 9, 0, 0 );
		public static Intent POISON_R = new Intent( CardID.Undefined, IntentIcon.Poison, 6, 0, 0 );
		public static Intent CONFUSE_6 = new Intent( CardID.ConfusingPoison, IntentIcon.Poison, 6, 0, 0 );
		public static Intent CONFUSE_9 = new Intent( CardID.ConfusingPoison, IntentIcon.Poison, 9, 0, 0 );
		public static Intent SILENCE_6 = new Intent( CardID.SilencingPoison, IntentIcon.Poison, 6, 0, 0 );
		public static Intent SILENCE_9 = new Intent( CardID.SilencingPoison, IntentIcon.Poison, 9, 0, 0 );
		/// <summary>
		/// DISEASE_6 and DISEASE_9 name Dungeon Fever, the one disease createDisease never returns
		/// from its random pick.
		/// </summary>
		public static Intent DISEASE_6 = new Intent( CardID.DungeonFever, IntentIcon.Disease, 6, 0, 0 );
		public static Intent DISEASE_9 = new Intent( CardID.DungeonFever, IntentIcon.Disease, 9, 0, 0 );
		public static Intent DISEASE_R = new Intent( CardID.Undefined, IntentIcon.Disease, 6, 0, 0 );
		/// <summary>
		/// DEFORM, ENFEEBLE, SWELL and WEAKEN name the status-effect cards of the same names, all
		/// at 6, but show IntentIcon.Disease. Giant rats use SWELL on the left and WEAKEN on the
		/// right.
		/// </summary>
		public static Intent DEFORM = new Intent( CardID.Deform, IntentIcon.Disease, 6, 0, 0 );
		public static Intent ENFEEBLE = new Intent( CardID.Enfeeble, IntentIcon.Disease, 6, 0, 0 );
		public static Intent SWELL = new Intent( CardID.Swell, IntentIcon.Disease, 6, 0, 0 );
		public static Intent WEAKEN = new Intent( CardID.Weaken, IntentIcon.Disease, 6, 0, 0 );
		/// <summary>
		/// The intents from BURN_6 through DOUBLE_9 name no card and differ only by icon and by 6
		/// or 9, so the icon alone tells them apart.
		/// </summary>
		public static Intent BURN_6 = new Intent( CardID.Undefined, IntentIcon.Burn, 6, 0, 0 );
		public static Intent BURN_9 = new Intent( CardID.Undefined, IntentIcon.Burn, 9, 0, 0 );
		public static Intent CHILL_6 = new Intent( CardID.Undefined, IntentIcon.Chill, 6, 0, 0 );
		public static Intent CHILL_9 = new Intent( CardID.Undefined, IntentIcon.Chill, 9, 0, 0 );
		public static Intent SHOCK_6 = new Intent( CardID.Undefined, IntentIcon.Shock, 6, 0, 0 );
		public static Intent SHOCK_9 = new Intent( CardID.Undefined, IntentIcon.Shock, 9, 0, 0 );
		public static Intent FEAR_6 = new Intent( CardID.Undefined, IntentIcon.Fear, 6, 0, 0 );
		public static Intent FEAR_9 = new Intent( CardID.Undefined, IntentIcon.Fear, 9, 0, 0 );
		public static Intent STUN_6 = new Intent( CardID.Undefined, IntentIcon.Stun, 6, 0, 0 );
		public static Intent STUN_9 = new Intent( CardID.Undefined, IntentIcon.Stun, 9, 0, 0 );
		public static Intent WOUND_6 = new Intent( CardID.Undefined, IntentIcon.Wound, 6, 0, 0 );
		public static Intent WOUND_9 = new Intent( CardID.Undefined, IntentIcon.Wound, 9, 0, 0 );
		public static Intent BREAK_6 = new Intent( CardID.Undefined, IntentIcon.Break, 6, 0, 0 );
		public static Intent BREAK_9 = new Intent( CardID.Undefined, IntentIcon.Break, 9, 0, 0 );
		public static Intent DOUBLE_6 = new Intent( CardID.Undefined, IntentIcon.Double, 6, 0, 0 );
		public static Intent DOUBLE_9 = new Intent( CardID.Undefined, IntentIcon.Double, 9, 0, 0 );
		/// <summary>
		/// DRAIN_6 and DRAIN_9 are the only intents that fill the first two integer slots, each
		/// with the same value. They name the Wound card and use the Wound icon.
		/// </summary>
		public static Intent DRAIN_6= new Intent( CardID.Wound, IntentIcon.Wound, 6, 6, 0 );
		public static Intent DRAIN_9 = new Intent( CardID.Wound, IntentIcon.Wound, 9, 9, 0 );
		/// <summary>
		/// HIDE_1 and HIDE_2 name Hide and "+ Hide +" respectively and carry Hidden 1 or 2, with
		/// all three integer slots at 0.
		/// </summary>
		public static Intent HIDE_1 = new Intent( CardID.Hide, IntentIcon.Unknown, 0, 0, 0, StatusEffect.Hidden, 1 );
		public static Intent HIDE_2 = new Intent( CardID.HidePlus, IntentIcon.Unknown, 0, 0, 0, StatusEffect.Hidden, 2 );
		
		/// <summary>
		/// Builds 47 move lists while the class initialises, one per NPC type written here, each by
		/// a call to createIntents. The lists hold references to the shared Intent objects above,
		/// not copies. The array runs in the order the types are written, so code reading it by an
		/// NPCType's numeric value gets the right list only while that order matches the enum's.
		/// </summary>
		public static List<Intent>[] INTENTS = new List<Intent>[] {
			createIntents ( NPCType.Dummy ),
			createIntents ( NPCType.SnailL ),
			createIntents ( NPCType.SnailR ),
			createIntents ( NPCType.GiantRatL ),
			createIntents ( NPCType.GiantRatR ),
			createIntents ( NPCType.DreadBat ),
			createIntents ( NPCType.DireWolfL ),
			createIntents ( NPCType.DireWolfR ),
			createIntents ( NPCType.CaveCrabL ),
			createIntents ( NPCType.CaveCrabR ),
			createIntents ( NPCType.SnakeL ),
			createIntents ( NPCType.SnakeR ),
			createIntents ( NPCType.Spider ),
			createIntents ( NPCType.WhelpL ),
			createIntents ( NPCType.WhelpR ),
			createIntents ( NPCType.BigMouthL ),
			createIntents ( NPCType.BigMouthR ),
			createIntents ( NPCType.Ghost ),
			createIntents ( NPCType.DwarfL ),
			createIntents ( NPCType.DwarfR ),
			createIntents ( NPCType.FireWurm ),
			createIntents ( NPCType.TentacleL ),
			createIntents ( NPCType.TentacleR ),
			createIntents ( NPCType.Verman ),
			createIntents ( NPCType.Orc ),
			createIntents ( NPCType.Daemon ),
			createIntents ( NPCType.Undead ),
			createIntents ( NPCType.LivingAir ),
			createIntents ( NPCType.LivingEarth ),
			createIntents ( NPCType.LivingFire ),
			createIntents ( NPCType.LivingWater ),
			createIntents ( NPCType.Treeman ),
			createIntents ( NPCType.Infernal ),
			createIntents ( NPCType.Bear ),
			createIntents ( NPCType.Drake ),
			createIntents ( NPCType.Mamalob ),
			createIntents ( NPCType.Glutopod ),
			createIntents ( NPCType.Floater ),
			createIntents ( NPCType.Troll ),
			createIntents ( NPCType.Demonrat ),
			createIntents ( NPCType.Banshee ),
			createIntents ( NPCType.Abomination ),
			createIntents ( NPCType.HoarderL ),
			createIntents ( NPCType.HoarderR ),
			createIntents ( NPCType.HooklerL ),
			createIntents ( NPCType.HooklerR ),
			createIntents ( NPCType.Bebe )
		};
		
		/// <summary>
		/// Returns a new list on each call, filled in the order the moves are written here. The
		/// same Intent object may appear several times, as ATTACK_6 and FEND_STR each do twice in
		/// the Dummy's list. Lists range from three moves (giant rats, big mouths, fire wurm)
		/// through six (Dummy, Spider, Ghost, Glutopod, Troll, Banshee) to eight (tentacles, Bear,
		/// Drake and most heavy types). A type not handled here gets a one-move list holding SLEEP.
		/// </summary>
		private static List<Intent> createIntents ( NPCType type ) {
			// The list is created empty and sized by the additions below; no capacity is given
			// because lengths vary by type.
			List<Intent> ints = new List<Intent>();
			
			switch ( type ) {
				// Six moves in two halves, each starting with ATTACK_6 and ending with FEND_STR;
				// the halves differ only in the middle move, DOUBLE_6 in the first and BREAK_9 in
				// the second.
				case NPCType.Dummy:
					ints.Add( ATTACK_6 );
					ints.Add( DOUBLE_6 );
					ints.Add( FEND_STR );
					ints.Add( ATTACK_6 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_STR );
					break;
				
				// SnailR holds the same four moves as SnailL, started from SnailL's second move,
				// so the two snails of a casual level 0 pair open with different moves.
				case NPCType.SnailL:
					ints.Add( BREAK_6 );
					ints.Add( FEND_S_1 );
					ints.Add( BREAK_6 );
					ints.Add( SLEEP );
					break;
				case NPCType.SnailR:
					ints.Add( FEND_S_1 );
					ints.Add( BREAK_6 );
					ints.Add( SLEEP );
					ints.Add( BREAK_6 );
					break;
				
				// Not a pure shift of one list: the left rat debuffs with SWELL, the right with
				// WEAKEN, and FEND_E_2 sits last on the left and first on the right.
				case NPCType.GiantRatL:
					ints.Add( ATTACK_6 );
					ints.Add( SWELL );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.GiantRatR:
					ints.Add( FEND_E_2 );
					ints.Add( ATTACK_6 );
					ints.Add( WEAKEN );
					break;
				
				// DreadBat has no left or right variant. DRAIN_6 takes two of its four moves, and
				// the only defence is the plain FEND at the end.
				case NPCType.DreadBat:
					ints.Add( DRAIN_6 );
					ints.Add( DOUBLE_6 );
					ints.Add( DRAIN_6 );
					ints.Add( FEND );
					break;
				
				// DireWolfR is DireWolfL started at its third move: L's ATTACK_6 and BREAK_6 open
				// R's list, followed by L's DOUBLE_6 and FEND.
				case NPCType.DireWolfL:
					ints.Add( DOUBLE_6 );
					ints.Add( FEND );
					ints.Add( ATTACK_6 );
					ints.Add( BREAK_6 );
					break;
				case NPCType.DireWolfR:
					ints.Add( ATTACK_6 );
					ints.Add( BREAK_6 );
					ints.Add( DOUBLE_6 );
					ints.Add( FEND );
					break;
				
				// CaveCrabR is CaveCrabL started at its second move, so when one crab opens with
				// BREAK_6 the other opens with SLEEP.
				case NPCType.CaveCrabL:
					ints.Add( BREAK_6 );
					ints.Add( SLEEP );
					ints.Add( BREAK_6 );
					ints.Add( FEND_STR );
					break;
				case NPCType.CaveCrabR:
					ints.Add( SLEEP );
					ints.Add( BREAK_6 );
					ints.Add( FEND_STR );
					ints.Add( BREAK_6 );
					break;
				
				// SnakeR swaps SnakeL's SILENCE_6 for CONFUSE_6 and starts two moves later in the
				// cycle. Apart from that swap, the two lists hold the same moves in the same
				// cyclic order.
				case NPCType.SnakeL:
					ints.Add( POISON_6 );
					ints.Add( HIDE_1 );
					ints.Add( SILENCE_6 );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.SnakeR:
					ints.Add( CONFUSE_6 );
					ints.Add( FEND_E_2 );
					ints.Add( POISON_6 );
					ints.Add( HIDE_1 );
					break;
				
				// The Spider alternates a poison intent with a defence across six moves:
				// CONFUSE_6, SILENCE_6 and POISON_6, each followed by FEND or FEND_E_1.
				case NPCType.Spider:
					ints.Add( CONFUSE_6 );
					ints.Add( FEND );
					ints.Add( SILENCE_6 );
					ints.Add( FEND_E_1 );
					ints.Add( POISON_6 );
					ints.Add( FEND );
					break;
				
				// WhelpR begins with WhelpL's last move, FEND, and then follows L's order, so the
				// two lists are shifted by three moves.
				case NPCType.WhelpL:
					ints.Add( BURN_6 );
					ints.Add( HOLD );
					ints.Add( BURN_6 );
					ints.Add( FEND );
					break;
				case NPCType.WhelpR:
					ints.Add( FEND );
					ints.Add( BURN_6 );
					ints.Add( HOLD );
					ints.Add( BURN_6 );
					break;
				
				// BigMouthR is BigMouthL started at its third move, FEND, making each side's list
				// a three-move cycle offset by one.
				case NPCType.BigMouthL:
					ints.Add( ATTACK_6 );
					ints.Add( WOUND_6 );
					ints.Add( FEND );
					break;
				case NPCType.BigMouthR:
					ints.Add( FEND );
					ints.Add( ATTACK_6 );
					ints.Add( WOUND_6 );
					break;
				
				// Two three-move halves, both curse, attack and fend. Only the second half ends in
				// FEND_PWR instead of the plain FEND.
				case NPCType.Ghost:
					ints.Add( CURSE_6 );
					ints.Add( ATTACK_6 );
					ints.Add( FEND );
					ints.Add( CURSE_6 );
					ints.Add( ATTACK_6 );
					ints.Add( FEND_PWR );
					break;
				
				// DwarfR is DwarfL started at its third move, so the right dwarf casts CHILL_6
				// second where the left one fends.
				case NPCType.DwarfL:
					ints.Add( ATTACK_6 );
					ints.Add( FEND );
					ints.Add( ATTACK_6 );
					ints.Add( CHILL_6 );
					break;
				case NPCType.DwarfR:
					ints.Add( ATTACK_6 );
					ints.Add( CHILL_6 );
					ints.Add( ATTACK_6 );
					ints.Add( FEND );
					break;
				
				// The shortest unpaired list: break, burn and a strength fend in a three-move
				// cycle.
				case NPCType.FireWurm:
					ints.Add( BREAK_6 );
					ints.Add( BURN_6 );
					ints.Add( FEND_STR );
					break;
				
				// TentacleR exchanges the first three moves of TentacleL (ATTACK, WOUND, ATTACK)
				// with its fifth to seventh moves (WOUND, BREAK, WOUND). FEND_S_2 stays fourth and
				// FEND_STR stays last in both lists.
				case NPCType.TentacleL:
					ints.Add( ATTACK_6 );
					ints.Add( WOUND_6 );
					ints.Add( ATTACK_6 );
					ints.Add( FEND_S_2 );
					ints.Add( WOUND_6 );
					ints.Add( BREAK_6 );
					ints.Add( WOUND_6 );
					ints.Add( FEND_STR );
					break;
				case NPCType.TentacleR:
					ints.Add( WOUND_6 );
					ints.Add( BREAK_6 );
					ints.Add( WOUND_6 );
					ints.Add( FEND_S_2 );
					ints.Add( ATTACK_6 );
					ints.Add( WOUND_6 );
					ints.Add( ATTACK_6 );
					ints.Add( FEND_STR );
					break;
				
				// The four medium types from Verman to Undead share one shape: an opener, a status
				// or extra attack, a break or fear, and FEND_E_2 last.
				case NPCType.Verman:
					ints.Add( DOUBLE_6 );
					ints.Add( POISON_6 );
					ints.Add( BREAK_6 );
					ints.Add( FEND_E_2 );
					break;
				// The Orc uses two plain ATTACK_9 moves in a row before BREAK_9, the only medium
				// list with consecutive identical moves.
				case NPCType.Orc:
					ints.Add( ATTACK_9 );
					ints.Add( ATTACK_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.Daemon:
					ints.Add( ATTACK_9 );
					ints.Add( ATTACK_9 );
					ints.Add( FEAR_9 );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.Undead:
					ints.Add( CURSE_6 );
					ints.Add( ATTACK_6 );
					ints.Add( BREAK_6 );
					ints.Add( FEND_E_2 );
					break;
				
				// The four living elements and the Treeman differ only in their second move:
				// SHOCK_9, DISEASE_9, BURN_9, CHILL_9 or POISON_9. Each has DOUBLE_9 first,
				// BREAK_6 third and FEND_E_2 last.
				case NPCType.LivingAir:
					ints.Add( DOUBLE_9 );
					ints.Add( SHOCK_9 );
					ints.Add( BREAK_6 );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.LivingEarth:
					ints.Add( DOUBLE_9 );
					ints.Add( DISEASE_9 );
					ints.Add( BREAK_6 );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.LivingFire:
					ints.Add( DOUBLE_9 );
					ints.Add( BURN_9 );
					ints.Add( BREAK_6 );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.LivingWater:
					ints.Add( DOUBLE_9 );
					ints.Add( CHILL_9 );
					ints.Add( BREAK_6 );
					ints.Add( FEND_E_2 );
					break;
				case NPCType.Treeman:
					ints.Add( DOUBLE_9 );
					ints.Add( POISON_9 );
					ints.Add( BREAK_6 );
					ints.Add( FEND_E_2 );
					break;
				
				// The Infernal ends its four-move cycle with FEND_PWR instead of FEND_E_2 and uses
				// the 9 versions of fear and break.
				case NPCType.Infernal:
					ints.Add( DOUBLE_9 );
					ints.Add( FEAR_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_PWR );
					break;
				
				// Bear, Drake, Mamalob, Floater and Demonrat use eight moves in two halves. The
				// first half ends in FEND_E_2 and the second in FEND_PWR, and the halves are
				// otherwise identical, except that Mamalob's second half swaps POISON_9 for
				// CONFUSE_9.
				case NPCType.Bear:
					ints.Add( DOUBLE_9 );
					ints.Add( DOUBLE_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					ints.Add( DOUBLE_9 );
					ints.Add( DOUBLE_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_PWR );
					break;
				case NPCType.Drake:
					ints.Add( DOUBLE_9 );
					ints.Add( CHILL_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					ints.Add( DOUBLE_9 );
					ints.Add( CHILL_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_PWR );
					break;
				case NPCType.Mamalob:
					ints.Add( DOUBLE_9 );
					ints.Add( POISON_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					ints.Add( DOUBLE_9 );
					ints.Add( CONFUSE_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_PWR );
					break;
				// Glutopod never attacks without breaking: four BREAK_9 moves, split by FEND_S_3
				// and DEFEND_STR.
				case NPCType.Glutopod:
					ints.Add( BREAK_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_S_3 );
					ints.Add( BREAK_9 );
					ints.Add( BREAK_9 );
					ints.Add( DEFEND_STR );
					break;
				case NPCType.Floater:
					ints.Add( DOUBLE_9 );
					ints.Add( SHOCK_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					ints.Add( DOUBLE_9 );
					ints.Add( SHOCK_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_PWR );
					break;
				// Six moves in two halves, each DOUBLE_9 then a break or stun, with FEND_E_2
				// ending the first half and FEND_STR the second.
				case NPCType.Troll:
					ints.Add( DOUBLE_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					ints.Add( DOUBLE_9 );
					ints.Add( STUN_9 );
					ints.Add( FEND_STR );
					break;
				case NPCType.Demonrat:
					ints.Add( DOUBLE_9 );
					ints.Add( DOUBLE_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					ints.Add( DOUBLE_9 );
					ints.Add( DOUBLE_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_PWR );
					break;
				// Same shape as the Ghost's list, using CURSE_9 and ATTACK_9 instead of the 6
				// versions.
				case NPCType.Banshee:
					ints.Add( CURSE_9 );
					ints.Add( ATTACK_9 );
					ints.Add( FEND );
					ints.Add( CURSE_9 );
					ints.Add( ATTACK_9 );
					ints.Add( FEND_PWR );
					break;
				// Like the other eight-move lists, except that STUN_9 replaces BREAK_9 in the
				// second half.
				case NPCType.Abomination:
					ints.Add( DOUBLE_9 );
					ints.Add( DISEASE_9 );
					ints.Add( BREAK_9 );
					ints.Add( FEND_E_2 );
					ints.Add( DOUBLE_9 );
					ints.Add( DISEASE_9 );
					ints.Add( STUN_9 );
					ints.Add( FEND_PWR );
					break;
				
				// HoarderR is HoarderL started at its third move, so the left hoarder attacks
				// first while the right one breaks.
				case NPCType.HoarderL:
					ints.Add( ATTACK_6 );
					ints.Add( FEND );
					ints.Add( BREAK_6 );
					ints.Add( SLEEP );
					break;
				case NPCType.HoarderR:
					ints.Add( BREAK_6 );
					ints.Add( SLEEP );
					ints.Add( ATTACK_6 );
					ints.Add( FEND );
					break;
				
				// HooklerR is HooklerL started at its third move; the two sides differ only in
				// whether POISON_R or FEND_E_1 comes second.
				case NPCType.HooklerL:
					ints.Add( ATTACK_6 );
					ints.Add( FEND_E_1 );
					ints.Add( ATTACK_6 );
					ints.Add( POISON_R );
					break;
				case NPCType.HooklerR:
					ints.Add( ATTACK_6 );
					ints.Add( POISON_R );
					ints.Add( ATTACK_6 );
					ints.Add( FEND_E_1 );
					break;
				
				// Eight moves that open with FEND_PWR. FEND_SUM and DRAIN_9 each appear twice, and
				// POISON_9 follows both FEND_PWR and FEND_E_2.
				case NPCType.Bebe:
					ints.Add( FEND_PWR );
					ints.Add( POISON_9 );
					ints.Add( FEND_SUM );
					ints.Add( DRAIN_9 );
					ints.Add( FEND_E_2 );
					ints.Add( POISON_9 );
					ints.Add( FEND_SUM );
					ints.Add( DRAIN_9 );
					break;
					
				// Any type without a case acts with SLEEP on every move, because the list has a
				// single entry.
				default:
					ints.Add( SLEEP );
					break;
			}
			
			// Each call returns its own list object; the Intent objects inside it stay shared with
			// other types' lists.
			return ints;
		}
		
		/// <summary>
		/// Turns an enemy intent into a card. The damage check runs first: if getDamage() returns 6
		/// the result is a new Hack, and if it returns 9 a new "+ Hack +". That happens even when
		/// the intent also names a card, so CURSE_6 would yield Hack rather than Curse of Agony
		/// when its damage is 6. Otherwise a named CardID becomes a new card, which is returned
		/// unless isEffect() is true. Any other intent, including one naming no card, gives null.
		/// </summary>
		public static Card getGimmiedatCard ( Intent intent ) {
			switch ( intent.getDamage() ) {
				case 6:
					return createCard( CardID.Hack );
				case 9:
					return createCard( CardID.HackPlus );
			}
			
			// Reached only when the damage is neither 6 nor 9. For example, FEND_STR names Divine
			// Might, so if its getDamage() is some other value a new Divine Might card is returned
			// here.
			if ( intent.getCardID() != CardID.Undefined ) {
				// createCard indexes CARDS directly, so the intent's card id must lie within the
				// catalogue bounds.
				Card card = createCard ( intent.getCardID() );
				// The card is built before the effect check, so an effect card is created and then
				// dropped in favour of null.
				if ( !card.isEffect() ) {
					return card;
				}
			}
			
			// Null covers intents such as SLEEP or BURN_6 that name no card when the damage value
			// does not match, and named cards that turn out to be effects.
			return null;
		}
		
		/// <summary>
		/// Hard-coded maximum health per type. Left and right variants of a pair share one value
		/// through stacked case labels. Values run from 40 to 120 for regular types and reach 480
		/// for Bebe. Any type without a case returns 0, so a caller that uses the result unchecked
		/// would create an NPC with no health.
		/// </summary>
		public static int getMaxHealth ( NPCType type ) {
			switch ( type ) {
				case NPCType.Dummy: 		return  50;
				
				case NPCType.SnailL:
				case NPCType.SnailR:		return  50;
				
				case NPCType.GiantRatL:
				case NPCType.GiantRatR:		return  50;
				
				case NPCType.DreadBat:		return  50;
				
				case NPCType.DireWolfL:
				case NPCType.DireWolfR:		return  50;
				
				case NPCType.CaveCrabL:
				case NPCType.CaveCrabR:		return  50;
				
				case NPCType.SnakeL:
				case NPCType.SnakeR:		return  50;
				
				case NPCType.Spider:		return  50;
				
				case NPCType.WhelpL:
				case NPCType.WhelpR:		return  50;
				
				case NPCType.BigMouthL:
				// Big mouths and dwarves get 40, less than the 50 of most other casual types, and
				// both appear only as left and right pairs.
				case NPCType.BigMouthR:		return  40;
				
				case NPCType.Ghost:			return  50;
				
				case NPCType.DwarfL:
				case NPCType.DwarfR:		return  40;
				
				case NPCType.FireWurm:		return  60;
				
				case NPCType.TentacleL:
				// Tentacles are the sturdiest casual-level type at 80, matching the medium types
				// that first appear in normal encounters.
				case NPCType.TentacleR:		return  80;
				
				case NPCType.Verman:		return  60;
				
				case NPCType.Orc:			return  80;
				
				case NPCType.Daemon:		return  80;
				
				case NPCType.Undead:		return  50;
				
				case NPCType.LivingAir:		return  80;
				case NPCType.LivingEarth:	return  80;
				case NPCType.LivingFire:	return  80;
				case NPCType.LivingWater:	return  80;
				case NPCType.Treeman:		return  80;
				
				// The large types used by createRandomLargeNPC all fall between 100 and 120.
				case NPCType.Infernal:		return 120;
				
				case NPCType.Bear:			return 120;
				
				case NPCType.Drake:			return 120;
				
				case NPCType.Mamalob:		return 100;
				
				case NPCType.Glutopod:		return 120;
				
				case NPCType.Floater:		return 100;
				
				case NPCType.Troll:			return 120;
				
				case NPCType.Demonrat:		return 120;
				
				case NPCType.Banshee:		return 100;
				
				case NPCType.Abomination:	return 120;
				
				case NPCType.HoarderL:
				case NPCType.HoarderR:		return 40;
				
				case NPCType.HooklerL:
				case NPCType.HooklerR:		return 50;
				
				// At 480, four times the largest regular value, Bebe is the fixed centre of the
				// mythic level 12 group built by getMythicNPCs.
				case NPCType.Bebe:			return 480;
				
				// Zero for unknown types rather than an exception, so new NPCType values added
				// without a case here fail quietly.
				default: return 0;
			}
		}
		
		/// <summary>
		/// Maps each type to its movement sound. Several types reuse another type's sound: DwarfL,
		/// DwarfR, Verman, Orc, Daemon and Undead all return Sound.DummyMove, and Banshee shares
		/// Sound.WraithMove with Ghost. Any type without a case returns Sound.Undefined.
		/// </summary>
		public static Sound getMoveSound ( NPCType type ) {
			switch ( type ) {
				case NPCType.Dummy:			return Sound.DummyMove;
				
				case NPCType.SnailL:
				case NPCType.SnailR:		return Sound.SnailMove;
				
				case NPCType.GiantRatL:
				case NPCType.GiantRatR:		return Sound.RatMove;
				
				case NPCType.DreadBat:		return Sound.BatMove;
				
				case NPCType.DireWolfL:
				case NPCType.DireWolfR:		return Sound.WolfMove;
				
				case NPCType.CaveCrabL:
				case NPCType.CaveCrabR:		return Sound.CaveCrabMove;
				
				case NPCType.SnakeL:
				case NPCType.SnakeR:		return Sound.SnakeMove;
				
				case NPCType.Spider:		return Sound.SpiderMove;
				
				case NPCType.WhelpL:
				case NPCType.WhelpR:		return Sound.WhelpMove;
				
				case NPCType.BigMouthL:
				case NPCType.BigMouthR:		return Sound.BigMouthMove;
				
				case NPCType.Ghost:			return Sound.WraithMove;
				
				case NPCType.DwarfL:
				case NPCType.DwarfR:		return Sound.DummyMove;
				
				case NPCType.FireWurm:		return Sound.FireWurmMove;
				
				case NPCType.TentacleL:
				case NPCType.TentacleR:		return Sound.LasherMove;
				
				// Four stacked labels fall through to one return, so these medium types share the
				// Dummy's sound, as the dwarves do above.
				case NPCType.Verman:
				case NPCType.Orc:
				case NPCType.Daemon:
				case NPCType.Undead:		return Sound.DummyMove;
				
				case NPCType.LivingAir:		return Sound.LivingAirMove;
				case NPCType.LivingEarth:	return Sound.LivingEarthMove;
				case NPCType.LivingFire:	return Sound.LivingFireMove;
				case NPCType.LivingWater:	return Sound.LivingWaterMove;
				case NPCType.Treeman:		return Sound.TreemanMove;
				
				case NPCType.Infernal:		return Sound.InfernalMove;
				
				case NPCType.Bear:			return Sound.BearMove;
				
				case NPCType.Drake:			return Sound.DrakeMove;
				
				case NPCType.Mamalob:		return Sound.MamalobMove;
				
				case NPCType.Glutopod:		return Sound.GlutopodMove;
				
				case NPCType.Floater:		return Sound.FloaterMove;
				
				case NPCType.Troll:			return Sound.TrollMove;
				
				case NPCType.Demonrat:		return Sound.DemonratMove;
				
				case NPCType.Banshee:		return Sound.WraithMove;
				
				case NPCType.Abomination:	return Sound.AbominationMove;
				
				case NPCType.HoarderL:
				case NPCType.HoarderR:		return Sound.LootHoarderMove;
				
				case NPCType.HooklerL:
				case NPCType.HooklerR:		return Sound.HooklerMove;
				
				case NPCType.Bebe:			return Sound.BebeMove;
				
				// Sound.Undefined is returned for unknown types instead of throwing, so callers
				// need to decide what to do with it.
				default: return Sound.Undefined;
			}
		}
		
		/// <summary>
		/// Returns a new list holding a single Dummy. The initial capacity of 5 only presizes the
		/// list; it does not limit or fill it.
		/// </summary>
		public static List<NPC> getTutorialNPCs () {
			List<NPC> npcs = new List<NPC> ( 5 );
			npcs.Add( new NPC( NPCType.Dummy ) );
			return npcs;
		}
		
		/// <summary>
		/// Levels 0 to 12 each give one fixed group of one or two new NPCs, with paired types added
		/// left before right. Any other level, including negative ones, returns an empty list
		/// rather than null. The capacity of 5 matches the largest group the encounter builders
		/// produce.
		/// </summary>
		public static List<NPC> getCasualNPCs ( int level ) {
			List<NPC> npcs = new List<NPC> ( 5 );
			// Single-NPC levels (2, 5, 6, 9 and 11) use types that have no left or right variant,
			// except level 5, which uses SnakeL alone.
			switch ( level ) {
				case 0:
					npcs.Add( new NPC( NPCType.SnailL ) );
					npcs.Add( new NPC( NPCType.SnailR ) );
					break;
				case 1:
					npcs.Add( new NPC( NPCType.GiantRatL ) );
					npcs.Add( new NPC( NPCType.GiantRatR ) );
					break;
				case 2:
					npcs.Add( new NPC( NPCType.DreadBat ) );
					break;
				case 3:
					npcs.Add( new NPC( NPCType.DireWolfL ) );
					npcs.Add( new NPC( NPCType.DireWolfR ) );
					break;
				case 4:
					npcs.Add( new NPC( NPCType.CaveCrabL ) );
					npcs.Add( new NPC( NPCType.CaveCrabR ) );
					break;
				case 5:
					npcs.Add( new NPC( NPCType.SnakeL ) );
					break;
				case 6:
					npcs.Add( new NPC( NPCType.Spider ) );
					break;
				case 7:
					npcs.Add( new NPC( NPCType.WhelpL ) );
					npcs.Add( new NPC( NPCType.WhelpR ) );
					break;
				case 8:
					npcs.Add( new NPC( NPCType.BigMouthL ) );
					npcs.Add( new NPC( NPCType.BigMouthR ) );
					break;
				case 9:
					npcs.Add( new NPC( NPCType.Ghost ) );
					break;
				case 10:
					npcs.Add( new NPC( NPCType.DwarfL ) );
					npcs.Add( new NPC( NPCType.DwarfR ) );
					break;
				case 11:
					npcs.Add( new NPC( NPCType.FireWurm ) );
					break;
				case 12:
					npcs.Add( new NPC( NPCType.TentacleL ) );
					npcs.Add( new NPC( NPCType.TentacleR ) );
					break;
			}
			// The list is returned even when no case matched, so an empty result means the level
			// was out of range.
			return npcs;
		}
		
		/// <summary>
		/// Levels 0 to 2 give two NPCs; levels 3 to 6 give three, with a medium type between a left
		/// and right pair, such as GiantRatL, Verman, GiantRatR at level 3. Levels 7 to 12 give a
		/// single living element, the Treeman or the Infernal. Levels 0 and 1 add two separate NPC
		/// objects of the same unpaired type.
		/// </summary>
		public static List<NPC> getNormalNPCs ( int level ) {
			List<NPC> npcs = new List<NPC> ( 5 );
			switch ( level ) {
				case 0:
					npcs.Add( new NPC( NPCType.DreadBat ) );
					npcs.Add( new NPC( NPCType.DreadBat ) );
					break;
				case 1:
					npcs.Add( new NPC( NPCType.Spider ) );
					npcs.Add( new NPC( NPCType.Spider ) );
					break;
				case 2:
					npcs.Add( new NPC( NPCType.SnakeL ) );
					npcs.Add( new NPC( NPCType.SnakeR ) );
					break;
				case 3:
					npcs.Add( new NPC( NPCType.GiantRatL ) );
					npcs.Add( new NPC( NPCType.Verman ) );
					npcs.Add( new NPC( NPCType.GiantRatR ) );
					break;
				case 4:
					npcs.Add( new NPC( NPCType.DireWolfL ) );
					npcs.Add( new NPC( NPCType.Orc ) );
					npcs.Add( new NPC( NPCType.DireWolfR ) );
					break;
				case 5:
					npcs.Add( new NPC( NPCType.BigMouthL ) );
					npcs.Add( new NPC( NPCType.Daemon ) );
					npcs.Add( new NPC( NPCType.BigMouthR ) );
					break;
				case 6:
					npcs.Add( new NPC( NPCType.DwarfL ) );
					npcs.Add( new NPC( NPCType.Undead ) );
					npcs.Add( new NPC( NPCType.DwarfR ) );
					break;
				case 7:
					npcs.Add( new NPC( NPCType.LivingAir ) );
					break;
				case 8:
					npcs.Add( new NPC( NPCType.LivingEarth ) );
					break;
				case 9:
					npcs.Add( new NPC( NPCType.LivingFire ) );
					break;
				case 10:
					npcs.Add( new NPC( NPCType.LivingWater ) );
					break;
				case 11:
					npcs.Add( new NPC( NPCType.Treeman ) );
					break;
				case 12:
					npcs.Add( new NPC( NPCType.Infernal ) );
					break;
			}
			// As with the casual tier, any level outside 0 to 12 yields an empty list.
			return npcs;
		}
		
		/// <summary>
		/// Fixed groups for levels 0 to 10, usually a large type flanked by a left and right pair.
		/// Levels 11 and 12 draw their group at random. Other levels return an empty list.
		/// </summary>
		public static List<NPC> getHeroicNPCs ( int level ) {
			List<NPC> npcs = new List<NPC> ( 5 );
			switch ( level ) {
				case 0:
					npcs.Add( new NPC( NPCType.DireWolfL ) );
					npcs.Add( new NPC( NPCType.Bear ) );
					npcs.Add( new NPC( NPCType.DireWolfR ) );
					break;
				case 1:
					npcs.Add( new NPC( NPCType.Drake ) );
					npcs.Add( new NPC( NPCType.Drake ) );
					break;
				case 2:
					npcs.Add( new NPC( NPCType.Spider ) );
					npcs.Add( new NPC( NPCType.Mamalob ) );
					npcs.Add( new NPC( NPCType.Spider ) );
					break;
				case 3:
					npcs.Add( new NPC( NPCType.SnailL ) );
					npcs.Add( new NPC( NPCType.Glutopod ) );
					npcs.Add( new NPC( NPCType.SnailR ) );
					break;
				case 4:
					npcs.Add( new NPC( NPCType.Floater ) );
					npcs.Add( new NPC( NPCType.Floater ) );
					break;
				case 5:
					npcs.Add( new NPC( NPCType.HoarderL ) );
					npcs.Add( new NPC( NPCType.Troll ) );
					npcs.Add( new NPC( NPCType.HoarderR ) );
					break;
				case 6:
					npcs.Add( new NPC( NPCType.GiantRatL ) );
					npcs.Add( new NPC( NPCType.Demonrat ) );
					npcs.Add( new NPC( NPCType.GiantRatR ) );
					break;
				case 7:
					npcs.Add( new NPC( NPCType.DwarfL ) );
					npcs.Add( new NPC( NPCType.Banshee ) );
					npcs.Add( new NPC( NPCType.DwarfR ) );
					break;
				case 8:
					npcs.Add( new NPC( NPCType.BigMouthL ) );
					npcs.Add( new NPC( NPCType.Abomination ) );
					npcs.Add( new NPC( NPCType.BigMouthR ) );
					break;
				case 9:
					npcs.Add( new NPC( NPCType.Ghost ) );
					npcs.Add( new NPC( NPCType.Ghost ) );
					npcs.Add( new NPC( NPCType.Ghost ) );
					break;
				case 10:
					npcs.Add( new NPC( NPCType.FireWurm ) );
					npcs.Add( new NPC( NPCType.FireWurm ) );
					break;
				case 11:
					// A single draw picks the element for both members, so the two NPCs at level
					// 11 are always the same living element type. A random value outside 0 to 3
					// leaves the list empty.
					int r = RNG.random( 4 );
					switch ( r ) {
						case 0:
							npcs.Add( new NPC( NPCType.LivingAir ) );
							npcs.Add( new NPC( NPCType.LivingAir ) );
							break;
						case 1:
							npcs.Add( new NPC( NPCType.LivingEarth ) );
							npcs.Add( new NPC( NPCType.LivingEarth ) );
							break;
						case 2:
							npcs.Add( new NPC( NPCType.LivingFire ) );
							npcs.Add( new NPC( NPCType.LivingFire ) );
							break;
						case 3:
							npcs.Add( new NPC( NPCType.LivingWater ) );
							npcs.Add( new NPC( NPCType.LivingWater ) );
							break;
					}
					break;
				case 12:
					// Four possible five-member groups, each symmetric: paired small types at both
					// ends, one medium type repeated in positions two and four, and a large type
					// in the middle.
					switch ( RNG.random ( 4 ) ) {
						case 0:
							npcs.Add( new NPC( NPCType.GiantRatL ) );
							npcs.Add( new NPC( NPCType.Verman ) );
							npcs.Add( new NPC( NPCType.Demonrat ) );
							npcs.Add( new NPC( NPCType.Verman ) );
							npcs.Add( new NPC( NPCType.GiantRatR ) );
							break;
						case 1:
							npcs.Add( new NPC( NPCType.DireWolfL ) );
							npcs.Add( new NPC( NPCType.Orc ) );
							npcs.Add( new NPC( NPCType.Mamalob ) );
							npcs.Add( new NPC( NPCType.Orc ) );
							npcs.Add( new NPC( NPCType.DireWolfR ) );
							break;
						case 2:
							npcs.Add( new NPC( NPCType.DwarfL ) );
							npcs.Add( new NPC( NPCType.Undead ) );
							npcs.Add( new NPC( NPCType.Banshee ) );
							npcs.Add( new NPC( NPCType.Undead ) );
							npcs.Add( new NPC( NPCType.DwarfR ) );
							break;
						case 3:
							npcs.Add( new NPC( NPCType.BigMouthL ) );
							npcs.Add( new NPC( NPCType.Daemon ) );
							npcs.Add( new NPC( NPCType.Infernal ) );
							npcs.Add( new NPC( NPCType.Daemon ) );
							npcs.Add( new NPC( NPCType.BigMouthR ) );
							break;
					}
					// This break ends the outer level 12 case; the inner switch's breaks only
					// leave the inner switch.
					break;
			}
			return npcs;
		}
		
		/// <summary>
		/// Level 12 builds a fixed group around Bebe. Every other level, including out-of-range
		/// ones, builds a random five-NPC group. Either way, each member then gets its Resist count
		/// set to 1 before the list is returned.
		/// </summary>
		public static List<NPC> getMythicNPCs ( int level ) {
			List<NPC> npcs = new List<NPC> ( 5 );
			// Two HooklerL and two HooklerR flank Bebe, so each side holds two NPCs with the same
			// move list.
			if ( level == 12 ) {
				npcs.Add( new NPC( NPCType.HooklerL ) );
				npcs.Add( new NPC( NPCType.HooklerL ) );
				npcs.Add( new NPC( NPCType.Bebe ) );
				npcs.Add( new NPC( NPCType.HooklerR ) );
				npcs.Add( new NPC( NPCType.HooklerR ) );
			} else {
				// The layout mirrors around a random large type in the middle: small and medium on
				// the left with left set to true, then medium and small on the right with left set
				// to false. The flag only matters for types that have left and right variants.
				npcs.Add( createRandomSmallNPC ( true ) );
				npcs.Add( createRandomMediumNPC ( true ) );
				npcs.Add( createRandomLargeNPC () );
				npcs.Add( createRandomMediumNPC ( false ) );
				npcs.Add( createRandomSmallNPC ( false ) );
			}
			
			// Runs after the group is built, so both the fixed and the random groups get the same
			// Resist setting. setEffectCount is called on each list element directly.
			for ( int ii = 0; ii < npcs.Count; ii++ ) {
				npcs[ii].setEffectCount( StatusEffect.Resist, 1 );
			}
			
			return npcs;
		}
		
		/// <summary>
		/// Draws one of twelve small types with RNG.random(12). The left flag picks the L variant
		/// of paired types; DreadBat, Spider, Ghost and FireWurm have no variants and ignore it. A
		/// random value outside 0 to 11 returns null.
		/// </summary>
		private static NPC createRandomSmallNPC ( bool left ) {
			switch ( RNG.random ( 12 ) ) {
			// In each two-line case the if returns the L type when left is true; otherwise control
			// continues to the next statement, which returns the R type. No break is needed
			// because every path ends in a return.
			case 0: if ( left ) return new NPC( NPCType.SnailL );
					return new NPC( NPCType.SnailR );
			case 1: if ( left ) return new NPC( NPCType.GiantRatL );
					return new NPC( NPCType.GiantRatR );
			case 2: return new NPC( NPCType.DreadBat );
			case 3: if ( left ) return new NPC( NPCType.DireWolfL );
					return new NPC( NPCType.DireWolfR );
			case 4: if ( left ) return new NPC( NPCType.CaveCrabL );
					return new NPC( NPCType.CaveCrabR );
			case 5: if ( left ) return new NPC( NPCType.SnakeL );
					return new NPC( NPCType.SnakeR );
			case 6: return new NPC( NPCType.Spider );
			case 7: if ( left ) return new NPC( NPCType.WhelpL );
					return new NPC( NPCType.WhelpR );
			case 8: if ( left ) return new NPC( NPCType.BigMouthL );
					return new NPC( NPCType.BigMouthR );
			case 9: return new NPC( NPCType.Ghost );
			case 10:if ( left ) return new NPC( NPCType.DwarfL );
					return new NPC( NPCType.DwarfR );
			case 11:return new NPC( NPCType.FireWurm );
			}
			return null;
		}
		
		/// <summary>
		/// Draws one of ten medium types. Only the Tentacle has left and right variants, so the
		/// flag affects just one outcome in ten. A random value outside 0 to 9 returns null.
		/// </summary>
		private static NPC createRandomMediumNPC ( bool left ) {
			switch ( RNG.random ( 10 ) ) {
			case 0: if ( left ) return new NPC( NPCType.TentacleL );
					return new NPC( NPCType.TentacleR );
			case 1: return new NPC( NPCType.Verman );
			case 2: return new NPC( NPCType.Orc );
			case 3: return new NPC( NPCType.Daemon );
			case 4: return new NPC( NPCType.Undead );
			case 5: return new NPC( NPCType.LivingAir );
			case 6: return new NPC( NPCType.LivingEarth );
			case 7: return new NPC( NPCType.LivingFire );
			case 8: return new NPC( NPCType.LivingWater );
			case 9: return new NPC( NPCType.Treeman );
			}
			return null;
		}
		
		/// <summary>
		/// Draws one of the ten large types; none has side variants, so this method takes no left
		/// flag.
		/// </summary>
		private static NPC createRandomLargeNPC () {
			switch ( RNG.random ( 10 ) ) {
			case 0: return new NPC( NPCType.Infernal );
			case 1: return new NPC( NPCType.Bear );
			case 2: return new NPC( NPCType.Drake );
			case 3: return new NPC( NPCType.Mamalob );
			case 4: return new NPC( NPCType.Glutopod );
			case 5: return new NPC( NPCType.Floater );
			case 6: return new NPC( NPCType.Troll );
			case 7: return new NPC( NPCType.Demonrat );
			case 8: return new NPC( NPCType.Banshee );
			case 9: return new NPC( NPCType.Abomination );
			}
			// Null is reached only if RNG.random(10) returns a value outside 0 to 9.
			return null;
		}
	}
}
