/*
 * Keeps an ordered pile of cards that can be built from card ids or XML, drawn from the front, at
 * random or by effect, shuffled, moved into another deck and written back to XML. Most changes end
 * in processTcgEvent, which hands a TcgEvent to each registered listener; the constructors,
 * toXMLTree and shuffle raise none. A Draft deck keeps cards sorted by CardID as they are added,
 * while other types keep insertion order. Index 0 is the top: drawCard takes from it and
 * addCardToTop puts cards there.
 */
using System.Collections.Generic;
using System.Text;

using Jaldalin.Utils;
using Jaldalin.XML;

namespace Tcg.Logic {
    public class Deck : Extensible {
        public const int MIN_SIZE = 10;
        public const int MAX_SIZE = 30;

        /// <summary>
        /// Chooses the ordering used by addCard and supplies the text of getName; fromXMLNode may
        /// replace it.
        /// </summary>
        private DeckType type;

        /// <summary>
        /// Index 0 is the top of the pile.
        /// </summary>
        private List<Card> cards;

        private readonly List<TcgListener> listeners = new();

        /// <summary>
        /// Reads at most MAX_SIZE entries of array, and ids outside 0 to 290 are skipped but still
        /// count toward that limit, so {500, 1, 2} gives cards for ids 1 and 2 only. Cards come
        /// from TcgData.getCard and pass through addCard with events off, so a Draft deck is sorted
        /// here as well.
        /// </summary>
        public Deck(DeckType type, int[] array = null) {
            this.type = type;

            cards = new List<Card>(MAX_SIZE);

            if (array != null) {
                for (int a = 0; a < array.Length; a++) {
                    if (a >= MAX_SIZE) break;

                    if (array[a] >= 0 && array[a] < 291) {
                        addCard(TcgData.getCard((CardID)array[a]), false);
                    }
                }
            }
        }

        /// <summary>
        /// The list is copied, so either deck can add or remove without affecting the other, but
        /// both hold the same Card objects; the copy starts with no listeners.
        /// </summary>
        public Deck(Deck deck) {
            type = deck.type;
            cards = new List<Card>(deck.cards);
        }

        public override string ToString() {
            StringBuilder b = new StringBuilder(getName() + ":\n  ");

            for (int a = 0; a < cards.Count; a++) {
                b.Append(cards[a] + "\n  ");
            }

            return b.ToString();
        }

        /// <summary>
        /// Returns null rather than an empty array when the deck is empty. Ids come out in list
        /// order, in the form the array constructor reads back.
        /// </summary>
        public int[] toArray() {
            if (cards.Count > 0) {
                int[] array = new int[cards.Count];

                for (int a = 0; a < cards.Count; a++) {
                    array[a] = (int)cards[a].getCardID();
                }

                return array;
            }

            return null;
        }

        // Extensible
        public virtual XMLTree toXMLTree() {
            // The root stores the type as its integer value and the card count; fromXMLNode only
            // rebuilds the cards when that count matches the number of child nodes.
            var tree = new XMLTree("<deck type=\"" + ((int)type).ToString() + "\" cards=\"" + cards.Count.ToString() + "\"/>\n");

            for (int a = 0; a < cards.Count; a++) {
                tree.getRoot().addChild(new XMLNode(cards[a].toXMLTree().getRoot()));
            }

            return tree;
        }

        /// <summary>
        /// The cards are cleared first, so a null node, or a count that differs from the child
        /// count, leaves the deck empty, though the type may already have been replaced. Listeners
        /// get code 4 in every case.
        /// </summary>
        public virtual void fromXMLNode(XMLNode node) {
            cards.Clear();

            if (node != null) {
                int count = 0;

                if (node.getAttribute("type") != null) {
                    type = (DeckType)node.getIntAttribute("type");
                }

                if (node.getAttribute("cards") != null) {
                    count = node.getIntAttribute("cards");
                }

                if (count == node.countChildren()) {
                    XMLNode child = node.getChild();

                    for (int i = 0; i < count; ++i) {
                        cards.Add(new Card(child));

                        child = child.getNext();
                    }
                }
            }

            processTcgEvent(new TcgEvent(4));
        }

        public string getName() {
            return type.ToString();
        }

        public DeckType getType() {
            return type;
        }

        /// <summary>
        /// Returns null for an index outside 0 to Count - 1.
        /// </summary>
        public Card getCard(int index) {
            if (index >= 0 && index < cards.Count) {
                return cards[index];
            }

            return null;
        }

        /// <summary>
        /// Gives the position of the first card with that id, or -1 if none.
        /// </summary>
        public int indexOf(CardID id) {
            for (int a = 0; a < cards.Count; ++a) {
                if (cards[a].getCardID() == id) {
                    return a;
                }
            }

            return -1;
        }

        public int getCardCount() {
            return cards.Count;
        }

        public bool contains(Card card) {
            return cards.Contains(card);
        }

