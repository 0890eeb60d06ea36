namespace Rogue
{
	/// <summary>
	/// Steam id, name and description of one heritage.
	/// </summary>
	public struct RewardData
	{
		public RewardData(string steamID, string icon, string name, string desc)
		{
		}
	}
}
