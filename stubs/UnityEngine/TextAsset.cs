// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Text read from a file under the Resources folder. */
	public class TextAsset : Object {
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}
}
