/*
 * Defines the human creature: a localized random name picker, three static ability ladders,
 * constructors that finish named characters with fixed gear, friend and foe rules, per-turn boss
 * tricks and a builder for the catalogue of human classes. The string constructor rolls level and
 * looks, passes the name to initEverything, then reworks the equipped items and restores health,
 * so later steps override earlier ones. createHumanList turns each ladder row into a "levelN"
 * attribute of a class node, and every instance shares those tables and the name arrays.
 * finishTurn marks each one-time boss trick with the POWER_UP_1 property and always ends in the
 * base turn.
 */
using Jaldalin.Utils;
using Jaldalin.XML;

namespace Rogue.Logic.Creatures
{
    using Dungeons;
    using Jaldalin.Utils;
    using Items;
    using Knowledge;

    /// <summary>
    /// Human is a Creature whose constructors all build it as CreatureType.Human, except the copy
    /// constructor, which takes everything from the source creature. Most of its behaviour depends
    /// on the creature's name, either through exact CompareTo tests in the constructor and
    /// finishTurn or through isInstanceOf tests with lower-case keys. Those names must match the
    /// "name" attributes written by createHumanList character for character, or the special gear
    /// and turn logic is skipped without any error.
    /// </summary>
    public class Human : Creature
    {
        /// <summary>
        /// Picks one English name from the gendered array and uses it as the lookup key for
        /// Localization.getString, so the caller receives the translated form. RNG.random(Length)
        /// is used directly as an array index, so it must return a value from 0 to Length - 1. Both
        /// arrays hold 90 entries, giving indices 0 to 89. Because Length is read at call time,
        /// adding or removing names needs no other change here, but each entry is also the key into
        /// the localization tables.
        /// </summary>
        public static string getRandomName(bool female)
        {
            if (female)
            {
                // The category FemaleNames is paired with FEMALE_NAMES and MaleNames with
                // MALE_NAMES. Swapping either the category or the array would send a key to a
                // table that may not hold it.
                return Localization.getString(StrCat.FemaleNames, FEMALE_NAMES[RNG.random(FEMALE_NAMES.Length)]);
            }
            return Localization.getString(StrCat.MaleNames, MALE_NAMES[RNG.random(MALE_NAMES.Length)]);
        }

        /// <summary>
        /// Ability ladder for melee classes: eight rows of ten ints, where row i becomes the
        /// attribute level1, level2, level5, level8, level11, level14, level17 or level20 in
        /// createHumanList. Only the first four columns are non-zero, and each row raises exactly
        /// one of them by one over the row before, so the column sum climbs from 28 to 35. For
        /// example, row 1 is 7,7,8,7, one more in the third column than row 0. The first and third
        /// columns share the growth while the fourth stays at 7, ending at 10,8,10,7.
        /// </summary>
        private static IntArray[] MELEE_ABILITIES = new IntArray[8]
        {
            new IntArray(new int[10]
            {
                7,
                7,
                7,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                7,
                8,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                8,
                7,
                8,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                8,
                7,
                9,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                9,
                7,
                9,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                9,
                8,
                9,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                9,
                8,
                10,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                10,
                8,
                10,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            })
        };
        /// <summary>
        /// Ability ladder shaped like MELEE_ABILITIES, again adding exactly one point per row to
        /// the first four columns, from a sum of 28 to 35. Here the fourth column stays at 7 and
        /// growth goes mostly to the second and third, ending at 8,10,10,7. The ladder is not tied
        /// to the type string. Assassin, Duelist, Master Gifin-Gif and Blackhand are typed Melee
        /// yet read this table, so a change here alters them as well as every bow user.
        /// </summary>
        private static IntArray[] RANGED_ABILITIES = new IntArray[8]
        {
            new IntArray(new int[10]
            {
                7,
                7,
                7,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                7,
                8,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                8,
                8,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                8,
                9,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                9,
                9,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                8,
                9,
                9,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                8,
                9,
                10,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                8,
                10,
                10,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            })
        };
        /// <summary>
        /// Ability ladder for spellcasting classes with the same one-point-per-row rule, from
        /// 7,7,7,7 to 7,8,10,10. Here the first column never moves and the third and fourth carry
        /// most of the growth. Several named casters, such as Archmage, Ice Queen Altara and Leo
        /// Noerde, read only rows 0 to 5 from this table and write their level17 and level20
        /// strings inline. Editing rows 6 and 7 therefore does not reach them.
        /// </summary>
        private static IntArray[] CASTER_ABILITIES = new IntArray[8]
        {
            new IntArray(new int[10]
            {
                7,
                7,
                7,
                7,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                7,
                7,
                8,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                7,
                8,
                8,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                7,
                8,
                9,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                7,
                9,
                9,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                8,
                9,
                9,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                8,
                10,
                9,
                0,
                0,
                0,
                0,
                0,
                0
            }),
            new IntArray(new int[10]
            {
                7,
                8,
                10,
                10,
                0,
                0,
                0,
                0,
                0,
                0
            })
        };

        /// <summary>
        /// Ninety male given names in nine rows of ten, ordered roughly by first letter. They are
        /// read only by getRandomName, which indexes them uniformly, so each name has a 1 in 90
        /// chance. Each string also serves as the key passed to Localization.getString.
        /// </summary>
        private static string[] MALE_NAMES = new string[]
        {
            "Abner", "Aiden", "Amos", "Arthur", "Baldwin", "Bernard", "Brian", "Byron", "Caleb", "Cedric",
            "Corwin", "Cyril", "Damon", "Declan", "Dorian", "Duncan", "Edmund", "Egbert", "Elijah", "Ethan",
            "Falkner", "Fergus", "Ferris", "Francis", "Gabriel", "Gideon", "Gilbert", "Giles", "Harold", "Herbert",
            "Horatio", "Hubert", "Igor", "Irvin", "Isaac", "Ivar", "Jacob", "Jerome", "Joseph", "Joshua",
            "Kendall", "Kenneth", "Kiefer", "Konrad", "Lambert", "Leonard", "Lucas", "Lyndon", "Magnus", "Marcus",
            "Milburn", "Morgan", "Nathan", "Nigel", "Norman", "Norris", "Oliver", "Orson", "Otis", "Owen",
            "Percival", "Patrick", "Philbert", "Philip", "Quimby", "Quentin", "Quinn", "Randolph", "Reginald", "Richard",
            "Rupert", "Samuel", "Shamus", "Sigmund", "Stewart", "Thomas", "Titus", "Tobias", "Tristan", "Udolf",
            "Uriah", "Vaughan", "Vernon", "Victor", "Vincent", "Walter", "Warren", "Wesley", "Wilbur", "Zachary"
        };

        /// <summary>
        /// Ninety female names, laid out and used exactly like MALE_NAMES. The two arrays need not
        /// stay the same length, because getRandomName takes the bound from whichever array it
        /// indexes.
        /// </summary>
        private static string[] FEMALE_NAMES = new string[]
        {
            "Agnes", "Anita", "Astrid", "Audrey", "Bella", "Bianca", "Brenda", "Brooke", "Caitlin", "Caroline",
            "Catherine", "Cynthia", "Daphne", "Deborah", "Deirdre", "Drucilla", "Edith", "Eileen", "Eleanor", "Evelyn",
            "Fawn", "Faye", "Fiona", "Frida", "Gabrielle", "Genevieve", "Guinevere", "Gwendolyn", "Hayley", "Hannah",
            "Harriet", "Heather", "Imogen", "Ingrid", "Irene", "Iris", "Joanna", "Judith", "Juliet", "Justine",
            "Kathleen", "Katrina", "Kayleigh", "Kirsten", "Leah", "Lilith", "Lindsay", "Lucia", "Magda", "Marian",
            "Miriam", "Moira", "Nadia", "Natalie", "Nicole", "Nora", "Octavia", "Odette", "Olivia", "Ophelia",
            "Phoebe", "Phyllis", "Primrose", "Prudence", "Rachel", "Renee", "Rose", "Ruth", "Sabrina", "Sharon",
            "Sheila", "Sybil", "Tanya", "Tara", "Teresa", "Trixie", "Ulrica", "Ursula", "Valerie", "Veronica",
            "Victoria", "Vivian", "Willow", "Winifred", "Winona", "Wynne", "Xenia", "Yvette", "Yvonne", "Zelene"
        };

        /// <summary>
        /// Builds a generic human with no named extras. The name is set to "Human", a random level
        /// is chosen, and shirt colour, hair style and hair colour are each drawn with
        /// RNG.random(8) and cast to their enums. That cast relies on each enum covering the values
        /// 0 to 7. initEverything runs last, with no name. Unlike the string constructor, this path
        /// never touches gear, health or energy afterwards.
        /// </summary>
        public Human()
            : base(CreatureType.Human)
        {
            setName("Human");
            setRandomLevel();
            setShirtColor((ShirtColor)RNG.random(8));
            setHairStyle((HairStyle)RNG.random(8));
            setHairColor((HairColor)RNG.random(8));
            initEverything();
        }

