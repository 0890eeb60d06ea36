/*
 * Quest icons: Undefined is -1, creature icons run from Bear 0 to Demonrat 13, and named quest
 * icons start at 16.
 */
namespace Rogue
{
	public enum QuestIcon
	{
		Undefined = -1,
		Bear,
		Drake,
		Floater,
		Glutopod,
		Infernal,
		Mamalob,
		Wraith,
		Banshee,
		AirElemental,
		EarthElemental,
		FireElemental,
		WaterElemental,
		Troll,
		Demonrat,
		/// <summary>
		/// No member has value 14 or 15; from here each explicit value is one more than the one
		/// before.
		/// </summary>
		Artificer = 16,
		Equalizer = 17,
		SpiderCave = 18,
		Worshippers = 19,
		Gurmur = 20,
		Nabon = 21,
		MainQuest = 22,
		Balthar = 23,
		Stealer = 24,
		Marksman = 25,
		Bierkoff = 26,
		Outcast = 27,
		Calfaxx = 28,
		Badakath = 29,
		Peargele = 30,
		Puzzle = 31,
		Dreamweaver = 32,
		Chieftain = 33,
		Caretaker = 34,
		Cemetery = 35,
		Salesman = 36
	}
}
