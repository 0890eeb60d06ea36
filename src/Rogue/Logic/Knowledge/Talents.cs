/*
 * Talents are single-bit flags; the same bit indexes a table of display data built by
 * initStaticData, so bit i maps to the i-th table entry. Static helpers turn a flag into its name
 * or description, classify it as active or passive with two masks, find a flag by internal name,
 * and work out the range at which a creature can use a talent given its stats and equipment.
 * Instances are BitStorage sets of known talents and only add mask checks over the stored value.
 * initStaticData must run before any lookup or getEntries call gives meaningful results.
 */
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;

namespace Rogue.Logic.Knowledge;

public class Talents : BitStorage
{
    /// <summary>
    /// Stays 0 until initStaticData sets it to the table length, which is 33.
    /// </summary>
    public static int ENTRIES;
    /// <summary>
    /// Each constant has one bit set; AIMED_SHOT is bit 0 and each following constant is the next
    /// bit, up to SUMMON_RAT_SWARM at bit 32.
    /// </summary>
    public const long AIMED_SHOT = 1L;
    public const long MULTI_SHOT = 2L;
    public const long QUICK_SHOT = 4L;
    public const long STEADY_SHOT = 8L;
    public const long BLADE_FLURRY = 16L;
    public const long DEADLY_THROW = 32L;
    public const long HEROIC_CHARGE = 64L;
    public const long CRUSHING_BLOW = 128L;
    public const long KILLING_BLOW = 256L;
    public const long SWEEPING_BLOW = 512L;
    public const long SHIELD_BASH = 1024L;
    public const long SILENT_MOVE = 2048L;
    public const long LITERACY_COMMON = 4096L;
    public const long LITERACY_CELESTIAL = 8192L;
    public const long LITERACY_DRACONIC = 16384L;
    public const long LITERACY_INFERNAL = 32768L;
    public const long FOCUSED_CAST = 65536L;
    public const long SILENT_CAST = 131072L;
    public const long DARK_VISION = 262144L;
    public const long DUAL_WIELD = 524288L;
    public const long KEEN_EYE = 1048576L;
    public const long SIXTH_SENSE = 2097152L;
    public const long STRONG_WILL = 4194304L;
    public const long TRAP_MASTER = 8388608L;
    public const long SHAPESHIFT_WOLF = 16777216L;
    public const long SHAPESHIFT_BEAR = 33554432L;
    public const long BESTIAL_WRATH = 67108864L;
    public const long SLOW_AND_STEADY = 134217728L;
    public const long SHAPESHIFT_DINGBAT = 268435456L;
    public const long SUMMON_PLAGUE_BAT = 536870912L;
    public const long SIGN_LANGUAGE = 1073741824L;
    public const long SHAPESHIFT_DEMONRAT = 2147483648L;
    public const long SUMMON_RAT_SWARM = 4294967296L;
    /// <summary>
    /// These sit at bits 61 and 62, have no table entry and are in neither mask, so both
    /// classification checks return false for them.
    /// </summary>
    public const long EXTRA_MULTI_SHOT = 2305843009213693952L;
    public const long SEVENTH_TALENT = 4611686018427387904L;
    /// <summary>
    /// Covers bits 0–11 (AIMED_SHOT to SILENT_MOVE) plus 24, 25, 28, 29, 31 and 32, which are the
    /// shapeshift and summon talents.
    /// </summary>
    public const long ACTIVE_MASK = 7298093055L;
    /// <summary>
    /// Covers bits 12–23 plus 26, 27 and 30; together with ACTIVE_MASK it spans bits 0–32 with no
    /// overlap, so every tabled talent is exactly one kind.
    /// </summary>
    public const long PASSIVE_MASK = 1291841536L;
    private static TalentData[] DATA;

