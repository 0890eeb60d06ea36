/*
 * Keeps progress that outlasts single games: tutorials seen, FU bosses beaten, heritages,
 * challenges, known schematics, gifts and the Tragical Gathering card state, all held in static
 * fields. initialize builds the heritage, challenge and schematic tables and resets every tracker.
 * fromXMLNode calls initialize first and then overlays whatever attributes the saved node carries;
 * toXMLTree writes the same fields back out. Sets of entries are bit fields: a single long for
 * tutorials and for FU bosses, and long arrays packed 60 to an element for heritages, challenges,
 * schematics and cards. The heritage and challenge setCompleted methods report each change to
 * Steam through Singletons.client and ask the client to save; the check methods scan game state
 * and call them.
 */
using System.Collections.Generic;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;
using Rogue.Logic.Items;
using Tcg;
using Tcg.Gfx.Windows;

namespace Rogue {

    public static partial class Achievements {

        // Class Masks
        public const long WARRIOR_MASK =     0b_0000_0000_0000_0000_0110_1100_0000L;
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
        /// <summary>
        /// checkAchievements compares TIMES_ON_FIRE, TIMES_CHILLED and TIMES_SHOCKED against this
        /// value with &gt;=, so the 20th burn already earns Fire Resistant, not the 21st.
        /// </summary>
        public const int  ELEMENTAL_THRESHOLD =     20;
        /// <summary>
        /// Poison and disease counts are also compared with &gt;=, so a count of exactly 15
        /// qualifies.
        /// </summary>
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
        /// <summary>
        /// One bit per SCHEMATICS entry, packed 60 to a long; initialize sizes the array from the
        /// table length.
        /// </summary>
        private static long[]           schematics;
        /// <summary>
        /// One ItemArray per Craftable value, each created as new ItemArray(12, 3) in initialize
        /// and then refilled by updateCraftables.
        /// </summary>
        private static ItemArray[]      craftables;
        /// <summary>
        /// One bit per HERITAGES entry, indexed by (int)Heritage through getBit and setBit.
        /// </summary>
        private static long[]           heritages;
        /// <summary>
        /// One bit per CHALLENGES entry, indexed by (int)Challenge.
        /// </summary>
        private static long[]           challenges;
        /// <summary>
        /// One bit per FUBoss value in a single long. Each enum value selects its BITSL mask
        /// directly, with no 60-per-word packing.
        /// </summary>
        private static long             fubosses;
        /// <summary>
        /// Saved and loaded as one long through getValue and setValue.
        /// </summary>
        private static Gifts            gifts;
        private static bool             precious;
        private static string           warrior;

        // TCG Trackers
        private static long[]             tcgCards;
        /// <summary>
        /// Null until setTcgDeck or a saved tcgdeck attribute supplies a deck. toXMLTree writes the
        /// attribute only when this is not null.
        /// </summary>
        private static int[]              tcgDeck;
        /// <summary>
        /// Dust count. It is read and written only through getTcgDust and setTcgDust and is
        /// persisted as the tcgdust attribute.
        /// </summary>
        private static int                tcgDust;

        // Tutorials
        private static TutorialData[] TUTORIALS = initTutorials();
        /// <summary>
        /// Entry order must match the Tutorial enum. getTutorialName and getTutorialDesc index this
        /// array by (int)tutorial, and checkInterfaceDog walks it by position.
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
        /// UNDEFINED yields null instead of indexing the array. Any other value must be a valid
        /// index into TUTORIALS, or the access throws.
        /// </summary>
        public static string getTutorialName(Tutorial tutorial) {
            return tutorial != Tutorial.UNDEFINED ? TUTORIALS[(int)tutorial].name : null;
        }

        /// <summary>
        /// Same guard as getTutorialName: null for UNDEFINED, otherwise the desc of the entry at
        /// that index.
        /// </summary>
        public static string getTutorialDesc(Tutorial tutorial) {
            return tutorial != Tutorial.UNDEFINED ? TUTORIALS[(int)tutorial].desc : null;
        }

        /// <summary>
        /// Only five tutorials chain to a follow-up. For example, INTRODUCTION_1 gives
        /// INTRODUCTION_2, which in turn gives MOVE_BUTTONS. Every other input, UNDEFINED included,
        /// gives UNDEFINED, which callers can treat as the end of a chain.
        /// </summary>
        public static Tutorial getNextTutorial(Tutorial tutorial) {
            return (Tutorial)(tutorial == Tutorial.INTRODUCTION_1   ?   Tutorial.INTRODUCTION_2 :
                              tutorial == Tutorial.INTRODUCTION_2   ?   Tutorial.MOVE_BUTTONS :
                              tutorial == Tutorial.REST_BUTTON      ?   Tutorial.SATIATED_REST :
                              tutorial == Tutorial.OFFHAND_EQUIP    ?   Tutorial.MOUSE_EQUIP :
                              tutorial == Tutorial.TALENT_GAIN_1    ?   Tutorial.TALENT_GAIN_2 :
                              Tutorial.UNDEFINED);
        }

        // Tables, built by initialize once the strings are loaded
        private static RewardData[]     HERITAGES;
        public static string[]          HEROES;
        /// <summary>
        /// One RewardData per CHALLENGE_NAMES entry, indexed by (int)Challenge. Built by
        /// initChallenges during initialize.
        /// </summary>
        private static RewardData[]     CHALLENGES;
        /// <summary>
        /// Indexed by (int)Schematic. getSchematic, getKnownSchematics and getUnknownSchematic cast
        /// positions in this array back to Schematic values.
        /// </summary>
        private static SchemaData[]     SCHEMATICS;

        /// <summary>
        /// The heritages that count on casual and on heroic: the class kits that the heroic start
        /// unlocks from its talents.
        /// </summary>
        private static readonly Heritage[] HEROIC_HERITAGES = {
            Heritage.WIZARD_STAFF, Heritage.BOW_AND_ARROWS, Heritage.THROWING_KNIVES, Heritage.SWORD_AND_BUCKLER, Heritage.SPIRITUAL_GUIDANCE
        };
        /// <summary>
        /// Refers to the very same array as HEROIC_HERITAGES, so casual and heroic permit the same
        /// five heritages.
        /// </summary>
        private static readonly Heritage[] CASUAL_HERITAGES = HEROIC_HERITAGES;

        /// <summary>
        /// Creature names of the FU bosses, in FUBoss order.
        /// </summary>
        private static readonly string[] FUBOSSES = {
            "King", "Prince Altren", "Master Gifin-Gif", "Beartamer Gareth", "Ice Queen Altara", "Archmage Gyffendal",
            "Ryan the Trickster", "Swordmaster Logar", "Ranger Satyr'Dae", "Dawid the Paladin", "Gurmur", "Badakath",
            "Dreadlord Nabon", "Balthar", "Ch'Ri", "Skaldir", "Bierkoff", "Calfaxx", "Peargele"
        };

