using System;

using Jaldalin.Utils;

using Rogue.Logic.Creatures;

namespace Rogue.Logic.Knowledge
{
  /// <summary>
  /// Basic poison set. This set defines the poisons a character knows.
  /// </summary>
  public class Poisons : BitStorage
  {
    // Poisons
    // Note! The order is important! Don't change this!
    public const long BLINDING_POISON = ((long)1 << 0);
    public const long CHARMING_POISON = ((long)1 << 1);
    public const long CONFUSING_POISON = ((long)1 << 2);
    public const long DEADLY_POISON = ((long)1 << 3);
    public const long DEAFENING_POISON = ((long)1 << 4);
    public const long DRAINING_POISON = ((long)1 << 5);
    public const long LEECHING_POISON = ((long)1 << 6);
    public const long PARALYTIC_POISON = ((long)1 << 7);
    public const long SILENCING_POISON = ((long)1 << 8);
    public const long SLEEPING_POISON = ((long)1 << 9);
    public const long SLOWING_POISON = ((long)1 << 10);

    // A special flags that can be set only on projectiles that have some special abilities.
    // These are stored along the poison flag because the poison flag may get removed by polearms and such without
    // this data getting lost.
    public const long POTENCY_1 = ((long)1 << 60);
    public const long POTENCY_2 = ((long)1 << 61);
    public const long POTENCY_3 = ((long)1 << 62);

    // Masks

    // Used to mask all the poisons out.
    public const long EFFECT_MASK = (BLINDING_POISON | CHARMING_POISON | CONFUSING_POISON | DEADLY_POISON |
                                    DEAFENING_POISON | DRAINING_POISON | LEECHING_POISON | PARALYTIC_POISON |
                                    SILENCING_POISON | SLEEPING_POISON | SLOWING_POISON);

    // Used to mask all the potency values out.
    public const long POTENCY_MASK = (POTENCY_1 | POTENCY_2 | POTENCY_3);

    // Entries
    public static int ENTRIES;

    // Data
    static EffectData[] DATA;

    /// <summary>
    /// Initializes this class.
    /// </summary>
    public static void initStaticData()
    {
      // Names must appear in bit order: index 0 for BLINDING_POISON through index 10 for
      // SLOWING_POISON. ENTRIES is 11.
      EffectData[] data = new EffectData[] {
                     new EffectData("Blinding Poison", StrCat.PoisonNames),
                     new EffectData("Charming Poison", StrCat.PoisonNames),
                     new EffectData("Confusing Poison", StrCat.PoisonNames),
                     new EffectData("Deadly Poison", StrCat.PoisonNames),
                     new EffectData("Deafening Poison", StrCat.PoisonNames),
                     new EffectData("Draining Poison", StrCat.PoisonNames),
                     new EffectData("Leeching Poison", StrCat.PoisonNames),
                     new EffectData("Paralytic Poison", StrCat.PoisonNames),
                     new EffectData("Silencing Poison", StrCat.PoisonNames),
                     new EffectData("Sleeping Poison", StrCat.PoisonNames),
                     new EffectData("Slowing Poison", StrCat.PoisonNames)
      };

      DATA = data;
      ENTRIES = data.Length;
    }

