/*
 * Craftable item categories; Entries equals the count of categories before it, 14.
 */
namespace Rogue
{
	public enum Craftable
	{
		OneHanders,
		TwoHanders,
		Thrown,
		Ranged,
		Shields,
		Armours,
		Helmets,
		Spaulders,
		Vambraces,
		Gloves,
		Boots,
		Arrows,
		Bolts,
		Runes,
		Entries
	}
}
