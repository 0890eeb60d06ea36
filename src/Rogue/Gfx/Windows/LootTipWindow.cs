/*
 * Builds and animates a tooltip window describing one Item. setItem stacks optional text rows
 * (title, status, legendary effect, cooldown, properties, enchants, poisons, crafting materials or
 * set bonuses, description) by advancing a y cursor, then sizes the window to fit and places a
 * cost label in the bottom-right corner. The private helpers return null when their row should be
 * hidden. show and hide tween the window's scale through one Mutator, and handleAnimEvent finishes
 * a hide by making the window invisible and clearing the item. refresh re-runs the layout for the
 * same item, because setItem skips an item it already holds.
 */
using System;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using UnityEngine;

namespace Rogue.Gfx.Windows
{
	/// <summary>
	/// Tooltip for the item under the cursor; it listens to its own animation events so it can
	/// finish hiding when a shrink reaches zero scale.
	/// </summary>
	public class LootTipWindow: WindowAnim, AnimListener
	{
		private const int MIN_WIDTH = 384;
		private const int MIN_HEIGHT = 152;
		private const int HRZ_MARGIN = 16;
		private const int VRT_MARGIN = 8;
		/// <summary>
		/// Top of the first row below the title, 152 - 100 = 52. Because the final height adds only
		/// the distance the cursor moved past this point, the 100 pixels between CONTENT_Y and
		/// MIN_HEIGHT always stay below the last row for the description and the cost line.
		/// </summary>
		private const int CONTENT_Y = MIN_HEIGHT - 100;
		private const int LINE_OFFSET = 8;
		private const int LINE_HEIGHT = 32;
		private const int DESC_HEIGHT = 96;
		/// <summary>
		/// Number of reusable rows in materials, one per crafting material kind in the eleven-entry
		/// arrays built in setItem. The same value is also compared with a Tool's sub-type in
		/// getStatusString.
		/// </summary>
		private const int MATERIALS = 11;
		
		private TextAnim titleText;
		private TextAnim statusText;
		private TextAnim effectText;
		private TextAnim cooldownText;
		private TextAnim properties;
		private TextAnim enchantText;
		private TextAnim poisonText;
		/// <summary>
		/// Shared pool of rows: in craft mode they list schematic materials, otherwise they hold
		/// set-bonus lines from getItemSetData. Each slot index matches the material order in
		/// setItem's arrays.
		/// </summary>
		private TextAnim[] materials;
		private TextAnim description;
		private ImageAnim costIcon;
		private TextAnim costText;
		private ImageAnim sixthSense;
		/// <summary>
		/// Item currently laid out; setItem compares it by reference to decide whether layout is
		/// needed.
		/// </summary>
		private Item item;
		private Mutator scaler;
		/// <summary>
		/// True from show until hide, so it records the requested state, not whether the scale
		/// tween has finished.
		/// </summary>
		private bool shown;
		/// <summary>
		/// Scale the window grows to when shown: 1.25 on retina displays, otherwise 1.
		/// </summary>
		private float shownScale;
		
