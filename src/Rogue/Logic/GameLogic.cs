using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic {

	/**
	 * Controls the game state and will proceed to the next creature. Upon player input
	 * there can be several subsequent actions as his environment might enable opportunity attacks or other reactions! GameState was added 
	 * to make this possible, otherwise the Creature Loop would be stopped. However, this controler should not me messed with because of its
	 * importance in the comprehension of the game logic - the central core of a turn-based game. If you don't solve conflicts in game logic
	 * clearly and find a straight forward solution, this will ultimately lead to bad game development.
	 */
	public static class GameLogic {

		/// <summary>
		/// Creatures that act in the current creature loop, copied from the area when the loop
		/// starts so summons or deaths during the loop don't change its length.
		/// </summary>
		private static List<Creature> creatures = new List<Creature>();

		public static bool skipAnim;
		public static bool fullRest;
		private static GameState state;
		/// <summary>
		/// Talent value passed into Actions.move; skipTurn resets it to 0 only when the player's
		/// turn fully ends, not when the player can act again.
		/// </summary>
		private static long talent; // :!!: don't forget to set this back to 0 at the end of a game action
		private static int searches;

		public static int killCount, killSpree;
		public static bool headShot;
		public static bool questBoss;

		/// <summary>
		/// Position in creatures of the creature acting now; -1 means no creature loop is running.
		/// </summary>
		private static int index = -1;
		/// <summary>
		/// Sequencer time after which a delayed skipTurn goes on; only read while the state is
		/// WaitForSkipDelay.
		/// </summary>
		private static long skipTimer;

		// ********************************************************************************** GETTERS AND SETTERS

		public static GameState getGameState() {
			return state;
		}

		public static long getTalent() {
			return talent;
		}

		/// <summary>
		/// Entering WaitForInput starts a new player turn only when the player has no extra action
		/// left, so bonus actions don't reset kill counters or call startTurn twice.
		/// </summary>
		public static void setGameState(GameState state) {
        	Debugger.debug($"GameLogic.setGameState({state.ToString()});");
			GameLogic.state = state;
			if (state == GameState.WaitForInput && !Singletons.player.canActAgain()) {
				Debugger.debug($"----- Turn {Statistics.get(Statistic.TURNS_PLAYED)} -----");
                Singletons.player.startTurn();
				// A turn with at least one kill extends the spree and a turn without kills ends
				// it; killCount is then cleared for the next turn.
				if (killCount == 0) killSpree = 0; else killSpree++;
				killCount = 0;
				headShot = false;
				questBoss = false;
			}
		}

		public static void setTalent(long talent) {
			GameLogic.talent = talent;
		}

		// ********************************************************************************** GAME CONTROLLERS

		/**
		 * Processes the GameLogic - goes through the flowchart, checks the GameState and acts according to player input. This should be a central
		 * controller that decides, that processes or stops the game. It checks the state of the player. Control is returned to the new frame and stores
		 * which step was performed last. Since there is for instance an Animation before changes in the engine would kill the proceeding step inbetween,
		 * GameState.ProceedGameCore must be introduced.
		 */
		public static void update() {
			if (state == GameState.WaitForInput) {
				// Death is checked before any status effect, so a dead player never loses a turn
				// to sleep or fear.
				if (Singletons.player.isDead()) { // Player is dead
					Singletons.lootWindow.hide();
					Singletons.inventoryWindow.hide();

					if (Singletons.MOBILE) {
						Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You die. Press %s to continue.", "$7[" + Localization.getString(StrCat.Buttons, "Okay") + "]$0"));
					}
					else {
						Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You die. Press %s to continue.", "$7[Enter]$0"));
					}
					Singletons.client.handleGUIEvent(GUIEvent.SaveHero);

					Singletons.dialogueWindow.showDeath();

					setGameState(GameState.WaitForDeath);
				}
				else if (Singletons.player.isAsleep()) {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You are asleep and miss your turn."));
					// Each lost-control branch sets LossOfControl before skipTurn, so further
					// input is ignored while the delay runs.
					setGameState(GameState.LossOfControl);
					// With enemies around, the 500 delay goes through WaitForSkipDelay; with none,
					// the turn is skipped at once.
					skipTurn(500);
				}
				else if (Singletons.player.isParalysed()) {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You are paralysed and miss your turn."));
					setGameState(GameState.LossOfControl);
					skipTurn(500);
				}
				else if (Singletons.player.isShocked()) {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You are shocked and miss your turn."));
					setGameState(GameState.LossOfControl);
					skipTurn(500);
				}
				else if (Singletons.player.isStunned()) {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You are stunned and miss your turn."));
					setGameState(GameState.LossOfControl);
					skipTurn(500);
				}
				else if (Singletons.player.isPowerless()) {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You are powerless and miss your turn."));
					setGameState(GameState.LossOfControl);
					skipTurn(500);
				}
				else if (Singletons.player.missNextTurn()) { // Player is slowed
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You feel slow and miss your turn."));

					setGameState(GameState.LossOfControl);
					skipTurn(500);
				}
				else if (Singletons.player.isAfraid()) {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You are afraid and try to run away."));

					setGameState(GameState.LossOfControl);
					// Fear, charm and the sins below let the AI act for the player, and the turn
					// is then used up like a normal action.
					AI.handleAfraid(Singletons.player);
					skipTurn(500);

				}
				else if (Singletons.player.isCharmed()) {
					setGameState(GameState.LossOfControl);
					AI.handleCharmed(Singletons.player);
					skipTurn(500);
				}
				else if (Singletons.player.isEnvious()) {
					setGameState(GameState.LossOfControl);
					AI.handleEnvious(Singletons.player);
					skipTurn(500);
				}
				else if (Singletons.player.isFrenzied()) {
					setGameState(GameState.LossOfControl);
					AI.handleFrenzied(Singletons.player);
					skipTurn(500);
				}
				else if (Singletons.player.isReckless()) {
					setGameState(GameState.LossOfControl);
					AI.handleReckless(Singletons.player);
					skipTurn(500);
				}
				else if (Singletons.player.isGreedy()) {
					setGameState(GameState.LossOfControl);
					AI.handleGreedy(Singletons.player);
					skipTurn(500);
				}
				else if (Singletons.player.isLustful()) {
					setGameState(GameState.LossOfControl);
					AI.handleLustful(Singletons.player);
					skipTurn(500);
				}
				else if (searches > 0) { // search over multiple turns
					search();
				}
				else if (fullRest) {
					rest(true);
				}
			}
			else if (state == GameState.CreatureLoop) {
				// initialize each cycle through the creature loop
				index = -1;
				creatures.Clear();

				// separate list of acting creatures importantly has to be copied from area, because the list may change ( for instance by summoning )
				for (int i = 0; i < Singletons.area.getCreatureCount(); i++) {
					Creature c = Singletons.area.getCreature(i);
					// The player is left out because the player's turn is run by input, not by
					// this loop.
					if (!Singletons.area.isHidden(c.getX(), c.getY()) && !c.isDead() && c != Singletons.player) {
						int dx = System.Math.Abs(c.getX() - Singletons.player.getX());
						int dy = System.Math.Abs(c.getY() - Singletons.player.getY());
						// only include creatures when the player doesn't have too good orientation sense, but is able to perceive movement
						if (((dx <= 16 && dy <= 16) || Singletons.area.isLit(c.getX(), c.getY()) || c.isEnemy(Singletons.player))) {
							// add possible opportunity attacks for creatures and for player		
							creatures.Add(c);
						}
					}
				}
				// start only, if there is at least one other creature except player
				if (creatures.Count > 0) {
					index = 0;
					proceed();
				}
				else {
					// With no creature to run, the end of turn is handled here directly, because
					// proceed would never reach its closing branch.
					index = -1;
					skipAnim = false;
					Actions.handleEndOfTurn();
					setGameState(GameState.WaitForInput);
				}
			}
			// continue the game at next frame
			else if (state == GameState.WaitForNextFrame) {
				proceed();
			}
			else if (state == GameState.WaitForSkipDelay && Sequencer.getCurrentTime() > skipTimer) {
				skipTimer = 0L;
				skipTurn();
			}
		}

		public static void enter() {
			if (state == GameState.WaitForInput) {
				if (Singletons.area.isEnterPossible()) {
					if (Singletons.player.isQuestInProgress()) {
						// player wants to leave the dungeon with a monster in it? we go to town
						Singletons.dialogueWindow.showExitPrompt();
					}
					else {
						bool generateArea = false;
						Area currArea = Singletons.area;
						Area newArea = null;
						Location newLoc = null;

						// The cast is valid because isEnterPossible was checked first, so the
						// player stands on an Entrance.
						Entrance currEnt = (Entrance)currArea.getTile(Singletons.player.getX(), Singletons.player.getY());
						if (currEnt.goingUp()) {
							newArea = currArea.getPrevArea();
							if (newArea != null) {
								if (currEnt.isStairs()) {
									Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You ascend the stairs."));
								}
								else {
									Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You ascend the ladder."));
								}
								newLoc = newArea.getEntranceDown(true);
								Singletons.player.setHidden(false);
							}
						}
						else {
							newArea = currArea.getNextArea();
							if (newArea != null) {
								if (currEnt.isStairs()) {
									Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You descend the stairs."));
								}
								else {
									Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You descend the ladder."));
								}
								newLoc = newArea.getEntranceUp();
								Singletons.player.setHidden(false);
							}
							else {
								// A new lower area is made only when none is linked below yet, and
								// it is then linked both ways so later trips reuse it.
								int areaCount = currArea.getAreaCount();
								// Areas without an up entrance are thrown away and generated
								// again, because the player must arrive on one.
								while (newArea == null || newArea.getEntranceUp() == null) {
									// D3+2 gives 3 to 5; at 5 or more areas deep this is never
									// positive, so lava caves are chosen every time. At 3 areas
									// deep, a roll of 3 still gives regular caves.
									if (Dice.roll("D3+2") - areaCount <= 0) { //Regular Caves
										// From level 10 on, glacial caves replace regular caves on
										// a D6 of 5 or 6 (1 in 3) and lava caves on a 6 only (1 in
										// 6).
										if (Singletons.player.getLevel() >= 10 && Dice.roll("D6") >= 5) {
											newArea = MapUtils.createGlacialArea(MapSize.Random, 1, currEnt.isStairs()); // as a new Glacial Cave
										} else {
											newArea = MapUtils.createArea(MapType.Random, MapSize.Random, 1, currEnt.isStairs());
										}
									} else { //Lava Caves
										if (Singletons.player.getLevel() >= 10 && Dice.roll("D6") >= 6) {
											newArea = MapUtils.createGlacialArea(MapSize.Random, 2, currEnt.isStairs()); // as a new Glacial Cave
										} else {
											newArea = MapUtils.createArea(MapType.Random, MapSize.Random, 2, currEnt.isStairs());
										}
									}
								}
								generateArea = true;
								currArea.setNextArea(newArea);
								newArea.setPrevArea(currArea);

								newLoc = newArea.getEntranceUp();
							}
						}
						// No target area means going up from the first area, which leads to town;
						// polymorphed or shapeshifted players are turned back.
						if (newArea != null && newLoc != null) {
							Singletons.setArea(newArea, newLoc, generateArea);

							SoundDefines.playSound(Sound.UseStairs);
						}
						else {
							if (Singletons.player.isPolymorphed()) {
								Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You can't enter town while polymorphed."));
								SoundDefines.playSound(Sound.CantUse);
							}
							else if (Singletons.player.isShapeshifted()) {
								Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You can't enter town while shapeshifted."));
								SoundDefines.playSound(Sound.CantUse);
							}
							else {
								Singletons.townWindow.show();

								Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
							}
						}
					}
				}
				else if (Singletons.area.isPortalPossible()) {
					// isPortalPossible means the player's tile is a Portal, so this cast holds.
					Portal portal = (Portal)Singletons.area.getTile(Singletons.player.getX(), Singletons.player.getY());
					Location newLoc = Singletons.area.getOppositePortal(portal);

					if (portal.goingUp()) {
						if (portal.isStairs()) {
							Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You ascend the stairs."));
							SoundDefines.playMoveSound(Singletons.player); // stairs can be ascended with a ladder - so this sound HAS to follow
						}
						else {
							Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You ascend the ladder."));
							SoundDefines.playMoveSound(Singletons.player);
						}
					}
					else {
						if (portal.isStairs()) {
							Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You descend the stairs."));
							SoundDefines.playMoveSound(Singletons.player);
						}
						else {
							Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You descend the ladder."));
							SoundDefines.playMoveSound(Singletons.player);
						}
					}

					// Moving within the same area: the location changes, then tile effects run,
					// then friends follow through the portal.
					Singletons.player.setLocation(newLoc.x, newLoc.y);
					Actions.handleTileEntry(Singletons.player, newLoc.x, newLoc.y);
					Singletons.area.transferFriendsToPortal(portal, Singletons.player);
				}
				else {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You can't use entrances at the moment."));
					SoundDefines.playSound(Sound.CantUse);
				}
			}
		}

		public static void travel() {
			if (state == GameState.WaitForInput) {
				if (Singletons.area.isTravelPossible(true)) {
					if (Singletons.player.isQuestInProgress()) {
						// player wants to teleport out of the dungeon with a monster in it? we go to town
						Singletons.dialogueWindow.showExitPrompt();
					}
					else {
						// Mobile travels at once; other platforms wait for a second Enter press in
						// WaitForTravel, and finishTravel does the jump.
						if (Singletons.MOBILE) {
						    setGameState(GameState.WaitForTravel);
							finishTravel();
						}
						else {
							Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "Press %s to travel back to town.", "$7[Enter]$0"));
							SoundDefines.playDefaultClickSound();
							setGameState(GameState.WaitForTravel);
						}
					}
				}
				else {
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You can't travel at the moment."));
					SoundDefines.playSound(Sound.CantUse);
				}
			}
		}

		public static void finishTravel() {
			if (state == GameState.WaitForTravel) {
				// A boss area sends the player to town; a boss left alive resets the dungeon, a
				// dead one saves the hero.
				Boss boss = Singletons.area.getBoss();
				if (boss != null) {
					Singletons.townWindow.show();
					Singletons.townWindow.updateButtonStates();
					if (!boss.isDead()) {
						Singletons.resetDungeon();
					}
					else {
						Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
					}
				}
				else if (Singletons.player.getItemArray().contains("Uberlyft's Lost Shoe")) {
					Singletons.townWindow.show();
					Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
				}
				else {
					// If the looter is in a non-leaf and non-root area, jump to the first one instead
					Area firstArea = Singletons.area.getFirstArea();

					Location loc = firstArea.getEntranceUp();
					// With no up entrance in the first area the player stays where they are, but
					// the state still returns to WaitForInput.
					if (loc != null) {
						Singletons.setArea(firstArea, loc, true);
						Singletons.townWindow.show();
					}
					// else not allowed anymore
				}
				setGameState(GameState.WaitForInput);
			}
		}

		public static void enterDungeon() {
			if (Singletons.player.getItemArray().contains("Uberlyft's Lost Shoe")) {
				// If the looter is in a non-leaf and non-root area, jump to the first one instead
				Area firstArea = Singletons.area.getFirstArea();

				Location loc = firstArea.getEntranceUp();
				if (loc != null) {
					Singletons.setArea(firstArea, loc, true);
				}
			}
		}

		public static void search() {
			if (state == GameState.WaitForInput) {
				// Zero searches means a new search, so the full count is loaded from the key
				// settings.
				if (searches == 0) searches = KeyConfig.getSearches();

				List<Creature> creatures = Singletons.area.getCreaturesWithin(Singletons.player.getX(), Singletons.player.getY(), 8, false, false);
				if (creatures != null && creatures.Count > 0) {
					for (int i = 0; i < creatures.Count; i++) {
						Creature c = creatures[i];
						if (c.isHostileTowards(Singletons.player) || c.isEnemy(Singletons.player)) {
							if (AI.canSee(c, Singletons.player, false)) {
								// In the middle of a multi-turn search a visible hostile stops it
								// at once without using the turn; on the first search it is cut
								// down to this single turn.
								if (KeyConfig.getSearches() > 1 && searches != KeyConfig.getSearches()) {
									searches = 0;
									return;
								} else {
									searches = 1;
									break;
								}
							}
						}
					}
				}
				Actions.search(Singletons.player, false);
				skipTurn();

				// skipTurn can start the creature loop before this runs, and update only calls
				// search again after the state is back at WaitForInput.
				if (searches > 0) searches--;
			}
		}

		public static void use(int dx, int dy) {
			if (state == GameState.WaitForInput) {
				if (Actions.use(Singletons.player, dx, dy) == ActionState.FinishAction) {
					skipTurn();
				}
			}
		}

		public static void move(int dx, int dy) {
			if (state == GameState.WaitForInput) {
				ActionState action = Actions.move(Singletons.player, dx, dy, talent, true);
				if (action == ActionState.WaitForAnim) {
					setGameState(GameState.WaitForAnim);
				}
				else if (action == ActionState.FinishAction) {
					skipTurn();
				}
			}
		}

		public static void jumpAt(Direction direction) {
			if (state == GameState.WaitForJump) {
				ActionState action = Actions.jumpAt(Singletons.player, direction, true);
				if (action == ActionState.WaitForAnim) {
					setGameState(GameState.WaitForAnim);
				}
				else if (action != ActionState.CancelAction) { // direction is not allowed for jumping
					Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You can't jump there."));
					SoundDefines.playSound(Sound.CantUse);
					setGameState(GameState.WaitForInput);
				}
			}
		}

		public static void rest(bool fullRest) {
			if (state == GameState.WaitForInput) {
				// A confused player can't rest and instead stumbles one step diagonally.
				if (Singletons.player.isConfused()) {
					move(1, 1);
					return;
				}

				if (fullRest) {
					// CHECK PREREQUISITES 
					// CHECK FOR CREATURE VISIBILITY -> see search()
					List<Creature> creatures = Singletons.area.getCreaturesWithin(Singletons.player.getX(), Singletons.player.getY(), 8, false, false);
					if (creatures != null && creatures.Count > 0) {
						for (int i = 0; i < creatures.Count; i++) {
							Creature c = creatures[i];
							if (!c.isDead()) {
								if (c.isHostileTowards(Singletons.player) || c.isEnemy(Singletons.player)) {
									if (AI.canSee(c, Singletons.player, false)) {
										Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You can't fully rest while enemies are nearby."));
										GameLogic.fullRest = false;
										return;
									} 
								}
							}
						}
					}


					// CHECK FOR HUNGER AND THIRST LEVEL
					if (Singletons.player.getHungerLevel() != 4 || Singletons.player.getThirstLevel() != 4) {
						Singletons.combatLog.println(Localization.getString(StrCat.GameLogic, "You can't fully rest while hunger or thirst is not satiated."));
						GameLogic.fullRest = false;
						return;
					}

					// With full energy, resting goes on only while health is missing and the tile
					// is neither a trap nor a chasm.
					if (Singletons.player.getEnergy() == Singletons.player.getMaxEnergy()) { // player has no wish to keep resting when energy is full

						bool hasTrap = (Singletons.area.getTile(Singletons.player.getX(), Singletons.player.getY()) is Trap); // player has no wish to rest when on trap
						bool hasChasm = Singletons.area.isChasm(Singletons.player.getX(), Singletons.player.getY());  // player has no wish to rest when on chasm
						if ((hasTrap || hasChasm || Singletons.player.getHealth() == Singletons.player.getMaxHealth())) { // player tries to rest on chasm or trap or health is full
							GameLogic.fullRest = false;
							return;
						}
					}
					// ok we can fully rest = time consuming
					GameLogic.fullRest = true;
				}

				if (Actions.rest(Singletons.player, true) == ActionState.FinishAction) {
					skipTurn();
				}
			}
		}

		public static void skipTurn(int delay = 0) {
			// No turn passes after death or while the town window is open, so stray input there
			// can't start a creature loop.
			if (state != GameState.WaitForDeath && !Singletons.townWindow.isShown()) {
				if (delay > 0 && Singletons.player.getEnemyCount() > 0) {
					setGameState(GameState.WaitForSkipDelay);
					SoundDefines.playSound(Sound.ClockTick);
					skipTimer = Sequencer.getCurrentTime() + delay;
				}
				else {
					Debugger.debug($"GameLogic.skipTurn({Statistics.get(Statistic.TURNS_PLAYED)});");
					// A quick move uses up the move but keeps the turn, and switches to a quick
					// shot as the follow-up action.
					if (Singletons.player.isQuickMoving()) {
						Singletons.player.setQuickMoving(false);
						Singletons.player.setQuickShooting(true);
						setGameState(GameState.WaitForInput);
					}
					else if (Singletons.player.canActAgain()) {
						setGameState(GameState.WaitForInput);
						Singletons.player.setActioncount(1);
						Singletons.areaAnim.repaint();
					}
					else {
						// talent is reset only here, when the player's turn really ends, so bonus
						// actions keep it.
						talent = 0;

						Singletons.player.finishTurn();
						if (!Singletons.player.isDead() && !questBoss) SoundDefines.playKillCountSound();

						setGameState(GameState.CreatureLoop);
					}
				}
			}
		}

		private static void proceed() {
			Debugger.debug($"GameLogic.proceed({index});");
			// An index past the list, or -1, means every creature has had its go and the round is
			// closed.
			if (index >= 0 && index < creatures.Count) {
				Creature creature = creatures[index];

				if (state != GameState.WaitForDeath) {
					setGameState(GameState.ObserveDecideAct);
					if (!creature.isDead()) {
						creature.startTurn();

						if (!creature.missNextTurn()) {
							// false = the creature is active and has performed an action
							if (!AI.observeDecideAct(creature)) finishAction(creature, false); // wait for frame
						} else {
							finishAction(creature, false);
						}
					}
					else {
						// Dead creatures in the copied list are passed over without a turn.
						index++;
						proceed();
					}
				}
			}
			else { // finalize end of turn for all creatures
				index = -1;
				skipAnim = false;
				Actions.handleEndOfTurn();
				setGameState(GameState.WaitForInput);
			}
		}

		private static void finishAction(Creature creature, bool waitForFrame) {
			Debugger.debug("GameLogic.finishAction(" + creature + ");");
			if (creature != null) {
				if (creature.isQuickMoving()) {
					creature.setQuickMoving(false);
					creature.setQuickShooting(true);
				}
				else if (!creature.canActAgain()) {
					creature.finishTurn();

					index ++;
				}
			}

			// After an animation, the next creature waits one frame instead of recursing from
			// inside the animation callback.
			if (waitForFrame) {
				setGameState(GameState.WaitForNextFrame);
			}
			else {
				proceed();
			}
		}

		public static void handleAnimEnded(Creature creature) {
			finishAction(creature, true);
		}
	}
}
