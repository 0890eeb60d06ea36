using System.Collections.Generic;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Gfx.Anims;

namespace Rogue.Gfx.Windows
{
	/// <summary>
	/// Window beside the inventory that shows the items of a location, a stash or a merchant.
	/// Shown from a service (the inventory in a service mode) it keeps the array the service set;
	/// shown at a merchant's cell it trades the merchant's wares; shown otherwise it lists the
	/// items lying at its loot location, or at the player's feet when that is null, and reads
	/// them again on every updateItemAnims.
	/// </summary>
	public class LootWindow : WindowAnim
	{
		/// <summary>
		/// The grid has the size of a stash box or a merchant's wares.
		/// </summary>
		private const int HRZ_TILES = 12;
		private const int VRT_TILES = 3;

		private static int getShowX () { return Singletons.RETINA ? 69 : 5; }
		private static int getHideX () { return Singletons.RETINA ? -1120 : -896; }

		private TextAnim titleText;
		private ItemArrayAnim itemArrayAnim;
		private ItemArray lootArray;

		private Mutator mover;
		private bool shown;
		private bool looting;
		private Location lootLocation;

		public LootWindow () : base ("LootWindow", null, getHideX(), Singletons.RETINA ? -320 : -256,
			48 + HRZ_TILES * ItemArrayAnim.TILE_WIDTH, 84 + VRT_TILES * ItemArrayAnim.TILE_HEIGHT, Align.Left)
		{
			this.setClickable(true);
			this.setZOffset(1f);

			this.titleText = new TextAnim ("TitleText", 24, 10, null, FontDefines.DEFAULT_FONT, 32, Align.TopLeft);
			this.titleText.setTintColor(ColorDefines.ORANGE);
			this.addChild(this.titleText);

			// The inventory tells a drop on this grid by the name "LootWindow".
			this.itemArrayAnim = new ItemArrayAnim("LootWindow", 24, 60, HRZ_TILES, VRT_TILES, Align.TopLeft);
			this.addChild(this.itemArrayAnim);
			this.lootArray = new ItemArray(HRZ_TILES, VRT_TILES);

			this.mover = new Mutator (this);

			if (Singletons.RETINA) {
				this.setScale(1.25f, false);
			}
		}

		public bool isShown ()
		{
			return this.shown;
		}

		/// <summary>
		/// Returns the item under the cursor.
		/// </summary>
		public Item getItem ()
		{
			return this.itemArrayAnim.getItem();
		}

		public ItemArray getItemArray ()
		{
			return this.itemArrayAnim.getItemArray();
		}

		public Location getLootLocation ()
		{
			return this.lootLocation;
		}

		public bool contains (Item item)
		{
			return this.itemArrayAnim.contains(item);
		}

		public override void setOpacity(float opacity) {
			base.setOpacity(opacity);
			var children = this.listChildren(true);
			for (int i = 0; i < children.Count; i++) {
				children[i].setOpacity(opacity);
			}
		}

		/// <summary>
		/// Sets the array a service shows: a stash box, a stash bag, wares or craftables.
		/// </summary>
		public void setItemArray (ItemArray itemArray)
		{
			this.looting = false;
			this.itemArrayAnim.setItemArray(itemArray);
		}

		public void setCursorLocation (int x, int y)
		{
			this.itemArrayAnim.setCursorLocation(x, y);
		}

		public void setCursorLocation (Item item)
		{
			if (item != null && this.itemArrayAnim.contains(item)) {
				this.itemArrayAnim.setCursorLocation(item.getTempX(), item.getTempY());
			}
		}

		public void hideCursor ()
		{
			this.itemArrayAnim.hideCursor();
		}

		public void moveCursor (int dx, int dy)
		{
			this.itemArrayAnim.moveCursor(dx, dy);
		}

		public bool sortItems (List<Item> lostItems = null)
		{
			return this.itemArrayAnim.sortItems(lostItems);
		}

