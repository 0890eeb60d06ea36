/*
 * Game states with no Undefined member, so WaitForInput is the zero default.
 */
namespace Rogue.Logic
{
	public enum GameState
	{
		WaitForInput,
		WaitForJump,
		WaitForTravel,
		WaitForDeath,
		WaitForAnim,
		LossOfControl,
		CreatureLoop,
		ObserveDecideAct,
		WaitForNextFrame,
		WaitForSkipDelay
	}
}
