/*
 * Builds a talent's display strings from its internal name: the name and description come from the
 * talent categories, and the capitalized form keeps the first character and lowercases the rest.
 */
using System.Text;

namespace Rogue.Logic.Knowledge;

public struct TalentData
{
    public string name;
    public string localized;
    public string uppercase;
    public string lowercase;
    public string desc;

    public TalentData(string name)
    {
        this.name = name;
        localized = Localization.getString(StrCat.TalentNames, name);
        uppercase = new StringBuilder().Append(localized[0].ToString()).Append(localized.Substring(1).ToLower()).ToString();
        lowercase = localized.ToLower();
        desc = Localization.getString(StrCat.TalentDescs, name);
    }
}
