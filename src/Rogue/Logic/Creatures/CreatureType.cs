/*
 * Lists creature kinds with implicit values, Beast at 0 through Player at 11.
 */
namespace Rogue.Logic.Creatures
{

	public enum CreatureType
	{
	// Runtime
		  Beast,
		  Human,
		    Orc,
		 Daemon,
		 Undead,
		 Verman,
		Elemental,
		Monster,
		   Boss,
		   King,
		Illusion,
		 Player,
	}

}
