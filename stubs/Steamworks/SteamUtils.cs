// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public static class SteamUtils {
		/** The stand-in reports app id 0. */
		public static AppId_t GetAppID() { return new AppId_t(0); }
	}
}
