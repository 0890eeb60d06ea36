/*
 * Declares the string keys that the Localization class uses to find its text: each public static
 * field holds a string equal to its own name, so callers can use a named field instead of typing a
 * literal. The fields are grouped by topic: pronouns, screen descriptions, town places,
 * encounters, boulder and gate messages, locks, kicks, traps, COD_ keys, DLG_ keys, attribute
 * descriptions and hero screen text. Only the pronoun keys are combined further, into a private
 * grid indexed by row and grammatical slot. The fields are neither const nor readonly, so any code
 * can reassign them at run time. A private Concatenator enum is declared at the end.
 */
using UnityEngine;

namespace Rogue {
	public static partial class Localization {
		/// <summary>
		/// Any lookup sees the string value, not the field name. Renaming a field without changing
		/// its string leaves the key as it was, and changing the string alone changes the key every
		/// caller uses. Keeping the two identical makes a key easy to find from either side.
		/// </summary>
		public static string PRONOUN_he 		= "PRONOUN_he";
		public static string PRONOUN_his 		= "PRONOUN_his";
		public static string PRONOUN_a_man		= "PRONOUN_a_man";
		public static string PRONOUN_him		= "PRONOUN_him";
		public static string PRONOUN_himself	= "PRONOUN_himself";
		/// <summary>
		/// The capitalized keys are separate entries. They form the second half of each PRONOUNS
		/// row, in the same order as the lower-case five above them.
		/// </summary>
		public static string PRONOUN_He 		= "PRONOUN_He";
		public static string PRONOUN_His		= "PRONOUN_His";
		public static string PRONOUN_A_man		= "PRONOUN_A_man";
		public static string PRONOUN_Him		= "PRONOUN_Him";
		public static string PRONOUN_Himself	= "PRONOUN_Himself";
		public static string PRONOUN_she 		= "PRONOUN_she";
		public static string PRONOUN_hers 		= "PRONOUN_hers";
		public static string PRONOUN_a_woman	= "PRONOUN_a_woman";
		public static string PRONOUN_her		= "PRONOUN_her";
		public static string PRONOUN_herself	= "PRONOUN_herself";
		public static string PRONOUN_She 		= "PRONOUN_She";
		public static string PRONOUN_Hers		= "PRONOUN_Hers";
		public static string PRONOUN_A_woman	= "PRONOUN_A_woman";
		public static string PRONOUN_Her		= "PRONOUN_Her";
		public static string PRONOUN_Herself	= "PRONOUN_Herself";
		/// <summary>
		/// "it" is the same word as subject and object, so the suffixes keep the two keys apart.
		/// Without them both fields would hold "PRONOUN_it", and columns 0 and 3 of the neuter
		/// PRONOUNS row would become the same key.
		/// </summary>
		public static string PRONOUN_it_sub 	= "PRONOUN_it_sub";
		public static string PRONOUN_its 		= "PRONOUN_its";
		public static string PRONOUN_a_creature	= "PRONOUN_a_creature";
		public static string PRONOUN_it_obj		= "PRONOUN_it_obj";
		public static string PRONOUN_itself		= "PRONOUN_itself";
		public static string PRONOUN_It_sub 	= "PRONOUN_It_sub";
		public static string PRONOUN_Its 		= "PRONOUN_Its";
		public static string PRONOUN_A_creature	= "PRONOUN_A_creature";
		public static string PRONOUN_It_obj		= "PRONOUN_It_obj";
		public static string PRONOUN_Itself		= "PRONOUN_Itself";
		/// <summary>
		/// Rows are 0 for the he-keys, 1 for the she-keys and 2 for the it-keys. Columns 0 to 4 are
		/// the subject, possessive, "a ..." noun, object and reflexive keys, and columns 5 to 9 are
		/// the same slots capitalized, so column c + 5 is the capitalized form of column c. For
		/// example, PRONOUNS[1, 8] is "PRONOUN_Her" and PRONOUNS[2, 3] is "PRONOUN_it_obj". The
		/// array copies the field values once, during static initialization, so reassigning a
		/// PRONOUN_ field later does not change the grid. Static initializers in one file run in
		/// textual order, so a pronoun field moved below this declaration would still be null when
		/// the grid is built.
		/// </summary>
		private static readonly string[,] PRONOUNS = {
			{ PRONOUN_he, PRONOUN_his, PRONOUN_a_man, PRONOUN_him, PRONOUN_himself, PRONOUN_He, PRONOUN_His, PRONOUN_A_man, PRONOUN_Him, PRONOUN_Himself },
			{ PRONOUN_she, PRONOUN_hers, PRONOUN_a_woman, PRONOUN_her, PRONOUN_herself, PRONOUN_She, PRONOUN_Hers, PRONOUN_A_woman, PRONOUN_Her, PRONOUN_Herself },
			{ PRONOUN_it_sub, PRONOUN_its, PRONOUN_a_creature, PRONOUN_it_obj, PRONOUN_itself, PRONOUN_It_sub, PRONOUN_Its, PRONOUN_A_creature, PRONOUN_It_obj, PRONOUN_Itself },
		};

