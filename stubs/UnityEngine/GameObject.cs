// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/** Holds its components; AddComponent creates one and keeps it. */
	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform) AddComponent(typeof(Transform));
		}

		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type type) {
			Component c = (Component) Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		/** The first component of kind T that is not destroyed, or null. */
		public T GetComponent<T>() where T : class {
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}
	}
}
