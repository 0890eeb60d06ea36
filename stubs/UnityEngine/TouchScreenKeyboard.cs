// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** An on-screen keyboard; none shows on the machines the stand-in runs on. */
	public class TouchScreenKeyboard {
		public enum Status { Visible, Done, Canceled, LostFocus }

		public string text;
		public Status status = Status.Visible;

		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text }; }
	}
}
