using Rogue.Logic.Knowledge;
using Rogue.Logic.Items;

namespace Rogue {

    public static partial class Achievements {

        // Class Masks
        public const long WARRIOR_MASK =     0b_0000_0000_0000_0000_0110_1100_0000L;
        /// <summary>
        /// Each class mask is a set of bits in a long; a class can be tested by ANDing its mask
        /// with a value that holds the same bit layout. ARCHER and ASSASSIN each set one bit above
        /// the low 16 (bits 18 and 19), so these values need the full long width, not a short.
        /// </summary>
        public const long ARCHER_MASK =      0b_0000_0000_0000_0100_0000_0000_0000_0111L;
        public const long WIZARD_MASK =      0b_0000_0000_0000_0000_1111_0000_0000_0000L;
        public const long ASSASSIN_MASK =    0b_0000_0000_0000_1000_0000_1000_0011_0000L;
        /// <summary>
        /// Shapeshift: Wolf, Shapeshift: Bear and Bestial Wrath, the talents the Spiritual Guidance
        /// heritage lists.
        /// </summary>
        public const long DRUID_MASK =       0b_0000_0111_0000_0000_0000_0000_0000_0000L;

        // Feat Thresholds
        public const int  ANTIDOTE_THRESHOLD =      7;
        public const int  HEALING_THRESHOLD =       14;
        public const int  ELEMENTAL_THRESHOLD =     20;
        public const int  NATURAL_THRESHOLD =       15;
        public const int  MAGIC_TRAPS_FOUND =       3;
        public const int  REFLEX_SAVES_TAKEN =      3;
        public const int  VIGOUR_THRESHOLD =        666;
        public const int  PACK_THRESHOLD =          6;
        public const int  CHOW_THRESHOLD =          3;
        public const int  ABILITY_THRESHOLD =       42;
        public const int  POOCH_THRESHOLD =         88;
        public const int  PREMADE_THRESHOLD =       25;
        public const int  SOUS_SHI_THRESHOLD =      10;
        public const int  PACIFIST_THRESHOLD =      10;
        public const int  SCROOGE_THRESHOLD =       2450;
        public const int  NOBLE_THRESHOLD =         48;
        public const int  WARRIOR_THRESHOLD =       25;
        public const int  PARTY_THRESHOLD =         8;
        public const int  RED_MIST_THRESHOLD =      5;
        public const int  UNTOUCHABLE_THRESHOLD =   21;
        public const int  VAMPIRE_THRESHOLD =       42;
        /// <summary>
        /// This is a stored gold amount, separate from TRUMP_THRESHOLD below, which is a count, so
        /// the two are not interchangeable.
        /// </summary>
        public const int  TRUMP_GOLD_STORED =       10000;
        public const int  TRUMP_THRESHOLD =         5;
        public const int  FIRELORD_THRESHOLD =      5;
        public const int  OCTOPUS_THRESHOLD =       8;
        public const int  SAINT_THRESHOLD =         66;
        public const int  DRAKARUM_THRESHOLD =      3;
        public const int  SHERLOCK_THRESHOLD =      25;
        public const int  DOCTORE_THRESHOLD =       22;
        public const int  TROLL_THRESHOLD =         24;
        public const int  TREEMAN_THRESHOLD =       4;
        public const int  SWAMP_THRESHOLD =         50;

        // Progress Trackers
        private static long             tutorials;
        private static long[]           schematics;
        private static ItemArray[]      craftables;
        private static long[]           heritages;
        private static long[]           challenges;
        private static long             fubosses;
        private static Gifts            gifts;
        private static bool             precious;
        private static string           warrior;

        // TCG Trackers
        private static long[]             tcgCards;
        private static int[]              tcgDeck;
        private static int                tcgDust;

