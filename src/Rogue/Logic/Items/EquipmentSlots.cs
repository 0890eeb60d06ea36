namespace Rogue.Logic.Items
{

	/// <summary>
	/// Indexes of Equipment. Ranged and Ammo hold the second weapon set's main hand and offhand.
	/// Unlike EquipmentSlot, which numbers the inventory window's slots, this starts with both
	/// weapon sets, so the helmet is 4 and the rings are 7 and 8.
	/// </summary>
	public enum EquipmentSlots
	{
		MainHand,
		OffHand,
		Ranged,
		Ammo,
		Helm,
		Chest,
		Amulet,
		Ring,
		RightRing,
		Spaulders,
		Vambraces,
		Gloves,
		Boots
	}

}
