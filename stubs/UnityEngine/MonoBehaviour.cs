// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Base of scripts; the host calls their Awake/Start/Update/OnApplicationQuit by reflection. */
	public class MonoBehaviour : Component {
	}
}
