/*
 * Defines thirty enchant flags as single bits of a long, a table of display text indexed by bit
 * position, and static rules that read, pick, add and remove those flags on items. initStaticData
 * must run first, because every lookup, loop bound and getEntries reads DATA.Length. Item enchants
 * are plain long masks. The name and description getters map one flag to its table row, and the
 * prefix and suffix getters pick the lowest or highest set flag. applyRandomEnchant,
 * getEnchantChoices and handleRuneUseOnItem compute new masks and write them back through
 * Enchantable.setEnchant, while player-facing paths also log messages, mark enchants known on
 * Singletons.player and raise a creature event.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using UnityEngine;

namespace Rogue.Logic.Knowledge
{
    /// <summary>
    /// Besides the static rules, an instance is a BitStorage over the same flags. Its constructors
    /// only forward to the base class, and getEntries reports the table size so the base knows how
    /// many bit positions are in use.
    /// </summary>
    public class Enchants : BitStorage
    {
        /// <summary>
        /// Number of rows in the enchant table. It stays 0 until initStaticData runs and is then
        /// set to the row count, which is 30 for the table built there.
        /// </summary>
        public static int ENTRIES;

        // Runic Enchants
        public const long MARK_OF_AGILITY    = 0x1L;
        /// <summary>
        /// These flags are 1L shifted left by positions 0 through 29, in the same order as the rows
        /// built in initStaticData. That shared order is what lets a flag's bit position index
        /// DATA.
        /// </summary>
        public const long MARK_OF_CHARISMA   = 0x2L;
        public const long MARK_OF_STAMINA    = 0x4L;
        public const long MARK_OF_STRENGTH   = 0x8L;
        public const long SEAL_OF_BLINDING   = 0x10L;
        public const long SEAL_OF_CHARMING   = 0x20L;
        public const long SEAL_OF_CONFUSION  = 0x40L;
        public const long SEAL_OF_DEAFENING  = 0x80L;
        public const long SEAL_OF_DRAINING   = 0x100L;
        public const long SEAL_OF_KNOCKING   = 0x200L;
        public const long SEAL_OF_LEECHING   = 0x400L;
        public const long SEAL_OF_MORPHING   = 0x800L;
        public const long SEAL_OF_PARALYSIS  = 0x1000L;
        public const long SEAL_OF_SILENCING  = 0x2000L;
        public const long SEAL_OF_SLEEPING   = 0x4000L;
        public const long SEAL_OF_SLOWING    = 0x8000L;
        public const long SIGIL_OF_CURSE     = 0x10000L;
        public const long SIGIL_OF_DISEASE   = 0x20000L;
        public const long SIGIL_OF_POISON    = 0x40000L;
        public const long SIGN_OF_FIRE       = 0x80000L;
        public const long SIGN_OF_FROST      = 0x100000L;
        public const long SIGN_OF_SHOCK      = 0x200000L;
        public const long SYMBOL_OF_DEATH    = 0x400000L;
        public const long SYMBOL_OF_FEAR     = 0x800000L;
        public const long SYMBOL_OF_LIFE     = 0x1000000L;
        public const long SYMBOL_OF_LIGHT    = 0x2000000L;
        public const long SYMBOL_OF_LUCK     = 0x4000000L;
        public const long SYMBOL_OF_MIGHT    = 0x8000000L;
        public const long SYMBOL_OF_POWER    = 0x10000000L;
        public const long SYMBOL_OF_VIGOR    = 0x20000000L;

        /// <summary>
        /// All thirty flag bits, positions 0 through 29, set together.
        /// </summary>
        public const long ENCHANT_MASK       = 0x3FFFFFFFL;

        /// <summary>
        /// Flags a thrown, non-melee weapon may not receive: the four Marks plus Symbol of Life,
        /// Light, Luck, Power and Vigor. applyRandomEnchant ORs this into the current mask only
        /// while drawing a new flag, so these bits count as taken for the draw, and it strips them
        /// again before the mask is stored.
        /// </summary>
        public const long THROWN_MASK        = 0x3700000FL;
        /// <summary>
        /// The four Mark flags. applyRandomEnchant shields these bits from random removal on a
        /// blessed ring that carries Seal of Slowing.
        /// </summary>
        public const long RING_OF_EBBIN      = MARK_OF_AGILITY | MARK_OF_CHARISMA | MARK_OF_STAMINA | MARK_OF_STRENGTH;
        /// <summary>
        /// Damage-dealing flags. Every resistance flag is also in this group, together with Seal of
        /// Draining, Knocking and Leeching.
        /// </summary>
        public const long DAMAGE_MASK        = SEAL_OF_DRAINING | SEAL_OF_KNOCKING | SEAL_OF_LEECHING |
                                               SIGIL_OF_DISEASE | SIGIL_OF_POISON | SIGN_OF_FIRE | SIGN_OF_FROST | SIGN_OF_SHOCK | SYMBOL_OF_MIGHT;
        /// <summary>
        /// getLootTipName checks a flag against this group to decide whether to add the +2/+0,
        /// +0/+2 or +1 resistance prefix on armour and rings.
        /// </summary>
        public const long RESISTANCE_MASK    = SIGIL_OF_DISEASE | SIGIL_OF_POISON | SIGN_OF_FIRE | SIGN_OF_FROST | SIGN_OF_SHOCK | SYMBOL_OF_MIGHT;
        /// <summary>
        /// Status-effect flags. The Marks and Symbol of Life, Light, Luck, Power and Vigor belong
        /// to none of these three groups, which is exactly the set THROWN_MASK holds.
        /// </summary>
        public const long EFFECT_MASK        = SEAL_OF_BLINDING | SEAL_OF_CHARMING | SEAL_OF_CONFUSION | SEAL_OF_DEAFENING |
                                               SEAL_OF_MORPHING | SEAL_OF_PARALYSIS | SEAL_OF_SILENCING |
                                               SEAL_OF_SLEEPING | SEAL_OF_SLOWING | SIGIL_OF_CURSE | SYMBOL_OF_DEATH | SYMBOL_OF_FEAR;

        /// <summary>
        /// Display text per flag, indexed by bit position. It stays null until initStaticData runs,
        /// so any method here called earlier fails when it reads DATA.Length.
        /// </summary>
        private static EnchantData[] DATA;
        /// <summary>
        /// Builds the table and must run before any other member is used. Calling it again replaces
        /// both DATA and ENTRIES, and every method reads the current array.
        /// </summary>
        public static void initStaticData()
        {
            // Row order must match the bit order of the constants. Row 19 is Sign of Fire because
            // SIGN_OF_FIRE is 1L shifted by 19, which is also why getWeaponEffectDesc tests ids
            // 19, 20 and 21. Inserting or reordering a row would shift the text of every later
            // flag.
            EnchantData[] data =
            {
                new EnchantData("Mark of Agility",   "+1 Agility",    "+1 Agility",      "+2 Agility",      "Archer's ",     " of Agility",      " of Agility"),
                new EnchantData("Mark of Charisma",  "+1 Charisma",   "+1 Charisma",     "+2 Charisma",     "Priest's ",     " of Charisma",     " of Charisma"),
                new EnchantData("Mark of Stamina",   "+1 Stamina",    "+1 Stamina",      "+2 Stamina",      "Wizard's ",     " of Stamina",      " of Stamina"),
                new EnchantData("Mark of Strength",  "+1 Strength",   "+1 Strength",     "+2 Strength",     "Warrior's ",    " of Strength",     " of Strength"),

                new EnchantData("Seal of Blinding",  "Immune to Blind",              "Chance to Blind",              "Chance to Blind",       "Thief's ",     " of Shade",     " of Flash"),
                new EnchantData("Seal of Charming",  "Immune to Charm",              "Chance to Charm",              "Chance to Charm",       "Seducer's ",   " of Command",   " of Pleasing"),
                new EnchantData("Seal of Confusion", "Immune to Confuse",            "Chance to Confuse",            "Chance to Confuse",     "Clown's ",     " of Order",     " of Chaos"),
                new EnchantData("Seal of Deafening", "Immune to Deafen",             "Chance to Deafen",             "Chance to Deafen",      "Bard's ",      " of Muffler",   " of Noise"),
                new EnchantData("Seal of Draining",  "Immune to Energy Drain",       "Drain Energy",                 "Drain Energy",          "Slaver's ",    " of Rebound",   " of Draining"),
                new EnchantData("Seal of Knocking",  "Immune to Knockback",          "Knockback",                    "Knockback",             "Duelist's ",   " of Stability", " of Striking"),
                new EnchantData("Seal of Leeching",  "Immune to Life Drain",         "Drain Health",                 "Drain Health",          "Vampire's ",   " of Buffer",    " of Leeching"),
                new EnchantData("Seal of Morphing",  "Immune to Polymorph",          "Chance to Polymorph",          "Chance to Polymorph",   "Trickster's ", " of the Form",  " of Squealing"),
                new EnchantData("Seal of Paralysis", "Immune to Paralysis",          "Chance to Paralyse",           "Chance to Paralyse",    "Paralytic ",   " of Activity",  " of Paralysis"),
                new EnchantData("Seal of Silencing", "Immune to Silence",            "Chance to Silence",            "Chance to Silence",     "Assassin's ",  " of Speech",    " of Muting"),
                new EnchantData("Seal of Sleeping",  "Immune to Sleep",              "Chance to Sleep",              "Chance to Sleep",       "Sandman's ",   " of Arousal",   " of Calming"),
                new EnchantData("Seal of Slowing",   "Immune to Slow",               "Chance to Slow",               "Chance to Slow",        "Trapper's ",   " of Advance",   " of Impeding"),
                new EnchantData("Sigil of Curse",    "Immune to Curses",             "Chance to Bestow Curse",       "Chance to Bestow Curse", "Warlock's ", " of Mercy",    " of Malice"),
                new EnchantData("Sigil of Disease",  "Disease Resistance",           "+D6 Disease Damage",           "+2D6 Disease Damage",   "Vermin's ",    " of Remedy",    " of Malady"),
                new EnchantData("Sigil of Poison",   "Poison Resistance",            "+D6 Poison Damage",            "+2D6 Poison Damage",    "Serpent's ",   " of Foliage",   " of Venom"),
                new EnchantData("Sign of Fire",      "Fire Resistance",              "+D6 Fire Damage",              "+2D6 Fire Damage",      "Flaming ",     " of Dousing",   " of Burning"),
                new EnchantData("Sign of Frost",     "Frost Resistance",             "+D6 Frost Damage",             "+2D6 Frost Damage",     "Frozen ",      " of Thawing",   " of Freezing"),
                new EnchantData("Sign of Shock",     "Shock Resistance",             "+D6 Shock Damage",             "+2D6 Shock Damage",     "Electric ",    " of Grounding", " of Shocking"),
                new EnchantData("Symbol of Death",   "Immune to Instant Death",      "Chance to Instantly Kill",     "Chance to Instantly Kill", "Deadly ",   " of Spirit",    " of Death"),
                new EnchantData("Symbol of Fear",    "Immune to Fear",               "Chance to Fear",               "Chance to Fear",        "Demonic ",     " of Willpower", " of Panic"),
                new EnchantData("Symbol of Life",    "+X Health",                    "+X Health",                    "+X Health",             "Cleric's ",    " of Vigour",    " of Vitality"),
                new EnchantData("Symbol of Light",   "+1 Light Radius",              "+1 Light Radius",              "+2 Light Radius",       "Dweller's ",   " of the Moon",  " of the Sun"),
                new EnchantData("Symbol of Luck",    "Increases Chance to Crit",     "Increases Chance to Crit",     "Increases Chance to Crit", "Prophet's ", " of Faith",   " of Truth"),
                new EnchantData("Symbol of Might",   "Physical Resistance",          "+D3 Physical Damage",          "+2D3 Physical Damage",  "Knight's ",    " of Hallwood",  " of Battle"),
                new EnchantData("Symbol of Power",   "+D3 Healing Power",            "+D3 Spell Damage",             "+2D3 Spell Damage",     "Arcanist's ",  " of Healing",   " of Sorcery"),
                new EnchantData("Symbol of Vigor",   "+1 Energy",                    "+1 Energy",                    "+2 Energy",             "Jester's ",    " of Potency",   " of Zeal")
            };
            DATA = data;
            // Both DATA and ENTRIES come from the same local array, so their lengths agree.
            ENTRIES = data.Length;
        }

        /// <summary>
        /// Looks up one flag's row. BitDefines.getBit turns the flag into an index, and an index
        /// outside the table yields null instead of throwing. The single-flag getters below follow
        /// the same pattern and differ only in the field they return.
        /// </summary>
        public static string getName(long enchant)
        {
            int id = BitDefines.getBit((long)enchant);
            if (id >= 0 && id < DATA.Length)
                return DATA[id].name;
            return null;
        }

        public static string getLocalizedName(long enchant)
        {
            int id = BitDefines.getBit((long)enchant);
            if (id >= 0 && id < DATA.Length)
                return DATA[id].localized;
            return null;
        }

        public static string getUpperCaseName(long enchant)
        {
            int id = BitDefines.getBit((long)enchant);
            if (id >= 0 && id < DATA.Length)
                return DATA[id].uppercase;
            return null;
        }

        public static string getLowerCaseName(long enchant)
        {
            int id = BitDefines.getBit((long)enchant);
            if (id >= 0 && id < DATA.Length)
                return DATA[id].lowercase;
            return null;
        }

        /// <summary>
        /// Used for armour and rings. getLootTipName also falls back to this text for any
        /// non-weapon item.
        /// </summary>
        public static string getArmourEffectDesc(long enchant)
        {
            int id = BitDefines.getBit(enchant);
            if (id >= 0 && id < DATA.Length)
                return DATA[id].armourEffect;
            return null;
        }

        /// <summary>
        /// Returns the weapon text for one flag, taking the second field for melee two-handed
        /// weapons and the first otherwise. Sign of Fire, Frost and Shock are raised one step when
        /// the player carries the matching Fragment. Fire then reads +2D6 on a one-handed weapon
        /// and +3D6 on a melee two-hander, instead of the table's +D6 and +2D6.
        /// </summary>
        public static string getWeaponEffectDesc(long enchant, bool meleeTwoHanded)
        {
            int id = BitDefines.getBit(enchant);

            // The fragment is looked up in the player's own inventory whatever item is being
            // described. These checks run before the table range check, so the upgraded text takes
            // precedence.
            if (id == 19 && Singletons.player.getItemArray().contains("Fragment of Volcanus", -1))
            {
                if (meleeTwoHanded)
                    return Localization.getString(StrCat.EnchantEffects, "+3D6 Fire Damage");
                else
                    return Localization.getString(StrCat.EnchantEffects, "+2D6 Fire Damage");
            }
            if (id == 20 && Singletons.player.getItemArray().contains("Fragment of Aquarius", -1))
            {
                if (meleeTwoHanded)
                    return Localization.getString(StrCat.EnchantEffects, "+3D6 Frost Damage");
                else
                    return Localization.getString(StrCat.EnchantEffects, "+2D6 Frost Damage");
            }
            if (id == 21 && Singletons.player.getItemArray().contains("Fragment of Aetherus", -1))
            {
                if (meleeTwoHanded)
                    return Localization.getString(StrCat.EnchantEffects, "+3D6 Shock Damage");
                else
                    return Localization.getString(StrCat.EnchantEffects, "+2D6 Shock Damage");
            }

            // Without a fragment, or for any other flag, the table row supplies the text. An index
            // outside the table gives null.
            if (id >= 0 && id < DATA.Length)
            {
                if (meleeTwoHanded)
                    return DATA[id].weaponEffect2;
                else
                    return DATA[id].weaponEffect1;
            }
            return null;
        }

        /// <summary>
        /// Takes the name prefix from the lowest set flag, because the loop runs upward and returns
        /// on the first match. Exactly three flags give "Runic " instead. Zero or negative masks,
        /// and masks with no bit inside the table, give null. For example, Mark of Agility plus
        /// Sign of Fire (0x80001) has two flags, so the Agility row's prefix "Archer's " is
        /// returned.
        /// </summary>
        public static string getItemPrefix(long enchant)
        {
            if (getEnchantCount(enchant) == 3)
                return "Runic ";
            if (enchant > 0)
            {
                for (int i = 0; i < DATA.Length; i++)
                {
                    long bit = BitDefines.BITSL[i];
                    if ((enchant & bit) > 0)
                        return DATA[i].prefix;
                }
            }
            return null;
        }

        /// <summary>
        /// Suffix counterpart of getItemPrefix that scans downward, so it takes the highest set
        /// flag. On a two-flag item the prefix and the suffix therefore come from different rows;
        /// for 0x80001 the Sign of Fire row supplies the suffix. Three flags give the localized "
        /// of Legends".
        /// </summary>
        public static string getArmourSuffix(long enchant)
        {
            if (getEnchantCount(enchant) == 3)
                return Localization.getString(StrCat.EnchantSuffixes, " of Legends");
            if (enchant > 0)
            {
                for (int i = DATA.Length -1; i >= 0; i--)
                {
                    long bit = BitDefines.BITSL[i];
                    if ((enchant & bit) > 0)
                        return DATA[i].armourSuffix;
                }
            }
            return null;
        }

        /// <summary>
        /// Same downward scan as getArmourSuffix, returning the row's weapon suffix instead.
        /// </summary>
        public static string getWeaponSuffix(long enchant)
        {
            if (getEnchantCount(enchant) == 3)
                return Localization.getString(StrCat.EnchantSuffixes, " of Legends");
            if (enchant > 0)
            {
                for (int i = DATA.Length -1; i >= 0; i--)
                {
                    long bit = BitDefines.BITSL[i];
                    if ((enchant & bit) > 0)
                        return DATA[i].weaponSuffix;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts set flags among the first DATA.Length bit positions. Bits above the table are
        /// ignored, and zero or negative masks count as 0. The prefix and suffix getters,
        /// getEnchantChoices and handleRuneUseOnItem compare this count with 2 or 3.
        /// </summary>
        public static int getEnchantCount(long enchant)
        {
            if (enchant > 0)
            {
                int count = 0;
                for (int i = 0; i < DATA.Length; i++)
                {
                    long bit = BitDefines.BITSL[i];
                    if ((enchant & bit) > 0)
                        count++;
                }
                return count;
            }
            return 0;
        }

        /// <summary>
        /// Clears the lowest set flag in the table range and returns the rest, so 0x81 (Agility
        /// plus Deafening) becomes 0x80. If no table bit is set, or the mask is zero or negative,
        /// the result is 0, and any bits outside the table are dropped with it.
        /// </summary>
        public static long removeFirstEnchant(long enchant)
        {
            if (enchant > 0)
            {
                for (int i = 0; i < DATA.Length; i++)
                {
                    long bit = BitDefines.BITSL[i];
                    if ((enchant & bit) > 0)
                    {
                        enchant &= ~bit;
                        return enchant;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Mirror of removeFirstEnchant that clears the highest set flag, so 0x81 becomes 0x1.
        /// getEnchantChoices uses the pair to offer dropping either end of a two-flag item.
        /// </summary>
        public static long removeLastEnchant(long enchant)
        {
            if (enchant > 0)
            {
                for (int i = DATA.Length -1; i >= 0; i--)
                {
                    long bit = BitDefines.BITSL[i];
                    if ((enchant & bit) > 0)
                    {
                        enchant &= ~bit;
                        return enchant;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds the tooltip line for the index-th set flag, counting from the lowest bit. It
        /// returns null for a null item, a non-positive mask, a negative index or an index past the
        /// last flag. Example: with Seal of Blinding and Sign of Fire set, index 1 selects Sign of
        /// Fire.
        /// </summary>
        public static string getLootTipName(long enchant, int index, Item item)
        {
            if (item != null && enchant > 0 && index >= 0)
            {
                int count = 0;
                for (int i = 0; i < DATA.Length; i++)
                {
                    long bit = BitDefines.BITSL[i];
                    if ((enchant & bit) > 0)
                    {
                        // count advances only on set bits, so index is a position among the item's
                        // flags, not a bit position.
                        if (index == count)
                        {
                            // Effect text is shown if the item is identified or the player knows
                            // this flag. The localized "Unidentified" text is appended when the
                            // item is identified but the flag is still unknown.
                            if (item.isIdentified() || Singletons.player.isEnchantKnown(bit))
                            {
                                string identified = "";
                                if (!Singletons.player.isEnchantKnown(bit))
                                {
                                    identified = Localization.getString(StrCat.ItemNames, "Unidentified");
                                }

                                // Symbol of Life shows a computed amount instead of table text:
                                // the player's base health multiplier, doubled on a melee
                                // two-handed weapon. With a multiplier of 5 that reads +5 Health,
                                // or +10 on such a weapon.
                                if (bit == Enchants.SYMBOL_OF_LIFE)
                                {
                                    if (item is Weapon && ((Weapon)item).isMelee() && ((Weapon)item).isTwoHanded())
                                        return Localization.getString(StrCat.EnchantEffects, "+%d Health", 2 * Singletons.player.getBaseHealthMultiplier()) + identified;
                                    return Localization.getString(StrCat.EnchantEffects, "+%d Health", Singletons.player.getBaseHealthMultiplier()) + identified;
                                }
                                // Any other flag on a weapon goes through getWeaponEffectDesc, so
                                // the fragment upgrades apply to tooltips as well.
                                if (item is Weapon)
                                {
                                    Weapon weapon = (Weapon)item;
                                    return Enchants.getWeaponEffectDesc(bit, (weapon.isMelee() && weapon.isTwoHanded())) + identified;
                                }
                                // Resistance flags on armour get a numeric prefix: +2/+0 on a
                                // helmet and +0/+2 on other armour.
                                if (item is Armour && (bit & Enchants.RESISTANCE_MASK) > 0)
                                {
                                    if (((Armour)item).isHelmet())
                                        return "+2/+0 " + Enchants.getArmourEffectDesc(bit) + identified;
                                    return "+0/+2 " + Enchants.getArmourEffectDesc(bit) + identified;
                                }
                                // Remaining can only be ring
                                if ((bit & Enchants.RESISTANCE_MASK) > 0)
                                    return "+1 " + Enchants.getArmourEffectDesc(bit) + identified;
                                // Non-resistance flags on non-weapon items fall back to the armour
                                // text with no prefix.
                                return Enchants.getArmourEffectDesc(bit) + identified;
                            }
                            // Reached when the item is unidentified and the flag unknown, so only
                            // the flag's name is revealed.
                            return Enchants.getLocalizedName(bit);
                        }
                        count++;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries to add a random flag to an Enchantable item held by the creature, and only the
        /// player gets the log line and creature event on success. On failure a master enchant gets
        /// one more attempt. If that also fails, the item is removed from the creature and, for the
        /// player, reported as shattered. applyRandomEnchant can fail on a non-null item only when
        /// playerEnchant is true, so the failure path is reached only when the creature is the
        /// player.
        /// </summary>
        public static void enchantItem(Creature creature, Item item, bool masterEnchant = false)
        {
            if (creature != null && item != null && item is Enchantable)
            {
                Enchantable enchItem = (Enchantable)item;
                if (Enchants.applyRandomEnchant(enchItem, creature == Singletons.player))
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s glows blue for a moment.", item.getTheName(true)), false);
                        Singletons.player.processCreatureEvent(new CreatureEvent(19, Singletons.player, 0L));
                    }
                }
                else
                {
                    // The second attempt rolls the failure chance again, so a master enchant
                    // shatters the item only when both rolls fail.
                    if (masterEnchant && Enchants.applyRandomEnchant(enchItem, creature == Singletons.player))
                    {
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s glows blue for a moment.", item.getTheName(true)), false);
                            Singletons.player.processCreatureEvent(new CreatureEvent(19, Singletons.player, 0L));
                        }
                        return;
                    }
                    // Removal is attempted for any creature. The message and event need both a
                    // successful removal and the player.
                    if (creature.removeItem(item) && creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s glows blue for a moment before shattering to pieces.", item.getTheName(true)), false);
                        Singletons.player.processCreatureEvent(new CreatureEvent(19, Singletons.player, 0L));
                    }
                }
            }
        }

        // Returns true on success
        public static bool applyRandomEnchant(Enchantable item, bool playerEnchant = false)
        {
            // Adds one random flag not already on the item, first removing a random existing flag
            // when the item is at its limit. It returns false only for a null item or a failed
            // roll, and a failed roll leaves the item unchanged. The roll applies to player
            // enchants of items whose isEnchanted() is true, other than shirts, hoods and Seal of
            // Slowing rings. A result of 2D6 minus the player's critical failure modifier at 3 or
            // less fails. With a modifier of 0 that is a total of 2 or 3: 3 of 36 outcomes, or one
            // in twelve.
            if (item != null)
            {
                bool blessed = item.isBlessed();

                // Certain enchants/items don't break
                bool box = false;
                bool ebbin = false;
                bool slowing = false;
                if (item is Armour)
                {
                    box = ((Armour)item).isShirtOrHood();
                }
                if (item is Ring)
                {
                    Ring ring = (Ring)item;
                    if (ring.isRingOfEbbin())
                        ebbin = true;
                    if ((ring.getEffect() & Enchants.SEAL_OF_SLOWING) > 0)
                        slowing = true;
                }

                // Certain failure, small chance for some items to fail
                // Not to mention that if it is a shirt or hood it won't break anyway
                if (!box && !slowing && playerEnchant && item.isEnchanted() && Dice.roll("2D6") - Singletons.player.getCriticalFailureModifier() <= 3)
                    return false;

                bool thrown = false;
                if (item is Weapon)
                {
                    Weapon weapon = (Weapon)item;
                    if (weapon.isThrown() && !weapon.isMelee())
                        thrown = true;
                }

                // enchantCount comes from the stored mask before THROWN_MASK is merged in, so the
                // masked bits never count toward the limit.
                long curEnch = item.getEnchant();
                int enchantCount = BitDefines.countBits((long)curEnch, DATA.Length);

                if (thrown)
                    curEnch = curEnch | Enchants.THROWN_MASK;
                // Draws bit positions uniformly until one is free. For a thrown weapon THROWN_MASK
                // is set in curEnch during the draw, so only the 21 other flags can be picked. The
                // loop ends only once a free flag is drawn.
                long enchant = BitDefines.BITSL[RNG.random(DATA.Length)];
                while ((enchant & curEnch) > 0)
                {
                    enchant = BitDefines.BITSL[RNG.random(DATA.Length)];
                }
                // Strips THROWN_MASK again so only the item's own flags are kept.
                if (thrown)
                    curEnch &= ~Enchants.THROWN_MASK;

                // Limit on existing flags: 1, or 2 when blessed. A Ring of Ebbin multiplies it by
                // 6 (6 or 12), and a Seal of Slowing ring by 3 (3 or 6); the ebbin case wins when
                // both apply.
                int maxEnchant = 1;
                if (blessed)
                    maxEnchant = 2;
                if (ebbin)
                    maxEnchant *= 6;
                else if (slowing)
                    maxEnchant *= 3;

                // At or over the limit, one existing flag is dropped before the new one is added.
                // An unblessed plain item with one flag therefore ends with just the new flag. A
                // blessed one with two flags keeps one old flag and gains the new one.
                if (enchantCount >= maxEnchant)
                {
                    long temp = 0L;
                    bool limiter = false;
                    // On a blessed Seal of Slowing ring the four Mark flags are held aside in temp
                    // so the random removal cannot pick them. They are restored afterwards.
                    if (slowing && blessed)
                    {
                        temp = curEnch & Enchants.RING_OF_EBBIN;
                        curEnch &= ~Enchants.RING_OF_EBBIN;
                        limiter = true;
                    }

                    // Remove a random enchant
                    int removeBit = BitDefines.getRandomBit(curEnch, Enchants.DATA.Length);
                    // If no removable bit is found (-1), the mask is left as it was.
                    if (removeBit != -1)
                        curEnch &= ~BitDefines.BITS[removeBit];

                    if (limiter && temp > 0)
                        curEnch |= temp;
                }

                // Player enchants teach the new flag, and the discovery is logged only the first
                // time.
                if (playerEnchant)
                {
                    if (!Singletons.player.isEnchantKnown(enchant))
                    {
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", Enchants.getLowerCaseName(enchant)), false);
                    }
                    Singletons.player.setEnchantKnown(enchant, true);
                }

                // The new flag is merged with whatever survived the removal step and written back
                // in one call.
                enchant |= curEnch;

                item.setEnchant(enchant);
                // ebbin holds the ring's state before this call, so the achievement is awarded
                // only when this enchant turns a ring into a Ring of Ebbin.
                if (item is Ring && !ebbin && ((Ring)item).isRingOfEbbin())
                    Achievements.setCompleted(Challenge.MY_PRECIOUS, true, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds three enchanted copies of the item and makes no setEnchant call on the item
        /// itself. Null is returned for a non-Item, a Seal of Slowing ring, a thrown non-melee
        /// weapon or an item already holding three flags. Unlike applyRandomEnchant, this path does
        /// not raise the limit for a Ring of Ebbin; only blessing matters.
        /// </summary>
        public static List<Item> getEnchantChoices(Enchantable item)
        {
            if (item != null && item is Item)
            {
                if (   (item is Ring && (((Ring)item).getEffect() & SEAL_OF_SLOWING) > 0) // No fast, duh
                    || ((item is Weapon && ((Weapon)item).isThrown() && !((Weapon)item).isMelee())) // Certain enchants only apply to melee weapons
                    || getEnchantCount(item.getEnchant()) >= 3) // Item full
                    return null;

                int maxEnchant = 1;
                if ((((Item)item).isBlessed()))
                    maxEnchant = 2;

                Item dupe = null;
                long enchant = 0L;
                long randomZeroBit = 0L;
                long curEnch = item.getEnchant();
                int enchantCount = BitDefines.countBits((long)curEnch, Enchants.DATA.Length);

                List<Item> choices = new List<Item>();

                // Unblessed item with 2 enchants, or blessed item with 1 enchant
                if (enchantCount == 2 || (enchantCount == 1 && maxEnchant == 2))
                {
                    // 1 existing bit is replaced with a new one
                    if (enchantCount == 2)
                    {
                        // With two flags, the first copy drops the lowest flag and the second
                        // drops the highest, and each gains one randomly chosen unset flag. For
                        // example, 0x81 yields 0x80 or 0x1 plus a random free bit.
                        enchant = removeFirstEnchant(curEnch);
                        randomZeroBit = BitDefines.getRandomZeroBit(enchant, Enchants.DATA.Length);
                        enchant |= BitDefines.BITSL[randomZeroBit];
                        dupe = ((Item)item).duplicate();
                        ((Enchantable)dupe).setEnchant(enchant);
                        choices.Add(dupe);

                        enchant = removeLastEnchant(curEnch);
                        randomZeroBit = BitDefines.getRandomZeroBit(enchant, Enchants.DATA.Length);
                        enchant |= BitDefines.BITSL[randomZeroBit];
                        dupe = ((Item)item).duplicate();
                        ((Enchantable)dupe).setEnchant(enchant);
                        choices.Add(dupe);
                    }
                    // A new enchant is added to the existing one
                    else
                    {
                        // A blessed one-flag item instead gets two copies that each keep the
                        // existing flag and add a random unset one. The two draws are independent
                        // and may pick the same flag.
                        enchant = curEnch;
                        randomZeroBit = BitDefines.getRandomZeroBit(enchant, Enchants.DATA.Length);
                        enchant |= BitDefines.BITSL[randomZeroBit];
                        dupe = ((Item)item).duplicate();
                        ((Enchantable)dupe).setEnchant(enchant);
                        choices.Add(dupe);

                        enchant = curEnch;
                        randomZeroBit = BitDefines.getRandomZeroBit(enchant, Enchants.DATA.Length);
                        enchant |= BitDefines.BITSL[randomZeroBit];
                        dupe = ((Item)item).duplicate();
                        ((Enchantable)dupe).setEnchant(enchant);
                        choices.Add(dupe);
                    }

                    // Two new random enchants
                    enchant = BitDefines.BITSL[RNG.random(Enchants.DATA.Length)];
                    // The last choice in this branch ignores the current enchant: one random flag
                    // plus a random unset flag beside it, so it replaces the old flags entirely.
                    randomZeroBit = BitDefines.getRandomZeroBit(enchant, Enchants.DATA.Length);
                    enchant |= BitDefines.BITSL[randomZeroBit];
                    dupe = ((Item)item).duplicate();
                    ((Enchantable)dupe).setEnchant(enchant);
                    choices.Add(dupe);
                }
                // Three random new enchants
                else
                {
                    // Items with no flags, or unblessed items with one, get three copies that each
                    // hold a single random flag, replacing any existing one. The three draws are
                    // independent, so copies can repeat.
                    for (int i = 0; i < 3; i++)
                    {
                        enchant = BitDefines.BITS[RNG.random(Enchants.DATA.Length)];
                        dupe = ((Item)item).duplicate();
                        ((Enchantable)dupe).setEnchant(enchant);
                        choices.Add(dupe);
                    }
                }

                // The list holds three entries whenever it is built.
                return choices;
            }
            return null;
        }

        // Return true on success
        public static bool handleRuneUseOnItem(Creature creature, Rune rune, Item item)
        {
            // Adds the rune's flag directly as a third flag. This happens only on a blessed item
            // with exactly two flags, when the rune's flag is not already present and the item is
            // not a Seal of Slowing ring. Otherwise nothing happens and false is returned. True is
            // returned whether the item was enchanted or destroyed.
            if (creature != null && rune != null && item != null && item is Enchantable)
            {
                long enchant = ((Enchantable)item).getEnchant();
                long rEffect = rune.getEffect();
                if (item.isBlessed() && getEnchantCount(enchant) == 2 && (enchant & rEffect) <= 0
                    && !(item is Ring && (((Ring)item).getEffect() & Enchants.SEAL_OF_SLOWING) > 0)) // No more fast
                {
                    if (creature == Singletons.player)
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You use the %s on %s.", rune.getLowerCaseName(), item.getPrefixedName(false)), false);
                    }

                    ParticleEffects.showPrefab(creature.getX(), creature.getY(), 0, PrefabColor.Death, PrefabEffect.Blast, Variation.Default, false);
                    SoundDefines.playSound(Sound.SpellCastEffect, creature, null);
                    // A cursed rune destroys the item instead of enchanting it, and the loss is
                    // reported only to the player.
                    if (rune.isCursed())
                    {
                        if (creature.removeItem(item) && creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s glows blue for a moment before shattering to pieces.", item.getTheName(true)), false);
                            Singletons.player.processCreatureEvent(new CreatureEvent(19, Singletons.player, 0L));
                        }
                    }
                    else
                    {
                        // Knowledge goes to Singletons.player whatever creature used the rune.
                        if (!Singletons.player.isEnchantKnown(rEffect))
                        {
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", Enchants.getLowerCaseName(rEffect)), false);
                        }
                        Singletons.player.setEnchantKnown(rEffect, true);
                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s glows blue for a moment.", item.getTheName(true)), false);
                        Singletons.player.processCreatureEvent(new CreatureEvent(19, Singletons.player, 0L));
                        // The guard rejected a rune flag already on the item, so for a single-flag
                        // rune this sum sets the new bit. Example: 0x80001 plus Sign of Frost
                        // 0x100000 gives 0x180001, which has three flags. getItemPrefix then
                        // returns "Runic " and the suffix getters return " of Legends".
                        enchant = enchant + rEffect;
                        ((Enchantable)item).setEnchant(enchant);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Names a weapon and makes it unbreakable; on an already unbreakable weapon it clears the
        /// legendary effect instead. A blessed rune survives with its blessing removed; otherwise
        /// it is taken from the player's inventory. The action ends with a creature event and a
        /// skipped turn.
        /// </summary>
        public static void handleRuneOfTheImp(Rune rune, Weapon weapon, string name)
        {
            if (rune != null && weapon != null && name != null)
            {
                if (rune.isBlessed())
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s shines brightly for a moment.", rune.getTheName(true)), false);
                    ParticleEffects.showRefillEffect(Singletons.player.getX(), Singletons.player.getY(), 500);
                    rune.setBlessed(false);
                }
                else
                {
                    Singletons.player.getItemArray().removeItem(rune);
                }
                ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Fire, PrefabEffect.Blast, Variation.Default, false);
                SoundDefines.playSound(Sound.SpellCastEffect, Singletons.player, null);

                // Computed before the weapon changes, so only a weapon that was already unique but
                // still breakable gets the "becomes a legendary item" message. A freshly named
                // weapon does not.
                bool legendaryItem = weapon.isUnique() && !weapon.isUnbreakable();

                // A weapon that already has a unique name keeps it; name is applied only to
                // non-unique weapons.
                if (!weapon.isUnique())
                {
                    Singletons.combatLog.println("$4" + Localization.getString(StrCat.ItemLogs, "You name your %s as %s.", weapon.getLowerCaseName(), name), false);
                    weapon.setUnique(true);
                    weapon.setName(name);
                }
                if (!weapon.isUnbreakable())
                {
                    if (legendaryItem)
                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s becomes a legendary item.", weapon.getTheName(true)), false);
                    weapon.setUnbreakable(true);
                    // A weapon named Seal Club with image index 6 also gets the Bloody Club effect
                    // and a new Damage value, once the THE_SEAL_CLUB achievement is complete.
                    // imbueLegendaryEffect acts on the player's main-hand item, not on this weapon
                    // parameter.
                    if (name.CompareTo("Seal Club") == 0 && weapon.getImageIndex() == 6
                        && Achievements.isCompleted(Challenge.THE_SEAL_CLUB))
                    {
                        imbueLegendaryEffect(Challenge.BLOODY_CLUB, "Bloody Club");
                        weapon.setDamage(new Damage("D6", 64));
                    }
                }
                else
                {
                    // An already unbreakable weapon only has its legendary effect cleared to null.
                    Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You reset the legendary effect on your %s.", weapon.getLowerCaseName()), false);
                    weapon.setLegendaryEffect(null);
                }

                Singletons.player.processCreatureEvent(new CreatureEvent(19, Singletons.player, 0L));
                GameLogic.skipTurn(0);
            }
        }

        /// <summary>
        /// Writes a named legendary effect into the player's main-hand item when it implements
        /// Legendary and canInbueLegendaryEffect() allows it, then shows the effect and marks the
        /// challenge complete. A null effect, an empty main hand or a refusing item changes
        /// nothing, and the achievement is not set either.
        /// </summary>
        public static void imbueLegendaryEffect(Challenge challenge, string effect)
        {
            if (effect != null)
            {
                Item wielded = Singletons.player.getMainHandItem();
                if (wielded != null && wielded is Legendary && ((Legendary)wielded).canInbueLegendaryEffect())
                {
                    Singletons.combatLog.println("$4" + Localization.getString(StrCat.ItemLogs, "%s legendary effect is imbued in your %s.", effect, wielded.getLocalizedName()), false);
                    ((Legendary)wielded).setLegendaryEffect(effect);
                    ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Fire, PrefabEffect.Blast, Variation.Default, false);
                    SoundDefines.playSound(Sound.SpellCastEffect, Singletons.player, null);

                    Achievements.setCompleted(challenge, true, true);
                }
            }
        }

        public Enchants() : base()
        {
        }

        /// <summary>
        /// Starts from the given flag mask, passed straight to the base class.
        /// </summary>
        public Enchants(long known) : base(known)
        {
        }

        public Enchants(Enchants enchants) : base(enchants)
        {
        }

        /// <summary>
        /// Reports the table size to BitStorage. Like the static helpers, it needs initStaticData
        /// to have run.
        /// </summary>
        override
        public int getEntries()
        {
            return DATA.Length;
        }
    }
}