		/// <summary>
		/// Screen position is anchored bottom-right and shifts with screen width. For example, a
		/// non-retina 2560-wide screen gives x = 539 + (2560 - 1920) / 2 = 859, and a height of
		/// 1200 or more gives y = 493 instead of 373. The window starts at its minimum size.
		/// </summary>
		public LootTipWindow(): base("LootTipWindow", DEFAULT_TOOL_TIP, Singletons.RETINA ? 718 + (AnimObject.screenWidth - 1920) / 2: 539 + (AnimObject.screenWidth - 1920) / 2, Singletons.RETINA ? 579: (AnimObject.screenHeight >= 1200 ? 493: 373), MIN_WIDTH, MIN_HEIGHT, AnimObject.Align.BottomRight)
		{
			setVisible(false);
			setZOffset(1.2f);
			// Each row is created hidden and added as a child once; setItem only changes text,
			// colour, y and visibility, never the set of children.
			titleText = new TextAnim("TitleText", HRZ_MARGIN, VRT_MARGIN, null, FontDefines.DEFAULT_FONT, LINE_HEIGHT, AnimObject.Align.TopLeft);
			titleText.setTintColor(ColorDefines.ORANGE);
			titleText.setVisible(false);
			addChild(titleText);
			statusText = new TextAnim("StatusText", HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 25, AnimObject.Align.TopLeft);
			statusText.setTintColor(ColorDefines.WHITE);
			statusText.setVisible(false);
			addChild(statusText);
			effectText = new TextAnim("EffectText", HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 23, AnimObject.Align.TopLeft);
			effectText.setTintColor(ColorDefines.DESC);
			effectText.setVisible(false);
			addChild(effectText);
			cooldownText = new TextAnim("CooldownText", HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 25, AnimObject.Align.TopLeft);
			cooldownText.setTintColor(ColorDefines.RED);
			cooldownText.setVisible(false);
			addChild(cooldownText);
			properties = new TextAnim("Properties", HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 25, AnimObject.Align.TopLeft);
			properties.setTintColor(ColorDefines.WHITE);
			properties.setVisible(false);
			addChild(properties);
			enchantText = new TextAnim("EnchantText", HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 25, AnimObject.Align.TopLeft);
			enchantText.setTintColor(ColorDefines.ENCHANT);
			enchantText.setVisible(false);
			addChild(enchantText);
			poisonText = new TextAnim("PoisonText", HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 25, AnimObject.Align.TopLeft);
			poisonText.setTintColor(ColorDefines.POISON);
			poisonText.setVisible(false);
			addChild(poisonText);
			materials = new TextAnim[MATERIALS];
			
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i] = new TextAnim("Materials" + i, HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 25, AnimObject.Align.TopLeft);
				materials[i].setVisible(false);
				addChild(materials[i]);
			}
			
			description = new TextAnim("Description", HRZ_MARGIN, CONTENT_Y, null, FontDefines.DEFAULT_FONT, 23, AnimObject.Align.TopLeft);
			description.setTintColor(ColorDefines.DESC);
			description.setVisible(false);
			addChild(description);
			// The cost icon's x is recomputed in setItem from the width of the cost text, so this
			// starting x is replaced whenever a cost is shown.
			costIcon = new ImageAnim("CostIcon", ImageDefines.STATUS_ICONS, HRZ_MARGIN, VRT_MARGIN, 4, 2, AnimObject.Align.BottomRight);
			costIcon.setImageIndex(5, 0, 0);
			costIcon.setVisible(false);
			addChild(costIcon);
			costText = new TextAnim("CostText", HRZ_MARGIN, VRT_MARGIN + 1, null, FontDefines.DEFAULT_FONT, 30, AnimObject.Align.BottomRight);
			costText.setTintColor(ColorDefines.GOLD);
			costText.setVisible(false);
			addChild(costText);
			// Negative offsets from the top-right corner place this portrait partly outside the
			// window's frame.
			sixthSense = new ImageAnim("SixthSense", ImageDefines.PORTRAITS, -24, -88, 2, 1, AnimObject.Align.TopRight);
			sixthSense.setImageIndex(1, 0, 0);
			sixthSense.setVisible(false);
			addChild(sixthSense);
			
