/*
 * Lays out up to seven hand cards in a fan, lifts and glows the selected one, and turns clicks or
 * taps on it into card plays. Each TcgEvent from the Hand lays out the fan again through
 * updateAnims, but only when the screen allows hand updates; showHiddenCards has the same gate. On
 * mobile, choosing a hand card clears the buff selection. playSelectedCard plays the selected
 * card, or under the RandomPlay effect a random playable card that costs no more than it. exhaust
 * fades a card and blocks input until the anim-end event passes the card to the player's hand.
 */
using System;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue;
using Tcg.Logic;
using UnityEngine;

namespace Tcg.Gfx.Anims
{
    public class HandAnim : LayerAnim, AnimListener, InputListener, TcgListener
    {
        /// <summary>
        /// Glow drawn just behind the lifted, selected card.
        /// </summary>
        private ImageAnim cardGlow;

        /// <summary>
        /// Seven slots indexed by hand position; each updateAnims rewrites their positions and
        /// angles.
        /// </summary>
        private CardAnim[] cardAnims;

        private Hand hand;

        /// <summary>
        /// Last non-negative index passed to setSelected; clearing the selection does not reset it.
        /// </summary>
        private int lastSelect;

        /// <summary>
        /// Selected slot, or -1; hideCard and playRandomCard also set it directly.
        /// </summary>
        private int selected = -1;

        /// <summary>
        /// Slot whose fade is running, or -1; while it is set, input is ignored and the glow stays
        /// off.
        /// </summary>
        private int exhausted = -1;

        /// <summary>
        /// Slot hidden by hideCard, or -1; while it is set, updateAnims keeps the glow off.
        /// </summary>
        private int hiddenCard = -1;

        public HandAnim(Hand hand, int x, int y, AnimObject.Align align = AnimObject.Align.Center) : base("HandAnim", x, y, LayerType.Point, align)
        {
            this.hand = hand;
            cardGlow = new ImageAnim("CardGlow", "tcg/images/interface/cardGlow", 0, 0);
            cardGlow.setVisible(false);
            this.addChild(cardGlow);
            Mutator mut = new Mutator(cardGlow);
            // The glow cycles from 0.3 to 1.0 and back in two chained 400-long mutations.
            mut.addMutation(new Mutation(400, 0.3f, 1.0f));
            mut.addMutation(new Mutation(400, 1.0f, 0.3f));
            mut.start(-1);
            cardAnims = new CardAnim[7];
            for (int i = 0; i < cardAnims.Length; i++)
            {
                cardAnims[i] = new CardAnim("Card" + i, 0, 0, AnimObject.Align.Center);
                // Listening to each slot's anim events lets the end of an exhaust fade be handled
                // here.
                cardAnims[i].addAnimListener(this);
                cardAnims[i].addInputListener(this);
                this.addChild(cardAnims[i]);
            }
            // Registered last, because events call updateAnims, which uses the slots and the glow.
            hand.addTcgListener(this);
            updateAnims();
        }

