/*
 * Lists cloak colours; Entries, value 7, equals the count of colours before it.
 */
namespace Rogue.Logic.Creatures
{

	public enum CloakColor
	{
	// Runtime
		Brown,
		  Red,
		Green,
		 Blue,
		Purple,
		Black,
		White,

	// Support
		Entries,
	}

}
