/*
 * Moves items between the ground, browsable tiles, a creature's equipment slots and its
 * grid-shaped item array, and writes each move to the combat log when the player is the actor or
 * can see it. Looting tries four things in order: auto-equipping a weapon into an empty main hand,
 * merging a stackable into the offhand stack, merging into the inventory through stackItem, and
 * placing the item at a vacant grid cell. Equipping picks a slot from the item's type and the
 * active weapon set, swaps out whatever was there and fits that item back into the grid.
 * Unequipping and dropping refuse dispellable items while they are equipped. The static
 * discardedItem field carries state between dropItem calls, so a town discard needs two drops of
 * the same item; clearDiscardedItem resets it.
 */
using System;

using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Creatures;

namespace Rogue.Logic
{
	/*
	 * This class handles the player_and_creatures item interactions - equipping, looting, dropping and so on.
	 */
	public static partial class Actions
	{
		/// <summary>
		/// The item the last two-step town discard warned about. Only a second drop of this same
		/// reference goes through; clearDiscardedItem resets it.
		/// </summary>
		private static Item discardedItem;

		/// <summary>
		/// Returns true once the item, or all of its stack, has been taken into equipment or the
		/// inventory. Partial stack merges change counts and then fall through to the later steps
		/// with the remainder. When source is given, the browsable tile there is searched before
		/// the ground. Null input and illusions take nothing and return false.
		/// </summary>
		public static bool lootItem(Creature creature, Item item, Location source = null, bool printLog = true)
		{
			if (creature != null && item != null && !creature.isIllusion())
            { 
				// Set only when every auto-equip condition below holds, and only for a creature
				// whose main hand is empty.
				bool useItem = false;

				// auto equip the weapon
				if (creature.isHumanoid() && creature.getMainHandItem() == null && item is Weapon)
				{
					var weapon = item as Weapon;

                    // equip melee weapons on player_and_creatures that don't have a main hand slot filled
					if (weapon.isMelee() && (creature.isMelee() || creature == Singletons.player))
					{
						// A two-handed melee weapon is auto-equipped only if the offhand is empty,
						// so it never ends up beside a shield or any other offhand item.
						if (weapon.isOneHanded() || (weapon.isTwoHanded() && creature.getOffhandItem() == null))
						{
							useItem = true;
						}
					}

                    // equip ranged weapons on player_and_creatures that don't have a main hand slot filled
					else if (weapon.isRanged() && (creature.isRanged() || creature == Singletons.player))
					{
						// True only when the offhand holds ammunition that matches the weapon:
						// arrows for a weapon that uses arrows, bolts for one that uses bolts.
						// Only a two-handed ranged weapon needs this.
						bool offhandArrow = false;

						if (creature.getOffhandItem() is Arrow)
						{
							var arrow = (creature.getOffhandItem() as Arrow);

							if ((weapon.usesArrows() && arrow.isArrow()) || 
							    (weapon.usesBolts() && arrow.isBolt()))
							{
								offhandArrow = true;
							}
						}

						if (weapon.isOneHanded() || (weapon.isTwoHanded() && offhandArrow))
						{
							useItem = true;
						}
					}
				}

				// handle looting from player_and_creatures
				if (useItem && Singletons.area.removeItem(item)) // equip needed weapons
				{
					// identify the item if needed
					if (creature.isInsightful())
					{
						// An insightful creature identifies the item before it is equipped, so the
						// log line already shows the identified name.
						identifyItem(creature, item);
					}

					// Sets the main hand directly instead of going through equipItem, so no slot
					// selection or swap happens. The checks above already proved the slot empty.
					creature.getEquipment().setMainHandItem(item);

					if (creature == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You pick up and equip %s.", item.getPrefixedName()));
						SoundDefines.playLootSound(item);
					}
					else if (printLog && AI.canSee(Singletons.player, creature))
					{
						Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s picks up and equips %s.", creature.getLocalizedName(), item.getPrefixedName()));
					}
					// Event code 19 is raised here and after each offhand stack merge below,
					// whenever main-hand or offhand contents change.
					creature.processCreatureEvent(new CreatureEvent(19, creature));

					Singletons.areaAnim.repaint();
					return true;
				}
			    // try to stack and then add it to your offhand
			    else if (item.isStackable())
			    {
			        // Merging into the offhand needs both items to be stackable and their stack
			        // IDs to compare equal as strings.
			        var offhand = creature.getOffhandItem();
			        if (offhand != null && offhand.isStackable() &&
			            item.getStackID().CompareTo((offhand as Stackable).getStackID()) == 0)
			        {
			            var thisStack = item as Stackable;
			            var otherStack = offhand as Stackable;
			            // Example: picking up 12 while the offhand holds 30 with a stack size of
			            // 50 gives 42, which is at most 50, so the whole pickup merges.
			            if (thisStack.getItemCount() + otherStack.getItemCount() <= otherStack.getStackSize())
			            {
			                // add the entire item to the stack
			                if (creature == Singletons.player)
			                {
			                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You pick up and equip %s.",
			                        item.getPrefixedName()));
			                    SoundDefines.playLootSound(item);
			                }
			                else if (printLog && AI.canSee(Singletons.player, creature))
			                {
			                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s picks up and equips %s.", creature.getLocalizedName(),
			                        item.getPrefixedName()));
			                }

			                // The offhand takes the full sum. The picked-up item drops to zero and
			                // is then removed from its source tile or from the ground.
			                otherStack.setItemCount(otherStack.getItemCount() + thisStack.getItemCount());
			                thisStack.setItemCount(0); // remove the item from the area

			                creature.processCreatureEvent(new CreatureEvent(19, creature));

			                // make sure the item is removed from the source location tile (i.e., if it's a Chest)
			                if (source != null)
			                {
			                    // A browsable tile at the source, such as a chest, is tried first.
			                    // A successful removal there ends the loot with true and skips the
			                    // ground.
			                    var tile = Singletons.area.getVisibleTile(source.x, source.y);
			                    if (tile != null && tile is Browsable)
			                    {
			                        var browseTile = tile as Browsable;
			                        if (browseTile.getItemCount() > 0)
			                        {
			                            if (browseTile.removeItem(item))
			                            {
			                                Singletons.areaAnim.repaint();
			                                return true;
			                            }
			                        }
			                    }
			                }

			                // remove it from the ground if it's not a browsable tile
			                if (Singletons.area.removeItem(item))
			                {
			                    Singletons.areaAnim.repaint();
			                    return true;
			                }
			            }
			            else
			            {
			                // stack up to the max
			                int freeStack = otherStack.getStackSize() - otherStack.getItemCount();
			                // Example: stack size 50, offhand 45, pickup 12. That gives freeStack
			                // 5 and tmpCount 7; the offhand is filled to 50 and the 7 left go on
			                // to inventory stacking below.
			                if (freeStack > 0)
			                {
			                    int tmpCount = thisStack.getItemCount() - freeStack;
			                    // The count is set to the moved amount only so the log line names
			                    // it, and it is restored to the remainder afterwards.
			                    thisStack.setItemCount(freeStack);

			                    if (creature == Singletons.player)
			                    {
			                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You pick up and equip %s.",
			                            item.getPrefixedName()));
			                        SoundDefines.playLootSound(item);
			                    }
			                    else if (printLog && AI.canSee(Singletons.player, creature))
			                    {
			                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s picks up and equips %s.", creature.getLocalizedName(),
			                            item.getPrefixedName()));
			                    }
			                    thisStack.setItemCount(tmpCount);
			                    otherStack.setItemCount(otherStack.getStackSize());
			                    creature.processCreatureEvent(new CreatureEvent(19, creature));
			                }
			            }
			        }

			        // try to stack the item
			        var stackItem = (item as Stackable);
			        // Records the count before stackItem. The else branch treats any drop in the
			        // item's count after the call as the amount that was merged.
			        int remains = stackItem.getItemCount();
			        if (creature.getItemArray().stackItem(item))
			        {
			            bool removed = false;

			            // make sure the item is removed from the source location tile (i.e., if it's a Chest)
			            if (source != null)
			            {
			                var tile = Singletons.area.getVisibleTile(source.x, source.y);
			                if (tile != null && tile is Browsable)
			                {
			                    var browseTile = tile as Browsable;
			                    if (browseTile.getItemCount() > 0)
			                    {
			                        if (browseTile.removeItem(item))
			                        {
			                            removed = true;
			                        }
			                    }
			                }
			            }

			            // remove it from the ground if it's not a browsable tile
			            if (removed || Singletons.area.removeItem(item))
			            {
			                // Restores the count recorded before stacking, so the log line names
			                // the full amount taken.
			                stackItem.setItemCount(remains);

			                if (creature == Singletons.player)
			                {
			                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You pick up %s.", item.getPrefixedName()));
			                    SoundDefines.playLootSound(item);
                                // Crossing a combined gold total of 2450 completes the merchant
                                // challenge.
                                if (creature.getItemArray().getCombinedGoldCoins() >= 2450)
                                {
                                    Achievements.setCompleted(Challenge.MERCHANTS_TALE, true, true);
                                }
			                }
			                else if (printLog && AI.canSee(Singletons.player, creature))
			                {
			                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s picks up %s.", creature.getLocalizedName(), item.getPrefixedName()));
			                }

			                Singletons.areaAnim.repaint();
			                return true;
			            }
			        }

			        // if we couldn't stack the entire item, put what we can in
			        else
			        {
			            // Example: 10 before stacking and 4 after gives other 6. The count shows 6
			            // for the log, goes back to 4, and those 4 then try grid placement.
			            int other = remains - stackItem.getItemCount();
			            if (other > 0)
			            {
			                remains = stackItem.getItemCount();
			                stackItem.setItemCount(other);

			                if (creature == Singletons.player)
			                {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You pick up %s.", item.getPrefixedName()));
			                    SoundDefines.playLootSound(item);
			                }
			                else if (printLog && AI.canSee(Singletons.player, creature))
			                {
			                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s picks up %s.", creature.getLocalizedName(), item.getPrefixedName()));
			                }

			                stackItem.setItemCount(remains);
			            }

			            //don't return true here, continue to try to find a pocket location or else pop up a window
			        }
			    }

				// A free grid position large enough for the item's width and height. Null means
				// the inventory has no room.
				var array = creature.getItemArray();
				var loc = array.getVacantLocation(item);
				if (loc != null)
				{
				    bool wasPickedUp = false;
				    if (source != null)
				    {
				        var tile = Singletons.area.getVisibleTile(source.x, source.y);
				        if (tile != null && tile is Browsable)
				        {
				            var browseTile = tile as Browsable;
				            if (browseTile.getItemCount() > 0)
				            {
				                if (browseTile.removeItem(item))
				                {
				                    wasPickedUp = true;
				                }
				            }
				        }
				    }

					// if sucessful removal, add the item to the creature's inventory
                    if (wasPickedUp || Singletons.area.removeItem(item))
					{
						// identifying rings reveal scrolls and tomes, blessed ones also potions and wands
						var leftRing = creature.getEquippedItem((int)EquipmentSlots.Ring);
						// Each ring slot is checked on its own, so two matching rings can call
						// identifyItem twice on one item. Only a blessed ring also covers potions
						// and wands.
						if (leftRing != null && (((Ring)leftRing).getEffect() & 262144L) > 0)
						{
							if ((leftRing.isBlessed() && (item is Potion || item is Wand)) || item is Scroll || item is Tome)
							{
								identifyItem(creature, item);
							}
						}
						var rightRing = creature.getEquippedItem((int)EquipmentSlots.RightRing);
						if (rightRing != null && (((Ring)rightRing).getEffect() & 262144L) > 0)
						{
							if ((rightRing.isBlessed() && (item is Potion || item is Wand)) || item is Scroll || item is Tome)
							{
								identifyItem(creature, item);
							}
						}
						// The same effect bit, found through hasThirdLegEffect, identifies all
						// four kinds without needing a blessing.
						if (creature.hasThirdLegEffect(262144L))
						{
							if (item is Potion || item is Wand || item is Scroll || item is Tome)
							{
								identifyItem(creature, item);
							}
						}
						if (creature.isInsightful())
						{
							identifyItem(creature, item);
						}

						// The item goes into the grid only after its removal from the tile or the
						// ground succeeded, so it is never in both places at once.
						array.setItem(item, loc.x, loc.y);
						
                        if (creature == Singletons.player)
						{
							// For the player, checkLootAchievements also prints the pickup line
							// and plays the loot sound.
							checkLootAchievements(array, item);
						}
						else if (printLog && AI.canSee(Singletons.player, creature))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s picks up %s.", creature.getLocalizedName(), item.getPrefixedName()));
						}
						// Charm effects are checked for every creature, not only for the player.
						checkCharmEffects(creature, item);
						Singletons.areaAnim.repaint();
						return true;
					}
				}
			    else if (creature == Singletons.player)
				{
                    // Only the player gets feedback here. A non-player that cannot fit the item
                    // simply returns false.
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "Sorry, not enough space to loot that item."));
                    SoundDefines.playSound(Sound.CantUse);
					if (item is Stackable)
					{
					    // The partial stack merges above may have changed the counts shown, so
					    // both windows refresh their item animations.
					    Singletons.lootWindow.updateItemAnims();
						Singletons.inventoryWindow.updateItemAnims(false);
					}
					// The sort tutorial appears until it is completed, and the loot window is
					// hidden first so the tutorial is not covered.
					if (!Achievements.isCompleted(Tutorial.SORT_BUTTON))
					{
						Singletons.lootWindow.hide();
						Singletons.dialogueWindow.showTutorial(Tutorial.SORT_BUTTON);
					}

					// check if the player has enough money for a milestone achievement
					if (creature.getItemArray().getCombinedGoldCoins() >= 2450)
					{
	                    Achievements.setCompleted(Challenge.MERCHANTS_TALE, true, true);
					}
				}
			}
			// Reached on every path that fails, including null input and illusions.
			Singletons.areaAnim.repaint();
			return false;
		}

		/// <summary>
		/// Places the item at the chosen grid cell (x, y) instead of searching for one, and skips
		/// auto-equip and stacking. The top-left corner must lie inside the array and the full
		/// width-by-height area must be vacant.
		/// </summary>
		public static bool dragAndLootItem(Creature creature, Item item, Location source, int x, int y, bool printLog = true)
		{
			if (creature != null && item != null && source != null)
			{
				var array = creature.getItemArray();

				// make sure that the item placement is within the bounds of the ItemArray and that there isn't any overlap
				if (x >= 0 && x < array.getWidth() && y >= 0 && y < array.getHeight() && 
				    array.isVacantLocation(x, y, item.getWidth(), item.getHeight()))
				{
                    // The same removal order as in lootItem: the browsable source tile first, then
                    // the ground.
                    bool wasPickedUp = false;
				    if (source != null)
				    {
				        var tile = Singletons.area.getVisibleTile(source.x, source.y);
				        if (tile != null && tile is Browsable)
				        {
				            var browseTile = tile as Browsable;
				            if (browseTile.getItemCount() > 0)
				            {
				                if (browseTile.removeItem(item))
				                {
				                    wasPickedUp = true;
				                }
				            }
				        }
				    }

					// if successful removal, add the item to the creature's inventory
					if (wasPickedUp || Singletons.area.removeItem(item))
					{
						// identifying rings reveal scrolls and tomes, blessed ones also potions and wands
						var leftRing = creature.getEquippedItem((int)EquipmentSlots.Ring);
						// The identify rules match lootItem's grid branch, so both loot paths
						// reveal the same items.
						if (leftRing != null && (((Ring)leftRing).getEffect() & 262144L) > 0)
						{
							if ((leftRing.isBlessed() && (item is Potion || item is Wand)) || item is Scroll || item is Tome)
							{
								identifyItem(creature, item);
							}
						}
						var rightRing = creature.getEquippedItem((int)EquipmentSlots.RightRing);
						if (rightRing != null && (((Ring)rightRing).getEffect() & 262144L) > 0)
						{
							if ((rightRing.isBlessed() && (item is Potion || item is Wand)) || item is Scroll || item is Tome)
							{
								identifyItem(creature, item);
							}
						}
						if (creature.hasThirdLegEffect(262144L))
						{
							if (item is Potion || item is Wand || item is Scroll || item is Tome)
							{
								identifyItem(creature, item);
							}
						}
						if (creature.isInsightful())
						{
							identifyItem(creature, item);
						}
						// Uses the caller's coordinates, which were checked above for bounds and
						// vacancy.
						array.setItem(item, x, y);

						if (creature == Singletons.player)
						{
							checkLootAchievements(array, item);
						}
						else if (printLog && AI.canSee(Singletons.player, creature))
						{
							Singletons.combatLog.println(creature.getLocalizedName() + " picks up " + item.getPrefixedName() + ".");
						}
						checkCharmEffects(creature, item);
						// Unlike lootItem, this does not repaint the area animation.
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Player-only side effects of a successful pickup: the log line, the gold milestone, the
		/// loot sound, and the items recognised by name.
		/// </summary>
		private static void checkLootAchievements(ItemArray array, Item item)
		{
            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You pick up %s.", item.getPrefixedName()));
            // check if the player has enough money for a milestone achievement
			if (array.getCombinedGoldCoins() >= 2450)
			{
               Achievements.setCompleted(Challenge.MERCHANTS_TALE, true, true);
			}
			SoundDefines.playLootSound(item);
			if (item is Tool)
			{
				// Picking up the Crown ends the game when the client is offline or the player has
				// the required event completed. The return skips the Equalizer check.
				if (item.getName().CompareTo("Crown") == 0)
				{							
					if (Singletons.client.isOffline() || Singletons.player.isCompleted(Player.GameEvent.VERSION_218))
					{
						Singletons.player.setCompleted(Player.GameEvent.GAME_OVER, true);
						// Winning after any recorded death completes a separate challenge, and a
						// heroic win completes another.
						if (Statistics.get(Statistic.TIMES_DIED) > 0)
						{
							Achievements.setCompleted(Challenge.THATS_CHEATING, true, true);
						}
	                    if (Singletons.isHeroic())
	                    {
	                        Achievements.setCompleted(Challenge.I_GOT_THIS, true, true);
	                    }
						Singletons.client.handleGUIEvent(GUIEvent.PlayerWon);
						return;
					}
				}
				else if (item.getName().CompareTo("Equalizer") == 0 && 
					Singletons.player.isCompleted(Player.GameEvent.EQUALIZER_STARTED) && 
					!Singletons.player.isCompleted(Player.GameEvent.EQUALIZER_FINISHED))
				{
					// Music is stopped around finishQuest and then restarted with the screen's
					// current track.
					SoundDefines.stopMusic();
					Singletons.player.finishQuest(false);
					SoundDefines.playMusic(Singletons.gameScreen.getCurrentMusic());
					Singletons.combatLog.println("$5" + Localization.getString(StrCat.Quests, Localization.QUEST_ITEM_FOUND));
					SoundDefines.playSound(Sound.HeritageGained);
				}
			}
		}

		/// <summary>
		/// The equip sound plays for every creature. The player also gets a bound-to-you line when
		/// an amulet or ring has any effect bit inside the tested masks.
		/// </summary>
		private static void printEquipItem(Creature creature, Item item, bool printLog)
	    {
	        SoundDefines.playSound(Sound.EquipItem, creature);
			if (creature == Singletons.player)
			{
	            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You equip %s.", item.getPrefixedName()));
				if ((item is Amulet && (((item as Amulet).getEffect() & 134758466L) > 0)) || 
				    (item is Ring && (((item as Ring).getEffect() & 6301696L) > 0)))
				{
                    Singletons.combatLog.println("$1" + Localization.getString(StrCat.UseLogs, "%s is magically bound to you!", item.getTheName(true)));
				}
			}
			else if (printLog && AI.canSee(Singletons.player, creature))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s equips %s.", creature.getLocalizedName(), item.getPrefixedName()));
			}
			// Amulet effect bit 1024 produces the ethereal message. printUnequipItem checks the
			// same bit for the corporeal message.
			if (item is Amulet && ((item as Amulet).getEffect() & 1024L) > 0)
			{
				if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You turn ethereal."));
				}
				else if (printLog && AI.canSee(Singletons.player, creature))
				{
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s turns ethereal.", creature.getLocalizedName()));
				}
			}
	    }

		/// <summary>
		/// Returns true when the item ends up equipped or merged. secondary picks the offhand, ammo
		/// or right ring slot over the primary one, and it has no effect for armour, addons,
		/// shields, arrows or amulets.
		/// </summary>
		public static bool equipItem(Creature creature, Item item, bool secondary, bool printLog = true)
		{
			if (creature != null && item != null)
			{
				var equipment = creature.getEquipment();
				var array = creature.getItemArray();

				// handle equipping more arrows. they effectively merge together
				if (item is Arrow)
				{
					// Equipping arrows onto matching offhand arrows merges the stacks instead of
					// swapping them.
					var offhand = creature.getOffhandItem();
					if (offhand != null && offhand is Arrow && item.getStackID().CompareTo(offhand.getStackID()) == 0)
					{
						var thisStack = item as Stackable;
						var otherStack = offhand as Stackable;

						// check if maxed
						if (otherStack.getItemCount() == otherStack.getStackSize())
						{
							if (creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't equip any more of those."));
								SoundDefines.playSound(Sound.CantUse);
							}
							return false;
						}

						// equip the entire stack
						if (thisStack.getItemCount() + otherStack.getItemCount() <= otherStack.getStackSize())
						{
							printEquipItem(creature, item, printLog);
							otherStack.setItemCount(otherStack.getItemCount() + thisStack.getItemCount());
							// After a full merge the item is emptied into the offhand, so its grid
							// entry is removed.
							array.removeItem(item);
						}

						// equip as much as possible
						else
						{
							// Example: stack size 50, offhand 44, item 10. That gives free 6 and
							// tmp 4; the log names 6, the offhand becomes 50, and 4 stay in the
							// inventory.
							int freeStack = otherStack.getStackSize() - otherStack.getItemCount();
							int tmp = thisStack.getItemCount() - freeStack;
							thisStack.setItemCount(freeStack);
							printEquipItem(creature, item, printLog);
							thisStack.setItemCount(tmp);
							otherStack.setItemCount(otherStack.getStackSize());
						}
						creature.processCreatureEvent(new CreatureEvent(19, creature));
						return true;
					}
				}

				// decide if this item can be equipped + where to put it
				int code = -1;
				if (item.isWieldable() || item.isWearable())
				{
					if (item is Armour)
					{
						if ((item as Armour).isHelmet())
						{
							code = (int)EquipmentSlots.Helm;
						}
						else
						{
							code = (int)EquipmentSlots.Chest;
						}
					}
					else if (item is Addon)
					{
						if ((item as Addon).isSpaulders())
						{
							code = (int)EquipmentSlots.Spaulders;
						}
						else if ((item as Addon).isVambraces())
						{
							code = (int)EquipmentSlots.Vambraces;
						}
						else if ((item as Addon).isGloves())
						{
							code = (int)EquipmentSlots.Gloves;
						}
						else if ((item as Addon).isBoots())
						{
							code = (int)EquipmentSlots.Boots;
						}
					}
					else if (item is Weapon)
					{
						// The weapon slot depends on the active weapon set: the primary set uses
						// MainHand or OffHand, any other set uses Ranged or Ammo.
						if (equipment.isPrimaryWeaponSet())
						{
							if (secondary)
							{
								code = (int)EquipmentSlots.OffHand;
							}
							else
							{
								code = (int)EquipmentSlots.MainHand;
							}
						}
						else
						{
							if (secondary)
							{
								code = (int)EquipmentSlots.Ammo;
							}
							else
							{
								code = (int)EquipmentSlots.Ranged;
							}
						}
					}
					// shields and arrows take the opposite of the weapon set
					else if (item is Shield || item is Arrow)
					{
						// Shields and arrows ignore secondary and always take the second slot of
						// the active set.
						if (equipment.isPrimaryWeaponSet())
						{
							code = (int)EquipmentSlots.OffHand;
						}
						else
						{
							code = (int)EquipmentSlots.Ammo;
						}
					}
					else if (item is Amulet)
					{
						code = (int)EquipmentSlots.Amulet;
					}
					else if (item is Ring)
					{
						if (secondary)
						{
							code = (int)EquipmentSlots.RightRing;
						}
						else
						{
							code = (int)EquipmentSlots.Ring;
						}
					}
				}

				if (code >= 0)
				{
					// The current occupant is checked before the swap. A dispellable occupant
					// blocks the equip entirely.
					var removedItem = equipment.getItem(code);
					// it's dispellable and you can't swap it for something else...
					if (removedItem != null && removedItem.isDispellable())
					{
						Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to equip that at the moment."));
						SoundDefines.playSound(Sound.CantUse);
						return false;
					}

					// swap the items
					removedItem = equipment.setItem(code, item);
					// setItem returns the previous occupant. When there is one, it has to be found
					// a place in the grid, starting at the new item's old position.
					if (removedItem != null && removedItem != item)
					{
						// the removedItem can easily take the item's old location
						if (removedItem.getWidth() <= item.getWidth() &&
							removedItem.getHeight() <= item.getHeight())
						{
							// An occupant no larger than the new item always fits in the cells the
							// new item leaves behind, given by its temp coordinates.
							array.removeItem(item);
							array.setItem(removedItem, item.getTempX(), item.getTempY());
							printEquipItem(creature, item, printLog);
							checkItemEffects(creature, removedItem, item);
							return true;
						}

						// item's dimensions are larger, so it might fit when the removedItem is removed
						else if (array.isVacantLocationIgnoringItem(
							item.getTempX(), item.getTempY(), removedItem.getWidth(), removedItem.getHeight(), item))
						{
							// The occupant is larger, but the area at the old position is free
							// once the new item's own cells are ignored.
							array.removeItem(item);
							array.setItem(removedItem, item.getTempX(), item.getTempY());
							printEquipItem(creature, item, printLog);
							checkItemEffects(creature, removedItem, item);
							return true;
						}

						// try to find an alternate location for the removedItem
						else
						{
							// Searches the whole grid while treating the new item's cells as free,
							// because those cells are about to be vacated.
							var loc = array.getVacantLocationIgnoringItem(removedItem, item);

							// an alternate location was found, so swap the items
							if (loc != null)
							{
								array.removeItem(item);
								array.setItem(removedItem, loc.x, loc.y);
								printEquipItem(creature, item, printLog);
								checkItemEffects(creature, removedItem, item);
								return true;
							}

							// no alternate location, so reset
							else
							{
								// To roll back, a two-handed occupant of the offhand or ammo slot
								// is put back one slot code lower.
								if (code == (int)EquipmentSlots.OffHand ||
                                    code == (int)EquipmentSlots.Ammo)
                                {
                                    if (removedItem is Weapon && (removedItem as Weapon).isTwoHanded())
                                    {
                                        code--;
                                    }
                                }
                                equipment.setItem(code, removedItem);
								if (creature == Singletons.player)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "Not enough free space to unequip your equipped item."));
									SoundDefines.playSound(Sound.CantUse);
								}
								return false;
							}
						}
					}
					// normal swap, no need to worry about location/item fits
					else if (removedItem != item)
					{
						// The slot was empty, so the item only needs to leave the grid. If removal
						// from the grid fails, nothing is logged and the method returns false.
						if (array.removeItem(item))
						{
							printEquipItem(creature, item, printLog);
							checkItemEffects(creature, null, item);
							return true;
						}
					}
				}
			}
			return false;
		}

		private static void printUnequipItem(Creature creature, Item item, bool printLog)
		{
	        SoundDefines.playSound(Sound.EquipItem, creature);
			if (creature == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You unequip %s.", item.getPrefixedName()));
			}
			else if (printLog && AI.canSee(Singletons.player, creature))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s unequips %s.", creature.getLocalizedName(), item.getPrefixedName()));
			}
			if (item is Amulet && ((item as Amulet).getEffect() & 1024L) > 0)
			{
				if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "You turn corporeal."));
				}
				else if (printLog && AI.canSee(Singletons.player, creature))
				{
                    Singletons.combatLog.println(Localization.getString(StrCat.EffectLogs, "%s turns corporeal.", creature.getLocalizedName()));
				}
			}
		}

		/// <summary>
		/// With removed true, the item goes back to its stored temp grid position without a vacancy
		/// check. Otherwise a free spot is searched for, and the item stays equipped if none
		/// exists.
		/// </summary>
		public static bool unequipItem(Creature creature, Item item, bool removed = false, bool printLog = true)
		{
		    if (creature != null && item != null)
			{
				// return false if bound
				if (item.isDispellable() && creature.isEquipped(item))
				{
					if (creature == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't unequip that, it's magically bound to you!"));
						SoundDefines.playSound(Sound.CantUse);
						item.setInspected(true);
					}
					return false;
				}

				var equipment = creature.getEquipment();
				var array = creature.getItemArray();

				// fairly simple removal by reference
				if (removed)
				{
					// Scans slots 0 through Boots and matches the item by reference. An item in
					// none of them falls through to false.
					for (int i = 0; i < (int)EquipmentSlots.Boots + 1; i++)
					{
						if (equipment.getItem(i) == item)
						{
							equipment.removeItem(i);
							array.setItem(item, item.getTempX(), item.getTempY());
							printUnequipItem(creature, item, printLog);
							checkItemEffects(creature, item, null);
							return true;
						}
					}
				}

				// make sure there's enough robo-room before removing the item
				else
				{
					for (int i = 0; i < (int)EquipmentSlots.Boots + 1; i++)
					{
						if (equipment.getItem(i) == item)
						{
							// The free spot is found before the slot is cleared, so a failed
							// search leaves the equipment unchanged.
							var loc = array.getVacantLocation(item);
							if (loc != null)
							{
								equipment.removeItem(i);
								array.setItem(item, loc.x, loc.y);
								printUnequipItem(creature, item, printLog);
								checkItemEffects(creature, item, null);
								return true;
							}
							// failed to remove. display an error and return false
							if (creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "Not enough free space to unequip the item."));
								SoundDefines.playSound(Sound.CantUse);
							}
							return false;
						}
					}
				}
			}
			return false;
		}

		private static void printDropItem(Creature creature, Item item, bool printLog)
		{
			if (creature == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You drop %s.", item.getPrefixedName()));
			}
			else if (printLog && AI.canSee(Singletons.player, creature))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s drops %s.", creature.getLocalizedName(), item.getPrefixedName()));
			}
		}

		/// <summary>
		/// Returns false for bound equipped items and for the first drop of a two-step town
		/// discard. Otherwise the item leaves the creature and is either discarded in town or
		/// placed at the creature's tile.
		/// </summary>
		public static bool dropItem(Creature creature, Item item, bool printLog = true)
		{
			if (creature != null && item != null)
			{
				// return false if bound
				bool unequip = creature.isEquipped(item);
				if (unequip && item.isDispellable())
				{
					if (creature == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't drop that, it's magically bound to you!"));
						SoundDefines.playSound(Sound.CantUse);
						item.setInspected(true);
					}
					return false;
				}

                // Example: dropping A warns and remembers A; dropping B warns and now remembers B;
                // dropping A again warns again. Only two drops of the same item in a row discard
                // it.
                if (Singletons.townWindow.isShown() && KeyConfig.isTwoStepDiscard() && item != discardedItem)
				{
					if (item is Stackable && (item as Stackable).getItemCount() > 1)
					{
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.UseLogs, "Drop those %s again to discard them.", item.getLocalizedName().ToLower()));
					}
					else
					{
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.UseLogs, "Drop %s again to discard it.", item.getTheName(false)));
					}
                    SoundDefines.playSound(Sound.KickFail);
					discardedItem = item;
					return false;
				}

				if (creature.removeItem(item))
				{
					// Charm effects are rechecked on every successful removal, whether the item is
					// discarded or left on the ground.
					checkCharmEffects(creature, item);

					// special behavior if the player is in the town shop
					if (Singletons.townWindow.isShown())
					{
                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You discard %s.", item.getPrefixedName()));
						SoundDefines.playSound(Sound.DropItem, creature);
						if (item is Coin)
						{
							// Discarding coins changes the gold shown, so the town status texts
							// are refreshed.
							Singletons.townWindow.updateStatusTexts();
						}
						return true;
					}

					// add it to the area, which takes care of particular kinds of tiles
					printDropItem(creature, item, printLog);
					// Placed at the creature's own position. The helper deals with water and other
					// special tiles.
					checkWaterAndAddItem(item, creature.getX(), creature.getY(), creature);
					
                    // Only for the player, and only while the heritage is not yet completed, the
                    // blue-shirt condition holds, the game screen is visible and the chest slot is
                    // empty.
                    if (creature == Singletons.player && !Achievements.isCompleted(Heritage.LOOSE_WEIGHT, false)
						&& Singletons.player.isBlueShirt() && Singletons.gameScreen.isVisible() && Singletons.player.getEquippedItem((int)EquipmentSlots.Chest) == null)
                    {
                        var tile = Singletons.area.getTile(creature.getX(), creature.getY());
                        // Also needs a trap tile of subtype 4 under the player and no immunity to
                        // snares.
                        if (tile != null && tile is Trap && tile.getSubType() == 4 && !creature.isImmuneToSnare())
                        {
							handleShirtEncounter(ShirtColor.Blue);
						}
					}

					// handle item effects
					if (unequip)
					{
						checkItemEffects(creature, item, null);
					}
					return true;
				}
			}
			return false;
		}

		public static void clearDiscardedItem()
		{
			discardedItem = null;
		}

		/// <summary>
		/// Knocks dst's main-hand item, or its offhand item when offhand is true, out of its slot.
		/// Creatures immune to disarm and static items are unaffected. Returns true whenever an
		/// item was removed.
		/// </summary>
		public static bool disarmItem(Creature src, Creature dst, bool offhand = false)
		{
			if (src != null && dst != null && !dst.isImmuneToDisarm())
			{
				var item = offhand ? dst.getOffhandItem() : dst.getMainHandItem();
				if (item != null && !item.isStatic() && dst.getEquipment().removeItem(item))
				{
					bool foundPocket = false;
					// A creature wearing gloves keeps the item in its inventory if addItem finds
					// room. Otherwise the item falls to the ground.
					if (dst.getEquippedItem((int)EquipmentSlots.Gloves) != null)
					{
						if (dst.getItemArray().addItem(item))
						{
							if (dst == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s slips from your hand and is unequipped.", item.getLowerCaseName()));
                                SoundDefines.playSound(Sound.DisarmItem, dst);
							}
							else if (src == Singletons.player)
							{
								// A message appears only when the player is dst or src, so disarms
								// between two other creatures are silent.
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s slips and is unequipped.", dst.getLocalizedName(), item.getLowerCaseName()));
							}
							foundPocket = true;
						}
					}
					if (!foundPocket)
					{
						if (dst == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s slips from your hand and falls to the ground.", item.getLowerCaseName()));
                            SoundDefines.playSound(Sound.DisarmItem, dst);
						}
						else if (src == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s slips and falls to the ground.", dst.getLocalizedName(), item.getLowerCaseName()));
						}
						// Dropped at the disarmed creature's position, through the same
						// water-aware placement used by dropItem.
						checkWaterAndAddItem(item, dst.getX(), dst.getY(), dst);
					}
					return true;
				}
			}
			return false;
		}
	}
}
