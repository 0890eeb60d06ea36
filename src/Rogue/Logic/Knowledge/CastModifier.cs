/*
 * Two cast modifiers with explicit values, Stamina 0 and Charisma 1.
 */
namespace Rogue.Logic.Knowledge
{

	public enum CastModifier
	{
	// Runtime/Default
		Stamina = 0,
		Charisma = 1,
	}
}
