/*
 * Resolves a creature's use action on the cell one step away and reports whether the action
 * finished or was cancelled. The checks run in a fixed priority. Confusion turns the attempt into
 * a move. Polymorphed or shapeshifted creatures may only eat mushrooms or corpses, unless the
 * target is a trap or trigger. Zombie corpses are then stomped, friendly creatures are talked to
 * and piled items are browsed, and each of these steps is skipped when the tile itself is a usable
 * snare, loot container or trigger. A perceivable tile then gets a dice-driven use, boulder
 * digging or an admiring message; with no such tile the code digs walls, reveals hidden walls or
 * fishes, mutating the shared Singletons area, log and windows directly before returning.
 */
using System;
using UnityEngine;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;

namespace Rogue.Logic
{
	/// <summary>
	/// Things that a Creature may do.
	/// </summary>
	public static partial class Actions
	{
		#region METHODS

		#region MISC

		/// <summary>Uses the tile or creature next to the given creature.
		/// <para>dx/dy are directional modifiers and can be -1, 0, or 1 in each direction.</para></summary>
		public static ActionState use(Creature creature, int dx, int dy)
		{
			// A null creature cancels before its position is read.
			if (creature == null) return ActionState.CancelAction;

			// Return if no modifiers have been passed.
			if (dx == 0 && dy == 0) return ActionState.CancelAction;

			// Is this tile or creature directly useable by the creature
			int x = creature.getX() + dx;
			// The target cell is the creature's position plus the offset: a creature at (10,7)
			// with dx=1 and dy=-1 targets (11,6).
			int y = creature.getY() + dy;
			// The tile is read once inside the transformation branch and again for the standard
			// resolution. The hidden-wall branch overwrites it after the map rebuild.
			Tile tile = null;

			// Alternate movement if confused.
			if (creature.isConfused()) return Actions.move(creature, dx, dy, 0, true);

			// If pollymorphed or shapeshifted, one can't use anything but a trap or an organic food item in one's immediate vicinity (inc. self)
			if (creature.isPolymorphed() || creature.isShapeshifted())
			{
				tile = Singletons.area.getVisibleTile(x, y);
				// Traps and triggers skip this restriction entirely and fall through to the
				// standard resolution below.
				if (!(tile is Trap || tile is Trigger))
				{
					// Only the player eats. Any other transformed creature falls to the cancel at
					// the end of this block with no message.
					if (creature == Singletons.player)
					{
						// A mushroom takes priority over a corpse on the same cell. Eating it
						// removes the tile, sets both hunger and thirst to 4 and finishes the
						// action.
						if (tile != null && tile.isVisible() && tile is Shroom)
						{
							Singletons.area.removeTile(tile);
							Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Nom"), ColorDefines.GREEN, x, y, 1000);
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You eat a patch of mushrooms."), false);
							Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
							creature.setHungerLevel(4);
							creature.setThirstLevel(4);
							SoundDefines.playMoveSound(creature);
							SoundDefines.playSound(Sound.Gulp, creature, null);
							return ActionState.FinishAction;
						}

						// Corpses come from the area's dead-creature lookup. Undead and elemental
						// corpses are refused with a log line, the cant-use sound and a cancel.
						Creature deadCreature = Singletons.area.getDeadCreature(x, y);
						if (deadCreature != null)
						{
							if (deadCreature.isUndead())
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't eat undead corpses."), false);
								SoundDefines.playSound(Sound.CantUse, null, null);
								return ActionState.CancelAction;
							}
							if (deadCreature.isElemental())
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't eat elemental corpses."), false);
								SoundDefines.playSound(Sound.CantUse, null, null);
								return ActionState.CancelAction;
							}

							// Eating consumes the corpse outright, leaves a blood tile and splash,
							// and sets hunger and thirst to 4 just like the mushroom path.
							Singletons.area.removeCreature(deadCreature);
							Singletons.area.addTile(new Blood(), x, y, false);
							ParticleEffects.showBloodSplash(x, y);
							Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Nom"), ColorDefines.GREEN, x, y, 1000);
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You eat %s.", deadCreature.getTheName(false)), false);
							creature.setHungerLevel(4);
							creature.setThirstLevel(4);
							SoundDefines.playMoveSound(creature);
							SoundDefines.playSound(Sound.Gulp, creature, null);

							// Eating the corpse with this one specific name also applies ten curse
							// effects, ids 14 through 23, each with 180 as the second argument;
							// only the first passes 1 as the third argument. The null check keeps
							// CompareTo from being called on a missing name.
							if (deadCreature.getName() != null && deadCreature.getName().CompareTo("Ken'nih") == 0)
							{
								creature.getEffects().addCurseEffect(14, 180, 1, null, false);
								creature.getEffects().addCurseEffect(15, 180, 0, null, false);
								creature.getEffects().addCurseEffect(16, 180, 0, null, false);
								creature.getEffects().addCurseEffect(17, 180, 0, null, false);
								creature.getEffects().addCurseEffect(18, 180, 0, null, false);
								creature.getEffects().addCurseEffect(19, 180, 0, null, false);
								creature.getEffects().addCurseEffect(20, 180, 0, null, false);
								creature.getEffects().addCurseEffect(21, 180, 0, null, false);
								creature.getEffects().addCurseEffect(22, 180, 0, null, false);
								creature.getEffects().addCurseEffect(23, 180, 0, null, false);
							}

							// Statistics depend on the transformation. A polymorphed eater counts
							// one kind-specific tally, tested in order so only the first matching
							// kind counts. A shapeshifted eater counts the general monsters-eaten
							// total and may unlock an achievement.
							if (deadCreature is Monster)
							{
								Monster monster = (Monster)deadCreature;

								if (creature.isPolymorphed())
								{
									if (monster.isInstanceOf("bear")) Statistics.inc(Statistic.MUNCHKIN_BEARS, 1);
									else if (monster.isInstanceOf("drake")) Statistics.inc(Statistic.MUNCHKIN_DRAKES, 1);
									else if (monster.isInstanceOf("floater")) Statistics.inc(Statistic.MUNCHKIN_FLOATERS, 1);
									else if (monster.isInstanceOf("glutopod")) Statistics.inc(Statistic.MUNCHKIN_GLUTOPODS, 1);
									else if (monster.isInstanceOf("infernal")) Statistics.inc(Statistic.MUNCHKIN_INFERNALS, 1);
									else if (monster.isInstanceOf("mamalob")) Statistics.inc(Statistic.MUNCHKIN_MAMALOBS, 1);
								}
								else if (creature.isShapeshifted())
								{
									Statistics.inc(Statistic.MONSTERS_EATEN, 1);
									if (creature == Singletons.player && creature.isDingbatForm() && monster.isInstanceOf("floater")) Achievements.setCompleted(Heritage.EXPANDED_MIND, true, true);
								}
							}
							// This achievement check runs for every eaten corpse, not only
							// monsters. Wolf form, a corpse marked as life-leeched and a Beast of
							// kind bat must all hold.
							if (creature.isWolfForm() && deadCreature.hasLifeLeeched() && deadCreature is Beast && ((Beast)deadCreature).isInstanceOf("bat")) Achievements.setCompleted(Heritage.VAMPIRIC_BITE, true, true);
							// Every corpse meal marks this game event on the player, whichever
							// transformation the eater has.
							Singletons.player.setCompleted(Player.GameEvent.STRANGE_TRIP_FAILED, true);
							return ActionState.FinishAction;
						}
						// Reached only by the player when there was neither a mushroom nor a
						// corpse. The log names which restriction applies, and the action cancels
						// just after.
						if (creature.isPolymorphed())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't use your surroundings while polymorphed."), false);
							SoundDefines.playSound(Sound.CantUse, null, null);
						}
						else if (creature.isShapeshifted())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't use your surroundings while shapeshifted."), false);
							SoundDefines.playSound(Sound.CantUse, null, null);
						}
					}
					return ActionState.CancelAction;
				}
			}

			// Set when the target tile is visible, usable, not broken and a snare, loot container
			// or trigger. The tile then takes priority, so the zombie stomp, conversation and
			// item-browse steps below are all skipped.
			bool canLookupSurroundings = false;

			// Standard tile usage resolution.
			tile = Singletons.area.getVisibleTile(x, y);
			if (tile != null && tile.isVisible() && tile is Usable && !tile.isBroken())
			{
				if (tile is Snareable || tile is Lootable || tile is Triggerable)
				{
					canLookupSurroundings = true;
				}
			}

			// Deal with stomping zombies first.
			Creature zombie = Singletons.area.getDeadCreature(x, y);
			// A zombie corpse is destroyed outright with no roll, leaving a blood tile.
			if (!canLookupSurroundings && zombie != null && zombie.isZombie())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You stomp and smash %s's skull with your boot.", zombie.getTheName(false)), false);
				Singletons.area.removeCreature(zombie);
				Singletons.area.addTile(new Blood(), x, y, false);
				ParticleEffects.showBloodSplash(x, y);
				SoundDefines.playSound(Sound.InstantKill, null, null);
				// An incantation drops unless the cemetery event is in progress, that is started
				// but not yet finished. When createIncantation returns null nothing is dropped.
				if (!Singletons.player.isCompleted(Player.GameEvent.CEMETERY_STARTED) || Singletons.player.isCompleted(Player.GameEvent.CEMETERY_FINISHED))
				{
					Item incant = Tool.createIncantation();
					if (incant != null) Singletons.area.addItem(incant, x, y);
				}
				return ActionState.FinishAction;
			}

			// Is there a Creature with whom to speak
			Creature c = Singletons.area.getCreature(x, y);
			// Invisible creatures are ignored here, so the code continues as if the cell held
			// none.
			if (!canLookupSurroundings && c != null && !c.isInvisible())
			{
				// Conversation needs the player as the actor and a creature with dialogue that is
				// neither an enemy nor hostile towards the player. Any other case logs a refusal
				// and cancels at the end of this block.
				if (creature == Singletons.player && c.getDialogue() != null && !c.isEnemy(creature) && !c.isHostileTowards(creature))
				{
					if (c.isPlayerDog())
					{
						// The companion gets exactly one kind of care per use, chosen in this
						// order: stop bleeding (effect 82), then burning (60), then effect 27,
						// then healing, else a pat. Each removal logs the effect's own remove text
						// before taking the effect off.
						Effects fx = c.getEffects();
						if (c.isBleeding())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You apply pressure on Woof's gaping wound."), false);
							Singletons.combatLog.println(Effects.getRemoveString(c, 82), false);
							fx.removeEffect(fx.findEffect(82));
						}
						else if (c.isBurning())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You quickly douse the flames on Woof's fur."), false);
							Singletons.combatLog.println(Effects.getRemoveString(c, 60), false);
							fx.removeEffect(fx.findEffect(60));
						}
						else if (fx.findEffect(27) != null)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You grab hold of Woof and suck the poison out."), false);
							Singletons.combatLog.println(Effects.getRemoveString(c, 27), false);
							fx.removeEffect(fx.findEffect(27));
						}
						else if (c.getHealth() < c.getMaxHealth())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You tell Woof that it's only a flesh wound."), false);
							// Healing rolls one six-sided die per level modifier, with at least
							// one die: a modifier of 3 gives "3D6", while 0 or a negative value
							// gives "1D6".
							int num = (c.getLevelModifier() > 0) ? c.getLevelModifier() : 1;
							c.adjustHealth(Dice.roll(num.ToString() + "D6"), creature.getID());
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You pat Woof on the back and say 'Good boy!'."), false);
						}

						// Every companion branch, including the pat, plays the order sound and
						// finishes the action.
						SoundDefines.playSound(Sound.OrderFriends, creature, null);
						return ActionState.FinishAction;
					}
					else
					{
						// Any other friendly creature opens the dialogue window, runs
						// revealHiddenCreature on the user and has its target cleared; this path
						// still returns a cancel below.
						Singletons.dialogueWindow.showDialogue(c);
						revealHiddenCreature(creature);
						c.setTarget(null); // Stop him attacking us
					}
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "%s is not interested in what you have to say.", c.getTheName(true)), false);
				}
				return ActionState.CancelAction;
			}

			// With no usable tile claiming the cell, a non-hidden cell holding items opens the
			// loot window for the player. Any creature with items at the target gets a cancel, so
			// non-player creatures stop here without touching the items.
			if (!canLookupSurroundings)
			{
				if (dx != 0 || dy != 0)
				{
					// Loot/browse the items at the target position
					if (!Singletons.area.isHidden(x, y))
					{
						if (Singletons.area.getTopItem(x, y) != null)
						{
							if (creature == Singletons.player) Singletons.lootWindow.show(new Location(x, y));
							return ActionState.CancelAction;
						}
					}
				}
			}

			// A tile counts as perceivable when it is visible or still has an image index other
			// than -1. This can include a tile whose visible flag is off.
			if (tile != null && (tile.isVisible() || tile.getImageIndex() != -1))
			{
				// Deal with a tile object the player is able to perceive
				if (tile is Usable)
				{
					Usable usable = (Usable)tile;
					// The tile supplies a difficulty for this creature, which feeds an agility
					// check. The critical and plain failure tests below inspect that check result.
					int difficulty = usable.getUseDifficulty(creature);

					int check = Dice.agilityCheck(creature, difficulty);
					// The roll is replaced when four things hold: the tile is locked and lockable,
					// its difficulty is not 16, and the creature's amulet carries effect flag
					// 131072. The check is then forced to 12 if the amulet in equipment slot 6 is
					// cursed and to 3 otherwise.
					if (difficulty != 16 && tile.isLockable() && tile.isLocked() && creature.getEquipment().hasAmuletEffect(131072L, false))
					{
						if (((Amulet)creature.getEquippedItem(6)).isCursed()) check = 12; // Can't be unlucky with a lockpick right?
						else check = 3;
					}

					// Critical failure
					if (Dice.isCriticalFailure(check))
					{
						// Saying the failure message.
						if (creature == Singletons.player) Singletons.combatLog.println(usable.onUseCriticalFailure(), false);

						// Walk into snares and initiate triggers.
						if (tile is Snareable || tile is Trigger)
						{
							// On a critical failure, a snare or trigger pulls the creature in
							// through a forced move, and for the player the trap warning is marked
							// as shown. Other tiles instead apply their use damage, if any, as
							// environmental damage.
							if (creature == Singletons.player) trapWarningShown = true;
							return Actions.move(creature, dx, dy, 0, true);
						}
						// Apply the usage damage, if any.
						if (usable.getUseDamage() != null) Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, usable.getUseDamage(), false));
					}
					// Failed but not critical
					else if (Dice.isFailure(check))
					{
						// Something happened, but not what we wanted, such as not finding a secret door
						if (creature == Singletons.player) Singletons.combatLog.println(usable.onUseFailure(), false);
					}
					// The player succeeded or has passed a critical success
					else
					{
						// Success messages go only to the player's log, but the effects below
						// apply to whichever creature used the tile.
						if (creature == Singletons.player)
						{
							// Critical success
							if (Dice.isCriticalSuccess(check))
							{
								Singletons.combatLog.println(usable.onUseCriticalSuccess(), false);

								// Yay! There's a treeman! ;D
								if (usable is Shroom && Singletons.player.getLevel() == 20)
								{
									// A critical success on a mushroom by a level 20 player spawns
									// a named creature on the mushroom's cell, with status effect
									// 67 and the player as its enemy. If creation returns null,
									// only the success message remains.
									Creature treeman = Creature.createNamedCreature("Treeman", true);
									if (treeman != null)
									{
										Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You seem to have awoken a slumbering treeman."), false);
										treeman.getEffects().addStatusEffect(67, 1, 0, null, false);
										SoundDefines.playSound(Sound.SpawnTreeman, null, null);
										Singletons.area.addCreature(treeman, x, y);
										treeman.addEnemy(creature);
									}
								}
							}
							else Singletons.combatLog.println(usable.onUseSuccess(), false);
						}

						// Looting or triggering
						if ((tile is Browsable || tile is Lootable || tile is Triggerable))
						{
							// Should pass trap test first here
							if (!tile.isLocked())
							{
								// Looting, browsing and triggering need the tile unlocked and
								// either untrapped or passable by trapMasterCanLoot. Otherwise
								// control falls through to the open, close and disarm step.
								if (!tile.isTrapped() || Trap.trapMasterCanLoot(creature, tile))
								{
									// Open up the Browsable dialog if it's coin/item-bearing
									if (tile is Browsable && creature == Singletons.player)
									{
										// A Browsable tile hands over to the loot window for the
										// player and cancels, so the Lootable and trigger handling
										// below does not run on that use.
										Singletons.lootWindow.show(new Location(x, y));
										return ActionState.CancelAction;
									}
									if (tile is Lootable)
									{
										Lootable lootable = (Lootable)tile;
										if (lootable.getLootableItemCount() > 0)
										{
											// Each use takes at most one item. The tile is removed
											// only once its count reaches zero and it asks to be
											// removed after looting.
											Item item = lootable.getLootableItem();
											if (item != null)
											{
												// When the inventory refuses the item, it is placed
												// at the user's own cell through
												// checkWaterAndAddItem. The player hears the loot
												// sound in both cases.
												if (!(creature.getItemArray().addItem(item)))
												{
													if (creature == Singletons.player)
													{
														Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You don't have room for %s.", item.getPrefixedName(false)), false);
														SoundDefines.playLootSound(item);
													}
													checkWaterAndAddItem(item, creature.getX(), creature.getY(), creature);
												}
												else if (creature == Singletons.player)
												{
													// Insightful players identify the looted item at
													// once.
													if (creature.isInsightful()) identifyItem(creature, item);
													SoundDefines.playLootSound(item);
												}
											}
											if (lootable.getLootableItemCount() == 0 && lootable.removeTileAfterLooting())
											{
												Singletons.area.removeTile(tile);
												Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
											}
										}
									}

									// Handle Trigger Action of triggers.
									if (tile is Triggerable)
									{
										// The trigger action is a bit field tested flag by flag. A
										// value with both 16384 and 131072 set removes the tile
										// and then, if it was not yet triggered, drops a boulder
										// at its position; a value of 0 runs only
										// handleTriggerActions.
										int action = ((Triggerable)tile).getTriggerAction();
										// Disarm Trigger
										if ((action & 16384) > 0)
										{
											// Experience is granted only for a triggerable tile
											// that has not been triggered, and never to creatures
											// with bloodline flag 1048576L. The tile is removed
											// either way.
											if (tile.isTriggerable() && !tile.isTriggered() && !creature.hasBloodline(1048576L))
											{
												creature.gainExperience(tile.getDisarmExperience());
											}
											Singletons.area.removeTile(tile);
											Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
										}

										// If we've hit the &%*$@ fool trigger yet, no use doing anything else.
										if (tile.isTriggerable() && tile.isTriggered()) return ActionState.FinishAction;

										// Otherwise, do the other standard Trigger actions.
										if ((action & 131072) > 0) Boulder.dropBoulder(tile.getX(), tile.getY());
										if ((action & 1048576) > 0) Trigger.handleAlarmTrigger(creature);
										// Setting the 4096 bit suppresses handleTriggerActions.
										// The tile is marked triggered afterwards in every case,
										// so a tile reporting itself triggerable hits the early
										// return above on its next use.
										if ((action & 4096) == 0) handleTriggerActions(creature, (Triggerable)tile);
										tile.setTriggered(true);
									}
									// Any tile that passed the lock and trap test finishes here,
									// whether or not it was Lootable or Triggerable.
									return ActionState.FinishAction;
								}
							}
						}

						// Opening and closing
						if (tile.isClosable() || tile.isLocked())
						{
							// A locked, lockable tile is unlocked rather than opened, so opening
							// it takes a second use. A locked tile that is not lockable is toggled
							// like a closable one.
							if (tile.isLockable() && tile.isLocked())
							{
								// Storage of subtype 3 is filled at unlock time with gold coins
								// from the dice string D3, an album and a scrip. It also gets an
								// enchanted item when the user carries one specific key.
								if (tile is Storage && tile.getSubType() == 3)
								{
									if (creature.getItemArray().contains("Golden Chastity Key", -1)) ((Storage)tile).addItem(Item.createEnchantedItem(true));
									((Storage)tile).addGoldCoins("D3");
									((Storage)tile).addTragicalAlbum();
									((Storage)tile).addBloodScrip();
								}

								// Unlock it.
								if (!creature.hasBloodline(1048576L)) creature.gainExperience(tile.getUnlockExperience());
								// Unlock experience is withheld from creatures with bloodline flag
								// 1048576L, the same rule used for disarming.
								tile.setLocked(false);
							}
							else
							{
								// An open closable tile closes and a closed one opens.
								tile.setClosed(!tile.isClosed());
							}
						}
						else if (tile.isTrapable() && tile.isTrapped())
						{
							// try to give some exp for disarming traps.
							if (canBeFound(creature, tile) && !creature.hasBloodline(1048576L))
							{
								// A trapped tile that is not closable is removed entirely on a
								// successful use. Experience requires both canBeFound for this
								// creature and the bloodline exclusion.
								creature.gainExperience(tile.getDisarmExperience());
							}
							Singletons.area.removeTile(tile);
							Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
						}
					}
					// Every outcome of a Usable tile, failures included, finishes the action.
					return ActionState.FinishAction;
				}
				else if (tile is Boulder)
				{
					// Boulders need a digger weapon in the main hand, a strength modifier of at
					// least 0 and positive energy. Each attempt costs 1 energy and runs
					// handleDamageToWeapon, whether or not the strength check at 12 succeeds.
					Item itemUsed = creature.getMainHandItem();

					if (itemUsed != null && itemUsed is Weapon && ((Weapon)itemUsed).isDigger())
					{
						if (creature.getStrengthModifier(false) >= 0 && creature.getEnergy() > 0)
						{
							creature.adjustEnergy(-1);

							int strCheck = Dice.strengthCheck(creature, 12);
							if (Dice.isSuccess(strCheck))
							{
								Singletons.area.removeTile(tile);
								Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
								if (creature == Singletons.player)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You dig %s until it breaks apart.", tile.getPrefixedName(false)), false);
									// The ore bonus needs the player, a completed achievement and
									// a critical success on this same strength check. The ore is
									// placed at the boulder's cell through checkWaterAndAddItem.
									if (Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Dice.isCriticalSuccess(strCheck)) checkWaterAndAddItem(Item.createItem("Tithril Ore", true), x, y, null);
								}
								SoundDefines.playSound(Sound.MoveBoulder, null, null);
							}
							else if (creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You dig %s for a while but it stays intact.", tile.getPrefixedName(false)), false);
							}
							handleDamageToWeapon(creature, ((Weapon)itemUsed), false);
							SoundDefines.playSound(Sound.DigWall, creature, null);
						}
						else if (creature == Singletons.player)
						{
							if (creature.getEnergy() > 0)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You are not strong enough to break %s.", tile.getTheName(false)), false);
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You are too tired to dig %s right now.", tile.getTheName(false)), false);
							}
						}
					}
					else if (creature == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to figure out a way to use %s.", tile.getTheName(false)), false);
						SoundDefines.playSound(Sound.CantUse, null, null);
					}
					// Boulder use finishes the action in every case, even when the user had no
					// digger.
					return ActionState.FinishAction;
				}
				else if (creature == Singletons.player) Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You admire %s.", tile.getTheName(false)), false);
				// Any other perceivable tile finishes the action, with a message for the player
				// only.
				return ActionState.FinishAction;
			}

			// Diggable walls exclude granite and the outermost ring of cells: for an area 40 wide,
			// x must lie between 1 and 38.
			if (x >= 1 && y >= 1 && x < Singletons.area.getWidth()-1 && y < Singletons.area.getHeight()-1 && Singletons.area.isWall(x, y) && !Singletons.area.isGranite(x, y))
			{
				Item itemUsed = creature.getMainHandItem();

				if (itemUsed != null && itemUsed is Weapon && ((Weapon)itemUsed).isDigger())
				{
					// The bonus is half the strength modifier, truncated toward zero and capped at
					// 3, and is added to 12 for the check. Modifier 5 gives 2 and a value of 14,
					// and 9 gives 4, capped to 3. Modifier -1 gives 0 and still allows digging,
					// while -2 gives -1 and blocks it.
					int bonus = creature.getStrengthModifier(false) / 2;
					if (bonus > 3) bonus = 3;

					if (bonus >= 0 && creature.getEnergy() > 0)
					{
						creature.adjustEnergy(-1);

						int strCheck = Dice.strengthCheck(creature, 12 + bonus);
						if (Dice.isSuccess(strCheck))
						{
							// The wall tile index is offset by cell parity: (5,4) adds 64, (4,5)
							// adds 128, (5,5) adds 192 and (4,4) adds nothing.
							int wallTile = Singletons.area.getWallTile(x, y) + (x % 2) * 64 + (y % 2) * 128;
							Singletons.areaAnim.explodeTerrainTile(x, y, wallTile);
							// A successful dig turns the cell into floor, rebuilds the area and
							// then drops a boulder on that same cell, so the wall becomes a
							// boulder.
							Singletons.area.setFloor(x, y, true);
							Singletons.area.rebuild();
							Boulder.dropBoulder(x, y);
							if (creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You dig a wall until it breaks into a boulder."), false);
								if (Achievements.isCompleted(Heritage.CRAFTALICIOUS, false) && Dice.isCriticalSuccess(strCheck)) checkWaterAndAddItem(Item.createItem("Tithril Ore", true), x, y, null);
							}
						}
						else if (creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You dig a wall for a while but it stays intact."), false);
						}
						handleDamageToWeapon(creature, ((Weapon)itemUsed), false);
						SoundDefines.playSound(Sound.DigWall, creature, null);
					}
					else if (creature == Singletons.player)
					{
						if (creature.getEnergy() > 0)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You are not strong enough to break the wall."), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You are too tired to dig the wall right now."), false);
						}
					}
				}
				else if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You admire the almost unbreakable wall."), false);
				}
			}
			// Hidden wall can only be used by the player.
			else if (Singletons.area.isHidden(x, y) && creature == Singletons.player)
			{
				// Revealing a hidden wall needs only a digger weapon, with no energy cost, roll or
				// strength requirement. The tile is re-read after the rebuild so the message can
				// tell a revealed door from a passage.
				Item itemUsed = creature.getMainHandItem();

				if (itemUsed != null && itemUsed is Weapon && ((Weapon)itemUsed).isDigger())
				{
					int wallTile = Singletons.area.getWallTile(x, y) + (x % 2) * 64 + (y % 2) * 128;
					Singletons.areaAnim.explodeTerrainTile(x, y, wallTile);
					Singletons.area.revealHiddenRoom(x, y);
					Singletons.area.rebuild();
					tile = Singletons.area.getTile(x, y);
					if (tile != null && tile is Door) Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You dig a wall until it crumbles and reveals a hidden door."), false);
					else Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You dig a wall until it crumbles and reveals a hidden passage."), false);
					handleDamageToWeapon(creature, ((Weapon)itemUsed), false);
					SoundDefines.playSound(Sound.Identify, creature, null);
					SoundDefines.playSound(Sound.DigWall, creature, null);
				}
				else Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You admire the almost perfectly hidden wall."), false);
			}
			else if (Singletons.area.isWall(x, y) && creature == Singletons.player)
			{
				// For the player, walls reaching this branch are granite or on the outer ring,
				// since non-hidden diggable walls and hidden walls were handled above.
				Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You admire the unbreakable granite wall."), false);
			}
			else if (Singletons.area.isChasm(x, y) && Singletons.area.getChasmType() == ChasmType.Water && creature.getItemArray().contains("Fishing Hook and Line", -1))
			{
				// Toss a line for a chance to get some nom.
				handleFishingAttempt(creature, x, y);
			}
			else return ActionState.CancelAction;
			// Every branch from the wall check onward finishes the action except the final
			// fallback, which cancels when nothing at the cell could be used. Fishing needs a
			// water chasm and the line item in the inventory.
			return ActionState.FinishAction;
		}
		#endregion // MISC
		#endregion // METHODS
	}
}
