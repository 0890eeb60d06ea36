/*
 * Degrades equipment that takes combat wear, picks extra targets for multi-shot and sweeping
 * attacks, and writes combat-log lines for melee, shield bash, arrow and thrown attacks. Shield
 * and armour wear move in steps: a blessed item loses its blessing, an undamaged one becomes
 * damaged, and an already damaged one is taken out of the equipment. The target pickers shuffle
 * nearby positions or creatures, trim them to a modifier count and add the chosen target. The
 * print helpers read Singletons.player, Singletons.combatLog and Singletons.area, log mostly when
 * the player is one of the parties, and some reset the UNTOUCHABLE_KILLS statistic when the player
 * is hit.
 */
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using System.Collections.Generic;

namespace Rogue.Logic
{
	public static partial class Actions
	{
		/// <summary>
		/// Wears down only the off-hand item. Static or unbreakable items are skipped, a shield
		/// gets the roll-based wear below, and an off-hand weapon is handed to handleDamageToWeapon
		/// with false as its third argument.
		/// </summary>
		public static void handleDamageToWeaponOrShield(Creature owner)
		{
			if (owner != null)
			{
				// The two axis distances to the player make a square box rather than a circle, so
				// an owner 8 tiles across and 8 down is still inside it, while one 9 tiles across
				// is outside.
				int val = System.Math.Abs(owner.getX() - Singletons.player.getX());
				int val2 = System.Math.Abs(owner.getY() - Singletons.player.getY());
				// flag only decides whether messages are printed. The wear itself and the sound
				// happen whatever the distance.
				bool flag = val <= 8 && val2 <= 8;
				Item offhandItem = owner.getOffhandItem();
				if (offhandItem != null && !offhandItem.isStatic() && !offhandItem.isUnbreakable())
				{
					if (offhandItem is Shield)
					{
						// Both rolls must pass. With a modifier of 0, the 2D6 roll must be 2 or
						// less and the D6 roll must be 1. A modifier of 1 raises the bounds to 3
						// and 2. The D6 is rolled only when the 2D6 check passes.
						if (Dice.roll("2D6") <= 2 + owner.getCriticalFailureModifier() && Dice.roll("D6") <= 1 + owner.getCriticalFailureModifier())
						{
							// A blessing absorbs this hit on its own: the shield keeps its damaged
							// state and stays equipped.
							if (offhandItem.isBlessed())
							{
								offhandItem.setBlessed(false);
								if (flag)
								{
									if (owner == Singletons.player)
									{
										Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s has lost its shine.", offhandItem.getLowerCaseName()), false);
									}
									else
									{
										Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s has lost its shine.", owner.getLocalizedName(), offhandItem.getLowerCaseName()), false);
									}
								}
							}
							else if (!offhandItem.isDamaged())
							{
								if (flag)
								{
									if (owner == Singletons.player)
									{
										Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s is damaged.", offhandItem.getLowerCaseName()), false);
									}
									else
									{
										Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s is damaged.", owner.getLocalizedName(), offhandItem.getLowerCaseName()), false);
									}
								}
								offhandItem.setDamaged(true);
							}
							else
							{
								if (flag)
								{
									if (owner == Singletons.player)
									{
										Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s is broken.", offhandItem.getLowerCaseName()), false);
									}
									else
									{
										Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s is broken.", owner.getLocalizedName(), offhandItem.getLowerCaseName()), false);
									}
								}
								// The broken shield is only removed from the equipment; the shown
								// code puts it nowhere else.
								owner.getEquipment().removeItem(offhandItem);
							}
							// The sound is played for all three outcomes and ignores the distance
							// flag.
							SoundDefines.playSound(Sound.BreakItem, owner, null);
						}
					}
					else if (offhandItem is Weapon)
					{
						handleDamageToWeapon(owner, (Weapon)offhandItem, false);
					}
				}
			}
		}

