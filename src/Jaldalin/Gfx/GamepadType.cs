/*
 * Gamepad types, with Undefined as the default zero value.
 */
namespace Jaldalin.Gfx
{
	public enum GamepadType
	{
		Undefined,
		Calibrate,
		Custom
	}
}