        /// <summary>
        /// Builds a human from a catalogue name in up to three stages. First come the same random
        /// level and appearance as the default constructor, then initEverything(name). For a
        /// non-null name it then runs the enchant rolls for sentries, Knights and Archmages, at
        /// most one name-specific branch, and a final refill of health and energy. A null name
        /// still goes through initEverything(null) but skips everything after it.
        /// </summary>
        public Human(string name)
            : base(CreatureType.Human)
        {
            setName("Human");
            setRandomLevel();
            setShirtColor((ShirtColor)RNG.random(8));
            setHairStyle((HairStyle)RNG.random(8));
            setHairColor((HairColor)RNG.random(8));
            // The appearance is rolled before this call. Branches further down, such as Ice Queen
            // Altara or Shaydana, set shirt and hair again afterwards, so for those names the
            // hard-coded look always replaces the roll.
            initEverything(name);
            if (name != null)
            {
                // isSentry here is the override below, which returns false once the creature is
                // known, so a known sentry skips this block. CompareTo returns 0 only for equal
                // strings, so only the exact names "Knight" and "Archmage" qualify. "Archmage
                // Gyffendal" does not match "Archmage" here.
                if (isSentry() ||
                    name.CompareTo("Knight") == 0 ||
                    name.CompareTo("Archmage") == 0)
                {
                    // Every creature entering this block receives the Ring of Sustenance, with the
                    // same 83886080L and true arguments that most named characters use for their
                    // static rings.
                    createAndEquipStaticRing("Ring of Sustenance", 83886080L, true);
                    // All four item references are taken once, before any enchanting. Slots 5 and
                    // 4 are the same indices that the named branches later pass to
                    // blessAndEnchantItem. The slot references are used only inside the Knight and
                    // Archmage test below.
                    Item item = getMainHandItem();
                    Item item2 = getOffhandItem();
                    Item equippedItem = getEquippedItem(5);
                    Item equippedItem2 = getEquippedItem(4);
                    // D6 of 5 or 6 gives a 1 in 3 chance. The enchant is applied before
                    // setDamaged(false), so the item ends up undamaged whatever state the enchant
                    // leaves it in. The direct cast needs the main-hand item to implement
                    // Enchantable.
                    if (item != null && Dice.roll("D6") >= 5)
                    {
                        Enchants.applyRandomEnchant((Enchantable)item, false);
                        item.setDamaged(false);
                    }
                    // Only the exact names Knight and Archmage get four further independent 1 in 2
                    // rolls. The main-hand item can therefore be enchanted twice. Its chance of at
                    // least one enchant is 1 - (2/3 x 1/2) = 2/3, and only this second roll also
                    // blesses it.
                    if (name.CompareTo("Knight") == 0 || name.CompareTo("Archmage") == 0)
                    {
                        if (item != null && Dice.roll("D6") >= 4)
                        {
                            // The item is blessed and cleared of damage before the enchant is
                            // applied here, the reverse of the order used in the sentry roll
                            // above.
                            item.setBlessed(true);
                            item.setDamaged(false);
                            Enchants.applyRandomEnchant((Enchantable)item, false);
                        }
                        if (equippedItem2 != null && Dice.roll("D6") >= 4)
                        {
                            equippedItem2.setDamaged(false);
                            Enchants.applyRandomEnchant((Enchantable)equippedItem2, false);
                        }
                        if (equippedItem != null && Dice.roll("D6") >= 4)
                        {
                            equippedItem.setDamaged(false);
                            Enchants.applyRandomEnchant((Enchantable)equippedItem, false);
                        }
                        // The offhand is the only item that gets an is Enchantable check before
                        // the cast. An offhand that is not enchantable is skipped rather than
                        // cast, while the main hand and slots 4 and 5 are cast directly.
                        if (item2 != null && item2 is Enchantable && Dice.roll("D6") >= 4)
                        {
                            item2.setDamaged(false);
                            Enchants.applyRandomEnchant((Enchantable)item2, false);
                        }
                    }
                }
                // Start of a single else-if chain keyed by exact name, so at most one branch runs.
                // Names that match none of them, including Knight and Archmage, fall straight
                // through to the health and energy refill at the end. Only the Ken'nih branch
                // leaves the constructor early.
                if (name.CompareTo("Prince Altren") == 0)
                {
                    // Prince Altren's gear uses the common boss pattern: slots 4 and 5 are blessed
                    // and enchanted with the pair 25165824L and 20971520L, which Gifin-Gif,
                    // Gareth, Logar, Dawid, Dreamweaver and Caretaker also use. Ranger Satyr'Dae
                    // is the only one given a different pair. The extras are one static amulet,
                    // two static rings, one passed false and the Fortitude ring passed true, a
                    // healing potion and food.
                    blessAndEnchantItem(4, 25165824L);
                    blessAndEnchantItem(5, 20971520L);
                    createAndEquipStaticAmulet("Amulet of Protection", 83886080L);
                    createAndEquipStaticRing("Ring of Accuracy", 83886080L, false);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    // createFoodStuffs fills the creature's own item array. Because the array is
                    // fetched fresh with getItemArray, the food joins whatever initEverything
                    // already put there.
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Master Gifin-Gif") == 0)
                {
                    // Master Gifin-Gif poisons both weapons with 136L and 1, once with false and
                    // once with true. 136 is the same value Blackhand ends up with on a D6 roll of
                    // 3 (8 + 128). After that come the same slot 4 and 5 enchants as Prince
                    // Altren, one Fortitude ring, a potion and food.
                    applyPoisonToWeapon(136L, 1, false);
                    applyPoisonToWeapon(136L, 1, true);
                    blessAndEnchantItem(4, 25165824L);
                    blessAndEnchantItem(5, 20971520L);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                    // D2 yields one or two, so the loop adds one or two Death Stars. Each is a
                    // separate createItem call, so the stars are distinct objects added one at a
                    // time, not a stack built here.
                    int num = Dice.roll("D2");
                    for (int index = 0; index < num; ++index)
                    {
                        Item star = Item.createItem("Death Star", true);
                        getItemArray().addItem(star);
                    }
                }
                else if (name.CompareTo("Blackhand") == 0)
                {
                    // Blackhand builds one poison value and applies it to both hands. The value
                    // starts at 8 and one D6 roll adds a face-dependent amount: 1 gives 9, 2 gives
                    // 12 and 3 gives 136. Faces 4 to 6 add the inherited constants BEAST, DAEMON
                    // and HUMANOID. A D6 never leaves 1 to 6, so the switch has no default and
                    // every path adds something.
                    Item mainHandItem = getMainHandItem();
                    Item offhandItem = getOffhandItem();
                    long poison = 8L;
                    switch (Dice.roll("D6"))
                    {
                        case 1:
                            poison++;
                            break;
                        case 2:
                            poison += 4L;
                            break;
                        case 3:
                            poison += 128L;
                            break;
                        case 4:
                            poison += BEAST;
                            break;
                        case 5:
                            poison += DAEMON;
                            break;
                        case 6:
                            poison += HUMANOID;
                            break;
                    }
                    // Each hand gets a 1 in 2 enchant roll, but the poison is set whether or not
                    // the enchant happened. The casts to Enchantable and Weapon need the equipped
                    // item to be a weapon. The catalogue entry gives Blackhand a Talon in both
                    // hands, which is what these casts rely on.
                    if (mainHandItem != null)
                    {
                        if (Dice.roll("D6") >= 4)
                        {
                            Enchants.applyRandomEnchant((Enchantable)mainHandItem, false);
                            mainHandItem.setDamaged(false);
                        }
                        ((Weapon)mainHandItem).setPoison(poison, 1);
                    }
                    // The offhand gets its own independent enchant roll but the same poison value
                    // that was rolled for the main hand.
                    if (offhandItem != null)
                    {
                        if (Dice.roll("D6") >= 4)
                        {
                            Enchants.applyRandomEnchant((Enchantable)offhandItem, false);
                            offhandItem.setDamaged(false);
                        }
                        ((Weapon)offhandItem).setPoison(poison, 1);
                    }
                    {
                        // The extra braces only scope num and index. As with Gifin-Gif, one or two
                        // Death Stars are added. Blackhand gets no potion or food from this
                        // branch.
                        int num = Dice.roll("D2");
                        int index = 0;
                        for (; index < num; ++index)
                        {
                            Item star = Item.createItem("Death Star", true);
                            getItemArray().addItem(star);
                        }
                    }
                }
                else if (name.CompareTo("Beartamer Gareth") == 0)
                {
                    // Beartamer Gareth pairs a blessed Ring of Regeneration, created with 0L and
                    // false, with a static Fortitude ring created with 83886080L and true.
                    // Swordmaster Logar below reverses which ring is blessed.
                    blessAndEnchantItem(4, 25165824L);
                    blessAndEnchantItem(5, 20971520L);
                    createAndEquipBlessedRing("Ring of Regeneration", 0L, false);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Ice Queen Altara") == 0)
                {
                    // Ice Queen Altara sets a fixed look here, replacing the random rolls made at
                    // the top of the constructor. Her amulet comes from the blessed helper with
                    // 0L, where most others use the static helper with 83886080L.
                    setShirtColor(ShirtColor.White);
                    setHairStyle(HairStyle.Long4);
                    setHairColor(HairColor.White);
                    createAndEquipBlessedAmulet("Amulet of Protection", 0L);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Archmage Gyffendal") == 0)
                {
                    // Archmage Gyffendal sets the same look later used for Leo Noerde: Pink shirt,
                    // Short4 hair, Black colour. He gets a blessed Amulet of Abjuration instead of
                    // Protection.
                    setShirtColor(ShirtColor.Pink);
                    setHairStyle(HairStyle.Short4);
                    setHairColor(HairColor.Black);
                    createAndEquipBlessedAmulet("Amulet of Abjuration", 0L);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Ryan the Trickster") == 0)
                {
                    // Ryan the Trickster wears a cursed Amulet of Pestilence. It is put straight
                    // into equipment slot 6 with setItem instead of through an amulet helper, so
                    // curse and slot are set by hand. Three separate Scrolls of Polymorph are
                    // added before the usual Fortitude ring, potion and food.
                    setShirtColor(ShirtColor.Green);
                    setHairStyle(HairStyle.Short2);
                    setHairColor(HairColor.Blonde);
                    Amulet amulet = (Amulet)Item.createItem("Amulet of Pestilence", true);
                    amulet.setCursed(true);
                    getEquipment().setItem(6, amulet);
                    for (int index = 0; index < 3; ++index)
                    {
                        getItemArray().addItem(Item.createItem("Scroll of Polymorph", true));
                    }
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Swordmaster Logar") == 0)
                {
                    // Swordmaster Logar gets a static Regeneration ring created with 83886080L and
                    // false and a blessed Fortitude ring created with 0L and true, the reverse of
                    // Gareth's pairing.
                    blessAndEnchantItem(4, 25165824L);
                    blessAndEnchantItem(5, 20971520L);
                    createAndEquipStaticRing("Ring of Regeneration", 83886080L, false);
                    createAndEquipBlessedRing("Ring of Fortitude", 0L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Ranger Satyr'Dae") == 0)
                {
                    // Ranger Satyr'Dae is the only boss whose slot 4 and 5 enchant values,
                    // 142606336L and 138412032L, differ from the common 25165824L and 20971520L
                    // pair. Both of the ring helper calls that follow pass true.
                    blessAndEnchantItem(4, 142606336L);
                    blessAndEnchantItem(5, 138412032L);
                    createAndEquipBlessedRing("Ring of Accuracy", 0L, true);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Dawid the Paladin") == 0)
                {
                    // Dawid the Paladin gets only the common set: slot 4 and 5 enchants, a
                    // Fortitude ring, a potion and food.
                    blessAndEnchantItem(4, 25165824L);
                    blessAndEnchantItem(5, 20971520L);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Leo Noerde") == 0)
                {
                    // Leo Noerde gets a fixed look, a Ring of Sustenance and food, but no potion
                    // or enchants. His catalogue entry lists no weapon or armour attributes at
                    // all.
                    setShirtColor(ShirtColor.Pink);
                    setHairStyle(HairStyle.Short4);
                    setHairColor(HairColor.Black);
                    createAndEquipStaticRing("Ring of Sustenance", 83886080L, true);
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Boarstone") == 0)
                {
                    // Boarstone gets the same two rings as Prince Altren, Accuracy passed false
                    // and Fortitude passed true, plus a potion and food, with no slot enchants.
                    createAndEquipStaticRing("Ring of Accuracy", 83886080L, false);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    createPotionOfHealing();
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Shaydana") == 0)
                {
                    // Shaydana gets a fixed look, a static amulet, a Fortitude ring, one Scroll of
                    // Polymorph and food, but no potion. Her one-time teleport lives in
                    // finishTurn.
                    setShirtColor(ShirtColor.Pink);
                    setHairStyle(HairStyle.Short2);
                    setHairColor(HairColor.Black);
                    createAndEquipStaticAmulet("Amulet of Protection", 83886080L);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    getItemArray().addItem(Item.createItem("Scroll of Polymorph", true));
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Dreamweaver") == 0)
                {
                    // Dreamweaver is the only branch besides Caretaker that also enchants slot 0,
                    // with 285212672L. Its item list matches Caretaker's apart from the extra
                    // Dreamweave item.
                    setShirtColor(ShirtColor.White);
                    setHairStyle(HairStyle.Long4);
                    setHairColor(HairColor.Blonde);
                    blessAndEnchantItem(0, 285212672L);
                    blessAndEnchantItem(4, 25165824L);
                    blessAndEnchantItem(5, 20971520L);
                    createAndEquipStaticAmulet("Amulet of Protection", 83886080L);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    getItemArray().addItem(Item.createItem("Scroll of Polymorph", true));
                    getItemArray().addItem(Item.createItem("Dreamweave", true));
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Caretaker") == 0)
                {
                    // Caretaker repeats Dreamweaver's look, enchants and items except for the
                    // Dreamweave item.
                    setShirtColor(ShirtColor.White);
                    setHairStyle(HairStyle.Long4);
                    setHairColor(HairColor.Blonde);
                    blessAndEnchantItem(0, 285212672L);
                    blessAndEnchantItem(4, 25165824L);
                    blessAndEnchantItem(5, 20971520L);
                    createAndEquipStaticAmulet("Amulet of Protection", 83886080L);
                    createAndEquipStaticRing("Ring of Fortitude", 83886080L, true);
                    getItemArray().addItem(Item.createItem("Scroll of Polymorph", true));
                    Singletons.createFoodStuffs(getItemArray(), false);
                }
                else if (name.CompareTo("Mike") == 0)
                {
                    // Mike receives magic effect 58 with the arguments 6000 and 5 and no source.
                    // finishTurn later gives the player effect 85 with the same 6000 and 5.
                    getEffects().addMagicEffect(58, 6000, 5, null);
                }
                else if (name.CompareTo("Ken'nih") == 0)
                {
                    // Ken'nih is set to zero health and marked deadened. The return skips the
                    // final refill, so this human starts at 0 health rather than at its maximum.
                    setShirtColor(ShirtColor.Orange);
                    setHairStyle(HairStyle.Long3);
                    setHairColor(HairColor.Black);
                    setHealth(0, null);
                    setDeadened(true);
                    return;
                }
                // Every non-null name that reaches this point ends at full health and energy,
                // including names that matched no branch. It runs after all gear is added, so
                // whatever getMaxHealth and getMaxEnergy return at that moment is used.
                setHealth(getMaxHealth(), (string)null);
                setEnergy(getMaxEnergy());
            }
        }

        /// <summary>
        /// The copy constructor passes everything to Creature's copy constructor. Human declares no
        /// instance fields of its own, so nothing else needs copying.
        /// </summary>
        public Human(Human human)
            : base((Creature)human)
        {
        }

        /// <summary>
        /// Builds a human only from saved XML. There are no random rolls, no initEverything and no
        /// named gear, so every value comes from what fromXMLNode reads out of the node.
        /// </summary>
        public Human(XMLNode node)
            : base(CreatureType.Human)
        {
            this.fromXMLNode(node);
        }

        /// <summary>
        /// Returning a Human from the copy constructor keeps the clone on this class's overrides
        /// for friendliness, hostility, turns and health.
        /// </summary>
        public override Creature duplicate()
        {
            return (Creature)new Human(this);
        }

        /// <summary>
        /// Checks the base rule first, so anything Creature already counts as friendly stays
        /// friendly. After that, three cases return true: the other creature is a King; it is a
        /// Human with the same face-cover state; or it is undead, this creature is a knight or
        /// archmage instance, and the player has completed FINAL_PHASE_3. A null creature gets only
        /// the base answer.
        /// </summary>
        public override bool isFriendlyTowards(Creature creature)
        {
            if (base.isFriendlyTowards(creature))
                return true;
            if (creature != null)
            {
                // && binds tighter than ||, so this reads as King, or (Human and equal face
                // cover). For example, two masked Cultists have equal hasFaceCover values and are
                // friends. A masked Guard and an unmasked Merchant are not made friends by this
                // line.
                if (creature is King || creature is Human && this.hasFaceCover() == creature.hasFaceCover())
                    return true;
                // The same undead test appears in isHostileTowards, so after FINAL_PHASE_3 knights
                // and archmages both count undead as friends and stop counting them as foes. It
                // reads the global Singletons.player, which must be set when this runs.
                if (creature.isUndead() && (this.isInstanceOf("knight") || this.isInstanceOf("archmage")) && Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true at once if the base rule says hostile, so the exemptions below can only
        /// turn off hostility that this method adds itself. The remaining tests run in a fixed
        /// order, and the first one that matches decides the result. A null creature gets only the
        /// base answer.
        /// </summary>
        public override bool isHostileTowards(Creature creature)
        {
            if (base.isHostileTowards(creature))
                return true;
            if (creature != null)
            {
                // Dogs, loot hoarders and winged statues are never made hostile by this method,
                // and this test runs before every rule that could return true.
                if (creature.isInstanceOf("dog") || creature.isInstanceOf("loot hoarder") || creature.isInstanceOf("winged statue"))
                    return false;
                // After the final phase, knight and archmage instances drop hostility toward
                // undead. This matches the friendliness rule above.
                if (creature.isUndead() && (this.isInstanceOf("knight") || this.isInstanceOf("archmage")) && Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3))
                    return false;
                // A shapeshifted creature counts as hostile when this human is not shapeshifted
                // and the creature does not list this human as a friend. This runs before the
                // Player and face-cover rules, so it can make a human hostile to a disguised
                // player.
                if (creature.isShapeshifted() && !this.isShapeshifted() && !creature.isFriend((Creature)this))
                    return true;
                // Reads as (Player and this human not hostile) or (both are friends of the
                // player). For example, a peaceful Merchant is not hostile to the player, and two
                // humans who have both joined the player are not hostile to each other.
                if (creature is Player && !this.isHostile() || this.isFriend((Creature)Singletons.player) && creature.isFriend((Creature)Singletons.player))
                    return false;
                // Anything that is neither a King nor a Human with the same face-cover state is
                // hostile. For example, a non-human monster makes this true, and so does an
                // unmasked Human facing a masked Cultist.
                if (!(creature is King) && (!(creature is Human) || this.hasFaceCover() != creature.hasFaceCover()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A known creature never counts as a sentry, whatever the base class says. The named
        /// constructor calls this same override when it decides whether to add the sentry gear.
        /// </summary>
        public override bool isSentry()
        {
            if (this.isKnown())
                return false;
            return base.isSentry();
        }

        /// <summary>
        /// Returns true for exactly nine names, with exact matching: the five characters from
        /// Prince Altren to Archmage Gyffendal, and the four from Ryan the Trickster to Dawid the
        /// Paladin. Other catalogue entries tagged QuestBoss, such as Boarstone, Shaydana,
        /// Dreamweaver, Caretaker and Mike, are not in this list.
        /// </summary>
        public bool isUniqueCharacter()
        {
            string name = this.getName();
            if (name.CompareTo("Prince Altren") == 0 || name.CompareTo("Master Gifin-Gif") == 0 || (name.CompareTo("Beartamer Gareth") == 0 || name.CompareTo("Ice Queen Altara") == 0) || (name.CompareTo("Archmage Gyffendal") == 0 || name.CompareTo("Ryan the Trickster") == 0 || (name.CompareTo("Swordmaster Logar") == 0 || name.CompareTo("Ranger Satyr'Dae") == 0)) || name.CompareTo("Dawid the Paladin") == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns 1000 for an unequal creature and 1 otherwise. In createHumanList, Mike is the
        /// only class whose type string contains Unequal.
        /// </summary>
        public override int getHealthMultiplier()
        {
            if (this.isUnequal())
                return 1000;
            return 1;
        }

        /// <summary>
        /// Runs each named character's special turn logic before handing off to the base turn. The
        /// shaydana and dreamweaver tricks use the POWER_UP_1 property as a fire-once flag. Mike's
        /// check has no flag and runs again every turn. The three branches are exclusive, and Mike
        /// is matched by exact name rather than isInstanceOf.
        /// </summary>
        public override void finishTurn()
        {
            if (this.isInstanceOf("shaydana"))
            {
                // Uses integer division, so with a maximum of 45 the threshold is 22: health 21
                // triggers the trick and 22 does not. It fires only while POWER_UP_1 is unset.
                if (this.getHealth() < this.getMaxHealth() / 2 && !this.getProperty(POWER_UP_1))
                {
                    // If the area has no First spawn location, nothing happens and the flag stays
                    // unset, so the test repeats on later turns.
                    Location spawnLocation = Singletons.area.getSpawnLocation(SpawnType.First);
                    if (spawnLocation != null)
                    {
                        // Friends and enemies are dropped before the move, which breaks off the
                        // current fight. The destination's tiles are removed so nothing is left at
                        // the landing cell.
                        this.removeAllFriends(Singletons.area);
                        this.removeAllEnemies(Singletons.area);
                        Singletons.area.removeAllTiles(spawnLocation.x, spawnLocation.y);
                        // The flag is set before the heal and move, so this whole block can run
                        // only once per creature.
                        this.setProperty(POWER_UP_1, true);
                        // Adds exactly the missing health. For example, at 20 of 45 it adds 25,
                        // restoring full health.
                        this.adjustHealth(this.getMaxHealth() - this.getHealth(), (string)null);
                        // The effect is shown at the old coordinates, because getX and getY are
                        // read before setLocation moves the creature.
                        ParticleEffects.showSpellEffect(CAN_PARRY, this.getX(), this.getY(), false);
                        this.setLocation(spawnLocation.x, spawnLocation.y);
                        // handleTileEntry is called for the new cell after setLocation, so
                        // whatever the game does on entering that cell applies to the teleported
                        // creature.
                        Actions.handleTileEntry((Creature)this, spawnLocation.x, spawnLocation.y);
                        Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s vanishes.", (object[])new string[1]
                        {
              this.getLocalizedName()
                        }), false);
                        // The "$1" prefix is added outside the localized text, so the translated
                        // string does not carry it.
                        Singletons.combatLog.println("$1" + Localization.getString(StrCat.CreatureLogs, "%s yells: You cannot stop me!", (object[])new string[1]
                        {
              this.getLocalizedName()
                        }), false);
                    }
                }
            }
            else if (this.isInstanceOf("dreamweaver"))
            {
                // Once the dreamweaver has at least one enemy, it calls spawnPapalob for the
                // First, Second and Third spawn points. The flag is set even if some spawns were
                // skipped, so blocked points are not tried again.
                if (this.getEnemyCount() > 0 && !this.getProperty(POWER_UP_1))
                {
                    this.spawnPapalob(SpawnType.First);
                    this.spawnPapalob(SpawnType.Second);
                    this.spawnPapalob(SpawnType.Third);
                    this.setProperty(POWER_UP_1, true);
                }
            }
            else if (this.getName().CompareTo("Mike") == 0)
            {
                // For Mike, the effect is skipped only when a dialogue exists but has no current
                // entry. With no dialogue, or with an entry present, the player gets misc effect
                // 85 with 6000 and 5, but only if not already affected and only if Mike can see
                // the player.
                Dialogue dialogue = this.getDialogue();
                if (dialogue == null || dialogue.getEntry() != null)
                {
                    if (!Singletons.player.isAffectedBy(85) && AI.canSee((Creature)this, (Creature)Singletons.player, false))
                        Singletons.player.getEffects().addMiscEffect(85, 6000, 5, null);
                }
            }
            // The base turn always runs last, after any teleport, spawn or effect above.
            base.finishTurn();
        }

        /// <summary>
        /// Spawns one Papalob at the given spawn point, but only if the point exists and no
        /// creature stands there. The tiles are removed before the creature is built. If
        /// createNamedCreature returns null, the cell stays cleared with nothing placed on it. The
        /// new creature is made this creature's friend before it is added to the area, then the
        /// arrival is logged.
        /// </summary>
        private void spawnPapalob(SpawnType spawn)
        {
            Location spawnLocation = Singletons.area.getSpawnLocation(spawn);
            if (spawnLocation != null && Singletons.area.getCreature(spawnLocation.x, spawnLocation.y) == null)
            {
                Singletons.area.removeAllTiles(spawnLocation.x, spawnLocation.y);
                Creature newCreature = Creature.createNamedCreature("Papalob", true);
                if (newCreature != null)
                {
                    this.addFriend(newCreature);
                    Singletons.area.addCreature(newCreature, spawnLocation.x, spawnLocation.y);
                    Singletons.combatLog.println(Localization.getString(StrCat.Encounters, "%s descends down from the ceiling.", (object[])new string[1]
                    {
            newCreature.getPrefixedName(true)
                    }), false);
                }
            }
        }

        /// <summary>
        /// Builds a fresh catalogue tree on every call. The root is a list element named "Human
        /// list" with 45 "class" children, Assassin through Mike. Each child is added with addChild
        /// and then fetched back with getLastChild, so the code relies on addChild appending at the
        /// end. Attributes are plain strings: dice expressions, comma-joined ability rows, talent,
        /// spell and effect names looked up by id, and item names.
        /// </summary>
        public static XMLTree createHumanList()
        {
            XMLTree tree = new XMLTree("<list name=\"Human list\"/>");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild1 = tree.getRoot().getLastChild();
            // Assassin is the only class with rolls "1". Its type string says Melee but its level
            // rows come from RANGED_ABILITIES. Talent names are looked up from CHATTY, MONSTER,
            // 32L and 16L. Weapons are Claw in the main hand and Talon in the offhand, both with
            // the "*" suffix.
            lastChild1.addAttribute("name", "Assassin");
            lastChild1.addAttribute("type", "Melee,Medium,Humanoid,LeftCloak");
            lastChild1.addAttribute("rolls", "1");
            // Most classes with this attribute use "1,2". Shaydana, Dreamweaver and Caretaker use
            // "1,2,3,4,5,6".
            lastChild1.addAttribute("female", "1,2");
            lastChild1.addAttribute("killexp", "10");
            lastChild1.addAttribute("lightrd", "2");
            // Each level attribute is one ability row joined with commas. For example,
            // RANGED_ABILITIES[0] becomes "7,7,7,7,0,0,0,0,0,0". Keys jump 1, 2, 5, 8, 11, 14, 17,
            // 20, matching the eight table rows in order.
            lastChild1.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild1.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild1.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild1.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild1.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild1.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild1.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild1.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            // Talents.getName turns an id into a name, so the attribute holds a name and not a
            // number. The inherited constants and bare long literals here serve only as those ids.
            lastChild1.addAttribute("talent1", Talents.getName(CHATTY));
            lastChild1.addAttribute("talent2", Talents.getName(MONSTER));
            lastChild1.addAttribute("talent3", Talents.getName(32L));
            lastChild1.addAttribute("talent4", Talents.getName(16L));
            // Equipment keys combine a slot prefix with a suffix: a digit from 1 to 6, "*" or "+".
            // The same slot can appear under several suffixes, for example helmet3 through helmet6
            // and helmet+ just below.
            lastChild1.addAttribute("pri_mh*", "Claw");
            lastChild1.addAttribute("pri_oh*", "Talon");
            lastChild1.addAttribute("helmet3", "Leather Cap");
            lastChild1.addAttribute("helmet4", "Leather Cap");
            lastChild1.addAttribute("helmet5", "Studded Cap");
            lastChild1.addAttribute("helmet6", "Leather Helm");
            lastChild1.addAttribute("helmet+", "Studded Helm");
            lastChild1.addAttribute("armour3", "Padded Armour");
            lastChild1.addAttribute("armour4", "Padded Armour");
            lastChild1.addAttribute("armour5", "Leather Armour");
            lastChild1.addAttribute("armour6", "Leather Armour");
            lastChild1.addAttribute("armour+", "Studded Armour");
            lastChild1.addAttribute("spldrs+", "Leather Spaulders");
            lastChild1.addAttribute("vmbrcs+", "Leather Vambraces");
            lastChild1.addAttribute("gloves+", "Leather Gloves");
            lastChild1.addAttribute("boots+", "Leather Boots");
            // Loot values are a dice expression, sometimes followed by a comma and a second
            // number, such as "2D6,12" or "D6,6". Some, like coins "2D6", have only the dice part.
            lastChild1.addAttribute("amulet", "2D6,12");
            lastChild1.addAttribute("ring_1", "2D6,12");
            lastChild1.addAttribute("ring_2", "2D6,12");
            lastChild1.addAttribute("scroll", "D6,6");
            lastChild1.addAttribute("potion", "D6,6");
            lastChild1.addAttribute("foods", "D6,6");
            lastChild1.addAttribute("coins", "2D6");
            lastChild1.addAttribute("jaldalin", "2D6,12");
            // "D3-1" is the only expression in the list with a subtraction. Gifin-Gif's "D3+1"
            // bombs is the only one with an addition.
            lastChild1.addAttribute("knives", "D3-1");
            lastChild1.addAttribute("bandit", "D6,2");
            lastChild1.addAttribute("dialogue", "npcHumanAssassin");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild2 = tree.getRoot().getLastChild();
            // Duelist uses RANGED rows like the Assassin and is typed Melee. Its talents come from
            // CHATTY, 32L, 16L and MISS_TURN. Daggers fill both hands under "*", with Talon under
            // "+".
            lastChild2.addAttribute("name", "Duelist");
            lastChild2.addAttribute("type", "Melee,Medium,Humanoid");
            lastChild2.addAttribute("rolls", "1,2,3");
            lastChild2.addAttribute("female", "1,2");
            lastChild2.addAttribute("killexp", "10");
            lastChild2.addAttribute("lightrd", "2");
            lastChild2.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild2.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild2.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild2.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild2.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild2.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild2.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild2.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            lastChild2.addAttribute("talent1", Talents.getName(CHATTY));
            lastChild2.addAttribute("talent2", Talents.getName(32L));
            lastChild2.addAttribute("talent3", Talents.getName(16L));
            lastChild2.addAttribute("talent4", Talents.getName(MISS_TURN));
            lastChild2.addAttribute("pri_mh*", "Dagger");
            lastChild2.addAttribute("pri_mh+", "Talon");
            lastChild2.addAttribute("pri_oh*", "Dagger");
            lastChild2.addAttribute("pri_oh+", "Talon");
            lastChild2.addAttribute("helmet3", "Leather Cap");
            lastChild2.addAttribute("helmet4", "Leather Cap");
            lastChild2.addAttribute("helmet5", "Leather Helm");
            lastChild2.addAttribute("helmet6", "Studded Cap");
            lastChild2.addAttribute("helmet+", "Studded Helm");
            lastChild2.addAttribute("armour3", "Padded Armour");
            lastChild2.addAttribute("armour4", "Padded Armour");
            lastChild2.addAttribute("armour5", "Leather Armour");
            lastChild2.addAttribute("armour6", "Leather Armour");
            lastChild2.addAttribute("armour+", "Studded Armour");
            lastChild2.addAttribute("spldrs+", "Leather Spaulders");
            lastChild2.addAttribute("vmbrcs+", "Leather Vambraces");
            lastChild2.addAttribute("gloves+", "Leather Gloves");
            lastChild2.addAttribute("boots+", "Leather Boots");
            lastChild2.addAttribute("amulet", "2D6,12");
            lastChild2.addAttribute("ring_1", "2D6,12");
            lastChild2.addAttribute("ring_2", "2D6,12");
            lastChild2.addAttribute("scroll", "D6,6");
            lastChild2.addAttribute("potion", "D6,6");
            lastChild2.addAttribute("foods", "D6,6");
            lastChild2.addAttribute("coins", "2D6");
            lastChild2.addAttribute("jaldalin", "2D6,12");
            lastChild2.addAttribute("knives", "D3-1");
            lastChild2.addAttribute("bandit", "D6,2");
            lastChild2.addAttribute("dialogue", "npcHumanDuelist");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild3 = tree.getRoot().getLastChild();
            // Fighter uses MELEE rows, has three talents (MISS_TURN, 64L and 128L) and no knives
            // attribute. Its main-hand ladder runs Chopper for suffixes 1 to 3, Mangler for 4 and
            // 5 and Crusher for 6.
            lastChild3.addAttribute("name", "Fighter");
            lastChild3.addAttribute("type", "Melee,Medium,Humanoid");
            lastChild3.addAttribute("rolls", "1,2,3");
            lastChild3.addAttribute("female", "1,2");
            lastChild3.addAttribute("killexp", "10");
            lastChild3.addAttribute("lightrd", "2");
            lastChild3.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild3.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild3.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild3.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild3.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild3.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild3.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild3.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild3.addAttribute("talent1", Talents.getName(MISS_TURN));
            lastChild3.addAttribute("talent2", Talents.getName(64L));
            lastChild3.addAttribute("talent3", Talents.getName(128L));
            lastChild3.addAttribute("pri_mh1", "Chopper");
            lastChild3.addAttribute("pri_mh2", "Chopper");
            lastChild3.addAttribute("pri_mh3", "Chopper");
            lastChild3.addAttribute("pri_mh4", "Mangler");
            lastChild3.addAttribute("pri_mh5", "Mangler");
            lastChild3.addAttribute("pri_mh6", "Crusher");
            lastChild3.addAttribute("helmet1", "Leather Helm");
            lastChild3.addAttribute("helmet2", "Leather Helm");
            lastChild3.addAttribute("helmet*", "Studded Helm");
            lastChild3.addAttribute("helmet6", "Chain Helm");
            lastChild3.addAttribute("helmet+", "Chain Helm");
            lastChild3.addAttribute("armour1", "Leather Armour");
            lastChild3.addAttribute("armour2", "Leather Armour");
            lastChild3.addAttribute("armour*", "Studded Armour");
            lastChild3.addAttribute("armour6", "Chain Armour");
            lastChild3.addAttribute("armour+", "Chain Armour");
            lastChild3.addAttribute("spldrs+", "Studded Spaulders");
            lastChild3.addAttribute("vmbrcs+", "Studded Vambraces");
            lastChild3.addAttribute("gloves+", "Studded Gloves");
            lastChild3.addAttribute("boots+", "Studded Boots");
            lastChild3.addAttribute("amulet", "2D6,12");
            lastChild3.addAttribute("ring_1", "2D6,12");
            lastChild3.addAttribute("ring_2", "2D6,12");
            lastChild3.addAttribute("scroll", "D6,6");
            lastChild3.addAttribute("potion", "D6,6");
            lastChild3.addAttribute("foods", "D6,6");
            lastChild3.addAttribute("coins", "2D6");
            lastChild3.addAttribute("jaldalin", "2D6,12");
            lastChild3.addAttribute("bandit", "D6,2");
            lastChild3.addAttribute("dialogue", "npcHumanFighter");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild4 = tree.getRoot().getLastChild();
            // Warrior uses MELEE rows and talents CHATTY, HUMANOID, 32L and 128L. It is the first
            // class with offhand keys by number: Buckler at 5 and 6 and Target under "+". The main
            // hand runs Axe, Axe, Flail, Sword, Sword, Hammer. The Bandit leader below copies this
            // weapon ladder.
            lastChild4.addAttribute("name", "Warrior");
            lastChild4.addAttribute("type", "Melee,Medium,Humanoid");
            lastChild4.addAttribute("rolls", "1,2,3");
            lastChild4.addAttribute("female", "1,2");
            lastChild4.addAttribute("killexp", "10");
            lastChild4.addAttribute("lightrd", "2");
            lastChild4.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild4.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild4.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild4.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild4.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild4.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild4.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild4.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild4.addAttribute("talent1", Talents.getName(CHATTY));
            lastChild4.addAttribute("talent2", Talents.getName(HUMANOID));
            lastChild4.addAttribute("talent3", Talents.getName(32L));
            lastChild4.addAttribute("talent4", Talents.getName(128L));
            lastChild4.addAttribute("pri_mh1", "Axe");
            lastChild4.addAttribute("pri_mh2", "Axe");
            lastChild4.addAttribute("pri_mh3", "Flail");
            lastChild4.addAttribute("pri_mh4", "Sword");
            lastChild4.addAttribute("pri_mh5", "Sword");
            lastChild4.addAttribute("pri_mh6", "Hammer");
            lastChild4.addAttribute("pri_oh5", "Buckler");
            lastChild4.addAttribute("pri_oh6", "Buckler");
            lastChild4.addAttribute("pri_oh+", "Target");
            lastChild4.addAttribute("helmet1", "Leather Helm");
            lastChild4.addAttribute("helmet2", "Leather Helm");
            lastChild4.addAttribute("helmet*", "Studded Helm");
            lastChild4.addAttribute("helmet6", "Chain Helm");
            lastChild4.addAttribute("helmet+", "Chain Helm");
            lastChild4.addAttribute("armour1", "Leather Armour");
            lastChild4.addAttribute("armour2", "Leather Armour");
            lastChild4.addAttribute("armour*", "Studded Armour");
            lastChild4.addAttribute("armour6", "Chain Armour");
            lastChild4.addAttribute("armour+", "Chain Armour");
            lastChild4.addAttribute("spldrs+", "Studded Spaulders");
            lastChild4.addAttribute("vmbrcs+", "Studded Vambraces");
            lastChild4.addAttribute("gloves+", "Studded Gloves");
            lastChild4.addAttribute("boots+", "Studded Boots");
            lastChild4.addAttribute("amulet", "2D6,12");
            lastChild4.addAttribute("ring_1", "2D6,12");
            lastChild4.addAttribute("ring_2", "2D6,12");
            lastChild4.addAttribute("scroll", "D6,6");
            lastChild4.addAttribute("potion", "D6,6");
            lastChild4.addAttribute("foods", "D6,6");
            lastChild4.addAttribute("coins", "2D6");
            lastChild4.addAttribute("jaldalin", "2D6,12");
            lastChild4.addAttribute("knives", "D3-1");
            lastChild4.addAttribute("bandit", "D6,2");
            lastChild4.addAttribute("dialogue", "npcHumanWarrior");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild5 = tree.getRoot().getLastChild();
            // Paladin writes its level rows inline, not from a table. They follow the same
            // one-point-per-row rule, from 7,6,8,8 (sum 29) to 9,7,10,10 (sum 36). Its talent keys
            // start at talent0. Spells are looked up from DAEMON, BEAST and KNOWN. Its armour
            // steps up to Plate, and bandit is "D6,3".
            lastChild5.addAttribute("name", "Paladin");
            lastChild5.addAttribute("type", "Melee,Medium,Humanoid");
            lastChild5.addAttribute("rolls", "1,2,3");
            lastChild5.addAttribute("female", "1,2");
            lastChild5.addAttribute("killexp", "10");
            lastChild5.addAttribute("lightrd", "2");
            lastChild5.addAttribute("level1", "7,6,8,8,0,0,0,0,0,0");
            lastChild5.addAttribute("level2", "8,6,8,8,0,0,0,0,0,0");
            lastChild5.addAttribute("level5", "8,6,9,8,0,0,0,0,0,0");
            lastChild5.addAttribute("level8", "8,6,9,9,0,0,0,0,0,0");
            lastChild5.addAttribute("level11", "9,6,9,9,0,0,0,0,0,0");
            lastChild5.addAttribute("level14", "9,7,9,9,0,0,0,0,0,0");
            lastChild5.addAttribute("level17", "9,7,10,9,0,0,0,0,0,0");
            lastChild5.addAttribute("level20", "9,7,10,10,0,0,0,0,0,0");
            lastChild5.addAttribute("talent0", Talents.getName(RANGED));
            lastChild5.addAttribute("talent1", Talents.getName(64L));
            lastChild5.addAttribute("talent2", Talents.getName(128L));
            lastChild5.addAttribute("talent3", Talents.getName(HUMANOID));
            lastChild5.addAttribute("spell0", Spells.getName(DAEMON));
            lastChild5.addAttribute("spell1", Spells.getName(BEAST));
            lastChild5.addAttribute("spell2", Spells.getName(KNOWN));
            lastChild5.addAttribute("pri_mh1", "Mace");
            lastChild5.addAttribute("pri_mh2", "Mace");
            lastChild5.addAttribute("pri_mh3", "Mace");
            lastChild5.addAttribute("pri_mh4", "Sword");
            lastChild5.addAttribute("pri_mh5", "Sword");
            lastChild5.addAttribute("pri_mh6", "Hammer");
            lastChild5.addAttribute("pri_oh*", "Target");
            lastChild5.addAttribute("helmet1", "Studded Helm");
            lastChild5.addAttribute("helmet2", "Studded Helm");
            lastChild5.addAttribute("helmet*", "Chain Helm");
            lastChild5.addAttribute("helmet6", "Plate Helm");
            lastChild5.addAttribute("helmet+", "Plate Helm");
            lastChild5.addAttribute("armour1", "Studded Armour");
            lastChild5.addAttribute("armour2", "Studded Armour");
            lastChild5.addAttribute("armour*", "Chain Armour");
            lastChild5.addAttribute("armour6", "Plate Armour");
            lastChild5.addAttribute("armour+", "Plate Armour");
            lastChild5.addAttribute("spldrs+", "Chain Spaulders");
            lastChild5.addAttribute("vmbrcs+", "Chain Vambraces");
            lastChild5.addAttribute("gloves+", "Chain Gloves");
            lastChild5.addAttribute("boots+", "Chain Boots");
            lastChild5.addAttribute("amulet", "2D6,12");
            lastChild5.addAttribute("ring_1", "2D6,12");
            lastChild5.addAttribute("ring_2", "2D6,12");
            lastChild5.addAttribute("scroll", "D6,6");
            lastChild5.addAttribute("potion", "D6,6");
            lastChild5.addAttribute("foods", "D6,6");
            lastChild5.addAttribute("coins", "2D6");
            lastChild5.addAttribute("jaldalin", "2D6,12");
            lastChild5.addAttribute("bandit", "D6,3");
            lastChild5.addAttribute("dialogue", "npcHumanPaladin");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild6 = tree.getRoot().getLastChild();
            // Archer starts the Ranged group with rolls "4,5" and talents HIDDEN, 8L and 1L. The
            // main hand moves from Crossbow through Bow to Recurve, and a Dagger goes in the
            // sec_mh slot. Ranged classes add an arrows attribute.
            lastChild6.addAttribute("name", "Archer");
            lastChild6.addAttribute("type", "Ranged,Medium,Humanoid");
            lastChild6.addAttribute("rolls", "4,5");
            lastChild6.addAttribute("female", "1,2");
            lastChild6.addAttribute("killexp", "10");
            lastChild6.addAttribute("lightrd", "2");
            lastChild6.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild6.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild6.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild6.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild6.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild6.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild6.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild6.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            lastChild6.addAttribute("talent1", Talents.getName(HIDDEN));
            lastChild6.addAttribute("talent2", Talents.getName(8L));
            lastChild6.addAttribute("talent3", Talents.getName(1L));
            lastChild6.addAttribute("pri_mh1", "Crossbow");
            lastChild6.addAttribute("pri_mh2", "Crossbow");
            lastChild6.addAttribute("pri_mh3", "Bow");
            lastChild6.addAttribute("pri_mh4", "Bow");
            lastChild6.addAttribute("pri_mh5", "Bow");
            lastChild6.addAttribute("pri_mh6", "Recurve");
            lastChild6.addAttribute("sec_mh*", "Dagger");
            lastChild6.addAttribute("helmet3", "Leather Cap");
            lastChild6.addAttribute("helmet4", "Leather Cap");
            lastChild6.addAttribute("helmet5", "Studded Cap");
            lastChild6.addAttribute("helmet6", "Leather Helm");
            lastChild6.addAttribute("helmet+", "Studded Helm");
            lastChild6.addAttribute("armour3", "Padded Armour");
            lastChild6.addAttribute("armour4", "Padded Armour");
            lastChild6.addAttribute("armour5", "Leather Armour");
            lastChild6.addAttribute("armour6", "Leather Armour");
            lastChild6.addAttribute("armour+", "Studded Armour");
            lastChild6.addAttribute("spldrs+", "Leather Spaulders");
            lastChild6.addAttribute("vmbrcs+", "Leather Vambraces");
            lastChild6.addAttribute("gloves+", "Leather Gloves");
            lastChild6.addAttribute("boots+", "Leather Boots");
            lastChild6.addAttribute("amulet", "2D6,12");
            lastChild6.addAttribute("ring_1", "2D6,12");
            lastChild6.addAttribute("ring_2", "2D6,12");
            lastChild6.addAttribute("arrows", "D6,6");
            lastChild6.addAttribute("scroll", "D6,6");
            lastChild6.addAttribute("potion", "D6,6");
            lastChild6.addAttribute("foods", "D6,6");
            lastChild6.addAttribute("coins", "2D6");
            lastChild6.addAttribute("jaldalin", "2D6,12");
            lastChild6.addAttribute("bandit", "D6,2");
            lastChild6.addAttribute("dialogue", "npcHumanArcher");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild7 = tree.getRoot().getLastChild();
            // Bowman has talents HIDDEN, 8L and 4L, Bow for suffixes 1 to 4 and Recurve for 5 and
            // 6, with a Sword as second weapon. The Ranger entry below has the same attributes
            // apart from its name and dialogue.
            lastChild7.addAttribute("name", "Bowman");
            lastChild7.addAttribute("type", "Ranged,Medium,Humanoid");
            lastChild7.addAttribute("rolls", "4,5");
            lastChild7.addAttribute("female", "1,2");
            lastChild7.addAttribute("killexp", "10");
            lastChild7.addAttribute("lightrd", "2");
            lastChild7.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild7.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild7.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild7.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild7.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild7.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild7.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild7.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            lastChild7.addAttribute("talent1", Talents.getName(HIDDEN));
            lastChild7.addAttribute("talent2", Talents.getName(8L));
            lastChild7.addAttribute("talent3", Talents.getName(4L));
            lastChild7.addAttribute("pri_mh1", "Bow");
            lastChild7.addAttribute("pri_mh2", "Bow");
            lastChild7.addAttribute("pri_mh3", "Bow");
            lastChild7.addAttribute("pri_mh4", "Bow");
            lastChild7.addAttribute("pri_mh5", "Recurve");
            lastChild7.addAttribute("pri_mh6", "Recurve");
            lastChild7.addAttribute("sec_mh*", "Sword");
            lastChild7.addAttribute("helmet3", "Leather Cap");
            lastChild7.addAttribute("helmet4", "Leather Cap");
            lastChild7.addAttribute("helmet5", "Studded Cap");
            lastChild7.addAttribute("helmet6", "Leather Helm");
            lastChild7.addAttribute("helmet+", "Studded Helm");
            lastChild7.addAttribute("armour3", "Padded Armour");
            lastChild7.addAttribute("armour4", "Padded Armour");
            lastChild7.addAttribute("armour5", "Leather Armour");
            lastChild7.addAttribute("armour6", "Leather Armour");
            lastChild7.addAttribute("armour+", "Studded Armour");
            lastChild7.addAttribute("spldrs+", "Leather Spaulders");
            lastChild7.addAttribute("vmbrcs+", "Leather Vambraces");
            lastChild7.addAttribute("gloves+", "Leather Gloves");
            lastChild7.addAttribute("boots+", "Leather Boots");
            lastChild7.addAttribute("amulet", "2D6,12");
            lastChild7.addAttribute("ring_1", "2D6,12");
            lastChild7.addAttribute("ring_2", "2D6,12");
            lastChild7.addAttribute("arrows", "D6,6");
            lastChild7.addAttribute("scroll", "D6,6");
            lastChild7.addAttribute("potion", "D6,6");
            lastChild7.addAttribute("foods", "D6,6");
            lastChild7.addAttribute("coins", "2D6");
            lastChild7.addAttribute("jaldalin", "2D6,12");
            lastChild7.addAttribute("bandit", "D6,2");
            lastChild7.addAttribute("dialogue", "npcHumanBowman");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild8 = tree.getRoot().getLastChild();
            // Marksman uses a Crossbow under "*" and talents HIDDEN, RIGHT_CLOAK and MONSTER. It
            // is the only early class whose helmets start at Padded Cap. It has no bandit
            // attribute.
            lastChild8.addAttribute("name", "Marksman");
            lastChild8.addAttribute("type", "Ranged,Medium,Humanoid");
            lastChild8.addAttribute("rolls", "4,5");
            lastChild8.addAttribute("female", "1,2");
            lastChild8.addAttribute("killexp", "10");
            lastChild8.addAttribute("lightrd", "2");
            lastChild8.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild8.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild8.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild8.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild8.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild8.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild8.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild8.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            lastChild8.addAttribute("talent1", Talents.getName(HIDDEN));
            lastChild8.addAttribute("talent2", Talents.getName(RIGHT_CLOAK));
            lastChild8.addAttribute("talent3", Talents.getName(MONSTER));
            lastChild8.addAttribute("pri_mh*", "Crossbow");
            lastChild8.addAttribute("sec_mh*", "Sword");
            lastChild8.addAttribute("helmet3", "Padded Cap");
            lastChild8.addAttribute("helmet4", "Padded Cap");
            lastChild8.addAttribute("helmet5", "Leather Helm");
            lastChild8.addAttribute("helmet6", "Leather Helm");
            lastChild8.addAttribute("helmet+", "Studded Helm");
            lastChild8.addAttribute("armour3", "Padded Armour");
            lastChild8.addAttribute("armour4", "Padded Armour");
            lastChild8.addAttribute("armour5", "Leather Armour");
            lastChild8.addAttribute("armour6", "Leather Armour");
            lastChild8.addAttribute("armour+", "Studded Armour");
            lastChild8.addAttribute("spldrs+", "Leather Spaulders");
            lastChild8.addAttribute("vmbrcs+", "Leather Vambraces");
            lastChild8.addAttribute("gloves+", "Leather Gloves");
            lastChild8.addAttribute("boots+", "Leather Boots");
            lastChild8.addAttribute("amulet", "2D6,12");
            lastChild8.addAttribute("ring_1", "2D6,12");
            lastChild8.addAttribute("ring_2", "2D6,12");
            lastChild8.addAttribute("arrows", "D6,6");
            lastChild8.addAttribute("scroll", "D6,6");
            lastChild8.addAttribute("potion", "D6,6");
            lastChild8.addAttribute("foods", "D6,6");
            lastChild8.addAttribute("coins", "2D6");
            lastChild8.addAttribute("jaldalin", "2D6,12");
            lastChild8.addAttribute("dialogue", "npcHumanMarksman");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild9 = tree.getRoot().getLastChild();
            // Ranger repeats Bowman's attributes exactly except for the name and the dialogue key.
            lastChild9.addAttribute("name", "Ranger");
            lastChild9.addAttribute("type", "Ranged,Medium,Humanoid");
            lastChild9.addAttribute("rolls", "4,5");
            lastChild9.addAttribute("female", "1,2");
            lastChild9.addAttribute("killexp", "10");
            lastChild9.addAttribute("lightrd", "2");
            lastChild9.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild9.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild9.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild9.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild9.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild9.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild9.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild9.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            lastChild9.addAttribute("talent1", Talents.getName(HIDDEN));
            lastChild9.addAttribute("talent2", Talents.getName(8L));
            lastChild9.addAttribute("talent3", Talents.getName(4L));
            lastChild9.addAttribute("pri_mh1", "Bow");
            lastChild9.addAttribute("pri_mh2", "Bow");
            lastChild9.addAttribute("pri_mh3", "Bow");
            lastChild9.addAttribute("pri_mh4", "Bow");
            lastChild9.addAttribute("pri_mh5", "Recurve");
            lastChild9.addAttribute("pri_mh6", "Recurve");
            lastChild9.addAttribute("sec_mh*", "Sword");
            lastChild9.addAttribute("helmet3", "Leather Cap");
            lastChild9.addAttribute("helmet4", "Leather Cap");
            lastChild9.addAttribute("helmet5", "Studded Cap");
            lastChild9.addAttribute("helmet6", "Leather Helm");
            lastChild9.addAttribute("helmet+", "Studded Helm");
            lastChild9.addAttribute("armour3", "Padded Armour");
            lastChild9.addAttribute("armour4", "Padded Armour");
            lastChild9.addAttribute("armour5", "Leather Armour");
            lastChild9.addAttribute("armour6", "Leather Armour");
            lastChild9.addAttribute("armour+", "Studded Armour");
            lastChild9.addAttribute("spldrs+", "Leather Spaulders");
            lastChild9.addAttribute("vmbrcs+", "Leather Vambraces");
            lastChild9.addAttribute("gloves+", "Leather Gloves");
            lastChild9.addAttribute("boots+", "Leather Boots");
            lastChild9.addAttribute("amulet", "2D6,12");
            lastChild9.addAttribute("ring_1", "2D6,12");
            lastChild9.addAttribute("ring_2", "2D6,12");
            lastChild9.addAttribute("arrows", "D6,6");
            lastChild9.addAttribute("scroll", "D6,6");
            lastChild9.addAttribute("potion", "D6,6");
            lastChild9.addAttribute("foods", "D6,6");
            lastChild9.addAttribute("coins", "2D6");
            lastChild9.addAttribute("jaldalin", "2D6,12");
            lastChild9.addAttribute("bandit", "D6,2");
            lastChild9.addAttribute("dialogue", "npcHumanRanger");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild10 = tree.getRoot().getLastChild();
            // Cleric starts the caster group with rolls "6" and CASTER_ABILITIES rows. Its talents
            // come from UNDEAD, RANGED and 2097152L, and its spells from DAEMON, 2L, 8L, BEAST and
            // KNOWN. Two effect strings are built as name, 6000, 2, for example "<name of effect
            // 1>,6000,2". Caster classes add wand and tome attributes.
            lastChild10.addAttribute("name", "Cleric");
            lastChild10.addAttribute("type", "Caster,Medium,Humanoid,Cloaked");
            lastChild10.addAttribute("rolls", "6");
            lastChild10.addAttribute("female", "1,2");
            lastChild10.addAttribute("killexp", "10");
            lastChild10.addAttribute("lightrd", "2");
            lastChild10.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild10.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild10.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild10.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild10.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild10.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild10.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild10.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild10.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild10.addAttribute("talent1", Talents.getName(RANGED));
            lastChild10.addAttribute("talent2", Talents.getName(2097152L));
            lastChild10.addAttribute("spell0", Spells.getName(DAEMON));
            lastChild10.addAttribute("spell1", Spells.getName(2L));
            lastChild10.addAttribute("spell2", Spells.getName(8L));
            lastChild10.addAttribute("spell3", Spells.getName(BEAST));
            lastChild10.addAttribute("spell4", Spells.getName(KNOWN));
            // int.ToString() with no format gives plain digits, so this piece is always "6000".
            // The last comma field is the literal after it.
            lastChild10.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",2");
            lastChild10.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",2");
            lastChild10.addAttribute("pri_mh*", "Mace");

            lastChild10.addAttribute("helmet3", "Leather Cap");
            lastChild10.addAttribute("helmet4", "Leather Cap");
            lastChild10.addAttribute("helmet5", "Studded Cap");
            lastChild10.addAttribute("helmet6", "Studded Cap");
            lastChild10.addAttribute("helmet+", "Celestial Cowl");
            lastChild10.addAttribute("armour3", "Padded Armour");
            lastChild10.addAttribute("armour4", "Padded Armour");
            lastChild10.addAttribute("armour5", "Leather Armour");
            lastChild10.addAttribute("armour6", "Leather Armour");
            lastChild10.addAttribute("armour+", "Celestial Robe");
            lastChild10.addAttribute("spldrs+", "Celestial Spaulders");
            lastChild10.addAttribute("vmbrcs+", "Celestial Vambraces");
            lastChild10.addAttribute("gloves+", "Celestial Gloves");
            lastChild10.addAttribute("boots+", "Celestial Boots");
            lastChild10.addAttribute("amulet", "2D6,12");
            lastChild10.addAttribute("ring_1", "2D6,12");
            lastChild10.addAttribute("ring_2", "2D6,12");
            lastChild10.addAttribute("scroll", "D6,6");
            lastChild10.addAttribute("potion", "D6,6");
            lastChild10.addAttribute("wand", "2D6,11");
            lastChild10.addAttribute("tome", "2D6,11");
            lastChild10.addAttribute("foods", "D6,6");
            lastChild10.addAttribute("coins", "2D6");
            lastChild10.addAttribute("jaldalin", "2D6,12");
            lastChild10.addAttribute("bandit", "D6,3");
            lastChild10.addAttribute("dialogue", "npcHumanCleric");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild11 = tree.getRoot().getLastChild();
            // Priest matches Cleric attribute for attribute except for spell1 to spell3, which
            // come from 1L, 16L and 64L instead of 2L, 8L and BEAST, and the dialogue key.
            lastChild11.addAttribute("name", "Priest");
            lastChild11.addAttribute("type", "Caster,Medium,Humanoid,Cloaked");
            lastChild11.addAttribute("rolls", "6");
            lastChild11.addAttribute("female", "1,2");
            lastChild11.addAttribute("killexp", "10");
            lastChild11.addAttribute("lightrd", "2");
            lastChild11.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild11.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild11.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild11.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild11.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild11.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild11.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild11.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild11.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild11.addAttribute("talent1", Talents.getName(RANGED));
            lastChild11.addAttribute("talent2", Talents.getName(2097152L));
            lastChild11.addAttribute("spell0", Spells.getName(DAEMON));
            lastChild11.addAttribute("spell1", Spells.getName(1L));
            lastChild11.addAttribute("spell2", Spells.getName(16L));
            lastChild11.addAttribute("spell3", Spells.getName(64L));
            lastChild11.addAttribute("spell4", Spells.getName(KNOWN));
            lastChild11.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",2");
            lastChild11.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",2");
            lastChild11.addAttribute("pri_mh*", "Mace");

            lastChild11.addAttribute("helmet3", "Leather Cap");
            lastChild11.addAttribute("helmet4", "Leather Cap");
            lastChild11.addAttribute("helmet5", "Studded Cap");
            lastChild11.addAttribute("helmet6", "Studded Cap");
            lastChild11.addAttribute("helmet+", "Celestial Cowl");
            lastChild11.addAttribute("armour3", "Padded Armour");
            lastChild11.addAttribute("armour4", "Padded Armour");
            lastChild11.addAttribute("armour5", "Leather Armour");
            lastChild11.addAttribute("armour6", "Leather Armour");
            lastChild11.addAttribute("armour+", "Celestial Robe");
            lastChild11.addAttribute("spldrs+", "Celestial Spaulders");
            lastChild11.addAttribute("vmbrcs+", "Celestial Vambraces");
            lastChild11.addAttribute("gloves+", "Celestial Gloves");
            lastChild11.addAttribute("boots+", "Celestial Boots");
            lastChild11.addAttribute("amulet", "2D6,12");
            lastChild11.addAttribute("ring_1", "2D6,12");
            lastChild11.addAttribute("ring_2", "2D6,12");
            lastChild11.addAttribute("scroll", "D6,6");
            lastChild11.addAttribute("potion", "D6,6");
            lastChild11.addAttribute("wand", "2D6,11");
            lastChild11.addAttribute("tome", "2D6,11");
            lastChild11.addAttribute("foods", "D6,6");
            lastChild11.addAttribute("coins", "2D6");
            lastChild11.addAttribute("jaldalin", "2D6,12");
            lastChild11.addAttribute("bandit", "D6,3");
            lastChild11.addAttribute("dialogue", "npcHumanPriest");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild12 = tree.getRoot().getLastChild();
            // Wizard adds Ranged to the caster type. Its spells come from ILLUSION, CASTER and
            // HUMANOID, it has a single effect from id 9, and its gear is a Staff with Draconic
            // pieces under "+".
            lastChild12.addAttribute("name", "Wizard");
            lastChild12.addAttribute("type", "Caster,Ranged,Medium,Humanoid,Cloaked");
            lastChild12.addAttribute("rolls", "6");
            lastChild12.addAttribute("female", "1,2");
            lastChild12.addAttribute("killexp", "10");
            lastChild12.addAttribute("lightrd", "2");
            lastChild12.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild12.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild12.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild12.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild12.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild12.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild12.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild12.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild12.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild12.addAttribute("talent1", Talents.getName(RANGED));
            lastChild12.addAttribute("talent2", Talents.getName(2097152L));
            lastChild12.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild12.addAttribute("spell1", Spells.getName(CASTER));
            lastChild12.addAttribute("spell2", Spells.getName(HUMANOID));
            lastChild12.addAttribute("effect0", Effects.getName(9) + "," + 6000.ToString() + ",2");
            lastChild12.addAttribute("pri_mh*", "Staff");

            lastChild12.addAttribute("helmet3", "Leather Cap");
            lastChild12.addAttribute("helmet4", "Leather Cap");
            lastChild12.addAttribute("helmet5", "Studded Cap");
            lastChild12.addAttribute("helmet6", "Studded Cap");
            lastChild12.addAttribute("helmet+", "Draconic Cowl");
            lastChild12.addAttribute("armour3", "Padded Armour");
            lastChild12.addAttribute("armour4", "Padded Armour");
            lastChild12.addAttribute("armour5", "Leather Armour");
            lastChild12.addAttribute("armour6", "Leather Armour");
            lastChild12.addAttribute("armour+", "Draconic Robe");
            lastChild12.addAttribute("spldrs+", "Draconic Spaulders");
            lastChild12.addAttribute("vmbrcs+", "Draconic Vambraces");
            lastChild12.addAttribute("gloves+", "Draconic Gloves");
            lastChild12.addAttribute("boots+", "Draconic Boots");
            lastChild12.addAttribute("amulet", "2D6,12");
            lastChild12.addAttribute("ring_1", "2D6,12");
            lastChild12.addAttribute("ring_2", "2D6,12");
            lastChild12.addAttribute("scroll", "D6,6");
            lastChild12.addAttribute("potion", "D6,6");
            lastChild12.addAttribute("wand", "2D6,11");
            lastChild12.addAttribute("tome", "2D6,11");
            lastChild12.addAttribute("foods", "D6,6");
            lastChild12.addAttribute("coins", "2D6");
            lastChild12.addAttribute("jaldalin", "2D6,12");
            lastChild12.addAttribute("bandit", "D6,3");
            lastChild12.addAttribute("dialogue", "npcHumanWizard");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild13 = tree.getRoot().getLastChild();
            // Warlock has spells from FACE_COVER, RIGHT_CLOAK, KNOWN and CAN_DODGE, an effect from
            // id 12 and Infernal gear. Its bandit value is "D6,2" where Wizard has "D6,3".
            lastChild13.addAttribute("name", "Warlock");
            lastChild13.addAttribute("type", "Caster,Ranged,Medium,Humanoid,Cloaked");
            lastChild13.addAttribute("rolls", "6");
            lastChild13.addAttribute("female", "1,2");
            lastChild13.addAttribute("killexp", "10");
            lastChild13.addAttribute("lightrd", "2");
            lastChild13.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild13.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild13.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild13.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild13.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild13.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild13.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild13.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild13.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild13.addAttribute("talent1", Talents.getName(RANGED));
            lastChild13.addAttribute("talent2", Talents.getName(2097152L));
            lastChild13.addAttribute("spell0", Spells.getName(FACE_COVER));
            lastChild13.addAttribute("spell1", Spells.getName(RIGHT_CLOAK));
            lastChild13.addAttribute("spell2", Spells.getName(KNOWN));
            lastChild13.addAttribute("spell3", Spells.getName(CAN_DODGE));
            lastChild13.addAttribute("effect0", Effects.getName(12) + "," + 6000.ToString() + ",2");
            lastChild13.addAttribute("pri_mh*", "Staff");

            lastChild13.addAttribute("helmet3", "Leather Cap");
            lastChild13.addAttribute("helmet4", "Leather Cap");
            lastChild13.addAttribute("helmet5", "Studded Cap");
            lastChild13.addAttribute("helmet6", "Studded Cap");
            lastChild13.addAttribute("helmet+", "Infernal Cowl");
            lastChild13.addAttribute("armour3", "Padded Armour");
            lastChild13.addAttribute("armour4", "Padded Armour");
            lastChild13.addAttribute("armour5", "Leather Armour");
            lastChild13.addAttribute("armour6", "Leather Armour");
            lastChild13.addAttribute("armour+", "Infernal Robe");
            lastChild13.addAttribute("spldrs+", "Infernal Spaulders");
            lastChild13.addAttribute("vmbrcs+", "Infernal Vambraces");
            lastChild13.addAttribute("gloves+", "Infernal Gloves");
            lastChild13.addAttribute("boots+", "Infernal Boots");
            lastChild13.addAttribute("amulet", "2D6,12");
            lastChild13.addAttribute("ring_1", "2D6,12");
            lastChild13.addAttribute("ring_2", "2D6,12");
            lastChild13.addAttribute("scroll", "D6,6");
            lastChild13.addAttribute("potion", "D6,6");
            lastChild13.addAttribute("wand", "2D6,11");
            lastChild13.addAttribute("tome", "2D6,11");
            lastChild13.addAttribute("foods", "D6,6");
            lastChild13.addAttribute("coins", "2D6");
            lastChild13.addAttribute("jaldalin", "2D6,12");
            lastChild13.addAttribute("bandit", "D6,2");
            lastChild13.addAttribute("dialogue", "npcHumanWarlock");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild14 = tree.getRoot().getLastChild();
            // Bandit leader has no rolls and no dialogue. It copies Warrior's talents and
            // main-hand ladder, and every armour slot uses the "*" suffix with Chain pieces. Its
            // ring and amulet values end in 10, jaldalin is "2D6,7" and bandit is "D6,1".
            lastChild14.addAttribute("name", "Bandit leader");
            lastChild14.addAttribute("type", "Melee,Medium,Humanoid,Hostile,FaceCover,Cloaked,Black");
            lastChild14.addAttribute("female", "1,2");
            lastChild14.addAttribute("killexp", "10");
            lastChild14.addAttribute("lightrd", "2");
            lastChild14.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild14.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild14.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild14.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild14.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild14.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild14.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild14.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild14.addAttribute("talent1", Talents.getName(CHATTY));
            lastChild14.addAttribute("talent2", Talents.getName(HUMANOID));
            lastChild14.addAttribute("talent3", Talents.getName(32L));
            lastChild14.addAttribute("talent4", Talents.getName(128L));
            lastChild14.addAttribute("pri_mh1", "Axe");
            lastChild14.addAttribute("pri_mh2", "Axe");
            lastChild14.addAttribute("pri_mh3", "Flail");
            lastChild14.addAttribute("pri_mh4", "Sword");
            lastChild14.addAttribute("pri_mh5", "Sword");
            lastChild14.addAttribute("pri_mh6", "Hammer");
            lastChild14.addAttribute("pri_oh*", "Target");
            lastChild14.addAttribute("helmet*", "Chain Helm");
            lastChild14.addAttribute("armour*", "Chain Armour");
            lastChild14.addAttribute("spldrs*", "Chain Spaulders");
            lastChild14.addAttribute("vmbrcs*", "Chain Vambraces");
            lastChild14.addAttribute("gloves*", "Chain Gloves");
            lastChild14.addAttribute("boots*", "Chain Boots");
            lastChild14.addAttribute("amulet", "2D6,10");
            lastChild14.addAttribute("ring_1", "2D6,10");
            lastChild14.addAttribute("ring_2", "2D6,10");
            lastChild14.addAttribute("scroll", "D6,6");
            lastChild14.addAttribute("potion", "D6,6");
            lastChild14.addAttribute("foods", "D6,6");
            lastChild14.addAttribute("coins", "2D6");
            lastChild14.addAttribute("jaldalin", "2D6,7");
            lastChild14.addAttribute("knives", "D3-1");
            lastChild14.addAttribute("bandit", "D6,1");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild15 = tree.getRoot().getLastChild();
            // Merchant is typed Sentry and is the only class with merchant "true". It has no
            // ring_1. Coins roll 5D6 instead of 2D6, and foods is "D6,1". Its armour climbs
            // through numbered suffixes from Studded Cap and Leather Armour up to Chain.
            lastChild15.addAttribute("name", "Merchant");
            lastChild15.addAttribute("type", "Melee,Medium,Sentry,Humanoid,Cloaked");
            lastChild15.addAttribute("female", "1,2");
            lastChild15.addAttribute("killexp", "10");
            lastChild15.addAttribute("lightrd", "2");
            lastChild15.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild15.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild15.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild15.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild15.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild15.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild15.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild15.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild15.addAttribute("talent1", Talents.getName(MISS_TURN));
            lastChild15.addAttribute("talent2", Talents.getName(32L));
            lastChild15.addAttribute("talent3", Talents.getName(128L));
            lastChild15.addAttribute("pri_mh1", "Axe");
            lastChild15.addAttribute("pri_mh2", "Axe");
            lastChild15.addAttribute("pri_mh3", "Axe");
            lastChild15.addAttribute("pri_mh4", "Flail");
            lastChild15.addAttribute("pri_mh5", "Sword");
            lastChild15.addAttribute("pri_mh6", "Sword");
            lastChild15.addAttribute("pri_oh5", "Buckler");
            lastChild15.addAttribute("pri_oh6", "Buckler");
            lastChild15.addAttribute("pri_oh+", "Target");
            lastChild15.addAttribute("helmet1", "Studded Cap");
            lastChild15.addAttribute("helmet2", "Studded Cap");
            lastChild15.addAttribute("helmet3", "Leather Helm");
            lastChild15.addAttribute("helmet4", "Leather Helm");
            lastChild15.addAttribute("helmet5", "Studded Helm");
            lastChild15.addAttribute("helmet6", "Studded Helm");
            lastChild15.addAttribute("helmet+", "Chain Helm");
            lastChild15.addAttribute("armour1", "Leather Armour");
            lastChild15.addAttribute("armour2", "Leather Armour");
            lastChild15.addAttribute("armour3", "Leather Armour");
            lastChild15.addAttribute("armour4", "Studded Armour");
            lastChild15.addAttribute("armour5", "Studded Armour");
            lastChild15.addAttribute("armour6", "Studded Armour");
            lastChild15.addAttribute("armour+", "Chain Armour");
            lastChild15.addAttribute("spldrs*", "Studded Spaulders");
            lastChild15.addAttribute("vmbrcs*", "Studded Vambraces");
            lastChild15.addAttribute("gloves*", "Studded Gloves");
            lastChild15.addAttribute("boots*", "Studded Boots");
            lastChild15.addAttribute("amulet", "2D6,10");
            lastChild15.addAttribute("ring_2", "2D6,10");
            lastChild15.addAttribute("scroll", "D6,5");
            lastChild15.addAttribute("potion", "D6,5");
            lastChild15.addAttribute("foods", "D6,1");
            lastChild15.addAttribute("coins", "5D6");
            lastChild15.addAttribute("jaldalin", "2D6,11");
            lastChild15.addAttribute("knives", "D3-1");
            lastChild15.addAttribute("dialogue", "npcHumanMerchant");
            lastChild15.addAttribute("merchant", "true");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild16 = tree.getRoot().getLastChild();
            // Henchman is a Sentry archer. It has Archer's talents and weapons but no rings,
            // arrows, food, jaldalin or bandit attributes. Compared with Archer, its suffix 5 and
            // 6 helmets are swapped.
            lastChild16.addAttribute("name", "Henchman");
            lastChild16.addAttribute("type", "Ranged,Medium,Sentry,Humanoid");
            lastChild16.addAttribute("female", "1,2");
            lastChild16.addAttribute("killexp", "10");
            lastChild16.addAttribute("lightrd", "2");
            lastChild16.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild16.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild16.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild16.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild16.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild16.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild16.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild16.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            lastChild16.addAttribute("talent1", Talents.getName(HIDDEN));
            lastChild16.addAttribute("talent2", Talents.getName(8L));
            lastChild16.addAttribute("talent3", Talents.getName(1L));
            lastChild16.addAttribute("pri_mh1", "Crossbow");
            lastChild16.addAttribute("pri_mh2", "Crossbow");
            lastChild16.addAttribute("pri_mh3", "Bow");
            lastChild16.addAttribute("pri_mh4", "Bow");
            lastChild16.addAttribute("pri_mh5", "Bow");
            lastChild16.addAttribute("pri_mh6", "Recurve");
            lastChild16.addAttribute("sec_mh*", "Dagger");
            lastChild16.addAttribute("helmet3", "Leather Cap");
            lastChild16.addAttribute("helmet4", "Leather Cap");
            lastChild16.addAttribute("helmet5", "Leather Helm");
            lastChild16.addAttribute("helmet6", "Studded Cap");
            lastChild16.addAttribute("helmet+", "Studded Helm");
            lastChild16.addAttribute("armour3", "Padded Armour");
            lastChild16.addAttribute("armour4", "Padded Armour");
            lastChild16.addAttribute("armour5", "Leather Armour");
            lastChild16.addAttribute("armour6", "Leather Armour");
            lastChild16.addAttribute("armour+", "Studded Armour");
            lastChild16.addAttribute("spldrs+", "Leather Spaulders");
            lastChild16.addAttribute("vmbrcs+", "Leather Vambraces");
            lastChild16.addAttribute("gloves+", "Leather Gloves");
            lastChild16.addAttribute("boots+", "Leather Boots");
            lastChild16.addAttribute("amulet", "2D6,12");
            lastChild16.addAttribute("scroll", "D6,6");
            lastChild16.addAttribute("potion", "D6,6");
            lastChild16.addAttribute("coins", "2D6");
            lastChild16.addAttribute("dialogue", "npcHumanHenchman");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild17 = tree.getRoot().getLastChild();
            // Cultist is a masked, hostile Sentry with Black in its type. Talents come from
            // UNDEAD, 64L and MISS_TURN. It has a Dagger and only a cowl and robe, both Infernal,
            // and no other armour slots.
            lastChild17.addAttribute("name", "Cultist");
            lastChild17.addAttribute("type", "Melee,Medium,Sentry,Humanoid,Hostile,FaceCover,Black");
            lastChild17.addAttribute("female", "1,2");
            lastChild17.addAttribute("killexp", "10");
            lastChild17.addAttribute("lightrd", "2");
            lastChild17.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild17.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild17.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild17.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild17.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild17.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild17.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild17.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild17.addAttribute("talent1", Talents.getName(UNDEAD));
            lastChild17.addAttribute("talent2", Talents.getName(64L));
            lastChild17.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild17.addAttribute("pri_mh*", "Dagger");
            lastChild17.addAttribute("helmet*", "Infernal Cowl");
            lastChild17.addAttribute("armour*", "Infernal Robe");
            lastChild17.addAttribute("amulet", "2D6,11");
            lastChild17.addAttribute("ring_2", "2D6,11");
            lastChild17.addAttribute("potion", "D6,5");
            lastChild17.addAttribute("scroll", "D6,5");
            lastChild17.addAttribute("foods", "D6,6");
            lastChild17.addAttribute("coins", "2D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild18 = tree.getRoot().getLastChild();
            // Guard is the first class whose effect strings end in 4 instead of 2. It has Chain in
            // every slot under "*", a Target in the offhand, and Blue in its type.
            lastChild18.addAttribute("name", "Guard");
            lastChild18.addAttribute("type", "Melee,Medium,Sentry,Humanoid,Hostile,FaceCover,Cloaked,Blue");
            lastChild18.addAttribute("female", "1,2");
            lastChild18.addAttribute("killexp", "10");
            lastChild18.addAttribute("lightrd", "2");
            lastChild18.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild18.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild18.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild18.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild18.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild18.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild18.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild18.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild18.addAttribute("talent1", Talents.getName(CHATTY));
            lastChild18.addAttribute("talent2", Talents.getName(HUMANOID));
            lastChild18.addAttribute("talent3", Talents.getName(64L));
            lastChild18.addAttribute("talent4", Talents.getName(128L));
            // The last field is 4 here and 2 for Cleric. Keeping the same pattern across classes
            // keeps the strings comparable.
            lastChild18.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild18.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild18.addAttribute("pri_mh1", "Axe");
            lastChild18.addAttribute("pri_mh2", "Axe");
            lastChild18.addAttribute("pri_mh3", "Mace");
            lastChild18.addAttribute("pri_mh4", "Sword");
            lastChild18.addAttribute("pri_mh5", "Sword");
            lastChild18.addAttribute("pri_mh6", "Hammer");
            lastChild18.addAttribute("pri_oh*", "Target");
            lastChild18.addAttribute("helmet*", "Chain Helm");
            lastChild18.addAttribute("armour*", "Chain Armour");
            lastChild18.addAttribute("spldrs*", "Chain Spaulders");
            lastChild18.addAttribute("vmbrcs*", "Chain Vambraces");
            lastChild18.addAttribute("gloves*", "Chain Gloves");
            lastChild18.addAttribute("boots*", "Chain Boots");
            lastChild18.addAttribute("amulet", "2D6,11");
            lastChild18.addAttribute("ring_2", "2D6,10");
            lastChild18.addAttribute("potion", "D6,6");
            lastChild18.addAttribute("coins", "2D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild19 = tree.getRoot().getLastChild();
            // This class is named Sentry and its type also contains Sentry, so a creature built
            // with this name passes the isSentry test in the constructor unless already known. Its
            // main hand goes from Crossbow to Recurve to Repeater, with Studded gear and arrows.
            lastChild19.addAttribute("name", "Sentry");
            lastChild19.addAttribute("type", "Ranged,Medium,Sentry,Humanoid,Hostile,FaceCover,Cloaked,Green");
            lastChild19.addAttribute("female", "1,2");
            lastChild19.addAttribute("killexp", "10");
            lastChild19.addAttribute("lightrd", "2");
            lastChild19.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild19.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild19.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild19.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild19.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild19.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            lastChild19.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            lastChild19.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            lastChild19.addAttribute("talent1", Talents.getName(HIDDEN));
            lastChild19.addAttribute("talent2", Talents.getName(8L));
            lastChild19.addAttribute("talent3", Talents.getName(1L));
            lastChild19.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild19.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild19.addAttribute("pri_mh1", "Crossbow");
            lastChild19.addAttribute("pri_mh2", "Crossbow");
            lastChild19.addAttribute("pri_mh3", "Recurve");
            lastChild19.addAttribute("pri_mh4", "Recurve");
            lastChild19.addAttribute("pri_mh5", "Recurve");
            lastChild19.addAttribute("pri_mh6", "Repeater");
            lastChild19.addAttribute("sec_mh*", "Sword");
            lastChild19.addAttribute("helmet*", "Studded Helm");
            lastChild19.addAttribute("armour*", "Studded Armour");
            lastChild19.addAttribute("spldrs*", "Studded Spaulders");
            lastChild19.addAttribute("vmbrcs*", "Studded Vambraces");
            lastChild19.addAttribute("gloves*", "Studded Gloves");
            lastChild19.addAttribute("boots*", "Studded Boots");
            lastChild19.addAttribute("amulet", "2D6,11");
            lastChild19.addAttribute("ring_2", "2D6,10");
            lastChild19.addAttribute("arrows", "D6,6");
            lastChild19.addAttribute("potion", "D6,6");
            lastChild19.addAttribute("coins", "2D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild20 = tree.getRoot().getLastChild();
            // Sorcerer has no female attribute and its colour is Red. Spells come from ILLUSION,
            // HOSTILE and MONSTER. It has full Draconic gear under "*" and wand "2D6,10".
            lastChild20.addAttribute("name", "Sorcerer");
            lastChild20.addAttribute("type", "Caster,Ranged,Sentry,Medium,Humanoid,Hostile,FaceCover,Cloaked,Red");
            lastChild20.addAttribute("killexp", "10");
            lastChild20.addAttribute("lightrd", "2");
            lastChild20.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild20.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild20.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild20.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild20.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild20.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild20.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild20.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild20.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild20.addAttribute("talent1", Talents.getName(RANGED));
            lastChild20.addAttribute("talent2", Talents.getName(2097152L));
            lastChild20.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild20.addAttribute("spell1", Spells.getName(HOSTILE));
            lastChild20.addAttribute("spell2", Spells.getName(MONSTER));
            lastChild20.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild20.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild20.addAttribute("pri_mh*", "Staff");
            lastChild20.addAttribute("helmet*", "Draconic Cowl");
            lastChild20.addAttribute("armour*", "Draconic Robe");
            lastChild20.addAttribute("spldrs*", "Draconic Spaulders");
            lastChild20.addAttribute("vmbrcs*", "Draconic Vambraces");
            lastChild20.addAttribute("gloves*", "Draconic Gloves");
            lastChild20.addAttribute("boots*", "Draconic Boots");
            lastChild20.addAttribute("amulet", "2D6,11");
            lastChild20.addAttribute("ring_2", "2D6,10");
            lastChild20.addAttribute("scroll", "D6,5");
            lastChild20.addAttribute("potion", "D6,5");
            lastChild20.addAttribute("wand", "2D6,10");
            lastChild20.addAttribute("coins", "2D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild21 = tree.getRoot().getLastChild();
            // Sorceress matches Sorcerer exactly except for its name and the leading Female in its
            // type string.
            lastChild21.addAttribute("name", "Sorceress");
            lastChild21.addAttribute("type", "Female,Caster,Ranged,Sentry,Medium,Humanoid,Hostile,FaceCover,Cloaked,Red");
            lastChild21.addAttribute("killexp", "10");
            lastChild21.addAttribute("lightrd", "2");
            lastChild21.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild21.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild21.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild21.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild21.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild21.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild21.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild21.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild21.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild21.addAttribute("talent1", Talents.getName(RANGED));
            lastChild21.addAttribute("talent2", Talents.getName(2097152L));
            lastChild21.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild21.addAttribute("spell1", Spells.getName(HOSTILE));
            lastChild21.addAttribute("spell2", Spells.getName(MONSTER));
            lastChild21.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild21.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild21.addAttribute("pri_mh*", "Staff");
            lastChild21.addAttribute("helmet*", "Draconic Cowl");
            lastChild21.addAttribute("armour*", "Draconic Robe");
            lastChild21.addAttribute("spldrs*", "Draconic Spaulders");
            lastChild21.addAttribute("vmbrcs*", "Draconic Vambraces");
            lastChild21.addAttribute("gloves*", "Draconic Gloves");
            lastChild21.addAttribute("boots*", "Draconic Boots");
            lastChild21.addAttribute("amulet", "2D6,11");
            lastChild21.addAttribute("ring_2", "2D6,10");
            lastChild21.addAttribute("scroll", "D6,5");
            lastChild21.addAttribute("potion", "D6,5");
            lastChild21.addAttribute("wand", "2D6,10");
            lastChild21.addAttribute("coins", "2D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild22 = tree.getRoot().getLastChild();
            // Knight is the only early class with Fast in its type. It has killexp 15, six talents
            // (talent0 to talent5), three effects including id 9, a Hammer and Shield, full Plate,
            // and coins 5D6. Its exact name also triggers the Knight enchant rolls in the
            // constructor.
            lastChild22.addAttribute("name", "Knight");
            lastChild22.addAttribute("type", "Melee,Medium,Fast,Humanoid,Hostile,FaceCover,LeftCloak,Cloaked,Blue");
            lastChild22.addAttribute("female", "1,2");
            lastChild22.addAttribute("killexp", "15");
            lastChild22.addAttribute("lightrd", "2");
            lastChild22.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild22.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild22.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild22.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild22.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild22.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild22.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild22.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild22.addAttribute("talent0", Talents.getName(CHATTY));
            lastChild22.addAttribute("talent1", Talents.getName(HUMANOID));
            lastChild22.addAttribute("talent2", Talents.getName(64L));
            lastChild22.addAttribute("talent3", Talents.getName(128L));
            lastChild22.addAttribute("talent4", Talents.getName(BEAST));
            lastChild22.addAttribute("talent5", Talents.getName(MISS_TURN));
            lastChild22.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild22.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild22.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild22.addAttribute("pri_mh*", "Hammer");
            lastChild22.addAttribute("pri_oh*", "Shield");
            lastChild22.addAttribute("helmet*", "Plate Helm");
            lastChild22.addAttribute("armour*", "Plate Armour");
            lastChild22.addAttribute("spldrs*", "Plate Spaulders");
            lastChild22.addAttribute("vmbrcs*", "Plate Vambraces");
            lastChild22.addAttribute("gloves*", "Plate Gauntlets");
            lastChild22.addAttribute("boots*", "Plate Sabatons");
            lastChild22.addAttribute("amulet", "2D6,10");
            lastChild22.addAttribute("ring_2", "2D6,8");
            lastChild22.addAttribute("potion", "D6,4");
            lastChild22.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild23 = tree.getRoot().getLastChild();
            // Archmage writes level17 and level20 inline. "7,8,10,9" equals CASTER_ABILITIES[6],
            // while level20 "7,8,11,9" puts the last point in the third column instead of the
            // fourth. It has six spells, Arcane gear and wand "2D6,2". Its exact name triggers the
            // constructor's enchant rolls.
            lastChild23.addAttribute("name", "Archmage");
            lastChild23.addAttribute("type", "Caster,Ranged,Medium,Humanoid,Hostile,FaceCover,Cloaked,Red");
            lastChild23.addAttribute("killexp", "15");
            lastChild23.addAttribute("lightrd", "2");
            lastChild23.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild23.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild23.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild23.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild23.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild23.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild23.addAttribute("level17", "7,8,10,9,0,0,0,0,0,0");
            lastChild23.addAttribute("level20", "7,8,11,9,0,0,0,0,0,0");
            lastChild23.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild23.addAttribute("talent1", Talents.getName(RANGED));
            lastChild23.addAttribute("talent2", Talents.getName(MISS_TURN));
            lastChild23.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild23.addAttribute("spell1", Spells.getName(HOSTILE));
            lastChild23.addAttribute("spell2", Spells.getName(MONSTER));
            lastChild23.addAttribute("spell3", Spells.getName(CLOAKED));
            lastChild23.addAttribute("spell4", Spells.getName(FACE_COVER));
            lastChild23.addAttribute("spell5", Spells.getName(CAN_PARRY));
            lastChild23.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild23.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild23.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild23.addAttribute("pri_mh*", "Staff");
            lastChild23.addAttribute("helmet*", "Arcane Cowl");
            lastChild23.addAttribute("armour*", "Arcane Robe");
            lastChild23.addAttribute("spldrs*", "Arcane Spaulders");
            lastChild23.addAttribute("vmbrcs*", "Arcane Vambraces");
            lastChild23.addAttribute("gloves*", "Arcane Gloves");
            lastChild23.addAttribute("boots*", "Arcane Boots");
            lastChild23.addAttribute("amulet", "2D6,10");
            lastChild23.addAttribute("ring_2", "2D6,8");
            lastChild23.addAttribute("scroll", "D6,4");
            lastChild23.addAttribute("potion", "D6,4");
            lastChild23.addAttribute("wand", "2D6,2");
            lastChild23.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild24 = tree.getRoot().getLastChild();
            // Prince Altren opens the named bosses: alias equals name, the type ends with
            // QuestBoss, and killexp is 20. Levels 14 to 20 are inline, and the level17 and
            // level20 rows end in six 1s instead of 0s. Its main weapon is Altren's Kiss with a
            // Sword as second weapon, and amulet is "D6,1". The constructor adds more gear by
            // name.
            lastChild24.addAttribute("name", "Prince Altren");
            lastChild24.addAttribute("alias", "Prince Altren");
            lastChild24.addAttribute("type", "Ranged,Medium,Fast,Humanoid,Hostile,FaceCover,Cloaked,Purple,QuestBoss");
            lastChild24.addAttribute("killexp", "20");
            lastChild24.addAttribute("lightrd", "2");
            lastChild24.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild24.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild24.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild24.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild24.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild24.addAttribute("level14", "7,9,10,7,0,0,0,0,0,0");
            lastChild24.addAttribute("level17", "7,10,10,7,1,1,1,1,1,1");
            lastChild24.addAttribute("level20", "7,10,11,7,1,1,1,1,1,1");
            lastChild24.addAttribute("talent0", Talents.getName(HIDDEN));
            lastChild24.addAttribute("talent1", Talents.getName(8L));
            lastChild24.addAttribute("talent2", Talents.getName(1L));
            lastChild24.addAttribute("talent3", Talents.getName(4L));
            lastChild24.addAttribute("talent4", Talents.getName(2097152L));
            lastChild24.addAttribute("talent5", Talents.getName(MISS_TURN));
            lastChild24.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild24.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild24.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild24.addAttribute("pri_mh*", "Altren's Kiss");
            lastChild24.addAttribute("sec_mh*", "Sword");
            lastChild24.addAttribute("helmet*", "Plate Helm");
            lastChild24.addAttribute("armour*", "Plate Armour");
            lastChild24.addAttribute("spldrs*", "Plate Spaulders");
            lastChild24.addAttribute("vmbrcs*", "Plate Vambraces");
            lastChild24.addAttribute("gloves*", "Plate Gauntlets");
            lastChild24.addAttribute("boots*", "Plate Sabatons");
            lastChild24.addAttribute("amulet", "D6,1");
            lastChild24.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild25 = tree.getRoot().getLastChild();
            // Master Gifin-Gif is typed Melee but reads RANGED rows, the same as Assassin, whose
            // talents it extends with 2097152L and MISS_TURN. Gifin's Claw is listed for both
            // hands, and bombs uses the one additive expression, "D3+1". The constructor adds
            // poison and Death Stars.
            lastChild25.addAttribute("name", "Master Gifin-Gif");
            lastChild25.addAttribute("alias", "Master Gifin-Gif");
            lastChild25.addAttribute("type", "Melee,Medium,Fast,Humanoid,Hostile,FaceCover,LeftCloak,Black,QuestBoss");
            lastChild25.addAttribute("killexp", "20");
            lastChild25.addAttribute("lightrd", "2");
            lastChild25.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild25.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild25.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild25.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild25.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild25.addAttribute("level14", "7,9,10,7,0,0,0,0,0,0");
            lastChild25.addAttribute("level17", "7,10,10,7,1,1,1,1,1,1");
            lastChild25.addAttribute("level20", "7,10,11,7,1,1,1,1,1,1");
            lastChild25.addAttribute("talent0", Talents.getName(CHATTY));
            lastChild25.addAttribute("talent1", Talents.getName(MONSTER));
            lastChild25.addAttribute("talent2", Talents.getName(32L));
            lastChild25.addAttribute("talent3", Talents.getName(16L));
            lastChild25.addAttribute("talent4", Talents.getName(2097152L));
            lastChild25.addAttribute("talent5", Talents.getName(MISS_TURN));
            lastChild25.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild25.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild25.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild25.addAttribute("pri_mh*", "Gifin's Claw");
            lastChild25.addAttribute("pri_oh*", "Gifin's Claw");
            lastChild25.addAttribute("helmet*", "Studded Helm");
            lastChild25.addAttribute("armour*", "Studded Armour");
            lastChild25.addAttribute("spldrs*", "Studded Spaulders");
            lastChild25.addAttribute("vmbrcs*", "Studded Vambraces");
            lastChild25.addAttribute("gloves*", "Studded Gloves");
            lastChild25.addAttribute("boots*", "Studded Boots");
            lastChild25.addAttribute("amulet", "D6,1");
            lastChild25.addAttribute("ring_1", "D6,1");
            lastChild25.addAttribute("coins", "5D6");
            lastChild25.addAttribute("bombs", "D3+1");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild26 = tree.getRoot().getLastChild();
            // Blackhand has no alias and no QuestBoss tag, killexp 12, and a female attribute.
            // Unlike the bosses, its inline level17 and level20 rows end in 0s. Talons in both
            // hands are what the constructor's Weapon casts depend on. It has coins 4D6 and bombs
            // D3.
            lastChild26.addAttribute("name", "Blackhand");
            lastChild26.addAttribute("type", "Melee,Medium,Humanoid,Hostile,FaceCover,LeftCloak,Black");
            lastChild26.addAttribute("female", "1,2");
            lastChild26.addAttribute("killexp", "12");
            lastChild26.addAttribute("lightrd", "2");
            lastChild26.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild26.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild26.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild26.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild26.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild26.addAttribute("level14", "7,9,10,7,0,0,0,0,0,0");
            lastChild26.addAttribute("level17", "7,10,10,7,0,0,0,0,0,0");
            lastChild26.addAttribute("level20", "7,10,11,7,0,0,0,0,0,0");
            lastChild26.addAttribute("talent1", Talents.getName(CHATTY));
            lastChild26.addAttribute("talent2", Talents.getName(MONSTER));
            lastChild26.addAttribute("talent3", Talents.getName(32L));
            lastChild26.addAttribute("talent4", Talents.getName(16L));
            lastChild26.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",2");
            lastChild26.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",2");
            lastChild26.addAttribute("pri_mh*", "Talon");
            lastChild26.addAttribute("pri_oh*", "Talon");
            lastChild26.addAttribute("helmet*", "Studded Helm");
            lastChild26.addAttribute("armour*", "Studded Armour");
            lastChild26.addAttribute("spldrs*", "Studded Spaulders");
            lastChild26.addAttribute("vmbrcs*", "Studded Vambraces");
            lastChild26.addAttribute("gloves*", "Studded Gloves");
            lastChild26.addAttribute("boots*", "Studded Boots");
            lastChild26.addAttribute("amulet", "2D6,11");
            lastChild26.addAttribute("ring_1", "2D6,11");
            lastChild26.addAttribute("ring_2", "2D6,11");
            lastChild26.addAttribute("foods", "D6,6");
            lastChild26.addAttribute("coins", "4D6");
            lastChild26.addAttribute("jaldalin", "2D6,11");
            lastChild26.addAttribute("bombs", "D3");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild27 = tree.getRoot().getLastChild();
            // Beartamer Gareth uses MELEE rows up to level11 and inline rows after that, ending at
            // 10,7,11,7 with trailing 1s. Talents come from 64L, 128L, BEAST, MISS_TURN and
            // 2097152L. Gareth's Axe is its only weapon, with Chain armour.
            lastChild27.addAttribute("name", "Beartamer Gareth");
            lastChild27.addAttribute("alias", "Beartamer Gareth");
            lastChild27.addAttribute("type", "Melee,Medium,Fast,Humanoid,Hostile,Cloaked,QuestBoss");
            lastChild27.addAttribute("killexp", "20");
            lastChild27.addAttribute("lightrd", "2");
            lastChild27.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild27.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild27.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild27.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild27.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild27.addAttribute("level14", "9,7,10,7,0,0,0,0,0,0");
            lastChild27.addAttribute("level17", "10,7,10,7,1,1,1,1,1,1");
            lastChild27.addAttribute("level20", "10,7,11,7,1,1,1,1,1,1");
            lastChild27.addAttribute("talent0", Talents.getName(64L));
            lastChild27.addAttribute("talent1", Talents.getName(128L));
            lastChild27.addAttribute("talent2", Talents.getName(BEAST));
            lastChild27.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild27.addAttribute("talent4", Talents.getName(2097152L));
            lastChild27.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",2");
            lastChild27.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",2");
            lastChild27.addAttribute("pri_mh*", "Gareth's Axe");
            lastChild27.addAttribute("helmet*", "Chain Helm");
            lastChild27.addAttribute("armour*", "Chain Armour");
            lastChild27.addAttribute("spldrs*", "Chain Spaulders");
            lastChild27.addAttribute("vmbrcs*", "Chain Vambraces");
            lastChild27.addAttribute("gloves*", "Chain Gloves");
            lastChild27.addAttribute("boots*", "Chain Boots");
            lastChild27.addAttribute("amulet", "D6,1");
            lastChild27.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild28 = tree.getRoot().getLastChild();
            // Ice Queen Altara is a Female caster boss with talent0, talent1 and talent3 but no
            // talent2 key. Spells come from HOSTILE, RANGED and CAN_PARRY. The Staff of the Ice
            // Queen and Draconic gear go with ring_1 "D6,1". Her colour, White, matches the shirt
            // the constructor forces.
            lastChild28.addAttribute("name", "Ice Queen Altara");
            lastChild28.addAttribute("alias", "Ice Queen Altara");
            lastChild28.addAttribute("type", "Female,Caster,Ranged,Medium,Fast,Humanoid,Hostile,Cloaked,White,QuestBoss");
            lastChild28.addAttribute("killexp", "20");
            lastChild28.addAttribute("lightrd", "2");
            lastChild28.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild28.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild28.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild28.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild28.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild28.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild28.addAttribute("level17", "7,8,10,9,1,1,1,1,1,1");
            lastChild28.addAttribute("level20", "7,8,11,9,1,1,1,1,1,1");
            lastChild28.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild28.addAttribute("talent1", Talents.getName(RANGED));
            lastChild28.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild28.addAttribute("spell0", Spells.getName(HOSTILE));
            lastChild28.addAttribute("spell1", Spells.getName(RANGED));
            lastChild28.addAttribute("spell2", Spells.getName(CAN_PARRY));
            lastChild28.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild28.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild28.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild28.addAttribute("pri_mh*", "Staff of the Ice Queen");
            lastChild28.addAttribute("helmet*", "Draconic Cowl");
            lastChild28.addAttribute("armour*", "Draconic Robe");
            lastChild28.addAttribute("spldrs*", "Draconic Spaulders");
            lastChild28.addAttribute("vmbrcs*", "Draconic Vambraces");
            lastChild28.addAttribute("gloves*", "Draconic Gloves");
            lastChild28.addAttribute("boots*", "Draconic Boots");
            lastChild28.addAttribute("ring_1", "D6,1");
            lastChild28.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild29 = tree.getRoot().getLastChild();
            // Archmage Gyffendal has four effects. effect0 is built with the literal "300" instead
            // of 6000, and all four end in 5. Talents include CASTER and spells come from six ids.
            // The Staff of the Archmage and Arcane gear complete him. He does not match the plain
            // "Archmage" test in the constructor.
            lastChild29.addAttribute("name", "Archmage Gyffendal");
            lastChild29.addAttribute("alias", "Archmage Gyffendal");
            lastChild29.addAttribute("type", "Caster,Ranged,Medium,Fast,Humanoid,Hostile,Cloaked,Blue,QuestBoss");
            lastChild29.addAttribute("killexp", "20");
            lastChild29.addAttribute("lightrd", "2");
            lastChild29.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild29.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild29.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild29.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild29.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild29.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild29.addAttribute("level17", "7,8,10,9,1,1,1,1,1,1");
            lastChild29.addAttribute("level20", "7,8,11,9,1,1,1,1,1,1");
            lastChild29.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild29.addAttribute("talent1", Talents.getName(RANGED));
            lastChild29.addAttribute("talent2", Talents.getName(CASTER));
            lastChild29.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild29.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild29.addAttribute("spell1", Spells.getName(MONSTER));
            lastChild29.addAttribute("spell2", Spells.getName(HOSTILE));
            lastChild29.addAttribute("spell3", Spells.getName(RANGED));
            lastChild29.addAttribute("spell4", Spells.getName(BEAST));
            lastChild29.addAttribute("spell5", Spells.getName(CAN_PARRY));
            lastChild29.addAttribute("effect0", Effects.getName(4) + ",300,5");
            lastChild29.addAttribute("effect1", Effects.getName(1) + "," + 6000.ToString() + ",5");
            lastChild29.addAttribute("effect2", Effects.getName(2) + "," + 6000.ToString() + ",5");
            lastChild29.addAttribute("effect3", Effects.getName(9) + "," + 6000.ToString() + ",5");
            lastChild29.addAttribute("pri_mh*", "Staff of the Archmage");
            lastChild29.addAttribute("helmet*", "Arcane Cowl");
            lastChild29.addAttribute("armour*", "Arcane Robe");
            lastChild29.addAttribute("spldrs*", "Arcane Spaulders");
            lastChild29.addAttribute("vmbrcs*", "Arcane Vambraces");
            lastChild29.addAttribute("gloves*", "Arcane Gloves");
            lastChild29.addAttribute("boots*", "Arcane Boots");
            lastChild29.addAttribute("ring_1", "D6,1");
            lastChild29.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild30 = tree.getRoot().getLastChild();
            // Ryan the Trickster's spells come from 2097152L, CLOAKED, FACE_COVER, RANGED,
            // CAN_PARRY and BEAST. His effects use ids 9 and 12, and he wears Bestial gear with
            // the Staff of the Trickster. Like the Ice Queen entry, it skips the talent2 key.
            lastChild30.addAttribute("name", "Ryan the Trickster");
            lastChild30.addAttribute("alias", "Ryan the Trickster");
            lastChild30.addAttribute("type", "Caster,Ranged,Fast,Medium,Humanoid,Hostile,Cloaked,Green,QuestBoss");
            lastChild30.addAttribute("killexp", "20");
            lastChild30.addAttribute("lightrd", "2");
            lastChild30.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild30.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild30.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild30.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild30.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild30.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild30.addAttribute("level17", "7,8,10,9,1,1,1,1,1,1");
            lastChild30.addAttribute("level20", "7,8,11,9,1,1,1,1,1,1");
            lastChild30.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild30.addAttribute("talent1", Talents.getName(RANGED));
            lastChild30.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild30.addAttribute("spell0", Spells.getName(2097152L));
            lastChild30.addAttribute("spell1", Spells.getName(CLOAKED));
            lastChild30.addAttribute("spell2", Spells.getName(FACE_COVER));
            lastChild30.addAttribute("spell3", Spells.getName(RANGED));
            lastChild30.addAttribute("spell4", Spells.getName(CAN_PARRY));
            lastChild30.addAttribute("spell5", Spells.getName(BEAST));
            lastChild30.addAttribute("effect0", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild30.addAttribute("effect1", Effects.getName(12) + "," + 6000.ToString() + ",4");
            lastChild30.addAttribute("pri_mh*", "Staff of the Trickster");
            lastChild30.addAttribute("helmet*", "Bestial Cowl");
            lastChild30.addAttribute("armour*", "Bestial Robe");
            lastChild30.addAttribute("spldrs*", "Bestial Spaulders");
            lastChild30.addAttribute("vmbrcs*", "Bestial Vambraces");
            lastChild30.addAttribute("gloves*", "Bestial Gloves");
            lastChild30.addAttribute("boots*", "Bestial Boots");
            lastChild30.addAttribute("ring_1", "D6,1");
            lastChild30.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild31 = tree.getRoot().getLastChild();
            // Swordmaster Logar has the same inline level rows as Gareth. His talents use DAEMON
            // where Gareth's use BEAST. Logar's Blade and full Plate make up his gear, and amulet
            // is "D6,1".
            lastChild31.addAttribute("name", "Swordmaster Logar");
            lastChild31.addAttribute("alias", "Swordmaster Logar");
            lastChild31.addAttribute("type", "Melee,Medium,Fast,Humanoid,Hostile,Cloaked,Black,QuestBoss");
            lastChild31.addAttribute("killexp", "20");
            lastChild31.addAttribute("lightrd", "2");
            lastChild31.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild31.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild31.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild31.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild31.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild31.addAttribute("level14", "9,7,10,7,0,0,0,0,0,0");
            lastChild31.addAttribute("level17", "10,7,10,7,1,1,1,1,1,1");
            lastChild31.addAttribute("level20", "10,7,11,7,1,1,1,1,1,1");
            lastChild31.addAttribute("talent0", Talents.getName(64L));
            lastChild31.addAttribute("talent1", Talents.getName(128L));
            lastChild31.addAttribute("talent2", Talents.getName(DAEMON));
            lastChild31.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild31.addAttribute("talent4", Talents.getName(2097152L));
            lastChild31.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",2");
            lastChild31.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",2");
            lastChild31.addAttribute("pri_mh*", "Logar's Blade");
            lastChild31.addAttribute("helmet*", "Plate Helm");
            lastChild31.addAttribute("armour*", "Plate Armour");
            lastChild31.addAttribute("spldrs*", "Plate Spaulders");
            lastChild31.addAttribute("vmbrcs*", "Plate Vambraces");
            lastChild31.addAttribute("gloves*", "Plate Gauntlets");
            lastChild31.addAttribute("boots*", "Plate Sabatons");
            lastChild31.addAttribute("amulet", "D6,1");
            lastChild31.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild32 = tree.getRoot().getLastChild();
            // Ranger Satyr'Dae uses Prince Altren's inline level rows and talents without
            // MISS_TURN. Satyr's Sting is the main weapon and a Sword the second, with full
            // Leather armour. The constructor gives this name the one distinct pair of slot
            // enchant values.
            lastChild32.addAttribute("name", "Ranger Satyr'Dae");
            lastChild32.addAttribute("alias", "Ranger Satyr'Dae");
            lastChild32.addAttribute("type", "Ranged,Medium,Fast,Humanoid,Hostile,Cloaked,Green,QuestBoss");
            lastChild32.addAttribute("killexp", "20");
            lastChild32.addAttribute("lightrd", "2");
            lastChild32.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild32.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild32.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild32.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild32.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild32.addAttribute("level14", "7,9,10,7,0,0,0,0,0,0");
            lastChild32.addAttribute("level17", "7,10,10,7,1,1,1,1,1,1");
            lastChild32.addAttribute("level20", "7,10,11,7,1,1,1,1,1,1");
            lastChild32.addAttribute("talent0", Talents.getName(HIDDEN));
            lastChild32.addAttribute("talent1", Talents.getName(8L));
            lastChild32.addAttribute("talent2", Talents.getName(1L));
            lastChild32.addAttribute("talent3", Talents.getName(4L));
            lastChild32.addAttribute("talent4", Talents.getName(2097152L));
            lastChild32.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",2");
            lastChild32.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",2");
            lastChild32.addAttribute("pri_mh*", "Satyr's Sting");
            lastChild32.addAttribute("sec_mh*", "Sword");
            lastChild32.addAttribute("helmet*", "Leather Helm");
            lastChild32.addAttribute("armour*", "Leather Armour");
            lastChild32.addAttribute("spldrs*", "Leather Spaulders");
            lastChild32.addAttribute("vmbrcs*", "Leather Vambraces");
            lastChild32.addAttribute("gloves*", "Leather Gloves");
            lastChild32.addAttribute("boots*", "Leather Boots");
            lastChild32.addAttribute("amulet", "D6,1");
            lastChild32.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild33 = tree.getRoot().getLastChild();
            // Dawid the Paladin reuses the Paladin's inline rows but ends level17 and level20 with
            // six 1s. His type says Caster where Paladin's says Melee. He has six talents, four
            // spells and Gyffendal's "300" effect. Dawid's Hammer and Dawid's Shield go with full
            // Plate.
            lastChild33.addAttribute("name", "Dawid the Paladin");
            lastChild33.addAttribute("alias", "Dawid the Paladin");
            lastChild33.addAttribute("type", "Caster,Medium,Fast,Humanoid,Hostile,Cloaked,QuestBoss");
            lastChild33.addAttribute("killexp", "20");
            lastChild33.addAttribute("lightrd", "2");
            lastChild33.addAttribute("level1", "7,6,8,8,0,0,0,0,0,0");
            lastChild33.addAttribute("level2", "8,6,8,8,0,0,0,0,0,0");
            lastChild33.addAttribute("level5", "8,6,9,8,0,0,0,0,0,0");
            lastChild33.addAttribute("level8", "8,6,9,9,0,0,0,0,0,0");
            lastChild33.addAttribute("level11", "9,6,9,9,0,0,0,0,0,0");
            lastChild33.addAttribute("level14", "9,7,9,9,0,0,0,0,0,0");
            lastChild33.addAttribute("level17", "9,7,10,9,1,1,1,1,1,1");
            lastChild33.addAttribute("level20", "9,7,10,10,1,1,1,1,1,1");
            lastChild33.addAttribute("talent0", Talents.getName(RANGED));
            lastChild33.addAttribute("talent1", Talents.getName(64L));
            lastChild33.addAttribute("talent2", Talents.getName(128L));
            lastChild33.addAttribute("talent3", Talents.getName(HUMANOID));
            lastChild33.addAttribute("talent4", Talents.getName(CHATTY));
            lastChild33.addAttribute("talent5", Talents.getName(MISS_TURN));
            lastChild33.addAttribute("spell0", Spells.getName(DAEMON));
            lastChild33.addAttribute("spell1", Spells.getName(BEAST));
            lastChild33.addAttribute("spell2", Spells.getName(64L));
            lastChild33.addAttribute("spell3", Spells.getName(KNOWN));
            lastChild33.addAttribute("effect0", Effects.getName(4) + ",300,5");
            lastChild33.addAttribute("effect1", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild33.addAttribute("effect2", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild33.addAttribute("pri_mh*", "Dawid's Hammer");
            lastChild33.addAttribute("pri_oh*", "Dawid's Shield");
            lastChild33.addAttribute("helmet*", "Plate Helm");
            lastChild33.addAttribute("armour*", "Plate Armour");
            lastChild33.addAttribute("spldrs*", "Plate Spaulders");
            lastChild33.addAttribute("vmbrcs*", "Plate Vambraces");
            lastChild33.addAttribute("gloves*", "Plate Gauntlets");
            lastChild33.addAttribute("boots*", "Plate Sabatons");
            lastChild33.addAttribute("amulet", "D6,1");
            lastChild33.addAttribute("ring_1", "D6,1");
            lastChild33.addAttribute("coins", "5D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild34 = tree.getRoot().getLastChild();
            // Leo Noerde sets dialogue before type, has Chatty in his type, and has no weapon,
            // armour or loot attributes at all. His level rows match Gyffendal's. The constructor
            // gives him only the Ring of Sustenance and food.
            lastChild34.addAttribute("name", "Leo Noerde");
            lastChild34.addAttribute("alias", "Leo Noerde");
            lastChild34.addAttribute("dialogue", "sideQuestArtificer");
            lastChild34.addAttribute("type", "Caster,Ranged,Medium,Fast,Chatty,Humanoid,Cloaked,Purple");
            lastChild34.addAttribute("killexp", "20");
            lastChild34.addAttribute("lightrd", "2");
            lastChild34.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild34.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild34.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild34.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild34.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild34.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild34.addAttribute("level17", "7,8,10,9,1,1,1,1,1,1");
            lastChild34.addAttribute("level20", "7,8,11,9,1,1,1,1,1,1");
            lastChild34.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild34.addAttribute("talent1", Talents.getName(RANGED));
            lastChild34.addAttribute("talent2", Talents.getName(CASTER));
            lastChild34.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild34.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild34.addAttribute("spell1", Spells.getName(RANGED));
            lastChild34.addAttribute("spell2", Spells.getName(BEAST));
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild35 = tree.getRoot().getLastChild();
            // Ken'nih has an alias but only a Sword for gear and three talents. The constructor
            // sets this name to zero health and deadened, so the entry describes a creature that
            // starts out dead.
            lastChild35.addAttribute("name", "Ken'nih");
            lastChild35.addAttribute("alias", "Ken'nih");
            lastChild35.addAttribute("type", "Melee,Medium,Humanoid");
            lastChild35.addAttribute("killexp", "10");
            lastChild35.addAttribute("lightrd", "2");
            lastChild35.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild35.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild35.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild35.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild35.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild35.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild35.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild35.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild35.addAttribute("talent1", Talents.getName(MISS_TURN));
            lastChild35.addAttribute("talent2", Talents.getName(64L));
            lastChild35.addAttribute("talent3", Talents.getName(128L));
            lastChild35.addAttribute("pri_mh*", "Sword");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild36 = tree.getRoot().getLastChild();
            // Chronomancer has only name, type, killexp, light and MELEE level rows, with no
            // talents, effects, gear or loot.
            lastChild36.addAttribute("name", "Chronomancer");
            lastChild36.addAttribute("type", "Melee,Medium,Humanoid");
            lastChild36.addAttribute("killexp", "10");
            lastChild36.addAttribute("lightrd", "2");
            lastChild36.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild36.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild36.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild36.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild36.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild36.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild36.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild36.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild37 = tree.getRoot().getLastChild();
            // Worshipper is a masked, hostile Sentry caster. Its spells come from 2097152L,
            // LEFT_CLOAK and POWER_UP_1, the same constant finishTurn uses as a property key. It
            // carries Wizard Staff 0 and an Abyssal cowl and robe. It is the first entry with
            // souls "D3".
            lastChild37.addAttribute("name", "Worshipper");
            lastChild37.addAttribute("type", "Caster,Medium,Sentry,Humanoid,Hostile,FaceCover,Black");
            lastChild37.addAttribute("female", "1,2");
            lastChild37.addAttribute("killexp", "10");
            lastChild37.addAttribute("lightrd", "2");
            lastChild37.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild37.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild37.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild37.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild37.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild37.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild37.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild37.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild37.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild37.addAttribute("talent1", Talents.getName(RANGED));
            lastChild37.addAttribute("talent2", Talents.getName(MISS_TURN));
            lastChild37.addAttribute("spell0", Spells.getName(2097152L));
            lastChild37.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            lastChild37.addAttribute("spell2", Spells.getName(POWER_UP_1));
            lastChild37.addAttribute("pri_mh*", "Wizard Staff 0");
            lastChild37.addAttribute("helmet*", "Abyssal Cowl");
            lastChild37.addAttribute("armour*", "Abyssal Robe");
            lastChild37.addAttribute("amulet", "2D6,11");
            lastChild37.addAttribute("ring_2", "2D6,11");
            lastChild37.addAttribute("potion", "D6,5");
            lastChild37.addAttribute("scroll", "D6,5");
            lastChild37.addAttribute("coins", "2D6");
            lastChild37.addAttribute("souls", "D3");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild38 = tree.getRoot().getLastChild();
            // Acolyte is a masked melee Sentry with Purple in its type. It shares Cultist's
            // talents but carries a Mace, and wears only an Abyssal Robe.
            lastChild38.addAttribute("name", "Acolyte");
            lastChild38.addAttribute("type", "Melee,Medium,Sentry,Humanoid,Hostile,FaceCover,Purple");
            lastChild38.addAttribute("female", "1,2");
            lastChild38.addAttribute("killexp", "10");
            lastChild38.addAttribute("lightrd", "2");
            lastChild38.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild38.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild38.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild38.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild38.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild38.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild38.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild38.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            lastChild38.addAttribute("talent1", Talents.getName(UNDEAD));
            lastChild38.addAttribute("talent2", Talents.getName(64L));
            lastChild38.addAttribute("talent3", Talents.getName(MISS_TURN));
            lastChild38.addAttribute("pri_mh*", "Mace");
            lastChild38.addAttribute("armour*", "Abyssal Robe");
            lastChild38.addAttribute("amulet", "2D6,11");
            lastChild38.addAttribute("ring_2", "2D6,11");
            lastChild38.addAttribute("potion", "D6,5");
            lastChild38.addAttribute("scroll", "D6,5");
            lastChild38.addAttribute("coins", "2D6");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild39 = tree.getRoot().getLastChild();
            // Librarian, like Chronomancer, carries only identity, light and MELEE level rows.
            lastChild39.addAttribute("name", "Librarian");
            lastChild39.addAttribute("type", "Melee,Medium,Humanoid");
            lastChild39.addAttribute("killexp", "10");
            lastChild39.addAttribute("lightrd", "2");
            lastChild39.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            lastChild39.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            lastChild39.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            lastChild39.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            lastChild39.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            lastChild39.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            lastChild39.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            lastChild39.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild40 = tree.getRoot().getLastChild();
            // Boarstone adds its talent keys in the order 2, 0, 3, 4, 5, with no talent1. It wears
            // Dragonhide in every slot with a Crossbow and Sword, carries bombs D3, and sets
            // dialogue last.
            lastChild40.addAttribute("name", "Boarstone");
            lastChild40.addAttribute("alias", "Boarstone");
            lastChild40.addAttribute("type", "Ranged,Medium,Fast,Chatty,Humanoid,Cloaked,Green,QuestBoss");
            lastChild40.addAttribute("killexp", "20");
            lastChild40.addAttribute("lightrd", "2");
            lastChild40.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            lastChild40.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            lastChild40.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            lastChild40.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            lastChild40.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            lastChild40.addAttribute("level14", "7,9,10,7,0,0,0,0,0,0");
            lastChild40.addAttribute("level17", "7,10,10,7,1,1,1,1,1,1");
            lastChild40.addAttribute("level20", "7,10,11,7,1,1,1,1,1,1");
            lastChild40.addAttribute("talent2", Talents.getName(RIGHT_CLOAK));
            lastChild40.addAttribute("talent0", Talents.getName(HIDDEN));
            lastChild40.addAttribute("talent3", Talents.getName(MONSTER));
            lastChild40.addAttribute("talent4", Talents.getName(2097152L));
            lastChild40.addAttribute("talent5", Talents.getName(MISS_TURN));
            lastChild40.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild40.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild40.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild40.addAttribute("pri_mh*", "Crossbow");
            lastChild40.addAttribute("sec_mh*", "Sword");
            lastChild40.addAttribute("helmet*", "Dragonhide Helm");
            lastChild40.addAttribute("armour*", "Dragonhide Armour");
            lastChild40.addAttribute("spldrs*", "Dragonhide Spaulders");
            lastChild40.addAttribute("vmbrcs*", "Dragonhide Vambraces");
            lastChild40.addAttribute("gloves*", "Dragonhide Gloves");
            lastChild40.addAttribute("boots*", "Dragonhide Boots");
            lastChild40.addAttribute("coins", "2D6");
            lastChild40.addAttribute("jaldalin", "2D6,12");
            lastChild40.addAttribute("bombs", "D3");
            lastChild40.addAttribute("dialogue", "sideQuestMarksman");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild41 = tree.getRoot().getLastChild();
            // Outcast is a Fast, Chatty Sentry caster tagged QuestBoss. Its spells come from
            // 2097152L, LEFT_CLOAK and SUMMONED, and it carries Wizard Staff 5, Abyssal gear and
            // souls D3.
            lastChild41.addAttribute("name", "Outcast");
            lastChild41.addAttribute("type", "Caster,Medium,Fast,Chatty,Sentry,Humanoid,QuestBoss");
            lastChild41.addAttribute("female", "1,2");
            lastChild41.addAttribute("killexp", "10");
            lastChild41.addAttribute("lightrd", "2");
            lastChild41.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild41.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild41.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild41.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild41.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild41.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild41.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild41.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild41.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild41.addAttribute("talent1", Talents.getName(RANGED));
            lastChild41.addAttribute("talent2", Talents.getName(MISS_TURN));
            lastChild41.addAttribute("spell0", Spells.getName(2097152L));
            lastChild41.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            lastChild41.addAttribute("spell2", Spells.getName(SUMMONED));
            lastChild41.addAttribute("pri_mh*", "Wizard Staff 5");
            lastChild41.addAttribute("helmet*", "Abyssal Cowl");
            lastChild41.addAttribute("armour*", "Abyssal Robe");
            lastChild41.addAttribute("amulet", "2D6,11");
            lastChild41.addAttribute("ring_2", "2D6,11");
            lastChild41.addAttribute("potion", "D6,5");
            lastChild41.addAttribute("scroll", "D6,5");
            lastChild41.addAttribute("coins", "2D6");
            lastChild41.addAttribute("souls", "D3");
            lastChild41.addAttribute("dialogue", "sideQuestOutcast");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild42 = tree.getRoot().getLastChild();
            // Shaydana shares Outcast's staff and Abyssal gear but uses RIGHT_CLOAK for spell2 and
            // has killexp 20. Her turn-time teleport is keyed on isInstanceOf("shaydana").
            lastChild42.addAttribute("name", "Shaydana");
            lastChild42.addAttribute("alias", "Shaydana");
            lastChild42.addAttribute("type", "Caster,Medium,Fast,Chatty,Humanoid,QuestBoss");
            lastChild42.addAttribute("female", "1,2,3,4,5,6");
            lastChild42.addAttribute("killexp", "20");
            lastChild42.addAttribute("lightrd", "2");
            lastChild42.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild42.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild42.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild42.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild42.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild42.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild42.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild42.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild42.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild42.addAttribute("talent1", Talents.getName(RANGED));
            lastChild42.addAttribute("talent2", Talents.getName(MISS_TURN));
            lastChild42.addAttribute("spell0", Spells.getName(2097152L));
            lastChild42.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            lastChild42.addAttribute("spell2", Spells.getName(RIGHT_CLOAK));
            lastChild42.addAttribute("pri_mh*", "Wizard Staff 5");
            lastChild42.addAttribute("helmet*", "Abyssal Cowl");
            lastChild42.addAttribute("armour*", "Abyssal Robe");
            lastChild42.addAttribute("amulet", "2D6,11");
            lastChild42.addAttribute("ring_2", "2D6,11");
            lastChild42.addAttribute("potion", "D6,5");
            lastChild42.addAttribute("scroll", "D6,5");
            lastChild42.addAttribute("coins", "2D6");
            lastChild42.addAttribute("souls", "D3");
            lastChild42.addAttribute("dialogue", "sideQuestShaydana");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild43 = tree.getRoot().getLastChild();
            // Dreamweaver is a Sentry caster with an Arcane Staff and gear and three level-4
            // effects. Its finishTurn branch, keyed on "dreamweaver", summons up to three Papalobs
            // once an enemy appears.
            lastChild43.addAttribute("name", "Dreamweaver");
            lastChild43.addAttribute("alias", "Dreamweaver");
            lastChild43.addAttribute("type", "Caster,Medium,Fast,Chatty,Sentry,Humanoid,QuestBoss");
            lastChild43.addAttribute("female", "1,2,3,4,5,6");
            lastChild43.addAttribute("killexp", "10");
            lastChild43.addAttribute("lightrd", "2");
            lastChild43.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild43.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild43.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild43.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild43.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild43.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild43.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild43.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild43.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild43.addAttribute("talent1", Talents.getName(RANGED));
            lastChild43.addAttribute("talent2", Talents.getName(MISS_TURN));
            lastChild43.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild43.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            lastChild43.addAttribute("spell2", Spells.getName(BEAST));
            lastChild43.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild43.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild43.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild43.addAttribute("pri_mh*", "Arcane Staff");
            lastChild43.addAttribute("helmet*", "Arcane Cowl");
            lastChild43.addAttribute("armour*", "Arcane Robe");
            lastChild43.addAttribute("amulet", "2D6,11");
            lastChild43.addAttribute("ring_2", "2D6,11");
            lastChild43.addAttribute("potion", "D6,5");
            lastChild43.addAttribute("scroll", "D6,5");
            lastChild43.addAttribute("coins", "2D6");
            lastChild43.addAttribute("souls", "D3");
            lastChild43.addAttribute("dialogue", "sideQuestDreamweaver");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild44 = tree.getRoot().getLastChild();
            // Caretaker has the same talents, spells and effects as Dreamweaver but uses Celestial
            // staff and gear, and it lacks Fast in its type.
            lastChild44.addAttribute("name", "Caretaker");
            lastChild44.addAttribute("alias", "Caretaker");
            lastChild44.addAttribute("type", "Caster,Medium,Chatty,Sentry,Humanoid,QuestBoss");
            lastChild44.addAttribute("female", "1,2,3,4,5,6");
            lastChild44.addAttribute("killexp", "10");
            lastChild44.addAttribute("lightrd", "2");
            lastChild44.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            lastChild44.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            lastChild44.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            lastChild44.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            lastChild44.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            lastChild44.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            lastChild44.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            lastChild44.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            lastChild44.addAttribute("talent0", Talents.getName(UNDEAD));
            lastChild44.addAttribute("talent1", Talents.getName(RANGED));
            lastChild44.addAttribute("talent2", Talents.getName(MISS_TURN));
            lastChild44.addAttribute("spell0", Spells.getName(ILLUSION));
            lastChild44.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            lastChild44.addAttribute("spell2", Spells.getName(BEAST));
            lastChild44.addAttribute("effect0", Effects.getName(1) + "," + 6000.ToString() + ",4");
            lastChild44.addAttribute("effect1", Effects.getName(2) + "," + 6000.ToString() + ",4");
            lastChild44.addAttribute("effect2", Effects.getName(9) + "," + 6000.ToString() + ",4");
            lastChild44.addAttribute("pri_mh*", "Celestial Staff");
            lastChild44.addAttribute("helmet*", "Celestial Cowl");
            lastChild44.addAttribute("armour*", "Celestial Robe");
            lastChild44.addAttribute("amulet", "2D6,11");
            lastChild44.addAttribute("ring_2", "2D6,11");
            lastChild44.addAttribute("potion", "D6,5");
            lastChild44.addAttribute("scroll", "D6,5");
            lastChild44.addAttribute("coins", "2D6");
            lastChild44.addAttribute("souls", "D3");
            lastChild44.addAttribute("dialogue", "sideQuestCaretaker");
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode lastChild45 = tree.getRoot().getLastChild();
            // Mike stands apart from every other entry: killexp 100, a move sound and a texture
            // override, Unequal in the type (which getHealthMultiplier turns into 1000) and no
            // Humanoid tag. Its inline rows fill the six trailing columns with 3, 5 or 8. Its only
            // weapon name comes from Weapon.DIVINE_FIST.
            lastChild45.addAttribute("name", "Mike");
            lastChild45.addAttribute("alias", "Mike");
            lastChild45.addAttribute("dialogue", "sideQuestMike");
            lastChild45.addAttribute("type", "Melee,Medium,Chatty,Hostile,Unequal,QuestBoss");
            lastChild45.addAttribute("killexp", "100");
            // 93.ToString() produces the digits "93", written the same way as the literal "58" in
            // the texture attribute below.
            lastChild45.addAttribute("movesnd", 93.ToString());
            lastChild45.addAttribute("texture", "58");
            lastChild45.addAttribute("lightrd", "2");
            lastChild45.addAttribute("level1", "8,8,10,8,3,3,3,3,3,3");
            lastChild45.addAttribute("level2", "9,8,10,8,3,3,3,3,3,3");
            lastChild45.addAttribute("level5", "10,8,10,8,5,5,5,5,5,5");
            lastChild45.addAttribute("level8", "10,8,11,8,5,5,5,5,5,5");
            lastChild45.addAttribute("level11", "11,8,11,8,5,5,5,5,5,5");
            lastChild45.addAttribute("level14", "11,8,12,8,8,8,8,8,8,8");
            lastChild45.addAttribute("level17", "12,8,12,8,8,8,8,8,8,8");
            lastChild45.addAttribute("level20", "12,9,12,8,8,8,8,8,8,8");
            lastChild45.addAttribute("talent0", Talents.getName(128L));
            lastChild45.addAttribute("pri_mh*", Weapon.DIVINE_FIST.getName());
            // The caller receives a new tree on each call, so changes to the returned tree do not
            // affect later calls.
            return tree;
        }
    }
}