        /// <summary>
        /// Challenge names, in Challenge order; each name is also the title its challenge unlocks.
        /// </summary>
        private static readonly string[] CHALLENGE_NAMES = {
            "Bottled Rage", "One Stray Shot", "The Curve Ball", "Itch Be Slapped", "The Ghostbuster", "Against the Odds",
            "Dark Passenger", "The Loose Knot", "True Devotion", "Control Freak", "Meticulous One", "Feel the Power",
            "Peaceful Hippie", "The Bubble Boy", "The Prodigal Son", "Merchant's Tale", "Bigger They Are", "That's Cheating",
            "The Epic Splat", "One Nasty Flu", "Just a Scratch", "Idle Bookworm", "Bad Romance", "Undead Party",
            "The Red Mist", "Poison Blade", "Frosty Touch", "My Precious", "Dark Shroud", "Fully Buffed",
            "Acne Treatment", "Feeling Slimy", "Tax Evasion", "Blood Sucker", "El Presidente", "Main Course",
            "Road to Hell", "Howdy Ho", "Dog Whisperer", "I Got This", "Nabon's Demise", "Dwarfageddon",
            "Mental Disorder", "Mother of Drakes", "It's Elementary", "Safety Conscious", "Who's Trolling", "Greenhouse Effect",
            "Rat Lives Matter", "Triggered Much", "Drain the Swamp", "Cheesy Musk", "Death Proof", "Flashlight",
            "Hateful Aura", "Leap of Faith", "Misinvisicast", "Nightshade", "Orbus Bomba", "Zombie Dog",
            "Path of Wisdom", "Path of Justice", "Path of Decency", "Path of Kindness", "Path of Cruelty", "Path of Fairness",
            "Path of Compassion", "Indivisible Greed", "Burning Anxiety", "Circular Strike", "Champ of Champs", "Sands of Time",
            "Skulls and Bones", "Boney Twin Job", "Junk Collector", "Fitting Just Us", "Bloody Club", "The Seal Club",
            "Binding Ritual", "Drinking Problem", "Batman Royale", "Just Another Rock", "Sir Fletch-a-Lot", "I Demand Service",
            "Demonic Presence", "Hero of the Day", "Most Illogical", "Means to an End", "Close Encounter", "Frozen Oaknut",
            "Grinder's Dream", "Gamer's Delight"
        };

        /// <summary>
        /// Steam achievement that marks the pre-Steam achievements as merged.
        /// </summary>
        private const string OLD_FART = "THE_OLD_FART";

        //
        // Initialization and storage
        //

        public static void initialize()
        {
            Debugger.debug("Achievements.initialize();");
            // The tables are built before the bit arrays are sized, because each array's length
            // comes from its table's length.
            HERITAGES = initHeritages();
            CHALLENGES = initChallenges();
            SCHEMATICS = initSchematics();
            // Both single-long trackers start empty, so every tutorial and every FU boss reads as
            // not completed.
            tutorials = 0;
            fubosses = 0;
            // (n + 59) / 60 is n / 60 rounded up. For example, 61 entries need 2 longs, 60 entries
            // need 1, and 0 entries need none.
            heritages = new long[(HERITAGES.Length + 59) / 60];
            challenges = new long[(CHALLENGES.Length + 59) / 60];
            schematics = new long[(SCHEMATICS.Length + 59) / 60];
            // A fresh Gifts instance. fromXMLNode may then overwrite its value from the saved
            // gifts attribute.
            gifts = new Gifts();
            // The cards of the starter deck are known from the start.
            tcgCards = new long[((int)CardID.Entries + 59) / 60];
            // Each starter's CardID value is its bit index. These ten bits are the only cards
            // known after a reset, unless a saved tcgcards list replaces them.
            CardID[] starters = { CardID.Hack, CardID.Slash, CardID.Smash, CardID.Chop, CardID.Block, CardID.Dodge, CardID.Parry, CardID.Hold, CardID.Fend, CardID.Entrap };
            for (int i = 0; i < starters.Length; i++)
            {
                setBit(tcgCards, (int)starters[i], true);
            }
            // Clearing the deck means toXMLTree omits tcgdeck until a deck is set again.
            tcgDeck = null;
            tcgDust = 0;
            // One slot per Craftable value. Every slot gets its own new ItemArray, so the lists
            // share no storage.
            craftables = new ItemArray[(int)Craftable.Entries];
            for (int i = 0; i < craftables.Length; i++)
            {
                craftables[i] = new ItemArray(12, 3);
            }
            // Runs after the schematic bits have been cleared, so the lists are built from the
            // empty state.
            updateCraftables();
        }

        /// <summary>
        /// Every tracker becomes an attribute on a single root node. Packed arrays are written as
        /// comma lists of whole longs, so the file holds words rather than individual entries; for
        /// example, heritage words {5, 0} are written as "5,0".
        /// </summary>
        public static XMLTree toXMLTree()
        {
            XMLTree output = new XMLTree("<achievements/>\n");
            XMLNode root = output.getRoot();
            root.addAttribute("tutorials", tutorials.ToString());
            root.addAttribute("heritages", longsToString(heritages));
            root.addAttribute("challenges", longsToString(challenges));
            root.addAttribute("schematics", longsToString(schematics));
            root.addAttribute("fubosses", fubosses.ToString());
            root.addAttribute("gifts", gifts.getValue().ToString());
            root.addAttribute("tcgcards", longsToString(tcgCards));
            // Skipping a null deck keeps the attribute absent, so a later fromXMLNode also leaves
            // tcgDeck null.
            if (tcgDeck != null)
            {
                root.addAttribute("tcgdeck", ArrayUtils.arrayToString(tcgDeck, ','));
            }
            root.addAttribute("tcgdust", tcgDust.ToString());
            return output;
        }

        /// <summary>
        /// Starts from the defaults, so a null node or a missing attribute leaves that part as new.
        /// </summary>
        public static void fromXMLNode(XMLNode node)
        {
            // Resetting first means any field the node lacks keeps its fresh default, and nothing
            // from a previously loaded profile survives.
            initialize();
            if (node != null)
            {
                // Single-value fields are read only when their attribute exists, so a missing
                // attribute leaves the reset value.
                if (node.getAttribute("tutorials") != null)
                    tutorials = node.getLongAttribute("tutorials");
                // stringToLongs handles null and empty text itself, so the packed arrays need no
                // presence check here.
                stringToLongs(node.getAttribute("heritages"), heritages);
                stringToLongs(node.getAttribute("challenges"), challenges);
                stringToLongs(node.getAttribute("schematics"), schematics);
                if (node.getAttribute("fubosses") != null)
                    fubosses = node.getLongAttribute("fubosses");
                if (node.getAttribute("gifts") != null)
                    gifts.setValue(node.getLongAttribute("gifts"));
                // A stored tcgcards list overwrites, word by word, the starter bits that
                // initialize just set.
                stringToLongs(node.getAttribute("tcgcards"), tcgCards);
                if (node.getAttribute("tcgdeck") != null)
                    tcgDeck = ArrayUtils.stringToArray(node.getAttribute("tcgdeck"), ',');
                if (node.getAttribute("tcgdust") != null)
                    tcgDust = node.getIntAttribute("tcgdust");
                // Called again because the loaded schematic bits differ from the cleared ones that
                // initialize used. When node is null, the call inside initialize already matches
                // the state.
                updateCraftables();
            }
        }

        /// <summary>
        /// string.Join writes each long in decimal, separated by commas; for example, {3, 0}
        /// becomes "3,0". An empty array gives an empty string, which stringToLongs skips.
        /// </summary>
        private static string longsToString(long[] values)
        {
            return string.Join(",", values);
        }

