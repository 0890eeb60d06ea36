// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine.Rendering {
	public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
