// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public struct UserStatsReceived_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}
}
