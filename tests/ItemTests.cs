using System;
using System.Collections.Generic;
using Jaldalin.Gfx;
using Rogue;
using Rogue.Gfx.Windows;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ItemTests
{
	public ItemTests()
	{
		GameSetup.initialize();
	}

	[Fact]
	public void RandomItemsComeInSeveralKindsAndABackpackStacksCoinsUntilFull()
	{
		HashSet<Type> kinds = new HashSet<Type>();
		for (int i = 0; i < 200; i++)
			kinds.Add(Item.createRandomItem().GetType());
		Assert.True(kinds.Count >= 5, "kinds: " + string.Join(", ", kinds));

		// a creature's backpack
		ItemArray backpack = new ItemArray(7, 7);
		Coin gold = (Coin)Item.createItem("Gold Coin");
		Assert.True(backpack.addItem(gold));
		Assert.True(backpack.stackItem(Item.createItem("Gold Coin")));
		Assert.Equal(2, gold.getItemCount());
		Assert.Equal(1, backpack.getItemCount());

		int cells = 1;
		while (cells < 100 && backpack.addItem(Item.createItem("Gold Coin")))
			cells++;
		Assert.Equal(7 * 7, cells);
		Assert.False(backpack.addItem(Item.createItem("Gold Coin")));
		Assert.Equal(7 * 7, backpack.getItemCount());
	}

	[Fact]
	public void TheDungeonMerchantsShowWaresTradesItsMerchandise()
	{
		Player hero = GameSetup.enterGame("Trader");
		// only the hero is left, and the merchant stands beside him
		for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
			if (Singletons.area.getCreature(i) != hero)
				Singletons.area.removeCreature(Singletons.area.getCreature(i));
		// a merchant whose first ware is not gold, which would stack with the hero's
		Human merchant;
		do
			merchant = new Human("Merchant");
		while (merchant.getMerchandise().getItem(0) is Coin);
		ItemArray wares = merchant.getMerchandise();
		// on a bare cell, which use takes for the talk
		Assert.NotNull(GameSetup.findBareFloor(1, out int dx, out int dy));
		Singletons.area.addCreature(merchant, hero.getX() + dx, hero.getY() + dy);
		// the talk, and Return on its first reply, STR_SHOW_WARES
		GameLogic.use(dx, dy);
		Assert.Same(merchant, Singletons.dialogueWindow.getCreature());
		Singletons.dialogueWindow.processInputEvent(InputEvent.KEY_PRESSED, new InputKey(KeyCode.Return));
		Assert.Equal(InventoryMode.Buy, Singletons.inventoryWindow.getMode());
		Assert.Same(wares, Singletons.lootWindow.getItemArray());
		for (int i = 0; i < 20; i++)
			GameSetup.frame();
		// Return buys the first ware with gold
		Item ware = wares.getItem(0);
		int cost = ware.getTradeCost();
		Assert.True(hero.getItemArray().addGoldCoins(cost));
		int gold = hero.getItemArray().getCombinedGoldCoins();
		AnimObject keys = Singletons.gameScreen.getFocusTarget();
		Singletons.lootWindow.setCursorLocation(ware);
		keys.processInputEvent(InputEvent.KEY_PRESSED, new InputKey(KeyCode.Return));
		Assert.Equal(gold - cost, hero.getItemArray().getCombinedGoldCoins());
		Assert.True(hero.getItemArray().contains(ware));
		Assert.False(wares.contains(ware));
		// Tab, then Ctrl and Return sell an identified ring into the cell the ware left
		Item ring = Item.createItem("Ring of Brutality", true);
		ring.setIdentified(true);
		Assert.True(hero.getItemArray().addItem(ring, false));
		keys.processInputEvent(InputEvent.KEY_PRESSED, new InputKey(KeyCode.Tab));
		Assert.Equal(InventoryMode.Sell, Singletons.inventoryWindow.getMode());
		int price = ring.getTradeCost();
		Assert.True(price > 0);
		Singletons.inventoryWindow.setCursorLocation(ring);
		InputEvent.ctrlPressed = true;
		keys.processInputEvent(InputEvent.KEY_PRESSED, new InputKey(KeyCode.Return));
		InputEvent.ctrlPressed = false;
		Assert.Equal(gold - cost + price, hero.getItemArray().getCombinedGoldCoins());
		Assert.False(hero.getItemArray().contains(ring));
		Assert.True(wares.contains(ring));
		// Escape ends the trade
		keys.processInputEvent(InputEvent.KEY_PRESSED, new InputKey(KeyCode.Escape));
		Assert.Equal(InventoryMode.Undefined, Singletons.inventoryWindow.getMode());
		Assert.False(Singletons.lootWindow.isShown());
	}
}
