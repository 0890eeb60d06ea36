/*
 * Arrow, bolt and feather items that stack and may carry a damage expression. Each kind is stored
 * as item property flags, which the is* and set* accessors read or write one flag at a time. State
 * is saved by toXMLTree and read back by fromXMLNode; the XML constructor calls fromXMLNode and
 * then forces the item identified. setItemCount clamps through getStackSize, which looks at the
 * current count and the player's items, so those can change how far a new count is cut down.
 * createArrowList builds the template list of every arrow kind as an XML tree.
 */
using System;
using Jaldalin.XML;

namespace Rogue.Logic.Items {
	/// <summary>
	/// Implements Stackable for merging and counting. It implements Legendary only so that the item
	/// named "Holy Bolt" can report a legendary name and description; the legendary setters do
	/// nothing.
	/// </summary>
	public class Arrow : Item, Stackable, Legendary {
		/// <summary>
		/// Property flags tested through Item.getProperty. createArrowList adds one or two of them
		/// to a base property value to form each kind.
		/// </summary>
		public const long ARROW			= 281474976710656L;
		public const long BOLT			= 562949953421312L;
		public const long SHOT			= 1125899906842624L;
		public const long FLAMING		= 2251799813685248L;
		public const long FREEZING		= 4503599627370496L;
		public const long SHOCKING		= 9007199254740992L;
		public const long KNOCKOUT		= 18014398509481984L;
		public const long HOLY			= 36028797018963968L;
		
		/// <summary>
		/// Default stack limit. The same constant also gives the feather image count and the Holy
		/// Bolt base cost.
		/// </summary>
		public const int STACK_SIZE = 12;
		
		/// <summary>
		/// Image index used when the ammunition is shown in the off hand; it stays 0 unless set or
		/// loaded.
		/// </summary>
		private int offhandImage;
		/// <summary>
		/// Count in the stack. Only setItemCount clamps it; the copy constructor, fromXMLNode and
		/// removeArrow write it directly, so it can be 0 or larger than the stack size.
		/// </summary>
		private int itemCount;
		
		/// <summary>
		/// Damage per shot. It is null for feathers, which then write no damage child and give no
		/// loot tip.
		/// </summary>
		private Damage damage;

		/// <summary>
		/// Freshly built arrows are always marked identified.
		/// </summary>
		public Arrow () : base(ItemType.Arrow) {
			this.setIdentified(true);
		}

		/// <summary>
		/// Copies through the base Item copy constructor, then builds a new Damage from the
		/// source's. The duplicate's damage can then change without affecting the original. A null
		/// damage stays null.
		/// </summary>
		public Arrow (Arrow arrow) : base((Item)arrow) {
			this.offhandImage = arrow.offhandImage;
			this.itemCount = arrow.itemCount;
			if(arrow.damage != null) {
				this.damage = new Damage(arrow.damage);
			}
		}

		/// <summary>
		/// fromXMLNode runs first and setIdentified(true) runs after it, so the loaded arrow ends
		/// up identified whatever the XML says.
		/// </summary>
		public Arrow (XMLNode node) : base(ItemType.Arrow) {
			this.fromXMLNode(node);
			this.setIdentified(true);
		}

		public override Item duplicate () {
			return new Arrow(this);
		}

		/// <summary>
		/// Adds offhandimage and itemcount attributes to the base item's root. If there is damage,
		/// it also appends a copy of the damage tree's root as a child, which fromXMLNode finds by
		/// the name "damage".
		/// </summary>
		public override XMLTree toXMLTree () {
			XMLTree tree = base.toXMLTree();
			
			tree.getRoot().addAttribute("offhandimage", offhandImage.ToString());
			tree.getRoot().addAttribute("itemcount", itemCount.ToString());

			if(this.damage != null) {
				XMLNode child = this.damage.toXMLTree().getRoot();
				tree.getRoot().addChild(new XMLNode(child));
			}
			
			return tree;
		}

