/*
 * Models orcs as a Creature subtype. The constructors set a random level and random looks, then
 * hand off to initEverything; the named constructor also adds gear or dialogue when the name
 * matches one of three special orcs. Friendliness and hostility extend the base checks with a
 * fixed set of kindred kinds: other orcs, wolves, spiders, mamalobs, papalobs and trolls. The
 * static createOrcList builds an XML list of orc classes, one node per kind, whose level
 * attributes are written from the three ability tables below. The chieftain class, the chieftain
 * gear and the hoarder dialogue exist only while Singletons.BLOODLINES is set.
 */
using System;

using Jaldalin.Utils;

using Jaldalin.XML;

using Rogue.Logic.Knowledge;

using Rogue.Logic.Items;

namespace Rogue.Logic.Creatures
{
	public class Orc : Creature 
	{
		
		/// <summary>
		/// Melee ability rows: eight rows of ten values, shared by the grunt, boss, miner and
		/// hoarder classes. createOrcList writes row i as level1, level2, level5, level8, level11,
		/// level14, level17 and level20 in that order, so row 2 becomes
		/// level5="9,6,9,6,0,2,2,2,2,2". Here the first and third values climb from 8 to 11. In all
		/// three tables the fifth value is 0 until row 5 and then 1, and the last five run
		/// 1,1,2,2,2,3,3,3.
		/// </summary>
		private static IntArray[]	MELEE_ABILITIES = new IntArray[] { new IntArray(new int[]{ 8,6,8,6,0,1,1,1,1,1 }),
																		new IntArray(new int[]{ 8,6,9,6,0,1,1,1,1,1 }),
																		new IntArray(new int[]{ 9,6,9,6,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 9,6,10,6,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 10,6,10,6,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 10,7,10,6,1,3,3,3,3,3 }),
																		new IntArray(new int[]{ 10,7,11,6,1,3,3,3,3,3 }),
																		new IntArray(new int[]{ 11,7,11,6,1,3,3,3,3,3 })};
		
		/// <summary>
		/// Ranged ability rows, used only by the archer class and laid out like the melee table.
		/// Here the second value climbs from 6 to 9, while the first only reaches 9.
		/// </summary>
		private static IntArray[]	RANGED_ABILITIES = new IntArray[] { new IntArray(new int[]{ 8,6,8,6,0,1,1,1,1,1 }),
																		new IntArray(new int[]{ 8,6,9,6,0,1,1,1,1,1 }),
																		new IntArray(new int[]{ 8,7,9,6,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 8,7,10,6,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 8,8,10,6,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 9,8,10,6,1,3,3,3,3,3 }),
																		new IntArray(new int[]{ 9,8,11,6,1,3,3,3,3,3 }),
																		new IntArray(new int[]{ 9,9,11,6,1,3,3,3,3,3 })};
		
		/// <summary>
		/// Caster ability rows, used only by the shaman class. Here the third and fourth values
		/// climb from 7 to 10, while the second reaches only 7.
		/// </summary>
		private static IntArray[]	CASTER_ABILITIES = new IntArray[] { new IntArray(new int[]{ 8,6,7,7,0,1,1,1,1,1 }),
																		new IntArray(new int[]{ 8,6,7,8,0,1,1,1,1,1 }),
																		new IntArray(new int[]{ 8,6,8,8,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 8,6,8,9,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 8,6,9,9,0,2,2,2,2,2 }),
																		new IntArray(new int[]{ 8,7,9,9,1,3,3,3,3,3 }),
																		new IntArray(new int[]{ 8,7,10,9,1,3,3,3,3,3 }),
																		new IntArray(new int[]{ 8,7,10,10,1,3,3,3,3,3 })};

