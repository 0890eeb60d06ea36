/*
 * Four short and four long hair styles, numbered 0 to 7, with Entries set to 8.
 */
namespace Rogue.Logic.Creatures
{

	public enum HairStyle
	{
	// Runtime/Default
		Short1 = 0,
		Short2 = 1,
		Short3 = 2,
		Short4 = 3,
		 Long1 = 4,
		 Long2 = 5,
		 Long3 = 6,
		 Long4 = 7,

		Entries = 8,
	}

}
