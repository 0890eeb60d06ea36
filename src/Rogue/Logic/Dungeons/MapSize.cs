/*
 * Map size choices in implicit order, ending with Random at 4.
 */
namespace Rogue.Logic.Dungeons
{

	public enum MapSize
	{
		Small,
		 Wide,
		 Tall,
		Large,
		Random
	}

}
