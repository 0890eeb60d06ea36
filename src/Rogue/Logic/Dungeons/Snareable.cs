/*
 * A snare contract whose difficulty getter takes a Creature while the setter stores one int. It
 * adds flags for floaters, ethereals and climb or swim checks, a Damage value, and message strings
 * for the outcomes of moving out and of resting.
 */
using Rogue.Logic.Creatures;

using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{

	public interface Snareable
	{
		int getSnareDifficulty(Creature creature);
		void setSnareDifficulty(int difficulty);

		bool canSnareFloaters();
		bool canDamageEthereals();

		bool requiresClimbCheck();
		bool requiresSwimCheck();

		Damage getSnareDamage();

		string onMoveOutSuccess();
		string onMoveOutFailure();
		string onMoveOutCriticalFailure();
		string onMoveOutFatigue();
		string onMoveOutCauseOfDeath();

		string onRestSuccess();
		string onRestFailure();
		string onRestCriticalFailure();
		string onRestCauseOfDeath();
	}

}
