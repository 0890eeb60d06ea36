/*
 * Defines the large quest-boss creatures: a named constructor or XML load gives Gurmur or Badakath
 * a multi-tile footprint and, for the named constructor, fixed equipment. Friendliness and
 * hostility lists depend on which boss it is, and finishTurn runs a one-time full heal below half
 * health plus Badakath's later earthquakes. createBossList builds the XML class data for both
 * bosses.
 */
using System;

using Jaldalin.XML;

using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

using static Rogue.Logic.Creatures.Player;
using static Rogue.Logic.Knowledge.Spells;

using StrCat = Rogue.StrCat;

namespace Rogue.Logic.Creatures
{
	public class Boss : Creature
	{
		/// <summary>
		/// Footprint box in tiles; centerX/centerY is the boss's own tile inside it, counted from
		/// the box's top-left corner.
		/// </summary>
		private int width, height, centerX, centerY;
		/// <summary>
		/// Indexed [row, column], that is [y, x]; a cell counts as part of the body only when it
		/// holds 1.
		/// </summary>
		private int[,] hitbox;

		public Boss() : base(CreatureType.Boss)
		{
			setName("Boss");
			this.width = 1;
			this.height = 1;
			setLevel(20);
			initEverything();
			this.initVariables(getName());
		}

		public Boss(string name) : base(CreatureType.Boss)
		{
			setName("Boss");
			this.width = 1;
			this.height = 1;
			setLevel(20);
			initEverything(name);
			this.initVariables(name);

			// Health and energy are set to their maxima only after the items are equipped, so the
			// maxima read here are the ones in effect with the items on.
			if (name != null)
			{
				if (name.CompareTo("Gurmur") == 0)
				{
					createAndEquipStaticAmulet("Amulet of Protection", 83886080L);
					createAndEquipStaticRing("Ring of Regeneration", 83886080L, false);
					createAndEquipStaticRing("Ring of Regeneration", 83886080L, true);
				}
				if (name.CompareTo("Badakath") == 0)
				{
					createAndEquipStaticAmulet("Amulet of Protection", 83886080L);
					createAndEquipStaticRing("Ring of Underdog", 83886080L, false);
					createAndEquipStaticRing("Ring of Underdog", 83886080L, true);
				}
				setHealth(getMaxHealth());
				setEnergy(getMaxEnergy());
			}
		}

		/// <summary>
		/// Re-running initVariables gives the copy its own footprint and hitbox array, built again
		/// from its name.
		/// </summary>
		public Boss(Boss boss) : base(boss)
		{
			initVariables(getName());
		}

		public Boss(XMLNode node) : base(CreatureType.Boss)
		{
			fromXMLNode(node);
		}

		/// <summary>
		/// Only the exact names "Gurmur" and "Badakath" change the footprint; any other name leaves
		/// the current width, height, center and hitbox untouched.
		/// </summary>
		private void initVariables(string name)
		{
			if (name != null)
			{
				if (name.CompareTo("Gurmur") == 0)
				{
					this.width = 5;
					this.height = 5;
					this.centerX = 2;
					this.centerY = 2;
					int[,] temp =
					{
						{0,0,0,0,0},{1,1,1,1,1},{1,1,1,1,1},{0,1,1,1,0},{0,1,1,1,0},
					};
					this.hitbox = temp;
				}
				else if (name.CompareTo("Badakath") == 0)
				{
					this.width = 5;
					this.height = 5;
					this.centerX = 2;
					this.centerY = 2;
					int[,] temp =
					{
						{0,0,1,1,1},{1,1,1,1,1},{1,1,1,1,1},{1,1,0,1,1},{0,0,0,1,1},
					};
					this.hitbox = temp;
				}
			}
		}

		public override Creature duplicate()
		{
			return new Boss(this);
		}

		public override void fromXMLNode(XMLNode node)
		{
			// The base load runs first, then the "name" attribute of the same node picks the
			// footprint.
			base.fromXMLNode(node);
			if (node != null)
			{
				initVariables(node.getAttribute("name"));
			}
		}

