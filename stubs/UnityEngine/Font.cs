// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Font : Object {
		public int fontSize = 16;
	}
}
