/*
 * Defines a set of 32 bloodline flags stored in a BitStorage base, with masks that split the flags
 * into eight-bit families and a static table of name forms for display. initStaticData must run
 * before any name lookup or getEntries call, because DATA starts out null and ENTRIES starts at
 * zero. Each lookup turns a flag into a table index through BitDefines.getBit and returns the
 * matching name form, or null when that index falls outside the table.
 */
using System;
using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge {
    /// <summary>
    /// The flag constants, masks and name table are static and shared by every instance; each
    /// instance only passes its own long of known flags to the BitStorage base.
    /// </summary>
    public class Bloodlines : BitStorage {
        /// <summary>
        /// Each flag is a single bit, from bit 0 for POSSESSED up to bit 31 for THICK_SKULL, so any
        /// mix of them fits in the low 32 bits of a long and is built with bitwise OR.
        /// </summary>
        public const long POSSESSED       = 0x0000000000000001L;
        public const long BACKBONE        = 0x0000000000000002L;
        public const long BLOODBORN       = 0x0000000000000004L;
        public const long FALLBACK        = 0x0000000000000008L;
        public const long REVENGE         = 0x0000000000000010L;
        public const long SERVITUDE       = 0x0000000000000020L;
        public const long SOULBURN        = 0x0000000000000040L;
        public const long WHIRLWIND       = 0x0000000000000080L;
        public const long SUSPICIOUS      = 0x0000000000000100L;
        public const long ADRENALIN       = 0x0000000000000200L;
        public const long ATHLETICS       = 0x0000000000000400L;
        public const long CHEESED         = 0x0000000000000800L;
        public const long OPENING         = 0x0000000000001000L;
        public const long RAT_FORM        = 0x0000000000002000L;
        public const long RIPOSTE         = 0x0000000000004000L;
        public const long SHADOWSTEP      = 0x0000000000008000L;
        public const long SHINIES         = 0x0000000000010000L;
        public const long ANATOMY         = 0x0000000000020000L;
        public const long BUFFERED        = 0x0000000000040000L;
        public const long CONDUCTOR       = 0x0000000000080000L;
        public const long OLD_TIMER       = 0x0000000000100000L;
        public const long SOFTBELLY       = 0x0000000000200000L;
        public const long SPINAL_TAP      = 0x0000000000400000L;
        public const long WILDFIRE        = 0x0000000000800000L;
        public const long TROLLIOSIS      = 0x0000000001000000L;
        public const long BOULDERSIGHT    = 0x0000000002000000L;
        public const long CRUUUUUUSH      = 0x0000000004000000L;
        public const long GREENSKIN       = 0x0000000008000000L;
        public const long LIVING_FLESH    = 0x0000000010000000L;
        public const long REGENERATION    = 0x0000000020000000L;
        public const long ROCK_LOBBER     = 0x0000000040000000L;
        /// <summary>
        /// Written as a long literal, 0x80000000L stays the positive value 2147483648 instead of
        /// the negative int that bit 31 would give.
        /// </summary>
        public const long THICK_SKULL     = 0x0000000080000000L;
        
        /// <summary>
        /// Each family mask covers eight consecutive flags, and INFERNAL_MASK is bits 0 to 7,
        /// POSSESSED through WHIRLWIND. For example, RAT_FORM (0x2000) AND DEMONRAT_MASK (0xFF00)
        /// gives 0x2000, which is nonzero, while RAT_FORM AND INFERNAL_MASK gives 0.
        /// </summary>
        public const long INFERNAL_MASK   = 0x00000000000000FFL;
        public const long DEMONRAT_MASK   = 0x000000000000FF00L;
        public const long DRACONIC_MASK   = 0x0000000000FF0000L;
        public const long TROLLISH_MASK   = 0x00000000FF000000L;
        /// <summary>
        /// Equals INFERNAL_MASK | DEMONRAT_MASK, so it matches any of the sixteen flags in bits 0
        /// to 15.
        /// </summary>
        public const long DEMONSPAWN_MASK = 0x000000000000FFFFL;
        
        /// <summary>
        /// Stays 0 until initStaticData fills the table, so getEntries reports no flags before
        /// then.
        /// </summary>
        public static int ENTRIES;
        private static EffectData[] DATA;
        
        public static void initStaticData() {
            // Entries follow the order of the flag constants, so entry i names flag 1L << i. A new
            // flag needs both its constant and its entry at the matching position.
            DATA = new EffectData[] {
                new EffectData("Possessed"   , StrCat.BloodlineNames),
                new EffectData("Backbone"    , StrCat.BloodlineNames),
                new EffectData("Bloodborn"   , StrCat.BloodlineNames),
                new EffectData("Fallback"    , StrCat.BloodlineNames),
                new EffectData("Revenge"     , StrCat.BloodlineNames),
                new EffectData("Servitude"   , StrCat.BloodlineNames),
                new EffectData("Soulburn"    , StrCat.BloodlineNames),
                new EffectData("Whirlwind"   , StrCat.BloodlineNames),
                new EffectData("Suspicious"  , StrCat.BloodlineNames),
                new EffectData("Adrenalin"   , StrCat.BloodlineNames),
                new EffectData("Athletics"   , StrCat.BloodlineNames),
                new EffectData("Cheesed"     , StrCat.BloodlineNames),
                new EffectData("Opening"     , StrCat.BloodlineNames),
                new EffectData("Rat Form"    , StrCat.BloodlineNames),
                new EffectData("Riposte"     , StrCat.BloodlineNames),
                new EffectData("Shadowstep"  , StrCat.BloodlineNames),
                new EffectData("Shinies"     , StrCat.BloodlineNames),
                new EffectData("Anatomy"     , StrCat.BloodlineNames),
                new EffectData("Buffered"    , StrCat.BloodlineNames),
                new EffectData("Conductor"   , StrCat.BloodlineNames),
                new EffectData("Old-timer"   , StrCat.BloodlineNames),
                new EffectData("Softbelly"   , StrCat.BloodlineNames),
                new EffectData("Spinal Tap"  , StrCat.BloodlineNames),
                new EffectData("Wildfire"    , StrCat.BloodlineNames),
                new EffectData("Trolliosis"  , StrCat.BloodlineNames),
                new EffectData("Bouldersight", StrCat.BloodlineNames),
                new EffectData("Cruuuuuush"  , StrCat.BloodlineNames),
                new EffectData("Greenskin"   , StrCat.BloodlineNames),
                new EffectData("Living Flesh", StrCat.BloodlineNames),
                new EffectData("Regeneration", StrCat.BloodlineNames),
                new EffectData("Rock Lobber" , StrCat.BloodlineNames),
                new EffectData("Thick Skull" , StrCat.BloodlineNames)
            };
            ENTRIES = DATA.Length;
        }
        
        public static String getName(long bloodline) {
            // The getBit result is used directly as the table index, and a result below zero or at
            // or past the table length returns null. DATA.Length is read here, so calling this
            // before initStaticData fails while DATA is still null.
            int bit = BitDefines.getBit(bloodline);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].name : null;
        }
        
        /// <summary>
        /// Uses the same index and bounds check as getName, but returns the localized form held in
        /// the entry.
        /// </summary>
        public static String getLocalizedName(long bloodline) {
            int bit = BitDefines.getBit(bloodline);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].localized : null;
        }
        
        public static String getUpperCaseName(long bloodline) {
            int bit = BitDefines.getBit(bloodline);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].uppercase : null;
        }
        
        public static String getLowerCaseName(long bloodline) {
            int bit = BitDefines.getBit(bloodline);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].lowercase : null;
        }
        
        public Bloodlines() {}
        
        /// <summary>
        /// Passes the raw flag value straight to the BitStorage base.
        /// </summary>
        public Bloodlines(long known) : base(known) {}
        
        public Bloodlines(Bloodlines bloodlines) : base(bloodlines) {}
        
        /// <summary>
        /// Gives the BitStorage base the flag count through the static ENTRIES, which is only
        /// correct after initStaticData.
        /// </summary>
        public override int getEntries() => ENTRIES;
    }
}
