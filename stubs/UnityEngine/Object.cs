// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Object {
		public string name;
		/** Set by Destroy; the host skips destroyed objects. */
		public bool destroyed;

		public static void Destroy(Object obj) { if (obj != null) obj.destroyed = true; }

		/** A copy of the original: a GameObject gets fresh components of the same types. */
		public static Object Instantiate(Object original) {
			if (original is GameObject go) {
				GameObject copy = new GameObject(go.name);
				foreach (Component c in go.components)
					if (!(c is Transform)) copy.AddComponent(c.GetType());
				return copy;
			}
			return original == null ? null : (Object) original.MemberwiseClone();
		}
		public static T Instantiate<T>(T original) where T : Object { return (T) Instantiate((Object) original); }
	}
}
