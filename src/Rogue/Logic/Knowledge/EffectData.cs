/*
 * Holds an effect's internal name with its localized, capitalized and lowercase forms, taking the
 * text from whatever string category the caller passes.
 */
using System.Text;

namespace Rogue.Logic.Knowledge;

public struct EffectData
{
    public string name;
    public string localized;
    public string uppercase;
    public string lowercase;

    public EffectData(string name, StrCat strCat)
    {
        this.name = name;
        localized = Localization.getString(strCat, name);
        uppercase = new StringBuilder().Append(localized[0].ToString()).Append(localized.Substring(1).ToLower()).ToString();
        lowercase = localized.ToLower();
    }
}
