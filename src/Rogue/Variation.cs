/*
 * Three variation kinds; Default is zero, so it is the default value.
 */
namespace Rogue
{
	public enum Variation
	{
		Default,
		Blasted,
		Enlarged
	}
}
