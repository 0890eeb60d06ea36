using Jaldalin.XML;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// A grid of items, such as a backpack, a stash or a merchant's wares.
	/// </summary>
	public class ItemArray
	{
		public ItemArray(int hrzTiles, int vrtTiles)
		{
		}

		public ItemArray(XMLNode node)
		{
		}
	}

}
