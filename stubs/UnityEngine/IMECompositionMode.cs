// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public enum IMECompositionMode { Auto, On, Off }
}
