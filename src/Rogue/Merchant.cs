namespace Rogue
{
	/// <summary>
	/// Merchants by trade; Entries equals the number of merchants before it, nine.
	/// </summary>
	public enum Merchant
	{
		Weaponsmith,
		Armoursmith1,
		Armoursmith2,
		Shieldsmith,
		Arrowsmith,
		Jewelsmith,
		Arcanist,
		Provisioner,
		CurioVendor,
		Entries
	}
}
