/*
 * Shows the player's active buff cards as a vertical column of seven half-scale card slots, with a
 * glow behind the selected slot and a full-size info card beside it. The Buffs model is listened
 * to, so every TcgEvent rebuilds the slots through updateAnims. Selection comes from hover on
 * desktop or a tap on mobile, and choosing a buff clears the hand's selection. exhaust fades a
 * slot out and records a pending index that blocks input until handleAnimEvent hands the card to
 * the player's buffs and restores opacity. Input that this layer does not use is forwarded to the
 * screen.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Tcg.Logic;
using UnityEngine;

namespace Tcg.Gfx.Anims
{
    public class BuffsAnim : LayerAnim, InputListener, TcgListener
    {
        /// <summary>
        /// Fixed pool of seven slots, indexed directly by buff position, so the buff count has to
        /// stay within seven.
        /// </summary>
        private CardAnim[] cardAnims;
        private ImageAnim cardGlow;
        private CardAnim infoCard;
        private Buffs buffs;

        /// <summary>
        /// Last non-negative index passed to setSelected; unlike selected, it is kept when the
        /// selection is cleared.
        /// </summary>
        private int lastSelect;

        /// <summary>
        /// Slot index currently highlighted, or -1 for none.
        /// </summary>
        private int selected = -1;

        /// <summary>
        /// Slot whose fade-out is running, or -1; while it is non-negative waitForAnim returns true
        /// and input is ignored.
        /// </summary>
        private int exhausted = -1;

        /// <summary>
        /// Index hidden by hideCard, or -1 after showHiddenCards.
        /// </summary>
        private int hiddenCard = -1;

		public BuffsAnim(Buffs buffs, int x, int y, AnimObject.Align align = AnimObject.Align.Center) : base("BuffsAnim", x, y, LayerType.Point, align)
		{
            this.buffs = buffs;
            cardAnims = new CardAnim[7];
            for (int i = 0; i < cardAnims.Length; i++)
            {
                // Slots are stacked 35 units apart vertically, and the rising z offset draws each
                // later slot in front of the one before it.
                cardAnims[i] = new CardAnim("Card" + i, 0, i * 35, AnimObject.Align.Center);
                cardAnims[i].addInputListener(this);
                cardAnims[i].setZOffset(i * 0.1f);
                cardAnims[i].setScale(0.5f);
                this.addChild(cardAnims[i]);
            }
            cardGlow = new ImageAnim("CardGlow", "tcg/images/interface/buffGlow", 0, 0);
            cardGlow.setZOffset(1.0f);
            cardGlow.setVisible(false);
            this.addChild(cardGlow);
            // The glow goes from 0.3 to 1.0 and back in two chained 400-long mutations, so it
            // pulses while it is visible.
            Mutator mut = new Mutator(cardGlow);
            mut.addMutation(new Mutation(400, 0.3f, 1.0f));
            mut.addMutation(new Mutation(400, 1.0f, 0.3f));
            mut.start(-1);
            infoCard = new CardAnim("InfoCard", 220, 100);
            this.addChild(infoCard);
            // Registered only after the slots exist, because each event calls updateAnims, which
            // touches them.
            buffs.addTcgListener(this);
            updateAnims();
        }

        public void updateAnims()
        {
            // The first cardCount slots get cards from the model, and the rest are cleared and
            // hidden; then the info card and glow follow the selection.
            int cardCount = buffs.getCardCount();
            for (int i = 0; i < cardCount; i++)
            {
                cardAnims[i].setCard(buffs.getCard(i));
                cardAnims[i].setVisible(true);
            }
            for (int i = cardCount; i < cardAnims.Length; i++)
            {
                cardAnims[i].setCard(null);
                cardAnims[i].setVisible(false);
            }
            if (selected >= 0)
            {
                infoCard.setCard(cardAnims[selected].getCard());
                infoCard.setVisible(true);
                // The glow's y follows the selected slot: slot 2 puts it at 2*35-77 = -7.
                cardGlow.setY(selected * 35 - 77);
                cardGlow.setVisible(true);
            }
            else
            {
                infoCard.setCard(null);
                infoCard.setVisible(false);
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
            // Values outside -1..count-1 are ignored. -1 clears the selection without a sound and
            // leaves lastSelect unchanged.
            if (selected >= -1 && selected < buffs.getCardCount())
            {
                if (selected != -1)
                {
                    lastSelect = selected;
                    Rogue.SoundDefines.playSound(Rogue.Sound.SelectSpell);
                }
                this.selected = selected;
                updateAnims();
            }
        }

        public void exhaust(Card card)
        {
            if (card != null)
            {
                // indexOf returns -1 for a card that is not among the buffs, and then nothing
                // fades.
                exhausted = buffs.indexOf(card);
                if (exhausted >= 0)
                {
                    // Opacity blends from 1 to 0 over 500; only the end event clears exhausted.
                    cardAnims[exhausted].blend(500, 1.0f, 0.0f);
                    cardGlow.setVisible(false);
                }
            }
        }

        public void hideCard(Card card)
        {
            if (card != null)
            {
                hiddenCard = buffs.indexOf(card);
                if (hiddenCard >= 0)
                {
                    // The card is hidden at once with no animation, so no pending state blocks
                    // input.
                    cardAnims[hiddenCard].setOpacity(0.0f);
                    cardGlow.setVisible(false);
                }
            }
        }

        public void showHiddenCards()
        {
            // Every slot is restored, not just the hidden one.
            for (int i = 0; i < cardAnims.Length; i++)
            {
                cardAnims[i].setOpacity(1.0f);
            }
            hiddenCard = -1;
        }

        public void handleAnimEvent(AnimEvent e)
        {
            if (e.getID() == AnimEvent.ANIM_ENDED && exhausted >= 0)
            {
                // The index is copied and cleared before exhausting, so waitForAnim is already
                // false while the card goes to the player's buffs; opacity is then reset so the
                // slot shows normally when it is refilled.
                int index = exhausted;
                exhausted = -1;
                TcgPlayer.buffs.exhaust(cardAnims[index].getCard());
                cardAnims[index].setOpacity(1.0f);
            }
        }

        public bool waitForAnim()
        {
            return exhausted >= 0;
        }

        private void selectCard(AnimObject anim)
        {
            for (int i = 0; i < cardAnims.Length; i++)
            {
                if (anim == cardAnims[i])
                {
                    // Selecting a buff clears the hand selection, so only one of the two areas is
                    // highlighted.
                    TcgPlayer.screen.getHandAnim().setSelected(-1);
                    setSelected(i);
                    break;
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
                    // On mobile a left tap selects the slot; other presses, and every press on
                    // desktop, go to the screen.
                    if (e.getButton() == InputEvent.LEFT_BUTTON && Rogue.Singletons.MOBILE)
                    {
                        selectCard(e.getSource());
                    }
                    else
                    {
                        TcgPlayer.screen.handleInputEvent(e);
                    }
                    break;
                case InputEvent.MOUSE_ENTERED:
                    if (!Rogue.Singletons.MOBILE)
                    {
                        selectCard(e.getSource());
                    }
                    else
                    {
                        TcgPlayer.screen.handleInputEvent(e);
                    }
                    break;
                case InputEvent.MOUSE_EXITED:
                    if (!Rogue.Singletons.MOBILE)
                    {
                        // On desktop, leaving a slot clears the selection directly rather than
                        // through setSelected, so no sound plays and lastSelect is kept.
                        selected = -1;
                        updateAnims();
                    }
                    else
                    {
                        TcgPlayer.screen.handleInputEvent(e);
                    }
                    break;
                case InputEvent.KEY_PRESSED:
                case InputEvent.KEY_HELD_DOWN:
                case InputEvent.GAMEPAD_INPUT:
                case InputEvent.ARROW_PRESSED:
                case InputEvent.ARROW_HELD_DOWN:
                    TcgPlayer.screen.handleInputEvent(e);
                    break;
            }
        }
        
        public void handleTcgEvent(TcgEvent e)
        {
            // Any model event triggers a full redraw.
            updateAnims();
        }
    }
}