        /// <summary>
        /// Fills values from the comma list; entries past its length are ignored.
        /// </summary>
        private static void stringToLongs(string text, long[] values)
        {
            // Null or empty text leaves values exactly as initialize set them.
            if (text != null && text.Length > 0)
            {
                string[] parts = text.Split(',');
                // Both bounds are checked. A shorter list leaves the tail words untouched, and a
                // longer one is cut off; for example, "1,2,3" read into a two-long array sets only
                // 1 and 2. long.Parse throws on any part that is not a number, so one bad entry
                // aborts the load.
                for (int i = 0; i < parts.Length && i < values.Length; i++)
                {
                    values[i] = long.Parse(parts[i]);
                }
            }
        }

        /// <summary>
        /// Entries are packed 60 to a long, as getHeritageBit numbers them.
        /// </summary>
        private static bool getBit(long[] bits, int index)
        {
            // index / 60 picks the long and index % 60 picks the mask slot within it, through
            // BitDefines.BITSL. For example, index 125 reads word 2, slot 5. Indexes beyond the
            // array's words throw.
            return (bits[index / 60] & BitDefines.BITSL[index % 60]) != 0;
        }

        /// <summary>
        /// Setting ORs the mask in and clearing ANDs with its complement, so the other entries in
        /// the same long are unchanged. Repeating the same state changes nothing.
        /// </summary>
        private static void setBit(long[] bits, int index, bool state)
        {
            if (state)
                bits[index / 60] |= BitDefines.BITSL[index % 60];
            else
                bits[index / 60] &= ~BitDefines.BITSL[index % 60];
        }

        /// <summary>
        /// Callers pass false to batch several changes and save once at the end, as the merge
        /// methods do. Inside the setCompleted overloads a bool parameter also named save hides
        /// this method, hence the qualified Achievements.save(save) calls there.
        /// </summary>
        private static void save(bool save)
        {
            if (save)
                Singletons.client.handleGUIEvent(GUIEvent.SaveAchievements);
        }

        //
        // Tutorials
        //

        public static bool isCompleted(Tutorial tutorial)
        {
            // Tutorials fit in one long: the enum value selects its BITSL mask directly.
            return (tutorials & BitDefines.BITSL[(int)tutorial]) != 0;
        }

        public static void setCompleted(Tutorial tutorial, bool completed)
        {
            // Unlike the heritage version, this neither informs Steam nor requests a save; the bit
            // is persisted at the next save.
            tutorials = completed ? tutorials | BitDefines.BITSL[(int)tutorial] : tutorials & ~BitDefines.BITSL[(int)tutorial];
        }

        public static void resetTutorials()
        {
            // Clears every tutorial bit at once, so each tutorial reads as unseen again.
            tutorials = 0;
        }

        /// <summary>
        /// The tutorial dog heritage is gained once every tutorial has been seen.
        /// </summary>
        public static void checkInterfaceDog()
        {
            // Iterates by TUTORIALS position, so the check covers exactly the tutorials in that
            // table. It returns at the first unseen one, before any heritage is granted.
            for (int i = 0; i < TUTORIALS.Length; i++)
            {
                if (!isCompleted((Tutorial)i))
                    return;
            }
            // Goes through the heritage setCompleted, so the casual restriction applies and Steam
            // is told only when the bit actually changes.
            setCompleted(Heritage.THE_INTERFACE_DOG, true, true);
        }

        //
        // FU bosses
        //

        public static bool isCompleted(FUBoss boss)
        {
            // Tests the boss's own mask in the fubosses long.
            return (fubosses & BitDefines.BITSL[(int)boss]) != 0;
        }

        public static void setCompleted(FUBoss boss, bool completed)
        {
            // Like the tutorial version, this neither informs Steam nor saves.
            fubosses = completed ? fubosses | BitDefines.BITSL[(int)boss] : fubosses & ~BitDefines.BITSL[(int)boss];
        }

        public static string getLocalizedName(FUBoss boss)
        {
            // The English creature name stored at the boss's index in FUBOSSES is the key for the
            // localized lookup, so that array must stay in FUBoss order.
            return Localization.getString(StrCat.CreatureNames, FUBOSSES[(int)boss]);
        }

        /// <summary>
        /// Gamer's Delight is completed once every FU boss has been beaten.
        /// </summary>
        public static void checkGamersDelight()
        {
            // Walks every FUBOSSES position and returns at the first boss not yet beaten.
            for (int i = 0; i < FUBOSSES.Length; i++)
            {
                if (!isCompleted((FUBoss)i))
                    return;
            }
            // Goes through the challenge setCompleted, which ignores unlocks on casual.
            setCompleted(Challenge.GAMERS_DELIGHT, true, true);
        }

        //
        // Heritages
        //

        public static int getHeritageEntries()
        {
            // Length of the table built by initHeritages, which is also the number of heritage
            // bits in use.
            return HERITAGES.Length;
        }

        /// <summary>
        /// With available set, a heritage counts only where the difficulty allows it: on casual
        /// and heroic only the listed ones do. Without it the stored state is returned.
        /// </summary>
        public static bool isCompleted(Heritage heritage, bool available = true)
        {
            // When available is true, a heritage that isCasualHeritage rejects reads false on
            // casual even if its bit is set, and the same holds on heroic with isHeroicHeritage.
            // For example, a stored heritage outside the heroic list returns false on heroic with
            // available true, but true with available false.
            if (available && ((Singletons.isCasual() && !isCasualHeritage(heritage)) || (Singletons.isHeroic() && !isHeroicHeritage(heritage))))
                return false;
            return getBit(heritages, (int)heritage);
        }

        /// <summary>
        /// On casual only the listed heritages can be unlocked. Steam is told of every change.
        /// </summary>
        public static void setCompleted(Heritage heritage, bool completed = true, bool save = true)
        {
            // Only gaining is blocked on casual; clearing a heritage still goes through.
            if (completed && Singletons.isCasual() && !isCasualHeritage(heritage))
                return;
            // Only an actual change is forwarded, so repeated calls cost no Steam call and no
            // save.
            if (getBit(heritages, (int)heritage) != completed)
            {
                setBit(heritages, (int)heritage, completed);
                // getHeritageID supplies the identifier passed to the client together with the new
                // state.
                Singletons.client.setAchievement(getHeritageID(heritage), completed);
                Achievements.save(save);
            }
        }

        /// <summary>
        /// Index 0 is UNDEFINED, the "no bloodline" entry, followed by the unlocked bloodlines.
        /// </summary>
        public static List<Heritage> getBloodlines()
        {
            List<Heritage> result = new List<Heritage>();
            // The UNDEFINED entry goes first, so a chooser can offer no bloodline even when none
            // are unlocked.
            result.Add(Heritage.UNDEFINED);
            Heritage[] bloodlines = { Heritage.INFERNAL_BLOODLINE, Heritage.DEMONRAT_BLOODLINE, Heritage.DRACONIC_BLOODLINE, Heritage.TROLLISH_BLOODLINE };
            for (int i = 0; i < bloodlines.Length; i++)
            {
                // Passing false reads the stored bit, so the difficulty filter in isCompleted does
                // not hide a bloodline.
                if (isCompleted(bloodlines[i], false))
                    result.Add(bloodlines[i]);
            }
            return result;
        }

