/*
 * NPC kinds with explicit values from Dummy 0 to Bebe 46. Undefined is -1, outside that range, and
 * Entries, 47, counts the kinds from 0 upward. Many kinds come as adjacent L and R pairs; for
 * example, SnailL is 1 and SnailR is 2.
 */
namespace Tcg
{

	public enum NPCType
	{
	// Support
		Undefined = -1,

	// Runtime/Default
		 Dummy = 0,
		SnailL = 1,
		SnailR = 2,

		GiantRatL = 3,
		GiantRatR = 4,

		 DreadBat = 5,

		DireWolfL = 6,
		DireWolfR = 7,

		CaveCrabL = 8,
		CaveCrabR = 9,

		 SnakeL = 10,
		 SnakeR = 11,

		 Spider = 12,

		 WhelpL = 13,
		 WhelpR = 14,

		BigMouthL = 15,
		BigMouthR = 16,

		 Ghost = 17,

		 DwarfL = 18,
		 DwarfR = 19,

		FireWurm = 20,

		TentacleL = 21,
		TentacleR = 22,

		 Verman = 23,

		 Orc = 24,
		 Daemon = 25,
		 Undead = 26,

		 LivingAir = 27,
		 LivingEarth = 28,
		 LivingFire = 29,
		 LivingWater = 30,

		 Treeman = 31,
		 Infernal = 32,
		 Bear = 33,

		 Drake = 34,
		 Mamalob = 35,
		 Glutopod = 36,
		 Floater = 37,
		 Troll = 38,
		 Demonrat = 39,
		 Banshee = 40,
		 Abomination = 41,

		HoarderL = 42,
		HoarderR = 43,
		HooklerL = 44,
		HooklerR = 45,
		
		Bebe = 46,

		Entries = 47
	}
}
