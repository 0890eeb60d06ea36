/*
 * Shows a draw or discard pile as a stacked-card image with a count badge. It redraws on every
 * event from its Deck and hides itself when the pile is empty.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue;
using Tcg.Logic;
using UnityEngine;

namespace Tcg.Gfx.Anims
{
    public class DeckAnim : ImageAnim, TcgListener
    {
        private Deck deck;

        private TextAnim counter;

        public DeckAnim(Deck deck, int x, int y, AnimObject.Align align = AnimObject.Align.Center)
            : base(deck.getName(), loadTexture(deck), x, y, 3, 3, align)
        {
            this.deck = deck;
            ImageAnim counterBase = new ImageAnim("CounterBase", "tcg/images/interface/cardCounter", 110, -5, align);
            this.addChild(counterBase);
            counter = new TextAnim("Counter", 0, -2, null, FontDefines.DEFAULT_FONT, 40);
            counter.setTintColor(new Color32(191, 191, 191, 255));
            counterBase.addChild(counter);
            // Registered after the counter exists, because events call updateAnims, which writes
            // to it.
            deck.addTcgListener(this);
            updateAnims();
        }

        private static Texture2D loadTexture(Deck deck)
        {
            // The texture is chosen once, at construction, from the deck type; any type other than
            // Discard gets the draw-pile image.
            if (deck.getType() == DeckType.Discard)
            {
                return (Texture2D)Resources.Load("tcg/images/interface/discardDeck");
            }
            else
            {
                return (Texture2D)Resources.Load("tcg/images/interface/drawDeck");
            }
        }

        private void updateAnims()
        {
            int cardCount = deck.getCardCount();
            // The stack frame grows with the count up to frame 8: 4 cards give frame 3, and 9 or
            // more give frame 8. Zero uses frame 0, but the pile is hidden then.
            if (cardCount > 9)
            {
                setImageIndex(8);
            }
            else if (cardCount > 0)
            {
                setImageIndex(cardCount - 1);
            }
            else
            {
                setImageIndex(0);
            }
            counter.setText("" + deck.getCardCount());
            // The anim is hidden whenever the deck is empty and shown again as soon as it holds a
            // card.
            setVisible(deck.getCardCount() > 0);
        }

        public void handleTcgEvent(TcgEvent e)
        {
            updateAnims();
        }
    }
}