		/// <summary>
		/// Description keys for four screens or actions, kept apart from the in-game message keys
		/// below.
		/// </summary>
		public static string RETIRE_ROGUE_DESC		= "RETIRE_ROGUE_DESC";
		public static string DELETE_ACCOUNT_DESC	= "DELETE_ACCOUNT_DESC";
		public static string CONFIG_SCREEN_DESC		= "CONFIG_SCREEN_DESC";
		public static string LOADING_SCREEN_DESC	= "LOADING_SCREEN_DESC";

		/// <summary>
		/// Town location keys. RESET_DUNGEON is declared in the same group even though its name is
		/// not a place.
		/// </summary>
		public static string PLAYER_STASH		= "PLAYER_STASH";
		public static string MARKET_SQUARE		= "MARKET_SQUARE";
		public static string LEOS_WORKSHOP		= "LEOS_WORKSHOP";
		public static string ARTISAN_GUILD		= "ARTISAN_GUILD";
		public static string DIVINER_GUILD		= "DIVINER_GUILD";
		public static string WIZARD_GUILD		= "WIZARD_GUILD";
		public static string NIBAR_SHRINE		= "NIBAR_SHRINE";
		public static string FUBAR_SHRINE		= "FUBAR_SHRINE";
		public static string FROSTMOURN_INN		= "FROSTMOURN_INN";
		public static string RESET_DUNGEON		= "RESET_DUNGEON";

		/// <summary>
		/// From here to SPAWN_NABON, each encounter has a _DESC key followed by its action key. All
		/// actions use the SPAWN_ prefix except the puzzle's, which uses START_PUZZLE.
		/// </summary>
		public static string TRAVELER_DESC		= "TRAVELER_DESC";
		public static string SPAWN_TRAVELER		= "SPAWN_TRAVELER";
		public static string ARTIFICER_DESC		= "ARTIFICER_DESC";
		public static string SPAWN_ARTIFICER	= "SPAWN_ARTIFICER";
		public static string EQUALIZER_DESC		= "EQUALIZER_DESC";
		public static string SPAWN_EQUALIZER	= "SPAWN_EQUALIZER";
		public static string SPIDER_CAVE_DESC	= "SPIDER_CAVE_DESC";
		public static string SPAWN_SPIDER_CAVE	= "SPAWN_SPIDER_CAVE";
		public static string WORSHIPPERS_DESC	= "WORSHIPPERS_DESC";
		public static string SPAWN_WORSHIPPERS	= "SPAWN_WORSHIPPERS";
		public static string BALTHAR_DESC		= "BALTHAR_DESC";
		public static string SPAWN_BALTHAR		= "SPAWN_BALTHAR";
		public static string STEALER_DESC		= "STEALER_DESC";
		public static string SPAWN_STEALER		= "SPAWN_STEALER";
		public static string MARKSMAN_DESC		= "MARKSMAN_DESC";
		public static string SPAWN_MARKSMAN		= "SPAWN_MARKSMAN";
		public static string BIERKOFF_DESC		= "BIERKOFF_DESC";
		public static string SPAWN_BIERKOFF		= "SPAWN_BIERKOFF";
		public static string OUTCAST_DESC		= "OUTCAST_DESC";
		public static string SPAWN_OUTCAST		= "SPAWN_OUTCAST";
		public static string CALFAXX_DESC		= "CALFAXX_DESC";
		public static string SPAWN_CALFAXX		= "SPAWN_CALFAXX";
		public static string PEARGELE_DESC		= "PEARGELE_DESC";
		public static string SPAWN_PEARGELE		= "SPAWN_PEARGELE";
		public static string PUZZLE_DESC		= "PUZZLE_DESC";
		public static string START_PUZZLE		= "START_PUZZLE";
		public static string DREAMWEAVER_DESC	= "DREAMWEAVER_DESC";
		public static string SPAWN_DREAMWEAVER	= "SPAWN_DREAMWEAVER";
		public static string CHIEFTAIN_DESC		= "CHIEFTAIN_DESC";
		public static string SPAWN_CHIEFTAIN	= "SPAWN_CHIEFTAIN";
		public static string CARETAKER_DESC		= "CARETAKER_DESC";
		public static string SPAWN_CARETAKER	= "SPAWN_CARETAKER";
		public static string CEMETERY_DESC		= "CEMETERY_DESC";
		public static string SPAWN_CEMETERY		= "SPAWN_CEMETERY";
		public static string SALESMAN_DESC		= "SALESMAN_DESC";
		public static string SPAWN_SALESMAN		= "SPAWN_SALESMAN";
		public static string GURMUR_DESC		= "GURMUR_DESC";
		public static string SPAWN_GURMUR		= "SPAWN_GURMUR";
		public static string BADAKATH_DESC		= "BADAKATH_DESC";
		public static string SPAWN_BADAKATH		= "SPAWN_BADAKATH";
		public static string NABON_DESC			= "NABON_DESC";
		public static string SPAWN_NABON		= "SPAWN_NABON";
		/// <summary>
		/// These two keys have no _DESC or SPAWN_ partner.
		/// </summary>
		public static string THE_KING			= "THE_KING";
		public static string THE_QUEEN			= "THE_QUEEN";

