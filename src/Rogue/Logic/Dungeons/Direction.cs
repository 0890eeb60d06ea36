namespace Rogue.Logic.Dungeons
{

	/// <summary>
	/// Four compass directions with explicit values, from North 0 to West 3.
	/// </summary>
	public enum Direction
	{
	// Runtime  Default
		 North = 0,
		 South = 1,
		  East = 2,
		  West = 3,
	}

}
