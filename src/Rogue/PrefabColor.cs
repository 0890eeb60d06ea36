namespace Rogue
{
	/// <summary>
	/// Implicit values from Arcane 0 to Elemental 11.
	/// </summary>
	public enum PrefabColor
	{
		Arcane,
		Blood,
		Death,
		Divine,
		Health,
		Magic,
		Fire,
		Frost,
		Shock,
		Poison,
		Disease,
		Elemental
	}
}
