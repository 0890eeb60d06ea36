/*
 * Shows the player's equipped items on a paper doll of slot boxes taken from SLOT_COORDS, above a
 * backpack ItemArrayAnim. It turns keyboard, mouse, touch and drag-and-drop input into equip,
 * drop, throw, use, trade and crafting actions. Window state is the current InventoryMode, the
 * selected EquipmentSlot (Undefined means the backpack cursor is active) and a shown flag. setMode
 * always runs updateTitle, which also dims the window and moves the cursor, and setSlot keeps the
 * slot cursor, the Equip/Unequip pairing and the loot tip in step. Input arrives through
 * handleInputEvent, moveCursor and the drag-and-drop callbacks, and most of it ends in
 * handleEnterButton, which picks one action method by mode. Actions call into Actions, GameLogic
 * and other Singletons windows, then refresh the sprites through updateItemAnims and usually skip
 * a turn.
 */
using System.Collections.Generic;

using Jaldalin.Utils;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Gfx.Anims.DnD;

using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using Rogue.Gfx.Anims;

namespace Rogue.Gfx.Windows
{
	/// <summary>
	/// Listens to its own input and to its buttons' input, and passes itself as the drag source
	/// when a slot drag starts. drop tells its two kinds of drag apart by comparing data.source
	/// with this window and with itemArrayAnim.
	/// </summary>
	public class InventoryWindow : ImageAnim, InputListener, DragAndDropSource, DragAndDropTarget
	{
		/// <summary>
		/// Each row is one EquipmentSlot, and getSlot, getRetinaSlot and setSlot cast between the
		/// row index and the enum, so rows must stay in enum order. Columns 0 and 1 are the
		/// top-left of the slot box in window pixels and columns 2 and 3 its width and height, used
		/// for hit testing. Columns 4 and 5 are its size in grid cells, which pick the cursor image
		/// and the retina hit box. Columns 6 and 7 place the centre-aligned ItemAnim. Example: the
		/// main-hand box spans x 47 to 181 and y 156 to 356.
		/// </summary>
		private static int[,] SLOT_COORDS = {
			{ 47, 156, 134, 200, 2, 3, -142, -246 }, // main hand
			{ 331, 156, 134, 200, 2, 3, 142, -246 }, // offhand
			{ 189, 14, 134, 134, 2, 2, 0, -421 }, // helmet
			{ 189, 232, 134, 200, 2, 3, 0, -170 }, // armour
			{ 331, 80, 68, 68, 1, 1, 109, -388}, // amulet
			{ 113, 440, 68, 68, 1, 1, -109, -28}, // ring 1
			{ 331, 440, 68, 68, 1, 1, 109, -28}, // ring 2
			{ 189, 156, 134, 68, 2, 1, 0, -312}, // spaulders
			{ 47, 364, 134, 68, 2, 1, -142, -104}, // vambraces
			{ 331, 364, 134, 68, 2, 1, 142, -104}, // gloves
			{ 189, 440, 134, 68, 2, 1, 0, -28} // boots
		};

		/// <summary>
		/// Added to the centred show position in show and handleEnterButton. On a non-retina screen
		/// 1920 pixels wide, the window ends at x = 1920 / 2 - 960 + 5 = 5.
		/// </summary>
		private static int getShowX () { return Singletons.RETINA ? 69 : 5; }
		/// <summary>
		/// Absolute x that hide slides back to. The constructor also starts the window here, so it
		/// stays parked until show is called.
		/// </summary>
		private static int getHideX () { return Singletons.RETINA ? -576 : -512; }

		private TextAnim titleText;
		private IconAnim swapButton, statsButton, sortButton;
		private ImageAnim infoTexts;
		/// <summary>
		/// One cursor image per slot shape. setSlot picks index 0 to 3 from the slot's cell size,
		/// so EQUIP_SELECT_TEXTURES must hold at least four textures.
		/// </summary>
		private ImageAnim[] cursorAnims;
		/// <summary>
		/// One sprite per SLOT_COORDS row, indexed by (int) EquipmentSlot. A sprite is hidden while
		/// a drag that started on its slot is in progress.
		/// </summary>
		private ItemAnim[] itemAnims;
		private ItemArrayAnim itemArrayAnim;
		private ImageAnim equipButtonHilite;

		/// <summary>
		/// Always changed through setMode, so that title, opacity and cursor follow.
		/// rightButtonThrow is the one exception: it writes the field directly.
		/// </summary>
		private InventoryMode mode;
		/// <summary>
		/// slot is the selected paper-doll slot, and Undefined means the backpack cursor is active.
		/// hiddenSlot remembers a slot that hideCursor cleared, so showCursor can select it again.
		/// </summary>
		private EquipmentSlot slot, hiddenSlot;

		/// <summary>
		/// Drives the slide animation. show and hide stop it and clear its mutations before adding
		/// a new one, so reversing in the middle of a slide starts from the current position.
		/// </summary>
		private Mutator mover;
		/// <summary>
		/// Set at the start of show and cleared at the start of hide, before the slide ends.
		/// handleEnterButton checks the real x position instead, so it waits for the slide to
		/// finish.
		/// </summary>
		private bool shown;
		/// <summary>
		/// Charm target for bindRing. It is only set from outside, through setThirdLeg.
		/// </summary>
		private Item thirdLeg;
		/// <summary>
		/// Last item tapped in a select mode on mobile. A second tap on the same item confirms it.
		/// </summary>
		private Item selectedItem;

		/// <summary>
		/// Starts at the hide x. The y depends on retina and screen height: a non-retina screen
		/// 1080 high gives -33, 1200 gives -93, and 1440 or more gives 33.
		/// </summary>
		public InventoryWindow () : base ("Equipment", "rogue/images/interface/inventory",
			getHideX(), Singletons.RETINA ? -87 : (screenHeight >= 1440 ? 33 : (screenHeight >= 1200 ? -93 : -33)), Align.Right)
		{
			this.setClickable(true);
			this.setZOffset(1f);
			// Starts with no mode and no selected slot. show sets the mode, and setSlot only
			// reacts when the slot differs from this value.
			this.mode = InventoryMode.Undefined;
			this.slot = EquipmentSlot.Undefined;
			this.hiddenSlot = EquipmentSlot.Undefined;

			// Background windows
			this.titleText = new TextAnim ("TitleText", 24, 10, null, FontDefines.DEFAULT_FONT, 32, Align.TopLeft);
			this.titleText.setTintColor(ColorDefines.ORANGE);
			this.addChild(this.titleText);

			// Always enabled. Its action event reaches handleInputEvent, which calls
			// toggleWeaponSet.
			this.swapButton = new IconAnim("SwapButton", "rogue/images/interface/swapButton", 50, 82, 1, 2, Align.TopLeft);
			this.swapButton.setEnabled(true);
			this.swapButton.setVisible(true);
			this.swapButton.addInputListener(this);
			this.addChild(this.swapButton);

			// The stats and sort buttons use frames 7 and 8 of the mobile button sheet. They are
			// enabled and visible only on mobile builds.
			this.statsButton = new IconAnim ("StatsButton", ImageDefines.getMobileButtons (), 18, 446, 3, 3, Align.TopLeft);
			this.statsButton.setEnabled(Singletons.MOBILE);
			this.statsButton.setVisible(Singletons.MOBILE);
			this.statsButton.setImageIndex(7, 0, 0);
			this.statsButton.addInputListener(this);
			this.addChild(this.statsButton);

			this.sortButton = new IconAnim ("SortButton", ImageDefines.getMobileButtons (), 414, 446, 3, 3, Align.TopLeft);
			this.sortButton.setEnabled(Singletons.MOBILE);
			this.sortButton.setVisible(Singletons.MOBILE);
			this.sortButton.setImageIndex(8, 0, 0);
			this.sortButton.addInputListener(this);
			this.addChild(this.sortButton);

			// Three frames, chosen in show: 2 on mobile, otherwise 1 for a custom gamepad type and
			// 0 for anything else. On console no frame is set.
			this.infoTexts = new ImageAnim ("InfoTexts", "rogue/images/interface/inventoryInfo", 24, 985, 1, 3, Align.TopLeft);
			this.addChild(this.infoTexts);

			this.cursorAnims = new ImageAnim[ImageDefines.EQUIP_SELECT_TEXTURES.Length];
			for (int i = 0; i < this.cursorAnims.Length; i++) {
				// Index 3 is built with the two size arguments swapped (2, 1 instead of 1, 2).
				// setSlot uses this cursor for slots three cells high.
				this.cursorAnims[i] = new ImageAnim("Cursor" + i, ImageDefines.EQUIP_SELECT_TEXTURES[i], 0, 0,
					i == 3 ? 2 : 1, i == 3 ? 1 : 2, Align.TopLeft);
				this.cursorAnims[i].setVisible(false);
				this.addChild(this.cursorAnims[i]);
			}

			// Items
			this.itemAnims = new ItemAnim [SLOT_COORDS.GetLength(0)];
			// Slot sprites start invisible and get their items from updateItemAnims. Their
			// positions come from columns 6 and 7 of SLOT_COORDS.
			for (int i = 0; i < itemAnims.Length; i++) {
				this.itemAnims[i] = new ItemAnim ("ItemAnim" + i, SLOT_COORDS[i,6], SLOT_COORDS[i,7], Align.Center);
				this.itemAnims[i].setVisible(false);
				this.addChild(this.itemAnims[i]);
			}

			// Backpack grid placed at (24, 516). handleInputEvent sends events inside the
			// rectangle that starts there to this grid.
			this.itemArrayAnim = new ItemArrayAnim("Backpack", 24, 516, 7, 7, Align.TopLeft);
			this.addChild(this.itemArrayAnim);

			// Starts hidden. Other code toggles it through setEquipButtonHilite.
			this.equipButtonHilite = new ImageAnim ("EquipButtonHilite", "rogue/images/interface/equipButtonHilite", -240, 0, Align.TopLeft);
			this.equipButtonHilite.setVisible(false);
			this.addChild(this.equipButtonHilite);

			// Scaling, position, etc
			this.mover = new Mutator (this);
			// Registers the window as its own listener, so pointer events on the paper doll reach
			// handleInputEvent.
			this.addInputListener(this);

			// Retina builds scale the whole window by 1.25. They also use separate paths for slot
			// hit testing and drag tolerance.
			if (Singletons.RETINA) {
				// Scaling
				this.setScale(1.25f, false);
			}
		}

		/// <summary>
		/// Copies the player's equipment into the slot sprites. Indices 0 and 1 come from the
		/// main-hand and offhand getters. Slot index i from 2 to 10 shows getEquippedItem(i + 2);
		/// for example, Ring_1 at index 5 shows equipped item 7. The helmet and armour sprites show
		/// only the equipped item, never the hood or shirt fallback that getItem returns. With
		/// onlyWeapons, only the two weapon sprites change and the backpack array is left as it is.
		/// Nothing happens before a player exists.
		/// </summary>
		public void updateItemAnims (bool onlyWeapons = false)
		{
			if (Singletons.player != null) {
				this.itemAnims[0].setItem(Singletons.player.getMainHandItem());
				this.itemAnims[1].setItem(Singletons.player.getOffhandItem());
				if (!onlyWeapons) {
					this.itemAnims[2].setItem(Singletons.player.getEquippedItem(4));
					this.itemAnims[3].setItem(Singletons.player.getEquippedItem(5));
					this.itemAnims[4].setItem(Singletons.player.getEquippedItem(6));
					this.itemAnims[5].setItem(Singletons.player.getEquippedItem(7));
					this.itemAnims[6].setItem(Singletons.player.getEquippedItem(8));
					this.itemAnims[7].setItem(Singletons.player.getEquippedItem(9));
					this.itemAnims[8].setItem(Singletons.player.getEquippedItem(10));
					this.itemAnims[9].setItem(Singletons.player.getEquippedItem(11));
					this.itemAnims[10].setItem(Singletons.player.getEquippedItem(12));
					this.itemArrayAnim.setItemArray(Singletons.player.getItemArray());
				}
			}
		}

		public bool isShown ()
		{
			return this.shown;
		}

		public InventoryMode getMode ()
		{
			return this.mode;
		}

		public EquipmentSlot getSlot ()
		{
			return this.slot;
		}

		/// <summary>
		/// Returns the item under the active cursor: the selected slot's item, or the backpack
		/// cursor item when slot is Undefined.
		/// </summary>
		public Item getItem ()
		{
			return this.getItem(this.slot);
		}

