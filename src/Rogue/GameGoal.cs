namespace Rogue
{
	/// <summary>
	/// Steps of Statistic.TRUMP_GOALS; the secret phrase moves GO_FOR_VICTORY (4) to the last step.
	/// </summary>
	public enum GameGoal
	{
		GO_FOR_VICTORY = 4
	}
}
