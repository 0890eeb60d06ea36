/*
 * Runs the inn panel, which has one button that charges gold for a feast and rest and handles the
 * panel's keyboard, mouse and focus input. The constructor labels the button with the rest price,
 * and show closes the inventory and loot windows before focusing that button. Pressing it runs
 * feastAndRest: it takes the gold, restores the player, picks a new traveler and rebuilds
 * merchandise. It then either offers a paid traveler quest through the shared quest window or
 * hides that window. Focus traversal from the button goes into the quest window when it is
 * visible; otherwise the event goes to the parent TownWindow and focus moves to the game screen.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue.Logic;
using Rogue.Logic.Creatures;
namespace Rogue.Gfx.Windows
{
	public class TavernWindow : ServiceWindow, InputListener
	{

		/// <summary>
		/// The panel's only control; handleInputEvent compares event sources against it to tell its
		/// presses and traversals apart.
		/// </summary>
		private ButtonAnim restButton;
		
		public TavernWindow() : base("TavernWindow", ((bool)Singletons.RETINA ? 720 : 280), 0, 560, 620)
		{
			this.setDescription(Localization.getString(StrCat.GUIDesc, Localization.FROSTMOURN_INN), null);
			this.restButton = new ButtonAnim("RestButton", null, 0, 16, 300, FontDefines.DEFAULT_FONT, 26, Align.Bottom);
			// The label is formatted once here from getRestCost, giving e.g. "Feast and rest
			// (50g)", and is not refreshed later.
			this.restButton.setText(Localization.getString(StrCat.GUITown, "Feast and rest (%dg)", this.getRestCost()));
			this.restButton.addInputListener(this);
			this.restButton.setEnabled(true);
			this.addChild(this.restButton);
		}

		public override AnimObject getFocusTarget()
		{
			return this.restButton;
		}
		
		/// <summary>
		/// Inventory and loot windows are closed first, then focus goes to the rest button so
		/// keyboard input reaches this panel at once.
		/// </summary>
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
			
			this.setVisible(true);
			
			AnimObject.gfx.requestFocus(this.restButton);
		}
		
		/// <summary>
		/// ACTION_EVENT with text is a focus traversal command, and ACTION_EVENT with null text
		/// from the rest button is a press. Move_N and Move_S are turned into backward and forward
		/// traversals, a left click far enough right closes the panel, and FOCUS_LOST may drop a
		/// pending focus request.
		/// </summary>
		public override void handleInputEvent(InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT) 
			{
				string text = e.getText();
				
				if (text != null)
				{
					if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
					{
						if (e.getSource() is ButtonAnim)
						{
							if (e.getSource() == this.restButton)
							{
								// A visible quest offer sits next to the button in the focus
								// order, so traversal moves into the quest window instead of
								// leaving the panel.
								if (Singletons.questWindow.isVisible())
								{
									AnimObject.gfx.requestFocus(Singletons.questWindow.getForwardFocusTarget());
								}
								else
								{
									((TownWindow)this.getParent()).handleInputEvent(e);
									
									// The parent handles the same traversal first; focus then goes
									// to the game screen so it does not stay on this panel.
									AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
								}
									
								return;
							}
						}
					}
					else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
					{
						if (e.getSource() is ButtonAnim)
						{
							if (e.getSource() == this.restButton)
							{
								if (Singletons.questWindow.isVisible())
								{
									AnimObject.gfx.requestFocus(Singletons.questWindow.getBackwardFocusTarget());
								}
								else
								{
									((TownWindow)this.getParent()).handleInputEvent(e);
									
									AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
								}
								
								return;
							}
						}
					}
					else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
					{
						((TownWindow)this.getParent()).handleInputEvent(e);
						
						// Escape always leaves the panel, whatever the source, with the parent
						// handling the event before focus moves.
						AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
					}
				}
				else if (e.getSource() == this.restButton)
				{
					// A plain press of the rest button; with no gold check here, feastAndRest
					// decides whether the player can pay.
					this.feastAndRest();
				}
			}
			else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
			{
				if (Singletons.player != null)
				{
					switch (KeyConfig.getKey(e.getKey().keyCode))
					{
						case KeyConfig.Key.Move_N:
							// The new event keeps the original source, so it moves focus only when
							// that source is the rest button.
							this.handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));

							break;
							
						case KeyConfig.Key.Move_S:
							this.handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));

							break;
					}
				}
			}
			else if (e.getID() == InputEvent.MOUSE_PRESSED)
			{
				if (e.getButton() == InputEvent.LEFT_BUTTON)
				{
					int boundary = Singletons.RETINA ? 750 : 500;

					// The closing edge moves further right while the quest window is open. With
					// screenWidth 1024 and no RETINA, a click at x >= 522 closes the panel when
					// the quest window is hidden, but only x >= 1012 closes it when the quest
					// window is shown.
					if ((!Singletons.questWindow.isVisible() && e.getX() >= AnimObject.screenWidth / 2 + 10) || e.getX() >= AnimObject.screenWidth / 2 + boundary)
					{
						Singletons.townWindow.hideCurrentWindow();
						AnimObject.gfx.requestFocus(Singletons.townWindow.getFocusTarget());

						return;
					}
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				// A pending focus request is cancelled only when there is none or it targets the
				// game screen, so requests aimed at other windows survive.
				if (AnimObject.gfx.getFocusRequester() == null || AnimObject.gfx.getFocusRequester() == Singletons.gameScreen.getFocusTarget(true))
				{
					AnimObject.gfx.cancelFocusRequest();
				}
			}
		}
		
		/// <summary>
		/// Fixed price, used both for the button label and for the charge in feastAndRest.
		/// </summary>
		private int getRestCost()
		{
			return 50;
		}

		/// <summary>
		/// Fixed price, used for the affordability check, the quest button label and the quest's
		/// own cost argument.
		/// </summary>
		private int getTravelerCost()
		{
			return 100;
		}
		
		private void feastAndRest()
		{
			int restCost = getRestCost();

			// removeGoldCoins reports success. All restoring effects happen only when it returns
			// true; otherwise a log line and the CantUse sound are the only outcome.
			if (Singletons.player.getItemArray().removeGoldCoins(restCost))
			{
				// Each paid rest raises the encounter modifier by exactly one.
				Singletons.player.setEncounterModifier(Singletons.player.getEncounterModifier() + 1);
				Singletons.player.setHunger(1799);
				Singletons.player.setThirst(1799);
				// Adjusting by the gap brings health to its maximum: max 40 and current 25 give an
				// adjustment of +15.
				Singletons.player.adjustHealth(Singletons.player.getMaxHealth() - Singletons.player.getHealth(), null);
				Singletons.player.adjustEnergy(Singletons.player.getMaxEnergy() - Singletons.player.getEnergy());
				Statistics.set(Statistic.HYPOTHERMIA, 0);
				Singletons.player.processCreatureEvent(new CreatureEvent(20, Singletons.player, 0));
				
				// The traveler is re-rolled before merchandise is rebuilt, and the quest offer
				// below reads this new traveler.
				Singletons.setTraveler((Traveler)RNG.random(14));
				Singletons.createMerchandise();
				
				Singletons.player.setCompleted(Player.GameEvent.RESET_DUNGEON, true);
				
				Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You feast and rest in the inn as time passes by."));
				// Town buttons are refreshed after gold and the dungeon flag change, so their
				// states match.
				Singletons.townWindow.updateButtonStates();
				
				this.updateGoldSpent(restCost);
				
				// Both carried and stored gold count. With 60 carried and 40 stored, 100 >= 100
				// and the quest is offered.
				if (Singletons.player.getItemArray().getCombinedGoldCoins() + Statistics.get(Statistic.GOLD_STORED) >= this.getTravelerCost())
				{
					List<QuestData> quest = new List<QuestData>();
					
					// The traveler value picks a TRAVELERS row; column 0 gives the indefinite
					// phrase and column 1 the definite one.
					string monsterNameSingle = Localization.getString(StrCat.Travelers, TRAVELERS[(int)Singletons.getTraveler(), 0]);
					string monsterNameArticle = Localization.getString(StrCat.Travelers, TRAVELERS[(int)Singletons.getTraveler(), 1]);
					
					QuestData traveler = new QuestData(null, QuestType.Traveler, (QuestIcon)Singletons.getTraveler(), 
						Localization.getString(StrCat.Quests, "Monster Hunt"), 
						Localization.getString(StrCat.Quests, Localization.TRAVELER_DESC, monsterNameSingle, monsterNameArticle), 
						Localization.getString(StrCat.Quests, "I got plenty of money!"), 
						Localization.getString(StrCat.Quests, "Pay the price (%dg)", this.getTravelerCost()), 
						Localization.getString(StrCat.Quests, Localization.SPAWN_TRAVELER, monsterNameArticle), 
						this.getTravelerCost(), Player.GameEvent.UNDEFINED);
					quest.Add(traveler);
					
					Singletons.questWindow.show(quest, this.restButton, this.restButton, true);
				}
				else
				{
					// When the player cannot afford the quest, any earlier offer is hidden so it
					// does not stay on screen.
					Singletons.questWindow.setVisible(false);
				}
			}
			else
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You can't afford to feast and rest in the inn."));
				SoundDefines.playSound(Sound.CantUse, null, null);
			}
		}
		
		/// <summary>
		/// Fourteen rows, indexed by the traveler value, each holding an indefinite and a definite
		/// phrase that are passed through Localization before use.
		/// </summary>
		private static string[,] TRAVELERS = new string[,] {
			{ "a cave bear", "the cave bear" }, 
			{ "a drake", "the drake" }, 
			{ "a floater", "the floater" }, 
			{ "a glutopod", "the glutopod" }, 
			{ "an infernal", "the infernal" }, 
			{ "a mamalob", "the mamalob" }, 
			{ "a wraith", "the wraith" }, 
			{ "a banshee", "the banshee" }, 
			{ "an elemental", "the elemental" }, 
			{ "an elemental", "the elemental" }, 
			{ "an elemental", "the elemental" }, 
			{ "an elemental", "the elemental" }, 
			{ "a troll", "the troll" }, 
			{ "a demonrat", "the demonrat" } };
	}
}
