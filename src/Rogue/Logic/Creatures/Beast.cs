/*
 * Defines the beast kind of creature: ordinary beasts built from a named class, the special "Woof"
 * companion dog whose gear and talents depend on completed heritage achievements, and the XML list
 * that describes every beast class. Shared static items (fangs, three skin or fur armours and two
 * breed rings) are built once by private factories and handed to the Woof dog by its constructor.
 * Each Beast adds one owner string to the Creature state, and the copy constructor, toXMLTree and
 * fromXMLNode carry it through duplication and saving. createBeastList is static and builds a new
 * tree on every call.
 */
using System;
using Rogue.Logic.Items;
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
    /// <summary>
    /// A Creature of CreatureType.Beast that also carries an owner string. Besides the Creature
    /// state, that string is the only instance data here.
    /// </summary>
    public class Beast : Creature, Familiar
    {
        
        /// <summary>
        /// Null until setOwner, fromXMLNode or the copy constructor assigns it. toXMLTree writes it
        /// only when it is non-null, so a beast with no owner saves no owner attribute.
        /// </summary>
        private string owner;

        /// <summary>
        /// The static item fields are set once, when the type is first used, in the order written
        /// here. Each Woof dog that qualifies gets the same instance passed to setEquippedItem, not
        /// a new item per dog.
        /// </summary>
        public static Weapon SHARPENED_FANGS = createSharpenedFangs();

        /// <summary>
        /// Lowest armour tier for the Woof dog. It needs only the HARDENED_SKIN heritage and has no
        /// level requirement.
        /// </summary>
        public static Armour HARDENED_SKIN = createHardenedSkin();

        /// <summary>
        /// Middle armour tier, used from level 3 when the WINTER_FUR_COAT heritage is complete and
        /// the Arctic coat does not apply.
        /// </summary>
        public static Armour WINTER_FUR_COAT = createWinterFurCoat();

        /// <summary>
        /// Top armour tier, used from level 6 when the ARCTIC_FUR_COAT heritage is complete.
        /// </summary>
        public static Armour ARCTIC_FUR_COAT = createArcticFurCoat();

        /// <summary>
        /// RARE_BREED_RING and EPIC_BREED_RING come from the same factory, which is called twice.
        /// They are two separate Ring objects with identical settings, so one can be changed
        /// without touching the other.
        /// </summary>
        public static Ring RARE_BREED_RING = createRareEpicBreedRing();

        public static Ring EPIC_BREED_RING = createRareEpicBreedRing();

        /// <summary>
        /// Builds the weapon from whatever Weapon.createFerociousBite returns, then adds the
        /// Creature.RIGHT_CLOAK enchant. The Woof constructor uses this one from level 12, and uses
        /// Weapon.FEROCIOUS_BITE for levels 9 to 11.
        /// </summary>
        private static Weapon createSharpenedFangs()
        {
            Weapon FANGS = Weapon.createFerociousBite();
            FANGS.setEnchant(Creature.RIGHT_CLOAK);
            return FANGS;
        }

        /// <summary>
        /// First of three armours that share size 2x2, the same properties value, max dodge
        /// modifier 5 and equip image -1. They differ only in resistances and max cast modifier.
        /// This one sets physical resistance 1 and max cast 5, and never sets chromatic resistance.
        /// </summary>
        private static Armour createHardenedSkin()
        {
            Armour armour = new Armour();
            armour.setName("Hardened Skin");
            armour.setSize(2, 2);
            armour.setProperties(281475245154304L);
            armour.setPhysicalResistance(1);
            armour.setMaxDodgeModifier(5);
            armour.setMaxCastModifier(5);
            armour.setEquipImage(-1);
            return armour;
        }

        /// <summary>
        /// Second tier: physical 2, chromatic 1, max cast 4. Compared with Hardened Skin, each
        /// resistance goes up by one and the cast cap goes down by one.
        /// </summary>
        private static Armour createWinterFurCoat()
        {
            Armour armour = new Armour();
            armour.setName("Winter Fur Coat");
            armour.setSize(2, 2);
            armour.setProperties(281475245154304L);
            armour.setPhysicalResistance(2);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(5);
            armour.setMaxCastModifier(4);
            armour.setEquipImage(-1);
            return armour;
        }

        /// <summary>
        /// Third tier: physical 3, chromatic 2, max cast 3. This continues the same one-step
        /// pattern from the Winter coat.
        /// </summary>
        private static Armour createArcticFurCoat()
        {
            Armour armour = new Armour();
            armour.setName("Arctic Fur Coat");
            armour.setSize(2, 2);
            armour.setProperties(281475245154304L);
            armour.setPhysicalResistance(3);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(5);
            armour.setMaxCastModifier(3);
            armour.setEquipImage(-1);
            return armour;
        }

        /// <summary>
        /// Called once for each breed ring field. The name comes from Rings.getName with the same
        /// effect value passed to setEffect, so the displayed name matches the effect. The ring is
        /// created blessed and enchanted, and it takes one inventory cell.
        /// </summary>
        private static Ring createRareEpicBreedRing()
        {
            Ring ring = new Ring();
            ring.setEffect(2L);
            ring.setName(Rings.getName(2L));
            ring.setProperties(268443648L);
            ring.setSize(1, 1);
            ring.setBlessed(true);
            ring.setEnchant(16777221L);
            return ring;
        }

        /// <summary>
        /// Default beast: the name is set and the level rolled before initEverything() runs, so
        /// initialization sees both.
        /// </summary>
        public Beast()
            : base(CreatureType.Beast)
        {
            this.setName("Beast");
            setRandomLevel();
            initEverything();
        }

        /// <summary>
        /// Any name other than "Woof" becomes a plain beast initialized from that name. "Woof"
        /// builds the companion dog instead. CompareTo is called on name, so a null name throws a
        /// NullReferenceException, after setName and setRandomLevel have already run.
        /// </summary>
        public Beast(String name)
            : base(CreatureType.Beast)
        {
            this.setName("Beast");
            setRandomLevel();
            if (name.CompareTo("Woof") == 0)
            {
                // The dialogue gets no text of its own, only a localized alias. Together with
                // setKnown(true), this gives the dog its display name before any gear is chosen.
                Dialogue dialogue = new Dialogue((string)null);
                dialogue.setAlias(Localization.getString(StrCat.CreatureNames, "Woof"));
                setDialogue(dialogue);
                setKnown(true);
                // The companion is initialized under the class name "Dog", which matches the first
                // class written by createBeastList. The level checks below use the level as it
                // stands after setRandomLevel and this call.
                initEverything("Dog");
                // Armour is chosen from the top tier down, and the first match wins, so at most
                // one armour goes into slot 5. Example: a level-4 dog with both fur heritages
                // complete fails the Arctic check (4 < 6) and gets the Winter coat (4 >= 3). At
                // level 2 with only those two heritages it gets no armour.
                if (Achievements.isCompleted(Heritage.ARCTIC_FUR_COAT, false) && base.getLevel() >= 6)
                {
                    setEquippedItem(5, Beast.ARCTIC_FUR_COAT);
                }
                else if (Achievements.isCompleted(Heritage.WINTER_FUR_COAT, false) && base.getLevel() >= 3)
                {
                    setEquippedItem(5, Beast.WINTER_FUR_COAT);
                }
                else if (Achievements.isCompleted(Heritage.HARDENED_SKIN, false))
                {
                    setEquippedItem(5, Beast.HARDENED_SKIN);
                }
                // The weapon follows the same first-match rule for slot 0. Example: at level 10
                // with both heritages complete, the fangs check fails (10 < 12), so the dog gets
                // Weapon.FEROCIOUS_BITE (10 >= 9). Below level 9 nothing is equipped here.
                if ((Achievements.isCompleted(Heritage.SHARPENED_FANGS, false) && base.getLevel() >= 12))
                {
                    setEquippedItem(0, Beast.SHARPENED_FANGS);
                }
                else if (Achievements.isCompleted(Heritage.FEROCIOUS_BITE, false) && base.getLevel() >= 9)
                {
                    setEquippedItem(0, Weapon.FEROCIOUS_BITE);
                }
                // The two breed heritages are checked separately, so a dog can wear both rings
                // (slots 7 and 8). Each ring is given at any level, but the talent that comes with
                // it needs level 3 for the rare ring and level 6 for the epic ring.
                if (Achievements.isCompleted(Heritage.RARE_BREED, false))
                {
                    setEquippedItem(7, Beast.RARE_BREED_RING);
                    if (base.getLevel() >= 3)
                    {
                        setTalentKnown(64L, true);
                    }
                }
                if (Achievements.isCompleted(Heritage.EPIC_BREED, false))
                {
                    setEquippedItem(8, Beast.EPIC_BREED_RING);
                    if (base.getLevel() >= 6)
                    {
                        setTalentKnown(Creature.MISS_TURN, true);
                    }
                }
                // Runs after all equipping and talent changes, so health is set to whatever
                // getMaxHealth reports with the final gear and talents in place. Only the Woof
                // path refills health here.
                setHealth(getMaxHealth(), null);
            }
            else 
            {
                initEverything(name);
            }
        }

        /// <summary>
        /// Used by duplicate(). Creature state is copied by the base copy constructor. Only the
        /// owner reference is copied here, and strings cannot change, so the copy and the source
        /// can change owners independently.
        /// </summary>
        public Beast(Beast beast)
            : base(beast)
        {
            this.owner = beast.owner;
        }


        /// <summary>
        /// The name is not set and no level is rolled. Everything comes from the node. The virtual
        /// call reaches the override below, so the owner attribute is read during construction.
        /// </summary>
        public Beast(XMLNode node)
            : base(CreatureType.Beast)
        {
            fromXMLNode(node);
        }

        /// <summary>
        /// Extends the Creature tree with an owner attribute on its root. When owner is null, the
        /// attribute is left out entirely rather than written empty.
        /// </summary>
        public override XMLTree toXMLTree()
        {
            XMLTree tree = base.toXMLTree();
            if (this.owner != null)
            {
                tree.getRoot().addAttribute("owner", owner);
            }
            return tree;
        }

        /// <summary>
        /// The base reads the Creature state first. The owner is read only for a non-null node.
        /// When the attribute was never written, owner gets whatever getAttribute returns for a
        /// missing attribute.
        /// </summary>
        public override void fromXMLNode(XMLNode node)
        {
            base.fromXMLNode(node);
            if (node != null)
            {
                owner = node.getAttribute("owner");
            }
        }

        /// <summary>
        /// Returns a Beast rather than a plain Creature, so the owner survives duplication.
        /// </summary>
        public override Creature duplicate()
        {
            return new Beast(this);
        }

        public string getOwner()
        {
            return this.owner;
        }

        public void setOwner(String owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Adds one extra case to snare immunity: when isPlayerDog is true and the TRAPS_ARE_BAD
        /// heritage is complete, the answer is true. All other beasts, and the dog without that
        /// heritage, fall back to the Creature rule.
        /// </summary>
        public override bool isImmuneToSnare()
        {
            if (isPlayerDog() && Achievements.isCompleted(Heritage.TRAPS_ARE_BAD, false))
            {
                return true;
            }
            return base.isImmuneToSnare();
        }

        /// <summary>
        /// Builds a new list tree on every call, with one "class" child per beast kind. That is
        /// fourteen kinds always, plus three more when Singletons.THE_HOARD is set. Talent and
        /// weapon attributes hold names from Talents.getName and Weapon getName, so those static
        /// weapons must already be set up when this runs.
        /// </summary>
        public static XMLTree createBeastList()
        {
            XMLTree tree = new XMLTree("<list name=\"Beast list\"/>");

            // Each entry uses the same pattern: append an empty "class" node, then take
            // getLastChild to get that node and fill its attributes. Attributes must be added
            // before the next addChild, because temp then points to the new node.
            tree.getRoot().addChild(new XMLNode("class"));
            XMLNode temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Dog");
            temp.addAttribute("type", "Melee,Small,Beast,Fast");
            temp.addAttribute("rolls", "5,6");
            temp.addAttribute("killexp", "5");
            // The sound enum is cast to int and stored as its decimal text, so the stored value
            // depends on the enum's numeric values and not on their names.
            temp.addAttribute("movesnd", ((int)Sound.WolfMove).ToString());
            temp.addAttribute("texture", "0");
            // Stat rows exist only for levels 1, 2, 5, 8, 11, 14, 17 and 20. Each row is ten
            // comma-separated numbers, and every class here keeps that same ten-value width.
            temp.addAttribute("level1", "5,7,6,6,0,0,0,0,0,0");
            temp.addAttribute("level2", "5,7,7,6,0,0,0,0,0,0");
            temp.addAttribute("level5", "6,7,7,6,1,0,0,0,0,0");
            temp.addAttribute("level8", "6,8,7,6,1,0,0,0,0,0");
            temp.addAttribute("level11", "6,8,8,6,1,0,0,0,0,0");
            temp.addAttribute("level14", "6,9,8,6,2,0,0,0,0,0");
            temp.addAttribute("level17", "6,9,9,6,2,0,0,0,0,0");
            temp.addAttribute("level20", "6,10,9,6,2,0,0,0,0,0");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(Creature.CAN_BLOCK));
            // The key ends in "*" and holds the main-hand weapon's display name, not the weapon
            // object itself.
            temp.addAttribute("pri_mh*", Weapon.VICIOUS_BITE.getName());
            temp.addAttribute("rawmeat", "D2-1");

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Dire wolf");
            temp.addAttribute("type", "Melee,Small,Beast,Fast,Hostile");
            temp.addAttribute("rolls", "3,4,5,6");
            temp.addAttribute("killexp", "8");
            temp.addAttribute("movesnd", ((int)Sound.DogMove).ToString());
            temp.addAttribute("texture", "2");
            temp.addAttribute("level1", "6,7,7,6,0,0,0,0,0,0");
            temp.addAttribute("level2", "6,7,8,6,0,0,0,0,0,0");
            temp.addAttribute("level5", "6,8,8,6,1,0,0,0,0,0");
            temp.addAttribute("level8", "6,8,9,6,1,0,0,0,0,0");
            temp.addAttribute("level11", "6,9,9,6,1,0,0,0,0,0");
            temp.addAttribute("level14", "7,9,9,6,2,0,0,0,0,0");
            temp.addAttribute("level17", "7,9,10,6,2,0,0,0,0,0");
            temp.addAttribute("level20", "7,10,10,6,2,0,0,0,0,0");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(64L));
            temp.addAttribute("pri_mh*", Weapon.VICIOUS_BITE.getName());
            temp.addAttribute("rawmeat", "D2-1");

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Dread bat");
            temp.addAttribute("type", "Melee,Small,Beast,Fast,Winged,Hostile");
            temp.addAttribute("rolls", "1,2,3,4,5,6");
            temp.addAttribute("killexp", "5");
            temp.addAttribute("movesnd", ((int)Sound.BatMove).ToString());
            temp.addAttribute("texture", "4");
            temp.addAttribute("level1", "5,7,6,6,0,0,0,0,0,1");
            temp.addAttribute("level2", "5,7,7,6,0,0,0,0,0,1");
            temp.addAttribute("level5", "6,7,7,6,1,0,0,0,0,2");
            temp.addAttribute("level8", "6,8,7,6,1,0,0,0,0,2");
            temp.addAttribute("level11", "6,8,8,6,1,0,0,0,0,2");
            temp.addAttribute("level14", "6,9,8,6,2,0,0,0,0,3");
            temp.addAttribute("level17", "6,9,9,6,2,0,0,0,0,3");
            temp.addAttribute("level20", "7,9,9,6,2,0,0,0,0,3");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("pri_mh*", Weapon.VAMPIRIC_BITE.getName());

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            // Unlike most classes, Dread wolf has no "rolls" attribute. Spirit wolf and Plague bat
            // also leave it out. It is the only class here with three talents.
            temp.addAttribute("name", "Dread wolf");
            temp.addAttribute("type", "Melee,Beast,Fast,Hostile");
            temp.addAttribute("killexp", "12");
            temp.addAttribute("movesnd", ((int)Sound.DogMove).ToString());
            temp.addAttribute("texture", "6");
            temp.addAttribute("level1", "6,8,8,6,0,0,0,0,0,0");
            temp.addAttribute("level2", "6,8,9,6,0,0,0,0,0,0");
            temp.addAttribute("level5", "6,9,9,6,1,0,0,0,1,1");
            temp.addAttribute("level8", "7,9,9,6,1,0,0,0,1,1");
            temp.addAttribute("level11", "7,9,10,6,1,0,0,0,1,1");
            temp.addAttribute("level14", "7,10,10,6,2,0,0,0,2,2");
            temp.addAttribute("level17", "7,10,11,6,2,0,0,0,2,2");
            temp.addAttribute("level20", "7,11,11,6,2,0,0,0,2,2");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(64L));
            temp.addAttribute("talent2", Talents.getName(16L));
            temp.addAttribute("pri_mh*", Weapon.FEROCIOUS_BITE.getName());
            temp.addAttribute("rawmeat", "D2-1");

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Giant rat");
            temp.addAttribute("type", "Melee,Small,Beast,Hostile");
            temp.addAttribute("rolls", "1,2,3,4,5,6");
            temp.addAttribute("killexp", "5");
            temp.addAttribute("movesnd", ((int)Sound.RatMove).ToString());
            temp.addAttribute("texture", "8");
            temp.addAttribute("level1", "7,5,6,6,0,0,0,0,1,3");
            temp.addAttribute("level2", "7,5,7,6,0,0,0,0,1,3");
            temp.addAttribute("level5", "7,6,7,6,1,0,0,0,2,5");
            temp.addAttribute("level8", "8,6,7,6,1,0,0,0,2,5");
            temp.addAttribute("level11", "8,6,8,6,1,0,0,0,2,5");
            temp.addAttribute("level14", "9,6,8,6,2,0,0,0,3,8");
            temp.addAttribute("level17", "9,6,9,6,2,0,0,0,3,8");
            temp.addAttribute("level20", "9,7,9,6,2,0,0,0,3,8");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("pri_mh*", Weapon.INFECTIOUS_BITE.getName());

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            // Giant snail is the only class with no talent attribute at all. It lists "grasses"
            // where most others list "rawmeat".
            temp.addAttribute("name", "Giant snail");
            temp.addAttribute("type", "Melee,Small,Beast,Slow");
            temp.addAttribute("rolls", "1,2,3,4,5,6");
            temp.addAttribute("killexp", "3");
            temp.addAttribute("movesnd", ((int)Sound.SnailMove).ToString());
            temp.addAttribute("texture", "10");
            temp.addAttribute("level1", "6,6,7,5,1,1,1,1,1,1");
            temp.addAttribute("level2", "6,6,8,5,1,1,1,1,1,1");
            temp.addAttribute("level5", "7,6,8,5,2,2,2,2,2,2");
            temp.addAttribute("level8", "7,6,9,5,2,2,2,2,2,2");
            temp.addAttribute("level11", "7,6,9,6,2,2,2,2,2,2");
            temp.addAttribute("level14", "8,6,9,6,3,3,3,3,3,3");
            temp.addAttribute("level17", "8,6,10,6,3,3,3,3,3,3");
            temp.addAttribute("level20", "8,7,10,6,3,3,3,3,3,3");
            temp.addAttribute("pri_mh*", Weapon.CORROSIVE_BITE.getName());
            temp.addAttribute("grasses", "D2-1");

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Snake");
            temp.addAttribute("type", "Melee,Small,Beast,Hostile");
            temp.addAttribute("rolls", "1,2,3,4,5,6");
            temp.addAttribute("killexp", "5");
            temp.addAttribute("movesnd", ((int)Sound.SnakeMove).ToString());
            temp.addAttribute("texture", "12");
            temp.addAttribute("level1", "5,7,6,6,0,0,0,0,1,0");
            temp.addAttribute("level2", "5,7,7,6,0,0,0,0,1,0");
            temp.addAttribute("level5", "6,7,7,6,1,0,0,0,2,0");
            temp.addAttribute("level8", "6,8,7,6,1,0,0,0,2,0");
            temp.addAttribute("level11", "6,8,8,6,1,0,0,0,2,0");
            temp.addAttribute("level14", "6,9,8,6,2,0,0,0,3,0");
            temp.addAttribute("level17", "6,9,9,6,2,0,0,0,3,0");
            temp.addAttribute("level20", "7,9,9,6,2,0,0,0,3,0");
            temp.addAttribute("talent0", Talents.getName(Creature.MONSTER));
            temp.addAttribute("pri_mh*", Weapon.VENOMOUS_BITE.getName());

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Spider");
            temp.addAttribute("type", "Melee,Small,Beast,Strider,Hostile");
            temp.addAttribute("rolls", "1,2,3,4,5,6");
            temp.addAttribute("killexp", "5");
            temp.addAttribute("movesnd", ((int)Sound.SpiderMove).ToString());
            temp.addAttribute("texture", "14");
            temp.addAttribute("level1", "7,5,6,6,0,0,0,0,1,0");
            temp.addAttribute("level2", "7,5,7,6,0,0,0,0,1,0");
            temp.addAttribute("level5", "7,6,7,6,1,0,0,0,2,0");
            temp.addAttribute("level8", "7,6,8,6,1,0,0,0,2,0");
            temp.addAttribute("level11", "8,6,8,6,1,0,0,0,2,0");
            temp.addAttribute("level14", "8,6,9,6,2,0,0,0,3,0");
            temp.addAttribute("level17", "9,6,9,6,2,0,0,0,3,0");
            temp.addAttribute("level20", "9,7,9,6,2,0,0,0,3,0");
            // Spider's single talent is stored under "talent4" instead of "talent0". Fire wurm and
            // Cave crab do the same.
            temp.addAttribute("talent4", Talents.getName(64L));
            temp.addAttribute("pri_mh*", Weapon.VENOMOUS_BITE.getName());
            temp.addAttribute("flexes", "2D6,10");

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            // The swarm classes are Medium, have shorter rolls lists and set both pri_mh* and
            // pri_oh* to the same bite. So they are the only entries with an off-hand weapon.
            temp.addAttribute("name", "Bat swarm");
            temp.addAttribute("type", "Melee,Medium,Beast,Swarm,Winged,Hostile");
            temp.addAttribute("rolls", "1,2,3");
            temp.addAttribute("killexp", "10");
            temp.addAttribute("movesnd", ((int)Sound.BatMove).ToString());
            temp.addAttribute("texture", "0");
            temp.addAttribute("level1", "7,7,8,6,0,0,0,0,0,1");
            temp.addAttribute("level2", "7,7,9,6,0,0,0,0,0,1");
            temp.addAttribute("level5", "7,8,9,6,1,0,0,0,0,2");
            temp.addAttribute("level8", "8,8,9,6,1,0,0,0,0,2");
            temp.addAttribute("level11", "8,8,10,6,1,0,0,0,0,2");
            temp.addAttribute("level14", "8,9,10,6,2,0,0,0,0,3");
            temp.addAttribute("level17", "9,9,10,6,2,0,0,0,0,3");
            temp.addAttribute("level20", "9,9,11,6,2,0,0,0,0,3");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(Creature.CHATTY));
            temp.addAttribute("pri_mh*", Weapon.SKITTERING_BITE.getName());
            temp.addAttribute("pri_oh*", Weapon.SKITTERING_BITE.getName());

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Rat swarm");
            temp.addAttribute("type", "Melee,Medium,Beast,Swarm,Hostile");
            temp.addAttribute("rolls", "1,2,3");
            temp.addAttribute("killexp", "10");
            temp.addAttribute("movesnd", ((int)Sound.RatMove).ToString());
            temp.addAttribute("texture", "4");
            temp.addAttribute("level1", "7,7,8,6,0,0,0,0,1,3");
            temp.addAttribute("level2", "7,7,9,6,0,0,0,0,1,3");
            temp.addAttribute("level5", "8,7,9,6,1,0,0,0,2,5");
            temp.addAttribute("level8", "8,8,9,6,1,0,0,0,2,5");
            temp.addAttribute("level11", "8,8,10,6,1,0,0,0,2,5");
            temp.addAttribute("level14", "9,8,10,6,2,0,0,0,3,8");
            temp.addAttribute("level17", "9,9,10,6,2,0,0,0,3,8");
            temp.addAttribute("level20", "9,9,11,6,2,0,0,0,3,8");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(Creature.CHATTY));
            temp.addAttribute("pri_mh*", Weapon.SKITTERING_BITE.getName());
            temp.addAttribute("pri_oh*", Weapon.SKITTERING_BITE.getName());

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Snake swarm");
            temp.addAttribute("type", "Melee,Medium,Beast,Swarm,Hostile");
            temp.addAttribute("rolls", "1,2,3");
            temp.addAttribute("killexp", "10");
            temp.addAttribute("movesnd", ((int)Sound.SnakeMove).ToString());
            temp.addAttribute("texture", "8");
            temp.addAttribute("level1", "7,7,8,6,0,0,0,0,1,0");
            temp.addAttribute("level2", "7,7,9,6,0,0,0,0,1,0");
            temp.addAttribute("level5", "7,8,9,6,1,0,0,0,2,0");
            temp.addAttribute("level8", "8,8,9,6,1,0,0,0,2,0");
            temp.addAttribute("level11", "8,8,10,6,1,0,0,0,2,0");
            temp.addAttribute("level14", "8,9,10,6,2,0,0,0,3,0");
            temp.addAttribute("level17", "9,9,10,6,2,0,0,0,3,0");
            temp.addAttribute("level20", "9,9,11,6,2,0,0,0,3,0");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(Creature.CHATTY));
            temp.addAttribute("pri_mh*", Weapon.SKITTERING_BITE.getName());
            temp.addAttribute("pri_oh*", Weapon.SKITTERING_BITE.getName());

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Spider swarm");
            temp.addAttribute("type", "Melee,Medium,Beast,Strider,Swarm,Hostile");
            temp.addAttribute("rolls", "1,2,3");
            temp.addAttribute("killexp", "10");
            temp.addAttribute("movesnd", ((int)Sound.SpiderMove).ToString());
            temp.addAttribute("texture", "12");
            temp.addAttribute("level1", "7,7,8,6,0,0,0,0,1,3");
            temp.addAttribute("level2", "7,7,9,6,0,0,0,0,1,3");
            temp.addAttribute("level5", "8,7,9,6,1,0,0,0,2,5");
            temp.addAttribute("level8", "8,8,9,6,1,0,0,0,2,5");
            temp.addAttribute("level11", "8,8,10,6,1,0,0,0,2,5");
            temp.addAttribute("level14", "9,8,10,6,2,0,0,0,3,8");
            temp.addAttribute("level17", "9,9,10,6,2,0,0,0,3,8");
            temp.addAttribute("level20", "9,9,11,6,2,0,0,0,3,8");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(Creature.CHATTY));
            temp.addAttribute("pri_mh*", Weapon.SKITTERING_BITE.getName());
            temp.addAttribute("pri_oh*", Weapon.SKITTERING_BITE.getName());
            temp.addAttribute("flexes", "2D6,10");

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Snail swarm");
            temp.addAttribute("type", "Melee,Medium,Beast,Slow,Swarm");
            temp.addAttribute("rolls", "1,2,3");
            temp.addAttribute("killexp", "6");
            temp.addAttribute("movesnd", ((int)Sound.SnailMove).ToString());
            temp.addAttribute("texture", "16");
            temp.addAttribute("level1", "7,7,8,6,1,1,1,1,1,1");
            temp.addAttribute("level2", "7,7,9,6,1,1,1,1,1,1");
            temp.addAttribute("level5", "8,7,9,6,2,2,2,2,2,2");
            temp.addAttribute("level8", "8,8,9,6,2,2,2,2,2,2");
            temp.addAttribute("level11", "8,8,10,6,2,2,2,2,2,2");
            temp.addAttribute("level14", "9,8,10,6,3,3,3,3,3,3");
            temp.addAttribute("level17", "9,9,10,6,3,3,3,3,3,3");
            temp.addAttribute("level20", "9,9,11,6,3,3,3,3,3,3");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(Creature.CHATTY));
            temp.addAttribute("pri_mh*", Weapon.SKITTERING_BITE.getName());
            temp.addAttribute("pri_oh*", Weapon.SKITTERING_BITE.getName());

            tree.getRoot().addChild(new XMLNode("class"));
            temp = tree.getRoot().getLastChild();
            temp.addAttribute("name", "Spirit wolf");
            temp.addAttribute("type", "Melee,Small,Beast,Fast,Hostile");
            temp.addAttribute("killexp", "10");
            // Spirit wolf and Fire wurm are the only classes that set "lightrd".
            temp.addAttribute("lightrd", "1");
            temp.addAttribute("movesnd", ((int)Sound.DogMove).ToString());
            temp.addAttribute("texture", "30");
            temp.addAttribute("level1", "6,7,7,6,0,0,0,0,0,0");
            temp.addAttribute("level2", "6,7,8,6,0,0,0,0,0,0");
            temp.addAttribute("level5", "6,8,8,6,1,0,0,0,0,0");
            temp.addAttribute("level8", "6,8,9,6,1,0,0,0,0,0");
            temp.addAttribute("level11", "6,9,9,6,1,0,0,0,0,0");
            temp.addAttribute("level14", "7,9,9,6,2,0,0,0,0,0");
            temp.addAttribute("level17", "7,9,10,6,2,0,0,0,0,0");
            temp.addAttribute("level20", "7,10,10,6,2,0,0,0,0,0");
            temp.addAttribute("talent0", Talents.getName(2097152L));
            temp.addAttribute("talent1", Talents.getName(64L));
            temp.addAttribute("pri_mh*", Weapon.SPECTRAL_BITE.getName());

            // These three classes are added only when the flag is set. When it is off, the list
            // ends with Spirit wolf.
            if (Singletons.THE_HOARD)
            {
                tree.getRoot().addChild(new XMLNode("class"));
                temp = tree.getRoot().getLastChild();
                temp.addAttribute("name", "Fire wurm");
                temp.addAttribute("type", "Melee,Small,Beast,Hostile");
                temp.addAttribute("rolls", "1,2,3,4,5,6");
                temp.addAttribute("killexp", "5");
                temp.addAttribute("lightrd", "1");
                temp.addAttribute("movesnd", ((int)Sound.FireWurmMove).ToString());
                temp.addAttribute("texture", "32");
                temp.addAttribute("level1", "5,7,6,6,0,0,0,0,1,0");
                temp.addAttribute("level2", "5,7,7,6,0,0,0,0,1,0");
                temp.addAttribute("level5", "6,7,7,6,1,0,0,0,2,0");
                temp.addAttribute("level8", "6,8,7,6,1,0,0,0,2,0");
                temp.addAttribute("level11", "6,8,8,6,1,0,0,0,2,0");
                temp.addAttribute("level14", "6,9,8,6,2,0,0,0,3,0");
                temp.addAttribute("level17", "6,9,9,6,2,0,0,0,3,0");
                temp.addAttribute("level20", "7,9,9,6,2,0,0,0,3,0");
                temp.addAttribute("talent4", Talents.getName(64L));
                temp.addAttribute("pri_mh*", Weapon.FIRE_BREATH.getName());
                temp.addAttribute("roots", "D2-1");

                tree.getRoot().addChild(new XMLNode("class"));
                temp = tree.getRoot().getLastChild();
                temp.addAttribute("name", "Cave crab");
                temp.addAttribute("type", "Melee,Small,Beast,Hostile");
                temp.addAttribute("rolls", "1,2,3,4,5,6");
                temp.addAttribute("killexp", "5");
                temp.addAttribute("movesnd", ((int)Sound.CaveCrabMove).ToString());
                temp.addAttribute("texture", "36");
                temp.addAttribute("level1", "7,5,6,6,3,1,1,1,1,1");
                temp.addAttribute("level2", "7,5,7,6,3,1,1,1,1,1");
                temp.addAttribute("level5", "7,6,7,6,4,2,2,2,2,2");
                temp.addAttribute("level8", "7,6,8,6,4,2,2,2,2,2");
                temp.addAttribute("level11", "8,6,8,6,4,2,2,2,2,2");
                temp.addAttribute("level14", "8,6,9,6,5,3,3,3,3,3");
                temp.addAttribute("level17", "9,6,9,6,5,3,3,3,3,3");
                temp.addAttribute("level20", "9,7,9,6,5,3,3,3,3,3");
                temp.addAttribute("talent4", Talents.getName(128L));
                temp.addAttribute("pri_mh*", Weapon.SERRATED_CLAW.getName());
                temp.addAttribute("rawfish", "D2-1");

                tree.getRoot().addChild(new XMLNode("class"));
                temp = tree.getRoot().getLastChild();
                temp.addAttribute("name", "Plague bat");
                temp.addAttribute("type", "Melee,Small,Beast,DiseaseAura,Fast,Winged,Hostile");
                temp.addAttribute("killexp", "10");
                temp.addAttribute("movesnd", ((int)Sound.BatMove).ToString());
                temp.addAttribute("texture", "48");
                temp.addAttribute("level1", "6,7,7,6,0,0,0,0,0,0");
                temp.addAttribute("level2", "6,7,8,6,0,0,0,0,0,0");
                temp.addAttribute("level5", "6,8,8,6,1,0,0,0,0,0");
                temp.addAttribute("level8", "6,8,9,6,1,0,0,0,0,0");
                temp.addAttribute("level11", "6,9,9,6,1,0,0,0,0,0");
                temp.addAttribute("level14", "7,9,9,6,2,0,0,0,0,0");
                temp.addAttribute("level17", "7,9,10,6,2,0,0,0,0,0");
                temp.addAttribute("level20", "7,10,10,6,2,0,0,0,0,0");
                temp.addAttribute("talent0", Talents.getName(64L));
                temp.addAttribute("pri_mh*", Weapon.INFECTIOUS_BITE.getName());
            }

            // The finished tree has no entries that depend on a particular Beast instance, so
            // callers get the same content whenever THE_HOARD has the same value.
            return tree;
        }
    }
}
