/*
 * Callback contract with one method that takes an EquipmentEvent for the implementer to handle.
 */
namespace Rogue.Logic
{
	public interface EquipmentListener
	{
		void handleEquipmentEvent (EquipmentEvent e);
	}
}
