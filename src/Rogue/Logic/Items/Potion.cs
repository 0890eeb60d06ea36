namespace Rogue.Logic.Items
{

	public class Potion : Item
	{
		public Potion() : base(ItemType.Potion)
		{
		}
	}

}
