/*
 * Defines a set of nine disease flags in bits 0 to 8 on a BitStorage base, plus a static table of
 * name forms for display. initStaticData must run before lookups or getEntries, since DATA starts
 * out null and ENTRIES starts at zero. Each lookup turns a flag into an index with
 * BitDefines.getBit and returns null when that index lies outside the table.
 */
using System;
using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge {
    public class Diseases : BitStorage {
        /// <summary>
        /// There are nine single-bit flags, 0x1 through 0x100, in the same order as the name table.
        /// ROTTING_FLESH is bit 8 and the last entry.
        /// </summary>
        public const long ACHING_MUSCLE = 0x0000000000000001L;
        public const long BLOODY_FLUX   = 0x0000000000000002L;
        public const long BONE_PLAGUE   = 0x0000000000000004L;
        public const long BURNING_LUNG  = 0x0000000000000008L;
        public const long DUNGEON_FEVER = 0x0000000000000010L;
        public const long ITCHING_GROIN = 0x0000000000000020L;
        public const long PUTRID_BREATH = 0x0000000000000040L;
        public const long SWOLLEN_JOINT = 0x0000000000000080L;
        public const long ROTTING_FLESH = 0x0000000000000100L;

        public static int ENTRIES;
        private static EffectData[] DATA;
        
        public static void initStaticData() {
            // Entry i names flag 1L << i, so reordering either the constants or this list pairs
            // names with the wrong flags.
            DATA = new EffectData[] {
                new EffectData("Aching Muscle" , StrCat.DiseaseNames),
                new EffectData("Bloody Flux"   , StrCat.DiseaseNames),
                new EffectData("Bone Plague"   , StrCat.DiseaseNames),
                new EffectData("Burning Lung"  , StrCat.DiseaseNames),
                new EffectData("Dungeon Fever" , StrCat.DiseaseNames),
                new EffectData("Itching Groin" , StrCat.DiseaseNames),
                new EffectData("Putrid Breath" , StrCat.DiseaseNames),
                new EffectData("Swollen Joint" , StrCat.DiseaseNames),
                new EffectData("Rotting Flesh" , StrCat.DiseaseNames)
            };
            ENTRIES = DATA.Length;
        }
        
        public static String getName(long disease) {
            // A getBit result below zero or of 9 or more returns null. DATA.Length is read first,
            // so initStaticData must already have run.
            int bit = BitDefines.getBit(disease);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].name : null;
        }
        
        public static String getLocalizedName(long disease) {
            int bit = BitDefines.getBit(disease);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].localized : null;
        }
        
        public static String getUpperCaseName(long disease) {
            int bit = BitDefines.getBit(disease);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].uppercase : null;
        }
        
        public static String getLowerCaseName(long disease) {
            int bit = BitDefines.getBit(disease);
            return bit >= 0 && bit < DATA.Length ? DATA[bit].lowercase : null;
        }
        
        public Diseases() {}
        
        /// <summary>
        /// Passes the raw flag value straight to the BitStorage base.
        /// </summary>
        public Diseases(long known) : base(known) {}
        
        public Diseases(Diseases diseases) : base(diseases) {}
        
        /// <summary>
        /// Reports nine once initStaticData has run, and 0 before that.
        /// </summary>
        public override int getEntries() => ENTRIES;
    }
}
