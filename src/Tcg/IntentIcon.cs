/*
 * Intent icons from Undefined 0 to Double 15; Entries, 16, equals the count of members before it,
 * Undefined included.
 */
namespace Tcg
{

	public enum IntentIcon
	{
	// Support
		Undefined,

	// Runtime/Default
		MissTurn,
		Special,
		Unknown,

		Attack,

		Curse,
		Poison,
		Disease,
		Burn,
		Chill,
		Fear,
		Shock,
		Stun,
		Wound,
		Break,

		Double,

		Entries
	}
}
