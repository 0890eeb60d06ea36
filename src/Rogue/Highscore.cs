namespace Rogue
{
	/// <summary>
	/// One entry of a highscore list.
	/// </summary>
	public class Highscore
	{
		public string name;
		public int turns;
		/// <summary>
		/// 1000000000 marks a crowned hero, shown as King or Queen.
		/// </summary>
		public int score;
		public bool female;

		public Highscore(string name, int turns, int score, bool female)
		{
			this.name = name;
			this.turns = turns;
			this.score = score;
			this.female = female;
		}
	}
}
