/*
 * Holds the cards in play order and answers queries on them: first card of a type or effect,
 * summed effect values, and lists filtered for start of turn, end of turn, cost effects, discard,
 * copy, upgrade or play. Adding a card is where the rules sit: a status effect card may be sent to
 * exhausts by an immunity buff or a Resist charge, or otherwise plays a sound, and a card whose
 * play restriction conflicts with one already held sends both cards to exhausts. Player state is
 * read through the static TcgPlayer members, and changes reach registered listeners through
 * processTcgEvent with the same codes Deck uses.
 */
using System.Collections.Generic;
using System.Text;

using Jaldalin.XML;

using Rogue;

namespace Tcg.Logic {
    public class Hand : Extensible {
        /// <summary>
        /// addCard refuses new cards once isFull sees this count; fromXMLNode does not check it.
        /// </summary>
        public const int MAX_SIZE = 7;

        private readonly List<Card> cards = new(MAX_SIZE);

        private readonly List<TcgListener> listeners = new();

        public Hand() {

        }

        public override string ToString() {
            StringBuilder b = new StringBuilder("Hand:\n  ");

            for (int a = 0; a < cards.Count; a++) {
                b.Append(cards[a] + "\n  ");
            }

            return b.ToString();
        }

        public virtual XMLTree toXMLTree() {
            var tree = new XMLTree("<hand cards=\"" + cards.Count.ToString() + "\"/>\n");

            for (int a = 0; a < cards.Count; a++) {
                tree.getRoot().addChild(new XMLNode(cards[a].toXMLTree().getRoot()));
            }

            return tree;
        }

