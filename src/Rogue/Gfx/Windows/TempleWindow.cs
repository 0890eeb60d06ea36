/*
 * Runs two shrine services in one panel: up to seven paid-removal rows plus a button that pays for
 * all of them. show rebuilds every row from the player's current state and sums totalCost. For
 * NibarShrine, equipped amulet and ring slots whose effect bits overlap fixed masks come first,
 * then curse and magic effects. For FubarShrine, the rows are disease, poison, damage and zombie
 * pox effects. A row press calls removeEffect, which works out the row's item or effect again by
 * repeating show's filter, and the donate button calls removeEffects; each successful payment
 * calls show again so rows and total follow the new state.
 */
using System;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Anims;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
namespace Rogue.Gfx.Windows
{
	public class TempleWindow : ServiceWindow, InputListener
	{
		
		/// <summary>
		/// Stored by show and read by removeEffect and removeEffects to choose which filter and
		/// removal path apply.
		/// </summary>
		private ServiceType type;

		/// <summary>
		/// The four arrays are parallel and indexed by row. A non-null item in a row marks it as an
		/// item row rather than an effect row.
		/// </summary>
		private ItemAnim[] items;
		private ImageAnim[] icons;
		private TextAnim[] names;
		private ButtonAnim[] buttons;
		private ButtonAnim donateButton;
		
		/// <summary>
		/// Sum of the costs of all rows shown by the last show call; zero means there is nothing to
		/// remove.
		/// </summary>
		private int totalCost;
		
		/// <summary>
		/// Row cap: matching effects beyond the seventh row are neither listed nor counted in
		/// totalCost.
		/// </summary>
		private const int BUTTONS = 7;
		
		public TempleWindow() : base("TempleWindow", ((bool)Singletons.RETINA ? 720 : 280), 0, 480, 620)
		{
			this.items = new ItemAnim[TempleWindow.BUTTONS];
			this.icons = new ImageAnim[TempleWindow.BUTTONS];
			this.names = new TextAnim[TempleWindow.BUTTONS];
			this.buttons = new ButtonAnim[TempleWindow.BUTTONS];
			for (int i = 0; i < TempleWindow.BUTTONS; i++ )
			{
				// Rows stack 50 apart from y 164, so row 3 sits at 164 + 150 = 314.
				this.buttons[i] = new ButtonAnim("EffectButton" + i, null, 20, 164 + i * 50, 100, FontDefines.DEFAULT_FONT, 26, Align.TopRight);
				this.buttons[i].addInputListener(this);
				this.buttons[i].setEnabled(true);
				this.addChild(this.buttons[i]);
				
				this.items[i] = new ItemAnim("BoundItem" + i, -342, 0, Align.Left);
				this.items[i].setScale(0.7f);
				this.buttons[i].addChild(this.items[i]);
				
				this.icons[i] = new ImageAnim("EffectIcon" + i, ImageDefines.EFFECT_ICONS, -342, 6, 10, 16, Align.Left);
				this.icons[i].setScale(0.9f);
				this.buttons[i].addChild(this.icons[i]);
				
				this.names[i] = new TextAnim("EffectName" + i, -276, 0, null, FontDefines.DEFAULT_FONT, 26, Align.Left);
				this.buttons[i].addChild(this.names[i]);
			}
			
			this.donateButton = new ButtonAnim("DonateButton", null, 0, 16, 240, FontDefines.DEFAULT_FONT, 26, Align.Bottom);
			this.donateButton.addInputListener(this);
			this.donateButton.setEnabled(true);
			this.addChild(this.donateButton);
		}

