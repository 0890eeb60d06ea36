// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Texture : Object {
		public int width;
		public int height;
	}
}
