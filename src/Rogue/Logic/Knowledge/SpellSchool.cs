/*
 * Spell schools numbered 0 to 5; Undefined is -1, outside that range, and Entries, 6, counts the
 * schools.
 */
namespace Rogue.Logic.Knowledge
{

	public enum SpellSchool
	{
	// Support
		Undefined = -1,

	// Runtime/Default
		Celestial = 0,
		 Draconic = 1,
		  Infernal = 2,
		    Arcane = 3,
		  Bestial = 4,
		   Abyssal = 5,

		Entries = 6
	}

}
