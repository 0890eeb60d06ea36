/*
 * Cursor kinds for animations; Undefined is zero, so it is the default value.
 */
namespace Rogue.Gfx.Anims
{
	public enum CursorType
	{
		Undefined,
		Attack,
		Charge,
		Shadowstep,
		Shoot,
		Throw,
		Blast,
		Cast,
		Look,
		Focus,
		Amulet,
		Scroll,
		Wand,
		Rune,
		Equalizer
	}
}
