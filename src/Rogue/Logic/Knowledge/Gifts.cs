using Jaldalin.Utils;

using Rogue.Logic.Creatures;

namespace Rogue.Logic.Knowledge
{
  /// <summary>
  /// Gifts you can get by making a pact with certain demons or patrons.
  /// </summary>
  public class Gifts : BitStorage
  {
    // Gifts
    public const long GIFTS_ENABLED = ((long)1 << 0);   // Enables the monster gift feature.

    // Strength gifts
    public const long MOD_SNARE = ((long)1 << 1);   // +1 modifier to snare checks.
    public const long MOD_DISARM = ((long)1 << 2);   // +1 modifier to disarm checks.
    public const long MOD_INTIMIDATE = ((long)1 << 3);   // +1 modifier to intimidation checks.
    public const long MOD_MELEE_HIT = ((long)1 << 4);   // +1 modifier to melee to-hit checks.
    public const long MOD_MELEE_DAMAGE = ((long)1 << 5);   // +1 modifier to melee damage.
    public const long REROLL_INTIMIDATE = ((long)1 << 6);   // Re-roll failed intimidate checks.
    public const long IGNORE_POSSESSED = ((long)1 << 7);   // You are not affected by the Possessed snag.
    public const long DIFF_INTIMIDATE = ((long)1 << 8);   // Intimidation difficulty is reduced by 2.
    public const long CRUSHING_SWEEP = ((long)1 << 9);    // Sweeping Blow uses Crushing Blow's modifiers.
    public const long MAGIC_RES_STR = ((long)1 << 10);    // +1 magic resistance.

    // Agility gifts
    public const long MOD_SNEAK = ((long)1 << 11);    // +1 modifier to sneak checks.
    public const long MOD_SEARCH = ((long)1 << 12);    // +1 modifier to search checks.
    public const long MOD_REFLEX = ((long)1 << 13);    // +1 modifier to reflex checks.
    public const long MOD_RANGED_HIT = ((long)1 << 14);    // +1 modifier to ranged to-hit checks.
    public const long MOD_RANGED_DAMAGE = ((long)1 << 15);    // +1 modifier to ranged damage.
    public const long REROLL_DISARMS = ((long)1 << 16);    // Re-roll failed attempts to disarm your enemy.
    public const long IGNORE_SUSPICIOUS = ((long)1 << 17);    // You are not affected by the Suspicious snag.
    public const long FORCE_DISARM_CHECK = ((long)1 << 18);    // +17% chance to force your target to take a disarm check when melee hit.
    public const long AIMED_MULTI_SHOT = ((long)1 << 19);    // Multi Shot uses Aimed Shot's modifiers.
    public const long MAGIC_RES_AGI = ((long)1 << 20);    // +1 magic resistance.

    // Stamina gifts
    public const long MOD_ENERGY_REGEN = ((long)1 << 21); // +1 modifier to energy regeneration checks.
    public const long MOD_HEALTH_REGEN = ((long)1 << 22); // +1 modifier to health regeneration checks.
    public const long MOD_MENTAL = ((long)1 << 23); // +1 modifier to mental checks.
    public const long MOD_SPELL_HIT_STA = ((long)1 << 24); // +1 modifier to spell to-hit checks.
    public const long MOD_SPELL_POWER_STA = ((long)1 << 25); // +1 modifier to spell power level.
    public const long REROLL_ENERGY_REGEN = ((long)1 << 26); // Re-roll failed energy regeneration forever.
    public const long IGNORE_SHINIES = ((long)1 << 27); // You are not affected by the Shinies snag.
    public const long REROLL_HEALTH_REGEN = ((long)1 << 28); // Re-roll failed health regeneration forever.
    public const long FULL_RESTORE_POTIONS = ((long)1 << 29); // Healing and energy potions restore you to full.
    public const long MAGIC_RES_STA = ((long)1 << 30); // +1 magic resistance.

