/*
 * Item categories from Armour 0 to Addon 15, grouped by blank lines.
 */
namespace Rogue.Logic.Items
{

	public enum ItemType
	{
	// Support
		Armour,
		Weapon,
		Shield,
		Arrow,

		Amulet,
		  Ring,
		 Scroll,
		Potion,
		  Wand,
		  Tome,

		  Tool,
		  Food,
		  Coin,
		  Rune,
		 Charm,

		 Addon,
	}

}
