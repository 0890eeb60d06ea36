using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Windows
{
	/// <summary>
	/// Window beside the inventory that shows the items of a location, a stash or a merchant.
	/// </summary>
	public class LootWindow : WindowAnim
	{
		public LootWindow() : base("LootWindow", null, 0, 0, 0, 0)
		{
		}
	}
}
