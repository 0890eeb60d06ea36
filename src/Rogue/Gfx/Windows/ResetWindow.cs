/*
 * Runs the town's dungeon-reset dialog: a confirmation checkbox must be ticked before the reset
 * button is enabled, and ticking it can also open a list of quests built from the player's level,
 * completed game events, achievements, flags and carried items. Each call to show clears the
 * checkbox and disables the button, so every reset needs a fresh confirmation. handleInputEvent
 * moves focus between the checkbox, the button and the shared quest window, turns north and south
 * movement keys into traversal, hands escape to the parent TownWindow, and closes the window on
 * qualifying left clicks. Activating the enabled button calls Singletons.resetDungeon and then
 * refreshes the town window's buttons.
 */
using System.Collections.Generic;
using Jaldalin.Gfx.Anims;
using Jaldalin.Gfx;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using GameEvent = Rogue.Logic.Creatures.Player.GameEvent;

namespace Rogue.Gfx.Windows;

/// <summary>
/// Both child widgets register this instance as their listener in the constructor, so their events
/// reach handleInputEvent, which tells them apart by comparing getSource() with each field.
/// </summary>
public class ResetWindow : ServiceWindow, InputListener
{
	/// <summary>
	/// Gate for the reset: ticking it enables resetButton and may open the quest list, and
	/// unticking it disables the button and hides the list.
	/// </summary>
	private CheckBoxAnim confirmBox;

	/// <summary>
	/// Starts disabled and is enabled only in the checked branch of handleInputEvent; its action
	/// event with null text triggers the reset.
	/// </summary>
	private ButtonAnim resetButton;

	public ResetWindow()
		: base("ResetWindow", Singletons.RETINA ? 720 : 280, 0, 480, 620)
	{
		setDescription(Localization.getString(StrCat.GUIDesc, Localization.RESET_DUNGEON), null);
		// The checkbox is enabled from the start while the button below starts disabled, so the
		// checkbox is the only usable control until confirmation.
		confirmBox = new CheckBoxAnim("ConfirmBox", null, 0, 66, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Bottom, false);
		confirmBox.setText(Localization.getString(StrCat.GUITown, "I'm fully prepared!"), 8);
		confirmBox.setTintColor(ColorDefines.ORANGE);
		confirmBox.addInputListener(this);
		confirmBox.setEnabled(enabled: true);
		addChild(confirmBox);
		resetButton = new ButtonAnim("ResetButton", null, 0, 16, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Bottom);
		resetButton.setText(Localization.getString(StrCat.GUITown, "Reset dungeon"));
		resetButton.addInputListener(this);
		resetButton.setEnabled(enabled: false);
		addChild(resetButton);
	}

	/// <summary>
	/// Focus always enters the window at the checkbox, the one control enabled before confirmation.
	/// </summary>
	public override AnimObject getFocusTarget()
	{
		return confirmBox;
	}

	public override void show(ServiceType type)
	{
		if (Singletons.inventoryWindow.isShown())
		{
			Singletons.inventoryWindow.hide();
		}
		if (Singletons.lootWindow.isShown())
		{
			Singletons.lootWindow.hide();
		}
		setVisible(visible: true);
		// Clearing the checkbox and disabling the button on every show means a tick from an
		// earlier visit never carries over, so the reset must be confirmed again each time.
		confirmBox.setChecked(state: false);
		resetButton.setEnabled(enabled: false);
		AnimObject.gfx.requestFocus(confirmBox);
	}