        public void updateAnims()
        {
            int cardCount = hand.getCardCount();
            for (int i = 0; i < cardCount; i++)
            {
                // Every slot's z offset is reset by index, which undoes the raised offset of a
                // previously selected card.
                cardAnims[i].setZOffset(i * 0.1f);
                cardAnims[i].setVisible(true);
            }
            for (int i = cardCount; i < cardAnims.Length; i++)
            {
                cardAnims[i].setZOffset(i * 0.1f);
                cardAnims[i].setVisible(false);
            }
            // Fixed fan tables for each count: positions mirror around x 0, angles step 10 degrees
            // outward, and y rises toward the edges. A count of zero matches no case and leaves
            // every slot hidden.
            switch (cardCount)
            {
                case 1:
                    cardAnims[0].setCard(hand.getCard(0));
                    cardAnims[0].setPosition(0, 0);
                    cardAnims[0].setAngle(0);
                    break;
                case 2:
                    cardAnims[0].setCard(hand.getCard(0));
                    cardAnims[0].setPosition(-100, 8);
                    cardAnims[0].setAngle(-5);
                    cardAnims[1].setCard(hand.getCard(1));
                    cardAnims[1].setPosition(100, 8);
                    cardAnims[1].setAngle(5);
                    break;
                case 3:
                    cardAnims[0].setCard(hand.getCard(0));
                    cardAnims[0].setPosition(-198, 18);
                    cardAnims[0].setAngle(-10);
                    cardAnims[1].setCard(hand.getCard(1));
                    cardAnims[1].setPosition(0, 0);
                    cardAnims[1].setAngle(0);
                    cardAnims[2].setCard(hand.getCard(2));
                    cardAnims[2].setPosition(198, 18);
                    cardAnims[2].setAngle(10);
                    break;
                case 4:
                    cardAnims[0].setCard(hand.getCard(0));
                    cardAnims[0].setPosition(-298, 43);
                    cardAnims[0].setAngle(-15);
                    cardAnims[1].setCard(hand.getCard(1));
                    cardAnims[1].setPosition(-100, 8);
                    cardAnims[1].setAngle(-5);
                    cardAnims[2].setCard(hand.getCard(2));
                    cardAnims[2].setPosition(100, 8);
                    cardAnims[2].setAngle(5);
                    cardAnims[3].setCard(hand.getCard(3));
                    cardAnims[3].setPosition(298, 43);
                    cardAnims[3].setAngle(15);
                    break;
                case 5:
                    cardAnims[0].setCard(hand.getCard(0));
                    cardAnims[0].setPosition(-389, 69);
                    cardAnims[0].setAngle(-20);
                    cardAnims[1].setCard(hand.getCard(1));
                    cardAnims[1].setPosition(-198, 18);
                    cardAnims[1].setAngle(-10);
                    cardAnims[2].setCard(hand.getCard(2));
                    cardAnims[2].setPosition(0, 0);
                    cardAnims[2].setAngle(0);
                    cardAnims[3].setCard(hand.getCard(3));
                    cardAnims[3].setPosition(198, 18);
                    cardAnims[3].setAngle(10);
                    cardAnims[4].setCard(hand.getCard(4));
                    cardAnims[4].setPosition(389, 69);
                    cardAnims[4].setAngle(20);
                    break;
                case 6:
                    cardAnims[0].setCard(hand.getCard(0));
                    cardAnims[0].setPosition(-487, 112);
                    cardAnims[0].setAngle(-25);
                    cardAnims[1].setCard(hand.getCard(1));
                    cardAnims[1].setPosition(-298, 43);
                    cardAnims[1].setAngle(-15);
                    cardAnims[2].setCard(hand.getCard(2));
                    cardAnims[2].setPosition(-100, 8);
                    cardAnims[2].setAngle(-5);
                    cardAnims[3].setCard(hand.getCard(3));
                    cardAnims[3].setPosition(100, 8);
                    cardAnims[3].setAngle(5);
                    cardAnims[4].setCard(hand.getCard(4));
                    cardAnims[4].setPosition(298, 43);
                    cardAnims[4].setAngle(15);
                    cardAnims[5].setCard(hand.getCard(5));
                    cardAnims[5].setPosition(487, 112);
                    cardAnims[5].setAngle(25);
                    break;
                case 7:
                    cardAnims[0].setCard(hand.getCard(0));
                    cardAnims[0].setPosition(-566, 153);
                    cardAnims[0].setAngle(-30);
                    cardAnims[1].setCard(hand.getCard(1));
                    cardAnims[1].setPosition(-389, 69);
                    cardAnims[1].setAngle(-20);
                    cardAnims[2].setCard(hand.getCard(2));
                    cardAnims[2].setPosition(-198, 18);
                    cardAnims[2].setAngle(-10);
                    cardAnims[3].setCard(hand.getCard(3));
                    cardAnims[3].setPosition(0, 0);
                    cardAnims[3].setAngle(0);
                    cardAnims[4].setCard(hand.getCard(4));
                    cardAnims[4].setPosition(198, 18);
                    cardAnims[4].setAngle(10);
                    cardAnims[5].setCard(hand.getCard(5));
                    cardAnims[5].setPosition(389, 69);
                    cardAnims[5].setAngle(20);
                    cardAnims[6].setCard(hand.getCard(6));
                    cardAnims[6].setPosition(566, 153);
                    cardAnims[6].setAngle(30);
                    break;
            }
            //Selected card may be out of bounds if a card was played
            if (selected >= cardCount)
            {
                // An empty hand drives this to -1, which the next check treats as no selection.
                selected = cardCount - 1;
            }
            if (selected >= 0 && selected < cardCount)
            {
                // The card is lifted by 30 but never placed below y 0: the centre card at 0 goes
                // to -30, a card at 18 to -12, and a card at 69 to 0.
                int y = cardAnims[selected].getY() - 30 < 0 ? cardAnims[selected].getY() - 30 : 0;
                // 0.9 puts the card above every other slot, whose offsets reach at most 0.6, and
                // the glow at 0.8 sits between them.
                cardAnims[selected].setZOffset(0.9f);
                cardAnims[selected].setY(y);
                cardAnims[selected].setAngle(0);
                //Prevent showing the card glow if the selected card is hidden
                if (exhausted == -1 && hiddenCard == -1)
                {
                    cardGlow.setPosition(cardAnims[selected].getX(), cardAnims[selected].getY());
                    cardGlow.setZOffset(0.8f);
                    cardGlow.setVisible(true);
                }
                else
                {
                    cardGlow.setVisible(false);
                }
            }
            else
            {
                cardGlow.setVisible(false);
            }
        }

