/*
 * A contract for being crushed: a message chosen by the thePrefix flag, plus three bool flags for
 * break, remove and trigger.
 */
namespace Rogue.Logic.Dungeons
{

	public interface Crushable
	{
		string onCrush(bool thePrefix);
		bool breakOnCrush();
		bool removeOnCrush();
		bool triggerOnCrush();
	}

}
