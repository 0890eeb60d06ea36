/*
 * Verman creature type, with its constructors, its friend-or-foe rules and a builder for its class
 * definitions. A Verman made without XML gets a random level and appearance before initEverything
 * runs. The XML constructor instead loads all state from a node. isFriendlyTowards and
 * isHostileTowards both check the base class first and then apply a shared kin group: Bosses,
 * other Vermen and rat-type creatures. createVermanList builds an XML tree of three class
 * definitions, Verman, Butcher and Darkseer, whose per-level attributes come from the three static
 * ability tables at the bottom of the class.
 */
using System;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using Spells = Rogue.Logic.Knowledge.Spells;

namespace Rogue.Logic.Creatures
{
    public class Verman : Creature
    {
        public Verman() : base(CreatureType.Verman)
        {
            this.setName("Verman");
            // Level and appearance are set before initEverything, so they are already in place
            // when initialization runs. The three RNG.random(8) results are cast straight to the
            // appearance enums.
            this.setRandomLevel();
            this.setShirtColor((ShirtColor) RNG.random(8));
            this.setHairStyle((HairStyle) RNG.random(8));
            this.setHairColor((HairColor) RNG.random(8));
            this.initEverything();
        }

        public Verman(String name) : base(CreatureType.Verman)
        {
            this.setName("Verman");
            this.setRandomLevel();
            this.setShirtColor((ShirtColor) RNG.random(8));
            this.setHairStyle((HairStyle) RNG.random(8));
            this.setHairColor((HairColor) RNG.random(8));
            // The name argument goes to initEverything, while setName above always uses "Verman".
            this.initEverything(name);
            // Only a creature created with exactly the name "Darkseer" also gets a Scroll of
            // Polymorph in its item array. A null name skips this check.
            if (name != null && name.CompareTo("Darkseer") == 0)
            {
                Scroll polymorph = (Scroll) Item.createItem("Scroll of Polymorph", true);
                this.getItemArray().addItem(polymorph);
            }
        }

        /// <summary>
        /// This is the copy constructor used by duplicate. All copying happens in the base
        /// constructor.
        /// </summary>
        public Verman(Verman verman) : base(verman)
        {
        }

        /// <summary>
        /// Unlike the other constructors, this one picks no random level or appearance. Everything
        /// comes from the XML node.
        /// </summary>
        public Verman(XMLNode node) : base(CreatureType.Verman)
        {
            this.fromXMLNode(node);
        }

        public override Creature duplicate()
        {
            return new Verman(this);
        }

        public override bool isFriendlyTowards(Creature creature)
        {
            // A base-class friendship always wins, so the kin list below can only add friends,
            // never remove them.
            if (base.isFriendlyTowards(creature))
            {
                return (true);
            }
            if (creature != null)
            {
                // The kin group is any Boss, any Verman, and any instance of "giant rat", "rat
                // swarm" or "demonrat". A null creature is never friendly.
                if (creature is Boss || creature is Verman ||
                     creature.isInstanceOf("giant rat") ||
                     creature.isInstanceOf("rat swarm") ||
                     creature.isInstanceOf("demonrat"))
                {
                    return (true);
                }
            }
            return (false);
        }

        public override bool isHostileTowards(Creature creature)
        {
            // Base-class hostility always wins. The exemptions below apply only when the base
            // class says not hostile.
            if (base.isHostileTowards(creature))
            {
                return (true);
            }
            if (creature != null)
            {
                // Dogs, loot hoarders and winged statues are never hostile here, even though they
                // fall outside the kin group.
                if (creature.isInstanceOf("dog") ||
                     creature.isInstanceOf("loot hoarder") ||
                     creature.isInstanceOf("winged statue"))
                {
                    return (false);
                }
                // Because && binds tighter than ||, this reads as two cases. The first is a Player
                // target while this Verman is not hostile. The second is this Verman and the
                // target both being friends of the global player. Either case gives not hostile.
                if (creature is Player && !isHostile() ||
                     isFriend(Singletons.player) && creature.isFriend(Singletons.player))
                {
                    return (false);
                }
                // Every other creature outside the kin group counts as hostile. Kin, and a null
                // creature, fall through to false.
                if (!(creature is Boss || creature is Verman ||
                       creature.isInstanceOf("giant rat") ||
                       creature.isInstanceOf("rat swarm") ||
                       creature.isInstanceOf("demonrat")))
                {
                    return (true);
                }
            }
            return (false);
        }

