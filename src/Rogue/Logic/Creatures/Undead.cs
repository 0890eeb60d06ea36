/*
 * Builds undead creatures and describes their class catalogue. The constructors either roll a
 * level and looks or copy looks from a human, then call initEverything. The named constructor then
 * adds extras on top of what initEverything set up: invisibility, immobility, or a poisoned,
 * enchanted and ringed kit. createUndeadList assembles an XMLTree of class nodes, filling each
 * class's level attributes from the three static ability tables or the BASELINE string. The
 * relationship overrides share one ally set (kings, undead, bats and wolves) and both start
 * treating knights and archmages as allies once the player has completed FINAL_PHASE_3.
 */
using System;

using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
    /// <summary>
    /// Creature subclass for the undead family. Every constructor except the copy constructor
    /// passes CreatureType.Undead to the base; the copy constructor hands its source to the base
    /// instead, so the type and all other state come from there.
    /// </summary>
    public class Undead : Creature
    {
        // Constructors

        // Construct a non-unique creature with level, direction and position unset.

        public Undead() : base(CreatureType.Undead)
        {
            // Common properties

            setName("Undead");
            // The level is rolled before any looks are set. Shirt colour, hair style and hair
            // colour are each drawn by a separate RNG.random(8) call, so they vary independently
            // between two undead built this way.
            setRandomLevel();
            setShirtColor(((ShirtColor)RNG.random(8)));
            setHairStyle(((HairStyle)RNG.random(8)));
            setHairColor(((HairColor)RNG.random(8)));

            // This calls the parameterless initEverything, so none of the per-name extras in the
            // named constructor apply to undead built here.
            initEverything();
        }

        // Construct a unique creature with level, direction and position unset.

        public Undead(string name) : base(CreatureType.Undead)
        {
            // Common properties

            setName("Undead");
            // The level roll and random looks are the same as in the parameterless constructor;
            // only the initEverything call and the extras after it differ.
            setRandomLevel();
            setShirtColor(((ShirtColor)RNG.random(8)));
            setHairStyle(((HairStyle)RNG.random(8)));
            setHairColor(((HairColor)RNG.random(8)));
            // The extras below run after initEverything(name) because they read and change the
            // equipment and effects that call leaves in place. A null name skips every extra and
            // leaves the creature exactly as initEverything built it.
            initEverything(name);

            if (name != null)
            {
                // This is a prefix match, so every class in createUndeadList whose name begins
                // with Ghost of gets invisibility here. The plain Ghost class does not match,
                // because its name lacks the trailing of. The return after the effect also skips
                // the Immortal and winged statue checks below.
                if (name.StartsWith("Ghost of"))
                {
                    // Adds the invisible magic effect with 6000 and 4 as its numeric arguments and
                    // a null last argument, all passed as given.
                    getEffects().addMagicEffect(Effects.INVISIBLE, 6000, 4, null);
                    return;
                }

                // This is an exact match, since CompareTo returns 0 only for equal strings. A
                // longer name that merely starts with Immortal falls past this block to the statue
                // check.
                if (name.CompareTo("Immortal") == 0)
                {
                    // Both hands are read once, before anything changes. The poison chosen below
                    // goes onto these same two references, and either may be null.
                    Item main_hand_item = getMainHandItem();
                    Item off_hand_item = getOffhandItem();
                    long poisonType;

                    // One roll chooses a single poison value for both hands. Faces 1 to 6 each add
                    // a term to the base 8, and any other result keeps 8 alone. For example, a
                    // roll of 2 gives 8 + 4 = 12.
                    switch (Dice.roll("D6"))
                    {
                        // Reached only when the roll is outside 1 to 6. The value is then the bare
                        // 8 with nothing added.
                        default:

                            poisonType = 8L;
                            break;

                        case 1:

                            // Face 1 gives 8 + 1 = 9.
                            poisonType = 8L + 1L;
                            break;

                        case 2:

                            // Face 2 gives 8 + 4 = 12.
                            poisonType = 8L + 4L;
                            break;

                        case 3:

                            // Face 3 gives 8 + 128 = 136.
                            poisonType = 8L + 128L;
                            break;

                        case 4:

                            // Faces 4 to 6 add inherited constants rather than literals, so their
                            // sums depend on values defined on the base type.
                            poisonType = 8L + BEAST;
                            break;

                        case 5:

                            poisonType = 8L + DAEMON;
                            break;

                        case 6:

                            poisonType = 8L + HUMANOID;
                            break;
                    }

                    // A missing main-hand item skips this whole block, poison included. Inside the
                    // block the item is cast to Enchantable and then to Weapon, so the item built
                    // from the Immortal entry has to be both or the cast throws.
                    if (main_hand_item != null)
                    {
                        main_hand_item.setDamaged(false);

                        // The enchant is applied only on a roll of 4 or more. Each hand rolls for
                        // itself, so one hand can be enchanted while the other is not. The false
                        // argument is passed through unchanged.
                        if (Dice.roll("D6") >= 4)
                        {
                            Enchants.applyRandomEnchant((Enchantable)main_hand_item, false);
                        }

                        ((Weapon)main_hand_item).setPoison(poisonType, 1);
                    }

                    // The off hand gets the same poisonType as the main hand, because the switch
                    // ran only once, but it gets its own independent enchant roll.
                    if (off_hand_item != null)
                    {
                        off_hand_item.setDamaged(false);
                        
                        // A second, separate roll; its result is independent of the main-hand roll
                        // above.
                        if (Dice.roll("D6") >= 4)
                        {
                            Enchants.applyRandomEnchant((Enchantable)off_hand_item, false);
                        }

                        ((Weapon)off_hand_item).setPoison(poisonType, 1);
                    }

                    // The ring is created by its item name, with true passed as given. The cast to
                    // Ring assumes that name yields a Ring.
                    Ring ring = (Ring)Item.createItem("Ring of Brutality", true);
                    Equipment equip = getEquipment();
                    // The slot index is the EquipmentSlots.RightRing value cast to int, so the
                    // ring goes only into that slot.
                    equip.setItem((int)EquipmentSlots.RightRing, ring);
                    // This is called only after both hands and the ring are changed, so it runs on
                    // the kit as finally set up. The return then skips the statue check.
                    setAllItemsStatic();
                    return;
                }

                // Matches both winged statue entries, whose names start with this prefix and carry
                // a suffix after it. Immobility is added with 6000, 0, null and false as given.
                // There is no return, so the constructor simply ends.
                if (name.StartsWith("Winged statue"))
                {
                    getEffects().addStatusEffect(Effects.IMMOBILITY, 6000, 0, null, false);
                }
            }
        }

        // Construct an undead from a human, taking over its looks

        public Undead(Human human) : base(CreatureType.Undead)
        {
            // Common properties

            setName("Undead");
            setRandomLevel();
            // The looks are copied from the human rather than rolled, so the undead keeps the
            // human's shirt and hair. The level is still rolled.
            setShirtColor(human.getShirtColor());
            setHairStyle(human.getHairStyle());
            setHairColor(human.getHairColor());

            // The order of these tests decides the class. Uniqueness wins over everything else.
            // The mage branch needs both caster and ranged, so a caster that is not ranged fails
            // the archer test as well and becomes a warrior. For example, a unique ranged caster
            // becomes Ghost, and a non-unique ranged non-caster becomes Undead archer.
            if (human.isUniqueCharacter())
            {
                // This calls initEverything directly, so none of the named constructor's extras
                // run. Ghost would not get invisibility there anyway, because it lacks the Ghost
                // of prefix.
                initEverything("Ghost");
            }
            else if (human.isCaster() && human.isRanged())
            {
                initEverything("Undead mage");
            }
            else if (human.isRanged())
            {
                initEverything("Undead archer");
            }
            else
            {
                initEverything("Undead warrior");
            }

            // This runs for all four outcomes. The named constructor, by contrast, does this only
            // for Immortal.
            setAllItemsStatic();
        }

        // Construct a new undead from an existing undead

        public Undead(Undead undead) : base(undead)
        { }

        // Construct a new undead from a data node

        public Undead(XMLNode node) : base(CreatureType.Undead)
        {
            // Only the data node sets state here. No level is rolled and no looks are set
            // beforehand, so anything fromXMLNode leaves unset stays as the base constructor left
            // it.
            fromXMLNode(node);
        }

        // Create an exact duplicate of this undead

        public override Creature duplicate()
        {
            // Duplicating goes through the copy constructor, so the duplicate is still an Undead
            // and keeps these overrides.
            return new Undead(this);
        }

        // Return whether this creature feels friendly towards the given creature

        public override bool isFriendlyTowards(Creature creature)
        {
            // A true from the base ends the check at once. The rules below only add more friends;
            // they never take one away.
            if (base.isFriendlyTowards(creature))
            {
                return true;
            }

            if (creature != null)
            {
                // The ally set covers kings, any Undead object, anything whose isUndead is true,
                // and bats and wolves matched by instance name. isHostileTowards excludes this
                // same set at its end, so any member of it is a friend and never hostile by that
                // final rule.
                if ((creature is King) || (creature is Undead) || creature.isUndead() || creature.isInstanceOf("bat") || creature.isInstanceOf("wolf"))
                {
                    return true;
                }

                if (creature.isInstanceOf("knight") || creature.isInstanceOf("archmage"))
                {
                    // Knights and archmages count as friends only once the player has completed
                    // FINAL_PHASE_3; before that they fall through to false. This reads
                    // Singletons.player, which must therefore be set whenever a knight or archmage
                    // is tested.
                    if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3))
                    {
                        return true;
                    }
                }
            }

            // A null creature also ends here, when the base check has not already returned true.
            return false;
        }

        // Return whether this creature feels hostile towards the given creature

        public override bool isHostileTowards(Creature creature)
        {
            // Unlike the friendly check, a true from the base wins over every exemption below. A
            // dog that the base already finds hostile stays hostile, for example.
            if (base.isHostileTowards(creature))
            {
                return true;
            }

            if (creature != null)
            {
                // Dogs, loot hoarders, winged statues and caretakers are never made hostile by
                // this override, whatever the rules after this say.
                if (creature.isInstanceOf("dog") || creature.isInstanceOf("loot hoarder") || creature.isInstanceOf("winged statue") || creature.isInstanceOf("caretaker"))
                {
                    return false;
                }

                if (creature.isInstanceOf("knight") || creature.isInstanceOf("archmage"))
                {
                    // This mirrors the FINAL_PHASE_3 rule in isFriendlyTowards, so after that
                    // event knights and archmages are friends and not hostile.
                    if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3))
                    {
                        return false;
                    }
                }

                // The player is spared while this undead is not hostile. Any creature is also
                // spared when both it and this undead are friends of the player. For example, a
                // non-hostile undead meeting the player returns false here, even though the player
                // is not in the ally set.
                if (((creature is Player) && !isHostile()) || (isFriend(Singletons.player) && creature.isFriend(Singletons.player)))
                {
                    return false;
                }

                // This is the default rule: anything outside the ally set of isFriendlyTowards is
                // hostile. A creature inside that set goes on to the final false.
                if (!(creature is King) && !(creature is Undead) && !creature.isUndead() && !creature.isInstanceOf("bat") && !creature.isInstanceOf("wolf"))
                {
                    return true;
                }
            }

            // Reached by a null creature and by members of the ally set.
            return false;
        }

        // Return the name of this undead preceded by "the"

        public override string getTheName(bool uppercase)
        {
            // The article comes from localization, and uppercase chooses the capitalised key.
            string article = uppercase ? Localization.getString(StrCat.Grammar, "The") : Localization.getString(StrCat.Grammar, "the");

            // The space is added only when the localized article is non-empty. A language without
            // articles therefore gets the bare name with no leading space.
            if (article.Length > 0)
            {
                article += " ";
            }

            // A dead undead that is not a zombie is named for its remains rather than its class. A
            // dead zombie falls through to the base name. For example, a dead ghost with uppercase
            // true yields the localized The, a space, and the localized ghastly skull.
            if (isDead() && !isInstanceOf("zombie"))
            {
                // The ghost test runs before the statue test, so a creature matching both gets the
                // skull name.
                if (isInstanceOf(("ghost")))
                {
                    return article + Localization.getString(StrCat.CreatureNames, "ghastly skull");
                }

                if (isInstanceOf("winged statue"))
                {
                    return article + Localization.getString(StrCat.CreatureNames, "defiled statue");
                }

                // Any other dead non-zombie, such as an undead warrior or archer, is called a pile
                // of bones.
                return article + Localization.getString(StrCat.CreatureNames, "pile of bones");
            }
            else if (isInstanceOf("winged statue"))
            {
                // A living winged statue gets the fixed localized statue name, not a name built by
                // the base, so both statue entries read the same to the player.
                return article + Localization.getString(StrCat.CreatureNames, "winged statue");
            }

            // Reached by every living undead other than a statue, and by dead zombies.
            return base.getTheName(uppercase);
        }

        // Return the name of this undead preceded by "a" or "an"

        public override string getPrefixedName(bool uppercase)
        {
            // This mirrors getTheName but uses the indefinite article. The article is always the
            // localized a key, with no separate choice before a vowel sound in this method.
            string article = uppercase ? Localization.getString(StrCat.Grammar, "A") : Localization.getString(StrCat.Grammar, "a");

            if (article.Length > 0)
            {
                article += " ";
            }

            // The remains rules are the same as in getTheName. For example, a dead undead archer
            // with uppercase false gives the localized a, a space, and the localized pile of
            // bones.
            if (isDead() && !isInstanceOf("zombie"))
            {
                if (isInstanceOf(("ghost")))
                {
                    return article + Localization.getString(StrCat.CreatureNames, "ghastly skull");
                }

                if (isInstanceOf("winged statue"))
                {
                    return article + Localization.getString(StrCat.CreatureNames, "defiled statue");
                }

                return article + Localization.getString(StrCat.CreatureNames, "pile of bones");
            }
            else if (isInstanceOf("winged statue"))
            {
                // A living statue gets the same fixed statue name as in getTheName, here preceded
                // by the indefinite article.
                return article + Localization.getString(StrCat.CreatureNames, "winged statue");
            }

            // Reached by every living undead other than a statue, and by dead zombies.
            return base.getPrefixedName(uppercase);
        }

        // Return whether this creature will stay at around its spawn position

        public override bool isSentry()
        {
            // Both conditions are needed: the undead must be hostile and the player must have
            // completed FINAL_PHASE_2. In every other case this returns false without asking the
            // base, and that includes every non-hostile undead.
            if (isHostile() && Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_2))
            {
                return true;
            }

            return false;
        }

        // Return the health multiplier; unequal creatures get a very large one.

        public override int getHealthMultiplier()
        {
            // Among the entries built by createUndeadList, only the two winged statue classes list
            // Unequal in their type.
            if (isUnequal())
            {
                return 1000;
            }
            else
            {
                // Every other undead, including those made from a human, keeps a multiplier of 1.
                return 1;
            }
        }

        // Return the list of undead creature classes

        public static XMLTree createUndeadList()
        {
            // The root is a single list element named Undead list. Each class below is added as a
            // child and fetched back with getLastChild, which relies on addChild appending at the
            // end. A new tree is built on every call.
            XMLTree treeUndead = new XMLTree("<list name=\"Undead list\"/>");

            // Non-unique undead

            treeUndead.getRoot().addChild(new XMLNode("class"));
            // getLastChild has to follow its addChild directly so that it returns the node just
            // added. Another addChild placed between them would send the attributes to the wrong
            // node.
            XMLNode classNode = treeUndead.getRoot().getLastChild();
            classNode.addAttribute("name", "Undead warrior");
            // The tags are comma-separated in one attribute. Each class in this list carries its
            // own combination of tags.
            classNode.addAttribute("type", "Melee,Medium,Humanoid,Undead,Hostile");
            // Only the three common classes and Zombie have a rolls attribute. Between them, the
            // warrior, archer and mage lists cover 1 to 6 with no overlap, while Zombie repeats 1.
            classNode.addAttribute("rolls", "1,2,3");
            classNode.addAttribute("killexp", "10");
            classNode.addAttribute("lightrd", "2");
            // The level keys 1, 2, 5, 8, 11, 14, 17 and 20 take rows 0 to 7 of the melee table,
            // each row joined with commas. Row 0 becomes the text 7,7,7,7,0,1,1,3,3,3.
            classNode.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            classNode.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            classNode.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            classNode.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            classNode.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            classNode.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            classNode.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            classNode.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            // Talent and spell values go to getName exactly as written, some as raw numbers and
            // some as inherited constants. The number at the end of each key identifies the slot.
            classNode.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode.addAttribute("talent2", Talents.getName(32L));
            classNode.addAttribute("talent3", Talents.getName(128L));
            // The main-hand keys end in 1 to 6, the same span the rolls lists cover. Off-hand,
            // helmet and armour entries start later, at 3 or 4, and keys ending in + give one more
            // entry for each slot.
            classNode.addAttribute("pri_mh1", "Axe");
            classNode.addAttribute("pri_mh2", "Axe");
            classNode.addAttribute("pri_mh3", "Mace");
            classNode.addAttribute("pri_mh4", "Mace");
            classNode.addAttribute("pri_mh5", "Sword");
            classNode.addAttribute("pri_mh6", "Sword");
            classNode.addAttribute("pri_oh4", "Buckler");
            classNode.addAttribute("pri_oh5", "Buckler");
            classNode.addAttribute("pri_oh6", "Target");
            classNode.addAttribute("helmet3", "Padded Cap");
            classNode.addAttribute("helmet4", "Padded Cap");
            classNode.addAttribute("helmet5", "Leather Cap");
            classNode.addAttribute("helmet6", "Leather Cap");
            classNode.addAttribute("helmet+", "Studded Cap");
            classNode.addAttribute("armour3", "Padded Armour");
            classNode.addAttribute("armour4", "Padded Armour");
            classNode.addAttribute("armour5", "Leather Armour");
            classNode.addAttribute("armour6", "Leather Armour");
            classNode.addAttribute("armour+", "Studded Armour");
            classNode.addAttribute("spldrs+", "Leather Spaulders");
            classNode.addAttribute("vmbrcs+", "Leather Vambraces");
            classNode.addAttribute("gloves+", "Leather Gloves");
            classNode.addAttribute("boots+", "Leather Boots");
            // Loot values are dice expressions, most followed by a second number after a comma.
            // The coins value has only the dice part.
            classNode.addAttribute("amulet", "2D6,12");
            classNode.addAttribute("ring_1", "2D6,12");
            classNode.addAttribute("ring_2", "2D6,12");
            classNode.addAttribute("scroll", "D6,6");
            classNode.addAttribute("potion", "D6,6");
            classNode.addAttribute("coins", "2D6");
            classNode.addAttribute("jaldalin", "2D6,12");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode1 = treeUndead.getRoot().getLastChild();
            // This entry has the same layout as the warrior, but with the ranged ability table,
            // crossbow-to-recurve main hands, padded rather than leather extras, and an extra
            // arrows loot line.
            classNode1.addAttribute("name", "Undead archer");
            classNode1.addAttribute("type", "Ranged,Medium,Humanoid,Undead,Hostile");
            classNode1.addAttribute("rolls", "4,5");
            classNode1.addAttribute("killexp", "12");
            classNode1.addAttribute("lightrd", "2");
            classNode1.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            classNode1.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            classNode1.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            classNode1.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            classNode1.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            classNode1.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            classNode1.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            classNode1.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            classNode1.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode1.addAttribute("talent2", Talents.getName(8L));
            classNode1.addAttribute("talent3", Talents.getName(1L));
            classNode1.addAttribute("pri_mh1", "Crossbow");
            classNode1.addAttribute("pri_mh2", "Crossbow");
            classNode1.addAttribute("pri_mh3", "Bow");
            classNode1.addAttribute("pri_mh4", "Bow");
            classNode1.addAttribute("pri_mh5", "Bow");
            classNode1.addAttribute("pri_mh6", "Recurve");
            // Of the three common classes, only this one has a secondary main-hand key, and it
            // uses the * suffix instead of a number.
            classNode1.addAttribute("sec_mh*", "Dagger");
            classNode1.addAttribute("helmet3", "Padded Cap");
            classNode1.addAttribute("helmet4", "Padded Cap");
            classNode1.addAttribute("helmet5", "Leather Cap");
            classNode1.addAttribute("helmet6", "Leather Cap");
            classNode1.addAttribute("helmet+", "Studded Cap");
            classNode1.addAttribute("armour3", "Padded Armour");
            classNode1.addAttribute("armour4", "Padded Armour");
            classNode1.addAttribute("armour5", "Leather Armour");
            classNode1.addAttribute("armour6", "Leather Armour");
            classNode1.addAttribute("armour+", "Studded Armour");
            classNode1.addAttribute("spldrs+", "Padded Spaulders");
            classNode1.addAttribute("vmbrcs+", "Padded Vambraces");
            classNode1.addAttribute("gloves+", "Padded Gloves");
            classNode1.addAttribute("boots+", "Padded Boots");
            classNode1.addAttribute("amulet", "2D6,12");
            classNode1.addAttribute("ring_1", "2D6,12");
            classNode1.addAttribute("ring_2", "2D6,12");
            classNode1.addAttribute("arrows", "D6,6");
            classNode1.addAttribute("scroll", "D6,6");
            classNode1.addAttribute("potion", "D6,6");
            classNode1.addAttribute("coins", "2D6");
            classNode1.addAttribute("jaldalin", "2D6,12");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode2 = treeUndead.getRoot().getLastChild();
            // The type lists Caster and Ranged together, the same pair the Human constructor tests
            // before choosing the name Undead mage.
            classNode2.addAttribute("name", "Undead mage");
            classNode2.addAttribute("type", "Caster,Ranged,Medium,Humanoid,Undead,Hostile,Cloaked");
            // A single rolls value, 6, shared with no other class.
            classNode2.addAttribute("rolls", "6");
            classNode2.addAttribute("killexp", "12");
            classNode2.addAttribute("lightrd", "2");
            classNode2.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode2.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode2.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode2.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode2.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode2.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode2.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode2.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            // The mage's talents start at talent0, while the warrior and archer entries start
            // theirs at talent1.
            classNode2.addAttribute("talent0", Talents.getName(UNDEAD));
            classNode2.addAttribute("talent1", Talents.getName(RANGED));
            classNode2.addAttribute("talent2", Talents.getName(2097152L));
            classNode2.addAttribute("talent3", Talents.getName(MISS_TURN));
            classNode2.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode2.addAttribute("spell1", Spells.getName(CAN_PARRY));
            classNode2.addAttribute("spell2", Spells.getName(2097152L));
            // The * suffix gives one staff under a single key, and the mage's helmet and armour
            // entries start only at suffix 5.
            classNode2.addAttribute("pri_mh*", "Staff");
            classNode2.addAttribute("helmet5", "Padded Cap");
            classNode2.addAttribute("helmet6", "Padded Cap");
            classNode2.addAttribute("helmet+", "Padded Cap");
            classNode2.addAttribute("armour5", "Padded Armour");
            classNode2.addAttribute("armour6", "Padded Armour");
            classNode2.addAttribute("armour+", "Padded Armour");
            classNode2.addAttribute("spldrs+", "Padded Spaulders");
            classNode2.addAttribute("vmbrcs+", "Padded Vambraces");
            classNode2.addAttribute("gloves+", "Padded Gloves");
            classNode2.addAttribute("boots+", "Padded Boots");
            classNode2.addAttribute("amulet", "2D6,12");
            classNode2.addAttribute("ring_1", "2D6,12");
            classNode2.addAttribute("ring_2", "2D6,12");
            classNode2.addAttribute("scroll", "D6,6");
            classNode2.addAttribute("potion", "D6,6");
            // The wand and tome loot lines appear in this entry only.
            classNode2.addAttribute("wand", "2D6,11");
            classNode2.addAttribute("tome", "2D6,11");
            classNode2.addAttribute("coins", "2D6");
            classNode2.addAttribute("jaldalin", "2D6,12");

            // Unique undead

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode3 = treeUndead.getRoot().getLastChild();
            // This is the first unique class. It has no rolls attribute and five talents, and it
            // uses * keys for the off hand, helmet and armour instead of numbered ones.
            classNode3.addAttribute("name", "Undead captain");
            classNode3.addAttribute("type", "Melee,Medium,Humanoid,Undead,Hostile");
            classNode3.addAttribute("killexp", "15");
            classNode3.addAttribute("lightrd", "2");
            classNode3.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            classNode3.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            classNode3.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            classNode3.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            classNode3.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            classNode3.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            classNode3.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            classNode3.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            classNode3.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode3.addAttribute("talent2", Talents.getName(CHATTY));
            classNode3.addAttribute("talent3", Talents.getName(HUMANOID));
            classNode3.addAttribute("talent4", Talents.getName(128L));
            classNode3.addAttribute("talent5", Talents.getName(BEAST));
            classNode3.addAttribute("pri_mh1", "Axe");
            classNode3.addAttribute("pri_mh2", "Axe");
            classNode3.addAttribute("pri_mh3", "Mace");
            classNode3.addAttribute("pri_mh4", "Mace");
            classNode3.addAttribute("pri_mh5", "Sword");
            classNode3.addAttribute("pri_mh6", "Sword");
            classNode3.addAttribute("pri_oh*", "Target");
            classNode3.addAttribute("helmet*", "Chain Helm");
            classNode3.addAttribute("armour*", "Chain Armour");
            classNode3.addAttribute("spldrs+", "Chain Spaulders");
            classNode3.addAttribute("vmbrcs+", "Chain Vambraces");
            classNode3.addAttribute("gloves+", "Chain Gloves");
            classNode3.addAttribute("boots+", "Chain Boots");
            classNode3.addAttribute("amulet", "2D6,10");
            classNode3.addAttribute("ring_1", "2D6,10");
            classNode3.addAttribute("ring_2", "2D6,10");
            // The foods loot line appears in this entry only.
            classNode3.addAttribute("foods", "2D6,10");
            classNode3.addAttribute("coins", "5D6");
            classNode3.addAttribute("jaldalin", "2D6,7");

            // Ghosts

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode4 = treeUndead.getRoot().getLastChild();
            // The Human constructor gives this class to unique humans. Its name does not start
            // with Ghost of, so the named constructor's invisibility does not apply to it.
            classNode4.addAttribute("name", "Ghost");
            // Ethereal appears only in the ghost entries, and none of them is tagged Humanoid.
            classNode4.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode4.addAttribute("killexp", "15");
            classNode4.addAttribute("lightrd", "2");
            classNode4.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode4.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode4.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode4.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode4.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode4.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode4.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode4.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode4.addAttribute("talent0", Talents.getName(RANGED));
            classNode4.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode4.addAttribute("talent2", Talents.getName(CASTER));
            classNode4.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode4.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode4.addAttribute("spell2", Spells.getName(2097152L));
            classNode4.addAttribute("texture", "18");
            // The main-hand value is the name of Weapon.GHOSTLY_TOUCH, read at the time the list
            // is built.
            classNode4.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode4.addAttribute("coins", "5D6");
            // The souls loot line appears in the ghost entries and in the dwarf entry.
            classNode4.addAttribute("souls", "D3");
            classNode4.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode5 = treeUndead.getRoot().getLastChild();
            // Each named ghost entry repeats the plain Ghost entry attribute for attribute, adds
            // an alias equal to its name, and matches the Ghost of prefix test in the named
            // constructor.
            classNode5.addAttribute("name", "Ghost of Arnold");
            classNode5.addAttribute("alias", "Ghost of Arnold");
            classNode5.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode5.addAttribute("killexp", "15");
            classNode5.addAttribute("lightrd", "2");
            classNode5.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode5.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode5.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode5.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode5.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode5.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode5.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode5.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode5.addAttribute("talent0", Talents.getName(RANGED));
            classNode5.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode5.addAttribute("talent2", Talents.getName(CASTER));
            classNode5.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode5.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode5.addAttribute("spell2", Spells.getName(2097152L));
            classNode5.addAttribute("texture", "18");
            classNode5.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode5.addAttribute("coins", "5D6");
            classNode5.addAttribute("souls", "D3");
            classNode5.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode6 = treeUndead.getRoot().getLastChild();
            classNode6.addAttribute("name", "Ghost of Bruce");
            classNode6.addAttribute("alias", "Ghost of Bruce");
            classNode6.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode6.addAttribute("killexp", "15");
            classNode6.addAttribute("lightrd", "2");
            classNode6.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode6.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode6.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode6.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode6.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode6.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode6.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode6.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode6.addAttribute("talent0", Talents.getName(RANGED));
            classNode6.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode6.addAttribute("talent2", Talents.getName(CASTER));
            classNode6.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode6.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode6.addAttribute("spell2", Spells.getName(2097152L));
            classNode6.addAttribute("texture", "18");
            classNode6.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode6.addAttribute("coins", "5D6");
            classNode6.addAttribute("souls", "D3");
            classNode6.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode7 = treeUndead.getRoot().getLastChild();
            classNode7.addAttribute("name", "Ghost of Dolph");
            classNode7.addAttribute("alias", "Ghost of Dolph");
            classNode7.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode7.addAttribute("killexp", "15");
            classNode7.addAttribute("lightrd", "2");
            classNode7.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode7.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode7.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode7.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode7.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode7.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode7.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode7.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode7.addAttribute("talent0", Talents.getName(RANGED));
            classNode7.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode7.addAttribute("talent2", Talents.getName(CASTER));
            classNode7.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode7.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode7.addAttribute("spell2", Spells.getName(2097152L));
            classNode7.addAttribute("texture", "18");
            classNode7.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode7.addAttribute("coins", "5D6");
            classNode7.addAttribute("souls", "D3");
            classNode7.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode8 = treeUndead.getRoot().getLastChild();
            classNode8.addAttribute("name", "Ghost of Jason");
            classNode8.addAttribute("alias", "Ghost of Jason");
            classNode8.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode8.addAttribute("killexp", "15");
            classNode8.addAttribute("lightrd", "2");
            classNode8.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode8.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode8.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode8.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode8.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode8.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode8.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode8.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode8.addAttribute("talent0", Talents.getName(RANGED));
            classNode8.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode8.addAttribute("talent2", Talents.getName(CASTER));
            classNode8.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode8.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode8.addAttribute("spell2", Spells.getName(2097152L));
            classNode8.addAttribute("texture", "18");
            classNode8.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode8.addAttribute("coins", "5D6");
            classNode8.addAttribute("souls", "D3");
            classNode8.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode9 = treeUndead.getRoot().getLastChild();
            classNode9.addAttribute("name", "Ghost of Jeanne");
            classNode9.addAttribute("alias", "Ghost of Jeanne");
            classNode9.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            // female lists 1 to 6, the same values the rolls lists span. Only two of the named
            // ghost entries carry it.
            classNode9.addAttribute("female", "1,2,3,4,5,6");
            classNode9.addAttribute("killexp", "15");
            classNode9.addAttribute("lightrd", "2");
            classNode9.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode9.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode9.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode9.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode9.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode9.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode9.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode9.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode9.addAttribute("talent0", Talents.getName(RANGED));
            classNode9.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode9.addAttribute("talent2", Talents.getName(CASTER));
            classNode9.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode9.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode9.addAttribute("spell2", Spells.getName(2097152L));
            classNode9.addAttribute("texture", "18");
            classNode9.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode9.addAttribute("coins", "5D6");
            classNode9.addAttribute("souls", "D3");
            classNode9.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode10 = treeUndead.getRoot().getLastChild();
            classNode10.addAttribute("name", "Ghost of Lyman");
            classNode10.addAttribute("alias", "Ghost of Lyman");
            classNode10.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode10.addAttribute("killexp", "15");
            classNode10.addAttribute("lightrd", "2");
            classNode10.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode10.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode10.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode10.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode10.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode10.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode10.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode10.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode10.addAttribute("talent0", Talents.getName(RANGED));
            classNode10.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode10.addAttribute("talent2", Talents.getName(CASTER));
            classNode10.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode10.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode10.addAttribute("spell2", Spells.getName(2097152L));
            classNode10.addAttribute("texture", "18");
            classNode10.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode10.addAttribute("coins", "5D6");
            classNode10.addAttribute("souls", "D3");
            classNode10.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode11 = treeUndead.getRoot().getLastChild();
            classNode11.addAttribute("name", "Ghost of Norris");
            classNode11.addAttribute("alias", "Ghost of Norris");
            classNode11.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode11.addAttribute("killexp", "15");
            classNode11.addAttribute("lightrd", "2");
            classNode11.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode11.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode11.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode11.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode11.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode11.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode11.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode11.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode11.addAttribute("talent0", Talents.getName(RANGED));
            classNode11.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode11.addAttribute("talent2", Talents.getName(CASTER));
            classNode11.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode11.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode11.addAttribute("spell2", Spells.getName(2097152L));
            classNode11.addAttribute("texture", "18");
            classNode11.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode11.addAttribute("coins", "5D6");
            classNode11.addAttribute("souls", "D3");
            classNode11.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode12 = treeUndead.getRoot().getLastChild();
            classNode12.addAttribute("name", "Ghost of Randy");
            classNode12.addAttribute("alias", "Ghost of Randy");
            classNode12.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode12.addAttribute("killexp", "15");
            classNode12.addAttribute("lightrd", "2");
            classNode12.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode12.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode12.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode12.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode12.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode12.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode12.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode12.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode12.addAttribute("talent0", Talents.getName(RANGED));
            classNode12.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode12.addAttribute("talent2", Talents.getName(CASTER));
            classNode12.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode12.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode12.addAttribute("spell2", Spells.getName(2097152L));
            classNode12.addAttribute("texture", "18");
            classNode12.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode12.addAttribute("coins", "5D6");
            classNode12.addAttribute("souls", "D3");
            classNode12.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode13 = treeUndead.getRoot().getLastChild();
            classNode13.addAttribute("name", "Ghost of Sylvie");
            classNode13.addAttribute("alias", "Ghost of Sylvie");
            classNode13.addAttribute("type", "Caster,Ranged,Medium,Undead,Hostile,Ethereal");
            classNode13.addAttribute("female", "1,2,3,4,5,6");
            classNode13.addAttribute("killexp", "15");
            classNode13.addAttribute("lightrd", "2");
            classNode13.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode13.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode13.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode13.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode13.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode13.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode13.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode13.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode13.addAttribute("talent0", Talents.getName(RANGED));
            classNode13.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode13.addAttribute("talent2", Talents.getName(CASTER));
            classNode13.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode13.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode13.addAttribute("spell2", Spells.getName(2097152L));
            classNode13.addAttribute("texture", "18");
            classNode13.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode13.addAttribute("coins", "5D6");
            classNode13.addAttribute("souls", "D3");
            classNode13.addAttribute("jaldalin", "1");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode14 = treeUndead.getRoot().getLastChild();
            // The named constructor matches this name exactly; it then poisons the weapons and
            // adds a ring. The entry itself lists three effects and a tileset and has no loot
            // lines; tileset appears in no other entry.
            classNode14.addAttribute("name", "Immortal");
            classNode14.addAttribute("type", "Melee,Medium,Humanoid,Undead,Hostile,Cloaked");
            classNode14.addAttribute("killexp", "15");
            classNode14.addAttribute("lightrd", "2");
            classNode14.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            classNode14.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            classNode14.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            classNode14.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            classNode14.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            classNode14.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            classNode14.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            classNode14.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            classNode14.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode14.addAttribute("talent2", Talents.getName(CHATTY));
            classNode14.addAttribute("talent3", Talents.getName(64L));
            classNode14.addAttribute("talent4", Talents.getName(128L));
            classNode14.addAttribute("talent5", Talents.getName(BEAST));
            // Each effect value is the effect name, 6000 and 4 joined by commas. String
            // concatenation turns 6000 into its decimal text, giving name,6000,4.
            classNode14.addAttribute("effect0", Effects.getName(Effects.DIVINE_SHIELD) + "," + 6000 + ",4");
            classNode14.addAttribute("effect1", Effects.getName(Effects.DIVINE_MIGHT) + "," + 6000 + ",4");
            classNode14.addAttribute("effect2", Effects.getName(Effects.INVISIBLE) + "," + 6000 + ",4");
            classNode14.addAttribute("tileset", "creatures/undeads");
            // Both hands get the same sword name. The named constructor later casts each of these
            // items to Weapon.
            classNode14.addAttribute("pri_mh*", "Fine Sword");
            classNode14.addAttribute("pri_oh*", "Fine Sword");
            classNode14.addAttribute("helmet*", "Fine Plate Cap");
            classNode14.addAttribute("armour*", "Fine Chain Armour");
            classNode14.addAttribute("spldrs*", "Fine Plate Spaulders");
            classNode14.addAttribute("vmbrcs*", "Fine Plate Vambraces");
            classNode14.addAttribute("gloves*", "Fine Plate Gauntlets");
            classNode14.addAttribute("boots*", "Fine Plate Sabatons");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode15 = treeUndead.getRoot().getLastChild();
            // Unlike the other casters, this class has no spell2, no coins and no jaldalin entry,
            // and it carries texture "40".
            classNode15.addAttribute("name", "Undead dwarf");
            // This is the only entry tagged Small.
            classNode15.addAttribute("type", "Caster,Ranged,Small,Undead,Hostile");
            classNode15.addAttribute("killexp", "15");
            classNode15.addAttribute("lightrd", "2");
            classNode15.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            classNode15.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            classNode15.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            classNode15.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            classNode15.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            classNode15.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            classNode15.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            classNode15.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            classNode15.addAttribute("talent0", Talents.getName(RANGED));
            classNode15.addAttribute("talent1", Talents.getName(MISS_TURN));
            classNode15.addAttribute("talent2", Talents.getName(CASTER));
            classNode15.addAttribute("spell0", Spells.getName(HOSTILE));
            classNode15.addAttribute("spell1", Spells.getName(LEFT_CLOAK));
            classNode15.addAttribute("texture", "40");
            classNode15.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
            classNode15.addAttribute("souls", "D3");

            // Statues

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode16 = treeUndead.getRoot().getLastChild();
            // The name carries a suffix while the alias is the shared Winged statue. The named
            // constructor's prefix test runs on the name and still matches.
            classNode16.addAttribute("name", "Winged statue LR");
            classNode16.addAttribute("alias", "Winged statue");
            // The type lists Immobile, and the named constructor also adds an immobility effect to
            // any name with this prefix.
            classNode16.addAttribute("type", "Melee,Medium,Undead,Immobile,Unequal");
            classNode16.addAttribute("killexp", "5");
            classNode16.addAttribute("lightrd", "2");
            // Every level uses the BASELINE string instead of a table row, so a statue's values
            // are the same at every level.
            classNode16.addAttribute("level1", BASELINE);
            classNode16.addAttribute("level2", BASELINE);
            classNode16.addAttribute("level5", BASELINE);
            classNode16.addAttribute("level8", BASELINE);
            classNode16.addAttribute("level11", BASELINE);
            classNode16.addAttribute("level14", BASELINE);
            classNode16.addAttribute("level17", BASELINE);
            classNode16.addAttribute("level20", BASELINE);
            // The two statue entries differ only in name and texture.
            classNode16.addAttribute("texture", "54");

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode17 = treeUndead.getRoot().getLastChild();
            classNode17.addAttribute("name", "Winged statue LL");
            classNode17.addAttribute("alias", "Winged statue");
            classNode17.addAttribute("type", "Melee,Medium,Undead,Immobile,Unequal");
            classNode17.addAttribute("killexp", "5");
            classNode17.addAttribute("lightrd", "2");
            classNode17.addAttribute("level1", BASELINE);
            classNode17.addAttribute("level2", BASELINE);
            classNode17.addAttribute("level5", BASELINE);
            classNode17.addAttribute("level8", BASELINE);
            classNode17.addAttribute("level11", BASELINE);
            classNode17.addAttribute("level14", BASELINE);
            classNode17.addAttribute("level17", BASELINE);
            classNode17.addAttribute("level20", BASELINE);
            classNode17.addAttribute("texture", "56");

            // Zombies

            treeUndead.getRoot().addChild(new XMLNode("class"));
            XMLNode classNode18 = treeUndead.getRoot().getLastChild();
            // Zombie shares roll value 1 with the warrior entry, and coins rolled as D6 is its
            // only loot line.
            classNode18.addAttribute("name", "Zombie");
            classNode18.addAttribute("type", "Melee,Medium,Humanoid,Undead,Zombie,Hostile");
            classNode18.addAttribute("rolls", "1");
            classNode18.addAttribute("killexp", "5");
            classNode18.addAttribute("lightrd", "2");
            classNode18.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            classNode18.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            classNode18.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            classNode18.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            classNode18.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            classNode18.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            classNode18.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            classNode18.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            classNode18.addAttribute("coins", "D6");

            // The tree is built fresh on each call, and the static tables are only read, never
            // changed.
            return treeUndead;
        }

        // All ability arrays are of length 10

        private static IntArray[] MELEE_ABILITIES = new IntArray[]
        {
            new IntArray(new int[] {7, 7, 7, 7, 0, 1, 1, 3, 3, 3}),
            new IntArray(new int[] {7, 7, 8, 7, 0, 1, 1, 3, 3, 3}),
            new IntArray(new int[] {8, 7, 8, 7, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {8, 7, 9, 7, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {9, 7, 9, 7, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {9, 8, 9, 7, 1, 3, 3, 8, 8, 8}),
            new IntArray(new int[] {9, 8, 10, 7, 1, 3, 3, 8, 8, 8}),
            new IntArray(new int[] {10, 8, 10, 7, 1, 3, 3, 8, 8, 8})
        };

        /// <summary>
        /// Each table has eight rows, one per level key in createUndeadList. This table is the
        /// melee table with its first two columns swapped, so here column 1 climbs from 7 to 10
        /// while column 0 stays between 7 and 8. In all three tables, the first four values of row
        /// k add up to 28 + k, and the last six columns are identical.
        /// </summary>
        private static IntArray[] RANGED_ABILITIES = new IntArray[]
        {
            new IntArray(new int[] {7, 7, 7, 7, 0, 1, 1, 3, 3, 3}),
            new IntArray(new int[] {7, 7, 8, 7, 0, 1, 1, 3, 3, 3}),
            new IntArray(new int[] {7, 8, 8, 7, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {7, 8, 9, 7, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {7, 9, 9, 7, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {8, 9, 9, 7, 1, 3, 3, 8, 8, 8}),
            new IntArray(new int[] {8, 9, 10, 7, 1, 3, 3, 8, 8, 8}),
            new IntArray(new int[] {8, 10, 10, 7, 1, 3, 3, 8, 8, 8})
        };

        /// <summary>
        /// The caster table keeps column 0 at 7 and puts most of its growth into columns 2 and 3.
        /// Row 7 starts 7,8,10,10, which again adds up to 35.
        /// </summary>
        private static IntArray[] CASTER_ABILITIES = new IntArray[]
        {
            new IntArray(new int[] {7, 7, 7, 7, 0, 1, 1, 3, 3, 3}),
            new IntArray(new int[] {7, 7, 7, 8, 0, 1, 1, 3, 3, 3}),
            new IntArray(new int[] {7, 7, 8, 8, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {7, 7, 8, 9, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {7, 7, 9, 9, 0, 2, 2, 5, 5, 5}),
            new IntArray(new int[] {7, 8, 9, 9, 1, 3, 3, 8, 8, 8}),
            new IntArray(new int[] {7, 8, 10, 9, 1, 3, 3, 8, 8, 8}),
            new IntArray(new int[] {7, 8, 10, 10, 1, 3, 3, 8, 8, 8})
        };

        // Ability value set used for statues

        private static string BASELINE = "7,7,7,7,0,0,0,0,0,0";
    }
}
