using UnityEngine;

namespace Rogue
{
	/// <summary>
	/// The colours of the game's texts and tints.
	/// </summary>
	public static class ColorDefines
	{
		public static readonly Color32 WHITE = new Color32(255, 255, 255, 255);
		/// <summary>
		/// The framework's disabled text grey, opaque.
		/// </summary>
		public static readonly Color32 SILVER = new Color32(191, 191, 191, 255);
		/// <summary>
		/// The framework's selected text colour, opaque: titles, ranks and dialogs.
		/// </summary>
		public static readonly Color32 ORANGE = new Color32(255, 191, 0, 255);
		public static readonly Color32 GOLD = new Color32(255, 223, 95, 255);
		public static readonly Color32 RED = new Color32(255, 63, 63, 255);
		public static readonly Color32 GREEN = new Color32(63, 255, 63, 255);
		/// <summary>
		/// The shield text colour of the health bar.
		/// </summary>
		public static readonly Color32 BLUE = new Color32(95, 159, 255, 255);
		public static readonly Color32 PURPLE = new Color32(191, 95, 255, 255);
		/// <summary>
		/// Dimmed variants: spells that can or cannot be cast, set pieces not yet counted.
		/// </summary>
		public static readonly Color32 GREEN_EDGE = new Color32(63, 191, 63, 255);
		public static readonly Color32 RED_EDGE = new Color32(191, 63, 63, 255);
		public static readonly Color32 GREY_EDGE = new Color32(127, 127, 127, 255);
		/// <summary>
		/// Descriptions, dialogue and the long texts of the credits and terms screens.
		/// </summary>
		public static readonly Color32 DESC = new Color32(223, 223, 191, 255);
		public static readonly Color32 CREDITS = new Color32(223, 207, 175, 255);
		public static readonly Color32 INFOTEXT = new Color32(223, 223, 223, 255);
		/// <summary>
		/// Item titles and tips: enchanted and unique items, poisoned weapons.
		/// </summary>
		public static readonly Color32 ENCHANT = new Color32(63, 191, 255, 255);
		public static readonly Color32 UNIQUE = new Color32(255, 159, 63, 255);
		public static readonly Color32 POISON = new Color32(127, 255, 63, 255);

		/// <summary>
		/// The colours of the "$0" to "$7" codes: $0 plain, $1 lower or missing, $2 higher, $3 chat
		/// names, $4 gains, $5 server and admin, $6 headings, $7 the grey of commands and equal
		/// values. Declared after the colours it lists, as static fields start in text order.
		/// </summary>
		public static readonly Color32[] TEXT_COLORS = new Color32[]
		{
			WHITE, RED, GREEN, BLUE, ENCHANT, PURPLE, ORANGE, SILVER
		};
	}
}