        /// <summary>
        /// Heritages that come from owning a curio bought with dust.
        /// </summary>
        public static void checkCurioVendorItems(Item item)
        {
            // names and rewards are parallel arrays: an item whose name matches names[i] unlocks
            // rewards[i]. The match uses CompareTo returning 0 on the item name.
            string[] names = { "Soulhunter's Bag", "Recipe for Scrap Pouch", "Recipe for Boomerax", "Recipe for Ghoulbane", "Recipe for G'awdmer", "Recipe for Bloodletter", "Recipe for Wolfsbane" };
            Heritage[] rewards = { Heritage.SOULHUNTERS_BAG, Heritage.SCRAP_POUCH, Heritage.BOOMERAX, Heritage.GHOULBANE, Heritage.GAWDHAMMER, Heritage.BLOODLETTER, Heritage.WOLFSBANE };
            for (int i = 0; i < names.Length; i++)
            {
                // At most one entry can match, because the seven names differ. Each match goes
                // through setCompleted and saves at once.
                if (item.getName().CompareTo(names[i]) == 0)
                    setCompleted(rewards[i], true, true);
            }
        }

        /// <summary>
        /// A collector heritage is gained when the stash holds one of every kind: the five
        /// spaulders, vambraces, gloves or boots, every amulet and ring effect, every charm and
        /// every glyph.
        /// </summary>
        public static void checkCollections(ItemArray itemArray)
        {
            // The sets remove duplicates, so repeated items in the stash count once. For example,
            // two identical spaulders plus three others make 4 distinct names, which is not
            // enough.
            HashSet<string> spaulders = new HashSet<string>(), vambraces = new HashSet<string>(), gloves = new HashSet<string>(), boots = new HashSet<string>();
            HashSet<string> charms = new HashSet<string>(), runes = new HashSet<string>();
            HashSet<long> amulets = new HashSet<long>(), rings = new HashSet<long>();
            for (int i = 0; i < itemArray.getItemCount(); i++)
            {
                Item item = itemArray.getItem(i);
                // An Addon that is none of the four kinds is skipped, and so is any item of
                // another type.
                if (item is Addon)
                {
                    Addon addon = (Addon)item;
                    if (addon.isSpaulders()) spaulders.Add(item.getName());
                    else if (addon.isVambraces()) vambraces.Add(item.getName());
                    else if (addon.isGloves()) gloves.Add(item.getName());
                    else if (addon.isBoots()) boots.Add(item.getName());
                }
                else if (item is Amulet) amulets.Add(((Amulet)item).getEffect());
                else if (item is Ring) rings.Add(((Ring)item).getEffect());
                else if (item is Charm) charms.Add(item.getName());
                else if (item is Rune) runes.Add(item.getName());
            }
            // Each Addon kind needs 5 distinct names. The remaining kinds compare against the size
            // of their full catalogue.
            if (spaulders.Count >= 5) setCompleted(Heritage.SPAULDER_COLLECTOR, true, true);
            if (vambraces.Count >= 5) setCompleted(Heritage.VAMBRACE_COLLECTOR, true, true);
            if (gloves.Count >= 5) setCompleted(Heritage.GLOVE_COLLECTOR, true, true);
            if (boots.Count >= 5) setCompleted(Heritage.BOOT_COLLECTOR, true, true);
            if (amulets.Count >= Amulets.ENTRIES) setCompleted(Heritage.AMULET_COLLECTOR, true, true);
            if (rings.Count >= Rings.ENTRIES) setCompleted(Heritage.RING_COLLECTOR, true, true);
            // The charm total is the number of child nodes under the root of the list that
            // Charm.createCharmList returns, and that list is rebuilt on every call.
            if (charms.Count >= Charm.createCharmList().getRoot().countChildren()) setCompleted(Heritage.CHARM_COLLECTOR, true, true);
            if (runes.Count >= Enchants.ENTRIES) setCompleted(Heritage.RUNE_COLLECTOR, true, true);
        }

        /// <summary>
        /// Run every turn: the heritages and challenges whose condition is a running count, the
        /// score or an event the player carries.
        /// </summary>
        public static void checkAchievements()
        {
            // setCompleted returns without Steam calls or saving when nothing changes, so these
            // checks cost little beyond the Statistics lookups once achievements are held.
            Player player = Singletons.player;
            // The test is strictly greater than: a score of exactly 9000 does not count, but 9001
            // does.
            if (player.getScore() > 9000)
                setCompleted(Heritage.OVER_9000, true, true);
            // Every resistance check uses >=, so reaching the threshold exactly is enough.
            if (Statistics.get(Statistic.TIMES_ON_FIRE) >= ELEMENTAL_THRESHOLD)
                setCompleted(Heritage.FIRE_RESISTANT, true, true);
            if (Statistics.get(Statistic.TIMES_CHILLED) >= ELEMENTAL_THRESHOLD)
                setCompleted(Heritage.FROST_RESISTANT, true, true);
            if (Statistics.get(Statistic.TIMES_SHOCKED) >= ELEMENTAL_THRESHOLD)
                setCompleted(Heritage.SHOCK_RESISTANT, true, true);
            if (Statistics.get(Statistic.TIMES_POISONED) >= NATURAL_THRESHOLD)
                setCompleted(Heritage.POISON_RESISTANT, true, true);
            if (Statistics.get(Statistic.TIMES_DISEASED) >= NATURAL_THRESHOLD)
                setCompleted(Heritage.DISEASE_RESISTANT, true, true);
            // Plague Reserve and Vermin Lord name 42 as their count.
            if (Statistics.get(Statistic.DINGBAT_COUNTER) >= 42)
                setCompleted(Heritage.PLAGUE_RESERVE, true, true);
            if (Statistics.get(Statistic.DEMONRAT_COUNTER) >= 42)
                setCompleted(Heritage.VERMIN_LORD, true, true);
            // Challenges earned this way go through the challenge setCompleted, which ignores them
            // on casual.
            if (player.isCompleted(Player.GameEvent.THE_BUBBLE_BOY))
                setCompleted(Challenge.THE_BUBBLE_BOY, true, true);
            // The event holds while no entrance was sealed in the current dungeon.
            if (player.isCompleted(Player.GameEvent.AGAINST_THE_ODDS) && player.isCompleted(Player.GameEvent.DUNGEON_CLEARED))
                setCompleted(Challenge.AGAINST_THE_ODDS, true, true);
        }

        /// <summary>
        /// Returns the shared instance, so changes made through it are written by the next
        /// toXMLTree.
        /// </summary>
        public static Gifts getGifts()
        {
            return gifts;
        }

        //
        // Challenges
        //

        private static RewardData[] initChallenges()
        {
            // Entry i pairs Challenge value i with CHALLENGE_NAMES[i], so that array must stay in
            // Challenge order. Each RewardData gets the enum value's name, the English challenge
            // name and a description.
            RewardData[] result = new RewardData[CHALLENGE_NAMES.Length];
            for (int i = 0; i < result.Length; i++)
            {
                string name = CHALLENGE_NAMES[i];
                // The description is the title string followed by the localized description text.
                // It is built once here, so it keeps the language that was active when initialize
                // ran.
                result[i] = new RewardData(((Challenge)i).ToString(), null, name, getTitleString(name) + Localization.getString(StrCat.ChallengeDescs, name));
            }
            return result;
        }

