/*
 * Shows a popup where the player picks one of three enchant options for an item. `show` fills the
 * three slots, grows the window from its current scale and points the loot tip window at the
 * selected choice. The cursor moves with `moveCursor` or, for the mouse, by hit-testing the slots
 * in `handleInputEvent`. Confirming copies the chosen enchant onto the item, shrinks the window
 * and logs the result. It then returns the inventory to enchant mode when the town window is
 * shown, and hides the inventory otherwise; `handleAnimEvent` turns visibility off once the shrink
 * reaches scale zero.
 */
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Items;
namespace Rogue.Gfx.Windows
{
	public class EnchantWindow : ImageAnim, AnimListener, InputListener
	{
		public const int CHOICES = 3;
		private TextAnim titleText;
		private ImageAnim cursorAnim;
		private ItemAnim[] itemAnims;
		private Item item;
		private int index;
		private Mutator mutator;
		private bool shown;
		public EnchantWindow()
			: base("EnchantWindow", "rogue/images/interface/enchantWindow", 188, AnimObject.screenHeight >= 1200 ? 191 : 71, AnimObject.Align.Bottom)
		{
			this.setClickable(true);
			this.setVisible(false);
			this.setZOffset(1.2f);
			this.titleText = new TextAnim("TitleText", 24, 10, Localization.getString(StrCat.EnchantWindow, "Choose enchant:"), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.TopLeft);
			this.titleText.setTintColor(ColorDefines.ORANGE);
			this.addChild(this.titleText);
			this.cursorAnim = new ImageAnim("Cursor", ImageDefines.ITEM_SELECT_TEXTURES[5], 25, 56, 2, 1, AnimObject.Align.TopLeft);
			this.addChild(this.cursorAnim);
			this.itemAnims = new ItemAnim[EnchantWindow.CHOICES];
			for (int i = 0; i < this.itemAnims.Length; i++)
			{
				// Slot centres sit at x offsets -142, 0 and 142 from the window centre, matching
				// the 142-pixel cursor step used by `setIndex`.
				this.itemAnims[i] = new ItemAnim("ItemAnim" + i, -142 + i * 142, 14, AnimObject.Align.Center);
				this.addChild(this.itemAnims[i]);
			}
			this.mutator = new Mutator(this);
			this.addInputListener(this);
			this.addAnimListener(this);
			// The window starts at scale zero, so the first `show` grows it from nothing.
			this.setScale(0f, false);
		}
		public bool isShown()
		{
			// This still returns true while the hide animation runs, so a shrinking window counts
			// as open.
			return this.shown || this.mutator.isRunning();
		}
		public void show(Item item, List<Item> choices)
		{
			// Null input or a list not exactly `CHOICES` long leaves the window untouched.
			if (item == null || choices == null || choices.Count != EnchantWindow.CHOICES)
			{
				return;
			}
			this.item = item;
			// These are reference comparisons, so slot images are hidden only when the target is
			// the very hood or shirt object the player wears.
			bool visible = (object)item != (object)Singletons.player.getHood() && (object)item != (object)Singletons.player.getShirt();
			for (int i = 0; i < EnchantWindow.CHOICES; i++)
			{
				this.itemAnims[i].setItem(choices[i]);
				this.itemAnims[i].setVisible(visible);
			}
			this.setIndex(0);
			this.shown = true;
			// Stopping and clearing first makes the 150-unit grow start from whatever scale an
			// interrupted hide left behind.
			this.mutator.stop();
			this.mutator.clearMutations();
			this.mutator.addMutation(new Mutation(150L, new Scale(this.getScaleX(), this.getScaleY()), new Scale(1f, 1f)));
			this.mutator.start();
			this.setVisible(true);
			SoundDefines.playSound(Sound.ShowWindow, null, null);
			if (!Singletons.lootTipWindow.isShown())
			{
				Singletons.lootTipWindow.show();
			}
			Singletons.lootTipWindow.setItem(this.itemAnims[0].getItem());
		}
		public void hide()
		{
			if (this.shown)
			{
				this.shown = false;
				this.mutator.stop();
				this.mutator.clearMutations();
				this.mutator.addMutation(new Mutation(150L, new Scale(this.getScaleX(), this.getScaleY()), new Scale(0f, 0f)));
				this.mutator.start();
				SoundDefines.playSound(Sound.HideWindow, null, null);
			}
		}
		/// <summary>
		/// `dy` is ignored because the choices form a single row.
		/// </summary>
		public void moveCursor(int dx, int dy)
		{
			this.setIndex(this.index + dx);
		}
		private void setIndex(int index)
		{
			if (this.index != index)
			{
				// The index is clamped to 0..2; for example, index 2 with `dx` 1 stays 2, and the
				// cursor x becomes 25, 167 or 309.
				this.index = ((index < 0) ? 0 : ((index >= EnchantWindow.CHOICES) ? 2 : index));
				this.cursorAnim.setPosition(25 + this.index * 142, 56);
			}
			// The loot tip is refreshed even when the index did not change, so `show` always
			// updates it.
			Singletons.lootTipWindow.setItem(this.itemAnims[this.index].getItem());
		}
		public void handleAnimEvent(AnimEvent e)
		{
			// Only the end of a shrink leaves scale at zero; the end of a grow leaves the window
			// visible.
			if (e.getID() == AnimEvent.ANIM_ENDED && this.getScaleX() == 0f)
			{
				this.setVisible(false);
			}
		}
		public void handleEnterButton()
		{
			Item item = this.itemAnims[this.index].getItem();
			SoundDefines.playSound(Sound.SpellCastEffect, Singletons.player, null);
			((Enchantable)this.item).setEnchant(((Enchantable)item).getEnchant());
			this.hide();
			if (this.item.isIdentified())
			{
				Actions.identifyItem(Singletons.player, this.item);
			}
			if (this.item is Weapon || this.item is Armour || this.item is Shield)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.EnchantWindow, "You make your choice and the item is enchanted as %s.", new object[]
				{
					this.item.getPrefixedName(false)
				}), false);
			}
			else
			{
				Singletons.combatLog.println(Localization.getString(StrCat.EnchantWindow, "You make your choice and %s is enchanted.", new object[]
				{
					this.item.getTheName(false)
				}), false);
			}
			if (Singletons.townWindow.isShown())
			{
				Singletons.inventoryWindow.setMode(InventoryMode.Enchant);
				Singletons.inventoryWindow.showCursor();
				Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
			}
			else
			{
				Singletons.inventoryWindow.hide();
			}
			Singletons.player.processCreatureEvent(new CreatureEvent(CreatureEvent.EQUIPMENT_CHANGED, Singletons.player, 0L));
		}
		public void handleInputEvent(InputEvent e)
		{
			int x = e.getX();
			int y = e.getY();
			int num = -1;
			for (int i = 0; i < EnchantWindow.CHOICES; i++)
			{
				// Each slot's hit box is 134 pixels wide and runs from y 56 to 256; for example, x
				// = 200 falls in slot 1 (167 to 300).
				if (x >= 25 + i * 142 && x < 159 + i * 142 && y >= 56 && y < 256)
				{
					// On desktop, hovering selects a slot and a left release confirms it. On
					// mobile, the first tap selects a slot and a second release on the same slot
					// confirms it.
					if (!Singletons.MOBILE)
					{
						num = i;
						this.setIndex(i);
						break;
					}
					if (e.getButton() != InputEvent.LEFT_BUTTON || e.getID() != InputEvent.MOUSE_RELEASED)
					{
						break;
					}
					if (this.index == i)
					{
						num = i;
						break;
					}
					this.setIndex(i);
					break;
				}
			}
			if (e.getID() == InputEvent.MOUSE_RELEASED && e.getButton() == InputEvent.LEFT_BUTTON)
			{
				if (num >= 0 && e.getID() == InputEvent.MOUSE_RELEASED)
				{
					this.handleEnterButton();
				}
				// Any left release, inside a slot or not, hands focus back to the town window's
				// focus target.
				AnimObject.gfx.requestFocus(Singletons.townWindow.getFocusTarget());
			}
		}
	}
}
