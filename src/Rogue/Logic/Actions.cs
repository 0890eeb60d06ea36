/*
 * Resolves the player's and creatures' look, order-friends, jump and leap actions against the
 * shared area, player, combat log and animation singletons, plus small helpers for distance,
 * deflection, spell-hit caps and list shuffling. Each action checks its target square first and
 * returns CancelAction when the action cannot happen, usually with a log line and a CantUse sound
 * for the player. Once it goes ahead it writes the log, adjusts effects, enemies, targets, health
 * or energy, and returns either FinishAction or whatever the movement animation's jumpAt returns.
 * Friend and enemy lists are read by creature ID through the area, so IDs that no longer resolve
 * are skipped.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic
{
	public static partial class Actions
	{
		public const int MAX_ATTACK_RADIUS = 2;
		public const int MAX_SHOOT_RADIUS = 8;
		public const int MAX_THROW_RADIUS = 5;
		public const int MAX_BLAST_RADIUS = 6;
		public const int MAX_CAST_RADIUS = 8;
		public const int MAX_LOOK_RADIUS = 8;

		#region Utility functions

		/// <summary>
		/// Straight-line distance, truncated toward zero. For example, (0,0) to (3,4) gives 5, and
		/// a diagonal neighbour at (1,1) gives sqrt(2) truncated to 1, so all eight neighbours
		/// count as distance 1.
		/// </summary>
		public static int getDistance(int x1, int y1, int x2, int y2)
		{
			int x = x2 - x1;
			int y = y2 - y1;

			return (int) Math.Sqrt(x * x + y * y);
		}

		/// <summary>
		/// Reads the living creature on the square, so an empty square contributes no modifier
		/// instead of failing.
		/// </summary>
		public static int getDeflectModifier(int x, int y)
		{
			Creature creature = Singletons.area.getCreature(x, y);
			return creature != null ? creature.getDeflectModifier() : 0;
		}

		/// <summary>
		/// Doubles only when both creatures exist and the destination carries the named item; the
		/// source is tested for null but otherwise ignored.
		/// </summary>
		public static int getBeholderMultiplier(Creature src, Creature dst)
		{
			if(src != null && dst != null)
			{
				if(dst.getItemArray().contains("Eye of the Beholder", -1))
				{
					return 2;
				}
			}

			return 1;
		}

		/// <summary>
		/// Formats "modified / base" with a prefix chosen by the comparison: $2 when modified is
		/// higher, $1 when lower, $7 when equal. In the unequal cases $7 follows the left number,
		/// so only that number takes the special prefix. For example, (12, 10) yields "$212$7 /
		/// 10$0".
		/// </summary>
		private static string getAbilityString(int leftValue, int rightValue)
		{
			string str = "";
			if(leftValue > rightValue)
			{
				str += "$2" + leftValue + "$7 / " + rightValue;
			}
			else if(leftValue < rightValue)
			{
				str += "$1" + leftValue + "$7 / " + rightValue;
			}
			else
			{
				str += "$7" + leftValue + " / " + rightValue;
			}
		
			return str + "$0";
		}

		/// <summary>
		/// Same layout as getAbilityString but with no comparison, so both values always share the
		/// $7 prefix.
		/// </summary>
		private static string getResistanceString(int leftValue, int rightValue)
		{
			return "$7" + leftValue + " / " + rightValue + "$0";
		}

		/// <summary>
		/// Substitutes a fist only for the player, only with an empty offhand, and only once
		/// THE_PANDAMONIUM is completed. Talent value 1024 selects the shield fist and any other
		/// value the weapon fist. Otherwise the real offhand item, possibly null, is returned.
		/// </summary>
		private static Item getOffhandItem(Creature creature, long talent)
		{
			Item item = creature.getOffhandItem();

			if(talent == 1024L)
			{
				if(item == null && creature == Singletons.player && Achievements.isCompleted(Heritage.THE_PANDAMONIUM))
				{
					item = Shield.FIST;
				}
			}
			else
			{
				if(item == null && creature == Singletons.player && Achievements.isCompleted(Heritage.THE_PANDAMONIUM))
				{
					item = Weapon.FIST;
				}
			}

			return item;
		}

		#endregion

		#region Spell casting

		/// <summary>
		/// Builds the spell hit bonus from either charisma or stamina, depending on the spell's
		/// cast modifier, plus the creature's own spell-hit modifier, then caps it. A null creature
		/// gives 0.
		/// </summary>
		public static int getSpellHitModifier(Creature creature, long spell)
		{
			if(creature != null)
			{
				int baseModifier = 0;
				CastModifier castModifier = Spells.getCastModifier(spell);
				if(castModifier == CastModifier.Charisma)
				{
					baseModifier = creature.getCharismaModifier() + creature.getSpellHitModifier();
				}
				else
				{
					baseModifier = creature.getStaminaModifier() + creature.getSpellHitModifier();
				}

				// The equipment cap is the default. The first of the three masks that overlaps the
				// spell's bits replaces it, and later masks are not consulted.
				int maxModifier = creature.getEquipment().getMaxCastModifier();
				if((spell & 1023L) > 0)
				{
					maxModifier = creature.getMaxCelestialCastModifier();
				}
				else if((spell & 1047552L) > 0)
				{
					maxModifier = creature.getMaxDraconicCastModifier();
				}
				else if((spell & 1072693248L) > 0)
				{
					maxModifier = creature.getMaxInfernalCastModifier();
				}
				// Clamped from above only. A base of 5 against a cap of 3 returns 3, and a
				// negative base is returned unchanged.
				if(baseModifier > maxModifier)
				{
					baseModifier = maxModifier;
				}

				return baseModifier;
			}

			return 0;
		}

		#endregion

		#region Generic list functions

		/// <summary>
		/// Shuffles in place: the entries are copied in permuted order into a temporary list, then
		/// written back into the same list object, so callers holding the reference see the new
		/// order. Each value in positions is used as an index into list, so each must be below
		/// list.Count. A null or empty list is left alone.
		/// </summary>
		public static void randomizeList(List<Location> list)
		{
			if(list != null && list.Count > 0)
			{
				int[] positions = ArrayUtils.getRandomizedArray(list.Count);
				List<Location> tempList = new List<Location>();
				for(int i = 0; i < positions.Length; i++)
				{
					tempList.Add(list[positions[i]]);
				}

				list.Clear();
				for(int i = 0; i < positions.Length; i++)
				{
					list.Add(tempList[i]);
				}
			}
		}

		/// <summary>
		/// Same in-place shuffle as the Location overload, applied to creatures.
		/// </summary>
		public static void randomizeList(List<Creature> list)
		{
			if(list != null && list.Count > 0)
			{
				int[] positions = ArrayUtils.getRandomizedArray(list.Count);
				List<Creature> tempList = new List<Creature>();
				for(int i = 0; i < positions.Length; i++)
				{
					tempList.Add(list[positions[i]]);
				}

				list.Clear();
				for(int i = 0; i < positions.Length; i++)
				{
					list.Add(tempList[i]);
				}
			}
		}

		#endregion

		/// <summary>
		/// Runs every equipment-change hook with the outgoing and incoming items, amulet and ring
		/// effects first and mage armour removal last.
		/// </summary>
		public static void checkItemEffects(Creature creature, Item oldItem, Item newItem)
		{
			Amulets.checkAndUpdateArcaneSpells(creature, oldItem, newItem);
			Amulets.checkAmuletOfNecromancy(creature, oldItem, newItem);
			Rings.checkRingOfFamiliar(creature, oldItem, newItem);

			Spells.checkAndRemoveMageArmour(creature, oldItem, newItem);
		}

		/// <summary>
		/// Clears the hidden flag on a hidden creature; only the player gets a log line about it.
		/// </summary>
		public static void revealHiddenCreature(Creature creature)
		{
			if(creature != null && creature.isHidden())
			{
				if(creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs, "You are no longer hidden."));
				}
				creature.setHidden(false);
			}
		}

		// ACTION: LOOK -----------------------------------------------------------------------------------------------

		public static ActionState lookAt(int x, int y)
		{
			// Three outcomes: a square in the player's line of sight is described live; an
			// in-bounds square out of sight whose shadow value is not 47 is described from its
			// remembered tile; anything else is reported as darkness.
			if(Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
			{
				// A shadow value of 47 reports darkness even inside line of sight.
				if(Singletons.area.getShadowTile(x, y) != 47)
				{
					Creature creature = Singletons.area.getCreature(x, y);
					// Falls back to a corpse, so looking at a dead creature still describes it.
					if(creature == null) creature = Singletons.area.getDeadCreature(x, y);
					// Invisible creatures fall through to the terrain description below, as if the
					// square were empty.
					if(creature != null && !creature.isInvisible())
					{
						if(creature == Singletons.player)
						{
							if(creature.isMale())
							{
								Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see a man who desperately needs a selfie stick."));
							}
							else if(creature.isFemale())
							{
								Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see a woman who desperately needs a selfie stick."));
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see yourself."));
							}
						}
						else
						{
							// Starts with a space so the injury sentence can be appended directly
							// after "You see ...".
							string injuryLevel = " ";
							bool onlyDog = false;
							if(!creature.isDead())
							{
								int health = creature.getHealth();
								int maxHealth = creature.getMaxHealth();
								// Thresholds use integer division. With maxHealth 20: below 5 is
								// almost dead, below 10 badly hurt, below 15 injured, and 15 or
								// more adds nothing.
								if(health < maxHealth / 4)
								{
									injuryLevel += Localization.getString(StrCat.LookLogs, "%s looks almost dead.", creature.getTheName(true));
									onlyDog = true;
								}
								else if(health < 2 * maxHealth / 4)
								{
									injuryLevel += Localization.getString(StrCat.LookLogs, "%s looks badly hurt.", creature.getTheName(true));
									onlyDog = true;
								}
								else if(health < 3 * maxHealth / 4)
								{
									injuryLevel += Localization.getString(StrCat.LookLogs, "%s looks injured.", creature.getTheName(true));
								}

								// Every look at a living creature, friend or not, gives it an
								// OOGLED effect lasting 5D6.
								creature.getEffects().addMiscEffect(Effects.OOGLED, Dice.roll("5D6"), 0, null);
							}

							// onlyDog is set only by the two worst injury tiers, so the
							// achievement needs the player's dog below half health.
							if(onlyDog && creature.isPlayerDog() && !Achievements.isCompleted(Heritage.FAMILIARIPATHY))
							{
								Achievements.setCompleted(Heritage.FAMILIARIPATHY);
							}

							Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see %s.", creature.getPrefixedName()) + injuryLevel);
							// Ability and resistance stats are shown only for creatures friendly
							// to the player, each comparing modified with base values.
							if(creature.isFriend(Singletons.player))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "STR: %s - AGI: %s - STA: %s - CHA: %s - PhR: %s - Level: %s",
																					getAbilityString(creature.getModifiedStrength(), creature.getStrength()),
																					getAbilityString(creature.getModifiedAgility(), creature.getAgility()),
																					getAbilityString(creature.getModifiedStamina(), creature.getStamina()),
																					getAbilityString(creature.getModifiedCharisma(), creature.getCharisma()),
																					getResistanceString(creature.getModifiedPhysicalResistance(true), creature.getModifiedPhysicalResistance(false)),
																					"$7" + creature.getLevel() + "$0"));
							}
						}
					}
					else
					{
						// The area's own description of the square takes priority; the generic
						// floor, chasm and wall texts are used only when it returns null.
						string logString = Singletons.area.onLook(x, y);
						if(logString != null)
						{
							Singletons.combatLog.println(logString);
						}
						else if(Singletons.area.isVisibleFloor(x, y))
						{
							if(Singletons.area.isChasm(x, y) && Singletons.area.getChasmType() == ChasmType.Lava)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see a lava chasm."));
							}
							else if(Singletons.area.isChasm(x, y) && Singletons.area.getChasmType() == ChasmType.Water)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see a water chasm."));
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see a floor."));
							}
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see a wall."));
						}
					}
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see darkness."));
				}
			}
			else if(x >= 0 && x < Singletons.area.getWidth() && y >= 0 && y < Singletons.area.getHeight() &&
					Singletons.area.getShadowTile(x, y) != 47)
			{
				// A remembered tile describes itself. Without one, walls and hidden squares read
				// as wall and anything else as an obstacle.
				Tile tile = Singletons.area.getVisibleTile(x, y);
				if(tile != null)
				{
					Singletons.combatLog.println(tile.onLook());
				}
				else if(Singletons.area.isWall(x, y) ||
						Singletons.area.isHidden(x, y))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see a wall."));
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see an obstacle."));
				}
			}
			else
			{
				Singletons.combatLog.println(Localization.getString(StrCat.LookLogs, "You see darkness."));
			}

			// The sound plays and the action finishes in every branch, including darkness, so
			// looking always ends the action.
			SoundDefines.playSound(Sound.LookAt, Singletons.player);
			return ActionState.FinishAction;
		}

		// ACTION: FOCUS ----------------------------------------------------------------------------------------------

		public static bool hailThePooch(Creature creature)
		{
			// True only for the player with exactly one friend, when that friend is the player's
			// dog and HAIL_THE_POOCH is completed. In that case ordering the dog makes no noise
			// below.
			if(creature == Singletons.player && creature.getFriendCount() == 1)
			{
				Creature dog = Singletons.area.getCreature(creature.getFriend(0));
				return dog != null && dog.isPlayerDog() && Achievements.isCompleted(Heritage.HAIL_THE_POOCH);
			}
			return false;
		}

		/// <summary>
		/// Issues a squad order to every creature in the caller's friend list. A creature on the
		/// square that is not the caller's friend becomes an attack target, the caller itself means
		/// follow, or spread out when the squad already targets the caller's position. An empty
		/// square, or one holding a friend, sends the nearest friend there and has the rest follow
		/// it. Returns FinishAction once an order is given, otherwise CancelAction.
		/// </summary>
		public static ActionState focusAt(Creature creature, int x, int y)
		{
			if(creature != null && creature.getFriendCount() > 0)
			{
				// The 47 shadow restriction applies only to the player; other creatures may order
				// into such squares.
				if(Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
				{
					if(!Singletons.area.isWall(x, y) && !Singletons.area.isHidden(x, y))
					{
						int count = creature.getFriendCount();
						Creature enemy = Singletons.area.getCreature(x, y);
						{
							if(enemy != null && !creature.isFriend(enemy))
							{
								// Marks the target as the caller's enemy unless the two already
								// have a relation; the caller itself is excluded.
								if(!enemy.isFriend(creature) && !enemy.isEnemy(creature) && enemy != creature)
								{
									creature.addEnemy(enemy);
								}

								// Ordering onto oneself toggles: if the first friend already
								// targets the caller's square, all targets are cleared (spread
								// out); otherwise the code below sets everyone to follow.
								if(enemy == creature)
								{
									// Spread out if issued to always attack the same creature.
									Creature leader = Singletons.area.getCreature(creature.getFriend(0));
									if(leader != null && leader.getTarget() != null)
									{
										Target target = leader.getTarget();
										if(target.getX() == creature.getX() && target.getY() == creature.getY())
										{
											for(int i = 0; i < count; i++)
											{
												leader = Singletons.area.getCreature(creature.getFriend(i));
												if(leader != null)
												{
													leader.setTarget(null);
												}
											}

											if(creature == Singletons.player)
											{
												Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Spread out!"), ColorDefines.ORANGE, creature.getX(), creature.getY(), 1000);
												Singletons.combatLog.println(Localization.getString(StrCat.FocusLogs, "You order your friends to spread out."));
											}

											// Giving an order is noisy, reveals a hidden caller
											// and plays a form-specific sound. The talent or
											// hailThePooch suppresses this.
											if(!creature.isTalentKnown(1073741824L) && !hailThePooch(creature))
											{
												if(creature.isHidden())
												{
													creature.setHidden(false);
												}
												if(creature.isWolfForm())
												{
													SoundDefines.playSound(Sound.WolfMove, creature);
												}
												else if(creature.isBearForm())
												{
													SoundDefines.playSound(Sound.BearMove, creature);
												}
												else if(creature.isDingbatForm())
												{
													SoundDefines.playSound(Sound.BierkoffMove, creature);
												}
												else if(creature.isDemonratForm())
												{
													SoundDefines.playSound(Sound.DemonratMove, creature);
												}
												else if(creature.isPolymorphed())
												{
													SoundDefines.playSound(Sound.RatMove, creature);
												}
												else
												{
													SoundDefines.playSound(Sound.OrderFriends, creature);
												}
											}
											else if(creature == Singletons.player)
											{
												// Here the player gets the check sound whenever the
												// order is silent, but the WOOF_ORDERED count only
												// advances with the dog present, the talent known
												// and the player hidden.
												SoundDefines.playDefaultCheckSound();

												if(Singletons.area.playerDogExists() && creature.isTalentKnown(1073741824L) && creature.isHidden())
												{
													Statistics.inc(Statistic.WOOF_ORDERED);
													if(Statistics.get(Statistic.WOOF_ORDERED) >= 88)
													{
														Achievements.setCompleted(Heritage.HAIL_THE_POOCH);
													}
												}
											}

											return ActionState.FinishAction;
										}
									}
								}

								// Every resolvable friend targets the chosen creature, and the
								// creature gains each friend as an enemy when no relation exists
								// yet.
								for(int i = 0; i < count; i++)
								{
									Creature leader = Singletons.area.getCreature(creature.getFriend(i));
									if(leader != null)
									{
										leader.setTarget(new Target(enemy));
										if(!enemy.isFriend(leader) && !enemy.isEnemy(leader))
										{
											leader.addEnemy(enemy);
										}
									}
								}

								if(enemy == creature)
								{
									if(creature == Singletons.player)
									{
										Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Follow me!"), ColorDefines.ORANGE, creature.getX(), creature.getY(), 1000);
										Singletons.combatLog.println(Localization.getString(StrCat.FocusLogs, "You order your friends to follow you."));
									}
								}
								else
								{
									if(creature == Singletons.player)
									{
										Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Attack!"), ColorDefines.ORANGE, creature.getX(), creature.getY(), 1000);
										Singletons.combatLog.println(Localization.getString(StrCat.FocusLogs, "You order your friends to attack %s.", enemy.getPrefixedName()));
									}

									for(int i = 0; i < count; i++)
									{
										Creature friend = Singletons.area.getCreature(creature.getFriend(i));
										if(friend != null)
										{
											// Remove all friends in case they have been ordered to rest or follow (adds another focus step).
											int friendCount = friend.getFriendCount();
											for(int j = 0; j < friendCount; j++)
											{
												Creature f = Singletons.area.getCreature(friend.getFriend(j));
												if(f != null && f != Singletons.player)
												{
													friend.removeFriend(f);
												}
											}
											friend.addEnemy(enemy);
										}
									}
								}
							}
							else
							{
								// Nearest friend by Chebyshev distance, the larger of the x and y
								// gaps. Because the start value is 100, a friend 100 or more
								// squares away is never chosen. On ties the earliest friend in the
								// list wins because the comparison is strict.
								int shortestDist = 100;
								Creature closestCreature = null;

								for(int i = 0; i < count; i++)
								{
									Creature friend = Singletons.area.getCreature(creature.getFriend(i));
									// Friend IDs that no longer resolve to a creature are skipped.
									if(friend == null) continue;
									int xDist = Math.Abs(x - friend.getX());
									int yDist = Math.Abs(y - friend.getY());
									int dist = xDist;
									if(yDist > xDist)
									{
										dist = yDist;
									}

									if(dist < shortestDist)
									{
										shortestDist = dist;
										closestCreature = friend;
									}
								}

								// The nearest friend moves to the square and the others follow it.
								// If no friend resolves, no targets change.
								if(closestCreature != null)
								{
									closestCreature.setTarget(new Target(x, y));

									for(int i = 0; i < count; i++)
									{
										Creature friend = Singletons.area.getCreature(creature.getFriend(i));
										if(friend != null && friend != closestCreature)
										{
											friend.setTarget(new Target(closestCreature));
										}
									}
								}

								if(creature == Singletons.player)
								{
									// Equality holds when the nearest friend is the one standing
									// on the square, at distance 0, or when both are null because
									// nothing resolved, giving the stay-put message.
									if(closestCreature == enemy)
									{
										Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Stay put!"), ColorDefines.ORANGE, creature.getX(), creature.getY(), 1000);
										Singletons.combatLog.println(Localization.getString(StrCat.FocusLogs, "You order your friends to stay put."));
									}
									else
									{
										Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Move it!"), ColorDefines.ORANGE, creature.getX(), creature.getY(), 1000);
										Singletons.combatLog.println(Localization.getString(StrCat.FocusLogs, "You order your friends to move to a new location."));
									}
								}
							}

							// Same noise rule as in the spread-out case, except that a silent
							// order plays the check sound and counts toward HAIL_THE_POOCH only
							// when the dog, the talent and hiding all apply.
							if(!creature.isTalentKnown(1073741824L) && !hailThePooch(creature))
							{
								if(creature.isHidden())
								{
									creature.setHidden(false);
								}
								if(creature.isWolfForm())
								{
									SoundDefines.playSound(Sound.WolfMove, creature);
								}
								else if(creature.isBearForm())
								{
									SoundDefines.playSound(Sound.BearMove, creature);
								}
								else if(creature.isDingbatForm())
								{
									SoundDefines.playSound(Sound.BierkoffMove, creature);
								}
								else if(creature.isDemonratForm())
								{
									SoundDefines.playSound(Sound.DemonratMove, creature);
								}
								else if(creature.isPolymorphed())
								{
									SoundDefines.playSound(Sound.RatMove, creature);
								}
								else
								{
									SoundDefines.playSound(Sound.OrderFriends, creature);
								}
							}
							else if(creature == Singletons.player && Singletons.area.playerDogExists() && creature.isTalentKnown(1073741824L) && creature.isHidden())
							{
								SoundDefines.playDefaultCheckSound();

								Statistics.inc(Statistic.WOOF_ORDERED);
								// The achievement unlocks once 88 silent orders have been counted.
								if(Statistics.get(Statistic.WOOF_ORDERED) >= 88)
								{
									Achievements.setCompleted(Heritage.HAIL_THE_POOCH);
								}
							}

							return ActionState.FinishAction;
						}
					}
					else
					{
						if(creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.FocusLogs, "You can't order friends there."));
							SoundDefines.playSound(Sound.CantUse, null);
						}
					}
				}
				else
				{
					if(creature == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.FocusLogs, "You can't order friends where you can't see."));
						SoundDefines.playSound(Sound.CantUse, null);
					}
				}
			}
			return ActionState.CancelAction;
		}

		// ACTION: JUMP -----------------------------------------------------------------------------------------------

		public static ActionState jumpAt(Creature creature, Direction direction, bool printLog = true)
		{
			if(creature != null)
			{
				int x = creature.getX();
				int x1 = x;
				int x2 = x;
				int y = creature.getY();
				int y1 = y;
				int y2 = y;
				// Any other direction leaves both squares on the creature's own position.
				switch(direction)
				{
					case Direction.North: { y1--; y2 -= 2; break; }
					case Direction.South: { y1++; y2 += 2; break; }
					case Direction.East:  { x1++; x2 += 2; break; }
					case Direction.West:  { x1--; x2 -= 2; break; }
					default: break;
				}

				if(Singletons.area.isPassable(x1, y1, false, false) && Singletons.area.getCreature(x1, y1) == null &&
				   Singletons.area.isPassable(x2, y2, false, false) && Singletons.area.getCreature(x2, y2) == null)
				{
					// The armour weight penalty is reduced by the strength modifier but never goes
					// below zero. For example, weight 3 with strength 1 gives 2, and strength 4
					// gives 0. The check difficulty is 7 plus the remainder.
					int weightMod = creature.getEquipment().getWeightModifier();
					int strMod = creature.getStrengthModifier();
					if(strMod < weightMod)
					{
						weightMod -= strMod;
					}
					else
					{
						weightMod = 0;
					}

					bool leapOfFaith = creature.hasLegendaryEffect("Leap of Faith");
					// Leap of Faith skips the agility check with result 1 and also skips the
					// energy cost. Bloodline 1024 grants one reroll after a failed check.
					int result = leapOfFaith ? 1 : Dice.agilityCheck(creature, 7 + weightMod);
					if(Dice.isFailure(result) && creature.hasBloodline(1024L))
					{
						result = Dice.agilityCheck(creature, 7 + weightMod);
					}

					if(!leapOfFaith) creature.adjustEnergy(-1);

					if(Dice.isSuccess(result))
					{
						if(creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "You jump over %s and land on %s.",
												Singletons.area.onHit(x1, y1), Singletons.area.onHit(x2, y2)));

							// A player who jumps over a lava chasm square earns the Leap of Faith
							// legendary effect.
							if(Singletons.area.isChasm(x1, y1) && Singletons.area.getChasmType() == ChasmType.Lava)
							{
								Enchants.imbueLegendaryEffect(Challenge.LEAP_OF_FAITH, "Leap of Faith");
							}
						}
						else if(printLog && AI.canSee(Singletons.player, creature))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "%s jumps over %s and lands on %s.",
												creature.getLocalizedName(), Singletons.area.onHit(x1, y1), Singletons.area.onHit(x2, y2)));
						}

						revealHiddenCreature(creature);
						return Singletons.areaAnim.getMovementAnim(creature).jumpAt(creature, x2, y2);
					}
					else
					{
						// A failed check of exactly 12 still lands on the far square but costs D3
						// health. Any other failure lands on the square being jumped over.
						if(result == 12)
						{
							if(creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "You jump over %s but you land face first on the floor.", Singletons.area.onHit(x1, y1)));
							}
							else if(printLog && AI.canSee(Singletons.player, creature))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "%s jumps over %s but lands face first on the floor.",
													creature.getLocalizedName(), Singletons.area.onHit(x1, y1)));
							}

							creature.adjustHealth(-Dice.roll("D3"), null);

							// Cause of death is recorded only for the player.
							if(creature.isDead() && creature == Singletons.player)
							{
								Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_FAILED_JUMP, Localization.getPronounString(Pronoun.He)));
							}
						}
						else
						{
							if(creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "You try to jump over %s but you land right on top of it.", Singletons.area.onHit(x1, y1)));
							}
							else if(printLog && AI.canSee(Singletons.player, creature))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "%s tries to jump over %s but lands right on top of it.",
													creature.getLocalizedName(), Singletons.area.onHit(x1, y1)));
							}

							x2 = x1;
							y2 = y1;
						}

						// Every executed jump, successful or not, reveals a hidden jumper and
						// hands the final square to the movement animation, whose result becomes
						// the action state.
						revealHiddenCreature(creature);
						return Singletons.areaAnim.getMovementAnim(creature).jumpAt(creature, x2, y2);
					}
				}
			}

			return ActionState.CancelAction;
		}

		/// <summary>
		/// Leaps to an arbitrary square that must be lit, passable, unoccupied and reachable by a
		/// path from the creature. The check, reroll and energy rules match jumpAt, but the leaper
		/// always lands on the target, and failures cost D6.
		/// </summary>
		public static ActionState leapAt(Creature creature, int x1, int y1, bool printLog = true)
		{
			if(creature != null)
			{
				int x = creature.getX();
				int y = creature.getY();
				if(Singletons.area.isLit(x1, y1) && Singletons.area.isPassable(x1, y1, false, false) && Singletons.area.getCreature(x1, y1) == null &&
				   Singletons.area.getShortestPath(x, y, x1, y1, false) != null)
				{
					bool leapOfFaith = creature.hasLegendaryEffect("Leap of Faith");
					int weightMod = creature.getEquipment().getWeightModifier();
					int strMod = creature.getStrengthModifier();
					if(strMod < weightMod)
					{
						weightMod -= strMod;
					}
					else
					{
						weightMod = 0;
					}
					int result = leapOfFaith ? 1 : Dice.agilityCheck(creature, 7 + weightMod);
					if(Dice.isFailure(result) && creature.hasBloodline(1024L))
					{
						result = Dice.agilityCheck(creature, 7 + weightMod);
					}

					if(!leapOfFaith) creature.adjustEnergy(-1);

					if(Dice.isSuccess(result))
					{
						if(creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "You leap and land on %s.", Singletons.area.onHit(x1, y1)));
						}
						else if(printLog && AI.canSee(Singletons.player, creature))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "%s leaps and lands on %s.", creature.getLocalizedName(), Singletons.area.onHit(x1, y1)));
						}

						revealHiddenCreature(creature);
						return Singletons.areaAnim.getMovementAnim(creature).jumpAt(creature, x1, y1);
					}
					else
					{
						if(result == 12)
						{
							if(creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "You leap but you land face first on %s.", Singletons.area.onHit(x1, y1)));
							}
							else if(printLog && AI.canSee(Singletons.player, creature))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "%s leaps but lands face first on %s.",
													creature.getLocalizedName(), Singletons.area.onHit(x1, y1)));
							}

							creature.adjustHealth(-Dice.roll("D6"), null);

							// Only a failure of exactly 12 stuns, unless the creature is immune.
							// Closed armour in equipment slot 5 shortens the stun to 1, otherwise
							// it lasts D3.
							if(!creature.isImmuneToStun())
							{
								Item armour = creature.getEquippedItem(5);
								int duration = armour is Armour && ((Armour)armour).isClosed() ? 1 : Dice.roll("D3");
								creature.getEffects().addStatusEffect(Effects.STUNNED, duration, 0, creature.getID(), false);
							}
						}
						else
						{
							if(creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "You leap but you tumble as you land on %s.", Singletons.area.onHit(x1, y1)));
							}
							else if(printLog && AI.canSee(Singletons.player, creature))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.JumpLogs, "%s leaps but tumbles during the landing on %s.",
													creature.getLocalizedName(), Singletons.area.onHit(x1, y1)));
							}

							creature.adjustHealth(-Dice.roll("D6"), null);
						}

						// Both failure kinds can kill, so the player's cause of death is set after
						// either.
						if(creature.isDead() && creature == Singletons.player)
						{
							Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_FAILED_JUMP, Localization.getPronounString(Pronoun.He)));
						}

						revealHiddenCreature(creature);
						return Singletons.areaAnim.getMovementAnim(creature).jumpAt(creature, x1, y1);
					}
				}
				else
				{
					// This message and sound are produced for any leaper, not only the player,
					// when the target square is rejected.
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You can't leap there."));
					SoundDefines.playSound(Sound.CantUse, null);
				}
			}

			return ActionState.CancelAction;
		}
	}
}