        public static XMLTree createVermanList()
        {
            // Each class is added as a new "class" child of the root, and getLastChild then picks
            // up the node just added, so the attributes always go onto the current class.
            XMLTree list = new XMLTree("<list name=\"Verman list\"/>");

            // Creature: Verman
            list.getRoot().addChild(new XMLNode("class"));
            XMLNode verman = list.getRoot().getLastChild();
            verman.addAttribute("name", "Verman");
            verman.addAttribute("type", "Melee,Medium,Humanoid,Beast,Hostile");
            // Verman, Butcher and Darkseer each get their own "rolls" value: "1,2,3", "4,5" and
            // "6".
            verman.addAttribute("rolls", "1,2,3");
            verman.addAttribute("killexp", "10");
            verman.addAttribute("lightrd", "2");
            // The eight level keys map to table rows in order: row 0 goes to level1, row 1 to
            // level2, row 2 to level5, and so on up to row 7 for level20. So level11 reads
            // MELEE_ABILITIES[4], which is 9,7,9,7,0,0,0,0,4,4.
            verman.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            verman.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            verman.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            verman.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            verman.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            verman.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            verman.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            verman.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            // Talents here are named from raw bit values (32, 64, 128), while the Butcher and
            // Darkseer mix raw values with named constants.
            verman.addAttribute("talent1", Talents.getName(32L));
            verman.addAttribute("talent2", Talents.getName(64L));
            verman.addAttribute("talent3", Talents.getName(128L));
            // Attribute keys follow their own slot naming, such as "armour2"…"armour6", "armour+"
            // or the "*" suffix on weapon slots. Value strings like "2D6,12" or "D3-1" are passed
            // through unchanged for the code that reads this tree to interpret.
            verman.addAttribute("pri_mh*", "Spear");
            verman.addAttribute("armour2", "Leather Armour");
            verman.addAttribute("armour3", "Leather Armour");
            verman.addAttribute("armour4", "Leather Armour");
            verman.addAttribute("armour5", "Studded Armour");
            verman.addAttribute("armour6", "Studded Armour");
            verman.addAttribute("armour+", "Chain Armour");
            verman.addAttribute("spldrs+", "Studded Spaulders");
            verman.addAttribute("vmbrcs+", "Studded Vambraces");
            verman.addAttribute("gloves+", "Studded Gloves");
            verman.addAttribute("boots+", "Studded Boots");
            verman.addAttribute("knives", "D3-1");
            verman.addAttribute("amulet", "2D6,12");
            verman.addAttribute("ring_1", "2D6,12");
            verman.addAttribute("ring_2", "2D6,12");
            verman.addAttribute("scroll", "2D6,11");
            verman.addAttribute("potion", "2D6,11");
            verman.addAttribute("foods", "2D6,11");
            verman.addAttribute("coins", "2D6");
            verman.addAttribute("jaldalin", "2D6,12");
            verman.addAttribute("runes", "2D6,12");

            // Creature: Butcher
            list.getRoot().addChild(new XMLNode("class"));
            XMLNode butcher = list.getRoot().getLastChild();
            butcher.addAttribute("name", "Butcher");
            butcher.addAttribute("type", "Melee,Medium,Humanoid,Beast,Hostile,LeftCloak");
            butcher.addAttribute("rolls", "4,5");
            butcher.addAttribute("killexp", "10");
            butcher.addAttribute("lightrd", "2");
            // The Butcher takes its level rows from RANGED_ABILITIES, even though its type string
            // says Melee, and it is the only class given an "arrows" entry.
            butcher.addAttribute("level1", ArrayUtils.arrayToString(RANGED_ABILITIES[0].values, ','));
            butcher.addAttribute("level2", ArrayUtils.arrayToString(RANGED_ABILITIES[1].values, ','));
            butcher.addAttribute("level5", ArrayUtils.arrayToString(RANGED_ABILITIES[2].values, ','));
            butcher.addAttribute("level8", ArrayUtils.arrayToString(RANGED_ABILITIES[3].values, ','));
            butcher.addAttribute("level11", ArrayUtils.arrayToString(RANGED_ABILITIES[4].values, ','));
            butcher.addAttribute("level14", ArrayUtils.arrayToString(RANGED_ABILITIES[5].values, ','));
            butcher.addAttribute("level17", ArrayUtils.arrayToString(RANGED_ABILITIES[6].values, ','));
            butcher.addAttribute("level20", ArrayUtils.arrayToString(RANGED_ABILITIES[7].values, ','));
            butcher.addAttribute("talent1", Talents.getName(CHATTY));
            butcher.addAttribute("talent2", Talents.getName(32L));
            butcher.addAttribute("talent3", Talents.getName(MONSTER));
            // The Butcher is given four talents, talent1 to talent4. The Verman gets three and the
            // Darkseer gets talent0 to talent3.
            butcher.addAttribute("talent4", Talents.getName(16L));
            butcher.addAttribute("pri_mh*", "Dagger");
            butcher.addAttribute("pri_oh*", "Dagger");
            butcher.addAttribute("armour3", "Padded Armour");
            butcher.addAttribute("armour4", "Padded Armour");
            butcher.addAttribute("armour5", "Leather Armour");
            butcher.addAttribute("armour6", "Leather Armour");
            butcher.addAttribute("armour+", "Studded Armour");
            butcher.addAttribute("spldrs+", "Leather Spaulders");
            butcher.addAttribute("vmbrcs+", "Leather Vambraces");
            butcher.addAttribute("gloves+", "Leather Gloves");
            butcher.addAttribute("boots+", "Leather Boots");
            butcher.addAttribute("knives", "D3-1");
            butcher.addAttribute("amulet", "2D6,12");
            butcher.addAttribute("ring_1", "2D6,12");
            butcher.addAttribute("ring_2", "2D6,12");
            butcher.addAttribute("arrows", "D6,6");
            butcher.addAttribute("scroll", "2D6,11");
            butcher.addAttribute("potion", "2D6,11");
            butcher.addAttribute("foods", "2D6,11");
            butcher.addAttribute("coins", "2D6");
            butcher.addAttribute("jaldalin", "2D6,12");
            butcher.addAttribute("runes", "2D6,12");

            // Creature: Darkseer
            list.getRoot().addChild(new XMLNode("class"));
            XMLNode darkseer = list.getRoot().getLastChild();
            darkseer.addAttribute("name", "Darkseer");
            darkseer.addAttribute("type", "Caster,Medium,Humanoid,Beast,Hostile,Cloaked");
            darkseer.addAttribute("rolls", "6");
            darkseer.addAttribute("killexp", "10");
            darkseer.addAttribute("lightrd", "2");
            // The Darkseer takes its level rows from CASTER_ABILITIES and is the only class with
            // spell entries, a wand and a tome.
            darkseer.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            darkseer.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            darkseer.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            darkseer.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            darkseer.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            darkseer.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            darkseer.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            darkseer.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            darkseer.addAttribute("talent0", Talents.getName(UNDEAD));
            darkseer.addAttribute("talent1", Talents.getName(RANGED));
            darkseer.addAttribute("talent2", Talents.getName(CASTER));
            darkseer.addAttribute("talent3", Talents.getName(2097152L));
            // The spell names are looked up from the constants CLOAKED, CAN_BLOCK and BEAST
            // through Spells.getName.
            darkseer.addAttribute("spell0", Spells.getName(CLOAKED));
            darkseer.addAttribute("spell1", Spells.getName(CAN_BLOCK));
            darkseer.addAttribute("spell2", Spells.getName(BEAST));
            darkseer.addAttribute("pri_mh*", "Staff");
            darkseer.addAttribute("armour5", "Padded Armour");
            darkseer.addAttribute("armour6", "Padded Armour");
            darkseer.addAttribute("armour+", "Padded Armour");
            darkseer.addAttribute("spldrs+", "Padded Spaulders");
            darkseer.addAttribute("vmbrcs+", "Padded Vambraces");
            darkseer.addAttribute("gloves+", "Padded Gloves");
            darkseer.addAttribute("boots+", "Padded Boots");
            darkseer.addAttribute("amulet", "2D6,12");
            darkseer.addAttribute("ring_1", "2D6,12");
            darkseer.addAttribute("ring_2", "2D6,12");
            darkseer.addAttribute("scroll", "2D6,11");
            darkseer.addAttribute("potion", "2D6,11");
            darkseer.addAttribute("wand", "2D6,12");
            darkseer.addAttribute("tome", "2D6,12");
            darkseer.addAttribute("foods", "2D6,11");
            darkseer.addAttribute("coins", "2D6");
            darkseer.addAttribute("jaldalin", "2D6,12");
            darkseer.addAttribute("runes", "2D6,12");

            // The returned tree holds exactly three class nodes, in the order Verman, Butcher,
            // Darkseer.
            return (list);
        }


