// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public struct CGameID {
		public ulong m_GameID;
		public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
		public static explicit operator ulong(CGameID id) { return id.m_GameID; }
	}
}