		/// <summary>
		/// Attributes missing from the node leave the current field values alone. The loop follows
		/// getNext() for countChildren() steps, and each node named "damage" replaces the current
		/// damage. With several such nodes the last one wins; with none, the existing damage is
		/// kept.
		/// </summary>
		public override void fromXMLNode (XMLNode node) {
			base.fromXMLNode(node);
			if(node != null) {
				if(node.getAttribute("offhandimage") != null) {
					this.offhandImage = node.getIntAttribute("offhandimage");
				}
				if(node.getAttribute("itemcount") != null) {
					this.itemCount = node.getIntAttribute("itemcount");
				}

				if(node.getChild() != null) {
					XMLNode child = node.getChild();
					int children = node.countChildren();

					for(int i = 0; i < children; i++) {
						if(child.getName().CompareTo("damage") == 0) {
							this.damage = new Damage(child);
						}
						child = child.getNext();
					}
				}
			}
		}

		public override string getLocalizedName () {
			// Only a count of exactly 1 uses the singular name. Any other count, including 0, gets
			// the count as a prefix: 7 gives "7 " followed by the ArrowStacks text for the name.
			if(this.itemCount == 1) {
				return Localization.getString(StrCat.ArrowNames, this.getName());
			} else {
				return this.itemCount.ToString()+" "+Localization.getString(StrCat.ArrowStacks, this.getName());
			}
		}

		public override string getDesc () {
			return Localization.getString(StrCat.ArrowDescs, this.getName());
		}
		
		public int getOffhandImage () {
			return this.offhandImage;
		}

		/// <summary>
		/// Feathers are recognised by absence: any item without both the ARROW and the BOLT flag
		/// counts, whatever other flags it has.
		/// </summary>
		public bool isFeather () {
			return !this.getProperty(Arrow.ARROW) && !this.getProperty(Arrow.BOLT);
		}

		public bool isArrow () {
			return this.getProperty(Arrow.ARROW);
		}

		public bool isBolt () {
			return this.getProperty(Arrow.BOLT);
		}

		public bool isShot () {
			return this.getProperty(Arrow.SHOT);
		}

		public bool isFlaming () {
			return this.getProperty(Arrow.FLAMING);
		}

		public bool isFreezing () {
			return this.getProperty(Arrow.FREEZING);
		}

		public bool isShocking () {
			return this.getProperty(Arrow.SHOCKING);
		}

		public bool isKnockout () {
			return this.getProperty(Arrow.KNOCKOUT);
		}

		public bool isHoly () {
			return this.getProperty(Arrow.HOLY);
		}

		public Damage getDamage () {
			return this.damage;
		}
		
		/// <summary>
		/// The count never goes below 0. Unlike setItemCount, this can leave a stack of 0.
		/// </summary>
		public void removeArrow () {
			if(this.itemCount > 0) {
				this.itemCount--;
			}
		}

		public void setOffhandImage (int offhandImage) {
			this.offhandImage = offhandImage;
		}

		public void setArrow (bool state) {
			this.setProperty(Arrow.ARROW, state);
		}

		public void setBolt (bool state) {
			this.setProperty(Arrow.BOLT, state);
		}

		public void setShot (bool state) {
			this.setProperty(Arrow.SHOT, state);
		}

		public void setDamage (Damage damage) {
			this.damage = damage;
		}
		
		//Stackable
		public bool stacksWith (Stackable stackable) {
			// Two stacks merge only when the other item is also an Arrow and the names compare
			// equal. Flags, damage and count are not compared.
			return (stackable is Arrow && ((Arrow)stackable).getName().CompareTo(this.getName()) == 0);
		}
		
		public int getItemCount () {
			return this.itemCount;
		}

		/// <summary>
		/// Rules are checked in order. Knabstick always gets 120. An arrow or bolt gets 24 while
		/// the player holds "High Capacity Quiver". Otherwise a stack already above 12 reports its
		/// own count, so 20 gives 20 and a loaded or copied oversized stack is never over its
		/// limit. Anything else gets 12.
		/// </summary>
		public int getStackSize () {
			if(this.getName().CompareTo("Knabstick") == 0) {
				return 120;
			} else if(!this.isFeather() && Singletons.player != null && Singletons.player.getItemArray().contains("High Capacity Quiver", -1)) {
				return 24;
			} else if(this.itemCount > Arrow.STACK_SIZE) {
				return this.itemCount;
			} else {
				return Arrow.STACK_SIZE;
			}
		}

