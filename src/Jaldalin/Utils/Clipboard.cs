namespace Jaldalin.Utils {
	/** <summary>The text that cut and copy store and paste reads, held in this process.</summary> */
	public static class Clipboard {
		public static string content;
	}
}
