namespace Rogue
{
	/// <summary>
	/// Members run from zero, so Entries equals 14 and bounds a loop over all travelers.
	/// </summary>
	public enum Traveler
	{
		Bear,
		Drake,
		Floater,
		Glutopod,
		Infernal,
		Mamalob,
		Wraith,
		Banshee,
		AirElemental,
		EarthElemental,
		FireElemental,
		WaterElemental,

		Troll,
		Demonrat,

		/// <summary>
		/// Not an index, as this type represents the
		/// number of entries letting us cycle thru all.
		/// </summary>
		Entries
	}
}
