/*
 * One window serves three town services: the player stash, the market square and the workshop.
 * show(type) fills the selector with that service's choices and points the shared loot window at
 * the matching item array. It also sets the inventory window's mode and gives focus to the
 * selector. handleInputEvent then reacts to the selector: a new choice swaps the loot window's
 * items, and focus traversal flips the inventory between paired modes such as Buy and Sell. Escape
 * and key or gamepad input go to the parent TownWindow. The chosen stash box, merchant and
 * craftable live in fields, so reopening a service restores the last choice.
 */
using System;
using System.Collections.Generic;
using Jaldalin;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Windows
{
	public class TradeWindow : ServiceWindow, InputListener
	{
		/// <summary>
		/// The window's x position is 720 on retina screens and 280 otherwise.
		/// </summary>
		public TradeWindow() : base("TradeWindow", Singletons.RETINA ? 720 : 280, 0, 480, 460)
		{
			selectAnim = new SelectAnim("SelectAnim", null, 0, 16, 300, FontDefines.DEFAULT_FONT, 26, Align.Bottom);
			selectAnim.setMode(SelectAnim.Mode.PlusMinus);
			// Registering this window as listener routes selector changes and focus commands into
			// handleInputEvent.
			selectAnim.addInputListener(this);
			selectAnim.setEnabled(true);
			addChild(selectAnim);
		}

		public override AnimObject getFocusTarget()
		{
			return selectAnim;
		}

		public ServiceType getServiceType()
		{
			return type;
		}

		public Merchant getMerchant()
		{
			return merchant;
		}

		public Craftable getCraftable()
		{
			return craftable;
		}

		public StashBox getStashBox()
		{
			return stashBox;
		}

		public override void show(ServiceType type)
		{
			// The type is stored before the switch because handleInputEvent later reads it to
			// decide which selection field to update.
			this.type = type;
			switch (type)
			{
			case ServiceType.PlayerStash:
			{
				// The stash starts with two boxes, and each of three completed heritage
				// achievements adds one, so the count runs from 2 to 5. For example, two completed
				// achievements give 4, and the list offers boxes 1 to 4.
				int boxes = 2;
				if (Achievements.isCompleted(Heritage.BALTHARS_DAY, false))
				{
					boxes++;
				}
				if (Achievements.isCompleted(Heritage.THE_SHROOM_BAWL, false))
				{
					boxes++;
				}
				if (Achievements.isCompleted(Heritage.SKALDIRS_FATE, false))
				{
					boxes++;
				}
				List<string> list = new List<string>();
				list.Add(Localization.getString(StrCat.GUITown, "Stash box 1"));
				list.Add(Localization.getString(StrCat.GUITown, "Stash box 2"));
				if (boxes >= 3)
				{
					list.Add(Localization.getString(StrCat.GUITown, "Stash box 3"));
				}
				if (boxes >= 4)
				{
					list.Add(Localization.getString(StrCat.GUITown, "Stash box 4"));
				}
				if (boxes >= 5)
				{
					list.Add(Localization.getString(StrCat.GUITown, "Stash box 5"));
				}
				// The selector's index is later cast straight back to StashBox, Merchant or
				// Craftable, so each list's order must follow that enum's values.
				selectAnim.setData(list, (int)stashBox);
				Singletons.lootWindow.setItemArray(Singletons.getStashBox(stashBox));
				setDescription(Localization.getString(StrCat.GUIDesc, Localization.PLAYER_STASH), null);
				Singletons.inventoryWindow.show(InventoryMode.Fetch);
				// If the loot window is already open, only its title and item anims are refreshed.
				// Otherwise it is shown with the new array.
				if (Singletons.lootWindow.isShown())
				{
					Singletons.lootWindow.updateTitle();
					Singletons.lootWindow.updateItemAnims();
				}
				else
				{
					Singletons.lootWindow.show(null);
				}
				AnimObject.gfx.requestFocus(selectAnim);
				break;
			}
			case ServiceType.MarketSquare:
			{
				List<string> list2 = new List<string>();
				list2.Add(Localization.getString(StrCat.GUITown, "Weaponsmith"));
				list2.Add(Localization.getString(StrCat.GUITown, "Armoursmith 1"));
				list2.Add(Localization.getString(StrCat.GUITown, "Armoursmith 2"));
				list2.Add(Localization.getString(StrCat.GUITown, "Shieldsmith"));
				list2.Add(Localization.getString(StrCat.GUITown, "Arrowsmith"));
				list2.Add(Localization.getString(StrCat.GUITown, "Jewelsmith"));
				list2.Add(Localization.getString(StrCat.GUITown, "Arcanist"));
				list2.Add(Localization.getString(StrCat.GUITown, "Provisioner"));
				list2.Add(Localization.getString(StrCat.GUITown, "Curio vendor"));
				selectAnim.setData(list2, (int)merchant);
				Singletons.lootWindow.setItemArray(Singletons.getMerchandise(merchant));
				setDescription(Localization.getString(StrCat.GUIDesc, Localization.MARKET_SQUARE), null);
				Singletons.inventoryWindow.show(InventoryMode.Buy);
				if (Singletons.lootWindow.isShown())
				{
					Singletons.lootWindow.updateTitle();
					Singletons.lootWindow.updateItemAnims();
				}
				else
				{
					Singletons.lootWindow.show(null);
				}
				AnimObject.gfx.requestFocus(selectAnim);
				break;
			}
			case ServiceType.LeosWorkshop:
			{
				List<string> list3 = new List<string>();
				list3.Add(Localization.getString(StrCat.GUITown, "One-handed"));
				list3.Add(Localization.getString(StrCat.GUITown, "Two-handed"));
				list3.Add(Localization.getString(StrCat.GUITown, "Thrown"));
				list3.Add(Localization.getString(StrCat.GUITown, "Ranged"));
				list3.Add(Localization.getString(StrCat.GUITown, "Shields"));
				list3.Add(Localization.getString(StrCat.GUITown, "Armours"));
				list3.Add(Localization.getString(StrCat.GUITown, "Helmets"));
				list3.Add(Localization.getString(StrCat.GUITown, "Spaulders"));
				list3.Add(Localization.getString(StrCat.GUITown, "Vambraces"));
				list3.Add(Localization.getString(StrCat.GUITown, "Gloves"));
				list3.Add(Localization.getString(StrCat.GUITown, "Boots"));
				list3.Add(Localization.getString(StrCat.GUITown, "Arrows"));
				list3.Add(Localization.getString(StrCat.GUITown, "Bolts"));
				list3.Add(Localization.getString(StrCat.GUITown, "Runes"));
				// The workshop list has fourteen entries, one per Craftable index from 0 to 13.
				selectAnim.setData(list3, (int)craftable);
				Singletons.lootWindow.setItemArray(Achievements.getCraftables(craftable));
				setDescription(Localization.getString(StrCat.GUIDesc, Localization.LEOS_WORKSHOP), null);
				Singletons.inventoryWindow.show(InventoryMode.Craft);
				if (Singletons.lootWindow.isShown())
				{
					Singletons.lootWindow.updateTitle();
					Singletons.lootWindow.updateItemAnims();
				}
				else
				{
					Singletons.lootWindow.show(null);
				}
				AnimObject.gfx.requestFocus(selectAnim);
				break;
			}
			}
			// The window becomes visible even for a ServiceType that matches no case, in which
			// case none of the setup above runs.
			setVisible(true);
		}

		public void updateStoredItems(bool updateItemArray = false)
		{
			// The left column starts with a header and a blank line, then lists five stored
			// materials as count x name.
			string text = Localization.getString(StrCat.GUITown, "STORED MATERIALS:") + "\n\n" + Statistics.get(Statistic.TITHRIL_STORED).ToString() + " x " + Localization.getString(StrCat.ToolNames, "Tithril Ore") + "\n" + Statistics.get(Statistic.BEARSKIN_STORED).ToString() + " x " + Localization.getString(StrCat.ToolNames, "Bearskin") + "\n" + Statistics.get(Statistic.FLEXWEAVE_STORED).ToString() + " x " + Localization.getString(StrCat.ToolNames, "Flexweave") + "\n" + Statistics.get(Statistic.HARDWOOD_STORED).ToString() + " x " + Localization.getString(StrCat.ToolNames, "Hardwood") + "\n" + Statistics.get(Statistic.SCRAP_STORED).ToString() + " x " + Localization.getString(StrCat.ToolNames, "Scrap") + "\n";
			// The two leading newlines push the right column down two lines, so its first entry
			// lines up with the first material row on the left.
			string text2 = string.Concat(new string[]
			{
				"\n\n",
				Statistics.get(Statistic.SOULS_STORED).ToString(),
				" x ",
				Localization.getString(StrCat.ToolNames, "Soul Gem"),
				"\n",
				Statistics.get(Statistic.AIR_CORES_STORED).ToString(),
				" x ",
				Localization.getString(StrCat.ToolNames, "Core of Air"),
				"\n",
				Statistics.get(Statistic.EARTH_CORES_STORED).ToString(),
				" x ",
				Localization.getString(StrCat.ToolNames, "Core of Earth"),
				"\n",
				Statistics.get(Statistic.FIRE_CORES_STORED).ToString(),
				" x ",
				Localization.getString(StrCat.ToolNames, "Core of Fire"),
				"\n",
				Statistics.get(Statistic.WATER_CORES_STORED).ToString(),
				" x ",
				Localization.getString(StrCat.ToolNames, "Core of Water"),
				"\n",
				Statistics.get(Statistic.RUNE_STONES_STORED).ToString(),
				" x ",
				Localization.getString(StrCat.ToolNames, "Rune Stone"),
				"\n"
			});
			setDescription(text, text2);
			// When asked, the loot array is rebuilt from the selector's current index rather than
			// the craftable field.
			if (updateItemArray)
			{
				Singletons.lootWindow.setItemArray(Achievements.getCraftables((Craftable)selectAnim.getIndex()));
			}
		}

		public override void handleInputEvent(InputEvent e)
		{
			// An action event with text is a focus command, while one with null text is a change
			// of the selector's value.
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				string text = e.getText();
				if (text != null)
				{
					if (text.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0 || text.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
					{
						// Forward and backward traversal both flip the inventory into its partner
						// mode: Buy/Sell, Craft/Store, Fetch/Stash and BagFetch/BagStash. Moving
						// to the second mode of a pair makes the tooltip show the inventory's
						// item, and moving back makes it show the loot window's item. For example,
						// Buy becomes Sell and the tip shows inventoryWindow.getItem().
						if (e.getSource() == selectAnim)
						{
							if (Singletons.inventoryWindow.getMode() == InventoryMode.Buy)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.Sell);
								Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
							}
							else if (Singletons.inventoryWindow.getMode() == InventoryMode.Sell)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.Buy);
								Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
							}
							else if (Singletons.inventoryWindow.getMode() == InventoryMode.Craft)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.Store);
								Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
							}
							else if (Singletons.inventoryWindow.getMode() == InventoryMode.Store)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.Craft);
								Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
							}
							else if (Singletons.inventoryWindow.getMode() == InventoryMode.Fetch)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.Stash);
								Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
							}
							else if (Singletons.inventoryWindow.getMode() == InventoryMode.Stash)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.Fetch);
								Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
							}
							else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.BagStash);
								Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
							}
							else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
							{
								Singletons.inventoryWindow.setMode(InventoryMode.BagFetch);
								Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
							}
						}
					}
					else if (text.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
					{
						((TownWindow)getParent()).handleInputEvent(e);
						// After TownWindow handles the escape, focus moves to the game screen's
						// focus target.
						AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
					}
				}
				else if (e.getSource() == selectAnim)
				{
					if (type == ServiceType.PlayerStash)
					{
						// A new stash box loads its items. If the inventory was on the Stash side,
						// it is toggled back to Fetch.
						stashBox = (StashBox)selectAnim.getIndex();
						Singletons.lootWindow.setItemArray(Singletons.getStashBox(stashBox));
						if (Singletons.inventoryWindow.getMode() == InventoryMode.Stash)
						{
							Singletons.inventoryWindow.toggleShown(InventoryMode.Fetch);
						}
					}
					else if (type == ServiceType.MarketSquare)
					{
						merchant = (Merchant)selectAnim.getIndex();
						Singletons.lootWindow.setItemArray(Singletons.getMerchandise(merchant));
						// If the inventory was in Sell mode it returns to Buy. Status texts are
						// then refreshed for the new merchant.
						if (Singletons.inventoryWindow.getMode() == InventoryMode.Sell)
						{
							Singletons.inventoryWindow.toggleShown(InventoryMode.Buy);
						}
						Singletons.townWindow.updateStatusTexts();
					}
					else if (type == ServiceType.LeosWorkshop)
					{
						craftable = (Craftable)selectAnim.getIndex();
						Singletons.lootWindow.setItemArray(Achievements.getCraftables(craftable));
						// The craftables array was already set just above, so the stored materials
						// are redrawn without rebuilding it again.
						updateStoredItems(false);
						if (Singletons.inventoryWindow.getMode() == InventoryMode.Store)
						{
							Singletons.inventoryWindow.toggleShown(InventoryMode.Craft);
						}
					}
				}
			}
			else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN || e.getID() == InputEvent.KEY_RELEASED || e.getID() == InputEvent.GAMEPAD_INPUT)
			{
				((TownWindow)getParent()).handleInputEvent(e);
			}
			else if (e.getID() == InputEvent.MOUSE_PRESSED && e.getButton() == InputEvent.LEFT_BUTTON)
			{
				// A left click inside a horizontal band around screen centre closes the current
				// town window and returns focus to the town window. For a 1280-wide non-retina
				// screen, the band runs from x 570 up to but excluding 1075.
				int left = Singletons.RETINA ? -110 : -70;
				int right = Singletons.RETINA ? 310 : 435;
				if (e.getX() >= AnimObject.screenWidth / 2 + left && e.getX() < AnimObject.screenWidth / 2 + right)
				{
					Singletons.townWindow.hideCurrentWindow();
					AnimObject.gfx.requestFocus(Singletons.townWindow.getFocusTarget());
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST && ((AnimObject.gfx.getFocusRequester() == null && AnimObject.gfx.getMouseOver() != Singletons.lootWindow && AnimObject.gfx.getMouseOver() != Singletons.inventoryWindow) || AnimObject.gfx.getFocusRequester() == Singletons.gameScreen.getFocusTarget(true)))
			{
				// A pending focus request is cancelled in two cases. One is when nothing requested
				// focus and the mouse is over neither the loot nor the inventory window. The other
				// is when the requester is the game screen's focus target.
				AnimObject.gfx.cancelFocusRequest();
			}
		}

		private SelectAnim selectAnim;

		private ServiceType type;

		/// <summary>
		/// The merchant, craftable and stash box selections persist between show calls and start at
		/// each enum's zero value.
		/// </summary>
		private Merchant merchant;

		private Craftable craftable;

		private StashBox stashBox;
	}
}
