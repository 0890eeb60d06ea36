/*
 * Inventory window modes, grouped as the existing comments show; Undefined is zero, the default.
 */
namespace Rogue.Gfx.Windows
{
	public enum InventoryMode
	{
		Undefined,

		// All non-service modes
		Equip,
		Unequip,
		Drop,
		Throw,

		//Services
		BaseModes,
		/// <summary>
		/// BaseModes, declared just before this, sits between the non-service modes and the
		/// services.
		/// </summary>
		Buy,
		Sell,
		Repair,
		Identify,
		Enchant,
		Craft,
		Store,

		//Confirmations
		Select,

		// Unique
		SelectEnch,
		DeadlyThrow,
		BindRing,
		Fetch,
		Stash,
		BagFetch,
		BagStash,
		CopyPotion,
		CopyScroll
	}
}
