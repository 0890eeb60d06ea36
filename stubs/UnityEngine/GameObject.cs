// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject() : this("GameObject") { }
		public GameObject(string name) {
			this.name = name;
			transform = (Transform) AddComponent(typeof(Transform));
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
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

		public T GetComponent<T>() where T : class {
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}
		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
	}
}
