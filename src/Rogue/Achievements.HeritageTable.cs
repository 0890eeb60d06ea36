/*
 * Builds the heritage reward table for the achievements class and also fills the static HEROES
 * list with nine localized names. It first turns talent, weapon, armour and arrow names into
 * bulleted suffix strings through Localization.getString, then creates one RewardData per
 * heritage, each with a description assembled from localized pieces. A list is either appended
 * after a description with + or passed to getString as an extra argument, and the two ways place
 * the list differently. All text is resolved while the method runs, so the returned records hold
 * fixed strings in whatever language Localization returned at that moment.
 */
namespace Rogue {
  public static partial class Achievements {
    /// <summary>
    /// Allocates a new array on every call and, as a side effect, overwrites HEROES. Calling it
    /// twice gives the caller two separate sets of RewardData and leaves HEROES pointing at the
    /// second name array. Nothing is cached, so every getString call here runs again on each call.
    /// Inserting an entry in the middle of the returned array shifts the position of every later
    /// entry, while adding at the end keeps earlier positions unchanged. Entries that belong to a
    /// DLC end with a blank line and the TheHoardDLC or BloodlinesDLC note. The Demonrat perks
    /// reuse InfernalScripDesc, the same note as the Infernal perks.
    /// </summary>
    private static RewardData[] initHeritages() { // Rogue.Achievements
      // Nine hero names, each looked up under StrCat.Achievements. The English text is only the
      // lookup key; the stored value is whatever Localization returns for it. The array is
      // assigned to the HEROES field rather than returned, and it is the only state outside the
      // result that this method changes. Adding or removing a name changes the length from nine,
      // which any code reading HEROES by position would see.
      HEROES = new string[] {
        Localization.getString(StrCat.Achievements, "Arnold from Black Field"),
        Localization.getString(StrCat.Achievements, "Bruce from Helm's Keep"),
        Localization.getString(StrCat.Achievements, "Dolph the Grove Dweller"),
        Localization.getString(StrCat.Achievements, "Jason from Wharf Manor"),
        Localization.getString(StrCat.Achievements, "Jeanne from Cloudy Dam"),
        Localization.getString(StrCat.Achievements, "Lyman the Pandamonium"),
        Localization.getString(StrCat.Achievements, "Norris the Chuckler"),
        Localization.getString(StrCat.Achievements, "Randy the Dressmaker"),
        Localization.getString(StrCat.Achievements, "Sylvie the Tall One")
      };
      // Suffix for the Wizard's Staff entry, listing four literacy talents from
      // StrCat.TalentNames. Every list in this method uses the same layout: it starts with two
      // newlines and a dash, and each later item starts with one newline and a dash. Appended to a
      // description D, it gives D, then an empty line, then one line per talent that begins with
      // "- " followed by the localized name. Lookups are made by category and key together, so the
      // same English key under another category is a different lookup.
      string last = "\n\n- " + Localization.getString(StrCat.TalentNames, "Literacy: Common")
                               + "\n- " + Localization.getString(StrCat.TalentNames, "Literacy: Celestial")
                               + "\n- " + Localization.getString(StrCat.TalentNames, "Literacy: Draconic")
                               + "\n- " + Localization.getString(StrCat.TalentNames, "Literacy: Infernal");

      // Four ranged talents, appended to the Bow and Arrows description. Like last, last6 and
      // last7, this list is joined with the + operator, so it always ends up after the localized
      // text however the translation is worded. Traced for a description D: D, an empty line, then
      // "- " plus Aimed Shot, Multi Shot, Quick Shot and Dark Vision on four lines, each in its
      // localized form.
      string last5 = "\n\n- " + Localization.getString(StrCat.TalentNames, "Aimed Shot")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Multi Shot")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Quick Shot")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Dark Vision");

      // Talents appended to the Throwing Knives description. Blade Flurry is looked up again in
      // last8. Each occurrence is its own getString call, so both lists show the same name only as
      // long as the key and the TalentNames category match in both places.
      string last6 = "\n\n- " + Localization.getString(StrCat.TalentNames, "Blade Flurry")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Deadly Throw")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Silent Move")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Dual Wield");

