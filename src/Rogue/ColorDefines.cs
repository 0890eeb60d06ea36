namespace Rogue
{
	/// <summary>
	/// The colours of the game's texts and tints.
	/// </summary>
	public static class ColorDefines
	{
	}
}
