/*
 * Models container tiles (barrels, casks, crates, chests, bookcases, cupboards and tables) that
 * hold an item list the player can browse, pick open or kick apart. The subtype picks the name,
 * the loot mix in createItem and, for chests and cupboards, a random lock and trap with its
 * damage. Use and break difficulties follow the broken, locked and triggerable flags. A first
 * failed use on a locked container marks it triggerable, which lowers later difficulty, and the
 * next success disarms it. Items and trap damage are saved as child nodes of the tile's XML.
 */
using System;
using System.Collections.Generic;
using Jaldalin.XML;
using Jaldalin.Utils;
using Jaldalin.Gfx.Anims;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons {

	public class Storage:Tile, Usable, Browsable, Breakable, Crushable {

		/// <summary>
		/// Subtype codes run from 0 to 6. STORAGE_TYPES is their count and bounds both random picks
		/// and the wrap-around in toggleSubType.
		/// </summary>
		public const int STORAGE_TYPES = 7;
		public const int BARREL = 0;
		public const int CASK = 1;
		public const int CRATE = 2;
		public const int CHEST = 3;
		public const int BOOKCASE = 4;
		public const int CUPBOARD = 5;
		public const int TABLE = 6;
	
		/// <summary>
		/// Trap damage, set only when setSubType traps a chest or cupboard and null otherwise. It
		/// is returned as both use and break damage.
		/// </summary>
		private Damage damage;
		/// <summary>
		/// Contents; getItems hands out this live list, while getItemCount reports it as empty when
		/// the container is broken or locked.
		/// </summary>
		private List<Item> items;

		public Storage():this(RNG.random(Storage.STORAGE_TYPES)) {}

		/// <summary>
		/// A full container makes three item attempts, otherwise a D3 roll of attempts. createItem
		/// can return null, so fewer items may be stored.
		/// </summary>
		public Storage(int subtype, bool full = false):base(TileType.Storage) {
			items = new List<Item>();
			setBurnable(true);
			setSubType(subtype);
			int count = full? 3: Dice.roll("D3");
			for(int i = 0; i < count; i++) {
				Item item = createItem();
				if(item != null) {
					items.Add(item);
				}
			}
		}

		/// <summary>
		/// The duplicate keeps the tile state copied by the base but rolls its own contents instead
		/// of taking the source's list.
		/// </summary>
		public Storage(Storage storage):base(storage) {
			items = new List<Item>();
			int count = Dice.roll("D3");
			for(int i = 0; i < count; i++) {
				Item item = createItem();
				if(item != null) {
					items.Add(item);
				}
			}
		}

		public Storage(XMLNode node):base(TileType.Storage) {
			fromXMLNode(node);
		}
	
		/// <summary>
		/// Cycles to the next subtype, wrapping 6 back to 0. It then clears any lock or trap that
		/// setSubType just rolled, so a toggled container always ends unlocked and untrapped.
		/// </summary>
		public override void toggleSubType() {
			int subtype = getSubType() + 1;
			if(subtype == STORAGE_TYPES) {
				subtype = 0;
			}
			setSubType(subtype);
			setLocked(false);
			setTrapped(false);
		}

		public override Tile duplicate() {
			return new Storage(this);
		}		

		/// <summary>
		/// Broken images use 49 plus twice the subtype, so a broken chest (3) gives 55. Intact ones
		/// use 48 plus twice the subtype when shown closed, 80 plus twice it with items, and 81
		/// plus twice it when empty; a crate holding two items gives 84.
		/// </summary>
		public override int getImageIndex() {
			int subtype = getSubType();
			if(isBroken()) {
				return 49 + subtype * 2;
			}
			switch(subtype) {
				case BARREL:
				case CASK:
				case CRATE:
				case BOOKCASE:
				// These containers show the closed image only when holding exactly three items.
				case TABLE:	return items.Count == 3? (48 + subtype * 2): items.Count > 0? (80 + subtype * 2): (81 + subtype * 2);
				case CHEST:
				// Chests and cupboards show the closed image while locked, whatever they hold.
				case CUPBOARD: return isLocked()? (48 + subtype * 2): items.Count > 0? (80 + subtype * 2): (81 + subtype * 2);
			}
			return 0;
		}

		public override string onEntry() {
			if(!Singletons.player.isBlinded() && isBroken()) {
				return Localization.getString(StrCat.TileLogs, "You see a broken %s here.", getLocalizedName().ToLower());
			}
			return null;
		}

		public override string onLook() {
			if(isBroken()) {
				return Localization.getString(StrCat.TileLogs, "You see a broken %s.", getLocalizedName().ToLower());
			}
			if(items.Count == 0) {
				return Localization.getString(StrCat.TileLogs, "You see an empty %s.", getLocalizedName().ToLower());
			}		
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		/// <summary>
		/// Each item becomes a child node after the base tile data, followed by one damage node
		/// when trap damage is set; fromXMLNode reads them back by node name.
		/// </summary>
		public override XMLTree toXMLTree() {
			XMLTree tree = base.toXMLTree();
			for(int i = 0; i < items.Count; i++) {
				XMLNode node = items[i].toXMLTree().getRoot();
				tree.getRoot().addChild(new XMLNode(node));
			}
			if(damage != null) {
				XMLNode node = damage.toXMLTree().getRoot();
				tree.getRoot().addChild(new XMLNode(node));
			}
			return tree;
		}

		public override void fromXMLNode(XMLNode node) {
			base.fromXMLNode(node);
			// A new list is started so loading never appends to contents rolled by a constructor.
			items = new List<Item>();
			if(node != null && node.getChild() != null) {
				XMLNode child = node.getChild();
				int count = node.countChildren();
				for(int i = 0; i < count; i++) {
					// Children are told apart by name: item class names become items, "damage"
					// restores the trap damage, and any other node is skipped.
					if(Item.isSubClass(child.getName())) {
						items.Add(Item.createSubClass(child));
					}
					else if(child.getName().CompareTo("damage") == 0) {
						damage = new Damage(child);
					}
					child = child.getNext();
				}
			}
		}

		public override bool isImpassable() {	
			return !isBroken();
		}

		public List<Item> getItems() {
			return items;
		}

		public int getItemCount() {
			return isBroken() || isLocked()? 0: items.Count;
		}

		/// <summary>
		/// Every subtype change resets lock, trap and damage before rolling them again, so the new
		/// container never inherits the old one's trap.
		/// </summary>
		public override void setSubType(int subtype) {	
			base.setSubType(subtype);
			setLockable(false);
			setLocked(false);
			setTrapable(false);
			setTrapped(false);
			damage = null;
			switch(subtype) {
				case BARREL:	setName("barrel"); break;
				case CASK:		setName("cask"); break;
				case CRATE:		setName("crate"); break;
				case BOOKCASE:	setName("bookcase"); break;
				case CHEST:
					setLockable(true);
					setTrapable(true);
					// A chest locks when RNG.random(100) is below 90. Once locked, it gets a D6
					// trap when a second draw is below 33, so an unlocked chest is never trapped.
					if(RNG.random(100) < 90) {
						setLocked(true);
						if(RNG.random(100) < 33) {
							setTrapped(true);
							damage = new Damage("D6", 16);
						}
					}
					setName("chest");
				break;
				case CUPBOARD:
					setLockable(true);
					setTrapable(true);
					// Cupboards use the thresholds 50 and 10 and get a D3 trap.
					if(RNG.random(100) < 50) {
						setLocked(true);
						if(RNG.random(100) < 10) {
							setTrapped(true);
							damage = new Damage("D3", 16);
						}
					}
					setName("cupboard");
				break;
				case TABLE:		setName("table"); break;
			}
		}

		/// <summary>
		/// Rejects an item already in the list, as judged by List.Contains, and reports whether the
		/// item was added.
		/// </summary>
		public bool addItem(Item item) {
			if(!items.Contains(item)) {
				items.Add(item);
				return true;
			}
			return false;
		}

		public bool removeItem(Item item) {
			if(items.Contains(item)) {
				items.Remove(item);
				return true;
			}
			return false;
		}

		public void removeAllItems() {
			items.Clear();
		}

		private Item createItem() {
			int chance = RNG.random(100);
            // With the CRAFTALICIOUS achievement done, a draw of 98 or more (95 or more for a
            // chest) yields a Blueprint when THE_HOARD is set and D6 shows 6, and a Schematic
            // otherwise.
            if(Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && (chance >= 98 || (getSubType() == CHEST && chance >= 95))) {
                return Singletons.THE_HOARD && Dice.roll("D6") == 6? Item.createItem("Blueprint", true): Item.createItem("Schematic", true);
            }
			// Otherwise a draw below 10, or for chests and bookcases below 15, picks a
			// subtype-specific item type; a chest with draw 12 gets an amulet. All other draws
			// fall back to any random item.
			switch(getSubType()) {
				case BARREL:
				case CASK:		return chance < 10? Item.createRandomItem(ItemType.Food): Item.createRandomItem();
				case CRATE:		return Item.createRandomItem();
				case CHEST:		return chance < 10? Item.createRandomItem(ItemType.Ring): chance < 15? Item.createRandomItem(ItemType.Amulet): Item.createRandomItem();
				case BOOKCASE:	return 	chance < 10? Item.createRandomItem(ItemType.Scroll): chance < 15? Item.createRandomItem(ItemType.Tome): Item.createRandomItem();
				case CUPBOARD:	return chance < 10? Item.createRandomItem(ItemType.Tool): Item.createRandomItem();
				case TABLE:		return chance < 10? Item.createRandomItem(ItemType.Potion): Item.createRandomItem();
				default:		return null;
			}
		}
		
		/// <summary>
		/// Adds one pile of RNG.random(50) coins plus as many full piles of 50 as expr rolls, so a
		/// roll of 2 gives three piles.
		/// </summary>
		public void addGoldCoins(string expr) {
			Coin coins = (Coin)Item.createItem("Gold Coin");
			coins.setItemCount(RNG.random(50));
			items.Add(coins);
			int chance = Dice.roll(expr);
			for(int i = 0; i < chance; i++) {
				coins = (Coin)Item.createItem("Gold Coin");
				coins.setItemCount(50);
				items.Add(coins);
			}
		}
        
        public void addTragicalAlbum() {
            // The flag is set before the album is added, so each player gets it at most once, and
            // never after the TRAGICAL_GATHERING achievement is done.
            if(!Achievements.isCompleted(Heritage.TRAGICAL_GATHERING, false) && !Singletons.player.isCompleted(Player.GameEvent.ALBUM_SPAWNED)) {
                Singletons.player.setCompleted(Player.GameEvent.ALBUM_SPAWNED, true);
                items.Add(Item.createItem("Tragical Album", true));
            }
        }
        
        public void addBloodScrip() {
            if(Singletons.BLOODLINES) {
                // A scrip is added only when the first Blood Grail the player carries is a Tool
                // whose subtype is 3, 5, 7 or 9.
                Item grail = Singletons.player.getItemArray().getFirstItem("Blood Grail", false);
                if(grail is Tool) {
                    if(grail.getSubType() == 3 || grail.getSubType() == 5 || grail.getSubType() == 7 || grail.getSubType() == 9) {
                        items.Add(Item.createItem("Blood Scrip", true));
                    }
                }
            }
        }

		/// <summary>
		/// Intact and unlocked gives 2. Locked but not yet triggerable gives 16. Locked and
		/// triggerable gives 12 for a chest and 10 otherwise. Broken gives 16.
		/// </summary>
		public int getUseDifficulty(Creature creature) {
			if(!isBroken()) {
				if(isLocked()) {
					if(isTriggerable()) {
						if(getSubType() == CHEST) {
							return 12;
						}
						return 10;
					}
					return 16;
				}
				return 2;
			}
			return 16;
		}
		
		public void setUseDifficulty(int difficulty) {}

		public Damage getUseDamage() {
			return damage;
		}

		public string onUseCriticalSuccess() {
			return onUseSuccess();
		}

		public string onUseSuccess() {
			// The first success on a triggerable container clears the trap and marks it triggered;
			// later successes just browse the contents.
			if(isTriggerable() && !isTriggered()) {
				setTrapped(false);
				setTriggered(true);
				SoundDefines.playSound(Sound.PickLockSuccess);
				return Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_SUCCESS);
			}
			return Localization.getString(StrCat.TileLogs, Localization.BROWSE_THROUGH_CONTENTS, getTheName(false));
		}
	
		public string onUseFailure() {
			if(isBroken()) {
				return Localization.getString(StrCat.TileLogs, Localization.CANT_USE_BROKEN_TILE, getLocalizedName().ToLower());
			}
			else if(isLocked() && !isTriggerable()) {
				setTriggerable(true);
				SoundDefines.playSound(Sound.TryOpen);
				return Localization.getString(StrCat.TileLogs, Localization.CANT_OPEN_LOCKED_TILE, getTheName(false));
			}
			SoundDefines.playSound(Sound.PickLockFailure);
			return Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_FAILURE, getTheName(false));
		}
	
		public string onUseCriticalFailure() {
			SoundDefines.playSound(Sound.PickLockFailure);
			if(isTrapped()) {
				return Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_TRAP_SPRUNG, getTheName(false));
			}
			return Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_CRIT_FAILURE, getTheName(false));
		}
	
		public string onUseCauseOfDeath() {
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_PICK_STORAGE, Localization.getPronounString(Pronoun.He), getLocalizedName());
		}

		/// <summary>
		/// An intact container is rated 6 when unlocked, 12 when it is a locked chest and 10 for
		/// any other locked one; a broken container is rated 16.
		/// </summary>
		public int getBreakDifficulty() {
			if(!isBroken()) {
				if(isLocked()) {
					return getSubType() == CHEST? 12: 10;
				}
				return 6;
			}
			return 16;
		}

		public void setBreakDifficulty(int difficulty) {}

		public Damage getBreakDamage() {
			return damage;
		}

		public string onBreakSuccess() {
			int subtype = getSubType();
			if(subtype == BOOKCASE || subtype == TABLE) {
				SoundDefines.playSound(Sound.BreakGlass);
				return Localization.getString(StrCat.TileLogs, Localization.KICK_TUMBLES_TO_GROUND, getTheName(false));
			}
			SoundDefines.playSound(Sound.BreakSolid);
			return Localization.getString(StrCat.TileLogs, Localization.KICK_CRACKS_WIDE_OPEN, getTheName(false));
		}

		public string onBreakFailure() {
			return Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		public string onBreakCriticalFailure() {
			if(isTrapped()) {
				return Localization.getString(StrCat.TileLogs, Localization.KICK_TRAP_SPRUNG, getTheName(false));
			}
			return Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		public string onBreakCauseOfDeath() {
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_BREAK_STORAGE, Localization.getPronounString(Pronoun.He), getLocalizedName());
		}
        
        /// <summary>
        /// No message is returned for an already broken container. Because breakOnCrush is true and
        /// removeOnCrush is false, crushing leaves a broken tile in place.
        /// </summary>
        public string onCrush(bool thePrefix) {
            if(!isBroken()) {
                if(thePrefix) {
                    return Localization.getString(StrCat.TileLogs, Localization.THE_BOULDER_DESTROYS_ALL, getPrefixedName(false));
                }
                return Localization.getString(StrCat.TileLogs, Localization.A_BOULDER_DESTROYS_ALL, getPrefixedName(false));
            }
            return null;
        }

		public bool breakOnCrush() {
			return true;
		}

		public bool removeOnCrush() {
			return false;
		}

		public bool triggerOnCrush() {
			return false;
		}

	}
}
