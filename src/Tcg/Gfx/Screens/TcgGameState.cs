/*
 * Game states numbered in order from Initialize 0 to PlayerLost 20; HandleNPC0 to HandleNPC4 are
 * 14 to 18, so HandleNPCk equals 14 plus k.
 */
namespace Tcg.Gfx.Screens
{

	public enum TcgGameState
	{
	// Support/Default
		Initialize = 0,

		 SelectCard,
		Move1stCard,
		Move2ndCard,
		Move3rdCard,

		 StartTurn,
		 PlayCards,
		SelectTarget,
		RemoveCorpse,

		 PeekCards,
		SelectPeek,
		DiscardPeek,
		ReturnPeek,

		EndTurn,

		HandleNPC0,
		HandleNPC1,
		HandleNPC2,
		HandleNPC3,
		HandleNPC4,

		PlayerWon,
		PlayerLost,
	}
}