		/// <summary>
		/// The base rule is checked first, so this method only adds allies: Gurmur also counts
		/// snakes, lashers and slicers as allies, and Badakath counts Verman, giant rats, rat
		/// swarms and demonrats.
		/// </summary>
		public override bool isFriendlyTowards(Creature creature)
		{
			if (base.isFriendlyTowards(creature))
			{
				return true;
			}
			if (isInstanceOf("gurmur"))
			{
				if
				(
					creature.isInstanceOf("snake") || creature.isInstanceOf("lasher") ||
					creature.isInstanceOf("slicer")
				)
				{
					return true;
				}
			}
			if (isInstanceOf("badakath"))
			{
				if
				(
					creature is Verman || creature.isInstanceOf("giant rat") ||
					creature.isInstanceOf("rat swarm") || creature.isInstanceOf("demonrat")
				)
				{
					return true;
				}
			}
			return false;
		}

		public override bool isHostileTowards(Creature creature)
		{
			if (base.isHostileTowards(creature))
			{
				return true;
			}
			// Dogs, loot hoarders and winged statues are exempt from the boss-specific hostility
			// that follows, though a true result from the base check above still applies to them.
			if (creature != null)
			{
				if
				(
					creature.isInstanceOf("dog") || creature.isInstanceOf("loot hoarder") ||
					creature.isInstanceOf("winged statue")
				)
				{
					return false;
				}
				// Gurmur and Badakath are hostile to every creature outside their own ally list;
				// any other boss is hostile only when the base rule says so.
				if (isInstanceOf("gurmur"))
				{
					if
					(
						!creature.isInstanceOf("snake") && !creature.isInstanceOf("lasher") &&
						!creature.isInstanceOf("slicer")
					)
					{
						return true;
					}
				}
				if (isInstanceOf("badakath"))
				{
					if
					(
						!(creature is Verman) && !creature.isInstanceOf("giant rat") &&
						!creature.isInstanceOf("rat swarm") && !creature.isInstanceOf("demonrat")
					)
					{
						return true;
					}
				}
			}
			return false;
		}

		public int getWidth()
		{
			return width;
		}

		public int getHeight()
		{
			return height;
		}

		public int getCenterX()
		{
			return centerX;
		}

		public int getCenterY()
		{
			return centerY;
		}

		/// <summary>
		/// Converts the world tile to box coordinates. Example: a Gurmur at (10,10) with center
		/// (2,2) has its box start at (8,8), so tile (9,10) gives xx=1, yy=2 and reads
		/// hitbox[2,1]=1, which is true. Tile (10,8) gives yy=0, the all-zero top row, which is
		/// false.
		/// </summary>
		public bool isLocatedOver(int x, int y)
		{
			int xx = x - (getX() - centerX);
			int yy = y - (getY() - centerY);

			// Bounds are checked before indexing, so tiles outside the box never touch the array;
			// with no hitbox every cell of the box counts.
			return (xx >= 0 && yy >= 0 && xx < width && yy < height && (hitbox == null || hitbox[yy, xx] == 1));
		}

		public override int getHealthMultiplier()
		{
			if (isInstanceOf("gurmur"))
			{
				return 20;
			}
			if (isInstanceOf("badakath"))
			{
				return 20;
			}
			return 1;
		}

