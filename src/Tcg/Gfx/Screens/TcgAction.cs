/*
 * Card actions; Undefined is 0, the copy and upgrade actions are 1 to 3, DiscardCard is 4, and the
 * exhaust actions are 5 to 9.
 */
namespace Tcg.Gfx.Screens
{

	public enum TcgAction
	{
	// Support
		Undefined,

	// Runtime/Teller
		CopyCard,
		UpgradeCard,
		CopyAndUpgrade,

		DiscardCard,

		ExhaustCard,
		ExhaustCurse,
		ExhaustPoison,
		ExhaustDisease,
		ExhaustEffect
	}
}
