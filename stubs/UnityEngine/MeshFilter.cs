// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
}
