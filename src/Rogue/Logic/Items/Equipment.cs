namespace Rogue.Logic.Items
{

	/// <summary>
	/// The items a creature has equipped, indexed by EquipmentSlots.
	/// </summary>
	public class Equipment
	{
	}

}
