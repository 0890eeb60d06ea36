/*
 * Builds the settings screen, and through static members loads, checks, rewrites and applies the
 * `settings.xml` file. `initialize()` runs on its own: it creates folders, reads the file and
 * replaces missing or out-of-range values with defaults. It rewrites the file when anything was
 * fixed, then applies volume, gamepad type, frame rate and screen resolution. Every instance
 * method and the static getters read the static `settings` tree, so `initialize()` must have run
 * before the screen is shown. When shown, the widgets are filled from that tree and edits are
 * previewed live. `optionsChanged()` decides whether Save is enabled, and `saveSettings()` writes
 * the tree back, restarting the game when resolution, windowed or mobile changed.
 */
using System.Collections.Generic;
using Jaldalin;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Gfx.Anims;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace Rogue.Gfx.Screens
{
	//The settings screen
	public class SettingsScreen : LayerAnim, InputListener
	{
		//Slider constants
		private const int MIN_BRIGHTNESS = 0;
		/// <summary>
		/// Brightness slider bounds. `initialize()` checks the stored value against the literals 0
		/// and 100 rather than these constants, and `getBrightness()` falls back to
		/// `MIN_BRIGHTNESS`.
		/// </summary>
		private const int MAX_BRIGHTNESS = 100;
		/// <summary>
		/// Volume sliders run in whole steps from 0 to 10. Every place that passes a volume to
		/// `gfx` multiplies by 0.1f, so a stored 7 becomes a gain of 0.7f.
		/// </summary>
		private const int MIN_VOLUME = 0;
		private const int MAX_VOLUME = 10;
		//Resolution constants
		private const int MIN_WIDTH = 1280;
		/// <summary>
		/// Lower bound used twice: sizes below 1280 wide or 720 high are left out of the resolution
		/// list, and stored sizes below either bound are reset to 1280x720 by `initialize()`.
		/// </summary>
		private const int MIN_HEIGHT = 720;
		/// <summary>
		/// Static so it outlives a game restart. It is set when the file had no root or when a save
		/// needs a restart, and it forces `Screen.SetResolution` on the next `initialize()` even if
		/// the current size already matches; it is cleared there.
		/// </summary>
		private static bool sceneReloaded = false;
		//Selected indices
		private int resolutionIndex = -1;
		/// <summary>
		/// Both indices are set in `setVisible(true)` to the select entries that match the stored
		/// values, or left at -1 when nothing matches. `optionsChanged()` and `saveSettings()`
		/// compare them with the current selection to detect edits.
		/// </summary>
		private int refreshRateIndex = -1;
		//Screen resolutions
		private List<Resolution> resolutionList = new List<Resolution>();

		//Widgets
		private InputAnim accountInput;
		/// <summary>
		/// The brightness slider and the account input share the position (0, -200); `setVisible`
		/// shows exactly one of them depending on whether the client is mobile or console.
		/// </summary>
		private RangeAnim brightnessRange;
		private RangeAnim soundVolumeRange;
		private RangeAnim musicVolumeRange;
		private SelectAnim resolutionSelect;
		private SelectAnim refreshRateSelect;
		private CheckBoxAnim windowedBox;
		private CheckBoxAnim gamepadBox;
		private CheckBoxAnim mobileBox;
		private ButtonAnim saveButton;
		private ButtonAnim returnButton;

		//Settings file
		private static XMLTree settings;

		//Constructor
		public SettingsScreen(string version)
				: base("SettingsScreen", 0, 0, LayerType.Screen, Align.TopLeft)
		{
			// Calls the override below, whose false branch only hides the layer and stops music.
			// No widget exists yet at this point, and that branch touches none.
			setVisible(false);
			//Title
			ImageAnim anim = new ImageAnim("TitleImage", ImageDefines.getScreenTitles(), 0, -360, 1, 10,
					Align.Center);
			anim.setImageIndex(2, 0, 0);
			addChild(anim);
			//Default Account
			accountInput = new InputAnim("AccountInput", null, 0, -200, 320, FontDefines.DEFAULT_FONT, 26,
					Align.Center);
			// Every widget registers this screen as listener, so all of their events reach
			// `handleInputEvent`.
			accountInput.addInputListener(this);
			accountInput.setEnabled(true);
			addChild(accountInput);
			//Default Account caption
			TextAnim anim0 = new TextAnim("AccountLabel", 0, -32, Localization.getString(StrCat.Labels,
					"Default account"), FontDefines.DEFAULT_FONT, 26, Align.Top);
			anim0.setTintColor(ColorDefines.ORANGE);
			accountInput.addChild(anim0);
			//Brightness
			brightnessRange = new RangeAnim("Brightness", null, 0, -200, 320, FontDefines.DEFAULT_FONT, 26,
					Align.Center);
			brightnessRange.addInputListener(this);
			brightnessRange.setRange(MIN_BRIGHTNESS, MAX_BRIGHTNESS);
			addChild(brightnessRange);
			//Brightness caption
			TextAnim anim1 = new TextAnim("BrightnessLabel", 0, -32, Localization.getString(StrCat.Labels,
					"Brightness"), FontDefines.DEFAULT_FONT, 26, Align.Top);
			anim1.setTintColor(ColorDefines.ORANGE);
			brightnessRange.addChild(anim1);
			//Sound volume
			soundVolumeRange = new RangeAnim("SoundVolume", null, -85, -100, 150, FontDefines.DEFAULT_FONT, 26,
					Align.Center);
			soundVolumeRange.addInputListener(this);
			soundVolumeRange.setRange(MIN_VOLUME, MAX_VOLUME);
			addChild(soundVolumeRange);
			//SoundVolume caption
			TextAnim anim2 = new TextAnim("SoundVolumeLabel", 0, -30, Localization.getString(StrCat.Labels,
					"Sound volume"), FontDefines.DEFAULT_FONT, 24, Align.Top);
			anim2.setTintColor(ColorDefines.ORANGE);
			soundVolumeRange.addChild(anim2);
			//Music volume
			musicVolumeRange = new RangeAnim("MusicVolume", null, 85, -100, 150, FontDefines.DEFAULT_FONT, 26,
					Align.Center);
			musicVolumeRange.addInputListener(this);
			musicVolumeRange.setRange(MIN_VOLUME, MAX_VOLUME);
			addChild(musicVolumeRange);
			//MusicVolume caption
			TextAnim anim3 = new TextAnim("MusicVolumeLabel", 0, -30, Localization.getString(StrCat.Labels,
					"Music volume"), FontDefines.DEFAULT_FONT, 24, Align.Top);
			anim3.setTintColor(ColorDefines.ORANGE);
			musicVolumeRange.addChild(anim3);
			//Resolution
			int[,] RESOLUTION_RATIO = { { 1280, 768, }, { 1360, 768 }, { 1366, 768 }, { 1600, 1024 }, };
			resolutionSelect = new SelectAnim("Resolution", null, 0, 0, 320, FontDefines.DEFAULT_FONT, 26,
					Align.Center);
			resolutionSelect.addInputListener(this);
			List<string> resolutionStrings = new List<string>();
			// Unity's list of display modes the screen supports; it may contain the same size
			// several times with different refresh rates.
			Resolution[] resolutionArray = Screen.resolutions;
			//Get all valid resolutions
			if (resolutionArray != null && resolutionArray.Length > 0)
			{
				for (int i = 0; i < resolutionArray.Length; i++)
				{
					int width = resolutionArray[i].width;
					int height = resolutionArray[i].height;
					// Set when the current mode's width and height equal one of the excluded
					// pairs.
					bool match = false;
					for (int j = 0; j < RESOLUTION_RATIO.GetLength(0); j++)
					{
						if (width == RESOLUTION_RATIO[j, 0] && height == RESOLUTION_RATIO[j, 1])
						{
							match = true;
							break;
						}
					}
					// A mode is kept only if it is large enough and not excluded.
					if (width >= MIN_WIDTH && height >= MIN_HEIGHT && !match)
					{
						string aspectRatio;
						// The first threshold that the ratio reaches, from the top, picks the
						// label. 1920x1080 gives 1.777…, so "16:9"; 2560x1080 gives about 2.37, so
						// "21:9"; 1280x1024 gives exactly 1.25, so "5:4". "3:2" needs the ratio to
						// equal 1.5 exactly, so 1.52 falls through to "4:3". Below 1.25 the label
						// is null and the mode is dropped.
						if ((float)width / (float)height >= 3.55)
							aspectRatio = "32:9";
						else if ((float)width / (float)height >= 2.33)
							aspectRatio = "21:9";
						else if ((float)width / (float)height >= 1.77)
							aspectRatio = "16:9";
						else if ((float)width / (float)height >= 1.6)
							aspectRatio = "16:10";
						else if ((float)width / (float)height == 1.5)
							aspectRatio = "3:2";
						else if ((float)width / (float)height >= 1.33)
							aspectRatio = "4:3";
						else if ((float)width / (float)height >= 1.25)
							aspectRatio = "5:4";
						else
							aspectRatio = null;
						if (aspectRatio != null)
						{
							// The key holds only the label and the size, so modes that differ only
							// in refresh rate produce the same key. Only the first of them is
							// kept, which keeps `resolutionList` and `resolutionStrings` the same
							// length and in the same order.
							string key = aspectRatio + " - " + resolutionArray[i].width + "x" + resolutionArray[i].height;
							if (!resolutionStrings.Contains(key))
							{
								resolutionList.Add(resolutionArray[i]);
								resolutionStrings.Add(key);
							}
						}
					}
				}
			}
			//If there are no resolutions, add the retina or the screen defaults
			if (resolutionStrings.Count == 0)
			{
				// Fallback when no mode survived the filter, for example on an empty list or when
				// every mode was too small. It adds a single entry so the select and
				// `resolutionList` are never empty.
				if (Singletons.client.isRetina())
				{
					Resolution resolution = new Resolution
					{
						width = 1920,
						height = 1440
					};
					resolutionList.Add(resolution);
					resolutionStrings.Add("4:3 - " + resolution.width + "x" + resolution.height);
				}
				else
				{
					Resolution resolution = new Resolution
					{
						width = gfx.defaultWidth,
						height = gfx.defaultHeight
					};
					resolutionList.Add(resolution);
					// The label uses the literal "X:Y" because the ratio of the gfx default size
					// is not classified here.
					resolutionStrings.Add("X:Y - " + resolution.width + "x" + resolution.height);
				}
			}
			// Starts at index 0; `setVisible(true)` later moves the selection to the stored size.
			resolutionSelect.setData(resolutionStrings, 0);
			addChild(resolutionSelect);
			TextAnim resolutionSelectAnim = new TextAnim("ResolutionLabel", 0, -32, Localization.getString(
					StrCat.Labels, "Screen resolution"), FontDefines.DEFAULT_FONT, 26, Align.Top);
			resolutionSelectAnim.setTintColor(ColorDefines.ORANGE);
			resolutionSelect.addChild(resolutionSelectAnim);
			//Refresh rate
			refreshRateSelect = new SelectAnim("RefreshRate", null, -85, 100, 150, FontDefines.DEFAULT_FONT, 26,
					Align.Center);
			refreshRateSelect.addInputListener(this);
			// The order of these four values is relied on elsewhere. The switch in `setVisible`
			// maps 20/30/60/120 to indices 0–3, and the refresh rate branch in `handleInputEvent`
			// maps them back. `initialize()` accepts only these four values.
			List<string> refreshRates = new List<string>();
			refreshRates.Add("20");
			refreshRates.Add("30");
			refreshRates.Add("60");
			refreshRates.Add("120");
			refreshRateSelect.setData(refreshRates, 0);
			addChild(refreshRateSelect);
			TextAnim refreshRateSelectAnim = new TextAnim("refreshRateLabel", 0, -32, Localization.getString(
					StrCat.Labels, "Refresh rate"), FontDefines.DEFAULT_FONT, 26, Align.Top);
			refreshRateSelectAnim.setTintColor(ColorDefines.ORANGE);
			refreshRateSelect.addChild(refreshRateSelectAnim);
			//Windowed
			windowedBox = new CheckBoxAnim("WindowedBox", null, 85, 100, 150, FontDefines.DEFAULT_FONT, 26,
					Align.Center, false);
			windowedBox.setTintColor(ColorDefines.ORANGE);
			windowedBox.addInputListener(this);
			windowedBox.setText(Localization.getString(StrCat.Buttons, "Windowed"), 8);
			addChild(windowedBox);
			//Gamepad
			gamepadBox = new CheckBoxAnim("GamepadBox", null, -85, 180, 150, FontDefines.DEFAULT_FONT, 26,
					Align.Center, false);
			gamepadBox.setTintColor(ColorDefines.ORANGE);
			gamepadBox.addInputListener(this);
			gamepadBox.setText(Localization.getString(StrCat.Buttons, "Gamepad"), 8);
			addChild(gamepadBox);
			//Mobile
			mobileBox = new CheckBoxAnim("MobileBox", null, 85, 180, 150, FontDefines.DEFAULT_FONT, 26, Align.Center,
					false);
			mobileBox.setTintColor(ColorDefines.ORANGE);
			mobileBox.addInputListener(this);
			mobileBox.setText(Localization.getString(StrCat.Buttons, "Mobile UI"), 8);
			addChild(mobileBox);
			//Save button
			saveButton = new ButtonAnim("SaveButton", null, 0, 260, 320, FontDefines.DEFAULT_FONT, 26, Align.Center);
			saveButton.addInputListener(this);
			saveButton.setText(Localization.getString(StrCat.Buttons, "Save changes"));
			addChild(saveButton);
			//Return button
			returnButton = new ButtonAnim("ReturnButton", null, 0, 380, 320, FontDefines.DEFAULT_FONT, 26, Align.Center);
			returnButton.addInputListener(this);
			returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
			addChild(returnButton);
			//Fix scaling
			if (Singletons.RETINA)
				setScale(1.5f, true);
		}

		//Initialize static settings
		public static void initialize()
		{
			//Make directories
			if (!FileManager.fileExists("users"))
				FileManager.createDirectory("users");
			if (!FileManager.fileExists("mods"))
				FileManager.createDirectory("mods");
			if (!FileManager.fileExists("mods/dialogues"))
				FileManager.createDirectory("mods/dialogues");
			if (!FileManager.fileExists("mods/dungeons"))
				FileManager.createDirectory("mods/dungeons");
			if (!FileManager.fileExists("mods/locales"))
				FileManager.createDirectory("mods/locales");
			//Default settings
			string defaultUser = null;
			// Defaults used when the file has no root and as starting values before each attribute
			// is read. The range checks below do not always reset to these defaults: an
			// out-of-range music volume becomes `MAX_VOLUME` (10), not 5.
			int brightness = 0;
			int soundVolume = 10;
			int musicVolume = 5;
			int resolutionWidth = 1280;
			int resolutionHeight = 720;
			if (Singletons.client.isRetina())
			{
				resolutionWidth = 1920;
				resolutionHeight = 1440;
			}
			int refreshRate = 30;
			// Windowed mode defaults on only for clients that are neither mobile nor console.
			// Gamepad and mobile UI default to the client's own platform.
			bool windowed = !(Singletons.client.isMobile() || Singletons.client.isConsole());
			bool gamepad = Singletons.client.isConsole();
			bool mobile = Singletons.client.isMobile();
			//Read from settings file
			settings = new XMLTree(FileManager.readFile("settings.xml"));
			if (settings.getRoot() != null)
			{
				// Any missing or invalid numeric attribute sets this flag, and the flag nulls
				// `settings` so the whole file is rebuilt below from the corrected values.
				bool modified = false;
				//Default account
				defaultUser = settings.getRoot().getAttribute("defaultuser");
				// A stored name that fails `InputAnim.isLimitedText` is dropped, so the rewritten
				// file holds an empty `defaultuser`.
				if (!InputAnim.isLimitedText(defaultUser))
				{
					defaultUser = null;
					modified = true;
				}
				//Brightness
				if (settings.getRoot().getAttribute("brightness") != null)
					brightness = settings.getRoot().getIntAttribute("brightness");
				else
					modified = true;
				if (brightness < 0 || brightness > 100)
				{
					brightness = 0;
					modified = true;
				}
				//Sound volume
				if (settings.getRoot().getAttribute("soundvolume") != null)
					soundVolume = settings.getRoot().getIntAttribute("soundvolume");
				else
					modified = true;
				// Out-of-range values reset to `MAX_VOLUME`, not to the default of 10 set above;
				// both happen to be 10 for sound.
				if (soundVolume < MIN_VOLUME || soundVolume > MAX_VOLUME)
				{
					soundVolume = MAX_VOLUME;
					modified = true;
				}
				//Music volume
				if (settings.getRoot().getAttribute("musicvolume") != null)
					musicVolume = settings.getRoot().getIntAttribute("musicvolume");
				else
					modified = true;
				if (musicVolume < MIN_VOLUME || musicVolume > MAX_VOLUME)
				{
					musicVolume = MAX_VOLUME;
					modified = true;
				}
				//Screen resolution
				if (settings.getRoot().getAttribute("screenwidth") != null)
					resolutionWidth = settings.getRoot().getIntAttribute("screenwidth");
				else
					modified = true;
				// The width check resets both dimensions, but the height is read afterwards and
				// replaces the reset height. Stored 1024x900, for example, becomes 1280x900.
				if (resolutionWidth < MIN_WIDTH)
				{
					resolutionWidth = MIN_WIDTH;
					resolutionHeight = MIN_HEIGHT;
					modified = true;
				}
				if (settings.getRoot().getAttribute("screenheight") != null)
					resolutionHeight = settings.getRoot().getIntAttribute("screenheight");
				else
					modified = true;
				// A height below 720 resets both dimensions, including a width that was valid.
				if (resolutionHeight < MIN_HEIGHT)
				{
					resolutionWidth = MIN_WIDTH;
					resolutionHeight = MIN_HEIGHT;
					modified = true;
				}
				//Refresh rate
				if (settings.getRoot().getAttribute("refreshrate") != null)
					refreshRate = settings.getRoot().getIntAttribute("refreshrate");
				else
					modified = true;
				// Only the four rates offered by `refreshRateSelect` are accepted; anything else
				// becomes 30.
				switch (refreshRate)
				{
					case 20:
					case 30:
					case 60:
					case 120:
						break;
					default:
						refreshRate = 30;
						modified = true;
						break;
				}
				//Set refresh rate here because it registers before setResolution
				QualitySettings.vSyncCount = 0;
				// Unity ignores `Application.targetFrameRate` while vSync is active, so vSync is
				// switched off first. This happens only when the file has a root; on the first run
				// the frame rate is not set here.
				Application.targetFrameRate = refreshRate;
				//Windowed
				windowed = settings.getRoot().getBooleanAttribute("windowed");
				//Gamepad
				gamepad = settings.getRoot().getBooleanAttribute("gamepad");
				//Mobile
				mobile = settings.getRoot().getBooleanAttribute("mobile");
				// Setting `settings` to null sends control into the rewrite block below.
				if (modified)
					settings = null;
			}
			else
			{
				settings = null;
				// Without a root there is nothing to trust, so the file is rewritten and the
				// resolution is applied even if the screen already has that size.
				sceneReloaded = true;
			}
			//Resolution
			Resolution[] res = Screen.resolutions;
			// The chosen size must be one of the modes the screen supports. If it is not, the last
			// entry of `Screen.resolutions` is used instead, fullscreen is forced and the file is
			// rewritten.
			if (res != null && res.Length > 0)
			{
				bool match = false;
				for (int i = 0; i < res.Length; i++)
				{
					int width = res[i].width;
					int height = res[i].height;
					if (width == resolutionWidth && height == resolutionHeight)
					{
						match = true;
						break;
					}
				}
				if (!match)
				{
					resolutionWidth = res[res.Length - 1].width;
					resolutionHeight = res[res.Length - 1].height;
					windowed = false;
					settings = null;
				}
			}
			//Write to settings file
			if (settings == null || settings.getRoot() == null)
			{
				// The file is rebuilt from scratch with all ten attributes, so a file with missing
				// or bad values ends up complete. The booleans are written through
				// `bool.ToString()`.
				settings = new XMLTree("<settings/>");
				settings.getRoot().addAttribute("defaultuser", defaultUser ?? "");
				settings.getRoot().addAttribute("brightness", brightness.ToString() ?? "");
				settings.getRoot().addAttribute("soundvolume", soundVolume.ToString() ?? "");
				settings.getRoot().addAttribute("musicvolume", musicVolume.ToString() ?? "");
				settings.getRoot().addAttribute("screenwidth", resolutionWidth.ToString() ?? "");
				settings.getRoot().addAttribute("screenheight", resolutionHeight.ToString() ?? "");
				settings.getRoot().addAttribute("refreshrate", refreshRate.ToString() ?? "");
				settings.getRoot().addAttribute("windowed", windowed.ToString() ?? "");
				settings.getRoot().addAttribute("gamepad", gamepad.ToString() ?? "");
				settings.getRoot().addAttribute("mobile", mobile.ToString() ?? "");
				FileManager.writeFile("settings.xml", settings.ToString());
			}
			//Pass settings
			gfx.setSoundVolume(soundVolume * 0.1f);
			gfx.setMusicVolume(musicVolume * 0.1f);
			gfx.setGamepadType(gamepad ? GamepadType.Custom : GamepadType.Undefined);
			//Ratio
			if (resolutionWidth >= gfx.defaultWidth && resolutionHeight >= gfx.defaultHeight
					&& resolutionHeight <= gfx.maximumHeight)
			{
				// Inside the gfx default and maximum bounds, the chosen size becomes the logical
				// screen size as it is.
				screenWidth = resolutionWidth;
				screenHeight = resolutionHeight;
			}
			else
			{
				// Outside those bounds, a fixed logical size is picked from the aspect ratio,
				// using the same thresholds as the list labels. Here 1.5 uses >= rather than ==.
				// For example, 1280x720 has a ratio of 1.777…; if it is below the gfx default
				// size, it maps to 1920x1080.
				float aspectRatio = (float)resolutionWidth / (float)resolutionHeight;
				if (aspectRatio >= 3.55)
				{
					screenWidth = 3840;
					screenHeight = 1080;
				}
				else if (aspectRatio >= 2.33)
				{
					screenWidth = 2520;
					screenHeight = 1080;
				}
				else if (aspectRatio >= 1.77)
				{
					screenWidth = 1920;
					screenHeight = 1080;
				}
				else if (aspectRatio >= 1.6)
				{
					screenWidth = 1920;
					screenHeight = 1200;
				}
				else if (aspectRatio >= 1.5)
				{
					screenWidth = 1920;
					screenHeight = 1280;
				}
				else if (aspectRatio >= 1.33)
				{
					screenWidth = 1920;
					screenHeight = 1440;
				}
				else
				{
					screenWidth = 1920;
					screenHeight = 1536;
				}
			}
			//Device
			Singletons.RETINA = Singletons.client.isRetina();
			// Mobile UI is on when the client is mobile or when the user ticked the mobile box.
			Singletons.MOBILE = Singletons.client.isMobile() || mobile;
			Singletons.CONSOLE = Singletons.client.isConsole();
			//Apply the screen resolution
			if (sceneReloaded || Screen.width != resolutionWidth || Screen.height != resolutionHeight)
			{
				// `ItemAnim` meshes are destroyed before the resolution change. Fullscreen is
				// requested exactly when windowed is false.
				sceneReloaded = false;
				ItemAnim.destroyMeshes();
				Screen.SetResolution(resolutionWidth, resolutionHeight, windowed ? false : true);
			}
		}

		//Setting handling
		private void saveSettings()
		{
			// Worked out before the attributes are overwritten, since it compares against the
			// stored values. Only a change of resolution, windowed or mobile makes this true and
			// leads to a restart. Resolution is compared by select index, so an unmatched stored
			// size (index -1) counts as changed.
			bool modified = resolutionIndex != resolutionSelect.getIndex() ||
					settings.getRoot().getBooleanAttribute("windowed") != windowedBox.isChecked() ||
					settings.getRoot().getBooleanAttribute("mobile") != mobileBox.isChecked();
			string defaultUser = accountInput.getText();
			settings.getRoot().setAttribute("defaultuser", defaultUser ?? "");
			settings.getRoot().setAttribute("brightness", brightnessRange.getValue().ToString() ?? "");
			settings.getRoot().setAttribute("soundvolume", soundVolumeRange.getValue().ToString() ?? "");
			settings.getRoot().setAttribute("musicvolume", musicVolumeRange.getValue().ToString() ?? "");
			// Relies on `resolutionList` holding the same order as the select's strings built in
			// the constructor.
			Resolution resolution = resolutionList[resolutionSelect.getIndex()];
			settings.getRoot().setAttribute("screenwidth", resolution.width.ToString() ?? "");
			settings.getRoot().setAttribute("screenheight", resolution.height.ToString() ?? "");
			// Stored as the option text, such as "60", which `getRefreshRate()` later reads back
			// as an int.
			settings.getRoot().setAttribute("refreshrate", refreshRateSelect.getSelection() ?? "");
			settings.getRoot().setAttribute("windowed", windowedBox.isChecked().ToString() ?? "");
			settings.getRoot().setAttribute("gamepad", gamepadBox.isChecked().ToString() ?? "");
			settings.getRoot().setAttribute("mobile", mobileBox.isChecked().ToString() ?? "");
			FileManager.writeFile("settings.xml", settings.ToString());
			if (modified)
			{
				// Makes the `initialize()` that follows the restart apply the resolution even if
				// the size already matches.
				sceneReloaded = true;
				Singletons.client.restartGame();
			}
			else
			{
				// Without a restart, the gamepad choice is applied at once, and `setVisible(true)`
				// reloads every widget from the saved tree. That resets both indices and disables
				// Save again.
				gfx.setGamepadType(gamepadBox.isChecked() ? GamepadType.Custom : GamepadType.Undefined);
				setVisible(true);
			}
		}

		//Default user
		public static string getDefaultUser()
		{
			// These static getters read the tree loaded by `initialize()`, which must have run
			// first.
			return settings.getRoot().getAttribute("defaultuser");
		}

		//Brightness
		public static int getBrightness()
		{
			// Falls back to `MIN_BRIGHTNESS` when the attribute is absent.
			if (settings.getRoot().getAttribute("brightness") != null)
				return settings.getRoot().getIntAttribute("brightness");
			return MIN_BRIGHTNESS;
		}

		//Sound volume
		public static int getSoundVolume()
		{
			if (settings.getRoot().getAttribute("soundvolume") != null)
				return settings.getRoot().getIntAttribute("soundvolume");
			return MAX_VOLUME;
		}

		//Music volume
		public static int getMusicVolume()
		{
			if (settings.getRoot().getAttribute("musicvolume") != null)
				return settings.getRoot().getIntAttribute("musicvolume");
			// The music fallback of 5 matches the default used in `initialize()`.
			return 5;
		}

		//Refresh rate
		public static int getRefreshRate()
		{
			if (settings.getRoot().getAttribute("refreshrate") != null)
				return settings.getRoot().getIntAttribute("refreshrate");
			return 30;
		}

		//Overridden methods
		public override void setEnabled(bool enabled)
		{
			// Applies the state to the whole layer and dims it to half opacity when disabled.
			setEnabled(enabled, true);
			setOpacity(enabled ? 1.0f : 0.5f, true);
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			if (visible)
			{
				setEnabled(true);
				// The caret is moved to the end so typing continues after the stored name.
				accountInput.setText(settings.getRoot().getAttribute("defaultuser"));
				if (accountInput.getText() != null)
					accountInput.setCaretIndex(accountInput.getText().Length);
				// Mobile and console clients get the brightness slider in place of the account
				// input and the three check boxes. The check boxes are hidden and forced to the
				// platform's values, and the account text is cleared.
				if (Singletons.client.isMobile() || Singletons.client.isConsole())
				{
					brightnessRange.setVisible(true);
					brightnessRange.setEnabled(true);
					accountInput.setVisible(false);
					accountInput.setEnabled(false);
					windowedBox.setVisible(false);
					windowedBox.setEnabled(false);
					gamepadBox.setVisible(false);
					gamepadBox.setEnabled(false);
					mobileBox.setVisible(false);
					mobileBox.setEnabled(false);
					accountInput.setText(null);
					windowedBox.setChecked(false);
					gamepadBox.setChecked(Singletons.client.isConsole());
					mobileBox.setChecked(Singletons.client.isMobile());
					gfx.requestFocus(brightnessRange);
				}
				else
				{
					brightnessRange.setVisible(false);
					brightnessRange.setEnabled(false);
					accountInput.setVisible(true);
					accountInput.setEnabled(true);
					windowedBox.setVisible(true);
					windowedBox.setEnabled(true);
					gamepadBox.setVisible(true);
					gamepadBox.setEnabled(true);
					mobileBox.setVisible(true);
					mobileBox.setEnabled(true);
					windowedBox.setChecked(settings.getRoot().getBooleanAttribute("windowed"));
					gamepadBox.setChecked(settings.getRoot().getBooleanAttribute("gamepad"));
					mobileBox.setChecked(settings.getRoot().getBooleanAttribute("mobile"));
					// If Save held focus, as after a save without restart, focus goes to the sound
					// slider; otherwise it goes to the account input.
					if (gfx.getFocusOwner() == saveButton)
						gfx.requestFocus(soundVolumeRange);
					else
						gfx.requestFocus(accountInput);
				}
				brightnessRange.setValue(getBrightness());
				soundVolumeRange.setValue(getSoundVolume());
				musicVolumeRange.setValue(getMusicVolume());
				int refreshRate = getRefreshRate();
				// Stays -1 when the stored rate is none of the four options. `optionsChanged()`
				// then reports a change for every index.
				refreshRateIndex = -1;
				switch (refreshRate)
				{
					case 20:
						refreshRateSelect.setIndex(0);
						refreshRateIndex = 0;
						break;
					case 30:
						refreshRateSelect.setIndex(1);
						refreshRateIndex = 1;
						break;
					case 60:
						refreshRateSelect.setIndex(2);
						refreshRateIndex = 2;
						break;
					case 120:
						refreshRateSelect.setIndex(3);
						refreshRateIndex = 3;
						break;
				}
				// Matches by searching for the substring "WxH" in each label, so a stored
				// 1920x1080 finds "16:9 - 1920x1080". The first label containing it wins, and the
				// index stays -1 if none does.
				string resolution = settings.getRoot().getIntAttribute("screenwidth") + "x" +
						settings.getRoot().getIntAttribute("screenheight");
				resolutionIndex = -1;
				List<string> res = resolutionSelect.getData();
				for (int i = 0; i < res.Count; i++)
				{
					if (res[i].IndexOf(resolution) >= 0)
					{
						resolutionSelect.setIndex(i);
						resolutionIndex = i;
						break;
					}
				}
				// Save starts disabled; each widget event below re-enables it only while
				// `optionsChanged()` reports a difference.
				saveButton.setEnabled(false);
				SoundDefines.playMusic(Music.MenuScreen);
				Singletons.client.setBackground(Background.LoginScreen);
			}
			else
				SoundDefines.stopMusic();
		}

		private bool optionsChanged()
		{
			// A null and a non-null name count as different, and two names are compared with
			// ordinal-style `CompareTo`.
			string defaultUser = settings.getRoot().getAttribute("defaultuser");
			string defaultUserInput = accountInput.getText();
			if ((defaultUser != null && defaultUserInput != null && defaultUser.CompareTo(defaultUserInput) != 0) ||
					(defaultUser != null && defaultUserInput == null) || 
					(defaultUser == null && defaultUserInput != null))
				return true;
			// Compares every remaining widget with the stored tree, with resolution and refresh
			// rate compared by select index.
			if ((settings.getRoot().getIntAttribute("brightness") != brightnessRange.getValue()) ||
					(settings.getRoot().getIntAttribute("soundvolume") != soundVolumeRange.getValue()) ||
					(settings.getRoot().getIntAttribute("musicvolume") != musicVolumeRange.getValue()) ||
					resolutionIndex != resolutionSelect.getIndex() ||
					refreshRateIndex != refreshRateSelect.getIndex() ||
					settings.getRoot().getBooleanAttribute("windowed") != windowedBox.isChecked() ||
					settings.getRoot().getBooleanAttribute("gamepad") != gamepadBox.isChecked() ||
					settings.getRoot().getBooleanAttribute("mobile") != mobileBox.isChecked())
				return true;
			return false;
		}

		public void handleInputEvent(InputEvent e)
		{
			// Action events with no command text are value changes or clicks; the text-carrying
			// ones are focus traversal, escape or check commands.
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				string command = e.getText();
				if (command == null)
				{
					if (e.getSource() == brightnessRange)
					{
						// Brightness, volumes and refresh rate take effect at once as a live
						// preview, while resolution waits for Save. Each branch then refreshes the
						// Save button.
						gfx.setBrightness(brightnessRange.getValue());
						saveButton.setEnabled(optionsChanged());
					}
					else if (e.getSource() == soundVolumeRange)
					{
						gfx.setSoundVolume(soundVolumeRange.getValue() * 0.1f);
						saveButton.setEnabled(optionsChanged());
					}
					else if (e.getSource() == musicVolumeRange)
					{
						gfx.setMusicVolume(musicVolumeRange.getValue() * 0.1f);
						saveButton.setEnabled(optionsChanged());
					}
					else if (e.getSource() == resolutionSelect)
					{
						saveButton.setEnabled(optionsChanged());
					}
					else if (e.getSource() == refreshRateSelect)
					{
						switch (refreshRateSelect.getIndex())
						{
							case 0:
								Application.targetFrameRate = 20;
								break;
							case 1:
								Application.targetFrameRate = 30;
								break;
							case 2:
								Application.targetFrameRate = 60;
								break;
							case 3:
								Application.targetFrameRate = 120;
								break;
						}
						saveButton.setEnabled(optionsChanged());
					}
					else if (e.getSource() == saveButton)
						saveSettings();
					else if (e.getSource() == returnButton)
					{
						// Leaving restores the stored volumes, undoing the live volume preview
						// before control returns to the client.
						gfx.setSoundVolume(settings.getRoot().getIntAttribute("soundvolume") * 0.1f);
						gfx.setMusicVolume(settings.getRoot().getIntAttribute("musicvolume") * 0.1f);
						Singletons.client.handleGUIEvent(GUIEvent.Return);
					}
				}
				else if (command.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
				{
					if (e.getSource() == accountInput)
						gfx.requestFocus(soundVolumeRange);
					else if (e.getSource() == brightnessRange)
						gfx.requestFocus(soundVolumeRange);
					else if (e.getSource() == soundVolumeRange)
						gfx.requestFocus(musicVolumeRange);
					else if (e.getSource() == musicVolumeRange)
					{
						if (resolutionSelect.isEnabled())
							gfx.requestFocus(resolutionSelect);
						else if (Singletons.client.isMobile() || Singletons.client.isConsole())
						{
							if (saveButton.isEnabled())
								gfx.requestFocus(saveButton);
							else
								gfx.requestFocus(returnButton);
						}
						else
							gfx.requestFocus(windowedBox);
					}
					else if (e.getSource() == resolutionSelect)
					{
						if (Singletons.client.isMobile() || Singletons.client.isConsole())
						{
							if (saveButton.isEnabled())
								gfx.requestFocus(saveButton);
							else
								gfx.requestFocus(returnButton);
						}
						else
							gfx.requestFocus(refreshRateSelect);
					}
					else if (e.getSource() == refreshRateSelect)
					{
						if (Singletons.client.isMobile() || Singletons.client.isConsole())
						{
							if (saveButton.isEnabled())
								gfx.requestFocus(saveButton);
							else
								gfx.requestFocus(returnButton);
						}
						else
							gfx.requestFocus(windowedBox);
					}
					else if (e.getSource() == windowedBox)
					{
						if (gamepadBox.isEnabled())
							gfx.requestFocus(gamepadBox);
						else if (mobileBox.isEnabled())
							gfx.requestFocus(mobileBox);
						else if (saveButton.isEnabled())
							gfx.requestFocus(saveButton);
						else
							gfx.requestFocus(returnButton);
					}
					else if (e.getSource() == gamepadBox)
					{
						if (mobileBox.isEnabled())
							gfx.requestFocus(mobileBox);
						else if (saveButton.isEnabled())
							gfx.requestFocus(saveButton);
						else
							gfx.requestFocus(returnButton);
					}
					else if (e.getSource() == mobileBox)
					{
						if (saveButton.isEnabled())
							gfx.requestFocus(saveButton);
						else
							gfx.requestFocus(returnButton);
					}
					else if (e.getSource() == saveButton)
						gfx.requestFocus(returnButton);
					else if (e.getSource() == returnButton)
					{
						if (Singletons.client.isMobile() || Singletons.client.isConsole())
							gfx.requestFocus(brightnessRange);
						else
							gfx.requestFocus(accountInput);
					}
				}
				else if (command.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
				{
					// Backward order mirrors the forward chain. From Return it goes to Save only
					// while Save is enabled, and otherwise to the last visible widget.
					if (e.getSource() == accountInput)
						gfx.requestFocus(returnButton);
					else if (e.getSource() == brightnessRange)
						gfx.requestFocus(returnButton);
					else if (e.getSource() == soundVolumeRange)
					{
						if (Singletons.client.isMobile() || Singletons.client.isConsole())
							gfx.requestFocus(brightnessRange);
						else
							gfx.requestFocus(accountInput);
					}
					else if (e.getSource() == musicVolumeRange)
						gfx.requestFocus(soundVolumeRange);
					else if (e.getSource() == resolutionSelect)
						gfx.requestFocus(musicVolumeRange);
					else if (e.getSource() == refreshRateSelect)
						gfx.requestFocus(resolutionSelect);
					else if (e.getSource() == windowedBox)
						gfx.requestFocus(refreshRateSelect);
					else if (e.getSource() == gamepadBox)
						gfx.requestFocus(windowedBox);
					else if (e.getSource() == mobileBox)
						gfx.requestFocus(gamepadBox);
					else if (e.getSource() == saveButton)
					{
						if (Singletons.client.isMobile() || Singletons.client.isConsole())
						{
							if (resolutionSelect.isEnabled())
								gfx.requestFocus(resolutionSelect);
							else
								gfx.requestFocus(musicVolumeRange);
						}
						else if (mobileBox.isEnabled())
							gfx.requestFocus(mobileBox);
						else if (gamepadBox.isEnabled())
							gfx.requestFocus(gamepadBox);
						else
							gfx.requestFocus(windowedBox);
					}
					else if (e.getSource() == returnButton)
					{
						if (saveButton.isEnabled())
							gfx.requestFocus(saveButton);
						else if (Singletons.client.isMobile() || Singletons.client.isConsole())
						{
							if (resolutionSelect.isEnabled())
								gfx.requestFocus(resolutionSelect);
							else
								gfx.requestFocus(musicVolumeRange);
						}
						else if (mobileBox.isEnabled())
							gfx.requestFocus(mobileBox);
						else if (gamepadBox.isEnabled())
							gfx.requestFocus(gamepadBox);
						else
							gfx.requestFocus(windowedBox);
					}
				}
				else if (command.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					// Escape acts like the Return button: stored volumes are restored and the
					// client is told to go back.
					gfx.setSoundVolume(settings.getRoot().getIntAttribute("soundvolume") * 0.1f);
					gfx.setMusicVolume(settings.getRoot().getIntAttribute("musicvolume") * 0.1f);
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
				else if (command.CompareTo(AnimObject.FOCUS_TRAVERSE_CHECK) == 0)
				{
					// Ticking or unticking any of the three boxes re-checks whether Save should be
					// enabled.
					if (e.getSource() == windowedBox)
						saveButton.setEnabled(optionsChanged());
					else if (e.getSource() == gamepadBox)
						saveButton.setEnabled(optionsChanged());
					else if (e.getSource() == mobileBox)
						saveButton.setEnabled(optionsChanged());
				}
			}
			else if (e.getID() == InputEvent.MOUSE_ENTERED)
			{
				// Retina layouts shift the tooltip further left and up.
				int offsetX = Singletons.RETINA ? 120 : 30;
				int offsetY = Singletons.RETINA ? 15 : 0;
				if (e.getSource() == accountInput)
				{
					ToolTipAnim.defaultToolTip.setText(Localization.getString(StrCat.Tooltips,
							"Sets the account name when the program is launched."), 0);
					ToolTipAnim.defaultToolTip.setVisible(true);
					ToolTipAnim.defaultToolTip.setPosition(accountInput.getScreenX() - offsetX,
							accountInput.getScreenY() - ToolTipAnim.defaultToolTip.getHeight() - offsetY);
				}
				else if (e.getSource() == gamepadBox)
				{
					ToolTipAnim.defaultToolTip.setText(Localization.getString(StrCat.Tooltips,
							"Enables the use of a Playstation 4 gamepad."), 0);
					ToolTipAnim.defaultToolTip.setVisible(true);
					// The gamepad and mobile tooltips both use the account input's x, and both use
					// `gamepadBox`'s y; the two boxes share the row y = 180.
					ToolTipAnim.defaultToolTip.setPosition(accountInput.getScreenX() - offsetX,
							gamepadBox.getScreenY() - ToolTipAnim.defaultToolTip.getHeight() - offsetY);
				}
				else if (e.getSource() == mobileBox)
				{
					ToolTipAnim.defaultToolTip.setText(Localization.getString(StrCat.Tooltips,
							"Enables the use of a touchscreen user interface."), 0);
					ToolTipAnim.defaultToolTip.setVisible(true);
					ToolTipAnim.defaultToolTip.setPosition(accountInput.getScreenX() - offsetX,
							gamepadBox.getScreenY() - ToolTipAnim.defaultToolTip.getHeight() - offsetY);
				}
			}
			else if (e.getID() == InputEvent.MOUSE_EXITED)
			{
				// Hides the shared tooltip only for the three widgets that show one.
				if (e.getSource() == accountInput || e.getSource() == gamepadBox ||
						e.getSource() == mobileBox)
					ToolTipAnim.defaultToolTip.setVisible(false);
			}
			else if (e.getID() == InputEvent.TEXT_TYPED)
			{
				// Typing in the account field can change or restore the stored name, so Save is
				// re-evaluated on each keystroke.
				if (e.getSource() == accountInput)
					saveButton.setEnabled(optionsChanged());
			}
			else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
			{
				//Presses
				switch (KeyConfig.getKey(e.getKey().keyCode))
				{
					// Up and down movement keys, pressed or held, are re-dispatched into this
					// method as events with the backward or forward traversal command. They then
					// follow the same focus order as the traversal commands above.
					case KeyConfig.Key.Move_N:
						handleInputEvent(new InputEvent(17, e.getSource(), 
								AnimObject.FOCUS_TRAVERSE_BACKWARD));
						break;
					case KeyConfig.Key.Move_S:
						handleInputEvent(new InputEvent(17, e.getSource(),
								AnimObject.FOCUS_TRAVERSE_FORWARD));
						break;
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				// When focus is lost and no widget is waiting to receive it, the pending focus
				// request is cancelled.
				if (gfx.getFocusRequester() == null)
					gfx.cancelFocusRequest();
			}
		}
	}
}