    /// <summary>
    /// Builds the table through TalentData, which reads Localization, so localized strings must be
    /// loaded first; until this runs DATA is null and every lookup throws.
    /// </summary>
    public static void initStaticData()
    {
        // Entry order must follow the bit order of the constants, because lookups use the bit
        // position as the array index.
        var data = new TalentData[]
        {
            new TalentData("Aimed Shot"),
            new TalentData("Multi Shot"),
            new TalentData("Quick Shot"),
            new TalentData("Steady Shot"),
            new TalentData("Blade Flurry"),
            new TalentData("Deadly Throw"),
            new TalentData("Heroic Charge"),
            new TalentData("Crushing Blow"),
            new TalentData("Killing Blow"),
            new TalentData("Sweeping Blow"),
            new TalentData("Shield Bash"),
            new TalentData("Silent Move"),
            new TalentData("Literacy: Common"),
            new TalentData("Literacy: Celestial"),
            new TalentData("Literacy: Draconic"),
            new TalentData("Literacy: Infernal"),
            new TalentData("Focused Cast"),
            new TalentData("Silent Cast"),
            new TalentData("Dark Vision"),
            new TalentData("Dual Wield"),
            new TalentData("Keen Eye"),
            new TalentData("Sixth Sense"),
            new TalentData("Strong Will"),
            new TalentData("Trap Master"),
            new TalentData("Shapeshift: Wolf"),
            new TalentData("Shapeshift: Bear"),
            new TalentData("Bestial Wrath"),
            new TalentData("Slow and Steady"),
            new TalentData("Shapeshift: Dingbat"),
            new TalentData("Summon Plague Bat"),
            new TalentData("Sign Language"),
            new TalentData("Shapeshift: Demonrat"),
            new TalentData("Summon Rat Swarm"),
        };
        DATA = data;
        ENTRIES = data.Length;
    }

    public static string getName(long talent)
    {
        // The flag is turned into an index and range-checked against the table, so any index
        // outside 0–32 gives null; the other name and description getters follow the same pattern.
        var bit = BitDefines.getBit(talent);
        if (bit >= 0 && bit < DATA.Length) return DATA[bit].name;

        return null;
    }

    public static string getLocalizedName(long talent)
    {
        var bit = BitDefines.getBit(talent);
        if (bit >= 0 && bit < DATA.Length) return DATA[bit].localized;

        return null;
    }

    public static string getUpperCaseName(long talent)
    {
        var bit = BitDefines.getBit(talent);
        if (bit >= 0 && bit < DATA.Length) return DATA[bit].uppercase;

        return null;
    }

    public static string getLowerCaseName(long talent)
    {
        var bit = BitDefines.getBit(talent);
        if (bit >= 0 && bit < DATA.Length) return DATA[bit].lowercase;

        return null;
    }

    public static string getDesc(long talent)
    {
        var bit = BitDefines.getBit(talent);
        if (bit >= 0 && bit < DATA.Length) return DATA[bit].desc;

        return null;
    }

    public static bool isActiveTalent(long talent)
    {
        // True when any bit of the argument is in the mask, so a combined value with one active
        // bit counts; the mask has no sign bit, so the result is never negative.
        return (talent & ACTIVE_MASK) > 0L;
    }

    public static bool isPassiveTalent(long talent)
    {
        return (talent & PASSIVE_MASK) > 0L;
    }

