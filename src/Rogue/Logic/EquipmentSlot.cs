/*
 * Equipment slots; MainHand is zero and so the default, while Undefined sits last at 11.
 */
namespace Rogue.Logic
{
	public enum EquipmentSlot
	{
		MainHand,
		Offhand,
		Helmet,
		Armour,
		Amulet,
		Ring_1,
		Ring_2,
		Spaulders,
		Vambraces,
		Gloves,
		Boots,
		Undefined
	}
}