        /// <summary>
        /// Eight rows of ten values each, one row per level key in createVermanList. Within each
        /// row, only the first four columns and the last two change across levels. Although these
        /// static tables are declared after the method that reads them, C# static field
        /// initializers run before the type is first used, so createVermanList always sees them
        /// filled.
        /// </summary>
        private static IntArray[] MELEE_ABILITIES = new IntArray[] {
        new IntArray(new int[] { 7, 7, 7, 7, 0, 0, 0, 0, 3, 3 }),
        new IntArray(new int[] { 7, 7, 8, 7, 0, 0, 0, 0, 3, 3 }),
        new IntArray(new int[] { 8, 7, 8, 7, 0, 0, 0, 0, 4, 4 }),
        new IntArray(new int[] { 8, 7, 9, 7, 0, 0, 0, 0, 4, 4 }),
        new IntArray(new int[] { 9, 7, 9, 7, 0, 0, 0, 0, 4, 4 }),
        new IntArray(new int[] { 9, 8, 9, 7, 0, 0, 0, 0, 5, 5 }),
        new IntArray(new int[] { 9, 8, 10, 7, 0, 0, 0, 0, 5, 5 }),
        new IntArray(new int[] { 10, 8, 10, 7, 0, 0, 0, 0, 5, 5 })
    };


        /// <summary>
        /// The ranged rows change only in their first four values, and their last six are always
        /// zero. The third value grows from 7 at level1 to 10 at level20.
        /// </summary>
        private static IntArray[] RANGED_ABILITIES = new IntArray[] {
        new IntArray(new int[] { 7, 7, 7, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 7, 8, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 8, 8, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 8, 9, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 9, 9, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 8, 9, 9, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 8, 9, 10, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 8, 10, 10, 7, 0, 0, 0, 0, 0, 0 })
    };


        /// <summary>
        /// The caster rows keep their first value at 7 and their last six at zero. The fourth value
        /// grows from 7 at level1 to 10 at level20.
        /// </summary>
        private static IntArray[] CASTER_ABILITIES = new IntArray[] {
        new IntArray(new int[] { 7, 7, 7, 7, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 7, 7, 8, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 7, 8, 8, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 7, 8, 9, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 7, 9, 9, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 8, 9, 9, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 8, 10, 9, 0, 0, 0, 0, 0, 0 }),
        new IntArray(new int[] { 7, 8, 10, 10, 0, 0, 0, 0, 0, 0 })
    };
    }
}
