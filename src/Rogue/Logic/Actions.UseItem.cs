/*
 * Carries out a creature's use of an item, and also the shapeshift and summon talent actions.
 * Every member is static and works on shared singletons: the player, the current area, the combat
 * log and the inventory window. useItem picks a branch first by the item's class (consumable,
 * charm, coin or tool) and then by its name. It returns true only when the item has been removed
 * from the creature's item array, so uses that keep the item, such as flipping a coin or reading
 * the grimoire, return false. shapeshift toggles one of four beast forms chosen by the talent
 * value and calls handleBestialVigour when a form is entered. The two summon methods place a
 * friendly creature near the summoner.
 */
using System;
using Rogue.Gfx.Windows;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using Tcg;
using Tcg.Logic;

namespace Rogue.Logic
{
    public static partial class Actions
    {
        /// <summary> Use an item. This item must already be in the creature's item array! </summary>
        public static bool useItem(Creature creature, Item item)
        {
            // A null creature or item falls straight through to the final return false, so nothing
            // is used and nothing is logged.
            if (creature != null && item != null)
            {
                if (item is Consumable consumable)
                {
                    // The && short-circuits: if consume reports failure the item is not removed.
                    // True comes back only when the effect applied and the removal also succeeded.
                    return consumable.consume(creature) && creature.getItemArray().removeItem(item);
                }

                else if (item is Charm charm)
                {
                    // Charms act only for the player. Any other creature using a charm, or a charm
                    // whose name is not listed below, reaches the final return false with no
                    // effect.
                    if (creature == Singletons.player)
                    {
                        // Charm behaviour is chosen by the exact name string, so a name that
                        // differs by even one character gets no effect.
                        switch (item.getName())
                        {
                            case "Third Leg of the Imp":
                                // The binding prompt opens only while the charm's effect is 0;
                                // with any other effect the case breaks and nothing happens. No
                                // ring is bound here. The window is handed the charm and put into
                                // BindRing mode, so the next inventory selection picks the ring,
                                // and false is returned because the charm stays.
                                if (charm.getEffect() == 0)
                                {
                                    Singletons.inventoryWindow.setThirdLeg(item);
                                    Singletons.inventoryWindow.setMode(InventoryMode.BindRing);
                                    Singletons.combatLog.println(
                                                Localization.getString(StrCat.UseLogs, "Select a blessed ring to bind on %s.", item.getTheName()));
                                    return false;
                                }
                                break;

                            case "Time Dilation Device":
                                // The sub data toggles between two settings: 0 becomes 1 (odd
                                // turns), and 1 or any other nonzero value becomes 0 (even turns).
                                if (item.getSubData() == 0)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You set the time dilation to match 'Odd' turns."));
                                    item.setSubData(1);
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You set the time dilation to match 'Even' turns."));
                                    item.setSubData(0);
                                }

                                // The achievement is granted when either Skaldir encounter is in
                                // progress, meaning its spawned event is completed but its killed
                                // event is not. For example, first Skaldir spawned and killed,
                                // second spawned but not killed, still qualifies.
                                if ((Singletons.player.isCompleted(Player.GameEvent.SKALDIR_1_SPAWNED) &&
                                        !Singletons.player.isCompleted(Player.GameEvent.SKALDIR_1_KILLED)) ||
                                        (Singletons.player.isCompleted(Player.GameEvent.SKALDIR_2_SPAWNED) &&
                                         !Singletons.player.isCompleted(Player.GameEvent.SKALDIR_2_KILLED)))
                                {
                                    Achievements.setCompleted(Challenge.SANDS_OF_TIME, true, true);
                                }

                                // The loot tip is refreshed because the item's sub data just
                                // changed. The device is kept, so this case returns false.
                                Singletons.lootTipWindow.refresh();
                                SoundDefines.playLootSound(item);
                                return false;

                            case "Infinite Flask":
                                // An unidentified flask only gives a failure message. When it is
                                // identified, an Empty Potion must be among the player's items,
                                // but even then this only switches the inventory window into
                                // CopyPotion mode. Neither the empty potion nor the flask is used
                                // up in this method.
                                if (item.isIdentified())
                                {
                                    if (Singletons.player.getItemArray().getFirstItem("Empty Potion") != null)
                                    {
                                        Singletons.inventoryWindow.setMode(InventoryMode.CopyPotion);
                                        Singletons.combatLog.println(
                                                Localization.getString(StrCat.UseLogs, "Select a potion to copy with %s.", item.getTheName()));
                                        SoundDefines.playLootSound(item);
                                    }
                                    else
                                    {
                                        Singletons.combatLog.println(Localization.getString(
                                                StrCat.UseLogs, "You can't use %s without an empty potion.", item.getLowerCaseName()));
                                        SoundDefines.playSound(Sound.CantUse);
                                    }
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to figure out what to do with the charm."));
                                    SoundDefines.playSound(Sound.CantUse);
                                }

                                return false;

                            case "Scribe's Tools":
                                // Same pattern as the flask: if identified and a Blank Scroll is
                                // held, the inventory enters CopyScroll mode; otherwise a failure
                                // message and the can't-use sound. Nothing is removed here and the
                                // case returns false.
                                if (item.isIdentified())
                                {
                                    if (Singletons.player.getItemArray().getFirstItem("Blank Scroll") != null)
                                    {
                                        Singletons.inventoryWindow.setMode(InventoryMode.CopyScroll);
                                        Singletons.combatLog.println(
                                                Localization.getString(StrCat.UseLogs, "Select a scroll to copy with %s.", item.getTheName()));
                                        SoundDefines.playLootSound(item);
                                    }
                                    else
                                    {
                                        Singletons.combatLog.println(Localization.getString(
                                                StrCat.UseLogs, "You can't use %s without a blank scroll.", item.getLowerCaseName()));
                                        SoundDefines.playSound(Sound.CantUse);
                                    }
                                }
                                else
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to figure out what to do with the charm."));
                                    SoundDefines.playSound(Sound.CantUse);
                                }

                                return false;
                        }
                    }
                }

