/*
 * Bundles the map file, quest type, icon, display texts, accept cost and linked player game event
 * of one quest into a struct that is passed by value.
 */
namespace Rogue
{
	public struct QuestData
	{
		public string mapFile;
		public QuestType type;
		public QuestIcon icon;
		public string name;
		public string desc;
		public string checkDesc;
		public string acceptDesc;
		public string acceptLog;
		public int acceptCost;
		public Logic.Creatures.Player.GameEvent gameEvent;

		public QuestData(string mapFile, QuestType type, QuestIcon icon, string name,
		                 string desc, string checkDesc, string acceptDesc, string acceptLog, int acceptCost = 0,
		                 Logic.Creatures.Player.GameEvent gameEvent = Logic.Creatures.Player.GameEvent.UNDEFINED)
		{
			this.mapFile = mapFile;
			this.type = type;
			this.icon = icon;
			this.name = name;
			this.desc = desc;
			this.checkDesc = checkDesc;
			this.acceptDesc = acceptDesc;
			this.acceptLog = acceptLog;
			// Callers that omit the last two arguments get an accept cost of 0 and a game event of
			// UNDEFINED.
			this.acceptCost = acceptCost;
			this.gameEvent = gameEvent;
		}
	}
}