    /// <summary>
    /// Returns the english name that is also used as a key in localization translations.
    /// </summary>
    /// <param name="poison"></param>
    /// <returns></returns>
    public static string getName(long poison)
    {
      // A single flag is expected. A value with potency bits or several poisons set is still
      // reduced to one bit position by getBit.
      int bit = BitDefines.getBit(poison);

      // A bit position with no poison, such as a potency bit, returns null.
      if (bit >= 0 && bit < DATA.Length)
      {
        return DATA[bit].name;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Returns the user friendly and localized name of the poison.
    /// </summary>
    /// <param name="poison"></param>
    /// <returns></returns>
    public static string getLocalizedName(long poison)
    {
      int bit = BitDefines.getBit(poison);

      if (bit >= 0 && bit < DATA.Length)
      {
        return DATA[bit].localized;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Returns the in upper case localized name of the poison.
    /// </summary>
    /// <param name="poison"></param>
    /// <returns></returns>
    public static string getUpperCaseName(long poison)
    {
      int bit = BitDefines.getBit(poison);

      if (bit >= 0 && bit < DATA.Length)
      {
        return DATA[bit].uppercase;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Returns the lower cased localized name of the poison.
    /// </summary>
    /// <param name="poison"></param>
    /// <returns></returns>
    public static string getLowerCaseName(long poison)
    {
      int bit = BitDefines.getBit(poison);

      if (bit >= 0 && bit < DATA.Length)
      {
        return DATA[bit].lowercase;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Returns the number of poisons on a single weapon.
    /// </summary>
    /// <param name="poison"></param>
    /// <returns></returns>
    public static int getPoisonCount(long poison)
    {
      // Values of zero or below return 0. That includes any value whose sign bit is set, even if
      // poison bits are also present.
      if (poison > 0)
      {
        int total = 0;

        // Only bits 0 to DATA.Length - 1 are counted, so potency bits never add to the total. For
        // example, DEADLY_POISON | SLOWING_POISON | POTENCY_2 gives 2.
        for (int i = 0; i < DATA.Length; i++)
        {
          long bit = BitDefines.BITSL[i];

          if ((poison & bit) > 0)
          {
            total++;
          }
        }

        return total;
      }
      else
      {
        return 0;
      }
    }

    /// <summary>
    /// Returns the poison name on an indexed item in a loot tip.
    /// </summary>
    /// <param name="poison"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string getLootTipName(long poison, int index)
    {
      if (poison > 0 && index >= 0)
      {
        int total = 0;

        // Set poisons are visited in ascending bit order, and index picks the n-th one found. For
        // example, with CHARMING_POISON | DEADLY_POISON, index 0 gives Charming and index 1 gives
        // Deadly.
        for (int i = 0; i < DATA.Length; i++)
        {
          long bit = BitDefines.BITSL[i];

          if ((poison & bit) > 0)
          {
            if (index == total)
            {
              // The single bit is passed on, not the whole value, so getLocalizedName looks up
              // exactly that poison.
              return getLocalizedName(bit);
            }

            total++;
          }
        }
      }

      // Reached when the value is not positive, index is negative, or index is at or above the
      // number of poisons set.
      return null;
    }

    /// <summary>
    /// Returns the strength (delay) of a poison. Each poison applier adds a "Potency" variable to their effect on the message.
    /// This is added as a bitflag that is a variable that's rather wasted. Strength has currently P-1 meaning, and increased
    /// hit point loss by 1 from the default setting. When poison is reapplied to a weapon, the same potency is added to the
    /// existing poison on the item. The poison strength is capped to 5 (the amount of D6 dice used by the default poison).
    /// </summary>
    /// <param name="poison"></param>
    /// <returns></returns>
    public static int getPotency(long poison)
    {
      // The potency bits are masked and then shifted down to give a small integer. For example, a
      // value built by setPoison(x, 1) has 1 << 61 set and returns 1.
      return (int)((poison & POTENCY_MASK) >> 61);
    }

    /// <summary>
    /// Sets poison to a projectile without the use of effects.
    /// </summary>
    /// <param name="poison"></param>
    /// <param name="potency"></param>
    /// <returns></returns>
    public static long setPoison(long poison, int potency)
    {
      // Potency is clamped to the range 0 to 5, and the stored value is further limited to what the
      // potency bits can hold, so out-of-range requests are silently limited rather than rejected.
      if (potency < 0)
      {
        potency = 0;
      }

      if (potency > 5)
      {
        potency = 5;
      }

      // Old potency is cleared first. OR-ing without clearing would merge the old and new values
      // into a different number.
      poison &= ~POTENCY_MASK;
      // The cast to long comes before the shift. Shifting an int by 61 would use only the low five
      // bits of the count in C#, which would put the value in the wrong place.
      poison |= (long)Math.Min(potency, (int)(POTENCY_MASK >> 61)) << 61;

      return poison;
    }

    /// <summary>
    /// Adds poison to an existing projectile without the use of an effect.
    /// </summary>
    /// <param name="oldPoison"></param>
    /// <param name="newPoison"></param>
    /// <param name="potency"></param>
    /// <returns></returns>
    public static long addPoison(long oldPoison, long newPoison, int potency)
    {
      // This uses the same 0 to 5 clamp as setPoison.
      if (potency < 0)
      {
        potency = 0;
      }

      if (potency > 5)
      {
        potency = 5;
      }

      // Potency is stripped from both inputs, so the result carries only the potency passed in.
      // Any potency already on either value is replaced, not added to.
      oldPoison &= ~POTENCY_MASK;
      newPoison &= ~POTENCY_MASK;
      oldPoison |= (long)Math.Min(potency, (int)(POTENCY_MASK >> 61)) << 61;
      // The poison sets are combined as a union. A poison already on the projectile stays, and one
      // in both inputs is still counted once.
      newPoison |= oldPoison;

      return newPoison;
    }

    // Non static parts


    /// <summary>
    /// Creates a new poisons set with no poisons (for a new character).
    /// </summary>
    public Poisons()
    {
    }

    /// <summary>
    /// Creates a new poisons set with the given poisons (bitflag).
    /// </summary>
    /// <param name="known"></param>
    public Poisons(long known)
      : base(known)
    {
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="poisons"></param>
    public Poisons(Poisons poisons)
      : base(poisons)
    {
    }

    /// <summary>
    /// The amount of poisons in the game.
    /// </summary>
    /// <returns></returns>
    public override int getEntries()
    {
      // This returns the shared static count, which is 0 until initStaticData has run.
      return ENTRIES;
    }
  } // End of Poisons.
}
