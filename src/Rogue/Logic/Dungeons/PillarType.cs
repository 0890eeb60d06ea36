/*
 * Pillar variants with explicit values: four facings at 0 to 3, then Intact through Base at 4 to
 * 8.
 */
namespace Rogue.Logic.Dungeons
{

	public enum PillarType
	{
	// Runtime/Default
		  North = 0,
		  South = 1,
		   East = 2,
		   West = 3,
		Intact = 4,
		Damaged = 5,
		 Broken = 6,
		 Statue = 7,
		   Base = 8,
	}

}