			// One Mutator drives all scale tweens; show and hide each stop and clear it first, so
			// only one tween runs at a time.
			scaler = new Mutator(this);
			addAnimListener(this);
			shownScale = Singletons.RETINA ? 1.25f: 1;
			// Starting at zero scale makes the first show grow from nothing, and matches the
			// zero-scale test in handleAnimEvent.
			setScale(0, false);
		}

		public bool isShown()
		{
			return shown;
		}
		
		public Item getItem()
		{
			return item;
		}
		
		/// <summary>
		/// Lays out the tooltip for item, or clears it when item is null. Passing the item already
		/// held does nothing, so callers that need the rows rebuilt for the same item use refresh.
		/// Rows are placed top-down by a y cursor starting at CONTENT_Y, and the window's height is
		/// MIN_HEIGHT plus the distance the cursor moved.
		/// </summary>
		public void setItem(Item item)
		{
			if (item != this.item)
			{
				this.item = item;
				
				// Clearing hides every row and restores the minimum size; handleAnimEvent relies
				// on this after a hide finishes.
				if (item == null)
				{
					this.item = item;
					titleText.setVisible(false);
					statusText.setVisible(false);
					effectText.setVisible(false);
					cooldownText.setVisible(false);
					enchantText.setVisible(false);
					poisonText.setVisible(false);
					
					for (int i = 0; i < materials.Length; i++)
						materials[i].setVisible(false);
					
					properties.setVisible(false);
					description.setVisible(false);
					costIcon.setVisible(false);
					costText.setVisible(false);
					sixthSense.setVisible(false);
					setSize(MIN_WIDTH, MIN_HEIGHT);
				}
				else
				{
					int width = MIN_WIDTH;
					string text = item.getLocalizedName();
					// Width is the title's pixel width plus 32 of padding, never below 384. A
					// title 400 pixels wide gives a 432-wide window, and later rows wrap at width
					// - 32 = 400.
					int textWidth = TextAnim.getTextWidth(text, titleText.getFont(), titleText.getFontSize()) + LINE_HEIGHT;
					
					if (textWidth > MIN_WIDTH)
						width = textWidth;
					
					int height = MIN_HEIGHT;
					int y = CONTENT_Y;
					string desc = null;
					titleText.setText(text);
					titleText.setVisible(true);
					
					if ((desc = getStatusString()) != null)
					{
						statusText.setTintColor(getStatusColor());
						statusText.setText(desc);
						statusText.setVisible(true);
						// Status is a single line, so the cursor moves a fixed 40. Status always
						// sits at CONTENT_Y, because nothing precedes it.
						y += 40;
					}
					else
					{
						statusText.setVisible(false);
					}
					
					if ((desc = getEffectString()) != null)
					{
						// The effect text wraps to the window width but always reserves
						// DESC_HEIGHT + 8 = 104 pixels, however many lines it wraps to.
						effectText.setText(desc, width - LINE_HEIGHT);
						effectText.setY(y);
						effectText.setVisible(true);
						y += DESC_HEIGHT + 8;
					}
					else
					{
						effectText.setVisible(false);
					}
					
					if ((desc = getCooldownString()) != null)
					{
						cooldownText.setText(desc);
						cooldownText.setY(y);
						cooldownText.setVisible(true);
						y += 40;
					}
					else
					{
						cooldownText.setVisible(false);
					}
					
					if ((desc = item.getLootTipString()) != null)
					{
						properties.setText(desc);
						properties.setY(y);
						properties.setVisible(true);
						// Properties advance by newline-separated lines: a two-line string moves y
						// by 2 * 32 + 8 = 72.
						y += getLineCount(desc) * LINE_HEIGHT + LINE_OFFSET;
					}
					else
					{
						properties.setVisible(false);
					}
					
					if ((desc = getEnchantString()) != null)
					{
						enchantText.setText(desc);
						enchantText.setY(y);
						enchantText.setVisible(true);
						// The advance uses the enchant count, which equals the number of lines
						// getEnchantString joined with newlines, so rows and spacing stay in step.
						y += getEnchantCount(item) * LINE_HEIGHT + LINE_OFFSET;
					}
					else
					{
						enchantText.setVisible(false);
					}
					
					if ((desc = getPoisonString()) != null)
					{
						poisonText.setText(desc);
						poisonText.setY(y);
						poisonText.setVisible(true);
						// As with enchants, each poison is one line, so the poison count sets the
						// advance.
						y += getPoisonCount(item) * LINE_HEIGHT + LINE_OFFSET;
					}
					else
					{
						poisonText.setVisible(false);
					}
					
					// Material requirements are shown only while crafting, and only for items that
					// the loot window holds; every other case falls through to set bonuses.
					if (Singletons.inventoryWindow.getMode() == InventoryMode.Craft && Singletons.lootWindow.contains(item))
					{
						Schematic schematic = Achievements.getSchematic(item.getName());
						
						if (schematic != Schematic.UNDEFINED)
						{
							SchemaData sd = Achievements.getSchemaData(schematic);
							// The three arrays are parallel and must keep the same material order
							// as each other and as the materials rows: required amount, amount
							// stored, and the label text.
							int[] amounts = new int[] { sd.tithril, sd.bearskin, sd.flexweave, sd.hardwood, sd.scrap, sd.soulGems, sd.airCores, sd.earthCores, sd.fireCores, sd.waterCores, sd.runeStones };
							int[] crafted = new int[] { Statistics.get(Statistic.TITHRIL_STORED), Statistics.get(Statistic.BEARSKIN_STORED), Statistics.get(Statistic.FLEXWEAVE_STORED), Statistics.get(Statistic.HARDWOOD_STORED), Statistics.get(Statistic.SCRAP_STORED), Statistics.get(Statistic.SOULS_STORED), Statistics.get(Statistic.AIR_CORES_STORED), Statistics.get(Statistic.EARTH_CORES_STORED), Statistics.get(Statistic.FIRE_CORES_STORED), Statistics.get(Statistic.WATER_CORES_STORED), Statistics.get(Statistic.RUNE_STONES_STORED) };
							string[] error = new string[]{ sd.tithril + " x " + Localization.getString(StrCat.ToolNames, "Tithril Ore"), sd.bearskin + " x " + Localization.getString(StrCat.ToolNames, "Bearskin"), sd.flexweave + " x " + Localization.getString(StrCat.ToolNames, "Flexweave"), sd.hardwood + " x " + Localization.getString(StrCat.ToolNames, "Hardwood"), sd.scrap + " x " + Localization.getString(StrCat.ToolNames, "Scrap"), sd.soulGems + " x " + Localization.getString(StrCat.ToolNames, "Soul Gem"), sd.airCores + " x " + Localization.getString(StrCat.ToolNames, "Core of Air"), sd.earthCores + " x " + Localization.getString(StrCat.ToolNames, "Core of Earth"), sd.fireCores + " x " + Localization.getString(StrCat.ToolNames, "Core of Fire"), sd.waterCores + " x " + Localization.getString(StrCat.ToolNames, "Core of Water"), sd.runeStones + " x " + Localization.getString(StrCat.ToolNames, "Rune Stone") };
							
							for (int i = 0; i < materials.Length; i++)
							{
								if (amounts[i] > 0)
								{
									// A material row is orange when stored stock meets the
									// requirement and grey when it falls short. Materials the
									// schematic does not need are hidden, so the shown rows close
									// up without gaps.
									if (crafted[i] >= amounts[i])
										materials[i].setTintColor(ColorDefines.ORANGE);
									else
										materials[i].setTintColor(ColorDefines.GREY_EDGE);
									
									materials[i].setText(error[i]);
									materials[i].setY(y);
									materials[i].setVisible(true);
									y += LINE_HEIGHT;
								}
								else
								{
									materials[i].setVisible(false);
								}
							}
						}
						
						// This 8-pixel gap is added even when no schematic matched the item's
						// name.
						y += LINE_OFFSET;
					}
					else
					{
						// Each set-bonus entry fills one material row in order; the remaining rows
						// are hidden. getItemSetData returns at most three entries, well within
						// the eleven rows.
						LootTipWindow.ItemSetData[] setData = getItemSetData(item);
						
						if (setData != null)
						{
							for (int i = 0; i < setData.Length; i++)
							{
								materials[i].setTintColor(setData[i].color);
								materials[i].setText(setData[i].text);
								materials[i].setY(y);
								materials[i].setVisible(true);
								y += LINE_HEIGHT;
							}
							
							for (int i = setData.Length; i < materials.Length; i++)
								materials[i].setVisible(false);
							
							y += LINE_OFFSET;
						}
						else
						{
							for (int i = 0; i < materials.Length; i++)
								materials[i].setVisible(false);
						}
					}
					
					// The description wraps like the effect text but does not move the cursor; it
					// fills the 100 pixels that MIN_HEIGHT keeps below the last row.
					if ((desc = item.getDesc()) != null)
					{
						description.setText(desc, width - LINE_HEIGHT);
						description.setY(y);
						description.setVisible(true);
					}
					else
					{
						description.setVisible(false);
					}
					
					// Coins never show a price. For other items the price depends on the inventory
					// mode: craft mode shows 50 for runes and the trade cost otherwise; repair,
					// identify and enchant modes show their cost only when positive; outside those
					// modes identified, non-static items show a positive trade cost and
					// unidentified ones show "?".
					if (!(item is Coin))
					{
						string cost = null;
						
						if (Singletons.inventoryWindow.getMode() == InventoryMode.Craft)
						{
							cost = (item is Rune ? 50: item.getTradeCost()) + "";
						}
						else if (Singletons.inventoryWindow.getMode() == InventoryMode.Repair)
						{
							if (item.getRepairCost() > 0)
								cost = item.getRepairCost() + "";
						}
						else if (Singletons.inventoryWindow.getMode() == InventoryMode.Identify)
						{
							if (item.getIdentifyCost() > 0)
								cost = item.getIdentifyCost() + "";
						}
						else if (Singletons.inventoryWindow.getMode() == InventoryMode.Enchant)
						{
							if (item.getEnchantCost() > 0)
								cost = item.getEnchantCost() + "";
						}
						else if (item.isIdentified())
						{
							int theCost = item.getTradeCost();
							
							if (!item.isStatic() && theCost > 0)
								cost = theCost + "";
						}
						else
						{
							cost = "?";
						}
						
						if (cost != null)
						{
							// Cost text is right-aligned at the margin, so the icon is pushed left
							// by the text's width plus 4. A cost "120" measuring 40 pixels puts
							// the icon at x = 16 + 40 + 4 = 60.
							int costWidth = TextAnim.getTextWidth(cost, costText.getFont(), costText.getFontSize());
							
							// Image index 6 is used for tragical items and 5 otherwise.
							costIcon.setImageIndex(item.isTragical() ? 6: 5, 0, 0);
							costIcon.setX(HRZ_MARGIN + costWidth + 4);
							costIcon.setVisible(true);
							costText.setText(cost);
							costText.setVisible(true);
						}
						else
						{
							costIcon.setVisible(false);
							costText.setVisible(false);
						}
					}
					else
					{
						costIcon.setVisible(false);
						costText.setVisible(false);
					}
					
					// The portrait appears for cursed or dispellable items only while the player
					// knows talent flag 2097152L.
					if ((item.isCursed() || item.isDispellable()) && Singletons.player.isTalentKnown(2097152L))
					{
						sixthSense.setVisible(true);
					}
					else
					{
						sixthSense.setVisible(false);
					}
					
					// Final height example: if the cursor ended at 196, the height is 152 + (196 -
					// 52) = 296.
					height += y - CONTENT_Y;
					setSize(width, height);
					// Once the window has its final size, every child is handed its current
					// coordinates again through setPosition.
					titleText.setPosition(titleText.getX(), titleText.getY());
					statusText.setPosition(statusText.getX(), statusText.getY());
					effectText.setPosition(effectText.getX(), effectText.getY());
					cooldownText.setPosition(cooldownText.getX(), cooldownText.getY());
					enchantText.setPosition(enchantText.getX(), enchantText.getY());
					poisonText.setPosition(poisonText.getX(), poisonText.getY());
					
					for (int i = 0; i < materials.Length; i++)
						materials[i].setPosition(materials[i].getX(), materials[i].getY());
					
					properties.setPosition(properties.getX(), properties.getY());
					description.setPosition(description.getX(), description.getY());
					costIcon.setPosition(costIcon.getX(), costIcon.getY());
					costText.setPosition(costText.getX(), costText.getY());
					sixthSense.setPosition(sixthSense.getX(), sixthSense.getY());
				}
			}
		}
		
		/// <summary>
		/// Clearing the field first makes setItem see a different item, so it rebuilds every row
		/// from current game state. A null item stays null.
		/// </summary>
		public void refresh()
		{
			Item item = this.item;
			this.item = null;
			setItem(item);
		}
		
		/// <summary>
		/// The tween starts from the current scale, so showing during an unfinished hide reverses
		/// it smoothly. The window is made visible immediately, unlike hide, which leaves
		/// visibility to handleAnimEvent.
		/// </summary>
		public void show()
		{
			shown = true;
			scaler.stop();
			scaler.clearMutations();
			scaler.addMutation(new Mutation(150, new Scale(getScaleX(), getScaleY()), new Scale(shownScale, shownScale)));
			scaler.start();
			setVisible(true);
		}
		
		/// <summary>
		/// Only acts while shown, so repeated hides do not restart the shrink. The window stays
		/// visible until the tween reaches zero scale.
		/// </summary>
		public void hide()
		{
			if (shown)
			{
				shown = false;
				scaler.stop();
				scaler.clearMutations();
				scaler.addMutation(new Mutation(150, new Scale(getScaleX(), getScaleY()), new Scale(0, 0)));
				scaler.start();
			}
		}
		
		/// <summary>
		/// Checking for zero scale separates the end of a shrink from the end of a grow; only the
		/// former hides the window and clears the item, which lets the next setItem rebuild even
		/// for the same item.
		/// </summary>
		public void handleAnimEvent(AnimEvent e)
		{
			if (e.getID() == AnimEvent.ANIM_ENDED && getScaleX() == 0)
			{
				setVisible(false);
				setItem(null);
			}
		}
		
		/// <summary>
		/// Unique items take the unique colour first, so a unique tome is never tinted as already
		/// known; that matches the branch order of getStatusString.
		/// </summary>
		private Color32 getStatusColor()
		{
			if (item != null)
			{
				if (item.isUnique())
					return ColorDefines.UNIQUE;
				
				if (item is Tome && Singletons.player.isSpellKnown(((Tome) item).getSpell()))
					return ColorDefines.ENCHANT;
			}
			
			return ColorDefines.WHITE;
		}
		
		/// <summary>
		/// Returns the first matching status in priority order: unique items (with legendary,
		/// cursed, blessed or damaged detail), then unidentified, then shirts or hoods the player
		/// cannot enchant, known tomes, and tools whose sub-type equals MATERIALS. Null hides the
		/// status row.
		/// </summary>
		private string getStatusString()
		{
			if (item != null)
			{
				if (item.isUnique())
				{
					// Unbreakable uniques are cast to Legendary and labelled legendary; a null
					// effect name falls back to the blessed label.
					if (item.isUnbreakable())
					{
						string effect = ((Legendary) item).getLegendaryEffectName();
						
						if (effect != null)
							return Localization.getString(StrCat.LootTips, "Legendary Item") + " (" + effect + ")";
						else
							return Localization.getString(StrCat.LootTips, "Legendary Item") + " (" + Localization.getString(StrCat.LootTips, "Blessed") + ")";
					}
					else if (item.isCursed())
					{
						return Localization.getString(StrCat.LootTips, "Unique Item") + " (" + Localization.getString(StrCat.LootTips, "Cursed") + ")";
					}
					else if (item.isBlessed())
					{
						return Localization.getString(StrCat.LootTips, "Unique Item") + " (" + Localization.getString(StrCat.LootTips, "Blessed") + ")";
					}
					else if (item.isDamaged())
					{
						return Localization.getString(StrCat.LootTips, "Unique Item") + " (" + Localization.getString(StrCat.LootTips, "Damaged") + ")";
					}
					else
					{
						return Localization.getString(StrCat.LootTips, "Unique Item");
					}
				}
				else if (!item.isIdentified())
				{
					return Localization.getString(StrCat.LootTips, "Unidentified");
				}
				else if (item is Armour && ((Armour) item).isShirtOrHood() && !Singletons.player.isShirtEnchantable())
				{
					return Localization.getString(StrCat.LootTips, "Cannot be enchanted");
				}
				else if (item is Tome && Singletons.player.isSpellKnown(((Tome) item).getSpell()))
				{
					return Localization.getString(StrCat.LootTips, "Already known");
				}
				else if (item is Tool && ((Tool) item).getSubType() == MATERIALS)
				{
					return Localization.getString(StrCat.LootTips, "Crafting Item");
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Called only from setItem after a null check, so item is not tested here. The cast
		/// requires unbreakable items to be Legendary.
		/// </summary>
		private string getEffectString()
		{
			if (item.isUnbreakable())
				return ((Legendary) item).getLegendaryEffectDesc();
			
			return null;
		}
		
		private string getCooldownString()
		{
			if (item != null)
			{
				// Takes the first positive cooldown among the Amulet, Armour, Weapon and Tool
				// types, in that order, or 0 if none applies; a zero result hides the row.
				int cooldown = item is Amulet && ((Amulet) item).getCooldown() > 0 ? ((Amulet) item).getCooldown(): (item is Armour && ((Armour) item).getCooldown() > 0 ? ((Armour) item).getCooldown(): (item is Weapon && ((Weapon) item).getCooldown() > 0 ? ((Weapon) item).getCooldown(): (item is Tool && ((Tool) item).getCooldown() > 0 ? ((Tool) item).getCooldown(): 0)));
				
				if (cooldown > 0)
					return Localization.getString(StrCat.LootTips, "Cooldown: %d turns", cooldown);
			}
			
			return null;
		}
		
		/// <summary>
		/// Joins one localized name per enchant with newlines. An enchant value with a count of 0
		/// returns null, so the row is hidden.
		/// </summary>
		private string getEnchantString()
		{
			if (item is Enchantable)
			{
				long enchant = ((Enchantable) item).getEnchant();
				int enchantCount = Enchants.getEnchantCount(enchant);
				
				if (enchantCount > 0)
				{
					string enchantString = Enchants.getLootTipName(enchant, 0, item);
					
					for (int i = 1; i < enchantCount; i++)
						enchantString += "\n" + Enchants.getLootTipName(enchant, i, item);
					
					return enchantString;
				}
			}
			
			return null;
		}
		
		private string getPoisonString()
		{
			if (item is Poisonable)
			{
				long poison = ((Poisonable) item).getPoison();
				int poisonCount = Poisons.getPoisonCount(poison);
				
				if (poisonCount > 0)
				{
					// Potency is appended only to the first poison line; later lines carry just
					// the name.
					string poisonString = Poisons.getLootTipName(poison, 0) + " (" + ((Poisonable) item).getPotency() + ")";
					
					for (int i = 1; i < poisonCount; i++)
						poisonString += "\n" + Poisons.getLootTipName(poison, i);
					
					return poisonString;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Counts newline-separated segments, so an empty string counts as 1 and "a\n" counts as 2,
		/// while null counts as 0.
		/// </summary>
		private int getLineCount(string str)
		{
			if (str != null)
			{
				return str.Split(new char[]{ '\n' }).Length;
			}
			
			return 0;
		}
		
		private int getEnchantCount(Item item)
		{
			if (item is Enchantable)
			{
				return Enchants.getEnchantCount(((Enchantable) item).getEnchant());
			}
			
			return 0;
		}
		
		private int getPoisonCount(Item item)
		{
			if (item is Poisonable)
			{
				return Poisons.getPoisonCount(((Poisonable) item).getPoison());
			}
			
			return 0;
		}
		
		/// <summary>
		/// Matches set membership by substring of the item's internal name, with the first match in
		/// branch order winning. The header line shows the set count and its target, and each bonus
		/// line turns silver once its threshold is reached and grey before that. Null means the
		/// item belongs to no recognised set.
		/// </summary>
		private ItemSetData[] getItemSetData(Item item)
		{
			if (item is Weapon || item is Shield)
			{
				if (item.getName().IndexOf("Celestial") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Celestial", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Auto clearcast (Celestial)."), countColor)
					};
				}
				else if (item.getName().IndexOf("Draconic") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Draconic", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Auto clearcast (Draconic)."), countColor)
					};
				}
				else if (item.getName().IndexOf("Infernal") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Infernal", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Auto clearcast (Infernal)."), countColor)
					};
				}
				else if (item.getName().IndexOf("Arcane") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Arcane", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Increase set bonus to 75%."), countColor)
					};
				}
				else if (item.getName().IndexOf("Bestial") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Bestial", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Auto clearcast (Bestial)."), countColor)
					};
				}
				else if (item.getName().IndexOf("Abyssal") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Abyssal", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Auto clearcast (Abyssal)."), countColor)
					};
				}
			}
			else if (item is Armour || item is Addon)
			{
				if (item.getName().IndexOf("Padded") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Padded", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll failed snare checks."), countColor)
					};
				}
				else if (item.getName().IndexOf("Leather") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Leather", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll failed sneak checks."), countColor)
					};
				}
				else if (item.getName().IndexOf("Studded") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Studded", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll failed persuasion checks."), countColor)
					};
				}
				else if (item.getName().IndexOf("Chain") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Chain", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Grants immunity to disarm."), countColor)
					};
				}
				else if (item.getName().IndexOf("Plate") >= 0)
				{
					int setCount = Singletons.player.getSetItemCount("Plate", false);
					Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
					
					return new ItemSetData[] {
						new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
						new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll failed intimidation checks."), countColor)
					};
				}
				else if (item.getName().IndexOf("Winter") >= 0)
				{
					// These sets exist only when THE_HOARD is set; otherwise no branch returns and
					// the method falls through to null. Their two tiers are coloured separately:
					// with 4 items equipped, the header and 6-piece line are grey while the
					// 4-piece line is silver.
					if (Singletons.THE_HOARD)
					{
						int setCount = Singletons.player.getSetItemCount("Winter", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						Color32 countColor2 = setCount >= 4 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Grants immunity to snares."), countColor),
							new ItemSetData("  4: " + Localization.getString(StrCat.ItemSets, "Re-roll failed snare checks."), countColor2)
						};
					}
				}
				else if (item.getName().IndexOf("Dragonhide") >= 0)
				{
					if (Singletons.THE_HOARD)
					{
						int setCount = Singletons.player.getSetItemCount("Dragonhide", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						Color32 countColor2 = setCount >= 4 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "3x stealth damage instead of 2x."), countColor),
							new ItemSetData("  4: " + Localization.getString(StrCat.ItemSets, "Re-roll failed sneak checks."), countColor2)
						};
					}
				}
				else if (item.getName().IndexOf("Bloodrage") >= 0)
				{
					if (Singletons.THE_HOARD)
					{
						int setCount = Singletons.player.getSetItemCount("Bloodrage", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						Color32 countColor2 = setCount >= 4 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Low health buffs melee damage."), countColor),
							new ItemSetData("  4: " + Localization.getString(StrCat.ItemSets, "Re-roll failed persuasion checks."), countColor2)
						};
					}
				}
				else if (item.getName().IndexOf("Blackthorn") >= 0)
				{
					if (Singletons.THE_HOARD)
					{
						int setCount = Singletons.player.getSetItemCount("Blackthorn", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						Color32 countColor2 = setCount >= 4 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Large weapons hit twice on 5+."), countColor),
							new ItemSetData("  4: " + Localization.getString(StrCat.ItemSets, "Grants immunity to disarm."), countColor2)
						};
					}
				}
				else if (item.getName().IndexOf("Ebonheart") >= 0)
				{
					if (Singletons.THE_HOARD)
					{
						int setCount = Singletons.player.getSetItemCount("Ebonheart", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						Color32 countColor2 = setCount >= 4 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Free attack before shield bash."), countColor),
							new ItemSetData("  4: " + Localization.getString(StrCat.ItemSets, "Re-roll failed intimidation checks."), countColor2)
						};
					}
				}
				else
				{
					if (item.getName().IndexOf("Celestial") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Celestial", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll clearcast (Celestial)."), countColor)
						};
					}
					else if (item.getName().IndexOf("Draconic") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Draconic", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll clearcast (Draconic)."), countColor)
						};
					}
					else if (item.getName().IndexOf("Infernal") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Infernal", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll clearcast (Infernal)."), countColor)
						};
					}
					else if (item.getName().IndexOf("Arcane") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Arcane", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Reduce Arcane cooldown by 50%."), countColor)
						};
					}
					else if (item.getName().IndexOf("Bestial") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Bestial", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll clearcast (Bestial)."), countColor)
						};
					}
					else if (item.getName().IndexOf("Abyssal") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Abyssal", false);
						Color32 countColor = setCount >= 6 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 6), countColor),
							new ItemSetData("  6: " + Localization.getString(StrCat.ItemSets, "Re-roll clearcast (Abyssal)."), countColor)
						};
					}
					else if (item.getName().IndexOf("Royal") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Royal", false);
						Color32 countColor = setCount >= 2 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 2), countColor),
							new ItemSetData("  2: " + Localization.getString(StrCat.ItemSets, "Grants immunity to disarm."), countColor)
						};
					}
					else if (item.getName().IndexOf("Dark Iron") >= 0)
					{
						int setCount = Singletons.player.getSetItemCount("Dark Iron", false);
						Color32 countColor = setCount >= 4 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
						
						return new ItemSetData[] {
							new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 4), countColor),
							new ItemSetData("  4: " + Localization.getString(StrCat.ItemSets, "Heals D6 points per turn."), countColor)
						};
					}
				}
			}
			else if (item is Charm && item.getName().IndexOf("Liberalism") >= 0)
			{
				int setCount = 0;
				
				if (Singletons.player.getItemArray().contains("Glove of Liberalism"))
					setCount++;
				
				if (Singletons.player.getItemArray().contains("Wristband of Liberalism"))
					setCount++;
				
				Color32 countColor = setCount >= 2 ? ColorDefines.SILVER: ColorDefines.GREY_EDGE;
				
				return new ItemSetData[] {
					new ItemSetData(Localization.getString(StrCat.LootTips, "Set Bonus (%d/%d):", setCount, 2), countColor),
					new ItemSetData("  2: " + Localization.getString(StrCat.ItemSets, "Befriend daemons."), countColor)
				};
			}
			
			return null;
		}
		
		/// <summary>
		/// One set-bonus row: setItem copies text and color into the materials row with the same
		/// index.
		/// </summary>
		private struct ItemSetData
		{
			public string text;
			public Color32 color;
			
			public ItemSetData(string text, Color32 color)
			{
				this.text = text;
				this.color = color;
			}
		}
	}
}