		/// <summary>
		/// Main quest description and its action, laid out like the encounter pairs above.
		/// </summary>
		public static string MAIN_QUEST_DESC	= "MAIN_QUEST_DESC";
		public static string CHALLENGE_KING		= "CHALLENGE_KING";

		/// <summary>
		/// CANT_AFFORD_FEE and QUEST_ITEM_FOUND each stand alone, with no variants.
		/// </summary>
		public static string CANT_AFFORD_FEE = "CANT_AFFORD_FEE";

		public static string QUEST_ITEM_FOUND = "QUEST_ITEM_FOUND";

		/// <summary>
		/// One key for each way a falling boulder can end. STEP_ASIDE and STEPS_ASIDE differ only
		/// in verb form, so a caller must pick the right one for the subject it describes.
		/// </summary>
		public static string BOULDER_FALLS_BUT_IS_CAUGHT	= "BOULDER_FALLS_BUT_IS_CAUGHT";
		public static string BOULDER_FALLS_PASS_THROUGH		= "BOULDER_FALLS_PASS_THROUGH";
		public static string BOULDER_FALLS_STEP_ASIDE		= "BOULDER_FALLS_STEP_ASIDE";
		public static string BOULDER_FALLS_STEPS_ASIDE		= "BOULDER_FALLS_STEPS_ASIDE";
		public static string BOULDER_FALLS_AND_FLATTENS		= "BOULDER_FALLS_AND_FLATTENS";
		public static string BOULDER_FALLS_AND_SINKS		= "BOULDER_FALLS_AND_SINKS";
		public static string BOULDER_FALLS_DOWN				= "BOULDER_FALLS_DOWN";

		/// <summary>
		/// Each tile outcome comes in a THE_ and an A_ form, four outcomes in all, giving eight
		/// keys.
		/// </summary>
		public static string THE_BOULDER_SINKS_TILE		= "THE_BOULDER_SINKS_TILE";
		public static string A_BOULDER_SINKS_TILE		= "A_BOULDER_SINKS_TILE";
		public static string THE_BOULDER_BREAKS_TILE	= "THE_BOULDER_BREAKS_TILE";
		public static string A_BOULDER_BREAKS_TILE		= "A_BOULDER_BREAKS_TILE";
		public static string THE_BOULDER_SEALS_TILE		= "THE_BOULDER_SEALS_TILE";
		public static string A_BOULDER_SEALS_TILE		= "A_BOULDER_SEALS_TILE";
		public static string THE_BOULDER_DESTROYS_ALL	= "THE_BOULDER_DESTROYS_ALL";
		public static string A_BOULDER_DESTROYS_ALL		= "A_BOULDER_DESTROYS_ALL";

