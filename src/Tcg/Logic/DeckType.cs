/*
 * Deck piles with explicit values: Draft 0, Draw 1, Discard 2.
 */
namespace Tcg.Logic
{

	public enum DeckType
	{
	// Support/Default
		Draft = 0,
		   Draw = 1,
		Discard = 2
	}
}