	public override void handleInputEvent(InputEvent e)
	{
		switch (e.getID())
		{
		case InputEvent.ACTION_EVENT:
		{
			// Null text marks a plain activation. Non-null text names a focus-traversal command or
			// the check toggle, and these are tested in turn below. Text that matches none of the
			// four commands is ignored.
			string text = e.getText();
			if (text != null)
			{
				if (!(text == AnimObject.FOCUS_TRAVERSE_FORWARD))
				{
					if (!(text == AnimObject.FOCUS_TRAVERSE_BACKWARD))
					{
						if (!(text == AnimObject.FOCUS_TRAVERSE_ESCAPE))
						{
							if (!(text == AnimObject.FOCUS_TRAVERSE_CHECK))
							{
								break;
							}
							// Only the checkbox's own toggle counts; a check command from any
							// other source is dropped.
							if (e.getSource() != confirmBox)
							{
								break;
							}
							if (confirmBox.isChecked())
							{
								resetButton.setEnabled(enabled: true);
								// Quests are recomputed on every tick, so they follow the player's
								// current state. With an empty list the quest window is not
								// opened, and because it is not visible the focus branches below
								// skip it.
								List<QuestData> availableQuests = getAvailableQuests();
								if (availableQuests.Count > 0)
								{
									Singletons.questWindow.show(availableQuests, confirmBox, resetButton, false);
								}
							}
							else
							{
								resetButton.setEnabled(enabled: false);
								Singletons.questWindow.setVisible(visible: false);
							}
						}
						else
						{
							((TownWindow)getParent()).handleInputEvent(e);
							// Escape is first handed to the parent, which must be a TownWindow or
							// the cast throws. Focus then moves to the game screen's target for
							// argument false.
							AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						}
					}
					else if (e.getSource() == confirmBox)
					{
						// Moving backward from the checkbox goes to the quest list's backward
						// target when the list is shown. Otherwise it goes to the button if it is
						// enabled, and only failing both does focus leave this window through the
						// parent.
						if (Singletons.questWindow.isVisible())
						{
							AnimObject.gfx.requestFocus(Singletons.questWindow.getBackwardFocusTarget());
						}
						else if (resetButton.isEnabled())
						{
							AnimObject.gfx.requestFocus(resetButton);
						}
						else
						{
							((TownWindow)getParent()).handleInputEvent(e);
							AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						}
					}
					else if (e.getSource() == resetButton)
					{
						// Moving backward from the button always returns to the checkbox, the
						// reverse of the forward step from checkbox to button.
						AnimObject.gfx.requestFocus(confirmBox);
					}
				}
				else if (e.getSource() == confirmBox)
				{
					// Moving forward from the checkbox while the button is disabled has no target
					// in this window, so the event passes to the parent and focus moves to the
					// game screen.
					if (resetButton.isEnabled())
					{
						AnimObject.gfx.requestFocus(resetButton);
					}
					else
					{
						((TownWindow)getParent()).handleInputEvent(e);
						AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
					}
				}
				else if (e.getSource() == resetButton)
				{
					// Moving forward from the button enters the quest list when it is shown and
					// otherwise wraps to the checkbox.
					if (Singletons.questWindow.isVisible())
					{
						AnimObject.gfx.requestFocus(Singletons.questWindow.getForwardFocusTarget());
					}
					else
					{
						AnimObject.gfx.requestFocus(confirmBox);
					}
				}
			}
			else if (e.getSource() == resetButton)
			{
				// The reset runs only for a null-text action from the button, which is enabled
				// only in the checked branch above. The town window's buttons are refreshed
				// afterwards, after the reset has run.
				Singletons.resetDungeon();
				Singletons.townWindow.updateButtonStates();
			}
			break;
		}
		case InputEvent.KEY_PRESSED:
		case InputEvent.KEY_HELD_DOWN:
			// Keys are ignored while there is no player.
			if (Singletons.player == null)
			{
				break;
			}
			switch (KeyConfig.getKey(e.getKey().keyCode))
			{
			case KeyConfig.Key.Move_N:
				// The north and south movement keys are rebuilt as events with id 17, the same
				// source and the backward or forward traversal text, then fed back into this
				// handler. Keyboard movement therefore follows the same focus rules as traversal
				// commands, and all other keys are ignored.
				handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
				break;
			case KeyConfig.Key.Move_S:
				handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
				break;
			}
			break;
		case InputEvent.MOUSE_PRESSED:
			// Only the left button is handled; other buttons do nothing.
			if (e.getButton() != InputEvent.LEFT_BUTTON)
			{
				break;
			}
			{
				// A left click right of a threshold closes the window. With the quest list hidden,
				// the threshold is centre plus left; otherwise it is centre plus right. For example,
				// with a 1280-wide screen and no retina, the threshold is 570 with the list hidden
				// and 1060 with it shown.
				int left = (Singletons.RETINA ? (-110) : (-70));
				int right = (Singletons.RETINA ? 630 : 420);
				// The first test applies even when the list is hidden. Any x at or beyond centre
				// plus right also satisfies the second test, so it closes the window either way.
				if (e.getX() >= AnimObject.screenWidth / 2 + right || (!Singletons.questWindow.isVisible() && e.getX() >= AnimObject.screenWidth / 2 + left))
				{
					// Closing hides whichever window the town window currently shows and returns
					// focus to the town window's own target.
					Singletons.townWindow.hideCurrentWindow();
					AnimObject.gfx.requestFocus(Singletons.townWindow.getFocusTarget());
				}
				break;
			}
		case InputEvent.FOCUS_LOST:
			// When focus is lost with no pending requester, or the requester is the game screen's
			// target for argument true, the pending request is cancelled. Requests from any other
			// object go ahead.
			if (AnimObject.gfx.getFocusRequester() == null || AnimObject.gfx.getFocusRequester() == Singletons.gameScreen.getFocusTarget(true))
			{
				AnimObject.gfx.cancelFocusRequest();
			}
			break;
		}
	}

