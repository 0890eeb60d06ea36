/*
 * Tutorial identifiers, grouped by topic in the comments; their values rise by one in declared
 * order.
 */
namespace Rogue
{
	public enum Tutorial
	{
		/// <summary>
		/// At -1, UNDEFINED leaves INTRODUCTION_1 as zero, so INTRODUCTION_1 is the default value.
		/// </summary>
		UNDEFINED = -1,

		//Start game
		INTRODUCTION_1,
		INTRODUCTION_2,

		//General Gameplay
		MOVE_BUTTONS,
		BASIC_ATTACK,
		USE_BUTTON,
		LOOT_BUTTON,
		REST_BUTTON,
		SATIATED_REST,

		//Inventory
		EQUIP_BUTTON,
		OFFHAND_EQUIP,
		MOUSE_EQUIP,
		DROP_BUTTON,
		THROW_BUTTON,

		//Combat
		ATTACK_BUTTON,
		REARM_BUTTON,

		USE_ENTRANCES,

		//Talents
		TALENT_GAIN_1,
		TALENT_GAIN_2,
		USE_TALENTS,

		//Misc. Interractions
		CAST_SPELLS,
		BIND_HOTKEYS,
		ORDER_BUTTON,
		TRAVEL_BUTTON,
		SEARCH_BUTTON,
		JUMP_BUTTON,

		LOOK_BUTTON,
		SORT_BUTTON,

		GAIN_HERITAGE,
		CHAT_BUTTON,
	}
}
