// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public static class SteamApps {
		private static bool dlcInstalled;

		/** No DLC is installed unless a test says so. */
		public static bool BIsDlcInstalled(AppId_t appId) { return dlcInstalled; }

		/** For tests only: nothing in the game or the host may call this. */
		public static void setDlcInstalledForTest(bool installed) { dlcInstalled = installed; }
	}
}
