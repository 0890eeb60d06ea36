/*
 * Defines the daemon creature family. It covers construction with random looks, with extra gear
 * and loot for three named bosses. It saves and loads an owner string on top of the base creature
 * data, and its faction rules make daemons friendly to each other. finishTurn picks a boss branch
 * by instance name (balthar, ch'ri, bierkoff), and each branch records fired phases in POWER_UP_n
 * properties so a phase does not repeat while its property stays set. The static ability tables
 * feed createDaemonList, which describes every daemon kind as XML class nodes; the bosses and
 * their minions are added only when THE_HOARD is set.
 */
using System;
using System.Collections.Generic;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;
using Jaldalin.Utils;
using Jaldalin.XML;

namespace Rogue.Logic.Creatures
{
    /// <summary>
    /// Daemon extends Creature and implements Familiar; the only state it adds is the owner string,
    /// and everything else lives in the base creature.
    /// </summary>
    public class Daemon : Creature, Familiar
    {
        /// <summary>
        /// Name of the player this daemon is tied to, or null. It is written as the "owner" XML
        /// attribute only when non-null, and the copy constructor carries it over.
        /// </summary>
        private String owner;
        
        
        /// <summary>
        /// Builds a generic daemon with a random level. Shirt color, hair style and hair color are
        /// each drawn by casting RNG.random(8) to the matching enum before initEverything runs.
        /// </summary>
        public Daemon() : base(CreatureType.Daemon) {
            this.setName("Daemon");
            this.setRandomLevel();
            this.setShirtColor((ShirtColor)RNG.random(8));
            this.setHairStyle((HairStyle)RNG.random(8));
            this.setHairColor((HairColor)RNG.random(8));
            initEverything();
        }
        
        /// <summary>
        /// Builds a daemon like the default constructor but passes the given name to
        /// initEverything, then adds boss gear when the name matches a boss. setName always
        /// receives "Daemon" here; the argument only reaches initEverything and the boss checks
        /// below.
        /// </summary>
        public Daemon(String name) : base(CreatureType.Daemon) {
            this.setName("Daemon");
            this.setRandomLevel();
            this.setShirtColor((ShirtColor)RNG.random(8));
            this.setHairStyle((HairStyle)RNG.random(8));
            this.setHairColor((HairColor)RNG.random(8));
            initEverything(name);
            
            // A null name skips both the boss gear and the health and energy refill below.
            if(name != null){
                // A zero from CompareTo means the name matches one of the three boss names.
                // Balthar, Ch'Ri and Bierkoff all get the same static amulet.
                if(name.CompareTo("Balthar") == 0 || name.CompareTo("Ch\'Ri") == 0 || name.CompareTo("Bierkoff") == 0)
                {
                    createAndEquipStaticAmulet("Amulet of Protection", 20973568L);
                    // Ch'Ri alone also carries a hoard of coins and rings on top of the amulet.
                    if(name.CompareTo("Ch\'Ri") == 0){
                        //Drop a lot of cash
                        for(int ii = 0;ii<20;ii++){
                            // Twenty separate Gold Coin items are added, and each count is rolled
                            // on its own 8D6, so the total is the sum of twenty rolls. The cast on
                            // the next line throws if createItem does not return a Coin for this
                            // name.
                            Item item = Item.createItem("Gold Coin");
                            ((Rogue.Logic.Items.Coin) item).setItemCount(Dice.roll("8D6"));
                            this.getItemArray().addItem(item);
                        }
                        
                        //Drop more rings
                        int loop = 6 + Dice.roll("D6");
                        // The loop bound is 6 plus one D6 roll, so 7 to 12 rings when the die
                        // gives 1 to 6.
                        for(int ii = 0;ii<loop;ii++){
                            // The flag passed to createMerchantRing is true when a D6 roll is 4 or
                            // more, which is three of six faces.
                            Item item = Item.createMerchantRing(Dice.roll("D6")>=4);
                            // Each ring starts unidentified and not tradable before it goes into
                            // the daemon's item array.
                            item.setIdentified(false);
                            item.setTradable(false);
                            this.getItemArray().addItem(item);
                        }
                    }
                }
                // Runs after the amulet and items are added, so health and energy are filled to
                // the maximums as they stand at that point.
                setHealth(getMaxHealth(), null);
                setEnergy(getMaxEnergy());
            }        
        }
        
        /// <summary>
        /// Copy constructor used by duplicate. Only owner is copied here; the rest of the state is
        /// left to the base copy constructor.
        /// </summary>
        public Daemon(Daemon daemon) : base(daemon){
            this.owner = daemon.owner;
        }

        /// <summary>
        /// Loads a daemon from saved XML. Unlike the other constructors it does not randomize level
        /// or appearance, and it relies on fromXMLNode for all state.
        /// </summary>
        public Daemon(XMLNode node) : base(CreatureType.Daemon) {
            fromXMLNode(node);
        }
        
