/*
 * Three spawn slots with explicit values, First 0 to Third 2.
 */
namespace Rogue.Logic.Dungeons
{

	public enum SpawnType
	{
	// Runtime/Default
		First = 0,
		Second = 1,
		Third = 2,
}
}