		/// <summary>
		/// The world flag is ignored. Non-feathers use 10 images and feathers use STACK_SIZE.
		/// </summary>
		public int getImageCount (bool world) {
			if(!this.isFeather()) {
				return 10;
			}
			return Arrow.STACK_SIZE;
		}

		/// <summary>
		/// Clamps into 1..getStackSize(), so 0 or a negative value becomes 1. Because getStackSize
		/// reads the current count, the cap can depend on it. With no quiver, a stack of 5 set to
		/// 30 becomes 12, but a stack of 20 set to 30 becomes 20.
		/// </summary>
		public void setItemCount (int itemCount) {
			if(itemCount <= 0) {
				this.itemCount = 1;
			} else if(itemCount > this.getStackSize()) {
				this.itemCount = this.getStackSize();
			} else {
				this.itemCount = itemCount;
			}
		}
		
		/// <summary>
		/// Only arrows with damage get a tip: the damage expression, then an indented "Piercing"
		/// line. Without damage the result is null.
		/// </summary>
		public override string getLootTipString () {
			if(this.damage != null) {
				return Localization.getString(StrCat.LootTips, "Damage: %s", new object[]{this.damage.getExpression()})
					+ "\n  - "+Localization.getString(StrCat.LootTips, "Piercing");
			}
			return null;
		}

		//Legendary
		public bool canInbueLegendaryEffect () {
			// Arrows never accept a new legendary effect.
			return false;
		}

		public string getLegendaryEffectName () {
			// Only the item named "Holy Bolt" has a legendary name; every other arrow returns
			// null.
			if(this.getName().CompareTo("Holy Bolt") == 0) {
				return Localization.getString(StrCat.LegendaryNames, "Holy Bolt");
			}
			return null;
		}

		public string getLegendaryEffectDesc () {
			// Same name test as getLegendaryEffectName, using the description category instead.
			if(this.getName().CompareTo("Holy Bolt") == 0) {
				return Localization.getString(StrCat.LegendaryDescs, "Holy Bolt");
			}
			return null;
		}
		
		public bool hasLegendaryEffect (string name) {
			// Compares the given name with the item's own name. A Holy Bolt asked about "Holy
			// Bolt" answers true, and any arrow answers true for its own name.
			return this.getName().CompareTo(name) == 0;
		}

		public void setLegendaryEffect (string name) {
			//does nothing
		}
		public int getCooldown () {
			//does nothing
			return 0;
		}
		public void setCooldown (int cooldown) {
			//does nothing
		}
		
		/*===============
		 * Static methods
		 ===============*/
		public static XMLTree createArrowList () {
			// The root list has probability 16. Each template below is added as a child in this
			// order.
			XMLTree list = new XMLTree("<list name=\"Arrow list\" probability=\"16\"/>");

			// One variable is reused. Each template is serialized by toXMLTree right after it is
			// set up, so reassigning the variable does not change earlier entries.
			Arrow arrow = null;
			
			arrow = new Arrow();
			arrow.setName("Feather");
			arrow.setImageIndex(0);
			arrow.setProbability(2);
			arrow.setSize(1, 1);
			// Feather gets only the STACKABLE property, with no damage and no offhand image, so
			// isFeather is true for it.
			arrow.setProperties(Item.STACKABLE);
			arrow.setBaseCost(1);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());

