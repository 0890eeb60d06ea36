// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}
}
