namespace Jaldalin.Utils {
	/** <summary>Prints messages through the engine's log when their level is at or above debugLevel; SILENT prints none.</summary> */
	public static class Debugger {
		public static DebugLevel debugLevel = DebugLevel.DEBUG;

		public static void flood(string message) {
			print(DebugLevel.FLOOD, message);
		}

		public static void debug(string message) {
			print(DebugLevel.DEBUG, message);
		}

		public static void error(string message) {
			print(DebugLevel.ERROR, message);
		}

		private static void print(DebugLevel level, string message) {
			if (debugLevel != DebugLevel.SILENT && level >= debugLevel)
				UnityEngine.Debug.Log(message);
		}
	}
}
