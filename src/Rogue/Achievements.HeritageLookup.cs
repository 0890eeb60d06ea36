/*
 * Maps heritage names and enum values onto entries of the HERITAGES table and builds the text
 * shown for each heritage. Every accessor after getHeritage indexes HERITAGES by the enum's
 * integer value, so the enum order and the table order must stay aligned. getHeritageDesc checks
 * difficulty restrictions first, through the casual and heroic membership helpers. It then appends
 * live progress read from the current player or from Statistics for particular heritages.
 * getTitleString formats a localized title-unlock line under the challenge description category.
 */
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;

namespace Rogue
{
    public static partial class Achievements
    {
        /// <summary>
        /// Linear search over HERITAGES comparing names with string.CompareTo, which is
        /// culture-sensitive; the index of the first match is cast back to Heritage, so duplicate
        /// names resolve to the earliest entry. A null name or no match yields UNDEFINED.
        /// </summary>
        public static Heritage getHeritage(string name)
        {
            if (name != null)
            {
                for (int i = 0; i < Achievements.HERITAGES.Length; i++)
                {
                    if (Achievements.HERITAGES[i].name.CompareTo(name) == 0)
                    {
                        return (Heritage)i;
                    }
                }
            }
            return Heritage.UNDEFINED;
        }

        public static long getHeritageBit(Heritage heritage)
        {
            // The modulo wraps enum values into the 60-entry range indexed here, so for example
            // values 1 and 61 yield the same bit.
            return BitDefines.BITSL[(int)heritage % 60];
        }

        public static string getHeritageID(Heritage heritage)
        {
            return Achievements.HERITAGES[(int)heritage].steamID;
        }

        public static string getHeritageName(Heritage heritage, bool localized = false)
        {
            if (!localized)
            {
                return Achievements.HERITAGES[(int)heritage].name;
            }

            // The untranslated name doubles as the lookup key in the HeritageNames category.
            return Localization.getString(StrCat.HeritageNames, Achievements.HERITAGES[(int)heritage].name);
        }

