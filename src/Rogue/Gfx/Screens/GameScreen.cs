/*
 * Runs the in-game dungeon screen. The constructor builds the overlay tree (town window, targeting
 * cursor, a pool of floating combat texts, log, console, item windows and menu windows) and stores
 * most windows in Singletons, where the handlers here and other code read them. All input reaches
 * handleInputEvent through the focusable screen shadow, which branches on GameLogic's game state
 * and routes keys, clicks, sticks, triggers and arrows to the handle...Button methods; these check
 * the player's condition, then open windows, place cursors or call GameLogic. The player's
 * creature events return through handleCreatureEvent. enterGame registers that listener before
 * play and exitGame removes it.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx.Anims;
using Rogue.Gfx.Windows;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Knowledge;
using Rogue.Logic.Items;
using System;
using UnityEngine;
using Tcg.Gfx.Windows;

namespace Rogue.Gfx.Screens
{
	public class GameScreen : LayerAnim, InputListener, CreatureListener
	{
		/// <summary>
		/// Pixel offsets, chosen by the RETINA flag, that place the stats tooltip relative to the
		/// inventory window's screen position in handlePrimaryUseButton. getStatsOffsetY also lets
		/// handleCreatureEvent recognise that tooltip: it compares the tooltip's Y with the
		/// inventory window's screen Y plus this same offset, so both methods must keep using the
		/// same value.
		/// </summary>
		private static int getStatsOffsetX()
		{
			if (!Singletons.RETINA)
			{
				return -10;
			}
			return -89;
		}

		private static int getStatsOffsetY()
		{
			if (!Singletons.RETINA)
			{
				return 155;
			}
			return 543;
		}

		/// <summary>
		/// Full-screen focusable image that acts as this screen's input receiver. The constructor
		/// registers this object as its input listener, and getFocusTarget falls back to it
		/// whenever neither the town window nor the ability-gain window takes focus.
		/// </summary>
		private ScreenAnim screenShadow;

		/// <summary>
		/// Fixed pool of 32 floating text animations. showCombatText reuses the first hidden one,
		/// so at most 32 texts float at once and any further text is dropped until one finishes.
		/// </summary>
		private CombatTextAnim[] combatTextAnims;

		/// <summary>
		/// Effect icon display that is refreshed through updateEffects on game entry and on the
		/// player's turn, equipment, talent, effect and level events.
		/// </summary>
		private EffectAnim statusEffects;

		private AbilityGainWindow abilityGainWindow;

		private TalentGainWindow talentGainWindow;

		/// <summary>
		/// Highlight images toggled from outside through setMoveButtonHilite and
		/// setRestButtonHilite; the constructor creates them hidden.
		/// </summary>
		private ImageAnim moveButtonHilite;

		private ImageAnim restButtonHilite;

		/// <summary>
		/// Half-width in pixels of the central band of the screen used for mouse input. Clicks
		/// inside screenWidth/2 ± sideOffset act on the map, releases left of it toggle the
		/// spellbook and releases right of it toggle the equipment and loot windows. Example: a
		/// 1920-pixel-wide non-retina screen gives a band from 240 to 1680.
		/// </summary>
		private int sideOffset = Singletons.RETINA ? 660 : 720;

		/// <summary>
		/// Set during a mouse press that closed a window or found the console open. While it is
		/// true, that press neither moves nor rests, and the following release is ignored. Only a
		/// fresh MOUSE_PRESSED clears it, so held-down repeats keep the value of the first press.
		/// </summary>
		private bool windowHidden;

		/// <summary>
		/// Set when a left-click move is made while GameLogic's talent is 4. The move fires
		/// LOCATION_CHANGED, which shows the attack cursor again, and this flag keeps the same
		/// click's release from finishing that cursor action at once. Every MOUSE_RELEASED clears
		/// it.
		/// </summary>
		private bool ignoreMouseRelease;

		/// <summary>
		/// Builds the whole overlay tree once, and the screen starts hidden until setVisible(true).
		/// setVisible(false) runs before any child exists, which is why the override null-checks
		/// the windows it touches. That call still uses Singletons.areaAnim and Singletons.client,
		/// so those must already be set. The handlers below read the windows through Singletons, so
		/// this constructor must run before any input or creature event arrives.
		/// </summary>
		public GameScreen()
			: base("GameScreen", 0, 0, Jaldalin.Gfx.Anims.LayerType.Screen, AnimObject.Align.TopLeft)
		{
			this.setVisible(false);
			// The town window starts at x -700. On screens 1200 pixels or taller its y offset
			// becomes -60 instead of 0.
			Singletons.townWindow = new TownWindow(-700, (AnimObject.screenHeight >= 1200) ? -60 : 0);
			this.addChild(Singletons.townWindow);
			this.screenShadow = new ScreenAnim("ScreenShadow", "rogue/images/interface/screenShadow", false);
			this.screenShadow.addInputListener(this);
			this.screenShadow.setFocusable(true);
			this.screenShadow.setTickDelay(true);
			this.screenShadow.setMobileInput(Singletons.MOBILE);
			this.screenShadow.setZOffset(0.35f);
			this.addChild(this.screenShadow);
			Singletons.cursorAnim = new Rogue.Gfx.Anims.CursorAnim();
			Singletons.cursorAnim.setVisible(false);
			Singletons.cursorAnim.setZOffset(0.4f);
			this.addChild(Singletons.cursorAnim);
			// Combat texts live in a centered point layer, so showCombatText passes positions
			// relative to the player's cell rather than map coordinates.
			LayerAnim layerAnim = new LayerAnim("CombatTextLayer", 0, 0, Jaldalin.Gfx.Anims.LayerType.Point, AnimObject.Align.Center);
			layerAnim.setZOffset(1f);
			this.addChild(layerAnim);
			this.combatTextAnims = new CombatTextAnim[32];
			for (int i = 0; i < this.combatTextAnims.Length; i++)
			{
				this.combatTextAnims[i] = new CombatTextAnim("CombatTextAnim" + i);
				this.combatTextAnims[i].setVisible(false);
				layerAnim.addChild(this.combatTextAnims[i]);
			}
			this.statusEffects = new EffectAnim();
			this.addChild(this.statusEffects);
			Singletons.combatLog = new CombatLogAnim();
			this.addChild(Singletons.combatLog);
			Singletons.consoleAnim = new ConsoleAnim();
			this.addChild(Singletons.consoleAnim);
			Singletons.lootTipWindow = new LootTipWindow();
			this.addChild(Singletons.lootTipWindow);
			Singletons.spellbookWindow = new SpellbookWindow();
			this.addChild(Singletons.spellbookWindow);
			Singletons.lootWindow = new LootWindow();
			this.addChild(Singletons.lootWindow);
			Singletons.enchantWindow = new EnchantWindow();
			this.addChild(Singletons.enchantWindow);
			Singletons.dialogueWindow = new DialogueWindow(0, Singletons.RETINA ? 239 : 191, AnimObject.Align.Bottom);
			Singletons.dialogueWindow.setVisible(false);
			this.addChild(Singletons.dialogueWindow);
			Singletons.inventoryWindow = new InventoryWindow();
			this.addChild(Singletons.inventoryWindow);
			Singletons.healthBarAnim = new HealthBarAnim();
			this.addChild(Singletons.healthBarAnim);
			Singletons.triggerBarAnim = new TriggerBarAnim();
			this.addChild(Singletons.triggerBarAnim);
			Singletons.functionBarAnim = new FunctionBarAnim();
			this.addChild(Singletons.functionBarAnim);
			Singletons.statusBarAnim = new StatusBarAnim();
			this.addChild(Singletons.statusBarAnim);
			Singletons.infoTextAnim = new InfoTextAnim();
			Singletons.infoTextAnim.setVisible(false);
			this.addChild(Singletons.infoTextAnim);
			this.moveButtonHilite = new ImageAnim("MobileHilite", "rogue/images/interface/moveButtonHilite", 0, -12, AnimObject.Align.Center);
			this.moveButtonHilite.setZOffset(1f);
			this.moveButtonHilite.setVisible(false);
			this.addChild(this.moveButtonHilite);
			this.restButtonHilite = new ImageAnim("MobileHilite", "rogue/images/interface/restButtonHilite", 0, -12, AnimObject.Align.Center);
			this.restButtonHilite.setZOffset(1f);
			this.restButtonHilite.setVisible(false);
			this.addChild(this.restButtonHilite);
			Singletons.highscoreWindow = new HighscoreWindow(0, 40);
			Singletons.highscoreWindow.setVisible(false);
			this.addChild(Singletons.highscoreWindow);
			Singletons.achievementWindow = new AchievementWindow(0, 40);
			Singletons.achievementWindow.setVisible(false);
			this.addChild(Singletons.achievementWindow);
			this.abilityGainWindow = new AbilityGainWindow(0, 40);
			this.abilityGainWindow.setVisible(false);
			this.addChild(this.abilityGainWindow);
			this.talentGainWindow = new TalentGainWindow(0, 40);
			this.talentGainWindow.setVisible(false);
			this.addChild(this.talentGainWindow);
			Singletons.manualWindow = new ManualWindow(20, 0);
			Singletons.manualWindow.setVisible(false);
			this.addChild(Singletons.manualWindow);
			Singletons.tcgAlbumWindow = new TcgAlbumWindow(20, 0);
			Singletons.tcgAlbumWindow.setVisible(false);
			this.addChild(Singletons.tcgAlbumWindow);
			Singletons.giftWindow = new GiftWindow(0, 0);
			Singletons.giftWindow.setVisible(false);
			this.addChild(Singletons.giftWindow);
			// The gamepad help image is picked by language and drawn at 1.5 scale on retina.
			// Button 22 toggles it, and while it is visible the arrow buttons open function
			// windows.
			string path = Localization.isChinese() ? "rogue/images/interface/gamepadInfo1" : "rogue/images/interface/gamepadInfo0";
			Singletons.gamepadInfo = new ImageAnim("GamepadInfo", path, 0, 0, AnimObject.Align.Center);
			Singletons.gamepadInfo.setVisible(false);
			Singletons.gamepadInfo.setZOffset(1.5f);
			if (Singletons.RETINA)
			{
				Singletons.gamepadInfo.setScale(1.5f, false);
			}
			this.addChild(Singletons.gamepadInfo);
		}

		/// <summary>
		/// Picks the object that gets keyboard focus: the town window's own target when it is
		/// shown, then the ability-gain window's, and otherwise the screen shadow that feeds
		/// handleInputEvent. With ignoreLayers set, both windows are skipped and the shadow is
		/// returned directly. The talent-gain window is not part of this choice.
		/// </summary>
		public AnimObject getFocusTarget(bool ignoreLayers = false)
		{
			if (!ignoreLayers)
			{
				if (Singletons.townWindow.isShown())
				{
					return Singletons.townWindow.getFocusTarget();
				}
				if (this.abilityGainWindow.isShown())
				{
					return this.abilityGainWindow.getFocusTarget();
				}
			}
			return this.screenShadow;
		}

		/// <summary>
		/// Chooses the music track from the player's completed game events. FINAL_PHASE_4 overrides
		/// everything. Otherwise encounter tracks are used only when an area exists and an
		/// encounter or quest is in progress, and the checks run in a fixed priority where the
		/// first match returns. Most boss tracks need the SPAWNED event without the matching KILLED
		/// or FINISHED event. The puzzle, chieftain and caretaker tracks need only their start
		/// event. Example: with BALTHAR and STEALER both spawned and neither killed, Balthar's
		/// track plays.
		/// </summary>
		public Music getCurrentMusic()
		{
			if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_4))
			{
				return Music.HeroScreen;
			}
			if (Singletons.area != null && (Singletons.player.isEncounterInProgress() || Singletons.player.isQuestInProgress()))
			{
				if (Singletons.player.isCompleted(Player.GameEvent.BALTHAR_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.BALTHAR_KILLED))
				{
					return Music.AxBalthar;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.STEALER_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.STEALER_KILLED))
				{
					return Music.AxStealer;
				}
				if ((Singletons.player.isCompleted(Player.GameEvent.SKALDIR_1_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.SKALDIR_1_KILLED)) || (Singletons.player.isCompleted(Player.GameEvent.SKALDIR_2_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.SKALDIR_2_KILLED)))
				{
					return Music.AxSkaldir;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.MARKSMAN_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.MARKSMAN_FINISHED))
				{
					return Music.AxMarksman;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.BIERKOFF_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.BIERKOFF_KILLED))
				{
					return Music.AxBierkoff;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.OUTCAST_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.OUTCAST_FINISHED))
				{
					return Music.AxOutcast;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.CALFAXX_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.CALFAXX_KILLED))
				{
					return Music.AxCalfaxx;
				}
				// While PEARGELE is spawned and not killed, Shaydana's track plays until
				// SHAYDANA_KILLED is recorded, and after that the same branch plays Peargele's
				// track.
				if (Singletons.player.isCompleted(Player.GameEvent.PEARGELE_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.PEARGELE_KILLED))
				{
					if (!Singletons.player.isCompleted(Player.GameEvent.SHAYDANA_KILLED))
					{
						return Music.AxShaydana;
					}
					return Music.AxPeargele;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.PUZZLE_STARTED))
				{
					return Music.AxPuzzle;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.DREAMWEAVER_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.DREAMWEAVER_KILLED))
				{
					return Music.AxDreamweaver;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.CHIEFTAIN_SPAWNED))
				{
					return Music.AxChieftain;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.CARETAKER_STARTED))
				{
					return Music.AxCaretaker;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.CEMETERY_STARTED) && !Singletons.player.isCompleted(Player.GameEvent.CEMETERY_FINISHED))
				{
					return Music.AxCemetery;
				}
				if (Singletons.player.isCompleted(Player.GameEvent.SALESMAN_STARTED) && !Singletons.player.isCompleted(Player.GameEvent.SALESMAN_FINISHED))
				{
					return Music.AxSalesman;
				}
				// An encounter or quest with no matching event pair gets generic action music.
				// Outside them, or with no area, the regular screen track plays.
				return Music.ActionMusic;
			}
			return Music.GameScreen;
		}

		/// <summary>
		/// Empty override, so setEnabled calls on this screen, including the one in setVisible,
		/// never reach the base class.
		/// </summary>
		public override void setEnabled(bool enabled)
		{
		}

		/// <summary>
		/// Shows or hides the screen and everything tied to it. Showing resets the ability window
		/// and then takes one of two paths. If the player is flagged in town, it opens the town
		/// window. Otherwise it resets the town window and shows the dungeon area with the matching
		/// music and background. Focus is requested last, so a town window just shown can receive
		/// it. Hiding stops music, hides the area and restores the default mouse cursor.
		/// </summary>
		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			if (visible)
			{
				this.setEnabled(true);
				this.abilityGainWindow.reset();
				if (Singletons.player.isCompleted(Player.GameEvent.IS_IN_TOWN))
				{
					Singletons.townWindow.show();
				}
				else
				{
					Singletons.townWindow.reset();
					Singletons.areaAnim.setVisible(true);
					SoundDefines.playMusic(this.getCurrentMusic());
					Singletons.client.setBackground(Background.GameScreen);
				}
				AnimObject.gfx.requestFocus(this.getFocusTarget());
			}
			else
			{
				SoundDefines.stopMusic();
				Singletons.areaAnim.setVisible(false);
				Singletons.client.setMouseCursor(MouseCursor.Default);
			}
			// The spellbook and inventory follow the screen's visibility but are closed in both
			// cases, and the loot window is closed, so every show starts with these windows shut.
			// The ability, talent and gamepad-info overlays are hidden here whatever the argument
			// is.
			if (Singletons.spellbookWindow != null)
			{
				Singletons.spellbookWindow.setVisible(visible);
				Singletons.spellbookWindow.hide();
			}
			if (Singletons.inventoryWindow != null)
			{
				Singletons.inventoryWindow.setVisible(visible);
				Singletons.inventoryWindow.hide();
			}
			if (Singletons.lootWindow != null)
			{
				Singletons.lootWindow.hide();
			}
			if (Singletons.healthBarAnim != null)
			{
				Singletons.healthBarAnim.setVisible(visible);
			}
			if (Singletons.statusBarAnim != null)
			{
				Singletons.statusBarAnim.setVisible(visible);
			}
			if (this.abilityGainWindow != null)
			{
				this.abilityGainWindow.setVisible(visible: false);
			}
			if (this.talentGainWindow != null)
			{
				this.talentGainWindow.setVisible(visible: false);
			}
			if (Singletons.gamepadInfo != null)
			{
				Singletons.gamepadInfo.setVisible(visible: false);
			}
		}

		public void setMoveButtonHilite(bool visible)
		{
			this.moveButtonHilite.setVisible(visible);
		}

		public void setRestButtonHilite(bool visible)
		{
			this.restButtonHilite.setVisible(visible);
		}

		/// <summary>
		/// Prepares a play session. It subscribes to the player's creature events (exitGame undoes
		/// this), resets the cursor, log and effect icons, and builds a small cell map with the
		/// player at its up entrance when no area is loaded. The order matters: the area must exist
		/// before setCenterOnCreature and showPrefabs. The game state is set to WaitForInput last,
		/// so handleInputEvent accepts commands only after setup.
		/// </summary>
		public void enterGame()
		{
			Singletons.player.addCreatureListener(this);
			Singletons.spellbookWindow.enterGame();
			Singletons.triggerBarAnim.enterGame();
			Singletons.inventoryWindow.setCursorLocation(0, 0);
			Singletons.cursorAnim.clearData(lastTarget: true);
			Singletons.combatLog.clear();
			this.statusEffects.updateEffects();
			Singletons.tcgAlbumWindow.enterGame();
			if (Singletons.area == null)
			{
				Area area = MapUtils.createArea(MapType.CellMap, MapSize.Small, 2, updateFov: true);
				Location location = area.getEntranceUp();
				Singletons.setArea(area, location, true);
				// A companion is spawned only for a brand-new character: zero turns played in
				// Statistics, no friends yet, and isCanisWoofus true. The beast needs a free
				// adjacent cell (allowActor false). When getRandomAdjacentLocation returns null,
				// no companion appears. It targets and befriends the player, and the collar item
				// is added to the player's items when Achievements.isWoofsCollar returns true.
				if (Statistics.get(Statistic.TURNS_PLAYED) == 0L && Singletons.player.getFriendCount() == 0 && Singletons.player.isCanisWoofus())
				{
					location = Singletons.area.getRandomAdjacentLocation(location.x, location.y, allowActor: false);
					if (location != null)
					{
						Creature creature = new Beast("Woof");
						if (creature != null)
						{
							Singletons.area.addCreature(creature, location.x, location.y);
							creature.setTarget(new Target(Singletons.player));
							creature.addFriend(Singletons.player);
							if (Achievements.isWoofsCollar())
							{
								Item item = Item.createItem("Dog Collar", true);
								Singletons.player.getItemArray().addItem(item);
							}
						}
					}
				}
			}
			Singletons.areaAnim.setCenterOnCreature(Singletons.player);
			Singletons.areaAnim.showPrefabs();
			// Shows the first of the three introduction tutorials that is not yet completed, so at
			// most one tutorial opens per entry.
			if (!Achievements.isCompleted(Tutorial.INTRODUCTION_1))
			{
				Singletons.dialogueWindow.showTutorial(Tutorial.INTRODUCTION_1);
			}
			else if (!Achievements.isCompleted(Tutorial.INTRODUCTION_2))
			{
				Singletons.dialogueWindow.showTutorial(Tutorial.INTRODUCTION_2);
			}
			else if (!Achievements.isCompleted(Tutorial.MOVE_BUTTONS))
			{
				Singletons.dialogueWindow.showTutorial(Tutorial.MOVE_BUTTONS);
			}
			GameLogic.setGameState(GameState.WaitForInput);
		}

		/// <summary>
		/// Undoes enterGame's setup for the cursor, spellbook, trigger bar, town window and
		/// prefabs. The player may already be gone at this point, so the listener is removed only
		/// when a player exists.
		/// </summary>
		public void exitGame()
		{
			Singletons.cursorAnim.clearData(lastTarget: true);
			Singletons.spellbookWindow.exitGame();
			Singletons.triggerBarAnim.exitGame();
			Singletons.townWindow.exitGame();
			Singletons.areaAnim.hidePrefabs();
			if (Singletons.player != null)
			{
				Singletons.player.removeCreatureListener(this);
			}
		}

		public void showTrainer(Trainer trainer)
		{
			this.talentGainWindow.show(trainer);
		}

		/// <summary>
		/// Floats text at map cell (x, y) for time units, 1000 by default. Nothing is shown when
		/// there is no area, the cell is not known to the player, or the cell is out of hearing
		/// range. The position becomes an offset from the player: cell (12, 7) with the player at
		/// (10, 9) is drawn at (2, -2) in the centred layer.
		/// </summary>
		public void showCombatText(string text, Color32 color, int x, int y, int time = 1000)
		{
			if (Singletons.area != null && Singletons.area.isKnown(x, y) && SoundDefines.isWithinHearRange(new Location(x, y)))
			{
				// Linear search for the first idle animation. When all 32 are visible, the text is
				// silently dropped.
				for (int i = 0; i < this.combatTextAnims.Length; i++)
				{
					if (!this.combatTextAnims[i].isVisible())
					{
						this.combatTextAnims[i].show(text, color, x - Singletons.player.getX(), y - Singletons.player.getY(), time);
						break;
					}
				}
			}
		}

		/// <summary>
		/// startAction switches to action music for a sequence, and finishAction goes back to
		/// whatever getCurrentMusic picks from the current game events.
		/// </summary>
		public void startAction(Music actionMusic = Music.ActionMusic)
		{
			SoundDefines.playMusic(actionMusic);
		}

		public void finishAction()
		{
			SoundDefines.playMusic(this.getCurrentMusic());
		}

		/// <summary>
		/// GameLogic only updates while the town window is not visible, so the dungeon does not
		/// advance while the town is open.
		/// </summary>
		public override void update()
		{
			if (!Singletons.townWindow.isVisible())
			{
				GameLogic.update();
			}
		}

		/// <summary>
		/// True when any window that takes over input is up: the town window (checked by
		/// visibility), or the spellbook, inventory, loot, dialogue, card album or gift window
		/// (checked by isShown). Handlers use it to refuse map actions such as jump, travel,
		/// attack, search, rest and the function keys. The enchant, manual, highscore and
		/// achievement windows are not part of this check.
		/// </summary>
		private bool windowsAreShown()
		{
			if (!Singletons.townWindow.isVisible() && !Singletons.spellbookWindow.isShown() && !Singletons.inventoryWindow.isShown() && !Singletons.lootWindow.isShown() && !Singletons.dialogueWindow.isShown() && !Singletons.tcgAlbumWindow.isShown())
			{
				return Singletons.giftWindow.isShown();
			}
			return true;
		}

		/// <summary>
		/// Cancels or closes one thing per press, in priority order: a pending targeting cursor or
		/// talent, then the spellbook, inventory, loot window, card album and gift window. The main
		/// menu opens only when none of these is active.
		/// </summary>
		public void handleEscapeButton()
		{
			// A visible cursor or a nonzero GameLogic talent means a targeting action is pending.
			// Cancelling clears the talent, channeling, quick moving and quick shooting. If the
			// cursor carries talent 4, the log reports a finished quick shot and the turn is
			// skipped. Otherwise a plain cancel costs no turn. The cursor is cleared only after
			// its talent has been read.
			if (Singletons.cursorAnim.isVisible() || GameLogic.getTalent() != 0)
			{
				GameLogic.setTalent(0);
				Singletons.player.setChanneler(null);
				Singletons.player.setQuickMoving(quickMoving: false);
				Singletons.player.setQuickShooting(quickShooting: false);
				if (Singletons.cursorAnim.getTalent() == 4L)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Quick shot finished."));
					GameLogic.skipTurn();
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Action cancelled."));
				}
				Singletons.cursorAnim.clearData(lastTarget: false);
			}
			else if (Singletons.spellbookWindow.isShown())
			{
				// Closing the spellbook while channeling also stops the channel and logs a
				// cancellation.
				if (Singletons.player.isChanneling())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Action cancelled."));
					Singletons.player.setChanneler(null);
				}
				Singletons.spellbookWindow.hide();
			}
			else if (Singletons.inventoryWindow.isShown())
			{
				// Select, DeadlyThrow and BindRing are item choices for a pending action, so
				// closing them logs a cancellation, and other modes close silently. A loot window
				// shown beside the inventory is closed with it.
				switch (Singletons.inventoryWindow.getMode())
				{
				case InventoryMode.Select:
				case InventoryMode.DeadlyThrow:
				case InventoryMode.BindRing:
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Action cancelled."));
					break;
				}
				Singletons.inventoryWindow.hide();
				if (Singletons.lootWindow.isShown())
				{
					Singletons.lootWindow.hide();
				}
			}
			else if (Singletons.lootWindow.isShown())
			{
				Singletons.lootWindow.hide();
			}
			else if (Singletons.tcgAlbumWindow.isShown())
			{
				Singletons.tcgAlbumWindow.hide();
			}
			else if (Singletons.giftWindow.isShown())
			{
				Singletons.giftWindow.hide();
			}
			else
			{
				Singletons.client.handleGUIEvent(GUIEvent.MainMenu);
			}
		}

		/// <summary>
		/// Maps function index 0 to 4 (F1 to F5, or gamepad arrows while the gamepad info is shown)
		/// to the manual, highscores, achievements, challenges and the test hook, but only when no
		/// input window is up. On retina the manual opens as a separate GUI menu, and otherwise as
		/// the in-screen window. Index 3 is ignored while Alt is held. With windows up, index 0 in
		/// BagFetch mode transmutes all loot-window items instead.
		/// </summary>
		public void handleFunctionButton(int button)
		{
			if (!this.windowsAreShown())
			{
				switch (button)
				{
				case 0:
					if (Singletons.RETINA)
					{
						Singletons.client.handleGUIEvent(GUIEvent.ManualMenu);
					}
					else
					{
						Singletons.manualWindow.show();
					}
					break;
				case 1:
					Singletons.highscoreWindow.show();
					break;
				case 2:
					Singletons.achievementWindow.show(challengeWindow: false);
					break;
				case 3:
					if (!AnimObject.gfx.altPressed())
					{
						Singletons.achievementWindow.show(challengeWindow: true);
					}
					break;
				case 4:
					Main.Tester.handleTestEvent();
					break;
				}
			}
			else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch && button == 0)
			{
				Singletons.lootWindow.transmuteAllItems();
			}
		}

		/// <summary>
		/// Tab flips paired inventory modes, Buy with Sell and BagFetch with BagStash. The loot
		/// tooltip then points at the item of the side that becomes active: the inventory window's
		/// item when switching to Sell or BagStash, and the loot window's item when switching to
		/// Buy or BagFetch. Other inventory modes ignore Tab. With no inventory, Tab closes the
		/// loot window, and with neither window open it toggles the hotkey group.
		/// </summary>
		public void handleTabButton()
		{
			if (Singletons.inventoryWindow.isShown())
			{
				if (Singletons.inventoryWindow.getMode() == InventoryMode.Buy)
				{
					Singletons.inventoryWindow.toggleShown(InventoryMode.Sell);
					Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
					SoundDefines.playDefaultFocusSound();
				}
				else if (Singletons.inventoryWindow.getMode() == InventoryMode.Sell)
				{
					Singletons.inventoryWindow.toggleShown(InventoryMode.Buy);
					Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
					SoundDefines.playDefaultFocusSound();
				}
				else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch)
				{
					Singletons.inventoryWindow.toggleShown(InventoryMode.BagStash);
					Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
					SoundDefines.playDefaultFocusSound();
				}
				else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
				{
					Singletons.inventoryWindow.toggleShown(InventoryMode.BagFetch);
					Singletons.lootTipWindow.setItem(Singletons.lootWindow.getItem());
					SoundDefines.playDefaultFocusSound();
				}
			}
			else if (Singletons.lootWindow.isShown())
			{
				Singletons.lootWindow.hide();
			}
			else
			{
				KeyConfig.toggleHotkeyGroup();
				SoundDefines.playDefaultFocusSound();
			}
		}

		/// <summary>
		/// Hold-to-loot: a press opens the loot window and a release closes it, giving the cursor
		/// back to the inventory when that stays open. Nothing happens while a targeting cursor is
		/// visible or while the inventory mode's numeric value is 5 or more. The spellbook closes
		/// on both press and release. Opening is refused, with a log line and sound, when the
		/// player is blinded, confused, polymorphed or shapeshifted.
		/// </summary>
		public void handleLootButton(bool pressed)
		{
			if (Singletons.cursorAnim.isVisible() || (int)Singletons.inventoryWindow.getMode() >= 5)
			{
				return;
			}
			if (Singletons.spellbookWindow.isShown())
			{
				Singletons.spellbookWindow.hide();
			}
			if (!pressed || Singletons.lootWindow.isShown())
			{
				if (!pressed && Singletons.lootWindow.isShown())
				{
					Singletons.lootWindow.hide();
					if (Singletons.inventoryWindow.isShown())
					{
						Singletons.inventoryWindow.showCursor();
					}
				}
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't loot while blinded."));
				SoundDefines.playSound(Sound.CantUse);
				return;
			}
			if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't loot while confused."));
				SoundDefines.playSound(Sound.CantUse);
				return;
			}
			if (Singletons.player.isPolymorphed())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't loot while polymorphed."));
				SoundDefines.playSound(Sound.CantUse);
				return;
			}
			if (Singletons.player.isShapeshifted())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't loot while shapeshifted."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else
			{
				Singletons.lootWindow.show();
			}
		}

		/// <summary>
		/// While the inventory is shown, puts the player's stats string in the shared default
		/// tooltip, 360 pixels wide on retina and 240 otherwise, to the left of the inventory
		/// window. Example on non-retina with the window at (500, 100) and getWidth returning 240:
		/// x = 500 - 240 - 10 = 250 and y = 100 + 155 = 255. The key release, or the release of
		/// trigger 9 or gamepad button 1, hides it.
		/// </summary>
		public void handlePrimaryUseButton()
		{
			if (Singletons.inventoryWindow.isShown())
			{
				ToolTipAnim.defaultToolTip.setText(Singletons.player.getStatsString(), Singletons.RETINA ? 360 : 240);
				ToolTipAnim.defaultToolTip.setVisible(visible: true);
				ToolTipAnim.defaultToolTip.setPosition(Singletons.inventoryWindow.getScreenX() - ToolTipAnim.defaultToolTip.getWidth() + GameScreen.getStatsOffsetX(), Singletons.inventoryWindow.getScreenY() + GameScreen.getStatsOffsetY());
			}
		}

		/// <summary>
		/// Shows the combat log history while the key is held, unless the spellbook or inventory is
		/// shown. The key release in handleInputEvent hides it again.
		/// </summary>
		public void handleSecondaryUseButton()
		{
			if (!Singletons.spellbookWindow.isShown() && !Singletons.inventoryWindow.isShown())
			{
				Singletons.combatLog.showHistory();
			}
		}

		/// <summary>
		/// Enter goes to the topmost active target: the cursor action, then the spellbook, enchant
		/// window, loot window and inventory. The loot window and inventory take it only at opacity
		/// exactly 1.
		/// </summary>
		public void handleEnterButton()
		{
			if (Singletons.cursorAnim.isVisible())
			{
				Singletons.cursorAnim.finishCursorAction();
				return;
			}
			if (Singletons.spellbookWindow.isShown())
			{
				Singletons.spellbookWindow.handleEnterButton();
				return;
			}
			if (Singletons.enchantWindow.isShown())
			{
				Singletons.enchantWindow.handleEnterButton();
				return;
			}
			if (Singletons.lootWindow.isShown() && Singletons.lootWindow.getOpacity() == 1f)
			{
				Singletons.lootWindow.handleEnterButton(quick: false);
				return;
			}
			if (Singletons.inventoryWindow.isShown() && Singletons.inventoryWindow.getOpacity() == 1f)
			{
				Singletons.inventoryWindow.handleEnterButton();
				return;
			}
			// Otherwise GameLogic.enter runs at most once per 2000 units of Sequencer time. With
			// entryTime 5000, a press at 6500 is ignored and leaves entryTime alone, while a press
			// at 7001 runs and sets entryTime to 7001.
			if (Sequencer.getCurrentTime() > Singletons.entryTime + 2000)
			{
				Singletons.entryTime = Sequencer.getCurrentTime();
				GameLogic.enter();
			}
		}

		/// <summary>
		/// A direction goes first to whichever cursor is active: the targeting cursor, then the
		/// spellbook, enchant, loot or inventory cursor. On the map, Ctrl or forceUse turns it into
		/// GameLogic.use in that direction; right-clicks and stick code 11 pass forceUse. Shift
		/// turns it into combat log scrolling. Otherwise the player moves.
		/// </summary>
		public void handleMoveButton(int dx, int dy, bool forceUse = false)
		{
			if (Singletons.cursorAnim.isVisible())
			{
				Singletons.cursorAnim.move(dx, dy);
				return;
			}
			if (Singletons.spellbookWindow.isShown())
			{
				Singletons.spellbookWindow.moveCursor(dx, dy);
				return;
			}
			if (Singletons.enchantWindow.isShown())
			{
				Singletons.enchantWindow.moveCursor(dx, dy);
				return;
			}
			if (Singletons.lootWindow.isShown() && Singletons.lootWindow.getOpacity() == 1f)
			{
				Singletons.lootWindow.moveCursor(dx, dy);
				return;
			}
			if (Singletons.inventoryWindow.isShown() && Singletons.inventoryWindow.getOpacity() == 1f)
			{
				Singletons.inventoryWindow.moveCursor(dx, dy);
				return;
			}
			if (AnimObject.gfx.ctrlPressed() || forceUse)
			{
				GameLogic.use(dx, dy);
			}
			else if (AnimObject.gfx.shiftPressed())
			{
				// With Shift, up and down scroll one line, up-right and down-right one page, and
				// up-left and down-left jump to the start and end. Pure left and right do nothing.
				if (dx == 0 && dy == -1)
				{
					Singletons.combatLog.handleKeyUp();
				}
				else if (dx == 0 && dy == 1)
				{
					Singletons.combatLog.handleKeyDown();
				}
				else if (dx == 1 && dy == -1)
				{
					Singletons.combatLog.handlePageUp();
				}
				else if (dx == 1 && dy == 1)
				{
					Singletons.combatLog.handlePageDown();
				}
				else if (dx == -1 && dy == -1)
				{
					Singletons.combatLog.handleHomeKey();
				}
				else if (dx == -1 && dy == 1)
				{
					Singletons.combatLog.handleEndKey();
				}
			}
			else
			{
				GameLogic.move(dx, dy);
			}
		}

		/// <summary>
		/// Rests only when no cursor and no input window is up, and Ctrl or fullRest asks for a
		/// full rest. handleInputEvent clears GameLogic.fullRest again when a key other than
		/// Pri_Use or Rest is pressed or released in a later game state.
		/// </summary>
		public void handleRestButton(bool fullRest = false)
		{
			if (!Singletons.cursorAnim.isVisible() && !this.windowsAreShown())
			{
				GameLogic.rest(fullRest || AnimObject.gfx.ctrlPressed());
			}
		}

		/// <summary>
		/// With the spellbook open, the hotkey number goes to the spellbook's setHotkey. Otherwise
		/// the spellbook uses that hotkey with selfCast false.
		/// </summary>
		public void handleHotkeyButton(int hotkey)
		{
			if (Singletons.spellbookWindow.isShown())
			{
				Singletons.spellbookWindow.setHotkey(hotkey);
				return;
			}
			Singletons.spellbookWindow.handleHotkeyButton(hotkey, selfCast: false);
		}

		/// <summary>
		/// Jump takes two steps. Once the checks pass, this method only logs a prompt and switches
		/// GameLogic to WaitForJump. The next direction key, click, stick push or arrow is consumed
		/// by handleInputEvent's WaitForJump branch, which calls jumpAt, and Escape or a
		/// right-click cancels. Checks run in the order snare, blindness, confusion, levitation,
		/// swimming, energy, and only the first failure is reported. Zero energy is allowed when
		/// the player has the Leap of Faith legendary effect.
		/// </summary>
		public void handleJumpButton()
		{
			if (Singletons.cursorAnim.isVisible() || this.windowsAreShown())
			{
				return;
			}
			if (Actions.isSnared(Singletons.player))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't jump while snared."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't jump while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't jump while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isLevitated())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't jump while levitated."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Actions.isSwimming(Singletons.player))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't jump while swimming."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.getEnergy() == 0 && !Singletons.player.hasLegendaryEffect("Leap of Faith"))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You are too tired to jump at the moment."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else
			{
				if (Singletons.MOBILE)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Tap up, down, left or right to jump at the selected direction."));
				}
				else
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Press %s, %s, %s, or %s, to jump at the selected direction.", "$7[Up]$0", "$7[Down]$0", "$7[Left]$0", "$7[Right]$0"));
				}
				SoundDefines.playDefaultClickSound();
				GameLogic.setGameState(GameState.WaitForJump);
			}
		}

		/// <summary>
		/// Toggles the weapon set when no cursor or spellbook is up and the player is not blinded,
		/// confused, polymorphed or shapeshifted. With the inventory shown, it works only in an
		/// equippable mode. windowsAreShown is not checked, so the key also works while, for
		/// example, the loot window alone is open.
		/// </summary>
		public void handleSwapButton()
		{
			if (!Singletons.cursorAnim.isVisible() && !Singletons.spellbookWindow.isShown())
			{
				if (Singletons.player.isBlinded())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't swap items while blinded."));
					SoundDefines.playSound(Sound.CantUse);
				}
				else if (Singletons.player.isConfused())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't swap items while confused."));
					SoundDefines.playSound(Sound.CantUse);
				}
				else if (Singletons.player.isPolymorphed())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't swap items while polymorphed."));
					SoundDefines.playSound(Sound.CantUse);
				}
				else if (Singletons.player.isShapeshifted())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't swap items while shapeshifted."));
					SoundDefines.playSound(Sound.CantUse);
				}
				else if (!Singletons.inventoryWindow.isShown() || Singletons.inventoryWindow.isEquippableMode())
				{
					Singletons.inventoryWindow.toggleWeaponSet();
				}
			}
		}

		/// <summary>
		/// With a targeting cursor up, this key switches a Select-type target to choosing an item.
		/// That applies to a cast cursor whose spell has Select targeting, or a scroll cursor whose
		/// item is a Scroll with a Select effect. The inventory opens in Select mode and the cursor
		/// is hidden, and any other cursor ignores the key. Without a cursor, it toggles the Equip
		/// view after the usual condition checks and closes the spellbook.
		/// </summary>
		public void handleEquipButton()
		{
			if (Singletons.cursorAnim.isVisible())
			{
				if (Singletons.cursorAnim.getType() == CursorType.Cast)
				{
					if (Spells.getTargetType(Singletons.cursorAnim.getSpell()) == TargetType.Select)
					{
						Singletons.inventoryWindow.toggleShown(InventoryMode.Select);
						Singletons.cursorAnim.setVisible(visible: false);
					}
				}
				else if (Singletons.cursorAnim.getType() == CursorType.Scroll && (object)Singletons.cursorAnim.getItem() is Scroll && Scrolls.getTargetType(((Scroll)(object)Singletons.cursorAnim.getItem()).getEffect()) == TargetType.Select)
				{
					Singletons.inventoryWindow.toggleShown(InventoryMode.Select);
					Singletons.cursorAnim.setVisible(visible: false);
				}
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't equip or use items while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't equip or use items while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isPolymorphed())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't equip or use items while polymorphed."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isShapeshifted())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't equip or use items while shapeshifted."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else
			{
				Singletons.inventoryWindow.toggleShown(InventoryMode.Equip);
				if (Singletons.spellbookWindow.isShown())
				{
					Singletons.spellbookWindow.hide();
				}
			}
		}

		/// <summary>
		/// Sorts the window in front. In Fetch mode (the stash box) and in BagFetch mode the loot
		/// window is sorted. Only the third branch, for equippable inventory modes with no cursor
		/// or spellbook, checks the player's condition first.
		/// </summary>
		public void handleSortButton()
		{
			if (Singletons.inventoryWindow.getMode() == InventoryMode.Fetch)
			{
				if (Singletons.lootWindow.sortItems(null))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Stash box sorted successfully."));
					SoundDefines.playSound(Sound.LootItem, Singletons.player);
				}
			}
			else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch)
			{
				if (Singletons.lootWindow.sortItems(null))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Inventory sorted successfully."));
					SoundDefines.playSound(Sound.LootItem, Singletons.player);
				}
			}
			else if (!Singletons.cursorAnim.isVisible() && !Singletons.spellbookWindow.isShown() && Singletons.inventoryWindow.isEquippableMode())
			{
				System.Collections.Generic.List<Item> list = new System.Collections.Generic.List<Item>();
				if (Singletons.player.isBlinded())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't sort items while blinded."));
					SoundDefines.playSound(Sound.CantUse);
					return;
				}
				if (Singletons.player.isConfused())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't sort items while confused."));
					SoundDefines.playSound(Sound.CantUse);
					return;
				}
				if (Singletons.player.isPolymorphed())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't sort items while polymorphed."));
					SoundDefines.playSound(Sound.CantUse);
					return;
				}
				if (Singletons.player.isShapeshifted())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't sort items while shapeshifted."));
					SoundDefines.playSound(Sound.CantUse);
					return;
				}
				// sortItems fills the list with items when it fails. Each listed item is then
				// dropped on the player's cell with its own log line, or reported as lost when no
				// area exists. A failed sort that leaves the list empty prints nothing.
				if (Singletons.inventoryWindow.sortItems(list))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Inventory sorted successfully."));
					SoundDefines.playSound(Sound.LootItem, Singletons.player);
				}
				else if (list.Count > 0)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Something went wrong while sorting the inventory."));
					if (Singletons.area != null)
					{
						int x = Singletons.player.getX();
						int y = Singletons.player.getY();
						for (int i = 0; i < list.Count; i++)
						{
							Item item = list[i];
							Singletons.area.addItem(item, x, y);
							SoundDefines.playSound(Sound.DropItem, Singletons.player);
							Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Your %s was dropped on the ground.", item.getLowerCaseName()));
						}
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You probably lost some item but it could've been cursed!."));
					}
				}
			}
		}

		/// <summary>
		/// Calls GameLogic.travel when no cursor or input window is up and the player's condition
		/// allows it. handleInputEvent's WaitForTravel branch then accepts Enter to finish travel,
		/// and Escape or a right-click to cancel.
		/// </summary>
		public void handleTravelButton()
		{
			if (Singletons.cursorAnim.isVisible() || this.windowsAreShown())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't travel while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't travel while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isPolymorphed())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't travel while polymorphed."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isShapeshifted())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't travel while shapeshifted."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (!Singletons.lootWindow.isShown() && !Singletons.inventoryWindow.isShown())
			{
				GameLogic.travel();
			}
		}

		/// <summary>
		/// Opens the ranged attack cursor with GameLogic's current talent. The attack itself
		/// happens when Enter or a click finishes the cursor action.
		/// </summary>
		public void handleAttackButton()
		{
			if (Singletons.cursorAnim.isVisible() || this.windowsAreShown())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't make ranged attacks while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't make ranged attacks while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isPolymorphed())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't make ranged attacks while polymorphed."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isShapeshifted())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't make ranged attacks while shapeshifted."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else
			{
				Singletons.cursorAnim.showAttackCursor(GameLogic.getTalent());
				SoundDefines.playDefaultClickSound();
			}
		}

		/// <summary>
		/// Search is refused only for blindness and confusion. Polymorph and shapeshifting do not
		/// block it.
		/// </summary>
		public void handleSearchButton()
		{
			if (Singletons.cursorAnim.isVisible() || this.windowsAreShown())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't search while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't search while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else
			{
				GameLogic.search();
			}
		}

		public void handleDropButton()
		{
			if (Singletons.cursorAnim.isVisible())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't drop items while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't drop items while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isPolymorphed())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't drop items while polymorphed."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isShapeshifted())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't drop items while shapeshifted."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if ((int)Singletons.inventoryWindow.getMode() < 5)
			{
				Singletons.inventoryWindow.toggleShown(InventoryMode.Drop);
				if (Singletons.spellbookWindow.isShown())
				{
					Singletons.spellbookWindow.hide();
				}
			}
		}

		public void handleThrowButton()
		{
			if (Singletons.cursorAnim.isVisible())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't throw items while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't throw items while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isPolymorphed())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't throw items while polymorphed."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isShapeshifted())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't throw items while shapeshifted."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if ((int)Singletons.inventoryWindow.getMode() < 5)
			{
				// Before the Throw view opens, the inventory cursor is moved to the first thrown
				// weapon's stored position with the equipment slot cleared, so that weapon is
				// preselected. Without one, the cursor stays where it was.
				Item firstThrownWeapon = Singletons.player.getItemArray().getFirstThrownWeapon();
				if (firstThrownWeapon != null && (object)firstThrownWeapon is Weapon && ((Weapon)firstThrownWeapon).isThrown())
				{
					Singletons.inventoryWindow.setSlot(EquipmentSlot.Undefined);
					Singletons.inventoryWindow.setCursorLocation(firstThrownWeapon.getTempX(), firstThrownWeapon.getTempY());
				}
				Singletons.inventoryWindow.toggleShown(InventoryMode.Throw);
				if (Singletons.spellbookWindow.isShown())
				{
					Singletons.spellbookWindow.hide();
				}
			}
		}

		/// <summary>
		/// Puts up a Focus cursor for picking the target that friends are sent at. Silence blocks
		/// this unless the player knows the talent bit tested here or Actions.hailThePooch returns
		/// true. The player also needs at least one friend.
		/// </summary>
		public void handleFocusButton()
		{
			if (Singletons.cursorAnim.isVisible() || this.windowsAreShown())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't order friends while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't order friends while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isSilenced() && !Singletons.player.isTalentKnown(1073741824L) && !Actions.hailThePooch(Singletons.player))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't order friends while silenced."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.getFriendCount() == 0)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't order friends that you don't have."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else
			{
				Singletons.cursorAnim.setData(CursorType.Focus, 0, 0, 8, 0L, 0L);
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Select a target to send your friends at and press %s:", "$7[Enter]$0"));
				SoundDefines.playDefaultClickSound();
			}
		}

		/// <summary>
		/// Toggles the spellbook. The talent bit 131072L lets the player cast while polymorphed or
		/// silenced, and handleChatButton checks the same bit, while shapeshifting has no such
		/// bypass. The spellbook does not open while the town window is shown or the inventory mode
		/// is 5 or above, and opening it closes the inventory.
		/// </summary>
		public void handleCastButton()
		{
			if (Singletons.cursorAnim.isVisible())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or use talents while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or use talents while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isPolymorphed() && !Singletons.player.isTalentKnown(131072L))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or use talents while polymorphed."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isShapeshifted())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or use talents while shapeshifted."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isSilenced() && !Singletons.player.isTalentKnown(131072L))
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't cast spells or change hotkeys while silenced."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if ((int)Singletons.inventoryWindow.getMode() < 5 && !Singletons.townWindow.isShown())
			{
				Singletons.spellbookWindow.toggleShown();
				if (Singletons.inventoryWindow.isShown())
				{
					Singletons.inventoryWindow.hide();
				}
			}
		}

		/// <summary>
		/// Puts up a Look cursor unless the player is blinded or confused. Enter or a click then
		/// finishes the look.
		/// </summary>
		public void handleLookButton()
		{
			if (Singletons.cursorAnim.isVisible() || this.windowsAreShown())
			{
				return;
			}
			if (Singletons.player.isBlinded())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't look around while blinded."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else if (Singletons.player.isConfused())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't look around while confused."));
				SoundDefines.playSound(Sound.CantUse);
			}
			else
			{
				Singletons.cursorAnim.setData(CursorType.Look, 0, 0, 8, 0L, 0L);
				Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Select a target to look at and press %s:", "$7[Enter]$0"));
				SoundDefines.playDefaultClickSound();
			}
		}

		/// <summary>
		/// Ctrl+Chat toggles the combat log instead. Otherwise the key toggles the console, and
		/// silence is checked only when opening it.
		/// </summary>
		public void handleChatButton()
		{
			if (AnimObject.gfx.ctrlPressed())
			{
				Singletons.combatLog.handleToggleKey();
				return;
			}
			if (!Singletons.consoleAnim.isVisible())
			{
				if (Singletons.player.isSilenced() && !Singletons.player.isTalentKnown(131072L))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't chat while silenced, duh!"));
					SoundDefines.playSound(Sound.CantUse);
				}
				else
				{
					Singletons.consoleAnim.show();
				}
				return;
			}
			Singletons.consoleAnim.hide();
		}

		/// <summary>
		/// Single entry point for all input on the screen shadow. Nothing is handled while the
		/// default dialog is up or the area is quaking. With a player, GameLogic's state decides
		/// what an event means. WaitForInput runs normal commands. WaitForJump and WaitForTravel
		/// accept only their direction, confirm and cancel inputs. States 4 and above can only cut
		/// a full rest short or ask to skip animations. FOCUS_GAINED is handled afterwards in every
		/// case.
		/// </summary>
		public void handleInputEvent(InputEvent e)
		{
			if (DialogAnim.defaultDialog.isVisible() || Singletons.areaAnim.isQuaking())
			{
				return;
			}
			if (Singletons.player != null)
			{
				// key is the raw Unity key code, used for fixed keys and custom gamepad buttons.
				// key2 is the same key translated through the user's KeyConfig bindings.
				KeyCode key = e.getKey().keyCode;
				KeyConfig.Key key2 = KeyConfig.getKey(e.getKey().keyCode);
				GameState gameState = GameLogic.getGameState();
				if (gameState == GameState.WaitForInput)
				{
					switch (e.getID())
					{
					// Pressed and held-down events are treated alike, so holding a key repeats its
					// command. One key can pass through all three checks below: the fixed-key
					// switch, the custom gamepad mapping and the KeyConfig switch each run if they
					// match.
					case InputEvent.KEY_PRESSED:
					case InputEvent.KEY_HELD_DOWN:
						switch (key)
						{
						case KeyCode.Escape:
							this.handleEscapeButton();
							break;
						case KeyCode.Tab:
							this.handleTabButton();
							break;
						case KeyCode.F1:
						case KeyCode.F2:
						case KeyCode.F3:
						case KeyCode.F4:
						case KeyCode.F5:
							// Unity numbers F1 to F5 consecutively from 282, so F1 gives function
							// index 0 and F5 gives index 4.
							this.handleFunctionButton((int)key - 282);
							break;
						}
						// Custom gamepad buttons depend on context. Each code from
						// Gamepad.getKeyCode does an inventory or spellbook action when that
						// window is shown, and a map action otherwise.
						if (AnimObject.gfx.getGamepadType() == GamepadType.Custom)
						{
							// Button 21 acts on the inventory item under the cursor by mode: sell,
							// store, donate in Repair mode, stash, bag stash, and drop in any
							// other mode. With no inventory item, it casts the trigger bar's
							// hotkey on the player when the bar is up and the spellbook is closed,
							// and otherwise opens the attack cursor.
							if (key == Gamepad.getKeyCode(21))
							{
								if (Singletons.inventoryWindow.isShown() && Singletons.inventoryWindow.getItem() != null)
								{
									if (Singletons.inventoryWindow.getMode() == InventoryMode.Sell)
									{
										Singletons.inventoryWindow.sellItem(Singletons.inventoryWindow.getItem());
									}
									else if (Singletons.inventoryWindow.getMode() == InventoryMode.Store)
									{
										Singletons.inventoryWindow.storeItem(Singletons.inventoryWindow.getItem());
									}
									else if (Singletons.inventoryWindow.getMode() == InventoryMode.Repair)
									{
										Singletons.inventoryWindow.donateItem(Singletons.inventoryWindow.getItem());
									}
									else if (Singletons.inventoryWindow.getMode() == InventoryMode.Stash)
									{
										Singletons.inventoryWindow.stashItem(Singletons.inventoryWindow.getItem());
									}
									else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
									{
										Singletons.inventoryWindow.stashItemToBag(Singletons.inventoryWindow.getItem());
									}
									else
									{
										Singletons.inventoryWindow.dropItem(Singletons.inventoryWindow.getItem());
									}
								}
								else if (Singletons.triggerBarAnim.isShown() && !Singletons.spellbookWindow.isShown())
								{
									Singletons.spellbookWindow.handleHotkeyButton(Singletons.triggerBarAnim.getHotkey(), selfCast: true);
								}
								else
								{
									this.handleAttackButton();
								}
							}
							else if (key == Gamepad.getKeyCode(20))
							{
								// Button 20 binds or uses the trigger bar's hotkey while the bar
								// is shown, and acts as Enter otherwise.
								if (Singletons.triggerBarAnim.isShown())
								{
									if (Singletons.spellbookWindow.isShown())
									{
										Singletons.spellbookWindow.setHotkey(Singletons.triggerBarAnim.getHotkey());
									}
									else
									{
										Singletons.spellbookWindow.handleHotkeyButton(Singletons.triggerBarAnim.getHotkey(), selfCast: false);
									}
								}
								else
								{
									this.handleEnterButton();
								}
							}
							else if (key == Gamepad.getKeyCode(19))
							{
								// Button 19 cancels whenever any of these windows or the cursor is
								// up. Otherwise it searches, unless the trigger bar is shown.
								if (Singletons.giftWindow.isShown() || Singletons.tcgAlbumWindow.isShown() || Singletons.manualWindow.isShown() || Singletons.highscoreWindow.isShown() || Singletons.achievementWindow.isShown() || Singletons.spellbookWindow.isShown() || Singletons.lootWindow.isShown() || Singletons.inventoryWindow.isShown() || Singletons.cursorAnim.isVisible())
								{
									this.handleEscapeButton();
								}
								else if (!Singletons.triggerBarAnim.isShown())
								{
									this.handleSearchButton();
								}
							}
							else if (key == Gamepad.getKeyCode(18))
							{
								if (Singletons.inventoryWindow.isShown() && Singletons.inventoryWindow.getItem() != null)
								{
									Singletons.inventoryWindow.throwItem(Singletons.inventoryWindow.getItem());
								}
								else
								{
									this.handleJumpButton();
								}
							}
							else if (key == Gamepad.getKeyCode(2))
							{
								// Buttons 2 and 3 act as Tab while the inventory is shown, and
								// otherwise start Look and Focus respectively.
								if (Singletons.gameScreen.isVisible() && Singletons.inventoryWindow.isShown())
								{
									this.handleTabButton();
								}
								else
								{
									this.handleLookButton();
								}
							}
							else if (key == Gamepad.getKeyCode(3))
							{
								if (Singletons.gameScreen.isVisible() && Singletons.inventoryWindow.isShown())
								{
									this.handleTabButton();
								}
								else
								{
									this.handleFocusButton();
								}
							}
							else if (key == Gamepad.getKeyCode(0))
							{
								// Buttons 0 and 1 show the trigger bar with rightTrigger false or
								// true, closing the loot window first. While the inventory is
								// shown, button 1 shows the stats tooltip instead and button 0
								// does nothing. Their releases hide these again.
								if (!Singletons.inventoryWindow.isShown())
								{
									if (Singletons.lootWindow.isShown())
									{
										Singletons.lootWindow.hide();
									}
									Singletons.triggerBarAnim.show(rightTrigger: false);
								}
							}
							else if (key == Gamepad.getKeyCode(1))
							{
								if (Singletons.inventoryWindow.isShown())
								{
									this.handlePrimaryUseButton();
								}
								else
								{
									if (Singletons.lootWindow.isShown())
									{
										Singletons.lootWindow.hide();
									}
									Singletons.triggerBarAnim.show(rightTrigger: true);
								}
							}
							else if (key == Gamepad.getKeyCode(23))
							{
								this.handleEscapeButton();
							}
							else if (key == Gamepad.getKeyCode(12))
							{
								// Buttons 12 and 17 swap weapons or sort in the inventory, and
								// rest or travel on the map.
								if (Singletons.inventoryWindow.isShown())
								{
									this.handleSwapButton();
								}
								else
								{
									this.handleRestButton();
								}
							}
							else if (key == Gamepad.getKeyCode(17))
							{
								if (Singletons.inventoryWindow.isShown())
								{
									this.handleSortButton();
								}
								else
								{
									this.handleTravelButton();
								}
							}
							else if (key == Gamepad.getKeyCode(22))
							{
								Singletons.gamepadInfo.setVisible(!Singletons.gamepadInfo.isVisible());
							}
						}
						switch (key2)
						{
						case KeyConfig.Key.Loot:
							this.handleLootButton(pressed: true);
							break;
						case KeyConfig.Key.Pri_Use:
							this.handlePrimaryUseButton();
							break;
						case KeyConfig.Key.Sec_Use:
							this.handleSecondaryUseButton();
							break;
						case KeyConfig.Key.Enter:
							this.handleEnterButton();
							break;
						case KeyConfig.Key.Move_N:
							this.handleMoveButton(0, -1);
							break;
						case KeyConfig.Key.Move_S:
							this.handleMoveButton(0, 1);
							break;
						case KeyConfig.Key.Move_E:
							this.handleMoveButton(1, 0);
							break;
						case KeyConfig.Key.Move_W:
							this.handleMoveButton(-1, 0);
							break;
						case KeyConfig.Key.Move_NE:
							this.handleMoveButton(1, -1);
							break;
						case KeyConfig.Key.Move_SE:
							this.handleMoveButton(1, 1);
							break;
						case KeyConfig.Key.Move_NW:
							this.handleMoveButton(-1, -1);
							break;
						case KeyConfig.Key.Move_SW:
							this.handleMoveButton(-1, 1);
							break;
						case KeyConfig.Key.Rest:
							this.handleRestButton();
							break;
						case KeyConfig.Key.Hotkey_1:
						case KeyConfig.Key.Hotkey_2:
						case KeyConfig.Key.Hotkey_3:
						case KeyConfig.Key.Hotkey_4:
						case KeyConfig.Key.Hotkey_5:
						case KeyConfig.Key.Hotkey_6:
						case KeyConfig.Key.Hotkey_7:
							// Hotkey keys become an index by subtracting 13 from the KeyConfig.Key
							// value, so reordering that enum changes which hotkey each key
							// selects.
							this.handleHotkeyButton((int)(key2 - 13));
							break;
						case KeyConfig.Key.Jump:
							this.handleJumpButton();
							break;
						case KeyConfig.Key.Swap:
							this.handleSwapButton();
							break;
						case KeyConfig.Key.Equip:
							this.handleEquipButton();
							break;
						case KeyConfig.Key.Sort:
							this.handleSortButton();
							break;
						case KeyConfig.Key.Travel:
							this.handleTravelButton();
							break;
						case KeyConfig.Key.Attack:
							this.handleAttackButton();
							break;
						case KeyConfig.Key.Search:
							this.handleSearchButton();
							break;
						case KeyConfig.Key.Drop:
							this.handleDropButton();
							break;
						case KeyConfig.Key.Throw:
							this.handleThrowButton();
							break;
						case KeyConfig.Key.Focus:
							this.handleFocusButton();
							break;
						case KeyConfig.Key.Cast:
							this.handleCastButton();
							break;
						case KeyConfig.Key.Look:
							this.handleLookButton();
							break;
						case KeyConfig.Key.Chat:
							this.handleChatButton();
							break;
						}
						break;
					// Releases end hold actions. Gamepad buttons 0 and 1 hide the trigger bar, and
					// button 1 also hides the stats tooltip. The Loot, Pri_Use and Sec_Use
					// bindings close the loot window, the stats tooltip and the log history.
					case InputEvent.KEY_RELEASED:
						if (AnimObject.gfx.getGamepadType() == GamepadType.Custom)
						{
							if (key == Gamepad.getKeyCode(0))
							{
								Singletons.triggerBarAnim.hide(rightTrigger: false);
							}
							else if (key == Gamepad.getKeyCode(1))
							{
								ToolTipAnim.defaultToolTip.setVisible(visible: false);
								Singletons.triggerBarAnim.hide(rightTrigger: true);
							}
						}
						switch (key2)
						{
						case KeyConfig.Key.Loot:
							this.handleLootButton(pressed: false);
							break;
						case KeyConfig.Key.Pri_Use:
							ToolTipAnim.defaultToolTip.setVisible(visible: false);
							break;
						case KeyConfig.Key.Sec_Use:
							Singletons.combatLog.hideHistory();
							break;
						}
						break;
					case InputEvent.MOUSE_MOVED:
						// Desktop only. The pointer becomes an offset from the screen centre, and
						// updateMouseCursor gets ry + 12, the same shift getMouseMoveLocation
						// applies, so the highlight marks the zone where a click rests. With a
						// targeting cursor up and the pointer inside the central band, the cursor
						// follows the pointer's cell.
						if (!Singletons.MOBILE)
						{
							int rx = e.getX() - AnimObject.screenWidth / 2;
							int ry = e.getY() - AnimObject.screenHeight / 2;
							this.updateMouseCursor(rx, ry + 12);
							if (Singletons.cursorAnim.isVisible() && e.getX() > AnimObject.screenWidth / 2 - this.sideOffset && e.getX() < AnimObject.screenWidth / 2 + this.sideOffset)
							{
								// Rounds pixels to the nearest 64-pixel cell symmetrically around
								// the centre. For rx = 100: 100/64 = 1 and 36/32 = 1, giving 2.
								// For rx = -100, truncation gives -1 + (-36/32 = -1) = -2.
								int cellX = rx / 64 + rx % 64 / 32;
								int cellY = ry / 64 + ry % 64 / 32;
								Singletons.cursorAnim.setLocation(cellX, cellY);
							}
						}
						break;
					case InputEvent.MOUSE_PRESSED:
					case InputEvent.MOUSE_HELD_DOWN:
					{
						// Every open overlay is closed on the same press. The spellbook, inventory
						// and loot window close through handleEscapeButton so their cancel logic
						// runs. An open console blocks the click without being closed.
						if (e.getID() == InputEvent.MOUSE_PRESSED)
						{
							this.windowHidden = false;
						}
						if (Singletons.giftWindow.isShown())
						{
							Singletons.giftWindow.hide();
							this.windowHidden = true;
						}
						if (Singletons.tcgAlbumWindow.isShown())
						{
							Singletons.tcgAlbumWindow.hide();
							this.windowHidden = true;
						}
						if (Singletons.manualWindow.isShown())
						{
							Singletons.manualWindow.hide();
							this.windowHidden = true;
						}
						if (Singletons.highscoreWindow.isShown())
						{
							Singletons.highscoreWindow.hide();
							this.windowHidden = true;
						}
						if (Singletons.achievementWindow.isShown())
						{
							Singletons.achievementWindow.hide();
							this.windowHidden = true;
						}
						if (Singletons.spellbookWindow.isShown())
						{
							this.handleEscapeButton();
							this.windowHidden = true;
						}
						if (Singletons.inventoryWindow.isShown())
						{
							this.handleEscapeButton();
							this.windowHidden = true;
						}
						if (Singletons.lootWindow.isShown())
						{
							this.handleEscapeButton();
							this.windowHidden = true;
						}
						if (Singletons.consoleAnim.isVisible())
						{
							this.windowHidden = true;
						}
						if (this.windowHidden)
						{
							break;
						}
						if (e.getButton() == InputEvent.LEFT_BUTTON)
						{
							// A left click moves only when no cursor is up, the click is inside
							// the central band, and it is outside the chat rectangle (x from
							// centre-865 to centre-635, y from height-140 to height-70). A click
							// within 54 pixels of the player's spot gives (0, 0) and rests
							// instead.
							if (!Singletons.cursorAnim.isVisible() && (e.getX() < AnimObject.screenWidth / 2 - 865 || e.getX() > AnimObject.screenWidth / 2 - 635 || e.getY() < AnimObject.screenHeight - 140 || e.getY() > AnimObject.screenHeight - 70) && e.getX() >= AnimObject.screenWidth / 2 - this.sideOffset && e.getX() <= AnimObject.screenWidth / 2 + this.sideOffset)
							{
								Location mouseMoveLocation = this.getMouseMoveLocation(e.getX() - AnimObject.screenWidth / 2, e.getY() - AnimObject.screenHeight / 2);
								if (mouseMoveLocation.x != 0 || mouseMoveLocation.y != 0)
								{
									if (GameLogic.getTalent() == 4)
									{
										this.ignoreMouseRelease = true;
									}
									this.handleMoveButton(mouseMoveLocation.x, mouseMoveLocation.y);
								}
								else
								{
									this.handleRestButton();
								}
							}
						}
						else if (e.getButton() == InputEvent.RIGHT_BUTTON)
						{
							if (Singletons.cursorAnim.isVisible())
							{
								this.handleEscapeButton();
							}
							else
							{
								Location mouseMoveLocation2 = this.getMouseMoveLocation(e.getX() - AnimObject.screenWidth / 2, e.getY() - AnimObject.screenHeight / 2);
								if (mouseMoveLocation2.x != 0 || mouseMoveLocation2.y != 0)
								{
									this.handleMoveButton(mouseMoveLocation2.x, mouseMoveLocation2.y, forceUse: true);
								}
								else
								{
									// A right-click on the player's own spot enters when the
									// player stands on an Entrance or Portal tile, and otherwise
									// starts a full rest.
									Tile tile = Singletons.area.getTile(Singletons.player.getX(), Singletons.player.getY());
									if ((object)tile is Entrance || (object)tile is Portal)
									{
										this.handleEnterButton();
									}
									else
									{
										this.handleRestButton(fullRest: true);
									}
								}
							}
						}
						else if (e.getButton() == 5)
						{
							// Mouse button 5 searches unless KeyConfig limits the mouse.
							if (!KeyConfig.isLimitedMouse())
							{
								this.handleSearchButton();
							}
						}
						else if (e.getButton() == 7 || e.getButton() == 6)
						{
							// Buttons 6 and 7 open the loot window when the inventory is hidden,
							// or close it when the inventory is shown, and then toggle the Equip
							// view, so both windows open or close together.
							this.handleLootButton(!Singletons.inventoryWindow.isShown());
							this.handleEquipButton();
						}
						break;
					}
					case InputEvent.MOUSE_RELEASED:
						// A release is ignored after a press that closed a window and after a
						// talent-4 move. With a cursor up, a release left of the band cancels. A
						// release right of the band hands Select-type targeting to the inventory,
						// and for other cursors counts as inside the band.
						if (!this.ignoreMouseRelease && !this.windowHidden)
						{
							if (Singletons.cursorAnim.isVisible())
							{
								// On mobile the first tap inside the band moves the cursor to the
								// tapped cell, and a second tap on the same cell finishes the
								// action. On desktop, mouse movement already placed the cursor, so
								// a release inside the band finishes it at once.
								if (Singletons.MOBILE)
								{
									if (e.getX() > AnimObject.screenWidth / 2 + this.sideOffset && Singletons.cursorAnim.isTargetTypeSelect())
									{
										this.handleEquipButton();
									}
									else if (e.getX() > AnimObject.screenWidth / 2 - this.sideOffset)
									{
										int relX = e.getX() - AnimObject.screenWidth / 2;
										int relY = e.getY() - AnimObject.screenHeight / 2;
										int cellX = relX / 64 + relX % 64 / 32;
										int cellY = relY / 64 + relY % 64 / 32;
										if (cellX == Singletons.cursorAnim.getRelativeX() && cellY == Singletons.cursorAnim.getRelativeY())
										{
											Singletons.cursorAnim.finishCursorAction();
										}
										else
										{
											Singletons.cursorAnim.setLocation(cellX, cellY);
										}
									}
									else
									{
										this.handleEscapeButton();
									}
								}
								else if (e.getX() > AnimObject.screenWidth / 2 + this.sideOffset && Singletons.cursorAnim.isTargetTypeSelect())
								{
									this.handleEquipButton();
								}
								else if (e.getX() > AnimObject.screenWidth / 2 - this.sideOffset)
								{
									Singletons.cursorAnim.finishCursorAction();
								}
								else
								{
									this.handleEscapeButton();
								}
							}
							else if (e.getButton() == 4)
							{
								// Releasing mouse button 4 opens the attack cursor unless the
								// mouse is limited. Left releases act as on-screen buttons: the
								// chat rectangle toggles the console, left of the band toggles the
								// spellbook, and right of the band toggles Equip and loot.
								if (!KeyConfig.isLimitedMouse())
								{
									this.handleAttackButton();
								}
							}
							else if (e.getButton() == InputEvent.LEFT_BUTTON)
							{
								if (e.getX() >= AnimObject.screenWidth / 2 - 865 && e.getX() <= AnimObject.screenWidth / 2 - 635 && e.getY() >= AnimObject.screenHeight - 140 && e.getY() <= AnimObject.screenHeight - 70)
								{
									this.handleChatButton();
								}
								else if (e.getX() < AnimObject.screenWidth / 2 - this.sideOffset)
								{
									this.handleCastButton();
								}
								else if (e.getX() > AnimObject.screenWidth / 2 + this.sideOffset)
								{
									// pressed is read before handleEquipButton changes the
									// inventory. If the inventory was hidden, the loot window then
									// opens beside it. If it was shown, the loot window closes
									// with it.
									bool pressed = !Singletons.inventoryWindow.isShown();
									this.handleEquipButton();
									this.handleLootButton(pressed);
								}
							}
						}
						this.ignoreMouseRelease = false;
						break;
					case InputEvent.MOUSE_ENTERED:
						// The screen shadow takes focus back on mouse entry only when no town,
						// menu, gain, dialogue or console overlay is visible.
						if (!Singletons.townWindow.isVisible() && !Singletons.giftWindow.isVisible() && !Singletons.tcgAlbumWindow.isVisible() && !Singletons.manualWindow.isVisible() && !Singletons.highscoreWindow.isVisible() && !Singletons.achievementWindow.isVisible() && !this.abilityGainWindow.isVisible() && !this.talentGainWindow.isVisible() && !Singletons.dialogueWindow.isVisible() && !Singletons.consoleAnim.isVisible())
						{
							AnimObject.gfx.requestFocus(this.screenShadow);
						}
						break;
					case InputEvent.GAMEPAD_INPUT:
					{
						// Only stick codes 10 and 11 move, and code 11 sets forceUse, turning
						// moves into use actions. A straight move needs one axis at 95 or beyond
						// with the other strictly between -45 and 45; for example (-100, 30) moves
						// west.
						if (e.getButton() != 10 && e.getButton() != 11)
						{
							break;
						}
						bool alt = e.getButton() == 11;
						if (e.getStickForceX() <= -95 && e.getStickForceY() > -45 && e.getStickForceY() < 45)
						{
							if (Singletons.triggerBarAnim.isShown())
							{
								Singletons.triggerBarAnim.selectHotkey(1);
							}
							else
							{
								this.handleMoveButton(-1, 0, alt);
							}
						}
						else if (e.getStickForceX() >= 95 && e.getStickForceY() > -45 && e.getStickForceY() < 45)
						{
							if (Singletons.triggerBarAnim.isShown())
							{
								Singletons.triggerBarAnim.selectHotkey(5);
							}
							else
							{
								this.handleMoveButton(1, 0, alt);
							}
						}
						else if (e.getStickForceY() <= -95 && e.getStickForceX() > -45 && e.getStickForceX() < 45)
						{
							if (Singletons.triggerBarAnim.isShown())
							{
								Singletons.triggerBarAnim.selectHotkey(3);
							}
							else
							{
								this.handleMoveButton(0, -1, alt);
							}
						}
						else if (e.getStickForceY() >= 95 && e.getStickForceX() > -45 && e.getStickForceX() < 45)
						{
							if (Singletons.triggerBarAnim.isShown())
							{
								Singletons.triggerBarAnim.selectHotkey(7);
							}
							else
							{
								this.handleMoveButton(0, 1, alt);
							}
						}
						else
						{
							// Otherwise a diagonal needs |x| + |y| of at least 120, and the signs
							// pick the direction: (-80, -70) sums to 150 and goes north-west,
							// while (60, 50) sums to 110 and is ignored. With the trigger bar
							// shown, the eight directions select hotkeys clockwise from
							// south-west: SW 0, W 1, NW 2, N 3, NE 4, E 5, SE 6, S 7.
							if (Math.Abs(e.getStickForceX()) + Math.Abs(e.getStickForceY()) < 120)
							{
								break;
							}
							if (e.getStickForceX() < 0 && e.getStickForceY() < 0)
							{
								if (Singletons.triggerBarAnim.isShown())
								{
									Singletons.triggerBarAnim.selectHotkey(2);
								}
								else
								{
									this.handleMoveButton(-1, -1, alt);
								}
							}
							else if (e.getStickForceX() > 0 && e.getStickForceY() < 0)
							{
								if (Singletons.triggerBarAnim.isShown())
								{
									Singletons.triggerBarAnim.selectHotkey(4);
								}
								else
								{
									this.handleMoveButton(1, -1, alt);
								}
							}
							else if (e.getStickForceX() < 0 && e.getStickForceY() > 0)
							{
								if (Singletons.triggerBarAnim.isShown())
								{
									Singletons.triggerBarAnim.selectHotkey(0);
								}
								else
								{
									this.handleMoveButton(-1, 1, alt);
								}
							}
							else if (e.getStickForceX() > 0 && e.getStickForceY() > 0)
							{
								if (Singletons.triggerBarAnim.isShown())
								{
									Singletons.triggerBarAnim.selectHotkey(6);
								}
								else
								{
									this.handleMoveButton(1, 1, alt);
								}
							}
						}
						break;
					}
					case InputEvent.TRIGGER_PRESSED:
					case InputEvent.TRIGGER_HELD_DOWN:
						// Triggers 8 and 9 repeat gamepad buttons 0 and 1: trigger 8 shows the
						// trigger bar with rightTrigger false, and trigger 9 shows it with
						// rightTrigger true, or shows the stats tooltip while the inventory is
						// shown. TRIGGER_RELEASED hides them.
						if (e.getButton() == 8)
						{
							if (!Singletons.inventoryWindow.isShown())
							{
								if (Singletons.lootWindow.isShown())
								{
									Singletons.lootWindow.hide();
								}
								Singletons.triggerBarAnim.show(rightTrigger: false);
							}
						}
						else if (e.getButton() == 9)
						{
							if (Singletons.inventoryWindow.isShown())
							{
								this.handlePrimaryUseButton();
							}
							else
							{
								if (Singletons.lootWindow.isShown())
								{
									Singletons.lootWindow.hide();
								}
								Singletons.triggerBarAnim.show(rightTrigger: true);
							}
						}
						break;
					case InputEvent.TRIGGER_RELEASED:
						if (e.getButton() == 8)
						{
							Singletons.triggerBarAnim.hide(rightTrigger: false);
						}
						else if (e.getButton() == 9)
						{
							ToolTipAnim.defaultToolTip.setVisible(visible: false);
							Singletons.triggerBarAnim.hide(rightTrigger: true);
						}
						break;
					case InputEvent.ARROW_PRESSED:
					case InputEvent.ARROW_HELD_DOWN:
						// Arrow codes 12 to 15 are up, down, left and right. They steer the
						// spellbook while the trigger bar is also shown, and pick function windows
						// 0 to 3 while the gamepad info is visible. Otherwise they open chat,
						// loot, the spellbook and the Equip view.
						if (e.getButton() == 12)
						{
							if (Singletons.spellbookWindow.isShown() && Singletons.triggerBarAnim.isShown())
							{
								this.handleMoveButton(0, -1);
							}
							else if (Singletons.gamepadInfo.isVisible())
							{
								Singletons.gamepadInfo.setVisible(visible: false);
								this.handleFunctionButton(0);
							}
							else
							{
								this.handleChatButton();
							}
						}
						else if (e.getButton() == 13)
						{
							if (Singletons.spellbookWindow.isShown() && Singletons.triggerBarAnim.isShown())
							{
								this.handleMoveButton(0, 1);
							}
							else if (Singletons.gamepadInfo.isVisible())
							{
								Singletons.gamepadInfo.setVisible(visible: false);
								this.handleFunctionButton(1);
							}
							else
							{
								this.handleLootButton(!Singletons.lootWindow.isShown());
							}
						}
						else if (e.getButton() == 14)
						{
							if (Singletons.spellbookWindow.isShown() && Singletons.triggerBarAnim.isShown())
							{
								this.handleMoveButton(-1, 0);
							}
							else if (Singletons.gamepadInfo.isVisible())
							{
								Singletons.gamepadInfo.setVisible(visible: false);
								this.handleFunctionButton(2);
							}
							else
							{
								this.handleCastButton();
							}
						}
						else if (e.getButton() == 15)
						{
							if (Singletons.spellbookWindow.isShown() && Singletons.triggerBarAnim.isShown())
							{
								this.handleMoveButton(1, 0);
							}
							else if (Singletons.gamepadInfo.isVisible())
							{
								Singletons.gamepadInfo.setVisible(visible: false);
								this.handleFunctionButton(3);
							}
							else
							{
								this.handleEquipButton();
							}
						}
						break;
					}
				}
				else if (gameState == GameState.WaitForJump)
				{
					// Only the four straight jumps exist, and diagonal or other keys leave the
					// state as it is. Gamepad button 19 is rewritten to Escape so it cancels here
					// as it does elsewhere.
					if (e.getID() == InputEvent.KEY_PRESSED)
					{
						if (AnimObject.gfx.getGamepadType() == GamepadType.Custom && key == Gamepad.getKeyCode(19))
						{
							key = KeyCode.Escape;
						}
						if (key == KeyCode.Escape)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Action cancelled."));
							GameLogic.setGameState(GameState.WaitForInput);
						}
						else
						{
							switch (key2)
							{
							case KeyConfig.Key.Move_N:
								GameLogic.jumpAt(Direction.North);
								break;
							case KeyConfig.Key.Move_S:
								GameLogic.jumpAt(Direction.South);
								break;
							case KeyConfig.Key.Move_E:
								GameLogic.jumpAt(Direction.East);
								break;
							case KeyConfig.Key.Move_W:
								GameLogic.jumpAt(Direction.West);
								break;
							}
						}
					}
					else if (e.getID() == InputEvent.MOUSE_PRESSED)
					{
						if (e.getButton() == InputEvent.LEFT_BUTTON)
						{
							// A left click must land in one of the four straight 45-degree sectors
							// outside the 54-pixel rest circle, and diagonal or centre clicks do
							// nothing.
							Location mouseMoveLocation3 = this.getMouseMoveLocation(e.getX() - AnimObject.screenWidth / 2, e.getY() - AnimObject.screenHeight / 2);
							if (mouseMoveLocation3.x == 0 && mouseMoveLocation3.y == -1)
							{
								GameLogic.jumpAt(Direction.North);
							}
							else if (mouseMoveLocation3.x == 0 && mouseMoveLocation3.y == 1)
							{
								GameLogic.jumpAt(Direction.South);
							}
							else if (mouseMoveLocation3.x == 1 && mouseMoveLocation3.y == 0)
							{
								GameLogic.jumpAt(Direction.East);
							}
							else if (mouseMoveLocation3.x == -1 && mouseMoveLocation3.y == 0)
							{
								GameLogic.jumpAt(Direction.West);
							}
						}
						else if (e.getButton() == InputEvent.RIGHT_BUTTON)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Action cancelled."));
							GameLogic.setGameState(GameState.WaitForInput);
						}
					}
					else if (e.getID() == InputEvent.GAMEPAD_INPUT)
					{
						if (e.getButton() == 10 || e.getButton() == 11)
						{
							// The stick is checked vertically first, so (100, -100) jumps north.
							// No limit on the other axis applies here, unlike normal movement.
							if (e.getStickForceY() <= -95)
							{
								GameLogic.jumpAt(Direction.North);
							}
							else if (e.getStickForceY() >= 95)
							{
								GameLogic.jumpAt(Direction.South);
							}
							else if (e.getStickForceX() >= 95)
							{
								GameLogic.jumpAt(Direction.East);
							}
							else if (e.getStickForceX() <= -95)
							{
								GameLogic.jumpAt(Direction.West);
							}
						}
					}
					else if (e.getID() == InputEvent.ARROW_PRESSED)
					{
						switch (e.getButton())
						{
						case 12:
							GameLogic.jumpAt(Direction.North);
							break;
						case 13:
							GameLogic.jumpAt(Direction.South);
							break;
						case 14:
							GameLogic.jumpAt(Direction.West);
							break;
						case 15:
							GameLogic.jumpAt(Direction.East);
							break;
						}
					}
				}
				else if (gameState == GameState.WaitForTravel)
				{
					// Gamepad button 20 stands in for Enter and 19 for Escape. Enter finishes
					// travel, while Escape or a right-click returns to WaitForInput.
					if (e.getID() == InputEvent.KEY_PRESSED)
					{
						if (AnimObject.gfx.getGamepadType() == GamepadType.Custom)
						{
							if (key == Gamepad.getKeyCode(20))
							{
								key2 = KeyConfig.Key.Enter;
							}
							else if (key == Gamepad.getKeyCode(19))
							{
								key = KeyCode.Escape;
							}
						}
						if (key == KeyCode.Escape)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Action cancelled."));
							GameLogic.setGameState(GameState.WaitForInput);
						}
						else if (key2 == KeyConfig.Key.Enter)
						{
							GameLogic.finishTravel();
						}
					}
					else if (e.getID() == InputEvent.MOUSE_PRESSED && e.getButton() == InputEvent.RIGHT_BUTTON)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "Action cancelled."));
						GameLogic.setGameState(GameState.WaitForInput);
					}
				}
				// In states numbered 4 and above, any key press or release other than Pri_Use and
				// Rest clears GameLogic.fullRest, and any key press sets skipAnim.
				if ((int)gameState >= 4)
				{
					if ((e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_RELEASED) && GameLogic.fullRest && key2 != KeyConfig.Key.Pri_Use && key2 != KeyConfig.Key.Rest)
					{
						GameLogic.fullRest = false;
					}
					if (e.getID() == InputEvent.KEY_PRESSED)
					{
						GameLogic.skipAnim = true;
					}
				}
				// The loot key's release is also handled outside WaitForInput, so releasing it
				// during another state still closes the loot window.
				if (gameState != GameState.WaitForInput && e.getID() == InputEvent.KEY_RELEASED && key2 == KeyConfig.Key.Loot)
				{
					this.handleLootButton(pressed: false);
				}
			}
			// FOCUS_GAINED on the shadow hands focus on to the town or ability-gain window when
			// one of them is visible.
			if (e.getID() == InputEvent.FOCUS_GAINED)
			{
				if (Singletons.townWindow.isVisible())
				{
					AnimObject.gfx.requestFocus(this.getFocusTarget());
				}
				else if (this.abilityGainWindow.isVisible())
				{
					AnimObject.gfx.requestFocus(this.getFocusTarget());
				}
			}
		}

		/// <summary>
		/// Highlights the pointer when it is within 54 pixels of the given origin, unless the town
		/// window is shown. Example: (30, 40) is 50 away and highlights, while (40, 40) is 56 away
		/// and does not.
		/// </summary>
		private void updateMouseCursor(int rx, int ry)
		{
			if (!Singletons.townWindow.isShown() && (int)Math.Sqrt(rx * rx + ry * ry) < 54)
			{
				Singletons.client.setMouseCursor(MouseCursor.Hilite);
			}
			else
			{
				Singletons.client.setMouseCursor(MouseCursor.Default);
			}
		}

		/// <summary>
		/// Converts a pixel offset from the screen centre into a one-step direction, using the
		/// point 12 pixels below the centre as origin. Inside a 54-pixel radius the result is (0,
		/// 0); for example, (30, 30) becomes (30, 42), about 51 away, giving (0, 0). Outside it,
		/// Mutator.getAngle's result is cut into eight 45-degree sectors running clockwise, with
		/// 338 to 22 giving north (0, -1), 68 to 112 east and 158 to 202 south.
		/// </summary>
		private Location getMouseMoveLocation(int mdx, int mdy)
		{
			int dx = mdx;
			int dy = mdy + 12;
			if ((int)Math.Sqrt(dx * dx + dy * dy) >= 54)
			{
				int angle = Mutator.getAngle(0, 0, dx, dy);
				if (angle >= 338 || angle < 23)
				{
					return new Location(0, -1);
				}
				if (angle >= 23 && angle < 68)
				{
					return new Location(1, -1);
				}
				if (angle >= 68 && angle < 113)
				{
					return new Location(1, 0);
				}
				if (angle >= 113 && angle < 158)
				{
					return new Location(1, 1);
				}
				if (angle >= 158 && angle < 203)
				{
					return new Location(0, 1);
				}
				if (angle >= 203 && angle < 248)
				{
					return new Location(-1, 1);
				}
				if (angle >= 248 && angle < 293)
				{
					return new Location(-1, 0);
				}
				if (angle >= 293 && angle < 338)
				{
					return new Location(-1, -1);
				}
			}
			return new Location(0, 0);
		}

		/// <summary>
		/// Reacts only to events whose source is the player. It refreshes the effect icons, floats
		/// health, energy and experience numbers over the player, keeps the stats tooltip current,
		/// and opens the ability window or tutorials.
		/// </summary>
		public void handleCreatureEvent(CreatureEvent e)
		{
			if ((object)e.getSource() != Singletons.player)
			{
				return;
			}
			switch (e.getID())
			{
			default:
				return;
			case CreatureEvent.TURN_STARTED:
				Singletons.spellbookWindow.updateMobileButtons();
				// The stats tooltip is recognised by its Y position, the inventory window's screen
				// Y plus getStatsOffsetY. While it is up, handlePrimaryUseButton rebuilds its text
				// so the shown stats stay current.
				if (ToolTipAnim.defaultToolTip.isVisible() && ToolTipAnim.defaultToolTip.getY() == Singletons.inventoryWindow.getScreenY() + GameScreen.getStatsOffsetY())
				{
					this.handlePrimaryUseButton();
					return;
				}
				break;
			case CreatureEvent.TURN_FINISHED:
			case CreatureEvent.EQUIPMENT_CHANGED:
			case CreatureEvent.TALENT_LEARNED:
			case CreatureEvent.TALENT_FORGOTTEN:
				this.statusEffects.updateEffects();
				if (ToolTipAnim.defaultToolTip.isVisible() && ToolTipAnim.defaultToolTip.getY() == Singletons.inventoryWindow.getScreenY() + GameScreen.getStatsOffsetY())
				{
					this.handlePrimaryUseButton();
					return;
				}
				break;
			case CreatureEvent.EFFECTS_CHANGED:
				this.statusEffects.updateEffects();
				// When an effect leaves the player blinded, polymorphed, incapacitated or out of
				// control, the inventory and loot windows are closed.
				if (Singletons.player.isBlinded() || Singletons.player.isPolymorphed() || Singletons.player.isIncapacitated() || Singletons.player.isOutOfControl())
				{
					Singletons.inventoryWindow.hide();
					Singletons.lootWindow.hide();
					return;
				}
				break;
			case CreatureEvent.HEALTH_MODIFIED:
				// The change is the new health minus the event's old value. Old 40 and new 35
				// floats -5 in red for 2500 and sprays blood. Old 35 and new 40 floats +5 in green
				// for 1500. An unchanged value counts as a gain and floats +0.
				if (Singletons.player.getHealth() >= e.getOldValue())
				{
					int gained = Singletons.player.getHealth() - (int)e.getOldValue();
					this.showCombatText("+" + gained, ColorDefines.GREEN, Singletons.player.getX(), Singletons.player.getY(), 1500);
				}
				else
				{
					int lost = Singletons.player.getHealth() - (int)e.getOldValue();
					this.showCombatText(lost.ToString() ?? "", ColorDefines.RED, Singletons.player.getX(), Singletons.player.getY(), 2500);
					ParticleEffects.showBloodSpatter(Singletons.player.getX(), Singletons.player.getY());
				}
				// On death the info text and the ability window are hidden.
				if (Singletons.player.isDead())
				{
					if (Singletons.infoTextAnim.isVisible())
					{
						Singletons.infoTextAnim.setVisible(visible: false);
					}
					if (this.abilityGainWindow.isVisible())
					{
						this.abilityGainWindow.setVisible(visible: false);
					}
				}
				break;
			case CreatureEvent.ENERGY_MODIFIED:
				// Only strict energy gains float, in blue with the default duration, and losses
				// show nothing.
				if (Singletons.player.getEnergy() > e.getOldValue())
				{
					int energyGained = Singletons.player.getEnergy() - (int)e.getOldValue();
					this.showCombatText("+" + energyGained, ColorDefines.BLUE, Singletons.player.getX(), Singletons.player.getY());
				}
				break;
			case CreatureEvent.EXPERIENCE_GAINED:
			{
				// The old value is the previous experience, and only a positive difference floats.
				int experienceGained = Singletons.player.getExperience().getValue() - (int)e.getOldValue();
				if (experienceGained > 0)
				{
					this.showCombatText("+" + experienceGained, ColorDefines.ORANGE, Singletons.player.getX(), Singletons.player.getY());
				}
				break;
			}
			case CreatureEvent.LEVEL_GAINED:
				this.statusEffects.updateEffects();
				Singletons.infoTextAnim.showLevelUp(Singletons.player.getLevel());
				// The ability window opens when the player's ability choices exceed the ability
				// score minus 28; with a score of 30 and 3 choices, 3 > 2 opens it. The same test
				// runs on every LOCATION_CHANGED, so pending choices bring the window back after a
				// move.
				if (Singletons.player.getAbilityChoices() > Singletons.player.getAbilityScore() - 28)
				{
					this.abilityGainWindow.show();
				}
				// Level 20 awards each of three achievements whose failure event is not recorded.
				// Any level from 10 up does the same for the peaceful challenge, so setCompleted
				// with save true runs again on each such level-up.
				if (Singletons.player.getLevel() == 20)
				{
					if (!Singletons.player.isCompleted(Player.GameEvent.STRANGE_TRIP_FAILED))
					{
						Achievements.setCompleted(Heritage.ONE_STRANGE_TRIP, completed: true, save: true);
					}
					if (!Singletons.player.isCompleted(Player.GameEvent.PANDAMONIUM_FAILED))
					{
						Achievements.setCompleted(Heritage.THE_PANDAMONIUM, completed: true, save: true);
					}
					if (!Singletons.player.isCompleted(Player.GameEvent.DARK_PASSENGER_FAILED))
					{
						Achievements.setCompleted(Challenge.DARK_PASSENGER, completed: true, save: true);
					}
				}
				if (Singletons.player.getLevel() >= 10 && !Singletons.player.isCompleted(Player.GameEvent.PEACEFUL_HIPPIE_FAILED))
				{
					Achievements.setCompleted(Challenge.PEACEFUL_HIPPIE, completed: true, save: true);
				}
				if (Singletons.player.isShapeshifted())
				{
					// While shapeshifted, a new CreatureEvent with ID 34 and value 0 is passed to
					// the player's own processCreatureEvent after the level-up handling.
					Singletons.player.processCreatureEvent(new CreatureEvent(34, Singletons.player, 0L));
				}
				break;
			case CreatureEvent.LOCATION_CHANGED:
				// After a move with talent 4 active, the attack cursor is shown again with talent
				// 4 from the new position.
				if (GameLogic.getTalent() == 4)
				{
					Singletons.cursorAnim.showAttackCursor(4L);
				}
				if (Singletons.player.getAbilityChoices() > Singletons.player.getAbilityScore() - 28)
				{
					this.abilityGainWindow.show();
				}
				break;
			case CreatureEvent.FRIEND_GAINED:
				// Friend changes float a localized label for 2500. Gaining a friend also opens the
				// order-button tutorial if it is not completed yet.
				this.showCombatText(Localization.getString(StrCat.CombatTexts, "Friend Gained"), ColorDefines.GREEN, Singletons.player.getX(), Singletons.player.getY(), 2500);
				if (!Achievements.isCompleted(Tutorial.ORDER_BUTTON))
				{
					Singletons.dialogueWindow.showTutorial(Tutorial.ORDER_BUTTON);
				}
				break;
			case CreatureEvent.FRIEND_LOST:
				this.showCombatText(Localization.getString(StrCat.CombatTexts, "Friend Lost"), ColorDefines.RED, Singletons.player.getX(), Singletons.player.getY(), 2500);
				break;
			case CreatureEvent.STATUS_CHANGED:
				// The old value selects the need that changed: 0 for hunger and 1 for thirst, and
				// any other value is ignored. Levels 1 and 5 float orange, levels 0, 6 and 7 float
				// red, and other levels float nothing.
				if (e.getOldValue() == 0L)
				{
					int hungerLevel = Singletons.player.getHungerLevel();
					switch (hungerLevel)
					{
					case 1:
					case 5:
						this.showCombatText(Hunger.getLocalizedName(hungerLevel), ColorDefines.ORANGE, Singletons.player.getX(), Singletons.player.getY(), 2500);
						break;
					case 0:
					case 6:
					case 7:
						this.showCombatText(Hunger.getLocalizedName(hungerLevel), ColorDefines.RED, Singletons.player.getX(), Singletons.player.getY(), 2500);
						break;
					}
				}
				else
				{
					if (e.getOldValue() != 1)
					{
						break;
					}
					int thirstLevel = Singletons.player.getThirstLevel();
					switch (thirstLevel)
					{
					case 1:
					case 5:
						this.showCombatText(Thirst.getLocalizedName(thirstLevel), ColorDefines.ORANGE, Singletons.player.getX(), Singletons.player.getY(), 2500);
						break;
					case 0:
					case 6:
					case 7:
						this.showCombatText(Thirst.getLocalizedName(thirstLevel), ColorDefines.RED, Singletons.player.getX(), Singletons.player.getY(), 2500);
						break;
					}
				}
				break;
			// These player events are accepted but cause no screen update.
			case CreatureEvent.VISIBILITY_CHANGED:
			case CreatureEvent.ABILITY_GAINED:
			case CreatureEvent.SPELL_LEARNED:
			case CreatureEvent.SPELL_FORGOTTEN:
				break;
			}
		}
	}
}
