/*
 * Gold coin stacks: a stackable item whose count setItemCount holds to 1..50 and which is saved as
 * an itemcount attribute. The description shows the player's combined gold and, when Statistics
 * reports any stored, the stored amount too. createCoinList returns a list holding only the Gold
 * Coin template.
 */
using System;
using Jaldalin.XML;

namespace Rogue.Logic.Items {
	public class Coin : Item, Stackable {
		/// <summary>
		/// Property flag read by isGoldCoin and added to the template's base property value in
		/// createCoinList.
		/// </summary>
		public const long GOLD_COIN		= 281474976710656L;
		
		public const int STACK_SIZE = 50;
		
		private int itemCount;

		public Coin () : base(ItemType.Coin) {
			this.setIdentified(true);
		}

		/// <summary>
		/// Copies through the base Item copy constructor plus the count. Like Arrow's XML
		/// constructor, the XML one below forces the coin identified after loading.
		/// </summary>
		public Coin (Coin coin) : base((Item)coin) {
			this.itemCount = coin.itemCount;
		}

		public Coin (XMLNode node) : base(ItemType.Coin) {
			this.fromXMLNode(node);
			this.setIdentified(true);
		}

		public override Item duplicate () {
			return new Coin(this);
		}

		public override XMLTree toXMLTree () {
			XMLTree tree = base.toXMLTree();
			
			tree.getRoot().addAttribute("itemcount", this.itemCount.ToString());

			return tree;
		}

		public override void fromXMLNode (XMLNode node) {
			base.fromXMLNode(node);
			// A missing itemcount attribute leaves the current count unchanged.
			if(node != null) {
				if(node.getAttribute("itemcount") != null) {
					this.itemCount = node.getIntAttribute("itemcount");
				}
			}
		}

		public override string getLocalizedName () {
			// Only a count of 1 uses the singular name. Any other count, including 0, is shown as
			// a number followed by the CoinStacks text.
			if(this.itemCount == 1)
			{
				return Localization.getString(StrCat.CoinNames, this.getName());
			}
			else {
				return this.itemCount.ToString()+" "
					+Localization.getString(StrCat.CoinStacks, this.getName());
			}
		}

		public override string getDesc () {
			// Needs Singletons.player. If more than 0 gold is stored, the "StoredCoins" text gets
			// both numbers, for example 120 and 40. Otherwise the coin's own key gets only the
			// total.
			int total = Singletons.player.getCombinedGoldCoins();
			int stored = Statistics.get(Statistic.GOLD_STORED);
			if(stored > 0) {
				return Localization.getString(StrCat.CoinDescs, "StoredCoins",
					new object[]{total, stored});
			} else {
				return Localization.getString(StrCat.CoinDescs, this.getName(),
					new object[]{total});
			}
		}
		
		public bool isGoldCoin () {
			return this.getProperty(Coin.GOLD_COIN);
		}
		
		//Stackable
		public bool stacksWith (Stackable stackable) {
			// Merges only with another Coin whose name compares equal.
			return (stackable is Coin && ((Coin)stackable).getName().CompareTo(this.getName()) == 0);
		}
		
		public int getItemCount () {
			return this.itemCount;
		}

		public int getStackSize () {
			return Coin.STACK_SIZE;
		}

		public int getImageCount (bool world) {
			// 50 images in the inventory view and 10 in the world.
			if(!world) {
				return Coin.STACK_SIZE;
			} else {
				return 10;
			}
		}

		/// <summary>
		/// Unlike Arrow, the cap is fixed. A value of 0 becomes 1, 75 becomes 50, and 30 stays 30.
		/// </summary>
		public void setItemCount (int itemCount) {
			if(itemCount <= 0) {
				this.itemCount = 1;
			} else if(itemCount > Coin.STACK_SIZE) {
				this.itemCount = Coin.STACK_SIZE;
			} else {
				this.itemCount = itemCount;
			}
		}
		
		public override string getLootTipString () {
			return null;
		}

		/*===============
		 * Static methods
		 ===============*/
		public static XMLTree createCoinList () {
			// The list has probability 8 and holds a single template.
			XMLTree list = new XMLTree("<list name=\"Coin list\" probability=\"8\"/>");
			
			Coin coin = new Coin();
			coin.setName("Gold Coin");
			coin.setProbability(10);
			coin.setSize(1, 1);
			coin.setProperties(Coin.GOLD_COIN+67108864L);
			coin.setBaseCost(1);
			list.getRoot().addChild(coin.toXMLTree().getRoot());

			return list;
		}
	}
}
