// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public struct Resolution {
		public int width;
		public int height;
	}
}
