/*
 * Describes one item kind: internal name, cost, probability and a localized name and description,
 * both looked up by the same internal name but in categories the caller chooses, so one struct
 * serves several item families.
 */
using System.Text;

namespace Rogue.Logic.Knowledge;

public struct ItemData
{
    public string name;
    public string localized;
    public string uppercase;
    public string lowercase;
    public string desc;
    public int probability;
    public int baseCost;

    public ItemData(string name, StrCat nameCat, StrCat descCat, int baseCost, int probability)
    {
        this.name = name;
        localized = Localization.getString(nameCat, name);
        uppercase = new StringBuilder().Append(localized[0].ToString()).Append(localized.Substring(1).ToLower()).ToString();
        lowercase = localized.ToLower();
        desc = Localization.getString(descCat, name);
        this.baseCost = baseCost;
        this.probability = probability;
    }
}
