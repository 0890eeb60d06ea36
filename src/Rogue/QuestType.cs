namespace Rogue
{
	/// <summary>
	/// Quest kinds from Undefined 0; each name shared with QuestIcon is 14 less there, e.g.
	/// Salesman 22 against 36.
	/// </summary>
	public enum QuestType
	{
		Undefined,
		Traveler,
		Artificer,
		Equalizer,
		SpiderCave,
		Worshippers,
		Gurmur,
		Nabon,
		MainQuest,
		Balthar,
		Stealer,
		Marksman,
		Bierkoff,
		Outcast,
		Calfaxx,
		Badakath,
		Peargele,
		Puzzle,
		Dreamweaver,
		Chieftain,
		Caretaker,
		Cemetery,
		Salesman
	}
}