		/// <summary>
		/// The first occupied slot in the order 6, 7, 8 decides the level, so with slots 6 and 8
		/// both filled the result is 3; no items, or a boss other than Gurmur, gives 0.
		/// </summary>
		public int getPowerLevel()
		{
			if (isInstanceOf("gurmur"))
			{
				if (getEquippedItem(6) != null)
				{
					return 3;
				}
				if (getEquippedItem(7) != null)
				{
					return 2;
				}
				if (getEquippedItem(8) != null)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Removes at most one item per call, in the same slot order as getPowerLevel, so each call
		/// lowers that level by one step and logs a matching message.
		/// </summary>
		public void removePowerUp()
		{
			if (isInstanceOf("gurmur"))
			{
				Item item = getEquippedItem(6);

				if (item != null)
				{
					getEquipment().removeItem(item);
					Singletons.combatLog.println("$6" + Localization.getString
						(StrCat.CreatureLogs, "You feel as if there is no hope remaining."), false);
					return;
				}
				item = getEquippedItem(7);
				if (item != null)
				{
					getEquipment().removeItem(item);
					Singletons.combatLog.println("$6" + Localization.getString
						(StrCat.CreatureLogs, "You feel as if there is still some hope remaining."), false);
					return;
				}
				item = getEquippedItem(8);
				if (item != null)
				{
					getEquipment().removeItem(item);
					Singletons.combatLog.println("$6" + Localization.getString
						(StrCat.CreatureLogs, "You feel as if a shadow has been lifted from your shoulders."), false);
				}
			}
		}

		public override void finishTurn()
		{
			if (isInstanceOf("gurmur"))
			{
				int x = 17, y = 20;
				// Integer half of max health; the POWER_UP_1 property is set at the end of the
				// block, so this heal-and-teleport happens only once per boss.
				if (getHealth() < getMaxHealth() / 2 && !getProperty(POWER_UP_1))
				{
					adjustHealth(getMaxHealth() - getHealth());
					// Any non-player creature on the target tile is killed first so the player can
					// be placed there.
					Creature creature = Singletons.area.getCreature(x, y);
					if (creature != null && creature != Singletons.player)
					{
						creature.killInstantly();
					}
					Singletons.player.setLocation(x, y);
					Actions.handleTileEntry(Singletons.player, x, y);
					ParticleEffects.showScrollEffect(128L, x, y, 0);
					Singletons.combatLog.println(Localization.getString
						(StrCat.ScrollLogs, "Poof, you have been dislocated."), false);
					// The second argument is D3+2 when the player has any haste effect and 2
					// otherwise.
					Singletons.player.getEffects().addStatusEffect(84,
						Singletons.player.getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, 5, getID(), false);
					setProperty(POWER_UP_1, true);
				}
			}
			else if (isInstanceOf("badakath"))
			{
				// Same one-time heal trigger as Gurmur; the earthquake branch below only starts on
				// turns after the flag has been set.
				if (getHealth() < getMaxHealth() / 2 && !getProperty(POWER_UP_1))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,
						"%s casts an unknown spell.",
						new object[]{ getLocalizedName() }), false);
					ParticleEffects.showSpellEffect(64L, getX(), getY());
					adjustHealth(getMaxHealth() - getHealth());
					SoundDefines.playSound(Sound.BadakathWins);
					setProperty(POWER_UP_1, true);
				}
				else if (getProperty(POWER_UP_1))
				{
					// Lower health lowers the roll needed on a D6. Example: max 100 and health 30
					// fails 30<=20 but passes 30<=40, so maxRoll is 3 and the quake fires on a
					// roll of 3 to 6. Above four fifths of max health it needs a 6.
					int maxRoll = 6, health = getHealth(), healthMax = getMaxHealth();
					if (health <= healthMax / 5)
					{
						maxRoll = 2;
					}
					else if (health <= 2 * healthMax / 5)
					{
						maxRoll = 3;
					}
					else if (health <= 3 * healthMax / 5)
					{
						maxRoll = 4;
					}
					else if (health <= 4 * healthMax / 5)
					{
						maxRoll = 5;
					}
					if (Dice.roll("D6") >= maxRoll)
					{
						Singletons.areaAnim.earthquake(this);
						SoundDefines.playSound(Sound.Earthquake);
						SoundDefines.playSound(Sound.BadakathWins);
						Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs,
							"%s casts an unknown spell.",
							new object[]{ getLocalizedName() }), false);
					}
				}
			}

			// The base turn handling runs after the boss-specific effects on every turn, whichever
			// branch was taken.
			base.finishTurn();
		}

		public static XMLTree createBossList()
		{
			XMLTree xmltree = new XMLTree("<list name=\"Boss list\"/>");

			// Each addChild is followed by getLastChild to reach the node just added before its
			// attributes are filled in.
			xmltree.getRoot().addChild(new XMLNode("class"));
			{
				XMLNode temp = xmltree.getRoot().getLastChild();
				temp.addAttribute("name", "Gurmur");
				temp.addAttribute("alias", "Gurmur");
				temp.addAttribute("type", "Melee,Huge,Beast,Immobile,Monster,Hostile,QuestBoss");
				temp.addAttribute("lightrd", "3");
				temp.addAttribute("level1", "12,8,14,8,2,10,10,10,10,10");
				temp.addAttribute("level2", "13,8,14,8,2,10,10,10,10,10");
				temp.addAttribute("level5", "14,8,14,8,3,11,11,11,11,11");
				temp.addAttribute("level8", "14,8,15,8,4,12,12,12,12,12");
				temp.addAttribute("level11", "15,8,15,8,5,13,13,13,13,13");
				temp.addAttribute("level14", "15,8,16,8,6,14,14,14,14,14");
				temp.addAttribute("level17", "16,8,16,8,7,15,15,15,15,15");
				// Level rows are listed only at levels 1, 2, 5, 8 and so on up to 20; the two
				// bosses share the same stat rows and loot dice.
				temp.addAttribute("level20", "16,9,16,8,8,16,16,16,16,16");
				temp.addAttribute("talent0", Talents.getName(UNDEAD));
				temp.addAttribute("talent1", Talents.getName(128L));
				temp.addAttribute("talent2", Talents.getName(BEAST));
				temp.addAttribute("talent3", Talents.getName(MISS_TURN));
				temp.addAttribute("pri_mh*", Weapon.GIANT_TENTACLE.getName());
				temp.addAttribute("movesnd", 117.ToString());
				temp.addAttribute("texture", "0");
				temp.addAttribute("coins", "9D6");
				temp.addAttribute("jaldalin", "2D3");
				temp.addAttribute("runes", "2D3");
				temp.addAttribute("charms", "D3");
				temp.addAttribute("killexp", "100");
			}

			xmltree.getRoot().addChild(new XMLNode("class"));
			{
				XMLNode temp = xmltree.getRoot().getLastChild();
				temp.addAttribute("name", "Badakath");
				temp.addAttribute("alias", "Badakath");
				// Unlike Gurmur, this entry is typed Caster, takes RANGED instead of MISS_TURN and
				// lists three spells; its weapon, move sound and texture also differ.
				temp.addAttribute("type", "Caster,Huge,Beast,Immobile,Monster,Hostile,QuestBoss");
				temp.addAttribute("lightrd", "3");
				temp.addAttribute("level1", "12,8,14,8,2,10,10,10,10,10");
				temp.addAttribute("level2", "13,8,14,8,2,10,10,10,10,10");
				temp.addAttribute("level5", "14,8,14,8,3,11,11,11,11,11");
				temp.addAttribute("level8", "14,8,15,8,4,12,12,12,12,12");
				temp.addAttribute("level11", "15,8,15,8,5,13,13,13,13,13");
				temp.addAttribute("level14", "15,8,16,8,6,14,14,14,14,14");
				temp.addAttribute("level17", "16,8,16,8,7,15,15,15,15,15");
				temp.addAttribute("level20", "16,9,16,8,8,16,16,16,16,16");
				temp.addAttribute("talent0", Talents.getName(UNDEAD));
				temp.addAttribute("talent1", Talents.getName(128L));
				temp.addAttribute("talent2", Talents.getName(BEAST));
				temp.addAttribute("talent3", Talents.getName(RANGED));
				temp.addAttribute("spell0", Spells.getName(POWER_UP_5));
				temp.addAttribute("spell1", Spells.getName(POWER_UP_1));
				temp.addAttribute("spell2", Spells.getName(WOLF_FORM));
				temp.addAttribute("pri_mh*", Weapon.GIANT_CLAW.getName());
				temp.addAttribute("movesnd", 118.ToString());
				temp.addAttribute("texture", "5");
				temp.addAttribute("coins", "9D6");
				temp.addAttribute("jaldalin", "2D3");
				temp.addAttribute("runes", "2D3");
				temp.addAttribute("charms", "D3");
				temp.addAttribute("killexp", "100");
			}

			return xmltree;
		}
	}
}
