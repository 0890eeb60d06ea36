// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public struct GameOverlayActivated_t {
		/** Non-zero while the overlay is shown. */
		public byte m_bActive;
	}
}
