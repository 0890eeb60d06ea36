// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Shader : Object {
		/** A blank shader carrying the asked name. */
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