		/// <summary>
		/// Gate messages mirror the boulder ones but have only four outcomes and no THE_/A_ split.
		/// </summary>
		public static string GATE_FALLS_PASS_THROUGH	= "GATE_FALLS_PASS_THROUGH";
		public static string GATE_FALLS_STEP_ASIDE		= "GATE_FALLS_STEP_ASIDE";
		public static string GATE_FALLS_STEPS_ASIDE		= "GATE_FALLS_STEPS_ASIDE";
		public static string GATE_FALLS_AND_MANGLES		= "GATE_FALLS_AND_MANGLES";

		/// <summary>
		/// Four lock-picking outcomes: success, failure, trap sprung and critical failure.
		/// </summary>
		public static string PICK_LOCK_SUCCESS		= "PICK_LOCK_SUCCESS";
		public static string PICK_LOCK_FAILURE		= "PICK_LOCK_FAILURE";
		public static string PICK_LOCK_TRAP_SPRUNG	= "PICK_LOCK_TRAP_SPRUNG";
		public static string PICK_LOCK_CRIT_FAILURE	= "PICK_LOCK_CRIT_FAILURE";

		/// <summary>
		/// Refusal messages for doors and locked tiles.
		/// </summary>
		public static string BROKEN_DOOR_WONT_CLOSE	= "BROKEN_DOOR_WONT_CLOSE";
		public static string CANT_OPEN_LOCKED_TILE	= "CANT_OPEN_LOCKED_TILE";

		/// <summary>
		/// Kick outcomes. KICK_TRAP_SPRUNG parallels PICK_LOCK_TRAP_SPRUNG above.
		/// </summary>
		public static string KICK_CRACKS_WIDE_OPEN	= "KICK_CRACKS_WIDE_OPEN";
		public static string KICK_CRACKS_TO_PIECES	= "KICK_CRACKS_TO_PIECES";
		public static string KICK_TUMBLES_TO_GROUND	= "KICK_TUMBLES_TO_GROUND";
		public static string KICK_DOESNT_BUDGE		= "KICK_DOESNT_BUDGE";
		public static string KICK_TRIP_OVER			= "KICK_TRIP_OVER";
		public static string KICK_PROPERLY_DEFILED	= "KICK_PROPERLY_DEFILED";
		public static string KICK_SPAWN_OCCUPANT	= "KICK_SPAWN_OCCUPANT";
		public static string KICK_STUCK_FOR_GOOD	= "KICK_STUCK_FOR_GOOD";
		public static string KICK_SPRINGS_BACK		= "KICK_SPRINGS_BACK";
		public static string KICK_REVOLVES_BACK		= "KICK_REVOLVES_BACK";
		public static string KICK_TRAP_SPRUNG		= "KICK_TRAP_SPRUNG";

		/// <summary>
		/// Refusals for broken or defiled tiles and for disarming a pit trap.
		/// </summary>
		public static string CANT_USE_BROKEN_TILE	= "CANT_USE_BROKEN_TILE";
		public static string CANT_USE_DEFILED_TILE	= "CANT_USE_DEFILED_TILE";
		public static string CANT_DISARM_PIT_TRAP	= "CANT_DISARM_PIT_TRAP";

		/// <summary>
		/// Three harvest outcomes, with the same success, failure and critical failure split as
		/// picking locks but without a trap case.
		/// </summary>
		public static string HARVEST_SUCCESS		= "HARVEST_SUCCESS";
		public static string HARVEST_FAILURE		= "HARVEST_FAILURE";
		public static string HARVEST_CRIT_FAILURE	= "HARVEST_CRIT_FAILURE";

		/// <summary>
		/// BROWSE_THROUGH_CONTENTS stands alone.
		/// </summary>
		public static string BROWSE_THROUGH_CONTENTS = "BROWSE_THROUGH_CONTENTS";