        public static int getChallengeEntries()
        {
            // Matches the length of CHALLENGE_NAMES, since initChallenges builds one entry per
            // name.
            return CHALLENGES.Length;
        }

        /// <summary>
        /// Without localization this returns the English name that getChallenge and the title list
        /// match on. With it, that name is the key for the ChallengeNames lookup.
        /// </summary>
        public static string getChallengeName(Challenge challenge, bool localized = false)
        {
            if (!localized)
                return CHALLENGES[(int)challenge].name;
            return Localization.getString(StrCat.ChallengeNames, CHALLENGES[(int)challenge].name);
        }

        public static string getChallengeDesc(Challenge challenge)
        {
            // Returns the text fixed in initChallenges; it does not follow later language changes.
            return CHALLENGES[(int)challenge].desc;
        }

        public static bool isCompleted(Challenge challenge)
        {
            // Reads the stored bit directly; unlike heritages, there is no difficulty filter on
            // reading.
            return getBit(challenges, (int)challenge);
        }

        /// <summary>
        /// Challenges can't be unlocked on casual. Steam is told of every change.
        /// </summary>
        public static void setCompleted(Challenge challenge, bool completed = true, bool save = true)
        {
            // Any unlock on casual is dropped, whereas heritages are filtered only by the casual
            // list. Clearing still works on every difficulty.
            if (completed && Singletons.isCasual())
                return;
            // Skips unchanged states, so a challenge already held triggers no Steam call or save.
            if (isCompleted(challenge) != completed)
            {
                setBit(challenges, (int)challenge, completed);
                // The Steam identifier comes from the table entry at the challenge's index.
                Singletons.client.setAchievement(CHALLENGES[(int)challenge].steamID, completed);
                Achievements.save(save);
            }
        }

        /// <summary>
        /// Linear search over the English names. UNDEFINED for no match, which
        /// mergePreSteamAchievements uses to skip unknown entries.
        /// </summary>
        private static Challenge getChallenge(string name)
        {
            for (int i = 0; i < CHALLENGES.Length; i++)
            {
                if (CHALLENGES[i].name.CompareTo(name) == 0)
                    return (Challenge)i;
            }
            return Challenge.UNDEFINED;
        }

        /// <summary>
        /// Index 0 is the "Select Title" entry; the titles of the completed challenges follow.
        /// </summary>
        public static List<string> getTitleRewards()
        {
            List<string> result = new List<string>();
            // Position 0 is a localized placeholder. The titles that follow are unlocalized
            // challenge names, so list position k does not correspond to challenge k.
            result.Add(Localization.getString(StrCat.HeroScreen, "Select Title"));
            for (int i = 0; i < CHALLENGES.Length; i++)
            {
                // Only completed challenges add a title, in Challenge order.
                if (isCompleted((Challenge)i))
                    result.Add(CHALLENGES[i].name);
            }
            return result;
        }

        public static bool isWoofsCollar()
        {
            // The collar depends only on the Dog Whisperer challenge bit.
            return isCompleted(Challenge.DOG_WHISPERER);
        }

        //
        // Steam
        //

        /// <summary>
        /// Makes local and Steam agree: whatever either side holds is set on both.
        /// </summary>
        public static void mergeSteamAchievements()
        {
            // If Steam holds an achievement, the local bit is set; otherwise a bit held only
            // locally is pushed to Steam. Nothing is cleared on either side.
            for (int i = 0; i < HERITAGES.Length; i++)
            {
                if (Singletons.client.getAchievement(HERITAGES[i].steamID))
                    setBit(heritages, i, true);
                else if (getBit(heritages, i))
                    Singletons.client.setAchievement(HERITAGES[i].steamID, true);
            }
            // Challenges are merged the same way as heritages, each one looked up by its steamID.
            for (int i = 0; i < CHALLENGES.Length; i++)
            {
                if (Singletons.client.getAchievement(CHALLENGES[i].steamID))
                    setBit(challenges, i, true);
                else if (getBit(challenges, i))
                    Singletons.client.setAchievement(CHALLENGES[i].steamID, true);
            }
            // One save covers every bit set during both passes.
            save(true);
        }

        /// <summary>
        /// Each entry names a heritage or a challenge earned before Steam; afterwards the merge is
        /// marked on Steam so it is offered once.
        /// </summary>
        public static void mergePreSteamAchievements(string[] entries)
        {
            // Each entry is trimmed and tried first as a heritage name and then as a challenge
            // name; entries matching neither are skipped without error.
            for (int i = 0; i < entries.Length; i++)
            {
                string name = entries[i].Trim();
                Heritage heritage = getHeritage(name);
                if (heritage != Heritage.UNDEFINED)
                {
                    // Passing save false defers saving to the single save at the end. These calls
                    // still pass through the casual filters of setCompleted and still report to
                    // Steam.
                    setCompleted(heritage, true, false);
                }
                else
                {
                    Challenge challenge = getChallenge(name);
                    if (challenge != Challenge.UNDEFINED)
                        setCompleted(challenge, true, false);
                }
            }
            // Setting this marker on Steam records that the merge has been done.
            Singletons.client.setAchievement(OLD_FART, true);
            save(true);
        }

        //
        // Schematics
        //

        private static SchemaData schema(string name, Heritage heritage, Schematic schematic, Statistic statistic, int tithril = 0, int bearskin = 0, int flexweave = 0,
            int hardwood = 0, int scrap = 0, int soulGems = 0, int airCores = 0, int earthCores = 0, int fireCores = 0, int waterCores = 0, int runeStones = 0)
        {
            // Call sites pick their materials with named arguments, and any material not named
            // defaults to 0. The SchemaData constructor receives them in this fixed positional
            // order, followed by the heritage, schematic and statistic.
            return new SchemaData(name, tithril, bearskin, flexweave, hardwood, scrap, soulGems, airCores, earthCores, fireCores, waterCores, runeStones, heritage, schematic, statistic);
        }