		/// <summary>
		/// Helmet and Armour fall back to the hood and shirt when nothing is equipped there, so
		/// these slots can return an item while their sprite is empty. Undefined and any slot
		/// without a case read the backpack cursor item. Singletons.player must already exist.
		/// </summary>
		private Item getItem (EquipmentSlot slot)
		{
			switch (slot) {
				case EquipmentSlot.MainHand: return Singletons.player.getMainHandItem();
				case EquipmentSlot.Offhand: return Singletons.player.getOffhandItem();
				case EquipmentSlot.Helmet: return Singletons.player.getEquippedItem(4) != null ? Singletons.player.getEquippedItem(4) : Singletons.player.getHood();
				case EquipmentSlot.Armour: return Singletons.player.getEquippedItem(5) != null ? Singletons.player.getEquippedItem(5) : Singletons.player.getShirt();
				case EquipmentSlot.Amulet: return Singletons.player.getEquippedItem(6);
				case EquipmentSlot.Ring_1: return Singletons.player.getEquippedItem(7);
				case EquipmentSlot.Ring_2: return Singletons.player.getEquippedItem(8);
				case EquipmentSlot.Spaulders: return Singletons.player.getEquippedItem(9);
				case EquipmentSlot.Vambraces: return Singletons.player.getEquippedItem(10);
				case EquipmentSlot.Gloves: return Singletons.player.getEquippedItem(11);
				case EquipmentSlot.Boots: return Singletons.player.getEquippedItem(12);
				default: return this.itemArrayAnim.getItem();
			}
		}

		/// <summary>
		/// True if the item is equipped or in the backpack. The loot window's array is not checked.
		/// </summary>
		public bool contains (Item item)
		{
			return Singletons.player.getEquipment().contains(item) || Singletons.player.getItemArray().contains(item);
		}

		public bool isEquippableMode ()
		{
			return this.isEquippableMode(this.mode);
		}

		public bool isSelectMode ()
		{
			return this.isSelectMode(this.mode);
		}

		/// <summary>
		/// Looks for a thrown weapon in the backpack first, then in the main hand, then in the
		/// offhand. As a side effect, it moves the cursor onto the first one found, so a following
		/// DeadlyThrow confirm starts on it. When nothing qualifies it returns false and leaves the
		/// cursor alone.
		/// </summary>
		public bool isDeadlyThrowPossible ()
		{
			Item item = Singletons.player.getItemArray().getFirstThrownWeapon();
			if (item != null && item is Weapon && ((Weapon) item).isThrown()) {
				this.setSlot(EquipmentSlot.Undefined);
				// A backpack item stores its grid cell in getTempX and getTempY, and the backpack
				// cursor takes that cell directly.
				this.itemArrayAnim.setCursorLocation(item.getTempX(), item.getTempY());
				return true;
			}
			item = Singletons.player.getMainHandItem();
			if (item != null && item is Weapon && ((Weapon) item).isThrown()) {
				this.setSlot(EquipmentSlot.MainHand);
				this.itemArrayAnim.hideCursor();
				return true;
			}
			item = Singletons.player.getOffhandItem();
			if (item != null && item is Weapon && ((Weapon) item).isThrown()) {
				this.setSlot(EquipmentSlot.Offhand);
				this.itemArrayAnim.hideCursor();
				return true;
			}
			return false;
		}

		public Item getThirdLeg ()
		{
			return this.thirdLeg;
		}

		/// <summary>
		/// Pushes the opacity to every descendant, so dimming in updateTitle also fades slot
		/// sprites, cursors and the backpack. setSlot and handleInputEvent treat an opacity of
		/// exactly 1 as the sign that the window is interactive.
		/// </summary>
		public override void setOpacity(float opacity) {
			base.setOpacity(opacity);
			var children = this.listChildren(true);
			for (int i = 0; i < children.Count; i++) {
				(children[i] as AnimObject).setOpacity(opacity);
			}
		}

		/// <summary>
		/// Every call goes through updateTitle, so setting the current mode again still re-applies
		/// the opacity and cursor rules.
		/// </summary>
		public void setMode (InventoryMode mode)
		{
			this.mode = mode;
			this.updateTitle();
		}

		/// <summary>
		/// Keeps the Equip/Unequip pairing. Selecting a slot in Equip mode switches to Unequip, and
		/// clearing the slot in Unequip mode switches back to Equip. Other modes are left alone.
		/// The loot tip is refreshed even when the slot did not change.
		/// </summary>
		public void setSlot (EquipmentSlot slot)
		{
			if (this.slot != slot) {
				this.slot = slot;
				// All cursor images are hidden first, so at most one is visible afterwards.
				for (int i = 0; i < this.cursorAnims.Length; i++) {
					this.cursorAnims[i].setVisible(false);
				}
				if (slot != EquipmentSlot.Undefined) {
					if (this.mode == InventoryMode.Equip) {
						this.setMode(InventoryMode.Unequip);
					}
					int x = SLOT_COORDS[(int) slot,0];
					int y = SLOT_COORDS[(int) slot,1];
					int w = SLOT_COORDS[(int) slot,4];
					int h = SLOT_COORDS[(int) slot,5];
					// Picks the cursor by cell size. Three cells high gives 3, two high gives 2,
					// two wide and one high gives 1, and 1x1 gives 0. Examples: the helmet (2x2)
					// uses 2, the spaulders (2x1) use 1, and the amulet (1x1) uses 0.
					int cursorIndex = (h == 3 ? 3 : (h == 2 ? 2 : (w == 2 ? 1 : 0)));
					this.cursorAnims[cursorIndex].setPosition(x, y);
					// While the window is dimmed, the cursor stays hidden but the slot is still
					// recorded.
					if (this.getOpacity() == 1f) {
						this.cursorAnims[cursorIndex].setVisible(true);
					}
				} else if (this.mode == InventoryMode.Unequip) {
					this.setMode(InventoryMode.Equip);
				}
			}
			// Runs on every call, so the loot tip always describes getItem() after a selection
			// change or a repeat of the same slot.
			Singletons.lootTipWindow.setItem(this.getItem());
		}

		public void setCursorLocation(int x, int y)
		{
			this.itemArrayAnim.setCursorLocation(x, y);
		}

		/// <summary>
		/// Moves the backpack cursor to the cell stored on the item. Null items and items the
		/// backpack does not hold are ignored.
		/// </summary>
		public void setCursorLocation(Item item)
		{
			if (item != null && this.itemArrayAnim.contains(item)) {
				this.itemArrayAnim.setCursorLocation(item.getTempX(), item.getTempY());
			}
		}

		/// <summary>
		/// Restores the slot remembered by hideCursor and forgets it. The backpack cursor is shown
		/// only when no slot was remembered.
		/// </summary>
		public void showCursor ()
		{
			if (this.hiddenSlot != EquipmentSlot.Undefined) {
				this.setSlot(this.hiddenSlot);
				this.hiddenSlot = EquipmentSlot.Undefined;
			} else {
				this.itemArrayAnim.showCursor();
			}
		}

		/// <summary>
		/// A selected slot is parked in hiddenSlot and cleared; through setSlot, this also turns
		/// Unequip back into Equip. With no slot selected, the backpack cursor is hidden instead. A
		/// second call finds slot Undefined and leaves hiddenSlot unchanged.
		/// </summary>
		public void hideCursor ()
		{
			if (this.slot != EquipmentSlot.Undefined) {
				this.hiddenSlot = this.slot;
				this.setSlot(EquipmentSlot.Undefined);
			} else {
				this.itemArrayAnim.hideCursor();
			}
		}

		public void setThirdLeg (Item thirdLeg)
		{
			this.thirdLeg = thirdLeg;
		}

		/// <summary>
		/// Sets the title text for the mode; Undefined and modes without a case keep the old text.
		/// It then applies the dimming rule. Buy, Craft, SelectEnch, Fetch and BagFetch fade the
		/// window to 40% and hide the cursor. All other modes restore full opacity, and Sell,
		/// Store, Stash and BagStash also show the cursor again. Several modes share a title: Buy
		/// uses Sell, and Craft, Fetch, Stash and the bag modes use Store.
		/// </summary>
		public void updateTitle ()
		{
			switch (this.mode) {
				case InventoryMode.Equip: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Equip:")); break;
				case InventoryMode.Unequip: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Unequip:")); break;
				// The Drop title reads Discard once the player has completed the in-town game
				// event.
				case InventoryMode.Drop: this.titleText.setText(Singletons.player.isCompleted(Player.GameEvent.IS_IN_TOWN) ?
					Localization.getString (StrCat.InventoryWindow, "Discard:") : Localization.getString (StrCat.InventoryWindow, "Drop:")); break;
				case InventoryMode.Throw: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Throw:")); break;
				case InventoryMode.Sell: case InventoryMode.Buy: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Sell:")); break;
				case InventoryMode.Repair: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Repair:")); break;
				case InventoryMode.Identify: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Identify:")); break;
				case InventoryMode.Enchant: case InventoryMode.SelectEnch: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Enchant:")); break;
				case InventoryMode.Craft: case InventoryMode.Store: case InventoryMode.Fetch: case InventoryMode.Stash:
					case InventoryMode.BagFetch: case InventoryMode.BagStash: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Store:")); break;
				case InventoryMode.Select: case InventoryMode.DeadlyThrow: case InventoryMode.CopyPotion: case InventoryMode.CopyScroll:
					this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Select:")); break;
				case InventoryMode.BindRing: this.titleText.setText(Localization.getString (StrCat.InventoryWindow, "Bind ring:")); break;
			}
			// This list must match the modes that handleInputEvent flips back to this window's own
			// mode on hover or release. Otherwise the window can stay dimmed.
			if (this.mode == InventoryMode.Buy || this.mode == InventoryMode.Craft || this.mode == InventoryMode.SelectEnch || this.mode == InventoryMode.Fetch || this.mode == InventoryMode.BagFetch) {
				this.setOpacity(0.40f);
				this.hideCursor();
			} else {
				this.setOpacity(1f);
				if (this.mode == InventoryMode.Sell || this.mode == InventoryMode.Store
					|| this.mode == InventoryMode.Stash || this.mode == InventoryMode.BagStash) {
					this.showCursor();
				}
			}
			Singletons.lootWindow.updateTitle();
		}

		/// <summary>
		/// Slides the window in and takes over the screen layout. The sprites are refreshed before
		/// setMode, whose updateTitle may dim the window or hide the cursor. It also opens the loot
		/// tip, hides the function bar and moves the status texts.
		/// </summary>
		public void show (InventoryMode mode)
		{
			this.shown = true;
			this.mover.stop();
			this.mover.clearMutations();
			// The target x is screenWidth / 2 - 960 + getShowX(). handleEnterButton compares
			// against the same expression, so the two must change together.
			this.mover.addMutation(new Mutation (150, this.getPosition(), new Position (screenWidth / 2 - 960 + InventoryWindow.getShowX(), this.getY()), Mutation.Movement.Linear));
			this.mover.start();

			Singletons.spellbookWindow.updateMobileButtons();

			if (Singletons.MOBILE) {
				this.infoTexts.setImageIndex(2, 0, 0);
			} else if (!Singletons.CONSOLE) {
				this.infoTexts.setImageIndex(gfx.getGamepadType () == GamepadType.Custom ? 1 : 0, 0, 0);
			}

			SoundDefines.playSound(Sound.ShowWindow);

			this.updateItemAnims();

			this.setMode(mode);
			// A slot still selected from the previous opening refreshes the loot tip with its
			// current item.
			if (this.slot != EquipmentSlot.Undefined) {
				Singletons.lootTipWindow.setItem(this.getItem());
			}
			if (!Singletons.lootTipWindow.isShown()) {
				Singletons.lootTipWindow.show();
			}

			if (Singletons.functionBarAnim.isShown()) {
				Singletons.functionBarAnim.hide();
			}
			Singletons.statusBarAnim.moveStatusTexts(true);

			// The offhand tutorial comes first, and the mouse tutorial appears only after it is
			// completed. Both appear only when the window opens in Equip mode.
			if (!Achievements.isCompleted(Tutorial.OFFHAND_EQUIP) && mode == InventoryMode.Equip) {
				Singletons.dialogueWindow.showTutorial(Tutorial.OFFHAND_EQUIP);
			} else if (!Achievements.isCompleted(Tutorial.MOUSE_EQUIP) && mode == InventoryMode.Equip) {
				Singletons.dialogueWindow.showTutorial(Tutorial.MOUSE_EQUIP);
			}
		}

		/// <summary>
		/// Guarded by shown, so repeated calls don't replay the sound, reset the mode or save
		/// again. The loot window is hidden if it is shown; otherwise only the loot tip is hidden.
		/// The function bar comes back unless the town window is open.
		/// </summary>
		public void hide ()
		{
			if (this.shown) {
				this.shown = false;
				this.mover.stop();
				this.mover.clearMutations();
				this.mover.addMutation(new Mutation (150, this.getPosition(), new Position (InventoryWindow.getHideX(), this.getY()), Mutation.Movement.Linear));
				this.mover.start();
				Actions.clearDiscardedItem();
				Singletons.spellbookWindow.updateMobileButtons();
				SoundDefines.playSound(Sound.HideWindow);

				// Mode Undefined runs updateTitle, which restores full opacity before the window
				// is next shown.
				this.setMode(InventoryMode.Undefined);

				if (Singletons.lootWindow.isShown()) {
					Singletons.lootWindow.hide();
				} else {
					Singletons.lootTipWindow.hide();
				}
				if (!Singletons.townWindow.isShown() && !Singletons.functionBarAnim.isShown()) {
					Singletons.functionBarAnim.show();
				}
				Singletons.statusBarAnim.moveStatusTexts(false);

				ToolTipAnim.defaultToolTip.setVisible(false);

				// sellItem, stashItem and stashItemToBag set this flag. Closing the window then
				// triggers a single hero save and clears it.
				if (Singletons.itemsChanged) {
					Singletons.itemsChanged = false;
					Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
				}
			}
		}

