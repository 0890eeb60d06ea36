/*
 * Action states; Undefined is zero, so it is the default value.
 */
namespace Rogue.Logic
{
	public enum ActionState
	{
		Undefined,
		CancelAction,
		FinishAction,
		WaitForAnim
	}
}
