/*
 * Defines a set of ten curse flags in bits 0 to 9 on a BitStorage base, plus a static table that
 * maps each flag to its name forms. initStaticData has to run first, because until then DATA is
 * null and ENTRIES is zero. Each lookup turns a flag into an index through BitDefines.getBit and
 * returns null for an index outside the ten entries.
 */
using System;
using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge {
    public class Curses : BitStorage {
        /// <summary>
        /// Each curse is one bit, from 0x1 for agony to 0x200 for wrath, and sets of curses are
        /// built with bitwise OR.
        /// </summary>
        public const long CURSE_OF_AGONY   = 0x0000000000000001L;
        public const long CURSE_OF_ENVY    = 0x0000000000000002L;
        public const long CURSE_OF_GLUTTONY= 0x0000000000000004L;
        public const long CURSE_OF_GREED   = 0x0000000000000008L;
        public const long CURSE_OF_HUNGER  = 0x0000000000000010L;
        public const long CURSE_OF_LUST    = 0x0000000000000020L;
        public const long CURSE_OF_PRIDE   = 0x0000000000000040L;
        public const long CURSE_OF_SLOTH   = 0x0000000000000080L;
        public const long CURSE_OF_THIRST  = 0x0000000000000100L;
        public const long CURSE_OF_WRATH   = 0x0000000000000200L;
        
        public static int ENTRIES;
        private static EffectData[] DATA;
        
        public static void initStaticData() {
            // Entries must follow the constant order, so entry i names flag 1L << i. For example,
            // CURSE_OF_WRATH (0x200, bit 9) maps to the tenth and last entry.
            DATA = new EffectData[] {
                new EffectData("Curse of Agony"  , StrCat.CurseNames),
                new EffectData("Curse of Envy"   , StrCat.CurseNames),
                new EffectData("Curse of Gluttony", StrCat.CurseNames),
                new EffectData("Curse of Greed"  , StrCat.CurseNames),
                new EffectData("Curse of Hunger" , StrCat.CurseNames),
                new EffectData("Curse of Lust"   , StrCat.CurseNames),
                new EffectData("Curse of Pride"  , StrCat.CurseNames),
                new EffectData("Curse of Sloth"  , StrCat.CurseNames),
                new EffectData("Curse of Thirst" , StrCat.CurseNames),
                new EffectData("Curse of Wrath"  , StrCat.CurseNames)
            };
            ENTRIES = DATA.Length;
        }
        
        public static String getName(long curse) {
            // A getBit result below zero or of 10 or more returns null. Because DATA.Length is
            // read, this needs initStaticData to have run.
            int bit = BitDefines.getBit(curse);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].name : null;
        }
        
        public static String getLocalizedName(long curse) {
            int bit = BitDefines.getBit(curse);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].localized : null;
        }
        
        public static String getUpperCaseName(long curse) {
            int bit = BitDefines.getBit(curse);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].uppercase : null;
        }
        
        public static String getLowerCaseName(long curse) {
            int bit = BitDefines.getBit(curse);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].lowercase : null;
        }
        
        public Curses() {}
        
        /// <summary>
        /// Passes the raw flag value straight to the BitStorage base.
        /// </summary>
        public Curses(long known) : base(known) {}
        
        public Curses(Curses curses) : base(curses) {}
        
        /// <summary>
        /// Reports ten only after initStaticData has set ENTRIES, and 0 before that.
        /// </summary>
        public override int getEntries() => ENTRIES;
    }
}