        /// <summary>
        /// Follows the same rules as Deck.fromXMLNode: the hand is cleared first, rebuilt only when
        /// the cards attribute equals the child count, and listeners get code 4 in every case.
        /// </summary>
        public virtual void fromXMLNode(XMLNode node) {
            cards.Clear();

            if (node != null) {
                int count = 0;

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

        public bool isEmpty() {
            return cards.Count == 0;
        }

        public bool isFull() {
            return cards.Count == MAX_SIZE;
        }

        public bool containsCurses() {
            return findCard(CardType.Curse) != null;
        }

        public bool containsPoisons() {
            return findCard(CardType.Poison) != null;
        }

        public bool containsDiseases() {
            return findCard(CardType.Disease) != null;
        }

        /// <summary>
        /// Counts curse, poison, disease and plain Effect cards.
        /// </summary>
        public bool containsEffects() {
            return findCard(CardType.Curse) != null || findCard(CardType.Poison) != null || findCard(CardType.Disease) != null || findCard(CardType.Effect) != null;
        }

        public bool containsAttacks() {
            return findCard(CardType.Attack) != null;
        }

        public bool containsDefenses() {
            return findCard(CardType.Defense) != null;
        }

        /// <summary>
        /// Amulet and Ring cards count as enchants here.
        /// </summary>
        public bool containsEnchants() {
            return findCard(CardType.Enchant) != null || findCard(CardType.Amulet) != null || findCard(CardType.Ring) != null;
        }

        public bool containsSpells() {
            return findCard(CardType.Spell) != null;
        }

        public bool hasCardEffect(CardEffect effect) {
            for (int a = 0; a < cards.Count; a++) {
                if (cards[a].hasEffect(effect)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first card with that id, or null.
        /// </summary>
        public Card getCard(CardID id) {
            for (int a = 0; a < cards.Count; ++a) {
                if (cards[a].getCardID() == id) {
                    return cards[a];
                }
            }

            return null;
        }

        /// <summary>
        /// Has no bounds check, so an index outside the hand throws from the List indexer, whereas
        /// getCard(CardID) returns null when nothing matches.
        /// </summary>
        public Card getCard(int index) {
            return cards[index];
        }

        /// <summary>
        /// Scans from index onward, so passing one past the position of a found card finds the next
        /// card of that type.
        /// </summary>
        public Card findCard(CardType type, int index = 0) {
            for (int a = index; a < cards.Count; a++) {
                if (cards[a].getType() == type) {
                    return cards[a];
                }
            }

            return null;
        }

        public Card findCard(CardEffect effect, int index = 0) {
            for (int a = index; a < cards.Count; a++) {
                if (cards[a].hasEffect(effect)) {
                    return cards[a];
                }
            }

            return null;
        }

        public int getCardCount() {
            return cards.Count;
        }

        /// <summary>
        /// Returns -1 for null as well as for a card not in the hand.
        /// </summary>
        public int indexOf(Card card) {
            if (card != null) {
                return cards.IndexOf(card);
            }

            return -1;
        }

        /// <summary>
        /// Only cards carrying the effect add to the sum: two cards worth 2 and 3 give 5, and an
        /// empty hand gives 0.
        /// </summary>
        public int getCombinedCardValues(CardEffect effect) {
            int value = 0;

            for (int a = 0; a < cards.Count; a++) {
                if (cards[a].hasEffect(effect)) {
                    value += cards[a].getValue(effect);
                }
            }

            return value;
        }

        /// <summary>
        /// Only effect cards are considered. The result is null rather than an empty list when
        /// nothing matches, so callers must check for null; the two methods below work the same
        /// way.
        /// </summary>
        public List<Card> getStartOfTurnEffects() {
            List<Card> temp = new List<Card>();

            for (int a = 0; a < cards.Count; ++a) {
                if (cards[a].isEffect() && cards[a].hasStartOfTurnEffect()) {
                    temp.Add(cards[a]);
                }
            }

            if (temp.Count > 0) {
                return temp;
            }

            return null;
        }

        public List<Card> getEndOfTurnEffects() {
            List<Card> temp = new List<Card>();

            for (int a = 0; a < cards.Count; ++a) {
                if (cards[a].isEffect() && cards[a].hasEndOfTurnEffect()) {
                    temp.Add(cards[a]);
                }
            }

            if (temp.Count > 0) {
                return temp;
            }

            return null;
        }

        public List<Card> getCardCostEffects() {
            List<Card> temp = new List<Card>();

            for (int a = 0; a < cards.Count; ++a) {
                if (cards[a].isEffect() && cards[a].hasCardCostEffect()) {
                    temp.Add(cards[a]);
                }
            }

            if (temp.Count > 0) {
                return temp;
            }

            return null;
        }

        /// <summary>
        /// Leaves out ignoreCard itself and, when it is a curse, poison or disease, every other
        /// card of that kind too. With ignoreCard a poison and a hand of [that poison, another
        /// poison, an attack], only the attack is returned. A null ignoreCard returns the whole
        /// hand, and the result is null when nothing is left.
        /// </summary>
        public List<Card> getDiscardAllList(Card ignoreCard) {
            List<Card> temp = new List<Card>();
            bool isCurse = (ignoreCard != null && ignoreCard.isCurse());
            bool isPoison = (ignoreCard != null && ignoreCard.isPoison());
            bool isDisease = (ignoreCard != null && ignoreCard.isDisease());

            for (int a = 0; a < cards.Count; a++) {
                if (cards[a] != ignoreCard) {
                    if (!isCurse || !cards[a].isCurse()) {
                        if (!isPoison || !cards[a].isPoison()) {
                            if (!isDisease || !cards[a].isDisease()) {
                                temp.Add(cards[a]);
                            }
                        }
                    }
                }
            }

            if (temp.Count > 0) {
                return temp;
            }

            return null;
        }

        /// <summary>
        /// Playability is decided by TcgPlayer.screen, so this needs that screen to be set.
        /// </summary>
        public List<Card> getPlayableCards() {
            List<Card> temp = new List<Card>();

            for (int a = 0; a < cards.Count; ++a) {
                if (TcgPlayer.screen.isPlayable(cards[a])) {
                    temp.Add(cards[a]);
                }
            }

            if (temp.Count > 0) {
                return temp;
            }

            return null;
        }

        /// <summary>
        /// Leaves out ignoreCard and any Legendary card; null when nothing remains.
        /// </summary>
        public List<Card> getCopyableCards(Card ignoreCard) {
            List<Card> temp = new List<Card>();

            for (int a = 0; a < cards.Count; ++a) {
                if (cards[a] != ignoreCard) {
                    if (cards[a].getColor() != CardColor.Legendary) {
                        temp.Add(cards[a]);
                    }
                }
            }

            if (temp.Count > 0) {
                return temp;
            }

            return null;
        }

        /// <summary>
        /// Leaves out ignoreCard and cards that report they cannot be upgraded; null when nothing
        /// remains.
        /// </summary>
        public List<Card> getUpgradableCards(Card ignoreCard) {
            List<Card> temp = new List<Card>();

            for (int a = 0; a < cards.Count; ++a) {
                if (cards[a] != ignoreCard) {
                    if (cards[a].isUpgradable()) {
                        temp.Add(cards[a]);
                    }
                }
            }

            if (temp.Count > 0) {
                return temp;
            }

            return null;
        }

        /// <summary>
        /// A null card, or any card while the hand is full, is dropped with no event.
        /// </summary>
        public void addCard(Card card) {
            if (card != null && !isFull()) {
                if (card.isEffect()) {
                    // Immunity is matched by substring of the card name against the player's
                    // buffs, so any name containing Burn, Chill, Shock, Fear or Stun is covered by
                    // the matching immunity.
                    if ((card.getName().IndexOf("Burn") >= 0 && TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToBurn))
                    || (card.getName().IndexOf("Chill") >= 0 && TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToChill))
                    || (card.getName().IndexOf("Shock") >= 0 && TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToShock))
                    || (card.getName().IndexOf("Fear") >= 0 && TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToFear))
                    || (card.getName().IndexOf("Stun") >= 0 && TcgPlayer.buffs.hasCardEffect(CardEffect.ImmuneToStun))) {
                        TcgPlayer.screen.addCardToExhausts(card);
                    } else if (TcgPlayer.getEffectCount(StatusEffect.Resist) > 0) {
                        if (card.isCurse() || card.isPoison() || card.isDisease() || card.getName().IndexOf("Burn") >= 0
                        || card.getName().IndexOf("Chill") >= 0 || card.getName().IndexOf("Shock") >= 0) {
                            TcgPlayer.adjustEffectCount(StatusEffect.Resist, -1);
                            TcgPlayer.screen.addCardToExhausts(card);
                        }
                    } else if (card.isCurse()) {
                        SoundDefines.playSound(Sound.GainCurse, Singletons.player);
                    } else if (card.isPoison()) {
                        SoundDefines.playSound(Sound.Groan, Singletons.player);
                    } else if (card.isDisease()) {
                        SoundDefines.playSound(Sound.Sneeze, Singletons.player);
                    } else if (card.getName().IndexOf("Burn") >= 0) {
                        SoundDefines.playSound(Sound.OnFire, Singletons.player);
                    } else if (card.getName().IndexOf("Chill") >= 0) {
                        SoundDefines.playSound(Sound.Chilled, Singletons.player);
                    } else if (card.getName().IndexOf("Shock") >= 0) {
                        SoundDefines.playSound(Sound.Shocked, Singletons.player);
                    } else if (card.getName().IndexOf("Sleep") >= 0) {
                        SoundDefines.playSound(Sound.Asleep, Singletons.player);
                    } else if (card.getName().IndexOf("Fear") >= 0) {
                        SoundDefines.playSound(Sound.Afraid, Singletons.player);
                    } else if (card.getName().IndexOf("Stun") >= 0) {
                        SoundDefines.playSound(Sound.Stunned, Singletons.player);
                    } else if (card.getName().IndexOf("Deform") >= 0 || card.getName().IndexOf("Enfeeble") >= 0 || card.getName().IndexOf("Swell") >= 0 || card.getName().IndexOf("Weaken") >= 0 || card.getName().IndexOf("Wound") >= 0) {
                        SoundDefines.playSound(Sound.Groan, Singletons.player);
                    }
                }

                // These checks run before the card is appended, so they see only cards already
                // held. A new card that forbids a kind of play, met with a held card that demands
                // it, sends both to exhausts, taking the first matching held card found by
                // findCard; the four checks below handle the reverse case. Whatever these checks
                // do, the new card is still appended and the add event raised afterwards.
                if (card.hasEffect(CardEffect.CantPlayAttacks) && hasCardEffect(CardEffect.MustPlayAttacks)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.MustPlayAttacks));
                }

                if (card.hasEffect(CardEffect.CantPlayDefenses) && hasCardEffect(CardEffect.MustPlayDefenses)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.MustPlayDefenses));
                }

