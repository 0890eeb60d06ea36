// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
using UnityEngine;

namespace Steamworks {
	/** The component that starts Steam. Steam never starts here, so Initialized stays false unless a test sets it. */
	public class SteamManager : MonoBehaviour {
		public static bool Initialized { get; private set; }

		/** For tests only: nothing in the game or the host may call this. */
		public static void setInitializedForTest(bool initialized) { Initialized = initialized; }
	}
}
