/*
 * Acts as the Unity entry component for the game. A state machine in Update builds one screen per
 * frame, then the class routes GUI events between screens and runs the client side of an XML
 * message protocol with the game server. Request methods such as SesLogin, DataSave and HeroSave
 * send named messages, and handleSocketEvent dispatches each reply on its root "id" attribute to a
 * matching handle...Event method. In offline mode those same handlers receive locally built XML
 * messages, so file saves and server saves share one set of success and error paths. Errors appear
 * in the shared default dialog, whose action string comes back through handleInputEvent to decide
 * what happens once the player confirms.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Jaldalin.XML;
using Jaldalin.Utils;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Gfx.Anims.DnD;
using Jaldalin.Net;
using Steamworks;
using Tcg.Gfx.Screens;
using Rogue;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Gfx.Anims;
using Rogue.Gfx.Screens;

namespace Main
{
	/// <summary>
	/// Implements InputListener for the default dialog's button, SocketListener for the server
	/// connection and TimerListener for the ping timer. Initialization stores this instance in
	/// Singletons.client, which is how HandleQuitEvent and other code reach it.
	/// </summary>
	public class Rogue : MonoBehaviour, InputListener, SocketListener, TimerListener
	{
		/// <summary>
		/// Set from SteamUtils.GetAppID during initialization; the Steam callbacks compare incoming
		/// game IDs against it and ignore reports for any other game.
		/// </summary>
		private CGameID             steamGameID;
		/// <summary>
		/// Each callback is created at most once; the null checks in the Initialize state keep a
		/// rerun of that state from registering a second handler.
		/// </summary>
		private Callback<UserStatsReceived_t> userStatsReceived = null;
		private Callback<UserAchievementStored_t> achievementStored = null;
		private Callback<GameOverlayActivated_t> gameOverlayActivated = null;

		/// <summary>
		/// Public, so it is assigned from outside this class. It is used from the first Update on
		/// (brightness, root layer, cursor, timers, event queue), so it must be set before that
		/// frame.
		/// </summary>
		public Sequencer sequencer = null;
		/// <summary>
		/// Undefined means "everything": DataSave and DataLoad expand it into the five profile data
		/// sets plus the hero, and on the server path it travels as type "undefined". TcgPlayer
		/// always goes to a local file, even when online.
		/// </summary>
		private enum DataType { Undefined, Singletons, Achievements, Highscores, KeyConfig, Statistics, TcgPlayer }
		/// <summary>
		/// MAJOR_V is the version sent as "version" with login and account creation requests;
		/// VERSION is the display string handed to Localization and to several screens.
		/// </summary>
		private readonly string MAJOR_V = "2.18";
		private readonly string VERSION = "Version 2.19 (221215)";
		private Texture2D[] cursors = null;
		private MouseCursor cursor;
		/// <summary>
		/// Each Load... state builds one object and moves to the next state, so loading is spread
		/// over one frame per state. The integer value of the state is passed to the loading screen
		/// as its progress, so reordering members changes the indicator. Every request method
		/// checks for ReadyToPlay before sending.
		/// </summary>
		private enum MainState { Initialize, LoadBackground0, LoadLoadingScreen,
								 LoadBackground1, LoadBackground2, LoadBackground3,
								 LoadLoginScreen, LoadLocaleEditor, LoadDialogueEditor,  LoadDungeonEditor,
								 LoadTermsScreen, LoadSettingsScreen, LoadCreditsScreen, LoadHeroScreen, LoadGameScreen, LoadMenuScreen,
								 LoadConfigScreen, LoadRetireScreen, LoadAccountScreen, LoadPasswordScreen, LoadDeathScreen, LoadKingScreen, LoadManualScreen, LoadTcgGameScreen, LoadBlackScreen, LoadGUIElements,
								 WaitFor500ms, ReadyToPlay, SteamError, Restart }
		private MainState mainState = MainState.Initialize;
		/// <summary>
		/// Sequencer time taken when loading finishes; the WaitFor500ms state compares the current
		/// time against it.
		/// </summary>
		private long waitTimeStart = 0;
		/// <summary>
		/// Four background layers, filled in slots 0 to 3 across the LoadBackground states;
		/// getScreenAnim and setBackground index them by the Background enum value, so that enum
		/// has to match these slots.
		/// </summary>
		private ScreenAnim[] screenAnims = null;
		private BlackScreen blackScreen = null;
		private LayerAnim screenRoot = null;
		private LoadingScreen loadingScreen = null;
		private LoginScreen loginScreen = null;
		private LocaleEditor localeEditor = null;
		private DialogueEditor dialogueEditor = null;
		private DungeonEditor dungeonEditor = null;
		private TermsScreen termsScreen = null;
		private SettingsScreen settingsScreen = null;
		private CreditsScreen creditsScreen = null;
		private HeroScreen heroScreen = null;
		private GameScreen gameScreen = null;
		private MenuScreen menuScreen = null;
		private RetireScreen retireScreen = null;
		private ConfigScreen configScreen = null;
		private AccountScreen accountScreen = null;
		private PasswordScreen passwordScreen = null;
		private DeathScreen deathScreen = null;
		private KingScreen kingScreen = null;
		private ManualScreen manualScreen = null;
		private TcgGameScreen tcgGameScreen = null;
		/// <summary>
		/// The ping timer is created together with the socket in connect and removed when the
		/// Disconnected event arrives. pingSendTime and dataRcvdTime are Sequencer times used for
		/// the round-trip log and for the 60-second silence check.
		/// </summary>
		private Timer pingTimer = null;
		private long pingSendTime = 0;
		private long dataRcvdTime = 0;
		private ClientSocket socket = null;
		/// <summary>
		/// sessionID is read from the application path during initialization and is only ever sent
		/// hashed. sesidSalt is mixed in for account creation, where no server session value is
		/// used.
		/// </summary>
		private string sessionID = "";
		private string sesidSalt = "SESSION_SALT_PLACEHOLDER";
		/// <summary>
		/// Replaced by SystemInfo.deviceUniqueIdentifier during initialization and sent as "macid"
		/// with login and account creation.
		/// </summary>
		private string machineID = "n/a";
		/// <summary>
		/// Set when the player chooses logout or confirms an account deletion, so the Disconnected
		/// handler does not show the "Disconnected by the server" error. That handler clears it
		/// once the login screen is shown.
		/// </summary>
		private bool logoutPressed = false;
		/// <summary>
		/// Set by isQuitPossible. Together with cheaterDetected it makes the Disconnected handler
		/// quit the application instead of returning to login, and it turns a hero save
		/// acknowledgement into a logout.
		/// </summary>
		private bool windowClosing = false;
		/// <summary>
		/// Set when the server reports another session while a hero is loaded; the next hero save
		/// acknowledgement shows the error, clears the flag and logs out.
		/// </summary>
		private bool sessionExiting = false;
		/// <summary>
		/// Once set, this flag blocks hero saves, adds cheater=true to hero and user deletes, and
		/// makes a disconnect quit the application. Nothing in this class clears it.
		/// </summary>
		private bool cheaterDetected = false;
		/// <summary>
		/// Sequencer time of the last chat message sent; a new message within 2000 ms of it is
		/// refused locally.
		/// </summary>
		private long lastBroadcastTime = 0;

		/**
		 * Steam
		 */
		private void OnUserStatsReceived(UserStatsReceived_t cb)
		{
			// The Initialized check comes first, so no Steam value is read when the Steam API is
			// not running.
			if (SteamManager.Initialized)
			{
				// Reports carrying another app ID are ignored; steamGameID is set before these
				// callbacks are registered.
				if (cb.m_nGameID == (ulong)steamGameID)
				{
					if (cb.m_eResult == EResult.k_EResultOK)
						Debugger.debug("Steam user stats received.");
					else
						Debugger.debug("Steam user stats not received.");
				}
			}
		}

		/**
		 * Steam
		 */
		private void OnUserAchievementStored(UserAchievementStored_t cb)
		{
			if (SteamManager.Initialized)
			{
				if (cb.m_nGameID == (ulong)steamGameID)
				{
					// Steamworks reports achievement progress with a nonzero m_nMaxProgress. A
					// zero value means the achievement itself was stored, so only that case is
					// logged.
					if (cb.m_nMaxProgress == 0)
						Debugger.debug("Steam achievement '" + cb.m_rgchAchievementName + "' stored.");
				}
			}
		}

		/**
		 * Steam
		 */
		private void OnGameOverlayActivated(GameOverlayActivated_t cb)
		{
			// m_bActive is a byte flag, and any nonzero value means the overlay opened.
			if (cb.m_bActive != 0)
				Debugger.debug("Steam overlay activated");
			else
				Debugger.debug("Steam overlay deactivated");
		}

		/**
		 * Steam
		 */
		public Int32 getStatistic (string name)
		{
			// Returns 0 when name is null or Steam is not initialized. The success result of
			// GetStat is not checked, so the returned value is whatever GetStat left in value.
			if ((name != null) && SteamManager.Initialized)
			{
				Int32 value = 0;
				SteamUserStats.GetStat(name, out value);
				return value;
			}
			return 0;
		}

		/**
		 * Steam
		 */
		public void setStatistic (string name, Int32 value)
		{
			// Writes are skipped when no player is loaded or the player is the "[DungeonTester]"
			// editor hero, so editor test runs never change Steam stats. StoreStats follows each
			// write to commit it.
			if (Singletons.player != null && Singletons.player.getName ().CompareTo ("[DungeonTester]") != 0)
				if ((name != null) && SteamManager.Initialized)
				{
					SteamUserStats.SetStat(name, value);
					SteamUserStats.StoreStats();
				}
		}

		/**
		 * Steam
		 */
		public bool getAchievement (string name)
		{
			if ((name != null) && SteamManager.Initialized)
			{
				bool state = false;
				SteamUserStats.GetAchievement(name, out state);
				return state;
			}
			return false;
		}

		/**
		 * Steam
		 */
		public void setAchievement (string name, bool state)
		{
			// Has the same player guard as setStatistic. The current state is read first, and a
			// set or clear plus StoreStats happen only when the state differs. For example, if the
			// achievement is already unlocked, setAchievement(name, true) does nothing, while
			// setAchievement(name, false) clears it and stores.
			if (Singletons.player != null && Singletons.player.getName().CompareTo("[DungeonTester]") != 0)
				if ((name != null) && SteamManager.Initialized)
				{
					bool oldstate = false;
					SteamUserStats.GetAchievement(name, out oldstate);
					if (oldstate != state)
					{
						if (state)
							SteamUserStats.SetAchievement(name);
						else
							SteamUserStats.ClearAchievement(name);
						SteamUserStats.StoreStats();
					}
				}
		}

		public void restartGame ()
		{
			// Restart has no branch in Update, so this instance does no further loading work while
			// the "Rogue" scene reloads.
			mainState = MainState.Restart;
			SceneManager.LoadScene ("Rogue");
		}

		/// <summary>
		/// All three platform checks report false here. Callers use isMobile and isConsole to
		/// choose focus-loss saving and keyboard hints.
		/// </summary>
		public bool isRetina ()
		{
			return false;
		}

		public bool isMobile ()
		{
			return false;
		}

		public bool isConsole ()
		{
			return false;
		}

		/// <summary>
		/// Delegates to the login screen, so it is only usable after the LoadLoginScreen state has
		/// created loginScreen.
		/// </summary>
		public bool isOffline ()
		{
			return loginScreen.isOffline();
		}

		/// <summary>
		/// Indexes by the enum's integer value; screenAnims exists only after the LoadBackground0
		/// state.
		/// </summary>
		public ScreenAnim getScreenAnim (Background background)
		{
			return screenAnims[(int)background];
		}

		public void setBackground (Background background)
		{
			// Does nothing when the requested background is already visible. Otherwise it hides
			// all four layers and then shows the requested one, leaving exactly one visible.
			if (!screenAnims[(int)background].isVisible())
			{
				if (screenAnims != null)
				{
					for (int t = 0; t < screenAnims.Length; t++)
						screenAnims[t].setVisible(false);
					screenAnims[(int)background].setVisible(true);
				}
			}
		}

		/// <summary>
		/// Caches the current cursor so a texture is pushed to the sequencer only when it changes.
		/// The enum value indexes cursors, which holds the default cursor at 0 and the highlight
		/// cursor at 1, with the hotspot at the top-left corner.
		/// </summary>
		public void setMouseCursor (MouseCursor cursor)
		{
			if (!isMobile())
				if (this.cursor != cursor)
				{
					sequencer.setMouseCursor(cursors[(int)cursor], new Vector2(0, 0));
					this.cursor = cursor;
				}
		}

		/// <summary>
		/// Loads the prefab from Resources, instantiates it and applies the screen-height scale
		/// from setPrefabScale.
		/// </summary>
		public GameObject instantiate (string prefab)
		{
			GameObject gameObject = Instantiate(Resources.Load(prefab)) as GameObject;
			setPrefabScale(gameObject);
			return gameObject;
		}

		/// <summary>
		/// Places the instance at the x and y of position, with zOffset as z. A scale of exactly 1,
		/// the default, means "use the screen-height scale"; any other value is applied as-is to x
		/// and y.
		/// </summary>
		public void instantiate (string prefab, Vector3 position, float zOffset, float scale = 1)
		{
			GameObject gameObject = Instantiate(Resources.Load(prefab)) as GameObject;
			gameObject.transform.position = new Vector3(position.x, position.y, zOffset);
			if (scale == 1)
				setPrefabScale(gameObject);
			else
				gameObject.transform.localScale = new Vector3(scale, scale, 1f);
		}

		/// <summary>
		/// The scale grows on screens shorter than the sequencer's default height and shrinks on
		/// taller ones. With a default height of 1080, for example, a 720-pixel screen gives 1 +
		/// 360/1080 ≈ 1.33, a 2160-pixel screen gives 1 / 2 = 0.5, and 1080 keeps 1. The z scale
		/// always stays 1.
		/// </summary>
		private void setPrefabScale (GameObject gameObject)
		{
			float scale = 1;
			if (Screen.height < sequencer.defaultHeight)
				scale += (sequencer.defaultHeight - Screen.height) / (float)sequencer.defaultHeight;
			else if (Screen.height > sequencer.defaultHeight)
				scale /= (Screen.height / (float)sequencer.defaultHeight);
			gameObject.transform.localScale = new Vector3(scale, scale, 1f);
		}

		/// <summary>
		/// The action string is what handleInputEvent receives when the player confirms the dialog,
		/// so every action passed here needs a matching branch there. DialogAnim.defaultDialog
		/// exists only after the LoadGUIElements state.
		/// </summary>
		private void showErrorDialog (string text, string action)
		{
			DialogAnim.defaultDialog.setText(text);
			DialogAnim.defaultDialog.setAction(action);
			DialogAnim.defaultDialog.setVisible(true);
		}

		/// <summary>
		/// Clears all in-memory game data; it is used on logout, when leaving editors and on
		/// disconnect. The global:: prefix is needed because this class is itself named Rogue,
		/// which hides the Rogue namespace inside it.
		/// </summary>
		private void resetSingletons ()
		{
			global::Rogue.Singletons.initialize();
			global::Rogue.Achievements.initialize();
			global::Rogue.Highscores.initialize();
			global::Rogue.KeyConfig.initialize();
			global::Rogue.Statistics.initialize();
		}

		/// <summary>
		/// Uses the same file name rule as the TcgPlayer case of DataSave and DataLoad: a shared
		/// temporary file when online, and a per-profile .tcgdata file when offline.
		/// </summary>
		private void deleteTcgData ()
		{
			string filename = "users/tcgdata.tmp";
			if (loginScreen.isOffline())
				filename = "users/profile" + loginScreen.getProfile().ToString() + ".tcgdata";
			FileManager.deleteFile(filename);
		}

		/**
		 * 
		 * UNITY API
		 */
		private void Update ()
		{
			// Each frame runs at most one branch of this chain; a branch sets the next state, and
			// the next branch runs on the following frame.
			if (mainState == MainState.Initialize)
			{
				// BASE_PATH is emptied before the session ID is read and only set to the per-OS
				// document folder afterwards; the relative "users/..." paths used later are read
				// and written after it is set.
				FileManager.BASE_PATH = "";
				sessionID = FileManager.getSessionID(FileManager.getApplicationPath());
				machineID = SystemInfo.deviceUniqueIdentifier;
				// Editor runs log at DEBUG and standalone builds at FLOOD.
				Debugger.debugLevel = (Application.isEditor ? DebugLevel.DEBUG : DebugLevel.FLOOD);
				if (SystemInfo.operatingSystemFamily == OperatingSystemFamily.Windows)
					FileManager.BASE_PATH = FileManager.getDocumentPath("/Rogue's Tale/2.0/");
				else if (SystemInfo.operatingSystemFamily == OperatingSystemFamily.Linux)
					FileManager.BASE_PATH = FileManager.getDocumentPath("/.rogues_tale/2.0/");
				else
					FileManager.BASE_PATH = FileManager.getDocumentPath("/Rogue's Tale/");
				// Registers the static HandleQuitEvent, so a close request can be refused while
				// connected to the server.
				Application.wantsToQuit += HandleQuitEvent;
				Gamepad.initialize();
				Singletons.client = this;
				Localization.initialize(VERSION);
				SettingsScreen.initialize();
				sequencer.setBrightness(SettingsScreen.getBrightness());
				// A fixed timestep of 0.02 s gives 50 physics steps per second, and the time scale
				// is set back to normal speed.
				Time.fixedDeltaTime = 0.02f;
				Time.timeScale = 1f;
				// Steam-only setup: the three callbacks, a request for the current user stats so
				// later stat and achievement reads have data, and two DLC ownership checks stored
				// in Singletons.THE_HOARD and Singletons.BLOODLINES.
				if (SteamManager.Initialized)
				{
					steamGameID = new CGameID (SteamUtils.GetAppID());
					if (userStatsReceived == null)
						userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
					if (achievementStored == null)
						achievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);
					if (gameOverlayActivated == null)
						gameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
					SteamUserStats.RequestCurrentStats();
					Singletons.THE_HOARD = SteamApps.BIsDlcInstalled(new AppId_t (1123270));
					Singletons.BLOODLINES = SteamApps.BIsDlcInstalled(new AppId_t (1618410));
				}
				// Item lists are built before any screen is created.
				Item.createItemLists();
				mainState = MainState.LoadBackground0;
			}
			else if (mainState == MainState.LoadBackground0)
			{
				// Data is reset first, then the root layer that the sequencer draws is created and
				// the login background goes into slot 0.
				resetSingletons();
				int index = 0;
				screenRoot = new LayerAnim("ScreenRoot", 0, 0, LayerType.Screen);
				sequencer.setRoot(screenRoot);
				screenAnims = new ScreenAnim[4];
				screenAnims[index] = new ScreenAnim("ScreenAnim", "rogue/images/interface/loginScreen");
				screenRoot.addChild(screenAnims[0]);
				mainState = MainState.LoadLoadingScreen;
			}
			else if (mainState == MainState.LoadLoadingScreen)
			{
				// The loading screen is created right after the first background so it can show
				// progress for every later state.
				loadingScreen = new LoadingScreen(VERSION);
				screenRoot.addChild(loadingScreen);
				loadingScreen.setVisible(true);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadBackground1;
			}
			else if (mainState == MainState.LoadBackground1)
			{
				int index = 1;
				// The game background is the only one built with the extra constructor flag and
				// the AreaBorder shader; like the others after slot 0 it stays hidden until
				// setBackground selects it.
				screenAnims[index] = new ScreenAnim("ScreenAnim", "rogue/images/interface/gameScreen", true);
				screenAnims[index].setShader(Resources.Load("rogue/shaders/AreaBorder") as Shader);
				screenAnims[index].setVisible(false);
				screenRoot.addChild(screenAnims[index]);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadBackground2;
			}
			else if (mainState == MainState.LoadBackground2)
			{
				int index = 2;
				screenAnims[index] = new ScreenAnim("ScreenAnim", "rogue/images/interface/deathScreen");
				screenAnims[index].setVisible(false);
				screenRoot.addChild(screenAnims[index]);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadBackground3;
			}
			else if (mainState == MainState.LoadBackground3)
			{
				int index = 3;
				screenAnims[index] = new ScreenAnim("ScreenAnim", "tcg/images/interface/tcgGameScreen");
				screenAnims[index].setVisible(false);
				screenRoot.addChild(screenAnims[index]);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadLoginScreen;
			}
			else if (mainState == MainState.LoadLoginScreen)
			{
				// The area view is shared through Singletons.areaAnim and is added to the root
				// before the login screen and all later screens.
				Singletons.areaAnim = new AreaAnim();
				screenRoot.addChild(Singletons.areaAnim);
				loginScreen = new LoginScreen(VERSION);
				screenRoot.addChild(loginScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadLocaleEditor;
			}
			else if (mainState == MainState.LoadLocaleEditor)
			{
				localeEditor = new LocaleEditor();
				screenRoot.addChild(localeEditor);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadDialogueEditor;
			}
			else if (mainState == MainState.LoadDialogueEditor)
			{
				dialogueEditor = new DialogueEditor();
				screenRoot.addChild(dialogueEditor);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadDungeonEditor;
			}
			else if (mainState == MainState.LoadDungeonEditor)
			{
				dungeonEditor = new DungeonEditor();
				screenRoot.addChild(dungeonEditor);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadTermsScreen;
			}
			else if (mainState == MainState.LoadTermsScreen)
			{
				termsScreen = new TermsScreen();
				screenRoot.addChild(termsScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadSettingsScreen;
			}
			else if (mainState == MainState.LoadSettingsScreen)
			{
				settingsScreen = new SettingsScreen(VERSION);
				screenRoot.addChild(settingsScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadCreditsScreen;
			}
			else if (mainState == MainState.LoadCreditsScreen)
			{
				creditsScreen = new CreditsScreen();
				screenRoot.addChild(creditsScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadHeroScreen;
			}
			else if (mainState == MainState.LoadHeroScreen)
			{
				heroScreen = new HeroScreen();
				screenRoot.addChild(heroScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadGameScreen;
			}
			else if (mainState == MainState.LoadGameScreen)
			{
				gameScreen = new GameScreen();
				screenRoot.addChild(gameScreen);
				// The game screen is also published as Singletons.gameScreen, which the /gamepad
				// chat command reads.
				Singletons.gameScreen = gameScreen;
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadMenuScreen;
			}
			else if (mainState == MainState.LoadMenuScreen)
			{
				menuScreen = new MenuScreen(VERSION);
				screenRoot.addChild(menuScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadConfigScreen;
			}
			else if (mainState == MainState.LoadConfigScreen)
			{
				configScreen = new ConfigScreen(VERSION);
				screenRoot.addChild(configScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadRetireScreen;
			}
			else if (mainState == MainState.LoadRetireScreen)
			{
				retireScreen = new RetireScreen(VERSION);
				screenRoot.addChild(retireScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadAccountScreen;
			}
			else if (mainState == MainState.LoadAccountScreen)
			{
				accountScreen = new AccountScreen(VERSION);
				screenRoot.addChild(accountScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadPasswordScreen;
			}
			else if (mainState == MainState.LoadPasswordScreen)
			{
				passwordScreen = new PasswordScreen(VERSION);
				screenRoot.addChild(passwordScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadDeathScreen;
			}
			else if (mainState == MainState.LoadDeathScreen)
			{
				deathScreen = new DeathScreen();
				screenRoot.addChild(deathScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadKingScreen;
			}
			else if (mainState == MainState.LoadKingScreen)
			{
				kingScreen = new KingScreen();
				screenRoot.addChild(kingScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadManualScreen;
			}
			else if (mainState == MainState.LoadManualScreen)
			{
				manualScreen = new ManualScreen();
				screenRoot.addChild(manualScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadTcgGameScreen;
			}
			else if (mainState == MainState.LoadTcgGameScreen)
			{
				tcgGameScreen = new TcgGameScreen();
				screenRoot.addChild(tcgGameScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadBlackScreen;
			}
			else if (mainState == MainState.LoadBlackScreen)
			{
				blackScreen = new BlackScreen();
				screenRoot.addChild(blackScreen);
				loadingScreen.updateLoadIndicator((int)mainState);
				mainState = MainState.LoadGUIElements;
			}
			else if (mainState == MainState.LoadGUIElements)
			{
				// Shared widgets are created last: cursors, the default tooltip and dialog, the
				// load icon and the drag-and-drop layer, all added to the screen root.
				cursors = new Texture2D[2];
				cursors[0] = Resources.Load("rogue/images/interface/defaultCursor") as Texture2D;
				cursors[1] = Resources.Load("rogue/images/interface/hiliteCursor") as Texture2D;
				sequencer.setMouseCursor(cursors[0], new Vector2(0, 0));
				// With RETINA the tooltip width and font size go from 360 and 16 to 540 and 24, a
				// factor of 1.5, matching the dialog scale below.
				ToolTipAnim.defaultToolTip = new ToolTipAnim("ToolTip", null, Singletons.RETINA ? 540 : 360, null, Singletons.RETINA ? 24 : 16);
				ToolTipAnim.defaultToolTip.setVisible(false);
				screenRoot.addChild(ToolTipAnim.defaultToolTip);
				DialogAnim.defaultDialog = new DialogAnim("DialogAnim", null, 640, 3, global::Rogue.FontDefines.DEFAULT_FONT, 26);
				DialogAnim.defaultDialog.setButtonText(Localization.getString(StrCat.Buttons, "Okay"));
				DialogAnim.defaultDialog.setTintColor(global::Rogue.ColorDefines.ORANGE);
				// Registered so that confirming the dialog reaches handleInputEvent with the
				// action text set by showErrorDialog.
				DialogAnim.defaultDialog.addInputListener(this);
				DialogAnim.defaultDialog.setVisible(false);
				DialogAnim.defaultDialog.setEnabled(true);
				screenRoot.addChild(DialogAnim.defaultDialog);
				if (Singletons.RETINA)
					DialogAnim.defaultDialog.setScale(1.5f);
				// Load icon anchored to the top-right corner, offset 12 units inward, at half
				// size; HeroSave shows it for 2000 ms on each save.
				Singletons.loadIconAnim = new LoadIconAnim("LoadIconAnim", null, -12, -12, AnimObject.Align.TopRight);
				Singletons.loadIconAnim.setScale(0.5f);
				Singletons.loadIconAnim.setZOffset(3);
				Singletons.loadIconAnim.setVisible(false);
				screenRoot.addChild(Singletons.loadIconAnim);
				// The drag-and-drop layer holds the single shared ItemAnim used while an item is
				// dragged; it stays hidden until a drag starts.
				Singletons.dndLayer = new DragAndDropLayer("DragAndDropLayer", 0, 0);
				Singletons.dndLayer.setZOffset(4);
				Singletons.dndLayer.setVisible(false);
				screenRoot.addChild(Singletons.dndLayer);
				Singletons.dndItem = new ItemAnim("DragAndDropItem", 0, 0, AnimObject.Align.Center);
				Singletons.dndLayer.addChild(Singletons.dndItem);
				if (Singletons.RETINA)
					Singletons.dndItem.setScale(1.25f);
				if (Singletons.MOBILE)
					Singletons.dndLayer.setMobileInput(true);
				loadingScreen.updateLoadIndicator((int)mainState);
				// Starts the 500 ms wait; until more than 500 ms have passed no branch matches and
				// Update does nothing.
				waitTimeStart = Sequencer.getCurrentTime();
				mainState = MainState.WaitFor500ms;
			}
			else if (mainState == MainState.WaitFor500ms && Sequencer.getCurrentTime() - waitTimeStart > 500)
			{
				// Loading is done: the loading screen hides, and which screen follows depends on
				// editor mode and Steam.
				loadingScreen.setVisible(false);
				// In the editor the Steam check is skipped, the login screen is shown and editor
				// test setup runs.
				if (Application.isEditor)
				{
					loginScreen.setVisible(true);
					mainState = MainState.ReadyToPlay;
					Tester.editorTestInit();
				}
				else if (!SteamManager.Initialized)
				{
					// Without Steam the game stays in SteamError; the dialog's STEAM_ERROR action
					// quits the application when confirmed.
					string text = Localization.getString(StrCat.ErrorStrings, "Steam must be running to play this game.");
					showErrorDialog(text, "STEAM_ERROR");
					mainState = MainState.SteamError;
				}
				else
				{
					loginScreen.setVisible(true);
					mainState = MainState.ReadyToPlay;
				}
			}
		}

		/**
		 * 
		 * UNITY API
		 */
		private void OnApplicationQuit()
		{
			// Only offline sessions with a loaded hero are saved here. Online sessions save
			// through the logout flow that isQuitPossible starts before it allows a quit.
			Debugger.debug("OnApplicationQuit");
			if (loginScreen != null && loginScreen.isOffline())
			{
				if (Singletons.player != null)
					DataSave();
			}
		}

		/**
		 * 
		 * UNITY API
		 */
		private void OnApplicationFocus(bool hasFocus)
		{
			// Losing focus on a mobile or console build saves an offline hero.
			Debugger.debug("OnApplicationFocus " + hasFocus);
			if (hasFocus == false)
			{
				if (isMobile() || isConsole())
				{
					if (loginScreen != null && loginScreen.isOffline())
					{
						if (Singletons.player != null)
							DataSave();
					}
				}
			}
		}

		/// <summary>
		/// Returning false from an Application.wantsToQuit handler cancels the quit. When no client
		/// instance has been registered yet, the quit goes ahead.
		/// </summary>
		private static bool HandleQuitEvent()
		{
			Debugger.debug("HandleQuitEvent();");
			if (Singletons.client != null)
				return(Singletons.client.isQuitPossible());
			return true;
		}

		public bool isQuitPossible()
		{
			// Closing the window while connected is refused. The first attempt marks windowClosing
			// and, with a hero loaded, disables all game screens and saves; without one it logs
			// out. The Disconnected handler then quits once the server closes the socket. Repeated
			// attempts just return false.
			if (socket != null && socket.isConnected())
			{
				if (windowClosing == false)
				{
					if (Singletons.player != null)
					{
						heroScreen.setEnabled(false);
						gameScreen.setEnabled(false);
						menuScreen.setEnabled(false);
						retireScreen.setEnabled(false);
						configScreen.setEnabled(false);
						accountScreen.setEnabled(false);
						passwordScreen.setEnabled(false);
						deathScreen.setEnabled(false);
						kingScreen.setEnabled(false);
						manualScreen.setEnabled(false);
						windowClosing = true;
						HeroSave(true);
					}
					else
					{
						windowClosing = true;
						SesLogout();
					}
				}
				Debugger.debug("Quit is not possible.");
				return false;
			}
			Debugger.debug("Quit is possible.");
			return true;
		}

		/// <summary>
		/// Each branch swaps which screens are visible or enabled and starts the matching save,
		/// load or server request. While a server reply is pending the screen is disabled rather
		/// than hidden, and the reply handler or dialog action later re-enables or replaces it.
		/// </summary>
		public void handleGUIEvent (GUIEvent e)
		{
			if (e == GUIEvent.ExitGame)
			{
				Application.Quit();
			}
			else if (e == GUIEvent.Login)
			{
				// A login with a null username is ignored; otherwise the login screen stays
				// disabled while the connection and session handshake run.
				if (loginScreen.getUsername() != null)
				{
					loginScreen.setEnabled(false);
					connect();
				}
			}
			else if (e == GUIEvent.Logout)
			{
				// The visible screen decides the logout path. Offline, control returns straight to
				// login and data is reset, with a full DataSave from the menu and king screens.
				// Online, logoutPressed is set and the screen disabled. Screens with a live hero
				// save it with HeroSave(true), and its acknowledgement calls SesLogout; the others
				// call SesLogout directly. The seslogout reply disconnects, and the Disconnected
				// handler returns to login without an error.
				if (heroScreen.isVisible())
				{
					if (loginScreen.isOffline())
					{
						heroScreen.setVisible(false);
						loginScreen.setVisible(true);
						resetSingletons();
					}
					else
					{
						logoutPressed = true;
						heroScreen.setEnabled(false);
						SesLogout();
					}
				}
				else if (menuScreen.isVisible())
				{
					if (loginScreen.isOffline())
					{
						gameScreen.exitGame();
						menuScreen.setVisible(false);
						DataSave();
						loginScreen.setVisible(true);
						resetSingletons();
					}
					else
					{
						logoutPressed = true;
						menuScreen.setEnabled(false);
						HeroSave(true);
					}
				}
				else if (deathScreen.isVisible())
				{
					if (loginScreen.isOffline())
					{
						deathScreen.setVisible(false);
						loginScreen.setVisible(true);
						resetSingletons();
					}
					else
					{
						logoutPressed = true;
						deathScreen.setEnabled(false);
						SesLogout();
					}
				}
				else if (kingScreen.isVisible())
				{
					// The "[DungeonTester]" hero goes back to the dungeon editor's map editor
					// instead of logging out; DeleteHero, MainMenu and PlayerDied use the same
					// pattern.
					if (Singletons.player.getName().CompareTo("[DungeonTester]") == 0)
					{
						kingScreen.setVisible(false);
						gameScreen.setVisible(false);
						gameScreen.exitGame();
						resetSingletons();
						dungeonEditor.setVisible(true);
						dungeonEditor.openMapEditor();
					}
					else if (loginScreen.isOffline())
					{
						kingScreen.setVisible(false);
						DataSave();
						loginScreen.setVisible(true);
						resetSingletons();
					}
					else
					{
						logoutPressed = true;
						kingScreen.setEnabled(false);
						HeroSave(true);
					}
				}
				else
				{
					// When none of the screens above is visible, logout is requested directly.
					SesLogout();
				}
			}
			else if (e == GUIEvent.PlayGame)
			{
				// DataLoad with its default Undefined type loads every data set and then the hero,
				// offline from files and online through a dataload request.
				loginScreen.setVisible(false);
				DataLoad();
			}
			else if (e == GUIEvent.LocaleEditor)
			{
				loginScreen.setVisible(false);
				localeEditor.setVisible(true);
			}
			else if (e == GUIEvent.DialogueEditor)
			{
				loginScreen.setVisible(false);
				dialogueEditor.setVisible(true);
			}
			else if (e == GUIEvent.DungeonEditor)
			{
				loginScreen.setVisible(false);
				dungeonEditor.setVisible(true);
			}
			else if (e == GUIEvent.TermsOfUse)
			{
				loginScreen.setVisible(false);
				termsScreen.setVisible(true);
			}
			else if (e == GUIEvent.Settings)
			{
				loginScreen.setVisible(false);
				settingsScreen.setVisible(true);
			}
			else if (e == GUIEvent.Credits)
			{
				loginScreen.setVisible(false);
				creditsScreen.setVisible(true);
			}
			else if (e == GUIEvent.Return)
			{
				// Closes whichever sub-screen is visible, checked in this order, and reopens its
				// parent: login for the editors and info screens, the menu for its sub-screens,
				// and the game for the manual. Leaving the dialogue or dungeon editor also resets
				// data.
				if (localeEditor.isVisible())
				{
					localeEditor.setVisible(false);
					loginScreen.setVisible(true);
				}
				else if (dialogueEditor.isVisible())
				{
					dialogueEditor.setVisible(false);
					loginScreen.setVisible(true);
					resetSingletons();
				}
				else if (dungeonEditor.isVisible())
				{
					dungeonEditor.setVisible(false);
					loginScreen.setVisible(true);
					resetSingletons();
				}
				else if (termsScreen.isVisible())
				{
					termsScreen.setVisible(false);
					loginScreen.setVisible(true);
				}
				else if (settingsScreen.isVisible())
				{
					settingsScreen.setVisible(false);
					loginScreen.setVisible(true);
				}
				else if (creditsScreen.isVisible())
				{
					creditsScreen.setVisible(false);
					loginScreen.setVisible(true);
				}
				else if (menuScreen.isVisible())
				{
					menuScreen.setVisible(false);
					// Returning from the menu goes to the card game screen if a card game was
					// started, otherwise to the dungeon.
					if (Singletons.player.isCompleted(Player.GameEvent.TCG_GAME_STARTED))
						tcgGameScreen.setVisible(true);
					else
					{
						gameScreen.setVisible(true);
					}
				}
				else if (retireScreen.isVisible())
				{
					retireScreen.setVisible(false);
					menuScreen.setVisible(true);
				}
				else if (configScreen.isVisible())
				{
					configScreen.setVisible(false);
					menuScreen.setVisible(true);
				}
				else if (accountScreen.isVisible())
				{
					accountScreen.setVisible(false);
					menuScreen.setVisible(true);
				}
				else if (passwordScreen.isVisible())
				{
					passwordScreen.setVisible(false);
					menuScreen.setVisible(true);
				}
				else if (manualScreen.isVisible())
				{
					manualScreen.setVisible(false);
					gameScreen.setVisible(true);
				}
			}
			else if (e == GUIEvent.CreateHero)
			{
                // The hero screen stays disabled until the reply; the HERO_CREATE_ERROR dialog
                // action re-enables it.
                heroScreen.setEnabled(false);
				HeroCreate();
			}
			else if (e == GUIEvent.DeleteHero)
			{
                if (Singletons.player.getName().CompareTo("[DungeonTester]") == 0)
                {
                    kingScreen.setVisible(false);
                    gameScreen.setVisible(false);
                    gameScreen.exitGame();
                    resetSingletons();
                    dungeonEditor.setVisible(true);
                    dungeonEditor.openMapEditor();
                }
                else
                {
                    // The screen that triggered the deletion is disabled; handleHeroDeleteEvent
                    // continues once the local or server delete completes.
                    if (deathScreen.isVisible())
                        deathScreen.setEnabled(false);
                    else if (kingScreen.isVisible())
                        kingScreen.setEnabled(false);
                    HeroDelete();
                }
			}
			else if (e == GUIEvent.SaveHero)
			{
				// Statistics and Singletons are saved separately, then the hero with ignoreAck
				// set, so no acknowledgement and therefore no hero reload follows.
				DataSave(DataType.Statistics);
				DataSave(DataType.Singletons);
				HeroSave(false, true);
			}
			else if (e == GUIEvent.RetireHero)
			{
				// Retiring kills the hero, sets the retire cause of death, saves everything
				// without acknowledgement, removes the card game file and shows the death screen,
				// from which deletion goes through HeroDelete.
				retireScreen.setEnabled(false);
				Singletons.player.killInstantly(null);
				Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_RETIRE, Localization.getPronounString(Pronoun.He)));
				retireScreen.setVisible(false);
				HeroSave(true, true);
				deleteTcgData();
				deathScreen.setVisible(true);
			}
			else if (e == GUIEvent.SaveSingletons)
			{
				DataSave (DataType.Singletons);
			}
			else if (e == GUIEvent.SaveAchievements)
			{
				DataSave (DataType.Achievements);
			}
			else if (e == GUIEvent.SaveHighscores)
			{
				DataSave (DataType.Highscores);
			}
			else if (e == GUIEvent.SaveKeyConfig)
			{
				DataSave (DataType.KeyConfig);
			}
			else if (e == GUIEvent.SaveStatistics)
			{
				DataSave (DataType.Statistics);
			}
			else if (e == GUIEvent.SaveTcgPlayer)
			{
				DataSave (DataType.TcgPlayer);
			}
			else if (e == GUIEvent.JourneyOnward)
			{
				deathScreen.setVisible(false);
				heroScreen.setVisible(true);
			}
			else if (e == GUIEvent.MainMenu)
			{
				if (gameScreen.isVisible())
				{
					if (Singletons.player.getName().CompareTo("[DungeonTester]") == 0)
					{
						gameScreen.setVisible(false);
						gameScreen.exitGame();
						resetSingletons();
						dungeonEditor.setVisible(true);
						dungeonEditor.openMapEditor();
					}
					else
					{
						gameScreen.setVisible(false);
						menuScreen.setVisible(true);
					}
				}
				else if (tcgGameScreen.isVisible())
				{
					if (Singletons.player.getName().CompareTo("[DungeonTester]") == 0)
					{
						tcgGameScreen.setVisible(false);
						gameScreen.exitGame();
						resetSingletons();
						dungeonEditor.setVisible(true);
						dungeonEditor.openMapEditor();
					}
					else
					{
						tcgGameScreen.setVisible(false);
						menuScreen.setVisible(true);
					}
				}
			}
			else if (e == GUIEvent.LoadHighscores)
			{
				HighscoreList();
			}
			else if (e == GUIEvent.RetireMenu)
			{
				menuScreen.setVisible(false);
				retireScreen.setVisible(true);
			}
			else if (e == GUIEvent.ConfigMenu)
			{
				menuScreen.setVisible(false);
				configScreen.setVisible(true);
			}
			else if (e == GUIEvent.AccountMenu)
			{
				menuScreen.setVisible(false);
				accountScreen.setVisible(true);
			}
			else if (e == GUIEvent.DeleteAccount)
			{
				accountScreen.setEnabled(false);
				UserDelete();
			}
			else if (e == GUIEvent.PasswordMenu)
			{
				menuScreen.setVisible(false);
				passwordScreen.setVisible(true);
			}
			else if (e == GUIEvent.ChangePassword)
			{
				passwordScreen.setEnabled(false);
				UserChangePass();
			}
			else if (e == GUIEvent.ManualMenu)
			{
				gameScreen.setVisible(false);
				manualScreen.setVisible(true);
			}
			else if (e == GUIEvent.PlayerCheat)
			{
				// Handled only once. Offline, the application quits. Online, the hero is deleted
				// with the cheater flag, and since cheaterDetected stays set, any later disconnect
				// quits the application.
				if (cheaterDetected == false)
				{
					cheaterDetected = true;
					if (loginScreen.isOffline())
						Application.Quit();
					else
						HeroDelete();
				}
			}
			else if (e == GUIEvent.Broadcast)
			{
				// The text comes from the chat console; null or empty text is ignored, and the
				// console hides before the message is processed.
				string message = Singletons.consoleAnim.getText();
				if (message != null && message.Length > 0)
				{
					Singletons.consoleAnim.hide();
					Broadcast(message);
				}
			}
			else if (e == GUIEvent.PlayerDied)
			{
				// The test hero returns to the map editor; any other hero gets the death screen
				// with a 2000 ms fade from black.
				if (Singletons.player.getName().CompareTo("[DungeonTester]") == 0)
				{
					gameScreen.setVisible(false);
					gameScreen.exitGame();
					resetSingletons();
					dungeonEditor.setVisible(true);
					dungeonEditor.openMapEditor();
				}
				else
				{
					gameScreen.setVisible(false);
					gameScreen.exitGame();
					deathScreen.setVisible(true);
					blackScreen.fadeOut(2000);
				}
			}
			else if (e == GUIEvent.PlayerWon)
			{
				// When the game is over, HeroSave() is called with acknowledgement enabled, and
				// because GAME_OVER is completed, handleHeroSaveEvent then calls HeroCrown.
				// Otherwise this is an ordinary mid-game save without acknowledgement.
				if (Singletons.player.isCompleted(Player.GameEvent.GAME_OVER))
				{
					gameScreen.setVisible(false);
					gameScreen.exitGame();
					HeroSave();
					kingScreen.setVisible(true);
					blackScreen.fadeOut(2000);
				}
				else
				{
					DataSave(DataType.Statistics);
					DataSave(DataType.Singletons);
					HeroSave(false, true);
				}
			}
			else if (e == GUIEvent.PlayTcgTutorial)
			{
				// Marking TCG_GAME_STARTED and saving the hero makes a later hero load take the
				// card game path through DataLoad(TcgPlayer). The recursive SaveHero call reuses
				// that event's three save steps; the four following modes repeat this pattern.
				gameScreen.setVisible(false);
				tcgGameScreen.setGameType(TcgGameType.Tutorial);
				tcgGameScreen.setVisible(true);
				blackScreen.fadeOut(2000);
				// sanity
				Singletons.player.setCompleted(Player.GameEvent.TCG_GAME_STARTED, true);
				handleGUIEvent(GUIEvent.SaveHero);
			}
			else if (e == GUIEvent.PlayTcgCasual)
			{
				gameScreen.setVisible(false);
				tcgGameScreen.setGameType(TcgGameType.Casual);
				tcgGameScreen.setVisible(true);
				blackScreen.fadeOut(2000);
				// sanity
				Singletons.player.setCompleted(Player.GameEvent.TCG_GAME_STARTED, true);
				handleGUIEvent(GUIEvent.SaveHero);
			}
			else if (e == GUIEvent.PlayTcgNormal)
			{
				gameScreen.setVisible(false);
				tcgGameScreen.setGameType(TcgGameType.Normal);
				tcgGameScreen.setVisible(true);
				blackScreen.fadeOut(2000);
				// sanity
				Singletons.player.setCompleted(Player.GameEvent.TCG_GAME_STARTED, true);
				handleGUIEvent(GUIEvent.SaveHero);
			}
			else if (e == GUIEvent.PlayTcgHeroic)
			{
				gameScreen.setVisible(false);
				tcgGameScreen.setGameType(TcgGameType.Heroic);
				tcgGameScreen.setVisible(true);
				blackScreen.fadeOut(2000);
				// sanity
				Singletons.player.setCompleted(Player.GameEvent.TCG_GAME_STARTED, true);
				handleGUIEvent(GUIEvent.SaveHero);
			}
			else if (e == GUIEvent.PlayTcgMythic)
			{
				gameScreen.setVisible(false);
				tcgGameScreen.setGameType(TcgGameType.Mythic);
				tcgGameScreen.setVisible(true);
				blackScreen.fadeOut(2000);
				// sanity
				Singletons.player.setCompleted(Player.GameEvent.TCG_GAME_STARTED, true);
				handleGUIEvent(GUIEvent.SaveHero);
			}
			else if (e == GUIEvent.TcgGameEnded)
			{
				// The game type and damage taken go to Singletons.finishTcg before the flag is
				// cleared and the hero saved. The card game file is deleted last, so a new game
				// starts with no stored card game state.
				tcgGameScreen.setVisible(false);
				gameScreen.setVisible(true);
				blackScreen.fadeOut(2000);
				Singletons.finishTcg(tcgGameScreen.getGameType(), tcgGameScreen.getDamageTaken());
				Singletons.player.setCompleted(Player.GameEvent.TCG_GAME_STARTED, false);
				handleGUIEvent(GUIEvent.SaveHero);
				deleteTcgData();
			}
			else if (e == GUIEvent.FadeToBlack)
			{
				// Fades to black over 2000 ms; the fade-outs elsewhere in this method use the same
				// duration.
				blackScreen.fadeIn(2000);
				return;
			}
		}

		/**
		 * GUI
		 */
		public void handleInputEvent (InputEvent e)
		{
			// Only action events with text matter, and the text is the action given to
			// showErrorDialog. Every branch except STEAM_ERROR first hides the dialog. Errors from
			// saving, crowning or deleting a hero disconnect, while login-level errors return to
			// the login screen.
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				if (e.getText() != null)
				{
					if (e.getText().CompareTo("CONNECT_FAILED") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						loginScreen.setVisible(true);
					}
					else if (e.getText().CompareTo("LOGIN_ERROR") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						loginScreen.setVisible(true);
					}
					else if (e.getText().CompareTo("HERO_CREATE_ERROR") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						heroScreen.setEnabled(true);
					}
					else if (e.getText().CompareTo("HERO_DELETE_ERROR") == 0)
					{
						// The dialog is hidden before disconnecting, so unless logoutPressed is
						// set, the Disconnected handler then shows its own server disconnect
						// message with LOGIN_ERROR.
						DialogAnim.defaultDialog.setVisible(false);
						disconnect();
					}
					else if (e.getText().CompareTo("HERO_SAVE_ERROR") == 0 || e.getText().CompareTo("DATA_SAVE_ERROR") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						disconnect();
					}
					else if (e.getText().CompareTo("HERO_LOAD_ERROR") == 0 || e.getText().CompareTo("DATA_LOAD_ERROR") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						loginScreen.setVisible(true);
						disconnect();
					}
					else if (e.getText().CompareTo("HERO_CROWN_ERROR") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						disconnect();
					}
					else if (e.getText().CompareTo("HERO_DELETED") == 0)
					{
						// Confirming the burial message opens the highscore view on the death
						// screen.
						DialogAnim.defaultDialog.setVisible(false);
						deathScreen.showHighscores();
					}
					else if (e.getText().CompareTo("PASSWORD_CHANGED") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						passwordScreen.setVisible(true);
					}
					else if (e.getText().CompareTo("USER_DELETED") == 0)
					{
						// logoutPressed is set so the following disconnect returns to login
						// without the server disconnect error.
						DialogAnim.defaultDialog.setVisible(false);
						accountScreen.setVisible(false);
						logoutPressed = true;
						disconnect();
					}
					else if (e.getText().CompareTo("STEAM_ERROR") == 0)
					{
						Application.Quit();
					}
					else if (e.getText().CompareTo("MAP_EDITOR_ERROR") == 0)
					{
						DialogAnim.defaultDialog.setVisible(false);
						// A map editor failure closes the editor and returns to the login screen.
						dungeonEditor.closeMapEditor();
						dungeonEditor.setVisible(false);
						loginScreen.setVisible(true);
					}
				}
			}
		}

		public void handleTimerEvent (TimerEvent e)
		{
			// Runs every 15000 ms while connected. If no message has arrived for more than 60000
			// ms, the connection is dropped; otherwise a ping is sent, and its reply refreshes
			// dataRcvdTime and logs the round trip. For example, a last message at t=100000 and a
			// tick at t=175000 gives 75000 > 60000, so the client disconnects.
			if (e.getSource() == pingTimer && e.getID() == TimerEvent.TIMER_TICKED)
			{
				if (socket != null)
				{
					pingSendTime = Sequencer.getCurrentTime();
					if (pingSendTime - dataRcvdTime > 60000)
						disconnect();
					else
						socket.sendMessage("ping");
				}
			}
		}

		private void connect ()
		{
			// Does nothing while a socket exists, and only the Disconnected event sets socket back
			// to null, so a second login during an open connection attempt is ignored. Socket
			// events are delivered through the sequencer's event queue to handleSocketEvent.
			if (socket == null)
			{
				socket = new ClientSocket(sequencer.getEventQueue(), this, 1024*1024);
				socket.connect(loginScreen.getHost(), loginScreen.getPort());
				pingTimer = new Timer (this, 15000);
				sequencer.addTimer(pingTimer);
			}
		}

		private void disconnect ()
		{
			// Only asks the socket to close; timer and socket cleanup happens when the
			// Disconnected event arrives.
			if (socket != null)
				socket.disconnect();
		}

		/**
		 * SocketListener
		 */
		public void handleSocketEvent(SocketEvent e)
		{
			// Every socket event is logged before it is handled.
			Debugger.debug(e.ToString());
			if (e.getID() == SocketEventId.ConnectFailed)
			{
				string text = Localization.getString(StrCat.ErrorStrings, "Unable to connect to the server.");
				showErrorDialog(text, "CONNECT_FAILED");
			}
			else if (e.getID() == SocketEventId.ConnectPassed)
			{
				// Once connected, the client asks for a session; the sesinit reply carries the
				// server session value that SesLogin hashes into its credentials.
				socket.sendMessage("sesinit");
			}
			else if (e.getID() == SocketEventId.Disconnected)
			{
				// Timer and socket are cleared first so that the next connect builds fresh ones.
				sequencer.removeTimer(pingTimer);
				pingTimer = null;
				socket = null;
				// are we exiting the entire application?
				if (windowClosing || cheaterDetected)
				{
					resetSingletons();
					Application.Quit();
					return;
				}
				// display login
				setBackground(Background.LoginScreen);
				termsScreen.setVisible(false);
				heroScreen.setVisible(false);
				gameScreen.setVisible(false);
				gameScreen.exitGame();
				kingScreen.setVisible(false);
				menuScreen.setVisible(false);
				deathScreen.setVisible(false);
				configScreen.setVisible(false);
				retireScreen.setVisible(false);
				accountScreen.setVisible(false);
				passwordScreen.setVisible(false);
				manualScreen.setVisible(false);
				tcgGameScreen.setVisible(false);
				// delete data
				resetSingletons();
				// show error message
				if (logoutPressed == false && DialogAnim.defaultDialog.isVisible() == false)
				{
					// The error appears only for unexpected disconnects: not after a logout, and
					// not when another dialog is already up, so an earlier error message is not
					// replaced.
					showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Disconnected by the server."), "LOGIN_ERROR");
				}
				// If a dialog is still visible, the login screen appears only through that
				// dialog's action once confirmed; logoutPressed is only cleared when no dialog is
				// showing.
				if (DialogAnim.defaultDialog.isVisible() == false)
				{
					logoutPressed = false;
					loginScreen.setVisible(true);
				}
			}
			else if (e.getID() == SocketEventId.MessageRecived)
			{
				// Any received message counts as activity for the ping timer's 60-second silence
				// check.
				dataRcvdTime = Sequencer.getCurrentTime();
				// Any exception while parsing or handling a message ends in disconnect; ids not
				// listed below are ignored.
				try
				{
					XMLTree data = new XMLTree(e.getData());
					string id = data.getRoot().getAttribute("id");
					if (id.CompareTo("ping") == 0)
						handlePingEvent(data);
					else if (id.CompareTo("sesinit") == 0)
						handleSesInitEvent(data);
					else if (id.CompareTo("sesexit") == 0)
						handleSesExitEvent(data);
					else if (id.CompareTo("seslogin") == 0)
						handleSesLoginEvent(data);
					else if (id.CompareTo("seslogout") == 0)
						handleSesLogoutEvent(data);
					else if (id.CompareTo("usercreate") == 0)
						handleUserCreateEvent(data);
					else if (id.CompareTo("userdelete") == 0)
						handleUserDeleteEvent(data);
					else if (id.CompareTo("userchangepass") == 0)
						handleUserChangePassEvent(data);
					else if (id.CompareTo("datasave") == 0)
						handleDataSaveEvent(data);
					else if (id.CompareTo("dataload") == 0)
						handleDataLoadEvent(data);
					else if (id.CompareTo("herocreate") == 0)
						handleHeroCreateEvent(data);
					else if (id.CompareTo("herodelete") == 0)
						handleHeroDeleteEvent(data);
					else if (id.CompareTo("herosave") == 0)
						handleHeroSaveEvent(data);
					else if (id.CompareTo("heroload") == 0)
						handleHeroLoadEvent(data);
					else if (id.CompareTo("herocrown") == 0)
						handleHeroCrownEvent(data);
					else if (id.CompareTo("highscorelist") == 0)
						handleHighscoreListEvent(data);
					else if (id.CompareTo("broadcast") == 0)
						handleBroadcastEvent(data);
					else if (id.CompareTo("olddatalist") == 0)
						handleOldDataListEvent(data);
				}
				catch
				{
					disconnect();
				}
			}
		}

		/**
		 * LOGIN -> SERVER
		 * SERVER -> LOGIN
		 */
		private void handlePingEvent (XMLTree data)
		{
			// Logs the time since the last ping was sent.
			Debugger.debug("Ping RTT: " + (Sequencer.getCurrentTime() - pingSendTime) + "ms");
		}

		/**
		 * LOGIN -> SERVER
		 * SERVER -> LOGIN
		 */
		private void handleSesInitEvent (XMLTree data)
		{
			// New accounts are created first; the usercreate reply then logs in with the session
			// value it carries.
			if (loginScreen.isNewAccount())
				UserCreate();
			else
				SesLogin(data.getRoot().getAttribute("sesid"));
		}

		/**
		 * 'Multiscreen Restriction'
		 * 
		 * LOGIN -> ------
		 * SERVER -> LOGIN
		 */
		private void handleSesExitEvent (XMLTree data)
		{
			// With a hero loaded, the flag is set and everything is saved, and handleHeroSaveEvent
			// shows the error and logs out once the save is acknowledged. Without a hero the error
			// is shown and logout requested at once.
			if (Singletons.player != null)
			{
				sessionExiting = true;         
				HeroSave(true);
			}
			else
			{
				showErrorDialog (Localization.getString(StrCat.ErrorStrings, "Disconnected by the server due to another session."), "LOGIN_ERROR");
				SesLogout();
			}
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void SesLogin (string sesid)
		{
			// The password is hashed, then hashed again with the server's session value, and the
			// local session ID is hashed with that same value, so neither raw value is part of the
			// message. Nothing is sent before loading has finished.
			if (mainState == MainState.ReadyToPlay)
			{
				string[,] args = new string[,] {
					{ "username", loginScreen.getUsername() },
					{ "password", SecureHash.createHash(SecureHash.createHash(loginScreen.getPassword()), sesid) },
					{ "version", MAJOR_V },
					{ "sesid", SecureHash.createHash(sessionID, sesid) },
					{ "macid", machineID },
				};
				socket.sendMessage("seslogin", args);
			}
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		public void handleSesLoginEvent (XMLTree data)
		{
			// On success, DataLoad(Undefined) continues the login chain: online it sends a
			// dataload request for all data, and the reply then loads the hero.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "LOGIN_ERROR");
				disconnect();
			}
			else
			{
				DataLoad();
			}
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void SesLogout ()
		{
			// Ignored before loading has finished; the server's seslogout reply triggers the
			// disconnect.
			if (mainState == MainState.ReadyToPlay)
				socket.sendMessage("seslogout");
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		private void handleSesLogoutEvent (XMLTree data)
		{
			// The client closes the connection itself once the server has acknowledged the logout.
			disconnect();
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void UserCreate ()
		{
			// Unlike SesLogin, the password is hashed once and the session ID is hashed with
			// sesidSalt, since no server session value is used here.
			if (mainState == MainState.ReadyToPlay)
			{
				string[,] args = new string[,] {
					{ "username", loginScreen.getUsername() },
					{ "password", SecureHash.createHash(loginScreen.getPassword()) },
					{ "version", MAJOR_V },
					{ "sesid", SecureHash.createHash(sessionID, sesidSalt) },
					{ "macid", machineID },
				};
				socket.sendMessage("usercreate", args);
			}
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		private void handleUserCreateEvent (XMLTree data)
		{
			// On success, login continues with the "sesid" attribute from this reply.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "LOGIN_ERROR");
				disconnect();
			}
			else
			{
				SesLogin(data.getRoot().getAttribute("sesid"));
			}
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void UserDelete ()
		{
			if (mainState == MainState.ReadyToPlay)
			{
				// After cheat detection the request carries cheater=true.
				if (cheaterDetected)
				{
					string[,] args = new string[,] {
						{ "cheater", "true" },
					};
					socket.sendMessage("userdelete", args);
				}
				else
				{
					socket.sendMessage("userdelete");
				}
			}
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		private void handleUserDeleteEvent (XMLTree data)
		{
			// Every outcome uses the USER_DELETED action, so confirming the dialog always
			// disconnects, after an error as well.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "USER_DELETED");
			}
			else
			{
				if (cheaterDetected)
					showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Thank you for trying to cheat. Your account is now deleted. Have a good day."), "USER_DELETED");
				else
					showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Account deleted successfully."), "USER_DELETED");
			}
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void UserChangePass ()
		{
			// A null password from the screen sends nothing; the new password is hashed once
			// before sending.
			if (mainState == MainState.ReadyToPlay)
			{
				string password = passwordScreen.getPassword();
				if (password != null)
				{
					string[,] args = new string[,] {
						{ "password", SecureHash.createHash(password) },
					};
					socket.sendMessage("userchangepass", args);
				}
			}
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		private void handleUserChangePassEvent (XMLTree data)
		{
			// Both outcomes use PASSWORD_CHANGED, whose action shows the password screen again.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "PASSWORD_CHANGED");
			}
			else
			{
				showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Password changed successfully."), "PASSWORD_CHANGED");
			}
		}

		/**
		 * GAME -> SERVER
		 * ------ -> ------
		 */
		private void DataSave (DataType type = DataType.Undefined)
		{
			// Heroes whose names are wrapped in brackets, such as "[DungeonTester]", never save
			// profile data; the check applies only when a player exists.
			if (Singletons.player != null)
			{
				string name = Singletons.player.getName();
				if (name.StartsWith("[") && name.EndsWith("]"))
					return;
			}
			if (mainState == MainState.ReadyToPlay)
			{
				// Local files live under users/ as profile<N>.<type>, where N is the login
				// screen's profile. On success a locally built datasave message goes to
				// handleDataSaveEvent, which finds no error there; on failure DATA_SAVE_ERROR is
				// shown, and confirming it disconnects.
				if (loginScreen.isOffline() || type == DataType.TcgPlayer)
				{
					// local file
					switch (type)
					{
					// Undefined saves the five data sets, highscores included, and then the hero
					// without acknowledgement.
					case DataType.Undefined:
						DataSave(DataType.Singletons);
						DataSave(DataType.Achievements);
						DataSave(DataType.Highscores);
						DataSave(DataType.KeyConfig);
						DataSave(DataType.Statistics);
						HeroSave(false, true);
						break;
					case DataType.Singletons:
						if (Singletons.writeData("users/profile" + loginScreen.getProfile().ToString() + ".singletons", Singletons.toXMLTree()))
							handleDataSaveEvent(new XMLTree("<msg id=\"datasave\" type=\"singletons\"/>"));
						else
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Singleton data save failed due to a file system error."), "DATA_SAVE_ERROR");
						break;
					case DataType.Achievements:
						if (Singletons.writeData("users/profile" + loginScreen.getProfile().ToString() + ".achievements", Achievements.toXMLTree()))
							handleDataSaveEvent(new XMLTree("<msg id=\"datasave\" type=\"achievements\"/>"));
						else
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Achievement data save failed due to a file system error."), "DATA_SAVE_ERROR");
						break;
					case DataType.Highscores:
						if (Singletons.writeData("users/profile" + loginScreen.getProfile().ToString() + ".highscores", Highscores.toXMLTree()))
							handleDataSaveEvent(new XMLTree("<msg id=\"datasave\" type=\"highscores\"/>"));
						else
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Highscore data save failed due to a file system error."), "DATA_SAVE_ERROR");
						break;
					case DataType.KeyConfig:
						if (Singletons.writeData("users/profile" + loginScreen.getProfile().ToString() + ".keyconfig", KeyConfig.toXMLTree()))
							handleDataSaveEvent(new XMLTree("<msg id=\"datasave\" type=\"keyconfig\"/>"));
						else
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Key config data save failed due to a file system error."), "DATA_SAVE_ERROR");
						break;
					case DataType.Statistics:
						if (Singletons.writeData("users/profile" + loginScreen.getProfile().ToString() + ".statistics", Statistics.toXMLTree()))
							handleDataSaveEvent(new XMLTree("<msg id=\"datasave\" type=\"statistics\"/>"));
						else
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Statistic data save failed due to a file system error."), "DATA_SAVE_ERROR");
						break;
					case DataType.TcgPlayer:
						// Online, card game data goes to the shared users/tcgdata.tmp; offline, to
						// the profile's .tcgdata file.
						string filename = "users/tcgdata.tmp";
						if (loginScreen.isOffline())
							filename = "users/profile" + loginScreen.getProfile().ToString() + ".tcgdata";
						if (Singletons.writeData(filename, Tcg.TcgPlayer.toXMLTree()))
							handleDataSaveEvent(new XMLTree("<msg id=\"datasave\" type=\"tcgdata\"/>"));
						else
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Tcg player data save failed due to a file system error."), "DATA_SAVE_ERROR");
						break;
					}
				}
				else
				{
					// server save
					XMLTree data = null;
					// Each data set becomes an XML tree that createChecksum stamps. For Undefined,
					// each set is stamped on its own and added under an <undefined/> root in the
					// fixed order Singletons, Achievements, Highscores, KeyConfig, Statistics;
					// handleDataLoadEvent reads an "undefined" reply back by those child
					// positions. A set whose checksum step fails is left out.
					switch (type)
					{
					case DataType.Undefined:
						data = new XMLTree("<undefined/>\n");
						XMLTree t = Singletons.toXMLTree();
						if (Singletons.createChecksum(t))
							data.getRoot().addChild(t.getRoot());
						t = Achievements.toXMLTree();
						if (Singletons.createChecksum(t))
							data.getRoot().addChild(t.getRoot());
						t = Highscores.toXMLTree();
						if (Singletons.createChecksum(t))
							data.getRoot().addChild(t.getRoot());
						t = KeyConfig.toXMLTree();
						if (Singletons.createChecksum(t))
							data.getRoot().addChild(t.getRoot());
						t = Statistics.toXMLTree();
						if (Singletons.createChecksum(t))
							data.getRoot().addChild(t.getRoot());
						break;
					case DataType.Singletons:
						data = Singletons.toXMLTree();
						break;
					case DataType.Achievements:
						data = Achievements.toXMLTree();
						break;
					case DataType.Highscores:
						data = Highscores.toXMLTree();
						break;
					case DataType.KeyConfig:
						data = KeyConfig.toXMLTree();
						break;
					case DataType.Statistics:
						data = Statistics.toXMLTree();
						break;
					}
					// Nothing is sent if the outer checksum step fails. The type name matches the
					// one DataLoad uses, and the tree travels as the message body.
					if (Singletons.createChecksum(data))
					{
						string[,] args = new string[,] {
							{ "type", null },
						};
						switch (type)
						{
						case DataType.Undefined:
							args[0, 1] = "undefined";
							break;
						case DataType.Singletons:
							args[0, 1] = "singletons";
							break;
						case DataType.Achievements:
							args[0, 1] = "achievements";
							break;
						case DataType.Highscores:
							args[0, 1] = "highscores";
							break;
						case DataType.KeyConfig:
							args[0, 1] = "keyconfig";
							break;
						case DataType.Statistics:
							args[0, 1] = "statistics";
							break;
						}
						socket.sendMessage("datasave", args, data.ToString());
					}
				}
			}
		}

		/**
		 * SERVER -> GAME
		 * ------ -> ------
		 */
		private void handleDataSaveEvent (XMLTree data)
		{
			// Only errors need handling; DATA_SAVE_ERROR disconnects once confirmed.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "DATA_SAVE_ERROR");
			}
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void DataLoad (DataType type = DataType.Undefined)
		{
			// Offline, or for TcgPlayer, data comes from local files. A missing or unreadable file
			// resets that data set to defaults and writes it back, so the next load finds a file.
			// Undefined loads the five sets and then the hero. Online, a dataload request carries
			// the type name, and handleDataLoadEvent applies the reply.
			if (mainState == MainState.ReadyToPlay)
			{
				if (loginScreen.isOffline() || type == DataType.TcgPlayer)
				{
					// local file
					XMLTree data = null;
					switch (type)
					{
					case DataType.Undefined:
						DataLoad(DataType.Singletons);
						DataLoad(DataType.Achievements);
						DataLoad(DataType.Highscores);
						DataLoad(DataType.KeyConfig);
						DataLoad(DataType.Statistics);
						HeroLoad();
						break;

					case DataType.Singletons:
						data = Singletons.readData("users/profile" + loginScreen.getProfile().ToString() + ".singletons");
						if (data != null)
							Singletons.fromXMLNode(data.getRoot());
						else
						{
							Singletons.initialize();
							DataSave(DataType.Singletons);
						}
						break;
					case DataType.Achievements:
						data = Singletons.readData("users/profile" + loginScreen.getProfile().ToString() + ".achievements");
						if (data != null)
							Achievements.fromXMLNode(data.getRoot());
						else
						{
							Achievements.initialize();
							DataSave(DataType.Achievements);
						}
						break;
					case DataType.Highscores:
						data = Singletons.readData("users/profile" + loginScreen.getProfile().ToString() + ".highscores");
						if (data != null)
							Highscores.fromXMLNode(data.getRoot());
						else
						{
							Highscores.initialize();
							DataSave(DataType.Highscores);
						}
						break;
					case DataType.KeyConfig:
						data = Singletons.readData("users/profile" + loginScreen.getProfile().ToString() + ".keyconfig");
						if (data != null)
							KeyConfig.fromXMLNode(data.getRoot());
						else
						{
							KeyConfig.initialize();
							DataSave(DataType.KeyConfig);
						}
						break;
					case DataType.Statistics:
						data = Singletons.readData("users/profile" + loginScreen.getProfile().ToString() + ".statistics");
						if (data != null)
							Statistics.fromXMLNode(data.getRoot());
						else
						{
							Statistics.initialize();
							DataSave(DataType.Statistics);
						}
						break;
					case DataType.TcgPlayer:
						string filename = "users/tcgdata.tmp";
						if (loginScreen.isOffline())
							filename = "users/profile" + loginScreen.getProfile().ToString() + ".tcgdata";
						data = Singletons.readData(filename);
						if (data != null)
							Tcg.TcgPlayer.fromXMLNode(data.getRoot());
						else
						{
							// With no stored card game the started flag is cleared and the dungeon
							// shown instead.
							Singletons.player.setCompleted(Player.GameEvent.TCG_GAME_STARTED, false);
							gameScreen.setVisible(true);
						}
						break;
					}
				}
				else
				{
					// server load
					string[,] args = new string[,] {
						{ "type", null },
					};
					switch (type)
					{
					case DataType.Undefined:
						args[0, 1] = "undefined";
						break;
					case DataType.Singletons:
						args[0, 1] = "singletons";
						break;
					case DataType.Achievements:
						args[0, 1] = "achievements";
						break;
					case DataType.Highscores:
						args[0, 1] = "highscores";
						break;
					case DataType.KeyConfig:
						args[0, 1] = "keyconfig";
						break;
					case DataType.Statistics:
						args[0, 1] = "statistics";
						break;
					}	
					socket.sendMessage("dataload", args);
				}
			}
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		private void handleDataLoadEvent (XMLTree data)
		{
			// For "undefined", the root's children are taken by position 0 to 4 in the order
			// DataSave writes them, and the hero is then loaded to continue the login chain.
			// Single-type replies carry one child element.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "DATA_LOAD_ERROR");
			}
			else if (data.getRoot().getAttribute("type") != null)
			{
				string type = data.getRoot().getAttribute("type");
				if (type.CompareTo("undefined") == 0)
				{
					Singletons.fromXMLNode(data.getRoot().getChild(0));
					Achievements.fromXMLNode(data.getRoot().getChild(1));
					Highscores.fromXMLNode(data.getRoot().getChild(2));
					KeyConfig.fromXMLNode(data.getRoot().getChild(3));
					Statistics.fromXMLNode(data.getRoot().getChild(4));
					HeroLoad();
				}
				else if (type.CompareTo("singletons") == 0)
				{
					Singletons.fromXMLNode(data.getRoot().getChild());
				}
				else if (type.CompareTo("achievements") == 0)
				{
					Achievements.fromXMLNode(data.getRoot().getChild());
				}
				else if (type.CompareTo("highscores") == 0)
				{
					Highscores.fromXMLNode(data.getRoot().getChild());
				}
				else if (type.CompareTo("keyconfig") == 0)
				{
					KeyConfig.fromXMLNode(data.getRoot().getChild());
				}
				else if (type.CompareTo("statistics") == 0)
				{
					Statistics.fromXMLNode(data.getRoot().getChild());
				}
			}
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void HeroCreate ()
		{
			// Hotkeys are cleared and KeyConfig saved before the new hero is written. Offline, the
			// hero file is written and a local herocreate message handled; online, the stamped
			// hero tree is sent. A null player online is treated as cheating and requests account
			// deletion with the cheater flag.
			if (mainState == MainState.ReadyToPlay)
			{
				KeyConfig.clearHotkeys();
				if (loginScreen.isOffline())
				{
					// create local hero
					Player player = heroScreen.getPlayer();
					if (player != null)
					{
						DataSave(DataType.KeyConfig);
						if (Singletons.writeData("users/profile" + loginScreen.getProfile().ToString() + ".herodata", player.toXMLTree()))
							handleHeroCreateEvent(new XMLTree("<msg id=\"herocreate\"/>"));
						else
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Hero creation failed due to a file system error."), "HERO_CREATE_ERROR");
					}
				}
				else
				{
					// create hero
					Player player = heroScreen.getPlayer();
					if (player != null)
					{
						DataSave(DataType.KeyConfig);
						XMLTree herodata = player.toXMLTree();
						if (Singletons.createChecksum(herodata))
							socket.sendMessage("herocreate", null, herodata.ToString());
					}
					else
					{
						cheaterDetected = true;
						UserDelete();
					}
				}
			}
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		private void handleHeroCreateEvent (XMLTree data)
		{
			// On success the hero screen hides and the new hero is loaded, so play starts through
			// handleHeroLoadEvent.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "HERO_CREATE_ERROR");
			}
			else
			{
				heroScreen.setVisible(false);
				HeroLoad();
			}
		}

		/**
		 * LOGIN -> DEATH
		 * ------ -> ------
		 * 
		 * [CLIENT]
		 */
		private void HeroDelete ()
		{
			// Offline, the profile's herodata file is deleted and a local herodelete message
			// handled; a failure shows HERO_DELETE_ERROR, which disconnects once confirmed.
			if (mainState == MainState.ReadyToPlay)
			{
				if (loginScreen.isOffline())
				{
					if (FileManager.deleteFile("users/profile" + loginScreen.getProfile().ToString() + ".herodata"))
						handleHeroDeleteEvent(new XMLTree("<msg id=\"herodelete\"/>"));
					else
						showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Hero deletion failed due to a file system error."), "HERO_DELETE_ERROR");
				}
				else
				{
					if (cheaterDetected)
					{
						string[,] args = new string[,] {
							{ "cheater", "true" },
						};
						socket.sendMessage("herodelete", args);
					}
					else
					{
						socket.sendMessage("herodelete");
					}
				}
			}
		}

		/**
		 * DEATH -> LOGIN
		 * ------ -> ------
		 */
		private void handleHeroDeleteEvent (XMLTree data)
		{
			// An error returns early and leaves statistics and singletons untouched.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "HERO_DELETE_ERROR");
				return;
			}
			// From the death screen: a burial message (its HERO_DELETED action opens the
			// highscores), a local highscore entry saved if accepted, and an online submission.
			if (deathScreen.isVisible())
			{
				showErrorDialog(Localization.getString(StrCat.GUIPops, "%s is now properly buried at the shrine of the forgotten heroes and %s should not haunt us anymore.", Singletons.player.getName(), Localization.getPronounString(Pronoun.he)), "HERO_DELETED");
				if (Highscores.add(Singletons.player.getName(), Statistics.get(Statistic.TURNS_PLAYED), Singletons.player.getScore(), Singletons.player.isFemale()))
					DataSave(DataType.Highscores);
				if (!loginScreen.isOffline())
					HighscoreAdd(Singletons.player.getName(), Statistics.get(Statistic.TURNS_PLAYED), Singletons.player.getScore(), Singletons.player.isFemale());
			}
			else if (kingScreen.isVisible())
			{
				// Casual winners keep their own score; every other winner is recorded with a score
				// of 1000000000.
				int score = Singletons.player.isCasual() ? Singletons.player.getScore() : 1000000000;
				if (Highscores.add(Singletons.player.getName(), Statistics.get(Statistic.TURNS_PLAYED), score, Singletons.player.isFemale()))
					DataSave(DataType.Highscores);
				if (!loginScreen.isOffline())
					HighscoreAdd(Singletons.player.getName(), Statistics.get(Statistic.TURNS_PLAYED), score, Singletons.player.isFemale());
				kingScreen.setVisible(false);
				heroScreen.setVisible(true);
			}
			// After every successful delete, statistics and singletons are reset and saved, and
			// the twin effect value is carried across Singletons.initialize.
			Statistics.initialize();
			DataSave(DataType.Statistics);
			long twinEffect = Singletons.getTwinEffect();
			Singletons.initialize();
			Singletons.setTwinEffect(twinEffect);
			DataSave(DataType.Singletons);
		}

		/**
		 * GAME -> SERVER
		 * ------ -> ------
		 */
		private void HeroSave (bool saveAll = false, bool ignoreAck = false)
		{
			// Singletons.player must be set, since its name is read before any check. Bracketed
			// names such as "[DungeonTester]" are skipped. saveAll saves four data sets, all but
			// highscores, before the hero.
			string name = Singletons.player.getName();
			if (name.StartsWith("[") && name.EndsWith("]"))
				return;
			if (mainState == MainState.ReadyToPlay)
			{
				if (saveAll)
				{
					DataSave(DataType.Singletons);
					DataSave(DataType.Achievements);
					DataSave(DataType.KeyConfig);
					DataSave(DataType.Statistics);
				}
				XMLTree data = Singletons.player.toXMLTree();
				// After cheat detection the hero is never written.
				if (data != null && cheaterDetected == false)
				{
					if (loginScreen.isOffline())
					{
						if (Singletons.writeData("users/profile" + loginScreen.getProfile().ToString() + ".herodata", data))
						{
							// Unless ignoreAck is set, a local herosave message gives offline
							// saves the same follow-up as a server acknowledgement.
							if (!ignoreAck)
								handleHeroSaveEvent(new XMLTree("<msg id=\"herosave\"/>"));
						}
						else
						{
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Hero saving failed due to a file system error."), "HERO_SAVE_ERROR");
						}
					}
					else
					{
						if (Singletons.createChecksum(data))
						{
							// The flag travels as the text produced by bool.ToString, "True" or
							// "False".
							string[,] args = new string[,] {
								{ "ignoreack", ignoreAck.ToString() },
							};
							socket.sendMessage("herosave", args, data.ToString());
						}
					}
				}
				// The load icon shows for 2000 ms on every attempt once loading has finished,
				// including attempts that wrote nothing.
				Singletons.loadIconAnim.showLoadIcon(2000);
			}
		}

		/**
		 * SERVER -> GAME
		 * ------ -> ------
		 */
		private void handleHeroSaveEvent (XMLTree data)
		{
			// An acknowledged save picks the next step in this order. Logout or window close hides
			// all game screens and logs out. A session exit shows its error and logs out. A
			// finished game requests the crown. Otherwise the hero is reloaded, which passes
			// through handleHeroLoadEvent again.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "HERO_SAVE_ERROR");
			}
			else
			{
				// The window-close path applies only while the socket is still connected.
				if (logoutPressed || (windowClosing && socket != null && socket.isConnected()))
				{
					setBackground(Background.LoginScreen);
					termsScreen.setVisible(false);
					heroScreen.setVisible(false);
					gameScreen.setVisible(false);
					kingScreen.setVisible(false);
					menuScreen.setVisible(false);
					deathScreen.setVisible(false);
					configScreen.setVisible(false);
					retireScreen.setVisible(false);
					accountScreen.setVisible(false);
					passwordScreen.setVisible(false);
					manualScreen.setVisible(false);
					tcgGameScreen.setVisible(false);
					SesLogout();
				}
				else if (sessionExiting)
				{
					showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Disconnected by the server due to another session."), "LOGIN_ERROR");
					sessionExiting = false;
					SesLogout();
				}
				else if (Singletons.player != null && Singletons.player.isCompleted(Player.GameEvent.GAME_OVER))
					HeroCrown();
				else
					HeroLoad();
			}
		}

		/**
		 * LOGIN -> SERVER
		 * ------ -> ------
		 */
		private void HeroLoad ()
		{
			// Offline, an existing hero file is wrapped into a heroload message; a missing file
			// gives an empty <hero/>, whose lack of a name leads to the hero creation screen. An
			// unreadable file shows HERO_LOAD_ERROR.
			if (mainState == MainState.ReadyToPlay)
			{
				if (loginScreen.isOffline())
				{
					if (FileManager.fileExists("users/profile" + loginScreen.getProfile().ToString() + ".herodata"))
					{
						XMLTree data = Singletons.readData("users/profile" + loginScreen.getProfile().ToString() + ".herodata");
						if (data != null)
						{
							handleHeroLoadEvent(new XMLTree("<msg id=\"heroload\">" + data.ToString() + "</msg>"));
						}
						else
						{
							showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Hero loading failed due to a file system error."), "HERO_LOAD_ERROR");
						}
					}
					else
					{
						handleHeroLoadEvent(new XMLTree("<msg id=\"heroload\"><hero/></msg>"));
					}
				}
				else
				{
					socket.sendMessage("heroload");
				}
			}
		}

		/**
		 * SERVER -> LOGIN
		 * ------ -> ------
		 */
		private void handleHeroLoadEvent (XMLTree data)
		{
			// The child element holds the hero, and a reply with no child is treated as an unknown
			// server error.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "HERO_LOAD_ERROR");
			}
			else if (data.getRoot().getChild() != null)
			{
				loginScreen.setVisible(false);
				// The king and queen attributes are removed before the Player is built and before
				// the checksum check, so they are not part of the checked data.
				XMLNode child = data.getRoot().getChild();
				string kingName = child.removeAttribute("king");
				string queenName = child.removeAttribute("queen");
				// An element without a name means no hero exists yet, so the hero creation screen
				// opens.
				if (child.getAttribute("name") != null)
				{
					// Health is read from the element before the Player is built; a missing
					// attribute counts as 0 and sends the hero to the death screen.
					int health = 0;
					if (child.getAttribute("health") != null)
						health = (int) child.getIntAttribute("health");
					Singletons.player = new Player(child, false);
					// The king is created on the first load with the "mainQuestPhase1" dialogue
					// and kept across later reloads.
					if (Singletons.king == null)
					{
						Singletons.king = new King();
						Singletons.king.setDialogue(new Dialogue("mainQuestPhase1"));
					}
					// The checks run in this order: a failed checksum deletes the hero as a cheat,
					// zero health shows the death screen, GAME_OVER shows the king screen, and
					// anything else enters the game.
					if (Singletons.verifyChecksum(new XMLTree(child)) == false)
					{
						cheaterDetected = true;
						HeroDelete();
					}
					else if (health <= 0)
						deathScreen.setVisible(true);
					else if (Singletons.player.isCompleted(Player.GameEvent.GAME_OVER))
						kingScreen.setVisible(true);
					else
					{
						gameScreen.enterGame();
						// With a card game started, its stored state is loaded, and if none is
						// found the flag is cleared and the dungeon shown; otherwise the dungeon
						// shows directly.
						if (Singletons.player.isCompleted(Player.GameEvent.TCG_GAME_STARTED))
							DataLoad(DataType.TcgPlayer);
						else
							gameScreen.setVisible(true);
						showTipOfTheDay();
						// Whichever of the two attributes is present names the ruler; a queen name
						// makes the ruler female, and the town crier announces it in the combat
						// log.
						if (kingName != null || queenName != null)
						{
							Singletons.king.setFemale(queenName != null);
							Singletons.king.setName(kingName != null ? kingName : queenName);
							string prefix = Localization.getString(StrCat.ChatStrings, "Town crier:") + "$7 ";
							Singletons.combatLog.println (prefix + Localization.getString(StrCat.ChatStrings, "All hail %s!", Singletons.king.getLocalizedName()), false);
						}
						// Online heroes lacking the VERSION_218 event get a warning that they can
						// no longer win.
						if (loginScreen.isOffline() == false && Singletons.player != null)
							if (Singletons.player.isCompleted(Player.GameEvent.VERSION_218) == false)
								Singletons.combatLog.println("$1" + Localization.getString(StrCat.RogueTips, 
									 "Due to the new win conditions your current character can no longer win the game. Please retire and start a new character."), false);
					}
				}
				else
				{
					heroScreen.setVisible(true);
				}
			}
			else
			{
				showErrorDialog(Localization.getString(StrCat.ErrorStrings, "Unknown server error!"), "HERO_LOAD_ERROR");
			}
		}

		/**
		 * GAME -> SERVER
		 * 
		 * [CLIENT]
		 */
		private void HeroCrown ()
		{
			// The crown request is sent only for online, non-casual heroes marked VERSION_218, and
			// carries the hero's gender.
			if (loginScreen.isOffline() == false)
			{
				if (Singletons.player.isCasual() == false)
				{
					if (Singletons.player.isCompleted(Player.GameEvent.VERSION_218))
					{
						if (mainState == MainState.ReadyToPlay)
						{
							string[,] args = new string[,] {
								{ "female", Singletons.player.isFemale().ToString() },
							};
							socket.sendMessage("herocrown", args);
						}
					}
				}
			}
		}

		/**
		 * SERVER -> GAME
		 * ------ -> ------
		 */
		private void handleHeroCrownEvent (XMLTree data)
		{
			// Only errors need handling; HERO_CROWN_ERROR disconnects once confirmed.
			if (data.getRoot().getAttribute("error") != null)
			{
				showErrorDialog(data.getRoot().getAttribute("error"), "HERO_CROWN_ERROR");
			}
		}

		/**
		 * GAME -> SERVER
		 * ------ -> ------
		 * 
		 * 1. client checks updatetime limit
		 * 2. client requests
		 * 3. server checks updatetime limit to resolve collisions
		 * 4. server sends
		 * 5. client loads
		 */
		private void HighscoreList ()
		{
			if (mainState == MainState.ReadyToPlay)
			{
				if (loginScreen.isOffline() == false)
				{
					// Requests are at least 10000 ms apart: with a last update at t=50000, the
					// next request goes out only after t=60000.
					if (Sequencer.getCurrentTime() - Highscores.getUpdateTime() > 10000L)
						socket.sendMessage("highscorelist");
				}
			}
		}

		/**
		 * SERVER -> GAME
		 * ------ -> ------
		 */
		private void handleHighscoreListEvent (XMLTree data)
		{
			// A failed list is only logged; the highscore window keeps its previous entries.
			if (data.getRoot().getAttribute("error") != null)
			{
				Debugger.debug("ERROR: Failed to load highscores.");
			}
			else
			{
				Highscores.fromXMLNode(data.getRoot().getChild());
				Singletons.highscoreWindow.updateHighscores();
			}
		}

		/**
		 * GAME -> SERVER
		 * ------ -> ------
		 */
		private void HighscoreAdd (string name, int turns, int score, bool female)
		{
			// Submitted only for heroes marked VERSION_218; Singletons.player must be set.
			if (Singletons.player.isCompleted(Player.GameEvent.VERSION_218))
			{
				string[,] args = new string[,] {
					{ "name", name },
					{ "turns", turns.ToString() },
					{ "score", score.ToString() },
					{ "female", female.ToString() },
				};
				socket.sendMessage("highscoreadd", args);
			}
		}

		/**
		 * GAME
		 * ------ -> ------
		 */
		private void printFUBoss (FUBoss boss)
		{
			// Completed entries print plainly; incomplete ones are prefixed with the "$1" log
			// markup.
			if (Achievements.isCompleted(boss))
				Singletons.combatLog.println("- " + Achievements.getLocalizedName(boss), false);
			else
				Singletons.combatLog.println("$1" + "- " + Achievements.getLocalizedName(boss), false);
		}

		/**
		 * GAME
		 * ------ -> ------
		 */
		private void printTutorial (Tutorial tutorial, string name)
		{
			if (Achievements.isCompleted(tutorial))
				Singletons.combatLog.println("- " + Localization.getString(StrCat.TutorialNames, name), false);
			else
				Singletons.combatLog.println("$1" + "- " + Localization.getString(StrCat.TutorialNames, name), false);
		}

		/**
		 * GAME
		 * ------ -> ------
		 */
		private void showTipOfTheDay ()
		{
			// One tip is chosen with RNG.random over the array length; the mobile list has tap
			// wording and one entry fewer.
			if (Singletons.MOBILE)
			{
				string[] tips = {
					Localization.getString(StrCat.RogueTips, "You can tap over the grey text and type %s to view some additional commands.", "$7" + Localization.getString(StrCat.ChatStrings, "/help") + "$0"),
					Localization.getString(StrCat.RogueTips, "You can tap over your abilities to see how they function."),
					Localization.getString(StrCat.RogueTips, "Boulders can be pushed over entrances to clear a dungeon."),
				};
				Singletons.combatLog.println("$6" + Localization.getString(StrCat.RogueTips, "Tip of the day:") + "$0 " + tips [RNG.random(tips.Length)], false);
			}
			else
			{
				string[] tips = {
					Localization.getString(StrCat.RogueTips, "Press %s and type %s to view some basic info.", "$7[G]$0", "$7" + Localization.getString(StrCat.ChatStrings, "/help") + "$0"),
					Localization.getString(StrCat.RogueTips, "Hover mouse over your abilities to see how they function."),
					Localization.getString(StrCat.RogueTips, "Boulders can be pushed over entrances to clear a dungeon."),
					Localization.getString(StrCat.RogueTips, "You can instantly recover lost heritages with the %s command.", "$7" + Localization.getString(StrCat.ChatStrings, "/mrgsteam") + "$0"),
				};
				Singletons.combatLog.println("$6" + Localization.getString(StrCat.RogueTips, "Tip of the day:") + "$0 " + tips [RNG.random(tips.Length)], false);
			}
		}

		/**
		 * GAME -> SERVER
		 * ------ -> ------
		 */
		private void Broadcast (string message)
		{
			// Commands are matched against localized command strings, so their words depend on the
			// current language; only "/?" is fixed. Text that matches no command goes on to the
			// secret phrases and finally to chat.
			if (mainState == MainState.ReadyToPlay)
			{
				if (message != null)
				{
					string help = Localization.getString(StrCat.ChatStrings, "/help");
					string search = Localization.getString(StrCat.ChatStrings, "/search");
					string score = Localization.getString(StrCat.ChatStrings, "/score");
					string sort = Localization.getString(StrCat.ChatStrings, "/sort");
					string gamer = Localization.getString(StrCat.ChatStrings, "/gamer");
					string dog = Localization.getString(StrCat.ChatStrings, "/dog");
					string resetdog = Localization.getString(StrCat.ChatStrings, "/resetdog");
					string skipnull = Localization.getString(StrCat.ChatStrings, "/skipnull");
					string mrgsteam = Localization.getString(StrCat.ChatStrings, "/mrgsteam");
					string presteam = Localization.getString(StrCat.ChatStrings, "/presteam");
					string gamepad = Localization.getString(StrCat.ChatStrings, "/gamepad");
					// Both the localized help word and "/?" print the help; the key-binding hint
					// appears only on non-mobile, non-console builds.
					if (message.CompareTo("/?") == 0 || message.CompareTo(help) == 0)
					{
						if (isMobile() == false && isConsole() == false)
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "You can view and change key bindings in the main menu %s.", "$7[Escape]$0"), false);
						Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Commands:") + "$7 " + search + ", " + score + ", " + sort + ", " + dog + ", " + resetdog + ", " + skipnull, false);
					}
					else if (message.StartsWith(search))
					{
						// "/search" alone prints the usage. "/search 4" sets four attempts and
						// saves KeyConfig, while "/search 7" or "/search x" prints the usage.
						if (message.Trim().CompareTo(search) == 0)
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Type %s to set the number of search attempts (using values 1 through 6).", "$7" + search + " X$0"), false);
						else
						{
							// A null token, from anything but exactly two single-space-separated
							// words, prints nothing.
							string token = filterTokenFromMessage(message);
							if (token != null)
							{
								try
								{
									int value = Int32.Parse(token);
									if (value >= 1 && value <= 6)
									{
										Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Search attempts has been set to %d.", value), false);
										KeyConfig.setSearches(value);
										DataSave (DataType.KeyConfig);
									}
									else
										Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Type %s to set the number of search attempts (using values 1 through 6).", "$7" + search + " X$0"), false);
								}
								catch
								{
									Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Type %s to set the number of search attempts (using values 1 through 6).", "$7" + search + " X$0"), false);
								}
							}
						}
					}
					else if (message.CompareTo(score) == 0)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Your current score is %d.", Singletons.player.getScore()) + " "
							+ Localization.getString(StrCat.ChatStrings, "Turns elapsed: %d.", Statistics.get(Statistic.TURNS_PLAYED)), false);
					}
					else if (message.CompareTo(sort) == 0)
					{
						// Toggles the sort direction, saves KeyConfig, then reports the new
						// direction.
						KeyConfig.setVerticalSort(!KeyConfig.isVerticalSort());
						DataSave(DataType.KeyConfig);
						if (KeyConfig.isVerticalSort())
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Items are now sorted vertically."), false);
						else
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Items are now sorted horizontally."), false);
					}
					else if (message.CompareTo(gamer) == 0)
					{
						// Lists these entries, each marked by completion, then runs the matching
						// achievement check.
						printFUBoss(FUBoss.THE_KING);
						printFUBoss(FUBoss.ALTREN);
						printFUBoss(FUBoss.GIFIN_GIF);
						printFUBoss(FUBoss.GARETH);
						printFUBoss(FUBoss.ALTARA);
						printFUBoss(FUBoss.GYFFENDAL);
						printFUBoss(FUBoss.RYAN);
						printFUBoss(FUBoss.LOGAR);
						printFUBoss(FUBoss.SATYR_DAE);
						printFUBoss(FUBoss.DAWID);
						printFUBoss(FUBoss.GURMUR);
						printFUBoss(FUBoss.BADAKATH);
						printFUBoss(FUBoss.DREADLORD);
						printFUBoss(FUBoss.BALTHAR);
						printFUBoss(FUBoss.CHRI);
						printFUBoss(FUBoss.SKALDIR);
						printFUBoss(FUBoss.BIERKOFF);
						printFUBoss(FUBoss.CALFAXX);
						printFUBoss(FUBoss.PEARGELE);
						if (Singletons.MOBILE)
							Singletons.combatLog.println(Localization.getString(StrCat.MobileTutorials, "Tap here to bring up the console and view all entries."), false);
						else
							Singletons.combatLog.println(Localization.getString(StrCat.TutorialDescs, "Press and hold %s to view all entries.", "$7[Shift]$0"), false);
						Achievements.checkGamersDelight();
					}
					else if (message.CompareTo(dog) == 0)
					{
						printTutorial(Tutorial.INTRODUCTION_1, "Introduction 1");
						printTutorial(Tutorial.INTRODUCTION_2, "Introduction 2");
						printTutorial(Tutorial.MOVE_BUTTONS, "Move Buttons");
						printTutorial(Tutorial.BASIC_ATTACK, "Basic Attack");
						printTutorial(Tutorial.USE_BUTTON, "Use Button");
						printTutorial(Tutorial.LOOT_BUTTON, "Loot Button");
						printTutorial(Tutorial.REST_BUTTON, "Rest Button");
						printTutorial(Tutorial.SATIATED_REST, "Satiated Rest");
						printTutorial(Tutorial.EQUIP_BUTTON, "Equip Button");
						printTutorial(Tutorial.OFFHAND_EQUIP, "Offhand Equip");
						printTutorial(Tutorial.MOUSE_EQUIP, "Mouse Equip");
						printTutorial(Tutorial.DROP_BUTTON, "Drop Button");
						printTutorial(Tutorial.THROW_BUTTON, "Throw Button");
						printTutorial(Tutorial.ATTACK_BUTTON, "Attack Button");
						printTutorial(Tutorial.REARM_BUTTON, "Rearm Button");
						printTutorial(Tutorial.USE_ENTRANCES, "Use Entrances");
						printTutorial(Tutorial.TALENT_GAIN_1, "Talent Gain 1");
						printTutorial(Tutorial.TALENT_GAIN_2, "Talent Gain 2");
						printTutorial(Tutorial.USE_TALENTS, "Use Talents");
						printTutorial(Tutorial.CAST_SPELLS, "Cast Spells");
						printTutorial(Tutorial.BIND_HOTKEYS, "Bind Hotkeys");
						printTutorial(Tutorial.ORDER_BUTTON, "Order Button");
						printTutorial(Tutorial.TRAVEL_BUTTON, "Travel Button");
						printTutorial(Tutorial.SEARCH_BUTTON, "Search Button");
						printTutorial(Tutorial.JUMP_BUTTON, "Jump Button");
						printTutorial(Tutorial.LOOK_BUTTON, "Look Button");
						printTutorial(Tutorial.SORT_BUTTON, "Sort Button");
						printTutorial(Tutorial.GAIN_HERITAGE, "Gain Heritage");
						printTutorial(Tutorial.CHAT_BUTTON, "Chat Button");
						if (Singletons.MOBILE)
							Singletons.combatLog.println(Localization.getString(StrCat.MobileTutorials, "Tap here to bring up the console and view all tutorial entries."), false);
						else
							Singletons.combatLog.println(Localization.getString(StrCat.TutorialDescs, "Press and hold %s to view all tutorial entries.", "$7[Shift]$0"), false);
						Achievements.checkInterfaceDog();
					}
					else if (message.CompareTo(resetdog) == 0)
					{
						// Resetting the tutorials works only while the game screen is visible.
						if (gameScreen.isVisible())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Tutorial dog is ready to guide you once more."), false);
							Achievements.resetTutorials();
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Tutorial dog can only be reset while in dungeon."), false);
						}
					}
					else if (message.CompareTo(skipnull) == 0)
					{
						// Toggles the setting, reports the new state and saves KeyConfig.
						if (KeyConfig.skipNull())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Null strings are now printed on the log."), false);
							KeyConfig.setSkipNull(false);
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Null strings are no longer printed on the log."), false);
							KeyConfig.setSkipNull(true);
						}
						DataSave(DataType.KeyConfig);
					}
					else if (message.CompareTo(mrgsteam) == 0)
					{
						Achievements.mergeSteamAchievements();
					}
					else if (message.StartsWith(presteam))
					{
						// Allowed only in normal difficulty. Words after the username are joined
						// with single spaces to form the password, so "/presteam u p q" gives
						// username "u" and password "p q"; fewer than three words does nothing.
						if (Singletons.isNormal())
						{
							string[] tokens = message.Split(new char[] { ' ' });
							if (tokens != null && tokens.Length >= 3)
							{
								string password = tokens[2];
								for (int t = 3; t < tokens.Length; t++)
									password += " " + tokens[t];
								OldDataList(tokens[1], password);
							}
						}
						else
						{
							string prefix = "$5" + Localization.getString(StrCat.ChatStrings, "Server:") + "$1";
							Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "%s This command can only be used in normal difficulty.", prefix), true);
						}
					}
					else if (message.CompareTo(gamepad) == 0)
					{
						// Calibration runs only with the game screen visible and a Custom gamepad
						// type; the prompts are passed to calibrateGamepad in this order.
						if (Singletons.gameScreen.isVisible() && sequencer.getGamepadType() == GamepadType.Custom)
						{
							string[] calibrationDialog = {
								"\n" + Localization.getString(StrCat.GUIPops, "Press the left trigger (L2)..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the right trigger (R2)..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the left bumper (L1)..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the right bumper (R1)..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the arrow pad up button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the arrow pad right button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the arrow pad down button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the arrow pad left button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the left stick up..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the left stick right..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the left stick down..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the left stick left..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the left stick button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the right stick up..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the right stick right..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the right stick down..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Push the right stick left..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the right stick button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the button pad top button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the button pad right button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the button pad bottom button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the button pad left button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the touchpad or system button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press the options button..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press okay to save or [Escape] to cancel..."),
								"\n" + Localization.getString(StrCat.GUIPops, "Press okay to calibrate or [Escape] to cancel."),
							};
							sequencer.calibrateGamepad(Singletons.gameScreen.getFocusTarget(), calibrationDialog);
						}
					}
					else
					{
						// delete
						if (isOffline() && message.StartsWith("/delete ") && message.Length == 9)
							handleDeleteCommand(message[8]);

						// secret kitchen
						else if (message.CompareTo(Localization.getString(StrCat.Achievements, "I love pink")) == 0)
						{
							// Applies only when the heritage is not yet completed, the player has
							// the pink shirt flag and the chest slot is empty; the encounter then
							// runs and the area repaints.
							if (Achievements.isCompleted(Heritage.THE_PINK_ORDER, false) == false &&
								Singletons.player.isPinkShirt() &&
								Singletons.player.getEquippedItem((int)EquipmentSlots.Chest) == null)
							{
								global::Rogue.Logic.Actions.handleShirtEncounter(ShirtColor.Pink);
								Singletons.areaAnim.repaint();
							}
						}

						// secret escape map
						else if (message.CompareTo(Localization.getString(StrCat.Achievements, "Everything in life is luck")) == 0)
						{
							if (Singletons.player.isCasual() == false)
							{
								// For non-casual heroes, the goal statistic advances one step, but
								// only from GO_FOR_VICTORY.
								if (Statistics.get(Statistic.TRUMP_GOALS) == (int)GameGoal.GO_FOR_VICTORY)
									Statistics.set(Statistic.TRUMP_GOALS, (int)GameGoal.GO_FOR_VICTORY + 1);
							}
						}

						// secret offering
						else if (message.CompareTo(Localization.getString(StrCat.Achievements, "I offer my dungeon to you")) == 0)
						{
							if (Singletons.player.isCasual() == false)
							{
								// Requires level 20, no saint spawned yet and the challenge not
								// done, and either no troll spawned or the troll challenge done.
								// Saint kills are then reset, the spawn count raised and a turn
								// skipped.
								if (Singletons.player.getLevel() == 20 &&
									Statistics.get(Statistic.SAINTS_SPAWNED) == 0 &&
									Achievements.isCompleted(Challenge.ROAD_TO_HELL) == false &&
									(Statistics.get(Statistic.TROLLS_SPAWNED) == 0 || Achievements.isCompleted(Challenge.WHOS_TROLLING)))
								{
									Statistics.set(Statistic.SAINTS_KILLED, 0);
									Statistics.inc(Statistic.SAINTS_SPAWNED, 1);
									global::Rogue.Logic.GameLogic.skipTurn(0);
								}
							}
						}

						// secret third leg
						else if (message.CompareTo(Localization.getString(StrCat.Achievements, "I'm over 9 inches")) == 0)
						{
							if (Singletons.player.isCasual() == false)
							{
								// Mirrors the offering phrase: level 18 or more, no troll spawned,
								// the troll challenge not done, the item carried, and the saint
								// rule reversed. The two phrases exclude each other unless the
								// other's challenge is complete.
								if (Singletons.player.getLevel() >= 18 &&
									Statistics.get(Statistic.TROLLS_SPAWNED) == 0 && 
									Achievements.isCompleted(Challenge.WHOS_TROLLING) == false &&
									Singletons.player.getItemArray().contains("Third Leg of the Imp", -1) &&
									(Statistics.get(Statistic.SAINTS_SPAWNED) == 0 || Achievements.isCompleted(Challenge.ROAD_TO_HELL)))
								{
									// Removes every copy of the item, not just one.
									do
										Singletons.player.getItemArray().removeItem(Singletons.player.getItemArray().getFirstItem("Third Leg of the Imp", false));
									while(Singletons.player.getItemArray().contains("Third Leg of the Imp", -1));
									Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "Third leg starts to wiggle and it attempts to fill your every orifice before exploding to pieces."), false);
									ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Disease, PrefabEffect.Blast, Variation.Default, false);
									// Only the first effect in this order that the player is not
									// immune to is applied; deafen and silence are each added on
									// their own when not immune, all with the same arguments 12
									// and 5.
									if (Singletons.player.isImmuneToBlind() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.BLINDED, 12, 5, null);
									else if (Singletons.player.isImmuneToConfusion() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.CONFUSED, 12, 5, null);
									else if (Singletons.player.isImmuneToPolymorph() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.POLYMORPHED, 12, 5, null);
									else if (Singletons.player.isImmuneToFear() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.AFRAID, 12, 5, null);
									else if (Singletons.player.isImmuneToCharm() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.CHARMED, 12, 5, null);
									else if (Singletons.player.isImmuneToFrost() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.SLOWED, 12, 5, null);
									else if (Singletons.player.isImmuneToShock() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.HASTENED, 12, 5, null);
									else if (Singletons.player.isImmuneToParalysis() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.PARALYSED, 12, 5, null);
									else if (Singletons.player.isImmuneToStun() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.STUNNED, 12, 5, null);
									if (Singletons.player.isImmuneToDeafen() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.DEAFENED, 12, 5, null);
									if (Singletons.player.isImmuneToSilence() == false)
										Singletons.player.getEffects().addStatusEffect(Effects.SILENCED, 12, 5, null);
									Statistics.set(Statistic.TROLLS_KILLED, 0);
									Statistics.inc(Statistic.TROLLS_SPAWNED, 1);
									global::Rogue.Logic.GameLogic.skipTurn(0);
								}
							}
						}
						else if (message.CompareTo(Localization.getString(StrCat.Achievements, "Mike is rite!")) == 0)
						{
							// Grants the effect with duration argument 6000 only when it is not
							// already active and the challenge is not complete.
							if (Singletons.player.isAffectedBy(Effects.INFORMED) == false && Achievements.isCompleted(Challenge.DWARFAGEDDON) == false)
								Singletons.player.getEffects().addStatusEffect(Effects.INFORMED, 6000, 5, null);
						}

						// secret puzzle value
						else if (Singletons.player.isCompleted(Player.GameEvent.PUZZLE_STARTED) && message.Length == 1)
						{
							Tile tile = Singletons.area.getTile(Singletons.player.getX(), Singletons.player.getY());
							// A single digit from '1' to '9' while standing on a secret puzzle
							// tile sets the tile's value ('7' gives 7) and returns, so the digit
							// is never sent as chat.
							if ((tile is Puzzle) && (((Puzzle)tile).isSecret()) && message[0] >= '1' && message[0] <= '9')
							{
								((Puzzle)tile).setValue(message[0] - '0');
								return;
							}
						}

						// check online
						if (loginScreen.isOffline() == false && socket != null)
						{
							// Messages matched by the phrase branches above also reach this point;
							// only the puzzle digit returns first.
							long time = Sequencer.getCurrentTime();
							// Throttling: with the last message at t=10000, a message at t=11500
							// is refused, and one at t=12001 is sent and becomes the new reference
							// time.
							if (time > lastBroadcastTime + 2000)
							{
								lastBroadcastTime = time;
								if (Singletons.player.getTitle() != null)
								{
									// The message is entity-encoded twice; the title is included
									// only when the player has one, and the level always.
									string[,] args = new string[,] {
										{ "message", XMLTree.addEntities(XMLTree.addEntities(message)) },
										{ "title", Singletons.player.getTitle() },
										{ "level", Singletons.player.getLevel().ToString() },
									};
									socket.sendMessage("broadcast", args);
								}
								else
								{
									string[,] args = new string[,] {
										{ "message", XMLTree.addEntities(XMLTree.addEntities(message)) },
										{ "level", Singletons.player.getLevel().ToString() },
									};
									socket.sendMessage("broadcast", args);
								}
							}
							else
							{
								string prefix = "$5" + Localization.getString(StrCat.ChatStrings, "Server:") + "$1";
								Singletons.combatLog.println(Localization.getString(StrCat.ChatStrings, "%s You have to wait two seconds before sending another message.", prefix), true);
							}
						}
					}
				}
			}
		}

		/**
		 * SERVER -> GAME
		 * ------ -> ------
		 */
		private void handleBroadcastEvent (XMLTree data)
		{
			// The error attribute carries server notices. "/bans:" and "/mutes:" notices list
			// comma-separated names after the prefix and a space: "/bans: a, b" gives Substring(7)
			// = "a, b", printed as "a" and "b" after trimming.
			if (data.getRoot().getAttribute("error") != null)
			{
				string prefix = "$5" + Localization.getString(StrCat.ChatStrings, "Server:") + "$1";
				string message = data.getRoot().getAttribute("error");
				if (message != null)
				{
					// "/bans:" is six characters plus the space, hence the offset 7; "/mutes:" is
					// seven plus the space, hence 8.
					if (message.StartsWith("/bans:") && message.Length > 7)
					{
						Singletons.combatLog.println(prefix + " /bans:", false);
						string[] players = message.Substring(7).Split(new char[] { ',' });
						if (players != null)
						{
							for (int t = 0; t < players.Length; t++)
								Singletons.combatLog.println("$1- " + players[t].Trim(), false);
						}
					}
					else if (message.StartsWith("/mutes:") && message.Length > 8)
					{
						Singletons.combatLog.println(prefix + " /mutes:", false);
						string[] players = message.Substring(8).Split(new char[] { ',' });
						if (players != null)
						{
							for (int t = 0; t < players.Length; t++)
								Singletons.combatLog.println("$1- " + players[t].Trim(), false);
						}
					}
					else
						Singletons.combatLog.println(prefix + " " + data.getRoot().getAttribute("error"), true);
				}
			}
			else
			{
				// The message is decoded once here.
				string message = XMLTree.parseEntities(data.getRoot().getAttribute("message"));
				string source = data.getRoot().getAttribute("source");
				string title = data.getRoot().getAttribute("title");
				bool adminstate = data.getRoot().getBooleanAttribute("admin");
				bool crierstate = data.getRoot().getBooleanAttribute("crier");
				if (message != null && source != null && Singletons.player != null)
				{
					// The display name is the source plus the title when one is given.
					string name = source != null ? source : "";
					if (title != null)
						name = name + " " + title;
					if (adminstate)
					{
						string prefix = "$5" + Localization.getString(StrCat.ChatStrings, "Admin:") + "$7 ";
						Singletons.combatLog.println(prefix + message, true);
						// For this admin notice, the first word of the message is compared with
						// the hero's name, and a match kills the hero instantly.
						if (message.EndsWith("is struck by a bolt of lightning."))
						{
							string boom = message.Substring(0, message.IndexOf(" "));
							if (boom != null && boom.CompareTo(Singletons.player.getName()) == 0)
							{
								Singletons.player.killInstantly(null);
								Singletons.areaAnim.repaint();
							}
						}
					}
					else if (crierstate)
					{
						// Crier lines print without a color prefix, the player's own lines with
						// "$6" and everyone else's with "$3".
						Singletons.combatLog.println(name + ":$7 " + message, true);
					}
					else if (source.CompareTo(Singletons.player.getName()) == 0)
					{
						Singletons.combatLog.println("$6" + name + ":$7 " + message, true);
					}
					else
					{
						Singletons.combatLog.println("$3" + name + ":$7 " + message, true);
					}
				}
			}
		}

		/**
		 * GAME
		 * ------ -> ------
		 */
		private string filterTokenFromMessage (string message)
		{
			// Returns the second word only when the message splits on single spaces into exactly
			// two parts: "/search 3" gives "3", while "/search 3 4" and "/search  3" give null.
			if (message != null)
			{
				string[] tokens = message.Split(new char[] { ' ' });
				if (tokens != null && tokens.Length == 2)
					return tokens[1];
			}
			return null;
		}

		/**
		 * GAME -> SERVER
		 * ------ -> ------
		 */
		private void OldDataList (string username, string password)
		{
			// Skipped once THE_OLD_FART reads as unlocked; the password is hashed once before
			// sending.
			if (mainState == MainState.ReadyToPlay)
			{
				if (this.getAchievement("THE_OLD_FART") == false)
				{
					string[,] args = new string[,] {
						{ "username", username },
						{ "password", SecureHash.createHash(password) },
					};
					socket.sendMessage("olddatalist", args);
				}
			}
		}

		/**
		 * SERVER -> GAME
		 * ------ -> ------
		 */
		private void handleOldDataListEvent (XMLTree data)
		{
			// The reply body is split into lines, which are handed to the achievement merge.
			Achievements.mergePreSteamAchievements(data.getRoot().getData().Split(new char[] { '\n' }));
		}

		/**
		 * GAME
		 * ------ -> ------
		 */
		private void handleDeleteCommand(char chr)
		{
			// Reached from Broadcast only offline, for a "/delete X" message of exactly nine
			// characters with X at index 8. Digits 1 to 5 delete one profile, '*' deletes all five
			// plus users/herocreate.tmp, and 'S' removes settings and quits; any other character
			// does nothing.
			switch (chr)
			{
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
				gameScreen.exitGame();
				gameScreen.setVisible(false);
				// Character arithmetic shifts the digit down by one: '1' gives "profile0" and '5'
				// gives "profile4".
				deleteProfile("profile" + (char)(chr - 1));
				loginScreen.setVisible(true);
				resetSingletons();
				break;
			case '*':
				gameScreen.exitGame();
				gameScreen.setVisible(false);
				deleteProfile("profile0");
				deleteProfile("profile1");
				deleteProfile("profile2");
				deleteProfile("profile3");
				deleteProfile("profile4");
				FileManager.deleteFile("users/herocreate.tmp");
				loginScreen.setVisible(true);
				resetSingletons();
				break;
			// delete all files and settings
			case 'S':
				// Removes the gamepad, server and settings files at the base path, then quits.
				FileManager.deleteFile("gamepad.xml");
				FileManager.deleteFile("servers.xml");
				FileManager.deleteFile("settings.xml");
				Application.Quit();
				break;
			}
		}

		/**
		 * GAME
		 * ------ -> ------
		 */
		private void deleteProfile(string profile)
		{
			// Deletes all seven per-profile files; the names match those used by DataSave,
			// HeroSave, HeroDelete and deleteTcgData.
			FileManager.deleteFile("users/" + profile + ".achievements");
			FileManager.deleteFile("users/" + profile + ".herodata");
			FileManager.deleteFile("users/" + profile + ".highscores");
			FileManager.deleteFile("users/" + profile + ".keyconfig");
			FileManager.deleteFile("users/" + profile + ".singletons");
			FileManager.deleteFile("users/" + profile + ".statistics");
			FileManager.deleteFile("users/" + profile + ".tcgdata");
		}
	}
}
