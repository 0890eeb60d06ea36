using UnityEngine;

namespace Rogue
{
	/// <summary>
	/// The textures and image paths the game's anims draw with.
	/// </summary>
	public static class ImageDefines
	{
		/// <summary>
		/// Item sheets, loaded once and shared by every ItemAnim: 0 and 1 the items, 2 the items three
		/// cells high, 3 feathers, 4 arrows, 5 bolts, 6 gold coins.
		/// </summary>
		public static readonly Texture2D[] ITEM_TEXTURES = new Texture2D[]
		{
			Resources.Load<Texture2D>("rogue/images/items/items0"),
			Resources.Load<Texture2D>("rogue/images/items/items1"),
			Resources.Load<Texture2D>("rogue/images/items/tallItems"),
			Resources.Load<Texture2D>("rogue/images/items/feathers"),
			Resources.Load<Texture2D>("rogue/images/items/arrows"),
			Resources.Load<Texture2D>("rogue/images/items/bolts"),
			Resources.Load<Texture2D>("rogue/images/items/coins")
		};

		/// <summary>
		/// Cursors of an item grid by item size, in the order ItemArrayAnim picks them.
		/// </summary>
		public static readonly string[] ITEM_SELECT_TEXTURES = new string[]
		{
			"rogue/images/interface/itemSelect1x1",
			"rogue/images/interface/itemSelect1x2",
			"rogue/images/interface/itemSelect1x3",
			"rogue/images/interface/itemSelect2x1",
			"rogue/images/interface/itemSelect2x2",
			"rogue/images/interface/itemSelect2x3"
		};

		/// <summary>
		/// Cursors of the equipment slots by slot size, in the order InventoryWindow picks them.
		/// </summary>
		public static readonly string[] EQUIP_SELECT_TEXTURES = new string[]
		{
			"rogue/images/interface/equipSelect1x1",
			"rogue/images/interface/equipSelect2x1",
			"rogue/images/interface/equipSelect2x2",
			"rogue/images/interface/equipSelect2x3"
		};

		public const string STATUS_ICONS = "rogue/images/interface/statusIcons";

		public const string PORTRAITS = "rogue/images/interface/portraits";

		public const string EFFECT_ICONS = "rogue/images/interface/effectIcons";

		/// <summary>
		/// The titles hold text, so Chinese has its own sheet, as the TCG's buttons do.
		/// </summary>
		public static string getScreenTitles()
		{
			return Localization.isChinese() ? "rogue/images/interface/screenTitlesChinese" : "rogue/images/interface/screenTitles";
		}

		public static string getMobileButtons()
		{
			return Localization.isChinese() ? "rogue/images/interface/mobileButtonsChinese" : "rogue/images/interface/mobileButtons";
		}
	}
}
