using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

using System.Collections.Generic;

using UnityEngine;

namespace Rogue.Gfx.Windows {
	/// <summary>
	/// In-game manual window.
	/// </summary>
	public class ManualWindow : WindowAnim, AnimListener, InputListener {
		/// <summary>
		/// Number of pages in manual.
		/// </summary>
		public const int PAGES = 45;

		/// <summary>
		/// Title image.
		/// </summary>
		private ImageAnim windowTitle;

		/// <summary>
		/// Current manual image.
		/// </summary>
		private ImageAnim manualImage;

		/// <summary>
		/// Scroll bar.
		/// </summary>
		private ScrollBarAnim scrollBar;

		/// <summary>
		/// Window mover.
		/// </summary>
		private Mutator mover;

		/// <summary>
		/// Window blender.
		/// </summary>
		private Mutator blender;

		/// <summary>
		/// Whether shown.
		/// </summary>
		private bool shown;


		/// <summary>
		/// Constructs object with specified initial coordinates.
		/// </summary>
		/// <param name="x">Initial X-coordinate.</param>
		/// <param name="y">Initial Y-coordinate.</param>
		public ManualWindow(int x, int y)
				: base("ManualWindow", null, x, y, 1684, 752, AnimObject.Align.Center) {
			// Focusable so the window itself can hold focus and hand it on to the scroll bar when
			// the mouse enters.
			setFocusable(true);
			setZOffset(0.7f);

			windowTitle = new ImageAnim(
					"WindowTitle",
					ImageDefines.getScreenTitles(),
					-10, -50, 1, 10,
					AnimObject.Align.TopLeft);
			windowTitle.setImageIndex(4, 0, 0);
			addChild(windowTitle);

			manualImage = new ImageAnim(
					"ManualImage",
					Localization.isChinese() ? "rogue/manual/Chinese/page0" : "rogue/manual/page0",
					-20, 0, 1, 1,
					AnimObject.Align.Center);
			addChild(manualImage);

			scrollBar = new ScrollBarAnim(
					"ScrollBar",
					null,
					 20, 0, 720,
					ScrollBarAnim.Axis.Vertical,
					AnimObject.Align.Right);
			// One line per page and a view range of one, so the first visible line is always the
			// current page index, 0 to PAGES - 1.
			scrollBar.setLineCount(PAGES);
			scrollBar.setViewRange(1);
			scrollBar.setFirstLine(0);
			scrollBar.setEnabled(true);
			// Scroll changes come back to this window as event 22, which swaps the page image.
			scrollBar.addInputListener(this);
			addChild(scrollBar);

			// Drops in from above the screen, overshoots by 16, bounces back to 8 above, then 4
			// below, then settles at y; 500 ms in all.
			mover = new Mutator(this);
			mover.addMutation(new Mutation(
					300,
					new Position(x, -AnimObject.screenHeight),
					new Position(x, y + 16),
					Mutation.Movement.Linear));
			mover.addMutation(new Mutation(
					100,
					new Position(x, y + 16),
					new Position(x, y - 8),
					Mutation.Movement.Linear));
			mover.addMutation(new Mutation(
					50,
					new Position(x, y - 8),
					new Position(x, y + 4),
					Mutation.Movement.Linear));
			mover.addMutation(new Mutation(
					50,
					new Position(x, y + 4),
					new Position(x, y),
					Mutation.Movement.Linear));

			blender = new Mutator(this);
			// Fades opacity from 1 to 0 over 300 ms; handleAnimEvent hides the window once this
			// ends at zero.
			blender.addMutation(new Mutation(300, 1, 0));

			addAnimListener(this);
		}


		/// <summary>
		/// Returns true if shown on screen.
		/// </summary>
		/// <returns>True if shown on screen.</returns>
		public bool isShown() {
			return shown;
		}

		/// <summary>
		/// Sets opacity.
		/// </summary>
		/// <param name="opacity">Opacity: [0.0f, 1.0f].</param>
		public override void setOpacity(float opacity) {
			base.setOpacity(opacity);
			// Children are set one by one so the page image and scroll bar fade along with the
			// frame.
			List<AnimObject> children = listChildren(true);
			for (int i = 0; i < children.Count; ++i) {
				children[i].setOpacity(opacity);
			}
		}

		/// <summary>
		/// Shows manual window.
		/// </summary>
		public void show() {
			shown = true;

			if (Singletons.highscoreWindow.isShown()) {
				Singletons.highscoreWindow.hide();
			}

			if (Singletons.achievementWindow.isShown()) {
				Singletons.achievementWindow.hide();
			}

			Singletons.spellbookWindow.updateMobileButtons();

			// Also restarts when a hide fade is still running, so a show during the fade cancels
			// it and snaps back to full opacity.
			if (!isVisible() || getOpacity() < 1.0f) {
				mover.stop();
				// Stopping first lets the drop-in restart from the top even if it was halfway
				// through.
				mover.start();
				blender.stop();
				setOpacity(1.0f);
				setVisible(true);

				SoundDefines.playSound(Sound.ShowWindow);

				gfx.requestFocus(scrollBar);
			}
		}

		/// <summary>
		/// Hides manual window.
		/// </summary>
		public void hide() {
			shown = false;

			// The window stays visible until the fade ends; visibility is only cleared in
			// handleAnimEvent.
			blender.start();

			SoundDefines.playSound(Sound.HideWindow);

			Singletons.spellbookWindow.updateMobileButtons();
		}


		/// <summary>
		/// Function called on animation event.
		/// </summary>
		/// <param name="e">Animation event.</param>
		public void handleAnimEvent(AnimEvent e) {
			if (e.getID() == AnimEvent.ANIM_ENDED
					&& e.getMutator() == blender
					&& getOpacity() == 0.0f) {
				setVisible(false);
			}
		}

		/// <summary>
		/// Function called on input event.
		/// </summary>
		/// <param name="e">Input event.</param>
		public override void handleInputEvent(InputEvent e) {
			switch (e.getID()) {
				case InputEvent.KEY_PRESSED:
				case InputEvent.KEY_RELEASED:
					KeyCode key = e.getKey().keyCode;
					if (key == KeyCode.Escape) {
						// Focus goes back to the game screen before hiding so input is not left on
						// a window that is fading out.
						gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						hide();
					} else if (gfx.getGamepadType() == GamepadType.Custom
							&& key == Gamepad.getKeyCode(Gamepad.B)) {
						gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						hide();
					}
					break;

				case InputEvent.MOUSE_ENTERED:
					if (e.getSource() == this) {
						ManualWindow.gfx.requestFocus(scrollBar);
					}
					break;

				case InputEvent.BAR_SCROLLED:
					string path = Localization.isChinese() ? "rogue/manual/Chinese/page" : "rogue/manual/page";
					// Page files are numbered from zero, so page0 matches the scroll bar's first
					// line 0.
					manualImage.setTexture(path + scrollBar.getFirstLine(), true);
					break;
			}
		}
	}
}
