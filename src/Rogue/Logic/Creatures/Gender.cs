/*
 * Two genders; Male is 0, so it is the default value of any Gender field.
 */
namespace Rogue.Logic.Creatures
{

	public enum Gender
	{
		Male,
		Female,
	}

}
