/*
 * Player and creature item actions: using an amulet's spell on oneself, reading scrolls at a
 * target or on oneself, zapping wands, firing a one-shot tool, identifying items, forgetting
 * learned knowledge, and searching nearby cells for hidden things. Every action reads the shared
 * Singletons state (player, area, combat log, animations) and returns FinishAction when a turn is
 * spent or CancelAction when it is refused. The targeted scroll and wand actions run the same
 * sequence: a shadow-tile gate for the player, a target-type check, a line-of-sight check, enemy
 * marking, then a hand-off to the projectile animation, whose ActionState is returned.
 * Identification and fading memories are opposite edits on the player's knowledge stores. Search
 * scans a square around the creature and stops at the first discovery.
 */
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using System;
using System.Collections.Generic;

namespace Rogue.Logic
{
	public static partial class Actions
	{
		/// <summary>
		/// Resolves the amulet's effect to its imbued spell and allows it only if that spell's
		/// target type is Cursor, Self or Select. The hit then lands on the caster's own cell and
		/// the action finishes. Any other target type cancels, with a message and sound only for
		/// the player. A null creature or amulet cancels silently.
		/// </summary>
		public static ActionState selfCastAmulet( Creature creature, Amulet amulet)
		{
			if (creature != null && amulet != null)
			{
				long effect = amulet.getEffect();
				long imbuedSpell = Amulets.getImbuedSpell(effect);
				TargetType targetType = Rogue.Logic.Knowledge.Spells.getTargetType(imbuedSpell);
				if (targetType == TargetType.Cursor || targetType == TargetType.Self || targetType == TargetType.Select)
				{
					if (creature == Singletons.player)
					{
						// The wording depends on the target type of the amulet's own effect, while
						// the gate above used the imbued spell's target type.
						if (Rogue.Logic.Knowledge.Spells.getTargetType(effect) == TargetType.Self)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You start to cast %s.", new object[]
							{
								Rogue.Logic.Knowledge.Spells.getLowerCaseName(imbuedSpell)
							}), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s on yourself.", new object[]
							{
								Rogue.Logic.Knowledge.Spells.getLowerCaseName(imbuedSpell)
							}), false);
						}
					}
					else
					{
						string pronounString = Localization.getPronounString(Pronoun.himself, creature);
						// Observers see the spell's name only if the player already knows this
						// amulet effect. Otherwise the log line hides which spell was cast.
						if (Singletons.player.isAmuletKnown(effect))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts %s on %s.", new object[]
							{
								creature.getLocalizedName(),
								Rogue.Logic.Knowledge.Spells.getLowerCaseName(imbuedSpell),
								pronounString
							}), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts a spell on %s.", new object[]
							{
								creature.getLocalizedName(),
								pronounString
							}), false);
						}
					}
					// The hit is resolved before a hidden caster is revealed, and both use the
					// caster's current cell.
					Amulets.handleAmuletHit(creature, amulet, creature.getX(), creature.getY());
					Actions.revealHiddenCreature(creature);
					return ActionState.FinishAction;
				}
				if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast %s on yourself.", new object[]
					{
						Rogue.Logic.Knowledge.Spells.getLowerCaseName(imbuedSpell)
					}), false);
					SoundDefines.playSound(Sound.CantUse, null, null);
				}
			}
			return ActionState.CancelAction;
		}
		/// <summary>
		/// Only scrolls with a Cursor or Select target type can be cast at a cell. Other types fall
		/// through to CancelAction with no message. Shadow tile value 47 blocks the player alone,
		/// so non-player casters ignore that gate. printLog only suppresses the observer line for
		/// non-player casters.
		/// </summary>
		public static ActionState castScrollAt( Creature creature, Scroll scroll, int x, int y, bool printLog = true)
		{
			if (creature != null && scroll != null)
			{
				if (Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
				{
					long effect = scroll.getEffect();
					TargetType targetType = Rogue.Logic.Knowledge.Scrolls.getTargetType(effect);
					if (targetType == TargetType.Cursor || targetType == TargetType.Select)
					{
						// The target must be in line of sight from the caster's cell, or be a wall
						// the caster can see. Otherwise the player gets a refusal and the scroll
						// is kept.
						if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), x, y) || Singletons.area.wallCanBeSeen(creature, x, y))
						{
							// Halves an active effect 57 by integer division, for example 9 turns
							// become 4. A duration of 1 is left unchanged, so this step never
							// takes the duration to zero.
							Effect effect2 = creature.getEffects().findEffect(57);
							if (effect2 != null && effect2.getDuration() > 1)
							{
								effect2.setDuration(effect2.getDuration() / 2);
							}
							Creature creature2 = Singletons.area.getCreature(x, y);
							// The description of what sits at the cell is taken first and is
							// replaced by the creature's name only if a creature is there.
							string text = Singletons.area.onHit(x, y);
							if (creature2 != null)
							{
								// An effect that is hostile against a creature not yet an enemy
								// makes it one before the attack check. The caster is not marked
								// as its own enemy.
								if (creature != creature2 && !creature.isEnemy(creature2) && Rogue.Logic.Knowledge.Scrolls.isHostileAgainst(effect, creature2))
								{
									creature.addEnemy(creature2);
								}
								// If the attack is refused, the action still finishes and the
								// caster is revealed. The scroll is not removed, because this
								// return comes before removeItem.
								if (!Actions.canAttackCheck(creature, creature2))
								{
									Actions.revealHiddenCreature(creature);
									return ActionState.FinishAction;
								}
								text = creature2.getPrefixedName(false);
							}
							if (creature == Singletons.player)
							{
								// A player reading a cursed scroll gets no log line from this
								// method.
								if (!scroll.isCursed())
								{
									Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s at %s.", new object[]
									{
										scroll.getTheName(false),
										text
									}), false);
								}
							}
							else if (printLog && AI.canSee(Singletons.player, creature, false))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts %s at %s.", new object[]
								{
									creature.getLocalizedName(),
									scroll.getPrefixedName(false),
									text
								}), false);
							}
							// The scroll is consumed before the projectile starts, and the result
							// of castSpellAt, called with the scroll object and a final argument
							// of 1, becomes this action's result.
							creature.getItemArray().removeItem(scroll);
							Actions.revealHiddenCreature(creature);
							return Singletons.areaAnim.getProjectileAnim().castSpellAt(creature, scroll, x, y, 1);
						}
						if (creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast %s there.", new object[]
							{
								scroll.getTheName(false)
							}), false);
							SoundDefines.playSound(Sound.CantUse, null, null);
						}
					}
				}
				else if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast where you can't see."), false);
					SoundDefines.playSound(Sound.CantUse, null, null);
				}
			}
			return ActionState.CancelAction;
		}
		/// <summary>
		/// Accepts every scroll target type except Item and applies the hit on the caster's own
		/// cell. Unlike castScrollAt, there is no sight check and no shadow gate. The observer log
		/// line for a non-player caster is always printed.
		/// </summary>
		public static ActionState selfCastScroll( Creature creature, Scroll scroll)
		{
			if (creature != null && scroll != null)
			{
				long effect = scroll.getEffect();
				if (Rogue.Logic.Knowledge.Scrolls.getTargetType(effect) != TargetType.Item)
				{
					if (creature == Singletons.player)
					{
						if (Rogue.Logic.Knowledge.Scrolls.getTargetType(effect) == TargetType.Self)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You start to cast a spell from %s.", new object[]
							{
								scroll.getPrefixedName(false)
							}), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s on yourself.", new object[]
							{
								scroll.getTheName(false)
							}), false);
						}
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s casts %s on %s.", new object[]
						{
							creature.getLocalizedName(),
							scroll.getPrefixedName(false),
							Localization.getPronounString(Pronoun.himself, creature)
						}), false);
					}
					// The effect is applied before the scroll leaves the inventory, so the hit
					// still sees the scroll as carried.
					Rogue.Logic.Knowledge.Scrolls.handleScrollHit(creature, scroll, creature.getX(), creature.getY());
					creature.getItemArray().removeItem(scroll);
					Actions.revealHiddenCreature(creature);
					return ActionState.FinishAction;
				}
				if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't cast %s on yourself.", new object[]
					{
						scroll.getLowerCaseName()
					}), false);
					SoundDefines.playSound(Sound.CantUse, null, null);
				}
			}
			return ActionState.CancelAction;
		}
		/// <summary>
		/// A wand with no charges can still be used if the creature has bloodline flag 4194304L.
		/// Otherwise zero charges cancel silently. The flow matches castScrollAt, except that the
		/// wand stays in the inventory.
		/// </summary>
		public static ActionState zapWandAt( Creature creature, Wand wand, int x, int y, bool printLog = true)
		{
			if (creature != null && wand != null && (wand.getCharges() > 0 || creature.hasBloodline(4194304L)))
			{
				// A cursed wand turns back on its user. The target becomes the zapper's own cell,
				// so every later check uses that cell.
				if (wand.isCursed())
				{
					if (creature == Singletons.player)
					{
						// The shorter message is used once the wand has been inspected.
						// setInspected then makes sure the next cursed zap also uses the shorter
						// form.
						if (wand.isInspected())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s decides to zap you instead.", new object[]
							{
								wand.getTheName(true)
							}), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s is cursed and it decides to zap you instead.", new object[]
							{
								wand.getTheName(true)
							}), false);
						}
						wand.setInspected(true);
					}
					x = creature.getX();
					y = creature.getY();
				}
				// The shadow test now applies to the possibly redirected cell, so a cursed zap is
				// checked at the zapper's own position.
				if (Singletons.area.getShadowTile(x, y) != 47 || creature != Singletons.player)
				{
					long effect = wand.getEffect();
					TargetType targetType = Rogue.Logic.Knowledge.Wands.getTargetType(effect);
					if (targetType == TargetType.Cursor || targetType == TargetType.Select)
					{
						if (Singletons.area.canBeSeen(creature.getX(), creature.getY(), x, y) || Singletons.area.wallCanBeSeen(creature, x, y))
						{
							// Same halving of effect 57 as in castScrollAt, for example 7 becomes
							// 3 and 1 stays 1.
							Effect effect2 = creature.getEffects().findEffect(57);
							if (effect2 != null && effect2.getDuration() > 1)
							{
								effect2.setDuration(effect2.getDuration() / 2);
							}
							Creature creature2 = Singletons.area.getCreature(x, y);
							string text = Singletons.area.onHit(x, y);
							if (creature2 != null)
							{
								if (creature != creature2 && !creature.isEnemy(creature2) && Rogue.Logic.Knowledge.Wands.isHostileAgainst(effect, creature2))
								{
									creature.addEnemy(creature2);
								}
								// A refused attack still ends the turn, but it skips the
								// projectile and the zap log.
								if (!Actions.canAttackCheck(creature, creature2))
								{
									Actions.revealHiddenCreature(creature);
									return ActionState.FinishAction;
								}
								text = creature2.getPrefixedName(false);
							}
							if (creature == Singletons.player)
							{
								// For a cursed wand, the message printed above stands in for the
								// usual zap line.
								if (!wand.isCursed())
								{
									Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You zap %s at %s.", new object[]
									{
										wand.getTheName(false),
										text
									}), false);
								}
							}
							else if (printLog && AI.canSee(Singletons.player, creature, false))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "%s zaps %s at %s.", new object[]
								{
									creature.getLocalizedName(),
									wand.getPrefixedName(false),
									text
								}), false);
							}
							// No item is removed here, unlike castScrollAt. The wand object goes
							// to castSpellAt with a final argument of 1.
							Actions.revealHiddenCreature(creature);
							return Singletons.areaAnim.getProjectileAnim().castSpellAt(creature, wand, x, y, 1);
						}
						if (creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't zap %s there.", new object[]
							{
								wand.getTheName(false)
							}), false);
							SoundDefines.playSound(Sound.CantUse, null, null);
						}
					}
				}
				else if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You can't zap where you can't see."), false);
					SoundDefines.playSound(Sound.CantUse, null, null);
				}
			}
			return ActionState.CancelAction;
		}
		/// <summary>
		/// The trigger sound always plays, and only a tool of subtype 1 fires. Firing sets the
		/// subtype to 0, so the next pull logs that nothing happens. The action finishes whenever
		/// the creature and tool are non-null, whether or not the shot fired.
		/// </summary>
		public static ActionState shootEqualizerAt( Creature creature, Tool tool, int x, int y, bool printLog = true)
		{
			if (creature != null && tool != null)
			{
				SoundDefines.playSound(Sound.GunTrigger, creature, null);
				if (tool.getSubType() == 1)
				{
					SoundDefines.playSound(Sound.Equalizer, creature, null);
					Creature creature2 = Singletons.area.getCreature(x, y);
					// Only a player shooter gets a hit log line. A non-player's shot on a creature
					// is resolved silently apart from the outcome messages below.
					if (creature2 != null)
					{
						if (creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You pull the trigger and shoot %s at %s.", new object[]
							{
								tool.getTheName(false),
								creature2.getPrefixedName(false)
							}), false);
						}
						// Kings, bosses and the four named monster kinds take no effect, and the
						// log says the shot glances off.
						if (creature2 is King || creature2 is Boss || (creature2 is Monster && (creature2.isInstanceOf("skaldir") || creature2.isInstanceOf("calfaxx") || creature2.isInstanceOf("indivis") || creature2.isInstanceOf("peargele"))))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "The shot hits but it glances off with a whirring sound."), false);
						}
						else if (creature2.isUnequal())
						{
							// A target for which isUnequal returns true loses 900 health, credited
							// to the shooter's ID, instead of dying outright.
							creature2.adjustHealth(-900, creature.getID());
						}
						else
						{
							Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Equalized"), ColorDefines.ORANGE, x, y, 1000);
							creature2.killInstantly(creature.getID());
						}
					}
					else if (creature == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You pull the trigger and shoot %s at %s.", new object[]
						{
							tool.getTheName(false),
							Singletons.area.onHit(x, y)
						}), false);
					}
					// The tool is emptied after a shot whether or not a creature was at the cell.
					tool.setSubType(0);
				}
				else
				{
					// This message is logged even when a non-player pulls the trigger.
					Singletons.combatLog.println(Localization.getString(StrCat.AttackLogs, "You pull the trigger but nothing happens."), false);
				}
				return ActionState.FinishAction;
			}
			return ActionState.CancelAction;
		}
		/// <summary>
		/// Sets the identified flag for any creature, but knowledge is recorded only for the
		/// player. For amulets, rings, scrolls, potions, wands and tomes, an effect or spell counts
		/// only if exactly one bit is set. For example, a value with bits 2 and 4 set counts 2 and
		/// is skipped. The message appears only when the knowledge is new, while the setter runs
		/// every time.
		/// </summary>
		public static void identifyItem( Creature creature, Item item)
		{
			if (creature != null && item != null)
			{
				item.setIdentified(true);
				if (creature == Singletons.player)
				{
					if (item is Amulet)
					{
						long effect = ((Amulet)item).getEffect();
						if (BitDefines.countBits(effect) == 1)
						{
							if (!Singletons.player.isAmuletKnown(effect))
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", new object[]
								{
									Rogue.Logic.Knowledge.Amulets.getLowerCaseName(effect)
								}), false);
							}
							Singletons.player.setAmuletKnown(effect, true);
						}
					}
					else if (item is Ring)
					{
						long effect2 = ((Ring)item).getEffect();
						if (BitDefines.countBits(effect2) == 1)
						{
							if (!Singletons.player.isRingKnown(effect2))
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", new object[]
								{
									Rogue.Logic.Knowledge.Rings.getLowerCaseName(effect2)
								}), false);
							}
							Singletons.player.setRingKnown(effect2, true);
						}
					}
					else if (item is Scroll)
					{
						long effect3 = ((Scroll)item).getEffect();
						if (BitDefines.countBits(effect3) == 1)
						{
							if (!Singletons.player.isScrollKnown(effect3))
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", new object[]
								{
									Rogue.Logic.Knowledge.Scrolls.getLowerCaseName(effect3)
								}), false);
							}
							Singletons.player.setScrollKnown(effect3, true);
						}
					}
					else if (item is Potion)
					{
						long effect4 = ((Potion)item).getEffect();
						if (BitDefines.countBits(effect4) == 1)
						{
							if (!Singletons.player.isPotionKnown(effect4))
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", new object[]
								{
									Rogue.Logic.Knowledge.Potions.getLowerCaseName(effect4)
								}), false);
							}
							Singletons.player.setPotionKnown(effect4, true);
						}
					}
					else if (item is Wand)
					{
						long effect5 = ((Wand)item).getEffect();
						if (BitDefines.countBits(effect5) == 1)
						{
							if (!Singletons.player.isWandKnown(effect5))
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", new object[]
								{
									Rogue.Logic.Knowledge.Wands.getLowerCaseName(effect5)
								}), false);
							}
							Singletons.player.setWandKnown(effect5, true);
						}
					}
					else if (item is Tome)
					{
						long spell = ((Tome)item).getSpell();
						if (BitDefines.countBits(spell) == 1)
						{
							if (!Singletons.player.isTomeKnown(spell))
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", new object[]
								{
									item.getLowerCaseName()
								}), false);
							}
							Singletons.player.setTomeKnown(spell, true);
						}
					}
					else if (item is Tool)
					{
						((Tool)item).identify();
					}
					// This check is separate from the type chain above, so an item of any of those
					// types that is also Enchantable records both its effect and its enchantments.
					if (item is Enchantable)
					{
						long enchant = ((Enchantable)item).getEnchant();
						if (enchant > 0L)
						{
							// Each mask BITSL[i] that overlaps the enchant value is learned
							// separately. An item with two enchantments can therefore print two
							// knowledge messages. Non-positive enchant values are skipped
							// entirely.
							for (int i = 0; i < Rogue.Logic.Knowledge.Enchants.ENTRIES; i++)
							{
								long num = BitDefines.BITSL[i];
								if ((enchant & num) > 0L)
								{
									if (!Singletons.player.isEnchantKnown(num))
									{
										Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", new object[]
										{
											Rogue.Logic.Knowledge.Enchants.getLowerCaseName(num)
										}), false);
									}
									Singletons.player.setEnchantKnown(num, true);
								}
							}
						}
					}
					// Runs after every identification by the player, once all knowledge updates
					// are in place.
					Singletons.player.getEquipment().checkSilverSpoonHeritage();
				}
			}
		}
		/// <summary>
		/// Acts only for the player. It gathers the knowledge stores whose value is above zero and
		/// picks one with RNG.random over their count. Each non-empty store is equally likely,
		/// whatever its size: with three stores each has a 1 in 3 chance. It then clears one random
		/// bit through the matching setter.
		/// </summary>
		public static void handleFadingMemories( Creature src)
		{
			if (src != null && src == Singletons.player)
			{
				List<BitStorage> list = new List<BitStorage>();
				if (Singletons.player.getKnownAmulets().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownAmulets());
				}
				if (Singletons.player.getKnownRings().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownRings());
				}
				if (Singletons.player.getKnownWands().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownWands());
				}
				if (Singletons.player.getKnownScrolls().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownScrolls());
				}
				if (Singletons.player.getKnownPotions().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownPotions());
				}
				if (Singletons.player.getKnownTomes().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownTomes());
				}
				if (Singletons.player.getKnownTalents().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownTalents());
				}
				if (Singletons.player.getKnownSpells().getValue() > 0L)
				{
					list.Add(Singletons.player.getKnownSpells());
				}
				if (list.Count > 0)
				{
					int index = RNG.random(list.Count);
					BitStorage bitStorage = list[index];
					long randomBit = bitStorage.getRandomBit();
					// A zero bit from getRandomBit means nothing is forgotten and nothing is
					// logged.
					if (randomBit > 0L)
					{
						Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You feel that you have forgotten something."), false);
						// The chosen store is matched by comparing it with each getter's result
						// again. Only the first match is cleared, and the method returns right
						// after.
						if (bitStorage == Singletons.player.getKnownAmulets())
						{
							Singletons.player.setAmuletKnown(randomBit, false);
							return;
						}
						if (bitStorage == Singletons.player.getKnownRings())
						{
							Singletons.player.setRingKnown(randomBit, false);
							return;
						}
						if (bitStorage == Singletons.player.getKnownWands())
						{
							Singletons.player.setWandKnown(randomBit, false);
							return;
						}
						if (bitStorage == Singletons.player.getKnownScrolls())
						{
							Singletons.player.setScrollKnown(randomBit, false);
							return;
						}
						if (bitStorage == Singletons.player.getKnownPotions())
						{
							Singletons.player.setPotionKnown(randomBit, false);
							return;
						}
						if (bitStorage == Singletons.player.getKnownTomes())
						{
							Singletons.player.setTomeKnown(randomBit, false);
							return;
						}
						if (bitStorage == Singletons.player.getKnownTalents())
						{
							Singletons.player.setTalentKnown(randomBit, false);
							return;
						}
						if (bitStorage == Singletons.player.getKnownSpells())
						{
							Singletons.player.setSpellKnown(randomBit, false);
							return;
						}
					}
				}
				else
				{
					// Reached only when every store is empty, so nothing can be forgotten.
					Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You feel dumber than a rock."), false);
				}
			}
		}
		/// <summary>
		/// A null or non-hidable tile can never be found. Traps have two exceptions when the
		/// creature knows talent 8388608L: subtype 0 is never found, and subtype 5 is not found by
		/// the player once the ARCANE_GIMMICKRY heritage is completed. The creature is only
		/// dereferenced for traps, so a null creature throws only in that case.
		/// </summary>
		public static bool canBeFound( Creature creature, Tile tile)
		{
			if (tile != null && tile.isHidable())
			{
				if (tile is Trap && creature.isTalentKnown(8388608L))
				{
					if (creature == Singletons.player && Achievements.isCompleted(Heritage.ARCANE_GIMMICKRY, false) && ((Trap)tile).getSubType() == 5)
					{
						return false;
					}
					if (((Trap)tile).getSubType() == 0)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Manual searches play a sound, reveal the searcher, and give experience on success.
		/// Automatic searches do neither. The scan covers a (2r+1) by (2r+1) square, row by row
		/// from top-left; for example, a radius of 1 checks 9 cells from (x-1, y-1) to (x+1, y+1).
		/// The first discovery finishes the action. Finding nothing returns CancelAction, even for
		/// a manual search.
		/// </summary>
		public static ActionState search( Creature creature, bool automatic = false)
		{
			if (creature != null)
			{
				if (!automatic)
				{
					SoundDefines.playSound(Sound.Search, creature, null);
					Actions.revealHiddenCreature(creature);
				}
				int x = creature.getX();
				int y = creature.getY();
				int searchRadius = creature.getSearchRadius();
				for (int i = y - searchRadius; i <= y + searchRadius; i++)
				{
					for (int j = x - searchRadius; j <= x + searchRadius; j++)
					{
						Creature creature2 = Singletons.area.getCreature(j, i);
						if (creature2 != null && creature2.isHidden() && creature2 != creature)
						{
							// A hidden creature can be found unless it both knows talent
							// 1073741824L and is friendly to the searcher. Once the heritage is
							// completed, the player's dog can never uncover the player.
							bool flag = !creature2.isTalentKnown(1073741824L) || !creature.isFriend(creature2);
							if (creature.isPlayerDog() && creature2 == Singletons.player && Achievements.isCompleted(Heritage.HAIL_THE_POOCH, false))
							{
								flag = false;
							}
							// The non-short-circuit & means the search roll happens even when flag
							// is false, so ineligible creatures still consume a roll.
							if (Dice.isSuccess(Dice.searchCheck(creature, 10)) & flag)
							{
								creature2.setHidden(false);
								if (creature == Singletons.player)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You notice something skulking in the shadows."), false);
								}
								else if (creature2 == Singletons.player)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "%s notices you skulking in the shadows.", new object[]
									{
										creature.getLocalizedName()
									}), false);
								}
								// Experience for spotting a creature needs a manual search by a
								// hostile searcher against a non-friend.
								if (!automatic && !creature.isFriend(creature2) && creature.isHostile())
								{
									creature.gainExperience(5);
								}
								SoundDefines.playSound(Sound.Identify, creature, null);
								return ActionState.FinishAction;
							}
						}
						// The tile check runs even when a hidden creature in this cell was
						// ineligible or failed its roll. Each cell can therefore take up to three
						// separate rolls.
						Tile tile = Singletons.area.getTile(j, i);
						if (tile != null && tile.isHidden())
						{
							if (Actions.canBeFound(creature, tile) && Dice.isSuccess(Dice.searchCheck(creature, 10)))
							{
								tile.setHidden(false);
								if (creature == Singletons.player)
								{
									if (automatic)
									{
										Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You notice something and find %s nearby.", new object[]
										{
											tile.getPrefixedName(false)
										}), false);
									}
									else
									{
										Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You search your surroundings and find %s.", new object[]
										{
											tile.getPrefixedName(false)
										}), false);
										// Only manual player searches that uncover a subtype 5
										// trap count toward TRAPS_FOUND.
										if (tile is Trap && ((Trap)tile).getSubType() == 5)
										{
											Statistics.inc(Statistic.TRAPS_FOUND, 1);
										}
									}
								}
								if (!automatic)
								{
									creature.gainExperience(5);
								}
								SoundDefines.playSound(Sound.Identify, creature, null);
								return ActionState.FinishAction;
							}
						}
						else if (Singletons.area.isHidden(j, i) && creature == Singletons.player && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_1) && Dice.isSuccess(Dice.searchCheck(creature, 10)))
						{
							if (automatic)
							{
								if (tile != null && tile is Door)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You notice something and find a hidden door nearby."), false);
								}
								else
								{
									Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You notice something and find a hidden passage nearby."), false);
								}
							}
							else if (tile != null && tile is Door)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You search your surroundings and find a hidden door nearby."), false);
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You search your surroundings and find a hidden passage nearby."), false);
							}
							// The frame is the wall tile plus 64 for an odd column and 128 for an
							// odd row. For example, wall tile 3 at (5, 2) gives 3 + 64 + 0 = 67.
							int num = Singletons.area.getWallTile(j, i) + j % 2 * 64 + i % 2 * 128;
							Singletons.areaAnim.explodeTerrainTile(j, i, num);
							Singletons.area.revealHiddenRoom(j, i);
							if (!automatic)
							{
								creature.gainExperience(5);
							}
							SoundDefines.playSound(Sound.Identify, creature, null);
							return ActionState.FinishAction;
						}
					}
				}
				// A manual player search that finds nothing still logs this line but returns
				// CancelAction.
				if (!automatic && creature == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs, "You search your surroundings."), false);
				}
			}
			return ActionState.CancelAction;
		}
	}
}
