/*
 * Records one change to a creature: an event code taken from the integer constants, the creature
 * it concerns and a numeric value from before the change. The codes double as indexes into a
 * private name table that ToString uses, so each constant must equal its name's position in that
 * table.
 */
using Jaldalin.Utils;
using Rogue.Logic.Items;
using Rogue.Logic.Creatures;

namespace Rogue.Logic {
    public class CreatureEvent {
        /// <summary>
        /// Readable names indexed by event code, e.g. HEALTH_MODIFIED is 3 and EVENTS[3] holds its
        /// name. A new event needs both a constant and an entry at the same index.
        /// </summary>
        private static readonly string[] EVENTS = {
            "UNDEFINED",
            "TURN_STARTED",
            "TURN_FINISHED",
            "HEALTH_MODIFIED",
            "ENERGY_MODIFIED",
            "HUNGER_MODIFIED",
            "THIRST_MODIFIED",
            "STRENGTH_MODIFIED",
            "AGILITY_MODIFIED",
            "STAMINA_MODIFIED",
            "CHARISMA_MODIFIED",
            "PHYSICAL_MODIFIED",
            "FIRE_MODIFIED",
            "FROST_MODIFIED",
            "SHOCK_MODIFIED",
            "POISON_MODIFIED",
            "DISEASE_MODIFIED",
            "EXPERIENCE_GAINED",
            "LEVEL_GAINED",
            "EQUIPMENT_CHANGED",
            "EFFECTS_CHANGED",
            "LOCATION_CHANGED",
            "VISIBILITY_CHANGED",
            "ABILITY_GAINED",
            "TALENT_LEARNED",
            "TALENT_FORGOTTEN",
            "SPELL_LEARNED",
            "SPELL_FORGOTTEN",
            "FRIEND_GAINED",
            "FRIEND_LOST",
            "STATUS_CHANGED",
            "TOWN_ENTERED",
            "TOWN_EXITED",
            "HOTKEY_CHANGED",
            "SHAPE_CHANGED"
        };

        /// <summary>
        /// Codes run without gaps from 0 to 34, so each one is a valid index into EVENTS.
        /// </summary>
        public const int UNDEFINED = 0;
        public const int TURN_STARTED = 1;
        public const int TURN_FINISHED = 2;
        public const int HEALTH_MODIFIED = 3;
        public const int ENERGY_MODIFIED = 4;
        public const int HUNGER_MODIFIED = 5;
        public const int THIRST_MODIFIED = 6;
        public const int STRENGTH_MODIFIED = 7;
        public const int AGILITY_MODIFIED = 8;
        public const int STAMINA_MODIFIED = 9;
        public const int CHARISMA_MODIFIED = 10;
        public const int PHYSICAL_MODIFIED = 11;
        public const int FIRE_MODIFIED = 12;
        public const int FROST_MODIFIED = 13;
        public const int SHOCK_MODIFIED = 14;
        public const int POISON_MODIFIED = 15;
        public const int DISEASE_MODIFIED = 16;
        public const int EXPERIENCE_GAINED = 17;
        public const int LEVEL_GAINED = 18;
        public const int EQUIPMENT_CHANGED = 19;
        public const int EFFECTS_CHANGED = 20;
        public const int LOCATION_CHANGED = 21;
        public const int VISIBILITY_CHANGED = 22;
        public const int ABILITY_GAINED = 23;
        public const int TALENT_LEARNED = 24;
        public const int TALENT_FORGOTTEN = 25;
        public const int SPELL_LEARNED = 26;
        public const int SPELL_FORGOTTEN = 27;
        public const int FRIEND_GAINED = 28;
        public const int FRIEND_LOST = 29;
        public const int STATUS_CHANGED = 30;
        public const int TOWN_ENTERED = 31;
        public const int TOWN_EXITED = 32;
        public const int HOTKEY_CHANGED = 33;
        public const int SHAPE_CHANGED = 34;

        /// <summary>
        /// Only the constructor sets these fields and nothing reassigns them, so an event does not
        /// change after it is created.
        /// </summary>
        private int id;
        /// <summary>
        /// The constructor defaults this to 0 for events that pass no prior value, so 0 can mean
        /// either no value was given or the value really was zero.
        /// </summary>
        private long oldValue;
        private Creature source;

        public CreatureEvent(int id, Creature source, long oldValue = 0) {
            this.id = id;
            this.source = source;
            this.oldValue = oldValue;
        }

        /// <summary>
        /// EVENTS is indexed with id, so an id outside 0 to 34 throws IndexOutOfRangeException here
        /// even though the constructor accepts it.
        /// </summary>
        public override string ToString() => "CreatureEvent (id=" + EVENTS[id] + ", source=" + source + ", oldValue=" + oldValue + ")\n";
 
        public int getID() => id;

        public Creature getSource() => source;

        public long getOldValue() => oldValue;
    }
}
