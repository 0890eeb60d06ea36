// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Behaviour : Component {
		public bool enabled = true;
	}
}