	/// <summary>
	/// Builds one QuestData for each quest whose check passes, in the fixed order of the checks
	/// below, so the list holds between zero and twenty-one entries. Each entry carries an
	/// identifier, a type, an icon, a localized title, description, accept line, button label and
	/// spawn text, then a zero and its game event. Calfaxx and Chieftain pass null as the
	/// identifier. Most checks read Singletons.player, so a player must exist when the checkbox is
	/// ticked.
	/// </summary>
	private List<QuestData> getAvailableQuests()
	{
		List<QuestData> list = new List<QuestData>();
		if (isArtificerQuestAvailable())
		{
			QuestData item = new QuestData("sideQuestArtificer", QuestType.Artificer, QuestIcon.Artificer, Localization.getString(StrCat.Quests, "Bandits' Hideout"), Localization.getString(StrCat.Quests, Localization.ARTIFICER_DESC), Localization.getString(StrCat.Quests, "Consider him shaved!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_ARTIFICER), 0, GameEvent.ARTIFICER_SPAWNED);
			list.Add(item);
		}
		if (isEqualizerQuestAvailable())
		{
			QuestData item2 = new QuestData("sideQuestEqualizer", QuestType.Equalizer, QuestIcon.Equalizer, Localization.getString(StrCat.Quests, "Ancient Sewer"), Localization.getString(StrCat.Quests, Localization.EQUALIZER_DESC), Localization.getString(StrCat.Quests, "Yeah, yeah, I'm going!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_EQUALIZER), 0, GameEvent.EQUALIZER_STARTED);
			list.Add(item2);
		}
		if (isSpiderCaveQuestAvailable())
		{
			QuestData item3 = new QuestData("sideQuestSpiderCave", QuestType.SpiderCave, QuestIcon.SpiderCave, Localization.getString(StrCat.Quests, "Spider Cave"), Localization.getString(StrCat.Quests, Localization.SPIDER_CAVE_DESC), Localization.getString(StrCat.Quests, "Itchy-bitchy die die!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_SPIDER_CAVE), 0, GameEvent.SPIDER_CAVE_STARTED);
			list.Add(item3);
		}
		if (isWorshippersQuestAvailable())
		{
			QuestData item4 = new QuestData("sideQuestWorshippers", QuestType.Worshippers, QuestIcon.Worshippers, Localization.getString(StrCat.Quests, "Boarding School"), Localization.getString(StrCat.Quests, Localization.WORSHIPPERS_DESC), Localization.getString(StrCat.Quests, "I hope they have gold!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_WORSHIPPERS), 0, GameEvent.WORSHIPPERS_STARTED);
			list.Add(item4);
		}
		if (isBaltharQuestAvailable())
		{
			QuestData item5 = new QuestData("sideQuestBalthar", QuestType.Balthar, QuestIcon.Balthar, Localization.getString(StrCat.Quests, "Ye Olde Books"), Localization.getString(StrCat.Quests, Localization.BALTHAR_DESC), Localization.getString(StrCat.Quests, "Do I have to baby sit?"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_BALTHAR), 0, GameEvent.BALTHAR_SPAWNED);
			list.Add(item5);
		}
		if (isStealerQuestAvailable())
		{
			QuestData item6 = new QuestData("sideQuestStealer", QuestType.Stealer, QuestIcon.Stealer, Localization.getString(StrCat.Quests, "The Blood Bawl"), Localization.getString(StrCat.Quests, Localization.STEALER_DESC), Localization.getString(StrCat.Quests, "Early retirement, got it!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_STEALER), 0, GameEvent.STEALER_SPAWNED);
			list.Add(item6);
		}
		if (isMarksmanQuestAvailable())
		{
			QuestData item7 = new QuestData("sideQuestMarksman", QuestType.Marksman, QuestIcon.Marksman, Localization.getString(StrCat.Quests, "Hangman's River"), Localization.getString(StrCat.Quests, Localization.MARKSMAN_DESC), Localization.getString(StrCat.Quests, "Going postal, gotcha!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_MARKSMAN), 0, GameEvent.MARKSMAN_SPAWNED);
			list.Add(item7);
		}
		if (isBierkoffQuestAvailable())
		{
			QuestData item8 = new QuestData("sideQuestBierkoff", QuestType.Bierkoff, QuestIcon.Bierkoff, Localization.getString(StrCat.Quests, "Bierkoff's Brewery"), Localization.getString(StrCat.Quests, Localization.BIERKOFF_DESC), Localization.getString(StrCat.Quests, "Six pack here I come!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_BIERKOFF), 0, GameEvent.BIERKOFF_SPAWNED);
			list.Add(item8);
		}
		if (isOutcastQuestAvailable())
		{
			QuestData item9 = new QuestData("sideQuestOutcast", QuestType.Outcast, QuestIcon.Outcast, Localization.getString(StrCat.Quests, "Outcast's Refuge"), Localization.getString(StrCat.Quests, Localization.OUTCAST_DESC), Localization.getString(StrCat.Quests, "I'm already gathering!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_OUTCAST), 0, GameEvent.OUTCAST_SPAWNED);
			list.Add(item9);
		}
		if (isCalfaxxQuestAvailable())
		{
			QuestData item10 = new QuestData(null, QuestType.Calfaxx, QuestIcon.Calfaxx, Localization.getString(StrCat.Quests, "Crumbling Abyss"), Localization.getString(StrCat.Quests, Localization.CALFAXX_DESC), Localization.getString(StrCat.Quests, "Time to rock and roll!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_CALFAXX), 0, GameEvent.CALFAXX_SPAWNED);
			list.Add(item10);
		}
		if (isPeargeleQuestAvailable())
		{
			QuestData item11 = new QuestData("sideQuestPeargele", QuestType.Peargele, QuestIcon.Peargele, Localization.getString(StrCat.Quests, "Shaydana's Dwelling"), Localization.getString(StrCat.Quests, Localization.PEARGELE_DESC), Localization.getString(StrCat.Quests, "Let the games begin!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_PEARGELE), 0, GameEvent.PEARGELE_SPAWNED);
			list.Add(item11);
		}
		if (isPuzzleQuestAvailable())
		{
			QuestData item12 = new QuestData("sideQuestPuzzle", QuestType.Puzzle, QuestIcon.Puzzle, Localization.getString(StrCat.Quests, "The Puzzle Room"), Localization.getString(StrCat.Quests, Localization.PUZZLE_DESC), Localization.getString(StrCat.Quests, "Let's get cracking!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.START_PUZZLE), 0, GameEvent.PUZZLE_STARTED);
			list.Add(item12);
		}
		if (isDreamweaverQuestAvailable())
		{
			QuestData item13 = new QuestData("sideQuestDreamweaver", QuestType.Dreamweaver, QuestIcon.Dreamweaver, Localization.getString(StrCat.Quests, "The Dream Shop"), Localization.getString(StrCat.Quests, Localization.DREAMWEAVER_DESC), Localization.getString(StrCat.Quests, "Ready for nightmares!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_DREAMWEAVER), 0, GameEvent.DREAMWEAVER_SPAWNED);
			list.Add(item13);
		}
		if (isChieftainQuestAvailable())
		{
			QuestData item14 = new QuestData(null, QuestType.Chieftain, QuestIcon.Chieftain, Localization.getString(StrCat.Quests, "Chieftain's End"), Localization.getString(StrCat.Quests, Localization.CHIEFTAIN_DESC), Localization.getString(StrCat.Quests, "I'm the chieftain here!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_CHIEFTAIN), 0, GameEvent.CHIEFTAIN_SPAWNED);
			list.Add(item14);
		}
		if (isCaretakerQuestAvailable())
		{
			QuestData item15 = new QuestData("sideQuestCaretaker", QuestType.Caretaker, QuestIcon.Caretaker, Localization.getString(StrCat.Quests, "Shrine of Young Adventurers"), Localization.getString(StrCat.Quests, Localization.CARETAKER_DESC), Localization.getString(StrCat.Quests, "Ready to be taken care!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_CARETAKER), 0, GameEvent.CARETAKER_STARTED);
			list.Add(item15);
		}
		if (isCemeteryQuestAvailable())
		{
			QuestData item16 = new QuestData("sideQuestCemetery", QuestType.Cemetery, QuestIcon.Cemetery, Localization.getString(StrCat.Quests, "Frozen Cemetery"), Localization.getString(StrCat.Quests, Localization.CEMETERY_DESC), Localization.getString(StrCat.Quests, "Brains, brraaiinnss!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_CEMETERY), 0, GameEvent.CEMETERY_STARTED);
			list.Add(item16);
		}
		if (isSalesmanQuestAvailable())
		{
			QuestData item17 = new QuestData("sideQuestSalesman", QuestType.Salesman, QuestIcon.Salesman, Localization.getString(StrCat.Quests, "Salesman's Creek"), Localization.getString(StrCat.Quests, Localization.SALESMAN_DESC), Localization.getString(StrCat.Quests, "Used wagons, whoopiee!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_SALESMAN), 0, GameEvent.SALESMAN_STARTED);
			list.Add(item17);
		}
		if (isGurmurQuestAvailable())
		{
			QuestData item18 = new QuestData("sideQuestGurmur", QuestType.Gurmur, QuestIcon.Gurmur, Localization.getString(StrCat.Quests, "Cultists' Lair"), Localization.getString(StrCat.Quests, Localization.GURMUR_DESC), Localization.getString(StrCat.Quests, "How hard can it be?!?"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_GURMUR), 0, GameEvent.GURMUR_SPAWNED);
			list.Add(item18);
		}
		if (isBadakathQuestAvailable())
		{
			QuestData item19 = new QuestData("sideQuestBadakath", QuestType.Badakath, QuestIcon.Badakath, Localization.getString(StrCat.Quests, "Badakath's Basement"), Localization.getString(StrCat.Quests, Localization.BADAKATH_DESC), Localization.getString(StrCat.Quests, "The bigger they are!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_BADAKATH), 0, GameEvent.BADAKATH_SPAWNED);
			list.Add(item19);
		}
		if (isNabonQuestAvailable())
		{
			QuestData item20 = new QuestData("sideQuestNabon", QuestType.Nabon, QuestIcon.Nabon, Localization.getString(StrCat.Quests, "Nabon's Castle"), Localization.getString(StrCat.Quests, Localization.NABON_DESC), Localization.getString(StrCat.Quests, "Heh, sure, I got this!"), Localization.getString(StrCat.Quests, "Accept the quest"), Localization.getString(StrCat.Quests, Localization.SPAWN_NABON), 0, GameEvent.NABON_SPAWNED);
			list.Add(item20);
		}
		if (isMainQuestAvailable())
		{
			// The queen or king string is chosen by the king's gender and inserted into the
			// description and the "Challenge %s" label. The spawn text uses the king's localized
			// name, and unlike the other quests the event is GameEvent.UNDEFINED.
			string text = (Singletons.king.isFemale() ? Localization.getString(StrCat.Quests, Localization.THE_QUEEN) : Localization.getString(StrCat.Quests, Localization.THE_KING));
			QuestData item21 = new QuestData("mainQuestCastle", QuestType.MainQuest, QuestIcon.MainQuest, Localization.getString(StrCat.Quests, "Frostmourn Keep"), Localization.getString(StrCat.Quests, Localization.MAIN_QUEST_DESC, text), Localization.getString(StrCat.Quests, "I was born to do this!"), Localization.getString(StrCat.Quests, "Challenge %s", text), Localization.getString(StrCat.Quests, Localization.CHALLENGE_KING, Singletons.king.getLocalizedName()), 0, GameEvent.UNDEFINED);
			list.Add(item21);
		}
		return list;
	}

	/// <summary>
	/// Offered from level 5 while the artificer is neither spawned nor killed and the CRAFTALICIOUS
	/// heritage is incomplete. The Equalizer, Spider Cave and Worshippers checks require that
	/// heritage complete, so this quest is never offered alongside them.
	/// </summary>
	private bool isArtificerQuestAvailable()
	{
		if (Singletons.player.getLevel() >= 5 && !Singletons.player.isCompleted(GameEvent.ARTIFICER_SPAWNED) && !Singletons.player.isCompleted(GameEvent.ARTIFICER_KILLED))
		{
			return !Achievements.isCompleted(Heritage.CRAFTALICIOUS, false);
		}
		return false;
	}

	/// <summary>
	/// Requires the CRAFTALICIOUS heritage, talent 4096L, and at least one of talents 8192L, 16384L
	/// or 32768L. Spider Cave and Worshippers use the identical gate, so only their own started and
	/// finished events set the three apart.
	/// </summary>
	private bool isEqualizerQuestAvailable()
	{
		if (Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Singletons.player.isTalentKnown(4096L) && (Singletons.player.isTalentKnown(8192L) || Singletons.player.isTalentKnown(16384L) || Singletons.player.isTalentKnown(32768L)) && !Singletons.player.isCompleted(GameEvent.EQUALIZER_STARTED))
		{
			return !Singletons.player.isCompleted(GameEvent.EQUALIZER_FINISHED);
		}
		return false;
	}

	/// <summary>
	/// Same gate as the Equalizer check; only the started and finished events differ.
	/// </summary>
	private bool isSpiderCaveQuestAvailable()
	{
		if (Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Singletons.player.isTalentKnown(4096L) && (Singletons.player.isTalentKnown(8192L) || Singletons.player.isTalentKnown(16384L) || Singletons.player.isTalentKnown(32768L)) && !Singletons.player.isCompleted(GameEvent.SPIDER_CAVE_STARTED))
		{
			return !Singletons.player.isCompleted(GameEvent.SPIDER_CAVE_FINISHED);
		}
		return false;
	}

	/// <summary>
	/// Same gate as the Equalizer check, keyed to the Worshippers started and finished events.
	/// </summary>
	private bool isWorshippersQuestAvailable()
	{
		if (Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Singletons.player.isTalentKnown(4096L) && (Singletons.player.isTalentKnown(8192L) || Singletons.player.isTalentKnown(16384L) || Singletons.player.isTalentKnown(32768L)) && !Singletons.player.isCompleted(GameEvent.WORSHIPPERS_STARTED))
		{
			return !Singletons.player.isCompleted(GameEvent.WORSHIPPERS_FINISHED);
		}
		return false;
	}

	/// <summary>
	/// Level floor of 10, with no flag or achievement gate.
	/// </summary>
	private bool isGurmurQuestAvailable()
	{
		if (Singletons.player.getLevel() >= 10 && !Singletons.player.isCompleted(GameEvent.GURMUR_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.GURMUR_KILLED);
		}
		return false;
	}

	/// <summary>
	/// Level floor of 20; ends once Nabon is spawned or killed.
	/// </summary>
	private bool isNabonQuestAvailable()
	{
		if (Singletons.player.getLevel() >= 20 && !Singletons.player.isCompleted(GameEvent.NABON_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.NABON_KILLED);
		}
		return false;
	}

	/// <summary>
	/// Needs level 20 with both Gurmur and Badakath killed. No completion event is checked here, so
	/// it stays offered while those hold. For example, a level 20 player who killed Gurmur but not
	/// Badakath is refused.
	/// </summary>
	private bool isMainQuestAvailable()
	{
		if (Singletons.player.getLevel() >= 20 && Singletons.player.isCompleted(GameEvent.GURMUR_KILLED))
		{
			return Singletons.player.isCompleted(GameEvent.BADAKATH_KILLED);
		}
		return false;
	}

	private bool isBaltharQuestAvailable()
	{
		// Needs THE_HOARD, the CRAFTALICIOUS heritage and level 10. A false THE_HOARD
		// short-circuits before the player is read.
		if (Singletons.THE_HOARD && Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Singletons.player.getLevel() >= 10 && !Singletons.player.isCompleted(GameEvent.BALTHAR_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.BALTHAR_KILLED);
		}
		return false;
	}

	private bool isStealerQuestAvailable()
	{
		// Besides the THE_HOARD, heritage and level 20 gates, getEquippedItem must return an item
		// for both 7 and 8; null at either hides the quest.
		if (Singletons.THE_HOARD && Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Singletons.player.getLevel() >= 20 && !Singletons.player.isCompleted(GameEvent.STEALER_SPAWNED) && !Singletons.player.isCompleted(GameEvent.STEALER_KILLED) && Singletons.player.getEquippedItem(7) != null)
		{
			return Singletons.player.getEquippedItem(8) != null;
		}
		return false;
	}

	private bool isMarksmanQuestAvailable()
	{
		// Needs an unspent talent choice: with 3 choices and 2 known talents the test 3 > 2
		// passes, and with 2 and 2 it fails. The player must also lack talent 134217728L and have
		// a vacant location in the item array for arguments 2 and 3.
		if (Singletons.THE_HOARD && Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Singletons.player.getTalentChoices() > Singletons.player.getNumberOfKnownTalents() && !Singletons.player.isTalentKnown(134217728L) && Singletons.player.getItemArray().getVacantLocation(2, 3) != null && !Singletons.player.isCompleted(GameEvent.MARKSMAN_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.MARKSMAN_FINISHED);
		}
		return false;
	}

	private bool isBierkoffQuestAvailable()
	{
		// Same flag and heritage gates as Balthar, with a lower level floor of 5.
		if (Singletons.THE_HOARD && Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Singletons.player.getLevel() >= 5 && !Singletons.player.isCompleted(GameEvent.BIERKOFF_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.BIERKOFF_KILLED);
		}
		return false;
	}

	private bool isOutcastQuestAvailable()
	{
		// Only the first item named "Tragical Album" is inspected. The is-test is false for null,
		// so without that item nothing is offered. The item must be a Tool of subtype 1 while
		// TRAGICAL_GATHERING is incomplete.
		Item firstItem = Singletons.player.getItemArray().getFirstItem("Tragical Album", false);
		if (!Achievements.isCompleted(Heritage.TRAGICAL_GATHERING, false) && firstItem is Tool && firstItem.getSubType() == 1 && !Singletons.player.isCompleted(GameEvent.OUTCAST_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.OUTCAST_FINISHED);
		}
		return false;
	}

	private bool isCalfaxxQuestAvailable()
	{
		// Here the level is a ceiling, not a floor: the quest is offered only at level 5 or below,
		// and never to casual players.
		if (!Singletons.player.isCasual() && Singletons.player.getLevel() <= 5 && !Singletons.player.isCompleted(GameEvent.CALFAXX_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.CALFAXX_KILLED);
		}
		return false;
	}

	private bool isBadakathQuestAvailable()
	{
		// Level floor of 10; killing Badakath is also one of the main quest's requirements.
		if (Singletons.player.getLevel() >= 10 && !Singletons.player.isCompleted(GameEvent.BADAKATH_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.BADAKATH_KILLED);
		}
		return false;
	}

	private bool isPeargeleQuestAvailable()
	{
		// Needs the BLOODLINES flag and level 10.
		if (Singletons.BLOODLINES && Singletons.player.getLevel() >= 10 && !Singletons.player.isCompleted(GameEvent.PEARGELE_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.PEARGELE_KILLED);
		}
		return false;
	}

	private bool isPuzzleQuestAvailable()
	{
		// Depends only on BLOODLINES and on the first "Dirty Diary" being an identified Charm. No
		// game event is checked, so the quest stays offered while the item remains in that state.
		Item firstItem = Singletons.player.getItemArray().getFirstItem("Dirty Diary", false);
		if (Singletons.BLOODLINES && firstItem is Charm)
		{
			return firstItem.isIdentified();
		}
		return false;
	}

	private bool isDreamweaverQuestAvailable()
	{
		// Same item pattern as Outcast, using "Glowing Pendant" and gated by BLOODLINES.
		Item firstItem = Singletons.player.getItemArray().getFirstItem("Glowing Pendant", false);
		if (Singletons.BLOODLINES && firstItem is Tool && firstItem.getSubType() == 1 && !Singletons.player.isCompleted(GameEvent.DREAMWEAVER_SPAWNED))
		{
			return !Singletons.player.isCompleted(GameEvent.DREAMWEAVER_KILLED);
		}
		return false;
	}

	private bool isChieftainQuestAvailable()
	{
		// Offered while the first "Unfinished Amulet" is a Tool of subtype 0 to 3; at subtype 4 or
		// above it disappears. No game event is consulted.
		Item firstItem = Singletons.player.getItemArray().getFirstItem("Unfinished Amulet", false);
		if (Singletons.BLOODLINES && firstItem is Tool)
		{
			return firstItem.getSubType() < 4;
		}
		return false;
	}

	private bool isCaretakerQuestAvailable()
	{
		// After the hidden-trap event, and before the quest is started or finished, it is offered
		// if YOUNG_ADVENTURER is incomplete. Once that is complete, it is offered only while the
		// CLOSE_ENCOUNTER challenge is incomplete, and with both done it is not offered.
		if (Singletons.player.isCompleted(GameEvent.HIDDEN_TRAP_FOUND) && !Singletons.player.isCompleted(GameEvent.CARETAKER_STARTED) && !Singletons.player.isCompleted(GameEvent.CARETAKER_FINISHED))
		{
			if (!Achievements.isCompleted(Heritage.YOUNG_ADVENTURER, false))
			{
				return true;
			}
			return !Achievements.isCompleted(Challenge.CLOSE_ENCOUNTER);
		}
		return false;
	}

	private bool isCemeteryQuestAvailable()
	{
		// There is no level, flag or item gate: any player with ZOMBIE_GARDEN incomplete sees this
		// quest until it is started or finished.
		if (!Achievements.isCompleted(Heritage.ZOMBIE_GARDEN, false) && !Singletons.player.isCompleted(GameEvent.CEMETERY_STARTED))
		{
			return !Singletons.player.isCompleted(GameEvent.CEMETERY_FINISHED);
		}
		return false;
	}

	private bool isSalesmanQuestAvailable()
	{
		// Excludes casual and heroic players, and needs BLOODLINES plus an incomplete
		// BEST_DEAL_EVER heritage.
		if (Singletons.BLOODLINES && !Singletons.player.isCasual() && !Singletons.player.isHeroic() && !Achievements.isCompleted(Heritage.BEST_DEAL_EVER, false) && !Singletons.player.isCompleted(GameEvent.SALESMAN_STARTED))
		{
			return !Singletons.player.isCompleted(GameEvent.SALESMAN_FINISHED);
		}
		return false;
	}
}