		public override AnimObject getFocusTarget()
		{
			return this.donateButton;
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
			
			this.type = type;
			this.setVisible(true);
			
			// Every row is hidden and its item cleared, so rows from an earlier show or another
			// shrine type never linger.
			for (int i = 0; i < TempleWindow.BUTTONS; i++ )
			{
				this.items[i].setItem(null);
				this.items[i].setVisible(false);
				this.icons[i].setVisible(false);
				this.buttons[i].setVisible(false);
			}
			
			Effects playerEffects = Singletons.player.getEffects();
			int effectCount = playerEffects.getEffectCount();
			
			// p is the next free row; item rows fill first and effect rows continue from there.
			int p = 0;
			this.totalCost = 0;
			
			switch (type)
			{
				case ServiceType.NibarShrine:
					
					this.setDescription(Localization.getString(StrCat.GUIDesc, Localization.NIBAR_SHRINE), null);
					
					Amulet amulet = (Amulet)Singletons.player.getEquippedItem(6);
					
					// Only an amulet whose effect bits overlap this mask gets a row, priced by
					// getItemRemoveCost.
					if (amulet != null && (amulet.getEffect() & 134758466L) > 0L)
					{
						this.items[p].setItem(amulet);
						this.items[p].setVisible(true);
						this.names[p].setText(Localization.getString(StrCat.GUITown, "Destroy bound amulet"));
						this.buttons[p].setText(Localization.getString(StrCat.GUITown, "%dg", this.getItemRemoveCost(amulet)));
						this.buttons[p].setVisible(true);
						
						this.totalCost += this.getItemRemoveCost(amulet);
						p++;
					}
					
					Ring ring1 = (Ring)Singletons.player.getEquippedItem(7);
					
					if (ring1 != null && (ring1.getEffect() & 6301696L) > 0L)
					{
						this.items[p].setItem(ring1);
						this.items[p].setVisible(true);
						this.names[p].setText(Localization.getString(StrCat.GUITown, "Destroy bound ring"));
						this.buttons[p].setText(Localization.getString(StrCat.GUITown, "%dg", this.getItemRemoveCost(ring1)));
						this.buttons[p].setVisible(true);
						
						this.totalCost += this.getItemRemoveCost(ring1);
						p++;
					}
					
					Ring ring2 = (Ring)Singletons.player.getEquippedItem(8);
					
					if (ring2 != null && (ring2.getEffect() & 6301696L) > 0L)
					{
						this.items[p].setItem(ring2);
						this.items[p].setVisible(true);
						this.names[p].setText(Localization.getString(StrCat.GUITown, "Destroy bound ring"));
						this.buttons[p].setText(Localization.getString(StrCat.GUITown, "%dg", this.getItemRemoveCost(ring2)));
						this.buttons[p].setVisible(true);
						
						this.totalCost += this.getItemRemoveCost(ring2);
						p++;
					}
					
					// The loop stops at the last effect or when all rows are used, whichever comes
					// first.
					for (int i = 0; i < effectCount && p < TempleWindow.BUTTONS; i++)
					{
						Effect effect = playerEffects.getEffect(i);
						
						// This filter must match the ones in removeEffect and removeEffects, or
						// row presses and the donate button would act on different effects.
						if (effect.isCurseEffect() || effect.isMagicEffect())
						{
							this.icons[p].setImageIndex(effect.getType(), 0, 0);
							this.icons[p].setVisible(true);
							this.names[p].setText(effect.getLocalizedName());
							this.buttons[p].setText(Localization.getString(StrCat.GUITown, "%dg", this.getEffectRemoveCost(effect)));
							this.buttons[p].setVisible(true);
							
							this.totalCost += this.getEffectRemoveCost(effect);
							p++;
						}
					}
					
					break;
				
				case ServiceType.FubarShrine:
					
					this.setDescription(Localization.getString(StrCat.GUIDesc, Localization.FUBAR_SHRINE), null);
					
					for (int i = 0; i < effectCount && p < TempleWindow.BUTTONS; i++)
					{
						Effect effect = playerEffects.getEffect(i);
						
						if (effect.isDiseaseEffect() || effect.isPoisonEffect() || effect.isDamageEffect() || effect.isZombiePox())
						{
							this.icons[p].setImageIndex(effect.getType(), 0, 0);
							this.icons[p].setVisible(true);
							this.names[p].setText(effect.getLocalizedName());
							this.buttons[p].setText(Localization.getString(StrCat.GUITown, "%dg", this.getEffectRemoveCost(effect)));
							this.buttons[p].setVisible(true);
							
							this.totalCost += this.getEffectRemoveCost(effect);
							p++;
						}
					}
					
					break;
			}
			
			// The donate label shows the summed total, e.g. "Donate 74g" for an amulet (50) plus
			// one effect costing 24.
			this.donateButton.setText(Localization.getString(StrCat.GUITown, "Donate %dg", this.totalCost));
			
			AnimObject.gfx.requestFocus(this.donateButton);
		}
		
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
							if (e.getSource() == this.donateButton)
							{
								// Forward from the donate button goes to the first row if any rows
								// exist; otherwise focus leaves the panel through the parent.
								if (this.buttons[0].isVisible())
								{
									AnimObject.gfx.requestFocus(this.buttons[0]);
								}
								else
								{
									((TownWindow)this.getParent()).handleInputEvent(e);
								
									AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
								}
								
								return;
							}
							
