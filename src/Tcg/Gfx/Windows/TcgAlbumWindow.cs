/*
 * A trading card album window: the player pages through album slots, adds known cards to or
 * removes them from a draft deck, spends magic dust to unlock locked cards, and saves or resets
 * the deck. `deck` is the working deck that clicks change, while `copy` holds the last saved
 * state. Reset and hide restore `deck` from `copy`, and save writes `deck` to Achievements and
 * takes a new `copy`. updateAnims redraws every widget from the deck, both scroll positions and
 * hilitedCard, and runs after almost every change. Input is ignored while waitForAnim is set, and
 * the mover, blender and indexer mutators report their end through handleAnimEvent.
 */
using System;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue;
using Tcg.Gfx.Anims;
using Tcg.Gfx.Screens;
using Tcg.Logic;
using UnityEngine;

namespace Tcg.Gfx.Windows {
public class TcgAlbumWindow : WindowAnim, AnimListener, InputListener {
	/// <summary>
	/// BUTTONS is the number of deck buttons shown at once, and SLOTS the album slots shown as two
	/// rows of SLOTS/2. CARDS is the number of album card IDs, which run from 41 to 41 + CARDS - 1.
	/// </summary>
	public const int BUTTONS = 10;
	public const int SLOTS = 10;
	public const int CARDS = 250;

	/// <summary>
	/// Returns five ints: entries 0 to 3 come from a table lookup on a rolled total, and entry 4
	/// holds the total itself. A game type not listed leaves the total at 0, so every entry is 0.
	/// </summary>
	public static int[] getCardRewards(TcgGameType gameType) {
		var result = new int[5];
		var count = 0;
		switch (gameType) {
			case TcgGameType.Tutorial: count = 1; break;
			case TcgGameType.Casual: count += 1 + RNG.random(3); break;
			case TcgGameType.Normal: count += 4 + RNG.random(3); break;
			case TcgGameType.Heroic: count += 7 + RNG.random(3); break;
			case TcgGameType.Mythic: count += 8 + RNG.random(3) + RNG.random(3); break;
		}
		// When the TCG_GAMES_WON statistic is exactly 52, the rolled total is replaced by 12, so
		// result[3] = 1 and result[4] = 12 whatever the game type.
		if (Statistics.get(Statistic.TCG_GAMES_WON) == 52)
			count = 12;
		// Worked cases: a total of 4 gives result[0] = 2, a total of 6 gives result[0] = 1 and
		// result[1] = 1, and a total of 8 gives result[2] = 1. A total of 0 or above 12 matches no
		// case and leaves entries 0 to 3 at zero.
		switch (count) {
			case 1: result[0] = 1; break;
			case 2: result[0] = 1; break;
			case 3: result[1] = 1; break;
			case 4: result[0] = 2; break;
			case 5: result[1] = 1; break;
			case 6: result[1] = 1; result[0] = 1; break;
			case 7: result[1] = 1; result[0] = 1; break;
			case 8: result[2] = 1; break;
			case 9: result[2] = 1; result[0] = 1; break;
			case 10: result[2] = 1; result[1] = 1; break;
			case 11: result[2] = 1; result[1] = 1; result[0] = 1; break;
			case 12: result[3] = 1; break;
		}
		result[4] = count;
		return result;
	}

	/// <summary>
	/// Rolls "2D6" four times and puts each total into one of four buckets: 6 to 8 into index 0, 3,
	/// 5, 9 and 11 into index 1, 4 and 10 into index 2, and 2 and 12 into index 3. For example,
	/// rolls of 7, 7, 4 and 12 give {2, 0, 1, 1} before the final increment.
	/// </summary>
	public static int[] getBoosterCards() {
		var result = new int[4];
		for (var idx = 0; idx < 4; idx++) {
			switch (Rogue.Logic.Dice.roll("2D6")) {
				case 6:
				case 7:
				case 8:
					result[0]++;
					break;
				case 3:
				case 5:
				case 9:
				case 11:
					result[1]++;
					break;
				case 4:
				case 10:
					result[2]++;
					break;
				case 2:
				case 12:
					result[3]++;
					break;
			}
		}
		// Index 2 always gains one more after the rolls, so the example above returns {2, 0, 2,
		// 1}, and the entries sum to five when every roll hits a listed total.
		result[2]++;
		return result;
	}

	/// <summary>
	/// Indexed by the padlock index from getPadlockIndex: 0 Common, 1 Uncommon, 2 Unique, 3
	/// Legendary. The same index is used as the magicPadlock image frame, which is how unlockCard
	/// and handleAnimEvent read the cost back.
	/// </summary>
	static int[] UNLOCK_COSTS = { 20, 40, 80, 160 };
	/// <summary>
	/// Deck button backgrounds in the same color order that updateAnims uses: default, Uncommon,
	/// Unique, Legendary.
	/// </summary>
	private static Texture2D[] TEXTURES = { (Texture2D)Resources.Load("tcg/images/interface/titleButton0"), (Texture2D)Resources.Load("tcg/images/interface/titleButton1"), (Texture2D)Resources.Load("tcg/images/interface/titleButton2"), (Texture2D)Resources.Load("tcg/images/interface/titleButton3") };
	private static Texture2D DRAFTED_TEXTURE = (Texture2D)Resources.Load("tcg/images/interface/drafted");

