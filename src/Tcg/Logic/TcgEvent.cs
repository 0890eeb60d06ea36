using UnityEngine;

namespace Tcg.Logic {
    /**
     * \brief   This class represents a TCG game event.
     */

    public class TcgEvent {

        /// <summary>
        /// Values run from 0 with no gaps because ToString uses them as indices into EVENTS.
        /// </summary>
        public const int UNDEFINED      = 0;
        public const int CARD_ADDED     = 1;
        public const int CARD_REMOVED   = 2;
        public const int CARD_EXHAUSTED = 3;
        public const int DATA_CHANGED   = 4;
        public const int DAMAGE_TAKEN   = 5;
        public const int NPC_HAS_DIED   = 6;

        /// <summary>
        /// Each constant above is an index into this array, so entries must stay in the same order
        /// as the constant values.
        /// </summary>
        private static readonly string[] EVENTS = {
            "UNDEFINED",
            "CARD_ADDED",
            "CARD_REMOVED",
            "CARD_EXHAUSTED",
            "DATA_CHANGED",
            "DAMAGE_TAKEN",
            "NPC_HAS_DIED"
        };

        private int id;
        /// <summary>
        /// Only the constructors set this, so it holds a Deck, Hand, Buffs, NPC or null.
        /// </summary>
        private object src;

        /**
         * \brief   Creates an event which is a single message.
         * \param id    event ID.
         */

        public TcgEvent(int id) {
            // src stays null for message-only events.
            this.id = id;
        }

        /**
         * \brief   Creates a deck event.
         * \param id    deck event ID.
         * \param deck  deck source.
         */

        public TcgEvent(int id, Deck deck) {
            this.id = id;
            src = deck;
        }

        /**
         * \brief   Creates an hand event.
         * \param id    hand event ID.
         * \param hand  hand source.
         */

        public TcgEvent(int id, Hand hand) {
            this.id = id;
            src = hand;
        }

        /**
         * \brief   Creates an Buffs event.
         * \param id    Buffs event ID.
         * \param buffs  Buffs source.
         */

        public TcgEvent(int id, Buffs buffs) {
            this.id = id;
            src = buffs;
        }

        /**
         * \brief   Creates a NPC event.
         * \param id    NPC event ID.
         * \param npc   NPC source.
         */

        public TcgEvent(int id, NPC npc) {
            this.id = id;
            src = npc;
        }

        /**
         * \brief   Event to pretty string.
         * \return  Lexical representation of the event, in form of a <em>pretty</em> string.
         */

        public override string ToString() {
            // EVENTS is indexed by id, so an id outside 0..6 throws IndexOutOfRangeException here.
            // A null src prints as empty quotes, and the result ends with a newline.
            return "TcgEvent (id=" + EVENTS[id] + ", src=\"" + src + "\")\n";
        }

        /**
         * \brief   Getter for event ID.
         * \return  Event ID value.
         */

        public int getID() {
            return id;
        }

        /**
         * \brief   Getter for source pointer.
         * \return  Source pointer.
         */

        public object getSource() {
            return src;
        }

    }

}
