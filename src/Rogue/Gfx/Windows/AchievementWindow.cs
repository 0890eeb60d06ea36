/*
 * Shows a scrolling list of twelve checkboxes that mark which heritage or challenge achievements
 * are completed, plus a text panel describing the entry under the mouse. One window serves both
 * lists, and the title image index (6 or 7) is the only record of which list is active;
 * isChallengeWindow reads it back. show picks the list, restores that list's saved scroll offset
 * and refreshes the boxes through updateAnims. hide saves the offset and starts a fade whose end
 * event makes the window invisible. Mouse, keyboard, gamepad and on-screen arrow input all go
 * through handleInputEvent, which moves focus between boxes and passes scrolling past the first or
 * last row to the scroll bar.
 */
namespace Rogue.Gfx.Windows
{
	using System.Collections.Generic;
	using UnityEngine;
	using Jaldalin.Gfx;
	using Jaldalin.Gfx.Anims;

	public class AchievementWindow : WindowAnim, AnimListener, InputListener
	{
		/// <summary>
		/// Number of visible rows; the scroll bar's view range equals it, so row i shows entry
		/// firstLine + i.
		/// </summary>
		private const int CHECK_BOXES = 12;
		private const int WRAP_WIDTH = 340;
		
		private ImageAnim windowTitle;
		private TextAnim description;
		private CheckBoxAnim[] checkBoxes;
		private ScrollBarAnim scrollBar;
		/// <summary>
		/// Last box hovered while the heritage list was shown; focus returns here on show and on
		/// Tab, and the offset keeps that list's scroll position between hide and show.
		/// </summary>
		private AnimObject heritage;
		private int heritageOffset;
		/// <summary>
		/// Same pair as heritage, kept separately for the challenge list.
		/// </summary>
		private AnimObject challenge;
		private int challengeOffset;
		private Mutator mover, blender;
		
		/// <summary>
		/// Changes at once in show and hide, unlike visibility, which stays true until the fade-out
		/// ends.
		/// </summary>
		private bool shown = false;

