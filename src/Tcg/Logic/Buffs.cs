using System.Collections.Generic;
using Jaldalin.Utils;
using Jaldalin.XML;
using System.Text;

namespace Tcg.Logic
{
    /** A small pile of upgrade cards placed on the player's character. */
    public class Buffs : Extensible
    {
        /// <summary>
        /// MAX_SIZE only sets the starting capacity here; the limit itself is enforced by isFull in
        /// addCard.
        /// </summary>
        private List<Card> cards = new List<Card>(MAX_SIZE);

        /** Array of listeners on this buffs pile.
         */
        private List<TcgListener> listeners = new List<TcgListener>();

        /** Maximum size of the buffs pile. */
        public const int MAX_SIZE = 7;

        public Buffs() : base()
        {

        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder("Buffs:\n  ");

            for (int i = 0; i < cards.Count; ++i)
                str.Append(cards[i] + "\n  ");

            return str.ToString();
        }

        /** @return Xml tree representation of the buffs pile. */
        public virtual XMLTree toXMLTree()
        {
            // The card count is stored as an attribute so fromXMLNode can check it against the
            // number of children.
            XMLTree tree = new XMLTree("<buffs cards=\"" + cards.Count
                + "\"/>\n");

            for (int i = 0; i < cards.Count; ++i)
            {
                tree.getRoot().addChild(new XMLNode(
                    cards[i].toXMLTree().getRoot()));
            }

            return tree;
        }

        /** Initializes from xml. */
        public virtual void fromXMLNode(XMLNode node)
        {
            cards.Clear();

            if (node != null)
            {
                int size = 0;

                if (node.getAttribute("cards") != null)
                    size = node.getIntAttribute("cards");

                // If the count and the children disagree, nothing is loaded and the pile stays
                // empty. The upkeep event is still raised.
                if (size == node.countChildren())
                {
                    // Walks the siblings from the first child; the size check above guarantees
                    // there are exactly that many.
                    XMLNode child = node.getChild();

                    for (int i = 0; i < size; ++i, child = child.getNext())
                        cards.Add(new Card(child));
                }
            }

            // Update upkeep effects
            processTcgEvent(new TcgEvent(4));
        }

        public bool isEmpty()
        {
            return (cards.Count == 0);
        }

        /** @return True if the pile is at max size. */
        public bool isFull()
        {
            // Compared with ==, which holds because addCard is the only place that adds, and it
            // refuses cards once the pile is full.
            return (cards.Count == MAX_SIZE);
        }

        /** @return Whether this has the given effect on cards. */
        public bool hasCardEffect(CardEffect effect)
        {
            for (int i = 0; i < cards.Count; ++i)
            {
                if (cards[i].hasEffect(effect))
                    return true;
            }
            return false;
        }

        /** @return Card in the buffs pile at the given index. */
        public Card getCard(int index)
        {
            // No bounds check; an index outside 0..getCardCount()-1 throws.
            return cards[index];
        }

        /** @return First card of the given type found from the given index. */
        public Card findCard(CardType type, int index = 0)
        {
            for (int i = index; i < cards.Count; ++i)
            {
                if (cards[i].getType() == type)
                    return cards[i];
            }

            return null;
        }

        /** @return First card of the given effect found from the given index. */
        public Card findCard(CardEffect effect, int index = 0)
        {
            for (int i = index; i < cards.Count; ++i)
            {
                if (cards[i].hasEffect(effect))
                    return cards[i];
            }

            return null;
        }

        /** @return Card count. */
        public int getCardCount()
        {
            return cards.Count;
        }

        /** @return Index of the given card. */
        public int indexOf(Card card)
        {
            // Null gives -1, the same result as a card that is not in the pile.
            if (card == null)
                return -1;

            return cards.IndexOf(card);
        }

        /** @return Total value of all cards with the given effect. */
        public int getCombinedCardValues(CardEffect effect)
        {
            int total = 0;

            // Values add up across cards. For example, two revive cards worth 25 and 50 give 75,
            // which TcgPlayer.setHealth uses as the percentage of maximum health to restore.
            for (int i = 0; i < cards.Count; ++i)
            {
                if (cards[i].hasEffect(effect))
                    total += cards[i].getValue(effect);
            }

            return total;
        }

        /** @return All start of turn effect cards present. */
        public List<Card> getStartOfTurnEffects()
        {
            List<Card> vec = new List<Card>();

            for (int i = 0; i < cards.Count; ++i)
            {
                if (cards[i].hasStartOfTurnEffect())
                    vec.Add(cards[i]);
            }

            // Returns null rather than an empty list when nothing matches, so callers must check
            // for null.
            if (vec.Count <= 0)
                return null;

            return vec;
        }

        /** @return All end of turn effect cards present. */
        public List<Card> getEndOfTurnEffects()
        {
            List<Card> vec = new List<Card>();

            for (int i = 0; i < cards.Count; ++i)
            {
                if (cards[i].hasEndOfTurnEffect())
                    vec.Add(cards[i]);
            }

            // Same null-on-empty rule as getStartOfTurnEffects.
            if (vec.Count <= 0)
                return null;

            return vec;
        }

