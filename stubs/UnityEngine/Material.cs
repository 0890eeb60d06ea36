// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Holds its shader, colour, texture and queue; the shader settings are dropped, since nothing renders. */
	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue;

		public Material(Shader shader) { this.shader = shader; }

		public void SetFloat(string name, float value) { }
		public void SetInt(string name, int value) { }
		public void SetOverrideTag(string tag, string value) { }
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
	}
}
