namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Clickable image that grows a little under the pointer and sends an action when clicked while enabled.</summary>
	 */
	public class IconAnim : ImageAnim, InputListener {

		/** <summary>Scale factor over the base scale while the pointer is over the icon.</summary> */
		private const float HOVER_SCALE = 1.1f;

		/** <summary>Scale the icon rests at.</summary> */
		private float baseScale = 1f;

		public IconAnim(string name, string file, int x, int y, Align align = Align.Center)
				: this(name, file, x, y, 1, 1, align) {
		}

		public IconAnim(string name, string file, int x, int y, int hrzImages, int vrtImages, Align align = Align.Center)
				: base(name, file, x, y, hrzImages, vrtImages, align) {
			addInputListener(this);
			setClickable(true);
		}

		public void setBaseScale(float baseScale) {
			this.baseScale = baseScale;
			setScale(baseScale);
		}

		public void handleInputEvent(InputEvent e) {
			switch (e.getID()) {
			case InputEvent.MOUSE_PRESSED:
				if (e.getButton() == InputEvent.LEFT_BUTTON && bounds.isInside(e.getX(), e.getY())) {
					mousePressed = true;
				}
				break;
			case InputEvent.MOUSE_RELEASED:
				// The press and the release must both be inside the icon.
				if (e.getButton() == InputEvent.LEFT_BUTTON) {
					if (mousePressed && isEnabled() && bounds.isInside(e.getX(), e.getY())) {
						processInputEvent(InputEvent.ACTION_EVENT, (string) null);
					}
					mousePressed = false;
				}
				break;
			case InputEvent.MOUSE_ENTERED:
				setScale(baseScale * HOVER_SCALE);
				break;
			case InputEvent.MOUSE_EXITED:
				mousePressed = false;
				setScale(baseScale);
				break;
			}
		}
	}
}
