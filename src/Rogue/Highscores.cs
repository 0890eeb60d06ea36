namespace Rogue
{
	/// <summary>
	/// The local and the network highscore lists.
	/// </summary>
	public static class Highscores
	{
	}
}