		/// <summary>
		/// While looting, the grid is filled again with the items lying at the loot location: a
		/// browsable tile's contents, or else the items on the floor there.
		/// </summary>
		public void updateItemAnims ()
		{
			if (this.looting && Singletons.area != null) {
				Location loc = this.getLocation();
				Tile tile = Singletons.area.getTile(loc.x, loc.y);
				List<Item> items = tile is Browsable ? ((Browsable) tile).getItems() : Singletons.area.getItems(loc.x, loc.y);
				this.lootArray.removeAllItems();
				for (int i = 0; i < items.Count; i++) {
					Location vacant = this.lootArray.getVacantLocation(items[i]);
					if (vacant != null) {
						this.lootArray.setItem(items[i], vacant.x, vacant.y);
					}
				}
				this.itemArrayAnim.setItemArray(this.lootArray);
			} else {
				this.itemArrayAnim.updateItemAnims();
			}
		}

		/// <summary>
		/// The title names what Enter does here. While the inventory works on its own side of a
		/// service (sell, store, stash) this window is dimmed to 0.40 and its cursor hidden, the
		/// mirror of InventoryWindow.updateTitle.
		/// </summary>
		public void updateTitle ()
		{
			InventoryMode mode = Singletons.inventoryWindow.getMode();
			switch (mode) {
				case InventoryMode.Buy: case InventoryMode.Sell: this.titleText.setText(Localization.getString (StrCat.LootWindow, "Buy:")); break;
				case InventoryMode.Craft: case InventoryMode.Store: this.titleText.setText(Localization.getString (StrCat.LootWindow, "Craft:")); break;
				case InventoryMode.Fetch: case InventoryMode.Stash: case InventoryMode.BagFetch: case InventoryMode.BagStash:
					this.titleText.setText(Localization.getString (StrCat.LootWindow, "Fetch:")); break;
				default: this.titleText.setText(Localization.getString (StrCat.LootWindow, "Loot:")); break;
			}
			if (mode == InventoryMode.Sell || mode == InventoryMode.Store || mode == InventoryMode.Stash || mode == InventoryMode.BagStash) {
				this.setOpacity(0.40f);
				this.hideCursor();
			} else {
				this.setOpacity(1f);
				if (this.shown && (mode == InventoryMode.Buy || mode == InventoryMode.Craft || mode == InventoryMode.Fetch || mode == InventoryMode.BagFetch)) {
					this.itemArrayAnim.showCursor();
				}
			}
		}

		/// <summary>
		/// Slides the window in. A null location loots at the player's feet; a service shows it
		/// with null after setting its array. At a creature with merchandise it sets that array
		/// and shows the inventory to buy, as the town's market does.
		/// </summary>
		public void show (Location location = null)
		{
			Creature merchant = location != null ? Singletons.area.getCreature(location.x, location.y) : null;
			if (merchant != null && merchant.getMerchandise() != null) {
				this.setItemArray(merchant.getMerchandise());
				Singletons.inventoryWindow.show(InventoryMode.Buy);
			}
			this.shown = true;
			this.lootLocation = location;
			this.looting = (int) Singletons.inventoryWindow.getMode() < (int) InventoryMode.BaseModes;
			this.mover.stop();
			this.mover.clearMutations();
			this.mover.addMutation(new Mutation (150, this.getPosition(), new Position (LootWindow.getShowX(), this.getY()), Mutation.Movement.Linear));
			this.mover.start();

			SoundDefines.playSound(Sound.ShowWindow);

			this.updateItemAnims();
			this.updateTitle();
			if (!Singletons.lootTipWindow.isShown()) {
				Singletons.lootTipWindow.show();
			}
		}

		public void hide ()
		{
			if (this.shown) {
				this.shown = false;
				this.mover.stop();
				this.mover.clearMutations();
				this.mover.addMutation(new Mutation (150, this.getPosition(), new Position (LootWindow.getHideX(), this.getY()), Mutation.Movement.Linear));
				this.mover.start();
				SoundDefines.playSound(Sound.HideWindow);
				this.hideCursor();
				// The loot tip goes with this window unless the inventory still shows its items.
				if (!Singletons.inventoryWindow.isShown()) {
					Singletons.lootTipWindow.hide();
				}
			}
		}

