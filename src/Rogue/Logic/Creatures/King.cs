/*
 * Defines the King creature, built either with a random look and a fixed name or with a player's
 * look and name, and always at level 20 with the same fixed gear. Its friendship rules side with
 * Humans and undead, and its hostility rules target the player and every living creature except
 * three named kinds. After each turn it may summon one undead hero ghost near the player. The
 * summoned ghost takes on the King's friends and enemies. A static builder supplies the XML class
 * definition that the "King" key refers to.
 */
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Items;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// King is a special Creature. It serves as a "pseudo player" in the case of arena mode.
	/// Instantiated as one of the players enemies so far the player managed to single-handedly
	/// conquer the city.
	/// 
	/// It also gets some "backup" in the form of spawned (undead) Heroes.
	/// </summary>
	public class King : Creature
	{
		/// <summary>
		/// The name is set to "King" before initEverything("King"), and the final name is set only
		/// after that call, so "Mercen" is the name the creature keeps.
		/// </summary>
		public King() : base(CreatureType.King)
		{
			setName("King");
			setLevel(20);
			
			// Shirt colour, hair style and hair colour are each drawn independently from
			// RNG.random(8) and cast to their enums.
			setShirtColor((ShirtColor)(RNG.random(8)));
			setHairStyle((HairStyle)(RNG.random(8)));
			setHairColor((HairColor)(RNG.random(8)));
			
			initEverything("King");
			setName("Mercen");
			initEquipment();
		}
		
		/// <summary>
		/// Copy constructor used by duplicate; it adds nothing to the base copy, since King keeps
		/// no fields of its own.
		/// </summary>
		public King(King king) : base(king)
		{
		}
		
		/// <summary>
		/// Same setup as the default constructor, but the appearance and the final name are taken
		/// from the given player instead of being random or fixed.
		/// </summary>
		public King(Player player) : base(CreatureType.King)
		{
			setName("King");
			setLevel(20);
			
			setShirtColor(player.getShirtColor());
			setHairStyle(player.getHairStyle());
			setHairColor(player.getHairColor());
			
			initEverything("King");
			setName(player.getName());
			initEquipment();
		}
		
		public King(XMLNode node) : base(CreatureType.King)
		{
			// Only this loading constructor registers the instance in Singletons.king; the other
			// constructors leave that reference unchanged.
			fromXMLNode(node);
			Singletons.king = this;
		}
		
		
		/// <summary>
		/// Equipment slot 6 gets a blessed Amulet of Yendor with enchant 0xFFFF, and two blessed
		/// rings are equipped through the helper with the bit masks shown. The backpack receives a
		/// healing potion, food and a Crown.
		/// </summary>
		private void initEquipment()
		{
			// Give him the Amulet of Yendor
			Amulet am = ((Amulet)Item.createItem("Amulet of Yendor", true));
			am.setDesc(Localization.getString(StrCat.AmuletDescs, "UniqueYendor"));
			am.setBlessed(true);
			(am).setEnchant(0xFFFF);
			getEquipment().setItem(6, am);
			
			// Elements right
			createAndEquipBlessedRing("Ring of Elements", 3670016L, false);
			// Immunity left
			createAndEquipBlessedRing("Ring of Immunity", 17170432L, true);
			
			createPotionOfHealing();
			
			Singletons.createFoodStuffs(getItemArray(), false);
			
			getItemArray().addItem(Item.createItem("Crown", true));
			
			// Health and energy are filled only after all items are added, so they start at
			// whatever maxima apply once the gear is in place.
			setHealth(getMaxHealth(), null);
			setEnergy(getMaxEnergy());
		}
		
		public override Creature duplicate()
		{
			return new King(this);
		}
		
		
		public override bool isFriendlyTowards(Creature creature)
		{
			// A base-class friendship always wins; otherwise any Human or any undead creature
			// counts as friendly, and null gives false.
			if (base.isFriendlyTowards(creature)) {
				return true;
			}
			
			if (creature != null) {
				if (creature is Human || creature.isUndead()) {
					return true;
				}
			}
			
			return false;
		}
		
		
		public override bool isHostileTowards(Creature creature)
		{
			// A base-class hostility always wins; otherwise dogs, loot hoarders and winged statues
			// are spared, while the player and every non-undead creature are hostile. Undead
			// non-players and null give false.
			if (base.isHostileTowards(creature)) {
				return true;
			}
			
			if (creature != null) {
				if (creature.isInstanceOf("dog") || creature.isInstanceOf("loot hoarder") || creature.isInstanceOf("winged statue")) {
					return false;
				}
				
				if (creature is Player || !creature.isUndead()) {
					return true;
				}
			}
			
			return false;
		}
		
		public override string getLocalizedName()
		{
			// The localized "Queen" or "King" title is chosen by sex and joined to the name with a
			// space; with untranslated strings the default King reads "King Mercen".
			if (isFemale()) {
				return Localization.getString(StrCat.CreatureNames, "Queen")+ " " + getName();
			} else {
				return Localization.getString(StrCat.CreatureNames, "King")+ " " + getName();
			}
		}
		
		
		/// <summary>
		/// The uppercase flag is ignored and no article is added, because the title form is always
		/// returned.
		/// </summary>
		public override string getTheName(bool uppercase)
		{
			return getLocalizedName();
		}
		
		
		public override string getPrefixedName(bool uppercase)
		{
			// A dead King is named through the "the corpse of %s" format, filled with the titled
			// name.
			if (isDead()) {
				return Localization.getString(StrCat.CreatureNames, "the corpse of %s", this.getLocalizedName());
			} else {
				return this.getLocalizedName();
			}
		}
		
		
		public override void finishTurn()
		{
			// The base turn logic runs first, so the summoning below happens only after the King's
			// own end-of-turn processing.
			base.finishTurn();
			
			// A negative event value from getRandomUnspawnedHero means no hero is available, so
			// nothing is summoned that turn.
			Player.GameEvent unspawnedHero = Singletons.player.getRandomUnspawnedHero();
			
			// Spawning limit: 64 creatures on level
			if (unspawnedHero >= 0 && Singletons.area.getCreatureCount() < 64) {
				// Spawn 'em up to 3 tiles away
				Location loc = Singletons.area.getRandomLocationWithin(Singletons.player.getX(), Singletons.player.getY(), 3, true, false);
				
				// If no free location is found, the turn passes without marking any hero as
				// spawned.
				if (loc != null) {
					Undead undead = null;
					
					// Each case logs the King's call using that hero's entry in
					// Achievements.HEROES, marks the matching event completed on the player, and
					// creates the named ghost.
					switch (unspawnedHero) {
						case Player.GameEvent.ARNOLD_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[0]), false);
							Singletons.player.setCompleted(Player.GameEvent.ARNOLD_SPAWNED, true);
							undead = new Undead("Ghost of Arnold");
							break;
						case Player.GameEvent.BRUCE_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", getLocalizedName(), Achievements.HEROES[1]), false);
							Singletons.player.setCompleted(Player.GameEvent.BRUCE_SPAWNED, true);
							undead = new Undead("Ghost of Bruce");
							break;
						case Player.GameEvent.DOLPH_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[2]), false);
							Singletons.player.setCompleted(Player.GameEvent.DOLPH_SPAWNED, true);
							undead = new Undead("Ghost of Dolph");
							break;
						case Player.GameEvent.JASON_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[3]), false);
							Singletons.player.setCompleted(Player.GameEvent.JASON_SPAWNED, true);
							undead = new Undead("Ghost of Jason");
							break;
						case Player.GameEvent.JEANNE_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[4]), false);
							Singletons.player.setCompleted(Player.GameEvent.JEANNE_SPAWNED, true);
							undead = new Undead("Ghost of Jeanne");
							break;
						case Player.GameEvent.LYMAN_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[5]), false);
							Singletons.player.setCompleted(Player.GameEvent.LYMAN_SPAWNED, true);
							undead = new Undead("Ghost of Lyman");
							break;
						case Player.GameEvent.NORRIS_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[6]), false);
							Singletons.player.setCompleted(Player.GameEvent.NORRIS_SPAWNED, true);
							undead = new Undead("Ghost of Norris");
							break;
						case Player.GameEvent.RANDY_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[7]), false);
							Singletons.player.setCompleted(Player.GameEvent.RANDY_SPAWNED, true);
							undead = new Undead("Ghost of Randy");
							break;
						case Player.GameEvent.SYLVIE_SPAWNED:
							Singletons.combatLog.println("$1"+Localization.getString(StrCat.CreatureLogs, "%s yells: %s, come forth and fulfill your oath!", this.getLocalizedName(), Achievements.HEROES[8]), false);
							Singletons.player.setCompleted(Player.GameEvent.SYLVIE_SPAWNED, true);
							undead = new Undead("Ghost of Sylvie");
							break;
					}
					
					// The ghost is placed only if it was created and has health above zero; the
					// event stays marked either way.
					if (undead != null && undead.getHealth() > 0) {
						ParticleEffects.showScrollEffect(4L, loc.x, loc.y, 0);
						// Status effect 67 is applied to the ghost before it is added to the area.
						undead.getEffects().addStatusEffect(67, 1, 0, null, false);
						Singletons.area.addCreature(undead, loc.x, loc.y);
						// Friends and enemies are copied before the ghost is added as a friend, so
						// the new ghost shares the King's alliances.
						this.copyFriendsToFriend(undead);
						this.copyEnemiesToFriend(undead);
						this.addFriend(undead);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Creates a Xml list of all the King's properties.
		/// Mainly used to produce the list from which to read from when loading the game.
		/// </summary>
		/// <returns>
		/// The King list.
		/// </returns>
		public static XMLTree createKingList()
		{
			// The list is built in code rather than read from a file: one "class" node named
			// "King" whose attributes set its type flags, kill experience, light radius and stats
			// at the listed levels.
			XMLTree kingList = new XMLTree("<list name=\"King list\"/>");
			kingList.getRoot().addChild(new XMLNode("class"));
			XMLNode xml = kingList.getRoot().getLastChild();

			xml.addAttribute("name", "King");
			xml.addAttribute("type", "Caster,Ranged,Medium,Fast,Sentry,Hostile,Humanoid,Cloaked,Purple");
			xml.addAttribute("killexp", "20");
			xml.addAttribute("lightrd", "2");
			xml.addAttribute("level1", "7,7,7,7,0,0,0,0,0,0");
			xml.addAttribute("level2", "7,7,8,7,0,0,0,0,0,0");
			xml.addAttribute("level5", "7,8,8,7,0,0,0,0,0,0");
			xml.addAttribute("level8", "7,8,9,7,0,0,0,0,0,0");
			xml.addAttribute("level11", "7,9,9,7,0,0,0,0,0,0");
			xml.addAttribute("level14", "7,9,10,7,0,0,0,0,0,0");
			xml.addAttribute("level17", "7,10,10,7,1,1,1,1,1,1");
			xml.addAttribute("level20", "7,10,11,7,1,1,1,1,1,1");
			// Talent and spell entries are written as names obtained from the constants, not as
			// the raw numbers.
			xml.addAttribute("talent0", Rogue.Logic.Knowledge.Talents.getName(RANGED));
			xml.addAttribute("talent1", Rogue.Logic.Knowledge.Talents.getName(UNDEAD));
			xml.addAttribute("talent2", Rogue.Logic.Knowledge.Talents.getName(CASTER));
			xml.addAttribute("talent3", Rogue.Logic.Knowledge.Talents.getName(MISS_TURN));
			xml.addAttribute("talent4", Rogue.Logic.Knowledge.Talents.getName(2097152L));
			xml.addAttribute("talent5", Rogue.Logic.Knowledge.Talents.getName(KNOWN));
			xml.addAttribute("spell0", Rogue.Logic.Knowledge.Spells.getName(MONSTER));
			xml.addAttribute("spell1", Rogue.Logic.Knowledge.Spells.getName(ILLUSION));
			xml.addAttribute("spell2", Rogue.Logic.Knowledge.Spells.getName(HOSTILE));
			xml.addAttribute("spell3", Rogue.Logic.Knowledge.Spells.getName(CLOAKED));
			xml.addAttribute("spell4", Rogue.Logic.Knowledge.Spells.getName(FACE_COVER));
			// Each effect entry is "name,duration,value"; the duration 100*60 is written out as
			// 6000.
			xml.addAttribute("effect0", Effects.getName(1)+ ","+ 100*60 + ",5");
			xml.addAttribute("effect1", Effects.getName(2)+ ","+ 100*60 + ",5");
			xml.addAttribute("effect2", Effects.getName(9)+ ","+ 100*60 + ",5");
			// The keys ending in "*" assign the named gear pieces to their equipment slots.
			xml.addAttribute("pri_mh*", "Royal Mace");
			xml.addAttribute("helmet*", "Royal Helm");
			xml.addAttribute("armour*", "Royal Armour");
			xml.addAttribute("spldrs*", "Dark Iron Spaulders");
			xml.addAttribute("vmbrcs*", "Dark Iron Vambraces");
			xml.addAttribute("gloves*", "Dark Iron Gauntlets");
			xml.addAttribute("boots*", "Dark Iron Sabatons");
			
			return kingList;
		}
	}
}
