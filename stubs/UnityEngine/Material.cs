// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System.Collections.Generic;

namespace UnityEngine {
	/** Holds the values set on it. */
	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue;
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, string> tags = new Dictionary<string, string>();
		private readonly HashSet<string> keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
			tags = new Dictionary<string, string>(source.tags);
			keywords = new HashSet<string>(source.keywords);
		}

		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetInt(string name, int value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
		public int GetInt(string name) { return (int) GetFloat(name); }
		public void SetOverrideTag(string tag, string value) { tags[tag] = value; }
		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
	}
}