			arrow = new Arrow();
			arrow.setName("Arrow");
			arrow.setImageIndex(0);
			arrow.setOffhandImage(27);
			// Damage is given as an expression string such as "D3" or "D3+1". Some templates also
			// pass a second number to the Damage constructor.
			arrow.setDamage(new Damage("D3"));
			arrow.setProbability(10);
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW);
			arrow.setBaseCost(2);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Fine Arrow");
			arrow.setImageIndex(1);
			arrow.setOffhandImage(29);
			arrow.setDamage(new Damage("D3+1"));
			arrow.setProbability(2);
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW);
			arrow.setBaseCost(4);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Stick");
			arrow.setImageIndex(2);
			arrow.setOffhandImage(25);
			arrow.setDamage(new Damage("1"));
			arrow.setProbability(10);
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW);
			arrow.setBaseCost(1);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Magical Arrow");
			arrow.setImageIndex(3);
			arrow.setOffhandImage(80);
			// Templates that never call setProbability, like this one, keep the base item's
			// default probability.
			arrow.setDamage(new Damage("D3+1", 65));
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW);
			arrow.setBaseCost(6);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Flaming Arrow");
			arrow.setImageIndex(4);
			arrow.setOffhandImage(81);
			arrow.setDamage(new Damage("D3+1", 3));
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW + Arrow.FLAMING);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Freezing Arrow");
			arrow.setImageIndex(5);
			arrow.setOffhandImage(82);
			arrow.setDamage(new Damage("D3+1", 5));
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW + Arrow.FREEZING);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Shocking Arrow");
			arrow.setImageIndex(6);
			arrow.setOffhandImage(83);
			arrow.setDamage(new Damage("D3+1", 9));
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW + Arrow.SHOCKING);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Knockout Arrow");
			arrow.setImageIndex(7);
			arrow.setOffhandImage(84);
			arrow.setDamage(new Damage("D3+1", 513));
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW + Arrow.KNOCKOUT);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Bolt");
			arrow.setImageIndex(0);
			arrow.setOffhandImage(47);
			arrow.setDamage(new Damage("D3"));
			arrow.setProbability(10);
			// Bolts take 1x2 cells where arrows take 1x3, and they use the BOLT flag instead of
			// ARROW.
			arrow.setSize(1, 2);
			arrow.setProperties(218103808L + Arrow.BOLT);
			arrow.setBaseCost(2);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Fine Bolt");
			arrow.setImageIndex(1);
			arrow.setOffhandImage(49);
			arrow.setDamage(new Damage("D3+1"));
			arrow.setProbability(2);
			arrow.setSize(1, 2);
			arrow.setProperties(218103808L + Arrow.BOLT);
			arrow.setBaseCost(4);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Holy Bolt");
			arrow.setImageIndex(2);
			arrow.setOffhandImage(92);
			arrow.setDamage(new Damage("D3+1", 65));
			arrow.setSize(1, 2);
			// Holy Bolt is the only template built on a different base property value. Its base
			// cost reuses STACK_SIZE, which is 12.
			arrow.setProperties(218238976L + Arrow.BOLT + Arrow.HOLY);
			arrow.setBaseCost(Arrow.STACK_SIZE);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Magical Bolt");
			arrow.setImageIndex(3);
			arrow.setOffhandImage(85);
			arrow.setDamage(new Damage("D3+1", 65));
			arrow.setSize(1, 2);
			arrow.setProperties(218103808L + Arrow.BOLT);
			arrow.setBaseCost(6);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Flaming Bolt");
			arrow.setImageIndex(4);
			arrow.setOffhandImage(86);
			arrow.setDamage(new Damage("D3+1", 3));
			arrow.setSize(1, 2);
			arrow.setProperties(218103808L + Arrow.BOLT + Arrow.FLAMING);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Freezing Bolt");
			arrow.setImageIndex(5);
			arrow.setOffhandImage(87);
			arrow.setDamage(new Damage("D3+1", 5));
			arrow.setSize(1, 2);
			arrow.setProperties(218103808L + Arrow.BOLT + Arrow.FREEZING);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Shocking Bolt");
			arrow.setImageIndex(6);
			arrow.setOffhandImage(88);
			arrow.setDamage(new Damage("D3+1", 9));
			arrow.setSize(1, 2);
			arrow.setProperties(218103808L + Arrow.BOLT + Arrow.SHOCKING);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			arrow.setName("Knockout Bolt");
			arrow.setImageIndex(7);
			arrow.setOffhandImage(89);
			arrow.setDamage(new Damage("D3+1", 513));
			arrow.setSize(1, 2);
			arrow.setProperties(218103808L + Arrow.BOLT + Arrow.KNOCKOUT);
			arrow.setBaseCost(8);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());
			
			arrow = new Arrow();
			// Knabstick sets neither probability nor base cost. Its name alone gives it the 120
			// limit in getStackSize.
			arrow.setName("Knabstick");
			arrow.setImageIndex(1);
			arrow.setOffhandImage(29);
			arrow.setDamage(new Damage("D3+1"));
			arrow.setSize(1, 3);
			arrow.setProperties(218103808L + Arrow.ARROW);
			list.getRoot().addChild(arrow.toXMLTree().getRoot());

			return list;
		}
	}
}