        /// <summary>
        /// Serializes the base creature, then adds owner to the root element. A daemon without an
        /// owner therefore produces the same tree as the base class.
        /// </summary>
        public override XMLTree toXMLTree() {
            XMLTree list = base.toXMLTree();
            if(owner != null){
                list.getRoot().addAttribute("owner", this.owner);
            }
            
            return list;
        }
        
        /// <summary>
        /// Restores base state first, then reads owner from the same node. A null node leaves owner
        /// as it was.
        /// </summary>
        public override void fromXMLNode(XMLNode node){
            base.fromXMLNode(node);
            if(node != null){
                this.owner = node.getAttribute("owner");
            }
        }
        
        /// <summary>
        /// Goes through the copy constructor, so the copy keeps the runtime type Daemon and its
        /// owner.
        /// </summary>
        public override Creature duplicate() {
            return new Daemon(this);
        }
        
        /**
         * Returns the name of the player that the daemon is tied to.
         */
        public String getOwner(){
            return owner;
        }
        
        public void setOwner(String owner){
            this.owner = owner;
        }
        
        /**
         * Determines whether the daemon is friendly towards the specified creature.
         * If the specified creature is null then the player is
         * the default creature for comparison.
         */
        public override bool isFriendlyTowards(Creature creature) {
            // Anything the base class already counts as friendly stays friendly; this override can
            // only widen friendship.
            if(base.isFriendlyTowards(creature)){
                return true;
            }
            
            // Beyond the base rules, every creature that is a Daemon instance or reports
            // isDaemon() is friendly. A null creature falls through to false here.
            if(creature != null){
                if( (creature is Daemon) == true || creature.isDaemon() == true){
                    return true;
                }
            }
            
            return false;
        }
        
        /**
         * Determines whether the daemon is hostile towards the specified creature.
         * If the specified creature is null then the player is
         * the default creature for comparison.
         */
        public override bool isHostileTowards(Creature creature) {
            // A hostile verdict from the base class wins outright. The checks below only decide
            // creatures the base did not already mark hostile.
            if(base.isHostileTowards(creature)){
                return true;
            }
            
            if(creature != null){
                // The checks run in order and the first match decides. Dogs, loot hoarders and
                // winged statues are never hostile here. The player is spared while this daemon is
                // not hostile, and so is any creature when it and this daemon are both friends of
                // the player. Only then is every remaining non-daemon hostile. Other daemons and a
                // null creature end with false.
                if(creature.isInstanceOf("dog") || creature.isInstanceOf("loot hoarder")
                || creature.isInstanceOf("winged statue"))
                {
                    return false;
                }else if(((creature is Player) == true && this.isHostile() == false) || (this.isFriend(Singletons.player) == true && creature.isFriend(Singletons.player) == true)){
                    return false;
                }else if((creature is Daemon) == false && creature.isDaemon() == false){
                    return true;
                }
            }
            
            return false;
        }
        
        /**
         * Returns the modifier of this creatures maximum health.
         * Can be used to increase the maximum health without using any other effects. 
         */
        public override int getHealthMultiplier() {
            // Checked in order, so an unequal daemon gets 1000 even if its name also matches a
            // boss. Balthar and Bierkoff get 10 and all others 1. Ch'Ri is the only kind in
            // createDaemonList tagged Unequal.
            if(this.isUnequal()==true){
                return 1000;
            }else if(this.isInstanceOf("balthar")==true){
                return 10;
            }else if(this.isInstanceOf("bierkoff")==true){
                return 10;
            }
            
            return 1;
        }
        
