// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
using System.Collections.Generic;

namespace Steamworks {
	/** Stats and achievements kept in memory; every call fails (returns false) while SteamManager is not initialized. */
	public static class SteamUserStats {
		private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		private static readonly HashSet<string> achievements = new HashSet<string>();

		public static bool RequestCurrentStats() { return SteamManager.Initialized; }
		public static bool StoreStats() { return SteamManager.Initialized; }

		public static bool GetStat(string name, out int data) {
			stats.TryGetValue(name, out data);
			if (!SteamManager.Initialized) data = 0;
			return SteamManager.Initialized;
		}
		public static bool SetStat(string name, int data) {
			if (SteamManager.Initialized) stats[name] = data;
			return SteamManager.Initialized;
		}

		public static bool GetAchievement(string name, out bool achieved) {
			achieved = SteamManager.Initialized && achievements.Contains(name);
			return SteamManager.Initialized;
		}
		public static bool SetAchievement(string name) {
			if (SteamManager.Initialized) achievements.Add(name);
			return SteamManager.Initialized;
		}
		public static bool ClearAchievement(string name) {
			if (SteamManager.Initialized) achievements.Remove(name);
			return SteamManager.Initialized;
		}
	}
}
