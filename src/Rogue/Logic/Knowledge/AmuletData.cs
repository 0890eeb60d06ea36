/*
 * Holds one amulet kind's fixed stats together with its display strings, which are looked up once
 * by the internal name when the value is built.
 */
using System.Text;

namespace Rogue.Logic.Knowledge;

public struct AmuletData
{
    public string name;
    public string localized;
    public string uppercase;
    public string lowercase;
    public string desc;
    public long spell;
    public int probability;
    public int baseCost;
    public int cooldown;

    public AmuletData(string name, long spell, int baseCost, int probability, int cooldown)
    {
        this.name = name;
        localized = Localization.getString(StrCat.AmuletNames, name);
        // Keeps the first character exactly as localized and lowercases the rest, so "ICE WARD"
        // becomes "Ice ward"; an empty localized string throws at the index.
        uppercase = new StringBuilder().Append(localized[0].ToString()).Append(localized.Substring(1).ToLower()).ToString();
        lowercase = localized.ToLower();
        desc = Localization.getString(StrCat.AmuletDescs, name);
        this.spell = spell;
        this.baseCost = baseCost;
        this.probability = probability;
        this.cooldown = cooldown;
    }
}
