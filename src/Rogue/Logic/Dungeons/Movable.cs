/*
 * A contract for pushing something: a settable int difficulty, a Damage value, and one message
 * string for each push outcome, laid out like Breakable.
 */
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{

	public interface Movable
	{
		int getPushDifficulty();
		void setPushDifficulty(int difficulty);

		Damage getPushDamage();

		string onPushSuccess();
		string onPushFailure();
		string onPushCriticalFailure();
		string onPushCauseOfDeath();
	}

}