                else if (item is Coin coin)
                {
                    // Only the player flips coins. tailsThrown counts consecutive tails: a head
                    // resets it to 0 and each tail adds one, so tail, tail, head leaves 0 while
                    // tail, tail leaves 2. The coin is never removed, so the result is false.
                    if (creature == Singletons.player)
                    {
                        if (Dice.roll("D2") == 1)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You flip a coin and it lands on its head."));
                            tailsThrown = 0;
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You flip a coin and it lands on its tail."));
                            tailsThrown++;
                        }

                        SoundDefines.playSound(Sound.FlipCoin);
                    }
                }

                else if (item is Tool tool)
                {
                    // The position is read once before the switch and used by the trap cases. The
                    // soul gem cases read the position again for their effects.
                    int x = creature.getX();
                    int y = creature.getY();
                    switch (item.getName())
                    {
                        // This null case has to stay first. The var pattern below also matches
                        // null and would call StartsWith on it, and the default case calls IndexOf
                        // on the name.
                        case null:
                            break;

                        case "Soul Gem":
                            // The laugh sound plays and energy rises by 1 on every use of the
                            // plain gem. The gem then explodes only on a failed roll.
                            SoundDefines.playSound(Sound.Laugh, creature);
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(
                                        Localization.getString(StrCat.UseLogs, "You hold the soul gem in your hand and let out a maniacal laughter..."));
                            }
                            creature.adjustEnergy(1);

                            // The gem explodes when a 2D6 roll minus the critical failure modifier
                            // is 4 or less, and always when it is cursed. Example: a roll of 6
                            // with modifier 2 gives 4 and explodes, but a roll of 6 with modifier
                            // 0 gives 6 and does not. A higher modifier therefore makes explosions
                            // more likely.
                            if (Dice.roll("2D6") - creature.getCriticalFailureModifier() <= 4 || item.isCursed())
                            {
                                // Damage is a fresh 2D6 roll, doubled for magical vulnerability
                                // and doubled again for an ethereal creature without blessed ghost
                                // form, then reduced by magical resistance. Example: 7 with both
                                // doublings gives 28, and resistance 5 leaves 23. A result of 0 or
                                // below changes no health.
                                int damage = Dice.roll("2D6");

                                if (creature.isVulnerableToMagical())
                                {
                                    damage *= 2;
                                }
                                if (creature.isEthereal() && !creature.isBlessedGhostForm())
                                {
                                    damage *= 2;
                                }

                                damage -= creature.getModifiedMagicalResistance();

                                if (damage > 0)
                                {
                                    creature.adjustHealth(-damage);
                                }

                                // Death is checked after the health change, so the cause of death
                                // is set only when the explosion killed the player. Otherwise the
                                // white shirt encounter fires if the heritage is still open, the
                                // player wears the white shirt and equipment slot 5 is empty.
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(
                                            StrCat.UseLogs, "The soul gem starts to vibrate and suddenly explodes in your hand."));
                                    if (creature.isDead())
                                    {
                                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_SOUL_GEM,
                                                Localization.getPronounString(Pronoun.He)));
                                    }
                                    else if (!Achievements.isCompleted(Heritage.BIG_BADA_BOOM) && Singletons.player.isWhiteShirt() &&
                                             Singletons.player.getEquippedItem(5) == null)
                                    {
                                        handleShirtEncounter(ShirtColor.White);
                                    }
                                }

                                // An explosion reveals a hidden user and removes the gem. Without
                                // an explosion the case breaks, the gem stays and false is
                                // returned.
                                revealHiddenCreature(creature);
                                ParticleEffects.showSpellEffect(67108864L, creature.getX(), creature.getY());
                                return creature.getItemArray().removeItem(item);
                            }

                            break;

                        case "Black Soul Gem":
                            // Uses the same explosion rule and damage formula as the plain Soul
                            // Gem, but this branch does not adjust energy and has no white shirt
                            // check.
                            SoundDefines.playSound(Sound.Laugh, creature);
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(
                                        Localization.getString(StrCat.UseLogs, "You hold the soul gem in your hand and let out a maniacal laughter..."));
                            }

                            if (Dice.roll("2D6") - creature.getCriticalFailureModifier() <= 4 || item.isCursed())
                            {
                                int damage = Dice.roll("2D6");

                                if (creature.isVulnerableToMagical())
                                {
                                    damage *= 2;
                                }
                                if (creature.isEthereal() && !creature.isBlessedGhostForm())
                                {
                                    damage *= 2;
                                }

                                damage -= creature.getModifiedMagicalResistance();

                                if (damage > 0)
                                {
                                    creature.adjustHealth(-damage);
                                }

                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(
                                            StrCat.UseLogs, "The soul gem starts to vibrate and suddenly explodes in your hand."));
                                    if (creature.isDead())
                                    {
                                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_SOUL_GEM,
                                                Localization.getPronounString(Pronoun.He)));
                                    }
                                }

                                revealHiddenCreature(creature);
                                ParticleEffects.showSpellEffect(67108864L, creature.getX(), creature.getY());
                                return creature.getItemArray().removeItem(item);
                            }

                            // When it does not explode, the black gem stays in the item array,
                            // gets a random soul type and still reveals a hidden user.
                            tool.setRandomSoulType();
                            revealHiddenCreature(creature);
                            break;

                        // Named soul gems raise energy like the plain gem and share its explosion
                        // roll. Their explosion goes through Spells.handleSpellHit instead of the
                        // manual damage formula, and they set no cause of death here.
                        case var s when s.StartsWith("Soul Gem of "):
                            SoundDefines.playSound(Sound.Laugh, creature);
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(
                                        Localization.getString(StrCat.UseLogs, "You hold the soul gem in your hand and let out a maniacal laughter..."));
                            }

                            creature.adjustEnergy(1);

                            if (Dice.roll("2D6") - creature.getCriticalFailureModifier() <= 4 || item.isCursed())
                            {
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(
                                            StrCat.UseLogs, "The soul gem starts to vibrate and suddenly explodes in your hand."));
                                }

                                // The hit is aimed at the user's own coordinates, so the user is
                                // the one caught by it. The gem is removed afterwards.
                                Spells.handleSpellHit(creature, 2097152L, 1, 5, creature.getX(), creature.getY());
                                revealHiddenCreature(creature);
                                return creature.getItemArray().removeItem(item);
                            }

                            break;

                        case "Smoke Bomb":
                            // A smoke bomb needs the creature not to be hidden already. The item
                            // is removed first, and hiding is applied only if that removal
                            // succeeded; a failed removal breaks with false and no effect.
                            if (!creature.isHidden())
                            {
                                if (creature.getItemArray().removeItem(item))
                                {
                                    if (creature == Singletons.player)
                                    {
                                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You throw a smoke bomb on the ground."));
                                        SoundDefines.playLootSound(item);
                                    }

                                    ParticleEffects.showPrefab(creature.getX(), creature.getY(), 0, PrefabColor.Death, PrefabEffect.Burst);
                                    // Both chameleon and hidden are set. Any later shapeshift
                                    // clears hidden again.
                                    creature.setChameleon(true);
                                    creature.setHidden(true);
                                    return true;
                                }
                            }
                            else if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You are already hidden."));
                                SoundDefines.playSound(Sound.CantUse);
                            }

                            break;

                        case "Bear Trap":
                            // A trap can be set only on a cell that is not a chasm and whose tile
                            // is empty or only blood. Any other tile refuses, with a message if
                            // the user is the player.
                            Tile tile = Singletons.area.getTile(x, y);
                            if (!Singletons.area.isChasm(x, y) && (tile == null || tile is Blood))
                            {
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You set a bear trap at your feet."));
                                    SoundDefines.playLootSound(item);
                                }

                                // The trap is added before the item is removed, so the returned
                                // value reports only whether the removal succeeded.
                                Singletons.area.addTile(new Trap(0), x, y);
                                return creature.getItemArray().removeItem(item);
                            }
                            else if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't set a bear trap here."));
                                SoundDefines.playSound(Sound.CantUse);
                            }

                            break;

                        case "Magic Trap":
                            Tile tile2 = Singletons.area.getTile(x, y);
                            if (!Singletons.area.isChasm(x, y) && (tile2 == null || tile2 is Blood))
                            {
                                if (creature == Singletons.player)
                                {
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You set a magic trap at your feet."));
                                    SoundDefines.playLootSound(item);
                                }

                                // A magic trap is Trap(5) with snare difficulty 4, allowed on the
                                // same cells as a bear trap.
                                Trap trap = new Trap(5);
                                trap.setSnareDifficulty(4);
                                Singletons.area.addTile(trap, x, y);
                                return creature.getItemArray().removeItem(item);
                            }
                            else if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't set a magic trap here."));
                                SoundDefines.playSound(Sound.CantUse);
                            }

                            break;

                        case "Dog Collar":
                            // The dog collar works only for the player and only when its cooldown
                            // is 0. It stores the dog if one exists in the area and otherwise
                            // spawns one. The 60-turn cooldown starts only when that store or
                            // spawn succeeded, though the click sound plays either way, and the
                            // collar is never removed.
                            if (creature == Singletons.player)
                            {
                                Tool dogCollar = (Tool) item;
                                if (dogCollar.getCooldown() == 0)
                                {
                                    SoundDefines.playDefaultClickSound();
                                    if (Singletons.area.playerDogExists())
                                    {
                                        if (Singletons.area.storePlayerDog())
                                        {
                                            dogCollar.setCooldown(60);
                                        }
                                    }
                                    else if (Singletons.area.spawnPlayerDog())
                                    {
                                        dogCollar.setCooldown(60);
                                    }
                                }
                                else
                                {
                                    Singletons.combatLog.println(
                                            Localization.getString(StrCat.UseLogs, "The dog collar is on cooldown with %d turns remaining.",
                                                    dogCollar.getCooldown()));
                                    SoundDefines.playSound(Sound.CantUse);
                                }
                            }

                            break;

                        case "Grimoire":
                            // Each player use plays the scroll sound and advances the sub type by
                            // one, printing the next passage for values 0 through 6. At 7 the
                            // reader is confused and the sub type returns to 0, so the cycle
                            // restarts. Any other sub type does nothing.
                            if (creature == Singletons.player)
                            {
                                SoundDefines.playSound(Sound.LootScroll);

                                Tool grimoire = (Tool) item;
                                switch (grimoire.getSubType())
                                {
                                    case 0:
                                        Singletons.combatLog.println(Localization.getString(
                                                StrCat.UseLogs, "You start to read the grimoire and open a page titled 'Chapter I - Skaldir'."));
                                        grimoire.setSubType(1);
                                        break;

                                    case 1:
                                        Singletons.combatLog.println(
                                                Localization.getString(StrCat.UseLogs, "You continue reading and find a paragraph describing a summoning ritual."));
                                        grimoire.setSubType(2);
                                        break;

                                    case 2:
                                        Singletons.combatLog.println(Localization.getString(
                                                StrCat.UseLogs, "It reads: Skaldir comes forth when you sacrifice your soul mate."));
                                        grimoire.setSubType(3);
                                        break;

                                    case 3:
                                        Singletons.combatLog.println(Localization.getString(
                                                StrCat.UseLogs, "You resume reading and open a page titled 'Chapter II - Spirit Staves'."));
                                        grimoire.setSubType(4);
                                        break;

                                    case 4:
                                        Singletons.combatLog.println(Localization.getString(
                                                StrCat.UseLogs, "You browse through the page and find a paragraph about a binding ritual."));
                                        grimoire.setSubType(5);
                                        break;

                                    case 5:
                                        Singletons.combatLog.println(Localization.getString(
                                                StrCat.UseLogs, "It reads: Place a staff and a full wizard's armour set in the circle and..."));
                                        grimoire.setSubType(6);
                                        break;

                                    case 6:
                                        Singletons.combatLog.println(
                                                Localization.getString(
                                                        StrCat.UseLogs, "It reads: ...sacrifice a human that has died at least once before."));
                                        grimoire.setSubType(7);
                                        break;

                                    case 7:
                                        Singletons.combatLog.println(
                                                Localization.getString(StrCat.UseLogs, "You try to read the grimoire but it seems to have a head ache and it closes."));
                                        // The confusion values come from fresh rolls, 2D6 times 10
                                        // and D3 minus 1; rolls of 5 and 1 give 50 and 0. The
                                        // creature's own id is passed as the last argument.
                                        creature.getEffects().addCurseEffect(Effects.CONFUSED, Dice.roll("2D6") * 10, Dice.roll("D3") - 1,
                                                creature.getID());
                                        grimoire.setSubType(0);
                                        break;

                                    default:
                                        break;
                                }
                            }
                            break;

                        case "Vial of Pureblood":
                            // The && means removal is attempted only for the player, so other
                            // creatures keep the vial. After drinking, the player gains the
                            // heritage and loses all bloodlines and all known talents.
                            if (creature == Singletons.player && creature.getItemArray().removeItem(item))
                            {
                                SoundDefines.playSound(Sound.Drink, creature);
                                Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You drink %s.", item.getPrefixedName()));
                                Achievements.setCompleted(Heritage.PUREBLOODED, true, true);
                                Singletons.player.removeAllBloodlines();
                                Singletons.player.forgetAllTalents();
                                ParticleEffects.showPrefab(creature.getX(), creature.getY(), 0, PrefabColor.Blood, PrefabEffect.Burst);
                                return true;
                            }

                            break;

                        default:
                            // Any other tool whose name contains Card is a collectible card. A
                            // card index of 0 or less, or a user other than the player, leaves it
                            // unused and returns false.
                            if (item.getName().IndexOf("Card") >= 0)
                            {
                                int cardIndex = ((Tool) item).getCardIndex();
                                if (creature == Singletons.player && cardIndex > 0)
                                {
                                    // The index counts from 1 relative to CardID.Hack: index 1
                                    // maps to Hack, index 2 to the id after it, and so on.
                                    Card card = TcgData.getCard((CardID) (cardIndex + CardID.Hack - 1));
                                    if (Achievements.isCardKnown(card.getCardID()))
                                    {
                                        // A duplicate card becomes a quarter of its unlock cost in
                                        // dust, using integer division: cost 100 gives 25 and cost
                                        // 10 gives 2. The amount is added both to the statistic
                                        // and to the stored dust total.
                                        int dust = card.getUnlockCost() / 4;
                                        Statistics.inc(Statistic.TCG_DUST_EARNED, dust);
                                        Achievements.setTcgDust(Achievements.getTcgDust() + dust);
                                        Singletons.combatLog.println(
                                                Localization.getString(StrCat.UseLogs, "You already have the card in your album and it turns to dust (%d).",
                                                        dust));
                                        SoundDefines.playSound(Sound.SpellHitDispel);
                                    }
                                    else
                                    {
                                        // A new card is marked known. In both cases the card item
                                        // is then removed and the result of that removal is
                                        // returned.
                                        Achievements.setCardKnown(card.getCardID(), true, true);
                                        SoundDefines.playSound(Sound.LootScroll);
                                    }

                                    return creature.getItemArray().removeItem(item);
                                }
                            }
                            else if (((Tool) item).getSubType() == 11 && creature == Singletons.player)
                            {
                                // Non-card tools with sub type 11 only print a hint for the player
                                // and stay in the item array.
                                Singletons.combatLog.println(
                                        Localization.getString(StrCat.UseLogs, "You closely examine %s and conclude that it is of more use to a skilled craftsman.",
                                                item.getTheName()));
                            }

                            break;
                    }
                }
            }

            // Every path that did not return earlier ends here with false, including unknown item
            // classes and tools used without being removed.
            return false;

        }

        /// <summary>
        /// Toggles one beast form chosen by the talent value: wolf, bear, dingbat or demonrat. Each
        /// branch costs 1 energy whether the form is entered or left. A talent that matches no
        /// branch still runs the common steps at the end: unhiding, repaint, the talent effect and
        /// the player event.
        /// </summary>
        public static void shapeshift(Creature creature, long talent)
        {
            if (creature != null)
            {
                // The pack heritage is checked before any form change and for any talent value. It
                // is granted once the player has at least 6 beast friends.
                if (creature == Singletons.player && !Achievements.isCompleted(Heritage.LEADER_OF_THE_PACK) && creature.getBeastFriendCount() >= 6)
                {
                    Achievements.setCompleted(Heritage.LEADER_OF_THE_PACK, true, true);
                }

                if (talent == 16777216L)
                {
                    creature.adjustEnergy(-1);
                    // If the creature is already in wolf form, this branch turns the form off;
                    // otherwise it turns it on. Bear, dingbat and demonrat follow the same toggle
                    // shape below.
                    if (creature.isWolfForm())
                    {
                        creature.setWolfForm(false);
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift back into a human."));
                            SoundDefines.playSound(Sound.WolfMove);
                        }
                    }
                    else
                    {
                        creature.setWolfForm(true);
                        if (creature == Singletons.player)
                        {
                            handleBestialVigour();
                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift into a wolf."));
                            SoundDefines.playSound(Sound.WolfMove);
                            // Achievement thresholds are a modifier of 5 or more: an agility
                            // modifier of 5 grants this one, 4 does not.
                            if (creature.getAgilityModifier() >= 5)
                            {
                                Achievements.setCompleted(Heritage.LUPINE_GRACE, true, true);
                            }

                            // Entering any form resets the monsters eaten statistic to 0, and only
                            // for the player.
                            Statistics.set(Statistic.MONSTERS_EATEN, 0);
                        }
                    }
                }

                else if (talent == 33554432L)
                {
                    creature.adjustEnergy(-1);
                    if (creature.isBearForm())
                    {
                        creature.setBearForm(false);
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift back into a human."));
                            SoundDefines.playSound(Sound.BearMove);
                        }
                    }
                    else
                    {
                        creature.setBearForm(true);
                        if (creature == Singletons.player)
                        {
                            handleBestialVigour();
                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift into a bear."));
                            SoundDefines.playSound(Sound.BearMove);
                            if (creature.getStrengthModifier() >= 5)
                            {
                                Achievements.setCompleted(Heritage.THATS_GRIZZLY, true, true);
                            }

                            Statistics.set(Statistic.MONSTERS_EATEN, 0);
                        }
                    }
                }

                else if (talent == 268435456L)
                {
                    creature.adjustEnergy(-1);
                    if (creature.isDingbatForm())
                    {
                        creature.setDingbatForm(false);
                        if (creature == Singletons.player)
                        {
                            // Leaving dingbat form while the final phase 3 event is completed
                            // marks the royale as failed.
                            if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3))
                            {
                                Singletons.player.setCompleted(Player.GameEvent.BATMAN_ROYALE_FAILED, true);
                            }

                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift back into a human."));
                            SoundDefines.playSound(Sound.BierkoffMove);

                            // On leaving dingbat form, plague bats found among the player's
                            // friends are killed. The friend list is walked from the end, and a
                            // null killer is passed.
                            for (int i = creature.getFriendCount(); i >= 0; i--)
                            {
                                Creature plagueBat = Singletons.area.getCreature(creature.getFriend(i));
                                // The is check is false for a null lookup, so isInstanceOf is only
                                // called on an actual Beast; other friends are left alone.
                                if (plagueBat is Beast && plagueBat.isInstanceOf("plague bat"))
                                {
                                    plagueBat.killInstantly(null);
                                }
                            }
                        }
                    }
                    else
                    {
                        creature.setDingbatForm(true);
                        if (creature == Singletons.player)
                        {
                            handleBestialVigour();
                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift into a dingbat."));
                            SoundDefines.playSound(Sound.BierkoffMove);
                            if (creature.getCharismaModifier() >= 5)
                            {
                                Achievements.setCompleted(Heritage.TRANSBAT_CUTIE, true, true);
                            }

                            Statistics.set(Statistic.MONSTERS_EATEN, 0);
                        }
                    }
                }

                else if (talent == 2147483648L)
                {
                    creature.adjustEnergy(-1);
                    if (creature.isDemonratForm())
                    {
                        creature.setDemonratForm(false);
                        if (creature == Singletons.player)
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift back into a human."));
                            SoundDefines.playSound(Sound.DemonratMove);
                        }
                    }
                    else
                    {
                        // The suffering heritage is checked before the form is set, using the
                        // hateful aura the player has at that moment.
                        if (creature == Singletons.player && creature.hasHatefulAura())
                        {
                            Achievements.setCompleted(Heritage.SUFFERING, true, true);
                        }

                        creature.setDemonratForm(true);
                        if (creature == Singletons.player)
                        {
                            handleBestialVigour();
                            Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You shapeshift into a demonrat."));
                            SoundDefines.playSound(Sound.DemonratMove);
                            Statistics.set(Statistic.MONSTERS_EATEN, 0);
                        }
                    }
                }

                // Any shapeshift, in or out, ends hiding, so a smoke bomb's hidden state does not
                // survive it.
                creature.setHidden(false);
                Singletons.areaAnim.repaint();
                ParticleEffects.showTalentEffect(talent, creature.getX(), creature.getY());
                if (creature == Singletons.player)
                {
                    // Only the player then receives a creature event of type 34, with itself as
                    // the subject.
                    Singletons.player.processCreatureEvent(new CreatureEvent(34, Singletons.player));
                }
            }
        }

        /// <summary>
        /// When a form is entered, applies a spell hit on the player's own tile if the player knows
        /// the talent checked below and has the bestial vigour heritage.
        /// </summary>
        private static void handleBestialVigour()
        {
            if (Singletons.player.isTalentKnown(67108864L) && Achievements.isCompleted(Heritage.BESTIAL_VIGOUR, false))
            {
                // Power is the charisma modifier floored at 0: a modifier of -2 gives 0 and a
                // modifier of 3 gives 3.
                int power = Singletons.player.getCharismaModifier();
                if (power < 0)
                {
                    power = 0;
                }

                Spells.handleSpellHit(Singletons.player, 256L, 1, power, Singletons.player.getX(), Singletons.player.getY());
            }
        }

        /// <summary>
        /// Summons one plague bat near the summoner. The player's limit counts all friends, not
        /// only bats, and other creatures have no limit.
        /// </summary>
        public static void summonPlagueBat(Creature creature)
        {
            if (creature != null)
            {
                // The player's limit is 3 friends with the transbat heritage and 2 without it. For
                // example, a player with 2 friends and no heritage is refused.
                int friendLimit = Achievements.isCompleted(Heritage.TRANSBAT_CUTIE, false) ? 3 : 2;
                if (creature == Singletons.player && Singletons.player.getFriendCount() >= friendLimit)
                {
                    Singletons.combatLog.println("$1" + Localization.getString(StrCat.ActionLogs,
                            "You have already summoned the maximum number of plague bats."));
                    SoundDefines.playSound(Sound.CantUse);
                    return;
                }

                // A random location is requested with a range argument of 2 around the summoner.
                // Null means no free spot, and only the player is told about it.
                Location summon = Singletons.area.getRandomLocationWithin(creature.getX(), creature.getY(), 2, true);
                if (summon != null)
                {
                    if (creature == Singletons.player)
                    {
                        // Energy is taken only from the player and only after a spot was found. It
                        // is already spent when creation runs, so a failed creation does not give
                        // it back.
                        creature.adjustEnergy(-1);
                    }

                    ParticleEffects.showSpellEffect(8796093022208L, summon.x, summon.y);
                    Creature plagueBat = Creature.createNamedCreature("Plague bat");
                    if (plagueBat != null)
                    {
                        plagueBat.setSummoned(true);
                        plagueBat.setAllItemsStatic();
                        Singletons.area.addCreature(plagueBat, summon.x, summon.y);
                        // The summoner's friends and enemies are copied before the bat itself is
                        // added as a friend, so the bat is not yet among the summoner's friends
                        // while they are copied.
                        creature.copyFriendsToFriend(plagueBat);
                        creature.copyEnemiesToFriend(plagueBat);
                        creature.addFriend(plagueBat);
                        if (creature == Singletons.player)
                        {
                            // A player's bat is made non-hostile and set to target the player; a
                            // bat summoned by another creature keeps its defaults.
                            plagueBat.setHostile(false);
                            plagueBat.setTarget(new Target(creature));
                        }

                        // Every successfully created bat also gets the levitated status.
                        plagueBat.getEffects().addStatusEffect(Effects.LEVITATED, 1, 0, null);
                    }
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println("$1" + Localization.getString(StrCat.ActionLogs,
                            "You try to summon a plague bat but there's not enough space to summon one."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as summonPlagueBat but creates a rat swarm, with a fixed player
        /// limit of 3 friends that no heritage raises.
        /// </summary>
        public static void summonRatSwarm(Creature creature)
        {
            if (creature != null)
            {
                int friendLimit = 3;
                // Creatures other than the player skip this limit and can summon any number of
                // swarms while space allows.
                if (creature == Singletons.player && Singletons.player.getFriendCount() >= friendLimit)
                {
                    Singletons.combatLog.println("$1" + Localization.getString(StrCat.ActionLogs,
                            "You have already summoned the maximum number of rat swarms."));
                    SoundDefines.playSound(Sound.CantUse);
                    return;
                }

                Location summon = Singletons.area.getRandomLocationWithin(creature.getX(), creature.getY(), 2, true);
                if (summon != null)
                {
                    if (creature == Singletons.player)
                    {
                        creature.adjustEnergy(-1);
                    }

                    ParticleEffects.showSpellEffect(8796093022208L, summon.x, summon.y);
                    Creature ratSwarm = Creature.createNamedCreature("Rat swarm");
                    if (ratSwarm != null)
                    {
                        ratSwarm.setSummoned(true);
                        ratSwarm.setAllItemsStatic();
                        Singletons.area.addCreature(ratSwarm, summon.x, summon.y);
                        creature.copyFriendsToFriend(ratSwarm);
                        creature.copyEnemiesToFriend(ratSwarm);
                        creature.addFriend(ratSwarm);
                        if (creature == Singletons.player)
                        {
                            ratSwarm.setHostile(false);
                            ratSwarm.setTarget(new Target(creature));
                        }

                        ratSwarm.getEffects().addStatusEffect(Effects.LEVITATED, 1, 0, null);
                    }
                }
                else if (creature == Singletons.player)
                {
                    Singletons.combatLog.println("$1" + Localization.getString(StrCat.ActionLogs,
                            "You try to summon a rat swarm but there's not enough space to summon one."));
                    SoundDefines.playSound(Sound.CantUse);
                }
            }
        }
    }
}
