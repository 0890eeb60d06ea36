/*
 * Movement kinds for animations; Undefined is zero, so it is the default value.
 */
namespace Rogue.Gfx.Anims
{
	public enum MovementType
	{
		Undefined,
		Move,
		Attack,
		Charge,
		Jump,
		Shadowstep,
	}
}
