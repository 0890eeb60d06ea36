// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;

namespace UnityEngine {
	public static class Application {
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isConsolePlatform { get { return false; } }
		public static int targetFrameRate = -1;
		/** Asked by Quit; any handler answering false cancels it. */
		public static event Func<bool> wantsToQuit;
		/** Set by Quit for the host to read. */
		public static bool quitRequested;

		public static void Quit() {
			if (wantsToQuit != null)
				foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
					if (!handler()) return;
			quitRequested = true;
		}
	}
}