		/// <summary>
		/// Decides between opening, closing and switching mode for a request for the given mode.
		/// Branches in order: (1) on the game screen, a request for a mode numbered below 5 while
		/// the current mode is above 5 closes the window; these are numeric comparisons, so the
		/// InventoryMode order matters. (2) A repeated Equip request in Equip or Unequip closes it.
		/// (3) An Equip request with a slot selected becomes Unequip. (4) While shown, a different
		/// nonzero mode switches mode. (5) Otherwise the request toggles visibility.
		/// </summary>
		public void toggleShown (InventoryMode mode)
		{
			if (Singletons.gameScreen.isVisible() && (int) this.mode > 5 && (int) mode < 5) {
				this.hide();
			} else if (this.shown && mode == InventoryMode.Equip && (this.mode == InventoryMode.Equip || this.mode == InventoryMode.Unequip)) {
				// Double toggle
				this.hide();
			} else if (mode == InventoryMode.Equip && this.slot != EquipmentSlot.Undefined) {
				if (this.shown) {
					if (this.mode == InventoryMode.Drop || this.mode == InventoryMode.Throw) {
						gfx.playSound(ImageAnim.CLICK_SOUND);
					}
					this.setMode(InventoryMode.Unequip);
				} else {
					this.show(InventoryMode.Unequip);
				}
			} else if (this.shown && mode != this.mode && (int) mode != 0) {
				if (mode == InventoryMode.Equip || mode == InventoryMode.Drop || mode == InventoryMode.Throw) {
					gfx.playSound(ImageAnim.CLICK_SOUND);
				}
				this.setMode(mode);
			} else if (this.shown) {
				this.hide();
			} else {
				this.show(mode);
			}
		}

		public void setEquipButtonHilite (bool visible)
		{
			this.equipButtonHilite.setVisible(visible);
		}

		/// <summary>
		/// Delegates to the backpack array and passes lostItems through unchanged.
		/// </summary>
		public bool sortItems (List<Item> lostItems = null)
		{
			return this.itemArrayAnim.sortItems(lostItems);
		}