	/// <summary>
	/// The starting deck used when Achievements holds no saved deck. Its ten cards meet the minimum
	/// of 10 that updateAnims requires before saving is allowed.
	/// </summary>
	private static Deck createBasicDeck() {
		var result = new Deck(DeckType.Draft);
		result.addCard(TcgData.getCard(CardID.Hack), true);
		result.addCard(TcgData.getCard(CardID.Slash), true);
		result.addCard(TcgData.getCard(CardID.Smash), true);
		result.addCard(TcgData.getCard(CardID.Chop), true);
		result.addCard(TcgData.getCard(CardID.Block), true);
		result.addCard(TcgData.getCard(CardID.Dodge), true);
		result.addCard(TcgData.getCard(CardID.Parry), true);
		result.addCard(TcgData.getCard(CardID.Hold), true);
		result.addCard(TcgData.getCard(CardID.Fend), true);
		result.addCard(TcgData.getCard(CardID.Entrap), true);
		return result;
	}

	/// <summary>
	/// Null until getDeck loads it. Every add or remove goes to this object, and it is replaced by
	/// a new Deck built from copy on reset or when hide discards changes.
	/// </summary>
	private Deck deck;
	private Deck copy;
	/// <summary>
	/// Set by every add or remove and cleared by save, reset and hide. It enables the reset and
	/// save buttons and makes hide restore copy.
	/// </summary>
	private bool cardsChanged;

	private TextAnim magicDustText;
	private ScrollBarAnim deckScrollBar;
	private ScrollBarAnim cardScrollBar;
	private ImageAnim deckCounter;
	private ButtonAnim[] deckButtons;
	private ImageAnim[] deckCosts;
	private ButtonAnim resetButton;
	private ButtonAnim saveButton;
	private ImageAnim albumGlow;
	private CardAnim[] cardAnims;
	private ImageAnim[] drafts;
	private TextAnim[] cardNumbers;

	private MutableAnim unlockAnim;
	private ImageAnim magicPadlock;
	private TextAnim padlockText;
	/// <summary>
	/// Album slot index 0 to SLOTS-1 under the glow, or -1 for none. updateAnims, unlocking and the
	/// arrow handlers all read it.
	/// </summary>
	private int hilitedCard = -1;

	/// <summary>
	/// While true, handleInputEvent returns at once and hide does nothing. show sets it until the
	/// slide-in ends, and unlockCard sets it until the unlock frames finish.
	/// </summary>
	private bool waitForAnim;
	private Mutator mover;
	private Mutator blender;
	private Mutator indexer;

	/// <summary>
	/// Logical visibility: hide clears it before the fade-out starts, so isShown is false while the
	/// window is still fading.
	/// </summary>
	private bool shown;