		/**
		* Constructor
		*/
		public Orc()
			: base( CreatureType.Orc )
		{
			setName("Orc");
			
			// Level and the three appearance rolls are all set before initEverything runs below.
			setRandomLevel();
			
			// Each RNG.random(8) result is cast straight to its enum, with no range check.
			setShirtColor((ShirtColor)RNG.random(8) );
			setHairStyle((HairStyle)RNG.random(8) );
			setHairColor((HairColor)RNG.random(8) );
			
			// Called without a name, unlike the named constructor, so none of the special-orc
			// branches apply.
			initEverything();
		}
		
		
		/**
		* Constructor
		*/
		public Orc( String name )
			: base( CreatureType.Orc )
		{
			setName("Orc");
			setRandomLevel();
			
			setShirtColor((ShirtColor)RNG.random(8) );
			setHairStyle((HairStyle)RNG.random(8) );
			setHairColor((HairColor)RNG.random(8) );
			
			// The special cases below run only after initEverything(name), and they read the hands
			// and item array as that call leaves them.
			initEverything( name );
			
			// A null name skips every extra. CompareTo is case-sensitive, so "orc boss" would
			// match no branch.
			if( name != null )
			{
				if( name.CompareTo("Orc boss") == 0 )
				{
					Item weapon = getMainHandItem();
					Item shield = getOffhandItem();
					
					// Each hand is rolled separately; a D6 of 4, 5 or 6 (half the faces) enchants
					// that item and clears its damaged flag. An empty hand is skipped before any
					// roll is made.
					if( weapon != null && Dice.roll("D6") >= 4 )
					{
						// The cast requires the equipped item to be Enchantable; otherwise it
						// throws.
						Enchants.applyRandomEnchant( (Enchantable)weapon, false);
						weapon.setDamaged(false);
					}
					
					if( shield != null && Dice.roll("D6") >= 4 )
					{
						Enchants.applyRandomEnchant( (Enchantable)shield, false);
						shield.setDamaged(false);
					}
				}
				else if( name.CompareTo("Loot hoarder") == 0 )
				{
					// The && chain stops at the first false test, so Singletons.player is read
					// only when BLOODLINES is on. The dialogue needs the RIGHT_CLOAK bloodline on
					// the player, RUNE_GRINDER not yet done, and both CRAFTALICIOUS and
					// DWARFAGEDDON done.
					if( Singletons.BLOODLINES &&
						Singletons.player.hasBloodline(Creature.RIGHT_CLOAK) &&
						!Achievements.isCompleted( Heritage.RUNE_GRINDER, false) &&
						Achievements.isCompleted( Heritage.CRAFTALICIOUS, false) &&
						Achievements.isCompleted( Challenge.DWARFAGEDDON ) )
					{
						// When any test fails, this constructor sets no dialogue.
						setDialogue( new Dialogue( "npcHarHarDjinx" ) );
					}
				}
				else if( name.CompareTo("Orc chieftain") == 0 )
				{
					// With BLOODLINES off, the chieftain gets only what initEverything gave it.
					if( Singletons.BLOODLINES )
					{
						getItemArray().addItem( Item.createItem("Fang of Power", true) );
						// These calls come after addItem, so the item array already holds the new
						// item when they run.
						blessAndEnchantItem(0, 150994944L);
						blessAndEnchantItem(1, 150994944L);
						blessAndEnchantItem(4, 25165824L);
						blessAndEnchantItem(5, 20971520L);
						
						// The amulet and the two rings differ only in name and in the final flag
						// passed for each ring.
						createAndEquipStaticAmulet("Amulet of Protection", 
												83886080L );
						
						createAndEquipStaticRing("Ring of Bloodlust",  
												83886080L, false );
					
						createAndEquipStaticRing("Ring of Fortitude",  
												83886080L, true );

					}
				}
			}
		}
		
		
		/**
		* Constructor
		* <br><br>
		* Copy constructor.
		*/
		public Orc( Orc orc )
			: base( orc )
		{
		}
		
		/**
		* Constructor
		*/
		public Orc( XMLNode node )
		 : base( CreatureType.Orc )
		{
			// All state comes from the node. Unlike the other constructors, no level or appearance
			// is rolled here.
			fromXMLNode( node );
		}

		/// <summary>
		/// Copying through the Orc copy constructor keeps the runtime type, so "is Orc" tests still
		/// hold for the duplicate.
		/// </summary>
		public override Creature duplicate()
		{
			return new Orc( this );
		}
		
