/*
 * Describes one spell kind: the internal name, localized name and description from caller-chosen
 * categories, the capitalized and lowercase forms, cost, probability, and how the spell is
 * targeted and paid for.
 */
using System.Text;

namespace Rogue.Logic.Knowledge;

public struct SpellData
{
    public string name;
    public string localized;
    public string uppercase;
    public string lowercase;
    public string desc;
    public int probability;
    public int baseCost;
    public TargetType targetType;
    public CastModifier castModifier;

    /// <summary>
    /// When castModifier is omitted it becomes CastModifier.Stamina; targetType and castModifier
    /// are stored exactly as given.
    /// </summary>
    public SpellData(string name, StrCat nameCat, StrCat descCat, int baseCost, int probability, TargetType targetType, CastModifier castModifier = CastModifier.Stamina)
    {
        this.name = name;
        localized = Localization.getString(nameCat, name);
        uppercase = new StringBuilder().Append(localized[0].ToString()).Append(localized.Substring(1).ToLower()).ToString();
        lowercase = localized.ToLower();
        desc = Localization.getString(descCat, name);
        this.baseCost = baseCost;
        this.probability = probability;
        this.targetType = targetType;
        this.castModifier = castModifier;
    }
}
