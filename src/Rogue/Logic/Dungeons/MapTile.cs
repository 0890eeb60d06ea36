/*
 * Tile codes with explicit values: WALL 0, FLOOR 1, fifty D codes D00 to D49 at 2 to 51, feature
 * tiles from CHASM 52 to CLOSER 77, and CREATURE last at 78.
 */
namespace Rogue.Logic.Dungeons
{

	public enum MapTile
	{
	// Runtime  Default
		WALL =  0,
		FLOOR = 1,

		 /// <summary>
		 /// Each Dnn code equals nn plus 2; for example, D17 is 19.
		 /// </summary>
		 D00 = 2,
		 D01 = 3,
		 D02 = 4,
		 D03 = 5,
		 D04 = 6,
		 D05 = 7,
		 D06 = 8,
		 D07 = 9,
		 D08 = 10,
		 D09 = 11,

		 D10 = 12,
		 D11 = 13,
		 D12 = 14,
		 D13 = 15,
		 D14 = 16,
		 D15 = 17,
		 D16 = 18,
		 D17 = 19,
		 D18 = 20,
		 D19 = 21,

		 D20 = 22,
		 D21 = 23,
		 D22 = 24,
		 D23 = 25,
		 D24 = 26,
		 D25 = 27,
		 D26 = 28,
		 D27 = 29,
		 D28 = 30,
		 D29 = 31,

		 D30 = 32,
		 D31 = 33,
		 D32 = 34,
		 D33 = 35,
		 D34 = 36,
		 D35 = 37,
		 D36 = 38,
		 D37 = 39,
		 D38 = 40,
		 D39 = 41,

		 D40 = 42,
		 D41 = 43,
		 D42 = 44,
		 D43 = 45,
		 D44 = 46,
		 D45 = 47,
		 D46 = 48,
		 D47 = 49,
		 D48 = 50,
		 D49 = 51,

		 /// <summary>
		 /// Feature tiles form one unbroken run from 52 to 77, with no gaps.
		 /// </summary>
		 CHASM = 52,
		 DOOR = 53,
		 PORTAL = 54,
		 EXIT_UP = 55,
		 EXIT_DN = 56,
		 TRAP = 57,
		 SIGN = 58,
		 GATE = 59,
		 LEVER = 60,
		 TORCH = 61,
		 GRAVE = 62,
		 BLOOD = 63,
		 DECAL = 64,
		 PUZZLE = 65,
		 PILLAR = 66,
		 COFFIN = 67,
		 BRIDGE = 68,
		 SHROOM = 69,
		 BOULDER = 70,
		 TRAINER = 71,
		 SPAWNER = 72,
		 STORAGE = 73,
		 TRIGGER = 74,
		 ALARMER = 75,
		 CRUSHER = 76,
		 CLOSER = 77,

		 CREATURE = 78
	}

}
