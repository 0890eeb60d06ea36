/*
 * Draws one card: a base frame chosen by the card's colour, artwork from ten shared sheets, a cost
 * badge, and name, type and description text. setCard stores the card and, unless it is flagged
 * hidden, calls updateAnims. updateAnims reads the card and the screen's energy to pick every
 * frame, and a null card blanks all parts. setOpacity passes fades on to every child.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Rogue;
using Tcg.Logic;
using UnityEngine;

namespace Tcg.Gfx.Anims
{
    public class CardAnim : MutableAnim
    {
        public static Color32 TEXT_COLOR = new Color32(31, 39, 47, 255);

        /// <summary>
        /// Number of artwork sheets; at 30 frames per sheet this covers card ids 0 to 299.
        /// </summary>
        private const int TEXTURES = 10;

        /// <summary>
        /// The static textures load once, when the class is first used, and all instances share
        /// them.
        /// </summary>
        private static Texture2D[] CARD_TEXTURES = loadCardTextures();

        private static Texture2D CARD_BASES = (Texture2D)Resources.Load("tcg/images/interface/cardBases");

        private static Texture2D CARD_COSTS = (Texture2D)Resources.Load("tcg/images/interface/cardCosts");

        private ImageAnim cardImage;

        private ImageAnim cardCost;

        private TextAnim cardName;

        private TextAnim cardType;

        private TextAnim cardDesc;

        private Card card;

        private static Texture2D[] loadCardTextures()
        {
            Texture2D[] textures = new Texture2D[TEXTURES];
            for (int i = 0; i < TEXTURES; i++)
            {
                textures[i] = (Texture2D)Resources.Load("tcg/images/cards/cards" + i);
            }
            return textures;
        }

        public CardAnim(string name, int x, int y, AnimObject.Align align = AnimObject.Align.Center) : base(name, CARD_BASES, x, y, 3, 2, align)
        {
            this.setClickable(true);
            // Starts on sheet 0; updateAnims swaps the texture for each card.
            this.cardImage = new ImageAnim("CardImage", CARD_TEXTURES[0], 0, -45, 5, 6);
            this.cardImage.setVisible(false);
            this.addChild(this.cardImage);
            this.cardCost = new ImageAnim("CardCost", CARD_COSTS, -120, -184, 4, 4);
            this.cardCost.setVisible(false);
            this.addChild(this.cardCost);
            this.cardName = new TextAnim("CardName", 0, -155, null, FontDefines.DEFAULT_FONT, 24);
            this.cardName.setTintColor(TEXT_COLOR);
            this.addChild(this.cardName);
            this.cardType = new TextAnim("CardType", 0, 37, null, FontDefines.DEFAULT_FONT, 16);
            this.cardType.setTintColor(TEXT_COLOR);
            this.addChild(this.cardType);
            // The description's x offset is 7 when the localization is Chinese and 0 otherwise.
            this.cardDesc = new TextAnim("CardDesc", Rogue.Localization.isChinese() ? 7 : 0, 112, null, FontDefines.DEFAULT_FONT, 24);
            this.cardDesc.setTintColor(TEXT_COLOR);
            this.addChild(this.cardDesc);
		}

        public void updateAnims()
        {
            if (card != null)
            {
                int cardId = (int)card.getCardID();
                // Ids outside 0..299 have no artwork, so the image is hidden.
                if (cardId >= 0 && cardId < 300)
                {
                    // The sheet is id / 30 and the frame is id % 30, so id 95 uses sheet 3, frame
                    // 5.
                    cardImage.setTexture(CARD_TEXTURES[cardId / 30]);
                    cardImage.setImageIndex(cardId % 30);
                    cardImage.setVisible(true);
                }
                else
                {
                    cardImage.setVisible(false);
                }
                // The base frame index is the card's colour value.
                setImageIndex((int)card.getColor());
                // The badge shows only when the screen reports the card as playable.
                cardCost.setVisible(TcgPlayer.screen.isPlayable(card));
                if (TcgPlayer.screen.isVisible())
                {
                    int energy = TcgPlayer.getEnergy();
                    int cost = card.getPlayCost();
                    // While the screen is visible, play cost is compared with current energy. Cost
                    // 3 with energy 2 shows frame 3; with energy 5 it shows frame 11. Affordable
                    // costs use frames shifted by 8.
                    if (cost > energy)
                    {
                        cardCost.setImageIndex(cost);
                    }
                    else
                    {
                        cardCost.setImageIndex(8 + cost);
                    }
                }
                else
                {
                    // When the screen is hidden, the base cost rather than the play cost is shown,
                    // always in the shifted frames.
                    cardCost.setImageIndex(8 + card.getCost());
                }
                cardName.setText(card.getLocalizedName());
                cardType.setText(card.getLocalizedType());
                cardDesc.setText(card.getLocalizedDesc());
            }
            else
            {
                cardImage.setVisible(false);
                setImageIndex(0);
                cardCost.setVisible(false);
                cardName.setText(null);
                cardType.setText(null);
                cardDesc.setText(null);
            }
        }

        public Card getCard()
        {
            return card;
        }

        /// <summary>
        /// With hidden set to true the card is stored without a redraw, so the visuals keep the
        /// previous card until updateAnims runs.
        /// </summary>
        public void setCard(Card card, bool hidden = false)
        {
            this.card = card;
            if (!hidden)
            {
                updateAnims();
            }
        }

        /// <summary>
        /// The opacity is applied to every child as well as the base, so fades and hides cover the
        /// whole card.
        /// </summary>
        public override void setOpacity(float opacity)
        {
            base.setOpacity(opacity);
            cardImage.setOpacity(opacity);
            cardCost.setOpacity(opacity);
            cardName.setOpacity(opacity);
            cardType.setOpacity(opacity);
            cardDesc.setOpacity(opacity);
        }
    }
}
