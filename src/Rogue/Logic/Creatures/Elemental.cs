/*
 * Defines the elemental creature kind and how it relates to other creatures. Its constructors
 * either roll a fresh creature (name, random level, then full initialisation) or restore one from
 * an XML node, and duplicate relies on the copy constructor. Friendliness and hostility first
 * defer to the base creature, then compare the five aura kinds: elementals sharing at least one
 * aura are friendly, while a target that is not elemental, or lacks an aura this one has, counts
 * as hostile. A static builder produces the XML class list of elemental variants, each with
 * per-level stat rows, talents, a main-hand weapon and other attributes.
 */
using System;
using Rogue.Logic.Items;
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
    public class Elemental : Creature
    {
        public Elemental() : base(CreatureType.Elemental)
        {
            setName("Elemental");
            setRandomLevel();
            initEverything();
        }
        /// <summary>
        /// The name argument goes only to initEverything; the creature name set here is still
        /// "Elemental", as in the parameterless constructor.
        /// </summary>
        public Elemental(String name) : base(CreatureType.Elemental)
        {
            setName("Elemental");
            setRandomLevel();
            initEverything(name);
        }
        /// <summary>
        /// All state comes from the base copy constructor, so nothing specific to this class needs
        /// copying.
        /// </summary>
        public Elemental(Elemental elemental) : base(elemental)
        {
            // Nothing to do
        }
        /// <summary>
        /// Unlike the other constructors, no name or random level is set; everything is read from
        /// the node by fromXMLNode.
        /// </summary>
        public Elemental(XMLNode node) : base(CreatureType.Elemental)
        {
            fromXMLNode(node);
        }
        /// <summary>
        /// Builds the copy through the Elemental copy constructor, so the duplicate keeps this
        /// subclass and its overridden relationship checks.
        /// </summary>
        public override Creature duplicate()
        {
            return new Elemental(this);
        }
        public override Boolean isFriendlyTowards(Creature creature) 
        {
            // The base verdict wins: if it already says friendly, the aura comparison is never
            // reached.
            if(base.isFriendlyTowards(creature))
            {
                return true;
            }
            if(creature != null)
            {
                // True only when the target is an elemental sharing at least one aura with this
                // one. For example, Living fire toward Rocknado gives false (fire against disease
                // and shock), while Living air toward Rocknado gives true through the shared shock
                // aura.
                if(((creature.isElemental())
                    &&
                (((hasFireAura())
                    &&
                    (creature.hasFireAura()))
                    ||
                    ((hasFrostAura())
                        &&
                        (creature.hasFrostAura()))
                    ||
                    ((hasShockAura())
                        &&
                        (creature.hasShockAura()))
                    ||
                    ((hasPoisonAura())
                        &&
                        (creature.hasPoisonAura()))
                    ||
                    ((hasDiseaseAura())
                        &&
                        (creature.hasDiseaseAura())))))
                {
                    return true;
                }
            }
            // Reached for a null creature when the base check was false, and for any elemental or
            // non-elemental with no shared aura.
            return false;
        }
        public override Boolean isHostileTowards(Creature creature)
        {
            // Base hostility is checked before the exclusions below, so a dog or winged statue can
            // still be hostile if the base says so.
            if(base.isHostileTowards(creature))
            {
                return true;
            }
            if(creature != null)
            {
                // Nothing to do with these guys.
                if((creature.isInstanceOf("dog"))||
                    (creature.isInstanceOf("loot hoarder"))||
                    creature.isInstanceOf("winged statue"))
                {
                    // These three kinds are never made hostile by the aura rules in this override.
                    return false;
                }
                // Can't be hostile until brought to hostility.
                if((creature is Player)&&(!isHostile()))
                {
                    // Toward the player, this override returns true only once isHostile() holds
                    // for this elemental. Before that, only the base check can report hostility.
                    return false;
                }
                if((isFriend(Singletons.player))
                    &&
                    (creature.isFriend(Singletons.player)))
                {
                    // Two creatures that are both friends of the player are never set against each
                    // other here.
                    return false;
                }
                // Because && binds tighter than ||, this reads as: target not elemental, or for
                // some aura this one has, the target lacks it. Example: Rocknado toward Living air
                // is hostile, because air lacks the disease aura. Living air toward Rocknado is
                // not, since Rocknado also has shock. An elemental with no aura at all, such as
                // Shroomling, is hostile here only toward non-elementals.
                if((!creature.isElemental())
                    ||
                ((hasFireAura())
                    &&
                    (!creature.hasFireAura())
                    ||
                    ((hasFrostAura())
                        &&
                        (!creature.hasFrostAura()))
                    ||
                    ((hasShockAura())
                        &&
                        (!creature.hasShockAura()))
                    ||
                    ((hasPoisonAura())
                        &&
                        (!creature.hasPoisonAura()))
                    ||
                    ((hasDiseaseAura())
                        &&
                        (!creature.hasDiseaseAura()))))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Builds a new tree on every call. Each class is added as a child of the root and then
        /// fetched back with getLastChild, so each following attribute lands on the node just
        /// added. Classes come out in order: Living air, earth, fire, water, Shroomling when
        /// enabled, then Rocknado.
        /// </summary>
        public static XMLTree createElementalList()
        {
            XMLTree list = new XMLTree("<list name=\"Elemental list\"/>");
            list.getRoot().addChild(new XMLNode("class"));
            XMLNode node = list.getRoot().getLastChild();
            node.addAttribute("name", "Living air");
            node.addAttribute("type", "Melee,Medium,Elemental,ShockAura,Strider,Hostile");
            node.addAttribute("rolls", "1,2,3,4,5,6");
            node.addAttribute("killexp", "10");
            // Concatenating with an empty string turns the integer into its decimal text, since
            // attributes take strings.
            node.addAttribute("movesnd", "" + 94);
            node.addAttribute("texture", "20");
            node.addAttribute("lightrd", "2");
            // Level rows are given only for levels 1, 2, 5, 8, 11, 14, 17 and 20, each with ten
            // comma-separated values. Earlier rows in this block repeat across the four Living
            // classes.
            node.addAttribute("level1", "8,6,8,6,1,1,1,1,1,1");
            node.addAttribute("level2", "8,6,9,6,1,1,1,1,1,1");
            node.addAttribute("level5", "9,6,9,6,2,2,2,2,2,2");
            node.addAttribute("level8", "9,7,9,6,2,2,2,2,2,2");
            node.addAttribute("level11", "9,7,10,6,2,2,2,2,2,2");
            node.addAttribute("level14", "10,7,10,6,3,3,3,3,3,3");
            node.addAttribute("level17", "10,7,11,6,3,3,3,3,3,3");
            node.addAttribute("level20", "11,7,11,6,3,3,3,3,3,3");
            // The talent keys are talent0 and talent2; no talent1 is set for any class here.
            node.addAttribute("talent0", Talents.getName(Talents.SILENT_MOVE));
            node.addAttribute("talent2", Talents.getName(Talents.STRONG_WILL));
            node.addAttribute("pri_mh*", Weapon.ELECTRIC_FIST.getName());
            node.addAttribute("jaldalin", "2D6,11");
            node.addAttribute("cores", "D6,6");

            list.getRoot().addChild(new XMLNode("class"));
            node = list.getRoot().getLastChild();
            node.addAttribute("name", "Living earth");
            node.addAttribute("type", "Melee,Medium,Elemental,DiseaseAura,Hostile");
            node.addAttribute("rolls", "1,2,3,4,5,6");
            node.addAttribute("killexp", "10");
            node.addAttribute("movesnd", "" + 95);
            node.addAttribute("texture", "22");
            node.addAttribute("lightrd", "2");
            node.addAttribute("level1", "8,6,8,6,1,1,1,1,1,1");
            node.addAttribute("level2", "8,6,9,6,1,1,1,1,1,1");
            node.addAttribute("level5", "9,6,9,6,2,2,2,2,2,2");
            node.addAttribute("level8", "9,7,9,6,2,2,2,2,2,2");
            node.addAttribute("level11", "9,7,10,6,2,2,2,2,2,2");
            node.addAttribute("level14", "10,7,10,6,3,3,3,3,3,3");
            node.addAttribute("level17", "10,7,11,6,3,3,3,3,3,3");
            // Living earth's level 20 row ends in 4s, where air, fire and water end in 3s.
            node.addAttribute("level20", "11,7,11,6,4,4,4,4,4,4");
            node.addAttribute("talent0", Talents.getName(Talents.SILENT_MOVE));
            node.addAttribute("talent2", Talents.getName(Talents.STRONG_WILL));
            node.addAttribute("pri_mh*", Weapon.VIRULENT_FIST.getName());
            node.addAttribute("jaldalin", "2D6,11");
            node.addAttribute("cores", "D6,6");

            list.getRoot().addChild(new XMLNode("class"));
            node = list.getRoot().getLastChild();
            node.addAttribute("name", "Living fire");
            node.addAttribute("type", "Melee,Medium,Elemental,FireAura,Strider,Hostile");
            node.addAttribute("rolls", "1,2,3,4,5,6");
            node.addAttribute("killexp", "10");
            node.addAttribute("movesnd", "" + 96);
            node.addAttribute("texture", "24");
            node.addAttribute("lightrd", "2");
            node.addAttribute("level1", "8,6,8,6,1,1,1,1,1,1");
            node.addAttribute("level2", "8,6,9,6,1,1,1,1,1,1");
            node.addAttribute("level5", "9,6,9,6,2,2,2,2,2,2");
            node.addAttribute("level8", "9,7,9,6,2,2,2,2,2,2");
            node.addAttribute("level11", "9,7,10,6,2,2,2,2,2,2");
            node.addAttribute("level14", "10,7,10,6,3,3,3,3,3,3");
            node.addAttribute("level17", "10,7,11,6,3,3,3,3,3,3");
            node.addAttribute("level20", "11,7,11,6,3,3,3,3,3,3");
            node.addAttribute("talent0", Talents.getName(Talents.SILENT_MOVE));
            node.addAttribute("talent2", Talents.getName(Talents.STRONG_WILL));
            node.addAttribute("pri_mh*", Weapon.FLAMING_FIST.getName());
            node.addAttribute("jaldalin", "2D6,11");
            node.addAttribute("cores", "D6,6");

            list.getRoot().addChild(new XMLNode("class"));
            node = list.getRoot().getLastChild();
            node.addAttribute("name", "Living water");
            node.addAttribute("type", "Melee,Medium,Elemental,FrostAura,Hostile");
            node.addAttribute("rolls", "1,2,3,4,5,6");
            node.addAttribute("killexp", "10");
            node.addAttribute("movesnd", "" + 97);
            node.addAttribute("texture", "26");
            node.addAttribute("lightrd", "2");
            node.addAttribute("level1", "8,6,8,6,1,1,1,1,1,1");
            node.addAttribute("level2", "8,6,9,6,1,1,1,1,1,1");
            node.addAttribute("level5", "9,6,9,6,2,2,2,2,2,2");
            node.addAttribute("level8", "9,7,9,6,2,2,2,2,2,2");
            node.addAttribute("level11", "9,7,10,6,2,2,2,2,2,2");
            node.addAttribute("level14", "10,7,10,6,3,3,3,3,3,3");
            node.addAttribute("level17", "10,7,11,6,3,3,3,3,3,3");
            node.addAttribute("level20", "11,7,11,6,3,3,3,3,3,3");
            node.addAttribute("talent0", Talents.getName(Talents.SILENT_MOVE));
            node.addAttribute("talent2", Talents.getName(Talents.STRONG_WILL));
            node.addAttribute("pri_mh*", Weapon.FROZEN_FIST.getName());
            node.addAttribute("jaldalin", "2D6,11");
            node.addAttribute("cores", "D6,6");

            // Shroomling exists only when Singletons.THE_HOARD is true, so the list's length and
            // order depend on that flag.
            if (Singletons.THE_HOARD)
            {
                list.getRoot().addChild(new XMLNode("class"));
                node = list.getRoot().getLastChild();
                // Shroomling has no rolls, lightrd or talent2 attributes, and STRONG_WILL is its
                // talent0.
                node.addAttribute("name", "Shroomling");
                node.addAttribute("type", "Melee,Small,Elemental,Hostile,Detonator");
                node.addAttribute("killexp", "10");
                node.addAttribute("movesnd", "" + 88);
                node.addAttribute("texture", "42");
                node.addAttribute("level1", "8,6,8,6,1,1,1,1,1,1");
                node.addAttribute("level2", "8,6,9,6,1,1,1,1,1,1");
                node.addAttribute("level5", "9,6,9,6,2,2,2,2,2,2");
                node.addAttribute("level8", "9,7,9,6,2,2,2,2,2,2");
                node.addAttribute("level11", "9,7,10,6,2,2,2,2,2,2");
                node.addAttribute("level14", "10,7,10,6,3,3,3,3,3,3");
                node.addAttribute("level17", "10,7,11,6,3,3,3,3,3,3");
                node.addAttribute("level20", "11,7,11,6,4,4,4,4,4,4");
                node.addAttribute("talent0", Talents.getName(Talents.STRONG_WILL));
                node.addAttribute("pri_mh*", Weapon.VENOMOUS_BRANCH.getName());
                node.addAttribute("jaldalin", "2D6,11");
                node.addAttribute("cores", "D6,6");
            }

            list.getRoot().addChild(new XMLNode("class"));
            node = list.getRoot().getLastChild();
            // Rocknado combines two auras and reuses Living air's movesnd value and ELECTRIC_FIST
            // weapon, but sets no rolls attribute.
            node.addAttribute("name", "Rocknado");
            node.addAttribute("type", "Melee,Medium,Elemental,DiseaseAura,ShockAura,Strider,Hostile");
            node.addAttribute("killexp", "10");
            node.addAttribute("movesnd", "" + 94);
            node.addAttribute("texture", "52");
            node.addAttribute("lightrd", "2");
            node.addAttribute("level1", "8,6,8,6,1,1,1,1,1,1");
            node.addAttribute("level2", "8,6,9,6,1,1,1,1,1,1");
            node.addAttribute("level5", "9,6,9,6,2,2,2,2,2,2");
            node.addAttribute("level8", "9,7,9,6,2,2,2,2,2,2");
            node.addAttribute("level11", "9,7,10,6,2,2,2,2,2,2");
            node.addAttribute("level14", "10,7,10,6,3,3,3,3,3,3");
            node.addAttribute("level17", "10,7,11,6,3,3,3,3,3,3");
            node.addAttribute("level20", "11,7,11,6,4,4,4,4,4,4");
            node.addAttribute("talent0", Talents.getName(Talents.SILENT_MOVE));
            node.addAttribute("talent2", Talents.getName(Talents.STRONG_WILL));
            node.addAttribute("pri_mh*", Weapon.ELECTRIC_FIST.getName());
            node.addAttribute("jaldalin", "2D6,11");
            node.addAttribute("cores", "D6,6");

            // The caller receives the whole tree, with the root named "Elemental list".
            return list;
        }
    }
}
