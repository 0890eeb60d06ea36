/*
 * Builds and drives the town menu: a column of service buttons made from the SERVICES table, each
 * opening one of the child service windows or leaving for the dungeon. show() plays a drop-in
 * animation and switches music, background and focus to the town, while hide() starts a fade that
 * handleAnimEvent completes by making the window invisible. currentWindow records which child
 * window is open; showService, showPlayerStash and hideCurrentWindow keep it in step with button
 * dimming, menu position and the status texts. handleInputEvent routes focus traversal, button
 * presses, keys, mouse clicks and gamepad input, passing many of them on to the game screen.
 */
using System;
using System.Collections.Generic;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

using Rogue.Logic;
using Rogue.Logic.Creatures;

namespace Rogue.Gfx.Windows
{
	public class TownWindow : WindowAnim, AnimListener, InputListener
	{
		/// <summary>
		/// Equals the 69-pixel x offset that the constructor adds to the menu position when
		/// Singletons.RETINA is set.
		/// </summary>
		private const int RETINA_DX = 69;
		/// <summary>
		/// Array order matters: craftButton, resetButton and exitButton are taken from indexes 1, 8
		/// and 9, and showService treats indexes 0 and 1 as the two services that share the trade
		/// window. Each slot sets a button's row as y = 14 + slot * 50, so slots 5 and 9 are left
		/// empty as gaps. Titles are localization keys.
		/// </summary>
		private static ServiceData[] SERVICES = new ServiceData[]{ new ServiceData(ServiceType.MarketSquare, "Trade items", 0), new ServiceData(ServiceType.LeosWorkshop, "Craft items", 1), new ServiceData(ServiceType.ArtisanGuild, "Repair items", 2), new ServiceData(ServiceType.DivinerGuild, "Identify items", 3), new ServiceData(ServiceType.WizardGuild, "Enchant items", 4), new ServiceData(ServiceType.NibarShrine, "Dispel magics", 6), new ServiceData(ServiceType.FubarShrine, "Cure illnesses", 7), new ServiceData(ServiceType.FrostmournInn, "Rest in the inn", 8), new ServiceData(ServiceType.ResetDungeon, "Reset dungeon", 10), new ServiceData(ServiceType.EnterDungeon, "Enter dungeon", 11) };

		/// <summary>
		/// Button that focus returns to when no child window supplies a target; showPlayerStash
		/// sets it to null, and getFocusTarget falls back to buttons[0].
		/// </summary>
		private AnimObject focusOwner;

		private LayerAnim iconLayer;
		private ImageAnim statusIcons;
		private TextAnim encounterText;
		private TextAnim goldCoinsText;
		private IconAnim stashIcon;
		private ButtonAnim[] buttons;
		private ButtonAnim craftButton;
		private ButtonAnim resetButton;
		private ButtonAnim exitButton;
		/// <summary>
		/// Null while only the menu is showing; every branch that opens or closes a child window
		/// updates it.
		/// </summary>
		private ServiceWindow currentWindow;

		private TradeWindow tradeWindow;
		private GuildWindow guildWindow;
		private TempleWindow templeWindow;
		private TavernWindow tavernWindow;
		private ResetWindow resetWindow;
		/// <summary>
		/// mover plays the bouncing drop-in on show(); blender fades opacity from 1 to 0 over 300
		/// ms on hide().
		/// </summary>
		private Mutator mover;
		private Mutator blender;
		/// <summary>
		/// True between show() and hide(); keeps the entry and exit effects from running twice.
		/// </summary>
		private bool shown;
		/// <summary>
		/// Used only on retina by updateMenuPosition; the hidden position lies 1080 pixels left of
		/// the shown one, e.g. x = 100 gives 169 and -911.
		/// </summary>
		private int menuShownX;
		private int menuHiddenX;

