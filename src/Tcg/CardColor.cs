/*
 * Card colour tiers; Undefined is 0, so it is the default value of any CardColor field.
 */
namespace Tcg
{
	public enum CardColor
	{
	// Runtime/Default
		Undefined,
		   Status,
		   Common,
		 Uncommon,
		   Unique,
		Legendary,
	}
}
