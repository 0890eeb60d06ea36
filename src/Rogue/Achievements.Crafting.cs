/*
 * Builds and serves the shop's lists of craftable items, and carries out a craft. updateCraftables
 * empties the shared craftables lists, turns each known schematic into a new identified, tradable
 * item and files it under one of fourteen category indexes by a fixed chain of type tests.
 * getCraftables only hands those lists out by Craftable value and never rebuilds them. craftItem
 * maps a shop item back to its schematic by name, checks eleven stored materials, takes gold and
 * then materials from the Statistics stores, and creates the item. The new item is filled to a
 * full stack or may be blessed, and once PATRON_OF_ARTS is complete it gets a random enchant from
 * a table chosen by its type.
 */
using UnityEngine;
using Jaldalin.Utils;
using System.Collections.Generic;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue
{    
    public static partial class Achievements
    {
        /// <summary>
        /// Rebuilds the craftable shop lists from the known schematics. Each list is emptied first,
        /// so the call can be repeated without duplicating entries.
        /// </summary>
        private static void updateCraftables()
        {
            // Only lists below HEALING_THRESHOLD are emptied. Every category index filled below (0
            // to 13) must fall under that bound, or its items pile up across calls.
            for (int i = 0; i < Achievements.HEALING_THRESHOLD; ++i)
            {
                // Each existing list object is emptied in place rather than replaced, so the lists
                // keep their identity across rebuilds and are refilled with newly created items by
                // the loop below.
                Achievements.craftables[i].removeAllItems();
            }
            // With no known schematics, every list is left empty, though still sorted at the end.
            List<Schematic> knownSchematics = Achievements.getKnownSchematics();
            // A null result from getKnownSchematics is treated like an empty one: the loop is
            // skipped, and the helmet sort at the end still runs on the emptied list.
            if (knownSchematics != null && knownSchematics.Count > 0)
            {
                // Schematics are visited in list order, and items are appended in that order. For
                // example, if the third and fifth known schematics both yield one-handed melee
                // weapons, the third one's item comes first in list 0.
                for (int i = 0; i < knownSchematics.Count; ++i)
                {
                    // A schematic whose name yields no item is skipped without any message.
                    Item affordable = Item.createItem(Achievements.getSchematicName(knownSchematics[i], false), true);
                    // The item is built only to be shown in a list. If it matches none of the type
                    // tests below, it is flagged and then simply discarded.
                    if (affordable != null)
                    {
                        // Listed items are identified and tradable so the shop can show their
                        // stats and price before crafting.
                        affordable.setIdentified(true);
                        // Both flags are set before any type test, so they are already in place
                        // whichever list the item ends up in.
                        affordable.setTradable(true);
                        // The type tests run in a fixed order: weapon, shield, armour, addon,
                        // arrow, rune. An item matching none of them is never listed.
                        Weapon weapon = affordable as Weapon;
                        // The as-cast gives null for any non-weapon, which sends control on to the
                        // shield test. Any weapon is filed in exactly one of lists 0 to 3.
                        if (weapon != null)
                        {
                            // Ranged is tested before thrown and two-handed, so a weapon matching
                            // several flags lands in the first matching list.
                            if (weapon.isRanged())
                            {
                                // Ranged weapons go to list 3. A weapon that is both ranged and
                                // two-handed still lands here and never in list 1.
                                Achievements.craftables[3].addItem(weapon);
                            }
                            else if (weapon.isThrown())
                            {
                                // List 2 holds thrown weapons that are not ranged.
                                Achievements.craftables[2].addItem(weapon);
                            }
                            else if (weapon.isTwoHanded())
                            {
                                // List 1 holds two-handed weapons that are neither ranged nor
                                // thrown.
                                Achievements.craftables[1].addItem(weapon);
                            }
                            else
                            {
                                // List 0 takes every weapon that failed all three tests, so no
                                // weapon is ever dropped from the shop.
                                Achievements.craftables[0].addItem(weapon);
                            }
                        }
                        else
                        {
                            // Shields are tested before armour, so a shield is never filed as
                            // armour even if it also casts to Armour.
                            Shield shield = affordable as Shield;
                            // Only items that are not weapons reach this test, so a weapon that is
                            // also a Shield goes to a weapon list instead.
                            if (shield != null)
                            {
                                // Shields are filed to list 4 with no further split.
                                Achievements.craftables[4].addItem(shield);
                            }
                            else
                            {
                                // This branch is reached only for items that are neither weapons
                                // nor shields.
                                Armour armour = affordable as Armour;
                                if (armour != null)
                                {
                                    // Helmets get their own list; all other armour goes to list 5.
                                    if (armour.isHelmet())
                                    {
                                        // List 6 is the only list that the sortItems call at the
                                        // end of this method puts in order.
                                        Achievements.craftables[6].addItem(armour);
                                    }
                                    else
                                    {
                                        // List 5 takes any armour that is not a helmet, in
                                        // schematic order.
                                        Achievements.craftables[5].addItem(armour);
                                    }
                                }
                                else
                                {
                                    // Addons are tested only after armour, so an item that casts
                                    // to both is filed as armour.
                                    Addon addon = affordable as Addon;
                                    // The addon tests run in the order spaulders, vambraces,
                                    // gloves, boots. An addon matching several of them lands in
                                    // the first matching list.
                                    if (addon != null)
                                    {
                                        // An addon that is not spaulders, vambraces, gloves or
                                        // boots is dropped from every list.
                                        if (addon.isSpaulders())
                                        {
                                            // Lists 7 to 10 follow the test order: spaulders 7,
                                            // vambraces 8, gloves 9, boots 10.
                                            Achievements.craftables[7].addItem(addon);
                                        }
                                        else if (addon.isVambraces())
                                        {
                                            Achievements.craftables[8].addItem(addon);
                                        }
                                        else if (addon.isGloves())
                                        {
                                            Achievements.craftables[9].addItem(addon);
                                        }
                                        else if (addon.isBoots())
                                        {
                                            Achievements.craftables[10].addItem(addon);
                                        }
                                    }
                                    else
                                    {
                                        // Reached only for items that are none of weapon, shield,
                                        // armour or addon.
                                        Arrow arrow = affordable as Arrow;
                                        if (arrow != null)
                                        {
                                            // Ammunition is shown as a full stack, matching the
                                            // full stack that craftItem hands out.
                                            arrow.setItemCount(arrow.getStackSize());
                                            // Ammunition that is neither arrow nor bolt is not
                                            // listed.
                                            if (arrow.isArrow())
                                            {
                                                // Arrows go to list 11 and bolts to list 12. Both
                                                // arrive already set to their stack size, so a stack
                                                // size of 20 shows a count of 20.
                                                Achievements.craftables[11].addItem(arrow);
                                            }
                                            else if (arrow.isBolt())
                                            {
                                                // The bolt test runs only when isArrow is false, so
                                                // ammunition flagged as both counts as an arrow.
                                                Achievements.craftables[12].addItem(arrow);
                                            }
                                        }
                                        else
                                        {
                                            // The rune test is the last one in the chain. An item
                                            // that fails it is identified and flagged above, then
                                            // left out of every list.
                                            Rune rune = affordable as Rune;
                                            if (rune != null)
                                            {
                                                // All runes share list 13 with no further split.
                                                Achievements.craftables[13].addItem(rune);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Only the helmet list is sorted. The others keep the order of the known schematics.
            Achievements.craftables[6].sortItems();
        }
        
        /// <summary>
        /// The cast relies on each Craftable value equaling the list index filled in
        /// updateCraftables, 0 to 13. Reordering the enum reorders the shop tabs.
        /// </summary>
        public static ItemArray getCraftables(Craftable craftable)
        {
            // updateCraftables empties and refills these same list objects, so a reference
            // returned here shows later rebuilds. The index is not checked here, and a value
            // outside the array's range fails at the indexer.
            return Achievements.craftables[(int)craftable];
        }
        
        /// <summary>
        /// Crafts the schematic matching the item's name. The crafted item is returned, or null on
        /// any failure: null item, unknown schematic, missing materials, not enough gold, or failed
        /// creation. The passed item is only used for its name, its type and its price.
        /// </summary>
        public static Item craftItem(Item item)
        {
            // A null item skips every step and falls to the final return null, with no message and
            // no sound.
            if (item != null)
            {
                // The lookup goes by display name, so a shop item must keep the exact name its
                // schematic produces.
                Schematic schematic = Achievements.getSchematic(item.getName());
                // A name that getSchematic maps to Schematic.UNDEFINED is turned down silently
                // too. Unlike the material and gold failures, no message or sound is played.
                if (schematic != Schematic.UNDEFINED)
                {
                    // schemaData supplies the eleven material costs, the item name to create, the
                    // heritage used for blessing and the statistic counted after a successful
                    // craft.
                    SchemaData schemaData = Achievements.getSchemaData(schematic);
                    // Stored amounts are read once here, and the deductions below subtract from
                    // these snapshots. Anything else changing the same statistics between here and
                    // the writes would be overwritten.
                    int tithril      = Statistics.get(Statistic.TITHRIL_STORED);
                    // Each local is paired with one store statistic, and the same pairing is used
                    // again in the writes below. Swapping a pair in one place but not the other
                    // would charge the wrong store.
                    int bearskin     = Statistics.get(Statistic.BEARSKIN_STORED);
                    int flexweave    = Statistics.get(Statistic.FLEXWEAVE_STORED);
                    int hardwood     = Statistics.get(Statistic.HARDWOOD_STORED);
                    int scrap        = Statistics.get(Statistic.SCRAP_STORED);
                    int soulGems     = Statistics.get(Statistic.SOULS_STORED);
                    int airCores     = Statistics.get(Statistic.AIR_CORES_STORED);
                    int earthCores   = Statistics.get(Statistic.EARTH_CORES_STORED);
                    int fireCores    = Statistics.get(Statistic.FIRE_CORES_STORED);
                    int waterCores   = Statistics.get(Statistic.WATER_CORES_STORED);
                    // Eleven stores are read, one for each material field that the check below
                    // compares against schemaData.
                    int runeStones   = Statistics.get(Statistic.RUNE_STONES_STORED);
                    // Every material is checked before any gold or material is taken, so a failed
                    // check costs nothing.
                    if (tithril >= schemaData.tithril && bearskin >= schemaData.bearskin && flexweave >= schemaData.flexweave 
                        && hardwood >= schemaData.hardwood && scrap >= schemaData.scrap && soulGems >= schemaData.soulGems 
                        && airCores >= schemaData.airCores && earthCores >= schemaData.earthCores && fireCores >= schemaData.fireCores && waterCores >= schemaData.waterCores 
                        && runeStones >= schemaData.runeStones)
                    {
                        // Runes cost a fixed SWAMP_THRESHOLD coins instead of their trade cost.
                        int goldCoins = item is Rune ? Achievements.SWAMP_THRESHOLD : item.getTradeCost();
                        // Gold is taken before the materials. If removal fails, no material is
                        // touched and the "can't afford" message is shown.
                        if (Singletons.player.getItemArray().removeGoldCoins(goldCoins))
                        {
                            // GOLD_SPENT grows by the full price only after removeGoldCoins
                            // reported success. For example, a 120-coin item adds 120, and a rune
                            // adds SWAMP_THRESHOLD.
                            Statistics.inc(Statistic.GOLD_SPENT, goldCoins);
                            // The coin sound plays once per successful payment, before any
                            // material is written back.
                            SoundDefines.playSound(Sound.UseCoins, null, null);
                            // Stores are only rewritten for materials the schematic uses. The
                            // check above keeps each result at zero or more.
                            if (schemaData.tithril > 0)
                            {
                                // Example: with 10 tithril stored and a schematic needing 4, the
                                // store is set to 6. A schematic needing 0 leaves the store
                                // untouched.
                                Statistics.set(Statistic.TITHRIL_STORED, tithril - schemaData.tithril);
                            }
                            if (schemaData.bearskin > 0)
                            {
                                Statistics.set(Statistic.BEARSKIN_STORED, bearskin - schemaData.bearskin);
                            }
                            if (schemaData.flexweave > 0)
                            {
                                Statistics.set(Statistic.FLEXWEAVE_STORED, flexweave - schemaData.flexweave);
                            }
                            if (schemaData.hardwood > 0)
                            {
                                Statistics.set(Statistic.HARDWOOD_STORED, hardwood - schemaData.hardwood);
                            }
                            if (schemaData.scrap > 0)
                            {
                                Statistics.set(Statistic.SCRAP_STORED, scrap - schemaData.scrap);
                            }
                            if (schemaData.soulGems > 0)
                            {
                                // SOULS_STORED is the store behind the soulGems field. Its read
                                // and its write use the same statistic, so the deduction stays
                                // consistent.
                                Statistics.set(Statistic.SOULS_STORED, soulGems - schemaData.soulGems);
                            }
                            if (schemaData.airCores > 0)
                            {
                                Statistics.set(Statistic.AIR_CORES_STORED, airCores - schemaData.airCores);
                            }
                            if (schemaData.earthCores > 0)
                            {
                                Statistics.set(Statistic.EARTH_CORES_STORED, earthCores - schemaData.earthCores);
                            }
                            if (schemaData.fireCores > 0)
                            {
                                Statistics.set(Statistic.FIRE_CORES_STORED, fireCores - schemaData.fireCores);
                            }
                            if (schemaData.waterCores > 0)
                            {
                                Statistics.set(Statistic.WATER_CORES_STORED, waterCores - schemaData.waterCores);
                            }
                            if (schemaData.runeStones > 0)
                            {
                                // This is the last material write, so every store the schematic
                                // uses has been charged before creation is tried.
                                Statistics.set(Statistic.RUNE_STONES_STORED, runeStones - schemaData.runeStones);
                            }
                            // After this point gold and materials are already spent. If creation
                            // returns null, that spending stays and the method falls through to
                            // return null without a message.
                            Item result = null;
                            // Only WIZARD_STAFF ignores schemaData.name. Every other schematic
                            // creates the item named in its data.
                            if (schematic == Schematic.WIZARD_STAFF)
                            {
                                // Wizard staffs come in numbered variants, and one is picked at
                                // random. The resulting name must exist as an item name.
                                result = Item.createItem("Wizard Staff " + RNG.random(5).ToString(), true);
                            }
                            else
                            {
                                // The name here comes from the schematic data and not from the
                                // passed item, so the passed item's own state, such as its
                                // enchant, is not carried over.
                                result = Item.createItem(schemaData.name, true);
                            }
                            // A null result skips identifying, enchanting and the crafting count,
                            // and control goes on to the final return null.
                            if (result != null)
                            {
                                // Crafted items are identified just like the shop entries built in
                                // updateCraftables, so the player sees the same stats as in the
                                // list.
                                result.setIdentified(true);
                                // Stackables always come as a full stack and are never blessed,
                                // because of the else-if.
                                Stackable stackable = result as Stackable;
                                if (stackable != null)
                                {
                                    // Example: a crafted stackable with stack size 20 leaves with
                                    // a count of 20, whatever count createItem gave it.
                                    stackable.setItemCount(stackable.getStackSize());
                                }
                                else if (schemaData.heritage > 0 && Achievements.isCompleted(schemaData.heritage, false))
                                {
                                    // Blessing needs both a heritage greater than zero in the data
                                    // and that heritage completed. A heritage of zero or less is
                                    // never checked.
                                    result.setBlessed(true);
                                }
                                // Once PATRON_OF_ARTS is complete, every crafted weapon, shield,
                                // armour and addon gets one random enchant. Other item types pass
                                // through unchanged.
                                if (Achievements.isCompleted(Heritage.PATRON_OF_ARTS, false))
                                {
                                    // This whole enchant block, including marking the enchant
                                    // known, runs only when PATRON_OF_ARTS is complete. Otherwise
                                    // the item keeps whatever enchant createItem gave it.
                                    Weapon weapon = result as Weapon;
                                    if (weapon != null)
                                    {
                                        // The conduit, thrown and digger tests take priority over
                                        // the general pool in that order. A thrown conduit
                                        // therefore draws from the three conduit enchants only.
                                        if (weapon.isConduit())
                                        {
                                            // Each switch assumes RNG.random(n) yields 0 to n-1. A
                                            // value outside the cases would leave the item
                                            // unenchanted.
                                            switch (RNG.random(3))
                                            {
                                                // Given RNG.random(3) yields 0 to 2, each conduit
                                                // enchant has one chance in three.
                                                case 0:
                                                {
                                                    weapon.setEnchant(Enchants.SEAL_OF_CHARMING);
                                                    break;
                                                }
                                                case 1:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_POWER);
                                                    break;
                                                }
                                                case 2:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_VIGOR);
                                                    break;
                                                }
                                            }
                                        }
                                        else if (weapon.isThrown())
                                        {
                                            // The thrown table has seven outcomes, each one in
                                            // seven. It is the general weapon pool without the
                                            // stat-based case and without SYMBOL_OF_POWER.
                                            switch (RNG.random(7))
                                            {
                                                case 0:
                                                {
                                                    weapon.setEnchant(Enchants.SEAL_OF_SILENCING);
                                                    break;
                                                }
                                                case 1:
                                                {
                                                    weapon.setEnchant(Enchants.SIGIL_OF_CURSE);
                                                    break;
                                                }
                                                case 2:
                                                {
                                                    weapon.setEnchant(Enchants.SEAL_OF_DRAINING);
                                                    break;
                                                }
                                                case 3:
                                                {
                                                    weapon.setEnchant(Enchants.SEAL_OF_LEECHING);
                                                    break;
                                                }
                                                case 4:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_LIFE);
                                                    break;
                                                }
                                                case 5:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_DEATH);
                                                    break;
                                                }
                                                case 6:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_LUCK);
                                                    break;
                                                }
                                            }
                                        }
                                        else if (weapon.isDigger())
                                        {
                                            // Diggers always get MOLE, with no random draw.
                                            weapon.setEnchant(Enchants.SYMBOL_OF_LIGHT);
                                        }
                                        else
                                        {
                                            // The general weapon pool has nine equally likely
                                            // outcomes. Case 0 picks the stat-based enchant.
                                            switch (RNG.random(9))
                                            {
                                                // Case 0 has one chance in nine. Within it, the
                                                // choice between the agility and strength enchants
                                                // is fixed by the player's stats and the weapon's
                                                // ranged flag, with no further draw.
                                                case 0:
                                                {
                                                    // Ranged weapons always get QUICK. Melee weapons get
                                                    // QUICK only when agility is strictly higher than
                                                    // strength, so a tie gives POWERFUL.
                                                    if (Singletons.player.getAgility() > Singletons.player.getStrength() || weapon.isRanged())
                                                    {
                                                        // Reached for any ranged weapon, or for a melee
                                                        // weapon when agility is strictly higher than
                                                        // strength. For example, agility 12 and strength 12
                                                        // on a melee weapon goes to MARK_OF_STRENGTH
                                                        // instead.
                                                        weapon.setEnchant(Enchants.MARK_OF_AGILITY);
                                                    }
                                                    else
                                                    {
                                                        // Reached for melee weapons when strength is equal
                                                        // to or greater than agility.
                                                        weapon.setEnchant(Enchants.MARK_OF_STRENGTH);
                                                    }
                                                    break;
                                                }
                                                case 1:
                                                {
                                                    weapon.setEnchant(Enchants.SEAL_OF_SILENCING);
                                                    break;
                                                }
                                                case 2:
                                                {
                                                    weapon.setEnchant(Enchants.SIGIL_OF_CURSE);
                                                    break;
                                                }
                                                case 3:
                                                {
                                                    weapon.setEnchant(Enchants.SEAL_OF_DRAINING);
                                                    break;
                                                }
                                                case 4:
                                                {
                                                    weapon.setEnchant(Enchants.SEAL_OF_LEECHING);
                                                    break;
                                                }
                                                case 5:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_LIFE);
                                                    break;
                                                }
                                                case 6:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_DEATH);
                                                    break;
                                                }
                                                case 7:
                                                {
                                                    // SYMBOL_OF_POWER appears here and in the conduit
                                                    // table, but not in the thrown table.
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_POWER);
                                                    break;
                                                }
                                                case 8:
                                                {
                                                    weapon.setEnchant(Enchants.SYMBOL_OF_LUCK);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Shield shield = result as Shield;
                                        if (shield != null)
                                        {
                                            // Shields draw from eight enchants. INERTIA takes the
                                            // stat-based slot used by the other tables.
                                            switch (RNG.random(8))
                                            {
                                                // SEAL_OF_KNOCKING is the shield's case 0 and
                                                // appears in no other table here. Unlike the other
                                                // case 0 slots, it is a fixed pick with no stat
                                                // test.
                                                case 0:
                                                {
                                                    shield.setEnchant(Enchants.SEAL_OF_KNOCKING);
                                                    break;
                                                }
                                                case 1:
                                                {
                                                    shield.setEnchant(Enchants.SEAL_OF_SILENCING);
                                                    break;
                                                }
                                                case 2:
                                                {
                                                    shield.setEnchant(Enchants.SIGIL_OF_CURSE);
                                                    break;
                                                }
                                                case 3:
                                                {
                                                    shield.setEnchant(Enchants.SEAL_OF_DRAINING);
                                                    break;
                                                }
                                                case 4:
                                                {
                                                    shield.setEnchant(Enchants.SEAL_OF_LEECHING);
                                                    break;
                                                }
                                                case 5:
                                                {
                                                    shield.setEnchant(Enchants.SYMBOL_OF_LIFE);
                                                    break;
                                                }
                                                case 6:
                                                {
                                                    // Shields get SYMBOL_OF_VIGOR in the slot where the
                                                    // general weapon pool has SYMBOL_OF_DEATH.
                                                    shield.setEnchant(Enchants.SYMBOL_OF_VIGOR);
                                                    break;
                                                }
                                                case 7:
                                                {
                                                    shield.setEnchant(Enchants.SYMBOL_OF_LUCK);
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Armour armour = result as Armour;
                                            if (armour != null)
                                            {
                                                // Armour draws from eight outcomes, each one in
                                                // eight. Cases 1 to 7 match the shield table apart
                                                // from case 0.
                                                switch (RNG.random(8))
                                                {
                                                    // Case 0 depends on the crafter's build. With the
                                                    // UNARMED talent it is an even split between
                                                    // ONE_STRIKE and FIST_STRIKE; otherwise it is QUICK
                                                    // or POWERFUL, with ties going to POWERFUL.
                                                    case 0:
                                                    {
                                                        // The talent test comes first, so a player who knows
                                                        // BESTIAL_WRATH never gets the agility or strength
                                                        // enchant from this case, whatever the stats.
                                                        if (Singletons.player.isTalentKnown(Talents.BESTIAL_WRATH))
                                                        {
                                                            // Assuming RNG.random(2) gives 0 or 1, each of these
                                                            // two enchants has one chance in sixteen overall:
                                                            // one in eight for case 0, times one in two.
                                                            if (RNG.random(2) == 1)
                                                            {
                                                                armour.setEnchant(Enchants.SEAL_OF_PARALYSIS);
                                                            }
                                                            else
                                                            {
                                                                armour.setEnchant(Enchants.SYMBOL_OF_MIGHT);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Unlike the weapon table, there is no ranged test
                                                            // here. Only the stat comparison decides, and equal
                                                            // stats go to MARK_OF_STRENGTH.
                                                            if (Singletons.player.getAgility() > Singletons.player.getStrength())
                                                            {
                                                                armour.setEnchant(Enchants.MARK_OF_AGILITY);
                                                            }
                                                            else
                                                            {
                                                                armour.setEnchant(Enchants.MARK_OF_STRENGTH);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                    case 1:
                                                    {
                                                        armour.setEnchant(Enchants.SEAL_OF_SILENCING);
                                                        break;
                                                    }
                                                    case 2:
                                                    {
                                                        armour.setEnchant(Enchants.SIGIL_OF_CURSE);
                                                        break;
                                                    }
                                                    case 3:
                                                    {
                                                        armour.setEnchant(Enchants.SEAL_OF_DRAINING);
                                                        break;
                                                    }
                                                    case 4:
                                                    {
                                                        armour.setEnchant(Enchants.SEAL_OF_LEECHING);
                                                        break;
                                                    }
                                                    case 5:
                                                    {
                                                        armour.setEnchant(Enchants.SYMBOL_OF_LIFE);
                                                        break;
                                                    }
                                                    case 6:
                                                    {
                                                        armour.setEnchant(Enchants.SYMBOL_OF_VIGOR);
                                                        break;
                                                    }
                                                    case 7:
                                                    {
                                                        armour.setEnchant(Enchants.SYMBOL_OF_LUCK);
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Addon addon = result as Addon;
                                                if (addon != null)
                                                {
                                                    // Addons use the same eight-way table as armour.
                                                    switch (RNG.random(8))
                                                    {
                                                        case 0:
                                                        {
                                                            // Same talent-first order as the armour table. An
                                                            // edit to either table's case 0 has to be repeated
                                                            // in the other to keep the two alike.
                                                            if (Singletons.player.isTalentKnown(Talents.BESTIAL_WRATH))
                                                            {
                                                                if (RNG.random(2) == 1)
                                                                {
                                                                    addon.setEnchant(Enchants.SEAL_OF_PARALYSIS);
                                                                }
                                                                else
                                                                {
                                                                    addon.setEnchant(Enchants.SYMBOL_OF_MIGHT);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (Singletons.player.getAgility() > Singletons.player.getStrength())
                                                                {
                                                                    addon.setEnchant(Enchants.MARK_OF_AGILITY);
                                                                }
                                                                else
                                                                {
                                                                    addon.setEnchant(Enchants.MARK_OF_STRENGTH);
                                                                }
                                                            }
                                                            break;
                                                        }
                                                        case 1:
                                                        {
                                                            addon.setEnchant(Enchants.SEAL_OF_SILENCING);
                                                            break;
                                                        }
                                                        case 2:
                                                        {
                                                            addon.setEnchant(Enchants.SIGIL_OF_CURSE);
                                                            break;
                                                        }
                                                        case 3:
                                                        {
                                                            addon.setEnchant(Enchants.SEAL_OF_DRAINING);
                                                            break;
                                                        }
                                                        case 4:
                                                        {
                                                            addon.setEnchant(Enchants.SEAL_OF_LEECHING);
                                                            break;
                                                        }
                                                        case 5:
                                                        {
                                                            addon.setEnchant(Enchants.SYMBOL_OF_LIFE);
                                                            break;
                                                        }
                                                        case 6:
                                                        {
                                                            addon.setEnchant(Enchants.SYMBOL_OF_VIGOR);
                                                            break;
                                                        }
                                                        case 7:
                                                        {
                                                            addon.setEnchant(Enchants.SYMBOL_OF_LUCK);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The rolled enchant is marked known so the player sees it on
                                    // the new item right away. This runs for any Enchantable, even
                                    // one that got no new enchant above.
                                    if (result is Enchantable)
                                    {
                                        // This call sits inside the PATRON_OF_ARTS branch, so
                                        // without that heritage no enchant is marked known here.
                                        Singletons.player.setEnchantKnown(((Enchantable)result).getEnchant(), true);
                                    }
                                }
                                // The per-schematic crafting count rises only on a successful
                                // craft, after all costs are paid.
                                Statistics.inc(schemaData.statistic, 1);
                                // This is the only return that hands back an item. Every other
                                // path ends at the final return null.
                                return result;
                            }
                        }
                        else
                        {
                            // Reached only when the materials check passed, so this message never
                            // shows together with the materials message.
                            Localization.printYouCantAffordString(item);
                            // The CantUse sound follows the message here and in the materials
                            // branch, so both refusals sound the same.
                            SoundDefines.playSound(Sound.CantUse, null, null);
                        }
                    }
                    else
                    {
                        // Missing materials are reported before gold is checked, so a player short
                        // on both sees only this message.
                        Localization.printDontHaveMaterialsString(item);
                        // No gold or material has been taken on this path, since the check happens
                        // before removeGoldCoins is called.
                        SoundDefines.playSound(Sound.CantUse, null, null);
                    }
                }
            }
            // Shared exit for a null item, an unknown schematic, missing materials, failed gold
            // removal and failed creation. Of these, only failed creation comes after gold and
            // materials were taken.
            return null;
        }
    }
}
