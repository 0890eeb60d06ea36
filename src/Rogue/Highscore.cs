namespace Rogue
{
	/// <summary>
	/// One entry of a highscore list.
	/// </summary>
	public class Highscore
	{
	}
}
