/*
 * Resolves what the game world does when an item lands on a tile, a charm is used, a creature hits
 * a web trap, a trigger fires, or a shirt-colour encounter starts. Every method works through the
 * shared Singletons state (area, player, combat log, area animation) and keeps no state of its
 * own. Items are either placed in the area or silently lost to water and lava. Triggers change a
 * target tile through a bit mask. Spider webs and shirt colours spawn creatures next to the player
 * or the creature involved, and shirt colours fire only while their heritage achievement is still
 * unearned.
 */
using System;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;

namespace Rogue.Logic
{
	public static partial class Actions
	{
		/// <summary>
		/// Puts a dropped item on tile (x, y) unless the tile swallows it. A null or static item
		/// does nothing. A swim-check snare tile, or an empty chasm square whose chasm type is
		/// above zero, consumes the item: it is never added to the area, and the sound, log line
		/// and effect only appear when the player can see the spot. Every other square gets the
		/// item.
		/// </summary>
		public static void checkWaterAndAddItem(Item item, int x, int y, Creature creature = null)
		{
			if (item != null && !item.isStatic())
			{
				// Marked untradable before the outcome is known, so a swallowed item has been
				// changed as well.
				item.setTradable(false);
				Tile tile = Singletons.area.getTile(x, y);
				// Picks the plural wording: a stack of 3 gives "sink", while a single item or a
				// one-count stack gives "sinks".
				bool flag = item is Stackable && ((Stackable)item).getItemCount() > 1;
				if (tile is Snareable && ((Snareable)tile).requiresSwimCheck())
				{
					// If the spot is out of the player's sight, the item still vanishes, just
					// without any feedback.
					if (Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
					{
						SoundDefines.playSound(Sound.EnterWaterPit, Singletons.player, null);
						if (flag)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s sink in the water.", new object[] { item.getTheName(true) }), false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s sinks in the water.", new object[] { item.getTheName(true) }), false);
						}
						ParticleEffects.showPrefab(x, y, 0, PrefabColor.Health, PrefabEffect.Blast, Variation.Default, true);
						return;
					}
				}
				else if (tile == null && Singletons.area.isChasm(x, y) && (int)Singletons.area.getChasmType() > 0)
				{
					// Only reached when no tile lies on a chasm square of a non-zero chasm type;
					// any chasm type other than Lava or Water drops through both checks and also
					// loses the item silently.
					if (Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
					{
						// Lava uses the fire sound and a fire-coloured blast; water below uses the
						// same sound, text and health-coloured blast as a water snare.
						if (Singletons.area.getChasmType() == ChasmType.Lava)
						{
							SoundDefines.playSound(Sound.OnFire, Singletons.player, null);
							if (flag)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s sink in the lava.", new object[] { item.getTheName(true) }), false);
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s sinks in the lava.", new object[] { item.getTheName(true) }), false);
							}
							ParticleEffects.showPrefab(x, y, 0, PrefabColor.Fire, PrefabEffect.Blast, Variation.Default, true);
							return;
						}
						if (Singletons.area.getChasmType() == ChasmType.Water)
						{
							SoundDefines.playSound(Sound.EnterWaterPit, Singletons.player, null);
							if (flag)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s sink in the water.", new object[] { item.getTheName(true) }), false);
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s sinks in the water.", new object[] { item.getTheName(true) }), false);
							}
							ParticleEffects.showPrefab(x, y, 0, PrefabColor.Health, PrefabEffect.Blast, Variation.Default, true);
							return;
						}
					}
				}
				else
				{
					// The creature is optional; with null the item is placed without the drop
					// sound.
					if (creature != null)
					{
						SoundDefines.playSound(Sound.DropItem, creature, null);
					}
					// Repaint follows the add so the new item shows on the map at once.
					Singletons.area.addItem(item, x, y);
					Singletons.areaAnim.repaint();
				}
			}
		}

		/// <summary>
		/// Applies side effects of two specific charms by exact name match; any other charm, a
		/// non-charm item or a null creature or name is ignored.
		/// </summary>
		public static void checkCharmEffects(Creature creature, Item item)
		{
			if (creature != null && item is Charm && item.getName() != null)
			{
				if (item.getName().CompareTo("Third Leg of the Imp") == 0)
				{
					// Sends an EQUIPMENT_CHANGED event to the creature itself.
					creature.processCreatureEvent(new CreatureEvent(CreatureEvent.EQUIPMENT_CHANGED, creature, 0L));
					return;
				}
				if (item.getName().CompareTo("Creepy Stone Face") == 0)
				{
					// Only refreshes creature animations; no creature state is changed.
					Singletons.areaAnim.updateCreatureAnims();
				}
			}
		}

		/// <summary>
		/// Spawns a spider when a creature springs a web, which is a Trap with subtype 2. Illusions
		/// and striders are immune, and any other snare is ignored. The spider appears on a random
		/// adjacent square, or anywhere in the area if none is free; if both lookups fail, nothing
		/// happens.
		/// </summary>
		public static void handleSpiderWeb(Creature creature, Snareable snare)
		{
			if (creature != null && !creature.isIllusion() && !creature.isStrider() && snare != null && snare is Trap && ((Trap)snare).getSubType() == 2)
			{
				Location location = Singletons.area.getRandomAdjacentLocation(creature.getX(), creature.getY(), true);
				if (location == null)
				{
					location = Singletons.area.getRandomLocation(false, false);
				}
				if (location != null)
				{
					Creature creature2 = null;
					// 2D6 less the creature's critical failure modifier chooses the spider: 2 or
					// lower gives a Mamalob, anything higher a plain Spider. For example, a roll
					// of 5 with modifier 3 gives 2, so a Mamalob. With modifier 0 only a roll of 2
					// qualifies.
					int num = Dice.roll("2D6");
					SoundDefines.playSound(Sound.SpawnSpider, null, null);
					if (num - creature.getCriticalFailureModifier() <= 2)
					{
						creature2 = Creature.createNamedCreature("Mamalob", true);
					}
					else
					{
						creature2 = Creature.createNamedCreature("Spider", true);
					}
					if (creature2 != null)
					{
						// The spider is made an enemy of the triggering creature before it is
						// placed in the area.
						creature.addEnemy(creature2);
						Singletons.area.addCreature(creature2, location.x, location.y);
						// The arrival is only logged when the player walked into the web, not an
						// ally.
						if (creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.Encounters, "%s descends down from the ceiling.", new object[] { creature2.getPrefixedName(true) }), false);
						}
						if (creature == Singletons.player || creature.isFriend(Singletons.player))
						{
							// The Lucky Number Seven bonus counts webs triggered by the player or
							// the player's friends while the player carries that item.
							if (Singletons.player.getItemArray().contains("Lucky Number Seven", -1))
							{
								Statistics.inc(Statistic.LUCKY_SPIDERS, 1);
								// Fires on every seventh counted web (7, 14, 21, ...). Each time,
								// it makes up to three Papalob placement tries within 3 squares of
								// the triggering creature.
								if (Statistics.get(Statistic.LUCKY_SPIDERS) % 7 == 0)
								{
									int num2 = 0;
									for (int i = 0; i < 3; i++)
									{
										location = Singletons.area.getRandomLocationWithin(creature.getX(), creature.getY(), 3, true, false);
										if (location != null)
										{
											creature2 = Creature.createNamedCreature("Papalob", true);
											if (creature2 != null)
											{
												Singletons.area.addCreature(creature2, location.x, location.y);
												Singletons.combatLog.println(Localization.getString(StrCat.Encounters, "%s descends down from the ceiling.", new object[] { creature2.getPrefixedName(true) }), false);
												num2++;
											}
										}
									}
									// The event is only marked when all three tries produced a
									// placed Papalob; a failed location or creation on any try
									// skips it.
									if (num2 == 3)
									{
										Singletons.player.setCompleted(Player.GameEvent.THREE_ANGRY_POPS_MET, true);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies a trigger's bit mask to the tile at its target location. A null creature,
		/// trigger, target or tile does nothing. The mask has four groups: closed (1 set, 16 clear,
		/// 256 toggle), locked (2, 32, 512), trapped (4, 64, 1024) and hidden (8, 128, 2048). In
		/// each group, set beats clear and clear beats toggle. For example, 2081 = 1 + 32 + 2048
		/// closes, unlocks and toggles hidden.
		/// </summary>
		public static void handleTriggerActions(Creature creature, Triggerable triggerable)
		{
			if (creature != null && triggerable != null)
			{
				int triggerAction = triggerable.getTriggerAction();
				Location triggerTarget = triggerable.getTriggerTarget();
				if (triggerTarget != null)
				{
					Tile tile = Singletons.area.getTile(triggerTarget.x, triggerTarget.y);
					if (tile != null)
					{
						if ((triggerAction & 1) > 0)
						{
							tile.setClosed(true);
							// Bit 16384 is only read when the closing bit is set. It starts an
							// ambush only if the player then has no path to the upward entrance.
							if ((triggerAction & 16384) > 0)
							{
								Location entranceUp = Singletons.area.getEntranceUp();
								int x = Singletons.player.getX();
								int y = Singletons.player.getY();
								if (entranceUp != null && Singletons.area.getShortestPath(x, y, entranceUp.x, entranceUp.y, true, true, true, true) == null)
								{
									// 3+D3 gives 4 to 6 spawn tries, which stays within the
									// six-entry name array. Names are taken in order, so miners
									// always come first and the wolves only on the 5th and 6th
									// tries.
									int num = Dice.roll("3+D3");
									string[] array = new string[] { "Orc miner", "Orc miner", "Orc grunt", "Orc archer", "Dire wolf", "Dire wolf" };
									for (int i = 0; i < num; i++)
									{
										// Each try looks for a square within 6 of the player; a
										// failed lookup skips that creature without a retry.
										Location randomLocationWithin = Singletons.area.getRandomLocationWithin(x, y, 6, true, false);
										if (randomLocationWithin != null)
										{
											Creature creature2 = Creature.createNamedCreature(array[i], true);
											if (creature2 != null)
											{
												Singletons.area.addCreature(creature2, randomLocationWithin.x, randomLocationWithin.y);
												ParticleEffects.showSpellEffect(134217728L, randomLocationWithin.x, randomLocationWithin.y, false);
											}
										}
									}
									// The shout is logged once after the loop, even if no creature
									// could be placed.
									Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Orc miner says: Wrok wrok..."), false);
								}
							}
						}
						else if ((triggerAction & 16) > 0)
						{
							tile.setClosed(false);
						}
						else if ((triggerAction & 256) > 0)
						{
							tile.setClosed(!tile.isClosed());
						}
						if ((triggerAction & 2) > 0)
						{
							tile.setLocked(true);
						}
						else if ((triggerAction & 32) > 0)
						{
							tile.setLocked(false);
						}
						else if ((triggerAction & 512) > 0)
						{
							tile.setLocked(!tile.isLocked());
						}
						if ((triggerAction & 4) > 0)
						{
							tile.setTrapped(true);
						}
						else if ((triggerAction & 64) > 0)
						{
							tile.setTrapped(false);
						}
						else if ((triggerAction & 1024) > 0)
						{
							tile.setTrapped(!tile.isTrapped());
						}
						if ((triggerAction & 8) > 0)
						{
							tile.setHidden(true);
							return;
						}
						if ((triggerAction & 128) > 0)
						{
							tile.setHidden(false);
							return;
						}
						if ((triggerAction & 2048) > 0)
						{
							tile.setHidden(!tile.isHidden());
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts a one-time encounter tied to the player's shirt colour. Nothing happens if no
		/// square next to the player is free, even for Blue and White, which do not use that
		/// square. Each colour checks its heritage achievement, marks it completed before spawning,
		/// and spawns nothing again once it is set. Every spawned creature starts stunned.
		/// </summary>
		public static void handleShirtEncounter(ShirtColor shirtColor)
		{
			Location randomAdjacentLocation = Singletons.area.getRandomAdjacentLocation(Singletons.player.getX(), Singletons.player.getY(), false);
			if (randomAdjacentLocation != null)
			{
				switch (shirtColor)
				{
				case ShirtColor.Red:
					if (!Achievements.isCompleted(Heritage.HEALTHY_DIET, false))
					{
						// The achievement is recorded before creation, so a failed creation still
						// uses up the encounter.
						Achievements.setCompleted(Heritage.HEALTHY_DIET, true, true);
						Creature creature = Creature.createNamedCreature("Cave bear", true);
						if (creature != null)
						{
							creature.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
							Singletons.area.addCreature(creature, randomAdjacentLocation.x, randomAdjacentLocation.y);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Cave bear roars: Rrraaarrgghhrr!!!"), false);
							ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
						}
					}
					break;
				case ShirtColor.Green:
					if (!Achievements.isCompleted(Heritage.MIGHTY_HULK, false))
					{
						Achievements.setCompleted(Heritage.MIGHTY_HULK, true, true);
						Creature creature2 = Creature.createNamedCreature("Orc boss", true);
						if (creature2 != null)
						{
							creature2.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
							Singletons.area.addCreature(creature2, randomAdjacentLocation.x, randomAdjacentLocation.y);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Orc boss yells: Wraaagh kek Hulk!"), false);
							ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
							// Up to four random Orc subclasses are placed within 3 squares of the
							// boss and made its friends. The location variable is reused, so the
							// first adjacent square is no longer kept.
							for (int i = 0; i < 4; i++)
							{
								randomAdjacentLocation = Singletons.area.getRandomLocationWithin(creature2.getX(), creature2.getY(), 3, true, false);
								if (randomAdjacentLocation != null)
								{
									Creature creature3 = Creature.createSubClass(CreatureType.Orc, true);
									if (creature3 != null)
									{
										creature3.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
										Singletons.area.addCreature(creature3, randomAdjacentLocation.x, randomAdjacentLocation.y);
										creature2.addFriend(creature3);
										ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
									}
								}
							}
						}
					}
					break;
				case ShirtColor.Blue:
					if (!Achievements.isCompleted(Heritage.LOOSE_WEIGHT, false))
					{
						Achievements.setCompleted(Heritage.LOOSE_WEIGHT, true, true);
						// Drops a boulder on the player's own square instead of spawning a
						// creature.
						Boulder.dropBoulder(Singletons.player.getX(), Singletons.player.getY());
					}
					break;
				case ShirtColor.Orange:
					if (!Achievements.isCompleted(Heritage.THE_WANDERER, false))
					{
						Achievements.setCompleted(Heritage.THE_WANDERER, true, true);
						Creature creature4 = Creature.createNamedCreature("Knight", true);
						if (creature4 != null)
						{
							creature4.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
							Singletons.area.addCreature(creature4, randomAdjacentLocation.x, randomAdjacentLocation.y);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Knight yells: Kill the Wanderer!!!"), false);
							ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
							// Same pattern as the orc band: up to four Guards within 3 squares of
							// the Knight, each made the Knight's friend.
							for (int j = 0; j < 4; j++)
							{
								randomAdjacentLocation = Singletons.area.getRandomLocationWithin(creature4.getX(), creature4.getY(), 3, true, false);
								if (randomAdjacentLocation != null)
								{
									Creature creature5 = Creature.createNamedCreature("Guard", true);
									if (creature5 != null)
									{
										creature5.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
										Singletons.area.addCreature(creature5, randomAdjacentLocation.x, randomAdjacentLocation.y);
										creature4.addFriend(creature5);
										ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
									}
								}
							}
						}
					}
					break;
				case ShirtColor.Yellow:
					if (!Achievements.isCompleted(Heritage.THREE_TAILS, false))
					{
						Achievements.setCompleted(Heritage.THREE_TAILS, true, true);
						Creature creature6 = Creature.createNamedCreature("Drake", true);
						if (creature6 != null)
						{
							creature6.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
							Singletons.area.addCreature(creature6, randomAdjacentLocation.x, randomAdjacentLocation.y);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Drake roars: Rrraaarrgghhrr nom nom!!!"), false);
							ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
						}
					}
					break;
				case ShirtColor.Pink:
					if (!Achievements.isCompleted(Heritage.THE_PINK_ORDER, false))
					{
						Achievements.setCompleted(Heritage.THE_PINK_ORDER, true, true);
						Creature creature7 = Creature.createNamedCreature("Wizard", true);
						if (creature7 != null)
						{
							creature7.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
							// The leader and each follower get identical changes: slots 4 and 5
							// emptied, a pink shirt, a purple cloak without face cover, hostility,
							// and talent flag 65536 learned.
							creature7.setEquippedItem(4, null);
							creature7.setEquippedItem(5, null);
							creature7.setShirtColor(ShirtColor.Pink);
							creature7.setFaceCover(false);
							creature7.setCloakColor(CloakColor.Purple);
							creature7.setHostile(true);
							creature7.setTalentKnown(65536L, true);
							Singletons.area.addCreature(creature7, randomAdjacentLocation.x, randomAdjacentLocation.y);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Wizard yells: Who dares to insult the Sacred Order of the Pink?!?"), false);
							ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
							for (int k = 0; k < 4; k++)
							{
								randomAdjacentLocation = Singletons.area.getRandomLocationWithin(creature7.getX(), creature7.getY(), 3, true, false);
								if (randomAdjacentLocation != null)
								{
									Creature creature8 = Creature.createNamedCreature("Wizard", true);
									if (creature8 != null)
									{
										creature8.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
										creature8.setEquippedItem(4, null);
										creature8.setEquippedItem(5, null);
										creature8.setShirtColor(ShirtColor.Pink);
										creature8.setFaceCover(false);
										creature8.setCloakColor(CloakColor.Purple);
										creature8.setHostile(true);
										creature8.setTalentKnown(65536L, true);
										Singletons.area.addCreature(creature8, randomAdjacentLocation.x, randomAdjacentLocation.y);
										creature7.addFriend(creature8);
										ParticleEffects.showSpellEffect(134217728L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
									}
								}
							}
						}
					}
					break;
				case ShirtColor.White:
				{
					if (!Achievements.isCompleted(Heritage.BIG_BADA_BOOM, false))
					{
						Achievements.setCompleted(Heritage.BIG_BADA_BOOM, true, true);
						int x = Singletons.player.getX();
						int y = Singletons.player.getY();
						// Blast effects at the player and the eight squares at offsets (±1, ±2)
						// and (±2, ±1); these are visual effects only.
						ParticleEffects.showSpellEffect(2048L, x, y, true);
						ParticleEffects.showSpellEffect(2048L, x - 2, y - 1, true);
						ParticleEffects.showSpellEffect(2048L, x - 2, y + 1, true);
						ParticleEffects.showSpellEffect(2048L, x - 1, y - 2, true);
						ParticleEffects.showSpellEffect(2048L, x + 1, y - 2, true);
						ParticleEffects.showSpellEffect(2048L, x + 2, y - 1, true);
						ParticleEffects.showSpellEffect(2048L, x + 2, y + 1, true);
						ParticleEffects.showSpellEffect(2048L, x - 1, y + 2, true);
						ParticleEffects.showSpellEffect(2048L, x + 1, y + 2, true);
						// Walks the creature list from the end, so removing a creature does not
						// shift entries not yet visited. Dead creatures are replaced by blood.
						// Every living creature except the player is revealed and killed
						// instantly.
						for (int l = Singletons.area.getCreatureCount() - 1; l >= 0; l--)
						{
							Creature creature9 = Singletons.area.getCreature(l);
							x = creature9.getX();
							y = creature9.getY();
							if (creature9.isDead())
							{
								Singletons.area.removeCreature(creature9);
								Singletons.area.addTile(new Blood(), x, y, false);
								ParticleEffects.showBloodSplash(x, y);
							}
							else if (creature9 != Singletons.player)
							{
								Actions.revealHiddenCreature(creature9);
								creature9.killInstantly(null);
								ParticleEffects.showSpellEffect(2048L, x, y, true);
							}
						}
					}
					break;
				}
				}
			}
		}
	}
}
