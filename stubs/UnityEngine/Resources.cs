// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;
using System.Buffers.Binary;
using System.IO;

namespace UnityEngine {
	/** Art comes back as a blank placeholder of the asked kind, a texture of a shipped blank image's size; text assets are read from files under Root. */
	public static class Resources {
		/** Folder holding the text assets and blank images, "Resources" next to the running program unless set. */
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		/** Size of a placeholder texture that has no shipped blank image. */
		public const int TEXTURE_SIZE = 64;
		private static readonly string[] TEXT_EXTENSIONS = { "txt", "xml", "json", "bytes", "csv" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type) {
			if (type == typeof(TextAsset)) return loadText(path);
			if (type == typeof(Texture2D)) return loadTexture(path);
			if (type == typeof(GameObject)) return new GameObject(path);
			if (type == typeof(Material)) return new Material((Shader) null) { name = path };
			Object placeholder = (Object) Activator.CreateInstance(type);
			placeholder.name = path;
			return placeholder;
		}

		/** The kind is not given: it is told by the path's folders. */
		public static Object Load(string path) {
			string p = "/" + path.ToLowerInvariant();
			if (p.Contains("/fonts/")) return Load(path, typeof(Font));
			if (p.Contains("/sounds/") || p.Contains("/music/")) return Load(path, typeof(AudioClip));
			if (p.Contains("/shaders/")) return Load(path, typeof(Shader));
			if (p.Contains("/materials/")) return Load(path, typeof(Material));
			if (p.Contains("/prefabs/")) return Load(path, typeof(GameObject));
			if (p.Contains("/images/")) return Load(path, typeof(Texture2D));
			return (Object) loadText(path) ?? Load(path, typeof(Texture2D));
		}

		/** A PNG's width and height are bytes 16-23 of the file, big-endian. */
		private static Texture2D loadTexture(string path) {
			string file = Path.Combine(Root, path + ".png");
			byte[] png = File.Exists(file) ? File.ReadAllBytes(file) : null;
			if (png == null) return new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE) { name = path };
			return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) { name = path };
		}

		private static TextAsset loadText(string path) {
			foreach (string ext in TEXT_EXTENSIONS) {
				string file = Path.Combine(Root, path + "." + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = path };
			}
			return null;
		}
	}
}
