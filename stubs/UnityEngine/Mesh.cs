// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Holds the geometry set on it. */
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}
}
