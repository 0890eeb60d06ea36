/*
 * A contract for breaking something: a settable int difficulty, a Damage value, and one message
 * string for each break outcome.
 */
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{

	public interface Breakable
	{
		int getBreakDifficulty();
		void setBreakDifficulty(int difficulty);

		Damage getBreakDamage();

		string onBreakSuccess();
		string onBreakFailure();
		string onBreakCriticalFailure();
		string onBreakCauseOfDeath();
	}

}