        /// <summary>
        /// One recipe per Schematic, in its order. Each costs its main material by name: tithril
        /// for metal, bearskin for leather, flexweave for padding, hardwood for wood, a soul gem
        /// for magic, the matching core for an element and a rune stone for a glyph; 1 for small
        /// pieces, 2 for large ones.
        /// </summary>
        private static SchemaData[] initSchematics()
        {
            // Entries must stay in Schematic order, since SCHEMATICS is indexed by (int)Schematic
            // and getSchematic casts the list position back to the enum.
            List<SchemaData> list = new List<SchemaData> {
                schema("Fine Dagger", Heritage.SWORDS_N_STUFF, Schematic.FINE_DAGGER, Statistic.DAGGERS_CRAFTED, tithril: 1),
                schema("Fine Talon", Heritage.SWORDS_N_STUFF, Schematic.FINE_TALON, Statistic.TALONS_CRAFTED, tithril: 1),
                schema("Fine Sword", Heritage.SWORDS_N_STUFF, Schematic.FINE_SWORD, Statistic.SWORDS_CRAFTED, tithril: 2),
                schema("Fine Claw", Heritage.SWORDS_N_STUFF, Schematic.FINE_CLAW, Statistic.CLAWS_CRAFTED, tithril: 2),
                schema("Fine Axe", Heritage.JUST_SMASHING, Schematic.FINE_AXE, Statistic.AXES_CRAFTED, tithril: 1, hardwood: 1),
                schema("Fine Flail", Heritage.JUST_SMASHING, Schematic.FINE_FLAIL, Statistic.FLAILS_CRAFTED, tithril: 2),
                schema("Fine Mace", Heritage.JUST_SMASHING, Schematic.FINE_MACE, Statistic.MACES_CRAFTED, tithril: 2),
                schema("Fine Hammer", Heritage.JUST_SMASHING, Schematic.FINE_HAMMER, Statistic.HAMMERS_CRAFTED, tithril: 1, hardwood: 1),
                schema("Fine Staff", Heritage.UNDEFINED, Schematic.FINE_STAFF, Statistic.FINE_STAFFS_CRAFTED, hardwood: 2),
                schema("Wizard Staff", Heritage.UNDEFINED, Schematic.WIZARD_STAFF, Statistic.WIZARD_STAFFS_CRAFTED, hardwood: 2, soulGems: 1),
                schema("Fine Mangler", Heritage.HEAVY_HITTERS, Schematic.FINE_MANGLER, Statistic.MANGLERS_CRAFTED, tithril: 2),
                schema("Fine Chopper", Heritage.HEAVY_HITTERS, Schematic.FINE_CHOPPER, Statistic.CHOPPERS_CRAFTED, tithril: 2, hardwood: 1),
                schema("Fine Crusher", Heritage.HEAVY_HITTERS, Schematic.FINE_CRUSHER, Statistic.CRUSHERS_CRAFTED, tithril: 2, hardwood: 1),
                schema("Fine Digger", Heritage.HEAVY_HITTERS, Schematic.FINE_DIGGER, Statistic.DIGGERS_CRAFTED, tithril: 2, hardwood: 1),
                schema("Fine Spear", Heritage.FLYING_TITHRIL, Schematic.FINE_SPEAR, Statistic.SPEARS_CRAFTED, tithril: 1, hardwood: 1),
                schema("Fine Hatchet", Heritage.FLYING_TITHRIL, Schematic.FINE_HATCHET, Statistic.HATCHETS_CRAFTED, tithril: 1),
                schema("Fine Throwing Knife", Heritage.FLYING_TITHRIL, Schematic.FINE_THROWING_KNIFE, Statistic.THROWING_KNIFES_CRAFTED, tithril: 1),
                schema("Fine Throwing Star", Heritage.FLYING_TITHRIL, Schematic.FINE_THROWING_STAR, Statistic.THROWING_STARS_CRAFTED, tithril: 1),
                schema("Fine Bow", Heritage.COMPLEX_TENSION, Schematic.FINE_BOW, Statistic.BOWS_CRAFTED, hardwood: 1),
                schema("Fine Recurve", Heritage.COMPLEX_TENSION, Schematic.FINE_RECURVE, Statistic.RECURVES_CRAFTED, hardwood: 2),
                schema("Fine Crossbow", Heritage.COMPLEX_TENSION, Schematic.FINE_CROSSBOW, Statistic.CROSSBOWS_CRAFTED, hardwood: 1, scrap: 1),
                schema("Fine Repeater", Heritage.COMPLEX_TENSION, Schematic.FINE_REPEATER, Statistic.REPEATERS_CRAFTED, hardwood: 2, scrap: 1),
                schema("Fine Buckler", Heritage.SOLID_PROTECTION, Schematic.FINE_BUCKLER, Statistic.BUCKLERS_CRAFTED, hardwood: 1),
                schema("Fine Target", Heritage.SOLID_PROTECTION, Schematic.FINE_TARGET, Statistic.TARGETS_CRAFTED, hardwood: 1, tithril: 1),
                schema("Fine Shield", Heritage.SOLID_PROTECTION, Schematic.FINE_SHIELD, Statistic.SHIELDS_CRAFTED, tithril: 2),
                schema("Fine Barrier", Heritage.SOLID_PROTECTION, Schematic.FINE_BARRIER, Statistic.BARRIERS_CRAFTED, tithril: 2, hardwood: 1),
                schema("Fine Padded Cap", Heritage.HARDENED_SKULL, Schematic.FINE_PADDED_CAP, Statistic.PADDED_CAPS_CRAFTED, flexweave: 1),
                schema("Fine Leather Cap", Heritage.HARDENED_SKULL, Schematic.FINE_LEATHER_CAP, Statistic.LEATHER_CAPS_CRAFTED, bearskin: 1),
                schema("Fine Studded Cap", Heritage.HARDENED_SKULL, Schematic.FINE_STUDDED_CAP, Statistic.STUDDED_CAPS_CRAFTED, bearskin: 1, tithril: 1),
                schema("Fine Plate Cap", Heritage.HARDENED_SKULL, Schematic.FINE_PLATE_CAP, Statistic.PLATE_CAPS_CRAFTED, tithril: 1),
                schema("Fine Leather Helm", Heritage.HARDENED_SKULL, Schematic.FINE_LEATHER_HELM, Statistic.LEATHER_HELMS_CRAFTED, bearskin: 2),
                schema("Fine Studded Helm", Heritage.HARDENED_SKULL, Schematic.FINE_STUDDED_HELM, Statistic.STUDDED_HELMS_CRAFTED, bearskin: 1, tithril: 1),
                schema("Fine Chain Helm", Heritage.HARDENED_SKULL, Schematic.FINE_CHAIN_HELM, Statistic.CHAIN_HELMS_CRAFTED, tithril: 2),
                schema("Fine Plate Helm", Heritage.HARDENED_SKULL, Schematic.FINE_PLATE_HELM, Statistic.PLATE_HELMS_CRAFTED, tithril: 2),
                schema("Fine Padded Armour", Heritage.SMART_CLOTHING, Schematic.FINE_PADDED_ARMOUR, Statistic.PADDED_ARMOURS_CRAFTED, flexweave: 2),
                schema("Fine Leather Armour", Heritage.SMART_CLOTHING, Schematic.FINE_LEATHER_ARMOUR, Statistic.LEATHER_ARMOURS_CRAFTED, bearskin: 2),
                schema("Fine Studded Armour", Heritage.SMART_CLOTHING, Schematic.FINE_STUDDED_ARMOUR, Statistic.STUDDED_ARMOURS_CRAFTED, bearskin: 2, tithril: 1),
                schema("Fine Chain Armour", Heritage.SMART_CLOTHING, Schematic.FINE_CHAIN_ARMOUR, Statistic.CHAIN_ARMOURS_CRAFTED, tithril: 2),
                schema("Fine Plate Armour", Heritage.SMART_CLOTHING, Schematic.FINE_PLATE_ARMOUR, Statistic.PLATE_ARMOURS_CRAFTED, tithril: 2, flexweave: 1),
                schema("Fine Padded Spaulders", Heritage.CRY_ON_MY_SHOULDER, Schematic.FINE_PADDED_SPAULDERS, Statistic.PADDED_SPAULDERS_CRAFTED, flexweave: 1),
                schema("Fine Leather Spaulders", Heritage.CRY_ON_MY_SHOULDER, Schematic.FINE_LEATHER_SPAULDERS, Statistic.LEATHER_SPAULDERS_CRAFTED, bearskin: 1),
                schema("Fine Studded Spaulders", Heritage.CRY_ON_MY_SHOULDER, Schematic.FINE_STUDDED_SPAULDERS, Statistic.STUDDED_SPAULDERS_CRAFTED, bearskin: 1, tithril: 1),
                schema("Fine Chain Spaulders", Heritage.CRY_ON_MY_SHOULDER, Schematic.FINE_CHAIN_SPAULDERS, Statistic.CHAIN_SPAULDERS_CRAFTED, tithril: 1),
                schema("Fine Plate Spaulders", Heritage.CRY_ON_MY_SHOULDER, Schematic.FINE_PLATE_SPAULDERS, Statistic.PLATE_SPAULDERS_CRAFTED, tithril: 2),
                schema("Fine Padded Vambraces", Heritage.BRACE_FOR_IMPACT, Schematic.FINE_PADDED_VAMBRACES, Statistic.PADDED_VAMBRACES_CRAFTED, flexweave: 1),
                schema("Fine Leather Vambraces", Heritage.BRACE_FOR_IMPACT, Schematic.FINE_LEATHER_VAMBRACES, Statistic.LEATHER_VAMBRACES_CRAFTED, bearskin: 1),
                schema("Fine Studded Vambraces", Heritage.BRACE_FOR_IMPACT, Schematic.FINE_STUDDED_VAMBRACES, Statistic.STUDDED_VAMBRACES_CRAFTED, bearskin: 1, tithril: 1),
                schema("Fine Chain Vambraces", Heritage.BRACE_FOR_IMPACT, Schematic.FINE_CHAIN_VAMBRACES, Statistic.CHAIN_VAMBRACES_CRAFTED, tithril: 1),
                schema("Fine Plate Vambraces", Heritage.BRACE_FOR_IMPACT, Schematic.FINE_PLATE_VAMBRACES, Statistic.PLATE_VAMBRACES_CRAFTED, tithril: 2),
                schema("Fine Padded Gloves", Heritage.HAIRY_HANDGUARDS, Schematic.FINE_PADDED_GLOVES, Statistic.PADDED_GLOVES_CRAFTED, flexweave: 1),
                schema("Fine Leather Gloves", Heritage.HAIRY_HANDGUARDS, Schematic.FINE_LEATHER_GLOVES, Statistic.LEATHER_GLOVES_CRAFTED, bearskin: 1),
                schema("Fine Studded Gloves", Heritage.HAIRY_HANDGUARDS, Schematic.FINE_STUDDED_GLOVES, Statistic.STUDDED_GLOVES_CRAFTED, bearskin: 1, tithril: 1),
                schema("Fine Chain Gloves", Heritage.HAIRY_HANDGUARDS, Schematic.FINE_CHAIN_GLOVES, Statistic.CHAIN_GLOVES_CRAFTED, tithril: 1),
                schema("Fine Plate Gauntlets", Heritage.HAIRY_HANDGUARDS, Schematic.FINE_PLATE_GAUNTLETS, Statistic.PLATE_GAUNTLETS_CRAFTED, tithril: 2),
                schema("Fine Padded Boots", Heritage.DONT_TREAD_ON_ME, Schematic.FINE_PADDED_BOOTS, Statistic.PADDED_BOOTS_CRAFTED, flexweave: 1),
                schema("Fine Leather Boots", Heritage.DONT_TREAD_ON_ME, Schematic.FINE_LEATHER_BOOTS, Statistic.LEATHER_BOOTS_CRAFTED, bearskin: 1),
                schema("Fine Studded Boots", Heritage.DONT_TREAD_ON_ME, Schematic.FINE_STUDDED_BOOTS, Statistic.STUDDED_BOOTS_CRAFTED, bearskin: 1, tithril: 1),
                schema("Fine Chain Boots", Heritage.DONT_TREAD_ON_ME, Schematic.FINE_CHAIN_BOOTS, Statistic.CHAIN_BOOTS_CRAFTED, tithril: 1),
                schema("Fine Plate Sabatons", Heritage.DONT_TREAD_ON_ME, Schematic.FINE_PLATE_SABATONS, Statistic.PLATE_SABATONS_CRAFTED, tithril: 2),
                schema("Fine Arrow", Heritage.ELEMENTAL_ARROWS, Schematic.FINE_ARROWS, Statistic.FINE_ARROWS_CRAFTED, hardwood: 1),
                schema("Magical Arrow", Heritage.ELEMENTAL_ARROWS, Schematic.MAGICAL_ARROWS, Statistic.MAGICAL_ARROWS_CRAFTED, hardwood: 1, soulGems: 1),
                schema("Flaming Arrow", Heritage.ELEMENTAL_ARROWS, Schematic.FLAMING_ARROWS, Statistic.FLAMING_ARROWS_CRAFTED, hardwood: 1, fireCores: 1),
                schema("Freezing Arrow", Heritage.ELEMENTAL_ARROWS, Schematic.FREEZING_ARROWS, Statistic.FREEZING_ARROWS_CRAFTED, hardwood: 1, waterCores: 1),
                schema("Shocking Arrow", Heritage.ELEMENTAL_ARROWS, Schematic.SHOCKING_ARROWS, Statistic.SHOCKING_ARROWS_CRAFTED, hardwood: 1, airCores: 1),
                schema("Knockout Arrow", Heritage.ELEMENTAL_ARROWS, Schematic.KNOCKOUT_ARROWS, Statistic.KNOCKOUT_ARROWS_CRAFTED, hardwood: 1, earthCores: 1),
                schema("Fine Bolt", Heritage.ELEMENTAL_BOLTS, Schematic.FINE_BOLTS, Statistic.FINE_BOLTS_CRAFTED, hardwood: 1),
                schema("Magical Bolt", Heritage.ELEMENTAL_BOLTS, Schematic.MAGICAL_BOLTS, Statistic.MAGICAL_BOLTS_CRAFTED, hardwood: 1, soulGems: 1),
                schema("Flaming Bolt", Heritage.ELEMENTAL_BOLTS, Schematic.FLAMING_BOLTS, Statistic.FLAMING_BOLTS_CRAFTED, hardwood: 1, fireCores: 1),
                schema("Freezing Bolt", Heritage.ELEMENTAL_BOLTS, Schematic.FREEZING_BOLTS, Statistic.FREEZING_BOLTS_CRAFTED, hardwood: 1, waterCores: 1),
                schema("Shocking Bolt", Heritage.ELEMENTAL_BOLTS, Schematic.SHOCKING_BOLTS, Statistic.SHOCKING_BOLTS_CRAFTED, hardwood: 1, airCores: 1),
                schema("Knockout Bolt", Heritage.ELEMENTAL_BOLTS, Schematic.KNOCKOUT_BOLTS, Statistic.KNOCKOUT_BOLTS_CRAFTED, hardwood: 1, earthCores: 1)
            };
            // Thirty glyph names appended in order. The i-th gets Schematic.GLYPH_OF_AGILITY + i,
            // so this order must match the enum's contiguous glyph run up to GLYPH_OF_VIGOR.
            string[] glyphs = { "Agility", "Charisma", "Stamina", "Strength", "Blinding", "Charming", "Confusion", "Deafening", "Draining", "Knocking",
                "Leeching", "Morphing", "Paralysis", "Silencing", "Sleeping", "Slowing", "Curse", "Disease", "Poison", "Fire", "Frost", "Shock",
                "Death", "Fear", "Life", "Light", "Luck", "Might", "Power", "Vigor" };
            for (int i = 0; i < glyphs.Length; i++)
            {
                // Every glyph shares the RUNES_CRAFTED statistic and costs one rune stone, and all
                // of them belong to the Rune Schematics heritage.
                list.Add(schema("Glyph of " + glyphs[i], Heritage.RUNE_SCHEMATICS, Schematic.GLYPH_OF_AGILITY + i, Statistic.RUNES_CRAFTED, runeStones: 1));
            }
            // The winter set comes after the glyphs. getUnknownSchematic treats every value from
            // WINTER_HELM onward as winter, so these entries must stay last.
            list.Add(schema("Winter Helm", Heritage.WINTER_WARRIOR, Schematic.WINTER_HELM, Statistic.WINTER_HELMS_CRAFTED, bearskin: 1, waterCores: 1));
            list.Add(schema("Winter Armour", Heritage.WINTER_WARRIOR, Schematic.WINTER_ARMOUR, Statistic.WINTER_ARMOURS_CRAFTED, bearskin: 2, waterCores: 1));
            list.Add(schema("Winter Spaulders", Heritage.WINTER_WARRIOR, Schematic.WINTER_SPAULDERS, Statistic.WINTER_SPAULDERS_CRAFTED, bearskin: 1, waterCores: 1));
            list.Add(schema("Winter Vambraces", Heritage.WINTER_WARRIOR, Schematic.WINTER_VAMBRACES, Statistic.WINTER_VAMBRACES_CRAFTED, bearskin: 1, waterCores: 1));
            list.Add(schema("Winter Gloves", Heritage.WINTER_WARRIOR, Schematic.WINTER_GLOVES, Statistic.WINTER_GLOVES_CRAFTED, bearskin: 1, waterCores: 1));
            list.Add(schema("Winter Boots", Heritage.WINTER_WARRIOR, Schematic.WINTER_BOOTS, Statistic.WINTER_BOOTS_CRAFTED, bearskin: 1, waterCores: 1));
            return list.ToArray();
        }