	/// <summary>
	/// Builds every widget as a child with positions relative to the window. The deck is not loaded
	/// here; getDeck or show loads it.
	/// </summary>
	public TcgAlbumWindow(int x, int y) 
		: base("TcgAlbumWindow", null, x, y, 1684, 752, AnimObject.Align.Center) {

		setFocusable(true);
		setZOffset(0.7f);

		var icon = new ImageAnim("MagicDustIcon", "tcg/images/interface/magicDustIcon", 15, -45, AnimObject.Align.TopLeft);
		addChild(icon);
		magicDustText = new TextAnim("MagicDustText", 60, 0, "0", FontDefines.DEFAULT_FONT, 30, AnimObject.Align.Left);
		magicDustText.setTintColor(ColorDefines.GOLD);
		icon.addChild(magicDustText);

		deckScrollBar = new ScrollBarAnim("DeckScrollBar", null, 20, 20, 600, ScrollBarAnim.Axis.Vertical, AnimObject.Align.TopLeft);
		// Placeholder line count. updateAnims replaces it with the deck's card count.
		deckScrollBar.setLineCount(BUTTONS);
		deckScrollBar.setViewRange(BUTTONS);
		deckScrollBar.setFirstLine(0);
		deckScrollBar.setEnabled(true);
		deckScrollBar.addInputListener(this);
		addChild(deckScrollBar);

		cardScrollBar = new ScrollBarAnim("CardScrollBar", null, 20, 0, 712, ScrollBarAnim.Axis.Vertical, AnimObject.Align.Right);
		// 50 lines of five cards give the 250 album IDs in CARDS. A view range of 2 matches the
		// two slot rows.
		cardScrollBar.setLineCount(50);
		cardScrollBar.setViewRange(2);
		cardScrollBar.setFirstLine(0);
		cardScrollBar.setEnabled(true);
		cardScrollBar.addInputListener(this);
		addChild(cardScrollBar);

		deckCounter = new ImageAnim("DeckCounter", "tcg/images/interface/deckCounter", 20, 28, 8, 4, AnimObject.Align.BottomLeft);
		addChild(deckCounter);

		deckButtons = new ButtonAnim[BUTTONS];
		for (var idx = 0; idx < deckButtons.Length; idx++) {
			deckButtons[idx] = new ButtonAnim("DeckButton" + idx, "tcg/images/interface/titleButton0", 72, 20 + idx * 60, 0, FontDefines.DEFAULT_FONT, 24, AnimObject.Align.TopLeft);
			deckButtons[idx].setTintColor(CardAnim.TEXT_COLOR);
			deckButtons[idx].setArrowsDisabled(true);
			deckButtons[idx].addInputListener(this);
			addChild(deckButtons[idx]);
		}

		deckCosts = new ImageAnim[BUTTONS];
		for (var idx = 0; idx < deckCosts.Length; idx++) {
			// Each cost image is a child of its deck button. updateAnims picks frame 8 + card cost
			// and hides the image on empty buttons.
			deckCosts[idx] = new ImageAnim("DeckCost", "tcg/images/interface/cardCosts", -20, -15, 4, 4, AnimObject.Align.TopLeft);
			deckCosts[idx].setScale(0.6f);
			deckButtons[idx].addChild(deckCosts[idx]);
		}

		resetButton = new ButtonAnim("ResetButton", null, 76, 78, 240, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
		resetButton.setText(Localization.getString(StrCat.Buttons, "Reset deck"));
		resetButton.setArrowsDisabled(true);
		resetButton.addInputListener(this);
		addChild(resetButton);

		saveButton = new ButtonAnim("SaveButton", null, 76, 23, 240, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
		saveButton.setText(Localization.getString(StrCat.Buttons, "Save deck"));
		saveButton.setArrowsDisabled(true);
		saveButton.addInputListener(this);
		addChild(saveButton);

		albumGlow = new ImageAnim("AlbumGlow", "tcg/images/interface/albumGlow", 0, 0, AnimObject.Align.Center);
		albumGlow.setVisible(false);
		albumGlow.setScale(0.88f);
		addChild(albumGlow);
		// The glow mutator is started once here and is never stopped by this class.
		var glow = new Mutator(albumGlow);
		glow.addMutation(new Mutation(400, 0.5f, 1));
		glow.addMutation(new Mutation(400, 1, 0.5f));
		glow.start(-1);

		cardAnims = new CardAnim[SLOTS];
		drafts = new ImageAnim[SLOTS];
		cardNumbers = new TextAnim[SLOTS];
		for (var idx = 0; idx < cardAnims.Length; idx++) {
			// Column is idx % 5 at 256 spacing from -380, and row is idx / 5 at 360 spacing from
			// -180. For example, idx 7 sits at column 2, row 1, giving (132, 180).
			cardAnims[idx] = new CardAnim("CardAnim" + idx, -380 + idx % (SLOTS/2) * 256, -180 + idx / (SLOTS/2) * 360, AnimObject.Align.Center);
			cardAnims[idx].addInputListener(this);
			cardAnims[idx].setFocusable(true);
			addChild(cardAnims[idx]);
			drafts[idx] = new ImageAnim("Drafts" + idx, DRAFTED_TEXTURE, 0, 0, 1, 1, AnimObject.Align.Center);
			drafts[idx].setVisible(false);
			cardAnims[idx].addChild(drafts[idx]);
			cardNumbers[idx] = new TextAnim("CardNumber" + idx, 0, 20, (idx + 1).ToString(), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.Top);
			cardNumbers[idx].setTintColor(ColorDefines.SILVER);
			cardAnims[idx].addChild(cardNumbers[idx]);
			cardAnims[idx].setScale(0.88f);
		}

		// The 35 unlock frames match the 35 steps the indexer adds below.
		unlockAnim = new MutableAnim("UnlockAnim", "tcg/images/interface/unlockAnim", 0, 0, 7, 5, AnimObject.Align.Center);
		unlockAnim.addAnimListener(this);
		unlockAnim.setScale(0.88f);
		unlockAnim.setZOffset(1);
		unlockAnim.setVisible(false);
		addChild(unlockAnim);
		magicPadlock = new ImageAnim("MagicPadlock", "tcg/images/interface/magicPadlock", 0, 0, 4, 1, AnimObject.Align.Center);
		magicPadlock.setVisible(false);
		addChild(magicPadlock);
		// The text is replaced by updateAnims with the cost for the current padlock index.
		padlockText = new TextAnim("MagicDustText", 70, 18, "20", FontDefines.DEFAULT_FONT, 30, AnimObject.Align.Left);
		padlockText.setTintColor(ColorDefines.GOLD);
		magicPadlock.addChild(padlockText);

		// Drops the window from above the screen to 16 past its target, then bounces to -8 and +4
		// before settling, for 500 in total. Its end re-enables input.
		mover = new Mutator(this);
		mover.addMutation(new Mutation(300L, new Position(x, -screenHeight), new Position(x, y + 16), Mutation.Movement.Linear));
		mover.addMutation(new Mutation(100L, new Position(x, y + 16), new Position(x, y - 8), Mutation.Movement.Linear));
		mover.addMutation(new Mutation(50L, new Position(x, y - 8), new Position(x, y + 4), Mutation.Movement.Linear));
		mover.addMutation(new Mutation(50L, new Position(x, y + 4), new Position(x, y), Mutation.Movement.Linear));

		// Fades the window from 1 to 0. handleAnimEvent hides the window only when this ends at
		// opacity 0.
		blender = new Mutator(this);
		blender.addMutation(new Mutation(300L, 1, 0));

		indexer = new Mutator(unlockAnim);
		// Steps unlockAnim through frames 0 to 34, with step durations growing by 2 from 30 to 98.
		// Its end is where the unlock is actually charged.
		for (var idx = 0; idx < 35; idx++) {
			indexer.addMutation(new Mutation(30 + idx * 2L, idx));
		}

		addAnimListener(this);
	}

	/// <summary>
	/// Clears both decks so getDeck reloads the saved deck from Achievements for the current game.
	/// </summary>
	public void enterGame() {
		deck = null;
		copy = null;
		getDeck();
	}

	public bool isShown() {
		return shown;
	}

	/// <summary>
	/// Loads the deck lazily, and both branches take a matching copy so the deck starts unchanged.
	/// With no saved deck, the basic deck is created and saved at once, and only that branch
	/// redraws here.
	/// </summary>
	public Deck getDeck() {
		if (deck == null) {
			if (Achievements.getTcgDeck() != null) {
				deck = new Deck(DeckType.Draft, Achievements.getTcgDeck());
				copy = new Deck(deck);
			} else {
				deck = createBasicDeck();
				copy = new Deck(deck);
				Achievements.setTcgDeck(deck.toArray());
				updateAnims();
			}
		}
		return deck;
	}

	/// <summary>
	/// Pushes the opacity to every descendant so the blender fade covers the whole window. This
	/// also overwrites the 0.5 dimming that updateAnims applies to slots.
	/// </summary>
	public override void setOpacity(float opacity) {
		base.setOpacity(opacity);
		var anims = listChildren(true);
		for (var idx = 0; idx < anims.Count; idx++)
			anims[idx].setOpacity(opacity);
	}

	public void show() {
		// shown is set even when the window is already fully visible, but the slide-in only
		// replays when it is hidden or part-way through fading out.
		shown = true;
		Singletons.spellbookWindow.updateMobileButtons();
		if (!isVisible() || getOpacity() < 1) {
			getDeck();
			waitForAnim = true;
			updateAnims();
			mover.stop();
			mover.start();
			// Stops any fade-out in progress so it cannot hide the window after it reappears.
			blender.stop();
			setOpacity(1);
			setVisible(true);
			SoundDefines.playSound(Sound.ShowWindow);
		}
	}

	public void hide() {
		// Does nothing during an animation or when already hidden. Unsaved edits are thrown away
		// by rebuilding deck from copy.
		if (!waitForAnim && shown) {
			shown = false;
			if (cardsChanged) {
				deck = new Deck(copy);
				cardsChanged = false;
				updateAnims();
			}
			albumGlow.setVisible(false);
			hilitedCard = -1;
			blender.start();
			SoundDefines.playSound(Sound.HideWindow);
			Singletons.spellbookWindow.updateMobileButtons();
		}
	}

	public void handleAnimEvent(AnimEvent e) {
		if (e.getID() == AnimEvent.ANIM_ENDED) {
			// After the slide-in, focus goes to the first slot unless a card already has it, and
			// focusedCard and focusedButton are reset to match.
			if (e.getMutator() == mover) {
				waitForAnim = false;
				if (!(AnimObject.gfx.getFocusOwner() is CardAnim)) {
					AnimObject.gfx.requestFocus(cardAnims[0]);
					focusedCard = cardAnims[0];
					focusedButton = null;
				}
			} else if (e.getMutator() == blender && getOpacity() == 0) {
				setVisible(false);
				AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
			} else if (e.getMutator() == indexer) {
				var cost = UNLOCK_COSTS[magicPadlock.getImageIndex()];
				Statistics.inc(Statistic.TCG_DUST_SPENT, cost);
				Achievements.setTcgDust(Achievements.getTcgDust() - cost);
				Achievements.setCardKnown(cardAnims[hilitedCard].getCard().getCardID(), true, true);
				cardAnims[hilitedCard].getChild(1).setVisible(true);							
				unlockAnim.setVisible(false);
				waitForAnim = false;
				updateAnims();
			}
		}
	}

	/// <summary>
	/// Does nothing until a deck has been loaded.
	/// </summary>
	public void updateAnims() {
		if (deck != null) {
			
			magicDustText.setText(Achievements.getTcgDust() + "");

			//deckButton
			var count = deck.getCardCount();
			if (count <= BUTTONS)
				deckScrollBar.setFirstLine(0);
			else if (count < deckScrollBar.getFirstLine() + BUTTONS)
				deckScrollBar.setFirstLine(count - BUTTONS);
			deckScrollBar.setLineCount(count);
			deckScrollBar.setEnabled(count > BUTTONS);
			deckCounter.setImageIndex(count, 0, 0);

			for (var idx = 0; idx < count && idx < BUTTONS; idx++) {
				var card = deck.getCard(idx + deckScrollBar.getFirstLine());
				deckButtons[idx].setEnabled(true);
				deckButtons[idx].setText(card.getLocalizedName());
				deckCosts[idx].setVisible(true);
				deckCosts[idx].setImageIndex(8 + card.getCost(), 0, 0);
				switch (card.getColor()) {
					default: deckButtons[idx].setTexture(TEXTURES[0]); break;
					case CardColor.Uncommon: deckButtons[idx].setTexture(TEXTURES[1]); break;
					case CardColor.Unique: deckButtons[idx].setTexture(TEXTURES[2]); break;
					case CardColor.Legendary: deckButtons[idx].setTexture(TEXTURES[3]); break;
				}
			}
			// Blanks the buttons past the last card. This loop does not run when the deck has
			// BUTTONS or more cards.
			for (var idx = count; idx < BUTTONS; idx++) {
				deckButtons[idx].setEnabled(false);
				deckButtons[idx].setText(null);
				deckCosts[idx].setVisible(false);
			}

			resetButton.setEnabled(cardsChanged);
			// Saving needs unsaved changes and at least 10 cards.
			saveButton.setEnabled(cardsChanged && deck.getCardCount() >= 10);

            // True for any focused ButtonAnim, including reset and save. While it holds, every
            // slot that shows a card is dimmed except the highlighted one.
            bool cardSelect = AnimObject.gfx.getFocusOwner() is ButtonAnim;

			//cardButton
			for (var idx = 0; idx < SLOTS; idx++) {
				var cardID = 41 + cardScrollBar.getFirstLine() * 5 + idx;
				// Slots whose ID falls outside the album range are hidden and cleared.
				if (cardID >= 41 && cardID < 41 + CARDS) {
					var card = TcgData.getCard((CardID)cardID);
					if (Achievements.isCardKnown(card.getCardID())) {
						cardAnims[idx].setCard(card, false);						
						cardNumbers[idx].setVisible(false);
						drafts[idx].setVisible(deck.contains(card));
					} else {
						cardAnims[idx].setCard(null, false);						
						drafts[idx].setVisible(false);
						cardNumbers[idx].setVisible(true);
						cardNumbers[idx].setText((cardID - 41 + 1) + "");
					}
					cardAnims[idx].setVisible(true);
				} else {
					cardAnims[idx].setVisible(false);
					cardAnims[idx].setCard(null, false);
					drafts[idx].setVisible(false);
					cardNumbers[idx].setVisible(false);
				}
				
				if (cardSelect && idx != hilitedCard && cardAnims[idx].getCard() != null) {
					cardAnims[idx].setOpacity(0.5f);
					drafts[idx].setOpacity(0.5f);
				} else {
					cardAnims[idx].setOpacity(1);
					drafts[idx].setOpacity(1);                    
				}
			}

			// The padlock sits at a fixed offset from the glow, which already marks the
			// highlighted slot.
			var padlockIndex = getPadlockIndex();
			if (padlockIndex >= 0) {
				padlockText.setText(UNLOCK_COSTS[padlockIndex] + "");				
				magicPadlock.setPosition(albumGlow.getX() - 78, albumGlow.getY() + 121);
				magicPadlock.setImageIndex(padlockIndex, 0, 0);
				magicPadlock.setVisible(true);
			} else {
				magicPadlock.setVisible(false);
			}
		}
	}

	/// <summary>
	/// Returns a cost index only when the highlighted slot holds a locked card, its prerequisite is
	/// Undefined or already known, and the dust covers the cost. Legendary cards also require the
	/// FOILED_PRECIOUS heritage. In every other case it returns -1, which hides the padlock.
	/// </summary>
	private int getPadlockIndex() {
		if (hilitedCard >= 0 && cardAnims[hilitedCard].getCard() == null) {
			var unlockCard = TcgData.getCard((CardID)(cardScrollBar.getFirstLine() * 5 + hilitedCard + 41));
			var magicDust = Achievements.getTcgDust();
			if (unlockCard != null) {
				if (unlockCard.getPrereq() == CardID.Undefined || Achievements.isCardKnown(unlockCard.getPrereq())) {
					switch (unlockCard.getColor()) {
						case CardColor.Common: 
							if (magicDust >= UNLOCK_COSTS[0])
								return 0;
							break;
						case CardColor.Uncommon:
							if (magicDust >= UNLOCK_COSTS[1])
								return 1;
							break;
						case CardColor.Unique: 
							if (magicDust >= UNLOCK_COSTS[2])
								return 2;
							break;
						case CardColor.Legendary: 
							if (Achievements.isCompleted(Heritage.FOILED_PRECIOUS, false)) {
								if (magicDust >= UNLOCK_COSTS[3])
									return 3;
							}
							break;
					}
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Focuses the last visible deck button: index 9 when there are more than 10 cards, otherwise
	/// the last card's button. With an empty deck it falls back to the highlighted slot or slot 0.
	/// Only that fallback clears focusedButton and redraws.
	/// </summary>
	private void focusLastButton() {
		focusedCard = null;
		if (deck.getCardCount() > 10) {
			AnimObject.gfx.requestFocus(deckButtons[9]);
			focusedButton = deckButtons[9];
			return;
		} else if (deck.getCardCount() > 0) {
			AnimObject.gfx.requestFocus(deckButtons[deck.getCardCount() - 1]);
			focusedButton = deckButtons[deck.getCardCount() - 1];
			return;
		} else if (hilitedCard >= 0) {
			AnimObject.gfx.requestFocus(cardAnims[hilitedCard]);
		} else {
			AnimObject.gfx.requestFocus(cardAnims[0]);
		}
		focusedButton = null;
		updateAnims();
	}
	
	/// <summary>
	/// Throws away all edits since the last save.
	/// </summary>
	private void resetDeck() {
		SoundDefines.playSound(Sound.LootScroll);
		deck = new Deck(copy);
		cardsChanged = false;
		updateAnims();
		focusLastButton();
	}
	
	/// <summary>
	/// Saves the deck and takes a new copy so later resets and hides return to this state.
	/// </summary>
	private void saveDeck() {
		SoundDefines.playSound(Sound.LootTome);
		Statistics.inc(Statistic.TCG_DECK_SAVED);
		Achievements.setTcgDeck(deck.toArray());
		copy = new Deck(deck);
		cardsChanged = false;
		focusLastButton();
	}
	
	/// <summary>
	/// Checks the dust again before starting. The card face appears at once, while the cost is
	/// charged and the card marked known only when the indexer ends.
	/// </summary>
	private void unlockCard() {
		var cost = UNLOCK_COSTS[magicPadlock.getImageIndex()];
		if (Achievements.getTcgDust() >= cost) {
			waitForAnim = true;
			var cardID = cardScrollBar.getFirstLine() * 5 + hilitedCard + 41;
			cardAnims[hilitedCard].setCard(TcgData.getCard((CardID)cardID), false);
			cardAnims[hilitedCard].getChild(1).setVisible(false);
			cardNumbers[hilitedCard].setVisible(false);
			magicPadlock.setVisible(false);
			SoundDefines.playSound(Sound.UnlockTcgCard);
			unlockAnim.setPosition(albumGlow.getX(), albumGlow.getY());
			unlockAnim.setImageIndex(0, 0, 0);
			unlockAnim.setVisible(true);
			indexer.start();
		}
	}

	/// <summary>
	/// Maps a deck button to its position 0 to BUTTONS-1, or returns -1 for any other source.
	/// </summary>
	private int getDeckIndex(AnimObject src) {
		for (int idx = 0; idx < BUTTONS; idx++)
			if (src == deckButtons[idx])
				return idx;
		return -1;
	}

	private int getDeckIndex(Card card) {
		if (card != null) {
			var index = deck.indexOf(card.getCardID());
			if (index >= 0)
				return index - deckScrollBar.getFirstLine();
		}
		return -1;
	}

	/// <summary>
	/// Returns the zero-based album position of the card on a visible button, so card ID 63 gives
	/// 22.
	/// </summary>
	private int getAlbumIndex(int button) {
		var card = deck.getCard(deckScrollBar.getFirstLine() + button);
		if (card != null)
			return (int)card.getCardID() - 41;
		return -1;
	}

	/// <summary>
	/// On mobile, the first tap on a button or card only records it here, and a second tap on the
	/// same one acts.
	/// </summary>
	private AnimObject focusedButton;
	private AnimObject focusedCard;

	public override void handleInputEvent(InputEvent e) {
		if (waitForAnim)
			return;

		switch (e.getID()) {

		// A null text marks a click or activation, and a non-null text marks a focus traversal.
		case InputEvent.ACTION_EVENT:
			e.setSoundMuted(true);
			var dir = e.getText();
			if (dir == null) {
				if (e.getSource() is ButtonAnim) {
					focusedCard = null;
					if (e.getSource() == resetButton) {
						resetDeck();
					} else if (e.getSource() == saveButton) {
						saveDeck();
					} else if (Singletons.MOBILE && e.getSource() != focusedButton) {
						focusedButton = e.getSource();
					} else {
						// Clicking a deck button removes its card. If the removed card was last,
						// focus moves to the new last button. Otherwise the button is refocused
						// through the window so it gains focus again and the glow follows the card
						// that has moved into that position.
						var index = getDeckIndex(e.getSource());
						if (index >= 0) {
							var card = deck.getCard(deckScrollBar.getFirstLine() + index);
							if (card != null) {
								SoundDefines.playSound(Sound.LootScroll);
								deck.removeCard(card);
								cardsChanged = true;
								updateAnims();
								if (index == deck.getCardCount()) {
									focusLastButton();
								} else {
									AnimObject.gfx.requestFocus(this);
									AnimObject.gfx.requestFocus(deckButtons[index]);
								}
							}
						}
					}
				}
			} else if ((dir.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0 || dir.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0) && e.getSource() is ButtonAnim) {
				if (hilitedCard >= 0) {
					AnimObject.gfx.requestFocus(cardAnims[hilitedCard]);
				} else {
					AnimObject.gfx.requestFocus(cardAnims[0]);
				}
			}
			break;
			
		case InputEvent.FOCUS_LOST:
			// Focus passing to a button is bounced through the window on to that button, whose
			// FOCUS_GAINED moves the album glow.
			if (AnimObject.gfx.getFocusRequester() is ButtonAnim) {
				var focused = AnimObject.gfx.getFocusRequester();
				AnimObject.gfx.requestFocus(this);
				AnimObject.gfx.requestFocus(focused);
			} else {
				updateAnims();
				SoundDefines.playSound(Sound.SelectSpell);
			}
			break;
			
		case InputEvent.MOUSE_PRESSED:
			if (e.getSource() is ButtonAnim) {
				// The mouse wheel scrolls whichever list the pointer is over. A left click on a
				// card adds or removes it, or unlocks it.
				if (e.getButton() == InputEvent.WHEEL_DOWN || e.getButton() == InputEvent.WHEEL_UP) {
					deckScrollBar.handleInputEvent(e);
				}
			} else if (e.getSource() is CardAnim) {
				if (e.getButton() == InputEvent.WHEEL_DOWN || e.getButton() == InputEvent.WHEEL_UP) {
					cardScrollBar.handleInputEvent(e);
				} else if (e.getButton() == InputEvent.LEFT_BUTTON) {
					if (Singletons.MOBILE && e.getSource() != focusedCard) {
						focusedCard = e.getSource();
						focusedButton = null;
					} else {
						handleEnterButton(((CardAnim)e.getSource()).getCard());
					}
				}
			}
			break;
			
		case InputEvent.MOUSE_ENTERED:
			// Hover moves focus only on desktop, and disabled deck buttons are skipped.
			if (!Singletons.MOBILE) {
				if (e.getSource() is ButtonAnim) {
					if (e.getSource().isEnabled())
						AnimObject.gfx.requestFocus(e.getSource());
				} else if (e.getSource() is CardAnim) {
					AnimObject.gfx.requestFocus(e.getSource());
				}
			}
			break;
			
		case InputEvent.KEY_PRESSED:
		case InputEvent.KEY_HELD_DOWN:
			 var keyCode = e.getKey().keyCode;
			if (keyCode == KeyCode.Keypad8 || keyCode == KeyCode.UpArrow)
				handleMoveNorth(e);
			else if (keyCode == KeyCode.Keypad2 || keyCode == KeyCode.DownArrow)
				handleMoveSouth(e);
			else if (keyCode == KeyCode.Keypad4 || keyCode == KeyCode.LeftArrow)
				handleMoveWest(e);
			else if (keyCode == KeyCode.Keypad6 || keyCode == KeyCode.RightArrow)
				handleMoveEast(e);
			else if (keyCode == KeyCode.Escape) {
				AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
				hide();
			} else if (keyCode == KeyCode.Tab) {
				handleTabButton(e, AnimObject.gfx.shiftPressed());
			} else if (keyCode == KeyCode.Space || keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter) {
				if (e.getSource() is CardAnim)
					handleEnterButton(((CardAnim)e.getSource()).getCard());
			} else {
				// Keys not handled above go to the scroll bar for the list under focus.
				if (e.getSource() is ButtonAnim) {
					deckScrollBar.handleInputEvent(e);
				} else if (e.getSource() is CardAnim) {
					cardScrollBar.handleInputEvent(e);
				}
			}

			// With a custom gamepad, its buttons are checked after the keyboard mapping: B closes,
			// A activates a card, and L and R act as Tab in each direction.
			if (AnimObject.gfx.getGamepadType() == GamepadType.Custom) {
				if (keyCode == Gamepad.getKeyCode(Gamepad.B)) {
					AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
					hide();
				} else if (keyCode == Gamepad.getKeyCode(Gamepad.A)) {
					if (e.getSource() is CardAnim)
						handleEnterButton(((CardAnim)e.getSource()).getCard());
				} else if (keyCode == Gamepad.getKeyCode(Gamepad.L)) {
					if (e.getSource() is CardAnim)
						handleTabButton(e, true);
				} else if (keyCode == Gamepad.getKeyCode(Gamepad.R)) {
					if (e.getSource() is CardAnim)
						handleTabButton(e, false);
				}
			}
			break;
			
		case InputEvent.GAMEPAD_INPUT:
			// Stick deflection must reach 95 in either direction. The vertical axis is tested
			// before the horizontal one, so diagonals move north or south.
			if (e.getButton() == 10 || e.getButton() == 11) {
				if (e.getStickForceY() <= -95)
					handleMoveNorth(e);
				else if (e.getStickForceY() >= 95)
					handleMoveSouth(e);
				else if (e.getStickForceX() <= -95)
					handleMoveWest(e);
				else if (e.getStickForceX() >= 95)
					handleMoveEast(e);
			}
			break;
			
		case InputEvent.ARROW_PRESSED:
		case InputEvent.ARROW_RELEASED:
			if (e.getButton() == InputEvent.ARROW_UP)
				handleMoveNorth(e);
			else if (e.getButton() == InputEvent.ARROW_DOWN)
				handleMoveSouth(e);
			else if (e.getButton() == InputEvent.ARROW_LEFT)
				handleMoveWest(e);
			else if (e.getButton() == InputEvent.ARROW_RIGHT)
				handleMoveEast(e);
			break;
			
		case InputEvent.FOCUS_GAINED:
			// Focus on the window itself is passed to the album scroll bar.
			if (e.getSource() == this) {
				AnimObject.gfx.requestFocus(cardScrollBar);
				focusedButton = null;
			} else if (e.getSource() is ButtonAnim) {
				for (int idx = 0; idx < BUTTONS; idx++) {
					if (e.getSource() == deckButtons[idx]) {
						var index = getAlbumIndex(idx);
						if (index >= 0) {
							if ((index % 10) >= 5)
								cardScrollBar.setFirstLine((index / 5) - 1);
							else
								cardScrollBar.setFirstLine((index / 5));
							// Compares against the first line the scroll bar actually kept, so the
							// glow lands on whichever row shows the card.
							if (cardScrollBar.getFirstLine() == (index / 5)) {
								albumGlow.setPosition(cardAnims[index % 5].getX(), cardAnims[index % 5].getY());
								albumGlow.setVisible(true);
								hilitedCard = index % 5;
							} else {
								albumGlow.setPosition(cardAnims[5 + index % 5].getX(), cardAnims[5 + index % 5].getY());
								albumGlow.setVisible(true);
								hilitedCard = 5 + index % 5;
							}
							updateAnims();
						} else {
							albumGlow.setVisible(false);
							hilitedCard = -1;
						}
						SoundDefines.playSound(Sound.SelectSpell);
					}
				}
			} else if (e.getSource() is CardAnim) {
				// A focused slot becomes the highlighted slot, and the redraw repositions the
				// padlock.
				for (var idx = 0; idx < SLOTS; idx++) {
					if (e.getSource() == cardAnims[idx]) {
						SoundDefines.playSound(Sound.SelectSpell);
						albumGlow.setPosition(cardAnims[idx].getX(), cardAnims[idx].getY());
						albumGlow.setVisible(true);
						hilitedCard = idx;
						updateAnims();
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Toggles a known card in or out of the deck, with the deck capped at 30 cards. A locked slot
	/// unlocks only when the padlock is showing, which means getPadlockIndex found the unlock
	/// affordable.
	/// </summary>
	private void handleEnterButton(Card card) {
		if (card != null) {
			if (deck.contains(card)) {
				SoundDefines.playSound(Sound.LootScroll);
				deck.removeCard(card);
				cardsChanged = true;
				updateAnims();
			} else if (deck.getCardCount() < 30) {
				SoundDefines.playSound(Sound.LootScroll);
				deck.addCard(card, true);
				cardsChanged = true;
				updateAnims();
			} else {
				SoundDefines.playSound(Sound.CantUse);
			}
		} else if (magicPadlock.isVisible()) {
			unlockCard();
		}
	}

	/// <summary>
	/// From a card already in the deck, jumps to its button if it is visible, otherwise to the last
	/// or first button depending on shift. From any other card, jumps to reset when it is enabled.
	/// </summary>
	private void handleTabButton(InputEvent e, bool shiftPressed) {
		if (e.getSource() is CardAnim) {
			if (drafts[hilitedCard].isVisible()) {
				var index = getDeckIndex(((CardAnim)e.getSource()).getCard());
				if (index >= 0 && index < BUTTONS) {
					AnimObject.gfx.requestFocus(deckButtons[index]);
				} else if (shiftPressed) {
					focusLastButton();
				} else {
					AnimObject.gfx.requestFocus(deckButtons[0]);
				}
			} else if (resetButton.isEnabled()){
				AnimObject.gfx.requestFocus(resetButton);
			}
		}
	}
	
	/// <summary>
	/// On buttons, moves save to reset, reset to the last deck button, and each deck button to the
	/// one above. The top button scrolls the list instead when it is scrolled. On cards, the top
	/// row scrolls the album up and the bottom row moves focus up a row.
	/// </summary>
	private void handleMoveNorth(InputEvent e) {
		if (e.getSource() is ButtonAnim) {
			if (e.getSource() == saveButton) {
				AnimObject.gfx.requestFocus(resetButton);
			} else if (e.getSource() == resetButton) {
				focusLastButton();
			} else {
				var index = getDeckIndex(e.getSource());
				if (index > 0) {
					AnimObject.gfx.requestFocus(deckButtons[index - 1]);
				} else if (deckScrollBar.getFirstLine() > 0) {
					deckScrollBar.handleInputEvent(e);
				}
			}
		} else if (e.getSource() is CardAnim) {
			if (hilitedCard < SLOTS/2) {
				cardScrollBar.handleInputEvent(e);
			} else {
				AnimObject.gfx.requestFocus(cardAnims[hilitedCard - SLOTS/2]);
			}
		}
	}
	
	/// <summary>
	/// On buttons, moves to the next card's button. The last visible button scrolls the list when
	/// more cards follow, and otherwise falls through to reset. Reset moves to save only when
	/// saving is enabled. On cards, the bottom row scrolls the album and the top row moves focus
	/// down a row.
	/// </summary>
	private void handleMoveSouth(InputEvent e) {
		if (e.getSource() is ButtonAnim) {
			if (e.getSource() == resetButton) {
				if (saveButton.isEnabled()) {
					AnimObject.gfx.requestFocus(saveButton);
				}
			} else {
				var index = getDeckIndex(e.getSource());
				if (index >= 0 && index < BUTTONS - 1 && index < deck.getCardCount() - 1) {
					AnimObject.gfx.requestFocus(deckButtons[index + 1]);
				} else if (index == BUTTONS - 1 && deckScrollBar.getLineCount() > (deckScrollBar.getFirstLine() + BUTTONS)) {
					deckScrollBar.handleInputEvent(e);
				} else if (resetButton.isEnabled() && (index == BUTTONS - 1 || index == deck.getCardCount() - 1)) {
					AnimObject.gfx.requestFocus(resetButton);
				}
			}
		} else if (e.getSource() is CardAnim) {
			if (hilitedCard >= SLOTS/2) {
				cardScrollBar.handleInputEvent(e);
			} else {
				AnimObject.gfx.requestFocus(cardAnims[hilitedCard + SLOTS/2]);
			}
		}
	}
	
	/// <summary>
	/// Moves right only within the row (column 0 to 3), and moves left only from column 1 to 4, so
	/// focus never wraps between rows.
	/// </summary>
	private void handleMoveEast(InputEvent e) {
		if (e.getSource() is CardAnim && (hilitedCard % (SLOTS/2)) < SLOTS/2 - 1) {
			AnimObject.gfx.requestFocus(cardAnims[hilitedCard + 1]);
		}
	}
	
	private void handleMoveWest(InputEvent e) {
		if (e.getSource() is CardAnim && (hilitedCard % (SLOTS/2)) > 0) {
			AnimObject.gfx.requestFocus(cardAnims[hilitedCard - 1]);
		}
	}
}
}