		/// <summary>
		/// Wears the armour piece in one equipment slot of dst. A critical hit picks slot 4 and any
		/// other hit picks slot 5. Nothing is done for a null dst, an empty slot, an item that is
		/// not Armour, or a static or unbreakable one.
		/// </summary>
		public static void handleDamageToArmour(Creature src, Creature dst, bool critical, int modifier)
		{
			if (dst != null)
			{
				Item item = null;
				if (critical)
				{
					item = dst.getEquipment().getItem(4);
				}
				else
				{
					item = dst.getEquipment().getItem(5);
				}
				// The 2D6 roll plus modifier must reach 12. With a modifier of 0 only a total of
				// 12 passes; with 3, a roll of 9 or more passes. The roll is made only after every
				// item check passes.
				if (item != null && !item.isStatic() && !item.isUnbreakable() && item is Armour && Dice.roll("2D6") + modifier >= 12)
				{
					// Uses the same three-step order as the shield: the blessing goes first, then
					// the item is marked damaged, then it is removed. Unlike the shield path,
					// there is no distance check, so every step is logged.
					if (item.isBlessed())
					{
						item.setBlessed(false);
						if (dst == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s has lost its shine.", item.getLowerCaseName()), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s has lost its shine.", dst.getLocalizedName(), item.getLowerCaseName()), false);
						}
					}
					else if (!item.isDamaged())
					{
						if (dst == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s is damaged.", item.getLowerCaseName()), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s is damaged.", dst.getLocalizedName(), item.getLowerCaseName()), false);
						}
						item.setDamaged(true);
					}
					else
					{
						if (dst == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s is broken.", item.getLowerCaseName()), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s is broken.", dst.getLocalizedName(), item.getLowerCaseName()), false);
						}
						dst.getEquipment().removeItem(item);
					}
					SoundDefines.playSound(Sound.BreakItem, dst, null);
				}
			}
		}

		/// <summary>
		/// Returns true when the ring effect makes the item slip out of the creature's equipment,
		/// and false when nothing happens.
		/// </summary>
		private static bool handleRingOfGrease(Creature src, Item item)
		{
			// The && chain short-circuits from left to right. The D6 is rolled only for a creature
			// with the ring effect that is not immune to disarm, and removeItem comes last, so the
			// item leaves the equipment only after every other check has passed. A 1 on the D6
			// triggers the slip.
			if (src != null && src.getEquipment().hasRingEffect(2048L, false) && !src.isImmuneToDisarm() && Dice.roll("D6") == 1 && item != null && src.getEquipment().removeItem(item))
			{
				bool flag = false;
				// The item goes back into the item array only when slot 11 holds something and
				// addItem accepts it. In every other case it falls to the ground.
				if (src.getEquippedItem(11) != null && src.getItemArray().addItem(item))
				{
					if (src == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s slips from your hand and is unequipped.", item.getLowerCaseName()), false);
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s slips and is unequipped.", src.getLocalizedName(), item.getLowerCaseName()), false);
					}
					flag = true;
				}
				if (!flag)
				{
					if (src == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s slips from your hand and falls to the ground.", item.getLowerCaseName()), false);
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s slips and falls to the ground.", src.getLocalizedName(), item.getLowerCaseName()), false);
					}
					// The dropped item is placed at the creature's own tile through
					// checkWaterAndAddItem.
					checkWaterAndAddItem(item, src.getX(), src.getY(), src);
				}
				// Returns true both when the item was moved to the inventory and when it was
				// dropped.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null when src is null or no creature stands on (x, y). Otherwise the first entry
		/// is always (x, y), followed by up to modifier extra locations, with modifier capped at 5.
		/// </summary>
		public static List<Location> getMultiShotLocations(Creature src, int x, int y, int modifier)
		{
			if (src != null)
			{
				if (modifier > 5)
				{
					modifier = 5;
				}
				if (Singletons.area.getCreature(x, y) != null)
				{
					List<Location> list = new List<Location>();
					// With this legendary effect, every shot goes to the target. The loop adds
					// modifier copies and the Insert adds one more, so a modifier of 3 gives four
					// copies of (x, y). A modifier of 0 or less gives only the single inserted
					// copy.
					if (src.hasLegendaryEffect("Instant Elf"))
					{
						for (int i = 0; i < modifier; i++)
						{
							list.Add(new Location(x, y));
						}
						list.Insert(0, new Location(x, y));
						return list;
					}
					// Scans the eight tiles around the target, skipping the centre, and keeps
					// those holding a creature other than the shooter.
					for (int j = y - 1; j <= y + 1; j++)
					{
						for (int k = x - 1; k <= x + 1; k++)
						{
							if (k != x || j != y)
							{
								Creature creature = Singletons.area.getCreature(k, j);
								if (Singletons.area.getCreature(k, j) != null && creature != src)
								{
									list.Add(new Location(k, j));
								}
							}
						}
					}
					randomizeList(list);
					// Trims from the end after the shuffle, so the kept neighbours are random. For
					// example, with 4 occupied neighbours and a modifier of 2, two are kept and
					// the list ends with 3 entries. With a modifier of 0 or less, every neighbour
					// is dropped.
					for (int num = list.Count - 1; num >= modifier; num--)
					{
						list.RemoveAt(num);
					}
					list.Insert(0, new Location(x, y));
					return list;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null when src is null or (x, y) holds no creature. Otherwise it returns up to
		/// modifier random creatures within 1 tile of src, not of the target, with the target
		/// always added last. Here the modifier is not capped.
		/// </summary>
		public static List<Creature> getSweepingBlowCreatures(Creature src, int x, int y, int modifier)
		{
			if (src != null)
			{
				Creature creature = Singletons.area.getCreature(x, y);
				if (creature != null)
				{
					List<Creature> list = Singletons.area.getCreaturesWithin(src.getX(), src.getY(), 1, true, false);
					if (list != null)
					{
						// The target is taken out first so that it can't be picked as an extra as
						// well as being appended.
						if (list.Contains(creature))
						{
							list.Remove(creature);
						}
						randomizeList(list);
						for (int num = list.Count - 1; num >= modifier; num--)
						{
							list.RemoveAt(num);
						}
					}
					else
					{
						// When no nearby list comes back, the result holds only the target.
						list = new List<Creature>();
					}
					list.Add(creature);
					return list;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the message only when the player attacks or is attacked; otherwise text stays
		/// null and nothing is logged. A killing blow takes priority over a critical hit.
		/// </summary>
		private static void printMeleeHit(Creature src, Creature dst, Weapon weapon, Damage.Result damage)
		{
			string text = null;
			if (src == Singletons.player)
			{
				if (damage.isKillingBlow())
				{
					text = Localization.getString(StrCat.AttackLogs, "Your killing blow mortally hits %s", dst.getPrefixedName(false));
				}
				else if (damage.isCritical())
				{
					text = Localization.getString(StrCat.AttackLogs, "You critically hit %s with %s", dst.getPrefixedName(false), weapon.getPrefixedName(false));
				}
				else
				{
					text = Localization.getString(StrCat.AttackLogs, "You hit %s with %s", dst.getPrefixedName(false), weapon.getPrefixedName(false));
				}
			}
			else if (dst == Singletons.player)
			{
				if (damage.isKillingBlow())
				{
					text = Localization.getString(StrCat.AttackLogs, "%s's killing blow mortally hits you", src.getLocalizedName());
				}
				else if (damage.isCritical())
				{
					text = Localization.getString(StrCat.AttackLogs, "%s critically hits %s with %s", src.getLocalizedName(), dst.getPrefixedName(false), weapon.getPrefixedName(false));
				}
				else
				{
					text = Localization.getString(StrCat.AttackLogs, "%s hits %s with %s", src.getLocalizedName(), dst.getPrefixedName(false), weapon.getPrefixedName(false));
				}
			}
			// Suffixes are checked in order: full reflection, half reflection, then zero damage.
			// Half reflection needs combined damage of at least 2. For example, 1 point with
			// partial reflection gives 1 / 2 = 0, falls through, and ends with a plain ".",
			// because the damage is not 0.
			string text2 = ".";
			if (damage.isReflected() && damage.getCombinedDamage() > 0)
			{
				text2 = Localization.getString(StrCat.AttackLogs, ", but all damage is reflected back!");
			}
			else if (damage.isPartially() && damage.getCombinedDamage() / 2 > 0)
			{
				text2 = Localization.getString(StrCat.AttackLogs, ", but half of the damage is reflected back!");
			}
			else if (damage.getCombinedDamage() == 0)
			{
				text2 = Localization.getString(StrCat.AttackLogs, ", but all damage is resisted.");
			}
			if (text != null)
			{
				Singletons.combatLog.println(text + text2, false);
				if (dst == Singletons.player)
				{
					// Any logged hit on the player resets the UNTOUCHABLE_KILLS statistic to 0.
					Statistics.set(Statistic.UNTOUCHABLE_KILLS, 0);
				}
			}
		}

		/// <summary>
		/// Logs a miss only when the player is the attacker or the target; misses between other
		/// creatures print nothing.
		/// </summary>
		private static void printMeleeMiss(Creature src, Creature dst, Weapon weapon)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You miss %s with %s.", dst.getPrefixedName(false), weapon.getPrefixedName(false)), false);
			}
			else if (dst == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses you with %s.", src.getLocalizedName(), weapon.getPrefixedName(false)), false);
			}
		}

		/// <summary>
		/// A unique weapon is not named, and the line speaks of the attack instead. Dodge and parry
		/// below follow the same pattern.
		/// </summary>
		private static void printIsBlockedBy(Creature src, Creature dst, Weapon weapon)
		{
			if (src == Singletons.player)
			{
				if (weapon.isUnique())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your attack is blocked by %s.", dst.getPrefixedName(false)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your %s is blocked by %s.", weapon.getLowerCaseName(), dst.getPrefixedName(false)), false);
				}
			}
			else if (dst == Singletons.player)
			{
				if (weapon.isUnique())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You block %s's attack.", src.getPrefixedName(false)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You block %s's %s.", src.getPrefixedName(false), weapon.getLowerCaseName()), false);
				}
			}
		}

		/// <summary>
		/// Same player-only logging and unique-weapon wording as the block message, with the dodge
		/// phrases.
		/// </summary>
		private static void printIsDodgedBy(Creature src, Creature dst, Weapon weapon)
		{
			if (src == Singletons.player)
			{
				if (weapon.isUnique())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your attack is dodged by %s.", dst.getPrefixedName(false)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your %s is dodged by %s.", weapon.getLowerCaseName(), dst.getPrefixedName(false)), false);
				}
			}
			else if (dst == Singletons.player)
			{
				if (weapon.isUnique())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You dodge %s's attack.", src.getPrefixedName(false)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You dodge %s's %s.", src.getPrefixedName(false), weapon.getLowerCaseName()), false);
				}
			}
		}

		/// <summary>
		/// Same player-only logging and unique-weapon wording as the block message, with the parry
		/// phrases.
		/// </summary>
		private static void printIsParriedBy(Creature src, Creature dst, Weapon weapon)
		{
			if (src == Singletons.player)
			{
				if (weapon.isUnique())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your attack is parried by %s.", dst.getPrefixedName(false)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your %s is parried by %s.", weapon.getLowerCaseName(), dst.getPrefixedName(false)), false);
				}
			}
			else if (dst == Singletons.player)
			{
				if (weapon.isUnique())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You parry %s's attack.", src.getPrefixedName(false)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You parry %s's %s.", src.getPrefixedName(false), weapon.getLowerCaseName()), false);
				}
			}
		}

		/// <summary>
		/// Only a damage of 0 or less changes the suffix. Shield bash messages have no reflection
		/// wording and don't touch the UNTOUCHABLE_KILLS statistic.
		/// </summary>
		private static void printShieldBashHits(Creature src, Creature dst, int damage, bool critical)
		{
			string text = ".";
			if (damage <= 0)
			{
				text = Localization.getString(StrCat.AttackLogs, ", but all damage is resisted.");
			}
			if (src == Singletons.player)
			{
				if (critical)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your shield bash critically hits %s", dst.getPrefixedName(false)) + text, false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your shield bash hits %s", dst.getPrefixedName(false)) + text, false);
				}
			}
			else if (dst == Singletons.player)
			{
				if (critical)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s's shield bash critically hits you", src.getLocalizedName()) + text, false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s's shield bash hits you", src.getLocalizedName()) + text, false);
				}
			}
		}

		/// <summary>
		/// Logs a missed shield bash only when the player takes part.
		/// </summary>
		private static void printShieldBashMiss(Creature src, Creature dst)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "Your shield bash misses %s.", dst.getPrefixedName(false)), false);
			}
			else if (dst == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s's shield bash misses you.", src.getLocalizedName()), false);
			}
		}

		/// <summary>
		/// result is the attack roll. When Dice.isFailure reports a failure, the arrow still hit
		/// dst, and the text says it missed its intended target. The suffix rules match
		/// printMeleeHit.
		/// </summary>
		private static void printArrowHits(Creature src, Creature dst, Arrow arrow, Damage.Result damage, int result)
		{
			string text = ".";
			if (damage.isReflected() && damage.getCombinedDamage() > 0)
			{
				text = Localization.getString(StrCat.AttackLogs, ", but all damage is reflected back!");
			}
			else if (damage.isPartially() && damage.getCombinedDamage() / 2 > 0)
			{
				text = Localization.getString(StrCat.AttackLogs, ", but half of the damage is reflected back!");
			}
			else if (damage.getCombinedDamage() == 0)
			{
				text = Localization.getString(StrCat.AttackLogs, ", but all damage is resisted.");
			}
			// Logged when the player shot the arrow or was hit by it, and the UNTOUCHABLE_KILLS
			// statistic is reset only when the player is hit.
			if (src == Singletons.player || dst == Singletons.player)
			{
				if (Dice.isFailure(result))
				{
					if (damage.isCritical())
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and critically hits %s instead", arrow.getTheName(true), dst.getPrefixedName(false)) + text, false);
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and hits %s instead", arrow.getTheName(true), dst.getPrefixedName(false)) + text, false);
					}
				}
				else if (damage.isCritical())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s critically hits %s", arrow.getTheName(true), dst.getTheName(false)) + text, false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s hits %s", arrow.getTheName(true), dst.getTheName(false)) + text, false);
				}
				if (dst == Singletons.player)
				{
					Statistics.set(Statistic.UNTOUCHABLE_KILLS, 0);
				}
			}
		}

		/// <summary>
		/// Printed only for the player's own arrows. A failed roll takes its tile wording from
		/// area.onHit, and a successful one from area.onTheHit.
		/// </summary>
		private static void printArrowLands(Creature src, Arrow arrow, int result, int x, int y)
		{
			if (src == Singletons.player)
			{
				if (Dice.isFailure(result))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and lands on %s.", arrow.getTheName(true), Singletons.area.onHit(x, y)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s lands on %s.", arrow.getTheName(true), Singletons.area.onTheHit(x, y)), false);
				}
			}
		}

		/// <summary>
		/// Same rules as printArrowLands, for an arrow that breaks on the tile.
		/// </summary>
		private static void printArrowBreaks(Creature src, Arrow arrow, int result, int x, int y)
		{
			if (src == Singletons.player)
			{
				if (Dice.isFailure(result))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and breaks when it hits %s.", arrow.getTheName(true), Singletons.area.onHit(x, y)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s breaks when it hits %s.", arrow.getTheName(true), Singletons.area.onTheHit(x, y)), false);
				}
			}
		}

		/// <summary>
		/// When disease is true, a hit with 0 combined damage ends with a plain "." instead of the
		/// resisted suffix. The reflection suffixes are still checked first.
		/// </summary>
		private static void printThrownHits(Creature src, Creature dst, Item item, Damage.Result damage, int result, bool disease)
		{
			string text = ".";
			if (damage.isReflected() && damage.getCombinedDamage() > 0)
			{
				text = Localization.getString(StrCat.AttackLogs, ", but all damage is reflected back!");
			}
			else if (damage.isPartially() && damage.getCombinedDamage() / 2 > 0)
			{
				text = Localization.getString(StrCat.AttackLogs, ", but half of the damage is reflected back!");
			}
			else if (damage.getCombinedDamage() == 0 && !disease)
			{
				text = Localization.getString(StrCat.AttackLogs, ", but all damage is resisted.");
			}
			if (src == Singletons.player || dst == Singletons.player)
			{
				if (Dice.isFailure(result))
				{
					// A Stackable with more than one item uses plural wording and its lower-case
					// name rather than the "the" name.
					if (item is Stackable && ((Stackable)item).getItemCount() > 1)
					{
						if (damage.isCritical())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s miss their target and critically hit %s instead", item.getLowerCaseName(), dst.getPrefixedName(false)) + text, false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s miss their target and hit %s instead", item.getLowerCaseName(), dst.getPrefixedName(false)) + text, false);
						}
					}
					else if (damage.isCritical())
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and critically hits %s instead", item.getTheName(true), dst.getPrefixedName(false)) + text, false);
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and hits %s instead", item.getTheName(true), dst.getPrefixedName(false)) + text, false);
					}
				}
				else if (item is Stackable && ((Stackable)item).getItemCount() > 1)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s hit %s", item.getLowerCaseName(), dst.getPrefixedName(false)) + text, false);
				}
				else if (damage.isCritical())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s critically hits %s", item.getTheName(true), dst.getPrefixedName(false)) + text, false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s hits %s", item.getTheName(true), dst.getPrefixedName(false)) + text, false);
				}
				if (dst == Singletons.player)
				{
					Statistics.set(Statistic.UNTOUCHABLE_KILLS, 0);
				}
			}
		}

		/// <summary>
		/// Printed only for items the player threw. It uses the same failure check, tile wording
		/// and plural rule as printThrownHits and printArrowLands.
		/// </summary>
		private static void printThrownLands(Creature src, Item item, int result, int x, int y)
		{
			if (src == Singletons.player)
			{
				if (Dice.isFailure(result))
				{
					if (item is Stackable && ((Stackable)item).getItemCount() > 1)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s miss their target and land on %s.", item.getLowerCaseName(), Singletons.area.onHit(x, y)), false);
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and lands on %s.", item.getTheName(true), Singletons.area.onHit(x, y)), false);
					}
				}
				else if (item is Stackable && ((Stackable)item).getItemCount() > 1)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s land on %s.", item.getLowerCaseName(), Singletons.area.onTheHit(x, y)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s lands on %s.", item.getTheName(true), Singletons.area.onTheHit(x, y)), false);
				}
			}
		}

		/// <summary>
		/// Printed only when the player is the thrower.
		/// </summary>
		private static void printThrownCooked(Creature src, Item item, int x, int y)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You throw %s in the fire and cook it.", item.getTheName(false)), false);
			}
		}

		/// <summary>
		/// Same rules as printThrownLands, for thrown items that break on the tile.
		/// </summary>
		private static void printThrownBreaks(Creature src, Item item, int result, int x, int y)
		{
			if (src == Singletons.player)
			{
				if (Dice.isFailure(result))
				{
					if (item is Stackable && ((Stackable)item).getItemCount() > 1)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s miss their target and break when they hit %s.", item.getLowerCaseName(), Singletons.area.onHit(x, y)), false);
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s misses its target and breaks when it hits %s.", item.getTheName(true), Singletons.area.onHit(x, y)), false);
					}
				}
				else if (item is Stackable && ((Stackable)item).getItemCount() > 1)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s break when they hit %s.", item.getLowerCaseName(), Singletons.area.onTheHit(x, y)), false);
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "%s breaks when it hits %s.", item.getTheName(true), Singletons.area.onTheHit(x, y)), false);
				}
			}
		}
	}
}
