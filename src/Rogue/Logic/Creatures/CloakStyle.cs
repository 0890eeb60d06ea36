/*
 * Lists cloak placements; Entries, value 6, equals the count of styles before it.
 */
namespace Rogue.Logic.Creatures
{

	public enum CloakStyle
	{
	// Runtime
		   None,
		   Back,
		   Left,
		  Right,
		LeftBack,
		RightBack,

	// Support
		Entries,
	}

}
