namespace Rogue.Logic.Items
{

	public class Ring : Item
	{
		public Ring() : base(ItemType.Ring)
		{
		}
	}

}
