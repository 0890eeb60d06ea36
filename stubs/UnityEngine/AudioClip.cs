// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** A blank sound. */
	public class AudioClip : Object {
	}
}
