// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Renderer : Component {
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public bool enabled = true;
	}
}