		/// <summary>
		/// Six action keys. The TRY_TO_ list below follows the same order, so entry n here lines up
		/// with entry n there: BEGIN_TO_PRACTICE with TRY_TO_PRACTICE, through
		/// PLAY_TRAGICAL_GATHERING with TRY_TO_PLAY_TCG.
		/// </summary>
		public static string BEGIN_TO_PRACTICE		= "BEGIN_TO_PRACTICE";
		public static string LOOK_INTO_THE_DEPTHS	= "LOOK_INTO_THE_DEPTHS";
		public static string CONTEMPLATE_THOUGHTS	= "CONTEMPLATE_THOUGHTS";
		public static string DELVE_IN_YOUR_THOUGHTS	= "DELVE_IN_YOUR_THOUGHTS";
		public static string MARVEL_DINGBAT_WELL	= "MARVEL_DINGBAT_WELL";
		public static string PLAY_TRAGICAL_GATHERING = "PLAY_TRAGICAL_GATHERING";

		/// <summary>
		/// The TRY_TO_ counterparts, declared in the same order as the six keys above.
		/// </summary>
		public static string TRY_TO_PRACTICE= "TRY_TO_PRACTICE";
		public static string TRY_TO_LOOK_INTO= "TRY_TO_LOOK_INTO";
		public static string TRY_TO_CONTEMPLATE= "TRY_TO_CONTEMPLATE";
		public static string TRY_TO_DELVE_IN= "TRY_TO_DELVE_IN";
		public static string TRY_TO_MARVEL= "TRY_TO_MARVEL";
		public static string TRY_TO_PLAY_TCG= "TRY_TO_PLAY_TCG";

		/// <summary>
		/// Refusal keys. BROKEN_CANT_PLAY_TCG follows after a gap in the declarations.
		/// </summary>
		public static string BROKEN_CANT_TEACH_YOU	= "BROKEN_CANT_TEACH_YOU";
		public static string DOUSED_CANT_TEACH_YOU	= "DOUSED_CANT_TEACH_YOU";
		public static string NOT_SPIRITUALLY_ATTUNED= "NOT_SPIRITUALLY_ATTUNED";

		public static string BROKEN_CANT_PLAY_TCG	= "BROKEN_CANT_PLAY_TCG";

		/// <summary>
		/// Trap kinds in the order bear trap, spike trap, spider web, spiked pit, water pit, magic
		/// trap. Only the spider web also has a BLIND_FLOAT_ variant.
		/// </summary>
		public static string BLIND_STEP_BEAR_TRAP	= "BLIND_STEP_BEAR_TRAP";
		public static string BLIND_STEP_SPIKE_TRAP	= "BLIND_STEP_SPIKE_TRAP";
		public static string BLIND_STEP_SPIDER_WEB	= "BLIND_STEP_SPIDER_WEB";
		public static string BLIND_FLOAT_SPIDER_WEB	= "BLIND_FLOAT_SPIDER_WEB";
		public static string BLIND_STEP_SPIKED_PIT	= "BLIND_STEP_SPIKED_PIT";
		public static string BLIND_STEP_WATER_PIT	= "BLIND_STEP_WATER_PIT";
		public static string BLIND_STEP_MAGIC_TRAP	= "BLIND_STEP_MAGIC_TRAP";

		/// <summary>
		/// TRAP_MASTER_CRIT_FAILURE comes first, followed by one critical-failure key per trap kind
		/// in the BLIND_STEP_ order.
		/// </summary>
		public static string TRAP_MASTER_CRIT_FAILURE	= "TRAP_MASTER_CRIT_FAILURE";
		public static string BEAR_TRAP_CRIT_FAILURE		= "BEAR_TRAP_CRIT_FAILURE";
		public static string SPIKE_TRAP_CRIT_FAILURE	= "SPIKE_TRAP_CRIT_FAILURE";
		public static string SPIDER_WEB_CRIT_FAILURE	= "SPIDER_WEB_CRIT_FAILURE";
		public static string SPIKED_PIT_CRIT_FAILURE	= "SPIKED_PIT_CRIT_FAILURE";
		public static string WATER_PIT_CRIT_FAILURE		= "WATER_PIT_CRIT_FAILURE";
		public static string MAGIC_TRAP_CRIT_FAILURE	= "MAGIC_TRAP_CRIT_FAILURE";

