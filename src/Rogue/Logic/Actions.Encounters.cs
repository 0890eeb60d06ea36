/*
 * Spawns boss groups into the current area: handleRandomEncounter asks the player for an
 * encounter, places a named leader on a square next to the upward entrance and scatters allied
 * followers around it, while handleEndGameEncounter places one of two groups at fixed area spawn
 * points. Every successful spawn marks a matching Player.GameEvent as completed and prints the
 * leader's shout to the combat log with a "$1" prefix. handleRandomEncounter calls
 * gameScreen.startAction before choosing anything and calls finishAction itself only when nothing
 * could be spawned. The static fields belong to the whole partial Actions class, so other parts of
 * it share them.
 */
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
namespace Rogue.Logic
{
	public static partial class Actions
	{
		/// <summary>
		/// Static flags, so each value lives with the Actions class itself rather than with any
		/// creature, area or call.
		/// </summary>
		private static bool castWarningShown = false;
		private static bool finishPush = false;
		private static bool trapWarningShown = false;
		/// <summary>
		/// Pool of seven lines, so any index used to pick one must fall in the range 0 to 6.
		/// </summary>
		private static string[] REST_STRINGS = 
		{
			"You roll your eyes.", 
			"You pick your nose.", 
			"You feel your butt.", 
			"You suck your thumb.", 
			"You wiggle your toe.", 
			"You sniff your armpit.", 
			"You fart silently, whew."
		};
		/// <summary>
		/// Public static counter; other code can read or change it directly.
		/// </summary>
		public static int tailsThrown = 0;
		/// <summary>
		/// Each branch follows the same pattern: create the leader, add it at the chosen square,
		/// mark its event completed, print its shout, then add followers near it and link them with
		/// addFriend. spawned becomes true only once the leader itself was created, even if no
		/// follower found room.
		/// </summary>
		public static void handleRandomEncounter()
		{
			// Action music starts before the spawn is known to succeed; the failure branch at the
			// end calls finishAction to close the action again.
			Singletons.gameScreen.startAction(Music.ActionMusic);
			// If the area has no upward entrance, or no free square next to it, location stays
			// null and the method goes straight to the failure message.
			Location location = Singletons.area.getEntranceUp();
			if (location != null)
			{
				location = Singletons.area.getRandomAdjacentLocation(location.x, location.y, false);
			}
			bool spawned = false;
			if (location != null)
			{
				// The player's choice is overridden to RandomEncounter when travel out of the area
				// is not possible, or in normal mode before the CANIS_WOOFUS heritage achievement
				// is completed.
				Player.Encounter encounter = Singletons.player.getRandomEncounter();
				if (!Singletons.area.isTravelPossible(false) || (Singletons.isNormal() && !Achievements.isCompleted(Heritage.CANIS_WOOFUS, false)))
				{
					encounter = Player.Encounter.RandomEncounter;
				}
				switch (encounter)
				{
				case Player.Encounter.PrinceAltren:
				{
					Creature prince = Creature.createNamedCreature("Prince Altren", true);
					if (prince != null)
					{
						Singletons.area.addCreature(prince, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.PRINCE_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Prince Altren yells: Find %s and bring me %s head!", new object[]
						{
							Localization.getPronounString(Pronoun.him), 
							Localization.getPronounString(Pronoun.his)
						}), false);
						// Up to four followers; the loop index alternates the type, so i = 0 and 2
						// give a Guard and i = 1 and 3 give a Sentry.
						for (int i = 0; i < 4; i++)
						{
							// Each follower square is searched within 3 of the leader's actual
							// position after placement; a null result skips that follower, so
							// fewer than four may appear.
							location = Singletons.area.getRandomLocationWithin(prince.getX(), prince.getY(), 3, true, false);
							if (location != null)
							{
								Creature guard = null;
								if (i % 2 == 0)
								{
									guard = Creature.createNamedCreature("Guard", true);
								}
								else
								{
									guard = Creature.createNamedCreature("Sentry", true);
								}
								if (guard != null)
								{
									// Sentry mode is switched off before the guard is added to the
									// area.
									guard.setSentry(false);
									Singletons.area.addCreature(guard, location.x, location.y);
									// Linking every follower to the leader is what makes the group
									// act as allies.
									prince.addFriend(guard);
								}
							}
						}
						spawned = true;
					}
					break;
				}
				case Player.Encounter.MasterGifinGif:
				{
					Creature master = Creature.createNamedCreature("Master Gifin-Gif", true);
					if (master != null)
					{
						Singletons.area.addCreature(master, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.ASSASSIN_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Master Gifin-Gif yells: Find %s and bring me %s head!", new object[]
						{
							Localization.getPronounString(Pronoun.him), 
							Localization.getPronounString(Pronoun.his)
						}), false);
						// Same ring as the guards above, but every follower is the same named
						// creature.
						for (int j = 0; j < 4; j++)
						{
							location = Singletons.area.getRandomLocationWithin(master.getX(), master.getY(), 3, true, false);
							if (location != null)
							{
								Creature blackhand = Creature.createNamedCreature("Blackhand", true);
								if (blackhand != null)
								{
									Singletons.area.addCreature(blackhand, location.x, location.y);
									master.addFriend(blackhand);
								}
							}
						}
						spawned = true;
					}
					break;
				}
				case Player.Encounter.BeartamerGareth:
				{
					Creature beartamer = Creature.createNamedCreature("Beartamer Gareth", true);
					if (beartamer != null)
					{
						Singletons.area.addCreature(beartamer, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.BEARTAMER_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Beartamer Gareth yells: There's something for you to chew here!"), false);
						// Only two followers here, both placed within 3 squares of the leader.
						for (int k = 0; k < 2; k++)
						{
							location = Singletons.area.getRandomLocationWithin(beartamer.getX(), beartamer.getY(), 3, true, false);
							if (location != null)
							{
								Creature bear = Creature.createNamedCreature("Cave bear", true);
								if (bear != null)
								{
									Singletons.area.addCreature(bear, location.x, location.y);
									beartamer.addFriend(bear);
								}
							}
						}
						spawned = true;
					}
					break;
				}
				case Player.Encounter.IceQueenAltara:
				{
					Creature iceQueen = Creature.createNamedCreature("Ice Queen Altara", true);
					if (iceQueen != null)
					{
						Singletons.area.addCreature(iceQueen, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.ICE_QUEEN_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Ice Queen Altara yells: Come and face your doom!"), false);
						// Also two followers, again within 3 squares of the leader.
						for (int l = 0; l < 2; l++)
						{
							location = Singletons.area.getRandomLocationWithin(iceQueen.getX(), iceQueen.getY(), 3, true, false);
							if (location != null)
							{
								Creature drake = Creature.createNamedCreature("Drake", true);
								if (drake != null)
								{
									Singletons.area.addCreature(drake, location.x, location.y);
									iceQueen.addFriend(drake);
								}
							}
						}
						spawned = true;
					}
					break;
				}
				// This and the following named leaders come alone, with no follower loop.
				case Player.Encounter.ArchmageGyffendal:
				{
					Creature archmage = Creature.createNamedCreature("Archmage Gyffendal", true);
					if (archmage != null)
					{
						Singletons.area.addCreature(archmage, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.ARCHMAGE_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Archmage Gyffendal yells: Come out, come out wherever you are!"), false);
						spawned = true;
					}
					break;
				}
				case Player.Encounter.RyanTheTrickster:
				{
					Creature trickster = Creature.createNamedCreature("Ryan the Trickster", true);
					if (trickster != null)
					{
						Singletons.area.addCreature(trickster, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.TRICKSTER_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Ryan the Trickster yells: Squeeeeeeeeeeeeeeeeeeck!"), false);
						spawned = true;
					}
					break;
				}
				case Player.Encounter.SwordmasterLogar:
				{
					Creature swordmaster = Creature.createNamedCreature("Swordmaster Logar", true);
					if (swordmaster != null)
					{
						Singletons.area.addCreature(swordmaster, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.SWORDMASTER_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Swordmaster Logar yells: Come here, I need some practice!"), false);
						spawned = true;
					}
					break;
				}
				case Player.Encounter.RangerSatyrDae:
				{
					Creature ranger = Creature.createNamedCreature("Ranger Satyr'Dae", true);
					if (ranger != null)
					{
						Singletons.area.addCreature(ranger, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.RANGER_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Ranger Satyr'Dae yells: Haha, there is no escape for you!"), false);
						spawned = true;
					}
					break;
				}
				case Player.Encounter.DawidThePaladin:
				{
					Creature paladin = Creature.createNamedCreature("Dawid the Paladin", true);
					if (paladin != null)
					{
						Singletons.area.addCreature(paladin, location.x, location.y);
						Singletons.player.setCompleted(Player.GameEvent.PALADIN_SPAWNED, true);
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Dawid the Paladin yells: Feel the divine wrath of my hammer!"), false);
						spawned = true;
					}
					break;
				}
				case Player.Encounter.RandomEncounter:
				{
					Creature leader = null;
					Creature follower = null;
					// The D6 roll picks one of six leader-and-follower groups. The same
					// normal-mode condition as above forces roll 1, so a player without the
					// achievement always meets the wolf pack.
					int roll = Dice.roll("D6");
					if (Singletons.isNormal() && !Achievements.isCompleted(Heritage.CANIS_WOOFUS, false))
					{
						roll = 1;
					}
					switch (roll)
					{
					case 1:
					{
						leader = Creature.createNamedCreature("Dread wolf", true);
						if (leader != null)
						{
							// Only the random-group leaders are flagged as quest bosses; the named
							// leaders above are not.
							leader.setQuestBoss(true);
							Singletons.area.addCreature(leader, location.x, location.y);
							Singletons.player.setCompleted(Player.GameEvent.RANDOM_SPAWNED, true);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Dread wolf howls: OOOOooooouuuuuu!"), false);
							// 2D3 gives 2 to 6, so the pack has 6 to 10 followers; for example a
							// roll of 3 gives 7 wolves, each placed only if a free square within 3
							// of the leader is found.
							int wolfCount = 4 + Dice.roll("2D3");
							for (int i = 0; i < wolfCount; i++)
							{
								location = Singletons.area.getRandomLocationWithin(leader.getX(), leader.getY(), 3, true, false);
								if (location != null)
								{
									follower = Creature.createNamedCreature("Dire wolf", true);
									if (follower != null)
									{
										Singletons.area.addCreature(follower, location.x, location.y);
										leader.addFriend(follower);
									}
								}
							}
							spawned = true;
						}
						break;
					}
					case 2:
					{
						leader = Creature.createNamedCreature("Bandit leader", true);
						if (leader != null)
						{
							leader.setQuestBoss(true);
							Singletons.area.addCreature(leader, location.x, location.y);
							Singletons.player.setCompleted(Player.GameEvent.RANDOM_SPAWNED, true);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Bandit leader yells: Here kitty, kitty!"), false);
							// D3 gives 1 to 3, so 5 to 7 bandits are attempted.
							int banditCount = 4 + Dice.roll("D3");
							for (int j = 0; j < banditCount; j++)
							{
								location = Singletons.area.getRandomLocationWithin(leader.getX(), leader.getY(), 3, true, false);
								if (location != null)
								{
									// Followers are generic Human creatures rather than a named
									// template; they get a face cover and are made hostile.
									follower = Creature.createSubClass(CreatureType.Human, true);
									follower.setFaceCover(true);
									follower.setHostile(true);
									if (follower != null)
									{
										Singletons.area.addCreature(follower, location.x, location.y);
										leader.addFriend(follower);
									}
								}
							}
							spawned = true;
						}
						break;
					}
					case 3:
					{
						leader = Creature.createNamedCreature("Orc boss", true);
						if (leader != null)
						{
							leader.setQuestBoss(true);
							Singletons.area.addCreature(leader, location.x, location.y);
							Singletons.player.setCompleted(Player.GameEvent.RANDOM_SPAWNED, true);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Orc boss yells: Wraaagh kek rega!"), false);
							// 5 to 7 generic Orc followers.
							int orcCount = 4 + Dice.roll("D3");
							for (int k = 0; k < orcCount; k++)
							{
								location = Singletons.area.getRandomLocationWithin(leader.getX(), leader.getY(), 3, true, false);
								if (location != null)
								{
									follower = Creature.createSubClass(CreatureType.Orc, true);
									if (follower != null)
									{
										Singletons.area.addCreature(follower, location.x, location.y);
										leader.addFriend(follower);
									}
								}
							}
							spawned = true;
						}
						break;
					}
					case 4:
					{
						leader = Creature.createNamedCreature("Undead captain", true);
						if (leader != null)
						{
							leader.setQuestBoss(true);
							Singletons.area.addCreature(leader, location.x, location.y);
							Singletons.player.setCompleted(Player.GameEvent.RANDOM_SPAWNED, true);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Undead captain rattles its bones!"), false);
							// 5 to 7 generic Undead followers.
							int undeadCount = 4 + Dice.roll("D3");
							for (int l = 0; l < undeadCount; l++)
							{
								location = Singletons.area.getRandomLocationWithin(leader.getX(), leader.getY(), 3, true, false);
								if (location != null)
								{
									follower = Creature.createSubClass(CreatureType.Undead, true);
									if (follower != null)
									{
										Singletons.area.addCreature(follower, location.x, location.y);
										leader.addFriend(follower);
									}
								}
							}
							spawned = true;
						}
						break;
					}
					case 5:
					{
						leader = Creature.createNamedCreature("Papalob", true);
						if (leader != null)
						{
							leader.setQuestBoss(true);
							Singletons.area.addCreature(leader, location.x, location.y);
							Singletons.player.setCompleted(Player.GameEvent.RANDOM_SPAWNED, true);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Papalob shrieks: Tsihihi-tsi-hih!"), false);
							// Like the wolf pack, 2D3 gives 6 to 10 Spider followers.
							int spiderCount = 4 + Dice.roll("2D3");
							for (int m = 0; m < spiderCount; m++)
							{
								location = Singletons.area.getRandomLocationWithin(leader.getX(), leader.getY(), 3, true, false);
								if (location != null)
								{
									follower = Creature.createNamedCreature("Spider", true);
									if (follower != null)
									{
										Singletons.area.addCreature(follower, location.x, location.y);
										leader.addFriend(follower);
									}
								}
							}
							spawned = true;
						}
						break;
					}
					case 6:
					{
						leader = Creature.createNamedCreature("Infernal", true);
						if (leader != null)
						{
							leader.setQuestBoss(true);
							Singletons.area.addCreature(leader, location.x, location.y);
							Singletons.player.setCompleted(Player.GameEvent.RANDOM_SPAWNED, true);
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Infernal shouts: Kar eth ihm'nen!"), false);
							// The base here is 3 instead of 4, so 4 to 6 Daemon followers are
							// attempted.
							int daemonCount = 3 + Dice.roll("D3");
							for (int n = 0; n < daemonCount; n++)
							{
								location = Singletons.area.getRandomLocationWithin(leader.getX(), leader.getY(), 3, true, false);
								if (location != null)
								{
									follower = Creature.createSubClass(CreatureType.Daemon, true);
									if (follower != null)
									{
										Singletons.area.addCreature(follower, location.x, location.y);
										leader.addFriend(follower);
									}
								}
							}
							spawned = true;
						}
						break;
					}
					}
					// Exits the outer switch once the random group is handled.
					break;
				}
				}
			}
			// Reached when there was no usable square or the leader could not be created: the
			// action opened at the start is finished here and a "$6" message is logged instead of
			// a shout.
			if (!spawned)
			{
				Singletons.gameScreen.finishAction();
				Singletons.combatLog.println("$6" + Localization.getString(StrCat.Encounters, "That feeling quickly dissipates in the wind."), false);
			}
		}
		/// <summary>
		/// Handles only the two end-game groups; any other encounter value changes nothing. Unlike
		/// handleRandomEncounter it neither starts nor finishes an action.
		/// </summary>
		public static void handleEndGameEncounter(Player.Encounter encounter)
		{
			if (encounter == Player.Encounter.MasterGifinGif)
			{
				// The assassin group uses the First spawn point; if the area has none, nothing
				// happens.
				Location spawnLocation = Singletons.area.getSpawnLocation(SpawnType.First);
				if (spawnLocation != null)
				{
					// The original spawn point is kept because spawnLocation is reused for the
					// follower squares below.
					int x = spawnLocation.x;
					int y = spawnLocation.y;
					Creature master = Creature.createNamedCreature("Master Gifin-Gif", true);
					if (master != null)
					{
						Singletons.area.addCreature(master, spawnLocation.x, spawnLocation.y);
						Singletons.player.setCompleted(Player.GameEvent.ASSASSIN_SPAWNED, true);
						// The king's sex only chooses which title appears in the shout.
						if (Singletons.king.isFemale())
						{
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Master Gifin-Gif yells: Find the intruder and bring %s head to the Queen!", new object[]
							{
								Localization.getPronounString(Pronoun.his)
							}), false);
						}
						else
						{
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Master Gifin-Gif yells: Find the intruder and bring %s head to the King!", new object[]
							{
								Localization.getPronounString(Pronoun.his)
							}), false);
						}
						for (int i = 0; i < 4; i++)
						{
							// The index maps to the four diagonal corners: i = 0 gives (-1, -1), 1
							// gives (1, -1), 2 gives (-1, 1) and 3 gives (1, 1). Each follower
							// then takes a random free square adjacent to its corner, not one
							// within 3 of the leader.
							int offsetX = -1 + i % 2 * 2;
							int offsetY = -1 + i / 2 * 2;
							spawnLocation = Singletons.area.getRandomAdjacentLocation(x + offsetX, y + offsetY, false);
							if (spawnLocation != null)
							{
								Creature blackhand = Creature.createNamedCreature("Blackhand", true);
								if (blackhand != null)
								{
									Singletons.area.addCreature(blackhand, spawnLocation.x, spawnLocation.y);
									master.addFriend(blackhand);
								}
							}
						}
						// Leaves as soon as the assassin group has been placed.
						return;
					}
				}
			}
			else if (encounter == Player.Encounter.PrinceAltren)
			{
				// The prince uses the Second spawn point, so both end-game groups can appear at
				// separate places.
				Location princeLocation = Singletons.area.getSpawnLocation(SpawnType.Second);
				if (princeLocation != null)
				{
					// The prince's coordinates are kept because princeLocation is reused for the
					// guard squares below.
					int princeX = princeLocation.x;
					int princeY = princeLocation.y;
					Creature prince = Creature.createNamedCreature("Prince Altren", true);
					if (prince != null)
					{
						Singletons.area.addCreature(prince, princeLocation.x, princeLocation.y);
						Singletons.player.setCompleted(Player.GameEvent.PRINCE_SPAWNED, true);
						// As above, the king's sex chooses the wording of the prince's shout.
						if (Singletons.king.isFemale())
						{
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Prince Altren yells: Don't worry mother, I will take care of this."), false);
						}
						else
						{
							Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "Prince Altren yells: Don't worry father, I will take care of this."), false);
						}
						for (int j = 0; j < 4; j++)
						{
							// Same corner mapping as the assassin group: j = 0 gives (-1, -1), 1
							// gives (1, -1), 2 gives (-1, 1) and 3 gives (1, 1).
							int offsetX = -1 + j % 2 * 2;
							int offsetY = -1 + j / 2 * 2;
							princeLocation = Singletons.area.getRandomAdjacentLocation(princeX + offsetX, princeY + offsetY, false);
							if (princeLocation != null)
							{
								Creature guard = null;
								// Guard and Sentry alternate: j = 0 and 2 give a Guard, j = 1 and
								// 3 give a Sentry.
								if (j % 2 == 0)
								{
									guard = Creature.createNamedCreature("Guard", true);
								}
								else
								{
									guard = Creature.createNamedCreature("Sentry", true);
								}
								// A guard is added only if it was created and a free square was
								// found near its corner, so fewer than four may join the prince.
								if (guard != null)
								{
									Singletons.area.addCreature(guard, princeLocation.x, princeLocation.y);
									prince.addFriend(guard);
								}
							}
						}
					}
				}
			}
		}
	}
}
