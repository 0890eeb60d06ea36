// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public static class SteamUtils {
		/** The app id the stand-in reports; a test may set it. */
		public static uint appId;

		public static AppId_t GetAppID() { return new AppId_t(appId); }
	}
}
