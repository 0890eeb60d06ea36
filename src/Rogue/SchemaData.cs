/*
 * Holds one crafting schema: a name, a count for each of eleven materials, and its Heritage,
 * Schematic and Statistic values. The constructor copies every argument into its field, then picks
 * a Localization string category from the heritage and looks the name up there to fill the display
 * name. Heritages without a case get a null display name.
 */
using System;

namespace Rogue{
    /// <summary>
    /// Because this is a struct, assigning or passing it copies every field, so changing a copy
    /// does not affect the original.
    /// </summary>
    public struct SchemaData{
        public string name;
        /// <summary>
        /// Each material field holds the count the schema calls for; the constructor stores these
        /// as given, with no range check.
        /// </summary>
        public int tithril;
        public int bearskin;
        public int flexweave;
        public int hardwood;
        public int scrap;
        public int soulGems;
        public int airCores;
        public int earthCores;
        public int fireCores;
        public int waterCores;
        public int runeStones;
        /// <summary>
        /// The heritage decides which string category the name is looked up in.
        /// </summary>
        public Heritage heritage;
        public Schematic schematic;
        public Statistic statistic;
        /// <summary>
        /// Only the full constructor sets this field, so a default-constructed struct leaves it
        /// null.
        /// </summary>
        public string localized;
        public SchemaData(
                string name,
                int tithril,
                int bearskin,
                int flexweave,
                int hardwood,
                int scrap,
                int soulGems,
                int airCores,
                int earthCores,
                int fireCores,
                int waterCores,
                int runeStones,
                Heritage heritage,
                Schematic schematic,
                Statistic statistic){
            this.name = name;
            this.tithril = tithril;
            this.bearskin = bearskin;
            this.flexweave = flexweave;
            this.hardwood = hardwood;
            this.scrap = scrap;
            this.soulGems = soulGems;
            this.airCores = airCores;
            this.earthCores = earthCores;
            this.fireCores = fireCores;
            this.waterCores = waterCores;
            this.runeStones = runeStones;
            this.heritage = heritage;
            this.schematic = schematic;
            this.statistic = statistic;
            // Several heritages share a category: five look up WeaponNames, two ArmourNames, four
            // AddonNames, and two ArrowNames. SOLID_PROTECTION alone uses ShieldNames, and
            // RUNE_SCHEMATICS alone uses RuneNames.
            switch(heritage){
                case Heritage.SWORDS_N_STUFF:
                    localized = Localization.getString(StrCat.WeaponNames, name);
                    break;
                case Heritage.JUST_SMASHING:
                    localized = Localization.getString(StrCat.WeaponNames, name);
                    break;
                case Heritage.HEAVY_HITTERS:
                    localized = Localization.getString(StrCat.WeaponNames, name);
                    break;
                case Heritage.FLYING_TITHRIL:
                    localized = Localization.getString(StrCat.WeaponNames, name);
                    break;
                case Heritage.COMPLEX_TENSION:
                    localized = Localization.getString(StrCat.WeaponNames, name);
                    break;
                case Heritage.SOLID_PROTECTION:
                    localized = Localization.getString(StrCat.ShieldNames, name);
                    break;
                case Heritage.HARDENED_SKULL:
                    localized = Localization.getString(StrCat.ArmourNames, name);
                    break;
                case Heritage.SMART_CLOTHING:
                    localized = Localization.getString(StrCat.ArmourNames, name);
                    break;
                case Heritage.CRY_ON_MY_SHOULDER:
                    localized = Localization.getString(StrCat.AddonNames, name);
                    break;
                case Heritage.BRACE_FOR_IMPACT:
                    localized = Localization.getString(StrCat.AddonNames, name);
                    break;
                case Heritage.HAIRY_HANDGUARDS:
                    localized = Localization.getString(StrCat.AddonNames, name);
                    break;
                case Heritage.DONT_TREAD_ON_ME:
                    localized = Localization.getString(StrCat.AddonNames, name);
                    break;
                case Heritage.ELEMENTAL_ARROWS:
                    localized = Localization.getString(StrCat.ArrowNames, name);
                    break;
                case Heritage.ELEMENTAL_BOLTS:
                    localized = Localization.getString(StrCat.ArrowNames, name);
                    break;
                case Heritage.RUNE_SCHEMATICS:
                    localized = Localization.getString(StrCat.RuneNames, name);
                    break;
                // This case splits by the name's suffix. For example, a name ending in "Helm" or
                // "Armour" is looked up in ArmourNames, and any other name in AddonNames. Because
                // EndsWith is called on the name, a null name throws here.
                case Heritage.WINTER_WARRIOR:
                    if(name.EndsWith("Helm")||name.EndsWith("Armour"))localized = Localization.getString(StrCat.ArmourNames, name);
                    else localized = Localization.getString(StrCat.AddonNames, name); 
                    break;
                // Any heritage without a case leaves the display name null, so callers must handle
                // null.
                default:
                    localized = null;
                    break;
            }
        }
    }
}