    // Charisma gifts
    public const long PURCHASE_DISCOUNT = ((long)1 << 31); // -10% on your merchant purchases.
    public const long MOD_CHARISMA_SELL = ((long)1 << 32); // +1 charisma when using selling items.
    public const long MOD_PERSUADE = ((long)1 << 33); // +1 modifier to persuation checks.
    public const long MOD_SPELL_HIT_CHA = ((long)1 << 34); // +1 modifier to spell to-hit checks.
    public const long MOD_SPELL_POWER_CHA = ((long)1 << 35); // +1 modifier to spell power level.
    public const long REROLL_PERSUADE = ((long)1 << 36); // Re-roll failed persuade checks forever.
    public const long IGNORE_TROLLIOSIS = ((long)1 << 37); // You are not affected by the Trolliosis snag.
    public const long DIFF_PERSUADE = ((long)1 << 38); // Persuation difficulty is reduced by 2.
    public const long INFINITE_INSIGHT = ((long)1 << 39); // Potion of insight duration is (almost) infinite.
    public const long MAGIC_RES_CHA = ((long)1 << 40); // +1 magic resistance.

    // Unaligned
    public const long RESTORE_HEALTH_1 = ((long)1 << 41); // +17% chance to restore D3 additional health when resting.
    public const long RESTORE_HEALTH_2 = ((long)1 << 42); // Raises the rate to 33%.
    public const long RESTORE_HEALTH_RR = ((long)1 << 43); // Raises the rates to 50% and re-rolls failures.
    public const long REDUCE_HYPOTHERMIA_1 = ((long)1 << 44); // Reduce hypothermia damage recieved by 1 damage die.
    public const long RESTORE_HEALTH_FA = ((long)1 << 45); // Restore health without resting.
    public const long RESTORE_ENERGY_1 = ((long)1 << 46); // +17% chance to restore 1 additional energy when resting.
    public const long RESTORE_ENERGY_2 = ((long)1 << 47); // Raises the rate to 33%.
    public const long RESTORE_ENERGY_RR = ((long)1 << 48); // Raises the rates to 50% and re-rolls failures.
    public const long REDUCE_HYPOTHERMIA_2 = ((long)1 << 49); // Reduce hypothermia damage recieved by another damage die.
    public const long RESTORE_ENERGY_FA = ((long)1 << 50); // Restore energy without resting.

    // Unaligned - Chromatic and Physical gifts [IX special unaligned gift]
    public const long PHYSICAL_PEN_1 = ((long)1 << 51); // +1 penetration against physical damage. 
    public const long PHYSICAL_PEN_2 = ((long)1 << 52); // +1 more penetration against physical damage.
    public const long EFFECTIVE_TURNS = ((long)1 << 53); // Banish Daemon and Turn Undead ignore target level modifier.
    public const long CHROMATIC_PEN_1 = ((long)1L << 54); // +1 penetration against chromatic damage.
    public const long CHROMATIC_PEN_2 = ((long)1L << 55); // +1 more penetration against chromatic damage.
    public const long EFFECTIVE_CURES = ((long)1L << 56); // Cure, dispel and remove spells always remove an effect on hit.

    // Gift counts
    public static int ENTRIES;
    static int[] LEVELS; // Shared by all overlords for now.

    // Descriptions
    static string[] DATA;

    // Masks for testing if all gifts from the same group are chosen.
    public const long STRENGTH_MASK = MOD_SNARE | MOD_DISARM | MOD_INTIMIDATE | MOD_MELEE_HIT | MOD_MELEE_DAMAGE | REROLL_INTIMIDATE | IGNORE_POSSESSED | DIFF_INTIMIDATE | CRUSHING_SWEEP | MAGIC_RES_STR;
    public const long AGILITY_MASK = MOD_SNEAK | MOD_SEARCH | MOD_REFLEX | MOD_RANGED_HIT | MOD_RANGED_DAMAGE | REROLL_DISARMS | IGNORE_SUSPICIOUS | FORCE_DISARM_CHECK | AIMED_MULTI_SHOT | MAGIC_RES_AGI;
    public const long STAMINA_MASK = MOD_ENERGY_REGEN | MOD_HEALTH_REGEN | MOD_MENTAL | MOD_SPELL_HIT_STA | MOD_SPELL_POWER_STA | REROLL_ENERGY_REGEN | IGNORE_SHINIES | REROLL_HEALTH_REGEN | FULL_RESTORE_POTIONS | MAGIC_RES_STA;
    public const long CHARISMA_MASK = PURCHASE_DISCOUNT | MOD_CHARISMA_SELL | MOD_PERSUADE | MOD_SPELL_HIT_CHA | MOD_SPELL_POWER_CHA | REROLL_PERSUADE | IGNORE_TROLLIOSIS | DIFF_PERSUADE | INFINITE_INSIGHT | MAGIC_RES_CHA;
    public const long UNALIGNED_MASK = RESTORE_HEALTH_1 | RESTORE_HEALTH_2 | RESTORE_HEALTH_RR | REDUCE_HYPOTHERMIA_1 | RESTORE_HEALTH_FA | RESTORE_ENERGY_1 | RESTORE_ENERGY_2 | RESTORE_ENERGY_RR | REDUCE_HYPOTHERMIA_2 | RESTORE_ENERGY_FA | PHYSICAL_PEN_1 | PHYSICAL_PEN_2 | EFFECTIVE_TURNS | CHROMATIC_PEN_1 | CHROMATIC_PEN_2 | EFFECTIVE_CURES;
    /// <summary>
    /// GIFT_MASK includes GIFTS_ENABLED along with every gift bit, so it covers all bits from 0 to
    /// 56.
    /// </summary>
    public const long GIFT_MASK = GIFTS_ENABLED | STRENGTH_MASK | AGILITY_MASK | STAMINA_MASK | CHARISMA_MASK | UNALIGNED_MASK;

