/*
 * Shows the highscore list in a window that slides in from above the screen with a short bounce
 * and fades out when hidden. show() closes the manual and achievement windows, refreshes the list,
 * restarts the slide, takes focus and asks the client to load highscores. hide() only starts the
 * fade; handleAnimEvent makes the window invisible once that fade ends at zero opacity. Scroll
 * keys, wheel, arrow and gamepad input go to the list, while Escape or the custom gamepad's B key
 * returns focus to the game screen and hides the window.
 */
using System.Collections.Generic;
using UnityEngine;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Windows {
	public class HighscoreWindow : WindowAnim, AnimListener, InputListener {
		private const int LINES = 16;

		// Components
		private ImageAnim windowTitle;
		private Rogue.Gfx.Anims.HighscoreAnim highscores;
		// Animators
		private Mutator mover;
		private Mutator blender;
		// State
		private bool shown;

		public HighscoreWindow(int x,int y) : base("HighscoreWindow",null,x,y,800,732,AnimObject.Align.Center) {
			this.setFocusable(true);
			this.setZOffset(1);
			
			this.windowTitle = new ImageAnim("WindowTitle",ImageDefines.getScreenTitles(),0,40,1,10,AnimObject.Align.Top);
			this.windowTitle.setImageIndex(5,0,0);
			this.addChild(this.windowTitle);

			this.highscores = new Rogue.Gfx.Anims.HighscoreAnim(36,139,AnimObject.Align.TopLeft);
			this.highscores.setFocusable(false);
			this.highscores.addInputListener(this);
			this.highscores.setEnabled(true);
			this.addChild(this.highscores);
			
			// Setup movement animation
			this.mover = new Mutator(this);
			// In retina mode the window is scaled by 1.5, so the start height and the bounce
			// offsets are 1.5 times the normal ones (24, -12, 6 against 16, -8, 4).
			if (Singletons.RETINA) {
				this.setScale(1.5f,false);
				this.mover.addMutation(new Mutation(300,new Position(x,(int)(-AnimObject.screenHeight*1.5f)),new Position(0,y+24),Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(100,new Position(x,y+24),new Position(0,y-12),Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation( 50,new Position(x,y-12),new Position(0,y+ 6),Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation( 50,new Position(x,y+ 6),new Position(0,y),   Mutation.Movement.Linear));
			} else {
				// Four linear steps lasting 500 in total: drop from above the screen to 16 below y
				// in 300, overshoot to 8 above y in 100, then settle through 4 below y back to y
				// in 50 each.
				this.mover.addMutation(new Mutation(300,new Position(x,-AnimObject.screenHeight),new Position(0,y+16),Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(100,new Position(x,y+16),new Position(0,y-8),Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation( 50,new Position(x,y-8), new Position(0,y+4), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation( 50,new Position(x,y+4), new Position(0,y),   Mutation.Movement.Linear));
			}
			
			// Setup blend animation
			this.blender = new Mutator(this);
			// Fades opacity from 1 to 0 over 300; hide() starts it and handleAnimEvent hides the
			// window when it ends.
			this.blender.addMutation(new Mutation(300,1,0));

			this.addInputListener(this);
			this.addAnimListener(this);
		}

		public bool isShown() {
			return this.shown;
		}
		public void updateHighscores() {
			this.highscores.updateLines(true);
		}
		
		/// <summary>
		/// Opacity is pushed to every child from listChildren(true), so the title and the list fade
		/// together with the window.
		/// </summary>
		public override void setOpacity(float opacity) {
			base.setOpacity(opacity);
			List<AnimObject> children = this.listChildren(true);
			for (int i=0;i<children.Count;i++) children[i].setOpacity(opacity);
		}

		public void show() {
			this.shown = true;
			// Any open manual or achievement window is closed before this one is shown.
			if (Singletons.manualWindow.isShown()) Singletons.manualWindow.hide();
			if (Singletons.achievementWindow.isShown()) Singletons.achievementWindow.hide();
			
			this.highscores.updateLines(true);
			Singletons.spellbookWindow.updateMobileButtons();
			
			// When the window is already fully visible, the list is still refreshed, but the
			// slide, sound and load request are skipped.
			if (this.isVisible() && this.getOpacity()>=1) return;
			this.mover  .stop();this.mover  .start();
			// Stopping the blender cancels a fade still running from an earlier hide(), and the
			// opacity is then reset to 1.
			this.blender.stop();
			this.setOpacity(1)  ;this.setVisible(true);
			AnimObject.gfx.requestFocus(this);

			SoundDefines.playSound(Sound.ShowWindow);
			Singletons.client.handleGUIEvent(GUIEvent.LoadHighscores);
		}
		public void hide() {
			this.shown = false;
			this.blender.start();
			SoundDefines.playSound(Sound.HideWindow);
			Singletons.spellbookWindow.updateMobileButtons();
		}

		// ----------------- AnimListener -----------------
		public void handleAnimEvent(AnimEvent e) {
			// The opacity check keeps the window visible if show() has already reset the opacity
			// to 1.
			if (e.getID()==AnimEvent.ANIM_ENDED && e.getMutator()==this.blender && this.getOpacity()==0) this.setVisible(false);
		}

		// ------------------ InputEvent ------------------
		public override void handleInputEvent(InputEvent e) {
			switch (e.getID()) {
				case InputEvent.KEY_PRESSED:
				case InputEvent.KEY_HELD_DOWN:
					KeyCode key = e.getKey().keyCode;
					if (ScrollBarAnim.isScrollKey(key)) {
						this.highscores.handleInputEvent(e);
					} else if (key==KeyCode.Escape) {
						// Focus is handed back first, because hide() only starts the fade and
						// leaves the window visible while it runs.
						AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget());
						this.hide();
					} else if (AnimObject.gfx.getGamepadType()==GamepadType.Custom && key==Gamepad.getKeyCode(Gamepad.B)) {
						AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget());
						this.hide();
					}
					break;
				case InputEvent.MOUSE_PRESSED:
					int button = e.getButton();
					if (button==InputEvent.WHEEL_DOWN || button==InputEvent.WHEEL_UP) {
						this.highscores.handleInputEvent(e);
					}
					break;
				case InputEvent.ARROW_PRESSED:
					button = e.getButton();
					if (button==InputEvent.ARROW_UP || button==InputEvent.ARROW_DOWN) {
						this.highscores.handleInputEvent(e);
					}
					break;
				case InputEvent.GAMEPAD_INPUT:
				case InputEvent.ARROW_HELD_DOWN:
					this.highscores.handleInputEvent(e);
					break;
				case InputEvent.MOUSE_RELEASED:
					// The list is not focusable, so after a click on it focus returns to the
					// window, which routes the list's key input.
					if (e.getSource()==this.highscores) AnimObject.gfx.requestFocus(this);
					break;
			}
		}
	}
}