		/// <summary>
		/// Builds the whole widget tree once and leaves the window invisible until show() is
		/// called.
		/// </summary>
		public TownWindow(int x, int y) : base("TownWindow", null, Singletons.RETINA ? x + 69 : x, y, 268, 620, AnimObject.Align.Center)
		{
			setVisible(false);
			setZOffset(1f);
			menuShownX = x + 69;
			menuHiddenX = menuShownX - 1080;
			iconLayer = new LayerAnim("IconLayer", 12, -80, LayerType.Point, AnimObject.Align.TopLeft);
			base.addChild(iconLayer);
			statusIcons = new ImageAnim("StatusIcons", ImageDefines.STATUS_ICONS, 0, 0, 4, 1, AnimObject.Align.TopLeft);
			// Image index 1 goes with the gold total and index 2 with the dust count;
			// updateStatusTexts switches between them.
			statusIcons.setImageIndex(1, 0, 0);
			iconLayer.addChild(statusIcons);
			// Placeholder text; updateStatusTexts writes the real values.
			encounterText = new TextAnim("EncounterText", 44, 0, "~3%", FontDefines.DEFAULT_FONT, 30, AnimObject.Align.TopLeft);
			encounterText.setTintColor(ColorDefines.GOLD);
			iconLayer.addChild(encounterText);
			goldCoinsText = new TextAnim("GoldCoinsText", 44, 36, "0", FontDefines.DEFAULT_FONT, 30, AnimObject.Align.TopLeft);
			goldCoinsText.setTintColor(ColorDefines.GOLD);
			iconLayer.addChild(goldCoinsText);
			// Stays hidden until show() finds THE_HOARD set and the CRAFTALICIOUS achievement
			// completed.
			stashIcon = new IconAnim("StashIcon", "rogue/images/interface/stashIcon", 0, -76, AnimObject.Align.TopRight);
			stashIcon.setVisible(false);
			stashIcon.addInputListener(this);
			stashIcon.setEnabled(true);
			base.addChild(stashIcon);
			buttons = new ButtonAnim[SERVICES.Length];
			for (int i = 0; i < SERVICES.Length; i++)
			{
				// Row from the slot, e.g. Enter dungeon at slot 11 gets y = 14 + 550 = 564, inside
				// the 620-pixel window height.
				buttons[i] = new ButtonAnim("Button" + i, null, 0, 14 + SERVICES[i].slot * 50, 240, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
				buttons[i].setText(Localization.getString(StrCat.GUITown, SERVICES[i].title));
				buttons[i].addInputListener(this);
				buttons[i].setEnabled(true);
				base.addChild(buttons[i]);
			}
			craftButton = buttons[1];
			resetButton = buttons[8];
			exitButton = buttons[9];
			tradeWindow = new TradeWindow();
			base.addChild(tradeWindow);
			guildWindow = new GuildWindow();
			base.addChild(guildWindow);
			templeWindow = new TempleWindow();
			base.addChild(templeWindow);
			tavernWindow = new TavernWindow();
			base.addChild(tavernWindow);
			resetWindow = new ResetWindow();
			base.addChild(resetWindow);
			// Stored in Singletons so other code can reach it; as a child of this window it is
			// hidden together with whichever service window closes.
			Singletons.questWindow = new QuestWindow();
			base.addChild(Singletons.questWindow);
			mover = new Mutator(this);
			// Both branches play the same drop of about 600 ms: a fall from above the screen to
			// y+16, a rebound up to y-8, then y+4 and a settle at y. The retina branch scales the
			// window by 1.5 and the offsets to match (24, -12, 6).
			if (Singletons.RETINA)
			{
				setScale(1.5f, false);
				mover.addMutation(new Mutation(400L, new Position(x + 69, -AnimObject.screenHeight), new Position(x + 69, y + 24), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(100L, new Position(x + 69, y + 24), new Position(x + 69, y - 12), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50L, new Position(x + 69, y - 12), new Position(x + 69, y + 6), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50L, new Position(x + 69, y + 6), new Position(x + 69, y), Mutation.Movement.Linear));
			}
			else
			{
				mover.addMutation(new Mutation(400L, new Position(x, -AnimObject.screenHeight), new Position(x, y + 16), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(100L, new Position(x, y + 16), new Position(x, y - 8), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50L, new Position(x, y - 8), new Position(x, y + 4), Mutation.Movement.Linear));
				mover.addMutation(new Mutation(50L, new Position(x, y + 4), new Position(x, y), Mutation.Movement.Linear));
			}
			blender = new Mutator(this);
			// When this fade ends, handleAnimEvent hides the window.
			blender.addMutation(new Mutation(300L, 1f, 0f));
			addAnimListener(this);
		}
		
		public bool isShown()
		{
			return shown;
		}
		
		/// <summary>
		/// A child window's own focus target wins; if that window returns null, focusOwner is
		/// returned as it stands, even if null. With no child window, the first button is used as
		/// the default.
		/// </summary>
		public AnimObject getFocusTarget()
		{
			if (currentWindow != null)
			{
				AnimObject animObject = currentWindow.getFocusTarget();
				if (animObject != null)
				{
					return animObject;
				}
			}
			else if (focusOwner == null)
			{
				focusOwner = buttons[0];
			}
			return focusOwner;
		}
		
		public TradeWindow getTradeWindow()
		{
			return tradeWindow;
		}
		
		public GuildWindow getGuildWindow()
		{
			return guildWindow;
		}
		
		public TempleWindow getTempleWindow()
		{
			return templeWindow;
		}
		
		public TavernWindow getTavernWindow()
		{
			return tavernWindow;
		}
		
		public ResetWindow getResetWindow()
		{
			return resetWindow;
		}
		
		/// <summary>
		/// Each child returned by listChildren(true) gets the same opacity, so a fade reaches every
		/// widget; it also overwrites the 0.3 dimming of the service buttons.
		/// </summary>
		public override void setOpacity(float opacity)
		{
			base.setOpacity(opacity);
			List<AnimObject> list = base.listChildren(true);
			for (int i = 0; i < list.Count; i++)
			{
				list[i].setOpacity(opacity);
			}
		}
		
		/// <summary>
		/// Entry effects such as the in-town flag, sound, log line and drop animation run only on
		/// the first call; the music, background, area visibility and focus steps below run on
		/// every call.
		/// </summary>
		public void show()
		{
			if (!shown)
			{
				shown = true;
				Singletons.player.setCompleted(Player.GameEvent.IS_IN_TOWN, true);
				Singletons.spellbookWindow.updateMobileButtons();
				updateButtonStates();
				updateStatusTexts();
				mover.stop();
				// Stopping first makes the drop restart from its beginning.
				mover.start();
				SoundDefines.playSound(Sound.UseStairs, null, null);
				Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You leave the dungeon and enter the town."), false);
				if (Singletons.functionBarAnim.isShown())
				{
					Singletons.functionBarAnim.hide();
				}
			}
			setOpacity(1f);
			setVisible(true);
			SoundDefines.stopMusic();
			SoundDefines.playMusic(Music.LoginScreen);
			Singletons.client.setBackground(Background.LoginScreen);
			Singletons.areaAnim.setVisible(false);
			AnimObject.gfx.requestFocus(getFocusTarget());
			// The stash icon is shown only with THE_HOARD and the CRAFTALICIOUS achievement, the
			// same test used by the Throw key and the gamepad shortcut.
			stashIcon.setVisible(Singletons.THE_HOARD && Achievements.isCompleted(Heritage.CRAFTALICIOUS, false));
		}

		/// <summary>
		/// Debounced against Singletons.entryTime: a call within 2000 ms of the last accepted one
		/// does nothing. E.g. with entryTime 10000, a call at 11500 is ignored and a call at 12100
		/// goes ahead and sets entryTime to 12100.
		/// </summary>
		public void hide(bool printLog)
		{
			if (Sequencer.getCurrentTime() > Singletons.entryTime + 2000L)
			{
				Singletons.entryTime = Sequencer.getCurrentTime();
				if (shown)
				{
					shown = false;
					Singletons.player.setCompleted(Player.GameEvent.IS_IN_TOWN, false);
					Singletons.spellbookWindow.updateMobileButtons();
					blender.stop();
					blender.start();
					SoundDefines.playSound(Sound.UseStairs, null, null);
					// printLog also triggers a hero save, so the paths that pass true also save
					// the hero.
					if (printLog)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You leave the town and enter the dungeon."), false);
						Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
					}
					if (!Singletons.functionBarAnim.isShown())
					{
						Singletons.functionBarAnim.show();
					}
				}
				// Runs whenever the debounce passes, even if the town was not shown.
				SoundDefines.stopMusic();
				SoundDefines.playMusic(Singletons.gameScreen.getCurrentMusic());
				Singletons.client.setBackground(Background.GameScreen);
				Singletons.areaAnim.setVisible(true);
				AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(true));
			}
		}
		
		/// <summary>
		/// Hides at once, with no fade, sound or change to the IS_IN_TOWN flag.
		/// </summary>
		public void reset()
		{
			setVisible(false);
			shown = false;
		}
		
		public void exitGame()
		{
			setVisible(false);
			shown = false;
		}
		
		/// <summary>
		/// Craft needs the CRAFTALICIOUS achievement; reset needs either the RESET_DUNGEON or the
		/// DUNGEON_CLEARED event.
		/// </summary>
		public void updateButtonStates()
		{
			craftButton.setEnabled(Achievements.isCompleted(Heritage.CRAFTALICIOUS, false));
			resetButton.setEnabled(Singletons.player.isCompleted(Player.GameEvent.RESET_DUNGEON) || Singletons.player.isCompleted(Player.GameEvent.DUNGEON_CLEARED));
			// If focus sits on the reset button that just became disabled, the reset window is
			// closed and focus moves to the exit button.
			if (focusOwner == resetButton && !resetButton.isEnabled())
			{
				hideCurrentWindow();
				AnimObject.gfx.requestFocus(this.focusOwner = exitButton);
			}
		}
		
		public void updateStatusTexts()
		{
			encounterText.setText("~" + Singletons.player.getEncounterChance() + "%", 0);
			// While the curio vendor is open in the market with the inventory shown, the counter
			// shows the dust count with icon 2 in place of gold.
			if (tradeWindow.isVisible() && tradeWindow.getServiceType() == ServiceType.MarketSquare && tradeWindow.getMerchant() == Merchant.CurioVendor && Singletons.inventoryWindow.isShown())
			{
				statusIcons.setImageIndex(2, 0, 0);
				goldCoinsText.setText(Achievements.getTcgDust().ToString(), 0);
				return;
			}
			statusIcons.setImageIndex(1, 0, 0);
			// Gold carried in items plus gold stored in statistics.
			goldCoinsText.setText((Singletons.player.getItemArray().getCombinedGoldCoins() + Statistics.get(Statistic.GOLD_STORED)).ToString(), 0);
		}
		
		/// <summary>
		/// Reuses the trade window in stash mode. Any other open window is closed first, and
		/// focusOwner is cleared so that focus is taken from the trade window. All buttons are
		/// dimmed and none is highlighted.
		/// </summary>
		private void showPlayerStash()
		{
			if (currentWindow != null && currentWindow != tradeWindow)
			{
				Singletons.questWindow.setVisible(false);
				currentWindow.setVisible(false);
				currentWindow = null;
			}
			focusOwner = null;
			tradeWindow.show(ServiceType.PlayerStash);
			currentWindow = tradeWindow;
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].setOpacity(0.3f);
			}
			updateMenuPosition();
			updateStatusTexts();
		}
		
