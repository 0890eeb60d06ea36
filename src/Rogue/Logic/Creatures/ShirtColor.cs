/*
 * Lists shirt colours; Entries, value 8, equals the count of colours before it.
 */
namespace Rogue.Logic.Creatures
{

	public enum ShirtColor
	{
	// Runtime
		  Black,
		    Red,
		  Green,
		   Blue,
		 Orange,
		 Yellow,
		   Pink,
		  White,

	// Support
		Entries,
	}

}
