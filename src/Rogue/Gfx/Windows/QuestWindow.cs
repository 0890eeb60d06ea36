/*
 * Shows a list of quests one at a time, each with its description, icon, confirmation checkbox and
 * accept button, plus previous and next buttons when there is more than one quest. show() stores
 * the list and the outside focus targets, places the window and resets the checkbox, and
 * showQuest() pages through the list with wrap-around. All input goes through handleInputEvent:
 * action events without text are button clicks, and action events with text are focus commands.
 * Key presses and the accept click are turned into such commands and passed back through the same
 * method. The parent is cast to InputListener on escape and to TownWindow after paying a fee.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

using System.Collections.Generic;

using UnityEngine;

namespace Rogue.Gfx.Windows {
	/// <summary>
	/// Quest window.
	/// </summary>
	public class QuestWindow : WindowAnim, InputListener {
		/// <summary>
		/// Quest list.
		/// </summary>
		List<QuestData> quests;

		/// <summary>
		/// Quest number.
		/// </summary>
		int quest;

		/// <summary>
		/// Description for the quest.
		/// </summary>
		TextAnim description;

		/// <summary>
		/// Quest icon.
		/// </summary>
		ImageAnim questIcon;

		/// <summary>
		/// Quest checkbox, which must be checked before the quest can be accepted.
		/// </summary>
		CheckBoxAnim confirmBox;

		/// <summary>
		/// Quest accepting button, which is disabled until the checkbox is checked.
		/// </summary>
		ButtonAnim acceptButton;

		/// <summary>
		/// Previos quest button.
		/// </summary>
		ButtonAnim prevButton;

		/// <summary>
		/// Next quest button.
		/// </summary>
		ButtonAnim nextButton;

		/// <summary>
		/// Focus target that is set to focus when tab is pressed.
		/// </summary>
		AnimObject focusForward;

		/// <summary>
		/// Focus target that is set to focus when shift-tab is pressed.
		/// </summary>
		AnimObject focusBackward;


		/// <summary>
		/// Constructs quest window.
		/// </summary>
		public QuestWindow()
				: base("QuestWindow", null, 772, 0, 480, 620, AnimObject.Align.TopLeft) {
			// Starts hidden; only show() with a non-empty list makes it visible.
			setVisible(false);

			description = new TextAnim(
					"Description",
					24, 20,
					null,
					FontDefines.DEFAULT_FONT, 26,
					AnimObject.Align.TopLeft);
			addChild(description);

			questIcon = new ImageAnim(
					"QuestIcon", "rogue/images/interface/questIcons",
					0, 100, 8, 5,
					AnimObject.Align.Bottom);
			questIcon.setScale(0.75f, false);
			addChild(questIcon);

			confirmBox = new CheckBoxAnim(
					"ConfirmBox",
					null,
					0, 66, 300,
					FontDefines.DEFAULT_FONT, 26,
					AnimObject.Align.Bottom, false);
			confirmBox.setTintColor(ColorDefines.ORANGE);
			confirmBox.addInputListener(this);
			confirmBox.setEnabled(true);
			addChild(confirmBox);

			acceptButton = new ButtonAnim(
					"AcceptButton",
					null,
					0, 16, 300,
					FontDefines.DEFAULT_FONT, 26,
					AnimObject.Align.Bottom);
			acceptButton.addInputListener(this);
			// Stays disabled until a check event from confirmBox enables it.
			acceptButton.setEnabled(false);
			addChild(acceptButton);

			prevButton = new ButtonAnim(
					"PrevButton",
					"rogue/images/interface/prevButton",
					 16, 16, 60, FontDefines.DEFAULT_FONT, 26,
					AnimObject.Align.BottomLeft);
			prevButton.addInputListener(this);
			// Paging buttons stay hidden and disabled until show() receives more than one quest.
			prevButton.setEnabled(false);
			prevButton.setVisible(false);
			addChild(prevButton);

			nextButton = new ButtonAnim(
					"NextButton",
					"rogue/images/interface/nextButton",
					 16, 16, 60, FontDefines.DEFAULT_FONT, 26,
					AnimObject.Align.BottomRight);
			nextButton.addInputListener(this);
			nextButton.setEnabled(false);
			nextButton.setVisible(false);
			addChild(nextButton);
		}


		/// <summary>
		/// Returns focus target that should receive focus when
		/// focus is traversed forward.
		/// </summary>
		/// <returns>Focus target when focus is traversed forward.</returns>
		public AnimObject getForwardFocusTarget() {
			// Forward traversal into the window always lands on the checkbox first.
			return confirmBox;
		}

		/// <summary>
		/// Returns focus target that should receive focus when
		/// focus is traversed backward.
		/// </summary>
		/// <returns>Focus target when focus is traversed backward.</returns>
		public AnimObject getBackwardFocusTarget() {
			// Backward traversal enters at the last usable control: the next button if shown and
			// enabled, then the accept button, then the checkbox.
			if (nextButton.isVisible() && nextButton.isEnabled()) {
				return nextButton;
			}
			if (acceptButton.isEnabled()) {
				return acceptButton;
			}
			return confirmBox;

		}


		/// <summary>
		/// Shows the quests one at a time.
		/// </summary>
		/// <param name="quests">Quests.</param>
		/// <param name="focusForward">Focus target when focus is traversed forward.</param>
		/// <param name="focusBackward">Focus target when focus is traversed backward.</param>
		/// <param name="wideParent">True if parent window is ConversationWindow.</param>
		public void show(List<QuestData> quests, AnimObject focusForward, AnimObject focusBackward, bool wideParent) {
			// A null or empty list is ignored, and the window, quest index and focus targets keep
			// their previous state.
			if (quests != null && quests.Count > 0) {
				this.quests = quests;
				this.quest = 0;
				this.focusForward = focusForward;
				this.focusBackward = focusBackward;

				// A wide parent moves the window 80 pixels right, e.g. 772 becomes 852, or 1212
				// becomes 1292 on retina.
				if (Singletons.RETINA) {
					setX(wideParent ? 1292 : 1212);
				} else {
					setX(wideParent ? 852 : 772);
				}

				// Text wraps to the window width less 56.
				description.setText(quests[quest].desc, getWidth() - 56);
				questIcon.setImageIndex((int)quests[quest].icon, 0, 0);
				confirmBox.setText(quests[quest].checkDesc, 8);
				acceptButton.setText(quests[quest].acceptDesc);
				setVisible(true);

				// Any earlier confirmation is cleared, so each showing needs a fresh check before
				// accepting.
				confirmBox.setChecked(false);
				acceptButton.setEnabled(false);

				if (quests.Count > 1) {
					prevButton.setEnabled(true);
					prevButton.setVisible(true);
					prevButton.setOpacity(1.0f);
					nextButton.setEnabled(true);
					nextButton.setVisible(true);
					nextButton.setOpacity(1.0f);
				} else {
					// With a single quest, both paging buttons are hidden, disabled and dimmed.
					prevButton.setEnabled(false);
					prevButton.setVisible(false);
					prevButton.setOpacity(0.2f);
					nextButton.setEnabled(false);
					nextButton.setVisible(false);
					nextButton.setOpacity(0.2f);
				}
			}
		}

		/// <summary>
		/// Shows quest description.
		/// </summary>
		/// <param name="quest">Quest index.</param>
		private void showQuest(int quest) {
			// The index wraps both ways, e.g. with 3 quests -1 becomes 2 and 3 becomes 0. The
			// checkbox is not reset here, because paging is disabled while it is checked.
			if (quest < 0) {
				quest = quests.Count - 1;
			}
			if (quest >= quests.Count) {
				quest = 0;
			}

			this.quest = quest;
			description.setText(quests[quest].desc, getWidth() - 56);
			questIcon.setImageIndex((int)quests[quest].icon, 0, 0);
			confirmBox.setText(quests[quest].checkDesc, 8);
			acceptButton.setText(quests[quest].acceptDesc);
		}


		/// <summary>
		/// Function called on input event.
		/// </summary>
		/// <param name="e">Input event.</param>
		public override void handleInputEvent(InputEvent e) {
			switch (e.getID()) {
				case InputEvent.ACTION_EVENT:
					// A null text marks a button click, and a non-null text is a focus command
					// such as forward, backward, escape or check.
					string text = e.getText();
					if (text == null) {
						if (e.getSource() == acceptButton) {
							// The fee is charged only if removeGoldCoins succeeds; otherwise a
							// message is logged and the break leaves the quest unstarted and the
							// window open.
							if (quests[quest].acceptCost > 0) {
								if (Singletons.player.getItemArray().removeGoldCoins(quests[quest].acceptCost)) {
									Statistics.inc(Statistic.GOLD_SPENT, quests[quest].acceptCost);
									((TownWindow)getParent()).updateStatusTexts();
									SoundDefines.playSound(Sound.UseCoins);
								} else {
									Singletons.combatLog.println(
											Localization.getString(StrCat.GUILogs, Localization.CANT_AFFORD_FEE), false);
									SoundDefines.playSound(Sound.CantUse);
									break;
								}
							}

							// Sends an escape command through this same method, which forwards it
							// to the parent and returns focus to the game screen before the quest
							// is logged and started.
							handleInputEvent(
									new InputEvent(
										InputEvent.ACTION_EVENT,
										e.getSource(),
										AnimObject.FOCUS_TRAVERSE_ESCAPE));

							Singletons.combatLog.println(quests[quest].acceptLog, false);
							Singletons.startQuest(quests[quest]);
						} else if (e.getSource() == prevButton) {
							showQuest(quest - 1);
						} else if (e.getSource() == nextButton) {
							showQuest(quest + 1);
						}
					} else {
						if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0) {
							if (e.getSource() == confirmBox) {
								// Forward from the checkbox goes to the previous button, then to
								// the accept button, then out of the window. With several quests
								// only one of the two can be enabled, because checking the box
								// swaps them.
								if (prevButton.isEnabled()) {
									gfx.requestFocus(prevButton);
								} else if (acceptButton.isEnabled()) {
									gfx.requestFocus(acceptButton);
								} else {
									gfx.requestFocus(focusForward);
								}
							} else if (e.getSource() == acceptButton) {
								gfx.requestFocus(focusForward);
							} else if (e.getSource() == prevButton) {
								gfx.requestFocus(nextButton);
							} else if (e.getSource() == nextButton) {
								gfx.requestFocus(focusForward);
							}
						} else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0) {
							// Backward order is the reverse chain: next, previous, checkbox, then
							// out. Accept also steps back to the checkbox.
							if (e.getSource() == confirmBox) {
								gfx.requestFocus(focusBackward);
							} else if (e.getSource() == acceptButton) {
								gfx.requestFocus(confirmBox);
							} else if (e.getSource() == prevButton) {
								gfx.requestFocus(confirmBox);
							} else if (e.getSource() == nextButton) {
								gfx.requestFocus(prevButton);
							}
						} else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0) {
							((InputListener)getParent()).handleInputEvent(e);
							gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						} else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_CHECK) == 0) {
							if (e.getSource() == confirmBox) {
								// Checking the box enables accepting and locks paging, dimming the
								// paging buttons to 0.2. Unchecking reverses both.
								acceptButton.setEnabled(confirmBox.isChecked());
								if (prevButton.isVisible()) {
									float opacity = (confirmBox.isChecked() ? 0.2f : 1.0f);
									prevButton.setEnabled(!confirmBox.isChecked());
									prevButton.setOpacity(opacity);
									nextButton.setEnabled(!confirmBox.isChecked());
									nextButton.setOpacity(opacity);
								}
							}
						}
					}
					break;

				case InputEvent.KEY_PRESSED:
					if (Singletons.player != null) {
						// North and south keys become backward and forward focus commands with the
						// original source. East and west page only when the matching button is
						// visible and enabled.
						switch (KeyConfig.getKey(e.getKey().keyCode)) {
							case KeyConfig.Key.Move_N:
								handleInputEvent(
										new InputEvent(
											InputEvent.ACTION_EVENT,
											e.getSource(),
											AnimObject.FOCUS_TRAVERSE_BACKWARD));
								break;

							case KeyConfig.Key.Move_S:
								handleInputEvent(
										new InputEvent(
											InputEvent.ACTION_EVENT,
											e.getSource(),
											AnimObject.FOCUS_TRAVERSE_FORWARD));
								break;

							case KeyConfig.Key.Move_E:
								if (nextButton.isVisible() && nextButton.isEnabled()) {
									showQuest(quest + 1);
								}
								break;

							case KeyConfig.Key.Move_W:
								if (prevButton.isVisible() && prevButton.isEnabled()) {
									showQuest(quest - 1);
								}
								break;
						}
					}
					break;

				case InputEvent.MOUSE_RELEASED:
					if (e.getButton() == InputEvent.LEFT_BUTTON) {
						// The release X is compared with a limit chosen by source: 475 for the
						// previous button, 85 for the next and 400 otherwise. A release at x=480
						// on the previous button closes the current town window and moves focus to
						// the town window.
						int limit = (e.getSource() == prevButton ? 475 : (e.getSource() == nextButton ? 85 : 400));
						if (e.getX() >= limit) {
							Singletons.townWindow.hideCurrentWindow();
							gfx.requestFocus(Singletons.townWindow.getFocusTarget());
						}
					}
					break;

				case InputEvent.MOUSE_EXITED:
					// A pending focus request is cancelled only when there is none or it comes
					// from the game screen's focus target.
					if (gfx.getFocusRequester() == null
							|| gfx.getFocusRequester() == Singletons.gameScreen.getFocusTarget(true)) {
						gfx.cancelFocusRequest();
					}
					break;
			}
		}
	}
}