      // Talent list appended to the Sword and Buckler description. Crushing Blow, Sweeping Blow
      // and Shield Bash are looked up again in last8 with the same category and key.
      string last7 = "\n\n- " + Localization.getString(StrCat.TalentNames, "Heroic Charge")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Crushing Blow")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Sweeping Blow")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Shield Bash");

      // Five talents for The Pandamonium, the longest of the talent lists. Unlike last through
      // last7, this list is not appended with +. It is passed to getString as an extra argument
      // together with the description key, so where it appears in the final text depends on
      // getString and on the localized string for that key, not on the order of concatenation.
      // Changing it to the appended form would change how that description is assembled.
      string last8 = "\n\n- " + Localization.getString(StrCat.TalentNames, "Blade Flurry")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Crushing Blow")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Killing Blow")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Sweeping Blow")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Shield Bash");

      // Three shapeshift talents, the shortest list here. It is passed as the extra argument to
      // the Spiritual Guidance description, in the same way as last8, rather than appended.
      string last9 = "\n\n- " + Localization.getString(StrCat.TalentNames, "Shapeshift: Wolf")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Shapeshift: Bear")
                                + "\n- " + Localization.getString(StrCat.TalentNames, "Bestial Wrath");

      // First of twelve item lists, last10 through last21, one for each Artisans' Guild entry.
      // Each of those entries looks up the same key, whose text ends in %s, and passes its own
      // list as the argument, so one template serves all twelve. The " (*)" suffix is plain text
      // added outside getString, so it is never translated. Here the dagger line has no marker and
      // the other three lines carry it.
      string last10 = "\n\n- " + Localization.getString(StrCat.WeaponNames, "Fine Dagger")
                                + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Talon") + " (*)"
                                + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Sword") + " (*)"
                                + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Claw") + " (*)";

      // Weapon list for Just Smashing. As in last10, only the first line lacks the " (*)" marker,
      // so the axe line ends right after its localized name.
      string last11 = "\n\n- " + Localization.getString(StrCat.WeaponNames, "Fine Axe")
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Flail") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Mace") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Hammer") + " (*)";

      // Weapon list for Heavy Hitters. The marker pattern is reversed from last10 and last11: the
      // first three lines carry " (*)" and the digger line has none. The marker is concatenated
      // line by line, so moving a line keeps its marker only if the suffix moves with it.
      string last12 = "\n\n- " + Localization.getString(StrCat.WeaponNames, "Fine Mangler") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Chopper") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Crusher") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Digger");

      // Thrown weapons for Flying Tithril. In this list and in last14 through last21, an unmarked
      // line gets a single space instead of nothing. The spear line therefore reads "- ", the
      // localized name, and " " before the next newline. Compared with the unmarked lines in
      // last10 to last12, the only difference is that trailing space, which does not show on
      // screen.
      string last13 = "\n\n- " + Localization.getString(StrCat.WeaponNames, "Fine Spear") + " "
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Hatchet") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Throwing Knife") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Throwing Star") + " (*)";

      // Bows and crossbows for Complex Tension, with the same layout as last13: the first line
      // ends in a space and the other three in " (*)".
      string last14 = "\n\n- " + Localization.getString(StrCat.WeaponNames, "Fine Bow") + " "
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Recurve") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Crossbow") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.WeaponNames, "Fine Repeater") + " (*)";

      // Shield list for Solid Protection. These names are looked up in StrCat.ShieldNames, not
      // WeaponNames. Because the category is part of the lookup, a shield key placed under the
      // weapon category would be a separate lookup.
      string last15 = "\n\n- " + Localization.getString(StrCat.ShieldNames, "Fine Buckler") + " "
                                 + "\n- " + Localization.getString(StrCat.ShieldNames, "Fine Target") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ShieldNames, "Fine Shield") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ShieldNames, "Fine Barrier") + " (*)";

      // Head armour for Hardened Skull, the longest list at eight lines: four caps, each ending in
      // a space, then four helms marked " (*)". All eight come from StrCat.ArmourNames. The list
      // itself is an empty line followed by eight bullet lines, and it is passed as the template
      // argument like the other Artisans' Guild lists.
      string last16 = "\n\n- " + Localization.getString(StrCat.ArmourNames, "Fine Padded Cap") + " "
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Leather Cap") + " "
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Studded Cap") + " "
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Plate Cap") + " "
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Leather Helm") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Studded Helm") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Chain Helm") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Plate Helm") + " (*)";

      // Body armour for Smart Clothing: five lines from StrCat.ArmourNames, of which only the
      // padded line is unmarked and ends in a space.
      string last17 = "\n\n- " + Localization.getString(StrCat.ArmourNames, "Fine Padded Armour") + " "
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Leather Armour") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Studded Armour") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Chain Armour") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Fine Plate Armour") + " (*)";

      // Spaulders for Cry On My Shoulder. This list and the next three use StrCat.AddonNames, a
      // category separate from the ArmourNames used by last16 and last17. Each follows the same
      // five-line pattern: padded, unmarked with a trailing space, then four marked lines.
      string last18 = "\n\n- " + Localization.getString(StrCat.AddonNames, "Fine Padded Spaulders") + " "
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Leather Spaulders") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Studded Spaulders") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Chain Spaulders") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Plate Spaulders") + " (*)";

      // Vambraces for Brace For Impact, with the same five-line pattern and AddonNames category as
      // last18.
      string last19 = "\n\n- " + Localization.getString(StrCat.AddonNames, "Fine Padded Vambraces") + " "
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Leather Vambraces") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Studded Vambraces") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Chain Vambraces") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Plate Vambraces") + " (*)";

      // Hand armour for Hairy Handguards. The last line uses a gauntlets key rather than gloves,
      // so the keys are not one item word with a changing material prefix. Each must match its
      // lookup key exactly.
      string last20 = "\n\n- " + Localization.getString(StrCat.AddonNames, "Fine Padded Gloves") + " "
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Leather Gloves") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Studded Gloves") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Chain Gloves") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Plate Gauntlets") + " (*)";

      // Footwear for Don't Tread On Me, the last of the twelve Artisans' Guild lists. Like last20,
      // its final line uses a different item word, sabatons, from the four lines above it.
      string last21 = "\n\n- " + Localization.getString(StrCat.AddonNames, "Fine Padded Boots") + " "
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Leather Boots") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Studded Boots") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Chain Boots") + " (*)"
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Fine Plate Sabatons") + " (*)";

      // Four arrow types from StrCat.ArrowNames, passed as the extra argument to the Elemental
      // Arrows description. No line has a marker or a trailing space, so each bullet ends at the
      // item name.
      string last22 = "\n\n- " + Localization.getString(StrCat.ArrowNames, "Flaming Arrow")
                                 + "\n- " + Localization.getString(StrCat.ArrowNames, "Freezing Arrow")
                                 + "\n- " + Localization.getString(StrCat.ArrowNames, "Shocking Arrow")
                                 + "\n- " + Localization.getString(StrCat.ArrowNames, "Knockout Arrow");

      // Bolt versions of the last22 items, also from StrCat.ArrowNames, passed as the argument to
      // the Elemental Bolts description.
      string last23 = "\n\n- " + Localization.getString(StrCat.ArrowNames, "Flaming Bolt")
                                 + "\n- " + Localization.getString(StrCat.ArrowNames, "Freezing Bolt")
                                 + "\n- " + Localization.getString(StrCat.ArrowNames, "Shocking Bolt")
                                 + "\n- " + Localization.getString(StrCat.ArrowNames, "Knockout Bolt");

      // Six winter pieces for Winter Warrior. This is the only list that mixes categories: the
      // helm and the armour come from StrCat.ArmourNames and the other four from
      // StrCat.AddonNames, the same split between item kinds as in last16 through last21. The list
      // goes into getString as the argument, and the TheHoardDLC note is appended after getString
      // returns. The final text is therefore what getString yields for the description and list,
      // then an empty line, then the note.
      string last24 = "\n\n- " + Localization.getString(StrCat.ArmourNames, "Winter Helm")
                                 + "\n- " + Localization.getString(StrCat.ArmourNames, "Winter Armour")
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Winter Spaulders")
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Winter Vambraces")
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Winter Gloves")
                                 + "\n- " + Localization.getString(StrCat.AddonNames, "Winter Boots");

      // Each RewardData gets an identifier, null, an unlocalized title and the description built
      // here; every entry passes null second. The identifier does not derive from the title:
      // COMMON_LITERACY pairs with The Seventh Talent. A description is a plain lookup, a lookup
      // with an argument (a number, a named threshold or another localized string), a lookup plus
      // appended text, or for perks the perk text, a scrip note and BloodlinesDLC, joined by
      // "\n\n". The five booster packs share BoosterPackDesc and differ only by argument (10,
      // ELEMENTAL_THRESHOLD, 30, 40, SWAMP_THRESHOLD), so that one text must read correctly for
      // each.
      return new RewardData[] {
        new RewardData("WIZARD_STAFF", null, "Wizard's Staff", Localization.getString(StrCat.HeritageDescs, "Wizard's Staff") + last),
        new RewardData("BOW_AND_ARROWS", null, "Bow and Arrows", Localization.getString(StrCat.HeritageDescs, "Bow and Arrows") + last5),
        new RewardData("THROWING_KNIVES", null, "Throwing Knives", Localization.getString(StrCat.HeritageDescs, "Throwing Knives") + last6),
        new RewardData("SWORD_AND_BUCKLER", null, "Sword and Buckler", Localization.getString(StrCat.HeritageDescs, "Sword and Buckler") + last7),
        new RewardData("LEATHER_ARMOUR_SET", null, "Leather Armour Set", Localization.getString(StrCat.HeritageDescs, "Leather Armour Set")),
        new RewardData("POTION_OF_ANTIDOTE", null, "Potion of Antidote", Localization.getString(StrCat.HeritageDescs, "Potion of Antidote", 7)),
        new RewardData("POTION_OF_HEALING", null, "Potion of Healing", Localization.getString(StrCat.HeritageDescs, "Potion of Healing", HEALING_THRESHOLD)),
        new RewardData("COMMON_LITERACY", null, "The Seventh Talent", Localization.getString(StrCat.HeritageDescs, "The Seventh Talent")),
        new RewardData("THE_INTERFACE_DOG", null, "The Interface Dog", Localization.getString(StrCat.HeritageDescs, "The Interface Dog")),
        new RewardData("THE_SILVER_SPOON", null, "The Silver Spoon", Localization.getString(StrCat.HeritageDescs, "The Silver Spoon")),
        new RewardData("ONE_STRANGE_TRIP", null, "One Strange Trip", Localization.getString(StrCat.HeritageDescs, "One Strange Trip")),
        new RewardData("THE_PANDAMONIUM", null, "The Pandamonium", Localization.getString(StrCat.HeritageDescs, "The Pandamonium", last8)),
        new RewardData("ARCANE_GIMMICKRY", null, "Arcane Gimmickry", Localization.getString(StrCat.HeritageDescs, "Arcane Gimmickry")),
        new RewardData("LIGHTNING_REFLEXES", null, "Lightning Reflexes", Localization.getString(StrCat.HeritageDescs, "Lightning Reflexes")),
        new RewardData("HEROES_OF_HALLWOOD", null, "Heroes of Hallwood", Localization.getString(StrCat.HeritageDescs, "Heroes of Hallwood")),
        new RewardData("FIRE_RESISTANT", null, "Fire Resistant", Localization.getString(StrCat.HeritageDescs, "Fire Resistant", ELEMENTAL_THRESHOLD)),
        new RewardData("FROST_RESISTANT", null, "Frost Resistant", Localization.getString(StrCat.HeritageDescs, "Frost Resistant", ELEMENTAL_THRESHOLD)),
        new RewardData("SHOCK_RESISTANT", null, "Shock Resistant", Localization.getString(StrCat.HeritageDescs, "Shock Resistant", ELEMENTAL_THRESHOLD)),
        new RewardData("POISON_RESISTANT", null, "Poison Resistant", Localization.getString(StrCat.HeritageDescs, "Poison Resistant", NATURAL_THRESHOLD)),
        new RewardData("DISEASE_RESISTANT", null, "Disease Resistant", Localization.getString(StrCat.HeritageDescs, "Disease Resistant", NATURAL_THRESHOLD)),
        new RewardData("BLISSFUL_IGNORANCE", null, "Blissful Ignorance", Localization.getString(StrCat.HeritageDescs, "Blissful Ignorance")),
        new RewardData("CELESTIAL_MASTERY", null, "Celestial Mastery", Localization.getString(StrCat.HeritageDescs, "Celestial Mastery")),
        new RewardData("DRACONIC_MASTERY", null, "Draconic Mastery", Localization.getString(StrCat.HeritageDescs, "Draconic Mastery")),
        new RewardData("INFERNAL_MASTERY", null, "Infernal Mastery", Localization.getString(StrCat.HeritageDescs, "Infernal Mastery")),
        new RewardData("ARCANE_MASTERY", null, "Arcane Mastery", Localization.getString(StrCat.HeritageDescs, "Arcane Mastery")),
        new RewardData("BESTIAL_MASTERY", null, "Bestial Mastery", Localization.getString(StrCat.HeritageDescs, "Bestial Mastery")),
        new RewardData("ABYSSAL_MASTERY", null, "Abyssal Mastery", Localization.getString(StrCat.HeritageDescs, "Abyssal Mastery")),
        new RewardData("AMULET_KNOWLEDGE", null, "Amulet Knowledge", Localization.getString(StrCat.HeritageDescs, "Amulet Knowledge")),
        new RewardData("RING_KNOWLEDGE", null, "Ring Knowledge", Localization.getString(StrCat.HeritageDescs, "Ring Knowledge")),
        new RewardData("WAND_KNOWLEDGE", null, "Wand Knowledge", Localization.getString(StrCat.HeritageDescs, "Wand Knowledge")),
        new RewardData("SCROLL_KNOWLEDGE", null, "Scroll Knowledge", Localization.getString(StrCat.HeritageDescs, "Scroll Knowledge")),
        new RewardData("POTION_KNOWLEDGE", null, "Potion Knowledge", Localization.getString(StrCat.HeritageDescs, "Potion Knowledge")),
        new RewardData("ENCHANT_KNOWLEDGE", null, "Enchant Knowledge", Localization.getString(StrCat.HeritageDescs, "Enchant Knowledge")),
        new RewardData("DEFILE_THIS", null, "Defile This", Localization.getString(StrCat.HeritageDescs, "Defile This")),
        new RewardData("HEALTHY_DIET", null, "Healthy Diet", Localization.getString(StrCat.HeritageDescs, "Healthy Diet")),
        new RewardData("MIGHTY_HULK", null, "Mighty Hulk", Localization.getString(StrCat.HeritageDescs, "Mighty Hulk")),
        new RewardData("LOOSE_WEIGHT", null, "Loose Weight", Localization.getString(StrCat.HeritageDescs, "Loose Weight")),
        new RewardData("THE_WANDERER", null, "The Wanderer", Localization.getString(StrCat.HeritageDescs, "The Wanderer")),
        new RewardData("THREE_TAILS", null, "Three Tails", Localization.getString(StrCat.HeritageDescs, "Three Tails")),
        new RewardData("THE_PINK_ORDER", null, "The Pink Order", Localization.getString(StrCat.HeritageDescs, "The Pink Order", Localization.getString(StrCat.Achievements, "I love pink"))),
        new RewardData("BIG_BADA_BOOM", null, "Big Bada Boom", Localization.getString(StrCat.HeritageDescs, "Big Bada Boom")),
        new RewardData("OVER_9000", null, "Over 9000", Localization.getString(StrCat.HeritageDescs, "Over 9000")),
        new RewardData("GURMURS_END", null, "Gurmur's End", Localization.getString(StrCat.HeritageDescs, "Gurmur's End")),
        new RewardData("CANIS_WOOFUS", null, "Canis Woofus", Localization.getString(StrCat.HeritageDescs, "Canis Woofus")),
        new RewardData("FAMILIARIPATHY", null, "Familiaripathy", Localization.getString(StrCat.HeritageDescs, "Familiaripathy")),
        new RewardData("TRAPS_ARE_BAD", null, "Traps Are Bad", Localization.getString(StrCat.HeritageDescs, "Traps Are Bad")),
        new RewardData("HARDENED_SKIN", null, "Hardened Skin", Localization.getString(StrCat.HeritageDescs, "Hardened Skin")),
        new RewardData("WINTER_FUR_COAT", null, "Winter Fur Coat", Localization.getString(StrCat.HeritageDescs, "Winter Fur Coat")),
        new RewardData("ARCTIC_FUR_COAT", null, "Arctic Fur Coat", Localization.getString(StrCat.HeritageDescs, "Arctic Fur Coat")),
        new RewardData("FEROCIOUS_BITE", null, "Ferocious Bite", Localization.getString(StrCat.HeritageDescs, "Ferocious Bite")),
        new RewardData("SHARPENED_FANGS", null, "Sharpened Fangs", Localization.getString(StrCat.HeritageDescs, "Sharpened Fangs")),
        new RewardData("RARE_BREED", null, "Rare Breed", Localization.getString(StrCat.HeritageDescs, "Rare Breed")),
        new RewardData("EPIC_BREED", null, "Epic Breed", Localization.getString(StrCat.HeritageDescs, "Epic Breed")),
        new RewardData("CRAFTALICIOUS", null, "Craftalicious", Localization.getString(StrCat.HeritageDescs, "Craftalicious")),
        new RewardData("SWORDS_N_STUFF", null, "Swords 'n Stuff", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last10)),
        new RewardData("JUST_SMASHING", null, "Just Smashing", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last11)),
        new RewardData("HEAVY_HITTERS", null, "Heavy Hitters", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last12)),
        new RewardData("FLYING_TITHRIL", null, "Flying Tithril", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last13)),
        new RewardData("COMPLEX_TENSION", null, "Complex Tension", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last14)),
        new RewardData("SOLID_PROTECTION", null, "Solid Protection", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last15)),
        new RewardData("HARDENED_SKULL", null, "Hardened Skull", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last16)),
        new RewardData("SMART_CLOTHING", null, "Smart Clothing", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last17)),
        new RewardData("CRY_ON_MY_SHOULDER", null, "Cry On My Shoulder", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last18)),
        new RewardData("BRACE_FOR_IMPACT", null, "Brace For Impact", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last19)),
        new RewardData("HAIRY_HANDGUARDS", null, "Hairy Handguards", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last20)),
        new RewardData("DONT_TREAD_ON_ME", null, "Don't Tread On Me", Localization.getString(StrCat.HeritageDescs, "Artisans' Guild now crafts blessed versions of the following items:%s", last21)),
        new RewardData("PATRON_OF_ARTS", null, "Patron of Arts", Localization.getString(StrCat.HeritageDescs, "Patron of Arts")),
        new RewardData("SPIRITUAL_GUIDANCE", null, "Spiritual Guidance", Localization.getString(StrCat.HeritageDescs, "Spiritual Guidance", last9)),
        new RewardData("BESTIAL_VIGOUR", null, "Bestial Vigour", Localization.getString(StrCat.HeritageDescs, "Bestial Vigour", VIGOUR_THRESHOLD)),
        new RewardData("LEADER_OF_THE_PACK", null, "Leader of the Pack", Localization.getString(StrCat.HeritageDescs, "Leader of the Pack", 6)),
        new RewardData("THATS_GRIZZLY", null, "That's Grizzly", Localization.getString(StrCat.HeritageDescs, "That's Grizzly")),
        new RewardData("URSUS_HORRIBILIS", null, "Ursus Horribilis", Localization.getString(StrCat.HeritageDescs, "Ursus Horribilis")),
        new RewardData("BLOOD_FRENZY", null, "Blood Frenzy", Localization.getString(StrCat.HeritageDescs, "Blood Frenzy")),
        new RewardData("LUPINE_GRACE", null, "Lupine Grace", Localization.getString(StrCat.HeritageDescs, "Lupine Grace")),
        new RewardData("VAMPIRIC_BITE", null, "Vampiric Bite", Localization.getString(StrCat.HeritageDescs, "Vampiric Bite")),
        new RewardData("FACE_MUNCHER", null, "Face Muncher", Localization.getString(StrCat.HeritageDescs, "Face Muncher")),
        new RewardData("MONSTER_CHOW", null, "Monster Chow", Localization.getString(StrCat.HeritageDescs, "Monster Chow", 3)),
        new RewardData("SECOND_AMENDMENT", null, "Second Amendment", Localization.getString(StrCat.HeritageDescs, "Second Amendment")),
        new RewardData("RISE_OF_FAIRIES", null, "Rise of Fairies", Localization.getString(StrCat.HeritageDescs, "Rise of Fairies")),
        new RewardData("WESTER_WORSHIPPER", null, "Wester Worshipper", Localization.getString(StrCat.HeritageDescs, "Wester Worshipper")),
        new RewardData("BALTHARS_DAY", null, "Balthar's Day", Localization.getString(StrCat.HeritageDescs, "Balthar's Day") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("THE_SHROOM_BAWL", null, "The Shroom Bawl", Localization.getString(StrCat.HeritageDescs, "The Shroom Bawl") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("SKALDIRS_FATE", null, "Skaldir's Fate", Localization.getString(StrCat.HeritageDescs, "Skaldir's Fate") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("SPAULDER_COLLECTOR", null, "Spaulder Collector", Localization.getString(StrCat.HeritageDescs, "Spaulder Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("VAMBRACE_COLLECTOR", null, "Vambrace Collector", Localization.getString(StrCat.HeritageDescs, "Vambrace Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("GLOVE_COLLECTOR", null, "Glove Collector", Localization.getString(StrCat.HeritageDescs, "Glove Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("BOOT_COLLECTOR", null, "Boot Collector", Localization.getString(StrCat.HeritageDescs, "Boot Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("AMULET_COLLECTOR", null, "Amulet Collector", Localization.getString(StrCat.HeritageDescs, "Amulet Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("RING_COLLECTOR", null, "Ring Collector", Localization.getString(StrCat.HeritageDescs, "Ring Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("CHARM_COLLECTOR", null, "Charm Collector", Localization.getString(StrCat.HeritageDescs, "Charm Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("RUNE_COLLECTOR", null, "Rune Collector", Localization.getString(StrCat.HeritageDescs, "Rune Collector") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("AURELIUS_FEVER", null, "Aurelius Fever", Localization.getString(StrCat.HeritageDescs, "Aurelius Fever")),
        new RewardData("DINGBATS_DOOM", null, "Dingbat's Doom", Localization.getString(StrCat.HeritageDescs, "Dingbat's Doom") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("PLAGUE_RESERVE", null, "Plague Reserve", Localization.getString(StrCat.HeritageDescs, "Plague Reserve", 42)),
        new RewardData("EXPANDED_MIND", null, "Expanded Mind", Localization.getString(StrCat.HeritageDescs, "Expanded Mind") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("SPIKE_PROTEINS", null, "Spike Proteins", Localization.getString(StrCat.HeritageDescs, "Spike Proteins") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("TRANSBAT_CUTIE", null, "Transbat Cutie", Localization.getString(StrCat.HeritageDescs, "Transbat Cutie") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("HAIL_THE_POOCH", null, "Hail the Pooch", Localization.getString(StrCat.HeritageDescs, "Hail the Pooch", POOCH_THRESHOLD)),
        new RewardData("TRAGICAL_GATHERING", null, "Tragical Gathering", Localization.getString(StrCat.HeritageDescs, "Tragical Gathering")),
        new RewardData("BOOSTER_PACK_I", null, "Booster Pack I", Localization.getString(StrCat.HeritageDescs, "BoosterPackDesc", 10)),
        new RewardData("BOOSTER_PACK_II", null, "Booster Pack II", Localization.getString(StrCat.HeritageDescs, "BoosterPackDesc", ELEMENTAL_THRESHOLD)),
        new RewardData("BOOSTER_PACK_III", null, "Booster Pack III", Localization.getString(StrCat.HeritageDescs, "BoosterPackDesc", 30)),
        new RewardData("BOOSTER_PACK_IV", null, "Booster Pack IV", Localization.getString(StrCat.HeritageDescs, "BoosterPackDesc", 40)),
        new RewardData("BOOSTER_PACK_V", null, "Booster Pack V", Localization.getString(StrCat.HeritageDescs, "BoosterPackDesc", SWAMP_THRESHOLD)),
        new RewardData("PREMADE_DECK", null, "Premade Deck", Localization.getString(StrCat.HeritageDescs, "Premade Deck", 25)),
        new RewardData("FOILED_PRECIOUS", null, "Foiled Precious", Localization.getString(StrCat.HeritageDescs, "Foiled Precious")),
        new RewardData("BEBE_LE_FROG", null, "Bebe le Frog", Localization.getString(StrCat.HeritageDescs, "Bebe le Frog")),
        new RewardData("CARD_COLLECTOR", null, "Card Collector", Localization.getString(StrCat.HeritageDescs, "Card Collector")),
        new RewardData("SOULHUNTERS_BAG", null, "Soulhunter's Bag", Localization.getString(StrCat.HeritageDescs, "Soulhunter's Bag") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("SCRAP_POUCH", null, "Scrap Pouch", Localization.getString(StrCat.HeritageDescs, "Scrap Pouch") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("BOOMERAX", null, "Boomerax", Localization.getString(StrCat.HeritageDescs, "Boomerax") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("GHOULBANE", null, "Ghoulbane", Localization.getString(StrCat.HeritageDescs, "Ghoulbane") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("GAWDHAMMER", null, "G'awdmer", Localization.getString(StrCat.HeritageDescs, "G'awdmer") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("BLOODLETTER", null, "Bloodletter", Localization.getString(StrCat.HeritageDescs, "Bloodletter") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("WOLFSBANE", null, "Wolfsbane", Localization.getString(StrCat.HeritageDescs, "Wolfsbane") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("ELEMENTAL_ARROWS", null, "Elemental Arrows", Localization.getString(StrCat.HeritageDescs, "Elemental Arrows", last22)),
        new RewardData("ELEMENTAL_BOLTS", null, "Elemental Bolts", Localization.getString(StrCat.HeritageDescs, "Elemental Bolts", last23)),
        new RewardData("BADAKATHS_END", null, "Badakath's End", Localization.getString(StrCat.HeritageDescs, "Badakath's End")),
        new RewardData("INFERNAL_BLOODLINE", null, "Infernal Bloodline", Localization.getString(StrCat.HeritageDescs, "Infernal Bloodline") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_BACKBONE", null, "Perk: Backbone", Localization.getString(StrCat.HeritageDescs, "Perk: Backbone") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_BLOODBORN", null, "Perk: Bloodborn", Localization.getString(StrCat.HeritageDescs, "Perk: Bloodborn") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_FALLBACK", null, "Perk: Fallback", Localization.getString(StrCat.HeritageDescs, "Perk: Fallback") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_REVENGE", null, "Perk: Revenge", Localization.getString(StrCat.HeritageDescs, "Perk: Revenge") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_SERVITUDE", null, "Perk: Servitude", Localization.getString(StrCat.HeritageDescs, "Perk: Servitude") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_SOULBURN", null, "Perk: Soulburn", Localization.getString(StrCat.HeritageDescs, "Perk: Soulburn") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_WHIRLWIND", null, "Perk: Whirlwind", Localization.getString(StrCat.HeritageDescs, "Perk: Whirlwind") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("DEMONRAT_BLOODLINE", null, "Demonrat Bloodline", Localization.getString(StrCat.HeritageDescs, "Demonrat Bloodline") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_ADRENALIN", null, "Perk: Adrenalin", Localization.getString(StrCat.HeritageDescs, "Perk: Adrenalin") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_ATHLETICS", null, "Perk: Athletics", Localization.getString(StrCat.HeritageDescs, "Perk: Athletics") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_CHEESED", null, "Perk: Cheesed", Localization.getString(StrCat.HeritageDescs, "Perk: Cheesed") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_OPENING", null, "Perk: Opening", Localization.getString(StrCat.HeritageDescs, "Perk: Opening") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_RAT_FORM", null, "Perk: Rat Form", Localization.getString(StrCat.HeritageDescs, "Perk: Rat Form") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_RIPOSTE", null, "Perk: Riposte", Localization.getString(StrCat.HeritageDescs, "Perk: Riposte") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_SHADOWSTEP", null, "Perk: Shadowstep", Localization.getString(StrCat.HeritageDescs, "Perk: Shadowstep") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "InfernalScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("SCAVENGER", null, "Scavenger", Localization.getString(StrCat.HeritageDescs, "Scavenger") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("VERMIN_LORD", null, "Vermin Lord", Localization.getString(StrCat.HeritageDescs, "Vermin Lord", 42)),
        new RewardData("SUFFERING", null, "Suffering", Localization.getString(StrCat.HeritageDescs, "Suffering") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("DRACONIC_BLOODLINE", null, "Draconic Bloodline", Localization.getString(StrCat.HeritageDescs, "Draconic Bloodline") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_ANATOMY", null, "Perk: Anatomy", Localization.getString(StrCat.HeritageDescs, "Perk: Anatomy") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "DraconicScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_BUFFERED", null, "Perk: Buffered", Localization.getString(StrCat.HeritageDescs, "Perk: Buffered") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "DraconicScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_CONDUCTOR", null, "Perk: Conductor", Localization.getString(StrCat.HeritageDescs, "Perk: Conductor") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "DraconicScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_OLD_TIMER", null, "Perk: Old-timer", Localization.getString(StrCat.HeritageDescs, "Perk: Old-timer") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "DraconicScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_SOFTBELLY", null, "Perk: Softbelly", Localization.getString(StrCat.HeritageDescs, "Perk: Softbelly") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "DraconicScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_SPINAL_TAP", null, "Perk: Spinal Tap", Localization.getString(StrCat.HeritageDescs, "Perk: Spinal Tap") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "DraconicScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_WILDFIRE", null, "Perk: Wildfire", Localization.getString(StrCat.HeritageDescs, "Perk: Wildfire") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "DraconicScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("TROLLISH_BLOODLINE", null, "Trollish Bloodline", Localization.getString(StrCat.HeritageDescs, "Trollish Bloodline") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_BOULDERSIGHT", null, "Perk: Bouldersight", Localization.getString(StrCat.HeritageDescs, "Perk: Bouldersight") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TrollishScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_CRUUUUUUSH", null, "Perk: Cruuuuuush", Localization.getString(StrCat.HeritageDescs, "Perk: Cruuuuuush") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TrollishScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_GREENSKIN", null, "Perk: Greenskin", Localization.getString(StrCat.HeritageDescs, "Perk: Greenskin") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TrollishScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_LIVING_FLESH", null, "Perk: Living Flesh", Localization.getString(StrCat.HeritageDescs, "Perk: Living Flesh") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TrollishScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_REGENERATION", null, "Perk: Regeneration", Localization.getString(StrCat.HeritageDescs, "Perk: Regeneration") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TrollishScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_ROCK_LOBBER", null, "Perk: Rock Lobber", Localization.getString(StrCat.HeritageDescs, "Perk: Rock Lobber") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TrollishScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PERK_THICK_SKULL", null, "Perk: Thick Skull", Localization.getString(StrCat.HeritageDescs, "Perk: Thick Skull") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TrollishScripDesc") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("RUNE_GRINDER", null, "Rune Grinder", Localization.getString(StrCat.HeritageDescs, "Rune Grinder") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("RUNE_SCHEMATICS", null, "Rune Schematics", Localization.getString(StrCat.HeritageDescs, "Rune Schematics") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("PUREBLOODED", null, "Pureblooded", Localization.getString(StrCat.HeritageDescs, "Pureblooded") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("SOUS_SHI_CHEF", null, "Sous-Shi Chef", Localization.getString(StrCat.HeritageDescs, "Sous-Shi Chef") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("BLESSED_TWINS", null, "Blessed Twins", Localization.getString(StrCat.HeritageDescs, "Blessed Twins") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "BloodlinesDLC")),
        new RewardData("YOUNG_ADVENTURER", null, "Young Adventurer", Localization.getString(StrCat.HeritageDescs, "Young Adventurer", Localization.getString(StrCat.Achievements, "Mike is rite!"))),
        new RewardData("WINTER_WARRIOR", null, "Winter Warrior", Localization.getString(StrCat.HeritageDescs, "Winter Warrior", last24) + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC")),
        new RewardData("THERMAL_TATTOO", null, "Thermal Tattoo", Localization.getString(StrCat.HeritageDescs, "Thermal Tattoo")),
        new RewardData("ZOMBIE_GARDEN", null, "Zombie Garden", Localization.getString(StrCat.HeritageDescs, "Zombie Garden")),
        new RewardData("BEST_DEAL_EVER", null, "Best Deal Ever", Localization.getString(StrCat.HeritageDescs, "Best Deal Ever") + "\n\n" + Localization.getString(StrCat.HeritageDescs, "TheHoardDLC"))
      };
    }
  }
}
