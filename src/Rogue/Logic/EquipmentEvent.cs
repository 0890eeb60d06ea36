/*
 * Records one equipment change on a creature: an event code, the slot involved, the item and the
 * creature. The codes are indexes into a private name table that ToString reads.
 */
using Jaldalin.Utils;
using Rogue.Logic.Items;
using Rogue.Logic.Creatures;

namespace Rogue.Logic {
    public class EquipmentEvent {
        /// <summary>
        /// Names indexed by event code. Each constant below must equal its entry's position, and
        /// ToString throws for ids outside 0 to 5.
        /// </summary>
        private static readonly string[] EVENTS = {
            "UNDEFINED",
            "ITEM_EQUIPPED",
            "ITEM_UNEQUIPPED",
            "ITEM_SET_SWAPPED",
            "WEAPONS_SWAPPED",
            "RINGS_SWAPPED"
        };

        public const int UNDEFINED = 0;
        public const int ITEM_EQUIPPED = 1;
        public const int ITEM_UNEQUIPPED = 2;
        public const int ITEM_SET_SWAPPED = 3;
        public const int WEAPONS_SWAPPED = 4;
        public const int RINGS_SWAPPED = 5;

        private int id;
        private EquipmentSlot slot;
        private Item item;
        private Creature source;

        public EquipmentEvent(int id, EquipmentSlot slot, Item item, Creature source) {
            this.id = id;
            this.slot = slot;
            this.item = item;
            this.source = source;
        }

        public override string ToString() => "EquipmentEvent (id=" + EVENTS[id] + ", slot=" + slot + ", item=" + item + ", source=" + source + ")\n";
 
        public int getID() => id;

        public EquipmentSlot getSlot() => slot;

        public Item getItem() => item;

        public Creature getSource() => source;
    }
}
