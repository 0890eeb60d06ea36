namespace Rogue
{
	/// <summary>
	/// Each capitalised form sits 5 after its lowercase twin, for example "he" 0 and "He" 5.
	/// </summary>
	public enum Pronoun
	{
		he,
		his,
		a_man,
		him,
		himself,
		He,
		His,
		A_man,
		Him,
		Himself
	}
}