        public static SchemaData getSchemaData(Schematic schematic)
        {
            // Direct index with no UNDEFINED guard, so callers must pass a real schematic.
            return SCHEMATICS[(int)schematic];
        }

        /// <summary>
        /// Matches the item name a schematic produces; no match gives UNDEFINED.
        /// </summary>
        public static Schematic getSchematic(string name)
        {
            // Matches the English table names; for example, "Fine Dagger" gives FINE_DAGGER, while
            // a localized name matches only if it happens to be identical.
            for (int i = 0; i < SCHEMATICS.Length; i++)
            {
                if (SCHEMATICS[i].name.CompareTo(name) == 0)
                    return (Schematic)i;
            }
            return Schematic.UNDEFINED;
        }

        public static string getSchematicName(Schematic schematic, bool localized = false)
        {
            // The localized field is read from the SchemaData entry; the English name is what
            // getSchematic matches against.
            return localized ? SCHEMATICS[(int)schematic].localized : SCHEMATICS[(int)schematic].name;
        }

        public static List<Schematic> getKnownSchematics()
        {
            List<Schematic> result = new List<Schematic>();
            // The result follows table order, which is Schematic order.
            for (int i = 0; i < SCHEMATICS.Length; i++)
            {
                if (getBit(schematics, i))
                    result.Add((Schematic)i);
            }
            return result;
        }

