/*
 * Plays an animated screen in which a painting drops in from above, bounces and slides aside while
 * a story text fades in, and then a verdict and two buttons appear. setVisible(true) resets every
 * child and restarts the painting and text mutators. The text's first step waits exactly as long
 * as the whole painting sequence, so the fade follows the painting. When the fade ends,
 * handleAnimEvent either shows the stored verdict at once or opens the verdict dialogue. That
 * dialogue's SET_VERDICT command later reaches handleInputEvent, which reveals the buttons through
 * showButtons.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;

using Rogue.Gfx.Windows;
using Rogue.Logic.Creatures;

using UnityEngine;

namespace Rogue.Gfx.Screens
{
	public class KingScreen : LayerAnim, AnimListener, InputListener
	{
		/// <summary>
		/// Resting x of the paintings after the non-retina slide, which overshoots to 508, swings
		/// back to 496 and 502, then settles here.
		/// </summary>
		private const int PAINTING_X = 500;
		private ImageAnim paintings;
		private Mutator paintingsMover;
		private TextAreaAnim summaryArea;
		private Mutator summaryBlender;
		private ButtonAnim logoutButton;
		private Mutator logoutMover;
		private ButtonAnim newGameButton;
		private Mutator newGameMover;
		private DialogueWindow dialogueWindow;

		public KingScreen() : base("KingScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			setVisible(false);

			paintings = new ImageAnim("Paintings", "rogue/images/interface/paintings", 0, 0, 2, 1, AnimObject.Align.Center);
			paintings.addAnimListener(this);
			paintings.setVisible(false);
			addChild(paintings);

			paintingsMover = new Mutator(paintings);
			// Holds 2000 ms above the screen at y = -screenHeight, falls for 8000 ms to y = 4,
			// bounces 4 to -2 to 1 to 0 in 200 ms, holds 6000 ms, then slides right. The total is
			// 17600 ms non-retina and 24200 ms on retina; summaryBlender reads this length, so
			// changing these steps also delays the text.
			paintingsMover.addMutation(new Mutation(2000L, new Position(0, -screenHeight), new Position(0, -screenHeight), Mutation.Movement.Linear));
			paintingsMover.addMutation(new Mutation(8000L, new Position(0, -screenHeight), new Position(0, 4), Mutation.Movement.Linear));
			paintingsMover.addMutation(new Mutation(100L, new Position(0, 4), new Position(0, -2), Mutation.Movement.Linear));
			paintingsMover.addMutation(new Mutation(50L, new Position(0, -2), new Position(0, 1), Mutation.Movement.Linear));
			paintingsMover.addMutation(new Mutation(50L, new Position(0, 1), new Position(0, 0), Mutation.Movement.Linear));
			paintingsMover.addMutation(new Mutation(6000L, new Position(0, 0), new Position(0, 0), Mutation.Movement.Linear));

			// On retina the painting slides a full screenWidth to the right in one 8000 ms step,
			// instead of the overshooting slide to PAINTING_X.
			if(Singletons.RETINA)
			{
				paintingsMover.addMutation(new Mutation(8000L, new Position(0, 0), new Position(screenWidth, 0), Mutation.Movement.Linear));
			}else{
				paintingsMover.addMutation(new Mutation(1200L, new Position(0, 0), new Position((500+8), 0), Mutation.Movement.Linear));
				paintingsMover.addMutation(new Mutation(100L, new Position((500+8), 0), new Position((500-4), 0), Mutation.Movement.Linear));
				paintingsMover.addMutation(new Mutation(50L, new Position((500-4), 0), new Position((500+2), 0), Mutation.Movement.Linear));
				paintingsMover.addMutation(new Mutation(50L, new Position((500+2), 0), new Position(PAINTING_X, 0), Mutation.Movement.Linear));
			}

			if(Singletons.RETINA)
			{
				summaryArea = new TextAreaAnim("SummaryArea", null, 0, -(768/3), 800, 16, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			}else{
				summaryArea = new TextAreaAnim("SummaryArea", null, -400, -136, 800, 20, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			}
			summaryArea.setTintColor((Color)ColorDefines.ORANGE);
			summaryArea.addInputListener(this);
			summaryArea.addAnimListener(this);
			addChild(summaryArea);
			
			summaryBlender = new Mutator(summaryArea);
			// The first step holds the text at 0 for exactly the painting sequence's length. The
			// value then rises from 0 to 1 over 20000 ms and holds for 5000 ms; handleAnimEvent
			// waits for the end of this mutator.
			summaryBlender.addMutation(new Mutation(paintingsMover.getLength(), 0f, 0f));
			summaryBlender.addMutation(new Mutation(8000L, 0f, 0.2f));
			summaryBlender.addMutation(new Mutation(6000L, 0.2f, 0.4f));
			summaryBlender.addMutation(new Mutation(4000L, 0.4f, 0.6f));
			summaryBlender.addMutation(new Mutation(2000L, 0.6f, 1f));
			summaryBlender.addMutation(new Mutation(5000L, 1f, 1f));

			if(Singletons.RETINA)
			{
				// The vertical offset adds half of any screen height beyond gfx.defaultHeight to
				// 100; for example, screenHeight 868 with a default of 768 gives 150.
				dialogueWindow = new DialogueWindow(0, 100 + ((screenHeight-gfx.defaultHeight)/2), AnimObject.Align.Bottom);
			}else{
				dialogueWindow = new DialogueWindow(-400, 100 + ((screenHeight-gfx.defaultHeight)/2), AnimObject.Align.Bottom);
			}
			dialogueWindow.addInputListener(this);
			dialogueWindow.setVisible(false);
			addChild(dialogueWindow);

			logoutButton = new ButtonAnim("LogoutButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
			logoutButton.addInputListener(this);
			logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));
			addChild(logoutButton);
			
			logoutMover = new Mutator(logoutButton);

			// Each button mover slides its button up from just below the bottom edge (y = -height)
			// to its resting offset in 400 ms; retina uses x 90 and y 28.
			if(Singletons.RETINA)
			logoutMover.addMutation(new Mutation(400L, new Position(90, -logoutButton.getHeight()), new Position(90, 28), Mutation.Movement.Linear));
			else
			logoutMover.addMutation(new Mutation(400L, new Position(10, -logoutButton.getHeight()), new Position(10, 12), Mutation.Movement.Linear));

			newGameButton = new ButtonAnim("NewGameButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight);
			newGameButton.addInputListener(this);
			newGameButton.setText(Localization.getString(StrCat.Buttons, "Start a new game"));
			addChild(newGameButton);
			
			newGameMover = new Mutator(newGameButton);

			if(Singletons.RETINA)
			newGameMover.addMutation(new Mutation(400L, new Position(90, -newGameButton.getHeight()), new Position(90, 28), Mutation.Movement.Linear));
			else
			newGameMover.addMutation(new Mutation(400L, new Position(10, -newGameButton.getHeight()), new Position(10, 12), Mutation.Movement.Linear));

			if(Singletons.RETINA)
			setScale(1.5f, false);
		}

		/// <summary>
		/// Disabling also dims the whole screen to half opacity, and enabling restores full
		/// opacity.
		/// </summary>
		public override void setEnabled(bool enabled)
		{
			base.setEnabled(enabled, true);
			setOpacity(enabled ? 1f : 0.5f, true);
		}
		
		public override void setVisible(bool visible)
		{
			// The constructor calls this with false before any child exists, so only the music
			// stop runs then; the visible branch needs every child field assigned.
			base.setVisible(visible);
			
			if(visible)
			{
				setEnabled(true);
				
				// Image index 1 is used for a female player and 0 otherwise.
				paintings.setImageIndex(Singletons.player.isFemale() ? 1 : 0);
				// Stopping before starting makes a repeat showing begin from the first step; the
				// position set below matches that step's start point.
				paintingsMover.stop();
				paintingsMover.start();
				paintings.setPosition(0, -screenHeight);
				paintings.setVisible(true);
				
				summaryBlender.stop();
				summaryBlender.start();
				summaryArea.setOpacity(0f);
				summaryArea.setVisible(true);
				// The story text is shown during the fade; showButtons later replaces it with the
				// summary.
				summaryArea.setText(createStoryString());
				
				dialogueWindow.hide();
				dialogueWindow.setVisible(false);
				
				// Buttons stay hidden below the bottom edge until showButtons, and their movers
				// start from this same y.
				logoutButton.setPosition(10, -logoutButton.getHeight());
				logoutButton.setVisible(false);
				newGameButton.setPosition(10, -newGameButton.getHeight());
				newGameButton.setVisible(false);
				
				// When offline, the left button is relabelled, but a click on it still sends
				// GUIEvent.Logout.
				if(Singletons.client.isOffline())
				logoutButton.setText(Localization.getString(StrCat.Labels, "Select rogue"));
				else
				logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));

				SoundDefines.playMusic(Music.HeroScreen);
				Singletons.client.setBackground(Background.LoginScreen);
			}else{
				SoundDefines.stopMusic();
			}
		}

		/// <summary>
		/// Re-enables both buttons, because a click in handleInputEvent disables them, and moves
		/// focus to the new-game button so keyboard traversal starts there.
		/// </summary>
		private void showButtons()
		{
			summaryArea.setText(createSummaryString());
			logoutButton.setEnabled(true);
			logoutButton.setVisible(true);
			logoutMover.start();
			newGameButton.setEnabled(true);
			newGameButton.setVisible(true);
			newGameMover.start();
			gfx.requestFocus(newGameButton);
		}

		public void handleAnimEvent(AnimEvent e)
		{
			switch(e.getID())
			{
				case AnimEvent.ANIM_ENDED:
					// Only the end of summaryBlender matters here; other mutator endings are
					// ignored.
					if(e.getMutator() == summaryBlender)
					{
						// If the verdict is already completed, it is shown together with the
						// buttons; otherwise the verdict dialogue opens and the buttons wait for
						// its SET_VERDICT command.
						if(Singletons.player.isCompleted(Player.GameEvent.VERDICT))
						{
							dialogueWindow.showVerdict();
							showButtons();
						}else{
							Singletons.player.setDialogue(new Dialogue("mainQuestVerdict"));
							dialogueWindow.showDialogue(Singletons.player);
						}
					}
					break;
			}
		}
		
		public void handleInputEvent(InputEvent e)
		{
			switch(e.getID())
			{
				case InputEvent.ACTION_EVENT:
					// A non-null text is a command (focus traversal or a dialogue choice); a null
					// text is a plain button press.
					string cmd = e.getText();
					if(cmd != null)
					{
						// Forward traversal cycles logout, new game, summary, then returns to
						// whichever button is visible, with logout preferred.
						if(cmd.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
						{
							if(e.getSource() == logoutButton)
							{
								gfx.requestFocus(newGameButton);
							}else if(e.getSource() == newGameButton){
								gfx.requestFocus(summaryArea);
							}else if(e.getSource() == summaryArea){
								if(logoutButton.isVisible())
								{	
									gfx.requestFocus(logoutButton);
								}else if(newGameButton.isVisible()){
									gfx.requestFocus(newGameButton);
								}
							}
						}else if(cmd.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0){
							// Backward traversal runs the reverse cycle; from the summary it
							// prefers the new-game button.
							if(e.getSource() == logoutButton)
							{
								gfx.requestFocus(summaryArea);
							}else if(e.getSource() == newGameButton){
								gfx.requestFocus(logoutButton);
							}else if(e.getSource() == summaryArea){
								if(newGameButton.isVisible())
								{
									gfx.requestFocus(newGameButton);
								}else if(logoutButton.isVisible()){
									gfx.requestFocus(logoutButton);
								}
							}
						}else if(cmd.CompareTo("SET_CRUEL") == 0){
							// The three choice commands are only logged; the verdict itself
							// appears when SET_VERDICT arrives.
							Debugger.debug("Cruel choice");
						}else if(cmd.CompareTo("SET_FAIR") == 0){
							Debugger.debug("Fair choice");
						}else if(cmd.CompareTo("SET_GENTLE") == 0){
							Debugger.debug("Gentle choice");
						}else if(cmd.CompareTo("SET_VERDICT") == 0){
							// The source is not checked, so any registered listener sending this
							// command reveals the verdict and buttons.
							dialogueWindow.showVerdict();
							showButtons();
						}
					}else{
						if(e.getSource() == logoutButton)
						{
							// The pressed button is disabled before the client handles the event,
							// and only showButtons enables it again.
							logoutButton.setEnabled(false);
							Singletons.client.handleGUIEvent(GUIEvent.Logout);
						}else if(e.getSource() == newGameButton){
							newGameButton.setEnabled(false);
							Singletons.client.handleGUIEvent(GUIEvent.DeleteHero);
						}
					}
					break;
				case InputEvent.KEY_PRESSED:
				case InputEvent.KEY_HELD_DOWN:
					// Scroll keys pressed while a button holds focus go to the summary text, so it
					// scrolls without moving focus; this happens only when its scroll bar is
					// shown.
					if(AnimObject.gfx.getFocusOwner() is ButtonAnim && ScrollBarAnim.isScrollKey(e.getKey().keyCode) && summaryArea.isScrollBarVisible())
					{
						summaryArea.handleInputEvent(e);
					}
					break;
				case InputEvent.MOUSE_RELEASED:
					// Wheel releases are forwarded the same way while a button has focus, but
					// without the scroll-bar check.
					if((e.getButton() == InputEvent.WHEEL_UP || e.getButton() == InputEvent.WHEEL_DOWN) &&
						AnimObject.gfx.getFocusOwner() is ButtonAnim)
					{
						summaryArea.handleInputEvent(e);
					}
					break;
				case InputEvent.FOCUS_LOST:
					if(AnimObject.gfx.getFocusRequester() == null)
					{
						AnimObject.gfx.cancelFocusRequest();
					}
					break;
			}

		}

		private string createStoryString()
		{
			// Both player and king must exist; otherwise null is returned and the text area
			// receives null.
			if(Singletons.player != null && Singletons.king != null)
			{
				// The first title follows the king's gender and the second the player's. They fill
				// the story string's arguments in that order, followed by the king's localized
				// name.
				string playerTitle = Singletons.king.isFemale() ? "Queen" : "King";
				string kingTitle = Singletons.player.isFemale() ? "Queen" : "King";

				return Localization.getString(StrCat.DeathScreen, Localization.KING_SCREEN_STORY, new object[] {
					playerTitle,
					kingTitle,
					Singletons.king.getLocalizedName()
					});
			}
			return null;
		}

		private string createSummaryString()
		{
			if(Singletons.player != null && Singletons.king != null)
			{
				string playerTitle = Singletons.player.isFemale() ? "Queen" : "King";

				// Gold counts the coins still held plus the GOLD_SPENT statistic, so 120 held and
				// 380 spent gives 500.
				int playerGold = Singletons.player.getCombinedGoldCoins()+Statistics.get(Statistic.GOLD_SPENT);
				int playerTurns = Statistics.get(Statistic.TURNS_PLAYED);

				// The localized summary is passed through DeathScreen.createSummaryString before
				// it is returned.
				return DeathScreen.createSummaryString(Localization.getString(StrCat.DeathScreen, Localization.KING_SCREEN_SUMMARY, new object[] {
					playerTitle + " " + Singletons.player.getName(),
					Singletons.player.getVerdictTitle(),
					Localization.getPronounString(Pronoun.He),
					playerGold,
					playerTurns,
					Localization.getPronounString(Pronoun.his)
					}));
			}
			return null;
		}
	}
}
