namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// The conversation a creature holds, named by its key in the dialogue data.
	/// </summary>
	public class Dialogue
	{
		public Dialogue(string name)
		{
		}
	}
}
