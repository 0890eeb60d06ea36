namespace Rogue.Logic.Items
{

	public class Rune : Item
	{
		public Rune() : base(ItemType.Rune)
		{
		}
	}

}
