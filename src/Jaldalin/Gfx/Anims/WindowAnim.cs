namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Window whose texture is stretched over the window's size; the window listens to its own input events.</summary>
	 */
	public class WindowAnim : ImageAnim, InputListener {

		/** <summary>Creates a window; a null file means the default window texture.</summary> */
		public WindowAnim(string name, string file, int x, int y, int w, int h, Align align = Align.Center)
				: base(name, file ?? DEFAULT_WINDOW, x, y, 1, 1, align) {
			setSize(w, h);
			addInputListener(this);
		}

		/** <summary>Resizes the window, keeping its position; the texture is stretched over the new size.</summary> */
		public void setSize(int w, int h) {
			meshFilter.mesh = Modeller.createMesh(getName(), gfx.getUnits(w), gfx.getUnits(h), Axis.Y);
			setBounds(bounds.x, bounds.y, w, h, bounds.align);
			setImageIndex(imageIndex);
		}

		/** <summary>Input events of the window itself and of the children it listens to; a window subclass handles them.</summary> */
		public virtual void handleInputEvent(InputEvent e) {
		}
	}
}
