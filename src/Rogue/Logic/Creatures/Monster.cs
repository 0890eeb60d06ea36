/*
 * Defines the Monster creature: constructors that build it from scratch, by name, by copy or from
 * saved XML; the rules that decide which creatures it treats as friends or foes; and per-turn
 * behaviour for demonrats, Skaldir and Peargele. Most behaviour branches on isInstanceOf checks
 * against lowercase kind names, so one class covers many monster kinds, while the constructor's
 * extra gear is keyed on the exact display name. finishTurn flips the offhand field each turn, and
 * getMainHandItem reads it to alternate weapons. Boss phases are remembered through POWER_UP
 * properties, so each fires at most once. The static spawn helpers place burrowing monsters and
 * displace or kill the tile's occupant, and createMonsterList builds the XML class table of every
 * kind's stats, talents, weapons and drops.
 */
using Jaldalin.Utils;
using Jaldalin.XML;

using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// A creature of CreatureType.Monster that also implements Familiar. Besides the base Creature
	/// state it keeps an owner name that the copy constructor and toXMLTree carry along, a
	/// turn-parity flag for weapon alternation, a bearhand flag and a running frost-damage total.
	/// </summary>
	public class Monster: Creature, Familiar
	{
		/// <summary>
		/// Upper bound for the Immortal top-up in addEnemy. The loop starts at the area's current
		/// Immortal count and stops here, so with 5 already present it runs 3 times (i = 5, 6, 7),
		/// and with 8 or more it does not run at all.
		/// </summary>
		private const int MAX_IMMORTALS = 8;

		/// <summary>
		/// Owner name held as a plain string. The copy constructor copies it, toXMLTree writes it
		/// as the owner attribute only when it is non-null, and fromXMLNode reads it back from the
		/// same attribute.
		/// </summary>
		private string owner;
		/// <summary>
		/// offhand is flipped at the end of every turn and makes getMainHandItem hand back the
		/// offhand item on alternate turns. bearhand is only stored and read, through setBearhand
		/// and isBearhand.
		/// </summary>
		private bool offhand, bearhand;
		/// <summary>
		/// Frost damage summed by addFrostDamage. isFrozenToDeath compares this total against
		/// maximum health, independent of current health.
		/// </summary>
		private int frostDamage;

		/// <summary>
		/// Builds an unnamed monster. It follows the same setName, setRandomLevel and
		/// initEverything order as the named constructor, but calls initEverything without a name
		/// and adds no special gear.
		/// </summary>
		public Monster(): base(CreatureType.Monster)
		{
			setName("Monster");
			setRandomLevel();
			initEverything();
		}

		/// <summary>
		/// Builds a monster of the given kind, then adds fixed equipment for a few boss and special
		/// names. The name checks use CompareTo == 0, so only an exact full-name match gets the
		/// extras; a longer string that merely contains the name does not. The rest of the class
		/// matches kinds through isInstanceOf instead.
		/// </summary>
		public Monster(string name): base(CreatureType.Monster)
		{
			// setName receives the placeholder "Monster" here, and the requested name is handed to
			// initEverything instead.
			setName("Monster");
			setRandomLevel();
			initEverything(name);

			// A null name skips every name-specific block below. initEverything has already been
			// called with that null by this point.
			if(name != null)
			{
				if(name.CompareTo("Dreadlord Nabon") == 0)
				{
					// The amulet and rings come from helpers that create and equip static items.
					// The same numeric argument is passed to every amulet call, another shared one
					// to every ring call, and the two ring calls differ only in their final
					// true/false argument. All of these values are used as they stand.
					createAndEquipStaticAmulet("Amulet of Protection", 4196352L);
					createAndEquipStaticRing("Ring of Elements", 83886080L, false);
					createAndEquipStaticRing("Ring of Immunity", 83886080L, true);

					// Both the BLOODLINES switch and the DRAIN_THE_SWAMP achievement must hold.
					// Otherwise Dreadlord Nabon starts with only the amulet and the two rings.
					if(Singletons.BLOODLINES && Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP))
					{
						// Pendant for Archie in case you haven't acquired it yet
						getItemArray().addItem(Item.createItem("Glowing Pendant", true));
					}
				}
				else if(name.CompareTo("Triggered Demonrat") == 0)
				{
					// Triggered Demonrat gets the same amulet and ring set as Dreadlord Nabon, but
					// never the pendant.
					createAndEquipStaticAmulet("Amulet of Protection", 4196352L);
					createAndEquipStaticRing("Ring of Elements", 83886080L, false);
					createAndEquipStaticRing("Ring of Immunity", 83886080L, true);
				}
				else if(name.CompareTo("Dancing weapon") == 0)
				{
					// A dancing weapon's starting items are made uncursed, undamaged and static.
					// Either hand may be empty, hence the null checks on both.
					Item mainhand = base.getMainHandItem();

					if (mainhand != null)
					{
						mainhand.setCursed(false);
						mainhand.setDamaged(false);
						mainhand.setStatic(true);
					}

					// base.getOffhandItem bypasses this class's override, which returns null for
					// anything that is not a troll. Without the base call the dancing weapon's
					// second item would never be reached here.
					Item offhand = base.getOffhandItem();

					if (offhand != null)
					{
						offhand.setCursed(false);
						offhand.setDamaged(false);
						offhand.setStatic(true);
					}
				}
				else if(name.CompareTo("Skaldir") == 0)
				{
					// Skaldir and Indivis the Fair share one loadout: the amulet plus Ring of
					// Bloodlust and Ring of Underdog, with the same ring arguments as the other
					// bosses.
					createAndEquipStaticAmulet("Amulet of Protection", 4196352L);
					createAndEquipStaticRing("Ring of Bloodlust", 83886080L, false);
					createAndEquipStaticRing("Ring of Underdog", 83886080L, true);
				}
				else if(name.CompareTo("Calfaxx") == 0)
				{
					createAndEquipStaticAmulet("Amulet of Protection", 4196352L);

					// Calfaxx gets no rings but carries a Scroll of Time Warp in its inventory.
					// The scroll is marked identified before it is added.
					Item scroll = Item.createItem("Scroll of Time Warp", true);

					scroll.setIdentified(true);
					getItemArray().addItem(scroll);
				}
				else if(name.CompareTo("Indivis the Fair") == 0)
				{
					createAndEquipStaticAmulet("Amulet of Protection", 4196352L);
					createAndEquipStaticRing("Ring of Bloodlust", 83886080L, false);
					createAndEquipStaticRing("Ring of Underdog", 83886080L, true);
				}
				else if(name.CompareTo("Peargele") == 0)
				{
					// Peargele receives only the amulet and no rings or extra items.
					createAndEquipStaticAmulet("Amulet of Protection", 4196352L);
				}
			}
		}

		/// <summary>
		/// Copy constructor used by duplicate. base(monster) copies the Creature part, and owner is
		/// then copied here from the source monster.
		/// </summary>
		public Monster(Monster monster): base(monster)
		{
			owner = monster.owner;
		}

		/// <summary>
		/// Loads a monster from saved XML. This constructor skips setName, setRandomLevel and
		/// initEverything and restores state only through fromXMLNode.
		/// </summary>
		public Monster(XMLNode node): base(CreatureType.Monster)
		{
			fromXMLNode(node);
		}

		/// <summary>
		/// Serialises through the base tree, then adds owner as an attribute on the root node. A
		/// monster without an owner is saved with no owner attribute at all.
		/// </summary>
		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();

			if(owner != null)
			{
				tree.getRoot().addAttribute("owner", owner);
			}

			return tree;
		}

		/// <summary>
		/// Restores base state first, then reads owner from the same node. A null node leaves owner
		/// unchanged, which for the XML constructor means it stays null.
		/// </summary>
		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);

			if(node != null)
			{
				owner = node.getAttribute("owner");
			}
		}

		/// <summary>
		/// Returns a new Monster built by the copy constructor, so the copy carries the owner name
		/// along with the base state.
		/// </summary>
		public override Creature duplicate()
		{
			return new Monster(this);
		}

		public string getOwner()
		{
			return owner;
		}

		public void setOwner(string owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Returns true if the base rule already says friendly. Otherwise only the first branch
		/// that matches this monster's own kind is consulted, so a monster matching two kinds uses
		/// whichever comes earlier in the chain. A null creature skips the kind rules and is
		/// friendly only if the base says so.
		/// </summary>
		public override bool isFriendlyTowards(Creature creature)
		{
			if(base.isFriendlyTowards(creature)) return true;

			if(creature != null)
			{
				if(isInstanceOf("bear"))
				{
					// Cave bears are friendly towards beasts and other cave bears
					if(creature is Beast || creature.isInstanceOf("bear")) return true;
				}
				else if(isInstanceOf("drake"))
				{
					// Drakes are friendly towards beasts and drakes
					if(creature is Beast || creature.isInstanceOf("drake")) return true;
				}
				else if(isInstanceOf("floater"))
				{
					// Floaters are friendly towards beasts and floaters
					if(creature is Beast || creature.isInstanceOf("floater")) return true;
				}
				else if(isInstanceOf("infernal"))
				{
					// Infernals are friendly towards daemons
					if(creature is Daemon || creature.isDaemon()) return true;
				}
				else if(isInstanceOf("mamalob") || isInstanceOf("papalob"))
				{
					// Lobos are friendly towards beasts, orcs and other lobos
					if(creature is Beast || creature is Orc || creature.isInstanceOf("mamalob") || creature.isInstanceOf("papalob")) return true;
				}
				else if(isInstanceOf("troll"))
				{
					// Trolls are friendly towards beasts, orcs and other trolls
					if(creature is Beast || creature is Orc || creature.isInstanceOf("troll")) return true;
				}
				else if(isInstanceOf("wraith") || isInstanceOf("banshee"))
				{
					// Wraith and banshees are friendly towards beasts, undead creatures and other wraith and banshees
					if(creature is Beast || creature is Undead || creature.isUndead()) return true;
				}
				else if(isInstanceOf("glutopod"))
				{
					// Glutopods are friendly towards beasts and other glutopods
					if(creature is Beast || creature.isInstanceOf("glutopod")) return true;
				}
				else if(isInstanceOf("lasher") || isInstanceOf("slicer"))
				{
					// Lashers and slicers side with any Boss, with snakes, and with other lashers
					// and slicers. Unlike most branches, Beast is not in this list.
					if(creature is Boss || creature.isInstanceOf("snake") || creature.isInstanceOf("lasher") || creature.isInstanceOf("slicer")) return true;
				}
				else if(isInstanceOf("dweller") || isInstanceOf("lurker"))
				{
					// Dwellers and lurkers side only with snakes and with each other here. Bosses
					// are not included, unlike in the lasher branch above.
					if(creature.isInstanceOf("snake") || creature.isInstanceOf("dweller") || creature.isInstanceOf("lurker")) return true;
				}
				else if(isElemental() && creature.isElemental())
				{
					// Elementals are friendly towards elemental creatures with matching elemental aura
					if((hasFireAura() && creature.hasFireAura()) ||
						(hasFrostAura() && creature.hasFrostAura()) ||
						(hasShockAura() && creature.hasShockAura()) ||
						(hasPoisonAura() && creature.hasPoisonAura()) ||
						(hasDiseaseAura() && creature.hasDiseaseAura()))
					{
						// Any single shared aura is enough. A creature with fire and shock auras
						// is friendly towards one with only a shock aura. If either side is not
						// elemental, the chain moves on to the Nabon and demonrat checks.
						return true;
					}
				}
				else if(isInstanceOf("dreadlord nabon"))
				{
					// Dreadlord Nabon sides with beasts and with undead, whether undead by class
					// or by isUndead.
					if (creature is Beast || creature is Undead || creature.isUndead())
					{
						return true;
					}
				}
				else if(isInstanceOf("demonrat"))
				{
					// Demonrats are friendly towards all rats, vermen and bosses
					if (creature is Boss || creature is Verman || creature.isInstanceOf("giant rat") || creature.isInstanceOf("rat swarm") || creature.isInstanceOf("demonrat")) return true;
				}
			}

			// Reached when no kind rule matched or the creature was null.
			return false;
		}

		/// <summary>
		/// Decides hostility in a fixed order. A Dreadlord Nabon whose dialogue has not been shown
		/// is never a target. Next, the base rule can make the answer true. After that, several
		/// exemptions return false, and the kind branches mirror isFriendlyTowards in reverse. The
		/// exemptions only stop this method from adding hostility; they cannot undo a true from the
		/// base rule.
		/// </summary>
		public override bool isHostileTowards(Creature creature)
		{
			// This check runs before the base rule, so even a creature the base would call hostile
			// is left alone while Nabon's dialogue is unseen. When this monster is Nabon itself,
			// addEnemy has a related dialogue gate.
			if(creature != null && creature.isInstanceOf("dreadlord nabon") && !creature.isDialogueShown())
			{
				return false;
			}

			if(base.isHostileTowards(creature)) return true;

			if(creature != null)
			{
				// Dogs, loot hoarders and winged statues skip every kind rule below, though the
				// base rule may already have returned true.
				if(creature.isInstanceOf("dog") || creature.isInstanceOf("loot hoarder") || creature.isInstanceOf("winged statue"))
				{
					return false;
				}
				else if(creature is Player && !isHostile())
				{
					// Non-hostile monsters aren't hostile towards you
					return false;
				}
				else if(isFriend(Singletons.player) && creature.isFriend(Singletons.player))
				{
					// Friendly monsters aren't hostile towards friendly creatures
					return false;
				}
				else if(isInstanceOf("bear"))
				{
					// Cave bears are hostile towards all except beasts and other cave bears
					if(!(creature is Beast) && !creature.isInstanceOf("bear") && !creature.isBearForm()) return true;
				}
				else if(isInstanceOf("drake"))
				{
					// Drakes are hostile towards all except beasts and other drakes
					if(!(creature is Beast) && !creature.isInstanceOf("drake")) return true;
				}
				else if(isInstanceOf("floater"))
				{
					// Floaters are hostile towards all except beasts and other floaters
					if(!(creature is Beast) && !creature.isInstanceOf("floater")) return true;
				}
				else if(isInstanceOf("infernal"))
				{
					// Infernals are hostile towards all except daemons
					if(!(creature is Daemon) && !creature.isDaemon()) return true;
				}
				else if(isInstanceOf("mamalob") || isInstanceOf("papalob"))
				{
					// Lobos are hostile towards all except beasts, orcs and other lobos
					if(!(creature is Beast) && !(creature is Orc) && !creature.isInstanceOf("mamalob") && !creature.isInstanceOf("papalob")) return true;
				}
				else if(isInstanceOf("troll"))
				{
					// Trolls are hostile towards all except beasts, orcs and other trolls
					if(!(creature is Beast) && !(creature is Orc) && !creature.isInstanceOf("troll")) return true;
				}
				else if(isInstanceOf("wraith") || isInstanceOf("banshee"))
				{
					// Wraith and banshees are hostile towards all except beasts, undead creatures and other wraith and banshees
					if(!(creature is Beast) && !(creature is Undead) && !creature.isUndead()) return true;
				}
				else if(isInstanceOf("glutopod"))
				{
					// Glutopods are hostile towards all except beasts and other glutopods
					if(!(creature is Beast) && !creature.isInstanceOf("glutopod")) return true;
				}
				else if(isInstanceOf("lasher") || isInstanceOf("slicer"))
				{
					// Lashers and slicers spare bosses, snakes and their own kinds, and are
					// hostile to everything else, other beasts included.
					if(!(creature is Boss) && !(creature.isInstanceOf("snake")) && !creature.isInstanceOf("lasher") && !creature.isInstanceOf("slicer")) return true;
				}
				else if(isInstanceOf("dweller") || isInstanceOf("lurker"))
				{
					// Dwellers and lurkers spare only snakes and their own two kinds.
					if(!creature.isInstanceOf("snake") && !creature.isInstanceOf("dweller") && !creature.isInstanceOf("lurker")) return true;
				}
				else if(isElemental())
				{
					// Elementals are hostile towards all compatible creatures except elemental creatures with matching elemental aura
					if(!creature.isElemental() ||
						(hasFireAura() && !creature.hasFireAura()) ||
						(hasFrostAura() && !creature.hasFrostAura()) ||
						(hasShockAura() && !creature.hasShockAura()) ||
						(hasPoisonAura() && !creature.hasPoisonAura()) ||
						(hasDiseaseAura() && !creature.hasDiseaseAura()))
					{
						// Hostile when the other creature is not elemental or lacks any aura this
						// one has. A fire-and-shock elemental is hostile towards a shock-only one,
						// even though isFriendlyTowards calls the same pair friendly because one
						// aura matches. The shock-only one is not hostile back under this branch,
						// since its only aura is shared.
						return true;
					}
				}
				else if(isInstanceOf("dreadlord nabon"))
				{
					// Dreadlord Nabon is hostile towards all except beasts and undead creatures
					if (!(creature is Beast) && !(creature is Undead) && !creature.isUndead()) return true;
				}
				else if(isInstanceOf("demonrat"))
				{
					// Demonrats are hostile towards all except other demonrats, vermen, demonrat forms and certain kind of creatures
					if (!(creature is Boss) && !(creature is Verman) && !creature.isInstanceOf("giant rat") && !creature.isInstanceOf("rat swarm") && !creature.isInstanceOf("demonrat") && !creature.isDemonratForm()) return true;
				}
			}

			// No rule made this monster hostile.
			return false;
		}

		/// <summary>
		/// Returns the flag set by setBearhand. Nothing else in this class reads or writes it.
		/// </summary>
		public bool isBearhand() { return bearhand; }

		/// <summary>
		/// True once accumulated frost damage reaches maximum health. With max health 40, frost
		/// hits of 25 and 15 total 40 and make it true, whatever the current health is.
		/// </summary>
		public bool isFrozenToDeath() { return frostDamage >= getMaxHealth(); }

		/// <summary>
		/// Only Dreadlord Nabon reports the blessed ghost form.
		/// </summary>
		public override bool isBlessedGhostForm() { return isInstanceOf("dreadlord nabon"); }

		/// <summary>
		/// Trolls always use their real main hand. For other monsters, on turns when finishTurn has
		/// left offhand true and an offhand item exists, that item is returned as the main weapon,
		/// so a monster with two hand items alternates between them turn by turn. With no offhand
		/// item, the main hand is always returned.
		/// </summary>
		public override Item getMainHandItem()
		{
			if(isInstanceOf("troll")) return base.getMainHandItem();
			if (offhand && base.getOffhandItem() != null) return base.getOffhandItem();
			return base.getMainHandItem();
		}

		/// <summary>
		/// Only trolls expose an offhand item; every other monster reports none. A non-troll's
		/// second item therefore comes into play only through the alternation in getMainHandItem.
		/// </summary>
		public override Item getOffhandItem()
		{
			if(isInstanceOf("troll")) return base.getOffhandItem();
			return null;
		}

		/// <summary>
		/// Bosses get a fixed multiplier by kind, checked top to bottom: Calfaxx 40; Skaldir,
		/// Peargele and Dreadlord Nabon 20; Triggered Demonrat, Indivis the Fair and Archie 10.
		/// Every other monster gets 1.
		/// </summary>
		public override int getHealthMultiplier()
		{
			// Bosses
			if(isInstanceOf("calfaxx")) return 40;
			if(isInstanceOf("skaldir")) return 20;
			if(isInstanceOf("peargele")) return 20;
			if(isInstanceOf("dreadlord nabon")) return 20;
			if(isInstanceOf("triggered demonrat")) return 10;
			if(isInstanceOf("indivis the fair")) return 10;
			if(isInstanceOf("archie")) return 10;

			return 1;
		}

		/// <summary>
		/// Sets the flag read back by isBearhand and changes no other state.
		/// </summary>
		public void setBearhand(bool bearhand) { this.bearhand = bearhand; }

		/// <summary>
		/// Adds damage to the running total that isFrozenToDeath compares against maximum health.
		/// </summary>
		public void addFrostDamage(int damage) { frostDamage += damage; }

		/// <summary>
		/// When Dreadlord Nabon gains a creature that is not yet an enemy, it first spawns
		/// Immortals beside the nearest grave until the area holds MAX_IMMORTALS of them. It then
		/// registers the enemy only if its dialogue has been shown. Every other monster, and Nabon
		/// re-adding an existing enemy, goes straight to the base.
		/// </summary>
		public override void addEnemy(Creature creature)
		{
			if(isInstanceOf("dreadlord nabon") && !isEnemy(creature))
			{
				// The count is read once, before the loop. The number of attempts is therefore
				// MAX_IMMORTALS minus the Immortals present at the start (8 - 5 = 3). An attempt
				// that finds no grave, gets no adjacent location or creates no creature spawns
				// nothing and is not retried.
				for(int i = Singletons.area.getCreatureCount("Immortal"); i < Rogue.Logic.Creatures.Monster.MAX_IMMORTALS; i++)
				{
					// The grave lookup is repeated on every pass with the same arguments, measured
					// from this monster. The 24 and false values are passed to getNearestTile as
					// they stand.
					Tile grave = Singletons.area.getNearestTile(TileType.Grave, this, 24, false);

					if(grave != null)
					{
						// Each Immortal goes on a random location adjacent to that grave, so the
						// spawns gather around it.
						Location location = Singletons.area.getRandomAdjacentLocation(grave.getX(), grave.getY(), false);

						if(location != null)
						{
							Creature undead = Creature.createNamedCreature("Immortal", true);

							if(undead != null)
							{
								// The new Immortal is made an enemy of the player before it is
								// placed in the area.
								undead.addEnemy(Singletons.player);

								Singletons.area.addCreature(undead, location.x, location.y);
								// Each placed Immortal gets its own spell effect and spawn sound,
								// so three spawns play the sound three times.
								ParticleEffects.showSpellEffect(DAEMON, location.x, location.y, false);
								SoundDefines.playSound(Sound.SpawnUndead);
							}
						}
					}
				}

				// Until Nabon's dialogue has been shown, the enemy is not recorded and isEnemy
				// stays false. A later call with the same creature runs the spawn pass again and
				// tops up any Immortals removed in the meantime.
				if(!isDialogueShown()) return;
			}

			// Reached by every non-Nabon monster, by Nabon with an existing enemy, and by Nabon
			// after its dialogue has been shown.
			base.addEnemy(creature);
		}

		/// <summary>
		/// Runs the base turn end and flips the weapon-alternation flag. It then applies
		/// kind-specific behaviour: demonrat summoning or triggering, Skaldir's one-time undead
		/// summons and quest check, or Peargele's health-phase summons. Only one of these kind
		/// branches runs per call.
		/// </summary>
		public override void finishTurn()
		{
			base.finishTurn();

			// Flipping every turn yields the sequence true, false, true… starting from the field's
			// default of false, which getMainHandItem turns into weapon alternation.
			offhand = !offhand;

			if(isInstanceOf("demonrat"))
			{
				// Triggered demonrat has a chance to summon a friendly rat swarm or a giant rat
				if(isInstanceOf("triggered"))
				{
					// A D6 result of exactly 6 gives a one-in-six chance of summoning on each turn
					// end.
					if(Dice.roll("D6") == 6)
					{
						Location location = Singletons.area.getRandomAdjacentLocation(getX(), getY(), false);

						if(location != null)
						{
							Creature rat = null;

							// RNG.random(100) values below 50 pick a rat swarm and the rest a
							// giant rat, a roughly even split.
							if(RNG.random(100) < 50) rat = Creature.createNamedCreature("Rat swarm", true);
							else rat = Creature.createNamedCreature("Giant rat", true);

							if(rat != null)
							{
								// The same status effect 67 is applied here and to most creatures
								// this class spawns, though not to the Immortals. The value is
								// used as it stands.
								rat.getEffects().addStatusEffect(67, 1, 0);

								ParticleEffects.showSpellEffect(RIGHT_CLOAK, location.x, location.y, false);

								// addFriend is called on the demonrat itself, so the rat joins its
								// friends. The demonrat hostility rules already spare rat swarms
								// and giant rats.
								addFriend(rat);

								Singletons.area.addCreature(rat, location.x, location.y);
								Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s summons %s.", getLocalizedName(), rat.getPrefixedName(false)));
							}
						}
					}
				}
				// If a demonrat sees the player carrying a star spangled cap within range, the demonrat gets triggered
				else if(Singletons.player.getItemArray().contains("Star Spangled Cap"))
				{
					// Distance is measured per axis, so the trigger range is a 17 by 17 square
					// centred on the demonrat. A player 8 tiles away on both axes qualifies; 9 on
					// either axis does not. The player must also be visible to AI.canSee.
					int distX = System.Math.Abs(getX() - Singletons.player.getX());
					int distY = System.Math.Abs(getY() - Singletons.player.getY());

					if(distX <= 8 && distY <= 8 && AI.canSee(this, Singletons.player, false))
					{
						// The replacement is created with false as the second argument, unlike the
						// true used for every summoned creature in this class. If creation returns
						// null, the demonrat stays as it is and nothing else happens.
						Creature triggeredDemonrat = Creature.createNamedCreature("Triggered Demonrat", false);

						if(triggeredDemonrat != null)
						{
							// This demonrat is removed before the replacement is placed, so the
							// two never share the tile. The lines after it still read this
							// monster's getX and getY for the text, the effect and the placement.
							Singletons.area.removeCreature(this);

							// The status effect, combat text and log line all refer to the removed
							// demonrat, at its last position, before the new creature appears.
							getEffects().addStatusEffect(67, 1, 0);
							Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Triggered"), ColorDefines.RED, getX(), getY(), 1000);
							Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s seems somewhat triggered by your deplorable presence.", getLocalizedName()));

							triggeredDemonrat.getEffects().addStatusEffect(67, 1, 0);
							
							ParticleEffects.showSpellEffect(RIGHT_CLOAK, getX(), getY(), false);

							// The Triggered Demonrat takes the old demonrat's coordinates. Its
							// gear and health multiplier then come from its own kind rules.
							Singletons.area.addCreature(triggeredDemonrat, getX(), getY());
							SoundDefines.playSound(Sound.TriggerDemonrat);
						}
					}
				}
			}
			else if(isInstanceOf("skaldir"))
			{
				// Below 50% HP Skaldir raises undead dwarves on the corner decals once
				if(getHealth() < getMaxHealth()/2 && !getProperty(POWER_UP_1))
				{
					// Fires on the first turn end where health is below half of maximum and
					// POWER_UP_1 is unset. The half uses integer division, so max 201 gives a
					// threshold of 100. The log line prints even if no dwarf ends up spawned.
					Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s casts an unknown spell.", getLocalizedName()));

					int tileCount = Singletons.area.getTileCount();
					bool spawned = false;

					// Every tile of the area is scanned by index, whatever its position.
					for(int i = 0; i < tileCount; i++)
					{
						Tile tile = Singletons.area.getTile(i);

						// Only Decal tiles with subtype below 8 that report isCornerDecal qualify
						// as spawn points.
						if(tile is Decal && tile.getSubType() < 8 && ((Decal)tile).isCornerDecal())
						{
							int x = tile.getX();
							int y = tile.getY();

							// ReferenceEquals requires that this decal is the very tile getTile(x,
							// y) returns for its own coordinates. The spot must also hold no
							// creature, so an occupied corner is skipped rather than displaced.
							if(ReferenceEquals(Singletons.area.getTile(x, y), tile) && Singletons.area.getCreature(x, y) == null)
							{
								Creature skeleton = Creature.createNamedCreature("Undead dwarf", true);

								if(skeleton != null)
								{
									// Each dwarf is flagged summoned and made an enemy of the
									// player before placement. Its status effect is added after
									// placement, the reverse of the rat summon above.
									skeleton.setSummoned(true);
									skeleton.addEnemy(Singletons.player);

									Singletons.area.addCreature(skeleton, x, y);
									ParticleEffects.showSpellEffect(RIGHT_CLOAK, x, y, false);
									skeleton.getEffects().addStatusEffect(67, 1, 0);

									spawned = true;
								}
							}
						}
					}

					// The spawn sound plays once for the whole batch, and only if at least one
					// dwarf appeared.
					if(spawned) SoundDefines.playSound(Sound.SpawnUndead);

					// POWER_UP_1 is set even when nothing spawned, so this Skaldir never casts the
					// summon again.
					setProperty(POWER_UP_1, true);
				}

				// Carrying a time dilation device during the Skaldir fight fails the undertaker quest
				if(Singletons.player.getItemArray().getFirstItem("Time Dilation Device") != null)
				{
					// Checked on every Skaldir turn end regardless of health, so carrying the
					// device while Skaldir acts is enough to set the failure flag.
					Singletons.player.setCompleted(Player.GameEvent.UNDERTAKER_FAILED, true);
				}
			}
			else if(isInstanceOf("peargele"))
			{
				// Five one-time phases form an else-if chain, so at most one fires per turn: the
				// first on any damage at all, then below 80%, 60%, 40% and 20% of maximum. Each
				// phase summons big mouths and heals to full. With max 200 and POWER_UP_1 set,
				// health 150 fails the first test and passes 150 < 160, firing POWER_UP_2. A
				// single drop to 30 at that stage would also fire only POWER_UP_2, leaving the
				// lower phases for later turns.
				if(getHealth() < getMaxHealth() && !getProperty(POWER_UP_1))
				{
					spawnBigMouths();

					setProperty(POWER_UP_1, true);
					// adjustHealth is given the missing amount, max minus current, which restores
					// exactly full health. null is passed as the second argument.
					adjustHealth(getMaxHealth() - getHealth(), null);
				}
				else if(getHealth() < 4*getMaxHealth()/5 && !getProperty(POWER_UP_2))
				{
					spawnBigMouths();

					setProperty(POWER_UP_2, true);
					adjustHealth(getMaxHealth() - getHealth(), null);
				}
				else if(getHealth() < 3*getMaxHealth()/5 && !getProperty(POWER_UP_3))
				{
					spawnBigMouths();

					setProperty(POWER_UP_3, true);
					adjustHealth(getMaxHealth() - getHealth(), null);
				}
				else if(getHealth() < 2*getMaxHealth()/5 && !getProperty(POWER_UP_4))
				{
					spawnBigMouths();

					setProperty(POWER_UP_4, true);
					adjustHealth(getMaxHealth() - getHealth(), null);
				}
				else if(getHealth() < getMaxHealth()/5 && !getProperty(POWER_UP_5))
				{
					spawnBigMouths();

					setProperty(POWER_UP_5, true);
					adjustHealth(getMaxHealth() - getHealth(), null);
				}
			}
		}

		/// <summary>
		/// Puts a lasher or slicer, at roughly even odds, on tile (x, y) and deals with whatever
		/// creature already stood there. The occupant is pushed to a random adjacent location, or
		/// killed outright if none is returned. corpse only chooses the wording of the log line;
		/// null selects the shorter message.
		/// </summary>
		public static void spawnLasher(Creature corpse, int x, int y)
		{
			Creature monster = null;

			if(RNG.random(100) < 50) monster = Creature.createNamedCreature("Lasher", true);
			else monster = Creature.createNamedCreature("Slicer", true);

			// The occupant is read before addCreature runs, so this is the creature that stood
			// there, not the new monster.
			Creature victim = Singletons.area.getCreature(x, y);

			if(monster != null)
			{
				// This is actually not a summoned creature but we want it to target everyone except the summoner
				monster.setSummoned(true);
				// The monster is placed before the occupant is moved, so both briefly hold the
				// same coordinates.
				Singletons.area.addCreature(monster, x, y);
				monster.getEffects().addStatusEffect(67, 1, 0);

				// The log message and move sound depend on whether the player's position can see
				// (x, y). The push or kill below happens either way.
				if(Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
				{
					if(corpse != null)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s bursts out of the ground and consumes %s.", monster.getLocalizedName(), corpse.getTheName(false)));
					}
					else
					{
						Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s bursts out of the ground.", monster.getLocalizedName()));
					}

					SoundDefines.playMoveSound(monster);
				}

				if(victim != null)
				{
					// false is passed as the third argument here, while spawnLurker passes true.
					// The occupant is moved with setLocation, and then handleTileEntry runs for
					// the new spot.
					Location location = Singletons.area.getRandomAdjacentLocation(x, y, false);

					if(location != null)
					{
						victim.setLocation(location.x, location.y);
						Actions.handleTileEntry(victim, location.x, location.y);

						// Only the player gets a message when pushed; other occupants move
						// silently.
						if(ReferenceEquals(victim, Singletons.player))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s pushes you aside as it comes forth.", monster.getTheName(true)));
						}
					}
					else
					{
						if(ReferenceEquals(victim, Singletons.player))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s plunges straight through your body as it comes forth.", monster.getTheName(true)));
							// For the player, the cause of death is set before killInstantly runs,
							// from the penetration cause text.
							Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_PENETRATION, Localization.getPronounString(Pronoun.He)));
						}

						// Any occupant left without an adjacent location is killed, player or not.
						// null is passed to killInstantly.
						victim.killInstantly(null);
					}
				}
			}
		}

		/// <summary>
		/// Same flow as spawnLasher, but with a dweller or lurker. The new monster is not marked
		/// summoned, nothing is logged when it appears (only the move sound, when visible), and the
		/// adjacent search passes true instead of false.
		/// </summary>
		public static void spawnLurker(int x, int y)
		{
			Creature monster = null;

			if(RNG.random(100) < 50) monster = Creature.createNamedCreature("Dweller", true);
			else monster = Creature.createNamedCreature("Lurker", true);

			// Read before the monster is added, for the same reason as in spawnLasher.
			Creature victim = Singletons.area.getCreature(x, y);

			if(monster != null)
			{
				Singletons.area.addCreature(monster, x, y);
				monster.getEffects().addStatusEffect(67, 1, 0);

				if(Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), x, y))
				{
					SoundDefines.playMoveSound(monster);
				}

				if(victim != null)
				{
					// If no adjacent location comes back, the occupant is killed below rather than
					// left sharing the tile.
					Location location = Singletons.area.getRandomAdjacentLocation(x, y, true);

					if(location != null)
					{
						victim.setLocation(location.x, location.y);
						Actions.handleTileEntry(victim, location.x, location.y);

						if(ReferenceEquals(victim, Singletons.player))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s pushes you aside as it comes out from the depths.", monster.getTheName(true)));
						}
					}
					else
					{
						if(ReferenceEquals(victim, Singletons.player))
						{
							// The player's death message and cause are set just as in spawnLasher,
							// with the "depths" wording.
							Singletons.combatLog.println(Localization.getString(StrCat.CreatureLogs, "%s plunges straight through your body as it comes out from the depths.", monster.getTheName(true)));
							Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_PENETRATION, Localization.getPronounString(Pronoun.He)));
						}

						victim.killInstantly(null);
					}
				}
			}
		}

		/// <summary>
		/// Summons one Big mouth beside each Trainer tile of subtype 5 in the area. Trainers that
		/// get no adjacent location get no mouth, and the log line prints even if nothing spawns.
		/// Called once per Peargele phase, so with two such trainers the five phases can add up to
		/// ten mouths.
		/// </summary>
		private void spawnBigMouths()
		{
			Singletons.combatLog.println("$6" + Localization.getString(StrCat.ActionLogs, "%s casts an unknown spell.", getLocalizedName()));

			int tileCount = Singletons.area.getTileCount();

			for(int i = 0; i < tileCount; i++)
			{
				Tile tile = Singletons.area.getTile(i);

				// Only Trainer tiles with subtype exactly 5 count; the subtype is compared as it
				// stands.
				if(tile is Trainer && tile.getSubType() == 5)
				{
					Location location = Singletons.area.getRandomAdjacentLocation(tile.getX(), tile.getY(), false);

					if(location != null)
					{
						Creature mouth = Creature.createNamedCreature("Big mouth", true);

						if(mouth != null)
						{
							// The friendship is set on the mouth towards Peargele. This is the
							// reverse of the demonrat summon, where the demonrat calls addFriend
							// on itself.
							mouth.addFriend(this);
							mouth.addEnemy(Singletons.player);

							Singletons.area.addCreature(mouth, location.x, location.y);
							ParticleEffects.showSpellEffect(RIGHT_CLOAK, location.x, location.y, false);

							mouth.getEffects().addStatusEffect(67, 1, 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the monster class table as an XML tree whose root is a list element with one
		/// class child per kind, in the order written here. Each entry appends an empty class node
		/// and then fetches it back with getLastChild, so those two steps must stay together and in
		/// that order. Every value is a string: talent, spell, weapon and sound entries become
		/// names at build time, while dice expressions and stat rows stay as text.
		/// </summary>
		public static XMLTree createMonsterList()
		{
			XMLTree tree = new XMLTree("<list name=\"Monster list\"/>");

			// Cave bear
			tree.getRoot().addChild(new XMLNode("class"));

			// getLastChild returns the node appended just above. Adding another class before this
			// call would make the following lines fill the wrong entry.
			XMLNode caveBear = tree.getRoot().getLastChild();

			caveBear.addAttribute("name", "Cave bear");
			// type is a comma-separated list of traits. Beast, Undead, Daemon and Elemental in
			// these lists line up with the kind checks in the friendliness and hostility rules.
			caveBear.addAttribute("type", "Melee,Large,Beast,Monster,Fast,Hostile");
			caveBear.addAttribute("rolls", "1,2,3,4,5,6");
			caveBear.addAttribute("killexp", "20");
			// movesnd stores the Sound enum member's name through ToString, not its numeric value.
			caveBear.addAttribute("movesnd", Sound.BearMove.ToString());
			caveBear.addAttribute("texture", "0");
			// Stat rows exist only for levels 1, 2, 5, 8, 11, 14, 17 and 20, and each row holds
			// ten comma-separated numbers.
			caveBear.addAttribute("level1", "8,8,10,6,2,0,0,0,0,0");
			caveBear.addAttribute("level2", "9,8,10,6,2,0,0,0,0,0");
			caveBear.addAttribute("level5", "10,8,10,6,3,1,1,1,1,1");
			caveBear.addAttribute("level8", "10,8,11,6,3,1,1,1,1,1");
			caveBear.addAttribute("level11", "11,8,11,6,3,1,1,1,1,1");
			caveBear.addAttribute("level14", "11,8,12,6,4,2,2,2,2,2");
			caveBear.addAttribute("level17", "12,8,12,6,4,2,2,2,2,2");
			caveBear.addAttribute("level20", "12,9,12,6,4,2,2,2,2,2");
			// Talent keys are numbered per entry and may skip numbers, as talent2 is skipped here.
			// Some talents are named from Creature constants and others straight from numeric
			// values, which are used as they stand.
			caveBear.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			caveBear.addAttribute("talent1", Talents.getName(2097152L));
			caveBear.addAttribute("talent3", Talents.getName(64L));
			caveBear.addAttribute("talent4", Talents.getName(128L));
			// The trailing asterisk is part of the attribute key. pri_mh* and pri_oh* name the two
			// hand items that getMainHandItem alternates between.
			caveBear.addAttribute("pri_mh*", Weapon.MASSIVE_CLAW.getName());
			caveBear.addAttribute("pri_oh*", Weapon.FEROCIOUS_BITE.getName());
			// Drops are dice strings. The cave bear drops raw meat and skins but has no coins
			// entry.
			caveBear.addAttribute("rawmeat", "D3");
			caveBear.addAttribute("skins", "D3");

			// Drake
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode drake = tree.getRoot().getLastChild();

			drake.addAttribute("name", "Drake");
			drake.addAttribute("type", "Caster,Large,Beast,Monster,Fast,Hostile");
			drake.addAttribute("rolls", "3,4,5,6");
			drake.addAttribute("killexp", "20");
			drake.addAttribute("movesnd", Sound.DrakeMove.ToString());
			drake.addAttribute("texture", "2");
			// lightrd is "2" on every entry that has it. The cave bear, glutopod, mamalob and
			// papalob entries leave it out.
			drake.addAttribute("lightrd", "2");
			drake.addAttribute("level1", "8,8,9,7,2,1,3,1,1,1");
			drake.addAttribute("level2", "9,8,9,7,2,1,3,1,1,1");
			drake.addAttribute("level5", "9,8,10,7,3,2,5,2,2,2");
			drake.addAttribute("level8", "10,8,10,7,3,2,5,2,2,2");
			drake.addAttribute("level11", "10,8,11,7,3,2,5,2,2,2");
			drake.addAttribute("level14", "11,8,11,7,4,3,8,3,3,3");
			drake.addAttribute("level17", "11,8,12,7,4,3,8,3,3,3");
			drake.addAttribute("level20", "12,8,12,7,4,3,8,3,3,3");
			drake.addAttribute("talent0", Talents.getName(Creature.RANGED));
			drake.addAttribute("talent1", Talents.getName(Creature.CHATTY));
			drake.addAttribute("talent2", Talents.getName(Creature.MISS_TURN));
			// Spell entries are named with Spells.getName from Creature constants, taken as they
			// stand.
			drake.addAttribute("spell0", Spells.getName(Creature.HOSTILE));
			drake.addAttribute("pri_mh*", Weapon.FROST_BREATH.getName());
			drake.addAttribute("pri_oh*", Weapon.FEROCIOUS_BITE.getName());
			drake.addAttribute("coins", "5D6");
			drake.addAttribute("jaldalin", "D3");
			// charms takes a two-part value such as "D6,5", unlike the single dice expression in
			// coins. Both parts are stored exactly as written.
			drake.addAttribute("charms", "D6,5");

			// Floater
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode floater = tree.getRoot().getLastChild();

			floater.addAttribute("name", "Floater");
			floater.addAttribute("type", "Caster,Large,Beast,Monster,Charming,Fast,Hostile");
			floater.addAttribute("rolls", "3,4,5,6");
			floater.addAttribute("killexp", "20");
			floater.addAttribute("movesnd", Sound.FloaterMove.ToString());
			floater.addAttribute("texture", "4");
			floater.addAttribute("lightrd", "2");
			floater.addAttribute("level1", "8,8,9,7,2,1,1,1,1,1");
			floater.addAttribute("level2", "9,8,9,7,2,1,1,1,1,1");
			floater.addAttribute("level5", "9,8,10,7,3,2,2,2,2,2");
			floater.addAttribute("level8", "10,8,10,7,3,2,2,2,2,2");
			floater.addAttribute("level11", "10,8,11,7,3,2,2,2,2,2");
			floater.addAttribute("level14", "11,8,11,7,4,3,3,3,3,3");
			floater.addAttribute("level17", "11,8,12,7,4,3,3,3,3,3");
			floater.addAttribute("level20", "12,8,12,7,4,3,3,3,3,3");
			floater.addAttribute("talent0", Talents.getName(Creature.RANGED));
			floater.addAttribute("talent1", Talents.getName(Creature.CHATTY));
			floater.addAttribute("talent2", Talents.getName(Creature.MISS_TURN));
			floater.addAttribute("spell0", Spells.getName(Creature.MONSTER));
			floater.addAttribute("pri_mh*", Weapon.FEROCIOUS_BITE.getName());
			floater.addAttribute("pri_oh*", Weapon.FEROCIOUS_BITE.getName());
			floater.addAttribute("coins", "5D6");
			floater.addAttribute("jaldalin", "D3");
			floater.addAttribute("charms", "D6,5");

			// Floaty (immobile floater)
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode floaty = tree.getRoot().getLastChild();

			// Floaty copies the floater's stat rows, talents, spell and loot, but drops Beast from
			// its type, adds Sentry and has no rolls entry.
			floaty.addAttribute("name", "Floaty");
			floaty.addAttribute("type", "Caster,Large,Monster,Charming,Fast,Hostile,Sentry");
			floaty.addAttribute("killexp", "20");
			floaty.addAttribute("movesnd", Sound.FloaterMove.ToString());
			floaty.addAttribute("texture", "4");
			floaty.addAttribute("lightrd", "2");
			floaty.addAttribute("level1", "8,8,9,7,2,1,1,1,1,1");
			floaty.addAttribute("level2", "9,8,9,7,2,1,1,1,1,1");
			floaty.addAttribute("level5", "9,8,10,7,3,2,2,2,2,2");
			floaty.addAttribute("level8", "10,8,10,7,3,2,2,2,2,2");
			floaty.addAttribute("level11", "10,8,11,7,3,2,2,2,2,2");
			floaty.addAttribute("level14", "11,8,11,7,4,3,3,3,3,3");
			floaty.addAttribute("level17", "11,8,12,7,4,3,3,3,3,3");
			floaty.addAttribute("level20", "12,8,12,7,4,3,3,3,3,3");
			floaty.addAttribute("talent0", Talents.getName(Creature.RANGED));
			floaty.addAttribute("talent1", Talents.getName(Creature.CHATTY));
			floaty.addAttribute("talent2", Talents.getName(Creature.MISS_TURN));
			floaty.addAttribute("spell0", Spells.getName(Creature.MONSTER));
			floaty.addAttribute("pri_mh*", Weapon.FEROCIOUS_BITE.getName());
			floaty.addAttribute("pri_oh*", Weapon.FEROCIOUS_BITE.getName());
			floaty.addAttribute("coins", "5D6");
			floaty.addAttribute("jaldalin", "D3");
			floaty.addAttribute("charms", "D6,5");

			// Glutopod
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode glutopod = tree.getRoot().getLastChild();

			glutopod.addAttribute("name", "Glutopod");
			// The glutopod has a single hand entry, so the weapon alternation in getMainHandItem
			// never applies to it.
			glutopod.addAttribute("type", "Melee,Large,Beast,Monster,Fast,Hostile");
			glutopod.addAttribute("rolls", "3,4,5,6");
			glutopod.addAttribute("killexp", "20");
			glutopod.addAttribute("movesnd", Sound.GlutopodMove.ToString());
			glutopod.addAttribute("texture", "6");
			glutopod.addAttribute("level1", "8,8,10,6,3,1,1,1,3,3");
			glutopod.addAttribute("level2", "8,8,10,7,3,1,1,1,3,3");
			glutopod.addAttribute("level5", "8,8,11,7,4,2,2,2,4,4");
			glutopod.addAttribute("level8", "9,8,11,7,4,2,2,2,4,4");
			glutopod.addAttribute("level11", "9,8,11,8,4,2,2,2,4,4");
			glutopod.addAttribute("level14", "9,8,12,8,5,3,3,3,5,5");
			glutopod.addAttribute("level17", "10,8,12,8,5,3,3,3,5,5");
			glutopod.addAttribute("level20", "11,8,12,8,5,3,3,3,5,5");
			glutopod.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			glutopod.addAttribute("talent1", Talents.getName(Creature.MISS_TURN));
			glutopod.addAttribute("talent3", Talents.getName(Creature.KNOWN));
			glutopod.addAttribute("talent4", Talents.getName(128L));
			glutopod.addAttribute("pri_mh*", Weapon.CORROSIVE_BITE.getName());
			glutopod.addAttribute("jaldalin", "D2");
			glutopod.addAttribute("charms", "D6,6");

			// Mamalob
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode mamalob = tree.getRoot().getLastChild();

			// Mamalob and papalob share one move sound and the same lobo friendship rules, which
			// check both names.
			mamalob.addAttribute("name", "Mamalob");
			mamalob.addAttribute("type", "Melee,Large,Beast,Monster,Fast,Strider,Hostile"); // Mamalob doesn't fit in the "Boss" category as there is 2 of them
			mamalob.addAttribute("rolls", "3,4,5,6");
			mamalob.addAttribute("killexp", "20");
			mamalob.addAttribute("movesnd", Sound.MamalobMove.ToString());
			mamalob.addAttribute("texture", "8");
			mamalob.addAttribute("level1", "8,8,10,6,2,1,1,1,3,1");
			mamalob.addAttribute("level2", "9,8,10,6,2,1,1,1,3,1");
			mamalob.addAttribute("level5", "10,8,10,6,3,2,2,2,5,2");
			mamalob.addAttribute("level8", "10,8,11,6,3,2,2,2,5,2");
			mamalob.addAttribute("level11", "11,8,11,6,3,2,2,2,5,2");
			mamalob.addAttribute("level14", "11,8,12,6,4,3,3,3,8,3");
			mamalob.addAttribute("level17", "12,8,12,6,4,3,3,3,8,3");
			mamalob.addAttribute("level20", "12,9,12,6,4,3,3,3,8,3");
			mamalob.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			mamalob.addAttribute("talent1", Talents.getName(Creature.MONSTER));
			mamalob.addAttribute("talent2", Talents.getName(Creature.KNOWN));
			mamalob.addAttribute("talent3", Talents.getName(64L));
			mamalob.addAttribute("talent4", Talents.getName(128L));
			mamalob.addAttribute("pri_mh*", Weapon.VENOMOUS_BITE.getName());
			mamalob.addAttribute("jaldalin", "D2");
			mamalob.addAttribute("flexes", "D3");
			mamalob.addAttribute("charms", "D6,6");

			// Papalob
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode papalob = tree.getRoot().getLastChild();

			// Papalob has no rolls entry and, unlike mamalob, no charms drop.
			papalob.addAttribute("name", "Papalob");
			papalob.addAttribute("type", "Melee,Large,Beast,Monster,Fast,Strider,Hostile");
			papalob.addAttribute("killexp", "20");
			papalob.addAttribute("movesnd", Sound.MamalobMove.ToString());
			papalob.addAttribute("texture", "10");
			papalob.addAttribute("level1", "8,8,10,6,3,1,1,1,3,1");
			papalob.addAttribute("level2", "9,8,10,6,3,1,1,1,3,1");
			papalob.addAttribute("level5", "10,8,10,6,4,2,2,2,5,2");
			papalob.addAttribute("level8", "10,8,11,6,4,2,2,2,5,2");
			papalob.addAttribute("level11", "11,8,11,6,4,2,2,2,5,2");
			papalob.addAttribute("level14", "11,8,12,6,5,3,3,3,8,3");
			papalob.addAttribute("level17", "12,8,12,6,5,3,3,3,8,3");
			papalob.addAttribute("level20", "12,8,13,6,5,3,3,3,8,3");
			papalob.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			papalob.addAttribute("talent1", Talents.getName(2097152L));
			papalob.addAttribute("talent2", Talents.getName(128L));
			papalob.addAttribute("talent3", Talents.getName(64L));
			papalob.addAttribute("talent4", Talents.getName(Creature.BEAST));
			papalob.addAttribute("pri_mh*", Weapon.VENOMOUS_BITE.getName());
			papalob.addAttribute("jaldalin", "D3");
			papalob.addAttribute("flexes", "D2");

			// Infernal
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode infernal = tree.getRoot().getLastChild();

			infernal.addAttribute("name", "Infernal");
			infernal.addAttribute("type", "Melee,Large,Daemon,Monster,Fast,Hostile");
			infernal.addAttribute("rolls", "3,4,5,6");
			infernal.addAttribute("killexp", "20");
			infernal.addAttribute("movesnd", Sound.InfernalMove.ToString());
			infernal.addAttribute("texture", "12");
			infernal.addAttribute("lightrd", "2");
			infernal.addAttribute("level1", "9,7,10,6,2,3,1,1,3,3");
			infernal.addAttribute("level2", "10,7,10,6,2,3,1,1,3,3");
			infernal.addAttribute("level5", "10,7,11,6,3,5,2,2,5,5");
			infernal.addAttribute("level8", "11,7,11,6,3,5,2,2,5,5");
			infernal.addAttribute("level11", "11,7,12,6,3,5,2,2,5,5");
			infernal.addAttribute("level14", "12,7,12,6,4,8,3,3,8,8");
			infernal.addAttribute("level17", "12,8,12,6,4,8,3,3,8,8");
			infernal.addAttribute("level20", "12,9,12,6,4,8,3,3,8,8");
			infernal.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			infernal.addAttribute("talent1", Talents.getName(Creature.MISS_TURN));
			infernal.addAttribute("talent3", Talents.getName(64L));
			infernal.addAttribute("talent4", Talents.getName(128L));
			infernal.addAttribute("talent5", Talents.getName(Creature.BEAST));
			infernal.addAttribute("pri_mh*", Weapon.MASSIVE_CLAW.getName());
			infernal.addAttribute("pri_oh*", Weapon.MASSIVE_CLAW.getName());
			infernal.addAttribute("coins", "5D6");
			infernal.addAttribute("jaldalin", "D3");
			infernal.addAttribute("charms", "D6,5");

			// Dark Prince the boss monster
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode darkPrince = tree.getRoot().getLastChild();

			darkPrince.addAttribute("name", "Dark Prince");
			// Dark Prince is the first entry with an alias, and the only one whose alias differs
			// from its name.
			darkPrince.addAttribute("alias", "Prince Altren");
			// Its type combines Daemon and Winged with QuestBoss, so the infernal rule treats it
			// as a daemon ally.
			darkPrince.addAttribute("type", "Melee,Large,Daemon,Winged,Monster,Fast,Hostile,QuestBoss");
			darkPrince.addAttribute("killexp", "20");
			darkPrince.addAttribute("movesnd", Sound.InfernalMove.ToString());
			darkPrince.addAttribute("texture", "14");
			darkPrince.addAttribute("lightrd", "2");
			darkPrince.addAttribute("level1", "9,7,10,6,2,3,1,1,3,3");
			darkPrince.addAttribute("level2", "10,7,10,6,2,3,1,1,3,3");
			darkPrince.addAttribute("level5", "10,7,11,6,3,5,2,2,5,5");
			darkPrince.addAttribute("level8", "11,7,11,6,3,5,2,2,5,5");
			darkPrince.addAttribute("level11", "11,7,12,6,3,5,2,2,5,5");
			darkPrince.addAttribute("level14", "12,7,12,6,4,8,3,3,8,8");
			darkPrince.addAttribute("level17", "12,8,12,6,4,8,3,3,8,8");
			darkPrince.addAttribute("level20", "12,9,12,6,4,8,3,3,8,8");
			darkPrince.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			darkPrince.addAttribute("talent1", Talents.getName(Creature.MISS_TURN));
			darkPrince.addAttribute("talent2", Talents.getName(2097152L));
			darkPrince.addAttribute("talent3", Talents.getName(64L));
			darkPrince.addAttribute("talent4", Talents.getName(128L));
			darkPrince.addAttribute("talent5", Talents.getName(Creature.BEAST));
			darkPrince.addAttribute("pri_mh*", Weapon.MASSIVE_CLAW.getName());
			darkPrince.addAttribute("pri_oh*", Weapon.MASSIVE_CLAW.getName());
			darkPrince.addAttribute("coins", "5D6");

			// Troll
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode troll = tree.getRoot().getLastChild();

			// The troll holds Weapon.STONE in both hands. getMainHandItem and getOffhandItem pass
			// trolls straight to the base, so both stones are exposed together rather than
			// alternated.
			troll.addAttribute("name", "Troll");
			troll.addAttribute("type", "Melee,Large,Monster,Hostile");
			troll.addAttribute("rolls", "1,2,3,4");
			troll.addAttribute("killexp", "20");
			troll.addAttribute("movesnd", Sound.TrollMove.ToString());
			troll.addAttribute("texture", "16");
			troll.addAttribute("lightrd", "2");
			troll.addAttribute("level1", "9,7,10,6,3,0,3,3,3,3");
			troll.addAttribute("level2", "10,7,10,6,3,0,3,3,3,3");
			troll.addAttribute("level5", "10,7,11,6,4,0,5,5,5,5");
			troll.addAttribute("level8", "11,7,11,6,4,0,5,5,5,5");
			troll.addAttribute("level11", "11,7,12,6,4,0,5,5,5,5");
			troll.addAttribute("level14", "12,7,12,6,5,0,8,8,8,8");
			troll.addAttribute("level17", "12,8,12,6,5,0,8,8,8,8");
			troll.addAttribute("level20", "12,9,12,6,5,0,8,8,8,8");
			troll.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			troll.addAttribute("talent1", Talents.getName(32L));
			troll.addAttribute("talent3", Talents.getName(128L));
			troll.addAttribute("talent5", Talents.getName(Creature.BEAST));
			// The int 6000 is concatenated as text, giving the effect name followed by ",6000,5".
			// The bosses' three effects use the same pattern.
			troll.addAttribute("effect0", Effects.getName(69) + "," + 6000 + ",5");
			troll.addAttribute("pri_mh*", Weapon.STONE.getName());
			troll.addAttribute("pri_oh*", Weapon.STONE.getName());
			troll.addAttribute("rocks", "D3");
			troll.addAttribute("coins", "5D6");
			troll.addAttribute("jaldalin", "D3");
			troll.addAttribute("runes", "D2");
			troll.addAttribute("charms", "D6,5");

			// Treeman
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode treeman = tree.getRoot().getLastChild();

			treeman.addAttribute("name", "Treeman");
			// The treeman is an Elemental with a poison aura, and no other entry in this list has
			// one. Under the elemental rules it therefore finds no friendly elemental among these
			// kinds.
			treeman.addAttribute("type", "Melee,Large,Elemental,PoisonAura,Monster,Hostile");
			treeman.addAttribute("killexp", "20");
			treeman.addAttribute("movesnd", Sound.TreemanMove.ToString());
			treeman.addAttribute("texture", "18");
			treeman.addAttribute("lightrd", "2");
			treeman.addAttribute("level1", "9,8,9,6,1,1,1,1,1,1");
			treeman.addAttribute("level2", "9,8,10,6,1,1,1,1,1,1");
			treeman.addAttribute("level5", "10,8,10,6,2,2,2,2,2,2");
			treeman.addAttribute("level8", "10,8,11,6,2,2,2,2,2,2");
			treeman.addAttribute("level11", "11,8,11,6,2,2,2,2,2,2");
			treeman.addAttribute("level14", "11,8,12,6,3,3,3,3,3,3");
			treeman.addAttribute("level17", "12,8,12,6,3,3,3,3,3,3");
			treeman.addAttribute("level20", "12,9,12,6,3,3,3,3,3,3");
			treeman.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			treeman.addAttribute("talent2", Talents.getName(128L));
			treeman.addAttribute("pri_mh*", Weapon.VENOMOUS_BRANCH.getName());
			treeman.addAttribute("pri_oh*", Weapon.VENOMOUS_BRANCH.getName());
			treeman.addAttribute("jaldalin", "1");
			treeman.addAttribute("cores", "D6,4");
			treeman.addAttribute("charms", "D6,6");

			// Wraith
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode wraith = tree.getRoot().getLastChild();

			wraith.addAttribute("name", "Wraith");
			// Wraiths and banshees share identical stats, talents, spell, weapon and drops,
			// differing only in name and texture.
			wraith.addAttribute("type", "Melee,Large,Undead,Monster,Fast,Ethereal,Hostile");
			wraith.addAttribute("rolls", "4,5,6");
			wraith.addAttribute("killexp", "20");
			wraith.addAttribute("movesnd", Sound.WraithMove.ToString());
			wraith.addAttribute("texture", "20");
			wraith.addAttribute("lightrd", "2");
			wraith.addAttribute("level1", "8,8,10,6,1,1,1,1,1,1");
			wraith.addAttribute("level2", "9,8,10,6,1,1,1,1,1,1");
			wraith.addAttribute("level5", "10,8,10,6,2,2,2,2,2,2");
			wraith.addAttribute("level8", "10,8,11,6,2,2,2,2,2,2");
			wraith.addAttribute("level11", "11,8,11,6,2,2,2,2,2,2");
			wraith.addAttribute("level14", "11,8,12,6,3,3,3,3,3,3");
			wraith.addAttribute("level17", "12,8,12,6,3,3,3,3,3,3");
			wraith.addAttribute("level20", "12,9,12,6,3,3,3,3,3,3");
			wraith.addAttribute("talent0", Talents.getName(Creature.RANGED));
			wraith.addAttribute("talent1", Talents.getName(Creature.CHATTY));
			wraith.addAttribute("talent2", Talents.getName(Creature.CASTER));
			wraith.addAttribute("talent3", Talents.getName(64L));
			wraith.addAttribute("spell0", Spells.getName(Creature.CAN_PARRY));
			wraith.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
			wraith.addAttribute("jaldalin", "D3");
			wraith.addAttribute("charms", "D6,5");

			// Banshee
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode banshee = tree.getRoot().getLastChild();

			banshee.addAttribute("name", "Banshee");
			banshee.addAttribute("type", "Melee,Large,Undead,Monster,Fast,Ethereal,Hostile");
			banshee.addAttribute("rolls", "4,5,6");
			banshee.addAttribute("killexp", "20");
			banshee.addAttribute("movesnd", Sound.WraithMove.ToString());
			banshee.addAttribute("texture", "22");
			banshee.addAttribute("lightrd", "2");
			banshee.addAttribute("level1", "8,8,10,6,1,1,1,1,1,1");
			banshee.addAttribute("level2", "9,8,10,6,1,1,1,1,1,1");
			banshee.addAttribute("level5", "10,8,10,6,2,2,2,2,2,2");
			banshee.addAttribute("level8", "10,8,11,6,2,2,2,2,2,2");
			banshee.addAttribute("level11", "11,8,11,6,2,2,2,2,2,2");
			banshee.addAttribute("level14", "11,8,12,6,3,3,3,3,3,3");
			banshee.addAttribute("level17", "12,8,12,6,3,3,3,3,3,3");
			banshee.addAttribute("level20", "12,9,12,6,3,3,3,3,3,3");
			banshee.addAttribute("talent0", Talents.getName(Creature.RANGED));
			banshee.addAttribute("talent1", Talents.getName(Creature.CHATTY));
			banshee.addAttribute("talent2", Talents.getName(Creature.CASTER));
			banshee.addAttribute("talent3", Talents.getName(64L));
			banshee.addAttribute("spell0", Spells.getName(Creature.CAN_PARRY));
			banshee.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
			banshee.addAttribute("jaldalin", "D3");
			banshee.addAttribute("charms", "D6,5");

			// Lasher
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode lasher = tree.getRoot().getLastChild();

			lasher.addAttribute("name", "Lasher");
			// The lasher, slicer, dweller and lurker entries share stats, move sound, talents,
			// weapon and a killexp of 10. They differ in name and texture, and the last two add
			// Strider. These are the kinds spawnLasher and spawnLurker create.
			lasher.addAttribute("type", "Melee,Large,Beast,Monster,Immobile,Hostile");
			lasher.addAttribute("killexp", "10");
			lasher.addAttribute("movesnd", Sound.LasherMove.ToString());
			lasher.addAttribute("texture", "24");
			lasher.addAttribute("lightrd", "2");
			lasher.addAttribute("level1", "8,8,8,6,1,1,1,1,1,1");
			lasher.addAttribute("level2", "9,8,8,6,1,1,1,1,1,1");
			lasher.addAttribute("level5", "9,8,9,6,2,2,2,2,2,2");
			lasher.addAttribute("level8", "10,8,9,6,2,2,2,2,2,2");
			lasher.addAttribute("level11", "10,8,10,6,2,2,2,2,2,2");
			lasher.addAttribute("level14", "11,8,10,6,3,3,3,3,3,3");
			lasher.addAttribute("level17", "11,8,11,6,3,3,3,3,3,3");
			lasher.addAttribute("level20", "11,9,11,6,3,3,3,3,3,3");
			lasher.addAttribute("talent0", Talents.getName(32L));
			lasher.addAttribute("talent1", Talents.getName(128L));
			lasher.addAttribute("pri_mh*", Weapon.BARBED_WHIP.getName());

			// Slicer
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode slicer = tree.getRoot().getLastChild();

			slicer.addAttribute("name", "Slicer");
			slicer.addAttribute("type", "Melee,Large,Beast,Monster,Immobile,Hostile");
			slicer.addAttribute("killexp", "10");
			slicer.addAttribute("movesnd", Sound.LasherMove.ToString());
			slicer.addAttribute("texture", "26");
			slicer.addAttribute("lightrd", "2");
			slicer.addAttribute("level1", "8,8,8,6,1,1,1,1,1,1");
			slicer.addAttribute("level2", "9,8,8,6,1,1,1,1,1,1");
			slicer.addAttribute("level5", "9,8,9,6,2,2,2,2,2,2");
			slicer.addAttribute("level8", "10,8,9,6,2,2,2,2,2,2");
			slicer.addAttribute("level11", "10,8,10,6,2,2,2,2,2,2");
			slicer.addAttribute("level14", "11,8,10,6,3,3,3,3,3,3");
			slicer.addAttribute("level17", "11,8,11,6,3,3,3,3,3,3");
			slicer.addAttribute("level20", "11,9,11,6,3,3,3,3,3,3");
			slicer.addAttribute("talent0", Talents.getName(32L));
			slicer.addAttribute("talent1", Talents.getName(128L));
			slicer.addAttribute("pri_mh*", Weapon.BARBED_WHIP.getName());

			// Dweller
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode dweller = tree.getRoot().getLastChild();

			dweller.addAttribute("name", "Dweller");
			dweller.addAttribute("type", "Melee,Large,Beast,Monster,Immobile,Strider,Hostile");
			dweller.addAttribute("killexp", "10");
			dweller.addAttribute("movesnd", Sound.LasherMove.ToString());
			dweller.addAttribute("texture", "28");
			dweller.addAttribute("lightrd", "2");
			dweller.addAttribute("level1", "8,8,8,6,1,1,1,1,1,1");
			dweller.addAttribute("level2", "9,8,8,6,1,1,1,1,1,1");
			dweller.addAttribute("level5", "9,8,9,6,2,2,2,2,2,2");
			dweller.addAttribute("level8", "10,8,9,6,2,2,2,2,2,2");
			dweller.addAttribute("level11", "10,8,10,6,2,2,2,2,2,2");
			dweller.addAttribute("level14", "11,8,10,6,3,3,3,3,3,3");
			dweller.addAttribute("level17", "11,8,11,6,3,3,3,3,3,3");
			dweller.addAttribute("level20", "11,9,11,6,3,3,3,3,3,3");
			dweller.addAttribute("talent0", Talents.getName(32L));
			dweller.addAttribute("talent1", Talents.getName(128L));
			dweller.addAttribute("pri_mh*", Weapon.BARBED_WHIP.getName());

			// Lurker
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode lurker = tree.getRoot().getLastChild();

			lurker.addAttribute("name", "Lurker");
			lurker.addAttribute("type", "Melee,Large,Beast,Monster,Immobile,Strider,Hostile");
			lurker.addAttribute("killexp", "10");
			lurker.addAttribute("movesnd", Sound.LasherMove.ToString());
			lurker.addAttribute("texture", "30");
			lurker.addAttribute("lightrd", "2");
			lurker.addAttribute("level1", "8,8,8,6,1,1,1,1,1,1");
			lurker.addAttribute("level2", "9,8,8,6,1,1,1,1,1,1");
			lurker.addAttribute("level5", "9,8,9,6,2,2,2,2,2,2");
			lurker.addAttribute("level8", "10,8,9,6,2,2,2,2,2,2");
			lurker.addAttribute("level11", "10,8,10,6,2,2,2,2,2,2");
			lurker.addAttribute("level14", "11,8,10,6,3,3,3,3,3,3");
			lurker.addAttribute("level17", "11,8,11,6,3,3,3,3,3,3");
			lurker.addAttribute("level20", "11,9,11,6,3,3,3,3,3,3");
			lurker.addAttribute("talent0", Talents.getName(32L));
			lurker.addAttribute("talent1", Talents.getName(128L));
			lurker.addAttribute("pri_mh*", Weapon.BARBED_WHIP.getName());

			// Air elemental
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode airElemental = tree.getRoot().getLastChild();

			airElemental.addAttribute("name", "Air elemental");
			// The four basic elementals share stat rows and differ in aura, weapon, move sound and
			// texture. Only air and fire set Strider.
			airElemental.addAttribute("type", "Melee,Large,Elemental,ShockAura,Monster,Strider,Hostile");
			airElemental.addAttribute("rolls", "3,4,5,6");
			airElemental.addAttribute("killexp", "20");
			airElemental.addAttribute("movesnd", Sound.AirMove.ToString());
			airElemental.addAttribute("texture", "32");
			airElemental.addAttribute("lightrd", "2");
			airElemental.addAttribute("level1", "9,8,9,6,1,1,1,1,1,1");
			airElemental.addAttribute("level2", "9,8,10,6,1,1,1,1,1,1");
			airElemental.addAttribute("level5", "10,8,10,6,2,2,2,2,2,2");
			airElemental.addAttribute("level8", "10,8,11,6,2,2,2,2,2,2");
			airElemental.addAttribute("level11", "11,8,11,6,2,2,2,2,2,2");
			airElemental.addAttribute("level14", "11,8,12,6,3,3,3,3,3,3");
			airElemental.addAttribute("level17", "12,8,12,6,3,3,3,3,3,3");
			airElemental.addAttribute("level20", "12,9,12,6,3,3,3,3,3,3");
			airElemental.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			airElemental.addAttribute("talent2", Talents.getName(128L));
			airElemental.addAttribute("pri_mh*", Weapon.ELECTRIC_FIST.getName());
			airElemental.addAttribute("pri_oh*", Weapon.ELECTRIC_FIST.getName());
			airElemental.addAttribute("jaldalin", "D3");
			// cores uses the same two-part form as charms and appears only on elemental-typed
			// entries and Indivis.
			airElemental.addAttribute("cores", "D6,3");
			airElemental.addAttribute("charms", "D6,5");

			// Earth elemental
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode earthElemental = tree.getRoot().getLastChild();

			earthElemental.addAttribute("name", "Earth elemental");
			earthElemental.addAttribute("type", "Melee,Large,Elemental,DiseaseAura,Monster,Hostile");
			earthElemental.addAttribute("rolls", "3,4,5,6");
			earthElemental.addAttribute("killexp", "20");
			earthElemental.addAttribute("movesnd", Sound.EarthMove.ToString());
			earthElemental.addAttribute("texture", "34");
			earthElemental.addAttribute("lightrd", "2");
			earthElemental.addAttribute("level1", "9,8,9,6,1,1,1,1,1,1");
			earthElemental.addAttribute("level2", "9,8,10,6,1,1,1,1,1,1");
			earthElemental.addAttribute("level5", "10,8,10,6,2,2,2,2,2,2");
			earthElemental.addAttribute("level8", "10,8,11,6,2,2,2,2,2,2");
			earthElemental.addAttribute("level11", "11,8,11,6,2,2,2,2,2,2");
			earthElemental.addAttribute("level14", "11,8,12,6,3,3,3,3,3,3");
			earthElemental.addAttribute("level17", "12,8,12,6,3,3,3,3,3,3");
			earthElemental.addAttribute("level20", "12,9,12,6,3,3,3,3,3,3");
			earthElemental.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			earthElemental.addAttribute("talent2", Talents.getName(128L));
			earthElemental.addAttribute("pri_mh*", Weapon.VIRULENT_FIST.getName());
			earthElemental.addAttribute("pri_oh*", Weapon.VIRULENT_FIST.getName());
			earthElemental.addAttribute("jaldalin", "D3");
			earthElemental.addAttribute("cores", "D6,3");
			earthElemental.addAttribute("charms", "D6,5");

			// Fire elemental
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode fireElemental = tree.getRoot().getLastChild();

			fireElemental.addAttribute("name", "Fire elemental");
			fireElemental.addAttribute("type", "Melee,Large,Elemental,FireAura,Monster,Strider,Hostile");
			fireElemental.addAttribute("rolls", "3,4,5,6");
			fireElemental.addAttribute("killexp", "20");
			fireElemental.addAttribute("movesnd", Sound.FireMove.ToString());
			fireElemental.addAttribute("texture", "36");
			fireElemental.addAttribute("lightrd", "2");
			fireElemental.addAttribute("level1", "9,8,9,6,1,1,1,1,1,1");
			fireElemental.addAttribute("level2", "9,8,10,6,1,1,1,1,1,1");
			fireElemental.addAttribute("level5", "10,8,10,6,2,2,2,2,2,2");
			fireElemental.addAttribute("level8", "10,8,11,6,2,2,2,2,2,2");
			fireElemental.addAttribute("level11", "11,8,11,6,2,2,2,2,2,2");
			fireElemental.addAttribute("level14", "11,8,12,6,3,3,3,3,3,3");
			fireElemental.addAttribute("level17", "12,8,12,6,3,3,3,3,3,3");
			fireElemental.addAttribute("level20", "12,9,12,6,3,3,3,3,3,3");
			fireElemental.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			fireElemental.addAttribute("talent2", Talents.getName(128L));
			fireElemental.addAttribute("pri_mh*", Weapon.FLAMING_FIST.getName());
			fireElemental.addAttribute("pri_oh*", Weapon.FLAMING_FIST.getName());
			fireElemental.addAttribute("jaldalin", "D3");
			fireElemental.addAttribute("cores", "D6,3");
			fireElemental.addAttribute("charms", "D6,5");

			// Water elemental
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode waterElemental = tree.getRoot().getLastChild();

			waterElemental.addAttribute("name", "Water elemental");
			waterElemental.addAttribute("type", "Melee,Large,Elemental,FrostAura,Monster,Hostile");
			waterElemental.addAttribute("rolls", "3,4,5,6");
			waterElemental.addAttribute("killexp", "20");
			waterElemental.addAttribute("movesnd", Sound.WaterMove.ToString());
			waterElemental.addAttribute("texture", "38");
			waterElemental.addAttribute("lightrd", "2");
			waterElemental.addAttribute("level1", "9,8,9,6,1,1,1,1,1,1");
			waterElemental.addAttribute("level2", "9,8,10,6,1,1,1,1,1,1");
			waterElemental.addAttribute("level5", "10,8,10,6,2,2,2,2,2,2");
			waterElemental.addAttribute("level8", "10,8,11,6,2,2,2,2,2,2");
			waterElemental.addAttribute("level11", "11,8,11,6,2,2,2,2,2,2");
			waterElemental.addAttribute("level14", "11,8,12,6,3,3,3,3,3,3");
			waterElemental.addAttribute("level17", "12,8,12,6,3,3,3,3,3,3");
			waterElemental.addAttribute("level20", "12,9,12,6,3,3,3,3,3,3");
			waterElemental.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			waterElemental.addAttribute("talent2", Talents.getName(128L));
			waterElemental.addAttribute("pri_mh*", Weapon.FROZEN_FIST.getName());
			waterElemental.addAttribute("pri_oh*", Weapon.FROZEN_FIST.getName());
			waterElemental.addAttribute("jaldalin", "D3");
			waterElemental.addAttribute("cores", "D6,3");
			waterElemental.addAttribute("charms", "D6,5");

			// Demonrat
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode demonrat = tree.getRoot().getLastChild();

			// The plain demonrat whose finishTurn watches for the Star Spangled Cap. Its killexp
			// is 20, against 100 for the triggered form.
			demonrat.addAttribute("name", "Demonrat");
			demonrat.addAttribute("type", "Melee,Large,Beast,Monster,Fast,Hostile");
			demonrat.addAttribute("rolls", "3,4,5,6");
			demonrat.addAttribute("killexp", "20");
			demonrat.addAttribute("movesnd", Sound.DemonratMove.ToString());
			demonrat.addAttribute("texture", "40");
			demonrat.addAttribute("lightrd", "2");
			demonrat.addAttribute("level1", "8,8,10,6,2,1,1,1,3,3");
			demonrat.addAttribute("level2", "8,9,10,6,2,1,1,1,3,3");
			demonrat.addAttribute("level5", "8,9,11,6,3,2,2,2,5,5");
			demonrat.addAttribute("level8", "8,10,11,6,3,2,2,2,5,5");
			demonrat.addAttribute("level11", "8,10,12,6,3,2,2,2,5,5");
			demonrat.addAttribute("level14", "9,10,12,6,4,3,3,3,8,8");
			demonrat.addAttribute("level17", "9,11,12,6,4,3,3,3,8,8");
			demonrat.addAttribute("level20", "10,11,12,6,4,3,3,3,8,8");
			demonrat.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			demonrat.addAttribute("talent1", Talents.getName(Creature.MISS_TURN));
			demonrat.addAttribute("talent3", Talents.getName(64L));
			demonrat.addAttribute("talent4", Talents.getName(16L));
			demonrat.addAttribute("pri_mh*", Weapon.MASSIVE_CLAW.getName());
			demonrat.addAttribute("pri_oh*", Weapon.MASSIVE_CLAW.getName());
			demonrat.addAttribute("coins", "5D6");
			demonrat.addAttribute("jaldalin", "D3");
			demonrat.addAttribute("charms", "D6,5");

			// Dreadlord Nabon the boss monster
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode dreadlordNabon = tree.getRoot().getLastChild();

			dreadlordNabon.addAttribute("name", "Dreadlord Nabon");
			// dialogue stores a conversation key as text. The isDialogueShown checks in
			// isHostileTowards and addEnemy gate Nabon's hostility and enemy list.
			dreadlordNabon.addAttribute("alias", "Dreadlord Nabon");
			dreadlordNabon.addAttribute("dialogue", "sideQuestDreadLord");
			dreadlordNabon.addAttribute("type", "Caster,Large,Undead,Monster,Fast,Chatty,Sentry,Ethereal,Hostile,QuestBoss");
			dreadlordNabon.addAttribute("killexp", "100");
			dreadlordNabon.addAttribute("movesnd", Sound.WraithMove.ToString());
			dreadlordNabon.addAttribute("texture", "44");
			dreadlordNabon.addAttribute("lightrd", "2");
			dreadlordNabon.addAttribute("level1", "8,8,10,8,3,3,3,3,3,3");
			dreadlordNabon.addAttribute("level2", "9,8,10,8,3,3,3,3,3,3");
			dreadlordNabon.addAttribute("level5", "10,8,10,8,5,5,5,5,5,5");
			dreadlordNabon.addAttribute("level8", "10,8,11,8,5,5,5,5,5,5");
			dreadlordNabon.addAttribute("level11", "11,8,11,8,5,5,5,5,5,5");
			dreadlordNabon.addAttribute("level14", "11,8,12,8,8,8,8,8,8,8");
			dreadlordNabon.addAttribute("level17", "12,8,12,8,8,8,8,8,8,8");
			dreadlordNabon.addAttribute("level20", "12,9,12,8,8,8,8,8,8,8");
			dreadlordNabon.addAttribute("talent0", Talents.getName(Creature.RANGED));
			dreadlordNabon.addAttribute("talent1", Talents.getName(Creature.CASTER));
			dreadlordNabon.addAttribute("talent2", Talents.getName(Creature.CHATTY));
			dreadlordNabon.addAttribute("talent3", Talents.getName(Creature.MISS_TURN));
			dreadlordNabon.addAttribute("spell0", Spells.getName(Creature.MONSTER));
			dreadlordNabon.addAttribute("spell1", Spells.getName(Creature.ILLUSION));
			dreadlordNabon.addAttribute("spell2", Spells.getName(Creature.HOSTILE));
			dreadlordNabon.addAttribute("spell3", Spells.getName(Creature.LEFT_CLOAK));
			dreadlordNabon.addAttribute("spell4", Spells.getName(2097152L));
			// Effects 1, 2 and 9, each with the same ",6000,5" suffix, appear on Nabon, Skaldir,
			// Calfaxx, Indivis, Peargele and Archie.
			dreadlordNabon.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
			dreadlordNabon.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
			dreadlordNabon.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
			dreadlordNabon.addAttribute("pri_mh*", Weapon.GHOSTLY_TOUCH.getName());
			dreadlordNabon.addAttribute("pri_oh*", Weapon.GHOSTLY_TOUCH.getName());
			// souls drops appear only on Nabon and the abyssal claw.
			dreadlordNabon.addAttribute("souls", "2D3");
			dreadlordNabon.addAttribute("coins", "9D6");
			dreadlordNabon.addAttribute("jaldalin", "2D3");
			dreadlordNabon.addAttribute("charms", "D3");

			// Triggered Demonrat
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode triggeredDemonrat = tree.getRoot().getLastChild();

			// Created by finishTurn when a demonrat spots the cap. It has no rolls entry, and its
			// coins and jaldalin dice match the boss entries.
			triggeredDemonrat.addAttribute("name", "Triggered Demonrat");
			triggeredDemonrat.addAttribute("type", "Melee,Large,Beast,Monster,Fast,Hostile,QuestBoss");
			triggeredDemonrat.addAttribute("killexp", "100");
			triggeredDemonrat.addAttribute("movesnd", Sound.DemonratMove.ToString());
			triggeredDemonrat.addAttribute("texture", "42");
			triggeredDemonrat.addAttribute("lightrd", "2");
			triggeredDemonrat.addAttribute("level1", "8,8,10,6,3,3,3,3,3,3");
			triggeredDemonrat.addAttribute("level2", "8,9,10,6,3,3,3,3,3,3");
			triggeredDemonrat.addAttribute("level5", "8,9,11,6,4,4,4,4,5,5");
			triggeredDemonrat.addAttribute("level8", "8,10,11,6,4,4,4,4,5,5");
			triggeredDemonrat.addAttribute("level11", "8,10,12,6,4,4,4,4,5,5");
			triggeredDemonrat.addAttribute("level14", "9,10,12,6,5,5,5,5,8,8");
			triggeredDemonrat.addAttribute("level17", "9,11,12,6,5,5,5,5,8,8");
			triggeredDemonrat.addAttribute("level20", "10,11,12,6,5,5,5,5,8,8");
			triggeredDemonrat.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			triggeredDemonrat.addAttribute("talent1", Talents.getName(Creature.MISS_TURN));
			triggeredDemonrat.addAttribute("talent3", Talents.getName(64L));
			triggeredDemonrat.addAttribute("talent4", Talents.getName(16L));
			triggeredDemonrat.addAttribute("pri_mh*", Weapon.MASSIVE_CLAW.getName());
			triggeredDemonrat.addAttribute("pri_oh*", Weapon.MASSIVE_CLAW.getName());
			triggeredDemonrat.addAttribute("coins", "9D6");
			triggeredDemonrat.addAttribute("jaldalin", "2D3");
			triggeredDemonrat.addAttribute("charms", "D2");

			// Abyssal claw
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode abyssalClaw = tree.getRoot().getLastChild();

			abyssalClaw.addAttribute("name", "Abyssal claw");
			// The only entry typed both Caster and Immobile, with two spells and a souls drop.
			abyssalClaw.addAttribute("type", "Caster,Large,Undead,Monster,Immobile,Hostile");
			abyssalClaw.addAttribute("killexp", "10");
			abyssalClaw.addAttribute("movesnd", Sound.AbyssalClawMove.ToString());
			abyssalClaw.addAttribute("texture", "46");
			abyssalClaw.addAttribute("lightrd", "2");
			abyssalClaw.addAttribute("level1", "8,8,8,6,1,1,1,1,1,1");
			abyssalClaw.addAttribute("level2", "9,8,8,6,1,1,1,1,1,1");
			abyssalClaw.addAttribute("level5", "9,8,9,6,2,2,2,2,2,2");
			abyssalClaw.addAttribute("level8", "10,8,9,6,2,2,2,2,2,2");
			abyssalClaw.addAttribute("level11", "10,8,10,6,2,2,2,2,2,2");
			abyssalClaw.addAttribute("level14", "11,8,10,6,3,3,3,3,3,3");
			abyssalClaw.addAttribute("level17", "11,8,11,6,3,3,3,3,3,3");
			abyssalClaw.addAttribute("level20", "11,9,11,6,3,3,3,3,3,3");
			abyssalClaw.addAttribute("talent0", Talents.getName(128L));
			abyssalClaw.addAttribute("talent1", Talents.getName(Creature.RANGED));
			abyssalClaw.addAttribute("talent2", Talents.getName(Creature.CASTER));
			abyssalClaw.addAttribute("talent3", Talents.getName(Creature.MISS_TURN));
			abyssalClaw.addAttribute("pri_mh*", Weapon.SERRATED_ARM.getName());
			abyssalClaw.addAttribute("spell0", Spells.getName(Creature.HOSTILE));
			abyssalClaw.addAttribute("spell1", Spells.getName(Creature.LEFT_CLOAK));
			abyssalClaw.addAttribute("souls", "2D3");

			// Dancing weapon
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode dancingWeapon = tree.getRoot().getLastChild();

			dancingWeapon.addAttribute("name", "Dancing weapon");
			dancingWeapon.addAttribute("type", "Melee,Large,Monster,Fast,Hostile");
			dancingWeapon.addAttribute("killexp", "20");
			dancingWeapon.addAttribute("movesnd", Sound.DancingWeaponMove.ToString());
			dancingWeapon.addAttribute("texture", "48");
			dancingWeapon.addAttribute("lightrd", "2");
			dancingWeapon.addAttribute("level1", "9,10,7,6,3,3,3,3,3,3");
			dancingWeapon.addAttribute("level2", "10,10,7,6,3,3,3,3,3,3");
			dancingWeapon.addAttribute("level5", "10,11,7,6,4,5,5,5,5,5");
			dancingWeapon.addAttribute("level8", "11,11,7,6,4,5,5,5,5,5");
			dancingWeapon.addAttribute("level11", "11,12,7,6,4,5,5,5,5,5");
			dancingWeapon.addAttribute("level14", "12,12,7,6,5,8,8,8,8,8");
			dancingWeapon.addAttribute("level17", "12,12,8,6,5,8,8,8,8,8");
			dancingWeapon.addAttribute("level20", "12,12,9,6,5,8,8,8,8,8");
			dancingWeapon.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			dancingWeapon.addAttribute("talent1", Talents.getName(64L));
			dancingWeapon.addAttribute("talent2", Talents.getName(128L));
			dancingWeapon.addAttribute("talent3", Talents.getName(Creature.DAEMON));
			dancingWeapon.addAttribute("talent4", Talents.getName(Creature.BEAST));
			// The hand items are the literal strings "Sword" and "Axe" rather than Weapon
			// constants. The Monster(string) constructor then makes whatever lands in its hands
			// uncursed, undamaged and static.
			dancingWeapon.addAttribute("pri_mh*", "Sword");
			dancingWeapon.addAttribute("pri_oh*", "Axe");

			// Skaldir the boss monster
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode skaldir = tree.getRoot().getLastChild();

			skaldir.addAttribute("name", "Skaldir");
			skaldir.addAttribute("alias", "Skaldir");
			// Skaldir's finishTurn behaviour is keyed on the "skaldir" kind. Its dialogue key is
			// stored here like Nabon's and Peargele's.
			skaldir.addAttribute("dialogue", "sideQuestSkaldir");
			skaldir.addAttribute("type", "Melee,Large,Undead,Monster,Fast,Chatty,Sentry,Hostile,QuestBoss");
			skaldir.addAttribute("killexp", "100");
			skaldir.addAttribute("movesnd", Sound.SkaldirMove.ToString());
			skaldir.addAttribute("texture", "50");
			skaldir.addAttribute("lightrd", "2");
			skaldir.addAttribute("level1", "8,8,10,8,3,3,3,3,3,3");
			skaldir.addAttribute("level2", "9,8,10,8,3,3,3,3,3,3");
			skaldir.addAttribute("level5", "10,8,10,8,5,5,5,5,5,5");
			skaldir.addAttribute("level8", "10,8,11,8,5,5,5,5,5,5");
			skaldir.addAttribute("level11", "11,8,11,8,5,5,5,5,5,5");
			skaldir.addAttribute("level14", "11,8,12,8,8,8,8,8,8,8");
			skaldir.addAttribute("level17", "12,8,12,8,8,8,8,8,8,8");
			skaldir.addAttribute("level20", "12,9,12,8,8,8,8,8,8,8");
			skaldir.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			skaldir.addAttribute("talent1", Talents.getName(64L));
			skaldir.addAttribute("talent2", Talents.getName(128L));
			skaldir.addAttribute("talent3", Talents.getName(Creature.BEAST));
			skaldir.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
			skaldir.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
			skaldir.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
			skaldir.addAttribute("pri_mh*", Weapon.SERRATED_ARM.getName());
			skaldir.addAttribute("pri_oh*", Weapon.SERRATED_ARM.getName());
			skaldir.addAttribute("coins", "9D6");
			skaldir.addAttribute("jaldalin", "2D3");
			skaldir.addAttribute("charms", "D2");

			// Calfaxx the boss monster
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode calfaxx = tree.getRoot().getLastChild();

			calfaxx.addAttribute("name", "Calfaxx");
			calfaxx.addAttribute("alias", "Calfaxx");
			// Calfaxx is the only entry with two auras. Together with its health multiplier of 40,
			// it is the toughest kind here by that measure.
			calfaxx.addAttribute("type", "Melee,Large,Elemental,DiseaseAura,ShockAura,Monster,Fast,Strider,Sentry,Hostile,QuestBoss");
			calfaxx.addAttribute("killexp", "100");
			calfaxx.addAttribute("movesnd", Sound.EarthMove.ToString());
			calfaxx.addAttribute("texture", "52");
			calfaxx.addAttribute("lightrd", "2");
			calfaxx.addAttribute("level1", "8,8,10,8,3,3,3,3,3,3");
			calfaxx.addAttribute("level2", "9,8,10,8,3,3,3,3,3,3");
			calfaxx.addAttribute("level5", "10,8,10,8,5,5,5,5,5,5");
			calfaxx.addAttribute("level8", "10,8,11,8,5,5,5,5,5,5");
			calfaxx.addAttribute("level11", "11,8,11,8,5,5,5,5,5,5");
			calfaxx.addAttribute("level14", "11,8,12,8,8,8,8,8,8,8");
			calfaxx.addAttribute("level17", "12,8,12,8,8,8,8,8,8,8");
			calfaxx.addAttribute("level20", "12,9,12,8,8,8,8,8,8,8");
			calfaxx.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			calfaxx.addAttribute("talent2", Talents.getName(128L));
			calfaxx.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
			calfaxx.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
			calfaxx.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
			calfaxx.addAttribute("pri_mh*", Weapon.ELECTRIC_FIST.getName());
			calfaxx.addAttribute("pri_oh*", Weapon.ELECTRIC_FIST.getName());
			calfaxx.addAttribute("coins", "9D6");
			calfaxx.addAttribute("jaldalin", "2D3");
			calfaxx.addAttribute("cores", "D3");
			calfaxx.addAttribute("charms", "D2");

			// Indivis the fair the boss monster
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode indivis = tree.getRoot().getLastChild();

			indivis.addAttribute("name", "Indivis the Fair");
			indivis.addAttribute("alias", "Indivis the Fair");
			indivis.addAttribute("type", "Melee,Large,Undead,Monster,Fast,Hostile,QuestBoss");
			indivis.addAttribute("killexp", "100");
			indivis.addAttribute("movesnd", Sound.Zombie.ToString());
			indivis.addAttribute("texture", "54");
			indivis.addAttribute("lightrd", "2");
			indivis.addAttribute("level1", "8,8,10,8,2,10,10,10,10,10");
			indivis.addAttribute("level2", "9,8,10,8,2,10,10,10,10,10");
			indivis.addAttribute("level5", "10,8,10,8,3,11,11,11,11,11");
			indivis.addAttribute("level8", "10,8,11,8,4,12,12,12,12,12");
			indivis.addAttribute("level11", "11,8,11,8,5,13,13,13,13,13");
			indivis.addAttribute("level14", "12,8,12,8,6,14,14,14,14,14");
			indivis.addAttribute("level17", "16,8,16,8,7,15,15,15,15,15");
			indivis.addAttribute("level20", "12,9,12,8,8,16,16,16,16,16");
			indivis.addAttribute("talent0", Talents.getName(Creature.UNDEAD));
			indivis.addAttribute("talent1", Talents.getName(128L));
			indivis.addAttribute("talent2", Talents.getName(Creature.BEAST));
			indivis.addAttribute("talent3", Talents.getName(Creature.HUMANOID));
			indivis.addAttribute("talent4", Talents.getName(Creature.CHATTY));
			indivis.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
			indivis.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
			indivis.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
			indivis.addAttribute("pri_mh*", Weapon.TIMEWORN_BLADE.getName());
			// Indivis is the only entry whose off-hand item comes from Shield rather than Weapon.
			indivis.addAttribute("pri_oh*", Shield.TIMEWORN_SHIELD.getName());
			indivis.addAttribute("coins", "9D6");
			indivis.addAttribute("jaldalin", "2D3");
			indivis.addAttribute("cores", "D3");
			indivis.addAttribute("charms", "D2");

			// Peargele the marshmallow overlord the boss monster
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode peargele = tree.getRoot().getLastChild();

			peargele.addAttribute("name", "Peargele");
			peargele.addAttribute("alias", "Peargele");
			peargele.addAttribute("dialogue", "sideQuestPeargele");
			peargele.addAttribute("type", "Melee,Large,Daemon,Monster,Fast,Chatty,Sentry,Hostile,QuestBoss");
			peargele.addAttribute("killexp", "100");
			peargele.addAttribute("movesnd", Sound.PeargeleMove.ToString());
			peargele.addAttribute("texture", "56");
			peargele.addAttribute("lightrd", "2");
			peargele.addAttribute("level1", "8,8,10,8,3,3,3,3,3,3");
			peargele.addAttribute("level2", "9,8,10,8,3,3,3,3,3,3");
			peargele.addAttribute("level5", "10,8,10,8,5,5,5,5,5,5");
			peargele.addAttribute("level8", "10,8,11,8,5,5,5,5,5,5");
			peargele.addAttribute("level11", "11,8,11,8,5,5,5,5,5,5");
			peargele.addAttribute("level14", "11,8,12,8,8,8,8,8,8,8");
			peargele.addAttribute("level17", "12,8,12,8,8,8,8,8,8,8");
			peargele.addAttribute("level20", "12,9,12,8,8,8,8,8,8,8");
			peargele.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			peargele.addAttribute("talent1", Talents.getName(64L));
			peargele.addAttribute("talent2", Talents.getName(128L));
			peargele.addAttribute("talent3", Talents.getName(Creature.BEAST));
			peargele.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
			peargele.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
			peargele.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
			peargele.addAttribute("pri_mh*", Weapon.MASSIVE_CLAW.getName());
			peargele.addAttribute("pri_oh*", Weapon.MASSIVE_CLAW.getName());
			peargele.addAttribute("coins", "9D6");
			peargele.addAttribute("jaldalin", "2D3");
			peargele.addAttribute("charms", "D2");

			// Archie the Salesman the Intruder
			tree.getRoot().addChild(new XMLNode("class"));

			XMLNode archie = tree.getRoot().getLastChild();

			archie.addAttribute("name", "Archie");
			archie.addAttribute("alias", "Archie");
			archie.addAttribute("dialogue", "sideQuestSalesman");
			// Archie is the only entry whose type list leaves out Hostile.
			archie.addAttribute("type", "Melee,Large,Daemon,Monster,Fast,Chatty,Sentry,QuestBoss");
			archie.addAttribute("killexp", "100");
			archie.addAttribute("movesnd", Sound.Zombie.ToString());
			archie.addAttribute("texture", "58");
			archie.addAttribute("lightrd", "2");
			archie.addAttribute("level1", "8,8,10,8,3,3,3,3,3,3");
			archie.addAttribute("level2", "9,8,10,8,3,3,3,3,3,3");
			archie.addAttribute("level5", "10,8,10,8,5,5,5,5,5,5");
			archie.addAttribute("level8", "10,8,11,8,5,5,5,5,5,5");
			archie.addAttribute("level11", "11,8,11,8,5,5,5,5,5,5");
			archie.addAttribute("level14", "11,8,12,8,8,8,8,8,8,8");
			archie.addAttribute("level17", "12,8,12,8,8,8,8,8,8,8");
			archie.addAttribute("level20", "12,9,12,8,8,8,8,8,8,8");
			archie.addAttribute("talent0", Talents.getName(Creature.CHATTY));
			archie.addAttribute("talent1", Talents.getName(64L));
			archie.addAttribute("talent2", Talents.getName(128L));
			archie.addAttribute("talent3", Talents.getName(Creature.BEAST));
			archie.addAttribute("effect0", Effects.getName(1) + "," + 6000 + ",5");
			archie.addAttribute("effect1", Effects.getName(2) + "," + 6000 + ",5");
			archie.addAttribute("effect2", Effects.getName(9) + "," + 6000 + ",5");
			archie.addAttribute("pri_mh*", Weapon.MASSIVE_CLAW.getName());
			archie.addAttribute("pri_oh*", Weapon.MASSIVE_CLAW.getName());
			archie.addAttribute("coins", "9D6");
			archie.addAttribute("jaldalin", "2D3");
			archie.addAttribute("charms", "D2");

			// A fresh tree is built on every call and holds 31 class entries.
			return tree;
		}
	}
}