        /// <summary>
        /// In a Draft deck the card goes in front of the first card with a strictly larger id, so
        /// adding 5 to ids [3, 5, 9] gives [3, 5, 5, 9]; if no larger id exists it is appended.
        /// Other deck types always append.
        /// </summary>
        public void addCard(Card card, bool processEvent = true) {
            if (card != null) {
                bool added = false;

                if (type == DeckType.Draft) {
                    for (int a = 0; a < cards.Count; ++a) {
                        if (((int)card.getCardID()) < ((int)cards[a].getCardID())) {
                            cards.Insert(a, card);

                            added = true;

                            break;
                        }
                    }
                }

                if (!added) {
                    cards.Add(card);
                }

                if (processEvent) {
                    processTcgEvent(new TcgEvent(1, this));
                }
            }
        }

        /// <summary>
        /// Puts the card on top without the Draft sorting.
        /// </summary>
        public void addCardToTop(Card card) {
            if (card != null) {
                cards.Insert(0, card);

                processTcgEvent(new TcgEvent(1, this));
            }
        }

        /// <summary>
        /// Raises code 2 whether or not the card was in the deck; exhaustCard does the same with
        /// code 3.
        /// </summary>
        public void removeCard(Card card) {
            if (card != null) {
                cards.Remove(card);

                processTcgEvent(new TcgEvent(2, this));
            }
        }

        public void exhaustCard(Card card) {
            if (card != null) {
                cards.Remove(card);

                processTcgEvent(new TcgEvent(3, this));
            }
        }

        /// <summary>
        /// Takes the top card, or returns null with no event when the deck is empty.
        /// </summary>
        public Card drawCard() {
            if (cards.Count > 0) {
                Card temp = cards[0];

                cards.RemoveAt(0);

                processTcgEvent(new TcgEvent(2, this));

                return temp;
            }

            return null;
        }

        /// <summary>
        /// Takes the first card with the Innate effect, searching from the top; when none has it,
        /// falls back to drawCard.
        /// </summary>
        public Card drawInnateCard() {
            if (cards.Count > 0) {
                for (int a = 0; a < cards.Count; ++a) {
                    if (cards[a].hasEffect(CardEffect.Innate)) {
                        Card temp = cards[a];

                        cards.RemoveAt(a);

                        processTcgEvent(new TcgEvent(2, this));

                        return temp;
                    }
                }

                return drawCard();
            }

            return null;
        }

        public Card drawRandomCard() {
            if (cards.Count > 0) {
                // The index comes from RNG.random called with the card count.
                int draw = RNG.random(cards.Count);

                Card temp = cards[draw];

                cards.RemoveAt(draw);

                processTcgEvent(new TcgEvent(2, this));

                return temp;
            }

            return null;
        }

        /// <summary>
        /// Returns every card in order as a new list and raises a single event for them all;
        /// returns null when empty.
        /// </summary>
        public List<Card> drawAllCards() {
            if (cards.Count > 0) {
                List<Card> temp = new List<Card>(cards);

                cards.Clear();

                processTcgEvent(new TcgEvent(2, this));

                return temp;
            }

            return null;
        }

        public void clear() {
            cards.Clear();

            processTcgEvent(new TcgEvent(4));
        }

        /// <summary>
        /// Sets friction to 0 on each card and raises code 4 once.
        /// </summary>
        public void clearFriction() {
            for (int a = 0; a < cards.Count; a++) {
                cards[a].setFriction(0);
            }

            processTcgEvent(new TcgEvent(4));
        }

        /// <summary>
        /// The count is taken before the loop because the list shrinks on each pass. Cards leave
        /// from the top and are appended to the end of the target's list directly, skipping the
        /// target's addCard, so no Draft sorting happens and no per-card events fire; each deck
        /// then gets one code 4 event.
        /// </summary>
        public void moveAllCardsTo(Deck deck) {
            if (deck != null) {
                for (int a = cards.Count, i = 0; i < a; ++i) {
                    deck.cards.Add(cards[0]);
                    cards.RemoveAt(0);
                }

                processTcgEvent(new TcgEvent(4));
                deck.processTcgEvent(new TcgEvent(4));
            }
        }

        /// <summary>
        /// Rebuilds the list by reading the old cards at the positions given by the array from
        /// ArrayUtils.getRandomizedArray; with zero or one card nothing is done.
        /// </summary>
        public void shuffle() {
            if (cards.Count > 1) {
                int[] indexes = ArrayUtils.getRandomizedArray(cards.Count);
                List<Card> temp = new List<Card>(cards);

                cards.Clear();

                for (int i = 0; i < indexes.Length; ++i) {
                    cards.Add(temp[indexes[i]]);
                }
            }
        }

        /// <summary>
        /// Null and repeated listeners are ignored.
        /// </summary>
        public void addTcgListener(TcgListener listener) {
            if (listener != null && !listeners.Contains(listener)) {
                listeners.Add(listener);
            }
        }

        public void removeTcgListener(TcgListener listener) {
            if (listener != null) {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Listeners are called in the order they were added, and Count is read on each pass, so a
        /// listener added during dispatch is also called.
        /// </summary>
        public void processTcgEvent(TcgEvent e) {
            for (int a = 0; a < listeners.Count; a++) {
                listeners[a].handleTcgEvent(e);
            }
        }
    }
}