        /// <summary>
        /// Runs boss behavior before the base end of turn, choosing one branch by instance name.
        /// Each branch fires at most one phase per call, and a daemon with none of these names goes
        /// straight to base.finishTurn.
        /// </summary>
        public override void finishTurn(){
            if(this.isInstanceOf("balthar")==true){
                // Balthar has a single phase that triggers once health drops below two thirds of
                // maximum, using integer math. For a maximum of 90 the limit is 90*2/3 = 60, so
                // health 59 triggers and 60 does not.
                if(this.getHealth() < (this.getMaxHealth() * 2 / 3) && this.getProperty(Daemon.POWER_UP_1) == false){
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s casts an unknown spell.", this.getLocalizedName()));
                    // Walks every area tile from the last index down and breaks each unbroken
                    // Storage tile whose subtype is not 3. Tiles already broken are skipped, so
                    // they are never emptied twice.
                    for(int ii = Singletons.area.getTileCount()-1;ii>=0;ii--){
                        Tile tile = Singletons.area.getTile(ii);
                        if(tile is Storage && tile.getSubType()!=3 && tile.isBroken()==false){
                            tile.setBroken(true);
                            int xx = tile.getX();
                            int yy = tile.getY();
                            // The cast to Browsable assumes every Storage tile implements it. Each
                            // item is put down at the storage position through
                            // checkWaterAndAddItem. For each item, a D6 roll of 4 or more also
                            // summons a hostile Bearling there, so a chest with four items yields
                            // two Bearlings on average.
                            List<Item> items = ((Browsable) tile).getItems();
                            for(int jj = 0 ;jj<items.Count; jj++){
                                Actions.checkWaterAndAddItem(items[jj], xx, yy, null);
                                if(Dice.roll("D6") >= 4){
                                    // Bearling is only defined in createDaemonList when THE_HOARD
                                    // is set. The null check skips the summon whenever
                                    // createNamedCreature returns null.
                                    Creature creature = Creature.createNamedCreature("Bearling", true);
                                    if(creature != null){
                                        // Same placement sequence as spawnShroomlings, except that
                                        // the Bearling is marked summoned and is not made a friend
                                        // of Balthar.
                                        creature.setSummoned(true);
                                        creature.addEnemy(Singletons.player);
                                        Singletons.area.addCreature(creature, xx, yy);
                                        ParticleEffects.showSpellEffect(RIGHT_CLOAK, xx, yy, false);
                                        creature.getEffects().addStatusEffect(67, 1, 0, null, false);
                                    }
                                }
                            }
                        }
                    }
                    
                    // The sound plays and the property is set once for the whole phase, after all
                    // storage tiles are handled, even if the area had none.
                    SoundDefines.playSound(Sound.BreakSolid);
                    this.setProperty(Daemon.POWER_UP_1, true);
                }
            }else if(this.isInstanceOf("ch\'ri")==true){
                // Ch'Ri steals rings only while getDialogue().getEntry() is non-null. Slot 7 is
                // tried first and slot 8 only when slot 7 is empty, so at most one ring goes per
                // turn. A turn spent stealing skips all shroom and health-phase logic below.
                if(this.getDialogue().getEntry() != null && Singletons.player.getEquippedItem(7) != null){
                    Item ring = Singletons.player.getEquippedItem(7);
                    // The ring moves into Ch'Ri's items only when removeItem reports success, so a
                    // failed removal neither logs nor duplicates the ring.
                    if(ring != null && Singletons.player.removeItem(ring) == true){
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s steals one of your rings.", this.getLocalizedName()));
                        this.getItemArray().addItem(ring);
                    }
                }else if(this.getDialogue().getEntry() != null && Singletons.player.getEquippedItem(8) != null){
                    Item ring = Singletons.player.getEquippedItem(8);
                    if(ring != null && Singletons.player.removeItem(ring) == true){
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s steals one of your rings.", this.getLocalizedName()));
                        this.getItemArray().addItem(ring);
                    }
                }else{
                    // Counts only Shroom tiles that getTile(x, y) returns for their own
                    // coordinates; a Shroom that the area does not report at its position is not
                    // counted.
                    int count = 0;
                    int areaTileCount = Singletons.area.getTileCount(); //Don't call this each time in the for loop
                    for(int ii = 0;ii<areaTileCount;ii++){
                        Tile tile = Singletons.area.getTile(ii);
                        if(tile is Shroom && Singletons.area.getTile(tile.getX(), tile.getY()) == tile) {
                            count++;
                        }
                    }
                    
                    // Having fewer than six counted shrooms takes priority over every health
                    // phase. Until the count reaches six, each turn tries to plant more and no
                    // phase fires.
                    if(count<6){
                        //Spawn 6 shrooms, scattered around...
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s casts an unknown spell.", this.getLocalizedName()));
                        // Six random locations are tried, but a shroom is placed only where a
                        // location comes back and that spot has no tile. One cast can therefore
                        // add fewer than six, and the count check repeats on later turns.
                        for(int ii = 0;ii<6;ii++){
                            Location loc = Singletons.area.getRandomLocation(15, 15, 5);
                            if(loc != null && Singletons.area.getTile(loc.x, loc.y) == null){
                                Shroom shroom = new Shroom();
                                Singletons.area.addTile(shroom, loc.x, loc.y, true);
                                ParticleEffects.showScrollEffect(2097152L, loc.x, loc.y, 0);
                            }
                        }
                        // The area animation is repainted once after the loop rather than once per
                        // shroom.
                        Singletons.areaAnim.repaint();
                    }else if(this.getHealth() < this.getMaxHealth() && this.getProperty(Daemon.POWER_UP_1) == false){
                        spawnShroomlings();
                        this.setProperty(Daemon.POWER_UP_1, true);
                        this.getEffects().addBonusEffect(78, 6000, 5, this.getID());
                    }else if(this.getHealth() < 4 * this.getMaxHealth()/5 && this.getProperty(Daemon.POWER_UP_2) == false){
                        spawnShroomlings();
                        this.setProperty(Daemon.POWER_UP_2, true);
                        this.getEffects().addBonusEffect(78, 6000, 5, this.getID());
                    }else if(this.getHealth() < 3 * this.getMaxHealth()/5 && this.getProperty(Daemon.POWER_UP_3) == false){
                        spawnShroomlings();
                        this.setProperty(Daemon.POWER_UP_3, true);
                        this.getEffects().addBonusEffect(78, 6000, 5, this.getID());
                    }else if(this.getHealth() < 2 * this.getMaxHealth()/5 && this.getProperty(Daemon.POWER_UP_4) == false){
                        spawnShroomlings();
                        this.setProperty(Daemon.POWER_UP_4, true);
                        this.getEffects().addBonusEffect(78, 6000, 5, this.getID());
                    }else if(this.getHealth() < this.getMaxHealth()/5 && this.getProperty(Daemon.POWER_UP_5) == false){
                        spawnShroomlings();
                        this.setProperty(Daemon.POWER_UP_5, true);
                        // The last phase alone also sets talent 64L as known and logs an extra
                        // message.
                        this.setTalentKnown(64L, true);
                        this.getEffects().addBonusEffect(78, 6000, 5, this.getID());
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s gains adrenaline rush.", this.getLocalizedName()));
                   } 
                }
            }else if(this.isInstanceOf("bierkoff")==true){
                // Bierkoff's first phase needs no damage: the first turn with at least one enemy
                // both slurps Cowrain and summons plague bats. Later phases alternate, slurp then
                // bats below two thirds and again below one third, one per turn.
                if(this.getEnemyCount() > 0 && this.getProperty(Daemon.POWER_UP_1) == false){
                    slurpCowrain();
                    spawnPlagueBats();
                    this.setProperty(Daemon.POWER_UP_1, true);
                }else if(this.getHealth() < 2 * this.getMaxHealth()/3 && this.getProperty(Daemon.POWER_UP_2) == false){
                    slurpCowrain();
                    this.setProperty(Daemon.POWER_UP_2, true);
                }else if(this.getHealth() < 2 * this.getMaxHealth()/3 && this.getProperty(Daemon.POWER_UP_3) == false){
                    spawnPlagueBats();
                    this.setProperty(Daemon.POWER_UP_3, true);
                }else if(this.getHealth() < this.getMaxHealth()/3 && this.getProperty(Daemon.POWER_UP_4) == false){
                    slurpCowrain();
                    this.setProperty(Daemon.POWER_UP_4, true);
                }else if(this.getHealth() < this.getMaxHealth()/3 && this.getProperty(Daemon.POWER_UP_5) == false){
                    spawnPlagueBats();
                    this.setProperty(Daemon.POWER_UP_5, true);
                }
            }
            
            // Called after the boss logic on every path, so base turn processing always runs,
            // plain daemons included.
            base.finishTurn();
        }
        
