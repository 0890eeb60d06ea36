/*
 * Lists hair colours; Entries, value 8, equals the count of colours before it.
 */
namespace Rogue.Logic.Creatures
{

	public enum HairColor
	{
	// Runtime
		 Black,
		  Grey,
		 White,
		 Light,
		  Dark,
		Ginger,
		Copper,
		Blonde,

	// Support
		Entries,
	}

}