        public CardAnim getCardAnim(int index)
        {
            return cardAnims[index];
        }

        public int getSelected()
        {
            return selected;
        }

        public int getLastSelect()
        {
            return lastSelect;
        }

        public void setSelected(int selected)
        {
            // Values outside -1..count-1 are ignored; -1 clears the selection without a sound.
            if (selected >= -1 && selected < hand.getCardCount())
            {
                if (selected != -1)
                {
                    lastSelect = selected;
                    Rogue.SoundDefines.playSound(Rogue.Sound.SelectSpell);
                    // Only on mobile does choosing a hand card clear the buff selection.
                    if (Rogue.Singletons.MOBILE)
                    {
                        TcgPlayer.screen.getBuffsAnim().setSelected(-1);
                    }
                }
                this.selected = selected;
                updateAnims();
            }
        }

        public void exhaust(Card card)
        {
            if (card != null)
            {
                // indexOf returns -1 for a card that is not in the hand, and then nothing fades.
                exhausted = hand.indexOf(card);
                if (exhausted >= 0)
                {
                    // Opacity blends from 1 to 0 over 500; the slot's ANIM_ENDED event clears
                    // exhausted.
                    cardAnims[exhausted].blend(500, 1.0f, 0.0f);
                    cardGlow.setVisible(false);
                }
            }
        }

        public void hideCard(Card card)
        {
            if (card != null)
            {
                hiddenCard = hand.indexOf(card);
                if (hiddenCard >= 0)
                {
                    cardAnims[hiddenCard].setOpacity(0.0f);
                    cardGlow.setVisible(false);
                    // Hiding also moves the selection to that card, so the next layout lifts it,
                    // while the set hiddenCard keeps the glow off.
                    selected = hiddenCard;
                }
            }
        }

        public void showHiddenCards()
        {
            // The restore is skipped when the screen disallows hand updates, which leaves
            // hiddenCard set and the glow suppressed.
            if (TcgPlayer.screen.canUpdateHandAnim())
            {
                for (int i = 0; i < cardAnims.Length; i++)
				{
					cardAnims[i].setOpacity(1.0f);
				}
                hiddenCard = -1;
            }
        }

        public void handleAnimEvent(AnimEvent e)
        {
            if (e.getID() == AnimEvent.ANIM_ENDED && exhausted >= 0)
            {
                int index = exhausted;
                // Cleared before the card goes to the player's hand, so waitForAnim is already
                // false while the exhaust is processed.
                exhausted = -1;
                TcgPlayer.hand.exhaust(cardAnims[index].getCard());
            }
        }

