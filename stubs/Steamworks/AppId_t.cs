// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public struct AppId_t {
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
	}
}