		/// <summary>
		/// Opens the service at index in SERVICES, or leaves for the dungeon, then dims or restores
		/// the buttons and updates the menu position and status texts.
		/// </summary>
		private void showService(int index)
		{
			// Switching between index 0 and 1 keeps the trade window open, since both use it and
			// show() only changes its service type; any other index closes the open window first.
			if (currentWindow != null && (currentWindow != tradeWindow || index > 1))
			{
				Singletons.questWindow.setVisible(false);
				currentWindow.setVisible(false);
				currentWindow = null;
			}
			focusOwner = buttons[index];
			switch (SERVICES[index].type)
			{
			case ServiceType.MarketSquare:
				tradeWindow.show(ServiceType.MarketSquare);
				currentWindow = tradeWindow;
				break;
			case ServiceType.LeosWorkshop:
				tradeWindow.show(ServiceType.LeosWorkshop);
				currentWindow = tradeWindow;
				break;
			case ServiceType.ArtisanGuild:
				guildWindow.show(ServiceType.ArtisanGuild);
				currentWindow = guildWindow;
				break;
			case ServiceType.DivinerGuild:
				guildWindow.show(ServiceType.DivinerGuild);
				currentWindow = guildWindow;
				break;
			case ServiceType.WizardGuild:
				guildWindow.show(ServiceType.WizardGuild);
				currentWindow = guildWindow;
				break;
			case ServiceType.NibarShrine:
				templeWindow.show(ServiceType.NibarShrine);
				currentWindow = templeWindow;
				break;
			case ServiceType.FubarShrine:
				templeWindow.show(ServiceType.FubarShrine);
				currentWindow = templeWindow;
				break;
			case ServiceType.FrostmournInn:
				tavernWindow.show(ServiceType.FrostmournInn);
				currentWindow = tavernWindow;
				break;
			case ServiceType.ResetDungeon:
				resetWindow.show(ServiceType.ResetDungeon);
				currentWindow = resetWindow;
				break;
			// Leaves currentWindow null, so the buttons below are restored. The inventory is
			// closed if its mode lies strictly between Equip and BagFetch, and hide(true) logs the
			// exit and saves the hero.
			case ServiceType.EnterDungeon:
				if (Singletons.inventoryWindow.getMode() > InventoryMode.Equip && Singletons.inventoryWindow.getMode() < InventoryMode.BagFetch)
				{
					Singletons.inventoryWindow.hide();
				}
				GameLogic.enterDungeon();
				this.hide(true);
				break;
			}
			// The chosen button stays at full opacity and the others drop to 0.3; that difference
			// is what the trade-window check in handleInputEvent reads.
			if (currentWindow != null)
			{
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].setOpacity(0.3f);
				}
				buttons[index].setOpacity(1f);
				updateMenuPosition();
			}
			else
			{
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].setOpacity(1f);
				}
				updateMenuPosition();
			}
			this.updateStatusTexts();
		}
		
		/// <summary>
		/// Does nothing when no child window is open. In SelectEnch inventory mode, closing prints
		/// the Wizards' Guild message.
		/// </summary>
		public void hideCurrentWindow()
		{
			if (currentWindow != null)
			{
				if (Singletons.inventoryWindow.getMode() == InventoryMode.SelectEnch)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You choose to leave and the Wizards' Guild thanks you for your donation."), false);
				}
				Singletons.questWindow.setVisible(false);
				currentWindow.setVisible(false);
				currentWindow = null;
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].setOpacity(1f);
				}
				updateMenuPosition();
				this.updateStatusTexts();
			}
		}
		
		/// <summary>
		/// Has an effect only on retina: an open child window slides the menu 1080 pixels left and
		/// moves the icon layer from 12 to 732 in local coordinates. Closing it moves both back.
		/// </summary>
		private void updateMenuPosition()
		{
			if (Singletons.RETINA)
			{
				if (currentWindow != null)
				{
					setX(menuHiddenX);
					iconLayer.setX(732);
					return;
				}
				setX(menuShownX);
				iconLayer.setX(12);
			}
		}
		
		
		/// <summary>
		/// Reacts only to the blender fade ending at opacity 0; the end of the drop-in animation is
		/// ignored.
		/// </summary>
		public void handleAnimEvent(AnimEvent e)
		{
			if (e.getID() == AnimEvent.ANIM_ENDED && e.getMutator() == blender && getOpacity() == 0f)
			{
				setVisible(false);
			}
		}
		
		/// <summary>
		/// Leaves for the dungeon only from the bare menu, with the inventory closed and the named
		/// item carried.
		/// </summary>
		public void handleTravelButton()
		{
			if (currentWindow == null && !Singletons.inventoryWindow.isShown() && Singletons.player.getItemArray().contains("Uberlyft's Lost Shoe", -1))
			{
				hide(true);
			}
		}
		
		
		/// <summary>
		/// Handles each event type in its own branch. Many key and gamepad events go on to the game
		/// screen only while the inventory is shown or no child window is open.
		/// </summary>
		public override void handleInputEvent(InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				// Action sounds are muted while the inventory is in either bag mode.
				if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch || Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
				{
					e.setSoundMuted(true);
				}
				string text = e.getText();
				if (text != null)
				{
					// Forward traversal first closes an open child window. With the inventory
					// shown, it switches between BagFetch and BagStash and updates the loot tip;
					// otherwise it closes the inventory. With neither open, focus moves to the
					// next button and wraps from the last to the first.
					if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
					{
						if (currentWindow != null)
						{
							hideCurrentWindow();
							return;
						}
						if (Singletons.inventoryWindow.isShown())
						{
							if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch)
							{
								Singletons.inventoryWindow.toggleShown(InventoryMode.BagStash);
								Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
								SoundDefines.playDefaultFocusSound();
								return;
							}
							if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
							{
								Singletons.inventoryWindow.toggleShown(InventoryMode.BagFetch);
								Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
								SoundDefines.playDefaultFocusSound();
								return;
							}
							Singletons.inventoryWindow.hide();
							return;
						}
						else
						{
							for (int i = 0; i < buttons.Length; i++)
							{
								if (e.getSource() == buttons[i])
								{
									if (i == buttons.Length - 1)
									{
										AnimObject.gfx.requestFocus(buttons[0]);
										return;
									}
									// One disabled neighbour is skipped by jumping two, e.g. from
									// buttons[0] with craft disabled, focus goes to buttons[2].
									if (!buttons[i + 1].isEnabled())
									{
										AnimObject.gfx.requestFocus(buttons[i + 2]);
										return;
									}
									AnimObject.gfx.requestFocus(buttons[i + 1]);
									return;
								}
							}
							return;
						}
					}
					else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
					{
						if (currentWindow != null)
						{
							hideCurrentWindow();
							return;
						}
						if (Singletons.inventoryWindow.isShown())
						{
							if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch)
							{
								Singletons.inventoryWindow.toggleShown(InventoryMode.BagStash);
								Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
								SoundDefines.playDefaultFocusSound();
								return;
							}
							if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
							{
								Singletons.inventoryWindow.toggleShown(InventoryMode.BagFetch);
								Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
								SoundDefines.playDefaultFocusSound();
								return;
							}
							Singletons.inventoryWindow.hide();
							return;
						}
						else
						{
							for (int j = 0; j < buttons.Length; j++)
							{
								if (e.getSource() == buttons[j])
								{
									if (j == 0)
									{
										AnimObject.gfx.requestFocus(buttons[buttons.Length - 1]);
										return;
									}
									// Mirror of the forward skip, e.g. from exit (9) with reset
									// disabled, focus goes to buttons[7].
									if (!buttons[j - 1].isEnabled())
									{
										AnimObject.gfx.requestFocus(buttons[j - 2]);
										return;
									}
									AnimObject.gfx.requestFocus(buttons[j - 1]);
									return;
								}
							}
							return;
						}
					}
					else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
					{
						if (currentWindow != null)
						{
							hideCurrentWindow();
							return;
						}
						if (Singletons.inventoryWindow.isShown())
						{
							Singletons.inventoryWindow.hide();
							return;
						}
						Singletons.client.handleGUIEvent(GUIEvent.MainMenu);
						return;
					}
				}
				else
				{
					// An action with no text is a button press.
					if (e.getSource() == stashIcon)
					{
						showPlayerStash();
						return;
					}
					// While the inventory covers the bare menu, presses are ignored.
					if (currentWindow == null && Singletons.inventoryWindow.isShown())
					{
						return;
					}
					// Pressing the highlighted market or workshop button again moves focus into
					// the open trade window instead of reopening it; after showPlayerStash all
					// buttons are dimmed, so a press reopens the service.
					if (currentWindow == tradeWindow && (e.getSource() == buttons[0] || e.getSource() == buttons[1]) && e.getSource().getOpacity() == 1f)
					{
						AnimObject.gfx.requestFocus(tradeWindow.getFocusTarget());
						return;
					}
					for (int k = 0; k < buttons.Length; k++)
					{
						if (e.getSource() == buttons[k])
						{
							showService(k);
							return;
						}
					}
				}
				return;
			}
			if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
			{
				UnityEngine.KeyCode keyCode = e.getKey().keyCode;
				KeyConfig.Key key = KeyConfig.getKey(keyCode);
				// F1 to F4 go on to the game screen with no child window open; handling then
				// continues with the mapped key below.
				if (keyCode >= UnityEngine.KeyCode.F1 && keyCode <= UnityEngine.KeyCode.F4 && currentWindow == null)
				{
					Singletons.gameScreen.handleInputEvent(e);
				}
				// Certain custom gamepad codes are forwarded, some only while the inventory is
				// shown; one of them opens the stash under the same conditions as the Throw key.
				if (AnimObject.gfx.getGamepadType() == GamepadType.Custom)
				{
					if (keyCode == Gamepad.getKeyCode(21) || keyCode == Gamepad.getKeyCode(20) || keyCode == Gamepad.getKeyCode(1) || keyCode == Gamepad.getKeyCode(12) || keyCode == Gamepad.getKeyCode(17))
					{
						if (Singletons.inventoryWindow.isShown())
						{
							Singletons.gameScreen.handleInputEvent(e);
						}
					}
					else if (keyCode == Gamepad.getKeyCode(23) || keyCode == Gamepad.getKeyCode(22))
					{
						Singletons.gameScreen.handleInputEvent(e);
					}
					else if (keyCode == Gamepad.getKeyCode(18) && Singletons.THE_HOARD && Achievements.isCompleted(Heritage.CRAFTALICIOUS, false))
					{
						showPlayerStash();
					}
				}
				switch (key)
				{
				case KeyConfig.Key.Pri_Use:
				case KeyConfig.Key.Sec_Use:
					// Use keys go to the game screen unless a child window is open and the
					// inventory is not.
					if (currentWindow != null && !Singletons.inventoryWindow.isShown())
					{
						return;
					}
					Singletons.gameScreen.handleInputEvent(e);
					return;
				case KeyConfig.Key.Rest:
				case KeyConfig.Key.Hotkey_1:
				case KeyConfig.Key.Hotkey_2:
				case KeyConfig.Key.Hotkey_3:
				case KeyConfig.Key.Hotkey_4:
				case KeyConfig.Key.Hotkey_5:
				case KeyConfig.Key.Hotkey_6:
				case KeyConfig.Key.Hotkey_7:
				case KeyConfig.Key.Jump:
				case KeyConfig.Key.Attack:
				case KeyConfig.Key.Search:
				case KeyConfig.Key.Focus:
				case KeyConfig.Key.Cast:
				case KeyConfig.Key.Look:
					return;
				case KeyConfig.Key.Enter:
				case KeyConfig.Key.Move_N:
				case KeyConfig.Key.Move_S:
				case KeyConfig.Key.Move_E:
				case KeyConfig.Key.Move_W:
				case KeyConfig.Key.Move_NE:
				case KeyConfig.Key.Move_SE:
				case KeyConfig.Key.Move_NW:
				case KeyConfig.Key.Move_SW:
				case KeyConfig.Key.Swap:
				case KeyConfig.Key.Sort:
					// With the inventory shown, these keys go to the game screen. On the bare
					// menu, Move_N and Move_S re-enter this method as a synthetic event with
					// backward or forward traversal text; the other keys are ignored.
					if (Singletons.inventoryWindow.isShown())
					{
						Singletons.gameScreen.handleInputEvent(e);
						return;
					}
					if (currentWindow != null)
					{
						return;
					}
					if (key == KeyConfig.Key.Move_N)
					{
						handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
						return;
					}
					if (key != KeyConfig.Key.Move_S)
					{
						return;
					}
					handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
					return;
				case KeyConfig.Key.Travel:
					handleTravelButton();
					return;
				case KeyConfig.Key.Equip:
				case KeyConfig.Key.Drop:
				case KeyConfig.Key.Chat:
					if (currentWindow != null)
					{
						return;
					}
					Singletons.gameScreen.handleInputEvent(e);
					return;
				case KeyConfig.Key.Throw:
					if (Singletons.THE_HOARD && Achievements.isCompleted(Heritage.CRAFTALICIOUS, false))
					{
						showPlayerStash();
					}
					return;
				default:
					return;
				}
			}
			// Releases of the use keys are forwarded under the same condition as their presses.
			if (e.getID() == InputEvent.KEY_RELEASED)
			{
				UnityEngine.KeyCode keyCode2 = e.getKey().keyCode;
				KeyConfig.Key key2 = KeyConfig.getKey(keyCode2);
				if (AnimObject.gfx.getGamepadType() == GamepadType.Custom && keyCode2 == Gamepad.getKeyCode(1))
				{
					Singletons.gameScreen.handleInputEvent(e);
				}
				if ((key2 == KeyConfig.Key.Pri_Use || key2 == KeyConfig.Key.Sec_Use) && (currentWindow == null || Singletons.inventoryWindow.isShown()))
				{
					Singletons.gameScreen.handleInputEvent(e);
				}
				return;
			}
			if (e.getID() == InputEvent.MOUSE_PRESSED)
			{
				// On the bare menu, a left click first closes the highscore or achievement window.
				// Otherwise it is tested against screen regions measured from the center, e.g.
				// with width 1920 the chat area spans x 95 to 325 and x >= 1680 toggles the
				// inventory.
				if (e.getSource() is ButtonAnim)
				{
					if (currentWindow == null)
					{
						if (e.getButton() == InputEvent.LEFT_BUTTON)
						{
							if (Singletons.highscoreWindow.isShown())
							{
								Singletons.highscoreWindow.hide();
								return;
							}
							if (Singletons.achievementWindow.isShown())
							{
								Singletons.achievementWindow.hide();
								return;
							}
							if (e.getX() >= AnimObject.screenWidth / 2 - 865 && e.getX() <= AnimObject.screenWidth / 2 - 635 && e.getY() >= AnimObject.screenHeight - 140 && e.getY() <= AnimObject.screenHeight - 70)
							{
								Singletons.gameScreen.handleChatButton();
								return;
							}
							if (e.getX() >= AnimObject.screenWidth / 2 + 720)
							{
								Singletons.inventoryWindow.toggleShown(InventoryMode.Equip);
								return;
							}
							if (e.getX() >= (AnimObject.screenWidth - AnimObject.screenHeight) / 2 && Singletons.inventoryWindow.isShown())
							{
								Singletons.inventoryWindow.hide();
								return;
							}
						}
						else if ((e.getButton() == 7 || e.getButton() == 6) && e.getX() >= (AnimObject.screenWidth - AnimObject.screenHeight) / 2)
						{
							if (Singletons.inventoryWindow.isShown())
							{
								Singletons.inventoryWindow.hide();
								return;
							}
							Singletons.inventoryWindow.toggleShown(InventoryMode.Equip);
							return;
						}
					}
					else if (currentWindow == guildWindow && e.getButton() == InputEvent.LEFT_BUTTON)
					{
						int left = Singletons.RETINA ? -110 : -70;
						int right = Singletons.RETINA ? 310 : 435;
						if (e.getX() >= AnimObject.screenWidth / 2 + left && e.getX() < AnimObject.screenWidth / 2 + right)
						{
							hideCurrentWindow();
							AnimObject.gfx.requestFocus(getFocusTarget());
							return;
						}
					}
				}
			}
			else if (e.getID() == InputEvent.MOUSE_RELEASED)
			{
				// A left release inside a button's 240 by 40 area opens that service while the
				// inventory mode lies strictly between Equip and BagFetch.
				if (e.getButton() == InputEvent.LEFT_BUTTON && e.getSource() is ButtonAnim && Singletons.inventoryWindow.getMode() > InventoryMode.Equip && Singletons.inventoryWindow.getMode() < InventoryMode.BagFetch && e.getX() >= 0 && e.getX() < 240 && e.getY() >= 0 && e.getY() < 40)
				{
					for (int l = 0; l < buttons.Length; l++)
					{
						if (e.getSource() == buttons[l])
						{
							showService(l);
							return;
						}
					}
				}
			}
			else if (e.getID() == InputEvent.GAMEPAD_INPUT)
			{
				if (Singletons.inventoryWindow.isShown() && (e.getButton() == 10 || e.getButton() == 11))
				{
					Singletons.gameScreen.handleInputEvent(e);
					return;
				}
			}
			else if (e.getID() == InputEvent.TRIGGER_PRESSED || e.getID() == InputEvent.TRIGGER_HELD_DOWN || e.getID() == InputEvent.TRIGGER_RELEASED)
			{
				// Trigger releases are always forwarded; presses and holds are forwarded only
				// while the inventory is shown.
				if (Singletons.inventoryWindow.isShown() || e.getID() == InputEvent.TRIGGER_RELEASED)
				{
					Singletons.gameScreen.handleInputEvent(e);
					return;
				}
			}
			else if (e.getID() == InputEvent.ARROW_PRESSED || e.getID() == InputEvent.ARROW_HELD_DOWN)
			{
				if (currentWindow == null && e.getButton() == 15)
				{
					Singletons.gameScreen.handleInputEvent(e);
					return;
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST && ((AnimObject.gfx.getFocusRequester() == null && AnimObject.gfx.getMouseOver() != Singletons.enchantWindow && AnimObject.gfx.getMouseOver() != Singletons.inventoryWindow) || (shown && AnimObject.gfx.getFocusRequester() == Singletons.gameScreen.getFocusTarget(true))))
			{
				AnimObject.gfx.cancelFocusRequest();
			}
		}
		
		/// <summary>
		/// One menu entry: the service it opens, its localization key and its button row.
		/// </summary>
		struct ServiceData
		{
			public ServiceData(ServiceType type, string title, int slot)
			{
				this.type = type;
				this.title = title;
				this.slot = slot;
			}

			
			public ServiceType type;
			
			public string title;

			public int slot;
		}
	}
}