		/// <summary>
		/// Enter acts on the item under the cursor by the inventory's mode: buy, craft or fetch in
		/// a service, else loot it. From the keys it waits until the window has slid in, as the
		/// inventory does; a quick call (a click on the item) acts at once.
		/// </summary>
		public void handleEnterButton (bool quick)
		{
			if (quick || this.getX() == LootWindow.getShowX()) {
				Item item = this.getItem();
				if (item != null) {
					switch (Singletons.inventoryWindow.getMode()) {
						case InventoryMode.Buy:
							this.buyItem(item);
							break;
						case InventoryMode.Craft:
							this.craftItem(item);
							break;
						case InventoryMode.Fetch: case InventoryMode.BagFetch:
							this.fetchItem(item);
							break;
						case InventoryMode.Sell: case InventoryMode.Store: case InventoryMode.Stash: case InventoryMode.BagStash:
							// The inventory side is active, so Enter here does nothing.
							break;
						default:
							// Looting ends the turn, as a drag onto the backpack does.
							if (Actions.lootItem(Singletons.player, item, this.getLocation(), true)) {
								this.updateItemAnims();
								Singletons.inventoryWindow.updateItemAnims(false);
								GameLogic.skipTurn(0);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Turns every item in the stash bag into gold for the backpack by the transmuter's rule: a
		/// quarter of its base cost, at least 1. Coins are left as they are. An item stays in the
		/// bag when its gold does not fit.
		/// </summary>
		public void transmuteAllItems ()
		{
			ItemArray bag = this.getItemArray();
			List<Item> items = new List<Item>();
			for (int i = 0; i < bag.getItemCount(); i++) {
				if (bag.getItem(i) != null && !(bag.getItem(i) is Coin)) {
					items.Add(bag.getItem(i));
				}
			}
			bool transmuted = false;
			for (int i = 0; i < items.Count; i++) {
				Item item = items[i];
				int value = item.getBaseCost() / 4;
				if (value == 0) {
					value = 1;
				}
				if (Singletons.player.getItemArray().addGoldCoins(value)) {
					bag.removeItem(item);
					transmuted = true;
					if (value > 1) {
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You transmute %s into %d gold coins.", item.getPrefixedName(false), value));
					} else {
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You transmute %s into a gold coin.", item.getPrefixedName(false)));
					}
				}
			}
			if (transmuted) {
				SoundDefines.playSound(Sound.LootCoins);
				this.updateItemAnims();
				Singletons.inventoryWindow.updateItemAnims(false);
				Singletons.itemsChanged = true;
			}
		}

		public override void handleInputEvent (InputEvent e)
		{
			if (!DialogAnim.defaultDialog.isVisible () && !Singletons.dialogueWindow.isVisible()) {
				int x = e.getX();
				int y = e.getY();
				// Input over the grid goes to it while this side is active.
				if (x >= 24 && x < 24 + HRZ_TILES * ItemArrayAnim.TILE_WIDTH && y >= 60 && y < 60 + VRT_TILES * ItemArrayAnim.TILE_HEIGHT) {
					if (this.getOpacity() == 1f) {
						this.itemArrayAnim.handleInputEvent(e);
					}
				}
				// Entering this window with the mouse, or a tap on mobile, makes it the active side
				// of a service, the mirror of the inventory's own switch.
				if ((e.getID() == InputEvent.MOUSE_ENTERED && !Singletons.MOBILE) || (e.getID() == InputEvent.MOUSE_RELEASED && e.getButton() == InputEvent.LEFT_BUTTON && Singletons.MOBILE)) {
					InventoryMode mode = Singletons.inventoryWindow.getMode();
					if (mode == InventoryMode.Sell) {
						Singletons.inventoryWindow.setMode(InventoryMode.Buy);
					} else if (mode == InventoryMode.Store) {
						Singletons.inventoryWindow.setMode(InventoryMode.Craft);
					} else if (mode == InventoryMode.Stash) {
						Singletons.inventoryWindow.setMode(InventoryMode.Fetch);
					} else if (mode == InventoryMode.BagStash) {
						Singletons.inventoryWindow.setMode(InventoryMode.BagFetch);
					}
				}
				if (e.getID() == InputEvent.MOUSE_RELEASED && Singletons.gameScreen.isVisible()) {
					gfx.requestFocus(Singletons.gameScreen.getFocusTarget());
				}
			}
		}

		private Location getLocation ()
		{
			return this.lootLocation != null ? this.lootLocation : new Location(Singletons.player.getX(), Singletons.player.getY());
		}

		/// <summary>
		/// Finds room in the backpack for the item, telling the player when there is none.
		/// </summary>
		private Location getVacantLocation (Item item)
		{
			Location loc = Singletons.player.getItemArray().getVacantLocation(item);
			if (loc == null) {
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "Sorry, not enough space to loot that item."));
				SoundDefines.playSound(Sound.CantUse);
			}
			return loc;
		}

		/// <summary>
		/// Shows the item in its new backpack place and refreshes both grids, as the drag paths do.
		/// </summary>
		private void finishTake (Location loc)
		{
			this.updateItemAnims();
			Singletons.inventoryWindow.updateItemAnims(false);
			Singletons.inventoryWindow.setCursorLocation(loc.x, loc.y);
		}

		/// <summary>
		/// Enter's form of dragging wares onto the backpack: tragical items cost TCG dust, the rest
		/// gold, and a bought item is identified.
		/// </summary>
		private void buyItem (Item item)
		{
			Location loc = this.getVacantLocation(item);
			if (loc != null) {
				ItemArray invItemArray = Singletons.player.getItemArray();
				int cost = item.getTradeCost();
				bool tragical = item.isTragical();
				if (tragical) {
					if (Achievements.getTcgDust() < cost) {
						Localization.printYouCantAffordString(item);
						return;
					}
					Achievements.setTcgDust(Achievements.getTcgDust() - cost);
					Statistics.inc(Statistic.TCG_DUST_SPENT, cost);
					SoundDefines.playSound(Sound.SpellHitDispel);
					SoundDefines.playSound(Sound.LootItem);
					item.setBaseCost(0);
					item.setTragical(false);
				} else {
					if (!invItemArray.removeGoldCoins(cost)) {
						Localization.printYouCantAffordString(item);
						return;
					}
					Statistics.inc(Statistic.GOLD_SPENT, cost);
					SoundDefines.playSound(Sound.UseCoins);
				}
				this.getItemArray().removeItem(item);
				item.setTradable(false);
				Actions.identifyItem(Singletons.player, item);
				invItemArray.setItem(item, loc.x, loc.y);
				Localization.printYouBuyString(item, cost, tragical);
				Singletons.townWindow.updateStatusTexts();
				this.finishTake(loc);
				Singletons.itemsChanged = true;
				if (tragical) {
					Achievements.checkCurioVendorItems(item);
				}
			}
		}

		/// <summary>
		/// Crafting leaves the pattern in the window and puts the new item in the backpack.
		/// </summary>
		private void craftItem (Item item)
		{
			Location loc = this.getVacantLocation(item);
			if (loc != null) {
				Item craft = Achievements.craftItem(item);
				if (craft != null) {
					Singletons.combatLog.println(Localization.getString(StrCat.LootWindow, "You ask the artisans to craft you %s.", item.getPrefixedName(false)));
					Singletons.player.getItemArray().setItem(craft, loc.x, loc.y);
					Singletons.townWindow.updateStatusTexts();
					Singletons.townWindow.getTradeWindow().updateStoredItems(false);
					this.finishTake(loc);
				}
			}
		}

		private void fetchItem (Item item)
		{
			Location loc = this.getVacantLocation(item);
			if (loc != null) {
				this.getItemArray().removeItem(item);
				Singletons.player.getItemArray().setItem(item, loc.x, loc.y);
				Singletons.combatLog.println(Localization.getString(StrCat.InventoryWindow, "You fetch %s.", item.getPrefixedName(false)));
				this.finishTake(loc);
				SoundDefines.playLootSound(item);
				Singletons.itemsChanged = true;
			}
		}
	}
}
