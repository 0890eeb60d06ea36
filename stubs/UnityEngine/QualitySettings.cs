// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public static class QualitySettings {
		public static int vSyncCount = 1;
	}
}