        // Tutorials
        private static TutorialData[] TUTORIALS = initTutorials();
        /// <summary>
        /// Built by a method so that the static field initializer fills the table once, when the
        /// class is first used; the methods below read it without a null check.
        /// </summary>
        private static TutorialData[] initTutorials() {
            return new TutorialData[]{
                new TutorialData("Introduction 1", Tutorial.INTRODUCTION_1),
                new TutorialData("Introduction 2", Tutorial.INTRODUCTION_2),
                new TutorialData("Move Buttons", Tutorial.MOVE_BUTTONS),
                new TutorialData("Basic Attack", Tutorial.BASIC_ATTACK),
                new TutorialData("Use Button", Tutorial.USE_BUTTON),
                new TutorialData("Loot Button", Tutorial.LOOT_BUTTON),
                new TutorialData("Rest Button", Tutorial.REST_BUTTON),
                new TutorialData("Satiated Rest", Tutorial.SATIATED_REST),
                new TutorialData("Equip Button", Tutorial.EQUIP_BUTTON),
                new TutorialData("Offhand Equip", Tutorial.OFFHAND_EQUIP),
                new TutorialData("Mouse Equip", Tutorial.MOUSE_EQUIP),
                new TutorialData("Drop Button", Tutorial.DROP_BUTTON),
                new TutorialData("Throw Button", Tutorial.THROW_BUTTON),
                new TutorialData("Attack Button", Tutorial.ATTACK_BUTTON),
                new TutorialData("Rearm Button", Tutorial.REARM_BUTTON),
                new TutorialData("Use Entrances", Tutorial.USE_ENTRANCES),
                new TutorialData("Talent Gain 1", Tutorial.TALENT_GAIN_1),
                new TutorialData("Talent Gain 2", Tutorial.TALENT_GAIN_2),
                new TutorialData("Use Talents", Tutorial.USE_TALENTS),
                new TutorialData("Cast Spells", Tutorial.CAST_SPELLS),
                new TutorialData("Bind Hotkeys", Tutorial.BIND_HOTKEYS),
                new TutorialData("Order Button", Tutorial.ORDER_BUTTON),
                new TutorialData("Travel Button", Tutorial.TRAVEL_BUTTON),
                new TutorialData("Search Button", Tutorial.SEARCH_BUTTON),
                new TutorialData("Jump Button", Tutorial.JUMP_BUTTON),
                new TutorialData("Look Button", Tutorial.LOOK_BUTTON),
                new TutorialData("Sort Button", Tutorial.SORT_BUTTON),
                new TutorialData("Gain Heritage", Tutorial.GAIN_HERITAGE),
                new TutorialData("Chat Button", Tutorial.CHAT_BUTTON)
            };
        }

        /// <summary>
        /// Indexes TUTORIALS by the enum's integer value, so TUTORIALS must list tutorials in the
        /// same order as the Tutorial enum, with entry i matching value i. Inserting or reordering
        /// an enum member without moving the array entry returns the wrong name, and a value past
        /// the end throws IndexOutOfRangeException.
        /// </summary>
        public static string getTutorialName(Tutorial tutorial) {
            return tutorial != Tutorial.UNDEFINED ? TUTORIALS[(int)tutorial].name : null;
        }

        /// <summary>
        /// UNDEFINED returns null rather than indexing, so callers must handle a null description;
        /// any other value relies on the same array-to-enum ordering as getTutorialName.
        /// </summary>
        public static string getTutorialDesc(Tutorial tutorial) {
            return tutorial != Tutorial.UNDEFINED ? TUTORIALS[(int)tutorial].desc : null;
        }

        /// <summary>
        /// Only the first steps of a chain have a follow-up: INTRODUCTION_1 leads to INTRODUCTION_2
        /// and then to MOVE_BUTTONS, and REST_BUTTON, OFFHAND_EQUIP and TALENT_GAIN_1 each lead to
        /// one more. Every other tutorial, MOVE_BUTTONS included, returns UNDEFINED, which ends the
        /// chain.
        /// </summary>
        public static Tutorial getNextTutorial(Tutorial tutorial) {
            return (Tutorial)(tutorial == Tutorial.INTRODUCTION_1   ?   Tutorial.INTRODUCTION_2 :
                              tutorial == Tutorial.INTRODUCTION_2   ?   Tutorial.MOVE_BUTTONS :
                              tutorial == Tutorial.REST_BUTTON      ?   Tutorial.SATIATED_REST :
                              tutorial == Tutorial.OFFHAND_EQUIP    ?   Tutorial.MOUSE_EQUIP :
                              tutorial == Tutorial.TALENT_GAIN_1    ?   Tutorial.TALENT_GAIN_2 :
                              Tutorial.UNDEFINED);
        }
    }
}