		/// <summary>
		/// One shared success key comes first, then one failure key per trap kind, in the same
		/// order as the lists above.
		/// </summary>
		public static string REST_IN_TRAP_SUCCESS	= "REST_IN_TRAP_SUCCESS";
		public static string BEAR_TRAP_REST_FAILURE = "BEAR_TRAP_REST_FAILURE";
		public static string SPIKE_TRAP_REST_FAILURE= "SPIKE_TRAP_REST_FAILURE";
		public static string SPIDER_WEB_REST_FAILURE= "SPIDER_WEB_REST_FAILURE";
		public static string SPIKED_PIT_REST_FAILURE= "SPIKED_PIT_REST_FAILURE";
		public static string WATER_PIT_REST_FAILURE	= "WATER_PIT_REST_FAILURE";
		public static string MAGIC_TRAP_REST_FAILURE= "MAGIC_TRAP_REST_FAILURE";

		/// <summary>
		/// A three-by-three set: each trigger kind (ALARM, CRUSH, GATE) has a BLIND_STEP_, a
		/// STEP_ON_ and a YOU_SEE_ key. A new trigger kind needs all three.
		/// </summary>
		public static string BLIND_STEP_ALARM_TRIGGER	= "BLIND_STEP_ALARM_TRIGGER";
		public static string BLIND_STEP_CRUSH_TRIGGER	= "BLIND_STEP_CRUSH_TRIGGER";
		public static string BLIND_STEP_GATE_TRIGGER	= "BLIND_STEP_GATE_TRIGGER";
		public static string STEP_ON_ALARM_TRIGGER		= "STEP_ON_ALARM_TRIGGER";
		public static string STEP_ON_CRUSH_TRIGGER		= "STEP_ON_CRUSH_TRIGGER";
		public static string STEP_ON_GATE_TRIGGER		= "STEP_ON_GATE_TRIGGER";
		public static string YOU_SEE_ALARM_TRIGGER		= "YOU_SEE_ALARM_TRIGGER";
		public static string YOU_SEE_CRUSH_TRIGGER		= "YOU_SEE_CRUSH_TRIGGER";
		public static string YOU_SEE_GATE_TRIGGER		= "YOU_SEE_GATE_TRIGGER";

