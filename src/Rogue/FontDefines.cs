using UnityEngine;

namespace Rogue
{
	/// <summary>
	/// The fonts of the game's texts.
	/// </summary>
	public static class FontDefines
	{
		/// <summary>
		/// The framework's sans serif font, which its texts also take when given none.
		/// </summary>
		public static readonly Font DEFAULT_FONT = Resources.Load("jaldalin/fonts/SourceSansPro-Regular") as Font;
	}
}
