/*
 * Runs a drag-and-drop gesture on a screen layer. drag stores the source and the dragged object,
 * shows the layer and takes focus; handleInputEvent then moves the object with the pointer and, on
 * release, sends the gesture to drop or rightClick. drop finds the target under the pointer and
 * tells the source to finish or cancel. Press and release points and gesture flags are static, so
 * all instances share them and the static positionsMatch can read them.
 */
using UnityEngine;

namespace Jaldalin.Gfx.Anims.DnD
{
	public class DragAndDropLayer : LayerAnim, InputListener
	{
		protected MeshCollider meshCollider;
		protected DragAndDropData data;
		/// <summary>
		/// Static gesture state: press point (mpx, mpy), release point (mrx, mry) and two flags,
		/// all reset or overwritten by each MOUSE_ENTERED and MOUSE_RELEASED.
		/// </summary>
		private static bool rightClickNotified;
		private static bool mouseMovedTooMuch;
		private static int mpx;
		private static int mpy;
		private static int mrx;
		private static int mry;

		public DragAndDropLayer (string name, int x, int y, AnimObject.Align align = AnimObject.Align.Center) : base (name, x, y, LayerType.Screen, align)
		{
			// Builds a collider mesh: a rectangle the size of the layer's bounds, converted from
			// pixels to world units.
			this.meshCollider = gameObject.AddComponent<MeshCollider> ();
			float width = AnimObject.gfx.getUnits (bounds.w);
			float height = AnimObject.gfx.getUnits (bounds.h);
			Modeller modeller = new Modeller (new Vector3 (width / 2f, height / 2f, 0f));
			modeller.addRectangle (new Vector3 (0f, height, 0f), new Vector3 (width, height, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (width, 0f, 0f));
			meshCollider.sharedMesh = modeller.createMesh ("DragAndDropLayer", Axis.Y);
			this.addInputListener (this);
			this.setFocusable (true);
		}

		public override void destroy ()
		{
			GameObject.Destroy (meshCollider);
			base.destroy ();
		}

		public void drag (DragAndDropSource source, AnimObject anim, int mdx, int mdy, bool firstTouch)
		{
			// A null source or anim does nothing, leaving any earlier data in place.
			if (source != null && anim != null) {
				this.mousePressed = true;
				// mdx and mdy are the grab offset: MOUSE_MOVED places the object at pointer minus
				// this offset.
				this.data = new DragAndDropData (source, anim, mdx, mdy, firstTouch);
				this.setVisible (true);
				AnimObject.gfx.requestFocus (this);
			}
		}

		public void drop (int x, int y)
		{
			this.setVisible (false);
			AnimObject target = this.getDropTarget (x, y);
			// Only a DragAndDropTarget can accept; its drop result picks finishDrag when true and
			// cancelDrag when false.
			if (target is DragAndDropTarget) {
				data.target = (DragAndDropTarget)target;

				if (((DragAndDropTarget)target).drop (data)) {
					data.source.finishDrag (data);
				} else {
					data.source.cancelDrag (data);
				}

			} else {
				data.source.cancelDrag (data);
			}
		}

		public void rightClick (int x, int y)
		{
			this.setVisible (false);
			if (data.source is DragAndDropTarget) {
				data.target = (DragAndDropTarget)data.source;
			}
			// Acts on the right-click only if, with mobile input, it was already announced during
			// the hold, and the release lands within 8 pixels of the press on both axes; otherwise
			// the drag is cancelled.
			if ((rightClickNotified || !usesMobileInput ()) && Mathf.Abs (x - mpx) <= 8 && Mathf.Abs (y - mpy) <= 8) {
				data.source.rightClick (data);
			} else {
				data.source.cancelDrag (data);
			}
		}

		private AnimObject getDropTarget (int x, int y)
		{
			// Takes the object under the point, then prefers the first child that is both a
			// LayerAnim and a DragAndDropTarget and whose screen rectangle holds the point;
			// otherwise it returns the object itself, which may be null.
			AnimObject target = AnimObject.gfx.getAnimObjectAt (x, y);
			if (target != null) {
				AnimObject child = target.getChild ();
				int children = target.countChildren ();
				for (int i = 0; i < children; i++) {
					if (child is LayerAnim && child is DragAndDropTarget) {
						// Converts the child's world position to a screen rectangle measured from
						// screen centre, with y negated for the opposite vertical direction; e.g.
						// screen width 800, child 100 px right of centre, width 200 gives x0 400
						// and x1 600, half-open.
						int x0 = AnimObject.screenWidth / 2 + AnimObject.gfx.getPixels (child.getGameObject ().transform.position.x) - child.getScaledWidth () / 2;
						int y0 = AnimObject.screenHeight / 2 + AnimObject.gfx.getPixels (-child.getGameObject ().transform.position.y) - child.getScaledHeight () / 2;
						int x1 = x0 + child.getScaledWidth ();
						int y1 = y0 + child.getScaledHeight ();
						if (x >= x0 && x < x1 && y >= y0 && y < y1) {
							return child;
						}
					}
					child = child.getNext ();
				}
			}
			return target;
		}

		public void handleInputEvent (InputEvent e)
		{
			switch (e.getID ()) {
			case InputEvent.MOUSE_ENTERED:
				rightClickNotified = false;
				mouseMovedTooMuch = false;
				mpx = e.getX ();
				mpy = e.getY ();
				break;
			case InputEvent.MOUSE_HELD_DOWN:
				if (e.getButton () == InputEvent.RIGHT_BUTTON && !rightClickNotified && usesMobileInput () && Mathf.Abs (e.getX () - mpx) <= 8 && Mathf.Abs (e.getY () - mpy) <= 8) {
					rightClickNotified = true;
					AnimObject.gfx.playSound (AnimObject.CHECK_SOUND);
				}
				break;
			case InputEvent.MOUSE_RELEASED:
				mrx = e.getX ();
				mry = e.getY ();
				// A release after moving past the threshold always drops, even with the right
				// button; an unmoved right-button release becomes a right click, and other buttons
				// do nothing.
				if (e.getButton () == InputEvent.LEFT_BUTTON || mouseMovedTooMuch) {
					this.drop (e.getX (), e.getY ());
				} else if (e.getButton () == InputEvent.RIGHT_BUTTON) {
					this.rightClick (e.getX (), e.getY ());
				}
				break;
			case InputEvent.MOUSE_MOVED:
				// Movement counts only after drag() has set mousePressed.
				if (this.focusable && this.mousePressed) {
					this.data.anim.setPosition (e.getX () - data.mdx, e.getY () - data.mdy);
					int threshold = rightClickNotified ? 16 : (usesMobileInput () ? 8 : 5); // require moving finger twice as far for compound touch gesture (first click while holding right click)
					if (Mathf.Abs (e.getX () - mpx) >= threshold || Mathf.Abs (e.getY () - mpy) >= threshold) {
						mouseMovedTooMuch = true;
					}
				}
				break;
			}
		}

		/// <summary>
		/// True when both objects are non-null, no movement was flagged, and the last release lies
		/// within threshold pixels of the last press on each axis; e.g. press (100,50) and release
		/// (101,50) match with the default 1.
		/// </summary>
		public static bool positionsMatch (AnimObject src, AnimObject dst, int threshold = 1)
		{
			if (src != null && dst != null && !mouseMovedTooMuch && Mathf.Abs (mrx - mpx) <= threshold && Mathf.Abs (mry - mpy) <= threshold) {
				return true;
			}
			return false;
		}
	}
}
