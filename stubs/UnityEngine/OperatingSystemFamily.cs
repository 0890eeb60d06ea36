// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
}