		/// <summary>
		/// A true result from the base check wins at once. Otherwise only the six kindred kinds
		/// count as friends: a troll gives true, while a dog or a null creature gives false.
		/// </summary>
		public override bool isFriendlyTowards( Creature creature )
		{
			if( base.isFriendlyTowards(creature ) )
				return true;
			if( creature != null )
			{
				// This list of kinds is repeated, negated, in isHostileTowards; the two lists must
				// change together.
				if( creature is Orc ||
					creature.isInstanceOf("wolf") ||
					creature.isInstanceOf("spider") ||
					creature.isInstanceOf("mamalob") ||
					creature.isInstanceOf("papalob") ||
					creature.isInstanceOf("troll") )
				{
					return true;
				}
			}
			// unknown creature types
			return false;
		}
		
		
		/// <summary>
		/// The tests run in a fixed order and the first match decides. A base true wins. Then the
		/// listed exceptions, a peaceful stance toward the player, and shared friendship with the
		/// player all give false. Finally any creature outside the kindred kinds gives true. For
		/// example, a dog returns false at the first exception, even though it is not kindred.
		/// </summary>
		public override bool isHostileTowards( Creature creature )
		{
			if( base.isHostileTowards( creature ) )
				return true;
			if( creature != null )
			{
				// Any creature carrying the RIGHT_CLOAK bloodline is never hostile here, including
				// the player who carries it.
				if( creature.isInstanceOf("dog") ||
					creature.isInstanceOf("loot hoarder") ||
					creature.isInstanceOf("winged statue") ||
					creature.hasBloodline( Creature.RIGHT_CLOAK ) )
					return false;
				
				// The player is spared while this orc's isHostile() is false. Two creatures that
				// are both friends of Singletons.player are spared from each other.
				if( ( creature is Player && !isHostile() )
					|| ( isFriend( Singletons.player ) && creature.isFriend( Singletons.player ) ) )
				{
					return false;
				}
				
				// Kindred kinds that got this far fall through to the final false.
				if( !( creature is Orc ) &&
					!creature.isInstanceOf("wolf") &&
					!creature.isInstanceOf("spider") &&
					!creature.isInstanceOf("mamalob") &&
					!creature.isInstanceOf("papalob") &&
					!creature.isInstanceOf("troll") )
				{
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Returns a new tree on every call. It holds class nodes in the order grunt, archer,
		/// shaman, boss, miner and hoarder, plus the chieftain last when BLOODLINES is on.
		/// </summary>
		public static XMLTree createOrcList()
		{
			XMLTree ret = new XMLTree("<list name=\"Orc list\"/>");
			
			/*---------------------*/
			
			ret.getRoot().addChild(new XMLNode("class"));
			// getLastChild fetches the node just appended, so each addChild must stay directly
			// before its fetch; the attributes then land on the node inside the tree.
			XMLNode melee = ret.getRoot().getLastChild();
			
			melee.addAttribute("name", "Orc grunt");
			melee.addAttribute("type", "Melee,Medium,Humanoid,Hostile");
			// Only the grunt, archer, shaman and miner carry a rolls attribute; the boss, hoarder
			// and chieftain have none.
			melee.addAttribute("rolls", "1,2,3");
			melee.addAttribute("killexp", "12");
			melee.addAttribute("lightrd", "2");
			
			// The level suffixes skip numbers: rows 0 to 7 map to levels 1, 2, 5, 8, 11, 14, 17
			// and 20.
			melee.addAttribute("level1", ArrayUtils.arrayToString( MELEE_ABILITIES[0].values, ','));
			melee.addAttribute("level2", ArrayUtils.arrayToString( MELEE_ABILITIES[1].values, ','));
			melee.addAttribute("level5", ArrayUtils.arrayToString( MELEE_ABILITIES[2].values, ','));
			melee.addAttribute("level8", ArrayUtils.arrayToString( MELEE_ABILITIES[3].values, ','));
			melee.addAttribute("level11", ArrayUtils.arrayToString( MELEE_ABILITIES[4].values, ','));
			melee.addAttribute("level14", ArrayUtils.arrayToString( MELEE_ABILITIES[5].values, ','));
			melee.addAttribute("level17", ArrayUtils.arrayToString( MELEE_ABILITIES[6].values, ','));
			melee.addAttribute("level20", ArrayUtils.arrayToString( MELEE_ABILITIES[7].values, ','));
			
			// Talent names are looked up from numeric flags, and the stored value is the returned
			// name.
			melee.addAttribute("talent1", Talents.getName(32L));
			melee.addAttribute("talent2", Talents.getName(64L));
			melee.addAttribute("talent3", Talents.getName(128L));
			
			melee.addAttribute("pri_mh1", "Club");
			melee.addAttribute("pri_mh2", "Club");
			melee.addAttribute("pri_mh3", "Axe");
			melee.addAttribute("pri_mh4", "Axe");
			melee.addAttribute("pri_mh5", "Mace");
			melee.addAttribute("pri_mh6", "Sword");
			
			melee.addAttribute("armour3", "Padded Armour");
			melee.addAttribute("armour4", "Padded Armour");
			melee.addAttribute("armour5", "Leather Armour");
			melee.addAttribute("armour6", "Leather Armour");
			melee.addAttribute("armour+", "Studded Armour");
			
			melee.addAttribute("spldrs+", "Leather Spaulders");
			melee.addAttribute("vmbrcs+", "Leather Vambraces");
			melee.addAttribute("gloves+", "Leather Gloves");
			melee.addAttribute("boots+", "Leather Boots");
			
			// Loot strings such as "2D6,12" are stored verbatim; this method never parses them.
			melee.addAttribute("amulet", "2D6,12");
			melee.addAttribute("ring_1", "2D6,12");
			melee.addAttribute("ring_2", "2D6,12");
			
			melee.addAttribute("scroll", "2D6,11");
			melee.addAttribute("potion", "2D6,11");
			
			melee.addAttribute("foods", "2D6,11");
			melee.addAttribute("coins", "2D6");
			
			melee.addAttribute("jaldalin", "2D6,12");
			melee.addAttribute("runes", "2D6,12");
			// Only the grunt gets a rocks entry, and it is the only one written as a dice
			// expression minus one.
			melee.addAttribute("rocks", "D3-1");
			melee.addAttribute("skins", "2D6,11");
			
			/*---------------------*/
			
			ret.getRoot().addChild(new XMLNode("class"));
			XMLNode ranged = ret.getRoot().getLastChild();
			
			ranged.addAttribute("name", "Orc archer");
			ranged.addAttribute("type", "Ranged,Medium,Humanoid,Hostile");
			ranged.addAttribute("rolls", "4,5" );
			ranged.addAttribute("killexp", "12");
			ranged.addAttribute("lightrd", "2");
			
			ranged.addAttribute("level1", ArrayUtils.arrayToString( RANGED_ABILITIES[0].values, ','));
			ranged.addAttribute("level2", ArrayUtils.arrayToString( RANGED_ABILITIES[1].values, ','));
			ranged.addAttribute("level5", ArrayUtils.arrayToString( RANGED_ABILITIES[2].values, ','));
			ranged.addAttribute("level8", ArrayUtils.arrayToString( RANGED_ABILITIES[3].values, ','));
			ranged.addAttribute("level11", ArrayUtils.arrayToString( RANGED_ABILITIES[4].values, ','));
			ranged.addAttribute("level14", ArrayUtils.arrayToString( RANGED_ABILITIES[5].values, ','));
			ranged.addAttribute("level17", ArrayUtils.arrayToString( RANGED_ABILITIES[6].values, ','));
			ranged.addAttribute("level20", ArrayUtils.arrayToString( RANGED_ABILITIES[7].values, ','));
			
			// The archer mixes a named Creature constant with raw flag values for its talents.
			ranged.addAttribute("talent1", Talents.getName(Creature.HIDDEN));
			ranged.addAttribute("talent2", Talents.getName(8L));
			ranged.addAttribute("talent3", Talents.getName(1L));
			
			ranged.addAttribute("pri_mh1", "Branch");
			ranged.addAttribute("pri_mh2", "Branch");
			ranged.addAttribute("pri_mh3", "Branch");
			ranged.addAttribute("pri_mh4", "Bow");
			ranged.addAttribute("pri_mh5", "Bow");
			ranged.addAttribute("pri_mh6", "Recurve");
			// Only the archer has a sec_mh* entry, giving it a club alongside its ranged weapon.
			ranged.addAttribute("sec_mh*", "Club");
			
			ranged.addAttribute("armour3", "Padded Armour");
			ranged.addAttribute("armour4", "Padded Armour");
			ranged.addAttribute("armour5", "Leather Armour");
			ranged.addAttribute("armour6", "Leather Armour");
			ranged.addAttribute("armour+", "Studded Armour");
			
			ranged.addAttribute("spldrs+", "Leather Spaulders");
			ranged.addAttribute("vmbrcs+", "Leather Vambraces");
			ranged.addAttribute("gloves+", "Leather Gloves");
			ranged.addAttribute("boots+", "Leather Boots");
			
			ranged.addAttribute("amulet", "2D6,12");
			ranged.addAttribute("ring_1", "2D6,12");
			ranged.addAttribute("ring_2", "2D6,12");
			// Arrows appear only on the archer, the one class with a ranged main hand.
			ranged.addAttribute("arrows", "D6,6" );
			
			ranged.addAttribute("scroll", "2D6,11");
			ranged.addAttribute("potion", "2D6,11");
			
			ranged.addAttribute("foods", "2D6,11");
			ranged.addAttribute("coins", "2D6");
			
			ranged.addAttribute("jaldalin", "2D6,12");
			ranged.addAttribute("runes", "2D6,12");
			ranged.addAttribute("skins", "2D6,11");
			
			/*---------------------*/
			
			ret.getRoot().addChild(new XMLNode("class"));
			XMLNode caster = ret.getRoot().getLastChild();
			
			caster.addAttribute("name", "Orc shaman");
			// Cloaked is added to the type only for the shaman, the boss and the chieftain.
			caster.addAttribute("type", "Caster,Medium,Humanoid,Hostile,Cloaked");
			caster.addAttribute("rolls", "6");
			caster.addAttribute("killexp", "12");
			caster.addAttribute("lightrd", "2");
			
			caster.addAttribute("level1", ArrayUtils.arrayToString( CASTER_ABILITIES[0].values, ','));
			caster.addAttribute("level2", ArrayUtils.arrayToString( CASTER_ABILITIES[1].values, ','));
			caster.addAttribute("level5", ArrayUtils.arrayToString( CASTER_ABILITIES[2].values, ','));
			caster.addAttribute("level8", ArrayUtils.arrayToString( CASTER_ABILITIES[3].values, ','));
			caster.addAttribute("level11", ArrayUtils.arrayToString( CASTER_ABILITIES[4].values, ','));
			caster.addAttribute("level14", ArrayUtils.arrayToString( CASTER_ABILITIES[5].values, ','));
			caster.addAttribute("level17", ArrayUtils.arrayToString( CASTER_ABILITIES[6].values, ','));
			caster.addAttribute("level20", ArrayUtils.arrayToString( CASTER_ABILITIES[7].values, ','));
			
			caster.addAttribute("talent1", Talents.getName(Creature.RANGED));
			caster.addAttribute("talent2", Talents.getName(Creature.CASTER));
			caster.addAttribute("talent3", Talents.getName(2097152L));
			
			// Spell names are looked up by passing Creature constants to Spells.getName, the same
			// way the talents are.
			caster.addAttribute("spell0", Spells.getName(Creature.MONSTER));
			caster.addAttribute("spell1", Spells.getName(Creature.RANGED));
			caster.addAttribute("spell2", Spells.getName(Creature.BEAST));
			
			caster.addAttribute("pri_mh*", "Staff");
			
			caster.addAttribute("armour5", "Padded Armour");
			caster.addAttribute("armour6", "Padded Armour");
			caster.addAttribute("armour+", "Padded Armour");
			
			caster.addAttribute("spldrs+", "Padded Spaulders");
			caster.addAttribute("vmbrcs+", "Padded Vambraces");
			caster.addAttribute("gloves+", "Padded Gloves");
			caster.addAttribute("boots+", "Padded Boots");
			
			caster.addAttribute("amulet", "2D6,12");
			caster.addAttribute("ring_1", "2D6,12");
			caster.addAttribute("ring_2", "2D6,12");
			
			caster.addAttribute("scroll", "2D6,11");
			caster.addAttribute("potion", "2D6,11");
			// Only the shaman carries wand and tome entries.
			caster.addAttribute("wand", "2D6,12");
			caster.addAttribute("tome", "2D6,12");
			
			caster.addAttribute("foods", "2D6,11");
			caster.addAttribute("coins", "2D6");
			
			caster.addAttribute("jaldalin", "2D6,12");
			caster.addAttribute("runes", "2D6,12");
			caster.addAttribute("skins", "2D6,11");
			
			/*---------------------*/
			/* Bosses, hoarder, chr */
			
			ret.getRoot().addChild(new XMLNode("class"));
			// The boss reuses the melee table but has no rolls attribute. It gets a higher killexp
			// of 15, an axe in each hand, and chain gear.
			XMLNode boss = ret.getRoot().getLastChild();
			
			boss.addAttribute("name", "Orc boss");
			boss.addAttribute("type", "Melee,Medium,Humanoid,Hostile,Cloaked");
			boss.addAttribute("killexp", "15");
			boss.addAttribute("lightrd", "2");
			
			boss.addAttribute("level1", ArrayUtils.arrayToString( MELEE_ABILITIES[0].values, ','));
			boss.addAttribute("level2", ArrayUtils.arrayToString( MELEE_ABILITIES[1].values, ','));
			boss.addAttribute("level5", ArrayUtils.arrayToString( MELEE_ABILITIES[2].values, ','));
			boss.addAttribute("level8", ArrayUtils.arrayToString( MELEE_ABILITIES[3].values, ','));
			boss.addAttribute("level11", ArrayUtils.arrayToString( MELEE_ABILITIES[4].values, ','));
			boss.addAttribute("level14", ArrayUtils.arrayToString( MELEE_ABILITIES[5].values, ','));
			boss.addAttribute("level17", ArrayUtils.arrayToString( MELEE_ABILITIES[6].values, ','));
			boss.addAttribute("level20", ArrayUtils.arrayToString( MELEE_ABILITIES[7].values, ','));
			
			boss.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			boss.addAttribute("talent1", Talents.getName(64L));
			boss.addAttribute("talent2", Talents.getName(128L));
			boss.addAttribute("talent3", Talents.getName(Creature.BEAST));
			boss.addAttribute("talent4", Talents.getName(Creature.MISS_TURN));
			
			boss.addAttribute("pri_mh*", "Axe");
			boss.addAttribute("pri_oh*", "Axe");
			
			boss.addAttribute("armour*", "Chain Armour");
			
			boss.addAttribute("spldrs+", "Chain Spaulders");
			boss.addAttribute("vmbrcs+", "Chain Vambraces");
			boss.addAttribute("gloves+", "Chain Gloves");
			boss.addAttribute("boots+", "Chain Boots");
			
			boss.addAttribute("amulet", "2D6,10");
			boss.addAttribute("ring_1", "2D6,10");
			boss.addAttribute("ring_2", "2D6,10");
			
			boss.addAttribute("foods", "2D6,10");
			boss.addAttribute("coins", "5D6");
			
			boss.addAttribute("jaldalin", "2D6,7");
			boss.addAttribute("runes", "2D6,11");
			boss.addAttribute("skins", "2D6,7");
			
			/*---------------------*/
			
			ret.getRoot().addChild(new XMLNode("class"));
			// The miner is the only class with ores and a Digger weapon, and it lists a single
			// talent.
			XMLNode miner = ret.getRoot().getLastChild();
			
			miner.addAttribute("name", "Orc miner");
			miner.addAttribute("type", "Melee,Medium,Humanoid,Hostile");
			miner.addAttribute("rolls", "1" );
			miner.addAttribute("killexp", "10");
			miner.addAttribute("lightrd", "2");
			
			miner.addAttribute("level1", ArrayUtils.arrayToString( MELEE_ABILITIES[0].values, ','));
			miner.addAttribute("level2", ArrayUtils.arrayToString( MELEE_ABILITIES[1].values, ','));
			miner.addAttribute("level5", ArrayUtils.arrayToString( MELEE_ABILITIES[2].values, ','));
			miner.addAttribute("level8", ArrayUtils.arrayToString( MELEE_ABILITIES[3].values, ','));
			miner.addAttribute("level11", ArrayUtils.arrayToString( MELEE_ABILITIES[4].values, ','));
			miner.addAttribute("level14", ArrayUtils.arrayToString( MELEE_ABILITIES[5].values, ','));
			miner.addAttribute("level17", ArrayUtils.arrayToString( MELEE_ABILITIES[6].values, ','));
			miner.addAttribute("level20", ArrayUtils.arrayToString( MELEE_ABILITIES[7].values, ','));
			
			miner.addAttribute("talent1", Talents.getName(Creature.MISS_TURN));
			
			miner.addAttribute("pri_mh*", "Digger");
			
			miner.addAttribute("potion", "2D6,11");
			miner.addAttribute("foods", "2D6,11");
			miner.addAttribute("coins", "D6");
			
			miner.addAttribute("ores", "2D6,7");
			miner.addAttribute("skins", "2D6,11");
			
			/*---------------------*/
			
			ret.getRoot().addChild(new XMLNode("class"));
			// The hoarder's type has no Humanoid or Hostile entries, and it is the only class with
			// texture, movesnd and charms attributes.
			XMLNode hoarder = ret.getRoot().getLastChild();
			
			hoarder.addAttribute("name", "Loot hoarder");
			hoarder.addAttribute("type", "Melee,Medium" );
			hoarder.addAttribute("killexp", "10");
			// Concatenating with an empty string turns the number into the string "89".
			hoarder.addAttribute("movesnd", "" + 89 );
			hoarder.addAttribute("lightrd", "2");
			
			hoarder.addAttribute("level1", ArrayUtils.arrayToString( MELEE_ABILITIES[0].values, ','));
			hoarder.addAttribute("level2", ArrayUtils.arrayToString( MELEE_ABILITIES[1].values, ','));
			hoarder.addAttribute("level5", ArrayUtils.arrayToString( MELEE_ABILITIES[2].values, ','));
			hoarder.addAttribute("level8", ArrayUtils.arrayToString( MELEE_ABILITIES[3].values, ','));
			hoarder.addAttribute("level11", ArrayUtils.arrayToString( MELEE_ABILITIES[4].values, ','));
			hoarder.addAttribute("level14", ArrayUtils.arrayToString( MELEE_ABILITIES[5].values, ','));
			hoarder.addAttribute("level17", ArrayUtils.arrayToString( MELEE_ABILITIES[6].values, ','));
			hoarder.addAttribute("level20", ArrayUtils.arrayToString( MELEE_ABILITIES[7].values, ','));
			
			hoarder.addAttribute("texture", "28");
			
			hoarder.addAttribute("coins", "9D6");
			hoarder.addAttribute("jaldalin", "D3" );
			hoarder.addAttribute("runes", "D3" );
			
			hoarder.addAttribute("charms", "1" );
			
			/*---------------------*/
			
			if( Singletons.BLOODLINES )
			{
				ret.getRoot().addChild(new XMLNode("class"));
				XMLNode chief = ret.getRoot().getLastChild();
				
				chief.addAttribute("name", "Orc chieftain");
				chief.addAttribute("type", "Melee,Medium,Humanoid,Hostile,Cloaked,QuestBoss");
				chief.addAttribute("killexp", "25");
				chief.addAttribute("lightrd", "2");
				
				// The chieftain's levels are literal strings rather than table rows, and each one
				// exceeds the melee row: level1 "10,8,10,8,2,3,..." against melee
				// "8,6,8,6,0,1,...".
				chief.addAttribute("level1", "10,8,10,8,2,3,3,3,3,3");
				chief.addAttribute("level2", "10,8,11,8,2,3,3,3,3,3");
				chief.addAttribute("level5", "11,8,11,8,2,5,5,5,5,5");
				chief.addAttribute("level8", "11,8,12,8,2,5,5,5,5,5");
				chief.addAttribute("level11", "12,8,12,8,2,5,5,5,5,5");
				chief.addAttribute("level14", "12,9,12,8,3,8,8,8,8,8");
				chief.addAttribute("level17", "12,9,13,8,3,8,8,8,8,8");
				chief.addAttribute("level20", "13,9,13,8,3,8,8,8,8,8");
				
				chief.addAttribute("talent0", Talents.getName(Creature.CHATTY));
				chief.addAttribute("talent1", Talents.getName(64L));
				chief.addAttribute("talent2", Talents.getName(128L));
				chief.addAttribute("talent3", Talents.getName(Creature.BEAST));
				chief.addAttribute("talent4", Talents.getName(Creature.MISS_TURN));
				
				// Builds a value such as "<effect name>,6000,2" from the name Effects.getName
				// returns.
				chief.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",2");
				chief.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",2");
								
				chief.addAttribute("pri_mh*", "Axe");
				chief.addAttribute("pri_oh*", "Axe");
				
				chief.addAttribute("helmet*", "Bloodrage Helm");
				chief.addAttribute("armour*", "Bloodrage Armour");
				
				chief.addAttribute("spldrs*", "Bloodrage Spaulders");
				chief.addAttribute("vmbrcs*", "Bloodrage Vambraces");
				chief.addAttribute("gloves*", "Bloodrage Gloves");
				chief.addAttribute("boots*", "Bloodrage Boots");
				
				chief.addAttribute("coins", "9D6");
			}
			
			// The caller receives the whole tree; no copy of it is kept here.
			return ret;
		}
		
	}
}
