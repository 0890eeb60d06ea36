namespace Rogue
{
	/// <summary>
	/// Name and text of one tutorial.
	/// </summary>
	public struct TutorialData
	{
		public TutorialData(string name, Tutorial tutorial)
		{
		}
	}
}
