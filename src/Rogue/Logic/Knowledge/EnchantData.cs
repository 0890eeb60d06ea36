/*
 * Describes one enchantment: its internal name with display forms, plus the localized texts used
 * to describe and name enchanted armour and weapons. Armour gets one effect and one suffix, while
 * weapons get two effects and their own suffix.
 */
using System.Text;

namespace Rogue.Logic.Knowledge;

public struct EnchantData
{
    public string name;
    public string localized;
    public string uppercase;
    public string lowercase;
    public string armourEffect;
    public string weaponEffect1;
    public string weaponEffect2;
    public string prefix;
    public string armourSuffix;
    public string weaponSuffix;

    public EnchantData(string name, string armourEffect, string weaponEffect1, string weaponEffect2, string prefix, string armourSuffix, string weaponSuffix)
    {
        this.name = name;
        localized = Localization.getString(StrCat.EnchantNames, name);
        uppercase = new StringBuilder().Append(localized[0].ToString()).Append(localized.Substring(1).ToLower()).ToString();
        lowercase = localized.ToLower();
        // Each effect, prefix and suffix argument is only a lookup key; the field stores the
        // localized text for that key, not the key itself, so the original keys are not kept on
        // the struct.
        this.armourEffect = Localization.getString(StrCat.EnchantEffects, armourEffect);
        this.weaponEffect1 = Localization.getString(StrCat.EnchantEffects, weaponEffect1);
        this.weaponEffect2 = Localization.getString(StrCat.EnchantEffects, weaponEffect2);
        this.prefix = Localization.getString(StrCat.EnchantPrefixes, prefix);
        this.armourSuffix = Localization.getString(StrCat.EnchantSuffixes, armourSuffix);
        this.weaponSuffix = Localization.getString(StrCat.EnchantSuffixes, weaponSuffix);
    }
}
