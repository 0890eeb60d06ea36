/*
 * Runs the screen for a turn-based card battle. It lays out the player's deck, discard pile, hand,
 * enchant row and health display, plus five enemy slots, then drives every turn from the opening
 * hand to the enemies' actions. Each card movement is one flight of the shared cardAnim; its
 * trigger carries an ack ID, and handleAnimEvent uses that ID to put the card in the right pile
 * when the flight ends. Pending work sits in queues and counters (returns, expired, exhausts,
 * discards, recalls, draws, hand choices), and proceedGame starts the next item whenever a flight
 * ends or a pile reports a new card, so cards move one after another. gameState tracks the phase:
 * the opening pick, peeks, target selection, end of turn and one state per enemy turn. waitForAnim
 * blocks input until the queues drain, and the damage rules for both sides and XML save and
 * restore also live here.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue;
using Tcg.Gfx.Anims;
using Tcg.Logic;
using UnityEngine;

namespace Tcg.Gfx.Screens
{
	/// <summary>
	/// Listens to its own child animations, their input and the four card piles. handleAnimEvent,
	/// handleInputEvent and handleTcgEvent are how those sources report back, and most paths
	/// through them end by calling proceedGame.
	/// </summary>
	public class TcgGameScreen : LayerAnim, AnimListener, InputListener, TcgListener
	{
		/// <summary>
		/// Ack IDs stored on cardAnim through setTrigger and read back with getAckID in
		/// handleAnimEvent. The ID, not the card, decides where a card lands when its flight ends.
		/// Each value must stay unique, and every new kind of flight needs both a constant here and
		/// a branch there.
		/// </summary>
		private const int CARD_DRAWN = 1;
		private const int CARD_SELECTED = 2;
		private const int CARD_RECALLED = 3;
		private const int CARD_PLAYED = 4;
		private const int ENCHANT_PLAYED = 5;
		private const int ENCHANT_EXPIRED = 6;
		private const int ENCHANT_RETURNED = 7;

		/// <summary>
		/// Centre-relative positions of the three face-up slots, left to right. drawInnateCard and
		/// peekCard index this table with 3 minus their pending count, so pending counts of 3, 2
		/// and 1 aim at slots 0, 1 and 2.
		/// </summary>
		private int[,] SELECT_COORDS = {{-300, 200}, {0, 200}, {300, 200}};

		private IconAnim menuIcon;
		private TextAnim infoText;
		private ButtonAnim doneButton;

		/// <summary>
		/// Flame animation played when a draw finds both the deck and the discard pile empty.
		/// cardBurnBlender fades it and cardBurnIndexer steps its frames, and the end of the
		/// blender resumes proceedGame.
		/// </summary>
		private MutableAnim cardBurnAnim;
		private Mutator cardBurnBlender;
		private Mutator cardBurnIndexer;

		private HealthAnim healthAnim;
		private ButtonAnim endTurnButton;

		/// <summary>
		/// Marker placed over the enemy whose turn is running. npcBlender fades it, and
		/// handleAnimEvent treats the end of that fade as the signal to move on to the next step of
		/// the enemy phase.
		/// </summary>
		private ImageAnim npcIndicator;
		private Mutator npcBlender;
		/// <summary>
		/// Five fixed enemy slots, where the array index is the on-screen slot and 2 is the middle.
		/// Empty slots keep their NPCAnim but hold a null NPC, so living enemies are found with
		/// isAlive rather than by counting.
		/// </summary>
		private NPCAnim[] npcAnims;
		private ImageAnim attackCursor;

		private HandAnim handAnim;
		private BuffsAnim buffsAnim;

		private ImageAnim selectableGlow;
		/// <summary>
		/// Three face-up cards used for the opening pick and for peeks. A slot is empty when
		/// getCard returns null, and the code picks slots by visibility or by whether they hold a
		/// card.
		/// </summary>
		private CardAnim[] selectableCards;
		/// <summary>
		/// The one card in flight. Every draw, discard, recall, enchant, return and peek move
		/// reuses it, and handleAnimEvent hides it to free it again. drawCard does nothing while it
		/// is visible.
		/// </summary>
		private CardAnim cardAnim;

		private Card currentCard;
		/// <summary>
		/// Pool of floating combat texts. showStatusAnim takes the first hidden one, so at most 32
		/// can be on screen at once and any further text is dropped.
		/// </summary>
		private StatusAnim[] statusAnims;

		private TcgGameType gameType;
		private TcgGameState gameState;
		private int turnsPlayed;
		private int damageTaken;

		/// <summary>
		/// Work queues that proceedGame drains from the front, one card per step. The add methods
		/// skip duplicates, so a card queued twice in one pass moves only once.
		/// </summary>
		private System.Collections.Generic.List<Card> expired = new System.Collections.Generic.List<Card>();
		private System.Collections.Generic.List<Card> returns = new System.Collections.Generic.List<Card>();
		private System.Collections.Generic.List<Card> exhausts = new System.Collections.Generic.List<Card>();
		private System.Collections.Generic.List<Card> discards = new System.Collections.Generic.List<Card>();
		/// <summary>
		/// Pending hand choices such as copy, upgrade, discard and exhaust. Unlike the card queues
		/// this list keeps duplicates, because one effect with value X queues X separate choices.
		/// </summary>
		private System.Collections.Generic.List<TcgAction> actions = new System.Collections.Generic.List<TcgAction>();

		/// <summary>
		/// Numbers of cards still to reveal, to draw, and to pull back from the discard pile. Each
		/// step decrements its own counter, and the next step is started from an animation or pile
		/// event.
		/// </summary>
		private int peeksRemaining;
		private int drawsRemaining;
		private int recallsRemaining;

		/// <summary>
		/// Slot index of the enemy under the attack cursor, or -1 when none has been chosen. It is
		/// kept between cards, so the cursor reopens on the same enemy while that enemy lives.
		/// </summary>
		private int currentTarget;
		/// <summary>
		/// Card waiting for a target. It is set when a targeted card is played with more than one
		/// living enemy, played on the confirming input, and cleared by hideAttackCursor.
		/// </summary>
		private Card attackCard;
		/// <summary>
		/// Hand choice currently waiting for the player. While it is not Undefined, playCard treats
		/// a clicked card as the answer and proceedGame does nothing.
		/// </summary>
		private TcgAction currentAction;
		/// <summary>
		/// Set by a TakeAnotherTurn card. proceedGame starts a fresh player turn once nothing else
		/// is pending, without going through the end-turn button.
		/// </summary>
		private bool takeAnotherTurn;

		/// <summary>
		/// Per-turn play counts, reset in startTurn. They are passed to the buff handlers for
		/// energy restoring, and attacksPlayed also sets how many times ExtraAttacks repeats.
		/// </summary>
		private int cardsPlayed;
		private int attacksPlayed;
		private int defensesPlayed;
		private int enchantsPlayed;
		private int spellsPlayed;

		/// <summary>
		/// True while a discard of more than one card is under way. While it is set, waitForAnim
		/// reports busy and canUpdateHandAnim reports false; it is lowered by the CARD_PLAYED step
		/// that finds the discard queue empty.
		/// </summary>
		private bool multipleDiscard;
		/// <summary>
		/// Clock time at which the game was won or lost, or 0 when no end is pending. update fires
		/// TcgGameEnded once 3000 has passed on the Sequencer clock.
		/// </summary>
		private long gameEndTime;
		/// <summary>
		/// Limits the Double intent to one repeat. The first finishNPCTurn sets it and reruns the
		/// enemy turn; the second clears it.
		/// </summary>
		private bool doubleAttack;
		
		/// <summary>
		/// Builds every child once and keeps the screen hidden until setGameType followed by
		/// setVisible(true), or fromXMLNode, starts a game. Input, anim and pile listeners are
		/// attached here, so every later event reaches this instance.
		/// </summary>
		public TcgGameScreen () : base("TcgGameScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			setVisible(false);
			
			menuIcon = new IconAnim("MenuIcon", "rogue/images/interface/menuIcon", 10, 8, AnimObject.Align.TopRight);
			menuIcon.setEnabled(true);
			menuIcon.addInputListener(this);
			addChild(menuIcon);
			
			infoText = new TextAnim("InfoText", 0, 450, null, FontDefines.DEFAULT_FONT, 30, AnimObject.Align.Center);
			infoText.setVisible(false);
			addChild(infoText);

			// With Chinese localization a separate button image is used; the end-turn button makes
			// the same choice.
			string doneButtonPath = Localization.isChinese() ? "tcg/images/interface/doneButtonChinese" : "tcg/images/interface/doneButton";

			doneButton = new ButtonAnim("DoneButton", doneButtonPath, 438, 2, 0, AnimObject.Align.Center);
			doneButton.addInputListener(this);
			doneButton.setVisible(false);
			infoText.addChild(doneButton);
			
			// Key hint images are added only on non-mobile builds.
			if (!Singletons.MOBILE)
			{
				ImageAnim doneInfo = new ImageAnim("DoneInfo", "tcg/images/interface/doneInfo", 0, -11, AnimObject.Align.Top);
				doneButton.addChild(doneInfo);
			}

			cardBurnAnim = new MutableAnim("UnlockAnim", "tcg/images/interface/cardBurnAnim", -12, -18, 5, 3, AnimObject.Align.BottomLeft);
			cardBurnAnim.addAnimListener(this);
			cardBurnAnim.setVisible(false);
			addChild(cardBurnAnim);
			
			// Three steps of 100, 300 and 100 take the burn's value from 0 to 1, hold it at 1, and
			// bring it back to 0. This pairs with the setOpacity(0f) that drawCard applies before
			// each start.
			cardBurnBlender = new Mutator(cardBurnAnim);
			cardBurnBlender.addMutation(new Mutation(100, 0f, 1f));
			cardBurnBlender.addMutation(new Mutation(300, 1f, 1f));
			cardBurnBlender.addMutation(new Mutation(100, 1f, 0f));

			cardBurnIndexer = new Mutator(cardBurnAnim);

			// Fifteen steps of 33 each set image indexes 0 to 14, one for each cell of the 5 by 3
			// sheet given to cardBurnAnim.
			for (int i = 0 ; i < 15 ; i++)
			{
				cardBurnIndexer.addMutation(new Mutation(33, i));
			}

			healthAnim = new HealthAnim();
			healthAnim.setFocusable(true);
			healthAnim.addInputListener(this);
			addChild(healthAnim);

			string endTurnButtonPath = Localization.isChinese() ? "tcg/images/interface/endTurnButtonChinese" : "tcg/images/interface/endTurnButton";

			endTurnButton = new ButtonAnim("EndTurnButton", endTurnButtonPath, 7, 340, 0, AnimObject.Align.BottomRight);
			endTurnButton.addInputListener(this);
			addChild(endTurnButton);
			
			if (!Singletons.MOBILE)
			{
				ImageAnim endTurnInfo = new ImageAnim("EndTurnInfo", "tcg/images/interface/endTurnInfo", 9, -11, AnimObject.Align.TopRight);
				endTurnButton.addChild(endTurnInfo);
			}
			
			npcIndicator = new ImageAnim("NPCIndicator", "tcg/images/npcs/npcIndicator", 0, 0, AnimObject.Align.Center);
			npcIndicator.addAnimListener(this);
			npcIndicator.setVisible(false);
			addChild(npcIndicator);
			
			// A single 1200 step from 1 to 0. handleAnimEvent uses the end of this step to move
			// the enemy phase along.
			npcBlender = new Mutator(npcIndicator);
			npcBlender.addMutation(new Mutation(1200, 1f, 0f));

			npcAnims = new NPCAnim[5];

			// Each slot listens for input (targeting clicks and hover) and for anim events, and
			// stays hidden until an NPC is set.
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				npcAnims[i] = new NPCAnim("NPCAnim" + i, i, AnimObject.Align.Center);
				npcAnims[i].addInputListener(this);
				npcAnims[i].addAnimListener(this);
				npcAnims[i].setVisible(false);
				addChild(npcAnims[i]);
			}
			
			attackCursor = new ImageAnim("AttackCursor", "tcg/images/interface/attackCursor", 0, 0, AnimObject.Align.Center);
			attackCursor.setVisible(false);
			addChild(attackCursor);

			// Turns the cursor through a full circle over 20000, started with the same -1 argument
			// as the glow pulse below.
			Mutator attackCursorSwirler = new Mutator(attackCursor);
			attackCursorSwirler.addMutation(new Mutation(20000, 0, 360));
			attackCursorSwirler.start(-1);

			// The four shared piles are created here and stored in TcgPlayer statics, replacing
			// any earlier ones. Every pile reports to this screen, and handleTcgEvent reacts to
			// cards added to the dump, the hand and the buffs.
			TcgPlayer.deck = new Deck(DeckType.Draw, null);
			TcgPlayer.deck.addTcgListener(this);
			addChild(new DeckAnim(TcgPlayer.deck, 10, 10, AnimObject.Align.BottomLeft));
			
			TcgPlayer.dump = new Deck(DeckType.Discard, null);
			TcgPlayer.dump.addTcgListener(this);
			addChild(new DeckAnim(TcgPlayer.dump, 10, 10, AnimObject.Align.BottomRight));

			TcgPlayer.hand = new Hand();
			TcgPlayer.hand.addTcgListener(this);
			addChild(handAnim = new HandAnim(TcgPlayer.hand, 0, 220, AnimObject.Align.Bottom));
			
			TcgPlayer.buffs = new Buffs();
			TcgPlayer.buffs.addTcgListener(this);
			addChild(buffsAnim = new BuffsAnim(TcgPlayer.buffs, 80, 110, AnimObject.Align.TopLeft));
			
			selectableGlow = new ImageAnim("CardGlow", "tcg/images/interface/cardGlow", 0, 0, AnimObject.Align.Center);
			selectableGlow.setVisible(false);
			addChild(selectableGlow);
			
			// The glow pulses between 0.3 and 1 over two steps of 400, and the FOCUS_GAINED
			// handler moves it to whichever CardAnim gains focus.
			Mutator selectableGlower = new Mutator(selectableGlow);
			selectableGlower.addMutation(new Mutation(400, 0.3f, 1f));
			selectableGlower.addMutation(new Mutation(400, 1f, 0.3f));
			selectableGlower.start(-1);
			
			selectableCards = new CardAnim[3];

			for (int i = 0 ; i < selectableCards.Length ; i++)
			{
				selectableCards[i] = new CardAnim("SelectableCard" + i, SELECT_COORDS[i, 0], SELECT_COORDS[i, 1], AnimObject.Align.Center);
				selectableCards[i].addInputListener(this);
				selectableCards[i].setFocusable(true);
				selectableCards[i].setVisible(false);
				// Selectable cards sit at z 0.9 and cardAnim at 1, so a card in flight is drawn
				// over the face-up slots.
				selectableCards[i].setZOffset(0.9f);
				addChild(selectableCards[i]);
			}

			cardAnim = new CardAnim("CardAnim", 0, 0, AnimObject.Align.Center);
			cardAnim.addAnimListener(this);
			cardAnim.setVisible(false);
			cardAnim.setZOffset(1f);
			addChild(cardAnim);
			
			// Point layer at z 1 that holds the combat texts. showStatusAnim subtracts half the
			// screen size from screen positions so that its coordinates fit this centre-aligned
			// layer.
			LayerAnim combatTextLayer = new LayerAnim("CombatTextLayer", 0, 0, LayerType.Point, AnimObject.Align.Center);
			combatTextLayer.setZOffset(1f);
			addChild(combatTextLayer);

			statusAnims = new StatusAnim[32];

			for (int i = 0 ; i < statusAnims.Length ; i++)
			{
				statusAnims[i] = new StatusAnim("StatusAnim" + i, FontDefines.DEFAULT_FONT, 24);
				statusAnims[i].setVisible(false);
				combatTextLayer.addChild(statusAnims[i]);
			}

			// Published last, after every child and pile exists.
			TcgPlayer.screen = this;
		}
		
		/// <summary>
		/// Saves the game type, the turn and damage totals, and the living enemies; the piles are
		/// not written here. Example: enemies alive in slots 1 and 3 give npc0="1" and npc1="3",
		/// with their NPC trees appended as children in that order.
		/// </summary>
		public XMLTree toXMLTree ()
		{
			XMLTree tree = new XMLTree("<tcgscreen/>\n");
			
			XMLNode root = tree.getRoot();
			root.addAttribute("gametype", ((int) gameType).ToString());
			root.addAttribute("turnsplayed", turnsPlayed.ToString());
			root.addAttribute("damagetaken", damageTaken.ToString());
			
			int count = 0;
			
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				if (npcAnims[i].isAlive())
				{
					root.addAttribute("npc" + (count++), i.ToString());
					// Children are added in the same order as the npcN attributes, which lets
					// fromXMLNode pair attribute npc i with child i.
					root.addChild(new XMLNode(npcAnims[i].getNPC().toXMLTree().getRoot()));
				}
			}
			
			return tree;
		}

		/// <summary>
		/// Restores a state written by toXMLTree and resumes at the start of a player turn. With a
		/// null node only the slots are cleared and visibility is left unchanged. Missing
		/// attributes keep the values already held.
		/// </summary>
		public void fromXMLNode (XMLNode node)
		{
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				npcAnims[i].setNPC(null);
			}
			
			if (node != null)
			{
				if (node.getAttribute("gametype") != null)
				{
					gameType = (TcgGameType) node.getIntAttribute("gametype");
				}
				
				if (node.getAttribute("turnsplayed") != null)
				{
					turnsPlayed = node.getIntAttribute("turnsplayed");
				}
				
				if (node.getAttribute("damagetaken") != null)
				{
					damageTaken = node.getIntAttribute("damagetaken");
				}
				
				for (int i = 0 ; i < npcAnims.Length ; i++)
				{
					string attribute = "npc" + i;
					
					if (node.getAttribute(attribute) != null)
					{
						int index = node.getIntAttribute(attribute);
						// Child i belongs to attribute npc i, while the attribute's value is the
						// slot to fill.
						npcAnims[index].setNPC(new Tcg.Logic.NPC(node.getChild(i)));
					}
				}
				
				// Setting StartTurn makes setVisible(true) call startTurn instead of dealing the
				// opening three cards.
				gameState = TcgGameState.StartTurn;
				setVisible(true);
			}
		}

		/// <summary>
		/// Hand cards may be played only during PlayCards, and only while no flight, discard run or
		/// queued step is pending.
		/// </summary>
		public bool canPlayHandCards ()
		{
			return gameState == TcgGameState.PlayCards  &&  !waitForAnim();
		}
		
		/// <summary>
		/// False while a multi-card discard is running. The CARD_EXHAUSTED handler clears the flag
		/// briefly so the hand can refresh anyway.
		/// </summary>
		public bool canUpdateHandAnim ()
		{
			return !multipleDiscard;
		}
		
		/// <summary>
		/// healthAnim is the keyboard anchor. It holds focus during play, and the arrow, Tab and
		/// Enter handlers act on the hand, the buffs and the cursor only when the event comes from
		/// it.
		/// </summary>
		public AnimObject getFocusTarget ()
		{
			return healthAnim;
		}
		
		public TcgGameType getGameType ()
		{
			return gameType;
		}

		public TcgGameState getGameState ()
		{
			return gameState;
		}

		public Card getCurrentCard ()
		{
			return currentCard;
		}
		
		public int getTurnsPlayed ()
		{
			return turnsPlayed;
		}
		
		public int getDamageTaken ()
		{
			return damageTaken;
		}
		
		public HealthAnim getHealthAnim ()
		{
			return healthAnim;
		}
		
		public HandAnim getHandAnim ()
		{
			return handAnim;
		}
		
		public BuffsAnim getBuffsAnim ()
		{
			return buffsAnim;
		}
		
		/// <summary>
		/// Only positive amounts are added, so healing or a zero never lowers the total. A win
		/// resets it to 0.
		/// </summary>
		public void adjustDamageTaken (int value)
		{
			if (value > 0)
			{
				damageTaken += value;
			}
		}
		
		/// <summary>
		/// Showing the screen takes focus, starts the music and background, and starts whatever
		/// phase the state asks for. Initialize deals the opening three cards; StartTurn, which
		/// fromXMLNode sets, begins a turn. Hiding the screen only stops the music.
		/// </summary>
		public override void setVisible (bool visible)
		{
			base.setVisible(visible);
			
			if (visible)
			{
				gfx.requestFocus(healthAnim);

				SoundDefines.playMusic(Music.AxOutcast);
				Singletons.client.setBackground(Background.TcgGameScreen);

				if (gameState == TcgGameState.Initialize)
				{
					drawCards(3);
				}
				else if (gameState == TcgGameState.StartTurn)
				{
					startTurn();
				}
			}
			else
			{
				SoundDefines.stopMusic();
			}
		}

		/// <summary>
		/// Resets the turn state for a new game and fills the enemy slots for the chosen type. The
		/// state is left at Initialize, so the next setVisible(true) deals the opening pick.
		/// </summary>
		public void setGameType (TcgGameType gameType)
		{
			this.gameType = gameType;
			
			gameState = TcgGameState.Initialize;
			
			peeksRemaining = 0;
			drawsRemaining = 0;
			recallsRemaining = 0;
			// -1 lets showAttackCursor choose its default slot the first time.
			currentTarget = -1;
			attackCard = null;
			currentAction = TcgAction.Undefined;
			
			turnsPlayed = 0;
			damageTaken = 0;

			expired.Clear();
			returns.Clear();
			exhausts.Clear();
			discards.Clear();
			actions.Clear();
			
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				npcAnims[i].setNPC(null);
			}
			
			System.Collections.Generic.List<NPC> npcs = null;
			
			switch (gameType)
			{
			case TcgGameType.Tutorial:
				npcs = TcgData.getTutorialNPCs();
				break;
			case TcgGameType.Casual:
				npcs = TcgData.getCasualNPCs(Singletons.getTragedyLevel());
				break;
			case TcgGameType.Normal:
				npcs = TcgData.getNormalNPCs(Singletons.getTragedyLevel());
				break;
			case TcgGameType.Heroic:
				npcs = TcgData.getHeroicNPCs(Singletons.getTragedyLevel());
				break;
			case TcgGameType.Mythic:
				npcs = TcgData.getMythicNPCs(Singletons.getTragedyLevel());
				break;
			}

			if (npcs != null)
			{
				// Enemies are placed symmetrically around the middle slot. One enemy goes to slot
				// 2; two go to slots 1 and 3; three go to slots 1 to 3; four fill every slot
				// except 2; five fill all. Any other count, or a null list from an unlisted game
				// type, leaves every slot empty.
				switch (npcs.Count)
				{
					case 1:
						npcAnims[2].setNPC(npcs[0]);
						break;
					case 2:
						npcAnims[1].setNPC(npcs[0]);
						npcAnims[3].setNPC(npcs[1]);
						break;
					case 3:
						npcAnims[1].setNPC(npcs[0]);
						npcAnims[2].setNPC(npcs[1]);
						npcAnims[3].setNPC(npcs[2]);
						break;
					case 4:
						npcAnims[0].setNPC(npcs[0]);
						npcAnims[1].setNPC(npcs[1]);
						npcAnims[3].setNPC(npcs[2]);
						npcAnims[4].setNPC(npcs[3]);
						break;
					case 5:
						npcAnims[0].setNPC(npcs[0]);
						npcAnims[1].setNPC(npcs[1]);
						npcAnims[2].setNPC(npcs[2]);
						npcAnims[3].setNPC(npcs[3]);
						npcAnims[4].setNPC(npcs[4]);
						break;
				}
			}
		}
		
		/// <summary>
		/// Builds the floating text for a status change. It returns null for Undefined, for a zero
		/// change, or for an effect with no case here.
		/// </summary>
		private string getStatusText (StatusEffect effect, int change)
		{
			if (effect != StatusEffect.Undefined  &&  change != 0)
			{
				// Positive changes get an explicit plus sign: 3 becomes "+3", while -2 stays "-2".
				string changeStr = change >= 0 ? "+" + change : change.ToString();
				
				switch (effect)
				{
				case StatusEffect.Agony:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Agony", changeStr);
				case StatusEffect.Burn:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Burn", changeStr);
				case StatusEffect.Wound:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Wound", changeStr);
				case StatusEffect.Charm:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Charm", changeStr);
				case StatusEffect.Daze:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Daze", changeStr);
				case StatusEffect.Morph:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Morph", changeStr);
				case StatusEffect.Decoy:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Decoy", changeStr);
				case StatusEffect.Evasion:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Evasion", changeStr);
				case StatusEffect.Hidden:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Hidden", changeStr);
				case StatusEffect.Resist:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Resist", changeStr);
				case StatusEffect.Spikes:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Spikes", changeStr);
				case StatusEffect.Focus:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Focus", changeStr);
				case StatusEffect.Strength:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Strength", changeStr);
				case StatusEffect.PowerUp:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Power Up", changeStr);
				case StatusEffect.SoulGem:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Soul Gem", changeStr);
				case StatusEffect.Armour:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Armour", changeStr);
				case StatusEffect.Health:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Health", changeStr);
				case StatusEffect.Energy:
					return Localization.getString(StrCat.TcgStatusEffects, "%s Energy", changeStr);
				}
			}

			return null;
		}

		/// <summary>
		/// Colour for the same text. Agony and burn have their own colours, most other effects are
		/// white, and health is green for gains and red for losses.
		/// </summary>
		private Color32 getStatusColor (StatusEffect effect, int change)
		{
			if (effect != StatusEffect.Undefined  &&  change != 0)
			{
				switch (effect)
				{
				case StatusEffect.Agony:
					return ColorDefines.PURPLE;
				case StatusEffect.Burn:
					return ColorDefines.ORANGE;
				case StatusEffect.Wound:
					return ColorDefines.WHITE;
				case StatusEffect.Charm:
					return ColorDefines.WHITE;
				case StatusEffect.Daze:
					return ColorDefines.WHITE;
				case StatusEffect.Morph:
					return ColorDefines.WHITE;
				case StatusEffect.Decoy:
					return ColorDefines.WHITE;
				case StatusEffect.Evasion:
					return ColorDefines.WHITE;
				case StatusEffect.Hidden:
					return ColorDefines.WHITE;
				case StatusEffect.Resist:
					return ColorDefines.WHITE;
				case StatusEffect.Spikes:
					return ColorDefines.WHITE;
				case StatusEffect.Focus:
					return ColorDefines.WHITE;
				case StatusEffect.Strength:
					return ColorDefines.WHITE;
				case StatusEffect.PowerUp:
					return ColorDefines.WHITE;
				case StatusEffect.SoulGem:
					return ColorDefines.WHITE;
				case StatusEffect.Armour:
					return ColorDefines.SILVER;
				case StatusEffect.Health:
					return change >= 0 ? ColorDefines.GREEN : ColorDefines.RED;
				case StatusEffect.Energy:
					return ColorDefines.BLUE;
				}
			}

			return ColorDefines.WHITE;
		}
		
		/// <summary>
		/// Shows a status change on the player. Health text sits at the health bar and other
		/// effects sit 24 higher, because y grows downward here. The matching sound is played for
		/// the same change.
		/// </summary>
		public void showStatusAnim (StatusEffect effect, int change, int time = 1000)
		{
			if (effect != StatusEffect.Undefined  &&  change != 0)
			{
				int y = effect == StatusEffect.Health ? 0 : 24;
				
				showStatusAnim(getStatusText(effect, change), getStatusColor(effect, change),
					-screenWidth / 2 + healthAnim.getScreenX() + 207,
					-screenHeight / 2 + healthAnim.getScreenY() + 19 - y, time);

				playStatusSound(effect, change);
			}
		}
		
		/// <summary>
		/// Shows a status change over the slot holding npc. If npc is in no slot, nothing is shown.
		/// </summary>
		public void showStatusAnim (NPC npc, StatusEffect effect, int change, int time = 1000)
		{
			int y = effect == StatusEffect.Health ? 0 : 24;

			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				if (npcAnims[i].getNPC() == npc)
				{
					showStatusAnim(getStatusText(effect, change), getStatusColor(effect, change),
						-screenWidth / 2 + npcAnims[i].getScreenX() + 102,
						-screenHeight / 2 + npcAnims[i].getScreenY() + 128 - 140 - y, time);

					// When the Morph removal equals the enemy's current Morph count, the polymorph
					// particle plays instead of the usual status sound.
					if (effect == StatusEffect.Morph  &&  change < 0  &&  npc.getEffectCount(StatusEffect.Morph) == -change)
					{
						TcgParticles.showCardEffect(CardID.ScrollOfPolymorph, npcAnims[i]);
					}
					else
					{
						playStatusSound(effect, change);
					}
					
					// Every health loss also shows a blood spatter on that slot.
					if (effect == StatusEffect.Health  &&  change < 0)
					{
						TcgParticles.showBloodSpatter(npcAnims[i]);
					}
					
					break;
				}
			}
		}
		
		/// <summary>
		/// Takes the first hidden text in the pool. When all 32 are visible, the text is dropped.
		/// </summary>
		private void showStatusAnim (string text, Color32 color, int x, int y, int time)
		{
			for (int i = 0 ; i < statusAnims.Length ; i++)
			{
				if (!statusAnims[i].isVisible())
				{
					statusAnims[i].show(text, color, x, y, time);
					break;
				}
			}
		}
		
		/// <summary>
		/// Only losses make a sound, and only for health, evasion and burn.
		/// </summary>
		private void playStatusSound (StatusEffect effect, int change)
		{
			if (change < 0)
			{
				if (effect == StatusEffect.Health)
				{
					SoundDefines.playSound(Sound.LoseHealth);
				}
				else if (effect == StatusEffect.Evasion)
				{
					SoundDefines.playSound(Sound.MeleeParry);
				}
				else if (effect == StatusEffect.Burn)
				{
					SoundDefines.playSound(Sound.OnFire, Singletons.player);
				}
			}
		}
		
		/// <summary>
		/// The four add methods keep each card queue free of duplicates, and proceedGame takes
		/// cards from the front.
		/// </summary>
		public void addCardToExpired (Card card)
		{
			if (!expired.Contains(card))
			{
				expired.Add(card);
			}
		}
		
		public void addCardToReturns (Card card)
		{
			if (!returns.Contains(card))
			{
				returns.Add(card);
			}
		}
		
		public void addCardToDiscards (Card card)
		{
			if (!discards.Contains(card))
			{
				discards.Add(card);
			}
		}
		
		public void addCardToExhausts (Card card)
		{
			if (!exhausts.Contains(card))
			{
				exhausts.Add(card);
			}
		}
		
		/// <summary>
		/// Queues one copy of the action per entry, so DiscardX with value 2 asks the player twice.
		/// A count of 0 or less queues nothing.
		/// </summary>
		public void addEntryToActions (TcgAction action, int entries = 1)
		{
			for (int i = 0 ; i < entries ; i++)
			{
				actions.Add(action);
			}
		}
		
		/// <summary>
		/// Counts living enemies. playCard uses a count above 1 to decide whether a targeted card
		/// needs the cursor.
		/// </summary>
		private int getTargetCount ()
		{
			int count = 0;
			
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				if (npcAnims[i].isAlive())
				{
					count++;
				}
			}
			
			return count;
		}
		
		/// <summary>
		/// Finds the living enemy with the least health, used by the untargeted start- and
		/// end-of-turn damage. On a tie the earlier slot wins, and with no living enemy it returns
		/// null.
		/// </summary>
		private NPC getLowestHealthTarget ()
		{
			NPC target = null;
			
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				if (npcAnims[i].isAlive())
				{
					if (target == null)
					{
						target = npcAnims[i].getNPC();
					}
					else if (npcAnims[i].getNPC().getHealth() < target.getHealth())
					{
						target = npcAnims[i].getNPC();
					}
				}
			}
			
			return target;
		}
		
		/// <summary>
		/// Flies one face-up card out of its slot during the opening pick. In Move1stCard it goes
		/// to the deck corner at half size; later cards go to the hand position at full size. Index
		/// -1 takes the leftmost slot that still holds a card and does nothing if none do. The
		/// CARD_SELECTED ack places the card.
		/// </summary>
		private void showSelection (int index)
		{
			if (index == -1)
			{
				index = selectableCards[0].getCard() != null ? 0 : (selectableCards[1].getCard() != null ? 1 : (selectableCards[2].getCard() != null ? 2 : -1));
				
				if (index == -1)
				{
					return;
				}
			}

			countSelectableCards();
			
			// Move1stCard moves the card the player picked, which the ack puts into the deck. The
			// other two cards follow to the hand.
			if (gameState == TcgGameState.Move1stCard)
			{
				SoundDefines.playSound(Sound.Discard);
				
				int fromX = selectableCards[index].getX();
				int fromY = selectableCards[index].getY();
				int toX = -screenWidth / 2 + 80;
				int toY = screenHeight / 2 - 130;
				
				cardAnim.setCard(selectableCards[index].getCard());
				selectableCards[index].setCard(null);
				selectableCards[index].setVisible(false);
				
				cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_SELECTED);
				cardAnim.scale(300, 1f, 0.5f);
				cardAnim.move(300, fromX, fromY, toX, toY);
				cardAnim.spin(300, 0, 360);
				cardAnim.setOpacity(1f);
				cardAnim.setVisible(true);
			}
			else
			{
				SoundDefines.playSound(Sound.MoveCard);
				
				int fromX = selectableCards[index].getX();
				int fromY = selectableCards[index].getY();
				int toX = 0;
				int toY = screenHeight / 2 - 220;
				
				cardAnim.setCard(selectableCards[index].getCard());
				selectableCards[index].setCard(null);
				selectableCards[index].setVisible(false);
				
				cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_SELECTED);
				cardAnim.scale(300, 1f, 1f);
				cardAnim.move(300, fromX, fromY, toX, toY);
				cardAnim.setOpacity(1f);
				cardAnim.setVisible(true);
			}
		}
		
		private int countSelectableCards ()
		{
			int count = 0;
			
			for (int i = 0 ; i < selectableCards.Length ; i++)
			{
				if (selectableCards[i].getCard() != null)
				{
					count++;
				}
			}
			
			return count;
		}
		
		/// <summary>
		/// Adds to the pending draw count and starts the first draw; later draws are chained from
		/// pile events. In Initialize the draws come from the innate pool into the face-up slots
		/// rather than the hand.
		/// </summary>
		private void drawCards (int cards)
		{
			if (cards > 0)
			{
				drawsRemaining += cards;
				
				if (gameState == TcgGameState.Initialize)
				{
					drawInnateCard();
				}
				else
				{
					drawCard();
				}
			}
		}
		
		/// <summary>
		/// Draws one pending card, falling back from the deck to recalling the whole discard pile,
		/// and then to a 3 health penalty with the burn animation. Nothing happens while another
		/// card is in flight. The next step comes from the pile event or from the end of the burn
		/// blender.
		/// </summary>
		private void drawCard ()
		{
			if (!cardAnim.isVisible())
			{
				if (TcgPlayer.deck.getCardCount() > 0)
				{
					SoundDefines.playSound(Sound.DealCard);
					
					int fromX = -screenWidth / 2 + 80;
					int fromY = screenHeight / 2 - 130;
					int toX = 0;
					int toY = screenHeight / 2 - 220;
					
					Card card = TcgPlayer.deck.drawCard();
					cardAnim.setCard(card, true);

					cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_DRAWN);
	
					// With a full hand the card spins across to the discard corner (x mirrored)
					// instead of going to the hand, and the CARD_DRAWN ack puts it in the dump.
					if (TcgPlayer.hand.isFull())
					{
						cardAnim.scale(600, 0.5f, 0.5f);
						cardAnim.move(600, fromX, fromY, -fromX, fromY);
						cardAnim.spin(600, 0, 720);
					}
					else
					{
						cardAnim.scale(300, 0.5f, 1f);
						cardAnim.move(300, fromX, fromY, toX, toY);
						cardAnim.spin(300, 0, 360);
					}

					cardAnim.setOpacity(1f);
					cardAnim.setVisible(true);
					
					drawsRemaining--;
				}
				else if (TcgPlayer.dump.getCardCount() > 0)
				{
					// Empty deck: the discard pile is recalled first. After the last recall, the
					// CARD_RECALLED ack resumes drawing; drawsRemaining is not spent in this
					// branch.
					recallCards(TcgPlayer.dump.getCardCount());
				}
				else
				{
					SoundDefines.playSound(Sound.ManaBurn);

					// Both piles are empty, so each pending draw costs 3 health instead of giving
					// a card.
					TcgPlayer.adjustHealth(-3);
					
					drawsRemaining--;
					
					// The burn restarts from transparent at frame 0, so the blender and indexer
					// run from the beginning each time.
					cardBurnAnim.setOpacity(0f);
					cardBurnAnim.setImageIndex(0, 0, 0);
					cardBurnAnim.setVisible(true);
					cardBurnBlender.start();
					cardBurnIndexer.start();
				}
			}
		}
		
		/// <summary>
		/// Opening draw into a face-up slot. The flight aims at 3 minus the pending count: with 3
		/// pending it aims at slot 0, then at 1, then at 2. An empty deck cancels the rest of the
		/// opening draws.
		/// </summary>
		private void drawInnateCard ()
		{
			if (TcgPlayer.deck.getCardCount() > 0)
			{
				int index = 3 - drawsRemaining;
				
				SoundDefines.playSound(Sound.DealCard);
				
				int fromX = -screenWidth / 2 + 80;
				int fromY = screenHeight / 2 - 130;
				int toX = SELECT_COORDS[index, 0];
				int toY = SELECT_COORDS[index, 1];
				
				// Unlike drawCard, this takes the card from drawInnateCard and makes no hand-full
				// check, because the card lands in a face-up slot.
				Card card = TcgPlayer.deck.drawInnateCard();
				cardAnim.setCard(card, true);
				
				cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_DRAWN);
				cardAnim.scale(300, 0.5f, 1f);
				cardAnim.move(300, fromX, fromY, toX, toY);
				cardAnim.spin(300, 0, 360);
				cardAnim.setOpacity(1f);
				cardAnim.setVisible(true);
				
				drawsRemaining--;
			}
			else
			{
				drawsRemaining = 0;
			}
		}
		
		/// <summary>
		/// Reveals one pending peek card into a face-up slot, aiming its flight with the same
		/// 3-minus-count rule, and hides the hand while the slots are in use. With the deck empty
		/// it either opens the discard choice for cards already shown or, if none were shown, goes
		/// straight back to play.
		/// </summary>
		private void peekCard ()
		{
			if (TcgPlayer.deck.getCardCount() > 0)
			{
				int index = 3 - peeksRemaining;

				handAnim.setVisible(false);

				SoundDefines.playSound(Sound.DealCard);
				
				int fromX = -screenWidth / 2 + 80;
				int fromY = screenHeight / 2 - 130;
				int toX = SELECT_COORDS[index, 0];
				int toY = SELECT_COORDS[index, 1];
				
				// The card leaves the deck now; the peek flow later sends it to the dump or back
				// on top of the deck.
				Card card = TcgPlayer.deck.drawCard();
				cardAnim.setCard(card, true);
				
				cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_DRAWN);
				cardAnim.scale(300, 0.5f, 1f);
				cardAnim.move(300, fromX, fromY, toX, toY);
				cardAnim.spin(300, 0, 360);
				cardAnim.setOpacity(1f);
				cardAnim.setVisible(true);
				
				peeksRemaining--;
			}
			else if (selectableCards[0].isVisible())
			{
				// The deck ran out during the peek, so the player finishes with the cards already
				// shown.
				peeksRemaining = 0;
				gameState = TcgGameState.SelectPeek;
				
				gfx.requestFocus(selectableCards[selectableCards[1].isVisible() ? 1 : 0]);

				infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Discard any cards that you don't want to return to the deck."));
				infoText.setPosition(0, 450);
				infoText.setVisible(true);
				doneButton.setVisible(true);
			}
			else
			{
				peeksRemaining = 0;
				gameState = TcgGameState.PlayCards;
				proceedGame();
			}
		}

		/// <summary>
		/// Flies the chosen peek card to the discard corner and moves focus and glow to a remaining
		/// neighbour, preferring the middle slot. With no card left, focus goes back to healthAnim
		/// and the glow is hidden. A negative index does nothing.
		/// </summary>
		private void discardPeek (int index)
		{
			if (index >= 0)
			{
				// DiscardPeek keeps input and proceedGame waiting until the CARD_SELECTED ack
				// switches back to SelectPeek.
				gameState = TcgGameState.DiscardPeek;
				
				SoundDefines.playSound(Sound.Discard);
				
				int fromX = selectableCards[index].getX();
				int fromY = selectableCards[index].getY();
				int toX = screenWidth / 2 - 80;
				int toY = screenHeight / 2 - 130;
				
				cardAnim.setCard(selectableCards[index].getCard());
				selectableCards[index].setCard(null);
				selectableCards[index].setVisible(false);
				
				cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_SELECTED);
				cardAnim.scale(300, 1f, 0.5f);
				cardAnim.move(300, fromX, fromY, toX, toY);
				cardAnim.spin(300, 0, 360);
				cardAnim.setOpacity(1f);
				cardAnim.setVisible(true);
				
				if (index == 0)
				{
					if (selectableCards[1].getCard() != null)
					{
						gfx.requestFocus(selectableCards[1]);
						selectableGlow.setPosition(selectableCards[1].getX(), selectableCards[1].getY());
					}
					else if (selectableCards[2].getCard() != null)
					{
						gfx.requestFocus(selectableCards[2]);
						selectableGlow.setPosition(selectableCards[2].getX(), selectableCards[2].getY());
					}
					else
					{
						gfx.requestFocus(healthAnim);
						selectableGlow.setVisible(false);
					}
				}
				else if (index == 1)
				{
					if (selectableCards[0].getCard() != null)
					{
						gfx.requestFocus(selectableCards[0]);
						selectableGlow.setPosition(selectableCards[0].getX(), selectableCards[0].getY());
					}
					else if (selectableCards[2].getCard() != null)
					{
						gfx.requestFocus(selectableCards[2]);
						selectableGlow.setPosition(selectableCards[2].getX(), selectableCards[2].getY());
					}
					else
					{
						gfx.requestFocus(healthAnim);
						selectableGlow.setVisible(false);
					}
				}
				else if (index == 2)
				{
					if (selectableCards[1].getCard() != null)
					{
						gfx.requestFocus(selectableCards[1]);
						selectableGlow.setPosition(selectableCards[1].getX(), selectableCards[1].getY());
					}
					else if (selectableCards[0].getCard() != null)
					{
						gfx.requestFocus(selectableCards[0]);
						selectableGlow.setPosition(selectableCards[0].getX(), selectableCards[0].getY());
					}
					else
					{
						gfx.requestFocus(healthAnim);
						selectableGlow.setVisible(false);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the kept peek cards to the top of the deck one at a time, right to left, and
		/// each CARD_SELECTED ack calls back here. Because each card goes on top, the card from
		/// slot 0 ends up topmost. When no card is left, play resumes and the hand is shown again.
		/// </summary>
		private void returnPeek ()
		{
			gameState = TcgGameState.ReturnPeek;
			selectableGlow.setVisible(false);
			doneButton.setVisible(false);
			infoText.setVisible(false);
			
			int index = selectableCards[2].getCard() != null ? 2 : (selectableCards[1].getCard() != null ? 1 : (selectableCards[0].getCard() != null ? 0 : -1));
			
			if (index >= 0)
			{
				SoundDefines.playSound(Sound.Discard);
				
				int fromX = selectableCards[index].getX();
				int fromY = selectableCards[index].getY();
				int toX = -screenWidth / 2 + 80;
				int toY = screenHeight / 2 - 130;
				
				cardAnim.setCard(selectableCards[index].getCard());
				selectableCards[index].setCard(null);
				selectableCards[index].setVisible(false);
				
				cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_SELECTED);
				cardAnim.scale(300, 1f, 0.5f);
				cardAnim.move(300, fromX, fromY, toX, toY);
				cardAnim.spin(300, 0, 360);
				cardAnim.setOpacity(1f);
				cardAnim.setVisible(true);
			}
			else
			{
				gameState = TcgGameState.PlayCards;
				gfx.requestFocus(healthAnim);
				handAnim.setVisible(true);
				proceedGame();
			}
		}
		
		/// <summary>
		/// Starts pulling the discard pile back into the deck; a count of 0 does nothing.
		/// </summary>
		private void recallCards (int cards)
		{
			if (cards > 0)
			{
				recallsRemaining = cards;
				
				recallCard();
			}
		}

		/// <summary>
		/// Moves one random discard card into the deck. The pending count is recomputed from the
		/// dump size on every call, so the chain runs until the dump is empty. The CARD_RECALLED
		/// ack adds the card to the deck.
		/// </summary>
		private void recallCard ()
		{
			if (TcgPlayer.dump.getCardCount() > 0)
			{
				SoundDefines.playSound(Sound.RecallCard);
				
				recallsRemaining = TcgPlayer.dump.getCardCount();
				
				Card card = TcgPlayer.dump.drawRandomCard();
				cardAnim.setCard(card, true);
				
				// A blend trigger is used instead of a move. The card is parked at (0,
				// screenHeight), past the bottom edge of this centre-origin layout, and fades out,
				// so each recall is a short timed step.
				cardAnim.setTrigger(MutableAnim.Trigger.Blender, TcgGameScreen.CARD_RECALLED);
				cardAnim.setPosition(0, screenHeight);
				cardAnim.blend(200, 1f, 0f);
				cardAnim.setVisible(true);
				
				recallsRemaining--;
			}
		}
		
		/// <summary>
		/// Exhausts the card at the front of the queue through the hand animation. The
		/// CARD_EXHAUSTED pile event then refreshes the hand and calls proceedGame.
		/// </summary>
		private void exhaustCard ()
		{
			SoundDefines.playSound(Sound.ExhaustCard);
			
			Card card = exhausts[0];
			exhausts.RemoveAt(0);
			
			handAnim.exhaust(card);
		}
		
		/// <summary>
		/// Removes the oldest expired enchant from the buffs row and takes back the gains it
		/// granted: power up, strength and focus counts, and the max health and energy raises. The
		/// buff index is read before hideCard so the flight starts from the card's row. The
		/// ENCHANT_EXPIRED ack moves the card to the dump.
		/// </summary>
		private void expireCard ()
		{
			Card card = expired[0];
			expired.RemoveAt(0);
			
			int index = TcgPlayer.buffs.indexOf(card);
			buffsAnim.hideCard(card);
			
			SoundDefines.playSound(Sound.ExpireCard);
			
			int fromX = -screenWidth / 2 + 80;
			// Buff rows start 110 below the top edge and are 35 apart, so the third buff (index 2)
			// starts at -screenHeight/2 + 180.
			int fromY = -screenHeight / 2 + 110 + index * 35;
			int toX = screenWidth / 2 - 80;
			int toY = screenHeight / 2 - 130;

			cardAnim.setCard(card);
			
			cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.ENCHANT_EXPIRED);
			cardAnim.scale(600, 0.5f, 0.5f);
			cardAnim.move(600, fromX, fromY, toX, toY);
			cardAnim.spin(600, 0, 720);
			cardAnim.setOpacity(1f);
			cardAnim.setVisible(true);
			
			// Each reversal subtracts the card's own value for that effect, mirroring the matching
			// GainX cases in playCard.
			if (card.hasEffect(CardEffect.GainXPowerUp))
			{
				TcgPlayer.adjustEffectCount(StatusEffect.PowerUp, -card.getValue(CardEffect.GainXPowerUp));
			}
			
			if (card.hasEffect(CardEffect.GainXStrength))
			{
				TcgPlayer.adjustEffectCount(StatusEffect.Strength, -card.getValue(CardEffect.GainXStrength));
			}
			
			if (card.hasEffect(CardEffect.GainXFocus))
			{
				TcgPlayer.adjustEffectCount(StatusEffect.Focus, -card.getValue(CardEffect.GainXFocus));
			}
			
			if (card.hasEffect(CardEffect.GainXHealth))
			{
				TcgPlayer.setMaxHealth(TcgPlayer.getMaxHealth() - card.getValue(CardEffect.GainXHealth));
			}
			
			if (card.hasEffect(CardEffect.GainXEnergy))
			{
				TcgPlayer.setMaxEnergy(TcgPlayer.getMaxEnergy() - card.getValue(CardEffect.GainXEnergy));
			}
		}

		/// <summary>
		/// Takes the card at the front of the returns queue off the buffs row. Cards with
		/// EoT_ReturnToDeck fly at half size to the bottom-right pile position; others grow to full
		/// size on their way to the hand. The ENCHANT_RETURNED ack repeats the same test to choose
		/// between deck and hand.
		/// </summary>
		private void returnCard ()
		{
			Card card = returns[0];
			returns.RemoveAt(0);
			
			int index = TcgPlayer.buffs.indexOf(card);
			buffsAnim.hideCard(card);
			
			SoundDefines.playSound(Sound.ExpireCard);
			
			int fromX = -screenWidth / 2 + 80;
			int fromY = -screenHeight / 2 + 110 + index * 35;

			cardAnim.setCard(card);
			cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.ENCHANT_RETURNED);
			cardAnim.scale(300, 0.5f, 0.5f);
			
			if (card.hasEffect(CardEffect.EoT_ReturnToDeck))
			{
				int toX = screenWidth / 2 - 80;
				int toY = screenHeight / 2 - 130;
				cardAnim.move(300, fromX, fromY, toX, toY);
			}
			else
			{
				int toX = 0;
				int toY = screenHeight / 2 - 220;
				
				cardAnim.move(300, fromX, fromY, toX, toY);
				cardAnim.scale(300, 0.5f, 1f);
			}
			
			cardAnim.spin(300, 0, 360);
			cardAnim.setOpacity(1f);
			cardAnim.setVisible(true);
		}

		/// <summary>
		/// Discards the card at the front of the queue, or exhausts it instead while any hand card
		/// carries ExhaustDiscards. The card is inserted at the front of exhausts so that
		/// exhaustCard takes this one.
		/// </summary>
		private void discardCard ()
		{
			Card card = discards[0];
			discards.RemoveAt(0);

			if (TcgPlayer.hand.hasCardEffect(CardEffect.ExhaustDiscards))
			{
				exhausts.Insert(0, card);
				exhaustCard();
			}
			else
			{
				discardCard(card);
			}
		}
		
		/// <summary>
		/// Flies a hand card to the discard corner; a card no longer in the hand is skipped. The
		/// local cardAnim is the hand slot's animation and gives only the start point.
		/// this.cardAnim is the flying copy, whose CARD_PLAYED ack removes the card from the hand
		/// and adds it to the dump.
		/// </summary>
		private void discardCard (Card card)
		{
			int handIndex = TcgPlayer.hand.indexOf(card);
			
			if (handIndex >= 0)
			{
				CardAnim cardAnim = handAnim.getCardAnim(handIndex);
				handAnim.hideCard(card);

				SoundDefines.playSound(Sound.Discard);

				// Hand card positions are relative to handAnim, so the two offsets are added
				// together.
				int fromX = handAnim.getX() + cardAnim.getX();
				int fromY = handAnim.getY() + cardAnim.getY();
				int toX = screenWidth / 2 - 80;
				int toY = screenHeight / 2 - 130;
				
				this.cardAnim.setCard(card);

				this.cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.CARD_PLAYED);
				this.cardAnim.scale(300, 1f, 0.5f);
				this.cardAnim.move(300, fromX, fromY, toX, toY);
				this.cardAnim.spin(300, 0, 360);
				this.cardAnim.setOpacity(1f);
				this.cardAnim.setVisible(true);
			}
		}	

		/// <summary>
		/// Flies an enchant from the hand to the next free buffs row, and the ENCHANT_PLAYED ack
		/// moves it into the buffs. Playing RingOfEbbin also completes an achievement.
		/// </summary>
		private void playEnchant (Card card)
		{
			if (card.getCardID() == CardID.RingOfEbbin)
			{
				Achievements.setCompleted(Heritage.FOILED_PRECIOUS, true, true);
			}
			
			int index = TcgPlayer.hand.indexOf(card);
			CardAnim cardAnim = handAnim.getCardAnim(index);
			handAnim.hideCard(card);
			
			SoundDefines.playSound(Sound.Discard);
			
			int fromX = cardAnim.getX();
			int fromY = cardAnim.getY();
			int toX = -screenWidth / 2 + 80;
			// The target row is the current buff count, which is the row the card will occupy once
			// it is added.
			int toY = -screenHeight / 2 + 110 + TcgPlayer.buffs.getCardCount() * 35;
			
			this.cardAnim.setCard(card);

			this.cardAnim.setTrigger(MutableAnim.Trigger.Mover, TcgGameScreen.ENCHANT_PLAYED);
			this.cardAnim.scale(300, 1f, 0.5f);
			this.cardAnim.move(300, fromX, fromY, toX, toY);
			this.cardAnim.spin(300, 0, 360);
			this.cardAnim.setOpacity(1f);
			this.cardAnim.setVisible(true);
		}
		
		/// <summary>
		/// Pops the next hand choice and asks the player for it only if the hand holds a card that
		/// can satisfy it; otherwise the choice is skipped and proceedGame moves on. A choice that
		/// is asked for waits in currentAction until playCard answers it.
		/// </summary>
		private void handleAction ()
		{
			TcgAction action = actions[0];
			actions.RemoveAt(0);
			
			bool actionCheck = false;
			
			switch (action)
			{
				case TcgAction.CopyCard:
				{
					// A null list counts as having no eligible card. Copies also need a free hand
					// slot.
					List<Card> cards = TcgPlayer.hand.getCopyableCards(null);
					
					if (cards != null  &&  !TcgPlayer.hand.isFull())
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a card in your hand to copy."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.UpgradeCard:
				{
					List<Card> cards = TcgPlayer.hand.getUpgradableCards(null);
					
					if (cards != null)
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a card in your hand to upgrade."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.CopyAndUpgrade:
				{
					List<Card> cards = TcgPlayer.hand.getCopyableCards(null);
					
					if (cards != null  &&  !TcgPlayer.hand.isFull())
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a card in your hand to copy and upgrade."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.DiscardCard:
				{
					List<Card> cards = TcgPlayer.hand.getPlayableCards();
					
					if (cards != null)
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a playable card in your hand to discard."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.ExhaustCard:
				{
					List<Card> cards = TcgPlayer.hand.getPlayableCards();
					
					if (cards != null)
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a playable card in your hand to exhaust."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.ExhaustCurse:
				{
					if (TcgPlayer.hand.containsCurses())
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a curse in your hand to exhaust."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.ExhaustPoison:
				{
					if (TcgPlayer.hand.containsPoisons())
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a poison in your hand to exhaust."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.ExhaustDisease:
				{
					if (TcgPlayer.hand.containsDiseases())
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a disease in your hand to exhaust."));
						actionCheck = true;
					}
				}
					break;
				case TcgAction.ExhaustEffect:
				{
					if (TcgPlayer.hand.containsEffects())
					{
						infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select en effect in your hand to exhaust."));
						actionCheck = true;
					}
				}
					break;
				default:
					break;
			}
			
			if (actionCheck)
			{
				// Choice prompts sit near the top (-450), while the opening and peek prompts use
				// the bottom (450).
				infoText.setPosition(0, -450);
				infoText.setVisible(true);
				
				currentAction = action;
			}
			else
			{
				proceedGame();
			}
		}

		/// <summary>
		/// Begins a player turn. It saves, refills energy, resets the per-turn counts and friction,
		/// then runs the start-of-turn effects of the buffs first and the hand second. If any
		/// enchant expired, the state stays StartTurn and the expiry chain ends in proceedGame's
		/// StartTurn branch, which does the draw. Otherwise play and the draw begin at once.
		/// </summary>
		private void startTurn ()
		{
			gameState = TcgGameState.StartTurn;

			Singletons.client.handleGUIEvent(GUIEvent.SaveTcgPlayer);
			
			// Energy is set to the maximum rather than added, so unspent energy does not carry
			// over.
			TcgPlayer.setEnergy(TcgPlayer.getMaxEnergy());
			
			cardsPlayed = 0;
			attacksPlayed = 0;
			defensesPlayed = 0;
			enchantsPlayed = 0;
			spellsPlayed = 0;
			
			TcgPlayer.deck.clearFriction();
			TcgPlayer.dump.clearFriction();
			TcgPlayer.hand.clearFriction();
			TcgPlayer.buffs.clearFriction();
			
			List<Card> effects = new List<Card>();
			List<Card> buffsEffects = TcgPlayer.buffs.getStartOfTurnEffects();
			
			if (buffsEffects != null)
			{
				for (int i = 0 ; i < buffsEffects.Count ; i++)
				{
					effects.Add(buffsEffects[i]);
				}
			}
			
			List<Card> handEffects = TcgPlayer.hand.getStartOfTurnEffects();
			
			if (handEffects != null)
			{
				for (int i = 0 ; i < handEffects.Count ; i++)
				{
					effects.Add(handEffects[i]);
				}
			}
			
			if (effects != null  &&  effects.Count > 0)
			{
				for (int i = 0 ; i < effects.Count ; i++)
				{
					// Duration counts down once per turn. At 0 or below the card is queued to
					// expire; otherwise the buffs are redrawn to show the new count. Example: a
					// duration of 2 survives this turn as 1 and is queued to expire next turn.
					if (effects[i].hasEffect(CardEffect.Duration))
					{
						int duration = effects[i].getDuration() - 1;
						
						effects[i].setDuration(duration);
						
						if (duration <= 0)
						{
							addCardToExpired(effects[i]);
						}
						else
						{
							buffsAnim.updateAnims();
						}
					}
					
					// Entrap goes on top of the deck and one draw is added for it, so it is the
					// next card drawn.
					if (effects[i].hasEffect(CardEffect.SoT_AddEntrapToHand))
					{
						TcgPlayer.deck.addCardToTop(TcgData.createCard(CardID.Entrap));
						drawsRemaining++;
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_LoseXEnergy))
					{
						TcgPlayer.adjustEnergy(effects[i].getValue(CardEffect.SoT_LoseXEnergy));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_DrawXCards))
					{
						// Draws made here go to the hand, because the state is StartTurn and not
						// Initialize. Several draw sources simply add to drawsRemaining.
						drawCards(effects[i].getValue(CardEffect.SoT_DrawXCards));
					}
					
					// Untargeted damage goes to the weakest living enemy and is applied as is,
					// without the hidden, evasion and armour rules.
					if (effects[i].hasEffect(CardEffect.SoT_DealXDamage))
					{
						NPC target = getLowestHealthTarget();
						
						if (target != null)
						{
							target.adjustHealth(-effects[i].getValue(CardEffect.SoT_DealXDamage));
						}
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_DealXDamageToAll))
					{
						for (int j = 0 ; j < npcAnims.Length ; j++)
						{
							if (npcAnims[j].isAlive())
							{
								npcAnims[j].getNPC().adjustHealth(-effects[i].getValue(CardEffect.SoT_DealXDamageToAll));
							}
						}
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_TakeXDamage))
					{
						TcgPlayer.adjustHealth(-effects[i].getValue(CardEffect.SoT_TakeXDamage));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_RestoreXHealth))
					{
						TcgPlayer.adjustHealth(effects[i].getValue(CardEffect.SoT_RestoreXHealth));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXArmour))
					{
						TcgPlayer.adjustArmour(effects[i].getValue(CardEffect.SoT_GainXArmour));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXEvasion))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Evasion, effects[i].getValue(CardEffect.SoT_GainXEvasion));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXResist))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Resist, effects[i].getValue(CardEffect.SoT_GainXResist));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXHidden))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Hidden, effects[i].getValue(CardEffect.SoT_GainXHidden));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXDecoy))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Decoy, effects[i].getValue(CardEffect.SoT_GainXDecoy));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXSpikes))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Spikes, effects[i].getValue(CardEffect.SoT_GainXSpikes));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXPowerUp))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.PowerUp, effects[i].getValue(CardEffect.SoT_GainXPowerUp));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXStrength))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Strength, effects[i].getValue(CardEffect.SoT_GainXStrength));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXFocus))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Focus, effects[i].getValue(CardEffect.SoT_GainXFocus));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXHealth))
					{
						TcgPlayer.setMaxHealth(TcgPlayer.getMaxHealth() + effects[i].getValue(CardEffect.SoT_GainXHealth));
					}
					
					if (effects[i].hasEffect(CardEffect.SoT_GainXEnergy))
					{
						TcgPlayer.setMaxEnergy(TcgPlayer.getMaxEnergy() + effects[i].getValue(CardEffect.SoT_GainXEnergy));
					}
				}
			}
			
			if (expired.Count > 0)
			{
				expireCard();
			}
			else
			{
				gameState = TcgGameState.PlayCards;
				// The normal draw is 3 minus the summed DrawXLessCards values in the hand. One
				// such card with value 1 gives 2 draws, and a total of 3 or more gives none.
				drawCards(3 - TcgPlayer.hand.getCombinedCardValues(CardEffect.DrawXLessCards));
				gfx.requestFocus(healthAnim);
			}
		}
		
		/// <summary>
		/// Opens target selection. With random, the cursor lands on a uniformly chosen living
		/// enemy, and nothing happens when none live. Otherwise the cursor reuses the current
		/// target while it is alive, or else takes the first living slot in the order 2, 1, 3, 0,
		/// 4, from the middle outward.
		/// </summary>
		public void showAttackCursor (bool random = false)
		{
			if (random)
			{
				List<int> indexes = new List<int>();
				
				for (int i = 0 ; i < npcAnims.Length ; i++)
				{
					if (npcAnims[i].isAlive())
					{
						indexes.Add(i);
					}
				}
				
				if (indexes.Count > 0)
				{
					gameState = TcgGameState.SelectTarget;
					
					int index = indexes[RNG.random(indexes.Count)];
					attackCursor.setPosition(npcAnims[index].getX(), npcAnims[index].getY());
					attackCursor.setVisible(true);
					currentTarget = index;
				}
			}
			else
			{
				gameState = TcgGameState.SelectTarget;
				
				if (currentTarget >= 0  &&  npcAnims[currentTarget].isAlive())
				{
					attackCursor.setVisible(true);
				}
				else if (npcAnims[2].isAlive())
				{
					attackCursor.setPosition(npcAnims[2].getX(), npcAnims[2].getY());
					attackCursor.setVisible(true);
					currentTarget = 2;
				}
				else if (npcAnims[1].isAlive())
				{
					attackCursor.setPosition(npcAnims[1].getX(), npcAnims[1].getY());
					attackCursor.setVisible(true);
					currentTarget = 1;
				}
				else if (npcAnims[3].isAlive())
				{
					attackCursor.setPosition(npcAnims[3].getX(), npcAnims[3].getY());
					attackCursor.setVisible(true);
					currentTarget = 3;
				}
				else if (npcAnims[0].isAlive())
				{
					attackCursor.setPosition(npcAnims[0].getX(), npcAnims[0].getY());
					attackCursor.setVisible(true);
					currentTarget = 0;
				}
				else if (npcAnims[4].isAlive())
				{
					attackCursor.setPosition(npcAnims[4].getX(), npcAnims[4].getY());
					attackCursor.setVisible(true);
					currentTarget = 4;
				}
			}
		}

		/// <summary>
		/// Steps the cursor to the next living enemy in the given direction, wrapping around the
		/// five slots and checking the four others. Example: from slot 2 going left it tries 1, 0,
		/// 4, 3; from slot 3 going right it tries 4, 0, 1, 2. If none of them live, the cursor
		/// stays where it is.
		/// </summary>
		private void moveAttackCursor (int direction)
		{
			int[] indexes = new int[4];
			
			for (int i = 0, index = currentTarget + direction ; i < 4 ; i++, index += direction)
			{
				if (index < 0)
				{
					// Adding 5 to a negative index keeps the modulo in range. For example, slot 0
					// moving left gives -1, which is stored as 4.
					index += 5;
				}
				
				indexes[i] = index % 5;
			}
			
			for (int i = 0 ; i < indexes.Length ; i++)
			{
				if (npcAnims[indexes[i]].isAlive())
				{
					attackCursor.setPosition(npcAnims[indexes[i]].getX(), npcAnims[indexes[i]].getY());
					currentTarget = indexes[i];
					break;
				}
			}
		}
		
		/// <summary>
		/// Leaves target selection. The state goes back to PlayCards only from SelectTarget, so
		/// other phases are untouched. currentTarget is kept for next time.
		/// </summary>
		public void hideAttackCursor ()
		{
			if (gameState == TcgGameState.SelectTarget)
			{
				gameState = TcgGameState.PlayCards;
			}
			
			attackCursor.setVisible(false);
			attackCard = null;
		}
		
		/// <summary>
		/// Applies a status count to every living enemy and shows the card's particle on each.
		/// </summary>
		private void applyStatusEffectToAll (Card card, StatusEffect effect, int value)
		{
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				if (npcAnims[i].isAlive())
				{
					TcgParticles.showCardEffect(card.getCardID(), npcAnims[i]);
					npcAnims[i].getNPC().adjustEffectCount(effect, value);
				}
			}
		}
		
		/// <summary>
		/// Damage the player takes for hitting a spiked enemy, using one spike stack per hit.
		/// Spells, items, cards with IgnoreSpikes or IgnoreDefenses, and attacks under an
		/// AttacksIgnoreSpikes buff are exempt.
		/// </summary>
		private void handleNPCSpikes (NPC target, Card card)
		{
			bool ignoresSpikes = card.isSpell()  ||  card.isItem()  ||  card.hasEffect(CardEffect.IgnoreSpikes)  ||  card.hasEffect(CardEffect.IgnoreDefenses)  ||  (card.isAttack()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.AttacksIgnoreSpikes));
			int count = target.getEffectCount(StatusEffect.Spikes);
			
			if (count > 0  &&  !ignoresSpikes)
			{
				// Stack scale shared by spikes, agony, burn and wound: 1 stack deals 3, 2 deal 5,
				// 3 deal 6 and 4 deal 7, which is 5 plus one for each stack beyond 2.
				int value = count >= 3 ? 5 + (count - 2) : (count == 2 ? 5 : 3);
				target.adjustEffectCount(StatusEffect.Spikes, -1);
				TcgPlayer.adjustHealth(-value);
			}
		}
		
		/// <summary>
		/// Final damage a card deals to one enemy, using up the enemy's defences in order. Hidden
		/// cancels the hit entirely, evasion halves it, and armour subtracts its full value. Each
		/// defence used loses one stack, and spikes are checked afterwards whatever the damage.
		/// </summary>
		private int getModifiedDamageToNPC (NPC target, Card card, int effect, bool percent = false)
		{
			int damage = card.getModifiedDamageToNPC(target, card.getValue(effect));
			
			if (percent)
			{
				// With percent, the value is a share of the enemy's current health: 25 against 40
				// health gives 10.
				damage = Mathf.RoundToInt(target.getHealth() * damage / 100f);
			}

			bool ignoresHidden = card.hasEffect(CardEffect.IgnoreHidden)  ||  card.hasEffect(CardEffect.IgnoreDefenses);
			
			if ((card.isAttack()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.AttacksIgnoreHidden))  ||  (card.isSpell()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.SpellsIgnoreHidden)))
			{
				ignoresHidden = true;
			}
			
			// A hidden enemy takes nothing and loses one Hidden stack. Evasion and armour are then
			// left alone, because the damage is 0.
			if (target.getEffectCount(StatusEffect.Hidden) > 0  &&  !ignoresHidden)
			{
				target.adjustEffectCount(StatusEffect.Hidden, -1);
				damage = 0;
			}
			
			if (damage > 0)
			{
				bool ignoresEvasion = card.hasEffect(CardEffect.IgnoreEvasion)  ||  card.hasEffect(CardEffect.IgnoreDefenses);
				
				if ((card.isAttack()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.AttacksIgnoreEvasion))  ||  (card.isSpell()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.SpellsIgnoreEvasion)))
				{
					ignoresEvasion = true;
				}
				
				if (target.getEffectCount(StatusEffect.Evasion) > 0  &&  !ignoresEvasion)
				{
					target.adjustEffectCount(StatusEffect.Evasion, -1);
					// Example: 10 damage against 1 evasion and 2 armour becomes 5, then 3, and the
					// enemy is left with 1 armour and no evasion. Integer division rounds down, so
					// 7 halves to 3.
					damage /= 2;
				}
				
				bool ignoresArmour = card.hasEffect(CardEffect.IgnoreArmour)  ||  card.hasEffect(CardEffect.IgnoreDefenses);
				
				if ((card.isAttack()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.AttacksIgnoreArmour))  ||  (card.isSpell()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.SpellsIgnoreArmour)))
				{
					ignoresArmour = true;
				}
				
				if (target.getArmour() > 0  &&  !ignoresArmour)
				{
					damage -= target.getArmour();
					target.adjustArmour(-1);
				}
			}
			
			// Spikes apply on every hit, including hits fully absorbed by hidden or armour.
			handleNPCSpikes(target, card);
			
			// Armour can push damage below zero, so the result is clamped and an attack never
			// heals.
			return damage <= 0 ? 0 : damage;
		}
		
		/// <summary>
		/// Damage an enemy's intent deals to the player, after the NPC's own modifiers. A decoy
		/// stack absorbs the whole hit first and skips every other rule, spikes and reflection
		/// included. Otherwise hidden zeroes the hit, and then spikes, reflection, evasion and
		/// armour apply in that order.
		/// </summary>
		private int getModifiedDamageToPlayer (NPC npc, int damage)
		{
			damage = npc.getModifiedDamageToPlayer (damage);
			
			if (TcgPlayer.getEffectCount(StatusEffect.Decoy) > 0)
			{
				TcgPlayer.adjustEffectCount(StatusEffect.Decoy, -1);
				return 0;
			}
			
			if (TcgPlayer.getEffectCount(StatusEffect.Hidden) > 0  &&  !npc.ignoresHidden())
			{
				TcgPlayer.adjustEffectCount(StatusEffect.Hidden, -1);
				damage = 0;
			}
			
			if (damage > 0)
			{
				int count = TcgPlayer.getEffectCount(StatusEffect.Spikes);
				
				if (count > 0  &&  !npc.ignoresSpikes())
				{
					int amount = count >= 3 ? 5 + (count - 2) : (count == 2 ? 5 : 3);
					TcgPlayer.adjustEffectCount(StatusEffect.Spikes, -1);
					npc.adjustHealth(-amount);

					// If the player's spikes kill the attacker, its hit is cancelled.
					if (npc.getHealth() <= 0)
					{
						damage = 0;
					}
				}
				
				if (TcgPlayer.buffs.hasCardEffect(CardEffect.ReflectXDamage)  &&  damage > 0)
				{
					int count2 = TcgPlayer.buffs.getCombinedCardValues(CardEffect.ReflectXDamage);
					// Reflection is a percentage of the damage before evasion and armour: 12
					// damage with reflect values summing to 25 sends round(3.0) = 3 back to the
					// attacker.
					int value = Mathf.RoundToInt(damage * count2 / 100f);
					
					if (value > 0)
					{
						npc.adjustHealth(-value);
					}
				}
				
				if (TcgPlayer.getEffectCount(StatusEffect.Evasion) > 0  &&  !npc.ignoresEvasion())
				{
					TcgPlayer.adjustEffectCount(StatusEffect.Evasion, -1);
					damage /= 2;
				}
				
				// Armour subtracts its full value but loses only one point per hit: 11 damage,
				// halved by evasion to 5, against 3 armour leaves 2 damage and 2 armour.
				if (TcgPlayer.getArmour() > 0  &&  !npc.ignoresArmour())
				{
					damage -= TcgPlayer.getArmour();
					TcgPlayer.adjustArmour(-1);
				}
			}
			
			return damage <= 0 ? 0 : damage;
		}

		/// <summary>
		/// Kills the enemy outright when its health is at or below the card's percentage of its max
		/// health; a value of 0 means 100 percent. Immune or healthier targets make the miscast
		/// sound instead, and spikes apply either way.
		/// </summary>
		private void instantKill (NPC target, Card card, int effect)
		{
			int value = card.getValue(effect);
			
			if (value == 0)
			{
				value = 100;
			}
			
			// Example: value 25 and max health 40 give a threshold of 10, so an enemy at 8 dies
			// and one at 12 does not.
			int health = Mathf.RoundToInt(target.getMaxHealth() * value / 100f);
			
			if (!target.isImmuneToInstantDeath()  &&  target.getHealth() <= health)
			{
				target.setHealth(0);
			}
			else
			{
				SoundDefines.playSound(Sound.SpellMiscast);
			}
			
			handleNPCSpikes(target, card);
		}
		
		/// <summary>
		/// Decides whether a card can be played, given the restriction cards in hand and the
		/// immunities in the buffs. The checks run in order and the first one that decides returns.
		/// </summary>
		public bool isPlayable (Card card)
		{
			// A CantPlayCards card in hand blocks every card that lacks that effect itself.
			if (TcgPlayer.hand.hasCardEffect(CardEffect.CantPlayCards)  &&  !card.hasEffect(CardEffect.CantPlayCards))
			{
				return false;
			}

			// Unplayable cards become playable only through a matching immunity buff (curse,
			// poison, disease, and Fear or Stun by exact card name) or an IgnoreUnplayable buff.
			// When one applies, the later Cant and Must checks are skipped.
			if (card.hasEffect(CardEffect.Unplayable))
			{
				if (card.isCurse()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToCurse))
				{
					return true;
				}
				else if (card.isPoison()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToPoison))
				{
					return true;
				}
				else if (card.isDisease()  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToDisease))
				{
					return true;
				}
				else if (card.getName().CompareTo("Fear") == 0  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToFear))
				{
					return true;
				}
				else if (card.getName().CompareTo("Stun") == 0  &&  TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToStun))
				{
					return true;
				}
				else if (TcgPlayer.buffs.hasCardEffect(CardEffect.IgnoreUnplayable))
				{
					return true;
				}
				
				return false;
			}

			if (TcgPlayer.hand.hasCardEffect(CardEffect.CantPlayAttacks)  &&  card.isAttack())
			{
				return false;
			}

			if (TcgPlayer.hand.hasCardEffect(CardEffect.CantPlayDefenses)  &&  card.isDefense())
			{
				return false;
			}

			if (TcgPlayer.hand.hasCardEffect(CardEffect.CantPlayEnchants)  &&  card.isEnchant())
			{
				return false;
			}

			// An ImmuneToSilence buff lets spells past CantPlaySpells.
			if (TcgPlayer.hand.hasCardEffect(CardEffect.CantPlaySpells)  &&  card.isSpell()  &&  !TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToSilence))
			{
				return false;
			}

			// Must-play cards force a type only while the hand still holds a card of that type.
			// With MustPlayAttacks and an attack in hand, only attacks pass.
			if (TcgPlayer.hand.hasCardEffect(CardEffect.MustPlayAttacks)  &&  TcgPlayer.hand.containsAttacks()  &&  !card.isAttack())
			{
				return false;
			}
			
			if (TcgPlayer.hand.hasCardEffect(CardEffect.MustPlayDefenses)  &&  TcgPlayer.hand.containsDefenses()  &&  !card.isDefense())
			{
				return false;
			}
			
			if (TcgPlayer.hand.hasCardEffect(CardEffect.MustPlayEnchants)  &&  TcgPlayer.hand.containsEnchants()  &&  !card.isEnchant())
			{
				return false;
			}
			
			if (TcgPlayer.hand.hasCardEffect(CardEffect.MustPlaySpells)  &&  TcgPlayer.hand.containsSpells()  &&  !card.isSpell())
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Plays a card or answers a pending hand choice. A normal play needs enough energy and an
		/// idle screen, and a targeted card facing more than one enemy first opens the cursor and
		/// returns, to be played again on confirmation. Energy is then spent and the card's three
		/// effect slots run in order, followed by the type counters and buff triggers. Finally the
		/// card flies to the buffs, is exhausted, or is discarded.
		/// </summary>
		public void playCard (Card card)
		{
			// While a choice is pending, the clicked card is the answer. Choices that reject the
			// card leave the prompt up for another pick.
			if (currentAction != TcgAction.Undefined)
			{
				bool actioned = false;
				
				switch (currentAction)
				{
					case TcgAction.CopyCard:
						// Legendary cards cannot be copied. The copy is a new Card built from the
						// clicked one.
						if (card.getColor() != CardColor.Legendary)
						{
							SoundDefines.playSound(Sound.LootScroll);
							SoundDefines.playSound(Sound.SpellHitBuff1);
							
							TcgPlayer.hand.addCard(new Card(card));
							actioned = true;
						}

						break;
					case TcgAction.UpgradeCard:
						SoundDefines.playSound(Sound.SpellHitBuff2);
						
						// Only a successful upgrade ends the choice.
						actioned = card.upgrade();
						
						handAnim.updateAnims();
						break;
					case TcgAction.CopyAndUpgrade:
					{
						SoundDefines.playSound(Sound.LootScroll);
						SoundDefines.playSound(Sound.SpellHitBuff2);

						Card newCard = new Card(card);
						newCard.upgrade();

						TcgPlayer.hand.addCard(newCard);
						actioned = true;
					}
						break;
					case TcgAction.DiscardCard:
						if (isPlayable (card))
						{
							addCardToDiscards(card);
							actioned = true;
						}
						break;
					case TcgAction.ExhaustCard:
						if (isPlayable(card))
						{
							addCardToExhausts(card);
							actioned = true;
						}
						break;
					case TcgAction.ExhaustCurse:
						if (card.isCurse())
						{
							addCardToExhausts(card);
							actioned = true;
						}
						break;
					case TcgAction.ExhaustPoison:
						if (card.isPoison())
						{
							addCardToExhausts(card);
							actioned = true;
						}
						break;
					case TcgAction.ExhaustDisease:
						if (card.isDisease())
						{
							addCardToExhausts(card);
							actioned = true;
						}
						break;
					case TcgAction.ExhaustEffect:
						if (card.isEffect())
						{
							addCardToExhausts(card);
							actioned = true;
						}
						break;
					default:
						break;
				}
				
				// currentAction must be cleared before proceedGame, because proceedGame does
				// nothing while a choice is pending.
				if (actioned)
				{
					currentAction = TcgAction.Undefined;
					infoText.setVisible(false);
					proceedGame();
				}
			}
			else if (TcgPlayer.getEnergy() >= card.getPlayCost()  &&  !waitForAnim())
			{
				if (!isPlayable(card))
				{
					return;
				}
				
				// The first press of a targeted card only records it and opens the cursor. The
				// confirming input calls playCard again, and the visible cursor then skips this
				// branch.
				if (card.requiresTarget()  &&  getTargetCount() > 1  &&  !attackCursor.isVisible())
				{
					attackCard = card;
					showAttackCursor();
				}
				else
				{
					// A soul gem card will not play without a gem, and nothing is spent.
					if (card.hasEffect(CardEffect.RequiresSoulGem)  &&  TcgPlayer.getEffectCount(StatusEffect.SoulGem) == 0)
					{
						return;
					}

					NPCAnim target = null;
					
					// While selecting, the target is the cursor's enemy; otherwise it is the first
					// living slot, for untargeted cards too. With no living enemy nothing happens
					// and no energy is spent.
					if (attackCursor.isVisible())
					{
						target = npcAnims[currentTarget];
					}
					else
					{
						for (int i = 0 ; i < npcAnims.Length ; i++)
						{
							if (npcAnims[i].isAlive())
							{
								target = npcAnims[i];
								break;
							}
						}
					}
					
					if (target != null)
					{
						currentCard = card;
						
						bool isEnchant = false;
						bool isUnplayable = false;
						bool targetsAll = false;
						List<Card> discardAllList = null;
						
						// Cost is paid before effects, so effects that check or restore energy see
						// the reduced amount.
						TcgPlayer.adjustEnergy(-card.getPlayCost());

						// Each card has three effect slots, run in slot order, and getValue(i)
						// reads the value for that slot.
						for (int i = 0 ; i < 3 ; i++)
						{
							CardEffect effect = card.getEffect(i);
							
							switch (effect)
							{
								case CardEffect.Duration:
									card.setDuration(card.getValue(i));
									break;
								case CardEffect.ReduceCardCostsByX:
									TcgPlayer.hand.reduceCardCostsBy(card.getValue(i));
									break;
								// Peeks are capped at the deck size, and play stays in PeekCards
								// until every peek has been revealed and resolved.
								case CardEffect.PeekXCards:
									if (TcgPlayer.deck.getCardCount() > 0)
									{
										gameState = TcgGameState.PeekCards;
										peeksRemaining += card.getValue(i);
										
										if (peeksRemaining > TcgPlayer.deck.getCardCount())
										{
											peeksRemaining = TcgPlayer.deck.getCardCount();
										}
									}
									break;
								case CardEffect.DrawXCards:
									// A CantDrawCards card in hand cancels draw effects.
									if (!TcgPlayer.hand.hasCardEffect(CardEffect.CantDrawCards))
									{
										drawsRemaining += card.getValue(i);
									}
									break;
								case CardEffect.CopyXCards:
									addEntryToActions(TcgAction.CopyCard, card.getValue(i));
									break;
								case CardEffect.UpgradeXCards:
									addEntryToActions(TcgAction.UpgradeCard, card.getValue(i));
									break;
								case CardEffect.UpgradeAllCards:
									TcgPlayer.hand.upgradeCards(card);
									break;
								case CardEffect.CopyAndUpgradeXCards:
									addEntryToActions(TcgAction.CopyAndUpgrade, card.getValue (i));
									break;
								case CardEffect.DiscardX:
									addEntryToActions(TcgAction.DiscardCard, card.getValue(i));
									break;
								case CardEffect.DiscardHand:
									discardAllList = TcgPlayer.hand.getDiscardAllList(card);
									
									if (discardAllList != null)
									{
										// Cards are queued from the end of the list backwards, so
										// the last card in the list is discarded first.
										for (int j = discardAllList.Count - 1 ; j >= 0 ; j--)
										{
											addCardToDiscards(discardAllList[j]);
										}
									}
									
									// With more than one card queued, multipleDiscard keeps
									// waitForAnim busy and canUpdateHandAnim false until the queue
									// is empty.
									if (discards.Count > 1)
									{
										multipleDiscard = true;
									}
									break;
								case CardEffect.ShuffleAllCards:
									// The deck and then the hand go to the discard pile, and all
									// of it is recalled. Recalls start only after the queued
									// discards, because proceedGame handles discards first.
									TcgPlayer.deck.moveAllCardsTo(TcgPlayer.dump);
									recallsRemaining = TcgPlayer.dump.getCardCount();
									
									discardAllList = TcgPlayer.hand.getDiscardAllList(card);
									
									if (discardAllList != null)
									{
										recallsRemaining += discardAllList.Count;
										
										for (int j = discardAllList.Count - 1 ; j >= 0 ; j--)
										{
											addCardToDiscards(discardAllList[j]);
										}
									}
									
									if (discards.Count > 1)
									{
										multipleDiscard = true;
									}
									break;
								case CardEffect.TakeAnotherTurn:
									takeAnotherTurn = true;
									break;
								// Unplayable and Exhaust effects send the card to be exhausted
								// after play instead of to the discard pile.
								case CardEffect.Unplayable:
								case CardEffect.Exhaust:
									isUnplayable = true;
									break;
								case CardEffect.ExhaustX:
									// A value of 0 queues every matching hand card for exhaust at
									// once; any other value queues that many choices for the
									// player. The same rule holds for the curse, poison, disease
									// and effect variants below.
									if (card.getValue(i) == 0)
									{
										for (int j = 0 ; j < TcgPlayer.hand.getCardCount() ; j++)
										{
											exhausts.Add(TcgPlayer.hand.getCard(j));
										}
									}
									else
									{
										addEntryToActions(TcgAction.ExhaustCard, card.getValue(i));
									}
									break;
								case CardEffect.ExhaustXCurses:
									if (card.getValue(i) == 0)
									{
										for (int j = 0 ; j < TcgPlayer.hand.getCardCount() ; j++)
										{
											if (TcgPlayer.hand.getCard(j).isCurse())
											{
												exhausts.Add(TcgPlayer.hand.getCard(j));
											}
										}
									}
									else
									{
										addEntryToActions(TcgAction.ExhaustCurse, card.getValue(i));
									}
									break;
								case CardEffect.ExhaustXPoisons:
									if (card.getValue(i) == 0)
									{
										for (int j = 0 ; j < TcgPlayer.hand.getCardCount() ; j++)
										{
											if (TcgPlayer.hand.getCard(j).isPoison())
											{
												exhausts.Add(TcgPlayer.hand.getCard(j));
											}
										}
									}
									else
									{
										addEntryToActions(TcgAction.ExhaustPoison, card.getValue(i));
									}
									break;
								case CardEffect.ExhaustXDiseases:
									if (card.getValue(i) == 0)
									{
										for (int j = 0 ; j < TcgPlayer.hand.getCardCount() ; j++)
										{
											if (TcgPlayer.hand.getCard(j).isDisease())
											{
												exhausts.Add(TcgPlayer.hand.getCard(j));
											}
										}
									}
									else
									{
										addEntryToActions(TcgAction.ExhaustDisease, card.getValue(i));
									}
									break;
								case CardEffect.ExhaustXEffects:
									if (card.getValue(i) == 0)
									{
										for (int j = 0 ; j < TcgPlayer.hand.getCardCount() ; j++)
										{
											if (TcgPlayer.hand.getCard(j).isEffect())
											{
												exhausts.Add(TcgPlayer.hand.getCard(j));
											}
										}
									}
									else
									{
										addEntryToActions(TcgAction.ExhaustEffect, card.getValue(i));
									}
									break;
								case CardEffect.RemoveXStrength:
									// A value of 0 strips up to 100 stacks. Here targetsAll only
									// stops the generic particle from playing again at the end.
									if (card.getValue(i) == 0)
									{
										target.getNPC().adjustEffectCount(StatusEffect.Strength, -100);
									}
									else
									{
										target.getNPC().adjustEffectCount(StatusEffect.Strength, -card.getValue(i));
									}
									TcgParticles.showCardEffect(card.getCardID(), target);
									targetsAll = true;
									break;
								case CardEffect.RemoveXPowerUp:
									if (card.getValue(i) == 0)
									{
										target.getNPC().adjustEffectCount(StatusEffect.PowerUp, -100);
									}
									else
									{
										target.getNPC().adjustEffectCount(StatusEffect.PowerUp, -card.getValue(i));
									}
									TcgParticles.showCardEffect(card.getCardID(), target);
									targetsAll = true;
									break;
								case CardEffect.StealEnemyAction:
								{
									// Steals the target's planned action as a card: the card goes
									// on top of the deck with one extra draw, and the enemy moves
									// to its next intent. With no matching card the cast fizzles.
									Card gimmedat = TcgData.getGimmiedatCard(target.getNPC().getIntent());
									
									if (gimmedat != null)
									{
										target.getNPC().setNextIntent();
										TcgPlayer.deck.addCardToTop(gimmedat);
										drawsRemaining++;
									}
									else
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
								}
									break;
								case CardEffect.DealXDamage:
									// Orb spells, meaning spells whose name contains "Orb", hit
									// every living enemy while an OrbSpellsHitAll buff is up.
									if (TcgPlayer.buffs.hasCardEffect(CardEffect.OrbSpellsHitAll)  &&  card.isSpell()  &&  card.getName().IndexOf("Orb") >= 0)
									{
										for (int j = 0 ; j < npcAnims.Length ; j++)
										{
											if (npcAnims[j].isAlive())
											{
												TcgParticles.showCardEffect(card.getCardID(), npcAnims[j]);
												npcAnims[j].getNPC().adjustHealth(-getModifiedDamageToNPC(npcAnims[j].getNPC(), card, i));
											}
										}
										targetsAll = true;
									}
									else
									{
										target.getNPC().adjustHealth(-getModifiedDamageToNPC(target.getNPC(), card, i));
									}
									break;
								case CardEffect.DealDamageEqualToX:
									target.getNPC().adjustHealth(-getModifiedDamageToNPC(target.getNPC(), card, i, true));
									break;
								case CardEffect.DealXDamageToAll:
									for (int j = 0 ; j < npcAnims.Length ; j++)
									{
										if (npcAnims[j].isAlive())
										{
											TcgParticles.showCardEffect(card.getCardID(), npcAnims[j]);
											npcAnims[j].getNPC().adjustHealth(-getModifiedDamageToNPC(npcAnims[j].getNPC(), card, i));
										}
									}
									targetsAll = true;
									break;
								case CardEffect.TakeXDamage:
									TcgPlayer.adjustHealth(-card.getValue(i));
									break;
								case CardEffect.RestoreXHealth:
									TcgPlayer.adjustHealth(card.getValue(i));
									break;
								case CardEffect.RestoreXHealthPE:
								{
									// Heals the value once per living enemy: 2 with three enemies
									// heals 6.
									int totalTargets = 0;
									
									for (int j = 0 ; j < npcAnims.Length ; j++)
									{
										if (npcAnims[j].isAlive())
										{
											totalTargets++;				
										}
									}

									TcgPlayer.adjustHealth(card.getValue(i) * totalTargets);
								}
									break;
								case CardEffect.RestoreXEnergy:
									TcgPlayer.adjustEnergy(card.getValue(i));
									break;
								case CardEffect.ExtraAttacks:
									// Repeats the card's first-slot damage once for each attack
									// already played this turn. This card is counted only after
									// the loop, so with two earlier attacks it adds two hits.
									for (int j = 0 ; j < attacksPlayed ; j++)
									{
										target.getNPC().adjustHealth(-getModifiedDamageToNPC(target.getNPC(), card, 0));
									}
									break;
								case CardEffect.InstantKill:
									instantKill(target.getNPC(), card, i);
									break;
								case CardEffect.InstantKillDaemon:
									if (target.getNPC().isDaemon())
									{
										TcgParticles.showCardEffect(card.getCardID(), target);
										instantKill(target.getNPC(), card, i);
									}
									else
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
									break;
								case CardEffect.InstantKillUndead:
									if (target.getNPC().isUndead())
									{
										TcgParticles.showCardEffect(card.getCardID(), target);
										instantKill(target.getNPC(), card, i);
									}
									else
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
									break;
								case CardEffect.InstantKillHolyWater:
									if (target.getNPC().isDaemon()  ||  target.getNPC().isUndead())
									{
										TcgParticles.showCardEffect(card.getCardID(), target);
										instantKill(target.getNPC(), card, i);
									}
									else
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
									break;
								case CardEffect.InstantKillAll:
									for (int j = 0 ; j < npcAnims.Length ; j++)
									{
										if (npcAnims[j].isAlive())
										{
											TcgParticles.showCardEffect(card.getCardID(), npcAnims[j]);
											instantKill(npcAnims[j].getNPC(), card, i);
											targetsAll = true;
										}
									}
									// targetsAll also marks whether anything was hit; if no living
									// enemy qualified, the miscast sound plays.
									if (!targetsAll)
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
									break;
								case CardEffect.InstantKillDaemons:
									for (int j = 0 ; j < npcAnims.Length ; j++)
									{
										if (npcAnims[j].isAlive()  &&  npcAnims[j].getNPC().isDaemon())
										{
											TcgParticles.showCardEffect(card.getCardID(), npcAnims[j]);
											instantKill(npcAnims[j].getNPC(), card, i);
											targetsAll = true;
										}
									}
									if (!targetsAll)
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
									break;
								case CardEffect.InstantKillUndeads:
									for (int j = 0 ; j < npcAnims.Length ; j++)
									{
										if (npcAnims[j].isAlive()  &&  npcAnims[j].getNPC().isUndead())
										{
											TcgParticles.showCardEffect(card.getCardID(), npcAnims[j]);
											instantKill(npcAnims[j].getNPC(), card, i);
											targetsAll = true;
										}
									}
									if (!targetsAll)
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
									break;
								// Spends one of the soul gems that was checked for before payment.
								case CardEffect.RequiresSoulGem:
									TcgPlayer.adjustEffectCount(StatusEffect.SoulGem, -1);
									break;
								case CardEffect.BreakXArmour:
									target.getNPC().adjustArmour(-card.getValue(i));
									break;
								case CardEffect.GainXArmour:
									TcgPlayer.adjustArmour(card.getValue(i));
									break;
								case CardEffect.GainXEvasion:
									TcgPlayer.adjustEffectCount(StatusEffect.Evasion, card.getValue(i));
									break;
								case CardEffect.GainXResist:
									TcgPlayer.adjustEffectCount(StatusEffect.Resist, card.getValue(i));
									break;
								case CardEffect.GainXHidden:
									TcgPlayer.adjustEffectCount(StatusEffect.Hidden, card.getValue(i));
									break;
								case CardEffect.GainXDecoy:
									TcgPlayer.adjustEffectCount(StatusEffect.Decoy, card.getValue(i));
									break;
								case CardEffect.GainXSpikes:
									TcgPlayer.adjustEffectCount(StatusEffect.Spikes, card.getValue(i));
									break;
								case CardEffect.GainXPowerUp:
									TcgPlayer.adjustEffectCount(StatusEffect.PowerUp, card.getValue(i));
									break;
								case CardEffect.GainXStrength:
									TcgPlayer.adjustEffectCount(StatusEffect.Strength, card.getValue(i));
									break;
								case CardEffect.GainXFocus:
									TcgPlayer.adjustEffectCount(StatusEffect.Focus, card.getValue(i));
									break;
								case CardEffect.GainXHealth:
									TcgPlayer.setMaxHealth(TcgPlayer.getMaxHealth() + card.getValue(i));
									break;
								case CardEffect.GainXEnergy:
									TcgPlayer.setMaxEnergy(TcgPlayer.getMaxEnergy() + card.getValue(i));
									break;
								case CardEffect.ApplyXAgony:
									target.getNPC().adjustEffectCount(StatusEffect.Agony, card.getValue(i));
									break;
								case CardEffect.ApplyXAgonyToAll:
									applyStatusEffectToAll(card, StatusEffect.Agony, card.getValue(i));
									targetsAll = true;
									break;
								case CardEffect.ApplyXBurn:
									target.getNPC().adjustEffectCount(StatusEffect.Burn, card.getValue(i));
									break;
								case CardEffect.ApplyXBurnToAll:
									applyStatusEffectToAll(card, StatusEffect.Burn, card.getValue(i));
									targetsAll = true;
									break;
								case CardEffect.ApplyXWound:
									target.getNPC().adjustEffectCount(StatusEffect.Wound, card.getValue(i));
									break;
								case CardEffect.ApplyXWoundToAll:
									applyStatusEffectToAll(card, StatusEffect.Wound, card.getValue(i));
									targetsAll = true;
									break;
								case CardEffect.ApplyXCharm:
									target.getNPC().adjustEffectCount(StatusEffect.Charm, card.getValue(i));
									break;
								case CardEffect.ApplyXCharmToAll:
									applyStatusEffectToAll(card, StatusEffect.Charm, card.getValue(i));
									targetsAll = true;
									break;
								case CardEffect.ApplyXCharmToDaemon:
									if (target.getNPC().isDaemon())
									{
										target.getNPC().adjustEffectCount(StatusEffect.Charm, card.getValue(i));
									}
									else
									{
										SoundDefines.playSound(Sound.SpellMiscast);
									}
									break;
								case CardEffect.ApplyXDaze:
									target.getNPC().adjustEffectCount(StatusEffect.Daze, card.getValue(i));
									break;
								case CardEffect.ApplyXDazeToAll:
									applyStatusEffectToAll(card, StatusEffect.Daze, card.getValue(i));
									targetsAll = true;
									break;
								case CardEffect.ApplyXMorph:
									target.getNPC().adjustEffectCount(StatusEffect.Morph, card.getValue(i));
									break;
								case CardEffect.ApplyXMorphToAll:
									applyStatusEffectToAll(card, StatusEffect.Morph, card.getValue(i));
									targetsAll = true;
									break;
							}
						}
						
						// The play counters rise after all effects, so this card's effects see the
						// counts from before it.
						cardsPlayed++;
						
						if (TcgPlayer.buffs.hasCardEffect(CardEffect.CardsRestoreEnergy))
						{
							// The handlers receive the running count for the turn.
							TcgPlayer.buffs.handleCardsRestoreEnergy(cardsPlayed);
						}
						
						if (card.isAttack())
						{
							attacksPlayed++;

							if (TcgPlayer.buffs.hasCardEffect(CardEffect.AttacksRestoreEnergy))
							{
								TcgPlayer.buffs.handleAttacksRestoreEnergy(attacksPlayed);
							}

							if (TcgPlayer.buffs.hasCardEffect(CardEffect.ApplyAgonyOnAttack))
							{
								int count = TcgPlayer.buffs.getCombinedCardValues(CardEffect.ApplyAgonyOnAttack);

								// On-attack buff effects spread to every living enemy when the
								// attack itself hits all; otherwise they go to the target.
								if (card.hasEffect(CardEffect.DealXDamageToAll))
								{
									applyStatusEffectToAll(card, StatusEffect.Agony, count);
									targetsAll = true;
								}
								else
								{
									target.getNPC().adjustEffectCount(StatusEffect.Agony, count);
								}
							}

							if (TcgPlayer.buffs.hasCardEffect(CardEffect.ApplyBurnOnAttack))
							{
								int count = TcgPlayer.buffs.getCombinedCardValues(CardEffect.ApplyBurnOnAttack);
								
								if (card.hasEffect(CardEffect.DealXDamageToAll))
								{
									applyStatusEffectToAll(card, StatusEffect.Burn, count);
									targetsAll = true;
								}
								else
								{
									target.getNPC().adjustEffectCount(StatusEffect.Burn, count);
								}
							}
							
							if (TcgPlayer.buffs.hasCardEffect(CardEffect.ApplyWoundOnAttack))
							{
								int count = TcgPlayer.buffs.getCombinedCardValues(CardEffect.ApplyWoundOnAttack);
								
								if (card.hasEffect(CardEffect.DealXDamageToAll))
								{
									applyStatusEffectToAll(card, StatusEffect.Wound, count);
									targetsAll = true;
								}
								else
								{
									target.getNPC().adjustEffectCount(StatusEffect.Wound, count);
								}
							}
							
							if (TcgPlayer.buffs.hasCardEffect(CardEffect.ApplyCharmOnAttack))
							{
								int count = TcgPlayer.buffs.getCombinedCardValues(CardEffect.ApplyCharmOnAttack);
								
								if (card.hasEffect(CardEffect.DealXDamageToAll))
								{
									applyStatusEffectToAll(card, StatusEffect.Charm, count);
									targetsAll = true;
								}
								else
								{
									target.getNPC().adjustEffectCount(StatusEffect.Charm, count);
								}
							}
							
							if (TcgPlayer.buffs.hasCardEffect(CardEffect.ApplyDazeOnAttack))
							{
								int count = TcgPlayer.buffs.getCombinedCardValues(CardEffect.ApplyDazeOnAttack);
								
								if (card.hasEffect(CardEffect.DealXDamageToAll))
								{
									applyStatusEffectToAll(card, StatusEffect.Daze, count);
									targetsAll = true;
								}
								else
								{
									target.getNPC().adjustEffectCount(StatusEffect.Daze, count);
								}
							}
							
							if (TcgPlayer.buffs.hasCardEffect(CardEffect.ApplyMorphOnAttack))
							{
								int count = TcgPlayer.buffs.getCombinedCardValues(CardEffect.ApplyMorphOnAttack);
								
								if (card.hasEffect(CardEffect.DealXDamageToAll))
								{
									applyStatusEffectToAll(card, StatusEffect.Morph, count);
									targetsAll = true;
								}
								else
								{
									target.getNPC().adjustEffectCount(StatusEffect.Morph, count);
								}
							}

							if (TcgPlayer.buffs.hasCardEffect(CardEffect.RestoreXHealthOnAttack))
							{
								TcgPlayer.adjustHealth(TcgPlayer.buffs.getCombinedCardValues(CardEffect.RestoreXHealthOnAttack));
							}
						}
						else if (card.isDefense())
						{
							defensesPlayed++;
							
							if (TcgPlayer.buffs.hasCardEffect(CardEffect.DefensesRestoreEnergy))
							{
								TcgPlayer.buffs.handleDefensesRestoreEnergy(defensesPlayed);
							}
						}
						else if (card.isEnchant())
						{
							enchantsPlayed++;
							isEnchant = true;
							
							if (TcgPlayer.buffs.hasCardEffect(CardEffect.EnchantsRestoreEnergy))
							{
								TcgPlayer.buffs.handleEnchantsRestoreEnergy(enchantsPlayed);
							}
						}
						else if (card.isSpell())
						{
							spellsPlayed++;
							
							if (TcgPlayer.buffs.hasCardEffect(CardEffect.SpellsRestoreEnergy))
							{
								TcgPlayer.buffs.handleSpellsRestoreEnergy(spellsPlayed);
							}
						}

						// Cards that already showed particles on each target skip the generic
						// effect, and untargeted cards play it with no anchor.
						if (!targetsAll)
						{
							if (card.requiresTarget())
							{
								TcgParticles.showCardEffect(card.getCardID(), target);
							}
							else
							{
								TcgParticles.showCardEffect(card.getCardID(), null);
							}
						}
						
						// Enchants go to the buffs while there is room. A full buffs row sends the
						// card down the exhaust or discard path instead. Friction rises on the
						// enchant and discard paths only.
						if (isEnchant  &&  !TcgPlayer.buffs.isFull())
						{
							card.setFriction(card.getFriction() + 1);
							playEnchant(card);
						}
						else if (isUnplayable)
						{
							// Exhausted straight through the hand animation rather than through
							// the exhausts queue.
							handAnim.exhaust(card);
						}
						else
						{
							card.setFriction(card.getFriction() + 1);
							discardCard(card);
						}
						
						// Clears the cursor and attackCard for the next play. currentCard is set
						// only while effects resolve.
						hideAttackCursor();
						currentCard = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Ends the player turn. It gathers end-of-turn effects from the buffs and then the hand,
		/// applies them and queues their card moves, and then calls proceedGame, which drains the
		/// queues and, from EndTurn, starts the enemy turns.
		/// </summary>
		private void endTurn ()
		{
			gameState = TcgGameState.EndTurn;
			
			List<Card> effects = new List<Card>();
			List<Card> buffsEffects = TcgPlayer.buffs.getEndOfTurnEffects();
			
			if (buffsEffects != null)
			{
				for (int i = 0 ; i < buffsEffects.Count ; i++)
				{
					effects.Add(buffsEffects[i]);
				}
			}
			
			List<Card> handEffects = TcgPlayer.hand.getEndOfTurnEffects();
			
			if (handEffects != null)
			{
				for (int i = 0 ; i < handEffects.Count ; i++)
				{
					effects.Add(handEffects[i]);
				}
			}
			
			if (effects != null  &&  effects.Count > 0)
			{
				for (int i = 0 ; i < effects.Count ; i++)
				{
					if (effects[i].hasEffect(CardEffect.EoT_AddCurseToDeck))
					{
						// Curses and similar cards go on top of the deck, so they come before
						// other cards in the next draws.
						TcgPlayer.deck.addCardToTop(TcgData.createCurse(effects[i].getValue(CardEffect.EoT_AddCurseToDeck)));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_AddPoisonToDeck))
					{
						TcgPlayer.deck.addCardToTop(TcgData.createPoison(effects[i].getValue(CardEffect.EoT_AddPoisonToDeck)));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_AddDiseaseToDeck))
					{
						TcgPlayer.deck.addCardToTop(TcgData.createDisease(effects[i].getValue(CardEffect.EoT_AddDiseaseToDeck)));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_AddEffectToDeck))
					{
						TcgPlayer.deck.addCardToTop(TcgData.createEffect(effects[i].getValue(CardEffect.EoT_AddEffectToDeck)));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_LoseXEnergy))
					{
						TcgPlayer.adjustEnergy(effects[i].getValue(CardEffect.EoT_LoseXEnergy));
					}

					if (effects[i].hasEffect(CardEffect.EoT_DrawXCards))
					{
						drawCards(effects[i].getValue(CardEffect.EoT_DrawXCards));
					}
					
					// Both return effects use the returns queue. returnCard and its ack choose
					// deck or hand by testing EoT_ReturnToDeck.
					if (effects[i].hasEffect(CardEffect.EoT_ReturnToDeck))
					{
						addCardToReturns(effects[i]);
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_ReturnToHand))
					{
						addCardToReturns(effects[i]);
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_Discard))
					{
						addCardToDiscards(effects[i]);
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_DiscardX))
					{
						addEntryToActions(TcgAction.DiscardCard, effects[i].getValue(CardEffect.EoT_DiscardX));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_DiscardHand))
					{
						List<Card> cards = TcgPlayer.hand.getDiscardAllList(effects[i]);
						
						if (cards != null)
						{
							for (int j = cards.Count - 1 ; j >= 0 ; j--)
							{
								addCardToDiscards(cards[j]);
							}
						}
						
						if (discards.Count > 1)
						{
							multipleDiscard = true;
						}
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_Exhaust))
					{
						addCardToExhausts(effects[i]);
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_ExhaustX))
					{
						addEntryToActions(TcgAction.ExhaustCard, effects[i].getValue(CardEffect.EoT_ExhaustX));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_DealXDamage))
					{
						NPC target = getLowestHealthTarget();
						
						if (target != null)
						{
							target.adjustHealth(-effects[i].getValue(CardEffect.EoT_DealXDamage));
						}
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_DealXDamageToAll))
					{
						for (int j = 0 ; j < npcAnims.Length ; j++)
						{
							if (npcAnims[j].isAlive())
							{
								npcAnims[j].getNPC().adjustHealth(-effects[i].getValue(CardEffect.EoT_DealXDamageToAll));
							}
						}
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_TakeXDamage))
					{
						TcgPlayer.adjustHealth(-effects[i].getValue(CardEffect.EoT_TakeXDamage));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_RestoreXHealth))
					{
						TcgPlayer.adjustHealth(effects[i].getValue(CardEffect.EoT_RestoreXHealth));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_RestoreXHealthPE))
					{
						// Heals per unspent energy: with 2 energy left and value 3 the player
						// heals 6.
						if (TcgPlayer.getEnergy() > 0)
						{
							TcgPlayer.adjustHealth(TcgPlayer.getEnergy() * effects[i].getValue(CardEffect.EoT_RestoreXHealthPE));
						}
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXArmour))
					{
						TcgPlayer.adjustArmour(effects[i].getValue(CardEffect.EoT_GainXArmour));
					}
					
					// Armour gain grows as health falls, capped by the value. With max health 50
					// the bands start at 40, 30, 20 and 10, so at 25 health with value 5 the
					// player gains 3, and at 40 or more only 1.
					if (effects[i].hasEffect(CardEffect.EoT_GainUpToXArmour))
					{
						int count = effects[i].getValue(CardEffect.EoT_GainUpToXArmour);
						int health = TcgPlayer.getHealth();
						int maxHealth = TcgPlayer.getMaxHealth();
						
						if (health >= (int) (maxHealth * 0.8))
						{
							if (count >= 1)
							{
								TcgPlayer.adjustArmour(1);
							}
						}
						else if (health >= (int) (maxHealth * 0.6))
						{
							TcgPlayer.adjustArmour(count >= 2 ? 2 : count);
						}
						else if (health >= (int) (maxHealth * 0.4))
						{
							TcgPlayer.adjustArmour(count >= 3 ? 3 : count);
						}
						else if (health >= (int) (maxHealth * 0.2))
						{
							TcgPlayer.adjustArmour(count >= 4 ? 4 : count);
						}
						else
						{
							TcgPlayer.adjustArmour(count >= 5 ? 5 : count);
						}
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXEvasion))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Evasion, effects[i].getValue(CardEffect.EoT_GainXEvasion));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXResist))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Resist, effects[i].getValue(CardEffect.EoT_GainXResist));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXHidden))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Hidden, effects[i].getValue(CardEffect.EoT_GainXHidden));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXDecoy))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Decoy, effects[i].getValue(CardEffect.EoT_GainXDecoy));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXSpikes))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Spikes, effects[i].getValue(CardEffect.EoT_GainXSpikes));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXPowerUp))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.PowerUp, effects[i].getValue(CardEffect.EoT_GainXPowerUp));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXStrength))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Strength, effects[i].getValue(CardEffect.EoT_GainXStrength));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXFocus))
					{
						TcgPlayer.adjustEffectCount(StatusEffect.Focus, effects[i].getValue(CardEffect.EoT_GainXFocus));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXHealth))
					{
						TcgPlayer.setMaxHealth(TcgPlayer.getMaxHealth() + effects[i].getValue(CardEffect.EoT_GainXHealth));
					}
					
					if (effects[i].hasEffect(CardEffect.EoT_GainXEnergy))
					{
						TcgPlayer.setMaxEnergy(TcgPlayer.getMaxEnergy() + effects[i].getValue(CardEffect.EoT_GainXEnergy));
					}
				}
			}
			
			proceedGame();
		}
		
		/// <summary>
		/// Runs one enemy's upkeep after it has acted. It picks the next intent, applies agony,
		/// burn and wound ticks on the shared stack scale, counts down daze, charm and morph, and
		/// handles damage aura and regeneration. Dead slots are skipped.
		/// </summary>
		private void endTurn (NPCAnim anim)
		{
			if (anim.isAlive())
			{
				NPC npc = anim.getNPC();
				npc.setNextIntent();
				
				if (npc.getEffectCount(StatusEffect.Agony) > 0)
				{
					int count = npc.getEffectCount(StatusEffect.Agony);
					int value = count >= 3 ? 5 + (count - 2) : (count == 2 ? 5 : 3);
					npc.adjustEffectCount(StatusEffect.Agony, -1);
					npc.adjustHealth(-value);
				}
				
				if (npc.getEffectCount(StatusEffect.Burn) > 0)
				{
					int count = npc.getEffectCount(StatusEffect.Burn);
					int value = count >= 3 ? 5 + (count - 2) : (count == 2 ? 5 : 3);

					// Regenerating enemies take double burn: 2 stacks deal 10 instead of 5, before
					// the regeneration heal of 3 below.
					if (npc.isRegenerating())
					{
						value *= 2;
					}

					npc.adjustEffectCount(StatusEffect.Burn, -1);
					npc.adjustHealth(-value);
				}
				
				if (npc.getEffectCount(StatusEffect.Wound) > 0)
				{
					int count = npc.getEffectCount(StatusEffect.Wound);
					int value = count >= 3 ? 5 + (count - 2) : (count == 2 ? 5 : 3);
					npc.adjustEffectCount(StatusEffect.Wound, -1);
					npc.adjustHealth(-value);
				}
				
				// These decrement by one whether or not the enemy has any stacks.
				npc.adjustEffectCount(StatusEffect.Daze, -1);
				npc.adjustEffectCount(StatusEffect.Charm, -1);
				npc.adjustEffectCount(StatusEffect.Morph, -1);
				
				// A damage aura costs the player 3 on each enemy turn. The particle depends on the
				// enemy type, and other types show none.
				if (npc.hasDamageAura())
				{
					TcgPlayer.adjustHealth(-3);

					switch (npc.getType())
					{
					case NPCType.LivingAir:
						TcgParticles.showCardEffect(CardID.ElectricOrb, anim);
						break;
					case NPCType.LivingEarth:
						TcgParticles.showCardEffect(CardID.VirulentOrb, anim);
						break;
					case NPCType.LivingFire:
						TcgParticles.showCardEffect(CardID.FlamingOrb, anim);
						break;
					case NPCType.LivingWater:
						TcgParticles.showCardEffect(CardID.FrozenOrb, anim);
						break;
					case NPCType.Treeman:
						TcgParticles.showCardEffect(CardID.VenomousOrb, anim);
						break;
					}
				}
				
				if (npc.isRegenerating())
				{
					npc.adjustHealth(3);
				}
			}
		}
		
		/// <summary>
		/// Ends the game once the player is down or no enemy slot is alive; after a win or loss,
		/// further calls do nothing. Loss is checked first, so if both sides fall together it
		/// counts as a loss. In either case gameEndTime starts the delay that update waits on.
		/// </summary>
		public void checkVictoryConditions ()
		{
			if (gameState != TcgGameState.PlayerWon  &&  gameState != TcgGameState.PlayerLost)
			{
				if (TcgPlayer.getHealth() <= 0)
				{
					gameState = TcgGameState.PlayerLost;
					gameEndTime = Sequencer.getCurrentTime();
					Singletons.client.handleGUIEvent(GUIEvent.FadeToBlack);
				}
				else
				{
					for (int i = 0 ; i < npcAnims.Length ; i++)
					{
						if (npcAnims[i].isAlive())
						{
							return;
						}
					}
				
					// A win clears the damage total.
					damageTaken = 0;
					gameState = TcgGameState.PlayerWon;
					gameEndTime = Sequencer.getCurrentTime();
					Singletons.client.handleGUIEvent(GUIEvent.FadeToBlack);
				}
			}
		}

		/// <summary>
		/// Completes animation steps. The end of the burn or of the enemy-indicator fade resumes
		/// proceedGame. A triggered cardAnim is freed, and its card is placed according to the ack
		/// ID and the current state.
		/// </summary>
		public void handleAnimEvent (AnimEvent e)
		{
			if (e.getID() == AnimEvent.ANIM_ENDED)
			{
				if (e.getMutator() == cardBurnBlender)
				{
					cardBurnAnim.setVisible(false);
					proceedGame();
				}
				else if (e.getMutator() == npcBlender)
				{
					npcIndicator.setVisible(false);
					npcIndicator.setOpacity(1f);
					proceedGame();
				}
			}
			else if (e.getID() == AnimEvent.TRIGGERED)
			{
				if (e.getSource() == cardAnim)
				{
					Card card = cardAnim.getCard();
					int ackID = cardAnim.getAckID();
					
					// The flying card is freed before the card is placed, because placing it can
					// raise pile events that start the next flight on cardAnim.
					cardAnim.setVisible(false);
					cardAnim.setCard(null);
					
					if (ackID == TcgGameScreen.CARD_DRAWN)
					{
						if (gameState == TcgGameState.Initialize)
						{
							// The first hidden slot takes the card. When no opening draws remain,
							// the opening pick begins: the player chooses one card to go to the
							// bottom of the deck.
							int selectedIndex = !selectableCards[0].isVisible() ? 0 : (!selectableCards[1].isVisible() ? 1 : 2);
							selectableCards[selectedIndex].setCard(card);
							selectableCards[selectedIndex].setVisible(true);
							
							if (drawsRemaining == 0)
							{
								gameState = TcgGameState.SelectCard;
								
								gfx.requestFocus(selectableCards[selectableCards[1].isVisible() ? 1 : 0]);
								
								infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Select a card to be placed at the bottom of the deck."));
								infoText.setPosition(0, 450);
								infoText.setVisible(true);
							}
						}
						else if (gameState == TcgGameState.PeekCards)
						{
							int selectedIndex = !selectableCards[0].isVisible() ? 0 : (!selectableCards[1].isVisible() ? 1 : 2);
							selectableCards[selectedIndex].setCard(card);
							selectableCards[selectedIndex].setVisible(true);
							
							if (peeksRemaining == 0)
							{
								gameState = TcgGameState.SelectPeek;
								
								gfx.requestFocus(selectableCards[selectableCards[1].isVisible() ? 1 : 0]);
								
								infoText.setText(Localization.getString(StrCat.TcgInfoTexts, "Discard any cards that you don't want to return to the deck."));
								infoText.setPosition(0, 450);
								infoText.setVisible(true);
								doneButton.setVisible(true);
							}
						}
						else
						{
							// A normal draw goes to the hand, or to the dump when the hand is
							// full. Either add raises CARD_ADDED, whose proceedGame starts the
							// next draw.
							if (TcgPlayer.hand.isFull())
							{
								TcgPlayer.dump.addCard(card, true);
							}
							else
							{
								TcgPlayer.hand.addCard(card);
							}
						}
						
						// Opening draws and peeks do not pass through the hand or the dump, so the
						// next one is started here.
						if (gameState == TcgGameState.Initialize  &&  drawsRemaining > 0)
						{
							drawInnateCard();
						}
						else if (gameState == TcgGameState.PeekCards  &&  peeksRemaining > 0)
						{
							peekCard();
						}
					}
					else if (ackID == TcgGameScreen.CARD_SELECTED)
					{
						// Opening pick: the chosen card goes into the deck with addCard, the other
						// two follow to the hand one by one, and the last one starts the first
						// turn. Deck adds raise no event this screen acts on, so the next step is
						// called directly.
						if (gameState == TcgGameState.Move1stCard)
						{
							gameState = TcgGameState.Move2ndCard;
							
							TcgPlayer.deck.addCard(card, true);
							
							showSelection(-1);
						}
						else if (gameState == TcgGameState.Move2ndCard)
						{
							gameState = TcgGameState.Move3rdCard;
							
							TcgPlayer.hand.addCard(card);
							
							showSelection(-1);
						}
						else if (gameState == TcgGameState.Move3rdCard)
						{
							TcgPlayer.hand.addCard(card);
							
							startTurn();
						}
						else if (gameState == TcgGameState.DiscardPeek)
						{
							// Back to SelectPeek, so the player can discard more cards or press
							// done.
							gameState = TcgGameState.SelectPeek;
							TcgPlayer.dump.addCard(card, true);
						}
						else if (gameState == TcgGameState.ReturnPeek)
						{
							// Deck adds raise no event this screen acts on, so the return loop is
							// driven from here.
							TcgPlayer.deck.addCardToTop(card);
							returnPeek();
						}
					}
					else if (ackID == TcgGameScreen.CARD_RECALLED)
					{
						// The recall chain continues here for the same reason, and when it ends
						// any pending draws resume.
						TcgPlayer.deck.addCard(card, true);

						if (recallsRemaining > 0)
						{
							recallCard();
						}
						else if (drawsRemaining > 0)
						{
							drawCard();
						}
					}
					else if (ackID == TcgGameScreen.CARD_PLAYED)
					{
						// Adding to the dump raises CARD_ADDED, whose proceedGame starts the next
						// queued step.
						TcgPlayer.hand.removeCard(card);
						TcgPlayer.dump.addCard(card, true);
						
						// After the last of several discards the flag is lowered; a single discard
						// shows the hidden hand cards straight away.
						if (discards.Count == 0)
						{
							if (multipleDiscard)
							{
								multipleDiscard = false;
							}
							else
							{
								handAnim.showHiddenCards();
							}
						}
					}
					else if (ackID == TcgGameScreen.ENCHANT_PLAYED)
					{
						// Moves the card from hand to buffs. A CARD_ADDED on the buffs only
						// continues a pending expiry; it does not call proceedGame.
						TcgPlayer.hand.removeCard(card);
						TcgPlayer.buffs.addCard(card);
						
						handAnim.showHiddenCards();
					}
					else if (ackID == TcgGameScreen.ENCHANT_EXPIRED)
					{
						// The expired card goes to the dump, whose CARD_ADDED continues
						// proceedGame.
						TcgPlayer.buffs.removeCard(card);
						
						buffsAnim.showHiddenCards();
						TcgPlayer.dump.addCard(card, true);
					}
					else if (ackID == TcgGameScreen.ENCHANT_RETURNED)
					{
						TcgPlayer.buffs.removeCard(card);
						buffsAnim.showHiddenCards();
						
						// The same test as in returnCard: deck-return cards go back into the draw
						// pile, and the rest go to the hand.
						if (card.hasEffect(CardEffect.EoT_ReturnToDeck))
						{
							TcgPlayer.deck.addCard(card, true);
						}
						else
						{
							TcgPlayer.hand.addCard(card);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reports whether the screen is busy. It is busy with a card or burn in flight, during a
		/// multi-discard, the opening moves, or the peek reveal, discard and return steps, and in
		/// PlayCards with any pending draw, recall or queued card. Input, hand play and the
		/// end-turn button are blocked while it is true.
		/// </summary>
		public bool waitForAnim ()
		{
			if (!multipleDiscard  &&  !cardAnim.isVisible()  &&  !cardBurnAnim.isVisible()  &&  gameState != TcgGameState.Move1stCard  &&  gameState != TcgGameState.Move2ndCard  &&  gameState != TcgGameState.Move3rdCard  &&  (gameState != TcgGameState.PlayCards  ||  (drawsRemaining <= 0  &&  recallsRemaining <= 0  &&  expired.Count <= 0  &&  returns.Count <= 0  &&  discards.Count <= 0  &&  exhausts.Count <= 0))  &&  (gameState != TcgGameState.PeekCards  ||  peeksRemaining <= 0)  &&  gameState != TcgGameState.DiscardPeek  &&  gameState != TcgGameState.ReturnPeek)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Starts the next pending step. It is called after each step finishes and starts one
		/// queued item per call. With nothing queued it advances the phase: StartTurn to PlayCards
		/// with the turn's draws, EndTurn and each HandleNPC state to the next enemy, and finally
		/// an extra turn if one is owed.
		/// </summary>
		private void proceedGame ()
		{
			// These phases wait for player input, or the game is over, so nothing is started.
			if (currentAction != TcgAction.Undefined  ||  gameState == TcgGameState.SelectPeek  ||  gameState == TcgGameState.DiscardPeek  ||  gameState == TcgGameState.ReturnPeek  ||  gameState == TcgGameState.PlayerWon  ||  gameState == TcgGameState.PlayerLost)
			{
				return;
			}
			
			// Peek reveals are started before the queues, and the chain below still runs
			// afterwards.
			if (gameState == TcgGameState.PeekCards  &&  peeksRemaining > 0)
			{
				peekCard();
			}

			// The order of these conditionals should not be changed

			if (returns.Count > 0)
			{
				returnCard();
			}
			else if (expired.Count > 0)
			{
				expireCard();
			}
			else if (exhausts.Count > 0)
			{
				exhaustCard();
			}
			else if (discards.Count > 0)
			{
				discardCard();
			}
			else if (recallsRemaining > 0)
			{
				recallCard();
			}
			else if (drawsRemaining > 0)
			{
				drawCard();
			}
			else if (actions.Count > 0)
			{
				handleAction();
			}
			else if (gameState == TcgGameState.StartTurn)
			{
				// Reached when startTurn had expiries to resolve. Once they are done, the turn's
				// normal draw happens here.
				gameState = TcgGameState.PlayCards;
				drawCards(3 - TcgPlayer.hand.getCombinedCardValues(CardEffect.DrawXLessCards));
				gfx.requestFocus(healthAnim);
			}
			else if (gameState == TcgGameState.EndTurn)
			{
				// Enemies act in slot order 0, 4, 1, 3, 2, from the outside in, so the state names
				// count turns, not slots. Each enemy's upkeep runs when the next state is entered,
				// at the end of its indicator fade.
				gameState = TcgGameState.HandleNPC0;
				handleNPCTurn(npcAnims[0]);
			}
			else if (gameState == TcgGameState.HandleNPC0)
			{
				endTurn(npcAnims[0]);
				gameState = TcgGameState.HandleNPC1;
				handleNPCTurn(npcAnims[4]);
			}
			else if (gameState == TcgGameState.HandleNPC1)
			{
				endTurn(npcAnims[4]);
				gameState = TcgGameState.HandleNPC2;
				handleNPCTurn(npcAnims[1]);
			}
			else if (gameState == TcgGameState.HandleNPC2)
			{
				endTurn(npcAnims[1]);
				gameState = TcgGameState.HandleNPC3;
				handleNPCTurn(npcAnims[3]);
			}
			else if (gameState == TcgGameState.HandleNPC3)
			{
				endTurn(npcAnims[3]);
				gameState = TcgGameState.HandleNPC4;
				handleNPCTurn(npcAnims[2]);
			}
			else if (gameState == TcgGameState.HandleNPC4)
			{
				// The middle slot acts last, and then a new player turn begins.
				endTurn(npcAnims[2]);
				startTurn();
			}
			else if (takeAnotherTurn)
			{
				// An extra turn starts only when nothing else is pending and no other phase branch
				// applied.
				takeAnotherTurn = false;
				startTurn();
			}
		}
		
		/// <summary>
		/// Starts one enemy's action. It marks the enemy with the indicator, whose fade end calls
		/// proceedGame, and plays the attack or intent animation depending on whether the intent
		/// deals damage. finishNPCTurn, which is not called within this class, resolves the intent.
		/// A dead slot moves straight to the next step.
		/// </summary>
		private void handleNPCTurn (NPCAnim anim)
		{
			if (anim.isAlive())
			{
				npcIndicator.setPosition(anim.getX(), anim.getY());
				npcIndicator.setVisible(true);
				npcBlender.start();

				if (anim.getNPC().getIntent().getDamage() > 0)
				{
					anim.showAttackAnim();
				}
				else
				{
					anim.showIntentAnim();
				}
			}
			else
			{
				proceedGame();
			}
		}
		
		/// <summary>
		/// Resolves an enemy's intent: damage through the player's defences and the side effects of
		/// the hit, then the enemy's own healing, armour and status gains.
		/// </summary>
		public void finishNPCTurn (NPCAnim anim)
		{
			Intent intent = anim.getNPC().getIntent();
			
			if (intent.getDamage() > 0)
			{
				// Counted before the damage, because getModifiedDamageToPlayer uses up a decoy;
				// Break is blocked whenever a decoy was up for this hit.
				int decoyCount = TcgPlayer.getEffectCount(StatusEffect.Decoy);
				int damage = getModifiedDamageToPlayer(anim.getNPC(), intent.getDamage());
				TcgPlayer.adjustHealth(-damage);
				
				switch (intent.getIcon())
				{
					case IntentIcon.Curse:
						// A status card is added only if some damage got through. The intent's own
						// card is used when one is set; otherwise createCurse is called with -1.
						if (damage > 0)
						{
							if (intent.getCardID() != CardID.Undefined)
							{
								TcgPlayer.deck.addCardToTop(TcgData.createCard(intent.getCardID()));
							}
							else
							{
								TcgPlayer.deck.addCardToTop(TcgData.createCurse(-1));
							}
						}
						break;
					case IntentIcon.Poison:
						if (damage > 0)
						{
							if (intent.getCardID() != CardID.Undefined)
							{
								TcgPlayer.deck.addCardToTop(TcgData.createCard(intent.getCardID()));
							}
							else
							{
								TcgPlayer.deck.addCardToTop(TcgData.createPoison(-1));
							}
						}
						break;
					case IntentIcon.Disease:
						if (damage > 0)
						{
							if (intent.getCardID() != CardID.Undefined)
							{
								TcgPlayer.deck.addCardToTop(TcgData.createCard(intent.getCardID()));
							}
							else
							{
								TcgPlayer.deck.addCardToTop(TcgData.createDisease(-1));
							}
						}
						break;
					case IntentIcon.Burn:
						if (damage > 0)
						{
							TcgPlayer.deck.addCardToTop(TcgData.createCard(CardID.Burn));
						}
						break;
					case IntentIcon.Chill:
						if (damage > 0)
						{
							TcgPlayer.deck.addCardToTop(TcgData.createCard(CardID.Chill));
						}
						break;
					case IntentIcon.Fear:
						if (damage > 0)
						{
							TcgPlayer.deck.addCardToTop(TcgData.createCard(CardID.Fear));
						}
						break;
					case IntentIcon.Shock:
						if (damage > 0)
						{
							TcgPlayer.deck.addCardToTop(TcgData.createCard(CardID.Shock));
						}
						break;
					case IntentIcon.Stun:
						if (damage > 0)
						{
							TcgPlayer.deck.addCardToTop(TcgData.createCard(CardID.Stun));
						}
						break;
					case IntentIcon.Wound:
						if (damage > 0)
						{
							TcgPlayer.deck.addCardToTop(TcgData.createCard(CardID.Wound));
						}
						break;
					case IntentIcon.Break:
						if (decoyCount == 0)
						{
							TcgPlayer.setArmour(0);
							TcgPlayer.setEffectCount(StatusEffect.Evasion, 0);
						}
						break;
					case IntentIcon.Double:
						// Double runs the whole enemy turn again once: the flag is set and
						// handleNPCTurn replays the turn, and the second resolution clears the
						// flag.
						if (doubleAttack)
						{
							doubleAttack = false;
						}
						else
						{
							doubleAttack = true;
							handleNPCTurn (anim);
						}
						break;
				}
			}
			
			if (intent.getHealing() > 0)
			{
				anim.getNPC().adjustHealth(intent.getHealing());
			}
			
			if (intent.getArmour() > 0)
			{
				anim.getNPC().adjustArmour(intent.getArmour());
			}
			
			if (intent.getEffect() != StatusEffect.Undefined)
			{
				switch (intent.getEffect())
				{
					case StatusEffect.Evasion:
						anim.getNPC().adjustEffectCount(StatusEffect.Evasion, intent.getValue());
						break;
					case StatusEffect.Hidden:
						anim.getNPC().adjustEffectCount(StatusEffect.Hidden, intent.getValue());
						break;
					case StatusEffect.Resist:
						anim.getNPC().adjustEffectCount(StatusEffect.Resist, intent.getValue());
						break;
					case StatusEffect.Spikes:
						anim.getNPC().adjustEffectCount(StatusEffect.Spikes, intent.getValue());
						break;
					case StatusEffect.Strength:
						anim.getNPC().adjustEffectCount(StatusEffect.Strength, intent.getValue());
						break;
					case StatusEffect.PowerUp:
						anim.getNPC().adjustEffectCount(StatusEffect.PowerUp, intent.getValue());
						break;
					case StatusEffect.Summon:
						// Summons happen only for Bebe, which fills free slots with the two
						// hookler types.
						if (anim.getNPC().getType() == NPCType.Bebe)
						{
							summonNPCs(NPCType.HooklerL, NPCType.HooklerR, intent.getValue());
						}
						break;
				}
			}
		}

		/// <summary>
		/// Fills free slots in the order 1, 3, 0, 4, alternating the left and right types. Occupied
		/// slots are skipped, and summons beyond the free slots are lost. The middle slot is never
		/// used.
		/// </summary>
		private void summonNPCs (NPCType left, NPCType right, int count)
		{
			if (count > 0  &&  summonNPC(left, 1))
			{
				count--;
			}
			
			if (count > 0  &&  summonNPC(right, 3))
			{
				count--;
			}

			if (count > 0  &&  summonNPC(left, 0))
			{
				count--;
			}

			if (count > 0  &&  summonNPC(right, 4))
			{
				count--;
			}
		}
		
		/// <summary>
		/// Places a new NPC only in an empty slot and reports whether it did.
		/// </summary>
		private bool summonNPC (NPCType type, int index)
		{
			if (!npcAnims[index].isAlive())
			{
				TcgParticles.showCardEffect(CardID.ScrollOfSummoning, npcAnims[index]);
				npcAnims[index].setNPC(new NPC(type));
				
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// True when anim is the enemy slot under the cursor; anims that are not enemy slots give
		/// false.
		/// </summary>
		private bool isCurrentTarget (AnimObject anim)
		{
			for (int i = 0 ; i < npcAnims.Length ; i++)
			{
				if (anim == npcAnims[i])
				{
					return currentTarget == i;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Moves the cursor to the given enemy slot, but only while the cursor is showing.
		/// </summary>
		private void selectTarget (AnimObject anim)
		{
			if (attackCursor.isVisible())
			{
				for (int i = 0 ; i < npcAnims.Length ; i++)
				{
					if (anim == npcAnims[i])
					{
						attackCursor.setPosition(npcAnims[i].getX(), npcAnims[i].getY());
						currentTarget = i;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Routes mouse, keyboard, gamepad and focus input. Nothing is handled while the screen,
		/// the buffs or the hand are busy, so input cannot interleave with a card flight.
		/// </summary>
		public void handleInputEvent (InputEvent e)
		{
			if (waitForAnim()  ||  buffsAnim.waitForAnim()  ||  handAnim.waitForAnim())
			{
				return;
			}
			
			switch (e.getID())
			{
				case InputEvent.ACTION_EVENT:
					if (e.getSource() == menuIcon)
					{
						// The menu can be opened only during PlayCards.
						if (gameState == TcgGameState.PlayCards)
						{
							Singletons.client.handleGUIEvent(GUIEvent.MainMenu);
						}
					}
					else if (e.getSource() == endTurnButton)
					{
						if (gameState == TcgGameState.PlayCards)
						{
							endTurn();
						}
					}
					else if (e.getSource() == doneButton)
					{
						if (gameState == TcgGameState.SelectPeek)
						{
							returnPeek();
						}
					}
					break;
				case InputEvent.MOUSE_PRESSED:
					if (e.getButton() == InputEvent.LEFT_BUTTON)
					{
						if (e.getSource() is NPCAnim)
						{
							if (gameState == TcgGameState.SelectTarget)
							{
								// On mobile, the first tap on another enemy only moves the cursor
								// and a second tap plays the card. On desktop, hovering has
								// already moved the cursor, so a click plays at once.
								if (Singletons.MOBILE  &&  !isCurrentTarget(e.getSource()))
								{
									selectTarget(e.getSource());
								}
								else
								{
									playCard(attackCard);
									attackCard = null;
								}
							}
						}
						else if (e.getSource() is CardAnim)
						{
							handleEnterButton(e);
						}
					}
					break;
				case InputEvent.MOUSE_RELEASED:
					if (e.getSource() is ButtonAnim)
					{
						gfx.requestFocus(healthAnim);
					}
					break;
				case InputEvent.MOUSE_ENTERED:
					// Hover moves the cursor or the focus. It is disabled on mobile, where taps do
					// this.
					if (!Singletons.MOBILE)
					{
						if (e.getSource() is NPCAnim)
						{
							selectTarget(e.getSource());
						}
						else if (e.getSource() is CardAnim)
						{
							gfx.requestFocus(e.getSource());
						}
					}
					break;
				case InputEvent.KEY_PRESSED:
				case InputEvent.KEY_HELD_DOWN:
				{
					KeyCode key = e.getKey().keyCode;

					if (key == KeyCode.Keypad8  ||  key == KeyCode.UpArrow)
					{
						handleMoveNorth(e);
					}
					else if (key == KeyCode.Keypad2  ||  key == KeyCode.DownArrow)
					{
						handleMoveSouth(e);
					}
					else if (key == KeyCode.Keypad4  ||  key == KeyCode.LeftArrow)
					{
						handleMoveWest(e);
					}
					else if (key == KeyCode.Keypad6  ||  key == KeyCode.RightArrow)
					{
						handleMoveEast(e);
					}
					else if (key == KeyCode.Escape)
					{
						
						// Escape backs out in order: it cancels targeting, finishes the peek, or
						// opens the menu.
						if (attackCursor.isVisible())
						{
							hideAttackCursor();
						}
						else if (gameState == TcgGameState.SelectPeek)
						{
							returnPeek();
						}
						else if (gameState == TcgGameState.PlayCards)
						{
							Singletons.client.handleGUIEvent(GUIEvent.MainMenu);
						}
					}
					else if (key == KeyCode.Tab)
					{
						handleTabButton(e);
					}
					else if (key == KeyCode.Space  ||  key == KeyCode.Return  ||  key == KeyCode.KeypadEnter)
					{
						handleEnterButton(e);
					}
					
					// Custom gamepads add buttons on top of the keys: Select opens the menu, Y
					// ends the turn, B backs out, A confirms, and L and R switch between hand and
					// buffs.
					if (gfx.getGamepadType() == GamepadType.Custom)
					{
						if (key == Gamepad.getKeyCode(Gamepad.Select))
						{
							if (gameState == TcgGameState.PlayCards)
							{
								Singletons.client.handleGUIEvent(GUIEvent.MainMenu);
							}
						}
						else if (key == Gamepad.getKeyCode(Gamepad.Y))
						{
							if (gameState == TcgGameState.PlayCards)
							{
								endTurn();
							}
						}
						else if (key == Gamepad.getKeyCode(Gamepad.B))
						{
							if (attackCursor.isVisible())
							{
								hideAttackCursor();
							}
							else if (gameState == TcgGameState.SelectPeek)
							{
								returnPeek();
							}
						}
						else if (key == Gamepad.getKeyCode(Gamepad.A))
						{
							handleEnterButton(e);
						}
						else if (key == Gamepad.getKeyCode(Gamepad.L))
						{
							handleTabButton(e);
						}
						else if (key == Gamepad.getKeyCode(Gamepad.R))
						{
							handleTabButton(e);
						}
					}
				}
					break;
				case InputEvent.GAMEPAD_INPUT:
					if (e.getButton() == InputEvent.LEFT_STICK  ||  e.getButton() == InputEvent.RIGHT_STICK)
					{
						// A stick push past HIGH_FORCE counts as one direction, with vertical
						// checked first; negative Y is north.
						if (e.getStickForceY() <= -Gamepad.HIGH_FORCE)
						{
							handleMoveNorth(e);
						}
						else if (e.getStickForceY() >= Gamepad.HIGH_FORCE)
						{
							handleMoveSouth(e);
						}
						else if (e.getStickForceX() <= -Gamepad.HIGH_FORCE)
						{
							handleMoveWest(e);
						}
						else if (e.getStickForceX() >= Gamepad.HIGH_FORCE)
						{
							handleMoveEast(e);
						}
						
					}
					break;
				case InputEvent.ARROW_PRESSED:
				case InputEvent.ARROW_HELD_DOWN:
					if (e.getButton() == InputEvent.ARROW_UP)
					{
						handleMoveNorth(e);
					}
					else if (e.getButton() == InputEvent.ARROW_DOWN)
					{
						handleMoveSouth(e);
					}
					else if (e.getButton() == InputEvent.ARROW_LEFT)
					{
						handleMoveWest(e);
					}
					else if (e.getButton() == InputEvent.ARROW_RIGHT)
					{
						handleMoveEast(e);
					}
					break;
				case InputEvent.FOCUS_GAINED:
					if (e.getSource() is CardAnim)
					{
						SoundDefines.playSound(Sound.SelectSpell);
						
						// The glow follows the focused card. On mobile it is moved but stays
						// hidden.
						selectableGlow.setPosition(e.getSource().getX(), e.getSource().getY());
						
						if (!Singletons.MOBILE)
						{
							selectableGlow.setVisible(true);
						}
					}
					break;
				case InputEvent.FOCUS_LOST:
					if (gfx.getFocusRequester() == null)
					{
						gfx.cancelFocusRequest();
					}
					break;
			}
		}
		
		/// <summary>
		/// Confirm action. On a face-up card it picks the card for the bottom of the deck during
		/// the opening, or discards it during a peek. On healthAnim it plays the selected hand
		/// card, or ends the turn when Ctrl is held.
		/// </summary>
		private void handleEnterButton (InputEvent e)
		{
			if (e.getSource() is CardAnim)
			{
				if (gameState == TcgGameState.SelectCard)
				{
					infoText.setText(null);
					infoText.setVisible(false);
					
					selectableGlow.setVisible(false);
					
					gameState = TcgGameState.Move1stCard;
					// Any source other than slots 0 and 1 is taken as slot 2.
					showSelection(e.getSource() == selectableCards[0] ? 0 : (e.getSource() == selectableCards[1] ? 1 : 2));

					gfx.requestFocus(healthAnim);
				}
				else if (gameState == TcgGameState.SelectPeek)
				{
					discardPeek(e.getSource() == selectableCards[0] ? 0 : (e.getSource() == selectableCards[1] ? 1 : 2));
				}
			}
			else if (e.getSource() == healthAnim)
			{
				if (gfx.ctrlPressed())
				{
					if (gameState == TcgGameState.PlayCards)
					{
						endTurn();
					}
				}
				else if (handAnim.getSelected() != -1)
				{
					handAnim.playSelectedCard();
				}
			}
		}
		
		/// <summary>
		/// Switches keyboard selection between hand and buffs. Each side's last selection is
		/// restored while it is still in range; otherwise that side's last card is selected. With
		/// nothing selected, it starts at the first hand card, and an empty target side leaves the
		/// selection where it is.
		/// </summary>
		private void handleTabButton (InputEvent e)
		{
			if (handAnim.getSelected () >= 0)
			{
				if (TcgPlayer.buffs.getCardCount() > 0)
				{
					if (buffsAnim.getLastSelect() >= 0  &&  buffsAnim.getLastSelect() < TcgPlayer.buffs.getCardCount())
					{
						buffsAnim.setSelected (buffsAnim.getLastSelect());
					}
					else
					{
						buffsAnim.setSelected (TcgPlayer.buffs.getCardCount() - 1);
					}

					handAnim.setSelected (-1);
				}
			}
			else if (buffsAnim.getSelected () >= 0)
			{
				if (TcgPlayer.hand.getCardCount() > 0)
				{
					if (handAnim.getLastSelect() >= 0  &&  handAnim.getLastSelect() < TcgPlayer.hand.getCardCount())
					{
						handAnim.setSelected (handAnim.getLastSelect());
					}
					else
					{
						handAnim.setSelected (TcgPlayer.hand.getCardCount () - 1);
					}

					buffsAnim.setSelected (-1);
				}
			}
			else
			{
				handAnim.setSelected (0);
			}
		}
		
		/// <summary>
		/// Up and down cycle through the buffs, wrapping at both ends, but only while a buff is
		/// selected and the event comes from healthAnim. Example: with 3 buffs, moving north from 0
		/// goes to 2.
		/// </summary>
		private void handleMoveNorth (InputEvent e)
		{
			if (e.getSource() == healthAnim  &&  buffsAnim.getSelected() != -1)
			{
				int index = buffsAnim.getSelected() - 1;
				
				if (index >= 0)
				{
					buffsAnim.setSelected(index);
				}
				else
				{
					buffsAnim.setSelected (TcgPlayer.buffs.getCardCount() - 1);
				}
			}
		}
		
		private void handleMoveSouth (InputEvent e)
		{
			if (e.getSource() == healthAnim  &&  buffsAnim.getSelected() != -1)
			{
				int index = buffsAnim.getSelected() + 1;
				
				if (index < TcgPlayer.buffs.getCardCount())
				{
					buffsAnim.setSelected(index);
				}
				else
				{
					buffsAnim.setSelected(0);
				}
			}
		}

		/// <summary>
		/// Right moves focus between visible face-up cards. On healthAnim it moves the attack
		/// cursor or the hand selection, wrapping from the last card to the first; with nothing
		/// selected it selects the first hand card.
		/// </summary>
		private void handleMoveEast (InputEvent e)
		{
			if (e.getSource() is CardAnim)
			{
				if (e.getSource() == selectableCards[0])
				{
					if (selectableCards[1].isVisible())
					{
						gfx.requestFocus(selectableCards[1]);
					}
					else if (selectableCards[2].isVisible())
					{
						gfx.requestFocus(selectableCards[2]);
					}
				}
				else if (e.getSource() == selectableCards[1])
				{
					if (selectableCards[2].isVisible())
					{
						gfx.requestFocus(selectableCards[2]);
					}
				}
			}
			else if (e.getSource() == healthAnim)
			{
				if (attackCursor.isVisible())
				{
					moveAttackCursor(1);
				}
				else if (handAnim.getSelected() != -1)
				{
					int index = handAnim.getSelected() + 1;
					
					if (index < TcgPlayer.hand.getCardCount())
					{
						handAnim.setSelected(index);
					}
					else
					{
						handAnim.setSelected(0);
					}
				}
				else
				{
					handAnim.setSelected(0);
				}
			}
		}
		
		/// <summary>
		/// Mirror of handleMoveEast, except that with nothing selected it starts from the last hand
		/// card.
		/// </summary>
		private void handleMoveWest (InputEvent e)
		{
			if (e.getSource() is CardAnim)
			{
				if (e.getSource() == selectableCards[2])
				{
					if (selectableCards[1].isVisible())
					{
						gfx.requestFocus(selectableCards[1]);
					}
					else if (selectableCards[0].isVisible())
					{
						gfx.requestFocus(selectableCards[0]);
					}
				}
				else if (e.getSource() == selectableCards[1])
				{
					if (selectableCards[0].isVisible())
					{
						gfx.requestFocus(selectableCards[0]);
					}
				}
			}
			else if (e.getSource() == healthAnim)
			{
				if (attackCursor.isVisible())
				{
					moveAttackCursor(-1);
				}
				else if (handAnim.getSelected() != -1)
				{
					int index = handAnim.getSelected() - 1;
					
					if (index >= 0)
					{
						handAnim.setSelected(index);
					}
					else
					{
						handAnim.setSelected(TcgPlayer.hand.getCardCount() - 1);
					}
				}
				else
				{
					handAnim.setSelected(TcgPlayer.hand.getCardCount() - 1);
				}
			}
		}
				
		/// <summary>
		/// Reacts to pile changes. A card added to the dump or the hand continues proceedGame, a
		/// card added to the buffs continues a pending expiry, and an exhausted card refreshes the
		/// hand before continuing.
		/// </summary>
		public void handleTcgEvent (TcgEvent e)
		{
			switch (e.getID())
			{
				case Tcg.Logic.TcgEvent.CARD_ADDED:
					if (e.getSource() == TcgPlayer.dump)
					{
						proceedGame();
					}
					else if (e.getSource() == TcgPlayer.hand)
					{
						proceedGame();
					}
					else if (e.getSource() == TcgPlayer.buffs)
					{
						if (expired.Count > 0)
						{
							expireCard();
						}
					}
					break;
				case Tcg.Logic.TcgEvent.CARD_EXHAUSTED:
				{
					// canUpdateHandAnim reports the opposite of multipleDiscard, so the flag is
					// lowered just for these two calls and then restored for the rest of the
					// discard run.
					bool tempMultipleDiscard = multipleDiscard;
					
					multipleDiscard = false;
					handAnim.showHiddenCards();
					handAnim.updateAnims();
					
					multipleDiscard = tempMultipleDiscard;
					proceedGame();
				}
					break;
			}
		}

		/// <summary>
		/// Called on update. It ends the game 3000 on the Sequencer clock after the win or loss,
		/// and enables the end-turn and done buttons only when their phase is idle. setEnabled is
		/// called only when the value changes.
		/// </summary>
		public override void update ()
		{
			if (gameEndTime > 0  &&  Sequencer.getCurrentTime() > gameEndTime + 3000)
			{
				gameEndTime = 0;
				Singletons.client.handleGUIEvent(GUIEvent.TcgGameEnded);
			}
			
			// End turn also stays disabled while a prompt is showing.
			bool endTurnEnabled = gameState == TcgGameState.PlayCards  &&  !waitForAnim()  &&  !infoText.isVisible();
			
			if (endTurnButton.isEnabled() != endTurnEnabled)
			{
				endTurnButton.setEnabled(endTurnEnabled);
			}
			
			bool doneEnabled = gameState == TcgGameState.SelectPeek  &&  !waitForAnim();
			
			if (doneButton.isEnabled() != doneEnabled)
			{
				doneButton.setEnabled(doneEnabled);
			}
		}
	}
}
