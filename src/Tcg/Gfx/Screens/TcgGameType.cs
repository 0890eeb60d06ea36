/*
 * Game types with explicit values, Tutorial 0 to Mythic 4.
 */
namespace Tcg.Gfx.Screens
{

	public enum TcgGameType
	{
	// Support/Default
		Tutorial = 0,
		  Casual = 1,
		  Normal = 2,
		 Heroic = 3,
		 Mythic = 4
}
}
