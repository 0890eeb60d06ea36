/*
 * Chasm kinds; None is 0, so it is the default value of any ChasmType field.
 */
namespace Rogue.Logic.Dungeons
{

	public enum ChasmType
	{
	// Runtime
		  None,
		  Lava,
		 Water,
	}

}
