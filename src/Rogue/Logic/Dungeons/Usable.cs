/*
 * A use contract whose difficulty getter takes a Creature while the setter stores one int. It also
 * gives a Damage value and messages for five outcomes, from critical success to cause of death.
 */
using Rogue.Logic.Creatures;

using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{

	public interface Usable
	{
		int getUseDifficulty(Creature creature);
		void setUseDifficulty(int difficulty);

		Damage getUseDamage();

		string onUseCriticalSuccess();
		string onUseSuccess();
		string onUseFailure();
		string onUseCriticalFailure();
		string onUseCauseOfDeath();
	}

}
