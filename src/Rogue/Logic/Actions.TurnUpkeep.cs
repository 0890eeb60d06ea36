/*
 * Runs the per-turn upkeep for creatures and the current area, sharing state through Singletons
 * (area, player, combat log, animation). handleFreeActions gives one creature its passive
 * regeneration rolls, passive searches and trap spotting. handleTileEntry resolves a creature
 * arriving on a cell: snares, trigger actions, spawner notice, or lava and water chasm effects
 * through applyLavaEffects and applyWaterEffects. It calls itself again whenever it moves the
 * creature or removes the tile under it. handleEndOfTurn ticks spawner tiles, settles deaths,
 * chameleons and reanimation, applies damage auras and a mana burn, then spawns extra hostiles
 * while certain Statistics counters are nonzero.
 */
using System;
using System.Collections.Generic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Knowledge;
using Jaldalin.Utils;

namespace Rogue.Logic
{
	public static partial class Actions
	{
		/// <summary>
		/// Energy regeneration takes precedence: health regeneration is only considered when the
		/// energy condition as a whole is false. An energy-eligible creature whose roll fails gets
		/// no health roll that turn. When rested is false, each kind of regeneration also needs its
		/// second gift.
		/// </summary>
		public static void handleFreeActions(Creature creature, bool rested = true)
		{
			// A null or dead creature gets no upkeep at all, not even the searches below.
			if ((creature != null) && (!creature.isDead()))
			{
				if ((creature.getEnergy() < creature.getMaxEnergy()) && creature.hasGift(70368744177664L) && (rested || creature.hasGift(1125899906842624L)))
				{
					// cap is the lowest D6 face that succeeds: 6 gives 1 in 6 and 5 gives 2 in 6.
					// The gifts are tested strongest first, so the best one owned wins.
					int cap = 6;
					if (creature.hasGift(281474976710656L))
					{
						cap = 4;
					}
					else if (creature.hasGift(140737488355328L))
					{
						cap = 5;
					}

					// The second D6 is rolled only for cap 4 and only when the first roll misses.
					// The chance becomes 1 - 1/2 * 1/2 = 3/4, against 1/3 for cap 5 and 1/6 for
					// cap 6.
					if ((Dice.roll("D6") >= cap) || ((cap == 4) && (Dice.roll("D6") >= cap)))
					{
						creature.adjustEnergy(1);

						if (creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs,"You feel a bit more energetic."), false);
						}
					}
				}
				else if ((creature.getHealth() < creature.getMaxHealth()) && creature.hasGift(2199023255552L))
				{
					// The same gates as the energy branch: a rested creature always qualifies, and
					// an unrested one needs this extra gift.
					if (rested || creature.hasGift(35184372088832L))
					{
						// Same cap ladder and rolls as the energy branch, using this branch's own
						// gifts.
						int cap = 6;
						if (creature.hasGift(8796093022208L))
						{
							cap = 4;
						}
						else if (creature.hasGift(4398046511104L))
						{
							cap = 5;
						}

						if ((Dice.roll("D6") >= cap) || ((cap == 4) && (Dice.roll("D6") >= cap)))
						{
							// A success restores 1 to 3 health (D3), while energy gains a flat 1.
							creature.adjustHealth(Dice.roll("D3"), null);

							if (creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs,"You feel a bit more healthy."), false);
							}
						}
					}
				}

				// Gives 0 to 2 extra searches: one for the talent, and one for the ring or
				// third-leg effect. Having both sources of the effect still counts once.
				int searchCount = 0;
				if (creature.isTalentKnown(1048576L))
				{
					searchCount++;
				}
				if (creature.getEquipment().hasRingEffect(524288L,false) || creature.hasThirdLegEffect(524288L))
				{
					searchCount++;
				}

				for (int i = 0; i < searchCount; i++)
				{
					search(creature, true);
				}

				// Scans every tile in the area, not only nearby ones. Distance is measured as a
				// square around the creature, so radius 3 covers a 7x7 block.
				if (creature.hasBloodline(33554432L))
				{
					int x1 = creature.getX();
					int y1 = creature.getY();
					int radius = creature.getSearchRadius();
					int tc = Singletons.area.getTileCount();

					for (int ti = 0; ti < tc; ti++)
					{
						Tile tile = Singletons.area.getTile(ti);
						// Only hidden Trigger tiles of subtype 1 qualify. Revealed ones fail
						// isHidden, so each is found and logged once.
						if ((tile is Trigger) && tile.isHidden() && (tile.getSubType() == 1))
						{
							int dx = Math.Abs(tile.getX() - x1);
							int dy = Math.Abs(tile.getY() - y1);

							if ((dx <= radius) && (dy <= radius))
							{
								tile.setHidden(false);

								if (creature == Singletons.player)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.SearchLogs,"You notice something and find %s nearby.",tile.getPrefixedName(false)), false);
									SoundDefines.playSound(Sound.Identify, creature, null);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Order matters: entry sound, snare, trigger, spawner, then the no-tile chasm branch. A
		/// breaking trigger returns early and skips the later steps for this call. The method
		/// recurses after a teleport or a dodge onto another cell. It also recurses onto the same
		/// cell after its tile is removed, so the chasm branch then runs.
		/// </summary>
		public static void handleTileEntry(Creature creature, int x, int y)
		{
			Tile tile = Singletons.area.getTile(x,y);
			if (tile != null)
			{
				// The distance is measured from the player, not from the entering creature. The
				// sound plays only when the cell is within 8 tiles of the player on both axes.
				int dx = Math.Abs(x - Singletons.player.getX());
				int dy = Math.Abs(y - Singletons.player.getY());
				
				if ((dx <= 8) && (dy <= 8))
				{
					SoundDefines.playEntrySound(tile, creature);
				}

				if (canSnare(tile, creature))
				{
					Snareable snare = (Snareable)tile;

					// The creature is revealed whenever the snare can catch it, even if canBeFound
					// then fails and the snare stays hidden.
					revealHiddenCreature(creature);
					if (canBeFound(creature, tile))
					{
						tile.setHidden(false);

						// A swim-check snare strips effect 60 and, by the condition below, never
						// deals its snare damage.
						if (snare.requiresSwimCheck())
						{
							Effects effects = creature.getEffects();
							Effect effect = effects.findEffect(60);
							if (effect != null)
							{
								if (creature == Singletons.player)
								{
									Singletons.combatLog.println(Effects.getRemoveString(creature,60), false);
								}
								effects.removeEffect(effect);
							}
						}

						if ((snare.getSnareDamage() != null) && (!snare.requiresSwimCheck()))
						{
							Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, snare.getSnareDamage(), false));

							// The teleport is checked after the damage is applied.
							if (snare.getSnareDamage().teleports())
							{
								// getRandomLocation may fail and return null. The creature then
								// stays put, and only the player is told.
								Location attemptedLocation = Singletons.area.getRandomLocation(false, false);
								if (attemptedLocation != null)
								{
									if (creature == Singletons.player)
									{
										Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs,"You feel that you have been dislocated."), false);
									}
									creature.setLocation(attemptedLocation.x,attemptedLocation.y);
									// Entering the new cell runs its own tile effects, which may
									// chain into further snares or teleports.
									handleTileEntry(creature,attemptedLocation.x,attemptedLocation.y);
								}
								else if (creature == Singletons.player)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs,"You feel that the universe just farted."), false);
								}
							}
						}

						// Checked after all snare effects, so the cause of death names this snare
						// even when the damage came through a teleport chain.
						if (creature.isDead() && (creature == Singletons.player))
						{
							Singletons.player.setCauseOfDeath(snare.onMoveOutCauseOfDeath());
						}
					}
				}

				// Levitated and strider creatures ignore triggers entirely. For anyone else the
				// tile and the creature are revealed even if the trigger is already spent.
				if ((tile is Triggerable) && !creature.isLevitated() && !creature.isStrider())
				{
					tile.setHidden(false);
					revealHiddenCreature(creature);
					Triggerable thisTrigger = (Triggerable)tile;
					int triggerAction = thisTrigger.getTriggerAction();

					// Bit 8192 marks a tile that can break. It breaks on 2D6 <= diff plus the
					// critical-failure modifier. In a lava-chasm area with modifier 0, diff is 1
					// and the roll can never succeed. Elsewhere diff is 2, a 1/36 chance; with a
					// modifier of 2 that becomes 2D6 <= 4, or 6/36.
					if ((triggerAction & 8192) > 0)
					{
						int diff = (Singletons.area.getChasmType() == ChasmType.Lava) ? 1 : 2;
						if (Dice.roll("2D6") <= (diff + creature.getCriticalFailureModifier()))
						{
							// The tile is removed along with any items and corpses on the cell.
							// The tile object is still held, so its image can feed the explosion
							// animation.
							Singletons.area.removeTile(tile);
							Singletons.area.removeAllItems(x,y);
							Singletons.area.removeAllDeadCreatures(x,y);
							SoundDefines.playSound(Sound.BreakWood, creature, null);
							Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());

							// A step aside needs a mobile creature, a passed reflex check against
							// 7, and a free adjacent cell. If any of these fails, the creature
							// falls.
							int diff2 = Dice.reflexCheck(creature, 7);
							Location attemptedLocation = Singletons.area.getRandomAdjacentLocation(x,y,false);
							if (!creature.isImmobile() && Dice.isSuccess(diff2) && (attemptedLocation != null))
							{
								if (creature == Singletons.player)
								{
									Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs,"The bridge breaks under your weight but you step aside before falling in a chasm."), false);
									Statistics.inc(Statistic.REFLEX_SAVES,1);
									Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts,"Reflex Save"), ColorDefines.ORANGE, x, y, 1000);
								}
								creature.setLocation(attemptedLocation.x,attemptedLocation.y);
								handleTileEntry(creature,attemptedLocation.x,attemptedLocation.y);
							}
							else
							{
								if (creature == Singletons.player)
								{
									if (Singletons.area.isChasm(x, y) && (Singletons.area.getChasmType() == ChasmType.Lava))
									{
										Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs,"%s breaks under your weight and you fall down in a lava chasm.",tile.getTheName(true)), false);
									}
									else if (Singletons.area.isChasm(x, y) && (Singletons.area.getChasmType() == ChasmType.Water))
									{
										Singletons.combatLog.println(Localization.getString(StrCat.MoveLogs,"%s breaks under your weight and you fall down in a water chasm.",tile.getTheName(true)), false);
									}
								}

								// Re-entering the same cell, now without a tile, lands in the
								// no-tile branch. There isSwimming decides whether lava or water
								// effects apply.
								handleTileEntry(creature,x,y);
							}
	
							// Returning here skips the trigger actions, the spawner notice and the
							// final non-player repaint.
							return;
						}
					}

					// A tile with isTriggerable false fires on every entry. A triggerable tile
					// fires only until it is marked triggered below.
					if (!tile.isTriggerable() || !tile.isTriggered())
					{
						if ((triggerAction & 65536) > 0)
						{
							// The boulder and alarm bits are tested independently, so one tile can
							// do both before handleTriggerActions handles the rest.
							Boulder.dropBoulder(x,y);
						}

						if ((triggerAction & 524288) > 0)
						{
							Trigger.handleAlarmTrigger(creature);
						}

						handleTriggerActions(creature,thisTrigger);
						tile.setTriggered(true);
					}
				}

				// Spawner tiles hear about every entry that reaches this point, whether or not a
				// snare or trigger fired.
				if (tile is Spawnable)
				{
					((Spawnable)tile).handleTileEntry();
				}
			}
			else if (isSwimming(creature))
			{
				// Entering lava resets the player's LAVA_BATHS_TAKEN to 0. handleEndOfTurn then
				// adds 1 for each turn the player is still swimming in lava.
				if (Singletons.area.getChasmType() == ChasmType.Lava)
				{
					if (creature == Singletons.player)
					{
						Statistics.set(Statistic.LAVA_BATHS_TAKEN,0);
					}
					applyLavaEffects(creature);
				}
				else if (Singletons.area.getChasmType() == ChasmType.Water)
				{
					SoundDefines.playSound(Sound.EnterWaterPit, creature, null);
					applyWaterEffects(creature);
				}
			}

			// The repaint here is only requested when a non-player creature entered the cell.
			if (creature != Singletons.player)
			{
				Singletons.areaAnim.repaint();
			}
		}

		/// <summary>
		/// A creature with a fire aura takes nothing here. The number of dice grows with level:
		/// (level + 1) / 7 in integer division, and a zero quotient leaves the string empty so "D6"
		/// rolls one die. Level 5 gives 6/7 = 0, one die; level 6 gives 7/7 = 1, so "2D6"; level 13
		/// gives 2, so "3D6".
		/// </summary>
		public static void applyLavaEffects(Creature creature)
		{
			if (!creature.hasFireAura())
			{
				SoundDefines.playSound(Sound.OnFire, creature, null);

				string dice = "";
				if (((creature.getLevel() + 1) / 7) > 0)
				{
					dice = Convert.ToString((creature.getLevel() + 1) / 7 + 1);
				}

				// Level 6 rolling 7 gives 13. Vulnerability doubles that to 26 before resistance,
				// and fire resistance 5 leaves 21.
				int dam = creature.getLevel() + Dice.roll(dice+"D6");
				if (creature.isVulnerableToFire())
				{
					dam *= 2;
				}
				dam -= creature.getModifiedFireResistance(false);

				if (dam > 0)
				{
					creature.adjustHealth(-dam, null);
					if (creature.isDead() && (creature == Singletons.player))
					{
						Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,Localization.COD_LAVA_CHASM,Localization.getPronounString(Pronoun.He)));
					}

					// Effect 60 is added only when damage got through and the creature survived
					// and isn't fire-immune, with 3 + D3 (4 to 6) as its second argument.
					if (!creature.isDead() && !creature.isImmuneToFire())
					{
						creature.getEffects().addStatusEffect(60, 3 + Dice.roll("D3"), 5, null, false);
					}
				}
			}
		}

		/// <summary>
		/// Strips effect 60, then rolls for a lurker spawn at the creature's cell. A spawn happens
		/// when 2D6 minus the critical-failure modifier is at most diff. Without a modifier, diff 2
		/// is 1/36, diff 4 (Illusions) is 6/36, and diff 1 can never succeed.
		/// </summary>
		public static void applyWaterEffects(Creature creature)
		{
			Effects effects = creature.getEffects();
			Effect burning = effects.findEffect(60);
			if (burning != null)
			{
				if (creature == Singletons.player)
				{
					Singletons.combatLog.println(Effects.getRemoveString(creature,60), false);
				}
				effects.removeEffect(burning);
			}

			List<Creature> creatures = Singletons.area.getCreaturesWithin(creature.getX(), creature.getY(), 1, false, false);

			int diff = (creature is Illusion) ? 4 : 2;
			// The special case needs exactly eight creatures returned, every one a Monster that is
			// a dweller or a lurker. One mismatch clears good; the loop still checks the rest.
			if ((creatures != null) && (creatures.Count == 8))
			{
				bool good = true;

				for (int i = 0; i < 8; i++)
				{
					Creature other = creatures[i];
					if (!(other is Monster) || (!other.isInstanceOf("dweller") && !other.isInstanceOf("lurker")))
					{
						good = false;
					}
				}

				// Only for the player and only while the challenge is open. The statistic is set
				// and diff drops to 1, so without a modifier no lurker spawns that time.
				if (good && (creature == Singletons.player) && !Achievements.isCompleted(Challenge.FEELING_SLIMY))
				{
					Statistics.set(Statistic.TENTACLES_HUGGED,8);
					diff = 1;
				}
			}

			// Beasts that are dogs never trigger a lurker spawn.
			if (!(creature is Beast) || !creature.isInstanceOf("dog"))
			{
				if (Dice.roll("2D6") - creature.getCriticalFailureModifier() <= diff)
				{
					Monster.spawnLurker(creature.getX(),creature.getY());
				}
			}
		}

		/// <summary>
		/// Runs in a fixed order: spawner tiles, then each creature's death, chameleon, reanimation
		/// and aura handling, one repaint, the lava counter, and finally the saint and troll
		/// spawns.
		/// </summary>
		public static void handleEndOfTurn()
		{
			int tc = Singletons.area.getTileCount();
			for (int ti = 0; ti < tc; ti++)
			{
				Tile tile = Singletons.area.getTile(ti);
				if (tile is Spawnable)
				{
					((Spawnable)tile).handleEndOfTurn();
				}
			}

			bool redraw = false;
			// The creature count is re-read on each pass, so changes to the list during the loop
			// change where it stops.
			for (int i = 0; i < Singletons.area.getCreatureCount(); i++)
			{
				Creature creature = Singletons.area.getCreature(i);

				// The three cases are exclusive: an undeadened corpse goes to die, a live
				// chameleon turns hidden, and a dead zombie may try to rise.
				if (creature.isDead() && !creature.isDeadened())
				{
					die(creature);
				}
				else if (creature.isChameleon() && !creature.isDead())
				{
					creature.setChameleon(false);
					creature.setHidden(true);
				}
				else if (creature.isDead() && creature.isZombie() && (Singletons.area.getCreature(creature.getX(), creature.getY()) == null))
				{
					// A zombie whose cell has no creature from getCreature gains 1 health per turn
					// until isDead turns false. It then rises with another half of its max health
					// and effect 67.
					creature.adjustHealth(1, null);
					if (!creature.isDead())
					{
						creature.setDeadened(false);
						creature.adjustHealth(creature.getMaxHealth()/2, null);
						creature.getEffects().addStatusEffect(67, 1, 0, null, false);
						SoundDefines.playSound(Sound.SpawnUndead, null, null);

						if (AI.canSee(Singletons.player, creature, false))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s is reanimated and it stands up.",creature.getLocalizedName()), false);
						}
					}
				}

				// A creature with a damage aura never reaches the mana-burn branch below, even if
				// it is that daemon.
				if (!creature.isDead() && creature.hasDamageAura())
				{
					int radius = creature.getDamageAuraRadius();
					int x1 = creature.getX();
					int y1 = creature.getY();

					// The dice are rolled once per aura owner and shared by every target. Each
					// target and aura type starts again from that roll, so doubling, the 1.5
					// factor and resistance subtraction apply to one target only.
					List<Creature> creatures = Singletons.area.getCreaturesWithin(x1, y1, radius, true, false);
					// Visibility is judged for the aura owner, not for each target, and gates the
					// particle effects for all of them.
					bool cansee = AI.canSee(Singletons.player, creature, false);

					// Counts poison-aura targets this owner heals while they are below full
					// health. The fourth one completes the challenge.
					int redLeavesCount = 0;
					if ((creatures != null) && (creatures.Count > 0))
					{
						// A negative stamina modifier is floored at 0. A D3 of 2 with stamina 3
						// rolls 5, and an adjacent target of a radius-2 aura takes (int)7.5 = 7.
						int sbonus = creature.getStaminaModifier(false);
						if (sbonus < 0)
						{
							sbonus = 0;
						}

						int rolled = Dice.roll("D3") + sbonus;
						for (int i2 = 0; i2 < creatures.Count; i2++)
						{
							Creature creature2 = creatures[i2];
							if (!creature2.isDead())
							{
								int dx = Math.Abs(creature2.getX() - x1);
								int dy = Math.Abs(creature2.getY() - y1);

								int hit = rolled;
								// Only radius-2 auras hit adjacent targets harder: 4 becomes 6.
								if ((radius == 2) && (dx <= 1) && (dy <= 1))
								{
									hit = (int)(hit*1.5);
								}
								int raw = hit;

								if (creature.hasFireAura())
								{
									bool eff = true;
									// A target with the same aura is healed by the amount instead
									// of harmed. eff is cleared when it was already at full
									// health, so no particle shows.
									if (creature2.hasFireAura())
									{
										if (creature2.getHealth() == creature2.getMaxHealth())
										{
											eff = false;
										}

										creature2.adjustHealth(raw, creature.getID());
									}
									else
									{
										if (creature2.isVulnerableToFire())
										{
											raw *= 2;
										}
										// Vulnerability doubles first, then the average of the two
										// resistance values is taken in integer division. For 5
										// doubled to 10, with resistances 4 and 3, (7)/2 = 3
										// leaves 7.
										raw -= (creature2.getModifiedResistance(creature, Resistance.Type.Fire, false) + creature2.getModifiedResistance(creature, Resistance.Type.Fire, true))/2;
										if (raw > 0)
										{
											creature2.adjustHealth(-raw, creature.getID());
											if (creature2.isDead())
											{
												redraw = true;
											}
											// When the player owns the aura, every damaged target
											// except the player's dog turns hostile to the player.
											if ((creature == Singletons.player) && !creature2.isPlayerDog())
											{
												creature2.addEnemy(creature);
											}

											if (creature2 == Singletons.player)
											{
												Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's flaming aura hits you.",creature.getLocalizedName()), false);
												if (creature2.isDead())
												{
													Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,Localization.COD_FIRE_AURA,Localization.getPronounString(Pronoun.He), creature.getPrefixedName(false)));
												}
											}

											if (!creature2.isDead() && creature2.isVulnerableToFire() && !creature2.isImmuneToFire())
											{
												creature2.getEffects().addStatusEffect(60, Dice.roll("D6") + radius - 1, radius - 1, creature.getID(), false);
											}
										}
										else if (creature2 == Singletons.player)
										{
											Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's flaming aura hits you but all damage is resisted.",creature.getLocalizedName()), false);
										}
									}

									// eff stays true when all damage is resisted, so the particle
									// still shows for a fully resisted hit.
									if (cansee && eff)
									{
										ParticleEffects.showSpellEffect(8192L, creature2.getX(), creature2.getY(), false);
									}
								}

								if (creature.hasFrostAura())
								{
									raw = hit;
									bool eff = true;
									if (creature2.hasFrostAura())
									{
										if (creature2.getHealth() == creature2.getMaxHealth())
										{
											eff = false;
										}

										creature2.adjustHealth(raw, creature.getID());
									}
									else
									{
										if (creature2.isVulnerableToFrost())
										{
											raw *= 2;
										}
										raw -= (creature2.getModifiedResistance(creature, Resistance.Type.Frost, false) + creature2.getModifiedResistance(creature, Resistance.Type.Frost, true))/2;
										if (raw > 0)
										{
											creature2.adjustHealth(-raw, creature.getID());
											if (creature2.isDead())
											{
												redraw = true;
											}
											if ((creature == Singletons.player) && !creature2.isPlayerDog())
											{
												creature2.addEnemy(creature);
											}

											if (creature2 == Singletons.player)
											{
												Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's frozen aura hits you.",creature.getLocalizedName()), false);
												if (creature2.isDead())
												{
													Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,Localization.COD_FROST_AURA,Localization.getPronounString(Pronoun.He), creature.getPrefixedName(false)));
												}
											}

											if (!creature2.isDead() && creature2.isVulnerableToFrost() && !creature2.isImmuneToFrost())
											{
												// Frost mirrors fire, using effect 48 in place of
												// 60.
												creature2.getEffects().addStatusEffect(48, Dice.roll("D6") + radius - 1, radius - 1, creature.getID(), false);
											}
										}
										else if (creature2 == Singletons.player)
										{
											Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's frozen aura hits you but all damage is resisted.",creature.getLocalizedName()), false);
										}
									}

									if (cansee && eff)
									{
										ParticleEffects.showSpellEffect(16384L, creature2.getX(), creature2.getY(), false);
									}
								}

								if (creature.hasShockAura())
								{
									raw = hit;
									bool eff = true;
									if (creature2.hasShockAura())
									{
										if (creature2.getHealth() == creature2.getMaxHealth())
										{
											eff = false;
										}

										creature2.adjustHealth(raw, creature.getID());
									}
									else
									{
										if (creature2.isVulnerableToShock())
										{
											raw *= 2;
										}
										raw -= (creature2.getModifiedResistance(creature, Resistance.Type.Shock, false) + creature2.getModifiedResistance(creature, Resistance.Type.Shock, true))/2;
										if (raw > 0)
										{
											creature2.adjustHealth(-raw, creature.getID());
											if (creature2.isDead())
											{
												redraw = true;
											}
											if ((creature == Singletons.player) && !creature2.isPlayerDog())
											{
												creature2.addEnemy(creature);
											}

											if (creature2 == Singletons.player)
											{
												Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's electric aura hits you.",creature.getLocalizedName()), false);
												if (creature2.isDead())
												{
													Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,Localization.COD_SHOCK_AURA,Localization.getPronounString(Pronoun.He), creature.getPrefixedName(false)));
												}
											}

											if (!creature2.isDead() && creature2.isVulnerableToShock() && !creature2.isImmuneToShock())
											{
												// Shock uses fixed values from the radius instead of
												// a roll: radius 3 gives 3 and 3/2 = 1.
												creature2.getEffects().addStatusEffect(64, radius, radius/2, creature.getID(), false);
											}
										}
										else if (creature2 == Singletons.player)
										{
											Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's electric aura hits you but all damage is resisted.",creature.getLocalizedName()), false);
										}
									}

									if (cansee && eff)
									{
										ParticleEffects.showSpellEffect(2048L, creature2.getX(), creature2.getY(), false);
									}
								}

								if (creature.hasPoisonAura())
								{
									raw = hit;
									bool eff = true;
									if (creature2.hasPoisonAura())
									{
										// Unlike the other aura types, a healed poison-aura target
										// also counts toward the challenge.
										if (creature2.getHealth() < creature2.getMaxHealth())
										{
											if ((++redLeavesCount) >= 4)
											{
												Achievements.setCompleted(Challenge.GREENHOUSE_EFFECT, true, true);
											}
										}
										else
										{
											eff = false;
										}

										creature2.adjustHealth(raw, creature.getID());
									}
									else
									{
										if (creature2.isVulnerableToPoison())
										{
											raw *= 2;
										}
										raw -= (creature2.getModifiedResistance(creature, Resistance.Type.Poison, false) + creature2.getModifiedResistance(creature, Resistance.Type.Poison, true))/2;
										if (raw > 0)
										{
											creature2.adjustHealth(-raw, creature.getID());
											if (creature2.isDead())
											{
												redraw = true;
											}
											if ((creature == Singletons.player) && !creature2.isPlayerDog())
											{
												creature2.addEnemy(creature);
											}

											if (creature2 == Singletons.player)
											{
												Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's venomous aura hits you.",creature.getLocalizedName()), false);
												if (creature2.isDead())
												{
													Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,Localization.COD_POISON_AURA,Localization.getPronounString(Pronoun.He), creature.getPrefixedName(false)));
												}
											}

											if (!creature2.isDead() && creature2.isVulnerableToPoison() && !creature2.isImmuneToPoison())
											{
												int poisonID = 24 + RNG.random(Poisons.ENTRIES);
												// The added poison's amount is ten times D6 + radius
												// - 1: a D6 of 4 with radius 2 gives 50.
												creature2.getEffects().addPoisonEffect(poisonID, (Dice.roll("D6") + radius - 1) * 10, radius - 1, creature.getID(), false);
											}
										}
										else if (creature2 == Singletons.player)
										{
											Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's venomous aura hits you but all damage is resisted.",creature.getLocalizedName()), false);
										}
									}

									if (cansee && eff)
									{
										ParticleEffects.showSpellEffect(268435456L, creature2.getX(), creature2.getY(), false);
									}
								}

								if (creature.hasDiseaseAura())
								{
									raw = hit;
									bool eff = true;
									if (creature2.hasDiseaseAura())
									{
										if (creature2.getHealth() == creature2.getMaxHealth())
										{
											eff = false;
										}

										creature2.adjustHealth(raw, creature.getID());
									}
									else
									{
										if (creature2.isVulnerableToDisease())
										{
											raw *= 2;
										}
										raw -= (creature2.getModifiedResistance(creature, Resistance.Type.Disease, false) + creature2.getModifiedResistance(creature, Resistance.Type.Disease, true))/2;
										if (raw > 0)
										{
											creature2.adjustHealth(-raw, creature.getID());
											if (creature2.isDead())
											{
												redraw = true;
											}
											if ((creature == Singletons.player) && !creature2.isPlayerDog())
											{
												creature2.addEnemy(creature);
											}

											if (creature2 == Singletons.player)
											{
												Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's virulent aura hits you.",creature.getLocalizedName()), false);
												if (creature2.isDead())
												{
													Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,Localization.COD_DISEASE_AURA,Localization.getPronounString(Pronoun.He), creature.getPrefixedName(false)));
												}
											}

											if (!creature2.isDead() && creature2.isVulnerableToDisease() && !creature2.isImmuneToDisease())
											{
												int diseaseID = 35 + RNG.random(Diseases.ENTRIES);
												// Disease follows the poison pattern, with IDs based
												// at 35 and the same tenfold amount.
												creature2.getEffects().addDiseaseEffect(diseaseID, (Dice.roll("D6") + radius - 1) * 10, radius - 1, creature.getID(), false);
											}
										}
										else if (creature2 == Singletons.player)
										{
											Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,"%s's virulent aura hits you but all damage is resisted.",creature.getLocalizedName()), false);
										}
									}

									if (cansee && eff)
									{
										ParticleEffects.showSpellEffect(536870912L, creature2.getX(), creature2.getY(), false);
									}
								}
							}
						}
					}
				}
				else if (!creature.isDead() && (creature is Daemon) && creature.isInstanceOf("balthar"))
				{
					// Drains each enemy in line of sight and heals the daemon by the same amount.
					List<Creature> lineOfCreatures = Singletons.area.getCreaturesWithinLineOfSight(creature, false);
					if (lineOfCreatures != null)
					{
						for (int i3 = 0; i3 < lineOfCreatures.Count; i3++)
						{
							Creature lineCreature = lineOfCreatures[i3];
							if ((lineCreature != creature) && lineCreature.isEnemy(creature))
							{
								// The number of dice is the target's energy clamped to 1..9:
								// energy 12 gives 9, energy 0 or less gives 1. The die size
								// follows the player's level rather than the target's, so energy 4
								// with the player at level 12 rolls "4D6".
								int adice = (lineCreature.getEnergy() > 9) ? 9 : (lineCreature.getEnergy() > 0) ? lineCreature.getEnergy() : 1;
								string ddice = (Singletons.player.getLevel() > 10) ? "D6" : "D3";
								int spelldamage = Dice.roll(Convert.ToString(adice) + ddice);

								// Vulnerability doubles the damage before resistance. The game
								// event is recorded only for a player who isn't vulnerable,
								// whether or not damage then gets through.
								if (lineCreature.isVulnerableToMagical())
								{
									spelldamage *= 2;
								}
								else if (lineCreature == Singletons.player)
								{
									Singletons.player.setCompleted(Player.GameEvent.ANXIETY_FAILED,true);
								}

								spelldamage	-= lineCreature.getModifiedMagicalResistance(false);
								if (spelldamage > 0)
								{
									lineCreature.adjustHealth(-spelldamage, creature.getID());
									creature.adjustHealth(spelldamage, creature.getID());
									if (lineCreature.isDead())
									{
										redraw = true;
									}

									if (lineCreature == Singletons.player)
									{
										Singletons.combatLog.println("$1" + Localization.getString(StrCat.ActionLogs,"%s's mana burn hits you.",creature.getLocalizedName()), false);
										if (lineCreature.isDead())
										{
											Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath,Localization.COD_MANA_BURN,Localization.getPronounString(Pronoun.He), creature.getLocalizedName()));
										}
									}

									if (AI.canSee(Singletons.player, lineCreature, false))
									{
										ParticleEffects.showSpellEffect(549755813888L, lineCreature.getX(), lineCreature.getY(), false);
									}
								}
							}
						}
					}
				}
			}

			// One repaint covers every aura or mana-burn death this turn.
			if (redraw)
			{
				Singletons.areaAnim.repaint();
			}

			// The counter reset on lava entry makes this a run length of consecutive lava turns.
			if ((Singletons.area.getChasmType() == ChasmType.Lava) && isSwimming(Singletons.player))
			{
				Statistics.inc(Statistic.LAVA_BATHS_TAKEN,1);
			}

			// Once the counter is nonzero, at most one saint spawns per turn. That needs fewer
			// than 32 non-friend creatures, fewer than 66 saints killed, and a free cell within 2
			// of the up entrance.
			int saintsSpawned = Statistics.get(Statistic.SAINTS_SPAWNED);
			if (saintsSpawned > 0)
			{
				int saintsKilled = Statistics.get(Statistic.SAINTS_KILLED);
				if (((Singletons.area.getCreatureCount() - Singletons.player.getFriendCount()) < 32) && (saintsKilled < 2*33))
				{
					Location lastEntrance = Singletons.area.getEntranceUp();
					if (lastEntrance != null)
					{
						Location saintLocation = Singletons.area.getRandomLocationWithin(lastEntrance.x, lastEntrance.y, 2, true, false);
						if ((saintLocation != null) && (Singletons.area.getCreature(saintLocation.x, saintLocation.y) == null))
						{
							Creature saint = null;
							// The count before incrementing picks the kind: 10 or 20 gives an
							// Infernal, 11 gives a Daemon.
							if ((saintsSpawned % 10) == 0)
							{
								saint = Creature.createNamedCreature("Infernal", true);
							}
							else
							{
								saint = Creature.createNamedCreature("Daemon", true);
							}

							if (saint != null)
							{
								// Spawned saints are summoned, have static items and are hostile
								// to the player.
								saint.setSummoned(true);
								saint.setAllItemsStatic();
								saint.addEnemy(Singletons.player);

								Singletons.area.addCreature(saint, saintLocation.x,saintLocation.y);
								ParticleEffects.showSpellEffect(134217728L, saintLocation.x, saintLocation.y, false);
								Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters,"%s yells: I'm only level 17 and I can prove it!",saint.getLocalizedName()), false);
								Statistics.inc(Statistic.SAINTS_SPAWNED,1);
								Singletons.areaAnim.repaint();
							}
						}
					}
				}
			}

			// Like the saints, but at most one troll spawns near the player, with fewer than 16
			// non-friend creatures and fewer than 24 trolls killed.
			if (Statistics.get(Statistic.TROLLS_SPAWNED) > 0)
			{
				int trollsKilled = Statistics.get(Statistic.TROLLS_KILLED);
				if (((Singletons.area.getCreatureCount() - Singletons.player.getFriendCount()) < 16) && (trollsKilled < 24))
				{
					Location trollLocation = Singletons.area.getRandomLocationWithin(Singletons.player.getX(), Singletons.player.getY(), 3, true, false);
					if ((trollLocation != null) && (Singletons.area.getCreature(trollLocation.x, trollLocation.y) == null))
					{
						Creature troll = Creature.createNamedCreature("Troll", true);
						if (troll != null)
						{
							troll.setSummoned(true);
							troll.setAllItemsStatic();
							troll.addEnemy(Singletons.player);

							Singletons.area.addCreature(troll, trollLocation.x, trollLocation.y);
							ParticleEffects.showSpellEffect(134217728L, trollLocation.x, trollLocation.y, false);
							Singletons.combatLog.println(Localization.getString(StrCat.Encounters,"The remains of the third leg wiggle all over and inside you."), false);
							int turns = Dice.roll("D2");
							// The player gets only the first of this chain of effects that they
							// aren't immune to. Effects 50 and 65 are then added on their own, all
							// for D2 turns.
							if (!Singletons.player.isImmuneToBlind())
							{
								Singletons.player.getEffects().addStatusEffect(46, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToConfusion())
							{
								Singletons.player.getEffects().addStatusEffect(49, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToPolymorph())
							{
								Singletons.player.getEffects().addStatusEffect(62, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToFear())
							{
								Singletons.player.getEffects().addStatusEffect(44, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToCharm())
							{
								Singletons.player.getEffects().addStatusEffect(47, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToFrost())
							{
								Singletons.player.getEffects().addStatusEffect(48, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToShock())
							{
								Singletons.player.getEffects().addStatusEffect(64, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToParalysis())
							{
								Singletons.player.getEffects().addStatusEffect(61, turns, 5, null, false);
							}
							else if (!Singletons.player.isImmuneToStun())
							{
								Singletons.player.getEffects().addStatusEffect(67, turns, 5, null, false);
							}
							if (!Singletons.player.isImmuneToDeafen())
							{
								Singletons.player.getEffects().addStatusEffect(50, turns, 5, null, false);
							}
							if (!Singletons.player.isImmuneToSilence())
							{
								Singletons.player.getEffects().addStatusEffect(65, turns, 5, null, false);
							}

							// The counter advances only when a troll was actually created and
							// placed.
							Statistics.inc(Statistic.TROLLS_SPAWNED,1);
							Singletons.areaAnim.repaint();
						}
					}
				}
			}
		}
	}
}