    /// <summary>
    /// Returns the range at which the creature can use the talent now, with 0 meaning unusable. The
    /// argument is matched against single constants, so a null creature, a negative value, a
    /// combined value or a talent without a case all give 0.
    /// </summary>
    public static int getUseRadius(Creature creature, long talent)
    {
        if (creature != null && talent >= 0L)
        {
            var mainHandItem = creature.getMainHandItem();
            var offhandItem = creature.getOffhandItem();
            switch (talent)
            {
                case 1L:
                {
                    // Aimed Shot needs positive agility and an attack radius of exactly 8, and
                    // then reaches 8.
                    if (creature.getAgilityModifier() > 0 && creature.getAttackRadius() == 8) return 8;

                    break;
                }
                case 2L:
                {
                    // Multi Shot adds a third condition to Aimed Shot's: the main-hand item,
                    // treated as a Weapon, must not be slow.
                    if (creature.getAgilityModifier() > 0 &&
                        creature.getAttackRadius() == 8 &&
                        !((Weapon)creature.getMainHandItem()).isSlow()) return 8;

                    break;
                }
                case 4L:
                {
                    if (creature.getAttackRadius() == 8 && !((Weapon)creature.getMainHandItem()).isSlow()) return 8;

                    break;
                }
                case 8L:
                {
                    if (creature.getAttackRadius() == 8) return 8;

                    break;
                }
                case 32L:
                {
                    // Deadly Throw reaches 5 when either agility or strength is positive.
                    if (creature.getAgilityModifier() > 0 || creature.getStrengthModifier() > 0) return 5;

                    break;
                }
                case 16L:
                {
                    if (creature.getAgilityModifier() > 0)
                    {
                        // For the player with THE_PANDAMONIUM completed, an empty hand counts like
                        // a small weapon, so bare hands or a single small weapon qualify.
                        if (creature == Singletons.player &&
                            Achievements.isCompleted(Heritage.THE_PANDAMONIUM))
                            if ((mainHandItem == null || mainHandItem is Weapon weapon && weapon.isSmall()) &&
                                (offhandItem == null || offhandItem is Weapon offhandWeapon && offhandWeapon.isSmall())) return 1;

                        // Otherwise both hands need small weapons, or the main hand a medium
                        // weapon with the offhand empty.
                        if (mainHandItem is Weapon && ((Weapon)mainHandItem).isSmall() && offhandItem is Weapon &&
                            ((Weapon)offhandItem).isSmall() || mainHandItem is Weapon && ((Weapon)mainHandItem).isMedium() && offhandItem == null) return 1;
                    }

                    break;
                }
                case 256L:
                case 128L:
                case 512L:
                {
                    if (creature.getStrengthModifier() > 0)
                    {
                        // Killing, Crushing and Sweeping Blow share one rule: positive strength,
                        // plus either a medium or large main-hand weapon or, for the player with
                        // the achievement, an empty main hand.
                        if (mainHandItem == null && creature == Singletons.player &&
                            Achievements.isCompleted(Heritage.THE_PANDAMONIUM)) return 1;

                        if (mainHandItem is Weapon &&
                            (((Weapon)mainHandItem).isMedium() || ((Weapon)mainHandItem).isLarge())) return 1;
                    }

                    break;
                }
                case 1024L:
                {
                    // Shield Bash needs a weapon with a shield, except that the player with the
                    // achievement may also use it with an empty offhand.
                    if (offhandItem == null && creature == Singletons.player &&
                        Achievements.isCompleted(Heritage.THE_PANDAMONIUM)) return 1;

                    if (mainHandItem is Weapon && offhandItem is Shield) return 1;

                    break;
                }
                case 64L:
                {
                    // Heroic Charge ignores stats and equipment and always reaches 3 once the
                    // creature is non-null.
                    return 3;
                }
                case 2048L:
                {
                    // Checks the player rather than the creature passed in: the player must be
                    // hidden and have bloodline 32768L, otherwise the result falls through to 0.
                    if (!Singletons.player.isHidden() || !Singletons.player.hasBloodline(32768L)) break;
                    return 2;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Compares against the internal names, not localized ones, with culture-sensitive CompareTo,
    /// and returns the BitDefines.BITSL entry at the matching index; a null or unknown name gives
    /// 0, which is no talent.
    /// </summary>
    public static long getTalentByName(string name)
    {
        if (name != null)
            for (var i = 0; i < DATA.Length; ++i)
                if (DATA[i].name.CompareTo(name) == 0)
                    return BitDefines.BITSL[i];

        return 0L;
    }

    public Talents()
    {
    }

    /// <summary>
    /// Starts with the given bit set of known talents stored by BitStorage.
    /// </summary>
    public Talents(long known)
        : base(known)
    {
    }

    public Talents(Talents talents)
        : base(talents)
    {
    }

    /// <summary>
    /// Reports the table length, so it is 0 if initStaticData has not run.
    /// </summary>
    public override int getEntries()
    {
        return ENTRIES;
    }

    public bool isActiveTalentsKnown()
    {
        // Applies the class masks to the stored bits, so this is true when at least one known
        // talent is active.
        return (getValue() & ACTIVE_MASK) > 0L;
    }

    public bool isPassiveTalentsKnown()
    {
        return (getValue() & PASSIVE_MASK) > 0L;
    }
}
