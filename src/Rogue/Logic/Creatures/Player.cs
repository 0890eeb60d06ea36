/*
 * Models the player character: it builds a starting kit from the hero type, the chosen rewards and
 * completed achievements; it tracks which item effects the player has identified, bloodline perks,
 * soul fragments and a set of story and quest flags; and it saves and restores all of this as XML
 * attributes together with the chain of dungeon areas. Quest and encounter flags live in three
 * 64-bit words indexed by GameEvent value, and the progress queries and the finish and cancel
 * routines all read and write them through isCompleted and setCompleted. Setters that fill a
 * complete group of bits award the matching achievement as a side effect. The setters wrap changes
 * to checksummed fields in verifyChecksum and updateChecksum, and each constructor ends with
 * initChecksum once its fields hold their starting values.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
    /// <summary>
    /// A Creature of type Player that adds a hero type, identification knowledge, bloodlines, event
    /// flags, soul fragments and an encounter modifier to the base creature state, and that drives
    /// per-turn upkeep, score and the character sheet text.
    /// </summary>
    public class Player : Creature
    {
        /// <summary>
        /// Holds the bits of the nine X_FOUND events, each placed at the event's own index without
        /// the /60 and %60 split that isCompleted uses. This works because ARNOLD_FOUND through
        /// SYLVIE_FOUND have the values 43 to 51, all below 60, so setCompleted can compare the
        /// mask directly against gameEvents[0]. If reordering GameEvent ever pushed one of them to
        /// 60 or above, that comparison would no longer see it.
        /// </summary>
        public static long HERO_MASK = BitDefines.BITSL[(int) GameEvent.ARNOLD_FOUND] | 
                                       BitDefines.BITSL[(int) GameEvent.BRUCE_FOUND]   | 
                                       BitDefines.BITSL[(int) GameEvent.DOLPH_FOUND]   | 
                                       BitDefines.BITSL[(int) GameEvent.JASON_FOUND]   | 
                                       BitDefines.BITSL[(int) GameEvent.JEANNE_FOUND]  | 
                                       BitDefines.BITSL[(int) GameEvent.LYMAN_FOUND]   | 
                                       BitDefines.BITSL[(int) GameEvent.NORRIS_FOUND]  | 
                                       BitDefines.BITSL[(int) GameEvent.RANDY_FOUND]   | 
                                       BitDefines.BITSL[(int) GameEvent.SYLVIE_FOUND];

        /// <summary>
        /// Uses the same layout as HERO_MASK for the nine unique kill events, whose values run from
        /// 26 (PRINCE_KILLED) to 42 (PALADIN_KILLED) in steps of two. All nine lie in word 0, where
        /// setCompleted checks them to award METICULOUS_ONE.
        /// </summary>
        public static long UNIQUE_KILL_MASK = BitDefines.BITSL[(int) GameEvent.PRINCE_KILLED]       | 
                                              BitDefines.BITSL[(int) GameEvent.ASSASSIN_KILLED]     | 
                                              BitDefines.BITSL[(int) GameEvent.BEARTAMER_KILLED]    | 
                                              BitDefines.BITSL[(int) GameEvent.ICE_QUEEN_KILLED]    | 
                                              BitDefines.BITSL[(int) GameEvent.ARCHMAGE_KILLED]     | 
                                              BitDefines.BITSL[(int) GameEvent.TRICKSTER_KILLED]    | 
                                              BitDefines.BITSL[(int) GameEvent.SWORDMASTER_KILLED]  | 
                                              BitDefines.BITSL[(int) GameEvent.RANGER_KILLED]       | 
                                              BitDefines.BITSL[(int) GameEvent.PALADIN_KILLED];
        
        /// <summary>
        /// NormalRogue and HeroicRogue are tested by name throughout the class, and every other
        /// value counts as casual in isCasual. The numeric value is saved under 'herotype' and cast
        /// back on load, so the order of these entries is part of the save format.
        /// </summary>
        public enum HeroType
        {
            NormalRogue,
            CasualWarrior,
            CasualArcher,
            CasualAssassin,
            CasualPaladin,
            CasualWizard,
            CasualWarlock,
            HeroicRogue,
            
            /// <summary>
            /// Follows the eight hero types, so its numeric value is their count.
            /// </summary>
            Entries
        }
        
        /// <summary>
        /// getRandomEncounter returns one of the nine named values, each tied to the SPAWNED flag
        /// of one unique, or RandomEncounter once all nine have spawned.
        /// </summary>
        public enum Encounter
        {
            RandomEncounter,
            PrinceAltren,
            MasterGifinGif,
            BeartamerGareth,
            IceQueenAltara,
            ArchmageGyffendal,
            RyanTheTrickster,
            SwordmasterLogar,
            RangerSatyrDae,
            DawidThePaladin
        }
        
        /// <summary>
        /// Each value is a bit position in the three-word gameEvents array: word value/60, bit
        /// value%60. UNDEFINED is 0 and LAST_EVENT is 138, so the 180 available bits are enough.
        /// The words are saved as plain numbers, so inserting or reordering entries changes what a
        /// saved game's flags mean, and the contiguous ARNOLD_FOUND to SYLVIE_FOUND range is also
        /// walked as a loop by getNumberOfHeroesFound.
        /// </summary>
        public enum GameEvent
        {
            /// <summary>
            /// Returned by getRandomUnfoundHero and getRandomUnspawnedHero when nothing is left to
            /// choose from.
            /// </summary>
            UNDEFINED,
            /// <summary>
            /// setCompleted raises TOWN_ENTERED when this flag is newly set and TOWN_EXITED when it
            /// is newly cleared.
            /// </summary>
            IS_IN_TOWN,
            RESET_DUNGEON,
            DUNGEON_CLEARED,
            FIRST_WISH,
            SECOND_WISH,
            THIRD_WISH,
            FINAL_PHASE_1,
            FINAL_PHASE_2,
            FINAL_PHASE_3,
            FINAL_PHASE_4,
            /// <summary>
            /// Value 11, so it lives in word 0 at bit 11. getScore adds 10000 for casual heroes
            /// once it is set.
            /// </summary>
            GAME_OVER,
            /// <summary>
            /// CRUEL, FAIR and GENTLE combine into the title that getVerdictTitle chooses, and it
            /// reads them only after VERDICT has been set.
            /// </summary>
            CRUEL,
            FAIR,
            GENTLE,
            VERDICT,
            STRANGE_TRIP_FAILED,
            PANDAMONIUM_FAILED,
            THE_GHOSTBUSTER_FAILED,
            DARK_PASSENGER_FAILED,
            PEACEFUL_HIPPIE_FAILED,
            AGAINST_THE_ODDS,
            THE_BUBBLE_BOY,
            /// <summary>
            /// Unlike the named uniques, this flag has no kill partner: on its own it marks an
            /// encounter in progress, and finishEncounter simply clears it.
            /// </summary>
            RANDOM_SPAWNED,
            /// <summary>
            /// Each unique has a SPAWNED and a KILLED flag. SPAWNED without KILLED means the
            /// encounter is live. finishEncounter clears SPAWNED for a unique that was not killed,
            /// which lets getRandomEncounter offer it again.
            /// </summary>
            PRINCE_SPAWNED,
            PRINCE_MORPHED,
            PRINCE_KILLED,
            ASSASSIN_SPAWNED,
            ASSASSIN_KILLED,
            BEARTAMER_SPAWNED,
            BEARTAMER_KILLED,
            ICE_QUEEN_SPAWNED,
            ICE_QUEEN_KILLED,
            ARCHMAGE_SPAWNED,
            ARCHMAGE_KILLED,
            TRICKSTER_SPAWNED,
            TRICKSTER_KILLED,
            SWORDMASTER_SPAWNED,
            SWORDMASTER_KILLED,
            RANGER_SPAWNED,
            RANGER_KILLED,
            PALADIN_SPAWNED,
            PALADIN_KILLED,
            /// <summary>
            /// The nine FOUND values must stay contiguous and in this order, because
            /// getNumberOfHeroesFound counts them by incrementing the enum from ARNOLD_FOUND to
            /// SYLVIE_FOUND.
            /// </summary>
            ARNOLD_FOUND,
            BRUCE_FOUND,
            DOLPH_FOUND,
            JASON_FOUND,
            JEANNE_FOUND,
            LYMAN_FOUND,
            NORRIS_FOUND,
            RANDY_FOUND,
            SYLVIE_FOUND,
            /// <summary>
            /// getRandomUnspawnedHero draws from these nine. It lists them one by one rather than
            /// walking them as a range.
            /// </summary>
            ARNOLD_SPAWNED,
            BRUCE_SPAWNED,
            DOLPH_SPAWNED,
            JASON_SPAWNED,
            JEANNE_SPAWNED,
            LYMAN_SPAWNED,
            NORRIS_SPAWNED,
            RANDY_SPAWNED,
            SYLVIE_SPAWNED,
            /// <summary>
            /// From here on, a quest counts as in progress while its start or spawn flag is set
            /// without its finish or kill partner. isQuestInProgress tests the pairs, finishQuest
            /// closes them and cancelQuest rolls them back.
            /// </summary>
            ARTIFICER_SPAWNED,
            ARTIFICER_KILLED,
            GURMUR_SPAWNED,
            GURMUR_KILLED,
            NABON_SPAWNED,
            NABON_KILLED,
            EQUALIZER_STARTED,
            EQUALIZER_FINISHED,
            SPIDER_CAVE_STARTED,
            SPIDER_CAVE_FINISHED,
            WORSHIPPERS_STARTED,
            WORSHIPPERS_FINISHED,
            THREE_ANGRY_POPS_MET,
            BALTHAR_SPAWNED,
            BALTHAR_KILLED,
            ANXIETY_FAILED,
            STEALER_SPAWNED,
            STEALER_KILLED,
            MARKSMAN_SPAWNED,
            MARKSMAN_FINISHED,
            SHROOMPION_FAILED,
            SKALDIR_1_SPAWNED,
            SKALDIR_1_KILLED,
            SKALDIR_2_SPAWNED,
            SKALDIR_2_KILLED,
            UNDERTAKER_FAILED,
            AURELIUS_FEVER,
            BIERKOFF_SPAWNED,
            BIERKOFF_KILLED,
            BATMAN_ROYALE_FAILED,
            ALBUM_SPAWNED,
            OUTCAST_SPAWNED,
            OUTCAST_FINISHED,
            TCG_GAME_STARTED,
            CALFAXX_SPAWNED,
            CALFAXX_KILLED,
            VERSION_205,
            BADAKATH_SPAWNED,
            BADAKATH_KILLED,
            VERSION_206,
            GRAIL_SPAWNED,
            /// <summary>
            /// Cleared together with PEARGELE_SPAWNED when the Peargele quest fails in finishQuest
            /// or is cancelled in cancelQuest.
            /// </summary>
            SHAYDANA_KILLED,
            PEARGELE_SPAWNED,
            PEARGELE_KILLED,
            ERNIES_HAT_FOUND,
            LESCOS_BOOT_FOUND,
            DIRTY_DIARY_FOUND,
            NORMAL_FISH_EATEN,
            GOLDBACK_FISH_EATEN,
            BRAWNY_FISH_EATEN,
            NIMBLE_FISH_EATEN,
            FATTIE_FISH_EATEN,
            FLUFFY_FISH_EATEN,
            BALLSACK_FISH_EATEN,
            CRAZYEYE_FISH_EATEN,
            ZOOMALI_FISH_EATEN,
            DEADSEA_FISH_EATEN,
            ORNSTAR_FISH_EATEN,
            /// <summary>
            /// Has no finish partner. It alone keeps a quest in progress, and both finishQuest and
            /// cancelQuest just clear it.
            /// </summary>
            PUZZLE_STARTED,
            SHIRT_SPAWNED,
            DREAMWEAVER_SPAWNED,
            DREAMWEAVER_KILLED,
            /// <summary>
            /// Like PUZZLE_STARTED, this flag is a quest in progress on its own and is cleared
            /// without any finish flag.
            /// </summary>
            CHIEFTAIN_SPAWNED,
            TAKISSE_BOUGHT,
            /// <summary>
            /// Cleared by a failed or cancelled caretaker quest along with CARETAKER_STARTED.
            /// </summary>
            HIDDEN_TRAP_FOUND,
            CARETAKER_STARTED,
            CARETAKER_FINISHED,
            INCANTATION_1,
            INCANTATION_2,
            INCANTATION_3,
            INCANTATION_4,
            INCANTATION_5,
            CEMETERY_STARTED,
            CEMETERY_FINISHED,
            SALESMAN_STARTED,
            SALESMAN_FINISHED,
            VERSION_218,
            
            /// <summary>
            /// Has the value 138. Any new event must stay below 180 (three words of 60 bits), or
            /// the three-element gameEvents arrays allocated in the constructors must grow.
            /// </summary>
            LAST_EVENT
        }
        
        /// <summary>
        /// Built by createShirt rather than taken from an equipment slot. Only its enchant value is
        /// saved, under 'shirt', and the garment is rebuilt from that on load.
        /// </summary>
        Item           shirt;
        /// <summary>
        /// Handled the same way as the shirt, through createHood and the 'hood' attribute.
        /// </summary>
        Item           hood;
        /// <summary>
        /// Optional. It is saved under 'title' only when set and is the key that getLocalizedTitle
        /// looks up.
        /// </summary>
        String         title;
        /// <summary>
        /// Read from the 'id' attribute in fromXMLNode. Nothing in this class writes it.
        /// </summary>
        String         playerid;
        /// <summary>
        /// Non-null only after setCauseOfDeath receives text other than null or the literal 'null'.
        /// While it is set, toXMLTree skips saving the area chain and the current area index.
        /// </summary>
        String         causeOfDeath;
        /// <summary>
        /// Decides the starting kit in the main constructor and drives isNormal, isCasual, isHeroic
        /// and the casual score bonus.
        /// </summary>
        HeroType       heroType;
        
        /// <summary>
        /// The knowledge sets are bit sets with one bit per item effect. For each of them except
        /// tomes, a setter below awards the matching KNOWLEDGE heritage once the low thirty bits
        /// are all set, and the constructor assigns exactly that value when the heritage is already
        /// complete.
        /// </summary>
        Amulets        knownAmulets;
        Rings          knownRings;
        Wands          knownWands;
        /// <summary>
        /// Kept apart from the spells the base class knows. The paladin, wizard and warlock kits
        /// and the mastery heritages mark each granted spell in both places, and setTomeKnown
        /// awards nothing.
        /// </summary>
        Spells         knownTomes;
        Scrolls        knownScrolls;
        Potions        knownPotions;
        Enchants       knownEnchants;
        
        /// <summary>
        /// Bit set of bloodline perks. A value of zero is what isPureblooded reports as pure.
        /// </summary>
        Bloodlines     bloodlines;
        
        /// <summary>
        /// Three 64-bit words that hold every GameEvent flag, with 60 bits used per word. Each
        /// constructor allocates it with length 3 before anything reads it.
        /// </summary>
        long[]         gameEvents;
        /// <summary>
        /// Soul fragments. They start at a threshold taken from the earned gifts and change
        /// afterwards through addSoulFragments or loading.
        /// </summary>
        int            fragments;
        /// <summary>
        /// Returned as the encounter modifier and added into getEncounterChance.
        /// setEncounterModifier keeps it between 0 and 5, and finishEncounter resets it to 0.
        /// </summary>
        int            feasts;
        /// <summary>
        /// Set when CANIS_WOOFUS is among the chosen rewards, and saved as 'woofus'.
        /// </summary>
        bool           woofus;
        /// <summary>
        /// Set only by the XML constructor. When it is true, loading neither registers this object
        /// as Singletons.player nor installs the loaded areas as Singletons.area.
        /// </summary>
        bool           ignoreSingletons;
        
        /// <summary>
        /// Builds a new hero. itemRewards holds the heritages the player chose to bring, while the
        /// Achievements.isCompleted calls grant extras whether or not they were chosen. HeroicRogue
        /// leaves early with a bare kit. Every other type goes on to the shared stored materials,
        /// potions, food, knowledge, mastery and bloodline steps after the switch.
        /// </summary>
        public Player(String name, List<Heritage> itemRewards, HeroType heroType)
            : base(CreatureType.Player)
        {
            this.setName(name);
            
            // createShirt reads isFemale() to choose between Robe and Shirt, so the garment
            // reflects the creature's state at this point. Both garments start with enchant 0.
            this.shirt = this.createShirt(0);
            this.hood  = this.createHood(0);
            
            this.heroType = heroType;
            
            this.setLightRadius(2);
            
            // A fixed property mask for the player creature, passed through as a number.
            this.setProperties(1073742856L);
            
            this.knownAmulets  = new Amulets ();
            this.knownRings    = new Rings   ();
            this.knownWands    = new Wands   ();
            this.knownTomes    = new Spells  ();
            this.knownScrolls  = new Scrolls ();
            this.knownPotions  = new Potions ();
            this.knownEnchants = new Enchants();
            
            this.bloodlines    = new Bloodlines();
            
            // Soul fragments start at the threshold that Achievements.getGifts() reports for its
            // own bit count, so the starting amount follows how many gifts have been earned.
            this.fragments     = Achievements.getGifts().getThreshold(Achievements.getGifts().getBitCount());
            // Must exist before any isCompleted or setCompleted call and before the checksum is
            // first taken, because createChecksum folds in each of its three words.
            this.gameEvents    = new long[3];
            
            Item item = null;
            
            // The album and the bag are granted from achievements before the hero-type switch, so
            // every hero type receives them, HeroicRogue included.
            if (Achievements.isCompleted(Heritage.TRAGICAL_GATHERING, false))
            {
                item = Item.createItem("Tragical Album", true);
                item.setIdentified(true);
                item.setSubType((int) ItemSubType.Album);
                
                // A completed PREMADE_DECK shrinks the album to a single inventory cell and
                // switches its picture index.
                if (Achievements.isCompleted(Heritage.PREMADE_DECK))
                {
                    item.setSize(1, 1);
                    item.setImageIndex(1540);
                }
                
                getItemArray().addItem(item);
            }
            
            if (Achievements.isCompleted(Heritage.SOULHUNTERS_BAG, false))
            {
                item = Item.createItem("Soulhunter's Bag", true);
                item.setIdentified(true);
                getItemArray().addItem(item);
            }
            
            switch (heroType)
            {
                // HeroicRogue gets only a dagger, a full food ration and a full water flask. It
                // then takes its checksum and returns, so none of the stored materials, potions,
                // food, knowledge, mastery or bloodline steps after the switch apply to it.
                case HeroType.HeroicRogue:
                    item = Item.createItem("Dagger", true);
                    getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Food Ration", true);
                    ((Food) item).setUseCount(((Food) item).getMaxUseCount());
                    getItemArray().addItem(item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Water Flask", true);
                    ((Food) item).setUseCount(((Food) item).getMaxUseCount());
                    getItemArray().addItem(item);
                    item.setIdentified(true);
                    
                    // This return skips the initChecksum at the end of the constructor, so the
                    // checksum has to be taken here for the heroic kit.
                    this.initChecksum();
                    return;
                // The only type whose kit depends on itemRewards and on the collector
                // achievements. It can end up with several weapons, and the main hand goes to
                // whichever weapon is placed there first.
                case HeroType.NormalRogue:
                    if (itemRewards.Contains(Heritage.SWORD_AND_BUCKLER))
                    {
                        item = Item.createItem("Sword", true);
                        getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                        item.setIdentified(true);
                        
                        item = Item.createItem("Buckler", true);
                        getEquipment().setItem((int) EquipmentSlots.OffHand, item);
                        item.setIdentified(true);
                    }
                    
                    if (itemRewards.Contains(Heritage.WIZARD_STAFF))
                    {
                        // The staff's name gets a numbered suffix from RNG.random(5), which
                        // selects one of the staff variants.
                        item = Item.createItem("Wizard Staff " + RNG.random(5), true);
                        item.setIdentified(true);
                        
                        // The staff takes the main hand only when Sword and Buckler did not, and
                        // in that case its imbued spell is bound to hotkey 0. Otherwise it goes
                        // into the backpack with no hotkey.
                        if (getMainHandItem() == null)
                        {
                            getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                            KeyConfig.setHotkey(0, 0, item.getImbuedSpell(), true);
                        }
                        else
                        {
                            getItemArray().addItem(item);
                        }
                    }
                    
                    if (itemRewards.Contains(Heritage.BOW_AND_ARROWS))
                    {
                        item = Item.createItem("Bow", true);
                        getEquipment().setItem((int) EquipmentSlots.Ranged, item);
                        item.setIdentified(true);
                        
                        // The arrows are created without the second createItem argument and are
                        // not marked identified. They are filled to a full stack in the ammo slot.
                        item = Item.createItem("Arrow");
                        getEquipment().setItem((int) EquipmentSlots.Ammo, item);
                        ((Arrow) item).setItemCount(((Arrow) item).getStackSize());
                    }
                    
                    if (itemRewards.Contains(Heritage.THROWING_KNIVES))
                    {
                        // Three separate knife items are created, bagged and identified.
                        for (int i = 0; i < 3; i++)
                        {
                            item = Item.createItem("Throwing Knife", true);
                            getItemArray().addItem(item);
                            item.setIdentified(true);
                        }
                    }
                    
                    // A dagger is always added: it is equipped when nothing above took the main
                    // hand, and packed otherwise. For example, a rogue who brought only
                    // BOW_AND_ARROWS holds the dagger, while one who brought SWORD_AND_BUCKLER
                    // carries it in the backpack.
                    if (getMainHandItem() == null)
                    {
                        item = Item.createItem("Dagger", true);
                        getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                        item.setIdentified(true);
                    }
                    else
                    {
                        item = Item.createItem("Dagger", true);
                        getItemArray().addItem(item);
                        item.setIdentified(true);
                    }
                    
                    if (itemRewards.Contains(Heritage.LEATHER_ARMOUR_SET))
                    {
                        item = Item.createItem("Leather Helm", true);
                        getEquipment().setItem((int) EquipmentSlots.Helm, item);
                        item.setIdentified(true);
                        
                        item = Item.createItem("Leather Armour", true);
                        getEquipment().setItem((int) EquipmentSlots.Chest, item);
                        item.setIdentified(true);

                        // The four collector pieces can only be gained through LEATHER_ARMOUR_SET.
                        // Without that reward these achievements add nothing.
                        if (Achievements.isCompleted(Heritage.SPAULDER_COLLECTOR))
                        {
                            item = Item.createItem("Leather Spaulders", true);
                            getEquipment().setItem((int) EquipmentSlots.Spaulders, item);
                            item.setIdentified(true);
                        }

                        if (Achievements.isCompleted(Heritage.VAMBRACE_COLLECTOR))
                        {
                            item = Item.createItem("Leather Vambraces", true);
                            getEquipment().setItem((int) EquipmentSlots.Vambraces, item);
                            item.setIdentified(true);
                        }

                        if (Achievements.isCompleted(Heritage.GLOVE_COLLECTOR))
                        {
                            item = Item.createItem("Leather Gloves", true);
                            getEquipment().setItem((int) EquipmentSlots.Gloves, item);
                            item.setIdentified(true);
                        }

                        if (Achievements.isCompleted(Heritage.BOOT_COLLECTOR))
                        {
                            item = Item.createItem("Leather Boots", true);
                            getEquipment().setItem((int) EquipmentSlots.Boots, item);
                            item.setIdentified(true);
                        }
                    }
                    
                    // createRandomItem may return null, in which case no amulet is given. An
                    // amulet whose random effect overlaps the fixed mask 134758466 is replaced by
                    // the Amulet of Yendor. The final amulet is made uncursed, unblessed,
                    // undamaged and identified, and its effect is marked known.
                    if (Achievements.isCompleted(Heritage.AMULET_COLLECTOR))
                    {
                        Amulet amulet = (Amulet) Item.createRandomItem(ItemType.Amulet);
                    
                        if (amulet != null)
                        {
                            if ((amulet.getEffect() & 134758466L) > 0)
                            {
                                amulet = (Amulet) Item.createItem("Amulet of Yendor", true);
                            }
                        
                            amulet.setCursed(false);
                            amulet.setBlessed(false);
                            amulet.setDamaged(false);
                            amulet.setIdentified(true);
                            
                            setAmuletKnown(amulet.getEffect(), true);
                            
                            // The mask test is repeated on the final amulet's own effect. One that
                            // still overlaps goes to the backpack instead of the amulet slot.
                            if ((amulet.getEffect() & 134758466L) > 0)
                            {
                                getItemArray().addItem(amulet);
                            }
                            else
                            {
                                getEquipment().setItem((int) EquipmentSlots.Amulet, amulet);
                            }
                        }
                    }
                    
                    // Follows the same steps as the amulet, using the mask 6301696 and the Ring of
                    // Outcasts as the replacement. A ring that overlaps the mask ends up in the
                    // backpack rather than the ring slot.
                    if (Achievements.isCompleted(Heritage.RING_COLLECTOR))
                    {
                        Ring ring = (Ring) Item.createRandomItem(ItemType.Ring);
                    
                        if (ring != null)
                        {
                            if ((ring.getEffect() & 6301696L) > 0)
                            {
                                ring = (Ring) Item.createItem("Ring of Outcasts", true);
                            }
                        
                            ring.setCursed(false);
                            ring.setBlessed(false);
                            ring.setDamaged(false);
                            ring.setIdentified(true);
                            
                            setRingKnown(ring.getEffect(), true);
                            
                            if ((ring.getEffect() & 6301696L) > 0)
                            {
                                getItemArray().addItem(ring);
                            }
                            else
                            {
                                getEquipment().setItem((int) EquipmentSlots.Ring, ring);
                            }
                        }
                    }
                    
                    // Each of these three achievements adds one identified item to the backpack.
                    if (Achievements.isCompleted(Heritage.CHARM_COLLECTOR))
                    {
                        item = Item.createItem("Third Leg of the Imp", true);
                        item.setIdentified(true);
                        getItemArray().addItem(item);
                    }
                    
                    if (Achievements.isCompleted(Heritage.RUNE_COLLECTOR))
                    {
                        item = Item.createItem("Rune of the Imp", true);
                        item.setIdentified(true);
                        getItemArray().addItem(item);
                    }
                    
                    if (Achievements.isCompleted(Heritage.BEST_DEAL_EVER))
                    {
                        item = Item.createItem("Strange Device", true);
                        item.setIdentified(true);
                        getItemArray().addItem(item);
                    }
                    break;
                // The casual types learn fixed talents or spells and get matching hotkeys. The
                // setHotkey calls take a slot, then a talent bit, then a spell bit, and mark the player as
                // still being built (Singletons.player is not this hero yet). A spell hotkey passes 0 as the talent.
                case HeroType.CasualWarrior:
                    // Every casual type learns UNDEAD. These setTalentKnown calls run the
                    // achievement checks in setTalentKnown, so building a kit can itself complete
                    // heritages.
                    this.setTalentKnown(64L, true);
                    this.setTalentKnown(128L, true);
                    this.setTalentKnown(UNDEAD, true);

                    KeyConfig.setHotkey(0, 64L, 0, true);
                    KeyConfig.setHotkey(1, 128L, 0, true);
                    
                    this.setRingKnown(4L, true);
                    
                    item = Item.createItem("Ring of Brutality", true);
                    getEquipment().setItem((int) EquipmentSlots.Ring, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Chain Helm", true);
                    getEquipment().setItem((int) EquipmentSlots.Helm, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Chain Armour", true);
                    getEquipment().setItem((int) EquipmentSlots.Chest, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Mangler", true);
                    getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Mace", true);
                    // Each casual kit puts a second weapon in the Ranged slot instead of a bow.
                    // The warrior's Target goes in the Ammo slot.
                    getEquipment().setItem((int) EquipmentSlots.Ranged, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Target", true);
                    getEquipment().setItem((int) EquipmentSlots.Ammo, item);
                    item.setIdentified(true);
                    
                    // Every casual type starts with one stack of 50 gold coins. NormalRogue and
                    // HeroicRogue get no gold from this constructor.
                    item = Item.createItem("Gold Coin");
                    ((Coin) item).setItemCount(50);
                    getItemArray().addItem(item);
                    break;
                case HeroType.CasualArcher:
                    this.setTalentKnown(1L, true);
                    this.setTalentKnown(HIDDEN, true);
                    this.setTalentKnown(UNDEAD, true);

                    // Only talent 1 gets a hotkey. HIDDEN is learned without one.
                    KeyConfig.setHotkey(0, 1L, 0, true);
                    
                    this.setRingKnown(1L, true);
                    
                    item = Item.createItem("Ring of Accuracy", true);
                    getEquipment().setItem((int) EquipmentSlots.Ring, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Studded Helm", true);
                    getEquipment().setItem((int) EquipmentSlots.Helm, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Studded Armour", true);
                    getEquipment().setItem((int) EquipmentSlots.Chest, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Recurve", true);
                    getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                    item.setIdentified(true);
                    
                    // The Knabstick is treated as an Arrow stack filled to its stack size and
                    // placed in the off hand. Like the rogue's arrows, it is not marked
                    // identified.
                    item = Item.createItem("Knabstick");
                    getEquipment().setItem((int) EquipmentSlots.OffHand, item);
                    ((Arrow) item).setItemCount(((Arrow) item).getStackSize());
                    
                    item = Item.createItem("Axe", true);
                    getEquipment().setItem((int) EquipmentSlots.Ranged, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Gold Coin");
                    ((Coin) item).setItemCount(50);
                    getItemArray().addItem(item);
                    break;
                case HeroType.CasualAssassin:
                    this.setTalentKnown(16L, true);
                    this.setTalentKnown(MONSTER, true);
                    this.setTalentKnown(UNDEAD, true);

                    // MONSTER is used here as a talent bit and goes on hotkey 0. Talent 16 goes on
                    // hotkey 1.
                    KeyConfig.setHotkey(0, MONSTER, 0, true);
                    KeyConfig.setHotkey(1, 16L, 0, true);

                    // CASTER is used here as an amulet bit, marked known before the Amulet of
                    // Seven Keys is equipped.
                    this.setAmuletKnown(CASTER, true);
                    
                    item = Item.createItem("Amulet of Seven Keys", true);
                    getEquipment().setItem((int) EquipmentSlots.Amulet, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Leather Helm", true);
                    getEquipment().setItem((int) EquipmentSlots.Helm, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Leather Armour", true);
                    getEquipment().setItem((int) EquipmentSlots.Chest, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Claw", true);
                    getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Talon", true);
                    getEquipment().setItem((int) EquipmentSlots.OffHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Sword", true);
                    getEquipment().setItem((int) EquipmentSlots.Ranged, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Gold Coin");
                    ((Coin) item).setItemCount(50);
                    getItemArray().addItem(item);
                    break;
                case HeroType.CasualPaladin:
                    this.setTalentKnown(MISS_TURN, true);
                    this.setTalentKnown(UNDEAD,    true);
                    this.setTalentKnown(ILLUSION,  true);
                    
                    // The paladin, wizard and warlock learn each of their spells both as a spell
                    // and as a tome, so the two sets agree from the start.
                    this.setSpellKnown(16L,  true);
                    this.setTomeKnown(16L,   true);
                    this.setSpellKnown(64L,  true);
                    this.setTomeKnown(64L,   true);
                    
                    this.setAmuletKnown(1L, true);
                    
                    item = Item.createItem("Amulet of Abjuration", true);
                    getEquipment().setItem((int) EquipmentSlots.Amulet, item);
                    item.setIdentified(true);

                    KeyConfig.setHotkey(0, 0, 16L, true);
                    KeyConfig.setHotkey(1, 0, 64L, true);
                    // Hotkey 6 receives QUEST_BOSS as a spell bit. The warlock gets the same
                    // binding.
                    KeyConfig.setHotkey(6, 0, QUEST_BOSS, true);

                    item = Item.createItem("Chain Helm", true);
                    getEquipment().setItem((int) EquipmentSlots.Helm, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Chain Armour", true);
                    getEquipment().setItem((int) EquipmentSlots.Chest, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Hammer", true);
                    getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Shield", true);
                    getEquipment().setItem((int) EquipmentSlots.OffHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Crusher", true);
                    getEquipment().setItem((int) EquipmentSlots.Ranged, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Gold Coin");
                    ((Coin) item).setItemCount(50);
                    getItemArray().addItem(item);
                    break;
                case HeroType.CasualWizard:
                    // The wizard's named constants RANGED, UNDEAD and HOSTILE are used here as
                    // talent bits. FRIENDLY and ILLUSION are used as spell bits and bound to
                    // hotkeys 0 and 1.
                    this.setTalentKnown(RANGED,   true);
                    this.setTalentKnown(UNDEAD,   true);
                    this.setTalentKnown(HOSTILE, true);
                    
                    this.setSpellKnown(FRIENDLY, true);
                    this.setTomeKnown(FRIENDLY,   true);
                    this.setSpellKnown(ILLUSION,   true);
                    this.setTomeKnown(ILLUSION,   true);
                    
                    KeyConfig.setHotkey(0, 0, FRIENDLY, true);
                    KeyConfig.setHotkey(1, 0, ILLUSION, true);
                    
                    this.setRingKnown(HIDDEN, true);
                    
                    item = Item.createItem("Ring of Scholars", true);
                    getEquipment().setItem((int) EquipmentSlots.Ring, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Studded Cap", true);
                    getEquipment().setItem((int) EquipmentSlots.Helm, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Leather Armour", true);
                    getEquipment().setItem((int) EquipmentSlots.Chest, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Staff", true);
                    getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Dagger", true);
                    getEquipment().setItem((int) EquipmentSlots.Ranged, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Gold Coin");
                    ((Coin) item).setItemCount(50);
                    getItemArray().addItem(item);
                    break;
                case HeroType.CasualWarlock:
                    // The warlock's pattern mirrors the wizard's. CAN_BLOCK and CLOAKED serve as
                    // spell bits on hotkeys 0 and 1, and QUEST_BOSS goes on hotkey 6 as for the
                    // paladin.
                    this.setTalentKnown(RANGED,  true);
                    this.setTalentKnown(UNDEAD,  true);
                    this.setTalentKnown(FRIENDLY, true);
                    
                    this.setSpellKnown(CAN_BLOCK, true);
                    this.setTomeKnown(CAN_BLOCK,  true);
                    this.setSpellKnown(CLOAKED,   true);
                    this.setTomeKnown(CLOAKED,    true);
                    
                    this.setAmuletKnown(4L, true);
                    
                    item = Item.createItem("Amulet of Conjuration", true);
                    getEquipment().setItem((int) EquipmentSlots.Amulet, item);
                    item.setIdentified(true);
                    
                    KeyConfig.setHotkey(0, 0, CAN_BLOCK, true);
                    KeyConfig.setHotkey(1, 0, CLOAKED, true);
                    KeyConfig.setHotkey(6, 0, QUEST_BOSS, true);
                    
                    item = Item.createItem("Studded Cap", true);
                    getEquipment().setItem((int) EquipmentSlots.Helm, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Leather Armour", true);
                    getEquipment().setItem((int) EquipmentSlots.Chest, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Staff", true);
                    getEquipment().setItem((int) EquipmentSlots.MainHand, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Dagger", true);
                    getEquipment().setItem((int) EquipmentSlots.Ranged, item);
                    item.setIdentified(true);
                    
                    item = Item.createItem("Gold Coin");
                    ((Coin) item).setItemCount(50);
                    getItemArray().addItem(item);
                    break;
            }
            
            // HeroicRogue never reaches this point, so the else branch serves only the six casual
            // types. They roll larger dice for each stored material and are the only ones who
            // start with souls. For example, a NormalRogue's tithril rolls D6, giving 1 to 6,
            // while a casual hero's rolls 2D6, giving 2 to 12.
            if (heroType == HeroType.NormalRogue)
            {
                Statistics.set(Statistic.TITHRIL_STORED,   Dice.roll("D6"));
                Statistics.set(Statistic.BEARSKIN_STORED,  Dice.roll("D3"));
                Statistics.set(Statistic.FLEXWEAVE_STORED, Dice.roll("D3"));
                Statistics.set(Statistic.HARDWOOD_STORED,  Dice.roll("D6"));
                Statistics.set(Statistic.SCRAP_STORED,     Dice.roll("D6"));
            }
            else
            {
                Statistics.set(Statistic.TITHRIL_STORED,   Dice.roll("2D6"));
                Statistics.set(Statistic.BEARSKIN_STORED,  Dice.roll("D6"));
                Statistics.set(Statistic.FLEXWEAVE_STORED, Dice.roll("D6"));
                Statistics.set(Statistic.HARDWOOD_STORED,  Dice.roll("2D6"));
                Statistics.set(Statistic.SCRAP_STORED,     Dice.roll("2D6"));
                Statistics.set(Statistic.SOULS_STORED,     Dice.roll("D3"));
            }
            
            // Elemental cores are granted by achievement to every type that reaches this point,
            // one core of each element per completed achievement.
            if (Achievements.isCompleted(Heritage.ELEMENTAL_ARROWS))
            {
                Statistics.set(Statistic.FIRE_CORES_STORED,  1);
                Statistics.set(Statistic.WATER_CORES_STORED, 1);
            }
            
            if (Achievements.isCompleted(Heritage.ELEMENTAL_BOLTS))
            {
                Statistics.set(Statistic.AIR_CORES_STORED,   1);
                Statistics.set(Statistic.EARTH_CORES_STORED, 1);
            }
            
            // Both potions come from itemRewards at potency 4, and each also marks its potion
            // effect known. gainExperience unlocks these two heritages at levels 7 and 14.
            if (itemRewards.Contains(Heritage.POTION_OF_ANTIDOTE))
            {
                Potion potion = (Potion) Item.createItem("Potion of Antidote", true);
                getItemArray().addItem(potion);
                potion.setPotency(4);
                potion.setIdentified(true);
                    
                setPotionKnown(1L, true);
            }
                
            if (itemRewards.Contains(Heritage.POTION_OF_HEALING))
            {
                Potion potion = (Potion) Item.createItem("Potion of Healing", true);
                getItemArray().addItem(potion);
                potion.setPotency(4);
                potion.setIdentified(true);
                    
                setPotionKnown(HUMANOID, true);
            }
            
            if (Achievements.isCompleted(Heritage.DINGBATS_DOOM))
            {
                item = Item.createItem("Beer Tankard", true);
                ((Food) item).setUseCount(((Food) item).getMaxUseCount());
                getItemArray().addItem(item);
                item.setIdentified(true);
            }
            
            // Every non-heroic hero gets one full ration and one full water flask here.
            // HeroicRogue received its own pair before returning.
            item = Item.createItem("Food Ration", true);
            ((Food) item).setUseCount(((Food) item).getMaxUseCount());
            getItemArray().addItem(item);
            item.setIdentified(true);
            
            item = Item.createItem("Water Flask", true);
            ((Food) item).setUseCount(((Food) item).getMaxUseCount());
            getItemArray().addItem(item);
            item.setIdentified(true);
            
            // COMMON_LITERACY teaches QUEST_BOSS, the talent whose learning completes that
            // heritage in setTalentKnown, and also UNDEAD.
            if (itemRewards.Contains(Heritage.COMMON_LITERACY))
            {
                this.setTalentKnown(QUEST_BOSS, true);
                this.setTalentKnown(UNDEAD,     true);
            }
            
            // Only the item in the main hand, if there is one, is blessed. Backpack items are left
            // as they are.
            if (Achievements.isCompleted(Heritage.THE_INTERFACE_DOG) && getMainHandItem() != null)
            {
                getMainHandItem().setBlessed(true);
            }
            
            // Each mastery grants one random spell from its own band of ten bits: the offset of 0
            // here, 10 for draconic and 20 for infernal. These are the bands that setSpellKnown
            // checks with 1023, 1047552 and 1072693248 before awarding the same three heritages.
            if (Achievements.isCompleted(Heritage.CELESTIAL_MASTERY))
            {
                long spell = BitDefines.BITSL[RNG.random(10)];
                this.setSpellKnown(spell, true);
                this.setTomeKnown(spell, true);
            }
            
            if (Achievements.isCompleted(Heritage.DRACONIC_MASTERY))
            {
                long spell = BitDefines.BITSL[RNG.random(10) + 10];
                this.setSpellKnown(spell, true);
                this.setTomeKnown(spell, true);
            }
            
            if (Achievements.isCompleted(Heritage.INFERNAL_MASTERY))
            {
                long spell = BitDefines.BITSL[RNG.random(10) + 20];
                this.setSpellKnown(spell, true);
                this.setTomeKnown(spell, true);
            }
            
            // Each completed knowledge heritage sets the low thirty bits of its set in one
            // assignment, which is exactly the value the matching setter requires to award it.
            // Assigning directly skips the setters, so no achievement checks run here. Tomes have
            // no knowledge heritage.
            if (Achievements.isCompleted(Heritage.AMULET_KNOWLEDGE))
            {
                knownAmulets.setValue(1073741823);
            }
            
            if (Achievements.isCompleted(Heritage.RING_KNOWLEDGE))
            {
                knownRings.setValue(1073741823);
            }
            
            if (Achievements.isCompleted(Heritage.WAND_KNOWLEDGE))
            {
                knownWands.setValue(1073741823);
            }
            
            if (Achievements.isCompleted(Heritage.SCROLL_KNOWLEDGE))
            {
                knownScrolls.setValue(1073741823);
            }
            
            if (Achievements.isCompleted(Heritage.POTION_KNOWLEDGE))
            {
                knownPotions.setValue(1073741823);
            }
            
            if (Achievements.isCompleted(Heritage.ENCHANT_KNOWLEDGE))
            {
                knownEnchants.setValue(1073741823);
            }
            
            // Gives the main-hand item one random enchant bit, chosen among Enchants.ENTRIES, and
            // marks that enchant known. A missing main-hand item, or one that is not Enchantable,
            // gets nothing.
            if (Achievements.isCompleted(Heritage.THE_SILVER_SPOON))
            {
                item = getMainHandItem();
                
                if (item != null && item is Enchantable)
                {
                    long enchant = BitDefines.BITSL[RNG.random(Enchants.ENTRIES)];
                    
                    ((Enchantable) item).setEnchant(enchant);
                    setEnchantKnown(enchant, true);
                }
            }
            
            if (itemRewards.Contains(Heritage.CANIS_WOOFUS))
            {
                woofus = true;
            }
            
            // Bloodlines are granted only while the global Singletons.BLOODLINES switch is on.
            // Each chosen bloodline sets its base bit and then one more bit for each completed
            // perk achievement, and several bloodlines can be combined on one hero.
            if (Singletons.BLOODLINES)
            {
                if (itemRewards.Contains(Heritage.INFERNAL_BLOODLINE))
                {
                    // The infernal bloodline uses the values 1 to 128. Value 4, granted for
                    // PERK_BLOODBORN, is the bit that finishTurn tests to heal the hero while
                    // standing on blood.
                    this.setBloodline(1L, true);
                    
                    if (Achievements.isCompleted(Heritage.PERK_BACKBONE))
                    {
                        this.setBloodline(2L, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_BLOODBORN))
                    {
                        this.setBloodline(4L, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_FALLBACK))
                    {
                        this.setBloodline(8L, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_REVENGE))
                    {
                        this.setBloodline(16L, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_SERVITUDE))
                    {
                        this.setBloodline(32L, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_SOULBURN))
                    {
                        this.setBloodline(64L, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_WHIRLWIND))
                    {
                        this.setBloodline(128L, true);
                    }
                }
                
                if (itemRewards.Contains(Heritage.DEMONRAT_BLOODLINE))
                {
                    this.setBloodline(BEAST, true);
                    
                    if (Achievements.isCompleted(Heritage.PERK_ADRENALIN))
                    {
                        this.setBloodline(DAEMON, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_ATHLETICS))
                    {
                        this.setBloodline(HUMANOID, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_CHEESED))
                    {
                        this.setBloodline(MONSTER, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_OPENING))
                    {
                        this.setBloodline(UNDEAD, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_RAT_FORM))
                    {
                        this.setBloodline(ILLUSION, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_RIPOSTE))
                    {
                        this.setBloodline(HOSTILE, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_SHADOWSTEP))
                    {
                        this.setBloodline(FRIENDLY, true);
                    }
                }
                
                if (itemRewards.Contains(Heritage.DRACONIC_BLOODLINE))
                {
                    this.setBloodline(RANGED, true);
                    
                    if (Achievements.isCompleted(Heritage.PERK_ANATOMY))
                    {
                        this.setBloodline(CASTER, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_BUFFERED))
                    {
                        this.setBloodline(HIDDEN, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_CONDUCTOR))
                    {
                        this.setBloodline(CHATTY, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_OLD_TIMER))
                    {
                        this.setBloodline(KNOWN, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_SOFTBELLY))
                    {
                        this.setBloodline(2097152L, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_SPINAL_TAP))
                    {
                        this.setBloodline(MISS_TURN, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_WILDFIRE))
                    {
                        this.setBloodline(CAN_BLOCK, true);
                    }
                }
                
                if (itemRewards.Contains(Heritage.TROLLISH_BLOODLINE))
                {
                    this.setBloodline(CAN_DODGE, true);
                    
                    if (Achievements.isCompleted(Heritage.PERK_BOULDERSIGHT))
                    {
                        this.setBloodline(CAN_PARRY, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_CRUUUUUUSH))
                    {
                        this.setBloodline(LEFT_CLOAK, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_GREENSKIN))
                    {
                        this.setBloodline(RIGHT_CLOAK, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_LIVING_FLESH))
                    {
                        this.setBloodline(CLOAKED, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_REGENERATION))
                    {
                        this.setBloodline(FACE_COVER, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_ROCK_LOBBER))
                    {
                        this.setBloodline(DEADENED, true);
                    }
                
                    if (Achievements.isCompleted(Heritage.PERK_THICK_SKULL))
                    {
                        this.setBloodline(IMMOBILE, true);
                    }
                }
            }
            
            // The final checksum for all non-heroic types. It is taken after every field that
            // createChecksum folds in has its starting value.
            this.initChecksum();
        }
        
        /// <summary>
        /// The player half of duplicate(). Shirt and hood go through duplicate(), the strings
        /// through String.Copy, and each knowledge and bloodline set through its copy constructor.
        /// ignoreSingletons keeps its default of false.
        /// </summary>
        public Player (Player player)
            : base(player)
        {
            this.shirt            = player.shirt.duplicate();
            this.hood             = player.hood.duplicate();
            // String.Copy throws on null, so a null title, id or cause of death is carried over
            // as null.
            this.title            = player.title != null ? String.Copy(player.title) : null;
            this.playerid         = player.playerid != null ? String.Copy(player.playerid) : null;
            this.causeOfDeath     = player.causeOfDeath != null ? String.Copy(player.causeOfDeath) : null;
            this.heroType         = player.heroType;
            
            this.knownAmulets  = new Amulets (player.knownAmulets);
            this.knownRings    = new Rings   (player.knownRings);
            this.knownWands    = new Wands   (player.knownWands);
            this.knownTomes    = new Spells  (player.knownTomes);
            this.knownScrolls  = new Scrolls (player.knownScrolls);
            this.knownPotions  = new Potions (player.knownPotions);
            this.knownEnchants = new Enchants(player.knownEnchants);
            
            this.bloodlines       = new Bloodlines(player.bloodlines);
            
            // Event flags are not carried over. The array is freshly allocated and left at zero,
            // so a copy reports every GameEvent as not completed.
            this.gameEvents       = new long[3];
            this.fragments        = player.fragments;
            this.feasts           = player.feasts;
            this.woofus           = player.woofus;
            
            this.initChecksum();
        }
        
        /// <summary>
        /// Loads a saved hero. When ignoreSingletons is false, the object becomes Singletons.player
        /// before loading, so anything run during fromXMLNode that reads Singletons.player sees
        /// this object. When it is true, the global player and area are left untouched.
        /// </summary>
        public Player (XMLNode node, bool ignoreSingletons = false)
            : base(CreatureType.Player)
        {
            // Must be assigned before fromXMLNode, which reads it to decide whether to install the
            // loaded current area.
            this.ignoreSingletons = ignoreSingletons;
            
            if (!ignoreSingletons)
            {
                Singletons.player = this;
            }
            
            // Allocated before loading because fromXMLNode takes the bounds of its gameevents loop
            // from gameEvents.Length.
            this.gameEvents = new long[3];
            
            fromXMLNode(node);
            // Runs last so that the loaded values, not the defaults, define the checksum.
            initChecksum();
        }
        
        /// <summary>
        /// Adds the player's own attributes to the base creature's tree. For a hero with no cause
        /// of death and an active area, it also appends every area of the chain as a child, so the
        /// dungeon is saved with the hero.
        /// </summary>
        public override XMLTree toXMLTree()
        {
            XMLTree node = base.toXMLTree();
            
            if (this.title != null)
            {
                node.getRoot().addAttribute("title", this.title);
            }
            
            if (this.causeOfDeath != null)
            {
                node.getRoot().addAttribute("c.o.d.", this.causeOfDeath);
            }
            
            // Only the enchant value of shirt and hood is stored, and fromXMLNode rebuilds both
            // garments from it through createShirt and createHood. The cast relies on the garments
            // being Enchantable.
            node.getRoot().addAttribute("shirt", ((Enchantable) this.shirt).getEnchant() + "");
            node.getRoot().addAttribute("hood", ((Enchantable) this.hood).getEnchant() + "");
            // The hero type is stored as its enum number and cast back in fromXMLNode.
            node.getRoot().addAttribute("herotype", ((int) this.heroType).ToString() ?? "");

            // Each set is written as its raw bit value under a fixed attribute name. fromXMLNode
            // reads the same names and uses an empty set for any that is missing.
            node.getRoot().addAttribute("knownamulets", this.knownAmulets.getValue() + "");
            node.getRoot().addAttribute("knownrings", this.knownRings.getValue() + "");
            node.getRoot().addAttribute("knownwands", this.knownWands.getValue() + "");
            node.getRoot().addAttribute("knowntomes", this.knownTomes.getValue() + "");
            node.getRoot().addAttribute("knownscrolls", this.knownScrolls.getValue() + "");
            node.getRoot().addAttribute("knownpotions", this.knownPotions.getValue() + "");
            node.getRoot().addAttribute("knownenchants", this.knownEnchants.getValue() + "");
            
            node.getRoot().addAttribute("bloodlines", this.bloodlines.getValue() + "");

            // Writes one attribute per word, named gameevents0, gameevents1 and gameevents2, each
            // holding the word's signed 64-bit value as text.
            for (int i = 0; i < this.gameEvents.Length; i++)
            {
                String str = "gameevents" + i;
                node.getRoot().addAttribute(str, this.gameEvents[i] + "");
            }
            
            // woofus is written with bool.ToString and read back with getBooleanAttribute.
            node.getRoot().addAttribute("fragments", fragments.ToString() ?? "");
            node.getRoot().addAttribute("feasts", feasts.ToString() ?? "");
            node.getRoot().addAttribute("woofus", woofus.ToString() ?? "");
            
            // A hero with a cause of death is saved without any areas and without the 'area'
            // index.
            if (Singletons.area != null && this.causeOfDeath == null)
            {
                // The saved index is that of the current area. fromXMLNode uses it to pick the
                // same area out of the reloaded list.
                int index = Singletons.area.getAreaIndex();
                node.getRoot().addAttribute("area", index.ToString() ?? "");
                
                // Writes the chain from its first area forward, getAreaCount() steps along
                // getNextArea. fromXMLNode relinks the areas in this same order.
                Area area = Singletons.area.getFirstArea();
                int count = area.getAreaCount();
                
                for (int i = 0; i < count; i++)
                {
                    node.getRoot().addChild(area.toXMLTree().getRoot());
                    area = area.getNextArea();
                }
            }
            
            // An ability score above getMaxAbilityScore, or any positive resistance score, raises
            // the PlayerCheat GUI event. The tree is still completed and returned.
            if (getAbilityScore() > getMaxAbilityScore() || getResistanceScore() > 0)
            {
                Singletons.client.handleGUIEvent(GUIEvent.PlayerCheat);
            }
            
            // The checksum is compared once more against the state that was just written.
            verifyChecksum();
            return node;
        }
        
        /// <summary>
        /// Restores the player's fields, then the base creature, then shirt and hood. Missing
        /// attributes leave the knowledge and bloodline sets empty, leave gameEvents words,
        /// fragments and feasts at the values they already hold, and give a shirt and hood with
        /// enchant 0.
        /// </summary>
        public override void fromXMLNode (XMLNode node)
        {
            if (node != null)
            {
                // getAttribute is compared with null throughout this method to detect absence, so
                // a missing title or id is stored as null.
                this.title = node.getAttribute("title");
                this.playerid = node.getAttribute("id");

                // heroType is overwritten only when the attribute exists. Otherwise it keeps its
                // current value, which for a freshly constructed object is the first enum value,
                // NormalRogue.
                if (node.getAttribute("herotype") != null)
                {
                    this.heroType = (HeroType) node.getIntAttribute("herotype");
                }
            
                // Stays -1 unless the save names a current area.
                int areaIndex = -1;
                List<Area> areas = new List<Area>();
                
                if (node.getAttribute("area") != null)
                {
                    areaIndex = node.getIntAttribute("area");
                }
                
                // Goes through setCauseOfDeath, so a stored literal 'null' is read as no cause of
                // death.
                if (node.getAttribute("c.o.d.") != null)
                {
                    setCauseOfDeath(node.getAttribute("c.o.d."));
                }
                
                // Each knowledge set is rebuilt from its saved long, or created empty if the
                // attribute is missing, so a save without a category loads with nothing known in
                // it.
                if (node.getAttribute("knownamulets") != null)
                {
                    this.knownAmulets = new Amulets(node.getLongAttribute("knownamulets"));
                }
                else
                {
                    this.knownAmulets = new Amulets();
                }
                
                if (node.getAttribute("knownrings") != null)
                {
                    this.knownRings = new Rings(node.getLongAttribute("knownrings"));
                }
                else
                {
                    this.knownRings = new Rings();
                }
                
                if (node.getAttribute("knownwands") != null)
                {
                    this.knownWands = new Wands(node.getLongAttribute("knownwands"));
                }
                else
                {
                    this.knownWands = new Wands();
                }
                
                if (node.getAttribute("knowntomes") != null)
                {
                    this.knownTomes = new Spells(node.getLongAttribute("knowntomes"));
                }
                else
                {
                    this.knownTomes = new Spells();
                }
                
                if (node.getAttribute("knownscrolls") != null)
                {
                    this.knownScrolls = new Scrolls(node.getLongAttribute("knownscrolls"));
                }
                else
                {
                    this.knownScrolls = new Scrolls();
                }
                
                if (node.getAttribute("knownpotions") != null)
                {
                    this.knownPotions = new Potions(node.getLongAttribute("knownpotions"));
                }
                else
                {
                    this.knownPotions = new Potions();
                }
                
                if (node.getAttribute("knownenchants") != null)
                {
                    this.knownEnchants = new Enchants(node.getLongAttribute("knownenchants"));
                }
                else
                {
                    this.knownEnchants = new Enchants();
                }

                if (node.getAttribute("bloodlines") != null)
                {
                    this.bloodlines = new Bloodlines(node.getLongAttribute("bloodlines"));
                }
                else
                {
                    this.bloodlines = new Bloodlines();
                }

                // Reads gameevents0 to gameevents2 into the matching words. A missing attribute
                // leaves its word unchanged.
                for (int i = 0; i < this.gameEvents.Length; i++)
                {
                    String str = "gameevents" + i;
                
                    if (node.getAttribute(str) != null)
                    {
                        this.gameEvents[i] = node.getLongAttribute(str);
                    }
                }
                
                if (node.getAttribute("fragments") != null)
                {
                    fragments = node.getIntAttribute("fragments");
                }
                
                if (node.getAttribute("feasts") != null)
                {
                    feasts = node.getIntAttribute("feasts");
                }
                
                // Read without the presence check used for the neighbouring attributes.
                woofus = node.getBooleanAttribute("woofus");
            
                // Walks the children in document order, countChildren times. Only children named
                // 'area' become Area objects, and any other child is skipped.
                if (node.getChild() != null)
                {
                    XMLNode child = node.getChild();
                    int child_count = node.countChildren();
                    
                    for (int i = 0; i < child_count; i++)
                    {
                        if (child.getName().CompareTo("area") == 0)
                        {
                            areas.Add(new Area(child));
                        }
                    
                        child = child.getNext();
                    }
                }
                
                if (areas.Count > 0)
                {
                    int count = areas.Count;
                
                    // Links neighbours in both directions. With three areas this links 0 to 1 and
                    // 1 to 2, and within this loop the first area gets no previous area and the
                    // last gets no next one.
                    for (int i = 0; i < count - 1; i++)
                    {
                        areas[i].setNextArea(areas[i + 1]);
                        areas[i + 1].setPrevArea(areas[i]);
                    }
                    
                    // Installs the saved current area as Singletons.area and adds this creature to
                    // it at its coordinates, unless ignoreSingletons is set.
                    if (areas.Count > areaIndex && !ignoreSingletons)
                    {
                        Singletons.area = areas[areaIndex];
                        Singletons.area.addCreature(this, getX(), getY());
                    }
                }
            }
        
            // The base creature data loads after the player fields. createShirt reads isFemale(),
            // so the garments below are rebuilt only once the base state is in place.
            base.fromXMLNode(node);
            
            if (node != null)
            {
                if (node.getAttribute("shirt") != null)
                {
                    this.shirt = this.createShirt(node.getIntAttribute("shirt"));
                }
                else
                {
                    this.shirt = this.createShirt(0);
                }
            
                if (node.getAttribute("hood") != null)
                {
                    this.hood = this.createHood(node.getIntAttribute("hood"));
                }
                else
                {
                    this.hood = this.createHood(0);
                }
            }
        }
        
        /// <summary>
        /// Goes through the copy constructor, so the duplicate's event flags start cleared.
        /// </summary>
        public override Creature duplicate()
        {
            return new Player(this);
        }
        
        /// <summary>
        /// Killing the player is worth a fixed 10 experience.
        /// </summary>
        public override int getKillExp()
        {
            return 10;
        }

        public bool isNormal()
        {
            return this.heroType == HeroType.NormalRogue;
        }
        
        /// <summary>
        /// Any type other than NormalRogue and HeroicRogue counts as casual, which covers the six
        /// Casual values.
        /// </summary>
        public bool isCasual()
        {
            return this.heroType != HeroType.NormalRogue && this.heroType != HeroType.HeroicRogue;
        }
        
        public bool isHeroic()
        {
            return this.heroType == HeroType.HeroicRogue;
        }
        
        public bool isBlackShirt()
        {
            return this.getShirtColor() == ShirtColor.Black;
        }

        public bool isRedShirt()
        {
            return this.getShirtColor() == ShirtColor.Red;
        }

        public bool isGreenShirt()
        {
            return this.getShirtColor() == ShirtColor.Green;
        }

        public bool isBlueShirt()
        {
            return this.getShirtColor() == ShirtColor.Blue;
        }

        public bool isOrangeShirt()
        {
            return this.getShirtColor() == ShirtColor.Orange;
        }

        public bool isYellowShirt()
        {
            return this.getShirtColor() == ShirtColor.Yellow;
        }

        public bool isPinkShirt()
        {
            return this.getShirtColor() == ShirtColor.Pink;
        }

        public bool isWhiteShirt()
        {
            return this.getShirtColor() == ShirtColor.White;
        }
        
        /// <summary>
        /// Each shirt colour is paired with one heritage, and the shirt is enchantable only when
        /// the heritage for its current colour is complete. With a black shirt, for instance, only
        /// DEFILE_THIS matters.
        /// </summary>
        public bool isShirtEnchantable()
        {
            return this.isBlackShirt()  && Achievements.isCompleted(Heritage.DEFILE_THIS)
                || this.isRedShirt()    && Achievements.isCompleted(Heritage.HEALTHY_DIET)
                || this.isGreenShirt()  && Achievements.isCompleted(Heritage.MIGHTY_HULK)
                || this.isBlueShirt()   && Achievements.isCompleted(Heritage.LOOSE_WEIGHT)
                || this.isOrangeShirt() && Achievements.isCompleted(Heritage.THE_WANDERER)
                || this.isYellowShirt() && Achievements.isCompleted(Heritage.THREE_TAILS)
                || this.isPinkShirt()   && Achievements.isCompleted(Heritage.THE_PINK_ORDER)
                || this.isWhiteShirt()  && Achievements.isCompleted(Heritage.BIG_BADA_BOOM);
        }
        
        /// <summary>
        /// Each knowledge query tests a single effect bit with contains on the matching set.
        /// </summary>
        public bool isAmuletKnown(long amulet)
        {
            return this.knownAmulets.contains(amulet);
        }
        
        public bool isRingKnown(long ring)
        {
            return this.knownRings.contains(ring);
        }
        
        public bool isWandKnown(long wand)
        {
            return this.knownWands.contains(wand);
        }
        
        public bool isTomeKnown(long tome)
        {
            return this.knownTomes.contains(tome);
        }
        
        public override bool isScrollKnown(long scroll)
        {
            return this.knownScrolls.contains(scroll);
        }
        
        public override bool isPotionKnown(long potion)
        {
            return this.knownPotions.contains(potion);
        }
        
        public override bool hasBloodline(long bloodline)
        {
            return this.bloodlines.contains(bloodline);
        }
        
        /// <summary>
        /// Gifts are read from Achievements rather than from this object, so the answer does not
        /// depend on which Player is asked.
        /// </summary>
        public override bool hasGift(long gift)
        {
            return Achievements.getGifts().contains(gift);
        }
        
        public override bool isPureblooded()
        {
            return this.bloodlines.getValue() == 0;
        }
        
        public bool isEnchantKnown(long enchant)
        {
            return this.knownEnchants.contains(enchant);
        }
        
        /// <summary>
        /// Finds the flag at word value/60, bit value%60. For PEARGELE_SPAWNED, value 103, that is
        /// word 1, bit 43. Only bits 0 to 59 are ever used, so a set flag always gives a positive
        /// result for the &gt; 0 test.
        /// </summary>
        public bool isCompleted(GameEvent gameEvent)
        {
            return (this.gameEvents[((int) gameEvent) / 60] & BitDefines.BITSL[((int) gameEvent) % 60]) > 0;
        }
        
        /// <summary>
        /// True while any named unique is spawned and not yet killed, or while RANDOM_SPAWNED is
        /// set on its own.
        /// </summary>
        public bool isEncounterInProgress()
        {
            return this.isCompleted(GameEvent.PRINCE_SPAWNED)      && !this.isCompleted(GameEvent.PRINCE_KILLED)      ||
                   this.isCompleted(GameEvent.ASSASSIN_SPAWNED)    && !this.isCompleted(GameEvent.ASSASSIN_KILLED)    ||
                   this.isCompleted(GameEvent.BEARTAMER_SPAWNED)   && !this.isCompleted(GameEvent.BEARTAMER_KILLED)   ||
                   this.isCompleted(GameEvent.ICE_QUEEN_SPAWNED)   && !this.isCompleted(GameEvent.ICE_QUEEN_KILLED)   ||
                   this.isCompleted(GameEvent.ARCHMAGE_SPAWNED)    && !this.isCompleted(GameEvent.ARCHMAGE_KILLED)    ||
                   this.isCompleted(GameEvent.TRICKSTER_SPAWNED)   && !this.isCompleted(GameEvent.TRICKSTER_KILLED)   ||
                   this.isCompleted(GameEvent.SWORDMASTER_SPAWNED) && !this.isCompleted(GameEvent.SWORDMASTER_KILLED) ||
                   this.isCompleted(GameEvent.RANGER_SPAWNED)      && !this.isCompleted(GameEvent.RANGER_KILLED)      ||
                   this.isCompleted(GameEvent.PALADIN_SPAWNED)     && !this.isCompleted(GameEvent.PALADIN_KILLED)     ||
                   this.isCompleted(GameEvent.RANDOM_SPAWNED);
        }
        
        /// <summary>
        /// True while any quest has its start or spawn flag set without the matching finish or kill
        /// flag. PUZZLE_STARTED and CHIEFTAIN_SPAWNED count on their own, and the final phases
        /// count from FINAL_PHASE_1 until FINAL_PHASE_4. finishTurn uses this to pause the growth
        /// of shrooms from blood.
        /// </summary>
        public bool isQuestInProgress()
        {
            return this.isCompleted(GameEvent.ARTIFICER_SPAWNED)    && !this.isCompleted(GameEvent.ARTIFICER_KILLED)     ||
                   this.isCompleted(GameEvent.EQUALIZER_STARTED)    && !this.isCompleted(GameEvent.EQUALIZER_FINISHED)   ||
                   this.isCompleted(GameEvent.SPIDER_CAVE_STARTED)  && !this.isCompleted(GameEvent.SPIDER_CAVE_FINISHED) ||
                   this.isCompleted(GameEvent.WORSHIPPERS_STARTED)  && !this.isCompleted(GameEvent.WORSHIPPERS_FINISHED) ||
                   this.isCompleted(GameEvent.GURMUR_SPAWNED)       && !this.isCompleted(GameEvent.GURMUR_KILLED)        ||
                   this.isCompleted(GameEvent.NABON_SPAWNED)        && !this.isCompleted(GameEvent.NABON_KILLED)         ||
                   this.isCompleted(GameEvent.FINAL_PHASE_1)        && !this.isCompleted(GameEvent.FINAL_PHASE_4)        ||
                   this.isCompleted(GameEvent.BALTHAR_SPAWNED)      && !this.isCompleted(GameEvent.BALTHAR_KILLED)       ||
                   this.isCompleted(GameEvent.STEALER_SPAWNED)      && !this.isCompleted(GameEvent.STEALER_KILLED)       ||
                   this.isCompleted(GameEvent.MARKSMAN_SPAWNED)     && !this.isCompleted(GameEvent.MARKSMAN_FINISHED)    ||
                   this.isCompleted(GameEvent.SKALDIR_1_SPAWNED)    && !this.isCompleted(GameEvent.SKALDIR_1_KILLED)     ||
                   this.isCompleted(GameEvent.SKALDIR_2_SPAWNED)    && !this.isCompleted(GameEvent.SKALDIR_2_KILLED)     ||
                   this.isCompleted(GameEvent.BIERKOFF_SPAWNED)     && !this.isCompleted(GameEvent.BIERKOFF_KILLED)      ||
                   this.isCompleted(GameEvent.OUTCAST_SPAWNED)      && !this.isCompleted(GameEvent.OUTCAST_FINISHED)     ||
                   this.isCompleted(GameEvent.CALFAXX_SPAWNED)      && !this.isCompleted(GameEvent.CALFAXX_KILLED)       ||
                   this.isCompleted(GameEvent.BADAKATH_SPAWNED)     && !this.isCompleted(GameEvent.BADAKATH_KILLED)      ||
                   this.isCompleted(GameEvent.PEARGELE_SPAWNED)     && !this.isCompleted(GameEvent.PEARGELE_KILLED)      ||
                   this.isCompleted(GameEvent.PUZZLE_STARTED)                                                            ||
                   this.isCompleted(GameEvent.DREAMWEAVER_SPAWNED)  && !this.isCompleted(GameEvent.DREAMWEAVER_KILLED)   ||
                   this.isCompleted(GameEvent.CHIEFTAIN_SPAWNED)                                                         ||
                   this.isCompleted(GameEvent.CARETAKER_STARTED)    && !this.isCompleted(GameEvent.CARETAKER_FINISHED)   ||
                   this.isCompleted(GameEvent.CEMETERY_STARTED)     && !this.isCompleted(GameEvent.CEMETERY_FINISHED)    ||
                   this.isCompleted(GameEvent.SALESMAN_STARTED)     && !this.isCompleted(GameEvent.SALESMAN_FINISHED);
        }
        
        public bool isCanisWoofus()
        {
            return this.woofus;
        }
        
        /// <summary>
        /// The same condition as the Peargele line in isQuestInProgress.
        /// </summary>
        public bool isMiscastalot()
        {
            return this.isCompleted(GameEvent.PEARGELE_SPAWNED) && !this.isCompleted(GameEvent.PEARGELE_KILLED);
        }
        
        /// <summary>
        /// The player's name is returned as entered, with no localisation lookup.
        /// </summary>
        public override String getLocalizedName()
        {
            return getName();
        }
        
        public Item getShirt()
        {
            return this.shirt;
        }
        
        public Item getHood()
        {
            return this.hood;
        }
        
        public String getTitle()
        {
            return this.title;
        }
        
        /// <summary>
        /// The title serves as the lookup key into the ChallengeTitles strings.
        /// </summary>
        public String getLocalizedTitle()
        {
            return Localization.getString(StrCat.ChallengeTitles, this.title);
        }
        
        public String getPlayerID()
        {
            return this.playerid;
        }
        
        public String getCauseOfDeath()
        {
            return this.causeOfDeath;
        }
        
        /// <summary>
        /// Counts the set flags across the nine contiguous FOUND values, giving 0 to 9.
        /// </summary>
        public int getNumberOfHeroesFound()
        {
            int i = 0;
            
            for (GameEvent eventType = GameEvent.ARNOLD_FOUND; eventType <= GameEvent.SYLVIE_FOUND; eventType++)
            {
                if (this.isCompleted(eventType))
                {
                    i++;
                }
            }
            
            return i;
        }
        
        /// <summary>
        /// Collects every hero whose FOUND flag is clear and picks one by RNG.random over the list
        /// size. Once all nine are found, it returns UNDEFINED.
        /// </summary>
        public GameEvent getRandomUnfoundHero()
        {
            List<GameEvent> heroes = new List<GameEvent>();
            
            if (!this.isCompleted(GameEvent.ARNOLD_FOUND))
            {
                heroes.Add(GameEvent.ARNOLD_FOUND);
            }

            if (!this.isCompleted(GameEvent.BRUCE_FOUND))
            {
                heroes.Add(GameEvent.BRUCE_FOUND);
            }
            
            if (!this.isCompleted(GameEvent.DOLPH_FOUND))
            {
                heroes.Add(GameEvent.DOLPH_FOUND);
            }
            
            if (!this.isCompleted(GameEvent.JASON_FOUND))
            {
                heroes.Add(GameEvent.JASON_FOUND);
            }
            
            if (!this.isCompleted(GameEvent.JEANNE_FOUND))
            {
                heroes.Add(GameEvent.JEANNE_FOUND);
            }
            
            if (!this.isCompleted(GameEvent.LYMAN_FOUND))
            {
                heroes.Add(GameEvent.LYMAN_FOUND);
            }
            
            if (!this.isCompleted(GameEvent.NORRIS_FOUND))
            {
                heroes.Add(GameEvent.NORRIS_FOUND);
            }
            
            if (!this.isCompleted(GameEvent.RANDY_FOUND))
            {
                heroes.Add(GameEvent.RANDY_FOUND);
            }
            
            if (!this.isCompleted(GameEvent.SYLVIE_FOUND))
            {
                heroes.Add(GameEvent.SYLVIE_FOUND);
            }
            
            if (heroes.Count > 0)
            {
                return heroes[RNG.random(heroes.Count)];
            }
            
            return GameEvent.UNDEFINED;
        }
        
        /// <summary>
        /// Works like getRandomUnfoundHero, but over the SPAWNED flags.
        /// </summary>
        public GameEvent getRandomUnspawnedHero()
        {
            List<GameEvent> heroes = new List<GameEvent>();
            
            if (!this.isCompleted(GameEvent.ARNOLD_SPAWNED))
            {
                heroes.Add(GameEvent.ARNOLD_SPAWNED);
            }

            if (!this.isCompleted(GameEvent.BRUCE_SPAWNED))
            {
                heroes.Add(GameEvent.BRUCE_SPAWNED);
            }
            
            if (!this.isCompleted(GameEvent.DOLPH_SPAWNED))
            {
                heroes.Add(GameEvent.DOLPH_SPAWNED);
            }
            
            if (!this.isCompleted(GameEvent.JASON_SPAWNED))
            {
                heroes.Add(GameEvent.JASON_SPAWNED);
            }
            
            if (!this.isCompleted(GameEvent.JEANNE_SPAWNED))
            {
                heroes.Add(GameEvent.JEANNE_SPAWNED);
            }
            
            if (!this.isCompleted(GameEvent.LYMAN_SPAWNED))
            {
                heroes.Add(GameEvent.LYMAN_SPAWNED);
            }
            
            if (!this.isCompleted(GameEvent.NORRIS_SPAWNED))
            {
                heroes.Add(GameEvent.NORRIS_SPAWNED);
            }
            
            if (!this.isCompleted(GameEvent.RANDY_SPAWNED))
            {
                heroes.Add(GameEvent.RANDY_SPAWNED);
            }
            
            if (!this.isCompleted(GameEvent.SYLVIE_SPAWNED))
            {
                heroes.Add(GameEvent.SYLVIE_SPAWNED);
            }
            
            if (heroes.Count > 0)
            {
                return heroes[RNG.random(heroes.Count)];
            }
            
            return GameEvent.UNDEFINED;
        }
        
        /// <summary>
        /// Returns the stored set itself. Changes made directly on it skip the verifyChecksum and
        /// updateChecksum pair that the setters use.
        /// </summary>
        public Amulets getKnownAmulets()
        {
            return this.knownAmulets;
        }
        
        public Rings getKnownRings()
        {
            return this.knownRings;
        }
        
        public Wands getKnownWands()
        {
            return this.knownWands;
        }
        
        public Spells getKnownTomes()
        {
            return this.knownTomes;
        }
        
        public Scrolls getKnownScrolls()
        {
            return this.knownScrolls;
        }
        
        public Potions getKnownPotions()
        {
            return this.knownPotions;
        }
        
        public Enchants getKnownEnchants()
        {
            return this.knownEnchants;
        }
        
        public Bloodlines getBloodlines()
        {
            return this.bloodlines;
        }
        
        /// <summary>
        /// The counts are bit counts of the sets, so they include bits filled in bulk by the
        /// knowledge heritages.
        /// </summary>
        public int getNumberOfKnownAmulets()
        {
            return this.knownAmulets.getBitCount();
        }
        
        public int getNumberOfKnownRings()
        {
            return this.knownRings.getBitCount();
        }
        
        public int getNumberOfKnownWands()
        {
            return this.knownWands.getBitCount();
        }
        
        public int getNumberOfKnownTomes()
        {
            return this.knownTomes.getBitCount();
        }
        
        public int getNumberOfKnownScrolls()
        {
            return this.knownScrolls.getBitCount();
        }
        
        public int getNumberOfKnownPotions()
        {
            return this.knownPotions.getBitCount();
        }
        
        public int getNumberOfKnownEnchants()
        {
            return this.knownEnchants.getBitCount();
        }
        
        public int getNumberOfBloodlines()
        {
            return this.bloodlines.getBitCount();
        }
        
        public int getSoulFragments()
        {
            return this.fragments;
        }
        
        public int getEncounterModifier()
        {
            return this.feasts;
        }
        
        /// <summary>
        /// Equipment curses minus luck, floored at 0, plus feasts selects a chance: a constant
        /// divided by 72 and rounded. The steps are 0→3, 1→8, 2→17, 3→28, 4→42, 5→58, 6→72, 7→83,
        /// 8→92 and 9→97, and 10 or more gives 100. For example, 2 curses, 1 luck and 3 feasts give
        /// 4, and 3000/72 = 41.67 rounds to 42.
        /// </summary>
        public int getEncounterChance()
        {
            int modifier = this.getEquipment().countCurses(true) - this.getEquipment().getLuckModifier();
            
            // Luck can cancel curses but cannot push the total below 0, so it never offsets
            // feasts.
            if (modifier < 0)
            {
                modifier = 0;
            }
            
            modifier += this.feasts;
            
            switch (modifier)
            {
                case 0: return (int) Math.Round(200.0 / 72);
                case 1: return (int) Math.Round(600.0 / 72);
                case 2: return (int) Math.Round(1200.0 / 72);
                case 3: return (int) Math.Round(2000.0 / 72);
                case 4: return (int) Math.Round(3000.0 / 72);
                case 5: return (int) Math.Round(4200.0 / 72);
                case 6: return (int) Math.Round(5200.0 / 72);
                case 7: return (int) Math.Round(6000.0 / 72);
                case 8: return (int) Math.Round(6600.0 / 72);
                case 9: return (int) Math.Round(7000.0 / 72);
                default: return 100;
            }
        }
        
        public int getScore()
        {
            // Gold already spent counts like gold held, so spending does not lower the score.
            int gold    = getCombinedGoldCoins() + Statistics.get(Statistic.GOLD_SPENT);
            int amounts = this.getNumberOfKnownAmulets() + this.getNumberOfKnownRings() + this.getNumberOfKnownWands() + this.getNumberOfKnownScrolls() + this.getNumberOfKnownPotions();
            
            // Experience counts as it is, plus one point per 100 turns by integer division (1234
            // turns give 12). Each known amulet, ring, wand, scroll or potion adds 10, each spell
            // 25 and each talent 100. Each point of the four stat modifiers adds 50, and each
            // point of every resistance adds 25, in both its true and false forms. Tomes and
            // enchants do not count.
            int score  = getExperience().getValue() + Statistics.get(Statistic.TURNS_PLAYED) / 100 + gold + 
                         amounts                    * 10  + 
                         this.getNumberOfKnownSpells()     * 25  + 
                         this.getNumberOfKnownTalents()    * 100 + 
                         (
                             this.getStrengthModifier(false) + 
                             this.getAgilityModifier(false)  + 
                             this.getStaminaModifier(false)  + 
                             this.getCharismaModifier(false)
                         ) * 50 + 
                         (
                             this.getModifiedPhysicalResistance(true)  + this.getModifiedPhysicalResistance(false) + 
                             this.getModifiedFireResistance(true)      + this.getModifiedFireResistance(false) + 
                             this.getModifiedFrostResistance(true)     + this.getModifiedFrostResistance(false) + 
                             this.getModifiedShockResistance(true)     + this.getModifiedShockResistance(false) + 
                             this.getModifiedPoisonResistance(true)    + this.getModifiedPoisonResistance(false) + 
                             this.getModifiedDiseaseResistance(true)   + this.getModifiedDiseaseResistance(false)               
                         ) * 25;
            
            // Casual heroes get a flat 10000 once GAME_OVER is set.
            if (isCompleted(GameEvent.GAME_OVER) && isCasual())
            {
                score += 10000;
            }
            
            return score;
        }
        
        /// <summary>
        /// Lists every talent, known or not, as 'index: name', and known ones get the '$7' prefix.
        /// </summary>
        public List<String> getTalents()
        {
            List<String> talents = new List<String>();
            
            for (int i = 0; i < Talents.ENTRIES; i++)
            {
                long talent = BitDefines.BITSL[i];
                String str = this.isTalentKnown(talent) ? "$7" : "";
                                    
                talents.Add(str + i + ": " + Talents.getLocalizedName(talent));
            }
            
            return talents;
        }
        
        /// <summary>
        /// Spells are numbered from 30 in this list, so spell bit 0 is shown as 30.
        /// </summary>
        public List<String> getSpells()
        {
            List<String> spells = new List<String>();
            
            for (int i = 0; i < Spells.ENTRIES; i++)
            {
                long spell = BitDefines.BITSL[i];
                String str = this.isSpellKnown(spell) ? "$7" : "";
                                    
                spells.Add(str + (i + 30) + ": " + Spells.getLocalizedName(spell));
            }
            
            return spells;
        }
        
        /// <summary>
        /// The ceiling is 28 plus the ability choices from experience. toXMLTree compares the
        /// current ability score against it.
        /// </summary>
        public int getMaxAbilityScore()
        {
            return 28 + this.getExperience().getAbilityChoices();
        }
        
        /// <summary>
        /// Offers only uniques whose SPAWNED flag is clear, and falls back to RandomEncounter once
        /// all nine have spawned.
        /// </summary>
        public Encounter getRandomEncounter()
        {
            List<Encounter> encounters = new List<Encounter>();
            
            if (!isCompleted(GameEvent.PRINCE_SPAWNED))
            {
                encounters.Add(Encounter.PrinceAltren);
            }
            
            if (!isCompleted(GameEvent.ASSASSIN_SPAWNED))
            {
                encounters.Add(Encounter.MasterGifinGif);
            }
            
            if (!isCompleted(GameEvent.BEARTAMER_SPAWNED))
            {
                encounters.Add(Encounter.BeartamerGareth);
            }
            
            if (!isCompleted(GameEvent.ICE_QUEEN_SPAWNED))
            {
                encounters.Add(Encounter.IceQueenAltara);
            }
            
            if (!isCompleted(GameEvent.ARCHMAGE_SPAWNED))
            {
                encounters.Add(Encounter.ArchmageGyffendal);
            }
            
            if (!isCompleted(GameEvent.TRICKSTER_SPAWNED))
            {
                encounters.Add(Encounter.RyanTheTrickster);
            }
            
            if (!isCompleted(GameEvent.SWORDMASTER_SPAWNED))
            {
                encounters.Add(Encounter.SwordmasterLogar);
            }
            
            if (!isCompleted(GameEvent.RANGER_SPAWNED))
            {
                encounters.Add(Encounter.RangerSatyrDae);
            }
            
            if (!isCompleted(GameEvent.PALADIN_SPAWNED))
            {
                encounters.Add(Encounter.DawidThePaladin);
            }
            
            if (encounters.Count > 0)
            {
                return encounters[RNG.random(encounters.Count)];
            }
        
            return Encounter.RandomEncounter;
        }
        
        //
        // Turn off encounter
        //
        
        public void finishEncounter()
        {
            // RANDOM_SPAWNED has no kill partner, so it is cleared outright.
            if (isCompleted(GameEvent.RANDOM_SPAWNED))
            {
                this.setCompleted(GameEvent.RANDOM_SPAWNED, false);
            }
            
            // A unique that spawned and was not killed gets its SPAWNED flag cleared, which
            // returns it to the pool getRandomEncounter draws from. A killed unique keeps both
            // flags and is not offered again.
            if (isCompleted(GameEvent.PRINCE_SPAWNED) && !isCompleted(GameEvent.PRINCE_KILLED))
            {
                this.setCompleted(GameEvent.PRINCE_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.ASSASSIN_SPAWNED) && !isCompleted(GameEvent.ASSASSIN_KILLED))
            {
                this.setCompleted(GameEvent.ASSASSIN_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.BEARTAMER_SPAWNED) && !isCompleted(GameEvent.BEARTAMER_KILLED))
            {
                this.setCompleted(GameEvent.BEARTAMER_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.ICE_QUEEN_SPAWNED) && !isCompleted(GameEvent.ICE_QUEEN_KILLED))
            {
                this.setCompleted(GameEvent.ICE_QUEEN_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.ARCHMAGE_SPAWNED) && !isCompleted(GameEvent.ARCHMAGE_KILLED))
            {
                this.setCompleted(GameEvent.ARCHMAGE_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.TRICKSTER_SPAWNED) && !isCompleted(GameEvent.TRICKSTER_KILLED))
            {
                this.setCompleted(GameEvent.TRICKSTER_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.SWORDMASTER_SPAWNED) && !isCompleted(GameEvent.SWORDMASTER_KILLED))
            {
                this.setCompleted(GameEvent.SWORDMASTER_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.RANGER_SPAWNED) && !isCompleted(GameEvent.RANGER_KILLED))
            {
                this.setCompleted(GameEvent.RANGER_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.PALADIN_SPAWNED) && !isCompleted(GameEvent.PALADIN_KILLED))
            {
                this.setCompleted(GameEvent.PALADIN_SPAWNED, false);
            }
            
            // Ending any encounter resets feasts to 0, so getEncounterChance falls back to the
            // curse and luck part alone.
            this.setEncounterModifier(0);
        }
        
        //
        // Turn off or finish an active quest
        //
        
        public void finishQuest(bool failed)
        {
            // For each active quest, failure clears the start flag and success keeps it. For the
            // artificer and most quests below, the finish flag is then set either way, so a failed
            // quest ends with its start cleared and its finish set. Artificer success also unlocks
            // twelve schematics and CRAFTALICIOUS.
            if (isCompleted(GameEvent.ARTIFICER_SPAWNED) && !isCompleted(GameEvent.ARTIFICER_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.ARTIFICER_SPAWNED, false);
                }
                else
                {
                    Achievements.setCompleted(Schematic.FINE_DAGGER, true, false);
                    Achievements.setCompleted(Schematic.FINE_AXE, true, false);
                    Achievements.setCompleted(Schematic.FINE_STAFF, true, false);
                    Achievements.setCompleted(Schematic.WIZARD_STAFF, true, false);
                    Achievements.setCompleted(Schematic.FINE_DIGGER, true, false);
                    Achievements.setCompleted(Schematic.FINE_SPEAR, true, false);
                    Achievements.setCompleted(Schematic.FINE_BOW, true, false);
                    Achievements.setCompleted(Schematic.FINE_BUCKLER, true, false);
                    Achievements.setCompleted(Schematic.FINE_PADDED_CAP, true, false);
                    Achievements.setCompleted(Schematic.FINE_PADDED_ARMOUR, true, false);
                    Achievements.setCompleted(Schematic.FINE_ARROWS, true, false);
                    Achievements.setCompleted(Schematic.FINE_BOLTS, true, false);
                    
                    Achievements.setCompleted(Heritage.CRAFTALICIOUS, true, true);
                }
                
                this.setCompleted(GameEvent.ARTIFICER_KILLED, true);
            }
            
            if (isCompleted(GameEvent.EQUALIZER_STARTED) && !isCompleted(GameEvent.EQUALIZER_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.EQUALIZER_STARTED, false);
                }
            
                setCompleted(GameEvent.EQUALIZER_FINISHED, true);
            }
            
            if (isCompleted(GameEvent.SPIDER_CAVE_STARTED) && !isCompleted(GameEvent.SPIDER_CAVE_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.SPIDER_CAVE_STARTED, false);
                }
                
                setCompleted(GameEvent.SPIDER_CAVE_FINISHED, true);
            }
            
            if (isCompleted(GameEvent.WORSHIPPERS_STARTED) && !isCompleted(GameEvent.WORSHIPPERS_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.WORSHIPPERS_STARTED, false);
                }
                
                setCompleted(GameEvent.WORSHIPPERS_FINISHED, true);
            }
            
            if (isCompleted(GameEvent.GURMUR_SPAWNED) && !isCompleted(GameEvent.GURMUR_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.GURMUR_SPAWNED, false);
                }
                
                setCompleted(GameEvent.GURMUR_KILLED, true);
            }
            
            if (isCompleted(GameEvent.NABON_SPAWNED) && !isCompleted(GameEvent.NABON_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.NABON_SPAWNED, false);
                }
                
                setCompleted(GameEvent.NABON_KILLED, true);
            }
            
            if (isCompleted(GameEvent.BALTHAR_SPAWNED) && !isCompleted(GameEvent.BALTHAR_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.BALTHAR_SPAWNED, false);
                }
                
                setCompleted(GameEvent.BALTHAR_KILLED, true);
            }
            
            if (isCompleted(GameEvent.STEALER_SPAWNED) && !isCompleted(GameEvent.STEALER_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.STEALER_SPAWNED, false);
                }
                
                setCompleted(GameEvent.STEALER_KILLED, true);
            }
            
            // The marksman quest differs from those above. Failure clears the spawn flag and
            // returns at once, which leaves every quest checked after it untouched. Success sets
            // the finish flag and adds 20 to both gold stored and gold spent, with a coin sound.
            if (isCompleted(GameEvent.MARKSMAN_SPAWNED) && !isCompleted(GameEvent.MARKSMAN_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.MARKSMAN_SPAWNED, false);
                    return;
                }
                else
                {
                    setCompleted(GameEvent.MARKSMAN_FINISHED, true);
                    Statistics.inc(Statistic.GOLD_STORED, 20);
                    // GOLD_SPENT is one of the gold terms in getScore, so the reward counts toward
                    // the score.
                    Statistics.inc(Statistic.GOLD_SPENT,  20);
                    SoundDefines.playSound(Sound.LootCoins);
                }
            }
            
            if (isCompleted(GameEvent.SKALDIR_1_SPAWNED) && !isCompleted(GameEvent.SKALDIR_1_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.SKALDIR_1_SPAWNED, false);
                }
                
                setCompleted(GameEvent.SKALDIR_1_KILLED, true);
            }
            
            if (isCompleted(GameEvent.SKALDIR_2_SPAWNED) && !isCompleted(GameEvent.SKALDIR_2_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.SKALDIR_2_SPAWNED, false);
                }
                
                setCompleted(GameEvent.SKALDIR_2_KILLED, true);
            }
            
            if (isCompleted(GameEvent.BIERKOFF_SPAWNED) && !isCompleted(GameEvent.BIERKOFF_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.BIERKOFF_SPAWNED, false);
                }
                
                setCompleted(GameEvent.BIERKOFF_KILLED, true);
            }
            
            if (isCompleted(GameEvent.OUTCAST_SPAWNED) && !isCompleted(GameEvent.OUTCAST_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.OUTCAST_SPAWNED, false);
                }

                setCompleted(GameEvent.OUTCAST_FINISHED, true);
            }
            
            if (isCompleted(GameEvent.CALFAXX_SPAWNED) && !isCompleted(GameEvent.CALFAXX_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.CALFAXX_SPAWNED, false);
                }
                
                setCompleted(GameEvent.CALFAXX_KILLED, true);
            }
            
            if (isCompleted(GameEvent.BADAKATH_SPAWNED) && !isCompleted(GameEvent.BADAKATH_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.BADAKATH_SPAWNED, false);
                }
                
                setCompleted(GameEvent.BADAKATH_KILLED, true);
            }
            
            // A failed Peargele quest also clears SHAYDANA_KILLED.
            if (isCompleted(GameEvent.PEARGELE_SPAWNED) && !isCompleted(GameEvent.PEARGELE_KILLED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.SHAYDANA_KILLED,   false);
                    setCompleted(GameEvent.PEARGELE_SPAWNED, false);
                }
                
                setCompleted(GameEvent.PEARGELE_KILLED, true);
            }
            
            // The puzzle and chieftain flags are cleared whatever the outcome, because they have
            // no finish flag.
            if (isCompleted(GameEvent.PUZZLE_STARTED))
            {
                this.setCompleted(GameEvent.PUZZLE_STARTED, false);
            }
            
            // Failure clears the spawn flag, and DREAMWEAVER_KILLED is set for both outcomes.
            if (isCompleted(GameEvent.DREAMWEAVER_SPAWNED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.DREAMWEAVER_SPAWNED, false);
                }
                
                setCompleted(GameEvent.DREAMWEAVER_KILLED, true);
            }
            
            if (isCompleted(GameEvent.CHIEFTAIN_SPAWNED))
            {
                this.setCompleted(GameEvent.CHIEFTAIN_SPAWNED, false);
            }

            // A failed caretaker quest also clears HIDDEN_TRAP_FOUND and returns early, as the
            // marksman and cemetery failures do. Success sets CARETAKER_FINISHED.
            if (isCompleted(GameEvent.CARETAKER_STARTED) && !isCompleted(GameEvent.CARETAKER_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.HIDDEN_TRAP_FOUND, false);
                    setCompleted(GameEvent.CARETAKER_STARTED, false);
                    return;
                }
                else
                {
                    setCompleted(GameEvent.CARETAKER_FINISHED, true);
                }
            }
            
            if (isCompleted(GameEvent.CEMETERY_STARTED) && !isCompleted(GameEvent.CEMETERY_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.CEMETERY_STARTED, false);
                    return;
                }
                else
                {
                    setCompleted(GameEvent.CEMETERY_FINISHED, true);
                }
            }
            
            // The salesman quest sets its finish flag only on success. A failure only clears the
            // start flag.
            if (isCompleted(GameEvent.SALESMAN_STARTED) && !isCompleted(GameEvent.SALESMAN_FINISHED))
            {
                if (failed)
                {
                    setCompleted(GameEvent.SALESMAN_STARTED, false);
                }
                else
                {
                    setCompleted(GameEvent.SALESMAN_FINISHED, true);
                }
            }
        }
        
        //
        // Cancel an active quest
        //
        
        public void cancelQuest()
        {
            // Rolls every active quest back to not started by clearing its start or spawn flag. It
            // sets no finish flag and grants no reward, and unlike finishQuest no branch returns
            // early, so several active quests are cancelled together.
            if (isCompleted(GameEvent.ARTIFICER_SPAWNED) && !isCompleted(GameEvent.ARTIFICER_KILLED))
            {
                setCompleted(GameEvent.ARTIFICER_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.EQUALIZER_STARTED) && !isCompleted(GameEvent.EQUALIZER_FINISHED))
            {
                setCompleted(GameEvent.EQUALIZER_STARTED, false);
            }
            
            if (isCompleted(GameEvent.SPIDER_CAVE_STARTED) && !isCompleted(GameEvent.SPIDER_CAVE_FINISHED))
            {
                setCompleted(GameEvent.SPIDER_CAVE_STARTED, false);
            }
            
            if (isCompleted(GameEvent.WORSHIPPERS_STARTED) && !isCompleted(GameEvent.WORSHIPPERS_FINISHED))
            {
                setCompleted(GameEvent.WORSHIPPERS_STARTED, false);
            }
            
            if (isCompleted(GameEvent.GURMUR_SPAWNED) && !isCompleted(GameEvent.GURMUR_KILLED))
            {
                setCompleted(GameEvent.GURMUR_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.NABON_SPAWNED) && !isCompleted(GameEvent.NABON_KILLED))
            {
                setCompleted(GameEvent.NABON_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.BALTHAR_SPAWNED) && !isCompleted(GameEvent.BALTHAR_KILLED))
            {
                setCompleted(GameEvent.BALTHAR_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.STEALER_SPAWNED) && !isCompleted(GameEvent.STEALER_KILLED))
            {
                setCompleted(GameEvent.STEALER_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.MARKSMAN_SPAWNED) && !isCompleted(GameEvent.MARKSMAN_FINISHED))
            {
                setCompleted(GameEvent.MARKSMAN_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.SKALDIR_1_SPAWNED) && !isCompleted(GameEvent.SKALDIR_1_KILLED))
            {
                setCompleted(GameEvent.SKALDIR_1_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.SKALDIR_2_SPAWNED) && !isCompleted(GameEvent.SKALDIR_2_KILLED))
            {
                setCompleted(GameEvent.SKALDIR_2_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.BIERKOFF_SPAWNED) && !isCompleted(GameEvent.BIERKOFF_KILLED))
            {
                setCompleted(GameEvent.BIERKOFF_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.OUTCAST_SPAWNED) && !isCompleted(GameEvent.OUTCAST_FINISHED))
            {
                setCompleted(GameEvent.OUTCAST_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.CALFAXX_SPAWNED) && !isCompleted(GameEvent.CALFAXX_KILLED))
            {
                setCompleted(GameEvent.CALFAXX_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.BADAKATH_SPAWNED) && !isCompleted(GameEvent.BADAKATH_KILLED))
            {
                setCompleted(GameEvent.BADAKATH_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.PEARGELE_SPAWNED) && !isCompleted(GameEvent.PEARGELE_KILLED))
            {
                // Cancelling the Peargele quest also clears SHAYDANA_KILLED, as the failure path
                // in finishQuest does.
                setCompleted(GameEvent.SHAYDANA_KILLED,   false);
                setCompleted(GameEvent.PEARGELE_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.PUZZLE_STARTED))
            {
                setCompleted(GameEvent.PUZZLE_STARTED, false);
            }
            
            if (isCompleted(GameEvent.DREAMWEAVER_SPAWNED) && !isCompleted(GameEvent.DREAMWEAVER_KILLED))
            {
                setCompleted(GameEvent.DREAMWEAVER_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.CHIEFTAIN_SPAWNED))
            {
                setCompleted(GameEvent.CHIEFTAIN_SPAWNED, false);
            }
            
            if (isCompleted(GameEvent.CARETAKER_STARTED) && !isCompleted(GameEvent.CARETAKER_FINISHED))
            {
                // Cancelling the caretaker quest clears HIDDEN_TRAP_FOUND, as its failure path
                // does.
                setCompleted(GameEvent.HIDDEN_TRAP_FOUND, false);
                setCompleted(GameEvent.CARETAKER_STARTED, false);
            }
            
            if (isCompleted(GameEvent.CEMETERY_STARTED) && !isCompleted(GameEvent.CEMETERY_FINISHED))
            {
                setCompleted(GameEvent.CEMETERY_STARTED, false);
            }
            
            if (isCompleted(GameEvent.SALESMAN_STARTED) && !isCompleted(GameEvent.SALESMAN_FINISHED))
            {
                setCompleted(GameEvent.SALESMAN_STARTED, false);
            }
        }
        
        /// <summary>
        /// Picks a title from the CRUEL, FAIR and GENTLE flags once VERDICT is set, testing the
        /// fullest combination first: all three give Wise, two give Just, Decent or Kind, and one
        /// gives Cruel, Fair or Gentle. Each call also completes the matching challenge. Without
        /// VERDICT, or with none of the three flags, the title is Haxxor.
        /// </summary>
        public String getVerdictTitle()
        {
            if (isCompleted(GameEvent.VERDICT))
            {
                bool cruel  = isCompleted(GameEvent.CRUEL);
                bool fair   = isCompleted(GameEvent.FAIR);
                bool gentle = isCompleted(GameEvent.GENTLE);
                
                if (cruel && fair && gentle)
                {
                    Achievements.setCompleted(Challenge.PATH_OF_WISDOM, true, true);
                    return Localization.getString(StrCat.CreatureNames, "Wise");
                }
                
                if (cruel && fair)
                {
                    Achievements.setCompleted(Challenge.PATH_OF_JUSTICE, true, true);
                    return Localization.getString(StrCat.CreatureNames, "Just");
                }
                
                if (cruel && gentle)
                {
                    Achievements.setCompleted(Challenge.PATH_OF_DECENCY, true, true);
                    return Localization.getString(StrCat.CreatureNames, "Decent");
                }
                
                if (fair && gentle)
                {
                    Achievements.setCompleted(Challenge.PATH_OF_KINDNESS, true, true);
                    return Localization.getString(StrCat.CreatureNames, "Kind");
                }
                
                if (cruel)
                {
                    Achievements.setCompleted(Challenge.PATH_OF_CRUELTY, true, true);
                    return Localization.getString(StrCat.CreatureNames, "Cruel");
                }
                
                if (fair)
                {
                    Achievements.setCompleted(Challenge.PATH_OF_FAIRNESS, true, true);
                    return Localization.getString(StrCat.CreatureNames, "Fair");
                }
                
                if (gentle)
                {
                    Achievements.setCompleted(Challenge.PATH_OF_COMPASSION, true, true);
                    return Localization.getString(StrCat.CreatureNames, "Gentle");
                }
            }
            
            return Localization.getString(StrCat.CreatureNames, "Haxxor");
        }
        
        public void setTitle(String title)
        {
            this.title = title;
        }
     
        /// <summary>
        /// After the base gain, reaching level 7 completes POTION_OF_ANTIDOTE and level 14
        /// completes POTION_OF_HEALING. The constructor hands out those potions to heroes who bring
        /// these heritages.
        /// </summary>
        public override void gainExperience(int value)
        {
            base.gainExperience(value);
            
            if (!Achievements.isCompleted(Heritage.POTION_OF_ANTIDOTE) && this.getLevel() >= 7)
            {
                Achievements.setCompleted(Heritage.POTION_OF_ANTIDOTE, true, true);
            }
            
            if (!Achievements.isCompleted(Heritage.POTION_OF_HEALING) && this.getLevel() >= 14)
            {
                Achievements.setCompleted(Heritage.POTION_OF_HEALING, true, true);
            }
        }
        
        /// <summary>
        /// Both null and the literal text 'null' clear the cause of death, and any other text is
        /// kept.
        /// </summary>
        public void setCauseOfDeath(String causeOfDeath)
        {
            if (causeOfDeath != null && causeOfDeath.CompareTo("null") != 0)
            {
                this.causeOfDeath = causeOfDeath;
            }
            else
            {
                this.causeOfDeath = null;
            }
        }
        
        /// <summary>
        /// Changes one bit between verifyChecksum and updateChecksum so the checksum follows the
        /// new set. Only setting a bit can award AMULET_KNOWLEDGE, once the low thirty bits are all
        /// present, and clearing a bit never takes the heritage back.
        /// </summary>
        public void setAmuletKnown(long amulet, bool state)
        {
            this.verifyChecksum();
            this.knownAmulets.setBit(amulet, state);
            this.updateChecksum();
            
            if (state && ((this.knownAmulets.getValue() & 1073741823) == 1073741823))
            {
                Achievements.setCompleted(Heritage.AMULET_KNOWLEDGE, true, true);
            }
        }
        
        /// <summary>
        /// Follows the same pattern as setAmuletKnown, for rings and RING_KNOWLEDGE.
        /// </summary>
        public void setRingKnown(long ring, bool state)
        {
            this.verifyChecksum();
            this.knownRings.setBit(ring, state);
            this.updateChecksum();

            if (state && ((this.knownRings.getValue() & 1073741823) == 1073741823))
            {
                Achievements.setCompleted(Heritage.RING_KNOWLEDGE, true, true);
            }
        }
        
        /// <summary>
        /// Follows the same pattern for wands and WAND_KNOWLEDGE.
        /// </summary>
        public void setWandKnown(long wand, bool state)
        {
            this.verifyChecksum();
            this.knownWands.setBit(wand, state);
            this.updateChecksum();

            if (state && ((this.knownWands.getValue() & 1073741823) == 1073741823))
            {
                Achievements.setCompleted(Heritage.WAND_KNOWLEDGE, true, true);
            }
        }
        
        /// <summary>
        /// No heritage is tied to tomes, so the change is wrapped only in the checksum pair.
        /// </summary>
        public void setTomeKnown(long tome, bool state)
        {
            this.verifyChecksum();
            this.knownTomes.setBit(tome, state);
            this.updateChecksum();
        }
        
        /// <summary>
        /// Follows the same pattern for scrolls and SCROLL_KNOWLEDGE.
        /// </summary>
        public void setScrollKnown(long scroll, bool state)
        {
            this.verifyChecksum();
            this.knownScrolls.setBit(scroll, state);
            this.updateChecksum();

            if (state && ((this.knownScrolls.getValue() & 1073741823) == 1073741823))
            {
                Achievements.setCompleted(Heritage.SCROLL_KNOWLEDGE, true, true);
            }
        }
        
        /// <summary>
        /// Follows the same pattern for potions and POTION_KNOWLEDGE.
        /// </summary>
        public void setPotionKnown(long potion, bool state)
        {
            this.verifyChecksum();
            this.knownPotions.setBit(potion, state);
            this.updateChecksum();

            if (state && ((this.knownPotions.getValue() & 1073741823) == 1073741823))
            {
                Achievements.setCompleted(Heritage.POTION_KNOWLEDGE, true, true);
            }
        }
        
        /// <summary>
        /// Follows the same pattern for enchants and ENCHANT_KNOWLEDGE.
        /// </summary>
        public void setEnchantKnown(long enchant, bool state)
        {
            this.verifyChecksum();
            this.knownEnchants.setBit(enchant, state);
            this.updateChecksum();

            if (state && ((this.knownEnchants.getValue() & 1073741823) == 1073741823))
            {
                Achievements.setCompleted(Heritage.ENCHANT_KNOWLEDGE, true, true);
            }
        }
        
        /// <summary>
        /// Awards DEMONIC_PRESENCE once the sixteen lowest bloodline bits are all set, and only on
        /// a call that sets a bit.
        /// </summary>
        public void setBloodline(long bloodline, bool state)
        {
            this.verifyChecksum();
            this.bloodlines.setBit(bloodline, state);
            this.updateChecksum();

            if (state && ((this.bloodlines.getValue() & 65535) == 65535))
            {
                Achievements.setCompleted(Challenge.DEMONIC_PRESENCE, true, true);
            }
        }
        
        /// <summary>
        /// Clears every bloodline perk in one step and leaves the player pureblooded. No event is
        /// raised.
        /// </summary>
        public void removeAllBloodlines()
        {
            this.verifyChecksum();
            this.bloodlines.setValue(0);
            this.updateChecksum();
        }
        
        public override void setSpellKnown(long spell, bool state)
        {
            // Records whether the spell was known before the base call, so the learned and
            // forgotten events fire only when the state actually changes.
            bool known = this.isSpellKnown(spell);
            base.setSpellKnown(spell, state);
            
            if (state)
            {
                long spells = this.getKnownSpells().getValue();
                
                // The mastery checks use six bands of ten bits: 0-9, 10-19, 20-29, 30-39, 40-49
                // and 50-59. A heritage is awarded only when the spell just set lies in its band
                // and the band is then full, so learning a spell from another band does not award
                // it again.
                if ((spell & 1023) > 0 && (spells & 1023) == 1023)
                {
                    Achievements.setCompleted(Heritage.CELESTIAL_MASTERY, true, true);
                }
                
                if ((spell & 1047552) > 0 && (spells & 1047552) == 1047552)
                {
                    Achievements.setCompleted(Heritage.DRACONIC_MASTERY, true, true);
                }
                
                if ((spell & 1072693248) > 0 && (spells & 1072693248) == 1072693248)
                {
                    Achievements.setCompleted(Heritage.INFERNAL_MASTERY, true, true);
                }
                
                if ((spell & 1098437885952) > 0 && (spells & 1098437885952) == 1098437885952)
                {
                    Achievements.setCompleted(Heritage.ARCANE_MASTERY, true, true);
                }
                
                if ((spell & 1124800395214848) > 0 && (spells & 1124800395214848) == 1124800395214848)
                {
                    Achievements.setCompleted(Heritage.BESTIAL_MASTERY, true, true);
                }
                
                if ((spell & 1151795604700004352) > 0 && (spells & 1151795604700004352) == 1151795604700004352)
                {
                    Achievements.setCompleted(Heritage.ABYSSAL_MASTERY, true, true);
                }
                
                // IDLE_BOOKWORM needs the three lowest bands, bits 0 to 29, whichever spell was
                // just learned.
                if ((spells & 1073741823) == 1073741823)
                {
                    Achievements.setCompleted(Challenge.IDLE_BOOKWORM, true, true);
                }
            }
            
            if (!known && state)
            {
                this.processCreatureEvent(new CreatureEvent(CreatureEvent.SPELL_LEARNED, this, spell));
            }
            else if (known && !state)
            {
                this.processCreatureEvent(new CreatureEvent(CreatureEvent.SPELL_FORGOTTEN, this, spell));
            }
        }
        
        /// <summary>
        /// Learning QUEST_BOSS completes COMMON_LITERACY. Every other call, forgetting included,
        /// runs the checks in the else branch against the talents known after the change.
        /// </summary>
        public override void setTalentKnown(long talent, bool state)
        {
            bool known = this.isTalentKnown(talent);
            base.setTalentKnown(talent, state);
            
            if (state && talent == QUEST_BOSS)
            {
                Achievements.setCompleted(Heritage.COMMON_LITERACY, true, true);
            }
            else
            {
                // Knowing six or more talents without UNDEAD completes BLISSFUL_IGNORANCE.
                if (this.getKnownTalents().getBitCount() >= 6 && !this.isTalentKnown(UNDEAD))
                {
                    Achievements.setCompleted(Heritage.BLISSFUL_IGNORANCE, true, true);
                }
                
                long talents = this.getKnownTalents().getValue();
                
                // Each fixed mask must be fully present to complete its starting-kit heritage.
                // These are the rewards the constructor looks for in itemRewards.
                if ((talents & 1728) == 1728)
                {
                    Achievements.setCompleted(Heritage.SWORD_AND_BUCKLER, true, true);
                }
                
                if ((talents & 262151) == 262151)
                {
                    Achievements.setCompleted(Heritage.BOW_AND_ARROWS, true, true);
                }
                
                if ((talents & 61440) == 61440)
                {
                    Achievements.setCompleted(Heritage.WIZARD_STAFF, true, true);
                }
                
                if ((talents & 526384) == 526384)
                {
                    Achievements.setCompleted(Heritage.THROWING_KNIVES, true, true);
                }
                
                if ((talents & Achievements.DRUID_MASK) == Achievements.DRUID_MASK)
                {
                    Achievements.setCompleted(Heritage.SPIRITUAL_GUIDANCE, true, true);
                }
            }
            
            if (!known && state)
            {
                this.processCreatureEvent(new CreatureEvent(CreatureEvent.TALENT_LEARNED, this, talent));
                
                // Newly learning any talent in DRUID_MASK resets the SPIRIT_GUIDES statistic to 0.
                if ((talent & Achievements.DRUID_MASK) > 0)
                {
                    Statistics.set(Statistic.SPIRIT_GUIDES, 0);
                }
            }
            else if (known && !state)
            {
                this.processCreatureEvent(new CreatureEvent(CreatureEvent.TALENT_FORGOTTEN, this, talent));
            }
        }
        
        /// <summary>
        /// Keeps QUEST_BOSS if it was known and clears every other talent inside the checksum pair.
        /// Only one TALENT_FORGOTTEN event is sent, with 0 as its talent, and the achievement
        /// checks in setTalentKnown are not run.
        /// </summary>
        public void forgetAllTalents()
        {
            this.verifyChecksum();
            this.getKnownTalents().setValue(this.isTalentKnown(QUEST_BOSS) ? QUEST_BOSS : 0);
            this.updateChecksum();
            this.processCreatureEvent(new CreatureEvent(CreatureEvent.TALENT_FORGOTTEN, this, 0));
        }
        
        public void setCompleted(GameEvent gameEvent, bool state)
        {
            Debugger.debug("Singletons.player.setCompleted(" + gameEvent + ", " + state + ");");
        
            // Does nothing when the flag already has the requested state, so TOWN_ENTERED,
            // TOWN_EXITED and the hero status line are raised only on a change.
            if (isCompleted(gameEvent) != state)
            {
                // Uses the same word and bit split as isCompleted. For GAME_OVER, value 11, word 0
                // gets bit 11.
                long bit = BitDefines.BITSL[((int) gameEvent) % 60];
                
                if (state)
                {
                    this.verifyChecksum();
                    this.gameEvents[((int) gameEvent) / 60] |= bit;
                    this.updateChecksum();
                    
                    // Both masks hold only events below 60, so checking word 0 is enough. The
                    // tests run whenever any flag is newly set, not only for hero or kill events.
                    if ((this.gameEvents[0] & HERO_MASK) == HERO_MASK)
                    {
                        Achievements.setCompleted(Heritage.HEROES_OF_HALLWOOD, true, true);
                    }
                    
                    if ((this.gameEvents[0] & UNIQUE_KILL_MASK) == UNIQUE_KILL_MASK)
                    {
                        Achievements.setCompleted(Challenge.METICULOUS_ONE, true, true);
                    }
                    
                    if (gameEvent == GameEvent.IS_IN_TOWN)
                    {
                        this.processCreatureEvent(new CreatureEvent(CreatureEvent.TOWN_ENTERED, this, 0));
                    }
                    
                    // printHeroStatus reads both kill flags, so the second of these two kills
                    // prints the Hero line instead of the Champion line.
                    if (gameEvent == GameEvent.GURMUR_KILLED || gameEvent == GameEvent.BADAKATH_KILLED)
                    {
                        this.printHeroStatus();
                    }
                }
                else
                {
                    this.verifyChecksum();
                    this.gameEvents[((int) gameEvent) / 60] &= ~bit;
                    this.updateChecksum();
                    
                    if (gameEvent == GameEvent.IS_IN_TOWN)
                    {
                        this.processCreatureEvent(new CreatureEvent(CreatureEvent.TOWN_EXITED, this, 0));
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds the amount, which may be negative, inside the checksum pair. Only a gain shows
        /// floating purple text at the player's position.
        /// </summary>
        public void addSoulFragments(int fragments)
        {
            this.verifyChecksum();
            this.fragments += fragments;
            this.updateChecksum();
            
            if (fragments > 0)
            {
                Singletons.gameScreen.showCombatText(fragments + "", ColorDefines.PURPLE, this.getX(), this.getY());
            }
        }
        
        public void setEncounterModifier(int modifier)
        {
            this.verifyChecksum();
            
            // Clamps the value to the range 0 to 5: 7 is stored as 5 and -2 as 0.
            if (modifier >= 0 && modifier <= 5)
            {
                this.feasts = modifier;
            }
            else if (modifier > 5)
            {
                this.feasts = 5;
            }
            else
            {
                this.feasts = 0;
            }
            
            this.updateChecksum();
        }
        
        /// <summary>
        /// Finds the highest and lowest of strength, agility, stamina and charisma. A spread of 3
        /// or less passes, and at level 20 a spread of 4 also passes. A female character also
        /// passes with a spread of 4 when strength is the lowest, charisma the highest, and agility
        /// and stamina are both above strength. For example 10/12/13/14 (str/agi/sta/cha) has a
        /// spread of 4: it fails for a male below level 20 and passes for a female.
        /// </summary>
        public bool followsTheRuleOfThree()
        {
            int min = this.getStrength();
            
            if (this.getAgility() < min)
            {
                min = this.getAgility();
            }
            
            if (this.getStamina() < min)
            {
                min = this.getStamina();
            }
            
            if (this.getCharisma() < min)
            {
                min = this.getCharisma();
            }
            
            int max = this.getStrength();
            
            if (this.getAgility() > max)
            {
                max = this.getAgility();
            }
            
            if (this.getStamina() > max)
            {
                max = this.getStamina();
            }
            
            if (this.getCharisma() > max)
            {
                max = this.getCharisma();
            }
            
            int diff = max - min;
            
            // && binds tighter than ||, so this reads as (level 20 and spread of 4 or less) or
            // spread of 3 or less.
            if (this.getLevel() == 20 && diff <= 4 || diff <= 3)
            {
                return true;
            }
            
            if (this.isFemale() && diff <= 4 && min == this.getStrength() && max== this.getCharisma() && this.getAgility() > this.getStrength() && this.getStamina() > this.getStrength())
            {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Counts the 22 immunity checks, and holding all 22 completes SAFETY_CONSCIOUS as a side
        /// effect of building the text. With at least one immunity, a header showing the count out
        /// of 22 is followed by one line per immunity held. With none, a single fixed line is
        /// returned.
        /// </summary>
        private String getImmunitiesString()
        {
            int immunities = 0;
            
            if (this.isImmuneToFire())
            {
                immunities++;
            }
            
            if (this.isImmuneToFrost())
            {
                immunities++;
            }
            
            if (this.isImmuneToShock())
            {
                immunities++;
            }
            
            if (this.isImmuneToPoison())
            {
                immunities++;
            }
            
            if (this.isImmuneToDisease())
            {
                immunities++;
            }
            
            if (this.isImmuneToCurse())
            {
                immunities++;
            }
            
            if (this.isImmuneToBlind())
            {
                immunities++;
            }
            
            if (this.isImmuneToDeafen())
            {
                immunities++;
            }
            
            if (this.isImmuneToSilence())
            {
                immunities++;
            }
            
            if (this.isImmuneToCharm())
            {
                immunities++;
            }
            
            if (this.isImmuneToConfusion())
            {
                immunities++;
            }
            
            if (this.isImmuneToParalysis())
            {
                immunities++;
            }
            
            if (this.isImmuneToSleep())
            {
                immunities++;
            }
            
            if (this.isImmuneToFear())
            {
                immunities++;
            }
            
            if (this.isImmuneToSlow())
            {
                immunities++;
            }
            
            if (this.isImmuneToKnockBack())
            {
                immunities++;
            }
            
            if (this.isImmuneToPolymorph())
            {
                immunities++;
            }
            
            if (this.isImmuneToHealthDrain())
            {
                immunities++;
            }
            
            if (this.isImmuneToEnergyDrain())
            {
                immunities++;
            }
            
            if (this.isImmuneToInstantDeath())
            {
                immunities++;
            }
            
            if (this.isImmuneToDisarm())
            {
                immunities++;
            }
            
            if (this.isImmuneToStun())
            {
                immunities++;
            }
            
            if (immunities >= 22)
            {
                Achievements.setCompleted(Challenge.SAFETY_CONSCIOUS, true, true);
            }
            
            if (immunities > 0)
            {
                return "\n" + Localization.getString(StrCat.LootTips, "Immunities (%d/%d):", immunities, 22) +
                       this.getImmunityString(this.isImmuneToFire(),         "Immune to Fire") +
                       this.getImmunityString(this.isImmuneToFrost(),        "Immune to Frost") +
                       this.getImmunityString(this.isImmuneToShock(),        "Immune to Shock") +
                       this.getImmunityString(this.isImmuneToPoison(),       "Immune to Poison") +
                       this.getImmunityString(this.isImmuneToDisease(),      "Immune to Disease") +
                       this.getImmunityString(this.isImmuneToCurse(),        "Immune to Curses") +
                       this.getImmunityString(this.isImmuneToBlind(),        "Immune to Blind") +
                       this.getImmunityString(this.isImmuneToDeafen(),       "Immune to Deafen") +
                       this.getImmunityString(this.isImmuneToSilence(),      "Immune to Silence") +
                       this.getImmunityString(this.isImmuneToCharm(),        "Immune to Charm") +
                       this.getImmunityString(this.isImmuneToConfusion(),    "Immune to Confuse") +
                       this.getImmunityString(this.isImmuneToParalysis(),    "Immune to Paralysis") +
                       this.getImmunityString(this.isImmuneToSleep(),        "Immune to Sleep") +
                       this.getImmunityString(this.isImmuneToFear(),         "Immune to Fear") +
                       this.getImmunityString(this.isImmuneToSlow(),         "Immune to Slow") +
                       this.getImmunityString(this.isImmuneToKnockBack(),    "Immune to Knockback") +
                       this.getImmunityString(this.isImmuneToPolymorph(),    "Immune to Polymorph") +
                       this.getImmunityString(this.isImmuneToHealthDrain(),  "Immune to Life Drain") +
                       this.getImmunityString(this.isImmuneToEnergyDrain(),  "Immune to Energy Drain") +
                       this.getImmunityString(this.isImmuneToInstantDeath(), "Immune to Instant Death") +
                       this.getImmunityString(this.isImmuneToDisarm(),       "Immune to Disarm") +
                       this.getImmunityString(this.isImmuneToStun(),         "Immune to Stun");
            
            }
            
            return "\n" + Localization.getString(StrCat.LootTips, "You are not immune to anything");
        }
        
        /// <summary>
        /// Returns a bulleted localised line for an immunity that is held and an empty string
        /// otherwise, so joining all 22 results lists only the held immunities.
        /// </summary>
        private String getImmunityString(bool immune, String immunity)
        {
            if (immune)
            {
                return "\n- " + Localization.getString(StrCat.LootTips, immunity);
            }

            return "";
        }
        
        /// <summary>
        /// Builds the character sheet text from the strength and agility modifiers, the equipped
        /// weapons and two talents, followed by the block, dodge, parry, deflect and evasion lines
        /// and the immunity list.
        /// </summary>
        public String getStatsString()
        {
            int strMod = this.getStrengthModifier(false);
            int agiMod = this.getAgilityModifier(false);
            
            // Melee, main hand
            int merle = strMod;
            int meped = strMod;
            
            if (this.getMainHandItem() != null)
            {
                Weapon mainHand = (Weapon) this.getMainHandItem();
                
                // Agility replaces strength for both main-hand values when it is higher and the
                // weapon is small, or medium with the off hand empty.
                if (agiMod > strMod)
                {
                    if (mainHand.isSmall() || mainHand.isMedium() && this.getOffhandItem() == null)
                    {
                        merle = agiMod;
                        meped = agiMod;
                    }
                }
                
                merle += this.getMeleeHitModifier();
                
                // A medium weapon with a free off hand, or any large weapon, multiplies positive
                // damage by 1.5 rounded up and raises negative damage to 0. So 3 becomes 5 and -2
                // becomes 0.
                if (mainHand.isMedium() && this.getOffhandItem() == null || mainHand.isLarge())
                {
                    if (meped > 0)
                    {
                        meped = (int) Math.Ceiling(meped * 1.5);
                    }
                    else
                    {
                        meped = 0;
                    }
                }
            }
            
            // Melee, off hand
            int orle = strMod;
            int orep = strMod;
            
            // These values start from strength even when no off-hand weapon is held, and agility
            // takes over only for a small off-hand weapon.
            if (this.getOffhandItem() != null && this.getOffhandItem() is Weapon)
            {
                Weapon offHand = (Weapon) this.getOffhandItem();
                
                if (agiMod > strMod && offHand.isSmall())
                {
                    orle = agiMod;
                    orep = agiMod;
                }
                
                orle += this.getMeleeHitModifier();
            }
            
            // Without the CHATTY talent, the off-hand to-hit loses 2, and the damage becomes -1 if
            // it was 0 or more or doubles if it was negative: 2 becomes -1 and -2 becomes -4. The
            // penalty applies whether or not an off-hand weapon is held.
            if (!isTalentKnown(CHATTY))
            {
                orle -= 2;
                
                if (orep >= 0)
                {
                    orep = -1;
                }
                else
                {
                    orep *= 2;
                }
            }
            
            // Thrown
            int trle = agiMod + this.getRangedHitModifier();
            int trep = strMod;
            
            // Talent 32 lets the higher of strength and agility drive the thrown values: strength
            // sets the to-hit when it is higher, and agility sets the damage when it is higher.
            if (isTalentKnown(32L))
            {
                if (strMod > agiMod)
                {
                    trle = strMod + this.getRangedHitModifier();
                }

                if (agiMod > strMod)
                {
                    trep = agiMod;
                }
            }
            
            // Ranged
            int rrle = agiMod + this.getRangedHitModifier();
            int rrep = agiMod;
            
            // Ranged damage never goes below 0, while ranged to-hit can.
            if (rrep < 0)
            {
                rrep = 0;
            }
            
            // Shield bashing
            int sble = strMod;
            // Shield bash starts from strength, and the value printed as damage also includes the
            // melee hit modifier.
            int sblp = strMod + this.getMeleeHitModifier();
            
            // Applies the same CHATTY penalty as the off hand: without the talent, the to-hit
            // loses 2 and the damage becomes -1 or doubles.
            if (!this.isTalentKnown(CHATTY))
            {
                sble -= 2;
                
                if (sblp >= 0)
                {
                    sblp = -1;
                }
                else
                {
                    sblp *= 2;
                }
            }
            
            // Critical success
            int cs = this.getCriticalSuccessModifier();
            
            // Critical success chance
            String[] criticalChances = {"~3%", "~8%", "~17%", "~28%", "~42%", "~58%"};
            
            // criticalChances has six entries, so the critical modifier must lie between 0 and 5
            // to be shown. Its percentages match the first six steps of getEncounterChance.
            return Localization.getString(StrCat.LootTips, "Main Hand To-Hit Modifier: %d", merle) + "\n" +
                   Localization.getString(StrCat.LootTips, "Main Hand Damage Modifier: %d", meped) + "\n" +
                   Localization.getString(StrCat.LootTips, "Offhand To-Hit Modifier: %d", orle) + "\n" +
                   Localization.getString(StrCat.LootTips, "Offhand Damage Modifier: %d", orep) + "\n" +
                   Localization.getString(StrCat.LootTips, "Thrown To-Hit Modifier: %d", trle) + "\n" +
                   Localization.getString(StrCat.LootTips, "Thrown Damage Modifier: %d", trep) + "\n" +
                   Localization.getString(StrCat.LootTips, "Ranged To-Hit Modifier: %d", rrle) + "\n" +
                   Localization.getString(StrCat.LootTips, "Ranged Damage Modifier: %d", rrep) + "\n" +
                   Localization.getString(StrCat.LootTips, "Sh. Bash To-Hit Modifier: %d", sble) + "\n" +
                   Localization.getString(StrCat.LootTips, "Sh. Bash Damage Modifier: %d", sblp) + "\n" +
                   Localization.getString(StrCat.LootTips, "Critical Hit Modifier: %d (%s)", cs, criticalChances[cs]) + "\n\n" +
                   Localization.getString(StrCat.LootTips, "Block Modifier: %d/%d", this.getBlockModifier(), this.getEquipment().getMaxBlockModifier()) + "\n" +
                   Localization.getString(StrCat.LootTips, "Dodge Modifier: %d/%d", this.getDodgeModifier(), this.getEquipment().getMaxDodgeModifier())  + "\n" +
                   Localization.getString(StrCat.LootTips, "Parry Modifier: %d/%d", this.getParryModifier(), this.getEquipment().getMaxParryModifier()) + "\n" +
                   Localization.getString(StrCat.LootTips, "Deflect Modifier: %d", this.getDeflectModifier()) + "\n" +
                   Localization.getString(StrCat.LootTips, "Evasion Modifier: %d", this.getEquipment().getRingOfEvasionModifier()) + "\n" +
                   this.getImmunitiesString();
        }

        /// <summary>
        /// Per-turn upkeep after the base turn. It counts the turn, heals on blood for the matching
        /// bloodline, grows shrooms from blood, saves periodically, checks achievements, raises
        /// TURN_STARTED, updates the Blood Grail and, under effect 90, provokes nearby hostile
        /// creatures.
        /// </summary>
        public override void finishTurn()
        {
            base.finishTurn();
            // TURNS_PLAYED is raised first, so the every-10 and every-200 checks below see the new
            // count, and the 200th turn triggers a save.
            Statistics.inc(Statistic.TURNS_PLAYED, 1);
            
            Tile tile = Singletons.area.getTile(this.getX(), this.getY());
            
            // With bloodline value 4, which the constructor grants for PERK_BLOODBORN, standing on
            // blood heals rollD33 divided by 100 times maximum health, rounded up. A roll of 33
            // with 40 maximum health heals 14.
            if (tile is Blood && this.hasBloodline(4L))
            {
                int regenerate = (int) Math.Ceiling((Dice.rollD33() / 100.0) * this.getMaxHealth());
                this.adjustHealth(regenerate);
            }
            
            // Every tenth turn, while no quest is in progress, each blood tile gets a 2D6 roll.
            // Only double ones, a 1 in 36 chance, replace the tile with a Shroom and show a
            // splash.
            if (!this.isQuestInProgress() && Statistics.get(Statistic.TURNS_PLAYED) % 10 == 0)
            {
                for (int i = Singletons.area.getBloodCount() - 1; i >= 0; i--)
                {
                    if (Dice.roll("2D6") == 2)
                    {
                        tile = Singletons.area.getTile(i);
                        
                        if (tile is Blood)
                        {
                            Singletons.area.removeTile(tile);
                            Singletons.area.addTile(new Shroom(), tile.getX(), tile.getY());
                            ParticleEffects.showBloodSplash(tile.getX(), tile.getY());
                        }
                    }
                }
            }
            
            Singletons.areaAnim.repaint();
            
            if (Statistics.get(Statistic.TURNS_PLAYED) % 200 == 0)
            {
                Singletons.client.handleGUIEvent(GUIEvent.SaveHero);
            }
            
            // Achievements are checked before TURN_STARTED is raised.
            Achievements.checkAchievements();
            this.processCreatureEvent(new CreatureEvent(CreatureEvent.TURN_STARTED, this, 0));
            
            // Only a Tool named exactly Blood Grail is considered, and its subtype toggles. A dead
            // demonrat, infernal, drake or troll under the player turns Grail into BloodGrail with
            // a hum and a log line, and anything else turns it back. The messages appear only when
            // the subtype changes.
            Item grail = getItemArray().getFirstItem("Blood Grail", false);
            
            if (grail is Tool && grail.getName().CompareTo("Blood Grail") == 0)
            {
                Creature deadCreature = Singletons.area.getDeadCreature(Singletons.player.getX(), Singletons.player.getY());

                if (deadCreature is Monster && (deadCreature.isInstanceOf("demonrat") || deadCreature.isInstanceOf("infernal") || deadCreature.isInstanceOf("drake") || deadCreature.isInstanceOf("troll")))
                {
                    if (grail.getSubType() == (int) ItemSubType.Grail)
                    {
                        grail.setSubType((int) ItemSubType.BloodGrail);
                        SoundDefines.playSound(Sound.GrailHumming);
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s starts to vibrate in your backpack.", grail.getTheName(true)));
                    }
                }
                else
                {
                    if (grail.getSubType() == (int) ItemSubType.BloodGrail)
                    {
                        grail.setSubType((int) ItemSubType.Grail);
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s stops vibrating in your backpack.", grail.getTheName(true)));
                    }
                }
            }
            
            // While effect 90 is active, each creature that is alive, unblinded and not
            // diabolical, is not the player or a friend of the player, is within range and can see
            // the player becomes diabolical, loses slow, is refilled to full health and energy,
            // and adds the player as an enemy. Becoming diabolical excludes it on later turns, so
            // each creature is affected once.
            if (this.isAffectedBy(90))
            {
                int creatureCount = Singletons.area.getCreatureCount();
                    
                for (int i = 0; i < creatureCount; i++)
                {
                    Creature creature = Singletons.area.getCreature(i);
                    
                    if (!creature.isDead() && !creature.isBlinded() && !creature.isDiabolical() && creature != this && !creature.isFriend(this))
                    {
                        // The range is a square of 8 tiles along each axis, so a creature 8 across
                        // and 8 down still qualifies.
                        int distX = Math.Abs(creature.getX() - this.getX());
                        int distY = Math.Abs(creature.getY() - this.getY());
                        
                        if (distX <= 8 && distY <= 8 && AI.canSee(creature, Singletons.player))
                        {
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.CreatureLogs, "%s seems annoyed by you.", creature.getLocalizedName()));
                            ParticleEffects.showSpellEffect(RIGHT_CLOAK, creature.getX(), creature.getY(), false);
                            
                            creature.setDiabolical(true);
                            creature.setSlow(false);
                            creature.adjustHealth(creature.getMaxHealth());
                            creature.adjustEnergy(creature.getMaxEnergy());
                            creature.addEnemy(this);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the garment fresh on each call with a fixed property mask, a size of 2 by 2,
        /// dodge and cast caps of 5 and equip image -1. The name depends on isFemale() at the time
        /// of the call. Only the enchant comes from outside, and it is the only part toXMLTree
        /// saves.
        /// </summary>
        private Armour createShirt(int enchant)
        {
            Armour newItem = new Armour();
            
            if (this.isFemale())
            {
                newItem.setName("Robe");
            }
            else
            {
                newItem.setName("Shirt");
            }
            
            newItem.setSize(2, 2);
            newItem.setEnchant(enchant);
            newItem.setProperties(2533275058872320L);
            newItem.setMaxDodgeModifier(5);
            newItem.setMaxCastModifier(5);
            newItem.setEquipImage(-1);
            return newItem;
        }
        
        /// <summary>
        /// Built like createShirt, but always named Hood and with its own fixed property mask.
        /// </summary>
        private Armour createHood(int enchant)
        {
            Armour newItem = new Armour();
            newItem.setName("Hood");
            newItem.setSize(2, 2);
            newItem.setEnchant(enchant);
            newItem.setProperties(5066549849268224L);
            newItem.setMaxDodgeModifier(5);
            newItem.setMaxCastModifier(5);
            newItem.setEquipImage(-1);
            return newItem;
        }
        
        //
        // Tell the players that they saved the day
        //
        
        public void printHeroStatus()
        {
            // Called from setCompleted when either kill flag is newly set. With both flags set it
            // prints the Hero line, and with only one it prints the Champion line.
            if (isCompleted(GameEvent.GURMUR_KILLED) && isCompleted(GameEvent.BADAKATH_KILLED))
            {
                Singletons.combatLog.println("$5" + Localization.getString(StrCat.ChatStrings, "You are now known as the Hero of Frostmourn."));
            }
            else if (isCompleted(GameEvent.GURMUR_KILLED) || isCompleted(GameEvent.BADAKATH_KILLED))
            {
                Singletons.combatLog.println("$5" + Localization.getString(StrCat.ChatStrings, "You are now known as the Champion of Frostmourn."));
            }
        }

        #region Cheating protection
        
        /// <summary>
        /// Folds the base checksum with each knowledge set, the bloodlines, all three event words,
        /// fragments and feasts, in this fixed order, through multiply. Title, hero type, woofus,
        /// shirt and hood are not included, so changing them does not affect the checksum.
        /// </summary>
        protected override long createChecksum()
        {
            long checksum = base.createChecksum();
            
            checksum = this.multiply(checksum, this.knownAmulets.getValue());
            checksum = this.multiply(checksum, this.knownRings.getValue());
            checksum = this.multiply(checksum, this.knownWands.getValue());
            checksum = this.multiply(checksum, this.knownTomes.getValue());
            checksum = this.multiply(checksum, this.knownScrolls.getValue());
            checksum = this.multiply(checksum, this.knownPotions.getValue());
            checksum = this.multiply(checksum, this.knownEnchants.getValue());
            checksum = this.multiply(checksum, this.bloodlines.getValue());
            
            for (int i = 0; i < this.gameEvents.Length; i++)
            {
                checksum = this.multiply(checksum, this.gameEvents[i]);
            }
            
            checksum = this.multiply(checksum, this.fragments);
            checksum = this.multiply(checksum, this.feasts);
            return checksum;
        }
        
        #endregion
    }
}