        public void playSelectedCard()
        {
            // Does nothing without a valid selection.
            if (selected >= 0 && selected < hand.getCardCount())
            {
                // Under RandomPlay, the selected card's play cost becomes the cap for the random
                // choice.
                if (TcgPlayer.hand.hasCardEffect(CardEffect.RandomPlay))
                {
                    playRandomCard(cardAnims[selected].getCard().getPlayCost());
                }
                else
                {
                    TcgPlayer.screen.playCard(cardAnims[selected].getCard());
                }
            }
        }

        public void playRandomCard(int maxCost)
        {
            // Candidates are visible slots holding a playable card whose play cost is at most
            // maxCost; if there are none, nothing is played.
            System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();
            for (int i = 0; i < cardAnims.Length; i++)
            {
                CardAnim anim = cardAnims[i];
                if (anim.isVisible() && anim.getCard() != null && anim.getCard().getPlayCost() <= maxCost && TcgPlayer.screen.isPlayable(anim.getCard()))
                {
                    indexes.Add(i);
                }
            }
            if (indexes.Count > 0)
            {
                // RNG.random(count) picks a candidate position, and the card is selected and laid
                // out before it is played, so the fan shows the chosen card lifted.
                int index = indexes[RNG.random(indexes.Count)];
                selected = index;
                updateAnims();
                Card card = cardAnims[index].getCard();
                // A card that needs a target brings up the attack cursor before the play call.
                if (card.requiresTarget())
                {
                    TcgPlayer.screen.showAttackCursor(true);
                }
                TcgPlayer.screen.playCard(card);
            }
        }

        public bool waitForAnim()
        {
            return exhausted >= 0;
        }

        private void selectCard(AnimObject anim)
        {
            // Selection is refused while the screen forbids playing hand cards.
            if (TcgPlayer.screen.canPlayHandCards())
            {
                for (int i = 0; i < cardAnims.Length; i++)
                {
                    if (anim == cardAnims[i])
                    {
                        setSelected(i);
                        break;
                    }
                }
            }
        }

        public void handleInputEvent(InputEvent e)
        {
            // All input is dropped while an exhaust fade is pending.
            if (waitForAnim())
            {
                return;
            }
            switch (e.getID())
            {
                case InputEvent.MOUSE_PRESSED:
                    if (e.getButton() == InputEvent.LEFT_BUTTON)
                    {
                        for (int i = 0; i < cardAnims.Length; i++)
                        {
                            if (e.getSource() == cardAnims[i])
                            {
                                // On mobile the first tap on an unselected card only selects it. A
                                // tap or click on the already-selected card plays it when allowed,
                                // and otherwise hides the attack cursor. A desktop click on an
                                // unselected card does nothing.
                                if (Singletons.MOBILE && selected != i)
                                {
                                    selectCard(e.getSource());
                                    break;
                                }
                                if (selected == i)
                                {
                                    if (TcgPlayer.screen.canPlayHandCards())
                                    {
                                        playSelectedCard();
                                    }
                                    else
                                    {
                                        TcgPlayer.screen.hideAttackCursor();
                                    }
                                }
                                break;
                            }
                        }
                    }
                    break;
                case InputEvent.MOUSE_ENTERED:
                    // Desktop hover selects; mobile ignores enter events here. No exit case
                    // exists, so a hand selection stays after the pointer leaves.
                    if (!Rogue.Singletons.MOBILE)
                    {
                        selectCard(e.getSource());
                    }
                    break;
                case InputEvent.KEY_PRESSED:
                case InputEvent.KEY_HELD_DOWN:
                case InputEvent.GAMEPAD_INPUT:
                case InputEvent.ARROW_PRESSED:
                case InputEvent.ARROW_HELD_DOWN:
                    // Keyboard, gamepad and arrow input is passed to the screen.
                    TcgPlayer.screen.handleInputEvent(e);
                    break;
            }
        }

        public void handleTcgEvent(TcgEvent e)
        {
            // The selection is clamped when it is greater than the card count, even when the
            // redraw below is skipped.
            if (selected > hand.getCardCount())
            {
                selected = hand.getCardCount() - 1;
            }
            // The redraw only happens when the screen allows hand updates, so the fan can stay
            // frozen while the hand changes.
            if (TcgPlayer.screen.canUpdateHandAnim())
            {
                updateAnims();
            }
        }
    }
}