		/// <summary>
		/// The COD_ keys form the largest group. Most name one source, such as an aura, a poison, a
		/// trap, a spell or a device. COD_RETIRE, COD_CHEATER and COD_UNKNOWN are general cases.
		/// </summary>
		public static string COD_RETIRE = "COD_RETIRE";
		public static string COD_CHEATER = "COD_CHEATER";
		public static string COD_UNKNOWN = "COD_UNKNOWN";
		public static string COD_FAILED_JUMP = "COD_FAILED_JUMP";
		public static string COD_SHIELD_BASH = "COD_SHIELD_BASH";
		public static string COD_LAVA_CHASM = "COD_LAVA_CHASM";
		public static string COD_WATER_CHASM = "COD_WATER_CHASM";
		public static string COD_SOUL_GEM = "COD_SOUL_GEM";
		public static string COD_FIRE_AURA = "COD_FIRE_AURA";
		public static string COD_FROST_AURA = "COD_FROST_AURA";
		public static string COD_SHOCK_AURA = "COD_SHOCK_AURA";
		public static string COD_POISON_AURA = "COD_POISON_AURA";
		public static string COD_DISEASE_AURA = "COD_DISEASE_AURA";
		public static string COD_HATEFUL_AURA = "COD_HATEFUL_AURA";
		public static string COD_ASPHYXIATION = "COD_ASPHYXIATION";
		public static string COD_PETRIFICATION = "COD_PETRIFICATION";
		public static string COD_CURSE_OF_AGONY = "COD_CURSE_OF_AGONY";
		public static string COD_DEADLY_POISON = "COD_DEADLY_POISON";
		public static string COD_LEECHING_POISON = "COD_LEECHING_POISON";
		public static string COD_BLOODY_FLUX = "COD_BLOODY_FLUX";
		public static string COD_BEING_ON_FIRE = "COD_BEING_ON_FIRE";
		public static string COD_BLEEDING_WOUND = "COD_BLEEDING_WOUND";
		public static string COD_EAT_TOO_MUCH = "COD_EAT_TOO_MUCH";
		public static string COD_DRINK_TOO_MUCH = "COD_DRINK_TOO_MUCH";
		public static string COD_HUNGER_DAMAGE = "COD_HUNGER_DAMAGE";
		public static string COD_THIRST_DAMAGE = "COD_THIRST_DAMAGE";
		public static string COD_PENETRATION = "COD_PENETRATION";
		public static string COD_REFLECTION = "COD_REFLECTION";
		/// <summary>
		/// COD_KILLED_BY names no source itself, unlike its neighbours.
		/// </summary>
		public static string COD_KILLED_BY = "COD_KILLED_BY";
		public static string COD_BOULDER = "COD_BOULDER";
		public static string COD_BREAK_DOOR = "COD_BREAK_DOOR";
		public static string COD_FALLING_GATE = "COD_FALLING_GATE";
		public static string COD_JERKED_BY_LEVER = "COD_JERKED_BY_LEVER";
		public static string COD_LEVER_HIT_NUTS = "COD_LEVER_HIT_NUTS";
		public static string COD_SHROOM_SPORES = "COD_SHROOM_SPORES";
		public static string COD_BOOMSHROOM = "COD_BOOMSHROOM";
		public static string COD_BREAK_SIGN = "COD_BREAK_SIGN";
		public static string COD_BREAK_STORAGE = "COD_BREAK_STORAGE";
		public static string COD_PICK_STORAGE = "COD_PICK_STORAGE";
		/// <summary>
		/// Numbered keys come in _1 and _2 pairs. The trap pairs cover five kinds (bear trap, spike
		/// trap, spiked pit, water pit, magic trap), with no spider web entry, unlike the trap
		/// lists above.
		/// </summary>
		public static string COD_BEAR_TRAP_1 = "COD_BEAR_TRAP_1";
		public static string COD_SPIKE_TRAP_1 = "COD_SPIKE_TRAP_1";
		public static string COD_SPIKED_PIT_1 = "COD_SPIKED_PIT_1";
		public static string COD_WATER_PIT_1 = "COD_WATER_PIT_1";
		public static string COD_MAGIC_TRAP_1 = "COD_MAGIC_TRAP_1";
		public static string COD_BEAR_TRAP_2 = "COD_BEAR_TRAP_2";
		public static string COD_SPIKE_TRAP_2 = "COD_SPIKE_TRAP_2";
		public static string COD_SPIKED_PIT_2 = "COD_SPIKED_PIT_2";
		public static string COD_WATER_PIT_2 = "COD_WATER_PIT_2";
		public static string COD_MAGIC_TRAP_2 = "COD_MAGIC_TRAP_2";
		public static string COD_BURNING = "COD_BURNING";
		public static string COD_CURSED_HEALING = "COD_CURSED_HEALING";
		/// <summary>
		/// More _1/_2 pairs: holy water, spell damage and instant death each have two keys.
		/// </summary>
		public static string COD_HOLY_WATER_1 = "COD_HOLY_WATER_1";
		public static string COD_HOLY_WATER_2 = "COD_HOLY_WATER_2";
		public static string COD_ENERGY_STRAIN = "COD_ENERGY_STRAIN";
		public static string COD_MISCAST = "COD_MISCAST";
		public static string COD_SPELL_DAMAGE_1 = "COD_SPELL_DAMAGE_1";
		public static string COD_SPELL_DAMAGE_2 = "COD_SPELL_DAMAGE_2";
		public static string COD_INSTANT_DEATH_1 = "COD_INSTANT_DEATH_1";
		public static string COD_INSTANT_DEATH_2 = "COD_INSTANT_DEATH_2";
		public static string COD_TRANSMUTE_FAIL = "COD_TRANSMUTE_FAIL";
		public static string COD_MANA_BURN = "COD_MANA_BURN";
		public static string COD_SPINAL_TAP = "COD_SPINAL_TAP";
		/// <summary>
		/// COD_FAIL_PUZZLE and COD_LOSE_PUZZLE are two separate keys for the puzzle.
		/// </summary>
		public static string COD_LOSE_TCG = "COD_LOSE_TCG";
		public static string COD_FAIL_PUZZLE = "COD_FAIL_PUZZLE";
		public static string COD_LOSE_PUZZLE = "COD_LOSE_PUZZLE";
		public static string COD_ZOMBIE_POX = "COD_ZOMBIE_POX";
		public static string COD_HYPOTHERMIA = "COD_HYPOTHERMIA";
		public static string COD_FAIL_SIGNING = "COD_FAIL_SIGNING";
		public static string COD_STRANGE_DEVICE = "COD_STRANGE_DEVICE";