    /// <summary>
    /// Initializes this class.
    /// </summary>
    public static void initStaticData()
    {
      // The entries are indexed by bit number and must follow the constant order exactly. Entry 0
      // belongs to GIFTS_ENABLED, entry 1 to MOD_SNARE, and so on up to entry 56 for
      // EFFECTIVE_CURES. Adding a constant without adding its string here makes getDesc return the
      // wrong text or null.
      string[] data = new string[] {
          Localization.getString(StrCat.GiftDescs, "You accepted the daemon's offer and sold a piece of your soul for some gifts."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to snare checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to disarm checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to intimidation checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to melee to-hit checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to melee damage."),
          Localization.getString(StrCat.GiftDescs, "Re-roll failed intimidation checks."),
          Localization.getString(StrCat.GiftDescs, "You are not affected by the Possessed snag."),
          Localization.getString(StrCat.GiftDescs, "Intimidation difficulty is reduced by 2."),
          Localization.getString(StrCat.GiftDescs, "Sweeping Blow uses Crushing Blow's damage."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of magic resistance."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to sneak checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to search checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to reflex checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to ranged to-hit checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to ranged damage."),
          Localization.getString(StrCat.GiftDescs, "Re-roll failed attempts to disarm your enemy."),
          Localization.getString(StrCat.GiftDescs, "You are not affected by the Suspicious snag."),
          Localization.getString(StrCat.GiftDescs, "Gain 17% chance to force your target to take a disarm check on melee hit."),
          Localization.getString(StrCat.GiftDescs, "Multi Shot uses Aimed Shot's damage."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of magic resistance."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to energy regeneration checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to health regeneration checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to mental checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to stamina based spell to-hit checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to stamina based spell power level."),
          Localization.getString(StrCat.GiftDescs, "Re-roll failed energy regeneration rolls."),
          Localization.getString(StrCat.GiftDescs, "You are not affected by the Shinies snag."),
          Localization.getString(StrCat.GiftDescs, "Re-roll failed health regeneration rolls."),
          Localization.getString(StrCat.GiftDescs, "Healing and energy potions restore you to full."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of magic resistance."),
          Localization.getString(StrCat.GiftDescs, "Gain 10% discount on all purchases."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 charisma when selling items."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to persuation checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to charisma based spell to-hit checks."),
          Localization.getString(StrCat.GiftDescs, "Gain +1 modifier to charisma based spell power level."),
          Localization.getString(StrCat.GiftDescs, "Re-roll failed persuation checks."),
          Localization.getString(StrCat.GiftDescs, "You are not affected by the Trolliosis snag."),
          Localization.getString(StrCat.GiftDescs, "Persuation difficulty is reduced by 2."),
          Localization.getString(StrCat.GiftDescs, "Potion of insight duration is almost infinite."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of magic resistance."),
          Localization.getString(StrCat.GiftDescs, "Gain 17% chance to restore D3 additional health when resting."),
          Localization.getString(StrCat.GiftDescs, "Increase the chance to restore additional health when resting to 33%."),
          Localization.getString(StrCat.GiftDescs, "Increase the chance to restore additional health when resting to 50% and re-roll failures."),
          Localization.getString(StrCat.GiftDescs, "Reduce hypothermia damage dice by 1."),
          Localization.getString(StrCat.GiftDescs, "Additional health can be restored without resting.\n\nRequires all 4 neighboring major gifts to unlock."),
          Localization.getString(StrCat.GiftDescs, "Gain 17% chance to restore 1 additional energy when resting."),
          Localization.getString(StrCat.GiftDescs, "Increase the chance to restore additional energy when resting to 33%."),
          Localization.getString(StrCat.GiftDescs, "Increase the chance to restore additional energy when resting to 50% and re-roll failures."),
          Localization.getString(StrCat.GiftDescs, "Reduce hypothermia damage dice by 1."),
          Localization.getString(StrCat.GiftDescs, "Additional energy can be restored without resting.\n\nRequires all 4 neighboring major gifts to unlock."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of physical penetration."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of physical penetration."),
          Localization.getString(StrCat.GiftDescs, "Banish Daemon and Turn Undead ignore target level modifier."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of chromatic penetration."),
          Localization.getString(StrCat.GiftDescs, "Gain 1 point of chromatic penetration."),
          Localization.getString(StrCat.GiftDescs, "Cure, dispel and remove spells always remove an effect on hit.")
          };

      // ENTRIES is taken from the array length, so the count follows the description list and not
      // the constants.
      DATA = data;
      ENTRIES = data.Length;

      // One extra threshold is requested so that LEVELS can be indexed from 0 to ENTRIES
      // inclusive. With 57 entries that means indices 0-57, which getPoints and getThreshold both
      // depend on.
      LEVELS = Experience.getLevelThresholds(ENTRIES + 1, 10);
    }

    /// <summary>
    /// Returns the description of a gift (a single gift).
    /// </summary>
    /// <param name="gift"></param>
    /// <returns></returns>
    public static string getDesc(long gift)
    {
      // The gift is expected to be a single flag. Its bit position is then used directly as the
      // description index.
      int bit = BitDefines.getBit(gift);

      // A bit outside the table, such as a value with no matching description, gives null rather
      // than an exception. Callers must handle null.
      if (bit >= 0 && bit < DATA.Length)
      {
        return DATA[bit];
      }
      else
      {
        return null;
      }
    }

    // Non static parts


    /// <summary>
    /// Creates a new gifts set with no gifts since it's a new game.
    /// </summary>
    public Gifts()
    {
    }

    /// <summary>
    /// Creates a new gifts set with the given gifts.
    /// </summary>
    /// <param name="known"></param>
    public Gifts(long known)
      : base(known)
    {
    }

    /// <summary>
    /// Copy contructor.
    /// </summary>
    /// <param name="bloodlines"></param>
    public Gifts(Gifts bloodlines)
      : base(bloodlines)
    {
    }

    /// <summary>
    /// The amount of gifts shared by all overlords.
    /// </summary>
    /// <returns></returns>
    public override int getEntries()
    {
      // This returns the shared static count and not anything stored in this instance. It reads 0
      // until initStaticData has run.
      return ENTRIES;
    }

    /// <summary>
    /// Returns the level of this gift set based on the amount of fragments gained. 
    /// The minimum level that can be returned is 1. This is so because the daemon does not offer the player 
    /// to be his disciple if the player hasn't accepted at least one gift for both the jar and a trap. 
    /// Then technically by accepting the binding contract, the player already has accepted one gift. 
    /// Because we need to consider the total amount of gifts, we will never return level 0 for gifts. 
    /// Instead we return 1 and the player can just choose not to accept binding as he accepted a gift, 
    /// remembers his mistake and then does not want to accept binding.
    /// </summary>
    /// <param name="fragments"></param>
    /// <returns></returns>
    public int getPoints(int fragments)
    {
      // The loop walks from the highest level down, so the first threshold that fragments reaches
      // is the largest level earned. For example, if fragments is at or above LEVELS[3] but below
      // LEVELS[4], the result is 3.
      for (int level = ENTRIES; level >= 0; level--)
      {
        if (fragments >= LEVELS[level])
        {
          return level;
        }
      }

      // This line is reached only when fragments is below every threshold, including LEVELS[0].
      return 1;
    }

    /// <summary>
    /// Returns the threshold needed for the next level of gifts.
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int getThreshold(int level)
    {
      // The valid range is 0 to ENTRIES inclusive, which matches the ENTRIES + 1 thresholds built
      // in initStaticData. Any other level returns -1 instead of throwing.
      if (level >= 0 && level <= ENTRIES)
      {
        return LEVELS[level];
      }
      else
      {
        return -1;
      }
    }
  } // End of Gifts.
}