        /// <summary>
        /// A random unknown design: a blueprint draws from the winter set, a schematic from the rest.
        /// Glyphs are learnt from runes instead. UNDEFINED once none is left.
        /// </summary>
        public static Schematic getUnknownSchematic(bool blueprint)
        {
            List<Schematic> unknown = new List<Schematic>();
            for (int i = 0; i < SCHEMATICS.Length; i++)
            {
                Schematic schematic = (Schematic)i;
                // Winter is decided purely by position, relying on the winter entries being last
                // in the table.
                bool winter = schematic >= Schematic.WINTER_HELM;
                bool glyph = schematic >= Schematic.GLYPH_OF_AGILITY && schematic <= Schematic.GLYPH_OF_VIGOR;
                // A schematic qualifies only if it is unknown, is not a glyph, and is in the
                // requested group. For example, with blueprint true, only unknown winter pieces
                // are candidates.
                if (!getBit(schematics, i) && !glyph && winter == blueprint)
                    unknown.Add(schematic);
            }
            // Picks one candidate through RNG.random over the candidate count. An empty list gives
            // UNDEFINED, so callers can detect that nothing is left to learn.
            return unknown.Count > 0 ? unknown[RNG.random(unknown.Count)] : Schematic.UNDEFINED;
        }

        /// <summary>
        /// Refreshes the craftable lists; knowing every glyph completes Rune Schematics.
        /// </summary>
        public static void setCompleted(Schematic schematic, bool completed = true, bool save = true)
        {
            // Unlike the heritage and challenge versions, this writes the bit and refreshes the
            // lists even when nothing changes. Steam hears about it only if the glyph heritage
            // below is granted.
            setBit(schematics, (int)schematic, completed);
            updateCraftables();
            bool glyphs = true;
            // The loop relies on the glyph values being contiguous from GLYPH_OF_AGILITY to
            // GLYPH_OF_VIGOR. A single unknown glyph makes the result false.
            for (Schematic s = Schematic.GLYPH_OF_AGILITY; s <= Schematic.GLYPH_OF_VIGOR; s++)
            {
                glyphs &= getBit(schematics, (int)s);
            }
            if (glyphs)
                setCompleted(Heritage.RUNE_SCHEMATICS, true, false);
            Achievements.save(save);
        }

        //
        // Tragical Gathering
        //

        public static bool isCardKnown(CardID card)
        {
            // Cards use the same 60-per-long packing as the other bit arrays.
            return getBit(tcgCards, (int)card);
        }

        /// <summary>
        /// Knowing every album card completes Card Collector.
        /// </summary>
        public static void setCardKnown(CardID card, bool known, bool save)
        {
            // After the bit is written, a fixed run of TcgAlbumWindow.CARDS indexes is checked;
            // any unknown card in that run withholds the heritage.
            setBit(tcgCards, (int)card, known);
            bool all = true;
            for (int i = 41; i < 41 + TcgAlbumWindow.CARDS; i++)
            {
                all &= getBit(tcgCards, i);
            }
            if (all)
                setCompleted(Heritage.CARD_COLLECTOR, true, false);
            Achievements.save(save);
        }

        public static int[] getTcgDeck()
        {
            // Returns the stored array itself, not a copy, so a caller that changes it changes the
            // deck that will be saved.
            return tcgDeck;
        }

        public static void setTcgDeck(int[] deck)
        {
            // Stores the given reference. Passing null removes the tcgdeck attribute from the next
            // save.
            tcgDeck = deck;
        }

        public static int getTcgDust()
        {
            return tcgDust;
        }

        public static void setTcgDust(int dust)
        {
            // No save is requested here; the new value is persisted at the next toXMLTree.
            tcgDust = dust;
        }
    }
}