        /** Add a card to the buffs pile. Does nothing if the card is null or
         * the pile is full. */
        public void addCard(Card card)
        {
            if (card != null && !isFull())
            {
                // Only one amulet and one ring at a time: the old one is sent to the screen's
                // expired pile, but it is not removed from this list here. The full-pile check
                // also happens before any replacement, so a full pile rejects even a replacing
                // card.
                if (card.isAmulet())
                {
                    Card amulet = findCard(CardType.Amulet);
                    if (amulet != null)
                        TcgPlayer.screen.addCardToExpired(amulet);
                }
                else if (card.isRing())
                {
                    Card ring = findCard(CardType.Ring);
                    if (ring != null)
                        TcgPlayer.screen.addCardToExpired(ring);
                }

                cards.Add(card);
                processTcgEvent(new TcgEvent(TcgEvent.CARD_ADDED, this));
            }
        }

        /** Removes the given card if found. */
        public void removeCard(Card card)
        {
            // Cards that are not in the pile are ignored, so no event is raised for them.
            if (cards.Contains(card))
            {
                cards.Remove(card);
                processTcgEvent(new TcgEvent(TcgEvent.CARD_REMOVED, this));
            }
        }

        /** Remove the given card without adding it to the expired pile. */
        public void exhaust(Card card)
        {
            if (cards.Contains(card))
            {
                // Same removal as removeCard, but with a different event type; listeners tell the
                // two apart by it.
                cards.Remove(card);
                processTcgEvent(new TcgEvent(TcgEvent.CARD_EXHAUSTED, this));
            }
        }

        /** Removes all cards with the given effect, running through the
         * pile from the end first. */
        public void removeAll(CardEffect effect)
        {
            // Runs backwards because removeCard shifts the later cards down; going forwards would
            // skip the card that follows each one removed.
            for (int i = cards.Count - 1; i >= 0; --i)
            {
                if (cards[i].hasEffect(effect))
                    removeCard(cards[i]);
            }
        }

        /** Clears all of the cards in the buffs pile. */
        public void clear()
        {
            // Clears silently per card and raises one upkeep event for the whole pile.
            cards.Clear();
            processTcgEvent(new TcgEvent(4));
        }

        /** Iterates over every card, clearing their friction values. */
        public void clearFriction()
        {
            // Clear the friction from every card
            for (int i = 0; i < cards.Count; ++i)
                cards[i].setFriction(0);

            processTcgEvent(new TcgEvent(4));
        }

        public void handleCardsRestoreEnergy(int cardsPlayed)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].hasEffect(CardEffect.CardsRestoreEnergy))
                {
                    // Only the first card with this effect counts; the loop breaks whether it
                    // matches or not. With a value of 3, energy comes back on counts 3, 6, 9 and
                    // so on. A value of zero or less never restores energy and avoids dividing by
                    // zero.
                    int num = cards[i].getValue(CardEffect.CardsRestoreEnergy);
                    if (num <= 0 || cardsPlayed % num != 0)
                        break;

                    // Restores one energy; TcgPlayer.setEnergy still limits it to the maximum.
                    TcgPlayer.adjustEnergy(1);
                    break;
                }
            }
        }

        public void handleAttacksRestoreEnergy(int attacksPlayed)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].hasEffect(CardEffect.AttacksRestoreEnergy))
                {
                    // Same rule as the cards version: the first matching card only, with one
                    // energy back each time the count is a multiple of its value.
                    int num = cards[i].getValue(CardEffect.AttacksRestoreEnergy);
                    if (num <= 0 || attacksPlayed % num != 0)
                        break;

                    TcgPlayer.adjustEnergy(1);
                    break;
                }
            }
        }

        public void handleDefensesRestoreEnergy(int defensesPlayed)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].hasEffect(CardEffect.DefensesRestoreEnergy))
                {
                    // Same rule: the first matching card decides, and a value of zero or less is
                    // skipped.
                    int num = cards[i].getValue(CardEffect.DefensesRestoreEnergy);
                    if (num <= 0 || defensesPlayed % num != 0)
                        break;

                    TcgPlayer.adjustEnergy(1);
                    break;
                }
            }
        }

        public void handleEnchantsRestoreEnergy(int enchantsPlayed)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].hasEffect(CardEffect.EnchantsRestoreEnergy))
                {
                    // Same rule: the first matching card decides, and a value of zero or less is
                    // skipped.
                    int num = cards[i].getValue(CardEffect.EnchantsRestoreEnergy);
                    if (num <= 0 || enchantsPlayed % num != 0)
                        break;

                    TcgPlayer.adjustEnergy(1);
                    break;
                }
            }
        }

        public void handleSpellsRestoreEnergy(int spellsPlayed)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].hasEffect(CardEffect.SpellsRestoreEnergy))
                {
                    // Same rule: the first matching card decides, and a value of zero or less is
                    // skipped.
                    int num = cards[i].getValue(CardEffect.SpellsRestoreEnergy);
                    if (num <= 0 || spellsPlayed % num != 0)
                        break;

                    TcgPlayer.adjustEnergy(1);
                    break;
                }
            }
        }

        /** Adds a listener. 
         * 
         * @param listener TcgListener.
         */
        public void addTcgListener(TcgListener listener)
        {
            if (listener != null && !listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        /** Removes a listener. */
        public void removeTcgListener(TcgListener listener)
        {
            if (listener != null)
            {
                listeners.Remove(listener);
            }
        }

        /** Given an event, calls TcgListener.handleTcgEvent on all registered
         * listeners.
         * 
         * @param e TcgEvent.
         */
        public void processTcgEvent(TcgEvent e)
        {
            for (int i = 0; i < listeners.Count; ++i)
            {
                listeners[i].handleTcgEvent(e);
            }
        }
    }
}