        public static string getHeritageDesc(Heritage heritage)
        {
            // Difficulty checks run before any heritage-specific text, so a restricted heritage
            // shows only the restriction message and never its progress.
            if (Singletons.isCasual() && !Achievements.isCasualHeritage(heritage))
            {
                return Localization.getString(StrCat.HeritageDescs, "This heritage can\'t be unlocked on casual difficulty level.");
            }

            if (Singletons.isHeroic())
            {
                if (!Achievements.isHeroicHeritage(heritage))
                {
                    return Localization.getString(StrCat.HeritageDescs, "This heritage is not available on heroic difficulty level.");
                }
            }

            // Lists the heroes still missing. str starts with a newline and each missing hero adds
            // another, giving a blank line before the list. Example: if only BRUCE_FOUND is
            // incomplete, the result is desc + "\n\n- " + HEROES[1]. With no player, only the
            // single newline is appended.
            if (heritage == Heritage.HEROES_OF_HALLWOOD)
            {
                string str = "\n";
                if (Singletons.player != null)
                {
                    // The HEROES indices 0 to 8 follow the order of these event checks, so both
                    // must change together.
                    if (!Singletons.player.isCompleted(Player.GameEvent.ARNOLD_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[0];
                    }

                    if (!Singletons.player.isCompleted(Player.GameEvent.BRUCE_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[1];
                    }

                    if (!Singletons.player.isCompleted(Player.GameEvent.DOLPH_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[2];
                    }

                    if (!Singletons.player.isCompleted(Player.GameEvent.JASON_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[3];
                    }

                    if (!Singletons.player.isCompleted(Player.GameEvent.JEANNE_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[4];
                    }

                    if (!Singletons.player.isCompleted(Player.GameEvent.LYMAN_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[5];
                    }

                    if (!Singletons.player.isCompleted(Player.GameEvent.NORRIS_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[6];
                    }

                    if (!Singletons.player.isCompleted(Player.GameEvent.RANDY_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[7];
                    }

                    // Both branches append the same accumulated string; the last check only
                    // decides whether HEROES[8] is added first.
                    if (!Singletons.player.isCompleted(Player.GameEvent.SYLVIE_FOUND))
                    {
                        str = str + "\n- " + Achievements.HEROES[8];
                        return Achievements.HERITAGES[(int)heritage].desc + str;
                    }
                    else
                    {
                        return Achievements.HERITAGES[(int)heritage].desc + str;
                    }
                }
                else
                {
                    return Achievements.HERITAGES[(int)heritage].desc + str;
                }
            }
            else if (heritage == Heritage.AMULET_KNOWLEDGE)
            {
                // The knowledge branches all follow one pattern: the current count from the player
                // against that item class's ENTRIES total, appended after a blank line.
                int entries = Singletons.player.getNumberOfKnownAmulets();
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Currently known: %d/%d", new object[] { entries, Amulets.ENTRIES });
            }
            else if (heritage == Heritage.RING_KNOWLEDGE)
            {
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Currently known: %d/%d", new object[] { Singletons.player.getNumberOfKnownRings(), Rings.ENTRIES });
            }
            else if (heritage == Heritage.WAND_KNOWLEDGE)
            {
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Currently known: %d/%d", new object[] { Singletons.player.getNumberOfKnownWands(), Wands.ENTRIES });
            }
            else if (heritage == Heritage.SCROLL_KNOWLEDGE)
            {
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Currently known: %d/%d", new object[] { Singletons.player.getNumberOfKnownScrolls(), Scrolls.ENTRIES });
            }
            else if (heritage == Heritage.POTION_KNOWLEDGE)
            {
                int known = Singletons.player.getNumberOfKnownPotions();
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Currently known: %d/%d", new object[] { known, Potions.ENTRIES });
            }
            else if (heritage == Heritage.ENCHANT_KNOWLEDGE)
            {
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Currently known: %d/%d", new object[] { Singletons.player.getNumberOfKnownEnchants(), Enchants.ENTRIES });
            }
            else if (heritage == Heritage.OVER_9000)
            {
                // Shows only the current score, with no target figure.
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Current score: %d", new object[] { Singletons.player.getScore() });
            }
            else if (heritage == Heritage.PATRON_OF_ARTS)
            {
                // The donation target is fixed at 4 here rather than taken from a table.
                return Achievements.HERITAGES[(int)heritage].desc + "\n\n" + Localization.getString(StrCat.Achievements, "Items donated: %d/%d", new object[] { Statistics.get(Statistic.ITEMS_DONATED), 4 });
            }
            else if (heritage == Heritage.SPIRITUAL_GUIDANCE)
            {
                // Any count above zero reads as "Yes"; zero or negative reads as "No".
                if (Statistics.get(Statistic.SPIRIT_GUIDES) <= 0)
                {
                    return Achievements.HERITAGES[(int)heritage].desc + " " + Localization.getString(StrCat.Achievements, "No");
                }
                else
                {
                    return Achievements.HERITAGES[(int)heritage].desc + " " + Localization.getString(StrCat.Achievements, "Yes");
                }
            }
            else if (heritage == Heritage.BESTIAL_VIGOUR)
            {
                // These counter branches append the raw statistic after a space, with no
                // localization of the number.
                return Achievements.HERITAGES[(int)heritage].desc + " " + Statistics.get(Statistic.BESTIAL_REGEN).ToString();
            }
            else if (heritage == Heritage.MONSTER_CHOW)
            {
                return Achievements.HERITAGES[(int)heritage].desc + " " + Statistics.get(Statistic.MONSTERS_EATEN).ToString();
            }
            else if (heritage == Heritage.PLAGUE_RESERVE)
            {
                // Also appends the localized text stored under the TheHoardDLC key after a blank
                // line.
                return Achievements.HERITAGES[(int)heritage].desc + " " + Statistics.get(Statistic.DINGBAT_COUNTER).ToString() + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC");
            }
            else if (heritage == Heritage.HAIL_THE_POOCH)
            {
                return Achievements.HERITAGES[(int)heritage].desc + " " + Statistics.get(Statistic.WOOF_ORDERED).ToString();
            }
            else if ((int)heritage >= 99 && (int)heritage <= 104)
            {
                return Achievements.HERITAGES[(int)heritage].desc + " " + Statistics.get(Statistic.TCG_GAMES_WON).ToString();
            }
            else if (heritage != Heritage.VERMIN_LORD)
            {
                return Achievements.HERITAGES[(int)heritage].desc;
            }
            // Appends the DEMONRAT_COUNTER count and the localized text stored under the
            // BloodlinesDLC key.
            return Achievements.HERITAGES[(int)heritage].desc + " " + Statistics.get(Statistic.DEMONRAT_COUNTER).ToString() + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC");
        }

        /// <summary>
        /// Linear membership test against CASUAL_HERITAGES; a heritage listed more than once still
        /// just returns true.
        /// </summary>
        static bool isCasualHeritage(Heritage heritage)
        {
            for (int i = 0; i < Achievements.CASUAL_HERITAGES.Length; i++)
            {
                if (heritage == Achievements.CASUAL_HERITAGES[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same membership test against HEROIC_HERITAGES, used by getHeritageDesc only when the
        /// game is on heroic.
        /// </summary>
        static bool isHeroicHeritage(Heritage heritage)
        {
            for (int i = 0; i < Achievements.HEROIC_HERITAGES.Length; i++)
            {
                if (heritage == Achievements.HEROIC_HERITAGES[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the title in ChallengeTitles, substitutes it into the ChallengeDescs template,
        /// and ends with a blank line so callers can append further text directly.
        /// </summary>
        static string getTitleString(string title)
        {
            return Localization.getString(StrCat.ChallengeDescs, "Unlocks \"%s\" title.", new object[] { Localization.getString(StrCat.ChallengeTitles, title) }) + "\n\n";
        }
    }
}
