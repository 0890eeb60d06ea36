namespace Main
{
	/// <summary>
	/// Test hooks of the editor build: set up after loading, run from the game screen's fifth function button.
	/// </summary>
	public static class Tester
	{
	}
}
