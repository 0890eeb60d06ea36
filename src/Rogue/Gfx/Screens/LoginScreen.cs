/*
 * Builds the login screen and responds to its input. A root layer holds server selection, shared
 * buttons and hidden editor buttons. It also holds an online layer (account name, password, login,
 * new-account box) and an offline layer (save-slot list, character preview, play button), and the
 * server index picks one of the two each time the screen is shown, with index 0 meaning offline.
 * The constructor reads or creates servers.xml; server selections write their index back into that
 * XML, and hiding the screen saves the file. Showing the screen rebuilds the save-slot list from
 * disk, which updateCreatureAnim needs before it can index playerProfiles. handleInputEvent
 * forwards actions to the client as GUI events and walks a hand-built focus ring, and holding Left
 * Alt slides the editor buttons in while handleAnimEvent hides them after they slide back.
 */
using UnityEngine;
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Gfx.Anims;
using Rogue.Logic.Creatures;

namespace Rogue.Gfx.Screens
{
  /// <summary>
  /// Registers itself as the input listener of every control, and as the animation listener of the
  /// three editor buttons so it can hide them when a slide finishes.
  /// </summary>
  public class LoginScreen : LayerAnim, AnimListener, InputListener
  {
    /// <summary>
    /// Number of fixed save slots: createProfileList reads profile0 through profile4, and the
    /// profileSelect index is used directly as a playerProfiles index.
    /// </summary>
    private const int PROFILES = 5;

    /// <summary>
    /// Parsed server list whose root children are the server entries in display order; the root's
    /// index attribute holds the chosen entry, read by getHost and getPort and rewritten on each
    /// server selection.
    /// </summary>
    private XMLTree serverList;
    private ImageAnim theHoardTitle, bloodlinesTitle;
    private SelectAnim serverSelect;
    private ButtonAnim exitGameButton;
    private ButtonAnim localeEditorButton;
    private ButtonAnim dialogueEditorButton;
    private ButtonAnim dungeonEditorButton;
    private ButtonAnim termsOfUseButton;
    private ButtonAnim settingsButton;
    private ButtonAnim creditsButton;
    private LogoAnim logoAnim;
    private LayerAnim onlineLayer;
    private InputAnim usernameInput;
    private InputAnim passwordInput;
    private ButtonAnim loginButton;
    private CheckBoxAnim newAccountBox;
    private LayerAnim offlineLayer;
    private CreatureAnim creatureAnim;
    /// <summary>
    /// One entry per save slot, null where the slot's file gave no XML root; the array is replaced
    /// each time the screen becomes visible.
    /// </summary>
    private Player[] playerProfiles;
    private SelectAnim profileSelect;
    private ButtonAnim playGameButton;
    private IconAnim englishIcon, chineseIcon;
    /// <summary>
    /// One mutator per editor button, reused for both the slide-in and the slide-out;
    /// handleAnimEvent compares against these instances to tell which button finished moving.
    /// </summary>
    private Mutator localeMover, dialogueMover, dungeonMover;

