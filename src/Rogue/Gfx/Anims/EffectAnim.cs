/*
 * Draws the player's buffs and debuffs as two grids of icons, each with a small clock overlay, and
 * shows a tooltip for the icon under the mouse. initStaticData fills the static TOOLTIPS table and
 * must run before any tooltip is looked up. updateEffects rebuilds both grids from player state:
 * bloodlines, Effects entries, weapon poison and reload state, matching ammunition, amulet
 * cooldown, hypothermia and unspent talent choices. It records each slot's source in effectData.
 * Buffs fill slots 0 to 14 in the left grid, and everything else fills slots 15 to 29 in the right
 * grid. handleInputEvent maps the pointer back to a slot, reads effectData and the slot's image
 * index to pick text, and passes moves and clicks on to the game screen.
 */
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Gfx.Anims
{
    /// <summary>
    /// An icon strip that acts as its own input listener. Each slot's image index also indexes
    /// TOOLTIPS, both for Effect types and for the item-effect constants below.
    /// </summary>
    public class EffectAnim : MultiRectAnim, InputListener
    {
        /// <summary>
        /// Slots 0 to 14 hold buffs, and slots 15 to 29 hold debuffs and other warnings. That makes
        /// EFFECT_ICONS 30, which sizes effectData and bounds every slot lookup.
        /// </summary>
        private const int BUFF_ICONS = 15;
        private const int DEBUFF_ICONS = 15;
        private const int EFFECT_ICONS = BUFF_ICONS + DEBUFF_ICONS;
        /// <summary>
        /// This is the highest ammunition count with its own tooltip, and also the clock value that
        /// updateClock draws as frame 11. It also serves as the divisor for the hypothermia
        /// statistic and as the cooldown passed for most item effects.
        /// </summary>
        private const int MAX_ARROWS = 12;
        /// <summary>
        /// Tooltip indexes 130 to 138 hold the nine hypothermia levels. Indexes 91 to 129 lie
        /// between the last named tooltip and this block.
        /// </summary>
        private const int HYPOTHERMIA = 130;
        /// <summary>
        /// These are the tooltip indexes for the four bloodline markers. The tooltip shown for each
        /// one also lists the perk bloodlines the player holds.
        /// </summary>
        private const int TROLLIOSIS = 139;
        private const int SHINIES = 140;
        private const int SUSPICIOUS = 141;
        private const int POSSESSED = 142;
        /// <summary>
        /// This is the first of twelve ammunition tooltips, at indexes 143 to 154, one for each
        /// count from 1 to MAX_ARROWS.
        /// </summary>
        private const int ARROWS_REMAINING = 143;
        /// <summary>
        /// Constants 155 to 159 follow the ammunition block directly. TALENT_AVAILABLE is the
        /// highest index and sets the length of TOOLTIPS.
        /// </summary>
        private const int MAIN_HAND_SLOWED = 155;
        private const int MAIN_HAND_POISON = 156;
        private const int OFFHAND_POISON = 157;
        private const int AMULET_COOLDOWN = 158;
        private const int TALENT_AVAILABLE = 159;
        /// <summary>
        /// Indexed by Effect type or by the item-effect constants above. It stays null until
        /// initStaticData runs.
        /// </summary>
        private static string[] TOOLTIPS;

        /// <summary>
        /// Child layer that draws a countdown frame over each icon slot, using the same slot
        /// numbering as the icons.
        /// </summary>
        private MultiRectAnim clockAnim;
        /// <summary>
        /// Stores what filled each slot at the last updateEffects: an Effect or an item-effect
        /// constant. Entries are overwritten but never cleared, so a reader must check the slot's
        /// image index first.
        /// </summary>
        private EffectData[] effectData;
        /// <summary>
        /// Slot whose text the shared tooltip currently holds, or -1 when the tooltip is hidden.
        /// Moves within one icon then skip setText.
        /// </summary>
        private int tooltip = -1;

        /////////////////////////////////////////////////////////////////////////////////

        public static void initStaticData()
        {
            // Builds every tooltip string once. handleInputEvent indexes TOOLTIPS directly, so
            // this must run before it does. The array has TALENT_AVAILABLE + 1 = 160 entries.
            TOOLTIPS = new string[TALENT_AVAILABLE + 1];
            TOOLTIPS[0] = Localization.getString(StrCat.EffectAnim, "Oogled");
            // Entries 1 to 13 are spells. Each is the spell-log sentence with the spell's
            // localized name, then a space and a description looked up under EffectAnim.
            TOOLTIPS[1] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(8L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Divine Grace");
            TOOLTIPS[2] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(16L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Divine Might");
            TOOLTIPS[3] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(32L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Divine Reach");
            TOOLTIPS[4] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(1073741824L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Divine Shield");
            TOOLTIPS[5] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(256L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Renewing Touch");
            TOOLTIPS[6] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(1024L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Amplify Magic");
            TOOLTIPS[7] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(4096L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Enlarge Orb");
            TOOLTIPS[8] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(32768L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Illumination");
            TOOLTIPS[9] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(65536L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Mage Armour");
            TOOLTIPS[10] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(131072L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Mirror Image");
            TOOLTIPS[11] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(4194304L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Capture Soul");
            TOOLTIPS[12] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(8388608L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Demonic Visage");
            TOOLTIPS[13] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLocalizedName(16777216L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Enslave Daemon");
            // Entries 14 to 23 follow the same pattern for curses, keyed by the Curses flags 1
            // through 512.
            TOOLTIPS[14] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(1L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Agony");
            TOOLTIPS[15] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(2L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Envy");
            TOOLTIPS[16] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(4L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Gluttony");
            TOOLTIPS[17] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(8L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Greed");
            TOOLTIPS[18] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(16L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Hunger");
            TOOLTIPS[19] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(32L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Lust");
            TOOLTIPS[20] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(64L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Pride");
            TOOLTIPS[21] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(128L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Sloth");
            TOOLTIPS[22] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(256L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Thirst");
            TOOLTIPS[23] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Curses.getLocalizedName(512L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Curse of Wrath");
            // Entries 24 to 34 do the same for poisons, flags 1 through 1024. These are the eleven
            // bits in the 2047 mask that updateEffects tests on poisonable items.
            TOOLTIPS[24] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(1L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Blinding Poison");
            TOOLTIPS[25] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(2L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Charming Poison");
            TOOLTIPS[26] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(4L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Confusing Poison");
            TOOLTIPS[27] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(8L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Deadly Poison");
            // This entry and entry 32 pass a talent name as an extra format argument to the
            // description lookup.
            TOOLTIPS[28] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(16L))
                + " " + Localization.getString(StrCat.EffectAnim, "Deafening Poison", Talents.getLocalizedName(131072L));
            TOOLTIPS[29] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(32L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Draining Poison");
            TOOLTIPS[30] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(64L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Leeching Poison");
            TOOLTIPS[31] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(128L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Paralytic Poison");
            TOOLTIPS[32] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(256L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Silencing Poison", Talents.getLocalizedName(131072L));
            TOOLTIPS[33] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(512L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Sleeping Poison");
            TOOLTIPS[34] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Poisons.getLocalizedName(1024L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Slowing Poison");
            // Entries 35 to 43 cover diseases, flags 1 through 256, in the same two-part form.
            TOOLTIPS[35] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(1L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Aching Muscle");
            TOOLTIPS[36] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(2L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Bloody Flux");
            TOOLTIPS[37] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(4L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Bone Plague");
            TOOLTIPS[38] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(8L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Burning Lung");
            TOOLTIPS[39] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(16L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Dungeon Fever");
            TOOLTIPS[40] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(32L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Itching Groin");
            TOOLTIPS[41] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(64L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Putrid Breath");
            TOOLTIPS[42] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(128L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Swollen Joint");
            TOOLTIPS[43] =
                Localization.getString(StrCat.SpellLogs, "You are affected by %s.", Diseases.getLocalizedName(256L))
                    + " " + Localization.getString(StrCat.EffectAnim, "Rotting Flesh");
            // From entry 44 on, the entries are plain localized strings with no spell-log prefix.
            TOOLTIPS[44] = Localization.getString(StrCat.EffectAnim, "Afraid");
            TOOLTIPS[45] = Localization.getString(StrCat.EffectAnim, "Asleep");
            TOOLTIPS[46] = Localization.getString(StrCat.EffectAnim, "Blinded");
            TOOLTIPS[47] = Localization.getString(StrCat.EffectAnim, "Charmed");
            TOOLTIPS[48] = Localization.getString(StrCat.EffectAnim, "Chilled");
            TOOLTIPS[49] = Localization.getString(StrCat.EffectAnim, "Confused");
            TOOLTIPS[50] = Localization.getString(StrCat.EffectAnim, "Deafened");
            TOOLTIPS[51] = Localization.getString(StrCat.EffectAnim, "Energised");
            TOOLTIPS[52] = Localization.getString(StrCat.EffectAnim, "Envious");
            TOOLTIPS[53] = Localization.getString(StrCat.EffectAnim, "Frenzied");
            TOOLTIPS[54] = Localization.getString(StrCat.EffectAnim, "Greedy");
            TOOLTIPS[55] = Localization.getString(StrCat.EffectAnim, "Hastened");
            TOOLTIPS[56] = Localization.getString(StrCat.EffectAnim, "Insightful");
            TOOLTIPS[57] = Localization.getString(StrCat.EffectAnim, "Invisible");
            TOOLTIPS[58] = Localization.getString(StrCat.EffectAnim, "Levitated");
            TOOLTIPS[59] = Localization.getString(StrCat.EffectAnim, "Lustful");
            TOOLTIPS[60] = Localization.getString(StrCat.EffectAnim, "On fire");
            TOOLTIPS[61] = Localization.getString(StrCat.EffectAnim, "Paralysed");
            TOOLTIPS[62] = Localization.getString(StrCat.EffectAnim, "Polymorphed");
            TOOLTIPS[63] = Localization.getString(StrCat.EffectAnim, "Reckless");
            TOOLTIPS[64] = Localization.getString(StrCat.EffectAnim, "Shocked");
            TOOLTIPS[65] = Localization.getString(StrCat.EffectAnim, "Silenced");
            TOOLTIPS[66] = Localization.getString(StrCat.EffectAnim, "Slowed");
            TOOLTIPS[67] = Localization.getString(StrCat.EffectAnim, "Stunned");
            TOOLTIPS[68] = Localization.getString(StrCat.EffectAnim, "Vitalised");
            TOOLTIPS[69] = Localization.getString(StrCat.EffectAnim, "Revitalised");
            // Entries 70 to 73 share one sentence, each filled with a different talent name.
            TOOLTIPS[70] = Localization.getString(StrCat.EffectAnim, "You have temporarily gained knowledge of the %s talent.", Talents.getLocalizedName(4096L));
            TOOLTIPS[71] = Localization.getString(StrCat.EffectAnim, "You have temporarily gained knowledge of the %s talent.", Talents.getLocalizedName(1048576L));
            TOOLTIPS[72] = Localization.getString(StrCat.EffectAnim, "You have temporarily gained knowledge of the %s talent.", Talents.getLocalizedName(4194304L));
            TOOLTIPS[73] = Localization.getString(StrCat.EffectAnim, "You have temporarily gained knowledge of the %s talent.", Talents.getLocalizedName(16777216L));
            TOOLTIPS[74] = Localization.getString(StrCat.EffectAnim, "-1 Strength");
            TOOLTIPS[75] = Localization.getString(StrCat.EffectAnim, "-1 Agility");
            TOOLTIPS[76] = Localization.getString(StrCat.EffectAnim, "-1 Stamina");
            TOOLTIPS[77] = Localization.getString(StrCat.EffectAnim, "-1 Charisma");
            TOOLTIPS[78] = Localization.getString(StrCat.EffectAnim, "+1 Strength");
            TOOLTIPS[79] = Localization.getString(StrCat.EffectAnim, "+1 Agility");
            TOOLTIPS[80] = Localization.getString(StrCat.EffectAnim, "+1 Stamina");
            TOOLTIPS[81] = Localization.getString(StrCat.EffectAnim, "+1 Charisma");
            TOOLTIPS[82] = Localization.getString(StrCat.EffectAnim, "Wounded");
            TOOLTIPS[83] = Localization.getString(StrCat.EffectAnim, "Exhausted");
            TOOLTIPS[84] = Localization.getString(StrCat.EffectAnim, "Disoriented");
            TOOLTIPS[85] = Localization.getString(StrCat.EffectAnim, "Did I Err?");
            // Entries 86 to 89 all have the same text, so these four types show one identical
            // tooltip.
            TOOLTIPS[86] = Localization.getString(StrCat.EffectAnim, "Zombie Pox");
            TOOLTIPS[87] = Localization.getString(StrCat.EffectAnim, "Zombie Pox");
            TOOLTIPS[88] = Localization.getString(StrCat.EffectAnim, "Zombie Pox");
            TOOLTIPS[89] = Localization.getString(StrCat.EffectAnim, "Zombie Pox");
            TOOLTIPS[90] = Localization.getString(StrCat.EffectAnim, "Annoying");
            // Slots 91 to 129 get their own index as text, so no TOOLTIPS lookup below HYPOTHERMIA
            // returns null.
            for (int i = 91; i < HYPOTHERMIA; i++)
            {
                TOOLTIPS[i] = i.ToString();
            }

            // Hypothermia level n, from 1 to 9, sits at 129 + n and names nD3. updateEffects picks
            // HYPOTHERMIA + level - 1, so level 3 shows entry 132 with 3D3.
            TOOLTIPS[130] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 1);
            TOOLTIPS[131] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 2);
            TOOLTIPS[132] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 3);
            TOOLTIPS[133] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 4);
            TOOLTIPS[134] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 5);
            TOOLTIPS[135] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 6);
            TOOLTIPS[136] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 7);
            TOOLTIPS[137] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 8);
            TOOLTIPS[138] = Localization.getString(StrCat.EffectAnim, "You are freezing and take up to %dD3 points of frost damage per turn. Each piece of winter armour reduces this damage by 1 dice.", 9);
            // Each bloodline tooltip ends with a heading line. handleInputEvent appends the names
            // of the held perks beneath it.
            TOOLTIPS[TROLLIOSIS] = Localization.getString(StrCat.EffectAnim, "You are infected with trolliosis and you are vulnerable to fire.\n\nTrollish bloodline perks:");
            TOOLTIPS[SHINIES] = Localization.getString(StrCat.EffectAnim, "You love shinies and you must always hold at least level x 10 gold coins or you are cursed.\n\nDraconic bloodline perks:");
            TOOLTIPS[SUSPICIOUS] = Localization.getString(StrCat.EffectAnim, "You are suspicious and your charisma is always 7 when calculating vendor prices.\n\nDemonrat bloodline perks:");
            TOOLTIPS[POSSESSED] = Localization.getString(StrCat.EffectAnim, "You are possessed and spells count you as a daemon.\n\nInfernal bloodline perks:");
            // A count of 1 uses a singular sentence, and counts 2 to 12 fill entries 144 to 154.
            // The entry for n arrows is therefore ARROWS_REMAINING + n - 1.
            TOOLTIPS[ARROWS_REMAINING] = Localization.getString(StrCat.EffectAnim, "You have 1 bolt or arrow equipped.");
            TOOLTIPS[ARROWS_REMAINING + 1] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 2);
            TOOLTIPS[ARROWS_REMAINING + 2] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 3);
            TOOLTIPS[ARROWS_REMAINING + 3] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 4);
            TOOLTIPS[ARROWS_REMAINING + 4] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 5);
            TOOLTIPS[ARROWS_REMAINING + 5] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 6);
            TOOLTIPS[ARROWS_REMAINING + 6] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 7);
            TOOLTIPS[ARROWS_REMAINING + 7] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 8);
            TOOLTIPS[ARROWS_REMAINING + 8] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 9);
            TOOLTIPS[ARROWS_REMAINING + 9] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 10);
            TOOLTIPS[ARROWS_REMAINING + 10] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", 11);
            TOOLTIPS[ARROWS_REMAINING + 11] = Localization.getString(StrCat.EffectAnim, "You have %d bolts or arrows equipped.", MAX_ARROWS);
            TOOLTIPS[MAIN_HAND_SLOWED] = Localization.getString(StrCat.EffectAnim, "Your weapon must be reloaded by resting before it can be used again.");
            TOOLTIPS[MAIN_HAND_POISON] = Localization.getString(StrCat.EffectAnim, "Your main hand weapon is poisoned.");
            TOOLTIPS[OFFHAND_POISON] = Localization.getString(StrCat.EffectAnim, "Your offhand weapon is poisoned.");
            // These two take their lookup key from Localization constants rather than from a
            // literal.
            TOOLTIPS[AMULET_COOLDOWN] = Localization.getString(StrCat.EffectAnim, Localization.AMULET_COOLDOWN_DESC);
            TOOLTIPS[TALENT_AVAILABLE] = Localization.getString(StrCat.EffectAnim, Localization.CAN_LEARN_TALENT_DESC);
        }

        /// <summary>
        /// Lays out 30 square rects of 60 pixels. Buff slot i sits at x = 240 - (i % 5) * 60, so
        /// slots run right to left from x 240 to 0, five per row, with y starting at 120 and
        /// dropping 60 per row. Debuff slots run left to right from x 728. Example: buff slot 7 is
        /// row 1, column 2, at (120, 60), and debuff slot 7 (overall slot 22) is at (848, 60).
        /// </summary>
        private static List<AnimRect> getIconRects()
        {
            List<AnimRect> result = new List<AnimRect>();
            for (int i = 0; i < BUFF_ICONS; i++)
            {
                result.Add(new AnimRect(240 - i % 5 * 60, 120 - i / 5 * 60, 60, 60, Align.Center));
            }
            for (int i = 0; i < DEBUFF_ICONS; i++)
            {
                result.Add(new AnimRect(728 + i % 5 * 60, 120 - i / 5 * 60, 60, 60, Align.Center));
            }
            return result;
        }

        /// <summary>
        /// Uses the same grid as getIconRects, but with 48-pixel rects whose y is 12 lower, so
        /// clock k overlays icon k. The order must match getIconRects because both layers share
        /// slot indexes.
        /// </summary>
        private static List<AnimRect> getClockRects()
        {
            List<AnimRect> result = new List<AnimRect>();
            for (int i = 0; i < BUFF_ICONS; i++)
            {
                result.Add(new AnimRect(240 - i % 5 * 60, 108 - i / 5 * 60, 48, 48, Align.Center));
            }
            for (int i = 0; i < DEBUFF_ICONS; i++)
            {
                result.Add(new AnimRect(728 + i % 5 * 60, 108 - i / 5 * 60, 48, 48, Align.Center));
            }
            return result;
        }

        /////////////////////////////////////////////////////////////////////////////////

        public EffectAnim() : base("EffectAnim", "rogue/images/interface/effectIcons", 0, 7, getIconRects(),
            10, 16, Align.Top)
        {
            // Makes the strip clickable so handleInputEvent receives presses and moves.
            setClickable(true);
            setZOffset(0.4f);

            // The clock layer is a child, so it is positioned and drawn with this anim. All its
            // slots start at frame 11, the same frame updateClock uses when there is no countdown.
            clockAnim = new MultiRectAnim("EffectClock", "rogue/images/interface/effectClock", 0, -5, getClockRects(), 4, 3, Align.Center);
            clockAnim.setImageIndexes(11, true);
            addChild(clockAnim);

            // One entry per slot, default-initialised with a null effect and itemEffect 0, which
            // handleInputEvent treats as having no tooltip.
            effectData = new EffectData[EFFECT_ICONS];

            // Registers this object as its own listener, so events arrive at handleInputEvent.
            addInputListener(this);
        }

        /// <summary>
        /// Rebuilds both grids from current player state. Two cursors fill slots in a fixed order:
        /// buffIndex from 0 for buffs, and nextIndex from 15 for debuffs and warnings. Each cursor
        /// advances even when its grid is full, so surplus entries are dropped rather than spilling
        /// into the other grid. Call it after anything that changes effects, equipment or talents.
        /// </summary>
        public void updateEffects()
        {
            int buffIndex = 0;
            // Starts at the first slot of the right-hand grid, which equals BUFF_ICONS.
            int nextIndex = 15;

            // Resets icons to image 0 and clocks to frame 11 before refilling. Slots not set below
            // then show nothing and yield no tooltip.
            for (int i = 0; i < EFFECT_ICONS; i++)
            {
                setImageIndexes(0, false);
                clockAnim.setImageIndexes(11, false);
            }

            // The hypothermia level is the statistic divided by 12, truncated and capped at 9.
            // Example: a value of 30 gives level 2 and tooltip 131 (2D3), with a clock of (30 + 1)
            // % 12 = 7, drawn as frame 6. Values under 12 give level 0 and no icon.
            int hypo = (int)Statistics.get(Statistic.HYPOTHERMIA) / MAX_ARROWS;
            hypo = hypo > 9 ? 9 : hypo;
            if (hypo > 0)
            {
                if (nextIndex < EFFECT_ICONS)
                {
                    // When value + 1 is a multiple of 12, the clock value is 0, which updateClock
                    // draws as frame 11.
                    setEffectData(nextIndex,
                        HYPOTHERMIA + hypo - 1,
                        (int)(Statistics.get(Statistic.HYPOTHERMIA) + 1) % MAX_ARROWS);
                }
                nextIndex++;
            }
            // Bloodline markers take the first buff slots in this order, before any Effect, so
            // they keep stable positions. The flags tested are 1, 256, 65536 and 16777216. For
            // each one, the perk flags that handleInputEvent lists are the seven bits just above
            // it.
            if (Singletons.player.hasBloodline(1L))
            {
                if (buffIndex < 15)
                {
                    // Passing MAX_ARROWS as the cooldown puts the clock on frame 11, the
                    // no-countdown frame.
                    setEffectData(buffIndex, POSSESSED, MAX_ARROWS);
                }
                buffIndex++;
            }
            if (Singletons.player.hasBloodline(256L))
            {
                if (buffIndex < 15)
                {
                    setEffectData(buffIndex, SUSPICIOUS, MAX_ARROWS);
                }
                buffIndex++;
            }
            if (Singletons.player.hasBloodline(65536L))
            {
                if (buffIndex < 15)
                {
                    setEffectData(buffIndex, SHINIES, MAX_ARROWS);
                }
                buffIndex++;
            }
            if (Singletons.player.hasBloodline(16777216L))
            {
                if (buffIndex < 15)
                {
                    setEffectData(buffIndex, TROLLIOSIS, MAX_ARROWS);
                }
                buffIndex++;
            }

            // Each Effect goes to whichever grid isBuffEffect picks, in the order Effects returns
            // them. Its type becomes both the image index and the tooltip index.
            Effects effects = Singletons.player.getEffects();
            int numEffects = effects.getEffectCount();

            for (int i = 0; i < numEffects; i++)
            {
                Effect effect = effects.getEffect(i);
                if (effect.isBuffEffect())
                {
                    if (buffIndex < 15)
                    {
                        setEffectData(buffIndex, effect);
                    }
                    buffIndex++;
                }
                else
                {
                    if (nextIndex < EFFECT_ICONS)
                    {
                        setEffectData(nextIndex, effect);
                    }
                    nextIndex++;
                }
            }

            Item item = Singletons.player.getMainHandItem();
            if (item != null)
            {
                // Mask 2047 covers poison flags 1 through 1024. If any of them is set, the weapon
                // counts as poisoned and adds a buff icon.
                if (item is Poisonable && (((Poisonable)item).getPoison() & 2047L) > 0)
                {
                    if (buffIndex < BUFF_ICONS)
                    {
                        setEffectData(buffIndex, MAIN_HAND_POISON, MAX_ARROWS);
                    }
                    buffIndex++;
                }
                // A ranged weapon that reports isSlowed shows the reload warning in the right
                // grid.
                if (item is Weapon && ((Weapon)item).isRanged() && ((Weapon)item).isSlowed())
                {
                    if (nextIndex < EFFECT_ICONS)
                    {
                        setEffectData(nextIndex, MAIN_HAND_SLOWED, MAX_ARROWS);
                    }
                    nextIndex++;
                }
            }

            Item offhand = Singletons.player.getOffhandItem();
            if (offhand != null)
            {
                // Ammunition counts only when it sits in the offhand and the main-hand weapon
                // accepts it. Counts from 1 to 12 pick ARROWS_REMAINING + count - 1, so 5 arrows
                // give entry 147. Larger stacks show no icon at all.
                if (offhand is Arrow)
                {
                    if (item != null && item is Weapon && ((Weapon)item).arrowsMatch((Arrow)offhand))
                    {
                        int ammo = offhand.getItemCount();
                        if (ammo > 0 && ammo <= MAX_ARROWS)
                        {
                            if (buffIndex < BUFF_ICONS)
                            {
                                setEffectData(buffIndex, ARROWS_REMAINING + ammo - 1, MAX_ARROWS);
                            }
                            buffIndex++;
                        }
                    }
                }

                // Offhand poison uses the same mask as the main hand and is checked independently,
                // so both poison icons can appear together.
                if (offhand is Poisonable && (((Poisonable)offhand).getPoison() & 2047L) > 0)
                {
                    if (buffIndex < 15)
                    {
                        setEffectData(buffIndex, OFFHAND_POISON, MAX_ARROWS);
                    }
                    buffIndex++;
                }
            }

            // Reads equipment slot 6. Only an Amulet there with a positive cooldown adds an icon.
            // Its cooldown drives the clock: values 1 to 12 show frames 0 to 11, and larger values
            // show frame 11.
            Item equippedAmulet = Singletons.player.getEquippedItem(6);
            if (equippedAmulet != null && equippedAmulet is Amulet && ((Amulet)equippedAmulet).getCooldown() > 0)
            {
                if (nextIndex < EFFECT_ICONS)
                {
                    setEffectData(nextIndex, AMULET_COOLDOWN, ((Amulet)equippedAmulet).getCooldown());
                }
                nextIndex++;
            }

            // Adds one TALENT_AVAILABLE icon per unspent talent choice, and none when the
            // difference is zero or negative. Six or more also marks a challenge completed, which
            // repeats on every call while the count stays that high.
            int nt = Singletons.player.getTalentChoices() - Singletons.player.getNumberOfKnownTalents();
            for (int i = 0; i < nt; i++)
            {
                if (buffIndex < 15)
                {
                    setEffectData(buffIndex, TALENT_AVAILABLE, MAX_ARROWS);
                }
                buffIndex++;
            }
            if (nt >= 6)
            {
                Achievements.setCompleted(Challenge.THE_PRODIGAL_SON, true, true);
            }

            // The setImageIndex calls above all pass false. Texture coordinates for both layers
            // are updated here, once for the whole batch.
            updateUVCoords();
            clockAnim.updateUVCoords();
        }

        /// <summary>
        /// Fills a slot from an Effect. The Effect's type selects the image and later the tooltip,
        /// and its duration drives the clock.
        /// </summary>
        private void setEffectData(int index, Effect effect)
        {
            effectData[index] = new EffectData(effect);
            setImageIndex(index, effect.getType(), false);
            updateClock(index, effect.getDuration());
        }

        /// <summary>
        /// Fills a slot from an item-effect constant such as POSSESSED or AMULET_COOLDOWN, which
        /// doubles as the image and tooltip index. The default cooldown of 12 leaves the clock on
        /// frame 11.
        /// </summary>
        private void setEffectData(int index, int itemEffect, int cooldown = 12)
        {
            effectData[index] = new EffectData(itemEffect, cooldown);
            setImageIndex(index, itemEffect, false);
            updateClock(index, cooldown);
        }

        /// <summary>
        /// Maps a remaining count to a clock frame. Counts 1 to 12 become frames 0 to 11, while 0,
        /// negatives and anything above 12 show frame 11. So a duration of 12 and a duration of 40
        /// look the same.
        /// </summary>
        private void updateClock(int index, int duration)
        {
            if (duration > 0 && duration <= MAX_ARROWS)
            {
                clockAnim.setImageIndex(index, duration - 1, false);
            }
            else
            {
                clockAnim.setImageIndex(index, 11, false);
            }
        }

        /// <summary>
        /// Handles presses, exits and moves over the strip. Other event IDs pass through the switch
        /// with no effect.
        /// </summary>
        public void handleInputEvent(InputEvent e)
        {
            switch (e.getID())
            {
                case InputEvent.MOUSE_PRESSED:
                    // While the cursor anim is shown, a left press completes its pending action
                    // and any other button acts as escape.
                    if (Singletons.cursorAnim.isVisible())
                    {
                        if (e.getButton() == InputEvent.LEFT_BUTTON)
                        {
                            Singletons.cursorAnim.finishCursorAction();
                        }
                        else if (Singletons.cursorAnim.isVisible())
                        {
                            Singletons.gameScreen.handleEscapeButton();
                        }
                    }
                    // Hands keyboard focus back to the game screen after any press, whether or not
                    // a cursor action ran.
                    if (Singletons.gameScreen.isVisible())
                    {
                        gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
                    }
                    break;

                case InputEvent.MOUSE_EXITED:
                    // Leaving the strip hides the shared default tooltip and forgets the slot, so
                    // re-entering the same slot calls setText again.
                    tooltip = -1;
                    ToolTipAnim.defaultToolTip.setVisible(false);
                    break;

                case InputEvent.MOUSE_MOVED:
                    // Turns the pointer into a slot index. Left of x 300, columns count right to
                    // left: x 10, y 70 gives row 1, column 0, so index 1 * 5 + 4 - 0 = 9. Within
                    // 300 pixels of the right edge, columns count left to right starting from slot
                    // 15. Anywhere between the grids the index stays -1.
                    int ttIndex = -1;
                    if (e.getX() < 300)
                    {
                        ttIndex = (e.getY() / 60) * 5 + 4 - (e.getX() / 60);
                    }
                    else if (e.getX() >= getWidth() - 300)
                    {
                        ttIndex = BUFF_ICONS + (e.getY() / 60) * 5 + ((e.getX() - getWidth() + 300) / 60);
                    }

                    // Only indexes inside the 30 slots reach tooltip selection. Otherwise the
                    // tooltip is left in whatever state it was.
                    if (ttIndex >= 0 && ttIndex < EFFECT_ICONS)
                    {
                        string ttText = null;
                        // Image index 0 means the last update cleared the slot, so whatever
                        // effectData still holds there is ignored.
                        if (getImageIndex(ttIndex) > 0)
                        {
                            // An Effect takes priority. Otherwise a positive itemEffect is used,
                            // and bloodline markers get extra lines added below the base text.
                            if (effectData[ttIndex].effect != null)
                            {
                                ttText = TOOLTIPS[effectData[ttIndex].effect.getType()];
                            }
                            else if (effectData[ttIndex].itemEffect > 0)
                            {
                                int itemEffect = effectData[ttIndex].itemEffect;
                                ttText = TOOLTIPS[itemEffect];
                                // Lists each held perk bloodline from flags 2 to 128 under the
                                // heading, then adds the immunity note if the player has gift 128.
                                if (itemEffect == POSSESSED)
                                {
                                    if (Singletons.player.hasBloodline(2L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(2L);
                                    }
                                    if (Singletons.player.hasBloodline(4L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(4L);
                                    }
                                    if (Singletons.player.hasBloodline(8L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(8L);
                                    }
                                    if (Singletons.player.hasBloodline(16L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(16L);
                                    }
                                    if (Singletons.player.hasBloodline(32L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(32L);
                                    }
                                    if (Singletons.player.hasBloodline(64L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(64L);
                                    }
                                    if (Singletons.player.hasBloodline(128L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(128L);
                                    }
                                    if (Singletons.player.hasGift(128L))
                                    {
                                        ttText += "\n\n" + Localization.getString(StrCat.EffectAnim, "Your gift makes you immune to the effects of the snag.");
                                    }
                                }
                                else if (itemEffect == SUSPICIOUS)
                                {
                                    // Perks for this marker are flags 512 to 32768, and the gift
                                    // checked is 131072.
                                    if (Singletons.player.hasBloodline(512L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(512L);
                                    }
                                    if (Singletons.player.hasBloodline(1024L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(1024L);
                                    }
                                    if (Singletons.player.hasBloodline(2048L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(2048L);
                                    }
                                    if (Singletons.player.hasBloodline(4096L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(4096L);
                                    }
                                    if (Singletons.player.hasBloodline(8192L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(8192L);
                                    }
                                    if (Singletons.player.hasBloodline(16384L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(16384L);
                                    }
                                    if (Singletons.player.hasBloodline(32768L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(32768L);
                                    }
                                    if (Singletons.player.hasGift(131072L))
                                    {
                                        ttText += "\n\n" + Localization.getString(StrCat.EffectAnim, "Your gift makes you immune to the effects of the snag.");
                                    }
                                }
                                else if (itemEffect == SHINIES)
                                {
                                    // Perks for this marker are flags 131072 to 8388608.
                                    if (Singletons.player.hasBloodline(131072L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(131072L);
                                    }
                                    if (Singletons.player.hasBloodline(262144L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(262144L);
                                    }
                                    if (Singletons.player.hasBloodline(524288L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(524288L);
                                    }
                                    if (Singletons.player.hasBloodline(1048576L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(1048576L);
                                    }
                                    if (Singletons.player.hasBloodline(2097152L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(2097152L);
                                    }
                                    if (Singletons.player.hasBloodline(4194304L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(4194304L);
                                    }
                                    if (Singletons.player.hasBloodline(8388608L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(8388608L);
                                    }
                                    // Gift 134217728 replaces the gold report. Otherwise the
                                    // required gold is level × 10, so a level 4 player holding 35
                                    // coins is told 40 are needed and that the curse applies,
                                    // while 40 or more reads as not cursed.
                                    if (Singletons.player.hasGift(134217728L))
                                    {
                                        ttText += "\n\n" + Localization.getString(StrCat.EffectAnim, "Your gift makes you immune to the effects of the snag.");
                                    }
                                    else if (Singletons.player.getCombinedGoldCoins() < Singletons.player.getLevel() * 10)
                                    {
                                        ttText += "\n\n" + Localization.getString(StrCat.EffectAnim, "You are currently holding %d gold coins (%d required) and you are cursed.",
                                            Singletons.player.getCombinedGoldCoins(), Singletons.player.getLevel() * 10);
                                    }
                                    else
                                    {
                                        ttText += "\n\n" + Localization.getString(StrCat.EffectAnim, "You are currently holding %d gold coins (%d required) and you are not cursed.",
                                            Singletons.player.getCombinedGoldCoins(), Singletons.player.getLevel() * 10);
                                    }
                                }
                                else if (itemEffect == TROLLIOSIS)
                                {
                                    // Perks for this marker are flags 33554432 to 2147483648, and
                                    // the gift checked is 137438953472.
                                    if (Singletons.player.hasBloodline(33554432L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(33554432L);
                                    }
                                    if (Singletons.player.hasBloodline(67108864L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(67108864L);
                                    }
                                    if (Singletons.player.hasBloodline(134217728L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(134217728L);
                                    }
                                    if (Singletons.player.hasBloodline(268435456L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(268435456L);
                                    }
                                    if (Singletons.player.hasBloodline(536870912L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(536870912L);
                                    }
                                    if (Singletons.player.hasBloodline(1073741824L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(1073741824L);
                                    }
                                    if (Singletons.player.hasBloodline(2147483648L))
                                    {
                                        ttText += "\n- " + Bloodlines.getLocalizedName(2147483648L);
                                    }
                                    if (Singletons.player.hasGift(137438953472L))
                                    {
                                        ttText += "\n\n" + Localization.getString(StrCat.EffectAnim, "Your gift makes you immune to the effects of the snag.");
                                    }
                                }
                            }
                        }
                        // Text is reset only when the hovered slot changes. The position follows
                        // the pointer on every move, with the tooltip's right edge 5 pixels left
                        // of the pointer and its y 5 less.
                        if (ttText != null)
                        {
                            if (tooltip != ttIndex)
                            {
                                tooltip = ttIndex;
                                ToolTipAnim.defaultToolTip.setText(ttText, 0);
                                ToolTipAnim.defaultToolTip.setVisible(true);
                            }
                            ToolTipAnim.defaultToolTip.setPosition(getScreenX() + e.getX() - ToolTipAnim.defaultToolTip.getWidth() - 5, getScreenY() + e.getY() - 5);
                        }
                        else
                        {
                            // A slot with no text, such as a cleared one, hides the tooltip.
                            tooltip = -1;
                            ToolTipAnim.defaultToolTip.setVisible(false);
                        }
                    }

                    // Every move is also passed on to the game screen as a new event with ID 9 at
                    // the pointer's screen position, whether or not it was over a slot.
                    if (Singletons.gameScreen.isVisible())
                    {
                        Singletons.gameScreen.handleInputEvent(new InputEvent(
                            9, Singletons.gameScreen, 0, getScreenX() + e.getX(), getScreenY() + e.getY()));
                    }
                    break;
            }
        }

        /// <summary>
        /// Records what filled one slot: either an Effect, with itemEffect 0, or an item-effect
        /// constant with a null effect and a cooldown. handleInputEvent tests effect first, then
        /// itemEffect &gt; 0.
        /// </summary>
        private struct EffectData
        {
            public Effect effect;
            public int itemEffect;
            public int cooldown;

            public EffectData(Effect effect)
            {
                this.effect = effect;
                this.itemEffect = 0;
                this.cooldown = 0;
            }

            /// <summary>
            /// The optional cooldown defaults to 0 here. setEffectData always passes one
            /// explicitly, so the default is not used there.
            /// </summary>
            public EffectData(int itemEffect, int cooldown = 0)
            {
                this.effect = null;
                this.itemEffect = itemEffect;
                this.cooldown = cooldown;
            }
        }
    }
}
