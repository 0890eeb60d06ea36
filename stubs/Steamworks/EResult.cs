// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
namespace Steamworks {
	public enum EResult { k_EResultOK = 1 }
}