    public LoginScreen(string version)
    : base("LoginScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
    {
      // Calls the override below, so it also stops music and runs saveServerList, which writes
      // nothing yet because serverList is still null at this point.
      this.setVisible(false);

      TitleAnim titleAnim = new TitleAnim(version);
      this.addChild(titleAnim);

      theHoardTitle = new ImageAnim("TheHoardTitle", "rogue/images/interface/dlcTitles", 16, 16, 1, 4, AnimObject.Align.TopLeft);
      // The title strip has four frames; this title shows frame 0 until setVisible switches it to
      // frame 1 when its Singletons flag is set.
      theHoardTitle.setImageIndex(0, 0, 0);
      this.addChild(theHoardTitle);

      bloodlinesTitle = new ImageAnim("BloodlinesTitle", "rogue/images/interface/dlcTitles", 16, 64, 1, 4, AnimObject.Align.TopLeft);
      // Frame 2 here, switched to frame 3 in setVisible when the second Singletons flag is set.
      bloodlinesTitle.setImageIndex(2, 0, 0);
      this.addChild(bloodlinesTitle);

      // {{{ Server selection

      serverSelect = new SelectAnim("ServerSelect", null, 10, 72, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
      serverSelect.addInputListener(this);

      List<string> serverNames = new List<string>();
      {
        // loadServerList returns either the saved file with at least one server child or a freshly
        // written default list, so the loop below has entries to read.
        serverList = this.loadServerList();
        XMLNode server = serverList.getRoot().getChild();
        // Follows sibling links from the first child with the child count as the bound, so names
        // come out in file order and select position i matches child i used by getHost and
        // getPort.
        int n = serverList.getRoot().countChildren();
        for (int i = 0; i < n; i++)
        {
          serverNames.Add(server.getAttribute("name"));
          server = server.getNext();
        }
      }

      serverSelect.setData(serverNames, 0);
      // Restores the saved choice after the data is set at index 0; isOffline treats position 0 as
      // offline whatever that entry is named.
      serverSelect.setIndex(serverList.getRoot().getIntAttribute("index"));

      this.addChild(serverSelect);

      // Added as a child of the select at 32 units above it, so the label moves and scales with
      // its control; the other field labels follow the same pattern.
      TextAnim serverLabel = new TextAnim("ServerLabel", 0, -32, Localization.getString(StrCat.Labels, "Game server"), FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
      serverLabel.setTintColor(ColorDefines.ORANGE);
      serverSelect.addChild(serverLabel);

      exitGameButton = new ButtonAnim("ExitGameButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
      exitGameButton.addInputListener(this);
      exitGameButton.setText(Localization.getString(StrCat.Buttons, "Exit game"));
      this.addChild(exitGameButton);

      englishIcon = new IconAnim("EnglishIcon", "rogue/images/interface/localeIcons", 10, 12, 1, 3, AnimObject.Align.TopRight);
      // On retina the icons get a 1.5 base scale, and the whole screen is also scaled by 1.5 at
      // the end of the constructor.
      englishIcon.setBaseScale(Singletons.RETINA ? 1.5f : 1f);
      englishIcon.addInputListener(this);
      englishIcon.setImageIndex(0, 0, 0);  // english
      this.addChild(englishIcon);

      chineseIcon = new IconAnim("ChineseIcon", "rogue/images/interface/localeIcons", 10, 60, 1, 3, AnimObject.Align.TopRight);
      chineseIcon.setBaseScale(Singletons.RETINA ? 1.5f : 1f);
      chineseIcon.addInputListener(this);
      chineseIcon.setImageIndex(1, 0, 0);  // chinese
      this.addChild(chineseIcon);

      // The editor buttons start hidden at x = -320; they are the only controls with an animation
      // listener, so only their slides raise ANIM_ENDED here.
      localeEditorButton = new ButtonAnim("LocaleEditorButton", null, -320, 10, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopRight);
      localeEditorButton.addAnimListener(this);
      localeEditorButton.addInputListener(this);
      localeEditorButton.setText(Localization.getString(StrCat.Buttons, "Locale editor"));
      localeEditorButton.setVisible(false);
      this.addChild(localeEditorButton);

      dialogueEditorButton = new ButtonAnim("DialogueEditorButton", null, -320, 60, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopRight);
      dialogueEditorButton.addAnimListener(this);
      dialogueEditorButton.addInputListener(this);
      dialogueEditorButton.setText(Localization.getString(StrCat.Buttons, "Dialogue editor"));
      dialogueEditorButton.setVisible(false);
      this.addChild(dialogueEditorButton);

      dungeonEditorButton = new ButtonAnim("DungeonEditorButton", null, -320, 110, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopRight);
      dungeonEditorButton.addAnimListener(this);
      dungeonEditorButton.addInputListener(this);
      dungeonEditorButton.setText(Localization.getString(StrCat.Buttons, "Dungeon editor"));
      dungeonEditorButton.setVisible(false);
      this.addChild(dungeonEditorButton);

      // Terms, settings and credits stack 50 units apart (112, 62, 12) and follow the same order
      // in the focus ring.
      termsOfUseButton = new ButtonAnim("TermsOfUseButton", null, 10, 112, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight);
      termsOfUseButton.addInputListener(this);
      termsOfUseButton.setText(Localization.getString(StrCat.Buttons, "Terms of use"));
      this.addChild(termsOfUseButton);

      settingsButton = new ButtonAnim("SettingsButton", null, 10, 62, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight);
      settingsButton.addInputListener(this);
      settingsButton.setText(Localization.getString(StrCat.Buttons, "Settings"));
      this.addChild(settingsButton);

      creditsButton = new ButtonAnim("CreditsButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight);
      creditsButton.addInputListener(this);
      creditsButton.setText(Localization.getString(StrCat.Buttons, "Credits"));
      this.addChild(creditsButton);

      logoAnim = new LogoAnim();
      this.addChild(logoAnim);

      // }}} Server selection

      // {{{ Online controls

      onlineLayer = new LayerAnim("OnlineLayer", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft);
      // Both mode layers start hidden; setVisible(true) and a server-select action show one of
      // them and hide the other.
      onlineLayer.setVisible(false);
      this.addChild(onlineLayer);

      usernameInput = new InputAnim("UsernameInput", null, 0, -160, 320, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
      usernameInput.addInputListener(this);
      usernameInput.setLimited(true);
      onlineLayer.addChild(usernameInput);

      TextAnim usernameLabel = new TextAnim("UsernameLabel", 0, -32, Localization.getString(StrCat.Labels, "Account name"), FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
      usernameLabel.setTintColor(ColorDefines.ORANGE);
      usernameInput.addChild(usernameLabel);

      passwordInput = new InputAnim("PasswordInput", null, 0, -60, 320, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
      passwordInput.addInputListener(this);
      // Shows '*' for each typed character in the password field.
      passwordInput.setEchoChar('*');
      onlineLayer.addChild(passwordInput);

      TextAnim passwordLabel = new TextAnim("PasswordLabel", 0, -32, Localization.getString(StrCat.Labels, "Password"), FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
      passwordLabel.setTintColor(ColorDefines.ORANGE);
      passwordInput.addChild(passwordLabel);

      loginButton = new ButtonAnim("LoginButton", null, 0, 20, 320, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
      loginButton.addInputListener(this);
      loginButton.setText(Localization.getString(StrCat.Buttons, "Login"));
      onlineLayer.addChild(loginButton);

      newAccountBox = new CheckBoxAnim("NewAccountBox", null, 0, 80, 320, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center, false);
      newAccountBox.setTintColor(ColorDefines.ORANGE);
      newAccountBox.addInputListener(this);
      newAccountBox.setText(Localization.getString(StrCat.Buttons, "Create new account"), 8);
      onlineLayer.addChild(newAccountBox);

      // }}} Online controls

      // {{{ Offline controls

      offlineLayer = new LayerAnim("OfflineLayer", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft);
      offlineLayer.setVisible(false);
      this.addChild(offlineLayer);

      // The retina layout uses offsets -130, 70 and 134 where the standard layout uses -200, 0 and
      // 64 for the preview, slot list and play button. The preview stays hidden until
      // updateCreatureAnim finds a loaded profile.
      creatureAnim = new CreatureAnim("creatureAnim", 0, (Singletons.RETINA ? -130 : -200), AnimObject.Align.Center);
      creatureAnim.setBaseScale(Singletons.RETINA ? 1.5f : 1f);
      creatureAnim.setAnimScale(1f);
      creatureAnim.setVisible(false);
      offlineLayer.addChild(creatureAnim);

      // Receives its entries only in setVisible(true), which passes the current index back in so
      // the chosen slot survives each rebuild.
      profileSelect = new SelectAnim("ProfileSelect", null, 0, (Singletons.RETINA ? 70 : 0), 382, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
      profileSelect.addInputListener(this);
      offlineLayer.addChild(profileSelect);

      TextAnim selectRogueLabel = new TextAnim("SelectRogueLabel", 0, -32, Localization.getString(StrCat.Labels, "Select rogue"), FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Top);
      selectRogueLabel.setTintColor(ColorDefines.ORANGE);
      profileSelect.addChild(selectRogueLabel);

      playGameButton = new ButtonAnim("PlayGameButton", null, 0, (Singletons.RETINA ? 134 : 64), 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
      playGameButton.addInputListener(this);
      playGameButton.setText(Localization.getString(StrCat.Buttons, "Play game"));
      offlineLayer.addChild(playGameButton);

      // }}} Offline controls

      localeMover = new Mutator(localeEditorButton);
      dialogueMover = new Mutator(dialogueEditorButton);
      dungeonMover = new Mutator(dungeonEditorButton);

      if (Singletons.RETINA)
      {
        // Scales the finished tree once, after every child has been added.
        this.setScale(1.5f, true);
      }
    }

    // {{{ Server list management

    private void saveServerList()
    {
      // Null only before the constructor loads the list, which is exactly the case for the
      // constructor's own setVisible(false) call.
      if (serverList != null)
      {
        // Writes the whole tree, including the index attribute last set by a server selection, so
        // the choice persists to the next run.
        FileManager.writeFile("servers.xml", serverList.ToString());
      }
    }

    /// <summary>
    /// Returns the saved list when servers.xml reads and parses to a root with at least one child;
    /// otherwise builds the default list and overwrites the file with it.
    /// </summary>
    private XMLTree loadServerList()
    {
      // If file exists then load
      string xmlString = FileManager.readFile("servers.xml");
      XMLTree xml = null;
      // A null read means no file; a parsed file with no root or no children counts as corrupt and
      // falls through to the default below.
      if (xmlString != null)
      {
        xml = new XMLTree(xmlString);
        if (xml != null && xml.getRoot() != null && xml.getRoot().countChildren() > 0)
        {
          return xml;
        }
      }

      // If file missing or corrupt then create it from scratch
      xmlString = "<list name=\"Server list\" index=\"0\">\n" +
        "  <server name=\"Offline\"/>\n" +
        "  <server name=\"Localhost\" host=\"127.0.0.1\" port=\"45678\"/>\n" +
        "  <server name=\"Online\" host=\"game.server.example\" port=\"45678\"/>\n" +
        "</list>\n";
      // The default list has Offline as entry 0 with no host or port, then a local and a remote
      // entry, both on port 45678, with index 0 selected. Writing it out lets the next run load it
      // as a normal file.
      xml = new XMLTree(xmlString);
      FileManager.writeFile("servers.xml", xml.ToString());

      // Finally return newly created list
      return xml;
    }
    // }}} Server list management

    // {{{ Profile loading

    private List<string> createProfileList()
    {
      // Allocated fresh on every call, so profiles are re-read from disk each time the screen is
      // shown.
      playerProfiles = new Player[PROFILES];
      List<string> profiles = new List<string>();
      for (int i = 0; i < PROFILES; i++)
      {
        // Slot i reads users/profile{i}.herodata; for example i = 2 reads profile2.herodata, and
        // if that slot is empty its label reads Save slot 3 because labels count from 1.
        string xml = FileManager.readFile("users/profile" + i + ".herodata");
        XMLTree profile = new XMLTree(xml);
        // Emptiness is judged by the parsed root rather than the read result, and an empty slot
        // leaves null in playerProfiles for updateCreatureAnim to test.
        if (profile.getRoot() != null)
        {
          playerProfiles[i] = new Player(profile.getRoot(), true);
          // The localized format fills in name and level, so a level 7 character named X is listed
          // as "X (Level 7)".
          profiles.Add(Localization.getString(StrCat.Labels, "%s (Level %d)", playerProfiles[i].getName(), playerProfiles[i].getLevel()));
        }
        else
        {
          profiles.Add(Localization.getString(StrCat.Labels, "Save slot %d", i+1));
        }
      }
      // Always holds exactly PROFILES entries in slot order, so a select index equals a slot
      // number.
      return profiles;
    }

    /// <summary>
    /// Unchecks new-account, then pre-fills the stored default account name with the caret placed
    /// at its end; with no stored name both fields are cleared. When a name is stored, the password
    /// field is left as it was.
    /// </summary>
    private void updateDefaultUser()
    {
      newAccountBox.setChecked(false);
      string defaultUser = SettingsScreen.getDefaultUser();
      if (defaultUser != null && defaultUser.Length > 0)
      {
        usernameInput.setText(defaultUser);
        usernameInput.setCaretIndex(defaultUser.Length);
      }
      else
      {
        usernameInput.setText(null);
        passwordInput.setText(null);
      }
    }
    // }}} Profile loading

    // {{{ Public methods
    // {{{ Login access methods

    public string getUsername()
    {
      return usernameInput.getText();
    }

    public string getPassword()
    {
      // A null or empty field is replaced by a fixed non-empty string, so callers never receive an
      // empty password.
      return (passwordInput.getText() == null || passwordInput.getText().Length == 0) ? "BlankPassword1234" : passwordInput.getText(); // bogus default password
    }

    /// <summary>
    /// Reads the index from the XML rather than from serverSelect, so the value reflects the last
    /// selection event or the loaded file. An out-of-range index returns the fixed remote host, and
    /// an in-range entry's host attribute is returned without further checks.
    /// </summary>
    public string getHost()
    {
      XMLNode list = serverList.getRoot();
      int i = list.getIntAttribute("index");
      if (i >= 0 && i < list.countChildren())
      {
        return list.getChild(i).getAttribute("host");
      }
      return "game.server.example";
    }

    /// <summary>
    /// Uses the same index lookup as getHost but returns 45678 when the index is out of range, the
    /// entry has no port, or the port is outside 0..65535; for example port="70000" gives 45678.
    /// </summary>
    public int getPort()
    {
      XMLNode list = serverList.getRoot();
      int i = list.getIntAttribute("index");
      if (i >= 0 && i < list.countChildren())
      {
        XMLNode server = list.getChild(i);
        if (server.getAttribute("port") != null)
        {
          int p = server.getIntAttribute("port");
          if (p >= 0 && p <= 65535)
          {
            return p;
          }
        }
      }
      return 45678;
    }

    public bool isNewAccount()
    {
      return newAccountBox.isChecked();
    }

    public bool isOffline()
    {
      // The check is by position, not name: reordering servers.xml changes which entry counts as
      // offline.
      return serverSelect.getIndex() == 0;
    }

    public int getProfile()
    {
      // Equals the save slot number because createProfileList adds one entry per slot in order.
      return profileSelect.getIndex();
    }
    // }}} Login access methods

    // {{{ AnimObject overrides

    public override void setEnabled(bool enabled)
    {
      base.setEnabled(enabled, true);
      // Half opacity makes the disabled state visible; enabling restores full opacity.
      base.setOpacity(enabled ? 1f : 0.5f, true);
    }

    public override void setVisible(bool visible)
    {
      // The base visibility changes first. Showing the screen then reloads data and chooses the
      // mode layer, while hiding it stops music and saves the server list.
      base.setVisible(visible);
      if (visible)
      {
        // Rebuilds the slot labels from disk, so a save made since the last showing appears with
        // its current level. This has to run before updateCreatureAnim, which indexes the new
        // playerProfiles.
        profileSelect.setData(this.createProfileList(), profileSelect.getIndex());
        this.updateCreatureAnim();
        // Undoes any earlier setEnabled(false), restoring input and full opacity.
        this.setEnabled(true);
        logoAnim.hideBloom();
        if (Singletons.THE_HOARD)
        {
          theHoardTitle.setImageIndex(1, 0, 0);
        }
        if (Singletons.BLOODLINES)
        {
          bloodlinesTitle.setImageIndex(3, 0, 0);
        }
        // On mobile or console the server picker and exit button are disabled, hidden and the
        // index set to 0, which sends the branch below to the offline layer. The focus ring tests
        // isEnabled on these two controls to skip them.
        if (Singletons.client.isMobile() || Singletons.client.isConsole())
        {
          serverSelect.setEnabled(false);
          serverSelect.setVisible(false);
          serverSelect.setIndex(0);  // <= always offline game server
          exitGameButton.setEnabled(false);
          exitGameButton.setVisible(false);
        }
        // Index 0 shows the offline layer and focuses Play game; any other index shows the online
        // layer, refreshes the default account name and focuses the account field.
        if (serverSelect.getIndex() == 0)
        {
          onlineLayer.setVisible(false);
          offlineLayer.setVisible(true);
          AnimObject.gfx.requestFocus(playGameButton);
        }
        else
        {
          onlineLayer.setVisible(true);
          offlineLayer.setVisible(false);
          this.updateDefaultUser();
          AnimObject.gfx.requestFocus(usernameInput);
        }
        SoundDefines.playMusic(Music.LoginScreen);
        Singletons.client.setBackground(Background.LoginScreen);
      }
      else
      {
        SoundDefines.stopMusic();
        // Saves the index stored by the last server selection event.
        this.saveServerList();
      }
    }
    // }}} AnimObject overrides

    // {{{ Display methods

    private void updateCreatureAnim()
    {
      // Shows the preview only for a slot whose profile loaded and hides it for empty slots;
      // playerProfiles must already exist, so setVisible(true) has to run first.
      if (playerProfiles[profileSelect.getIndex()] != null)
      {
        creatureAnim.setCreature(playerProfiles[profileSelect.getIndex()]);
        creatureAnim.setVisible(true);
      }
      else
      {
        creatureAnim.setVisible(false);
      }
    }

    private void showEditors()
    {
      // Editor buttons are animated only on non-retina desktop builds; elsewhere they stay hidden
      // at their starting position.
      if (!Singletons.RETINA && !Singletons.MOBILE && !Singletons.CONSOLE)
      {
        localeMover.stop();
        localeMover.clearMutations();
        // Each move runs with duration 150 in a straight line from the button's current position
        // to x = 10 at the same y. Stopping and clearing first lets a reversal start mid-slide,
        // and the button is shown while it moves.
        localeMover.addMutation(new Mutation(150, new Position(localeEditorButton.getX(), localeEditorButton.getY()), new Position(10, localeEditorButton.getY()), Mutation.Movement.Linear));
        localeMover.start();
        localeEditorButton.setVisible(true);

        dialogueMover.stop();
        dialogueMover.clearMutations();
        dialogueMover.addMutation(new Mutation(150, new Position(dialogueEditorButton.getX(), dialogueEditorButton.getY()), new Position(10, dialogueEditorButton.getY()), Mutation.Movement.Linear));
        dialogueMover.start();
        dialogueEditorButton.setVisible(true);

        dungeonMover.stop();
        dungeonMover.clearMutations();
        dungeonMover.addMutation(new Mutation(150, new Position(dungeonEditorButton.getX(), dungeonEditorButton.getY()), new Position(10, dungeonEditorButton.getY()), Mutation.Movement.Linear));
        dungeonMover.start();
        dungeonEditorButton.setVisible(true);
      }
    }

    private void hideEditors()
    {
      if (!Singletons.RETINA && !Singletons.MOBILE && !Singletons.CONSOLE)
      {
        localeMover.stop();
        localeMover.clearMutations();
        // Slides back to x = -320 with the button still visible; handleAnimEvent hides each button
        // once its mover ends there.
        localeMover.addMutation(new Mutation(150, new Position(localeEditorButton.getX(), localeEditorButton.getY()), new Position(-320, localeEditorButton.getY()), Mutation.Movement.Linear));
        localeMover.start();
        localeEditorButton.setVisible(true);

        dialogueMover.stop();
        dialogueMover.clearMutations();
        dialogueMover.addMutation(new Mutation(150, new Position(dialogueEditorButton.getX(), dialogueEditorButton.getY()), new Position(-320, dialogueEditorButton.getY()), Mutation.Movement.Linear));
        dialogueMover.start();
        dialogueEditorButton.setVisible(true);

        dungeonMover.stop();
        dungeonMover.clearMutations();
        dungeonMover.addMutation(new Mutation(150, new Position(dungeonEditorButton.getX(), dungeonEditorButton.getY()), new Position(-320, dungeonEditorButton.getY()), Mutation.Movement.Linear));
        dungeonMover.start();
        dungeonEditorButton.setVisible(true);
      }
    }
    // }}} Display methods
    // }}} Public methods

    // {{{ Event handlers

    public void handleAnimEvent(AnimEvent e)
    {
      // Hides a button only when a slide ends exactly at x = -320, so the end of a slide-in at x =
      // 10 leaves it shown; the mutator identity decides which button.
      if (e.getID() == AnimEvent.ANIM_ENDED && e.getSource().getX() == -320)
      {
        if (e.getMutator() == localeMover)
        {
          localeEditorButton.setVisible(false);
        }
        else if (e.getMutator() == dialogueMover)
        {
          dialogueEditorButton.setVisible(false);
        }
        else if (e.getMutator() == dungeonMover)
        {
          dungeonEditorButton.setVisible(false);
        }
      }
    }

    public void handleInputEvent(InputEvent e)
    {
      KeyCode key = e.getKey().keyCode;

      if (e.getID() == InputEvent.ACTION_EVENT)
      {
        // Null text marks a plain activation of the source control; non-null text carries a
        // focus-traversal command.
        string text = e.getText();

        if (text == null)
        {
          // Activating any online control, including confirming in either text field, asks the
          // client to log in.
          if (e.getSource() == usernameInput || e.getSource() == passwordInput || 
            e.getSource() == loginButton || e.getSource() == newAccountBox)
          {
            Singletons.client.handleGUIEvent(GUIEvent.Login);
          }
          else if (e.getSource() == profileSelect)
          {
            // Choosing another save slot refreshes the character preview.
            this.updateCreatureAnim();
          }
          else if (e.getSource() == playGameButton)
          {
            Singletons.client.handleGUIEvent(GUIEvent.PlayGame);
          }
          else if (e.getSource() == serverSelect)
          {
            // Switches the mode layer, then stores the new index in the XML as a decimal string,
            // where getHost, getPort and saveServerList read it.
            if (serverSelect.getIndex() == 0)
            {
              onlineLayer.setVisible(false);
              offlineLayer.setVisible(true);
            }
            else
            {
              onlineLayer.setVisible(true);
              offlineLayer.setVisible(false);
              this.updateDefaultUser();
            }
            serverList.getRoot().setAttribute("index", "" + serverSelect.getIndex());
          }
          else if (e.getSource() == exitGameButton)
          {
            Singletons.client.handleGUIEvent(GUIEvent.ExitGame);
          }
          else if (e.getSource() == localeEditorButton)
          {
            // Hands off to the client first, then starts sliding all three editor buttons away.
            Singletons.client.handleGUIEvent(GUIEvent.LocaleEditor);
            this.hideEditors();
          }
          else if (e.getSource() == dialogueEditorButton)
          {
            Singletons.client.handleGUIEvent(GUIEvent.DialogueEditor);
            this.hideEditors();
          }
          else if (e.getSource() == dungeonEditorButton)
          {
            Singletons.client.handleGUIEvent(GUIEvent.DungeonEditor);
            this.hideEditors();
          }
          else if (e.getSource() == englishIcon)
          {
            // English is the non-custom locale, so the locale is reset only when a custom one is
            // active.
            if (Localization.isCustomLocale())
            {
              Localization.setLocale(null);  // override any cached locale in settings
            }
          }
          else if (e.getSource() == chineseIcon)
          {
            Localization.setLocale("Chinese");  // override any cached locale in settings
          }
          else if (e.getSource() == termsOfUseButton)
          {
            Singletons.client.handleGUIEvent(GUIEvent.TermsOfUse);
          }
          else if (e.getSource() == settingsButton)
          {
            Singletons.client.handleGUIEvent(GUIEvent.Settings);
          }
          else if (e.getSource() == creditsButton)
          {
            Singletons.client.handleGUIEvent(GUIEvent.Credits);
          }
        }
        else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
        {
          // Forward ring online: account, password, login, new account, server, exit, terms,
          // settings, credits, then back to the account field or the slot list, depending on the
          // visible layer. Offline: slot, then play, then the first enabled of server, exit or
          // terms.
          if (e.getSource() == usernameInput)
          {
            AnimObject.gfx.requestFocus(passwordInput);
          }
          else if (e.getSource() == passwordInput)
          {
            AnimObject.gfx.requestFocus(loginButton);
            // Reaching the login button starts the logo bloom; setVisible(true) hides it again.
            logoAnim.bloom();
          }
          else if (e.getSource() == loginButton)
          {
            AnimObject.gfx.requestFocus(newAccountBox);
          }
          else if (e.getSource() == newAccountBox)
          {
            AnimObject.gfx.requestFocus(serverSelect);
          }
          else if (e.getSource() == profileSelect)
          {
            AnimObject.gfx.requestFocus(playGameButton);
          }
          else if (e.getSource() == playGameButton)
          {
            // Skips the server and exit controls when they are disabled on mobile or console.
            if (serverSelect.isEnabled())
            {
              AnimObject.gfx.requestFocus(serverSelect);
            }
            else if (exitGameButton.isEnabled())
            {
              AnimObject.gfx.requestFocus(exitGameButton);
            }
            else
            {
              AnimObject.gfx.requestFocus(termsOfUseButton);
            }
          }
          else if (e.getSource() == serverSelect)
          {
            AnimObject.gfx.requestFocus(exitGameButton);
          }
          else if (e.getSource() == exitGameButton)
          {
            AnimObject.gfx.requestFocus(termsOfUseButton);
          }
          else if (e.getSource() == termsOfUseButton)
          {
            AnimObject.gfx.requestFocus(settingsButton);
          }
          else if (e.getSource() == settingsButton)
          {
            AnimObject.gfx.requestFocus(creditsButton);
          }
          else if (e.getSource() == creditsButton)
          {
            if (onlineLayer.isVisible())
            {
              AnimObject.gfx.requestFocus(usernameInput);
            }
            else
            {
              AnimObject.gfx.requestFocus(profileSelect);
            }
          }
        }
        else if (text.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
        {
          // The backward ring mirrors the forward one; the first control of each layer wraps back
          // to credits.
          if (e.getSource() == usernameInput)
          {
            AnimObject.gfx.requestFocus(creditsButton);
          }
          else if (e.getSource() == passwordInput)
          {
            AnimObject.gfx.requestFocus(usernameInput);
          }
          else if (e.getSource() == loginButton)
          {
            AnimObject.gfx.requestFocus(passwordInput);
          }
          else if (e.getSource() == newAccountBox)
          {
            AnimObject.gfx.requestFocus(loginButton);
            logoAnim.bloom();
          }
          else if (e.getSource() == profileSelect)
          {
            AnimObject.gfx.requestFocus(creditsButton);
          }
          else if (e.getSource() == playGameButton)
          {
            AnimObject.gfx.requestFocus(profileSelect);
          }
          else if (e.getSource() == serverSelect)
          {
            if (onlineLayer.isVisible())
            {
              AnimObject.gfx.requestFocus(newAccountBox);
            }
            else
            {
              AnimObject.gfx.requestFocus(playGameButton);
            }
          }
          else if (e.getSource() == exitGameButton)
          {
            // Steps back to the server picker if it is enabled, otherwise to the last control of
            // whichever layer is visible.
            if (serverSelect.isEnabled())
            {
              AnimObject.gfx.requestFocus(serverSelect);
            }
            else if (onlineLayer.isVisible())
            {
              AnimObject.gfx.requestFocus(newAccountBox);
            }
            else
            {
              AnimObject.gfx.requestFocus(playGameButton);
            }
          }
          else if (e.getSource() == termsOfUseButton)
          {
            // Steps back to the nearest enabled of exit and server, else to the last control of
            // the visible layer.
            if (exitGameButton.isEnabled())
            {
              AnimObject.gfx.requestFocus(exitGameButton);
            }
            else if (serverSelect.isEnabled())
            {
              AnimObject.gfx.requestFocus(serverSelect);
            }
            else if (onlineLayer.isVisible())
            {
              AnimObject.gfx.requestFocus(newAccountBox);
            }
            else
            {
              AnimObject.gfx.requestFocus(playGameButton);
            }
          }
          else if (e.getSource() == settingsButton)
          {
            AnimObject.gfx.requestFocus(termsOfUseButton);
          }
          else if (e.getSource() == creditsButton)
          {
            AnimObject.gfx.requestFocus(settingsButton);
          }
        }
      }
      else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
      {
        // Pressing Left Alt shows the editor buttons and returns before key mapping, so Alt never
        // moves focus.
        if (e.getID() == InputEvent.KEY_PRESSED && key == KeyCode.LeftAlt)
        {
          showEditors();
          return;  // leave navigation keys alone while displaying editors
        }
        // Maps the key through the key config. North moves focus backward and south forward by
        // re-entering this handler with a built traversal action from the same source, and held
        // keys repeat the move.
        switch (KeyConfig.getKey(e.getKey().keyCode))
        {
          case KeyConfig.Key.Move_N:
            this.handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
            break;
          case KeyConfig.Key.Move_S:
            this.handleInputEvent(new InputEvent(InputEvent.ACTION_EVENT, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
            break;
        }
      }
      else if (e.getID() == InputEvent.KEY_RELEASED)
      {
        // Releasing Left Alt slides the editor buttons back out.
        if (key == KeyCode.LeftAlt)
        {
          hideEditors();
        }
      }
      else
      {
        // All other event types are ignored apart from focus loss.
        if (e.getID() == InputEvent.FOCUS_LOST)
        {
          if (AnimObject.gfx.getFocusRequester() == null)
          {
            //Ime does this weird thing where clicking on any input will make the gfx focusobject blank
            //This allows us to gain the focus on already focus objects
            AnimObject.gfx.cancelFocusRequest();
          }
          return;
        }
      }
    }
    // }}} Event handlers
  }
}