		/// <summary>
		/// Directional navigation for keyboard or gamepad. With no slot selected, the backpack
		/// cursor moves, or with Ctrl held the item under it is nudged by (dx, dy). With a slot
		/// selected, only the signs of dx and dy count: each slot maps a direction to a neighbour
		/// in the paper-doll layout. Directions without a case keep the selection; for example,
		/// left from MainHand does nothing.
		/// </summary>
		public void moveCursor (int dx, int dy)
		{
			if (this.slot == EquipmentSlot.Undefined) {
				if (gfx.ctrlPressed()) {
					this.itemArrayAnim.nudgeItem(this.itemArrayAnim.getItem(), dx, dy);
				} else {
					this.itemArrayAnim.moveCursor(dx, dy);
				}
			} else {
				switch (this.slot) {
					case EquipmentSlot.MainHand:
						if (dx > 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Helmet);
						} else if (dx > 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Spaulders);
						} else if (dx > 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Armour);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Vambraces);
						}
						break;
					case EquipmentSlot.Offhand:
						if (dx < 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Helmet);
						} else if (dx < 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Spaulders);
						} else if (dx < 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Armour);
						} else if (dx == 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Amulet);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Gloves);
						}
						break;
					case EquipmentSlot.Helmet:
						if (dx < 0 && dy > 0) {
							this.setSlot(EquipmentSlot.MainHand);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Spaulders);
						} else if (dx > 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Amulet);
						} else if (dx > 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Offhand);
						}
						break;
					case EquipmentSlot.Armour:
						if (dx < 0 && dy < 0) {
							this.setSlot(EquipmentSlot.MainHand);
						} else if (dx > 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Offhand);
						} else if (dx == 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Spaulders);
						} else if (dx < 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Vambraces);
						} else if (dx > 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Gloves);
						} else if (dx < 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Ring_1);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Boots);
						} else if (dx > 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Ring_2);
						}
						break;
					case EquipmentSlot.Amulet:
						// The amulet uses dy <= 0, so both left and up-left reach the helmet.
						if (dx < 0 && dy <= 0) {
							this.setSlot(EquipmentSlot.Helmet);
						} else if (dx < 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Spaulders);
						} else if (dx >= 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Offhand);
						}
						break;
					case EquipmentSlot.Ring_1:
						if (dx <= 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Vambraces);
						} else if (dx > 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Armour);
						} else if (dx > 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Boots);
						} else if (dx <= 0 && dy > 0) {
							// Moving down from the lowest slots leaves the paper doll. The slot is
							// cleared (Unequip becomes Equip) and the backpack cursor lands in row
							// 0: Ring_1 leads to column 1 or 2, Ring_2 to 4 or 5, and Boots to 2,
							// 3 or 4.
							this.setSlot(EquipmentSlot.Undefined);
							this.itemArrayAnim.setCursorLocation(1, 0);
						} else if (dx > 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Undefined);
							this.itemArrayAnim.setCursorLocation(2, 0);
						}
						break;
					case EquipmentSlot.Ring_2:
						if (dx >= 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Gloves);
						} else if (dx < 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Armour);
						} else if (dx < 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Boots);
						} else if (dx < 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Undefined);
							this.itemArrayAnim.setCursorLocation(4, 0);
						} else if (dx >= 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Undefined);
							this.itemArrayAnim.setCursorLocation(5, 0);
						}
						break;
					case EquipmentSlot.Spaulders:
						if (dx == 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Helmet);
						} else if (dx > 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Amulet);
						} else if (dx < 0 && dy >= 0) {
							this.setSlot(EquipmentSlot.MainHand);
						} else if (dx > 0 && dy >= 0) {
							this.setSlot(EquipmentSlot.Offhand);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Armour);
						}
						break;
					case EquipmentSlot.Vambraces:
						if (dx == 0 && dy < 0) {
							this.setSlot(EquipmentSlot.MainHand);
						} else if (dx > 0 && dy <= 0) {
							this.setSlot(EquipmentSlot.Armour);
						} else if (dx > 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Boots);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Ring_1);
						}
						break;
					case EquipmentSlot.Gloves:
						if (dx == 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Offhand);
						} else if (dx < 0 && dy <= 0) {
							this.setSlot(EquipmentSlot.Armour);
						} else if (dx < 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Boots);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Ring_2);
						}
						break;
					case EquipmentSlot.Boots:
						if (dx < 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Vambraces);
						} if (dx == 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Armour);
						} else if (dx > 0 && dy < 0) {
							this.setSlot(EquipmentSlot.Gloves);
						} else if (dx < 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Ring_1);
						} else if (dx > 0 && dy == 0) {
							this.setSlot(EquipmentSlot.Ring_2);
						} else if (dx < 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Undefined);
							this.itemArrayAnim.setCursorLocation(2, 0);
						} else if (dx == 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Undefined);
							this.itemArrayAnim.setCursorLocation(3, 0);
						} else if (dx > 0 && dy > 0) {
							this.setSlot(EquipmentSlot.Undefined);
							this.itemArrayAnim.setCursorLocation(4, 0);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Modes in which a slot item can be dragged and a drop can equip into a slot. SelectEnch,
		/// BaseModes and Undefined are in neither this list nor the select list.
		/// </summary>
		private bool isEquippableMode (InventoryMode mode)
		{
			return mode == InventoryMode.Equip || mode == InventoryMode.Unequip || mode == InventoryMode.Drop
				|| mode == InventoryMode.Throw || mode == InventoryMode.Buy || mode == InventoryMode.Sell
				|| mode == InventoryMode.Repair || mode == InventoryMode.Identify || mode == InventoryMode.Enchant
				|| mode == InventoryMode.Craft || mode == InventoryMode.Store || mode == InventoryMode.Fetch
				|| mode == InventoryMode.Stash || mode == InventoryMode.BagFetch || mode == InventoryMode.BagStash;
		}

		/// <summary>
		/// In these modes, a pointer release confirms the current item through handleEnterButton.
		/// </summary>
		private bool isSelectMode (InventoryMode mode)
		{
			return mode == InventoryMode.Select || mode == InventoryMode.DeadlyThrow
				|| mode == InventoryMode.BindRing || mode == InventoryMode.CopyPotion
				|| mode == InventoryMode.CopyScroll;
		}

		/// <summary>
		/// Hit test in unscaled window coordinates against the SLOT_COORDS boxes, with inclusive
		/// edges; the first matching row wins. Example: (100, 200) lies inside the main-hand box (x
		/// 47 to 181, y 156 to 356) and returns MainHand. A point outside every box returns
		/// Undefined.
		/// </summary>
		private EquipmentSlot getSlot (int x, int y)
		{
			for (int i = 0; i < SLOT_COORDS.GetLength(0); i++) {
				if (x >= SLOT_COORDS[i,0] && x <= SLOT_COORDS[i,0] + SLOT_COORDS[i,2] &&
					y >= SLOT_COORDS[i,1] && y <= SLOT_COORDS[i,1] + SLOT_COORDS[i,3]) {
					return (EquipmentSlot) i;
				}
			}
			return EquipmentSlot.Undefined;
		}

		/// <summary>
		/// Retina hit test in screen pixels around each slot sprite's centre. Horizontally,
		/// two-cell slots span centre - 85 to centre + 83 and one-cell slots span centre - 43 to
		/// centre + 42. Vertically, the box starts 128, 85 or 43 pixels above the centre for three,
		/// two or one cells. Example: an amulet sprite centred at (1000, 300) accepts x 957 to 1042
		/// and y 257 to 342. The first match in row order wins.
		/// </summary>
		private EquipmentSlot getRetinaSlot (int x, int y)
		{
			for (int i = 0; i < SLOT_COORDS.GetLength(0); i++) {
				int ex = gfx.getPixels (this.itemAnims[i].getGameObject().transform.position.x);
				int ey = gfx.getPixels (this.itemAnims[i].getGameObject().transform.position.y);

				int ox = SLOT_COORDS[i,4] == 2 ? ex - 85 : ex - 43;
				int oy = SLOT_COORDS[i,5] == 3 ? ey - 128 : (SLOT_COORDS[i,5] == 2 ? ey - 85 : ey - 43);
				int mx = SLOT_COORDS[i,4] == 2 ? ox + 168 : ox + 85;
				int my = SLOT_COORDS[i,5] == 3 ? oy + 250 : (SLOT_COORDS[i,5] == 2 ? oy + 168 : oy + 85);
				if (x >= ox && x <= mx && y >= oy && y <= my) {
					return (EquipmentSlot) i;
				}
			}
			return EquipmentSlot.Undefined;
		}

		/// <summary>
		/// Finds the slot sprite showing this exact item, compared by reference. Returns null for a
		/// null item or for an item that is not equipped, such as one dragged from the backpack.
		/// </summary>
		private ItemAnim findItemAnim (Item item)
		{
			if (item != null) {
				for (int i = 0; i < this.itemAnims.Length; i++) {
					if (this.itemAnims[i].getItem() == item) {
						return this.itemAnims[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Tests the centre of the dragged sprite. On retina, its world position is converted to
		/// pixels and passed to getRetinaSlot. Otherwise its top-left relative to this window plus
		/// half its size goes to getSlot. Example: a 68x68 sprite whose top-left is at (100, 150)
		/// inside the window tests the point (134, 184).
		/// </summary>
		private EquipmentSlot getDragAndDropSlot (DragAndDropData data)
		{
			if (Singletons.RETINA) {
				int screenX = gfx.getPixels (data.anim.getGameObject().transform.position.x);
				int screenY = gfx.getPixels (data.anim.getGameObject().transform.position.y);
				return this.getRetinaSlot(screenX, screenY);
			} else {
				int screenX = data.anim.getScreenX() - this.getScreenX() + data.anim.getWidth() / 2;
				int screenY = data.anim.getScreenY() - this.getScreenY() + data.anim.getHeight() / 2;
				return this.getSlot(screenX, screenY);
			}
		}

		/// <summary>
		/// Handles a slot drag that drop did not accept. When the drag started, handleInputEvent
		/// hid the slot sprite, so every path that keeps the item equipped must call
		/// setVisible(true) again.
		/// </summary>
		public void cancelDrag (DragAndDropData data)
		{
			Debugger.debug("InventoryWindow.cancelDrag (src=" + data.source + ", trg=" + data.target + ")");
			if (data.anim is ItemAnim) {
				if (Singletons.gameScreen.isVisible()) {
					gfx.requestFocus(Singletons.gameScreen.getFocusTarget());
				}
				ItemAnim anim = this.findItemAnim((data.anim as ItemAnim).getItem());
				// reorder means the drag ended on the array named LootWindow. Because | binds
				// tighter than &&, the mode action runs when this window is the source and the
				// target is either missing or that loot array.
				bool reorder = data.target is ItemArrayAnim && (data.target as ItemArrayAnim).getName().CompareTo("LootWindow") == 0;
				if (data.source == this && data.target == null | reorder) {
					// Dropping outside the window drops the item in Unequip, Drop and Throw modes.
					// In Sell mode, an empty target drops the item and the loot array sells it.
					if (this.mode == InventoryMode.Unequip || this.mode == InventoryMode.Drop || this.mode == InventoryMode.Throw) {
						if (!this.dropItem(anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.Sell) {
						if (data.target == null) {
							if (!this.dropItem(anim.getItem())) {
								anim.setVisible(true);
							}
						} else if (!this.sellItem(anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.Store) {
						if (!this.storeItem (anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.Repair) {
						if (!this.donateItem (anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.Stash || this.mode == InventoryMode.BagStash) {
						if (data.target == null) {
							if (!this.dropItem(anim.getItem())) {
								anim.setVisible(true);
							}
						} else {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You have to unequip the item before stashing it."));
							SoundDefines.playSound(Sound.CantUse);
							anim.setVisible(true);
						}
					} else {
						anim.setVisible(true);
					}
				} else if (anim != null) {
					anim.setVisible(true);
				}
			}
		}

		/// <summary>
		/// Only logs. Accepted drops are handled entirely in drop.
		/// </summary>
		public void finishDrag (DragAndDropData data)
		{
			Debugger.debug("InventoryWindow.finishDrag (src=" + data.source + ", trg=" + data.target + ")");
		}

		/// <summary>
		/// A right-click on a dragged slot item runs the mode's trade action at once: sell, store
		/// (a coin stores every coin stack), donate, stash or bag stash. In any other mode the
		/// sprite is restored and the item goes to throwItem. throwItem does nothing in town or for
		/// the shirt and hood.
		/// </summary>
		public void rightClick (DragAndDropData data)
		{
			Debugger.debug("InventoryWindow.rightClick");
			if (data.anim is ItemAnim) {
				ItemAnim anim = this.findItemAnim((data.anim as ItemAnim).getItem());
				if (anim != null) {
					if (this.mode == InventoryMode.Sell) {
						if (!this.sellItem(anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.Store) {
						// The sprite is restored before storeAllCoins, which keeps storing coin
						// stacks until one fails.
						if (anim.getItem() is Coin) {
							anim.setVisible(true);
							this.storeAllCoins();
						} else if (!this.storeItem (anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.Repair) {
						if (!this.donateItem (anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.Stash) {
						if (!this.stashItem(anim.getItem())) {
							anim.setVisible(true);
						}
					} else if (this.mode == InventoryMode.BagStash) {
						if (!this.stashItemToBag(anim.getItem())) {
							anim.setVisible(true);
						}
					} else {
						anim.setVisible(true);
						this.throwItem(anim.getItem());
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the item ends up where it was dropped. Two sources are handled: a
		/// slot sprite (data.source == this) and this window's backpack array. Any other source, or
		/// a dragged object that is not an ItemAnim, returns false.
		/// </summary>
		public bool drop (DragAndDropData data)
		{
			Debugger.debug("InventoryWindow.drop (src=" + data.source + ", trg=" + data.target + ")");
			if (data.anim is ItemAnim) {
				if (Singletons.gameScreen.isVisible()) {
					gfx.requestFocus(Singletons.gameScreen.getFocusTarget());
				}
				if (data.source == this) {
					ItemAnim anim = this.findItemAnim((data.anim as ItemAnim).getItem());
					if (anim != null) {
						// A drag that ends where it started counts as a click and runs
						// handleEnterButton. The tolerance is 2 pixels on retina and 1 otherwise.
						// The exception is a mobile drag begun by the touch that selected the slot
						// (data.firstTouch).
						if (DragAndDropLayer.positionsMatch(anim, data.anim, Singletons.RETINA ? 2 : 1)) {
							if (!Singletons.MOBILE || !data.firstTouch) {
								this.handleEnterButton();
							}
						} else if (this.isEquippableMode(this.mode)) {
							EquipmentSlot slot = this.getDragAndDropSlot(data);
							Item item = (data.anim as ItemAnim).getItem();
							if (item is Weapon) {
								// Dropping the offhand weapon on the main hand, or the reverse,
								// swaps the two through swapWeapons. Two-handed weapons may not go
								// to the offhand. A weapon dropped on any other slot falls through
								// to false.
								if (slot == EquipmentSlot.MainHand && this.getItem(EquipmentSlot.Offhand) == item) {
									if (Singletons.player.getEquipment().swapWeapons()) {
										SoundDefines.playSound(Sound.EquipItem, Singletons.player);
										this.setSlot(EquipmentSlot.MainHand);
										this.updateItemAnims();
										return true;
									} else {
										return false;
									}
								} else if (slot == EquipmentSlot.Offhand && this.getItem(EquipmentSlot.MainHand) == item) {
									if (((Weapon) item).isTwoHanded()) {
										Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't wield that in the offhand."));
										SoundDefines.playSound(Sound.CantUse);
										return false;
									} else if (Singletons.player.getEquipment().swapWeapons()) {
										SoundDefines.playSound(Sound.EquipItem, Singletons.player);
										this.setSlot(EquipmentSlot.Offhand);
										this.updateItemAnims();
										return true;
									} else {
										return false;
									}
								}
							} else if (item is Ring) {
								// Rings swap between the two ring slots (equipped items 7 and 8).
								// When swapRings fails, the log says the ring is bound.
								if (slot == EquipmentSlot.Ring_1 && Singletons.player.getEquippedItem(8) == item) {
									if (Singletons.player.getEquipment().swapRings()) {
										SoundDefines.playSound(Sound.EquipItem, Singletons.player);
										this.setSlot(EquipmentSlot.Ring_1);
										this.updateItemAnims();
										return true;
									} else {
										Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't swap that, it's magically bound to you!"));
										SoundDefines.playSound(Sound.CantUse);
										return false;
									}
								} else if (slot == EquipmentSlot.Ring_2 && Singletons.player.getEquippedItem(7) == item) {
									if (Singletons.player.getEquipment().swapRings()) {
										SoundDefines.playSound(Sound.EquipItem, Singletons.player);
										this.setSlot(EquipmentSlot.Ring_2);
										this.updateItemAnims();
										return true;
									} else {
										Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't swap that, it's magically bound to you!"));
										SoundDefines.playSound(Sound.CantUse);
										return false;
									}
								}
							}
						}
					}
				} else if (data.source == this.itemArrayAnim) {
					// A backpack item is equipped when it lands on a slot in an equippable mode
					// and the town rule allows it; Offhand and Ring_2 ask for the offhand variant.
					// The slot is selected and the backpack cursor hidden whatever equipItem did.
					// The return value checks whether the slot now actually holds the item.
					Item item = (data.anim as ItemAnim).getItem();
					EquipmentSlot slot = this.getDragAndDropSlot(data);
					if (slot != EquipmentSlot.Undefined && this.isEquippableMode(this.mode) && this.canBeEquippedInTown(item)) {
						this.equipItem(item, slot == EquipmentSlot.Offhand || slot == EquipmentSlot.Ring_2);
						this.setSlot(slot);
						this.itemArrayAnim.hideCursor();
						return this.getItem(slot) == item;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Confirms the current item for the current mode. It acts only when the window sits
		/// exactly at its shown x, so presses during the slide in or out are ignored. It also needs
		/// getItem() to return an item.
		/// </summary>
		public void handleEnterButton ()
		{
			if (this.getX () == (screenWidth / 2 - 960 + InventoryWindow.getShowX())) {
				Item item = this.getItem();
				if (item != null) {
					switch (this.mode) {
						// BaseModes and the dimmed modes do nothing here.
						case InventoryMode.BaseModes: case InventoryMode.Buy: case InventoryMode.Craft: case InventoryMode.SelectEnch: case InventoryMode.Fetch: case InventoryMode.BagFetch:
							// do nothing
							break;
						// In Equip mode, Ctrl drops and wieldable or wearable items are equipped,
						// with Shift choosing the offhand. Outside town, throwable non-consumables
						// are thrown and everything else is used. In town, only the tool named
						// Soulhunter's Bag can be used.
						case InventoryMode.Equip:
							if (gfx.ctrlPressed()) {
								this.dropItem(item);
							} else if (item.isWieldable() || item.isWearable()) {
								this.equipItem(item, gfx.shiftPressed());
							} else if (!Singletons.townWindow.isShown()) {
								if (!(item is Consumable) && item.isThrowable()) {
									this.throwItem(item);
								} else {
									this.useItem(item);
								}
							} else if (item is Tool && item.getName().CompareTo("Soulhunter's Bag") == 0) {
								this.useItem(item);
							}
							break;
						case InventoryMode.Unequip:
							if (gfx.ctrlPressed()) {
								this.dropItem(item);
							} else {
								this.unequipItem(item);
							}
							break;
						case InventoryMode.Drop:
							this.dropItem(item);
							break;
						case InventoryMode.Throw:
							if (gfx.ctrlPressed()) {
								this.dropItem(item);
							} else {
								this.throwItem(item);
							}
							break;
						// The trade modes share one pattern: plain Enter equips or unequips
						// through equipOrUnequipItem, and Ctrl performs the trade. Repair differs:
						// Ctrl donates and plain Enter repairs.
						case InventoryMode.Sell:
							if (gfx.ctrlPressed()) {
								this.sellItem(item);
							} else {
								this.equipOrUnequipItem();
							}
							break;
						case InventoryMode.Repair:
							if (gfx.ctrlPressed()) {
								this.donateItem(item);
							} else {
								this.repairItem(item);
							}
							break;
						case InventoryMode.Identify:
							this.identifyItem(item);
							break;
						case InventoryMode.Enchant:
							this.enchantItem(item);
							break;
						case InventoryMode.Store:
							if (gfx.ctrlPressed()) {
								// With Ctrl held, a coin stores every coin stack rather than just
								// this one.
								if (item is Coin) {
									this.storeAllCoins();
								} else {
									this.storeItem(item);
								}
							} else {
								this.equipOrUnequipItem();
							}
							break;
						case InventoryMode.Stash:
							if (gfx.ctrlPressed()) {
								this.stashItem(item);
							} else {
								this.equipOrUnequipItem();
							}
							break;
						case InventoryMode.BagStash:
							if (gfx.ctrlPressed()) {
								this.stashItemToBag(item);
							} else {
								this.equipOrUnequipItem();
							}
							break;
						// Select, BindRing and the copy modes close the window after acting.
						// DeadlyThrow leaves that to deadlyThrow, which hides only when the throw
						// can go ahead.
						case InventoryMode.Select:
							Singletons.spellbookWindow.castSpellOrItemAtItem(item);
							this.hide();
							break;
						case InventoryMode.DeadlyThrow:
							this.deadlyThrow(item);
							break;
						case InventoryMode.BindRing:
							this.bindRing(item);
							this.hide();
							break;
						case InventoryMode.CopyPotion:
							this.copyPotion(item);
							this.hide();
							break;
						case InventoryMode.CopyScroll:
							this.copyScroll(item);
							this.hide();
							break;
					}
				}
			}
		}

		/// <summary>
		/// With no slot selected, equips or uses the backpack item; otherwise unequips the slot
		/// item. Unlike the Equip branch of handleEnterButton, nothing at all is used while the
		/// town window is shown.
		/// </summary>
		private void equipOrUnequipItem ()
		{
			Item item = this.getItem();
			if (item != null) {
				if (this.slot == EquipmentSlot.Undefined) {
					if (item.isWieldable() || item.isWearable()) {
						this.equipItem(item, gfx.shiftPressed());
					} else if (!Singletons.townWindow.isShown()) {
						if (!(item is Consumable) && item.isThrowable()) {
							this.throwItem(item);
						} else {
							this.useItem(item);
						}
					}
				} else {
					this.unequipItem(item);
				}
			}
		}

		/// <summary>
		/// Button action events are handled first. All other events are ignored while the default
		/// dialog or the dialogue window is visible.
		/// </summary>
		public void handleInputEvent (InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT) {
				if (e.getSource () == this.swapButton) {
					// The default click is muted; toggleWeaponSet plays the swap sound instead.
					e.setSoundMuted(true);
					this.toggleWeaponSet();
				} else if (e.getSource() == this.statsButton) {
					if (ToolTipAnim.defaultToolTip.isVisible()) {
						ToolTipAnim.defaultToolTip.setVisible(false);
					} else {
						Singletons.gameScreen.handlePrimaryUseButton();
					}
				} else if (e.getSource() == this.sortButton) {
					e.setSoundMuted(true);
					Singletons.gameScreen.handleSortButton();
				}
			} else if (!DialogAnim.defaultDialog.isVisible () && !Singletons.dialogueWindow.isVisible()) {
				int x = e.getX();
				int y = e.getY();
				// The rectangle from (24, 516) to (487, 979) belongs to the backpack grid. Events
				// there clear any selected slot and go to the backpack, but only at full opacity
				// and, on mobile, only for a left press.
				if (x >= 24 && x < 488 && y >= 516 && y < 980) {
					if (this.getOpacity() == 1f && (!Singletons.MOBILE || (e.getID() == InputEvent.MOUSE_PRESSED && e.getButton() == InputEvent.LEFT_BUTTON))) {
						this.setSlot(EquipmentSlot.Undefined);
						this.itemArrayAnim.handleInputEvent(e);
					}
				} else if (this.getOpacity() == 1f) {
					// Outside the backpack, at full opacity, the paper doll is hit-tested with
					// getSlot. first records that this event selected the slot on mobile, and it
					// is passed on to the drag layer.
					bool first = false;
					EquipmentSlot slot = this.getSlot(x, y);
					if (slot != EquipmentSlot.Undefined) {
						if (slot != this.slot) {
							if (Singletons.MOBILE) {
								if (e.getID() == InputEvent.MOUSE_PRESSED && e.getButton() == InputEvent.LEFT_BUTTON) {
									first = true;
									Singletons.lootWindow.hideCursor();
									this.itemArrayAnim.hideCursor();
									this.setSlot(slot);
								}
							} else {
								this.itemArrayAnim.hideCursor();
								this.setSlot(slot);
							}
						}
						// A left press on a filled slot in an equippable mode starts a drag. The
						// shared dndItem takes the slot's item and position, and the slot sprite
						// hides until drop or cancelDrag shows it again. An empty helmet or armour
						// slot instead confirms the hood or shirt fallback through
						// handleEnterButton.
						if (e.getButton() == InputEvent.LEFT_BUTTON && this.isEquippableMode(this.mode) && e.getID() == InputEvent.MOUSE_PRESSED) {
							ItemAnim anim = this.itemAnims[(int) slot];
							if (anim != null && anim.isVisible()) {
								// Slot sprites are centre-aligned at SLOT_COORDS offsets from the
								// window centre. Adding half the window size minus half the sprite
								// size to getX/getY gives the sprite's top-left, so subtracting
								// both from the press point gives the grab offset.
								int centerWidth = this.getWidth() / 2 - anim.getWidth() / 2;
								int centerHeight = this.getHeight() / 2 - anim.getHeight() / 2;
								Singletons.dndItem.setItem(anim.getItem());
								Singletons.dndItem.getGameObject().transform.position = anim.getGameObject().transform.position;
								Singletons.dndLayer.drag(this, Singletons.dndItem,
									x - anim.getX() - centerWidth, y - anim.getY() - centerHeight, first);
								anim.setVisible(false);
							} else if (slot == EquipmentSlot.Helmet || slot == EquipmentSlot.Armour) {
								this.handleEnterButton();
							}
						}
					}
				}
				// On mobile, a left release on a dimmed Buy, Craft, Fetch or BagFetch window
				// switches to Sell, Store, Stash or BagStash, as hovering does on desktop. In
				// select modes, mobile needs two taps on the same item, while desktop confirms on
				// the first release.
				if (e.getID() == InputEvent.MOUSE_RELEASED) {
					if (e.getButton() == InputEvent.LEFT_BUTTON) {
						if (Singletons.MOBILE) {
							if (this.mode == InventoryMode.Buy) {
								this.setMode(InventoryMode.Sell);
								Singletons.lootTipWindow.setItem(this.getItem());
							} else if (this.mode == InventoryMode.Craft) {
								this.setMode(InventoryMode.Store);
								Singletons.lootTipWindow.setItem(this.getItem());
							} else if (this.mode == InventoryMode.Fetch) {
								this.setMode(InventoryMode.Stash);
								Singletons.lootTipWindow.setItem(this.getItem());
							} else if (this.mode == InventoryMode.BagFetch) {
								this.setMode(InventoryMode.BagStash);
								Singletons.lootTipWindow.setItem(this.getItem());
							} else if (this.isSelectMode(this.mode)) {
								if (this.selectedItem != null && this.selectedItem == this.getItem()) {
									this.handleEnterButton();
								} else {
									this.selectedItem = this.getItem();
								}
							}
						} else if (this.isSelectMode(this.mode)) {
							this.handleEnterButton();
						}
					} else if (e.getButton() == InputEvent.RIGHT_BUTTON && this.mode == InventoryMode.Unequip && !Singletons.townWindow.isShown()) {
						this.rightButtonThrow();
					}
					if (Singletons.gameScreen.isVisible()) {
						gfx.requestFocus(Singletons.gameScreen.getFocusTarget());
					}
				} else if (e.getID() == InputEvent.MOUSE_ENTERED && !Singletons.MOBILE) {
					if (this.mode == InventoryMode.Buy) {
						this.setMode(InventoryMode.Sell);
					} else if (this.mode == InventoryMode.Craft) {
						this.setMode(InventoryMode.Store);
					} else if (this.mode == InventoryMode.Fetch) {
						this.setMode(InventoryMode.Stash);
					} else if (this.mode == InventoryMode.BagFetch) {
						this.setMode(InventoryMode.BagStash);
					}
				}
			}
		}

		/// <summary>
		/// Runs the Throw branch of handleEnterButton by writing the mode field directly instead of
		/// calling setMode, so title, opacity and cursor stay untouched. The previous value is
		/// written back afterwards.
		/// </summary>
		public void rightButtonThrow ()
		{
			InventoryMode mode = this.mode;
			this.mode = InventoryMode.Throw;
			this.handleEnterButton();
			this.mode = mode;
		}

		/// <summary>
		/// Swaps the active weapon set, logs which set is now active, and shows swap button frame 0
		/// for primary or 1 for secondary. A turn is skipped only when the current mode's numeric
		/// value is below 5. Only the two weapon sprites are refreshed.
		/// </summary>
		public void toggleWeaponSet ()
		{
			SoundDefines.playSound(Sound.SwapWeapons);
			Singletons.player.getEquipment().toggleWeaponSet();
			if (Singletons.lootTipWindow.isVisible()) {
				Singletons.lootTipWindow.setItem(this.getItem());
			}
			if (Singletons.player.getEquipment().isPrimaryWeaponSet()) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Primary weapons equipped."));
				this.swapButton.setImageIndex(0, 0, 0);
			} else {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Secondary weapons equipped."));
				this.swapButton.setImageIndex(1, 0, 0);
			}
			if ((int) this.mode < 5) {
				GameLogic.skipTurn();
			}
			this.updateItemAnims(true);
		}

		/// <summary>
		/// Refuses only while the item is worn. Two cases apply: an amulet with effect bit 4096 in
		/// the amulet slot (equipped item 6), and a ring with bit 256 in either ring slot (7 or 8).
		/// The same items can be sold once unequipped.
		/// </summary>
		public bool canBeSold (Item item)
		{
			if (item is Amulet && (((Amulet) item).getEffect() & 4096L) > 0) {
				if (Singletons.player.getEquippedItem(6) == item) {
					return false;
				}
			} else if (item is Ring && (((Ring) item).getEffect() & 256L) > 0
				&& (Singletons.player.getEquippedItem(7) == item || Singletons.player.getEquippedItem(8) == item)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// While the town window is shown, amulets with effect bit 4096 and rings with bit 256 may
		/// not be equipped or unequipped; a refusal is logged with a sound. A null item passes
		/// because type tests on null are false, and equipItem relies on this for empty slots.
		/// unequipItem and dropItem use this method as their gate too.
		/// </summary>
		public bool canBeEquippedInTown (Item item)
		{
			if (Singletons.townWindow.isShown() && (item is Amulet && (((Amulet) item).getEffect() & 4096L) > 0
				|| item is Ring && (((Ring) item).getEffect() & 256L) > 0)) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "%s can't be equipped or unequipped while in town.", item.getTheName(true)));
				SoundDefines.playSound(Sound.CantUse);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks the item already in the target slot before the new one, so a restricted amulet or
		/// ring that is worn cannot be displaced in town. Amulets check slot 6; rings check 8 when
		/// offhand and 7 otherwise. On success the sprites and loot tip refresh and a turn passes;
		/// on refusal nothing changes.
		/// </summary>
		public void equipItem (Item item, bool offhand)
		{
			if (item is Amulet && !this.canBeEquippedInTown(Singletons.player.getEquippedItem(6))) {
				// Reject
			} else if (item is Ring && (offhand ? !this.canBeEquippedInTown(Singletons.player.getEquippedItem(8))
							: !this.canBeEquippedInTown(Singletons.player.getEquippedItem(7)))) {
				// Reject
			} else if (this.canBeEquippedInTown(item)) {
				if (Actions.equipItem(Singletons.player, item, offhand, true)) {
					this.updateItemAnims();
					Singletons.lootTipWindow.setItem(this.getItem());
					GameLogic.skipTurn();
				}
			}
		}

		/// <summary>
		/// The town rule applies to the item being removed. A successful unequip refreshes the
		/// sprites and loot tip and spends a turn.
		/// </summary>
		public void unequipItem (Item item)
		{
			if (this.canBeEquippedInTown(item)) {
				if (Actions.unequipItem(Singletons.player, item, false, true)) {
					this.updateItemAnims();
					Singletons.lootTipWindow.setItem(this.getItem());
					GameLogic.skipTurn();
				}
			}
		}

		/// <summary>
		/// Drops through Actions and spends a turn. With the loot window open, both windows refresh
		/// and the loot cursor moves to the dropped item. Otherwise the loot tip shows whatever the
		/// cursor points at now. Returns false when refused.
		/// </summary>
		public bool dropItem (Item item)
		{
			if (this.canBeEquippedInTown(item)) {
				if (Actions.dropItem(Singletons.player, item, true)) {
					if (Singletons.lootWindow.isShown()) {
						this.updateItemAnims();
						Singletons.lootWindow.updateItemAnims();
						Singletons.lootWindow.setCursorLocation(item);
					} else {
						this.updateItemAnims();
						Singletons.lootTipWindow.setItem(this.getItem());
					}
					GameLogic.skipTurn();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Throw radius is 5. It becomes 8 for a Weapon named Rock while the backpack contains a
		/// Mad Torque Slingshot, found by name with the argument -1.
		/// </summary>
		private int getMaxThrowRadius (Item item)
		{
			return item is Weapon && item.getName().CompareTo("Rock") == 0 && Singletons.player.getItemArray().contains("Mad Torque Slingshot", -1) ? 8 : 5;
		}

		/// <summary>
		/// Throws of the shirt or hood, and any throw while the town window is shown, are ignored
		/// silently. A dispellable equipped item is refused and marked inspected. Otherwise the
		/// cursor switches to throw targeting with the item and its radius, and the window closes
		/// so a target can be picked.
		/// </summary>
		public void throwItem (Item item)
		{
			if (item == Singletons.player.getShirt() || item == Singletons.player.getHood() || Singletons.townWindow.isShown()) {
				// Do nothing
			} else if (item.isDispellable() && Singletons.player.isEquipped(item)) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't throw that, it's magically bound to you!"));
				SoundDefines.playSound(Sound.CantUse);
				item.setInspected(true);
			} else {
				Singletons.cursorAnim.setData(CursorType.Throw, 0, 0, this.getMaxThrowRadius(item), 0, 0, item);
				SoundDefines.playDefaultClickSound();
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select a target to throw %s at and press %s:", item.getPrefixedName(false), "$7[Enter]$0"));
				this.hide();
			}
		}

		/// <summary>
		/// Works like throwItem, but requires a thrown, throwable Weapon and passes 32 as the fifth
		/// cursor argument. It has no shirt, hood or town check. On refusal the window stays open.
		/// </summary>
		public void deadlyThrow (Item item)
		{
			if (item is Weapon && item.isThrowable() && ((Weapon) item).isThrown ()) {
				Singletons.cursorAnim.setData(CursorType.Throw, 0, 0, this.getMaxThrowRadius(item), 32L, 0L, item);
				SoundDefines.playDefaultClickSound();
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select a target to throw %s at and press %s:", item.getPrefixedName(false), "$7[Enter]$0"));
				this.hide();
			} else {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't use deadly throw with that."));
				SoundDefines.playSound(Sound.CantUse);
			}
		}

		/// <summary>
		/// Dispatches on item type. Targeted uses either hand off to the cursor and hide the
		/// window, or switch to Select mode and keep it open; the next confirm then goes to
		/// castSpellOrItemAtItem. Scrolls and runes need talent 4096; wands need that talent or the
		/// BLISSFUL_IGNORANCE heritage.
		/// </summary>
		public void useItem (Item item)
		{
			if (item is Scroll) {
				if (Singletons.player.isTalentKnown (4096L)) {
					Scroll scroll = (Scroll) item;
					long effect = scroll.getEffect();
					// Cursor and Select scrolls use range 8. Here the two differ only in the log
					// message.
					if (Scrolls.getTargetType(effect) == TargetType.Cursor || Scrolls.getTargetType(effect) == TargetType.Select) {
						Singletons.cursorAnim.setData(CursorType.Scroll, 0, 0, 8, 0, 0, item);
						SoundDefines.playDefaultClickSound();
						if (Scrolls.getTargetType(effect) == TargetType.Select) {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select a target or item to cast a %s at and press %s:", scroll.getLowerCaseName(), "$7[Enter]$0"));
						} else {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select a target to cast a %s at and press %s:", scroll.getLowerCaseName(), "$7[Enter]$0"));
						}
						this.hide();
					} else if (Scrolls.getTargetType(effect) == TargetType.Self) {
						// A self-targeted scroll spends a turn only when the cast finishes and the
						// scroll's effect is not 536870912. The window closes either way.
						if (Actions.selfCastScroll(Singletons.player, scroll) == ActionState.FinishAction && scroll.getEffect() != 536870912L) {
							GameLogic.skipTurn();
						}
						this.hide();
					} else if (Scrolls.getTargetType(effect) == TargetType.Item) {
						SoundDefines.playDefaultClickSound();
						Singletons.cursorAnim.setData(CursorType.Scroll, scroll);
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select an item to cast a %s on and press %s:", scroll.getLowerCaseName(), "$7[Enter]$0"));
						this.setMode(InventoryMode.Select);
					}
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't seem to figure out what to do with the scroll."));
					SoundDefines.playSound(Sound.CantUse);
				}
			} else if (item is Wand) {
				if (Singletons.player.isTalentKnown (4096L) || Achievements.isCompleted(Heritage.BLISSFUL_IGNORANCE, false)) {
					Wand wand = (Wand) item;
					// An empty wand is refused unless the player has bloodline 4194304.
					if (wand.getCharges() <= 0 && !Singletons.player.hasBloodline(4194304L)) {
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't zap with a depleted wand."));
						SoundDefines.playSound(Sound.CantUse);
					} else {
						long effect = wand.getEffect();
						SoundDefines.playDefaultClickSound();
						if (Wands.getTargetType(effect) == TargetType.Cursor || Wands.getTargetType(effect) == TargetType.Select) {
							Singletons.cursorAnim.setData(CursorType.Wand, 0, 0, 8, 0, 0, item);
							if (Wands.getTargetType(effect) == TargetType.Select) {
								Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select a target or item to zap a %s at and press %s:", wand.getLowerCaseName(), "$7[Enter]$0"));
							} else {
								Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select a target to zap a %s at and press %s:", wand.getLowerCaseName(), "$7[Enter]$0"));
							}
							this.hide();
						} else if (Wands.getTargetType(effect) == TargetType.Self) {
							// Effect 4 channels a spell. If at least one spell is known, the wand
							// is stored as channeler and the spellbook opens.
							if (wand.getEffect() == 4L) {
								if (Singletons.player.getKnownSpells().getValue() > 0) {
									Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select a spell to channel through the wand."));
									Singletons.player.setChanneler(wand);
									Singletons.spellbookWindow.show();
									this.hide();
								} else {
									Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't seem to be able to use that at the moment."));
									SoundDefines.playSound(Sound.CantUse);
								}
							} else if (wand.getEffect() == 524288L) {
								Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "As you begin to handle %s you are interrupted.", item.getTheName(false)));
								Singletons.player.setWandKnown(wand.getEffect(), true);
								this.hide();
								Illusion.EVIL_GENIE.getItemArray().removeAllItems();
								Illusion.EVIL_GENIE.getItemArray().addItem(item, false);
								int completedCount = 0;
								if (Singletons.player.isCompleted(Player.GameEvent.FIRST_WISH)) {
									completedCount++;
								}
								if (Singletons.player.isCompleted(Player.GameEvent.SECOND_WISH)) {
									completedCount++;
								}
								if (Singletons.player.isCompleted(Player.GameEvent.THIRD_WISH)) {
									completedCount++;
								}
								if (completedCount == 3) {
									Illusion.EVIL_GENIE.getDialogue().setEntry("three_wishes");
								} else if (completedCount > 0) {
									Illusion.EVIL_GENIE.getDialogue().setEntry("wait_for_wish");
								} else {
									Illusion.EVIL_GENIE.getDialogue().setEntry("intro");
								}
								Singletons.dialogueWindow.showDialogue(Illusion.EVIL_GENIE);
								Singletons.player.setHidden(false);
							} else {
								// Other self-targeted wands hit the player's own tile, reveal the
								// player, spend a turn and close the window.
								Wands.handleWandHit (Singletons.player, wand, Singletons.player.getX(), Singletons.player.getY());
								Singletons.player.setHidden(false);
								GameLogic.skipTurn();
								this.hide();
							}
						} else if (Wands.getTargetType(effect) == TargetType.Item) {
							Singletons.cursorAnim.setData(CursorType.Wand, wand);
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select an item to zap a %s on and press %s:", wand.getLowerCaseName(), "$7[Enter]$0"));
							this.setMode(InventoryMode.Select);
						}
					}
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't seem to figure out what to do with the wand."));
					SoundDefines.playSound(Sound.CantUse);
				}
			} else if (item is Rune) {
				if (Singletons.player.isTalentKnown (4096L)) {
					Rune rune = (Rune) item;
					SoundDefines.playDefaultClickSound();
					Singletons.cursorAnim.setData(CursorType.Rune, rune);
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Select an item to use a %s on and press %s:", rune.getLowerCaseName(), "$7[Enter]$0"));
					this.setMode(InventoryMode.Select);
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't seem to figure out what to do with the rune."));
					SoundDefines.playSound(Sound.CantUse);
				}
			} else if (item is Charm) {
				// Charms are used without a turn skip and without closing the window.
				Actions.useItem(Singletons.player, item);
			} else if (item is Tool && item.getName().CompareTo("Equalizer") == 0) {
				SoundDefines.playDefaultClickSound();
				Singletons.cursorAnim.setData(CursorType.Equalizer, 0, 0, 8, 0, 0, item);
				Singletons.combatLog.println(Localization.getString (StrCat.CursorAnim, "Select a target to %s at and press %s:", Localization.getString (StrCat.CursorAnim, "shoot"), "$7[Enter]$0"));
				this.hide();
			} else if (item is Tool && item.getName().CompareTo("Tragical Album") == 0) {
				// The album opens its window when its subtype is 2 or more or the
				// TRAGICAL_GATHERING heritage is complete. This window closes in both cases.
				if (item.getSubType () >= 2 || Achievements.isCompleted(Heritage.TRAGICAL_GATHERING, false)) {
					Singletons.combatLog.println(Localization.getString (StrCat.UseLogs, "You open the album and imagine seeing various cards and a deck."));
					SoundDefines.playSound(Sound.LootTome);
					Singletons.tcgAlbumWindow.show();
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.UseLogs, "You browse through the album and look for pretty pictures."));
					SoundDefines.playSound(Sound.Gasp, Singletons.player);
					SoundDefines.playDefaultClickSound();
				}
				this.hide();
			} else if (item is Tool && item.getName().CompareTo("Soulhunter's Bag") == 0) {
				// The bag works only from Equip mode. It switches to BagStash and shows StashBag1
				// in the loot window, so Ctrl+Enter and right-clicks then move backpack items into
				// the bag.
				if (this.mode == InventoryMode.Equip) {
					SoundDefines.playSound(Sound.EquipItem);
					this.setMode(InventoryMode.BagStash);
					if (!Singletons.lootWindow.isShown()) {
						Singletons.lootWindow.show(null);
					}
					Singletons.lootWindow.setItemArray(Singletons.getStashBag(StashBag.StashBag1));
					Singletons.lootWindow.updateItemAnims();
				}
			} else if (item is Tool && (item.getName().CompareTo("Blood Grail") == 0
							|| item.getName().CompareTo("Blood Scrip") == 0
							|| item.getName().CompareTo("Dreamweave") == 0
							|| item.getName().CompareTo("Fang of Power") == 0
							|| item.getName().CompareTo("Strange Vellum") == 0
							|| item.getName().CompareTo("Unsigned Contract") == 0
							|| item.getName().CompareTo("Strange Device") == 0)) {
				// These tools are used only from Equip mode, and all of them except Strange Device
				// spend a turn.
				if (this.mode == InventoryMode.Equip) {
					((Tool) item).use();
					if (item.getName().CompareTo("Strange Device") != 0) {
						GameLogic.skipTurn();
					}
					this.hide();
				}
			} else {
				// Everything else is used through Actions and spends a turn. A Potion whose effect
				// is 0 leaves the window open; any other item closes it.
				Actions.useItem(Singletons.player, item);
				GameLogic.skipTurn();
				if (!(item is Potion) || ((Potion) item).getEffect() != 0) {
					this.hide();
				}
			}
		}

		/// <summary>
		/// Sells to a town merchant chosen by item type when the town window is shown, otherwise to
		/// the loot window's array. Checks run in order: a merchant exists, the item is identified
		/// or the game is casual, canBeSold allows it, the merchant has room, and the trade cost is
		/// positive. Static items are refused silently. Every other refusal logs a reason, plays
		/// CantUse and returns false.
		/// </summary>
		public bool sellItem (Item item)
		{
			if (!item.isStatic()) {
				ItemArray targetArray = null;
				if (Singletons.townWindow.isShown()) {
					if (item is Weapon) {
						targetArray = Singletons.getMerchandise(Merchant.Weaponsmith);
					} else if (item is Armour) {
						targetArray = Singletons.getMerchandise(Merchant.Armoursmith1);
					} else if (item is Addon) {
						targetArray = Singletons.getMerchandise(Merchant.Armoursmith2);
					} else if (item is Shield) {
						targetArray = Singletons.getMerchandise(Merchant.Shieldsmith);
					} else if (item is Arrow) {
						targetArray = Singletons.getMerchandise(Merchant.Arrowsmith);
					} else if (item is Amulet || item is Ring) {
						targetArray = Singletons.getMerchandise(Merchant.Jewelsmith);
					} else if (item is Potion || item is Scroll || item is Wand || item is Tome) {
						targetArray = Singletons.getMerchandise(Merchant.Arcanist);
					} else if (item is Food) {
						targetArray = Singletons.getMerchandise(Merchant.Provisioner);
					}
				} else {
					targetArray = Singletons.lootWindow.getItemArray();
				}
				if (targetArray != null) {
					if (item.isIdentified() || Singletons.isCasual()) {
						if (this.canBeSold(item)) {
							if (targetArray.getVacantLocation(item) != null) {
								int cost = item.getTradeCost();
								if (cost > 0) {
									bool inInventory = false;
									// The item leaves the backpack before the gold is added. If
									// addGoldCoins fails, the item goes back into the backpack and
									// the sale fails.
									if (Singletons.player.getItemArray().contains(item)) {
										Singletons.player.getItemArray().removeItem(item);
										inInventory = true;
									}
									if (Singletons.player.getItemArray().addGoldCoins(cost)) {
										SoundDefines.playSound(Sound.LootCoins);
										string name = item.getTheName(false);
										if (item is Stackable && ((Stackable) item).getItemCount() > 1) {
											name = item.getLowerCaseName();
										}
										if (cost == 1) {
											Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You sell %s and receive a gold coin.", name));
										} else {
											Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You sell %s and receive %d gold coins.", name, cost));
										}
										// An equipped item is removed from the equipment only
										// after the gold has been accepted. A cost of 1 uses the
										// singular message.
										if (!inInventory) {
											Singletons.player.getEquipment().removeItem(item);
										}
										targetArray.addItem(item);
										item.setTradable(true);
										this.updateItemAnims();
										Singletons.lootWindow.updateItemAnims();
										Singletons.townWindow.updateStatusTexts();
										// Reaching 2450 or more combined gold coins completes
										// MERCHANTS_TALE. itemsChanged makes hide save the hero.
										if (Singletons.player.getItemArray().getCombinedGoldCoins() >= 2450) {
											Achievements.setCompleted(Challenge.MERCHANTS_TALE);
										}
										Singletons.itemsChanged = true;
										return true;
									} else {
										if (inInventory) {
											Singletons.player.getItemArray().addItem(item, false);
										}
										Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You don't have enough free space to carry all the gold."));
									}
								} else if (item is Stackable && ((Stackable) item).getItemCount() > 1) {
									Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The merchant is not interested to buy those."));
								} else {
									Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The merchant is not interested to buy that."));
								}
							} else {
								Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The merchant doesn't have free space for that at the moment."));
							}
						} else {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "%s can't be sold while it is equipped.", item.getTheName(true)));
						}
					} else {
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The merchant is not interested in unidentified items."));
					}
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The merchant is not interested to buy that."));
				}
				SoundDefines.playSound(Sound.CantUse);
			}
			return false;
		}

		/// <summary>
		/// A positive repair cost is paid from backpack gold and clears the damaged flag. A cost of
		/// zero means there is nothing to repair, and the message depends on the item type.
		/// Creature event 19 is sent after paid repairs, identifies and enchants, and after
		/// bindRing.
		/// </summary>
		public void repairItem (Item item)
		{
			int cost = item.getRepairCost();
			if (cost > 0) {
				if (Singletons.player.getItemArray().removeGoldCoins(cost)) {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "%s is repaired for %d gold coins.", item.getTheName(true), cost));
					item.setDamaged(false);
					this.updateItemAnims();
					this.updateGoldSpent(cost);
					Singletons.lootTipWindow.refresh();
					Singletons.player.processCreatureEvent(new CreatureEvent (19, Singletons.player, 0L));
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't afford to repair %s.", item.getTheName(false)));
					SoundDefines.playSound(Sound.CantUse);
				}
			} else if (item is Stackable && ((Stackable) item).getItemCount() > 1) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Those %s are already in perfect condition.", item.getLowerCaseName()));
				SoundDefines.playSound(Sound.CantUse);
			} else if (item is Weapon || item is Armour || item is Shield) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "%s is already in perfect condition.", item.getTheName(true)));
				SoundDefines.playSound(Sound.CantUse);
			} else {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't repair %s.", item.getPrefixedName(false)));
				SoundDefines.playSound(Sound.CantUse);
			}
		}

		/// <summary>
		/// The old lower-case name is read before Actions.identifyItem, so the message can show
		/// both the old and the new name. Tools get no log line, and a Blood Scrip completes
		/// I_DEMAND_SERVICE.
		/// </summary>
		private void identifyItem (Item item)
		{
			int cost = item.getIdentifyCost();
			if (cost > 0) {
				if (Singletons.player.getItemArray().removeGoldCoins(cost)) {
					string name = item.getLowerCaseName();
					Actions.identifyItem(Singletons.player, item);
					if (item is Tool) {
						if (item.getName().CompareTo("Blood Scrip") == 0) {
							Achievements.setCompleted(Challenge.I_DEMAND_SERVICE);
						}
					} else {
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You pay %d gold coins and your %s is identified as %s.", cost, name, item.getPrefixedName(false)));
					}
					this.updateGoldSpent(cost);
					Singletons.lootTipWindow.refresh();
					Singletons.player.processCreatureEvent(new CreatureEvent (19, Singletons.player, 0L));
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't afford to identify %s.", item.getTheName(false)));
					SoundDefines.playSound(Sound.CantUse);
				}
			} else if (item is Stackable && ((Stackable) item).getItemCount() > 1) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Those %s are already identified.", item.getLowerCaseName()));
				SoundDefines.playSound(Sound.CantUse);
			} else {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "%s is already identified.", item.getTheName(true)));
				SoundDefines.playSound(Sound.CantUse);
			}
		}

		/// <summary>
		/// A positive enchant cost is required. A zero cost is reported as not enchantable, with
		/// separate wording for stacks.
		/// </summary>
		private void enchantItem (Item item)
		{
			int cost = item.getEnchantCost();
			if (cost > 0) {
				bool meistercardEnchant = false;
				// A Black Meistercard in the backpack pays instead of gold. Its sub data is
				// decremented at once, and no gold is taken or counted as spent.
				Item meistercard = Singletons.player.getItemArray().getMeisterCard(false);
				if(meistercard != null){
					meistercard.setSubData (meistercard.getSubData() - 1);
					meistercardEnchant = true;
				}
				if (meistercardEnchant || Singletons.player.getItemArray().removeGoldCoins(cost)) {
					if (!meistercardEnchant) {
						this.updateGoldSpent(cost);
					}
					List<Item> enchants = Enchants.getEnchantChoices((Enchantable) item);
					// Exactly three choices open the enchant window in SelectEnch mode, which dims
					// this window. Any other result applies a random enchant at once, and an item
					// that is already identified is identified again afterwards.
					if (enchants != null && enchants.Count == 3) {
						if(meistercardEnchant){
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You swipe your Black Meistercard and get to choose an enchant for the item."));
						}else{
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You pay %d gold coins and you get to choose an enchant for the item.", cost));
						}
						this.setMode(InventoryMode.SelectEnch);
						Singletons.enchantWindow.show(item, enchants);
					} else {
						Enchants.applyRandomEnchant((Enchantable) item, false);
						if (item.isIdentified()) {
							Actions.identifyItem(Singletons.player, item);
						}
						if (item is Weapon || item is Armour || item is Shield) {
							if(meistercardEnchant){
								Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You swipe your Black Meistercard and the item is enchanted as %s.", item.getPrefixedName(false)));
							}else{
								Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You pay %d gold coins and the item is enchanted as %s.", cost, item.getPrefixedName(false)));
							}
						} else {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "%s is enchanted for %d gold coins.", item.getTheName(true), cost));
						}
						Singletons.lootTipWindow.refresh();
						Singletons.player.processCreatureEvent(new CreatureEvent (19, Singletons.player, 0L));
					}
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't afford to enchant %s.", item.getTheName(false)));
					SoundDefines.playSound(Sound.CantUse);
				}
			} else if (item is Stackable && ((Stackable) item).getItemCount() > 1) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Those %s cannot be enchanted.", item.getLowerCaseName()));
				SoundDefines.playSound(Sound.CantUse);
			} else {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "%s cannot be enchanted.", item.getTheName(true)));
				SoundDefines.playSound(Sound.CantUse);
			}
		}

		/// <summary>
		/// Stores coin stacks one at a time, fetching the first coin again after each success. The
		/// loop ends at the first failure, because a coin that stays in the backpack would be found
		/// again every time.
		/// </summary>
		public void storeAllCoins ()
		{
			Item coin = Singletons.player.getItemArray().getFirstItemByType(ItemType.Coin);
			while (coin != null) {
				if (this.storeItem(coin)) {
					coin = Singletons.player.getItemArray().getFirstItemByType(ItemType.Coin);
				} else {
					coin = null;
				}
			}
		}

		/// <summary>
		/// Accepts coins and tools of subtype 11, and also runes once RUNE_GRINDER is complete.
		/// Schematics and blueprints unlock the next unknown schematic. When none is left, they
		/// become gold from Dice.roll, counted as both stored and spent. Other materials raise
		/// their own stored counter, and coins add their stack count to gold stored and spent. The
		/// running total is logged; names without a counter log 0.
		/// </summary>
		public bool storeItem (Item item)
		{
			if (item is Coin || (item is Tool && ((Tool) item).getSubType() == 11)) {
				if (Singletons.player.removeItem(item)) {
					string name = item.getName();
					if (name.CompareTo("Schematic") == 0 || name.CompareTo("Blueprint") == 0) {
						Schematic unknown = Achievements.getUnknownSchematic(name.CompareTo("Blueprint") == 0);
						if (unknown != Schematic.UNDEFINED) {
							Achievements.setCompleted(unknown);
							// A schematic stored while the trade window is visible re-shows it for
							// the workshop and resets this window to Store.
							if (Singletons.townWindow.getTradeWindow().isVisible()) {
								Singletons.townWindow.getTradeWindow().show(ServiceType.LeosWorkshop);
								this.setMode(InventoryMode.Store);
							}
						} else {
							int amount = Dice.roll("9D6");
							Statistics.inc(Statistic.GOLD_STORED, amount);
							Statistics.inc(Statistic.GOLD_SPENT, amount);
							int storeCount = Statistics.get(Statistic.GOLD_STORED);
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You give %s to a clerk and %d gold coins are added to your ledger (%d).", item.getTheName(false), amount, storeCount));
							SoundDefines.playSound(Sound.LootCoins);
							Singletons.townWindow.updateStatusTexts();
						}
					} else {
						int storeCount = 0;
						if (name.CompareTo("Tithril Ore") == 0) {
							Statistics.inc(Statistic.TITHRIL_STORED, 1);
							storeCount = Statistics.get(Statistic.TITHRIL_STORED);
						} else if (name.CompareTo("Bearskin") == 0) {
							Statistics.inc(Statistic.BEARSKIN_STORED, 1);
							storeCount = Statistics.get(Statistic.BEARSKIN_STORED);
						} else if (name.CompareTo("Flexweave") == 0) {
							Statistics.inc(Statistic.FLEXWEAVE_STORED, 1);
							storeCount = Statistics.get(Statistic.FLEXWEAVE_STORED);
						} else if (name.CompareTo("Hardwood") == 0) {
							Statistics.inc(Statistic.HARDWOOD_STORED, 1);
							storeCount = Statistics.get(Statistic.HARDWOOD_STORED);
						} else if (name.CompareTo("Scrap") == 0) {
							Statistics.inc(Statistic.SCRAP_STORED, 1);
							storeCount = Statistics.get(Statistic.SCRAP_STORED);
						} else if (name.CompareTo("Soul Gem") == 0) {
							Statistics.inc(Statistic.SOULS_STORED, 1);
							storeCount = Statistics.get(Statistic.SOULS_STORED);
						} else if (name.CompareTo("Core of Air") == 0) {
							Statistics.inc(Statistic.AIR_CORES_STORED, 1);
							storeCount = Statistics.get(Statistic.AIR_CORES_STORED);
						} else if (name.CompareTo("Core of Earth") == 0) {
							Statistics.inc(Statistic.EARTH_CORES_STORED, 1);
							storeCount = Statistics.get(Statistic.EARTH_CORES_STORED);
						} else if (name.CompareTo("Core of Fire") == 0) {
							Statistics.inc(Statistic.FIRE_CORES_STORED, 1);
							storeCount = Statistics.get(Statistic.FIRE_CORES_STORED);
						} else if (name.CompareTo("Core of Water") == 0) {
							Statistics.inc(Statistic.WATER_CORES_STORED, 1);
							storeCount = Statistics.get(Statistic.WATER_CORES_STORED);
						} else if (name.CompareTo("Rune Stone") == 0) {
							Statistics.inc(Statistic.RUNE_STONES_STORED, 1);
							storeCount = Statistics.get(Statistic.RUNE_STONES_STORED);
							Achievements.setCompleted(Heritage.RUNE_GRINDER);
						} else if (item is Coin) {
							int value = ((Stackable) item).getItemCount();
							Statistics.inc(Statistic.GOLD_STORED, value);
							Statistics.inc(Statistic.GOLD_SPENT, value);
							storeCount = Statistics.get(Statistic.GOLD_STORED);
							Singletons.townWindow.updateStatusTexts();
						}
						if (item is Stackable) {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You give %s to a clerk to be stored for later use (%d).", item.getPrefixedName(false), storeCount));
						} else {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You give %s to a clerk to be stored for later use (%d).", item.getTheName(false), storeCount));
						}
						SoundDefines.playLootSound(item);
					}
					// The trade window's stored list is refreshed with a flag that is true only
					// for a Schematic.
					Singletons.townWindow.getTradeWindow().updateStoredItems(name.CompareTo("Schematic") == 0);
					this.updateItemAnims();
					return true;
				}
			} else if (item is Rune && Achievements.isCompleted(Heritage.RUNE_GRINDER, false)) {
				// A rune is taken only if it maps to a schematic and can be removed. That
				// schematic is then unlocked.
				Schematic unknown = Achievements.getSchematic(item.getName());
				if (unknown != Schematic.UNDEFINED && Singletons.player.removeItem(item)) {
					Achievements.setCompleted(unknown);
					Statistics.inc(Statistic.RUNE_STONES_STORED, 1);
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You give %s to a clerk to be stored for later use (%d).", item.getTheName(false), Statistics.get(Statistic.RUNE_STONES_STORED)));
					SoundDefines.playLootSound(item);
					Singletons.townWindow.getTradeWindow().updateStoredItems(true);
					this.updateItemAnims();
					return true;
				}
			}
			// Every path that did not return true ends in this refusal, including a removeItem
			// that failed.
			if (item is Stackable && ((Stackable) item).getItemCount() > 1) {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't store those %s here.", item.getLowerCaseName()));
			} else {
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't store %s here.", item.getTheName(false)));
			}
			SoundDefines.playSound(Sound.CantUse);
			return false;
		}

		/// <summary>
		/// Some items are examined rather than taken. An unidentified charm gets identified, and
		/// two named charms also complete heritages. Subtype-0 tools with the listed names move to
		/// subtype 1 or have their incantation identified. All of these return false, so callers
		/// restore the sprite. Only unique items are actually donated, and the fourth donation
		/// completes PATRON_OF_ARTS.
		/// </summary>
		public bool donateItem (Item item)
		{
			if (item is Charm && !item.isIdentified()) {
				if (item.getName().CompareTo("Fairy Jizzed Bull Horn") == 0) {
					Achievements.setCompleted(Heritage.RISE_OF_FAIRIES);
				} else if (item.getName().CompareTo("Engraved Pyramidion") == 0) {
					Achievements.setCompleted(Heritage.WESTER_WORSHIPPER);
				}
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You attempt to donate a charm to the Artisans' Guild and they identify it for you."));
				SoundDefines.playSound(Sound.Identify, Singletons.player);
				SoundDefines.playLootSound(item);
				item.setIdentified(true);
				Singletons.lootTipWindow.refresh();
				return false;
			} else if (item is Tool && item.getSubType() == 0) {
				if (item.getName().CompareTo("Tragical Album") == 0) {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You attempt to donate the album to the Artisans' Guild and they kindly tell you to shove it up your outcast..."));
					SoundDefines.playSound(Sound.Identify, Singletons.player);
					SoundDefines.playLootSound(item);
					item.setSubType(1);
					Singletons.lootTipWindow.refresh();
					return false;
				} else if (item.getName().CompareTo("Blood Grail") == 0) {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You attempt to donate the grail to the Artisans' Guild but they seem horrified and tell you to leave at once..."));
					SoundDefines.playSound(Sound.Identify, Singletons.player);
					SoundDefines.playLootSound(item);
					item.setSubType(1);
					Singletons.lootTipWindow.refresh();
					return false;
				} else if (item.getName().CompareTo("Glowing Pendant") == 0) {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You attempt to donate the pendant to the Artisans' Guild but they tell you to take it to the Dreamweaver..."));
					SoundDefines.playSound(Sound.Identify, Singletons.player);
					SoundDefines.playLootSound(item);
					item.setSubType(1);
					Singletons.lootTipWindow.refresh();
					return false;
				} else if (item.getName().CompareTo("Strange Vellum") == 0) {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You attempt to donate the vellum to the Artisans' Guild and they translate the writing on it for you."));
					SoundDefines.playSound(Sound.Identify, Singletons.player);
					SoundDefines.playLootSound(item);
					((Tool)item).identifyIncantation();
					Singletons.lootTipWindow.refresh();
					return false;
				}
			}
			if (item.isUnique() && Singletons.player.removeItem(item)) {
				Statistics.inc(Statistic.ITEMS_DONATED, 1);
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You donate %s to the Artisans' Guild.", item.getLocalizedName()));
				SoundDefines.playLootSound(item);
				if (Statistics.get(Statistic.ITEMS_DONATED) >= 4) {
					Achievements.setCompleted(Heritage.PATRON_OF_ARTS);
				}
				if (item is Tool && item.getName().CompareTo("Equalizer") == 0) {
					Achievements.setCompleted(Heritage.SECOND_AMENDMENT);
				}
				this.updateItemAnims();
				return true;
			} else {
				if (item is Stackable && ((Stackable) item).getItemCount() > 1) {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't donate those %s here.", item.getLowerCaseName()));
				} else {
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't donate %s here.", item.getTheName(false)));
				}
				SoundDefines.playSound(Sound.CantUse);
			}
			return false;
		}

		/// <summary>
		/// Moves a backpack item into the loot window's array, but only while the town window is
		/// shown and the item is not static. Equipped items are refused with a message, and a full
		/// stash logs and fails. A success marks items as changed, checks collection achievements
		/// and refreshes the gold texts for coins.
		/// </summary>
		public bool stashItem (Item item)
		{
			if (!item.isStatic() && Singletons.townWindow.isShown()) {
				ItemArray targetArray = Singletons.lootWindow.getItemArray();
				if (targetArray != null) {
					if (targetArray.getVacantLocation(item) != null) {
						if (Singletons.player.getItemArray().contains(item)) {
							Singletons.player.getItemArray().removeItem(item);
						} else {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You have to unequip the item before stashing it."));
							SoundDefines.playSound(Sound.CantUse);
							return false;
						}
						targetArray.addItem(item);
						this.updateItemAnims();
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You stash %s.", item.getPrefixedName(false)));
						Singletons.lootWindow.updateItemAnims();
						SoundDefines.playLootSound(item);
						Achievements.checkCollections(targetArray);
						Singletons.itemsChanged = true;
						if (item is Coin) {
							Singletons.townWindow.updateStatusTexts();
						}
						return true;
					} else {
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't stash that at the moment."));
						SoundDefines.playSound(Sound.CantUse);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Works like stashItem for the Soulhunter's Bag, without the town requirement or the
		/// collection check. The bag itself cannot be put into itself.
		/// </summary>
		public bool stashItemToBag (Item item)
		{
			if (!item.isStatic()) {
				if(item is Tool && item.getName().CompareTo("Soulhunter's Bag") == 0){
					SoundDefines.playSound(Sound.CantUse);
				}else{
					ItemArray targetArray = Singletons.lootWindow.getItemArray();
					if (targetArray != null) {
						if (targetArray.getVacantLocation(item) != null) {
							if (Singletons.player.getItemArray().contains(item)) {
								Singletons.player.getItemArray().removeItem(item);
							} else {
								Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You have to unequip the item before stashing it."));
								SoundDefines.playSound(Sound.CantUse);
								return false;
							}
							targetArray.addItem(item);
							this.updateItemAnims();
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You stash %s.", item.getPrefixedName(false)));
							Singletons.lootWindow.updateItemAnims();
							SoundDefines.playLootSound(item);
							Singletons.itemsChanged = true;
							if (item is Coin) {
								Singletons.townWindow.updateStatusTexts();
							}
							return true;
						} else {
							Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't stash that at the moment."));
							SoundDefines.playSound(Sound.CantUse);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Copies a blessed ring's effect onto the charm set through setThirdLeg, consumes the ring
		/// and spends a turn. thirdLeg must be set before this runs, because both paths read its
		/// name.
		/// </summary>
		public bool bindRing (Item item)
		{
			if (this.thirdLeg is Charm && item is Ring && item.isBlessed()) {
				Ring ring = (Ring) item;
				((Charm) this.thirdLeg).setEffect(ring.getEffect());
				Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You bind %s on %s.", ring.getTheName(false), this.thirdLeg.getTheName(false)));
				ParticleEffects.showSpellEffect(67108864L, Singletons.player.getX(), Singletons.player.getY());
				Singletons.player.removeItem(item);
				this.updateItemAnims();
				Singletons.player.processCreatureEvent(new CreatureEvent (19, Singletons.player, 0L));
				GameLogic.skipTurn();
				return true;
			}
			Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't bind %s on %s.", item.getTheName(false), this.thirdLeg.getTheName(false)));
			SoundDefines.playSound(Sound.CantUse);
			return false;
		}

		/// <summary>
		/// Fills the first Empty Potion in the backpack. A potion with a positive effect is
		/// duplicated with its potency, and the original is kept. A listed food becomes either a
		/// potion (potency 5 if the food is blessed, otherwise 3) or a drink, and the food is
		/// consumed as well. Each copy takes its curse, blessing, identification and grid cell from
		/// the empty potion. Unlisted food, or no empty potion, fails.
		/// </summary>
		public bool copyPotion (Item item)
		{
			if (item is Potion && ((Potion) item).getEffect() > 0) {
				Item blankPotion = Singletons.player.getItemArray().getFirstItem("Empty Potion", true);
				if (blankPotion != null) {
					Potion potion = (Potion) Item.createItem(item.getName());
					potion.setPotency(((Potion) item).getPotency());
					potion.setCursed(blankPotion.isCursed());
					potion.setBlessed(blankPotion.isBlessed());
					potion.setIdentified(blankPotion.isIdentified());
					potion.setTempLocation(blankPotion.getTempX(), blankPotion.getTempY());
					Singletons.player.removeItem(blankPotion);
					Singletons.player.getItemArray().addItem(potion, false);
					SoundDefines.playLootSound(potion);
					ParticleEffects.showRefillEffect(Singletons.player.getX(), Singletons.player.getY());
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The infinite flask spills over and fills an empty potion."));
					this.updateItemAnims();
					GameLogic.skipTurn();
					return true;
				}
			} else if (item is Food) {
				Item blankPotion = Singletons.player.getItemArray().getFirstItem("Empty Potion", true);
				if (blankPotion != null) {
					string potionName = null;
					string otherName = null;
					if (item.getName().CompareTo("Grass") == 0) {
						potionName = "Potion of Antidote";
					} else if (item.getName().CompareTo("Onion") == 0) {
						potionName = "Potion of Blindness";
					} else if (item.getName().CompareTo("Pepper") == 0) {
						potionName = "Potion of Burning";
					} else if (item.getName().CompareTo("Cheese") == 0) {
						potionName = "Potion of Charming";
					} else if (item.getName().CompareTo("Blood Cap") == 0) {
						potionName = "Potion of Confusion";
					} else if (item.getName().CompareTo("Death Cap") == 0) {
						potionName = "Potion of Death";
					} else if (item.getName().CompareTo("Tomato") == 0) {
						potionName = "Potion of Energy";
					} else if (item.getName().CompareTo("Plum") == 0) {
						potionName = "Potion of Swiftness";
					} else if (item.getName().CompareTo("Root") == 0) {
						potionName = "Potion of Healing";
					} else if (item.getName().CompareTo("Garlic") == 0) {
						potionName = "Potion of Holy Water";
					} else if (item.getName().CompareTo("Carrot") == 0) {
						potionName = "Potion of Insight";
					} else if (item.getName().CompareTo("Meat") == 0 || item.getName().CompareTo("Ribs") == 0
						|| item.getName().CompareTo("Fish") == 0 || item.getName().CompareTo("Chicken") == 0
						|| item.getName().CompareTo("Egg") == 0) {
						potionName = "Potion of Sickness";
					} else if (item.getName().CompareTo("Fried Meat") == 0 || item.getName().CompareTo("Fried Ribs") == 0
						|| item.getName().CompareTo("Fried Fish") == 0 || item.getName().CompareTo("Fried Chicken") == 0
						|| item.getName().CompareTo("Fried Egg") == 0) {
						potionName = "Potion of Clotting";
					} else if (item.getName().CompareTo("Cabbage") == 0) {
						potionName = "Potion of Floating";
					} else if (item.getName().CompareTo("Bread") == 0 || item.getName().CompareTo("Fried Cap") == 0) {
						otherName = "Beer Tankard";
					} else if (item.getName().CompareTo("Plums") == 0 || item.getName().CompareTo("Lemon") == 0) {
						otherName = "Mead Bottle";
					} else if (item.getName().CompareTo("Pear") == 0 || item.getName().CompareTo("Apple") == 0) {
						otherName = "Cider Bottle";
					} else if (item.getName().CompareTo("Berries") == 0 || item.getName().CompareTo("Cherries") == 0 || item.getName().CompareTo("Grapes") == 0) {
						otherName = "Wine Bottle";
					} else if (item.getName().CompareTo("Potato") == 0 || item.getName().CompareTo("Acorn") == 0) {
						otherName = "Booze Bottle";
					}
					if (potionName != null) {
						Potion potion = (Potion) Item.createItem(potionName);
						potion.setPotency(item.isBlessed() ? 5 : 3);
						potion.setCursed(blankPotion.isCursed());
						potion.setBlessed(blankPotion.isBlessed());
						potion.setIdentified(blankPotion.isIdentified());
						potion.setTempLocation(blankPotion.getTempX(), blankPotion.getTempY());
						Singletons.player.removeItem(item);
						Singletons.player.removeItem(blankPotion);
						Singletons.player.getItemArray().addItem(potion, false);
						SoundDefines.playLootSound(potion);
						ParticleEffects.showRefillEffect(Singletons.player.getX(), Singletons.player.getY());
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The infinite flask spills over and fills an empty potion."));
						this.updateItemAnims();
						GameLogic.skipTurn();
						return true;
					} else if (otherName != null) {
						Food food = (Food) Item.createItem(otherName, true);
						food.setCursed(blankPotion.isCursed());
						food.setBlessed(blankPotion.isBlessed());
						food.setIdentified(blankPotion.isIdentified());
						food.setTempLocation(blankPotion.getTempX(), blankPotion.getTempY());
						Singletons.player.removeItem(item);
						Singletons.player.removeItem(blankPotion);
						Singletons.player.getItemArray().addItem(food, false);
						SoundDefines.playLootSound(food);
						ParticleEffects.showRefillEffect(Singletons.player.getX(), Singletons.player.getY());
						Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "The infinite flask spills over and fills an empty potion."));
						this.updateItemAnims();
						GameLogic.skipTurn();
						return true;
					}
				}
			}
			Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't copy %s with an infinite flask.", item.getTheName(false)));
			SoundDefines.playSound(Sound.CantUse);
			return false;
		}

		/// <summary>
		/// Follows the same pattern with a Blank Scroll. A scroll with a positive effect is copied
		/// with its mastery, and the original is kept.
		/// </summary>
		public bool copyScroll (Item item)
		{
			if (item is Scroll && ((Scroll) item).getEffect() > 0) {
				Item blankScroll = Singletons.player.getItemArray().getFirstItem("Blank Scroll", true);
				if (blankScroll != null) {
					Scroll scroll = (Scroll) Item.createItem(item.getName());
					scroll.setMastery(((Scroll) item).getMastery());
					scroll.setCursed(blankScroll.isCursed());
					scroll.setBlessed(blankScroll.isBlessed());
					scroll.setIdentified(blankScroll.isIdentified());
					scroll.setTempLocation(blankScroll.getTempX(), blankScroll.getTempY());
					Singletons.player.removeItem(blankScroll);
					Singletons.player.getItemArray().addItem(scroll, false);
					SoundDefines.playLootSound(scroll);
					ParticleEffects.showRefillEffect(Singletons.player.getX(), Singletons.player.getY());
					Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "Scribe's tools magically copy the contents on a blank scroll."));
					this.updateItemAnims();
					GameLogic.skipTurn();
					return true;
				}
			}
			Singletons.combatLog.println(Localization.getString (StrCat.InventoryWindow, "You can't copy %s with scribe's tools.", item.getTheName(false)));
			SoundDefines.playSound(Sound.CantUse);
			return false;
		}

		/// <summary>
		/// Records gold paid for a service in GOLD_SPENT, plays the coin sound, and refreshes the
		/// town texts and sprites. Selling and storing update their statistics themselves.
		/// </summary>
		private void updateGoldSpent (int goldCoins)
		{
			Statistics.inc(Statistic.GOLD_SPENT, goldCoins);
			SoundDefines.playSound(Sound.UseCoins);
			Singletons.townWindow.updateStatusTexts();
			this.updateItemAnims();
		}
	}
}
