/*
 * Holds the run's shared global state in static fields: the current area, player, king and client,
 * the UI windows and anims, and per-run randomized tables. initialize resets the run state and
 * rolls fresh knowledge masks and TCG level orders. toXMLTree and fromXMLNode save and restore
 * that state, including merchant stock, stash boxes and stash bags, which are created when
 * missing. resetDungeon and startQuest both move the player through setArea, and finishTcg feeds
 * card-game results into statistics, achievements and dropped loot. The file helpers at the end
 * read and write checksummed XML, from save files or from a mods folder that falls back to bundled
 * Unity resources.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using Jaldalin.Gfx.Anims;
using Jaldalin.Gfx.Anims.DnD;
using Jaldalin.Utils;
using Jaldalin.XML;
using Main;
using Rogue.Gfx.Anims;
using Rogue.Gfx.Screens;
using Rogue.Gfx.Windows;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using Sudoku.Logic;
using Tcg.Gfx.Screens;
using Tcg.Gfx.Windows;

namespace Rogue
{
	/// <summary>
	/// Every member is static. initialize resets only area, king, player and the randomized and
	/// merchant tables, so the window and anim references survive from one run to the next.
	/// </summary>
	public static class Singletons
	{
		/// <summary>
		/// Platform and edition flags. Of these, only THE_HOARD and BLOODLINES change behaviour in
		/// this class, by gating curio stock and the twin amulet in createMerchandise.
		/// </summary>
		public static bool RETINA = false;
		public static bool MOBILE = false;
		public static bool CONSOLE = false;
		public static bool THE_HOARD = false;
		public static bool BLOODLINES = false;

		public static long entryTime = 0;
		/// <summary>
		/// Receives the SaveHero GUI event from setArea when a move asks for a save.
		/// </summary>
		public static Main.Rogue client = null;
		/// <summary>
		/// The area the player currently stands in; setArea replaces it and moves the player and
		/// friends across.
		/// </summary>
		public static Area area = null;
		public static King king = null;
		public static Player player = null;

		private static int[] amuletMask = null; // Masked identifier names so that the same knowledge game
		private static int[] ringMask = null;   // has different names every time you play.
		private static int[] wandMask = null;
		private static int[] scrollMask = null;
		private static int[] potionMask = null;
		private static int[] spellMask = null;
		private static int[] tcgLevels = null;  // Randomized level choices for TCG
		/// <summary>
		/// Saved as its int value and passed to MapUtils.createTravelerArea when a traveler quest
		/// starts.
		/// </summary>
		private static Traveler traveler = 0;   // Last seen traveling merchant
		/// <summary>
		/// Here it is only read as a guard: createMerchandise offers the twin amulet when it is
		/// above zero. It is saved as a long.
		/// </summary>
		private static long twinEffect = 0;     // Legendary effect of blessed twins

		/// <summary>
		/// Nine arrays indexed by casting a Merchant value; fromXMLNode accepts a saved merchandise
		/// node only with exactly nine children.
		/// </summary>
		private static ItemArray[] merchandise = null; // Items held by merchants
		/// <summary>
		/// Five boxes indexed by StashBox, restored only from a node with exactly five children.
		/// </summary>
		private static ItemArray[] stashBoxes = null;  // Items held inside static boxes
		/// <summary>
		/// Three bags indexed by StashBag, restored only from a node with exactly three children.
		/// </summary>
		private static ItemArray[] stashBags = null;   // Items held in portable stash bags

		// Global anims
		public static GameScreen       gameScreen = null;
		/// <summary>
		/// Its trade window tells the parameterless getMerchandise and getStashBox which entry to
		/// return, so it must be set before they are called.
		/// </summary>
		public static TownWindow       townWindow = null;
		/// <summary>
		/// setArea uses it to hide and show prefabs around a move and to recenter on the player, so
		/// it must be set before a player is moved.
		/// </summary>
		public static AreaAnim            areaAnim = null;
		public static CursorAnim        cursorAnim = null;
		/// <summary>
		/// Output for the messages from setArea, resetDungeon, startQuest and finishTcg's callers;
		/// it must be set before these run.
		/// </summary>
		public static CombatLogAnim       combatLog = null;
		public static ConsoleAnim       consoleAnim = null;

		// Global windows
		public static LootTipWindow   lootTipWindow = null;
		public static SpellbookWindow spellbookWindow = null;
		public static LootWindow           lootWindow = null;
		public static EnchantWindow    enchantWindow = null;
		public static DialogueWindow    dialogueWindow = null;
		public static InventoryWindow inventoryWindow = null;
		public static HealthBarAnim    healthBarAnim = null;
		public static TriggerBarAnim triggerBarAnim = null;
		public static FunctionBarAnim functionBarAnim = null;
		public static StatusBarAnim     statusBarAnim = null;
		public static InfoTextAnim      infoTextAnim = null;
		public static QuestWindow       questWindow = null;
		public static HighscoreWindow  highscoreWindow = null;
		public static AchievementWindow achievementWindow = null;
		public static ManualWindow          manualWindow = null;
		public static TcgAlbumWindow     tcgAlbumWindow = null;
		public static GiftWindow           giftWindow = null;

		// Static anims
		public static ImageAnim           gamepadInfo = null;
		public static LoadIconAnim        loadIconAnim = null;

		// Drag and drop stuff
		public static DragAndDropLayer           dndLayer = null;
		public static ItemAnim                   dndItem = null;

		public static bool itemsChanged = false; // Used by TownWindow to inform the user unless the changes
		                                         // are final (Sold, used etc..).

		public static void initialize()
		{
			Debugger.debug("Singletons.initialize();");
			// With player cleared, setArea only swaps areas and the three mode checks return false
			// until a player is assigned again.
			area = null;
			king = null;
			player = null;

			// Initialize an ordering of masks
			amuletMask = createKnowledgeMask(Amulets.ENTRIES);
			ringMask = createKnowledgeMask(Rings.ENTRIES);
			wandMask = createKnowledgeMask(Wands.ENTRIES);
			scrollMask = createKnowledgeMask(Scrolls.ENTRIES);
			potionMask = createKnowledgeMask(Potions.ENTRIES);
			// Spells are shuffled only within six equal sections, so a spell changes place only
			// inside its own section.
			spellMask = createKnowledgeMask(Spells.ENTRIES, 6);

			// The 52 slots form four blocks of 13. Positions 0 to 11 of a block take the values
			// from getRandomizedArray(12) and position 12 is fixed to 12, so slots 12, 25, 38 and
			// 51 always hold 12. getTragedyLevel reads one slot per TCG win.
			tcgLevels = new int[52];
			for (int a = 0; a < 4; ++a)
			{
				int[] values = ArrayUtils.getRandomizedArray(12);
				for (int b = 0; b < 12; ++b)
				{
					tcgLevels[a*13+b] = values[b];
				}
				tcgLevels[a*13+12] = 12; // Make sure that the kings are ordered in the middle.
			}

			// The reset value is Traveler.Entries, not the 0 of the field initializer.
			traveler = Traveler.Entries;
			twinEffect = 0;

			// Left null here: toXMLTree builds fresh stock and stashes on demand, and fromXMLNode
			// replaces them from the save.
			merchandise = null;
			stashBoxes = null;
			stashBags = null;
		}

		/// <summary>
		/// Writes every mask and tcgLevels as a comma-separated attribute, then adds three child
		/// nodes in a fixed order. fromXMLNode reads those children by position 0, 1 and 2, so that
		/// order must not change.
		/// </summary>
		public static XMLTree toXMLTree()
		{
			// Combine all objects that need to be saved into one XMLTree that can be written as one file.
			XMLTree tree = new XMLTree("<singletons/>\n");
			tree.getRoot().addAttribute("amuletmask", ArrayUtils.arrayToString(amuletMask, ','));
			tree.getRoot().addAttribute("ringmask", ArrayUtils.arrayToString(ringMask, ','));
			tree.getRoot().addAttribute("wandmask", ArrayUtils.arrayToString(wandMask, ','));
			tree.getRoot().addAttribute("scrollmask", ArrayUtils.arrayToString(scrollMask, ','));
			tree.getRoot().addAttribute("potionmask", ArrayUtils.arrayToString(potionMask, ','));
			tree.getRoot().addAttribute("spellmask", ArrayUtils.arrayToString(spellMask, ','));
			tree.getRoot().addAttribute("tcglevels", ArrayUtils.arrayToString(tcgLevels, ','));
			// The enum is saved as its int so fromXMLNode can cast it back.
			tree.getRoot().addAttribute("traveler", "" + (int) traveler);
			tree.getRoot().addAttribute("twineffect", "" + twinEffect);

			// Missing stock is generated here, so saving before any shop visit still writes nine
			// merchant arrays that fromXMLNode will accept.
			if (merchandise == null)
				createMerchandise();
			XMLNode my = new XMLNode("merchandise");
			for (int a = 0; a < merchandise.Length; ++a)
			{
				// Each ItemArray serializes itself; only its root node is wrapped and appended.
				XMLNode entry = new XMLNode((merchandise[a]).toXMLTree().getRoot());
				my.addChild(entry);
			}
			tree.getRoot().addChild(my);

			if (stashBoxes == null)
				createStashBoxes();
			XMLNode hold = new XMLNode("stashboxes");
			for (int a = 0; a < stashBoxes.Length; ++a)
			{
				XMLNode entry = new XMLNode(stashBoxes[a].toXMLTree().getRoot());
				hold.addChild(entry);
			}
			tree.getRoot().addChild(hold);

			if (stashBags == null)
				createStashBags();
			XMLNode carry = new XMLNode("stashbags");
			for (int a = 0; a < stashBags.Length; ++a)
			{
				XMLNode entry = new XMLNode(stashBags[a].toXMLTree().getRoot());
				carry.addChild(entry);
			}
			tree.getRoot().addChild(carry);

			return tree;
		}

		/// <summary>
		/// Starts from initialize, so any attribute missing from the node keeps a freshly rolled
		/// value instead of a stale one from the previous run. With a null node the tables stay
		/// freshly rolled and the merchandise and stashes stay null.
		/// </summary>
		public static void fromXMLNode(XMLNode node)
		{
			initialize();
			if (node != null)
			{
				if (node.getAttribute("amuletmask") != null)
					amuletMask = ArrayUtils.stringToArray(node.getAttribute("amuletmask"), ',');
				if (node.getAttribute("ringmask") != null)
					ringMask = ArrayUtils.stringToArray(node.getAttribute("ringmask"), ',');
				if (node.getAttribute("scrollmask") != null)
					scrollMask = ArrayUtils.stringToArray(node.getAttribute("scrollmask"), ',');
				if (node.getAttribute("potionmask") != null)
					potionMask = ArrayUtils.stringToArray(node.getAttribute("potionmask"), ',');
				if (node.getAttribute("spellmask") != null)
					spellMask = ArrayUtils.stringToArray(node.getAttribute("spellmask"), ',');
				if (node.getAttribute("wandmask") != null)
					wandMask = ArrayUtils.stringToArray(node.getAttribute("wandmask"), ',');
				if (node.getAttribute("tcglevels") != null)
					tcgLevels = ArrayUtils.stringToArray(node.getAttribute("tcglevels"), ',');
				// toXMLTree stored it as an int, and it is cast straight back to Traveler.
				if (node.getAttribute("traveler") != null)
					traveler = (Traveler) node.getIntAttribute("traveler");
				if (node.getAttribute("twineffect") != null)
					twinEffect = node.getLongAttribute("twineffect");

				// The merchandise node must be child 0, be named "merchandise" and hold exactly
				// nine children. Anything else regenerates the whole stock instead of loading part
				// of it.
				XMLNode merchNode = node.getChild(0);
				if (merchNode != null && merchNode.getName().CompareTo("merchandise") == 0 && merchNode.countChildren() == 9)
				{
					merchandise = new ItemArray[9];
					// The children are walked with getChild and then getNext, which relies on
					// countChildren having confirmed nine siblings.
					XMLNode itemChild = merchNode.getChild();
					for (int a = 0; a < 9; ++a)
					{
						merchandise[a] = new ItemArray(itemChild);
						itemChild = itemChild.getNext();
					}
				}
				else
					createMerchandise();

				// Same positional check for stash boxes at child 1 with five children; if it
				// fails, the player gets five empty boxes.
				XMLNode stashNode = node.getChild(1);
				if (stashNode != null && stashNode.getName().CompareTo("stashboxes") == 0 && stashNode.countChildren() == 5)
				{
					stashBoxes = new ItemArray[5];
					XMLNode itemChild = stashNode.getChild();
					for (int a = 0; a < 5; ++a)
					{
						stashBoxes[a] = new ItemArray(itemChild);
						itemChild = itemChild.getNext();
					}
				}
				else
					createStashBoxes();

				// Stash bags at child 2 with three children; if the check fails, the player gets
				// three empty bags.
				XMLNode bagsNode = node.getChild(2);
				if (bagsNode != null && bagsNode.getName().CompareTo("stashbags") == 0 && bagsNode.countChildren() == 3)
				{
					stashBags = new ItemArray[3];
					XMLNode itemChild = bagsNode.getChild();
					for (int a = 0; a < 3; ++a)
					{
						stashBags[a] = new ItemArray(itemChild);
						itemChild = itemChild.getNext();
					}
				}
				else
					createStashBags();
			}
		}

		/// <summary>
		/// Inverts amuletMask by returning the position a where amuletMask[a] equals index, or -1
		/// when index is absent. With the mask {2,0,1}, index 0 gives 1 and index 2 gives 0. The
		/// mask is null until initialize or fromXMLNode has run.
		/// </summary>
		public static int getMaskedAmuletIndex(int index)
		{
			for (int a = 0; a < amuletMask.Length; ++a)
				if (amuletMask[a] == index)
					return a;
			return -1;
		}

		/// <summary>
		/// Same inverse lookup over ringMask, with -1 when index is not in the mask.
		/// </summary>
		public static int getMaskedRingIndex(int index)
		{
			for (int a = 0; a < ringMask.Length; ++a)
				if (ringMask[a] == index)
					return a;
			return -1;
		}

		/// <summary>
		/// Same inverse lookup over wandMask, with -1 when index is absent.
		/// </summary>
		public static int getMaskedWandIndex(int index)
		{
			for (int a = 0; a < wandMask.Length; ++a)
				if (wandMask[a] == index)
					return a;
			return -1;
		}

		/// <summary>
		/// Same inverse lookup over scrollMask, with -1 when index is absent.
		/// </summary>
		public static int getMaskedScrollIndex(int index)
		{
			for (int a = 0; a < scrollMask.Length; ++a)
				if (scrollMask[a] == index)
					return a;
			return -1;
		}

		/// <summary>
		/// Same inverse lookup over potionMask, with -1 when index is absent.
		/// </summary>
		public static int getMaskedPotionIndex(int index)
		{
			for (int a = 0; a < potionMask.Length; ++a)
				if (potionMask[a] == index)
					return a;
			return -1;
		}

		/// <summary>
		/// Same inverse lookup over spellMask. That mask is shuffled only inside its sections, so
		/// the result stays in the same section as the input.
		/// </summary>
		public static int getMaskedSpellIndex(int index)
		{
			for (int a = 0; a < spellMask.Length; ++a)
				if (spellMask[a] == index)
					return a;
			return -1;
		}

		public static Traveler getTraveler()
		{
			return traveler;
		}

		public static long getTwinEffect()
		{
			return twinEffect;
		}

		public static void setTraveler(Traveler traveler)
		{
			Singletons.traveler = traveler;
		}

		public static void setTwinEffect(long twinEffect)
		{
			Singletons.twinEffect = twinEffect;
		}

		/// <summary>
		/// Swaps the current area and, when a player exists, moves the player: remove from the old
		/// area, place at location, bring friends along, recenter the view, and optionally save.
		/// With a null location the player is removed from the old area but placed nowhere. The
		/// cursor data is cleared in every case.
		/// </summary>
		public static void setArea(Area newArea, Location location, bool saveHero)
		{
			// area already points at newArea while the player is added and the friends are
			// transferred.
			Area oldArea = area;
			area = newArea;
			if (player != null)
			{
				if (oldArea != null)
					oldArea.removeCreature(player);
				if (location != null)
				{
					// Prefabs are hidden before the player is added and shown again only after
					// recentering.
					areaAnim.hidePrefabs();
					newArea.addCreature(player, location.x, location.y);
					// A false result means some friends could not be brought along. The move still
					// goes ahead, and only a log line reports it.
					if (newArea.transferFriendsFrom(oldArea, player) == false)
					{
						combatLog.println(Localization.getString(StrCat.GUILogs, "Some of your friends may have gotten lost in the process."), false);
					}
					areaAnim.setCenterOnCreature(player);
					areaAnim.showPrefabs();
					// The save event is raised last, after the player and friends are in the new
					// area.
					if (saveHero)
					{
						client.handleGUIEvent(GUIEvent.SaveHero);
					}
				}
			}
			if (cursorAnim != null)
				cursorAnim.clearData(true);
		}

		/// <summary>
		/// All three mode checks return false when there is no player. Normal means neither casual
		/// nor heroic.
		/// </summary>
		public static bool isNormal()
		{
			return (player != null && player.isCasual() == false && player.isHeroic() == false);
		}

		public static bool isCasual()
		{
			return (player != null && player.isCasual());
		}

		public static bool isHeroic()
		{
			return (player != null && player.isHeroic());
		}

		/// <summary>
		/// Shuffles the identity order 0..size-1 in place. Step a swaps slot a with slot
		/// RNG.random(size-a)+a, so slots already passed are never touched again and the result
		/// stays a permutation.
		/// </summary>
		private static int[] createKnowledgeMask(int size)
		{
			int[] mask = new int[size];
			for (int a = 0; a < size; ++a)
				mask[a] = a;

			for (int a = 0; a < size; ++a)
			{
				int b = RNG.random(size-a)+a;
				int c = mask[a];
				mask[a] = mask[b];
				mask[b] = c;
			}

			return mask;
		}

		/// <summary>
		/// Shuffles within sections of s = size/sections entries, each starting at offset o = a*s,
		/// so no value leaves its section. Any remainder past sections*s stays in place: with size
		/// 14 and 6 sections, s is 2, slots 0 to 11 are shuffled in pairs, and slots 12 and 13 keep
		/// their own index.
		/// </summary>
		private static int[] createKnowledgeMask(int size, int sections)
		{
			int[] mask = new int[size];
			for (int a = 0; a < size; ++a)
				mask[a] = a;

			for (int a = 0; a < sections; ++a)
			{
				int s = size / sections;
				int o = a * s;

				for (int b = 0; b < s; ++b)
				{
					int c = RNG.random(s-b)+b;
					int d = mask[b + o];
					mask[b + o] = mask[c + o];
					mask[c + o] = d;
				}
			}

			return mask;
		}

		/// <summary>
		/// Adds a full Food Ration and a full Water Flask. The one flag sets both identified and
		/// tradable, so the default gives unidentified, untradable provisions, while the merchant
		/// setup passes true.
		/// </summary>
		public static void createFoodStuffs(ItemArray itemArray, bool tradable = false)
		{
			Food food = (Food) Item.createItem("Food Ration", true);
			// The use count is set to its maximum so the item starts full.
			food.setUseCount(food.getMaxUseCount());
			itemArray.addItem(food);
			food.setIdentified(tradable);
			food.setTradable(tradable);

			Food water = (Food) Item.createItem("Water Flask", true);
			water.setUseCount(water.getMaxUseCount());
			itemArray.addItem(water);
			water.setIdentified(tradable);
			water.setTradable(tradable);
		}

		/// <summary>
		/// Rebuilds all nine merchant stocks from scratch; the index order is the Merchant order
		/// used by getMerchandise. In standard dice notation, D2 rolls 1 to 2 and D3 rolls 1 to 3,
		/// which gives the counts below.
		/// </summary>
		public static void createMerchandise()
		{
			merchandise = new ItemArray[9];
			// Every stock is a fresh ItemArray(12, 3), the same shape used for stash boxes and
			// bags.
			for (int a = 0; a < 9; ++a)
				merchandise[a] = new ItemArray(12, 3);

			int index = 0;
			// Weapons: 2 + D2 gives 3 or 4, the first created with true and the rest with false.
			int count = 2 + Dice.roll("D2");
			merchandise[index].removeAllItems();
			merchandise[index].addItem(Item.createMerchantWeapon(true));
			for (int a = 1; a < count; ++a)
			{
				merchandise[index].addItem(Item.createMerchantWeapon(false));
			}
			merchandise[index].sortItems();

			index = 1;
			// This stall gets 3 or 4 items. One armour and one helmet are made with true, and each
			// remaining item is armour or helmet by coin flip.
			count = 2 + Dice.roll("D2");
			merchandise[index].removeAllItems();
			merchandise[index].addItem(Item.createMerchantArmour(true));
			merchandise[index].addItem(Item.createMerchantHelmet(true));
			for (int a = 2; a < count; ++a)
			{
				if (RNG.random(2) == 1)
					merchandise[index].addItem(Item.createMerchantArmour(false));
				else
					merchandise[index].addItem(Item.createMerchantHelmet(false));
			}
			merchandise[index].sortItems();

			index = 2;
			merchandise[index].removeAllItems();
			// Uses fixed setItem coordinates instead of addItem. Spaulders, vambraces, gauntlets
			// and sabatons go at first coordinate 0, 2, 4 and 6 with second coordinate 0. Each
			// piece has a 50% chance of a second one, made with true, at second coordinate 1.
			merchandise[index].setItem(Item.createMerchantSpaulder(false), 0, 0);
			if (RNG.random(2) == 1)
				merchandise[index].setItem(Item.createMerchantSpaulder(true), 0, 1);
			merchandise[index].setItem(Item.createMerchantVambrace(false), 2, 0);
			if (RNG.random(2) == 1)
				merchandise[index].setItem(Item.createMerchantVambrace(true), 2, 1);
			merchandise[index].setItem(Item.createMerchantGauntlet(false), 4, 0);
			if (RNG.random(2) == 1)
				merchandise[index].setItem(Item.createMerchantGauntlet(true), 4, 1);
			merchandise[index].setItem(Item.createMerchantSabaton(false), 6, 0);
			if (RNG.random(2) == 1)
				merchandise[index].setItem(Item.createMerchantSabaton(true), 6, 1);

			index = 3;
			// 1 + D2 gives 2 or 3 shields, the first made with true.
			count = 1 + Dice.roll("D2");
			merchandise[index].removeAllItems();
			merchandise[index].addItem(Item.createMerchantShield(true));
			for (int a = 1; a < count; ++a)
			{
				merchandise[index].addItem(Item.createMerchantShield(false));
			}
			merchandise[index].sortItems();

			index = 4;
			// 3 + D3 gives 4 to 6 arrow entries.
			count = 3 + Dice.roll("D3");
			merchandise[index].removeAllItems();
			for (int a = 0; a < count; ++a)
			{
				merchandise[index].addItem(Item.createMerchantArrow(false));
			}
			merchandise[index].sortItems();

			index = 5;
			// 2 or 3 amulets and 3 to 5 rings.
			int amulets = 1 + Dice.roll("D2");
			int rings = 2 + Dice.roll("D3");
			merchandise[index].removeAllItems();
			for (int a = 0; a < amulets; ++a)
			{
				merchandise[index].addItem(Item.createMerchantAmulet(false));
			}
			for (int a = 0; a < rings; ++a)
			{
				merchandise[index].addItem(Item.createMerchantRing(false));
			}
			merchandise[index].sortItems();

			index = 6;
			// specials is 1 or 2, so exactly one of Blank Scroll or Empty Potion is added. The
			// stall always gets one tome and one wand.
			int scrolls = Dice.roll("D2");
			int potions = Dice.roll("D2");
			int specials = Dice.roll("D2");
			merchandise[index].removeAllItems();
			merchandise[index].addItem(Item.createMerchantTome(false));
			for (int a = 0; a < scrolls; ++a)
			{
				merchandise[index].addItem(Item.createMerchantScroll(false));
			}
			if (specials == 1)
			{
				Item item = Item.createItem("Blank Scroll");
				Item.applyMerchantProperties(item, false);
				merchandise[index].addItem(item);
			}
			for (int a = 0; a < potions; ++a)
			{
				merchandise[index].addItem(Item.createMerchantPotion(false));
			}
			if (specials == 2)
			{
				Item item = Item.createItem("Empty Potion");
				Item.applyMerchantProperties(item, false);
				merchandise[index].addItem(item);
			}
			merchandise[index].addItem(Item.createMerchantWand(false));
			merchandise[index].sortItems();

			index = 7;
			merchandise[index].removeAllItems();
			// The staples go in first as tradable; then 3 + D3, that is 4 to 6, random food passes
			// follow.
			createFoodStuffs(merchandise[index], true);
			count = 3 + Dice.roll("D3");
			for (int a = 0; a < count; ++a)
			{
				Item item = Item.createRandomItem(ItemType.Food);
				if (item is Food)
				{
					// A roll that names one of the two staples is undone with --a and retried, so
					// the staples are not added twice. A non-Food roll, or a Food with zero trade
					// cost, still uses up a pass, so fewer items than rolled can be added.
					if (item.getName().CompareTo("Food Ration") == 0 || item.getName().CompareTo("Water Flask") == 0)
					{
						--a; // Somewhat better chance of random food items..
						continue;
					}
					// Each food item is forced uncursed, undamaged, identified, tradable and full
					// before its trade cost is checked.
					item.setCursed(false);
					item.setDamaged(false);
					item.setIdentified(true);
					item.setTradable(true);
					Food food = (Food) item;
					food.setUseCount(food.getMaxUseCount());
					if (item.getTradeCost() > 0)
					{
						merchandise[index].addItem(food);
					}
				}
			}
			merchandise[index].sortItems();

			index = 8;
			// D3+1 gives the 2 to 4 random charms added at the end.
			int specialItems = Dice.roll("D3+1");
			merchandise[index].removeAllItems();
			// In THE_HOARD the bag is offered until its heritage is done. Only after that, and
			// with the swamp challenge done, do the six recipes appear, each until its own
			// heritage is done.
			if (THE_HOARD)
			{
				if (Achievements.isCompleted(Heritage.SOULHUNTERS_BAG, false) == false)
					merchandise[index].addItem(Item.createCurioItem("Soulhunter's Bag", 1600));
				else if (Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP))
				{
					if (Achievements.isCompleted(Heritage.SCRAP_POUCH, false) == false)
						merchandise[index].addItem(Item.createCurioItem("Recipe for Scrap Pouch", 800));
					if (Achievements.isCompleted(Heritage.BOOMERAX, false) == false)
						merchandise[index].addItem(Item.createCurioItem("Recipe for Boomerax", 200));
					if (Achievements.isCompleted(Heritage.GHOULBANE, false) == false)
						merchandise[index].addItem(Item.createCurioItem("Recipe for Ghoulbane", 200));
					if (Achievements.isCompleted(Heritage.GAWDHAMMER, false) == false)
						merchandise[index].addItem(Item.createCurioItem("Recipe for G'awdmer", 300));
					if (Achievements.isCompleted(Heritage.BLOODLETTER, false) == false)
						merchandise[index].addItem(Item.createCurioItem("Recipe for Bloodletter", 200));
					if (Achievements.isCompleted(Heritage.WOLFSBANE, false) == false)
						merchandise[index].addItem(Item.createCurioItem("Recipe for Wolfsbane", 300));
				}
			}
			// After the swamp challenge a rune is always added. The twin amulet also needs
			// Bloodlines, the twins heritage, a nonzero twinEffect, a level-20 player, and neither
			// of the two game events completed.
			if (Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP))
			{
				merchandise[index].addItem(Item.createCurioItem("Rune of the Imp", 100));

				if (BLOODLINES && Achievements.isCompleted(Heritage.BLESSED_TWINS, false) && twinEffect > 0 && player != null && player.getLevel() == 20
					&& player.isCompleted(Player.GameEvent.DREAMWEAVER_KILLED) == false && player.isCompleted(Player.GameEvent.TAKISSE_BOUGHT) == false)
				{
					Amulet item = Amulets.createAmuletOfTakisse(twinEffect, 0);
					Item.applyMerchantProperties(item, false);
					// This is set after applyMerchantProperties, so any base cost those properties
					// set is replaced by 200.
					item.setBaseCost(200);
					item.setTragical(true);
					merchandise[index].addItem(item);
				}
			}
			if (Achievements.isCompleted(Heritage.SOUS_SHI_CHEF, false))
				merchandise[index].addItem(Item.createCurioItem("Fishing Hook and Line", 20));
			// Two curio cards always join this stock; sortItems runs once the stall is filled.
			merchandise[index].addItem(Item.createCurioCard(6, 50));
			merchandise[index].addItem(Item.createCurioCard(12, 100));
			for (int a = 0; a < specialItems; ++a)
			{
				merchandise[index].addItem(Item.createCurioCharm());
			}
			merchandise[index].sortItems();
		}

		/// <summary>
		/// Returns the stock of the merchant open in the town trade window, so townWindow and its
		/// trade window must be set.
		/// </summary>
		public static ItemArray getMerchandise()
		{
			return getMerchandise(townWindow.getTradeWindow().getMerchant());
		}

		/// <summary>
		/// The enum value is the array index, so it must lie in 0 to 8, and merchandise must
		/// already exist.
		/// </summary>
		public static ItemArray getMerchandise(Merchant merchant)
		{
			return merchandise[(int) merchant];
		}

		/// <summary>
		/// Creates five empty boxes; nothing is put in them here.
		/// </summary>
		public static void createStashBoxes()
		{
			stashBoxes = new ItemArray[5];
			for (int a = 0; a < 5; ++a)
				stashBoxes[a] = new ItemArray(12, 3);
		}

		// This might seem weird, but other solutions are much more prone to errors...
		public static ItemArray getStashBox()
		{
			return getStashBox(townWindow.getTradeWindow().getStashBox());
		}

		/// <summary>
		/// Casts StashBox to an index into the five boxes, which must already have been created or
		/// loaded.
		/// </summary>
		public static ItemArray getStashBox(StashBox stashBox)
		{
			return stashBoxes[(int) stashBox];
		}

		/// <summary>
		/// Creates three empty bags.
		/// </summary>
		public static void createStashBags()
		{
			stashBags = new ItemArray[3];
			for (int a = 0; a < 3; ++a)
				stashBags[a] = new ItemArray(12, 3);
		}

		/// <summary>
		/// Casts StashBag to an index into the three bags, which must already have been created or
		/// loaded.
		/// </summary>
		public static ItemArray getStashBag(StashBag stashBag)
		{
			return stashBags[(int) stashBag];
		}

		/// <summary>
		/// Replaces the current dungeon with a new random one and moves the player and friends
		/// there, with a save. player and area must both be set.
		/// </summary>
		public static void resetDungeon()
		{
			Area oldArea = area;
			// Friends found in the old area, and then the player, drop their enemy lists against
			// that area before the move.
			int hpCount = player.getFriendCount();
			for (int a = 0; a < hpCount; ++a)
			{
				Creature ally = oldArea.getCreature(player.getFriend(a));
				if (ally != null)
					ally.removeAllEnemies(oldArea);
			}
			player.removeAllEnemies(oldArea);
			// A random map of random size is generated, and the player enters at its up entrance.
			Area newArea = MapUtils.createArea(MapType.Random, MapSize.Random, 2, true);
			Location prev = newArea.getEntranceUp();
			
			setArea(newArea, prev, true);
			// With the zombie dog effect, a dog is spawned unless the player carries a Dog Collar
			// that is a Tool or the area already has the player's dog.
			if (player.hasLegendaryEffect("Zombie Dog"))
			{
				Item collar = player.getItemArray().getFirstItem("Dog Collar", false);
				if ((collar == null || (collar is Tool) == false) && newArea.playerDogExists() == false)
					newArea.spawnPlayerDog();
			}

			// Both flags are cleared after the move, so the new dungeon starts uncleared.
			player.setCompleted(Player.GameEvent.DUNGEON_CLEARED, false);
			player.setCompleted(Player.GameEvent.RESET_DUNGEON, false);
			if (player.getEquipment().checkAgainstTheOddsChallenge())
				player.setCompleted(Player.GameEvent.AGAINST_THE_ODDS, true);
			if (player.isCompleted(Player.GameEvent.THREE_ANGRY_POPS_MET))
				Achievements.setCompleted(Challenge.INDIVISIBLE_GREED, true, true);
			if (hpCount > 0)
				combatLog.println(Localization.getString(StrCat.GUILogs, "You tell your friends to head out to the new dungeon..."), false);
			else
				combatLog.println(Localization.getString(StrCat.GUILogs, "You prepare yourself for the new challenge ahead..."), false);
			if (player.isEncounterInProgress())
				player.finishEncounter();
			if (player.isQuestInProgress())
				player.finishQuest(true);
			// TRUMP_GOALS moves from 2 to 3 only when no gold is stored and the player carries no
			// items at reset time.
			if (Statistics.get(Statistic.TRUMP_GOALS) == 2 && Statistics.get(Statistic.GOLD_STORED) == 0 && player.getItemArray().getItemCount() == 0)
				Statistics.set(Statistic.TRUMP_GOALS, 3);

			// Random drop of ancient loot pile..
			if (player.hasThirdLegEffect(32768L))
			{
				// A Loot hoarder is placed at a random location; nothing is added when no location
				// or creature comes back.
				Location location = newArea.getRandomLocation(false, false);
				if (location != null)
				{
					Creature creature = Creature.createNamedCreature("Loot hoarder", true);
					if (creature != null)
					newArea.addCreature(creature, location.x, location.y);
				}
			}
		}

		/// <summary>
		/// Leaves the current area for a quest area and applies the setup for that quest type. The
		/// map is chosen in this order: a custom map file, a traveler area for the current
		/// traveler, a chieftain area, otherwise a small cell map. If no map or no entry location
		/// results, the player stays put and a log line names questData.mapFile.
		/// </summary>
		public static void startQuest(QuestData questData)
		{
			Area oldArea = area;
			// hpCount is reused in the MainQuest branch to count undead friends.
			int hpCount = player.getFriendCount();
			for (int a = 0; a < hpCount; ++a)
			{
				Creature ally = oldArea.getCreature(player.getFriend(a));
				if (ally != null)
					ally.removeAllEnemies(oldArea);
			}
			player.removeAllEnemies(oldArea);
			
			Area newArea = null;
			if (questData.mapFile != null)
				newArea = MapUtils.loadCustomArea(questData.mapFile, false, false);
			else if (questData.type == QuestType.Traveler)
				newArea = MapUtils.createTravelerArea(traveler);
			else if (questData.type == QuestType.Chieftain)
				newArea = MapUtils.createChieftainArea();
			else
				newArea = MapUtils.createArea(MapType.CellMap, MapSize.Small, 2, false);
			if (newArea != null)
			{
				// Falls back to the player spawn when the map has no up entrance.
				Location location = newArea.getEntranceUp() ?? newArea.getPlayerSpawn();
				if (location != null)
				{
					setArea(newArea, location, true);

					// Some events have immediate path completion
					if (questData.gameEvent != Player.GameEvent.UNDEFINED)
						player.setCompleted(questData.gameEvent, true);
					// Dungeon specific spawns and rewards
					if (questData.type != QuestType.Artificer)
					{
						// Clears the first spawn tile and gives a Chronomancer three items, then
						// places it and kills it at once. The items go in before placement, and
						// the kill comes last.
						if (questData.type == QuestType.Equalizer)
						{
							Location spawn = newArea.getSpawnLocation(SpawnType.First);
							if (spawn != null)
							{
								newArea.removeAllTiles(spawn.x, spawn.y);
								Creature king = Creature.createNamedCreature("Chronomancer", false);
								if (king != null)
								{
									king.getItemArray().addItem(Item.createItem("Equalizer"));
									king.getItemArray().addItem(Item.createItem("Amulet of Wizardry", true));
									king.getItemArray().addItem(Item.createItem("Tome of Arcane Missile", true));
									newArea.addCreature(king, spawn.x, spawn.y);
									king.killInstantly(null);
								}
							}
						}
						else if (questData.type == QuestType.SpiderCave)
						{
							// Three spawn points each get one quest item after their tiles are
							// cleared; a missing spawn point just skips its item.
							Location spawn = newArea.getSpawnLocation(SpawnType.First);
							if (spawn != null)
							{
								newArea.removeAllTiles(spawn.x, spawn.y);
								newArea.addItem(Item.createItem("Potion of Floating", true), spawn.x, spawn.y);
							}
							spawn = newArea.getSpawnLocation(SpawnType.Second);
							if (spawn != null)
							{
								newArea.removeAllTiles(spawn.x, spawn.y);
								newArea.addItem(Item.createItem("Tome of Fairy Flight", true), spawn.x, spawn.y);
							}
							spawn = newArea.getSpawnLocation(SpawnType.Third);
							if (spawn != null)
							{
								newArea.removeAllTiles(spawn.x, spawn.y);
								newArea.addItem(Item.createItem("Fairy Jizzed Bull Horn", true), spawn.x, spawn.y);
							}
							// Makes twelve attempts, each placing a random creature and killing it
							// at once. A null location or creature skips that attempt, so up to
							// twelve are added.
							for (int a = 0; a < 12; ++a)
							{
								location = newArea.getRandomLocation(false, false);
								if (location != null)
								{
									Creature monster = Creature.createRandomCreature();
									if (monster != null)
									{
										newArea.addCreature(monster, location.x, location.y);
										monster.killInstantly(null);
									}
								}
							}
						}
						else if (questData.type == QuestType.Worshippers)
						{
							Location spawn = newArea.getSpawnLocation(SpawnType.First);
							if (spawn != null)
							{
								newArea.removeAllTiles(spawn.x, spawn.y);
								newArea.addItem(Item.createItem("Black Soul Gem", true), spawn.x, spawn.y);
							}
							spawn = newArea.getSpawnLocation(SpawnType.Second);
							if (spawn != null)
							{
								newArea.removeAllTiles(spawn.x, spawn.y);
								newArea.addItem(Item.createItem("Tome of Ritual Sacrifice", true), spawn.x, spawn.y);
							}
							spawn = newArea.getSpawnLocation(SpawnType.Third);
							if (spawn != null)
							{
								newArea.removeAllTiles(spawn.x, spawn.y);
								newArea.addItem(Item.createItem("Engraved Pyramidion", true), spawn.x, spawn.y);
							}
							// The same twelve placement attempts as in the spider cave.
							for (int a = 0; a < 12; ++a)
							{
								location = newArea.getRandomLocation(false, false);
								if (location != null)
								{
									Creature monster = Creature.createRandomCreature();
									if (monster != null)
									{
										newArea.addCreature(monster, location.x, location.y);
										monster.killInstantly(null);
									}
								}
							}
						}
						else if (questData.type == QuestType.Gurmur || questData.type == QuestType.Nabon)
						{
							// This is the dungeon with the special hat shop
						}
						else if (questData.type == QuestType.MainQuest)
						{
							// king here is the static King field, not the Chronomancer local
							// above, and it must be set. Undead are counted among friends found in
							// the new area after setArea moved them, and eight or more completes
							// the challenge.
							player.setCompleted(Player.GameEvent.FINAL_PHASE_1, true);
							king.setDialogue(new Dialogue("mainQuestPhase1"));
							int undead = 0;
							for (int a = 0; a < hpCount; ++a)
							{
								Creature monster = newArea.getCreature(player.getFriend(a));
								if (monster != null && monster.isUndead())
									++undead;
							}
							if (undead >= 8)
								Achievements.setCompleted(Challenge.UNDEAD_PARTY, true, true);
						}
						else if (questData.type == QuestType.Balthar)
						{
							for (int a = 0; a < 3; ++a)
							{
								// SpawnType.First + a walks the first three spawn types. Each gets
								// a Librarian that is killed at once, and only the first also gets
								// the Grimoire.
								Location spawn = newArea.getSpawnLocation((SpawnType) (SpawnType.First + a));
								if (spawn != null)
								{
									newArea.removeAllTiles(spawn.x, spawn.y);
									Creature librarian = Creature.createNamedCreature("Librarian", false);
									if (librarian != null)
									{
										newArea.addCreature(librarian, spawn.x, spawn.y);
										librarian.killInstantly(null);
									}
									if (a == 0)
										newArea.addItem(Item.createItem("Grimoire", true), spawn.x, spawn.y);
								}
							}
						}
						else if (questData.type == QuestType.Stealer)
						{
							SoundDefines.playSound(Sound.FpsVoiceFight);
						}
						else if (questData.type == QuestType.Marksman)
						{
							// The weapon goes straight into the player's inventory, unblessed.
							Item weapon = Item.createItem("Torquemada", true);
							weapon.setBlessed(false);
							player.getItemArray().addItem(weapon);
						}
						else if (questData.type == QuestType.Bierkoff)
						{
							// Every Storage tile with subtype 1 is emptied and given a single
							// Cowrain Extra.
							int tiles = newArea.getTileCount();
							for (int a = 0; a < tiles; ++a)
							{
								Tile tile = newArea.getTile(a);
								if (tile is Storage && tile.getSubType() == 1)
								{
									Item cowrain = Item.createItem("Cowrain Extra", true);
									(tile as Storage).removeAllItems();
									(tile as Storage).addItem(cowrain);
								}
							}
						}
						else if (questData.type == QuestType.Outcast)
						{
						}
						else if (questData.type == QuestType.Calfaxx)
						{
							// The tile's image index is read before removeAllTiles, so the
							// explosion shows the tile being removed. The counter increments even
							// when there is no entrance.
							Location entrance = newArea.getEntranceUp();
							if (entrance != null)
							{
								Tile tile = newArea.getTile(entrance.x, entrance.y);
								if (tile != null)
								{
									areaAnim.explodeTerrainTile(entrance.x, entrance.y, tile.getImageIndex());
									newArea.removeAllTiles(entrance.x, entrance.y);
									SoundDefines.playSound(Sound.MoveBoulder);
									areaAnim.repaint();
								}
							}
							Statistics.inc(Statistic.CRUMBLING_ABYSS, 1);
						}
						else if (questData.type == QuestType.Badakath)
						{
							// You're on your own..
						}
						else if (questData.type == QuestType.Peargele)
						{
							// area already equals newArea here because setArea ran above. Every
							// Trainer tile gets light radius 2.
							int tiles = area.getTileCount();
							for (int a = 0; a < tiles; ++a)
							{
								Tile tile = area.getTile(a);
								if (tile is Trainer)
								{
									tile.setLightRadius(2);
								}
							}
						}
						else if (questData.type == QuestType.Puzzle)
						{
							// Maps board index 0 to 8 onto area coordinates, skipping 13 and 17.
							// The same table serves x and y, so cell (3, 0) reads the tile at (14,
							// 10).
							int[] templateYs = new int[] { 10, 11, 12, 14, 15, 16, 18, 19, 20 };
							Board clueBoard = Filler.generateBoard();
							Board secretBoard = Filler.getSolvedBoard();
							for (int cy = 0; cy < 9; ++cy)
							{
								for (int cx = 0; cx < 9; ++cx)
								{
									Tile tile = area.getTile(templateYs[cx], templateYs[cy]);
									if (tile is Puzzle)
									{
										// The value always comes from the solved board. The clue
										// board only decides whether it is set as a clue (nonzero)
										// or kept secret.
										int value = secretBoard.getValue(cx, cy);
										if (clueBoard.getValue(cx, cy) > 0)
											(tile as Puzzle).setClue(value);
										else
											(tile as Puzzle).setSecret(value);
									}
								}
							}
						}
						else if (questData.type == QuestType.Dreamweaver)
						{
							// Boss battle
						}
						else if (questData.type == QuestType.Chieftain)
						{
							// Boss battle
						}
						else if (questData.type == QuestType.Cemetery)
						{
							// Cave entry and mongrel check is handled in Area.canCenterMove..
						}
						else if (questData.type == QuestType.Salesman)
						{
						}
					}
					// The entry text and flag reset run for every quest type, including those with
					// empty branches, and the town window is hidden last.
					infoTextAnim.showText(Localization.getString(StrCat.GUIPops, "You have entered"), questData.name);
					player.setCompleted(Player.GameEvent.DUNGEON_CLEARED, false);
					player.setCompleted(Player.GameEvent.RESET_DUNGEON, false);
					townWindow.hide(false);
				}
				else
					combatLog.println(Localization.getString(StrCat.GUILogs, "Failed to load map [%s]. Perhaps you should contact the developer...", new object[]{ questData.mapFile }), false);
			}
			else
				combatLog.println(Localization.getString(StrCat.GUILogs, "Failed to load map [%s]. Perhaps you should contact the developer...", new object[]{ questData.mapFile }), false);
		}

		/// <summary>
		/// Indexes tcgLevels by the number of TCG games won, returning -1 from 52 wins on.
		/// finishTcg lowers the win count after a loss the player survives, so an earlier level can
		/// come up again.
		/// </summary>
		public static int getTragedyLevel()
		{
			int won = Statistics.get(Statistic.TCG_GAMES_WON);
			if (won < tcgLevels.Length)
				return tcgLevels[won];
			return -1;
		}

		public static void finishTcg(TcgGameType gameType, int damageTaken)
		{
			// Rewards drop at the area's TCG location, or at the player when the area has none.
			Location location = area.getTcgLocation();
			if (location == null)
				location = player.getLocation();

			int itemCount = Dice.roll("D3");
			for (int a = 0; a < itemCount; ++a)
			{
				// For each item, a roll of 0 to 9 gives a ring, 10 to 14 an amulet, and anything
				// higher a random item. That is 10%, 5% and 85% if RNG.random(100) yields 0 to 99.
				int roll = RNG.random(100);
				Item item = null;
				if (roll < 10)
					item = Item.createRandomItem(ItemType.Ring);
				else if (roll < 15)
					item = Item.createRandomItem(ItemType.Amulet);
				else
					item = Item.createRandomItem();
				if (item != null)
					area.addItem(item, location.x, location.y);
			}

			// Any damage counts as a loss. The loss counter and the health drop apply before the
			// death check.
			if (damageTaken > 0)
			{
				Statistics.inc(Statistic.TCG_GAMES_LOST, 1);
				player.adjustHealth(-damageTaken, (string) null);
				if (player.isDead())
					player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_LOSE_TCG, new object[]{ Localization.getPronounString(Pronoun.He) }));
				else
				{
					// A player who survives a loss keeps the win count minus five, floored at
					// zero: 7 wins become 2, and 3 wins become 0.
					int streak = Statistics.get(Statistic.TCG_GAMES_WON) - 5; // Lose five levels of streak..
					if (streak < 0)
						streak = 0;
					Statistics.set(Statistic.TCG_GAMES_WON, streak);
				}
			}
			else
			{
				if (gameType == TcgGameType.Tutorial)
				{
					Achievements.setCompleted(Heritage.TRAGICAL_GATHERING, true, false);
					// Clean up the Tragical Album if it's important for Meat Luncheon
					Item item = player.getItemArray().getFirstItem("Tragical Album", false);
					if (item != null)
					{
						item.setSubType(4);
					}
				}
				addCardRewards(TcgAlbumWindow.getCardRewards(gameType), location);
				// Card rewards drop before the win is counted, and the thresholds below read the
				// new total.
				Statistics.inc(Statistic.TCG_GAMES_WON, 1);
				int won = Statistics.get(Statistic.TCG_GAMES_WON);
				// Booster packs are checked from highest to lowest, and each is granted once
				// through its heritage flag. A win that meets several unmet thresholds drops
				// several packs at once, and regaining a threshold after a loss gives nothing new.
				if (won >= 52)
				{
					Achievements.setCompleted(Heritage.BEBE_LE_FROG, true, false);
				}
				if (won >= 50 && Achievements.isCompleted(Heritage.BOOSTER_PACK_V, false) == false)
				{
					Achievements.setCompleted(Heritage.BOOSTER_PACK_V, true, false);
					addCardRewards(TcgAlbumWindow.getBoosterCards(), location);
				}
				if (won >= 40 && Achievements.isCompleted(Heritage.BOOSTER_PACK_IV, false) == false)
				{
					Achievements.setCompleted(Heritage.BOOSTER_PACK_IV, true, false);
					addCardRewards(TcgAlbumWindow.getBoosterCards(), location);
				}
				if (won >= 30 && Achievements.isCompleted(Heritage.BOOSTER_PACK_III, false) == false)
				{
					Achievements.setCompleted(Heritage.BOOSTER_PACK_III, true, false);
					addCardRewards(TcgAlbumWindow.getBoosterCards(), location);
				}
				if (won >= 20 && Achievements.isCompleted(Heritage.BOOSTER_PACK_II, false) == false)
				{
					Achievements.setCompleted(Heritage.BOOSTER_PACK_II, true, false);
					addCardRewards(TcgAlbumWindow.getBoosterCards(), location);
				}
				if (won >= 10 && Achievements.isCompleted(Heritage.BOOSTER_PACK_I, false) == false)
				{
					Achievements.setCompleted(Heritage.BOOSTER_PACK_I, true, false);
					addCardRewards(TcgAlbumWindow.getBoosterCards(), location);
				}
				if (won >= 25 && Statistics.get(Statistic.TCG_DECK_SAVED) == 0)
				{
					Achievements.setCompleted(Heritage.PREMADE_DECK, true, false);
				}
			}
			// The effect plays and the area repaints after both wins and losses.
			ParticleEffects.showSpellEffect(131072L, location.x, location.y, false);
			areaAnim.repaint();
		}

		/// <summary>
		/// cards holds counts per rarity in the order common, uncommon, unique, legendary, and a
		/// null array or one shorter than four adds nothing. A fifth entry counts gold piles of 4D6
		/// coins each, so 4 to 24 coins per pile.
		/// </summary>
		private static void addCardRewards(int[] cards, Location location)
		{
			if (cards != null && cards.Length >= 4)
			{
				for (int a = 0; a < cards[0]; ++a)
				{
					area.addItem(Item.createItem("Common Card", true), location.x, location.y);
				}
				for (int a = 0; a < cards[1]; ++a)
				{
					area.addItem(Item.createItem("Uncommon Card", true), location.x, location.y);
				}
				for (int a = 0; a < cards[2]; ++a)
				{
					area.addItem(Item.createItem("Unique Card", true), location.x, location.y);
				}
				for (int a = 0; a < cards[3]; ++a)
				{
					area.addItem(Item.createItem("Legendary Card", true), location.x, location.y);
				}
				if (cards.Length == 5)
				{
					for (int a = 0; a < cards[4]; ++a)
					{
						Item item = Item.createItem("Gold Coin");
						(item as Coin).setItemCount(Dice.roll("4D6"));
						area.addItem(item, location.x, location.y);
					}
				}
			}
		}

		/// <summary>
		/// Stamps a checksum onto the caller's tree, then writes it. A null tree writes nothing and
		/// returns false.
		/// </summary>
		public static bool writeData(string file, XMLTree tree)
		{
			if (createChecksum(tree))
				return FileManager.writeFile(file, tree.ToString());
			return false;
		}

		/// <summary>
		/// Returns null when the file cannot be read or its checksum does not match.
		/// </summary>
		public static XMLTree readData(string file)
		{
			string data = FileManager.readFile(file);
			if (data != null)
			{
				XMLTree tree = new XMLTree(data);
				if (verifyChecksum(tree))
					return tree;
			}
			return null;
		}

		/// <summary>
		/// The old checksum is removed first, so the hash covers the content without it, which is
		/// the same form verifyChecksum hashes.
		/// </summary>
		public static bool createChecksum(XMLTree tree)
		{
			if (tree != null)
			{
				tree.getRoot().removeAttribute("checksum");
				string hash = SecureHash.createHash(tree.ToString());
				tree.getRoot().addAttribute("checksum", hash);
				return true;
			}
			return false;
		}

		public static bool verifyChecksum(XMLTree tree)
		{
			if (tree != null && tree.getRoot() != null)
			{
				// The attribute is taken out to hash the rest and then put back, so a verified
				// tree still carries its checksum. A tree with no checksum fails.
				string hash = tree.getRoot().removeAttribute("checksum");
				if (hash != null)
				{
					string temp = SecureHash.createHash(tree.ToString());
					tree.getRoot().addAttribute("checksum", hash);
					if (hash.CompareTo(temp) == 0)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A mods copy is used when the mods directory exists and the file can be read; otherwise
		/// the bundled resource under rogue/ is loaded. Either source must pass the checksum, or
		/// null is returned.
		/// </summary>
		public static XMLTree readModableData(string file, string path)
		{
			string data = null;
			if (FileManager.directoryExists("mods/" + path))
				data = FileManager.readFile("mods/" + path + "/" + file + ".xml");
			if (data == null)
			{
				// Resources.Load takes the path without the file extension.
				TextAsset textAsset = Resources.Load("rogue/" + path + "/" + file) as TextAsset;
				if (textAsset != null)
					data = textAsset.text;
			}
			if (data != null)
			{
				XMLTree tree = new XMLTree(data);
				if (verifyChecksum(tree))
					return tree;
			}
			return null;
		}

		public static bool exportModableData(string file, string path)
		{
			return exportModableData(file, file, path);
		}

		/// <summary>
		/// Copies a bundled resource into mods/path as dstFile.xml, creating the directory first.
		/// Returns false if the directory cannot be made, the resource is missing, or the write
		/// fails.
		/// </summary>
		public static bool exportModableData(string srcFile, string dstFile, string path)
		{
			string dir = "mods/" + path;
			if (FileManager.directoryExists(dir) == false)
			{
				if (FileManager.createDirectory(dir) == false)
					return false;
			}
			TextAsset textAsset = Resources.Load("rogue/" + path + "/" + srcFile) as TextAsset;
			if (textAsset != null)
				return FileManager.writeFile(dir + "/" + dstFile + ".xml", textAsset.text);
			return false;
		}

		/// <summary>
		/// Reads fileManifest beside the bundled assets and emits one document element per
		/// non-blank trimmed line, each prefixed with indent.
		/// </summary>
		public static string listStaticAssets(string path, string indent = "")
		{
			TextAsset textAsset = Resources.Load("rogue/" + path + "/fileManifest") as TextAsset;
			string manifest = textAsset.text;
			if (manifest != null)
			{
				StringBuilder builder = new StringBuilder();
				string[] names = manifest.Split('\n');
				if (names != null)
				{
					for (int a = 0; a < names.Length; ++a)
					{
						string name = names[a].Trim();
						if (name != null && name.Length > 0)
							builder.Append(indent + "<document name=\"" + name + "\" icon=\"Document\" selected=\"false\"/>\n");
					}
				}
				return builder.ToString();
			}
			return "";
		}

		/// <summary>
		/// Lists mods/path, keeps only .xml names and strips the extension. The removal loop runs
		/// backwards so that RemoveAt does not shift entries still to be checked. Names of four
		/// characters or fewer are skipped.
		/// </summary>
		public static string listCustomAssets(string path, string indent = "")
		{
			List<string> files = FileManager.listFiles("mods/" + path);
			if (files != null)
			{
				StringBuilder builder = new StringBuilder();
				for (int a = files.Count-1; a >= 0; --a)
				{
					if (!files[a].EndsWith(".xml"))
						files.RemoveAt(a);
				}
				for (int a = 0; a < files.Count; ++a)
				{
					string name = files[a].Trim();
					if (name != null && name.Length > 4)
						builder.Append(indent + "<document name=\"" + name.Substring(0,name.Length-4) + "\" selected=\"false\"/>\n");
				}
				return builder.ToString();
			}
			return "";
		}

		/// <summary>
		/// Writes tree as mods/path/file.xml with a fresh checksum. An existing file is kept unless
		/// overwrite is true, and a null tree writes nothing.
		/// </summary>
		public static bool createCustomAsset(string file, string path, XMLTree tree, bool overwrite = false)
		{
			string dir = "mods/" + path;
			if (FileManager.directoryExists(dir) == false)
			{
				if (FileManager.createDirectory(dir) == false)
					return false;
			}
			file = dir + "/" + file + ".xml";
			if (overwrite || FileManager.fileExists(file) == false)
			{
				if (tree != null && createChecksum(tree))
					return FileManager.writeFile(file, tree.ToString());
			}
			return false;
		}

		/// <summary>
		/// Rename, copy and delete each return false when the source file does not exist; copy does
		/// not check whether the target exists.
		/// </summary>
		public static bool renameCustomAsset(string oldFile, string newFile, string path)
		{
			oldFile = "mods/" + path + "/" + oldFile + ".xml";
			newFile = "mods/" + path + "/" + newFile + ".xml";
			if (FileManager.fileExists(oldFile))
				return FileManager.renameFile(oldFile, newFile);
			return false;
		}

		public static bool copyCustomAsset(string file, string copy, string path)
		{
			file = "mods/" + path + "/" + file + ".xml";
			copy = "mods/" + path + "/" + copy + ".xml";
			if (FileManager.fileExists(file))
				return FileManager.writeFile(copy, FileManager.readFile(file));
			return false;
		}

		public static bool deleteCustomAsset(string file, string path)
		{
			file = "mods/" + path + "/" + file + ".xml";
			if (FileManager.fileExists(file))
				return FileManager.deleteFile(file);
			return false;
		}

		/// <summary>
		/// Reads a mods file and writes it back through writeData, which stamps a fresh checksum,
		/// so an edited file passes readModableData afterwards. Returns false if the directory or
		/// file is missing.
		/// </summary>
		public static bool verifyCustomAsset(string file, string path)
		{
			string full = "mods/" + path + "/" + file + ".xml";
			string data = null;
			if (FileManager.directoryExists("mods/" + path))
				data = FileManager.readFile(full);
			if (data != null)
			{
				XMLTree tree = new XMLTree(data);
				return writeData(full, tree);
			}
			return false;
		}
	}
}