        /// <summary>
        /// Spawns a Shroomling on every Shroom tile that the area reports at its own position and
        /// that has no creature on it, so existing shrooms serve as spawn points. Each Shroomling
        /// is a friend of this daemon and an enemy of the player. The tile count is read once
        /// before the loop.
        /// </summary>
        private void spawnShroomlings(){
            Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s casts an unknown spell.", this.getLocalizedName()));
            int tileCount = Singletons.area.getTileCount();
            for(int ii = 0;ii<tileCount;ii++){
                Tile tile = Singletons.area.getTile(ii);
                if(tile is Shroom){
                    int xx = tile.getX();
                    int yy = tile.getY();
                    if(Singletons.area.getTile(xx, yy)==tile && Singletons.area.getCreature(xx, yy)==null){
                        Creature creature = Creature.createNamedCreature("Shroomling", true);
                        if(creature != null){
                            creature.addFriend(this);
                            creature.addEnemy(Singletons.player);
                            Singletons.area.addCreature(creature, xx, yy);
                            ParticleEffects.showSpellEffect(RIGHT_CLOAK, xx, yy, false);
                            creature.getEffects().addStatusEffect(67, 1, 0, null, false);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Logs the cast once, then calls summonPlagueBat three times, passing this daemon;
        /// placement of the bats is left to Actions.
        /// </summary>
        private void spawnPlagueBats(){
            Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s casts an unknown spell.", this.getLocalizedName()));
            for(int ii = 0; ii < 3; ii++){
                Actions.summonPlagueBat(this);
            }
        }
        
        /// <summary>
        /// Plays the slurp sound, adds magic effect 4 to this daemon with 360 and 5, tagged with
        /// its own ID, and logs the slurp. Phase bookkeeping stays with the caller.
        /// </summary>
        private void slurpCowrain(){
            SoundDefines.playSound(Sound.SlurpCowrain);
            this.getEffects().addMagicEffect(4, 360, 5, this.getID());
            Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s slurps a tankard of Cowrain.", this.getLocalizedName()));
        }
        
        /// <summary>
        /// Ability rows for the melee Daemon kind. createDaemonList writes row i to the levelN
        /// attributes in the order level1, 2, 5, 8, 11, 14, 17 and 20, so all eight rows are used.
        /// Each row holds ten values, the same count as the hand-written lists further down.
        /// </summary>
        private static IntArray[] MELEE_ABILITIES = new IntArray[] {
            new IntArray(new int[] {8, 6, 8, 6, 1, 1, 1, 1, 1, 1}),
            new IntArray(new int[] {9, 6, 8, 6, 1, 1, 1, 1, 1, 1}),
            new IntArray(new int[] {9, 6, 9, 6, 2, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {9, 7, 9, 6, 2, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {10, 7, 9, 6, 2, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {10, 7, 10, 6, 3, 3, 3, 3, 3, 3}),
            new IntArray(new int[] {11, 7, 10, 6, 3, 3, 3, 3, 3, 3}),
            new IntArray(new int[] {11, 7, 11, 6, 3, 3, 3, 3, 3, 3})
        };

        /// <summary>
        /// Rows for the winged Impaler. Only the first three columns differ from the melee table;
        /// the last seven match it row for row.
        /// </summary>
        private static IntArray[] WINGED_ABILITIES = new IntArray[] {
            new IntArray(new int[] {8, 6, 8, 6, 1, 1, 1, 1, 1, 1}),
            new IntArray(new int[] {8, 7, 8, 6, 1, 1, 1, 1, 1, 1}),
            new IntArray(new int[] {9, 7, 8, 6, 2, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {9, 7, 9, 6, 2, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {9, 8, 9, 6, 2, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {10, 8, 9, 6, 3, 3, 3, 3, 3, 3}),
            new IntArray(new int[] {10, 8, 10, 6, 3, 3, 3, 3, 3, 3}),
            new IntArray(new int[] {10, 9, 10, 6, 3, 3, 3, 3, 3, 3})
        };

        /// <summary>
        /// Caster rows, shared by Devourer, Balthar and Bierkoff. In every row the fifth column is
        /// one lower than the five after it, for example 0 against 1 at level 1.
        /// </summary>
        private static IntArray[] CASTER_ABILITIES = new IntArray[] {
            new IntArray(new int[] {7, 7, 7, 7, 0, 1, 1, 1, 1, 1}),
            new IntArray(new int[] {8, 7, 7, 7, 0, 1, 1, 1, 1, 1}),
            new IntArray(new int[] {8, 7, 8, 7, 1, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {8, 8, 8, 7, 1, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {8, 8, 9, 7, 1, 2, 2, 2, 2, 2}),
            new IntArray(new int[] {9, 8, 9, 7, 2, 3, 3, 3, 3, 3}),
            new IntArray(new int[] {9, 8, 10, 7, 2, 3, 3, 3, 3, 3}),
            new IntArray(new int[] {10, 8, 10, 7, 2, 3, 3, 3, 3, 3})
        };
        
        /**
         * Creates an XMLTree with a list of information that could also be loaded with
         * an xml-file dynamically.
         */
        public static XMLTree createDaemonList(){
            // Each class node is appended to the root and fetched back with getLastChild, so
            // attributes go onto the node just added. Writing attributes before that addChild
            // would put them on the previous class.
            XMLTree list = new XMLTree("<list name=\"Daemon list\"/>");
            
            list.getRoot().addChild(new XMLNode("class"));
            XMLNode node = list.getRoot().getLastChild();
            node.addAttribute("name", "Daemon");
            // type is a comma-joined tag list. The concatenations build the same plain strings as
            // the literal lists used for Whelp and later kinds.
            node.addAttribute("type", "Melee"+","+"Medium"+","+"Humanoid"+","+"Daemon"+","+"Hostile");
            node.addAttribute("rolls", "1"+","+"2"+","+"3");
            node.addAttribute("killexp", "12"); //XP reward of 12
            node.addAttribute("lightrd", "2"); //light radius of 2
            node.addAttribute("level1", ArrayUtils.arrayToString(MELEE_ABILITIES[0].values, ','));
            node.addAttribute("level2", ArrayUtils.arrayToString(MELEE_ABILITIES[1].values, ','));
            node.addAttribute("level5", ArrayUtils.arrayToString(MELEE_ABILITIES[2].values, ','));
            node.addAttribute("level8", ArrayUtils.arrayToString(MELEE_ABILITIES[3].values, ','));
            node.addAttribute("level11", ArrayUtils.arrayToString(MELEE_ABILITIES[4].values, ','));
            node.addAttribute("level14", ArrayUtils.arrayToString(MELEE_ABILITIES[5].values, ','));
            node.addAttribute("level17", ArrayUtils.arrayToString(MELEE_ABILITIES[6].values, ','));
            node.addAttribute("level20", ArrayUtils.arrayToString(MELEE_ABILITIES[7].values, ','));
            node.addAttribute("talent1", Talents.getName(MISS_TURN));
            node.addAttribute("talent2", Talents.getName(64L));
            node.addAttribute("talent3", Talents.getName(CHATTY));
            // Main-hand entries are numbered pri_mh1 to pri_mh6, while off-hand entries exist only
            // for 4 to 6. Impaler and later kinds use a single pri_mh* entry instead.
            node.addAttribute("pri_mh1", "Axe");
            node.addAttribute("pri_mh2", "Axe");
            node.addAttribute("pri_mh3", "Axe");
            node.addAttribute("pri_mh4", "Sword");
            node.addAttribute("pri_mh5", "Sword");
            node.addAttribute("pri_mh6", "Hammer");
            node.addAttribute("pri_oh4", "Axe");
            node.addAttribute("pri_oh5", "Axe");
            node.addAttribute("pri_oh6", "Sword");
            // Values such as "2D6,11" start with a dice expression in the notation Dice.roll takes
            // elsewhere in this class, followed after the comma by a number; the loader of this
            // list decides how they are read.
            node.addAttribute("amulet", "2" + "D" + "6" + "," + "11");
            node.addAttribute("ring_1", "2" + "D" + "6" + "," + "11");
            node.addAttribute("ring_2", "2" + "D" + "6" + "," + "11");
            node.addAttribute("scroll", "2" + "D" + "6" + "," + "12");
            node.addAttribute("potion", "2" + "D" + "6" + "," + "12");
            node.addAttribute("coins", "2" + "D" + "6");
            node.addAttribute("jaldalin", "2" + "D" + "6" + "," + "12");
            
            list.getRoot().addChild(new XMLNode("class"));
            node = list.getRoot().getLastChild();
            node.addAttribute("name", "Impaler");
            // Impaler differs from Daemon by the Winged tag, the winged ability table, its own
            // rolls and its third talent, and it has no scroll or potion entries.
            node.addAttribute("type", "Melee"+","+"Medium"+","+"Humanoid"+","+"Daemon"+","+"Winged"+","+"Hostile");
            node.addAttribute("rolls", "4"+","+"5");
            node.addAttribute("killexp", "12"); //XP reward of 12
            node.addAttribute("lightrd", "2"); //light radius of 2
            node.addAttribute("level1", ArrayUtils.arrayToString(WINGED_ABILITIES[0].values, ','));
            node.addAttribute("level2", ArrayUtils.arrayToString(WINGED_ABILITIES[1].values, ','));
            node.addAttribute("level5", ArrayUtils.arrayToString(WINGED_ABILITIES[2].values, ','));
            node.addAttribute("level8", ArrayUtils.arrayToString(WINGED_ABILITIES[3].values, ','));
            node.addAttribute("level11", ArrayUtils.arrayToString(WINGED_ABILITIES[4].values, ','));
            node.addAttribute("level14", ArrayUtils.arrayToString(WINGED_ABILITIES[5].values, ','));
            node.addAttribute("level17", ArrayUtils.arrayToString(WINGED_ABILITIES[6].values, ','));
            node.addAttribute("level20", ArrayUtils.arrayToString(WINGED_ABILITIES[7].values, ','));
            node.addAttribute("talent1", Talents.getName(MISS_TURN));
            node.addAttribute("talent2", Talents.getName(64L));
            node.addAttribute("talent3", Talents.getName(128L));
            node.addAttribute("pri_mh*", "Spear");
            node.addAttribute("amulet", "2" + "D" + "6" + "," + "11");
            node.addAttribute("ring_1", "2" + "D" + "6" + "," + "11");
            node.addAttribute("ring_2", "2" + "D" + "6" + "," + "11");
            node.addAttribute("coins", "2" + "D" + "6");
            node.addAttribute("jaldalin", "2" + "D" + "6" + "," + "12");
                        
            list.getRoot().addChild(new XMLNode("class"));
            node = list.getRoot().getLastChild();
            // Devourer is the only always-present kind with spells and a souls roll, and its
            // talent numbering starts at talent0.
            node.addAttribute("name", "Devourer");
            node.addAttribute("type", "Caster"+","+"Medium"+","+"Humanoid"+","+"Daemon"+","+"Winged"+","+"RightOrLeftCloak"+","+"Hostile");
            node.addAttribute("rolls", "6");
            node.addAttribute("killexp", "12"); //XP reward of 12
            node.addAttribute("lightrd", "2"); //light radius of 2
            node.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
            node.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
            node.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
            node.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
            node.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
            node.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
            node.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
            node.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
            node.addAttribute("talent0", Talents.getName(UNDEAD));
            node.addAttribute("talent1", Talents.getName(RANGED));
            node.addAttribute("talent2", Talents.getName(MISS_TURN));
            node.addAttribute("spell0", Spells.getName(CLOAKED));
            node.addAttribute("spell1", Spells.getName(FACE_COVER));
            node.addAttribute("spell2", Spells.getName(LEFT_CLOAK));
            node.addAttribute("pri_mh*", "Staff");
            node.addAttribute("amulet", "2" + "D" + "6" + "," + "11");
            node.addAttribute("ring_1", "2" + "D" + "6" + "," + "11");
            node.addAttribute("ring_2", "2" + "D" + "6" + "," + "11");
            node.addAttribute("scroll", "2" + "D" + "6" + "," + "11");
            node.addAttribute("potion", "2" + "D" + "6" + "," + "11");
            node.addAttribute("wand", "2" + "D" + "6" + "," + "12");
            node.addAttribute("tome", "2" + "D" + "6" + "," + "12");
            node.addAttribute("souls", "D" + "3");
            node.addAttribute("coins", "2" + "D" + "6");
            node.addAttribute("jaldalin", "2" + "D" + "6" + "," + "12");

            list.getRoot().addChild(new XMLNode("class"));
            node = list.getRoot().getLastChild();
            // Whelp writes its ability rows as literal strings rather than from a table, and adds
            // movesnd and texture but no loot entries.
            node.addAttribute("name", "Whelp");
            node.addAttribute("type", "Melee,Small,Daemon,Winged,Hostile");
            node.addAttribute("rolls", "4,5,6");
            node.addAttribute("killexp", "5");
            node.addAttribute("movesnd", "82");
            node.addAttribute("texture", "16");
            node.addAttribute("level1", "6,6,6,6,1,3,0,0,0,0");
            node.addAttribute("level2", "6,6,7,6,1,3,0,0,0,0");
            node.addAttribute("level5", "6,7,7,6,2,5,0,0,0,0");
            node.addAttribute("level8", "6,7,8,6,2,5,0,0,0,0");
            node.addAttribute("level11", "7,7,8,6,2,5,0,0,0,0");
            node.addAttribute("level14", "7,8,8,6,3,8,0,0,0,0");
            node.addAttribute("level17", "7,8,9,6,3,8,0,0,0,0");
            node.addAttribute("level20", "7,9,9,6,3,8,0,0,0,0");
            node.addAttribute("pri_mh*", Weapon.FIRE_BREATH.getName());
            
            // Bearling, Big mouth and the three bosses are listed only when Singletons.THE_HOARD
            // is true. Balthar's storage phase asks for Bearlings by name, and without the flag
            // this list defines none of these kinds.
            if(Singletons.THE_HOARD == true){
                list.getRoot().addChild(new XMLNode("class"));
                node = list.getRoot().getLastChild();
                node.addAttribute("name", "Bearling");
                node.addAttribute("type", "Melee,Small,Daemon,Hostile");
                node.addAttribute("killexp", "5");
                node.addAttribute("movesnd", "85");
                node.addAttribute("texture", "34");
                // Bearling and Big mouth share identical ability rows. They differ in tags,
                // talent, movesnd and texture, and only Big mouth has rolls and a rawmeat roll.
                node.addAttribute("level1", "7,5,6,6,0,0,0,0,1,3");
                node.addAttribute("level2", "7,5,7,6,0,0,0,0,1,3");
                node.addAttribute("level5", "7,6,7,6,1,0,0,0,2,5");
                node.addAttribute("level8", "8,6,7,6,1,0,0,0,2,5");
                node.addAttribute("level11", "8,6,8,6,1,0,0,0,2,5");
                node.addAttribute("level14", "9,6,8,6,2,0,0,0,3,8");
                node.addAttribute("level17", "9,6,9,6,2,0,0,0,3,8");
                node.addAttribute("level20", "9,7,9,6,2,0,0,0,3,8");
                node.addAttribute("talent0", Talents.getName(MISS_TURN));
                node.addAttribute("pri_mh*",Weapon.FEROCIOUS_BITE.getName());

                list.getRoot().addChild(new XMLNode("class"));
                node = list.getRoot().getLastChild();
                node.addAttribute("name", "Big mouth");
                node.addAttribute("type", "Melee"+ ","+"Small"+","+"Daemon"+","+"Hostile");
                node.addAttribute("rolls", "1,2,3");
                node.addAttribute("killexp", "5");
                node.addAttribute("movesnd", "87");
                node.addAttribute("texture", "38");
                node.addAttribute("level1", "7,5,6,6,0,0,0,0,1,3");
                node.addAttribute("level2", "7,5,7,6,0,0,0,0,1,3");
                node.addAttribute("level5", "7,6,7,6,1,0,0,0,2,5");
                node.addAttribute("level8", "8,6,7,6,1,0,0,0,2,5");
                node.addAttribute("level11", "8,6,8,6,1,0,0,0,2,5");
                node.addAttribute("level14", "9,6,8,6,2,0,0,0,3,8");
                node.addAttribute("level17", "9,6,9,6,2,0,0,0,3,8");
                node.addAttribute("level20", "9,7,9,6,2,0,0,0,3,8");
                node.addAttribute("talent0", Talents.getName(BEAST));
                node.addAttribute("pri_mh*",Weapon.FEROCIOUS_BITE.getName());
                node.addAttribute("rawmeat", "D2-1");
                
                list.getRoot().addChild(new XMLNode("class"));
                node = list.getRoot().getLastChild();
                // Ch'Ri is the only kind here tagged Unequal, and getHealthMultiplier returns 1000
                // for daemons where isUnequal holds. It is also the only boss tagged Fast.
                node.addAttribute("name", "Ch\'Ri");
                node.addAttribute("alias", "Ch\'Ri");
                node.addAttribute("dialogue", "sideQuestStealer");
                node.addAttribute("type", "Melee,Small,Daemon,Chatty,Sentry,Fast,Hostile,Unequal,QuestBoss");
                node.addAttribute("killexp", "100"); //XP reward of 100
                node.addAttribute("movesnd", "90");
                node.addAttribute("texture", "44");
                node.addAttribute("lightrd", "2"); //light radius of 2
                node.addAttribute("level1", "8,8,10,8,3,3,3,3,3,3");
                node.addAttribute("level2", "9,8,10,8,3,3,3,3,3,3");
                node.addAttribute("level5", "10,8,10,8,5,5,5,5,5,5");
                node.addAttribute("level8", "10,8,11,8,5,5,5,5,5,5");
                node.addAttribute("level11", "11,8,11,8,5,5,5,5,5,5");
                node.addAttribute("level14", "11,8,12,8,8,8,8,8,8,8");
                node.addAttribute("level17", "12,8,12,8,8,8,8,8,8,8");
                node.addAttribute("level20", "12,9,12,8,8,8,8,8,8,8");
                node.addAttribute("talent0", Talents.getName(2097152L));
                node.addAttribute("talent1", Talents.getName(MISS_TURN));
                node.addAttribute("talent2", Talents.getName(128L));
                node.addAttribute("talent3", Talents.getName(DAEMON));
                // Each effect entry joins an effect name with 6000 and 5. The same effects 1, 2
                // and 9 recur on Balthar and Bierkoff.
                node.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
                node.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
                node.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
                node.addAttribute("pri_mh*", Weapon.FROST_BREATH.getName());
                node.addAttribute("charms", "D2"); //2 charms
                
                list.getRoot().addChild(new XMLNode("class"));
                node = list.getRoot().getLastChild();
                node.addAttribute("name", "Balthar");
                node.addAttribute("alias", "Balthar");
                node.addAttribute("dialogue", "sideQuestBalthar");
                // Balthar is tagged Melee yet takes its rows from CASTER_ABILITIES.
                // getHealthMultiplier matches it by the name balthar, and its talents are numbered
                // talent0 and talent3 only.
                node.addAttribute("type", "Melee"+","+"Small"+","+"Daemon"+","+"Chatty"+","+"Sentry"+","+"Hostile"+","+"QuestBoss");
                node.addAttribute("killexp", "100"); //XP reward of 100
                node.addAttribute("movesnd", "91");
                node.addAttribute("texture", "46");
                node.addAttribute("lightrd", "2"); //light radius of 2
                node.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
                node.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
                node.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
                node.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
                node.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
                node.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
                node.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
                node.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
                node.addAttribute("talent0", Talents.getName(2097152L));
                node.addAttribute("talent3", Talents.getName(MISS_TURN));
                node.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
                node.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
                node.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
                node.addAttribute("pri_mh*", Weapon.VAMPIRIC_BITE.getName());
                node.addAttribute("coins", "9" + "D" + "6");
                node.addAttribute("jaldalin", "2" + "D" + "3");
                node.addAttribute("charms", "D2"); //2 charms
                
                list.getRoot().addChild(new XMLNode("class"));
                node = list.getRoot().getLastChild();
                node.addAttribute("name", "Bierkoff");
                node.addAttribute("alias", "Bierkoff");
                node.addAttribute("dialogue", "sideQuestBierkoff");
                // Bierkoff is the only boss without the Hostile tag. It also carries Ranged and
                // DiseaseAura, and like the other two bosses it is tagged QuestBoss.
                node.addAttribute("type", "Caster"+","+"Ranged"+","+"Small"+","+"Daemon"+","+"Chatty"+","+"Sentry"+","+"DiseaseAura"+","+"QuestBoss");
                node.addAttribute("killexp", "100"); //XP reward of 100
                node.addAttribute("movesnd", "92");
                node.addAttribute("texture", "50");
                node.addAttribute("lightrd", "2"); //light radius of 2
                node.addAttribute("level1", ArrayUtils.arrayToString(CASTER_ABILITIES[0].values, ','));
                node.addAttribute("level2", ArrayUtils.arrayToString(CASTER_ABILITIES[1].values, ','));
                node.addAttribute("level5", ArrayUtils.arrayToString(CASTER_ABILITIES[2].values, ','));
                node.addAttribute("level8", ArrayUtils.arrayToString(CASTER_ABILITIES[3].values, ','));
                node.addAttribute("level11", ArrayUtils.arrayToString(CASTER_ABILITIES[4].values, ','));
                node.addAttribute("level14", ArrayUtils.arrayToString(CASTER_ABILITIES[5].values, ','));
                node.addAttribute("level17", ArrayUtils.arrayToString(CASTER_ABILITIES[6].values, ','));
                node.addAttribute("level20", ArrayUtils.arrayToString(CASTER_ABILITIES[7].values, ','));
                node.addAttribute("talent0", Talents.getName(UNDEAD));
                node.addAttribute("talent1", Talents.getName(RANGED));
                node.addAttribute("talent2", Talents.getName(MISS_TURN));
                node.addAttribute("spell0", Spells.getName(FACE_COVER));
                node.addAttribute("spell1", Spells.getName(2097152L));
                node.addAttribute("spell2", Spells.getName(CAN_PARRY));
                node.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
                node.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
                node.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
                node.addAttribute("pri_mh*", Weapon.INFECTIOUS_BITE.getName());
                node.addAttribute("coins", "9" + "D" + "6");
                node.addAttribute("jaldalin", "2" + "D" + "3");
                node.addAttribute("charms", "D2"); //2 charms
            }
            
            
            // The finished tree holds four class nodes when THE_HOARD is false, and nine
            // otherwise.
            return list;
        }
    }
}
