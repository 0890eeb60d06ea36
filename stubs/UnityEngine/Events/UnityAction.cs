// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine.Events {
	public delegate void UnityAction();
}