                if (card.hasEffect(CardEffect.CantPlayEnchants) && hasCardEffect(CardEffect.MustPlayEnchants)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.MustPlayEnchants));
                }

                if (card.hasEffect(CardEffect.CantPlaySpells) && hasCardEffect(CardEffect.MustPlaySpells)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.MustPlaySpells));
                }

                if (card.hasEffect(CardEffect.MustPlayAttacks) && hasCardEffect(CardEffect.CantPlayAttacks)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.CantPlayAttacks));
                }

                if (card.hasEffect(CardEffect.MustPlayDefenses) && hasCardEffect(CardEffect.CantPlayDefenses)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.CantPlayDefenses));
                }

                if (card.hasEffect(CardEffect.MustPlayEnchants) && hasCardEffect(CardEffect.CantPlayEnchants)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.CantPlayEnchants));
                }

                if (card.hasEffect(CardEffect.MustPlaySpells) && hasCardEffect(CardEffect.CantPlaySpells)) {
                    TcgPlayer.screen.addCardToExhausts(card);
                    TcgPlayer.screen.addCardToExhausts(findCard(CardEffect.CantPlaySpells));
                }

                cards.Add(card);

                processTcgEvent(new TcgEvent(1, this));
            }
        }

        /// <summary>
        /// Raises code 2 only when the card was actually in the hand.
        /// </summary>
        public void removeCard(Card card) {
            if (cards.Contains(card)) {
                cards.Remove(card);

                processTcgEvent(new TcgEvent(2, this));
            }
        }

        /// <summary>
        /// Raises code 3 only when the card was actually in the hand.
        /// </summary>
        public void exhaust(Card card) {
            if (cards.Contains(card)) {
                cards.Remove(card);

                processTcgEvent(new TcgEvent(3, this));
            }
        }

        public void clear() {
            cards.Clear();

            processTcgEvent(new TcgEvent(4));
        }

        public void clearFriction() {
            for (int a = 0; a < cards.Count; a++) {
                cards[a].setFriction(0);
            }

            processTcgEvent(new TcgEvent(4));
        }

        /// <summary>
        /// A value of 0 is treated as 10, and costs never drop below 0: a cost of 3 reduced by 5
        /// becomes 0. A negative value raises costs.
        /// </summary>
        public void reduceCardCostsBy(int value) {
            if (value == 0) {
                value = 10;
            }

            for (int a = 0; a < cards.Count; a++) {
                int cost = cards[a].getCost() - value;

                if (cost < 0) {
                    cost = 0;
                }

                cards[a].setCost(cost);
            }

            processTcgEvent(new TcgEvent(4));
        }

        /// <summary>
        /// Upgrades every card except ignoreCard, then raises code 4 once.
        /// </summary>
        public void upgradeCards(Card ignoreCard) {
            for (int a = 0; a < cards.Count; a++) {
                if (cards[a] != ignoreCard) {
                    cards[a].upgrade();
                }
            }

            processTcgEvent(new TcgEvent(4));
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
        /// Listeners are called in the order they were added.
        /// </summary>
        public void processTcgEvent(TcgEvent e) {
            for (int a = 0; a < listeners.Count; a++) {
                listeners[a].handleTcgEvent(e);
            }
        }
    }
}
