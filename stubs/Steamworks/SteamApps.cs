// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public static class SteamApps {
		/** No DLC is installed. */
		public static bool BIsDlcInstalled(AppId_t appId) { return false; }
	}
}
