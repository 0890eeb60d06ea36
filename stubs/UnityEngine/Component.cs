// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject?.transform; } }
	}
}
