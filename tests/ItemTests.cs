using System;
using System.Collections.Generic;
using Rogue.Logic.Items;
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
}
