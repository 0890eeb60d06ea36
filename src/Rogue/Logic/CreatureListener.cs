/*
 * Callback contract with one method that takes a CreatureEvent for the implementer to handle.
 */
namespace Rogue.Logic
{
	public interface CreatureListener
	{
		void handleCreatureEvent (CreatureEvent e);
	}
}
