/*
 * Target modes; None is 0, and Cursor through Select run 1 to 4.
 */
namespace Rogue.Logic.Knowledge
{

	public enum TargetType
	{
	// Runtime	Default
		  None = 0,

		Cursor = 1,
		  Self = 2,
		  Item = 3,
		Select = 4,
	}

}
