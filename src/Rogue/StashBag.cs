namespace Rogue
{
	/// <summary>
	/// The sentinel after the last bag gives the bag count, here 3.
	/// </summary>
	public enum StashBag
	{
		StashBag1,
		StashBag2,
		StashBag3,

		/// <summary>
		/// Not an index, as this type represents the
		/// number of entries carried by a StashBag.
		/// </summary>
		Entries,
	}
}
