namespace Rogue
{
	/// <summary>
	/// Steam id, name and description of one heritage.
	/// </summary>
	public struct RewardData
	{
		public string steamID;
		public string name;
		public string desc;

		public RewardData(string steamID, string icon, string name, string desc)
		{
			this.steamID = steamID;
			this.name = name;
			this.desc = desc;
		}
	}
}
