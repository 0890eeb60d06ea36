namespace Rogue
{
	/// <summary>
	/// The fonts of the game's texts.
	/// </summary>
	public static class FontDefines
	{
	}
}
