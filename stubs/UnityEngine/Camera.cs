// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public class Camera : Behaviour {
		public static Camera main;
		public bool orthographic;
		public float orthographicSize;
		public Color backgroundColor;
	}
}