							for (int i = 0; i < TempleWindow.BUTTONS; i++)
							{
								if (e.getSource() == this.buttons[i])
								{
									// Forward from the last visible row wraps to the donate
									// button; with three rows, row 2 goes to donate.
									if (i + 1 < TempleWindow.BUTTONS && this.buttons[i + 1].isVisible())
									{
										AnimObject.gfx.requestFocus(this.buttons[i + 1]);
									}
									else
									{
										AnimObject.gfx.requestFocus(this.donateButton);
									}
									
									return;
								}
							}
						}
					}
					else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
					{
						if (e.getSource() is ButtonAnim)
						{
							if (e.getSource() == this.donateButton)
							{
								if (this.buttons[0].isVisible())
								{
									// Backward from donate scans down from row 6 to find the last
									// visible row, since rows fill from index 0 upward.
									for (int i = TempleWindow.BUTTONS - 1; i >= 0; i--)
									{
										if (this.buttons[i].isVisible())
										{
											AnimObject.gfx.requestFocus(this.buttons[i]);
											break;
										}
									}
								}
								else
								{
									((TownWindow)this.getParent()).handleInputEvent(e);
								
									AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
								}
								
								return;
							}
							
							for (int i = TempleWindow.BUTTONS - 1; i >= 0; i--)
							{
								if (e.getSource() == this.buttons[i])
								{
									// Backward from row 0, or from a row with no visible row above
									// it, goes to the donate button.
									if (i - 1 >= 0 && this.buttons[i - 1].isVisible())
									{
										AnimObject.gfx.requestFocus(this.buttons[i - 1]);
									}
									else
									{
										AnimObject.gfx.requestFocus(this.donateButton);
									}

									return;
								}
							}
						}
					}
					else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
					{
						((TownWindow)this.getParent()).handleInputEvent(e);

						AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
					}
				}
				else
				{
					// A null-text action is a press: the donate button pays for everything, and a
					// row pays for that row alone.
					if (e.getSource() == this.donateButton)
					{
						this.removeEffects();
						return;
					}
					
					for (int i = 0; i < TempleWindow.BUTTONS; i++)
					{
						if (e.getSource() == this.buttons[i])
						{
							this.removeEffect(i);
							break;
						}
					}
				}
			}
			else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
			{
				if (Singletons.player != null)
				{
					switch (KeyConfig.getKey(e.getKey().keyCode))
					{
						case KeyConfig.Key.Move_N:
							// Arrow keys move focus only when at least one row is shown; with no
							// rows they do nothing.
							if (this.buttons[0].isVisible())
							{
								this.handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
							}

							break;
							
						case KeyConfig.Key.Move_S:
							if (this.buttons[0].isVisible())
							{
								this.handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
							}

							break;
					}
				}
			}
			else if (e.getID() == InputEvent.MOUSE_PRESSED)
			{
				if (e.getButton() == InputEvent.LEFT_BUTTON)
				{
					int boundary = Singletons.RETINA ? -110 : -70;
					
					// With screenWidth 1024 and no RETINA, a left click at x >= 512 - 70 = 442
					// closes the panel.
					if (e.getX() >= AnimObject.screenWidth / 2 + boundary)
					{
						Singletons.townWindow.hideCurrentWindow();
						AnimObject.gfx.requestFocus(Singletons.townWindow.getFocusTarget());

						return;
					}
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				if (AnimObject.gfx.getFocusRequester() == null || AnimObject.gfx.getFocusRequester() == Singletons.gameScreen.getFocusTarget(true))
				{
					AnimObject.gfx.cancelFocusRequest();
				}
			}
		}
		
		/// <summary>
		/// Any item costs a flat 50; null costs 0.
		/// </summary>
		private int getItemRemoveCost(Item item)
		{
			if (item != null)
			{
				return 50;
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Cost is base price × power factor × duration factor, truncated. The first matching kind
		/// sets the base, so an effect that is both curse and disease costs 20. Power levels 1–5
		/// map to 1.2, 1.6, 2.2, 3 and 4, and any other level keeps 1. Durations under 30 scale by
		/// 0.6, 30–59 by 1, 60–119 by 1.2, 120–239 by 1.6 and 240 or more by 2. Example: poison,
		/// power 2, duration 100 gives 12 × 1.6 × 1.2 = 23.04, which becomes 23.
		/// </summary>
		private int getEffectRemoveCost(Effect effect)
		{
			if (effect != null)
			{
				int baseCost = 10;
				
				if (effect.isCurseEffect())
				{
					baseCost = 20;
				}
				else if (effect.isDiseaseEffect())
				{
					baseCost = 16;
				}
				else if (effect.isPoisonEffect())
				{
					baseCost = 12;
				}
				else if (effect.isDamageEffect())
				{
					baseCost = 8;
				}
				else if (effect.isZombiePox())
				{
					// Zombie pox is cheaper, 40 instead of 50, once the ZOMBIE_GARDEN heritage
					// achievement is complete.
					baseCost = Achievements.isCompleted(Heritage.ZOMBIE_GARDEN, false) ? 40 : 50;
				}

				double powerCost = 1;
				
				switch (effect.getPowerLevel())
				{
					case 1:
						powerCost = 1.2;
						break;
					
					case 2:
						powerCost = 1.6;
						break;
					
					case 3:
						powerCost = 2.2;
						break;
					
					case 4:
						powerCost = 3;
						break;
					
					case 5:
						powerCost = 4;
						break;
				}
				
				int duration = effect.getDuration();
				
				if (duration < 30)
				{
					powerCost *= 0.6;
				}
				else if (duration >= 60)
				{
					if (duration < 120)
					{
						powerCost *= 1.2;
					}
					else if (duration < 240)
					{
						powerCost *= 1.6;
					}
					else
					{
						powerCost *= 2;
					}
				}
				
				return (int)(baseCost * powerCost);
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>
		/// An item row removes its item directly. An effect row has no stored reference, so the
		/// effect is found again by replaying show's filter and counting matches.
		/// </summary>
		private void removeEffect(int index)
		{
			if (this.items[index].getItem() != null)
			{
				Item item = this.items[index].getItem();
				int itemCost = this.getItemRemoveCost(item);

				if (Singletons.player.getItemArray().removeGoldCoins(itemCost))
				{
					this.updateGoldSpent(itemCost);
					
					Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You donate %d gold coins and %s is removed.", itemCost, item.getLowerCaseName()));
					
					Singletons.player.removeItem(item);
					
					// After removal, show rebuilds the rows and focus returns to the same row
					// index if it is still shown, so the next row's entry is under the cursor.
					this.show(this.type);

					if (this.buttons[index].isVisible())
					{
						AnimObject.gfx.requestFocus(this.buttons[index]);
					}
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You can't afford to donate %d gold coins.", itemCost));
					SoundDefines.playSound(Sound.CantUse, null, null);
				}
			}
			else
			{
				if (this.type == ServiceType.NibarShrine)
				{
					// Item rows come before effect rows, so subtracting them gives the effect's
					// position among matches. With an amulet and one ring shown, index 3 gives
					// slotOffset 2 and selects the second matching effect (p == 1).
					int slotOffset = 0;
					
					for (int i = 0; i < index; i++)
					{
						if (this.items[i].getItem() != null)
						{
							slotOffset++;
						}
					}
					
					Effects playerEffects = Singletons.player.getEffects();
					int effectCount = playerEffects.getEffectCount();
					
					for (int i = 0, p = 0; i < effectCount && p < TempleWindow.BUTTONS; i++)
					{
						Effect effect = playerEffects.getEffect(i);
						
						if (effect.isCurseEffect() || effect.isMagicEffect())
						{
							if (p == index - slotOffset)
							{
								int cost = this.getEffectRemoveCost(effect);
								
								if (Singletons.player.getItemArray().removeGoldCoins(cost))
								{
									this.updateGoldSpent(cost);
									
									Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You donate %d gold coins and %s is removed.", cost, effect.getLocalizedName().ToLower()));
									
									playerEffects.removeEffect(effect);
									
									this.show(this.type);

									if (this.buttons[index].isVisible())
									{
										AnimObject.gfx.requestFocus(this.buttons[index]);
									}
								}
								else
								{
									Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You can't afford to donate %d gold coins.", cost));
									SoundDefines.playSound(Sound.CantUse, null, null);
								}
								
								break;
							}
							else
							{
								p++;
							}
						}
					}
				}
				else if (this.type == ServiceType.FubarShrine)
				{
					Effects playerEffects = Singletons.player.getEffects();
					int effectCount = playerEffects.getEffectCount();
					
					for (int i = 0, p = 0; i < effectCount && p < TempleWindow.BUTTONS; i++)
					{
						Effect effect = playerEffects.getEffect(i);
						
						if (effect.isDiseaseEffect() || effect.isPoisonEffect() || effect.isDamageEffect() || effect.isZombiePox())
						{
							// Fubar rows hold no items, so the row index equals the position among
							// matching effects.
							if (p == index)
							{
								int cost = this.getEffectRemoveCost(effect);
								
								if (Singletons.player.getItemArray().removeGoldCoins(cost))
								{
									this.updateGoldSpent(cost);
									
									Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You donate %d gold coins and %s is removed.", cost, effect.getLocalizedName().ToLower()));
									
									playerEffects.removeEffect(effect);
									
									this.show(this.type);

									if (this.buttons[index].isVisible())
									{
										AnimObject.gfx.requestFocus(this.buttons[index]);
									}
								}
								else
								{
									Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You can't afford to donate %d gold coins.", cost));
									SoundDefines.playSound(Sound.CantUse, null, null);
								}
								
								break;
							}
							else
							{
								p++;
							}
						}
					}
				}
			}
		}
		
		private void removeEffects()
		{
			// Nothing listed means no charge, just a message and the CantUse sound.
			if (this.totalCost == 0)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You can't donate when there's nothing wrong with you."));
				SoundDefines.playSound(Sound.CantUse, null, null);
			}
			else if (Singletons.player.getItemArray().removeGoldCoins(this.totalCost))
			{
				this.updateGoldSpent(this.totalCost);
				
				if (this.type == ServiceType.NibarShrine)
				{
					// Items come off first, then every matching effect, including any past the
					// seventh row that were never priced.
					for (int i = 0; i < TempleWindow.BUTTONS; i++)
					{
						if (this.items[i].getItem() != null)
						{
							Singletons.player.removeItem(this.items[i].getItem());
						}
					}
					
					Effects playerEffects = Singletons.player.getEffects();

					// Walking backward keeps the indices still to be visited valid as effects are
					// removed.
					for (int i = playerEffects.getEffectCount() - 1; i >= 0; i--)
					{
						Effect effect = playerEffects.getEffect(i);

						if (effect.isCurseEffect() || effect.isMagicEffect())
						{
							playerEffects.removeEffect(effect);
						}
					}
					
					Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "Shrine of Nibar thanks you and all curse and magic effects are removed."));
				}
				else if (this.type == ServiceType.FubarShrine)
				{
					// The AURELIUS_FEVER flag is read before the effects are removed.
					bool aurelius = Singletons.player.isCompleted(Player.GameEvent.AURELIUS_FEVER);
					
					Effects playerEffects = Singletons.player.getEffects();
					
					for (int i = playerEffects.getEffectCount() - 1; i >= 0; i--)
					{
						Effect effect = playerEffects.getEffect(i);
						
						if (effect.isDiseaseEffect() || effect.isPoisonEffect() || effect.isDamageEffect() || effect.isZombiePox())
						{
							playerEffects.removeEffect(effect);
						}
					}
					
					Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "Shrine of Fubar thanks you and all poison and disease effects are removed."));
					
					// The heritage achievement needs both the flag and a donation total of at
					// least 100.
					if (aurelius && this.totalCost >= 100)
					{
						Achievements.setCompleted(Heritage.AURELIUS_FEVER, true, true);
					}
				}
				
				// Rebuilding now hides the cleared rows and recomputes totalCost, normally down to
				// zero.
				this.show(this.type);
			}
			else
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GUILogs, "You can't afford to donate %d gold coins.", totalCost));
				SoundDefines.playSound(Sound.CantUse, null, null);
			}
		}
	}
}