		/// <summary>
		/// The DLG_ keys include six numbered DLG_ROUNDS_PLAYED_ variants, 0 to 5, and three wish
		/// keys in first, second, third order.
		/// </summary>
		public static string DLG_FINAL_VERDICT			= "DLG_FINAL_VERDICT";
		public static string DLG_DEATH_GREETING			= "DLG_DEATH_GREETING";
		public static string DLG_ROUNDS_PLAYED_0		= "DLG_ROUNDS_PLAYED_0";
		public static string DLG_ROUNDS_PLAYED_1		= "DLG_ROUNDS_PLAYED_1";
		public static string DLG_ROUNDS_PLAYED_2		= "DLG_ROUNDS_PLAYED_2";
		public static string DLG_ROUNDS_PLAYED_3		= "DLG_ROUNDS_PLAYED_3";
		public static string DLG_ROUNDS_PLAYED_4		= "DLG_ROUNDS_PLAYED_4";
		public static string DLG_ROUNDS_PLAYED_5		= "DLG_ROUNDS_PLAYED_5";
		public static string DLG_FIRST_WISH				= "DLG_FIRST_WISH";
		public static string DLG_SECOND_WISH			= "DLG_SECOND_WISH";
		public static string DLG_THIRD_WISH				= "DLG_THIRD_WISH";

		/// <summary>
		/// One description key for each of the four attribute modifiers.
		/// </summary>
		public static string STRENGTH_MODIFIER_DESC		= "STRENGTH_MODIFIER_DESC";
		public static string AGILITY_MODIFIER_DESC		= "AGILITY_MODIFIER_DESC";
		public static string STAMINA_MODIFIER_DESC		= "STAMINA_MODIFIER_DESC";
		public static string CHARISMA_MODIFIER_DESC		= "CHARISMA_MODIFIER_DESC";

		/// <summary>
		/// Resistance and amulet cooldown descriptions.
		/// </summary>
		public static string RESISTANCE_DESC			= "RESISTANCE_DESC";
		public static string AMULET_COOLDOWN_DESC		= "AMULET_COOLDOWN_DESC";

		/// <summary>
		/// CAN_LEARN_TALENT_DESC stands alone.
		/// </summary>
		public static string CAN_LEARN_TALENT_DESC		= "CAN_LEARN_TALENT_DESC";

		/// <summary>
		/// Summary keys for the king screen and the death screen, plus the king screen's story
		/// text.
		/// </summary>
		public static string KING_SCREEN_STORY			= "KING_SCREEN_STORY";
		public static string KING_SCREEN_SUMMARY		= "KING_SCREEN_SUMMARY";
		public static string DEATH_SCREEN_SUMMARY		= "DEATH_SCREEN_SUMMARY";

		/// <summary>
		/// One hero screen description per class, six in all. Adding a class means adding a key
		/// here.
		/// </summary>
		public static string HERO_SCREEN_WARRIOR_DESC	= "HERO_SCREEN_WARRIOR_DESC";
		public static string HERO_SCREEN_ARCHER_DESC	= "HERO_SCREEN_ARCHER_DESC";
		public static string HERO_SCREEN_ASSASSIN_DESC	= "HERO_SCREEN_ASSASSIN_DESC";
		public static string HERO_SCREEN_PALADIN_DESC	= "HERO_SCREEN_PALADIN_DESC";
		public static string HERO_SCREEN_WIZARD_DESC	= "HERO_SCREEN_WIZARD_DESC";
		public static string HERO_SCREEN_WARLOCK_DESC	= "HERO_SCREEN_WARLOCK_DESC";

		/// <summary>
		/// Concatenator is private, so only code inside Localization, in any of its partial files,
		/// can name it. It has three members: Paragraph, LineBreak and Space.
		/// </summary>
		private enum Concatenator {
			Paragraph,
			LineBreak,
			Space,
		}
	}
}
