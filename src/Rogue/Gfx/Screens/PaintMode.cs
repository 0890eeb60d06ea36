/*
 * Paint modes for a screen: kinds of map content, followed by selection and editing operations
 * such as Select and Paste.
 */
namespace Rogue.Gfx.Screens
{
	public enum PaintMode
	{
		/// <summary>
		/// At -1, Undefined leaves Floor as zero, so Floor is the default value.
		/// </summary>
		Undefined = -1,

		//Dungeon
		Floor,
		Overlay,
		Lava,
		Water,
		Bridge,
		Creature,
		Shroom,

		//Abstract
		Blood,

		Door,
		ExitUp,
		ExitDn,
		Boulder,
		Gate,
		Lever,
		Grave,

		//Ornamentation
		Torch,
		Storage,
		Trainer,
		Trap,
		Crusher,
		Closer,
		Alarmer,
		Sign,
		Pillar,

		//Abstract
		Player,
		Decal,
		Spawn,
		Portal,
		Hidden,

		Select,
		Deselect,
		ZoomOut,
		Paste
	}
}
