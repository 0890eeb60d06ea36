using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge
{
	/// <summary>
	/// Known spells as one bit each, like Scrolls.
	/// </summary>
	public class Spells: BitStorage
	{
		public static int ENTRIES;
		
		public Spells(): base() { }
		public Spells(long known): base(known) { }
		public Spells(Spells spells): base(spells) { }
		
		public override int getEntries()
		{
			return ENTRIES;
		}
	}
}
