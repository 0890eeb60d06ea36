using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge
{
	/// <summary>
	/// Known rings as one bit each, like Amulets.
	/// </summary>
	public class Rings: BitStorage
	{
		public static int ENTRIES;
		
		public Rings(): base() { }
		public Rings(long known): base(known) { }
		public Rings(Rings rings): base(rings) { }
		
		public override int getEntries()
		{
			return ENTRIES;
		}
	}
}
