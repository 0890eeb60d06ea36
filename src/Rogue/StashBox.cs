namespace Rogue
{
	/// <summary>
	/// The sentinel after the last box gives the box count, here 5.
	/// </summary>
	public enum StashBox
	{
		StashBox1,
		StashBox2,
		StashBox3,
		StashBox4,
		StashBox5,

		/// <summary>
		/// Not an index, as this type represents the
		/// number of entries carried by a StashBox.
		/// </summary>
		Entries,
	}
}
