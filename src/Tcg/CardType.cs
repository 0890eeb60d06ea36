/*
 * Card kinds; Undefined is 0, then Effect 1 through Item 11.
 */
namespace Tcg
{
	public enum CardType
	{
	// Runtime/Default
		Undefined,
		   Effect,
		    Curse,
		   Poison,
		  Disease,
		    Attack,
		   Defense,
		   Enchant,
		  Amulet,
		    Ring,
		    Spell,
		     Item,
}
}
