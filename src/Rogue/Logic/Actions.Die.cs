/*
 * Carries out a creature's death and everything that follows from it, working on shared state in
 * Singletons: the current area, the player, the combat log and the area animation. A null or
 * already-deadened creature is ignored. Otherwise the method first breaks familiar-ring bonds and
 * passes the creature's enemies on to its friends. It then picks one way to dispose of the body:
 * illusion, summoned creature, the "Immortal" undead, or the general path, which handles
 * detonation, sinking and loot drops. For non-player creatures it then matches the name against a
 * chain of bosses to set game events and achievements, updates kill-count statistics, and finally
 * handles the loot hoarder drop when BLOODLINES is on.
 */
using System;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic
{
	public static partial class Actions
	{
		/// <summary>
		/// The method returns nothing; all of its results land on shared game state. Some branches
		/// (Dreadlord Nabon, Shaydana's first death) clear the deadened mark and restore health.
		/// Callers therefore cannot assume the creature is gone or dead when this returns.
		/// </summary>
		public static void die(Creature creature)
		{
			// The deadened mark acts as the guard against handling the same death twice. Only the
			// general path and a few boss branches below change that mark. Illusions, summons and
			// bodies that sink in water or a chasm are removed from the area without being marked
			// here.
			if (creature == null || creature.isDeadened())
			{
				return;
			}
			revealHiddenCreature(creature);
			// Ring checks run on the dying creature for both slots 7 and 8, with null as the last
			// argument. Further down, the log text calls slot 7 the main hand and slot 8 the
			// offhand.
			Rings.checkRingOfFamiliar(creature, creature.getEquippedItem(7), null);
			Rings.checkRingOfFamiliar(creature, creature.getEquippedItem(8), null);
			// When a familiar dies, its owner loses any ring in slot 7 or 8 that meets two
			// conditions: effect bit 256 is set, and the ring's stored owner equals this
			// familiar's ID. Such a ring is removed and a spell effect plays on the owner's tile.
			// A ring bound to another familiar, or with no owner set, stays equipped.
			if (creature is Familiar)
			{
				string owner = ((Familiar)creature).getOwner();
				// The owner is kept as a string and resolved in the current area. If that lookup
				// finds no creature, both owner rings are left untouched.
				Creature ownerCreature = Singletons.area.getCreature(owner);
				if (ownerCreature != null)
				{
					if (ownerCreature.getEquippedItem(7) != null)
					{
						// The cast assumes that any item equipped in this slot is a Ring.
						Ring ring = (Ring)ownerCreature.getEquippedItem(7);
						if (ring != null && (ring.getEffect() & 256L) > 0L && ring.getOwner() != null && creature.getID().CompareTo(ring.getOwner()) == 0)
						{
							ownerCreature.removeItem(ring);
							ParticleEffects.showSpellEffect(4L, ownerCreature.getX(), ownerCreature.getY(), false);
							if (ownerCreature == Singletons.player)
							{
								// Only the player is told about the destroyed ring; for any other
								// owner the ring is removed silently.
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s worn on your main hand is destroyed.", new object[] { ring.getTheName(true) }), false);
							}
						}
					}
					if (ownerCreature.getEquippedItem(8) != null)
					{
						Ring offhandRing = (Ring)ownerCreature.getEquippedItem(8);
						if (offhandRing != null && (offhandRing.getEffect() & 256L) > 0L && offhandRing.getOwner() != null && creature.getID().CompareTo(offhandRing.getOwner()) == 0)
						{
							ownerCreature.removeItem(offhandRing);
							ParticleEffects.showSpellEffect(4L, ownerCreature.getX(), ownerCreature.getY(), false);
							if (ownerCreature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s worn on your offhand is destroyed.", new object[] { offhandRing.getTheName(true) }), false);
							}
						}
					}
				}
			}
			// The position is saved before any removal. Most of the effects, tiles, drops and
			// spawns below use these saved coordinates rather than asking the creature again.
			int x = creature.getX();
			int y = creature.getY();
			// The handoff runs before the lists are cleared, because clearing first would leave
			// nothing to copy. Each friend inherits this creature's enemies, so its allies keep
			// fighting whoever it was fighting. The step is skipped when either list is empty.
			if (creature.getEnemyCount() > 0 && creature.getFriendCount() > 0)
			{
				for (int i = 0; i < creature.getFriendCount(); i++)
				{
					Creature friend = Singletons.area.getCreature(creature.getFriend(i));
					creature.copyEnemiesToFriend(friend);
				}
			}
			creature.removeAllFriends(Singletons.area);
			creature.removeAllEnemies(Singletons.area);
			// Exactly one of four disposal branches runs. An illusion simply leaves the area: no
			// blood, no items and no deadened mark. The "vanishes" message and the repaint happen
			// only if the player can see the spot.
			if (creature.isIllusion())
			{
				Singletons.area.removeCreature(creature);
				if (Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s vanishes.", new object[] { creature.getLocalizedName() }), false);
					Singletons.areaAnim.repaint();
				}
			}
			else if (creature.isSummoned())
			{
				// A summoned creature leaves a Blood tile but drops none of its items. A daemon
				// shows a spell effect instead of the blood particles. Unlike the illusion branch,
				// this branch always repaints, whether or not the player can see the spot.
				Singletons.area.removeCreature(creature);
				Singletons.area.addTile(new Blood(), x, y, false);
				if (creature.isDaemon())
				{
					ParticleEffects.showSpellEffect(1048576L, x, y, false);
				}
				else
				{
					ParticleEffects.showBloodSplash(x, y);
					ParticleEffects.showBloodSpatter(x, y);
				}
				Singletons.areaAnim.repaint();
			}
			else if (creature is Undead && creature.getName().CompareTo("Immortal") == 0)
			{
				// An "Immortal" undead does not stay dead. It is removed and replaced on the same
				// tile by a Ghost that is marked summoned and hostile to the player, so the
				// Ghost's own death will take the summoned branch above. A fresh Immortal also
				// rises beside the nearest Grave tile, if the search with limit 24 finds one and
				// an adjacent location is returned. As long as graves remain, every kill produces
				// another Immortal.
				Singletons.area.removeCreature(creature);
				if (Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
				{
					ParticleEffects.showSpellEffect(256L, creature.getX(), creature.getY(), false);
					Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s vanishes.", new object[] { creature.getLocalizedName() }), false);
					Singletons.areaAnim.repaint();
				}
				Creature ghost = Creature.createNamedCreature("Ghost", true);
				if (ghost != null)
				{
					ghost.setSummoned(true);
					ghost.addEnemy(Singletons.player);
					Singletons.area.addCreature(ghost, x, y);
					ParticleEffects.showSpellEffect(512L, x, y, false);
					ghost.getEffects().addStatusEffect(67, 1, 0, null, false);
				}
				Tile nearestTile = Singletons.area.getNearestTile(TileType.Grave, creature, 24, false);
				if (nearestTile != null)
				{
					Location randomAdjacentLocation = Singletons.area.getRandomAdjacentLocation(nearestTile.getX(), nearestTile.getY(), false);
					if (randomAdjacentLocation != null)
					{
						Creature immortal = Creature.createNamedCreature("Immortal", true);
						if (immortal != null)
						{
							immortal.addEnemy(Singletons.player);
							Singletons.area.addCreature(immortal, randomAdjacentLocation.x, randomAdjacentLocation.y);
							ParticleEffects.showSpellEffect(512L, randomAdjacentLocation.x, randomAdjacentLocation.y, false);
							SoundDefines.playSound(Sound.SpawnUndead, null, null);
						}
					}
				}
			}
			else
			{
				// A detonator is removed and leaves blood, then still falls through to the tile
				// checks and, unless it sinks, to the loot drop below. Its blast is a spell hit
				// centred on its tile, with level / 4 as the fourth argument. Integer division
				// applies, so level 10 gives 2 and any level below 4 gives 0. A VENOMOUS_BRANCH in
				// the main hand swaps the effect mask.
				if (creature.isDetonator())
				{
					Singletons.area.removeCreature(creature);
					Singletons.area.addTile(new Blood(), x, y, false);
					if (Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s explodes.", new object[] { creature.getLocalizedName() }), false);
						Singletons.areaAnim.repaint();
					}
					// The two magic effects are added to the already-removed creature just before
					// it is passed as the source of the spell hit.
					creature.getEffects().addMagicEffect(6, 1, 5, null);
					creature.getEffects().addMagicEffect(7, 1, 5, null);
					ParticleEffects.showBloodSplash(x, y);
					ParticleEffects.showBloodSpatter(x, y);
					if (creature.getMainHandItem() == Weapon.VENOMOUS_BRANCH)
					{
						Spells.handleSpellHit(creature, 268435456L, 1, creature.getLevel() / 4, x, y, true);
					}
					else
					{
						Spells.handleSpellHit(creature, 8192L, 1, creature.getLevel() / 4, x, y, true);
					}
				}
				// The tile at the death spot decides where the body ends up. If it is a Snareable
				// tile that requires a swim check, the body sinks together with all of its items,
				// and nothing is dropped or marked deadened. The player never gets a "sinks"
				// message about themselves, but the sound still plays when the spot is visible.
				Tile tile = Singletons.area.getTile(x, y);
				if (tile != null && tile is Snareable && ((Snareable)tile).requiresSwimCheck())
				{
					Singletons.area.removeCreature(creature);
					if (Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
					{
						if (creature != Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s dies and sinks in the water.", new object[] { creature.getLocalizedName() }), false);
						}
						SoundDefines.playSound(Sound.EnterWaterPit, creature, null);
						Singletons.areaAnim.repaint();
					}
				}
				else if (tile == null && Singletons.area.isChasm(x, y) && Singletons.area.getChasmType() > 0)
				{
					// A chasm death needs the spot to hold no tile and the area's chasm type to be
					// above zero. Lava and Water each choose their own message and sound. Any
					// other positive chasm type removes the body with only a repaint.
					Singletons.area.removeCreature(creature);
					if (Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
					{
						if (Singletons.area.getChasmType() == ChasmType.Lava)
						{
							if (creature != Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s dies and sinks in the lava.", new object[] { creature.getLocalizedName() }), false);
							}
							SoundDefines.playSound(Sound.OnFire, creature, null);
						}
						else if (Singletons.area.getChasmType() == ChasmType.Water)
						{
							if (creature != Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s dies and sinks in the water.", new object[] { creature.getLocalizedName() }), false);
							}
							SoundDefines.playSound(Sound.EnterWaterPit, creature, null);
						}
						Singletons.areaAnim.repaint();
					}
				}
				else
				{
					// This is the ordinary death path: drops, special replacements, and then the
					// deadened mark. A creature under effect 11 always drops one soul gem. A D6
					// roll of 5 or 6 (two chances in six) gives a Black Soul Gem; a roll of 1 to 4
					// gives a plain one.
					if (creature.isAffectedBy(11))
					{
						if (Dice.roll("D6") >= 5)
						{
							checkWaterAndAddItem(Item.createItem("Black Soul Gem"), x, y, null);
						}
						else
						{
							checkWaterAndAddItem(Item.createItem("Soul Gem"), x, y, null);
						}
					}
					// Effect 62, if present, is taken off the body before its items are dropped.
					Effect effect = creature.getEffects().findEffect(62);
					if (effect != null)
					{
						creature.getEffects().removeEffect(effect);
					}
					// The inventory is walked from the last index down, because removeItem(j)
					// takes the item out of the array. Going backwards keeps the indices still to
					// be visited valid. Items marked static stay with the body. Every other item
					// is placed on the death tile through checkWaterAndAddItem.
					ItemArray itemArray = creature.getItemArray();
					for (int j = itemArray.getItemCount() - 1; j >= 0; j--)
					{
						if (itemArray.getItem(j) != null && !itemArray.getItem(j).isStatic())
						{
							checkWaterAndAddItem(itemArray.removeItem(j), x, y, null);
						}
					}
					Equipment equipment = creature.getEquipment();
					// All 13 equipment slots (0 to 12) are emptied the same way. Forward order is
					// fine here because a slot index does not shift when a neighbouring slot is
					// emptied.
					for (int k = 0; k < 13; k++)
					{
						if (equipment.getItem(k) != null && !equipment.getItem(k).isStatic())
						{
							checkWaterAndAddItem(equipment.removeItem(k), x, y, null);
						}
					}
					// A creature without merchandise returns null and skips this step. Stock is
					// removed by reference rather than by index, again from the end, and then
					// dropped like the other items.
					ItemArray merchandise = creature.getMerchandise();
					if (merchandise != null)
					{
						for (int index = merchandise.getItemCount() - 1; index >= 0; index--)
						{
							Item item = merchandise.getItem(index);
							if (item != null && !item.isStatic())
							{
								merchandise.removeItem(item);
								checkWaterAndAddItem(item, x, y, null);
							}
						}
					}
					string name = creature.getName();
					// A Cultist drops everything above, then is removed and replaced through
					// spawnLasher. The early return means it is never marked deadened, and it
					// skips the dog, boss, statistics and loot hoarder steps below.
					if (name != null && name.CompareTo("Cultist") == 0)
					{
						Singletons.area.removeCreature(creature);
						ParticleEffects.showBloodSplash(x, y);
						Monster.spawnLasher(creature, x, y);
						return;
					}
					else
					{
						// This fires on the second, final death of a "shaydana" instance. The
						// property bit checked here is set only by the Shaydana branch below when
						// it revives her after her first death. On that final death Peargele
						// appears at the Second spawn location, after all tiles there are cleared.
						if (creature.isInstanceOf("shaydana") && creature.getProperty(1125899906842624L))
						{
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.CreatureLogs, "%s, I failed you, please take me now!", new object[] { Localization.getString(StrCat.CreatureNames, "Peargele") }), false);
							Location spawnLocation = Singletons.area.getSpawnLocation(SpawnType.Second);
							if (spawnLocation != null)
							{
								Singletons.area.removeAllTiles(spawnLocation.x, spawnLocation.y);
								Creature peargele = Creature.createNamedCreature("Peargele", false);
								if (peargele != null)
								{
									Singletons.area.addCreature(peargele, spawnLocation.x, spawnLocation.y);
									ParticleEffects.showSpellEffect(134217728L, spawnLocation.x, spawnLocation.y, false);
								}
							}
						}
						// On this path, only the Cultist return skips the deadened mark. The
						// "dies" line is hidden when the player is the one dying or cannot see the
						// spot.
						creature.setDeadened(true);
						if (creature != Singletons.player && Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s dies.", new object[] { creature.getLocalizedName() }), false);
							Singletons.areaAnim.repaint();
						}
					}
				}
			}
			// When the player's dog dies, its collar goes too. The first Tool named "Dog Collar"
			// is taken from the player's inventory, and any Tool of that name lying in the area is
			// removed.
			if (creature.isPlayerDog())
			{
				Item collar = Singletons.player.getItemArray().getFirstItem("Dog Collar", false);
				if (collar != null && collar is Tool)
				{
					Singletons.player.removeItem(collar);
				}
				for (int areaItemCount = Singletons.area.getItemCount(), l = 0; l < areaItemCount; l++)
				{
					collar = Singletons.area.getItem(l);
					if (collar != null && collar is Tool)
					{
						string itemName = collar.getName();
						if (itemName != null && itemName.CompareTo("Dog Collar") == 0)
						{
							Singletons.area.removeItem(collar);
						}
					}
				}
			}
			// Everything below applies only to deaths other than the player's. It runs after every
			// disposal path above, including illusions, summons and sunk bodies, because it keys
			// on name and type and not on how the body left.
			if (creature != Singletons.player)
			{
				if (creature is King && creature.isDiabolical())
				{
					Achievements.setCompleted(FUBoss.THE_KING, true);
				}
				// This is a single else-if chain on the name, so the first match wins. Most boss
				// branches repeat the same steps: victory sound, set the game event, reset the
				// encounter modifier to 0, call finishAction, and award an FUBoss achievement when
				// the creature is diabolical.
				string creatureName = creature.getName();
				if (creatureName != null)
				{
					if (creatureName.CompareTo("Dark Prince") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Prince Altren yells: What?!? This can't be! Noooo..."), false);
						Singletons.player.setCompleted(Player.GameEvent.PRINCE_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.ALTREN, true);
						}
					}
					else if (creatureName.CompareTo("Prince Altren") == 0 && creature is Human)
					{
						Singletons.player.setCompleted(Player.GameEvent.PRINCE_MORPHED, true);
						Creature darkPrince = Creature.createNamedCreature("Dark Prince", true);
						if (darkPrince != null)
						{
							darkPrince.addEnemy(Singletons.player);
							Singletons.area.addCreature(darkPrince, creature.getX(), creature.getY());
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Prince Altren yells: Hahaha! You have finally set me free!"), false);
						}
						else
						{
							SoundDefines.playVictorySound();
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Prince Altren yells: What?!? This can't be! Noooo..."), false);
							Singletons.player.setCompleted(Player.GameEvent.PRINCE_KILLED, true);
							Singletons.player.setEncounterModifier(0);
							Singletons.gameScreen.finishAction();
							if (creature.isDiabolical())
							{
								Achievements.setCompleted(FUBoss.ALTREN, true);
							}
						}
					}
					else if (creatureName.CompareTo("Master Gifin-Gif") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.ASSASSIN_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.GIFIN_GIF, true);
						}
					}
					else if (creatureName.CompareTo("Beartamer Gareth") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.BEARTAMER_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.GARETH, true);
						}
					}
					else if (creatureName.CompareTo("Ice Queen Altara") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.ICE_QUEEN_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.ALTARA, true);
						}
					}
					else if (creatureName.CompareTo("Archmage Gyffendal") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.ARCHMAGE_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.GYFFENDAL, true);
						}
					}
					else if (creatureName.CompareTo("Ryan the Trickster") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.TRICKSTER_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.RYAN, true);
						}
					}
					else if (creatureName.CompareTo("Swordmaster Logar") == 0)
					{
						Singletons.player.setCompleted(Player.GameEvent.SWORDMASTER_KILLED, true);
						SoundDefines.playVictorySound();
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.LOGAR, true);
						}
					}
					else if (creatureName.CompareTo("Ranger Satyr'Dae") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.RANGER_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.SATYR_DAE, true);
						}
					}
					else if (creatureName.CompareTo("Dawid the Paladin") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.PALADIN_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.DAWID, true);
						}
					}
					else if (creatureName.CompareTo("Gurmur") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.GURMUR_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						// The Gurmur kill always grants the heritage. The extra challenge needs a
						// player level below 20 and COWRAIN_LEVELS of at least 6. For example,
						// level 19 with 6 qualifies, while level 20 with 9 does not.
						Achievements.setCompleted(Heritage.GURMURS_END, true, true);
						if (Singletons.player.getLevel() < 20 && Statistics.get(Statistic.COWRAIN_LEVELS) >= 6)
						{
							Achievements.setCompleted(Challenge.DRINKING_PROBLEM, true, true);
						}
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.GURMUR, true);
						}
					}
					else if (creatureName.CompareTo("Badakath") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.BADAKATH_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						Achievements.setCompleted(Heritage.BADAKATHS_END, true, true);
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.BADAKATH, true);
						}
					}
					else if (creatureName.CompareTo("Dreadlord Nabon") == 0)
					{
						// Nabon revives while a Grave tile is found by the search with limit 24.
						// Negative health is first raised to 0, then max health is added, so he
						// ends at full health. For example, with health -7 and max 80, adding 7
						// gives 0 and adding 80 gives 80. He is then undeadened and his dialogue
						// opens at "set_enemy". With no grave found, the kill is final.
						if (Singletons.area.getNearestTile(TileType.Grave, creature, 24, false) != null)
						{
							if (creature.getHealth() < 0)
							{
								creature.adjustHealth(-creature.getHealth(), null);
							}
							creature.adjustHealth(creature.getMaxHealth(), null);
							creature.setDeadened(false);
							creature.getDialogue().setEntry("set_enemy");
							Singletons.dialogueWindow.showDialogue(creature);
							ParticleEffects.showSpellEffect(256L, creature.getX(), creature.getY(), false);
						}
						else
						{
							SoundDefines.playVictorySound();
							Singletons.player.setCompleted(Player.GameEvent.NABON_KILLED, true);
							Singletons.player.setEncounterModifier(0);
							Singletons.gameScreen.finishAction();
							Achievements.setCompleted(Challenge.NABONS_DEMISE, true, true);
							if (creature.isDiabolical())
							{
								Achievements.setCompleted(FUBoss.DREADLORD, true);
							}
						}
					}
					else if (creatureName.CompareTo("Triggered Demonrat") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						Achievements.setCompleted(Challenge.TRIGGERED_MUCH, true, true);
					}
					else if (creatureName.CompareTo("Leo Noerde") == 0)
					{
						SoundDefines.playSound(Sound.UseStairs, null, null);
						Singletons.player.setCompleted(Player.GameEvent.ARTIFICER_KILLED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Leo Noerde yells: My work did not reach the quality it should have!"), false);
						Singletons.gameScreen.finishAction();
					}
					else if (Singletons.player.isCompleted(Player.GameEvent.RANDOM_SPAWNED) && creature.isQuestBoss())
					{
						// This test sits mid-chain, so it depends on its position. Names matched
						// by earlier branches never reach it, and a quest boss named in a later
						// branch is handled here instead whenever RANDOM_SPAWNED is set. The event
						// flag is cleared. The Dread wolf heritage is granted only if it is not
						// already completed.
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.RANDOM_SPAWNED, false);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						if (creatureName.CompareTo("Dread wolf") == 0 && !Achievements.isCompleted(Heritage.CANIS_WOOFUS, false))
						{
							Achievements.setCompleted(Heritage.CANIS_WOOFUS, true, true);
						}
					}
					else if (creatureName.CompareTo("Balthar") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.BALTHAR_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						Achievements.setCompleted(Heritage.BALTHARS_DAY, true, true);
						// BURNING_ANXIETY is awarded only if ANXIETY_FAILED was never set for this
						// player.
						if (!Singletons.player.isCompleted(Player.GameEvent.ANXIETY_FAILED))
						{
							Achievements.setCompleted(Challenge.BURNING_ANXIETY, true, true);
						}
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.BALTHAR, true);
						}
					}
					else if (creatureName.CompareTo("Ch'Ri") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.STEALER_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						Achievements.setCompleted(Heritage.THE_SHROOM_BAWL, true, true);
						if (!Singletons.player.isCompleted(Player.GameEvent.SHROOMPION_FAILED))
						{
							Achievements.setCompleted(Challenge.CHAMP_OF_CHAMPS, true, true);
						}
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.CHRI, true);
						}
						// After Ch'Ri dies, a main-hand weapon with image index 6 receives the
						// Bloody Club legendary effect, and its damage is replaced with a new
						// Damage("D6", 64).
						if (Singletons.player.getMainHandItem() is Weapon)
						{
							Weapon weapon = (Weapon)Singletons.player.getMainHandItem();
							if (weapon.getImageIndex() == 6)
							{
								Enchants.imbueLegendaryEffect(Challenge.BLOODY_CLUB, "Bloody Club");
								weapon.setDamage(new Damage("D6", 64));
							}
						}
					}
					else if (creatureName.CompareTo("Skaldir") == 0)
					{
						SoundDefines.playVictorySound();
						// There are two Skaldirs, and the property bit marks the second one. The
						// encounter ends only when the other Skaldir either never spawned or is
						// already dead. For example, if Skaldir 1 dies while 2 is spawned and
						// alive, there is no finishAction. When 2 later dies, both are killed, the
						// encounter finishes, and BONEY_TWIN_JOB is also awarded.
						if (creature.getProperty(18014398509481984L))
						{
							Singletons.player.setCompleted(Player.GameEvent.SKALDIR_2_KILLED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.SKALDIR_1_SPAWNED) || Singletons.player.isCompleted(Player.GameEvent.SKALDIR_1_KILLED))
							{
								Singletons.player.setEncounterModifier(0);
								Singletons.gameScreen.finishAction();
							}
						}
						else
						{
							Singletons.player.setCompleted(Player.GameEvent.SKALDIR_1_KILLED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.SKALDIR_2_SPAWNED) || Singletons.player.isCompleted(Player.GameEvent.SKALDIR_2_KILLED))
							{
								Singletons.player.setEncounterModifier(0);
								Singletons.gameScreen.finishAction();
							}
						}
						Achievements.setCompleted(Heritage.SKALDIRS_FATE, true, true);
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.SKALDIR, true);
						}
						if (!Singletons.player.isCompleted(Player.GameEvent.UNDERTAKER_FAILED))
						{
							Achievements.setCompleted(Challenge.SKULLS_AND_BONES, true, true);
						}
						if (Singletons.player.isCompleted(Player.GameEvent.SKALDIR_1_KILLED) && Singletons.player.isCompleted(Player.GameEvent.SKALDIR_2_KILLED))
						{
							Achievements.setCompleted(Challenge.BONEY_TWIN_JOB, true, true);
						}
					}
					else if (creatureName.CompareTo("Boarstone") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.MARKSMAN_FINISHED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
					}
					else if (creatureName.CompareTo("Bierkoff") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.BIERKOFF_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						Achievements.setCompleted(Heritage.DINGBATS_DOOM, true, true);
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.BIERKOFF, true);
						}
					}
					else if (creatureName.CompareTo("Calfaxx") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.CALFAXX_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						Achievements.setCompleted(Challenge.JUST_ANOTHER_ROCK, true, true);
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.CALFAXX, true);
						}
					}
					else if (creatureName.CompareTo("Shaydana") == 0)
					{
						// On Shaydana's first death the property bit is still clear, so she is
						// revived if the First spawn location exists. Adding max + health * -1
						// restores her exactly to max; for example, health -5 and max 60 adds 65,
						// giving 60. She is undeadened, moved to the spawn point and given
						// tile-entry handling. If that location is missing, nothing happens and
						// she stays deadened.
						if (!creature.getProperty(1125899906842624L))
						{
							Location spawnLocation = Singletons.area.getSpawnLocation(SpawnType.First);
							if (spawnLocation != null)
							{
								Singletons.area.removeAllTiles(spawnLocation.x, spawnLocation.y);
								creature.setProperty(1125899906842624L, true);
								creature.adjustHealth(creature.getMaxHealth() + creature.getHealth() * -1, null);
								creature.setDeadened(false);
								ParticleEffects.showSpellEffect(33554432L, x, y, false);
								creature.setLocation(spawnLocation.x, spawnLocation.y);
								handleTileEntry(creature, spawnLocation.x, spawnLocation.y);
								Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s vanishes.", new object[] { creature.getLocalizedName() }), false);
								Singletons.combatLog.println("$1" + Localization.getString(StrCat.CreatureLogs, "%s yells: You cannot stop me!", new object[] { creature.getLocalizedName() }), false);
							}
						}
						else
						{
							// The final Shaydana death stops the music instead of playing the
							// victory sound, and leaves the encounter modifier as it is.
							SoundDefines.stopMusic();
							Singletons.player.setCompleted(Player.GameEvent.SHAYDANA_KILLED, true);
							Singletons.gameScreen.finishAction();
						}
					}
					else if (creatureName.CompareTo("Peargele") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.PEARGELE_KILLED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
						Achievements.setCompleted(Challenge.HERO_OF_THE_DAY, true, true);
						if (creature.isDiabolical())
						{
							Achievements.setCompleted(FUBoss.PEARGELE, true);
						}
					}
					else if (creatureName.CompareTo("Dreamweaver") == 0)
					{
						// Only the first Dreamweaver kill sets the event and ends the encounter.
						// MEANS_TO_AN_END is granted on every kill.
						if (!Singletons.player.isCompleted(Player.GameEvent.DREAMWEAVER_KILLED))
						{
							SoundDefines.playVictorySound();
							Singletons.player.setCompleted(Player.GameEvent.DREAMWEAVER_KILLED, true);
							Singletons.player.setEncounterModifier(0);
							Singletons.gameScreen.finishAction();
						}
						Achievements.setCompleted(Challenge.MEANS_TO_AN_END, true, true);
					}
					else if (creatureName.CompareTo("Orc chieftain") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.CHIEFTAIN_SPAWNED, false);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
					}
					else if (creatureName.CompareTo("Caretaker") == 0)
					{
						Singletons.areaAnim.getProjectileAnim().dropMeteorAt(PrefabColor.Fire, 15, 15);
					}
					else if (creatureName.CompareTo("Archie") == 0)
					{
						SoundDefines.playVictorySound();
						Singletons.player.setCompleted(Player.GameEvent.SALESMAN_FINISHED, true);
						Singletons.player.setEncounterModifier(0);
						Singletons.gameScreen.finishAction();
					}
					else if (creature is Undead)
					{
						// Each named ghost marks its own SPAWNED event. Killing any of them while
						// neither FINAL_PHASE_3 nor FINAL_PHASE_4 is set marks THE_GHOSTBUSTER as
						// failed, and nothing in this method clears that flag.
						if (creatureName.CompareTo("Ghost of Arnold") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.ARNOLD_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Bruce") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.BRUCE_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Dolph") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.DOLPH_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Jason") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.JASON_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Jeanne") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.JEANNE_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Lyman") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.LYMAN_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Norris") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.NORRIS_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Randy") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.RANDY_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						else if (creatureName.CompareTo("Ghost of Sylvie") == 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.SYLVIE_SPAWNED, true);
							if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
							{
								Singletons.player.setCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED, true);
							}
						}
						// During final phase 3 or 4, with the challenge not failed, the area is
						// scanned after each undead death. The achievement is granted once no
						// creature that is not dead has a name starting with "Ghost of". The scan
						// stops at the first such ghost it finds.
						if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) || Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
						{
							if (!Singletons.player.isCompleted(Player.GameEvent.THE_GHOSTBUSTER_FAILED))
							{
								int creatureCount = Singletons.area.getCreatureCount();
								bool allGhostsGone = true;
								for (int m = 0; m < creatureCount; m++)
								{
									Creature other = Singletons.area.getCreature(m);
									if (!other.isDead() && other.getName() != null && other.getName().StartsWith("Ghost of"))
									{
										allGhostsGone = false;
										break;
									}
								}
								if (allGhostsGone)
								{
									Achievements.setCompleted(Challenge.THE_GHOSTBUSTER, true, true);
								}
							}
						}
					}
				}
				// Daemons are counted only while SAINTS_SPAWNED is above zero. The 66th counted
				// kill resets both counters to 0 and grants the challenge. For example, 65 kills
				// plus this one reaches 66. Each counted daemon body is removed from the area
				// whether or not the threshold is reached.
				if (Statistics.get(Statistic.SAINTS_SPAWNED) > 0 && creature.isDaemon())
				{
					Statistics.inc(Statistic.SAINTS_KILLED, 1);
					if (Statistics.get(Statistic.SAINTS_KILLED) >= 66)
					{
						Statistics.set(Statistic.SAINTS_SPAWNED, 0);
						Statistics.set(Statistic.SAINTS_KILLED, 0);
						Achievements.setCompleted(Challenge.ROAD_TO_HELL, true, true);
					}
					Singletons.area.removeCreature(creature);
				}
				// Trolls follow the same scheme as daemons, with a threshold of 24 kills. Each
				// counted troll body is also removed from the area.
				if (Statistics.get(Statistic.TROLLS_SPAWNED) > 0 && creature is Monster && creature.isInstanceOf("troll"))
				{
					Statistics.inc(Statistic.TROLLS_KILLED, 1);
					if (Statistics.get(Statistic.TROLLS_KILLED) >= 24)
					{
						Statistics.set(Statistic.TROLLS_SPAWNED, 0);
						Statistics.set(Statistic.TROLLS_KILLED, 0);
						Achievements.setCompleted(Challenge.WHOS_TROLLING, true, true);
					}
					Singletons.area.removeCreature(creature);
				}
				// Dwellers and lurkers are counted only while the player's main-hand item is named
				// "Orangutang". The challenge is granted at 50 counted kills, and nothing here
				// resets the counter.
				if (!Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP) && creature is Monster && (creature.isInstanceOf("dweller") || creature.isInstanceOf("lurker")))
				{
					Item mainHandItem = Singletons.player.getMainHandItem();
					if (mainHandItem != null && mainHandItem.getName().CompareTo("Orangutang") == 0)
					{
						Statistics.inc(Statistic.LURKERS_KILLED, 1);
						if (Statistics.get(Statistic.LURKERS_KILLED) >= 50)
						{
							Achievements.setCompleted(Challenge.DRAIN_THE_SWAMP, true, true);
						}
					}
				}
				// Once FINAL_PHASE_1 is set, lasher and slicer bodies are removed from the area
				// with a blood splash.
				if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_1) && creature is Monster && (creature.isInstanceOf("lasher") || creature.isInstanceOf("slicer")))
				{
					Singletons.area.removeCreature(creature);
					ParticleEffects.showBloodSplash(x, y);
				}
			}
			// This step does not check for the player, so it runs for any loot hoarder while
			// BLOODLINES is on. The first hoarder killed in the player's sight drops a Blood
			// Grail. GRAIL_SPAWNED is set only if the death tile holds at least one item
			// afterwards. That count includes the hoarder's own dropped items.
			if (Singletons.BLOODLINES && creature.isInstanceOf("loot hoarder"))
			{
				if (!Singletons.player.isCompleted(Player.GameEvent.GRAIL_SPAWNED))
				{
					if (AI.canSee(Singletons.player, creature, false))
					{
						checkWaterAndAddItem(Item.createItem("Blood Grail", true), x, y, null);
						if (Singletons.area.getItemCountAt(x, y) > 0)
						{
							Singletons.player.setCompleted(Player.GameEvent.GRAIL_SPAWNED, true);
						}
					}
				}
				else
				{
					// Once the grail has spawned, later hoarder kills drop a Blood Scrip only if
					// the player carries a Tool named "Blood Grail" whose subtype is 3, 5, 7 or 9.
					Item firstItem = Singletons.player.getItemArray().getFirstItem("Blood Grail", false);
					if (firstItem is Tool && (firstItem.getSubType() == 3 || firstItem.getSubType() == 5 || firstItem.getSubType() == 7 || firstItem.getSubType() == 9))
					{
						checkWaterAndAddItem(Item.createItem("Blood Scrip", true), x, y, null);
					}
				}
			}
		}
	}
}
