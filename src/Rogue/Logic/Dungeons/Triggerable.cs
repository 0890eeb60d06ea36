/*
 * A contract holding an int trigger action and a target Location, each with a getter and a setter.
 */
namespace Rogue.Logic.Dungeons
{

	public interface Triggerable
	{
		int getTriggerAction();
		Location getTriggerTarget();

		void setTriggerAction(int action);
		void setTriggerTarget(Location location);
	}

}
