namespace Jaldalin.Gfx.Anims {
	/** <summary>One entry of a MenuAnim: its caption and the action it sends; a null title makes a separator.</summary> */
	public class MenuItem {
		public string title;
		public string action;
	}
}
