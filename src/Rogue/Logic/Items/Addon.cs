namespace Rogue.Logic.Items
{

	public class Addon : Item
	{
		public Addon() : base(ItemType.Addon)
		{
		}
	}

}
