// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class MeshRenderer : Component {
		public Material material;
	}
}