		public AchievementWindow(int x, int y) : base("AchievementWindow", null, x, y, 800, 732, AnimObject.Align.Center)
		{
			setFocusable(true);
			setZOffset(0.7f);
			
			// Image index 6 is the heritage title and 7 the challenge title; isChallengeWindow
			// depends on exactly these values.
			windowTitle = new ImageAnim("WindowTitle", ImageDefines.getScreenTitles(), 0, 40, 1, 10, AnimObject.Align.Top);
			windowTitle.setImageIndex(6, 0, 0);
			addChild(windowTitle);
			
			description = new TextAnim("Description", 50, 150, null, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft);
			description.setTintColor(ColorDefines.ORANGE);
			description.setText(Localization.getString(StrCat.Tooltips, "Hover mouse over the checkboxes to find out how to unlock them."), WRAP_WIDTH);
			addChild(description);
			
			checkBoxes = new CheckBoxAnim[CHECK_BOXES];
			for(int i = 0; i < CHECK_BOXES; i++)
			{
				// Rows start at 150 and are 45 apart, so the last row (i = 11) sits at 645.
				checkBoxes[i] = new CheckBoxAnim("CheckBox" + i, null, 420, 150 + i * 45, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft, true);
				checkBoxes[i].setTintColor(ColorDefines.SILVER);
				checkBoxes[i].setEnabled(true);
				// The box is not togglable, so a click cannot flip it directly; its checked state
				// is set only from achievement data in updateAnims.
				checkBoxes[i].setTogglable(false);
				checkBoxes[i].addInputListener(this);
				addChild(checkBoxes[i]);
			}
			// Both focus targets start on the first box so show and Tab have a target before any
			// box has been hovered.
			heritage = checkBoxes[0];
			challenge = checkBoxes[0];
			
			scrollBar = new ScrollBarAnim("ScrollBar", null, 20, 150, 536, ScrollBarAnim.Axis.Vertical, AnimObject.Align.TopRight);
			scrollBar.setViewRange(CHECK_BOXES);
			scrollBar.setEnabled(true);
			scrollBar.addInputListener(this);
			addChild(scrollBar);
			
			mover = new Mutator(this);
			if(Singletons.RETINA)
			{
				setScale(1.5f, false);
				mover.addMutation(new Mutation(300, new Position(x, -(int)(screenHeight * 1.5f)), new Position(x, y + 24), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(100, new Position(x, y+24), new Position(x, y - CHECK_BOXES), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50, new Position(x, y - CHECK_BOXES), new Position(x, y + 6), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50, new Position(x, y + 6), new Position(x, y), Mutation.Movement.Linear));
			}
			else
			{
				// The window drops from one screen height above, overshoots to y+16, bounces to
				// y-8 and y+4, then settles at y; the four steps last 300+100+50+50 = 500 time
				// units.
				mover.addMutation(new Mutation(300, new Position(x, -screenHeight), new Position(x, y + 16), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(100, new Position(x, y+16), new Position(x, y - 8), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50, new Position(x, y - 8), new Position(x, y + 4), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50, new Position(x, y + 4), new Position(x, y), Mutation.Movement.Linear));
			}
			blender = new Mutator(this);
			// Fades opacity from 1 to 0 over 300 time units; handleAnimEvent hides the window when
			// this ends.
			blender.addMutation(new Mutation(300, 1.0f, 0.0f));
			
			addAnimListener(this);
		}

		#region Methods
		
		public bool isShown()
		{
			return shown;
		}

		public bool isChallengeWindow()
		{
			return windowTitle.getImageIndex() == 7;
		}

		public override void setOpacity(float opacity)
		{
			base.setOpacity(opacity);
			// Passing true lists all descendants, so the fade reaches every nested child and not
			// only direct ones.
			List<AnimObject> children = listChildren(true);
			for(int i = 0; i < children.Count; i++)
			{
				children[i].setOpacity(opacity);
			}
		}
		
		public void show(bool challengeWindow)
		{
			shown = true;
			// Closes the manual and highscore windows so they do not stay open alongside this one.
			if(Singletons.manualWindow.isShown())
				Singletons.manualWindow.hide();
			if(Singletons.highscoreWindow.isShown())
				Singletons.highscoreWindow.hide();
			windowTitle.setImageIndex(challengeWindow ? 7 : 6, 0, 0);
			// Line count and first line are set before updateAnims, which reads getFirstLine to
			// choose the entries.
			scrollBar.setLineCount(challengeWindow ? Achievements.getChallengeEntries() : Achievements.getHeritageEntries());
			scrollBar.setFirstLine(challengeWindow ? challengeOffset : heritageOffset);
			updateAnims();
			Singletons.spellbookWindow.updateMobileButtons();
			// Calling show on a window that is already fully open only switches lists and does not
			// replay the slide; a window still fading out has opacity below 1, so the fade is
			// stopped and opacity reset.
			if(!isVisible() || getOpacity() < 1)
			{
				mover.stop();
				mover.start();
				blender.stop();
				setOpacity(1);
				setVisible(true);
				SoundDefines.playSound(Sound.ShowWindow);
				gfx.requestFocus(challengeWindow ? challenge : heritage);
			}
		}
		
		public void hide()
		{
			shown = false;
			// Reads the title to decide which offset to save, so this must run before any later
			// show changes the title.
			if(isChallengeWindow())
				challengeOffset = scrollBar.getFirstLine();
			else
				heritageOffset = scrollBar.getFirstLine();
			// The window stays visible until the fade's end event arrives in handleAnimEvent.
			blender.start();
			SoundDefines.playSound(Sound.HideWindow);
			Singletons.spellbookWindow.updateMobileButtons();
		}
		
		private void updateAnims()
		{
			int firstLine = scrollBar.getFirstLine();
			if(isChallengeWindow())
			{
				for(int i = 0; i < CHECK_BOXES; i++)
				{
					// Row i maps to enum value firstLine + i; for example, with firstLine 3, row 0
					// shows entry 3.
					Challenge val = (Challenge)(firstLine + i);
					checkBoxes[i].setText(Localization.getString(StrCat.ChallengeNames, Achievements.getChallengeName(val, false)), 8);
					checkBoxes[i].setChecked(Achievements.isCompleted(val));
				}
			}
			else
			{
				for(int i = 0; i < CHECK_BOXES; i++)
				{
					Heritage val = (Heritage)(firstLine + i);
					checkBoxes[i].setText(Localization.getString(StrCat.HeritageNames, Achievements.getHeritageName(val, false)), 8);
					checkBoxes[i].setChecked(Achievements.isCompleted(val, false));
				}
			}
		}
		
		#endregion
		
		#region Animation
		
		public void handleAnimEvent(AnimEvent e)
		{
			// The opacity check means a fade cut short by show, which resets opacity to 1, leaves
			// the window visible.
			if(e.getID() == AnimEvent.ANIM_ENDED && e.getMutator() == blender && getOpacity() == 0)
				setVisible(false);
		}
		
		#endregion
		
		#region Input
		
		private int getFocusedCheckBoxIndex()
		{
			for(int i = 0; i < CHECK_BOXES; i++)
			{
				if(checkBoxes[i] == gfx.getFocusOwner())
					return i;
			}
			// -1 means focus is outside the boxes, for example on the scroll bar.
			return -1;
		}

		private void toggleAchievement(CheckBoxAnim anim)
		{
			int index = -1;
			for(int i = 0; i < checkBoxes.Length; i++)
			{
				if(checkBoxes[i] == anim)
				{
					index = i;
					break;
				}
			}
			if(index >= 0)
			{
				// Converts the row to an entry index in the same way as updateAnims, then flips
				// that entry's completion.
				index += scrollBar.getFirstLine();
				if(isChallengeWindow())
				{
					Achievements.setCompleted((Challenge)index, !Achievements.isCompleted((Challenge)index), true);
				}
				else
				{
					Achievements.setCompleted((Heritage)index, !Achievements.isCompleted((Heritage)index, false), true);
				}
			}
			// Runs even when the box was not found, so the display always matches the stored
			// state.
			updateAnims();
		}

		public override void handleInputEvent(InputEvent e)
		{
			switch(e.getID())
			{
				case InputEvent.MOUSE_MOVED:
					e.setSoundMuted(true);
					break;
				case InputEvent.MOUSE_RELEASED:
					if(e.getSource() is CheckBoxAnim && e.getButton() == InputEvent.LEFT_BUTTON)
					{
						// Manual toggling works only in the editor or when the player name equals
						// this exact string.
						if(Application.isEditor || Singletons.player.getName().CompareTo("[DungeonTester]") == 0)
							toggleAchievement((CheckBoxAnim)e.getSource());
					}
					// Clicking anything other than a box resets the panel to the default hint.
					if(!(e.getSource() is CheckBoxAnim))
						description.setText(Localization.getString(StrCat.Tooltips, "Hover mouse over the checkboxes to find out how to unlock them."), WRAP_WIDTH);
					// Wheel events arrive as mouse releases and are passed to the scroll bar.
					if(e.getButton() == InputEvent.WHEEL_UP || e.getButton() == InputEvent.WHEEL_DOWN)
						scrollBar.handleInputEvent(e);
					break;
				case InputEvent.ACTION_EVENT:
					for(int i = 0; i < CHECK_BOXES; i++)
					{
						if(e.getSource() == checkBoxes[i])
						{
							gfx.requestFocus(e.getSource());
							break;
						}
					}
					break;
				case InputEvent.MOUSE_ENTERED:
					for(int i = 0; i < CHECK_BOXES; i++)
					{
						if(e.getSource() == checkBoxes[i])
						{
							if(isChallengeWindow())
							{
								description.setText(Achievements.getChallengeDesc((Challenge)(scrollBar.getFirstLine() + i)), WRAP_WIDTH);
								// The hovered box becomes the focus target that show and Tab use
								// for the current list.
								challenge = checkBoxes[i];
							}
							else
							{
								description.setText(Achievements.getHeritageDesc((Heritage)(scrollBar.getFirstLine() + i)), WRAP_WIDTH);
								heritage = checkBoxes[i];
							}
							break;
						}
					}
					break;
				case InputEvent.BAR_SCROLLED:
					// After a scroll, each row shows a different entry, so the focused box's
					// description is reloaded for the entry now under it.
					updateAnims();
					CheckBoxAnim cb = gfx.getFocusOwner() as CheckBoxAnim;
					if(cb != null)
					{
						for(int i = 0; i < CHECK_BOXES; i++)
						{
							if(cb == checkBoxes[i])
							{
								if(isChallengeWindow())
									description.setText(Achievements.getChallengeDesc((Challenge)(scrollBar.getFirstLine() + i)), WRAP_WIDTH);
								else
									description.setText(Achievements.getHeritageDesc((Heritage)(scrollBar.getFirstLine() + i)), WRAP_WIDTH);
								break;
							}
						}
					}
					break;
				case InputEvent.KEY_PRESSED:
					// Keypad 8 and 2 act like Up and Down; PageUp and PageDown are mapped to Left
					// and Right, which jump to the first or last row.
					KeyCode code = e.getKey().keyCode;
					if(code == KeyCode.Keypad8 || code == KeyCode.UpArrow)
						handleArrowKey(e, KeyCode.UpArrow);
					else if(code == KeyCode.Keypad2 || code == KeyCode.DownArrow)
						handleArrowKey(e, KeyCode.DownArrow);
					else if(code == KeyCode.PageUp)
						handleArrowKey(e, KeyCode.LeftArrow);
					else if(code == KeyCode.PageDown)
						handleArrowKey(e, KeyCode.RightArrow);
					else if(code == KeyCode.Escape)
					{
						// Focus goes back to the game screen before hiding, so keys stop reaching
						// this window.
						gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						hide();
					}
					else if(code == KeyCode.Tab)
						gfx.requestFocus(isChallengeWindow() ? challenge : heritage);
					else if(gfx.getGamepadType() == GamepadType.Custom && code == Gamepad.getKeyCode(Gamepad.Start))
					{
						gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						hide();
					}
					break;
				case InputEvent.GAMEPAD_INPUT:
					if(e.getButton() == InputEvent.LEFT_STICK || e.getButton() == InputEvent.RIGHT_STICK)
					{
						// Each axis needs a force of at least 95; vertical is checked first, so a
						// diagonal past both thresholds moves up or down.
						if(e.getStickForceY() <= -95)
							handleArrowKey(e, KeyCode.UpArrow);
						else if(e.getStickForceY() >= 95)
							handleArrowKey(e, KeyCode.DownArrow);
						else if(e.getStickForceX() <= -95)
							handleArrowKey(e, KeyCode.LeftArrow);
						else if(e.getStickForceX() >= 95)
							handleArrowKey(e, KeyCode.RightArrow);
					}
					break;
				case InputEvent.ARROW_PRESSED:
				case InputEvent.ARROW_RELEASED:
					if(e.getButton() == InputEvent.ARROW_UP)
						handleArrowKey(e, KeyCode.UpArrow);
					else if(e.getButton() == InputEvent.ARROW_DOWN)
						handleArrowKey(e, KeyCode.DownArrow);
					else if(e.getButton() == InputEvent.ARROW_LEFT)
						handleArrowKey(e, KeyCode.LeftArrow);
					else if(e.getButton() == InputEvent.ARROW_RIGHT)
						handleArrowKey(e, KeyCode.RightArrow);
					break;
			}
		}
		
		/// <summary>
		/// Moves focus among the visible rows and passes the event to the scroll bar at the edges.
		/// With no box focused (-1), Down focuses row 0, Right focuses row 11, and Up and Left go
		/// to the scroll bar; with row 11 focused, Down and Right go to the scroll bar.
		/// </summary>
		private void handleArrowKey(InputEvent e, KeyCode keyCode)
		{
			int focused = getFocusedCheckBoxIndex();
			switch(keyCode)
			{
				case KeyCode.UpArrow:
					if(focused > 0)
						gfx.requestFocus(checkBoxes[focused-1]);
					else
						scrollBar.handleInputEvent(e);
					break;
				case KeyCode.DownArrow:
					if(focused < CHECK_BOXES-1)
						gfx.requestFocus(checkBoxes[focused+1]);
					else
						scrollBar.handleInputEvent(e);
					break;
				case KeyCode.LeftArrow:
					if(focused > 0)
						gfx.requestFocus(checkBoxes[0]);
					else
						scrollBar.handleInputEvent(e);
					break;
				case KeyCode.RightArrow:
					if(focused < CHECK_BOXES-1)
						gfx.requestFocus(checkBoxes[CHECK_BOXES-1]);
					else
						scrollBar.handleInputEvent(e);
					break;
			}
		}
		
		#endregion
	}
}
