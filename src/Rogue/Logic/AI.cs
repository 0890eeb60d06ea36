/*
 * Chooses and carries out each turn for creatures the player does not control. observeDecideAct
 * runs the cycle: observe reads the creature's status, target, surroundings and pack and returns a
 * short list of Decision entries; decide picks one index by a weighted roll over their chance
 * values; act sends the chosen Action to a private executor that calls into Actions. The public
 * can* and *Known predicates decide which decisions observe offers, and the executors recompute
 * their choice when they run, so each predicate and its executor must be changed together. World
 * state is read and written through Singletons (area, player, animation and screen), and observe
 * also writes to the creature itself: targets, enemies, friends and quick-move flags. A true
 * result from act means the underlying action returned ActionState.WaitForAnim.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic {
	
	/// <summary>
	/// Every member is static and works only on the Creature passed in plus the Singletons world,
	/// so calls made for different creatures in one turn share nothing but that world state.
	/// </summary>
	public static class AI {
    	
    	/// <summary>
    	/// The first eight members are mental states that observe returns on their own and act
    	/// routes to the handle* methods. REST has no case in act and is handled by its default
    	/// branch. Member order must match Decision.ACTIONS, which ToString indexes by the enum's
    	/// integer value.
    	/// </summary>
    	public enum Action {
    		CONFUSED, AFRAID, CHARMED, ENVIOUS, FRENZIED, RECKLESS, GREEDY, LUSTFUL,
    		REST, MOVE, JUMP, SNEAK, CHARGE, FLEE,
    		CAST, HEAL, BUFF,
    		SHOOT, THROW,
    		EQUIP, REARM, SWAP, LOOT, EAT, ZAP, READ, DRINK,
    		BLINK, CRUSH, SMOKE
    	}
    	
    	/// <summary>
    	/// One candidate move produced by observe: an action, an offset from the creature's own
    	/// cell (dx, dy), an optional item, and a weight used by decide. The offset is relative, so
    	/// act adds it to the creature's position at the moment it runs, not where it stood when
    	/// observe ran.
    	/// </summary>
    	public class Decision {
			
			public Action action;
    		public int dx;
    		public int dy;
    		/// <summary>
    		/// Weight between 1 and 100 once set through the constructor or setChance. decide adds
    		/// these up in list order and compares the running total against a single roll.
    		/// </summary>
    		public int chance;
    		private Item item;
    		
    		/// <summary>
    		/// Routes chance through setChance so an out-of-range weight is clamped even at
    		/// construction.
    		/// </summary>
    		public Decision(Action action, int chance, int dx = 0, int dy = 0, Item item = null) {
    			this.action = action;
    			this.dx = dx;
    			this.dy = dy;
    			setChance(chance);
    			this.item = item;
    		}
    		
    		public override string ToString() {
				// Looks up the action name in ACTIONS by casting the enum to int, so an Action
				// member added without a matching ACTIONS entry at the same position prints the
				// wrong name or throws.
				return "Decision (action=" + ACTIONS[(int) action] + ", chance=" + chance + ", dx=" + dx + ", dy=" + dy + ", item=" + (item != null ? item.ToString() : "") + ")";
			}
    		
    		public Action getAction() {
    			return action;
    		}
			
			public int getRelativeX() {
				return dx;
			}
			
			public int getRelativeY() {
				return dy;
			}
			
			public int getChance() {
				return chance;
			}
			
			public Item getItem() {
				return item;
			}
			
			public void setAction(Action action) {
				this.action = action;
			}
			
			public void setRelativeX(int dx) {
				this.dx = dx;
			}
			
			public void setRelativeY(int dx) {
				this.dy = dx;
			}
			
			public void setChance(int chance) {
				// Clamps to 1..100: setChance(0) stores 1 and setChance(150) stores 100, so a
				// decision whose computed weight comes out as zero still keeps a one-point share
				// of decide's roll.
				this.chance = chance < 1? 1 : (chance > 100? 100 : chance);
			}
			
			public void setItem(Item item) {
				this.item = item;
			}
			
			/// <summary>
			/// Parallel to the Action enum, entry for entry and in the same order.
			/// </summary>
			private static string[] ACTIONS = { "CONFUSED", "AFRAID", "CHARMED", "ENVIOUS", "FRENZIED", "RECKLESS", "GREEDY", "LUSTFUL",
												"REST", "MOVE", "JUMP", "SNEAK", "CHARGE", "FLEE",
												"CAST", "HEAL", "BUFF",
    											"SHOOT", "THROW",
    											"EQUIP", "REARM", "SWAP", "LOOT", "EAT", "ZAP", "READ", "DRINK",
    											"BLINK", "CRUSH", "SMOKE" };
    	}
    	
    	/// <summary>
    	/// Returns false for a null or blinded viewer before anything else, so a blinded creature
    	/// does not even see itself. An invisible target needs canSeeInvisible, and when the viewer
    	/// is the player the target's cell must be known to the area.
    	/// </summary>
    	public static bool canSee(Creature src, Creature dst, bool ignoreBeast = false) {
    		if (src != null && !src.isBlinded() && dst != null) {
    			if (src == dst)
					return true;
				if (!dst.isInvisible() || canSeeInvisible(src)) {
    				if (src != Singletons.player || Singletons.area.isKnown(dst.getX(), dst.getY())) {
						int dx = Math.Abs(dst.getX() - src.getX());
						int dy = Math.Abs(dst.getY() - src.getY());
						// && binds tighter than ||, so a beast (unless ignoreBeast) senses
						// anything within 6 cells on both axes without a line check, for example 6
						// across and 4 down. Every other case needs the target's shadow tile to
						// differ from 47 and a clear line from area.canBeSeen.
						if (!ignoreBeast && src.isBeast() && dx <= 6 && dy <= 6 || Singletons.area.getShadowTile(dst.getX(), dst.getY()) != 47 && Singletons.area.canBeSeen(src.getX(), src.getY(), dst.getX(), dst.getY())) {
							return true;
						}
					}
				}
			}
			return false;
    	}
    	
    	/// <summary>
    	/// Same rules as the creature overload without the self and invisibility tests. Used for
    	/// spell landing cells, shroom cells and for deciding whether the player can watch an
    	/// action.
    	/// </summary>
    	public static bool canSee(Creature src, int x, int y, bool ignoreBeast = false) {
    		if (src != null && !src.isBlinded()) {
    			if (src != Singletons.player || Singletons.area.isKnown(x, y)) {
					int dx = Math.Abs(x - src.getX());
					int dy = Math.Abs(y - src.getY());
					if (!ignoreBeast && src.isBeast() && dx <= 6 && dy <= 6 || Singletons.area.getShadowTile(x, y) != 47 && Singletons.area.canBeSeen(src.getX(), src.getY(), x, y)) {
						return true;
					}
				}
			}
			return false;
    	}
    	/// <summary>
    	/// The quest-boss clause reads as isQuestBoss() and not a Human, because &amp;&amp; groups
    	/// before ||. A null creature gets false.
    	/// </summary>
    	public static bool canSeeInvisible(Creature creature) {
    		return creature != null && (creature is King || creature.isFriend(Singletons.king) || creature.isEthereal() || creature.isImmobile() || creature.isStrider() || creature.isQuestBoss() && !(creature is Human));
    	}
    	
    	/// <summary>
    	/// Forwards to area.getShortestPath, adding as the final flag whether the creature
    	/// levitates or strides. Callers read path[0] as the start cell and path[1] as the next
    	/// step.
    	/// </summary>
    	public static List<Location> getShortestPath(Creature creature, int x1, int y1, int x2, int y2, int maxDistance = 0, bool ignoreDoors = false, bool ignoreTraps = false, bool ignoreFriends = false) {
    		return Singletons.area.getShortestPath(x1, y1, x2, y2, ignoreDoors, ignoreTraps, ignoreFriends, creature.isLevitated() || creature.isStrider());
    	}
		
    	/// <summary>
    	/// True only when the main-hand item is a Weapon that reports isMelee; an empty hand or a
    	/// non-weapon item gives false.
    	/// </summary>
    	public static bool hasMeleeWeaponEquipped(Creature creature) {
    		if (creature != null) {
    			Item weapon = creature.getMainHandItem();
    			if (weapon is Weapon && ((Weapon) weapon).isMelee())
					return true;
			}
			return false;
		}
    	
    	/// <summary>
    	/// Requires a main-hand Weapon, an Arrow item in the off hand that the weapon accepts, and
    	/// the weapon not slowed. A slowed weapon with matching ammunition fails here but satisfies
    	/// canRearmWeapon, which is how observe reaches its REARM decision.
    	/// </summary>
    	public static bool hasRangedWeaponEquipped(Creature creature) {
    		if (creature != null) {
    			Item weapon = creature.getMainHandItem();
    			Item arrows = creature.getOffhandItem();
    			if (weapon is Weapon && arrows is Arrow && ((Weapon) weapon).arrowsMatch((Arrow) arrows) && !((Weapon) weapon).isSlowed())
					return true;
			}
			return false;
		}
    	
    	/// <summary>
    	/// Yes/no counterpart of getRandomDamageSpell. It walks nearly the same flags and range
    	/// rules and returns at the first usable spell, so a change to one method's conditions
    	/// needs the matching change in the other, or observe may choose CAST while castAt finds
    	/// nothing and rests. Only this version requires energy above zero.
    	/// </summary>
    	public static bool isDamageSpellKnown(Creature src, Creature dst) {
			if (src != null && dst != null && src.getEnergy() > 0) {
				// Tests each of the Spells.ENTRIES flags taken from BitDefines.BITSL. Two flags
				// also need an item in the pack ("Soul Gem" or "Blood Cap"); every other flag
				// counts only if Spells.isHostileAgainst reports it hostile to the target.
				for (int i = 0; i < Spells.ENTRIES; i++) {
					long flag = BitDefines.BITSL[i];
					if (src.isSpellKnown(flag)) {
						if (flag == 67108864L) {
							if (src.getItemArray().contains("Soul Gem")) {
								return true;
							}
						}
						else if (flag == 140737488355328L) {
							if (src.getItemArray().contains("Blood Cap")) {
								return true;
							}
						}
						else if (Spells.isHostileAgainst(flag, dst)) {
							return true;
						}
					}
				}
				// Distances are per axis: dx 2 and dy 1 falls within 2, and dx 4 with any dy
				// counts as 4 or more. The bands are 0..2 and 4 and up, so a target exactly 3 away
				// on its larger axis, such as dx 3 and dy 0, gets neither band's extra spells.
				int dx = Math.Abs(dst.getX() - src.getX());
				int dy = Math.Abs(dst.getY() - src.getY());
				if (dx <= 2 && dy <= 2 && !src.isIllusion()) {
					// Illusions are left out of the close band. Flag 33554432L also requires the
					// caster not to carry effect 84.
					if (src.isSpellKnown(33554432L) && !src.isAffectedBy(84)) {
						return true;
					}
					if (src.isSpellKnown(2251799813685248L) && src.getItemArray().contains("Soul Gem")) {
						return true;
					}
				}
				// The far band adds flags with their own limits: 134217728L needs modified
				// charisma of 9 or more, 562949953421312L fewer than 3 beast friends, and the two
				// flags after it no monster friend yet. castAt places all four with
				// Spells.getSummonLocation.
				if (dx >= 4 || dy >= 4) {
					if (!src.isIllusion()) {
						if (src.isSpellKnown(131072L)) {
							return true;
						}
						if (src.isSpellKnown(134217728L) && src.getModifiedCharisma() >= 9) {
							return true;
						}
						if (src.isSpellKnown(562949953421312L) && src.getBeastFriendCount() < 3 ||
							src.isSpellKnown(1125899906842624L) && src.getMonsterFriendCount() < 1 ||
							src.isSpellKnown(9007199254740992L) && src.getMonsterFriendCount() < 1) {
							return true;
						}
						// Flag 8796093022208L counts when any cell within radius 1 of the target
						// holds a Shroom tile; visibility of that cell is not checked here.
						if (src.isSpellKnown(8796093022208L)) {
							List<Location> surround = Singletons.area.getLocationsWithinRadius(dst.getX(), dst.getY(), 1);
							if (surround != null) {
								for (int i = 0; i < surround.Count; i++) {
									Location location = surround[i];
									if (Singletons.area.getTile(location.x, location.y) is Shroom) {
										return true;
									}
								}
							}
						}
					}
				}
				// Last, the caster's enemy list: 72057594037927936L needs an enemy adjacent on
				// both axes, and 36028797018963968L (not for illusions) any summoned enemy. These
				// two can apply even when dst itself is out of both bands.
				for (int i = 0; i < src.getEnemyCount(); i++) {
					Creature target = Singletons.area.getCreature(src.getEnemy(i));
					if (target != null) {
						dx = Math.Abs(target.getX() - src.getX());
						dy = Math.Abs(target.getY() - src.getY());
						if (dx <= 1 && dy <= 1 && src.isSpellKnown(72057594037927936L)) {
							return true;
						}
						if (!src.isIllusion() && target.isSummoned() && src.isSpellKnown(36028797018963968L)) {
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Collects every usable damage flag into a list and returns one uniformly at random, or 0
		/// when none qualify or either creature is null. ignoreSpell removes one flag from
		/// consideration; castAt passes the flag whose placement just failed so the next pick
		/// differs.
		/// </summary>
		public static long getRandomDamageSpell(Creature src, Creature dst, long ignoreSpell) {
			if (src != null && dst != null) {
				List<long> dmgSpells = new List<long>();
				for (int i = 0; i < Spells.ENTRIES; i++) {
					long flag = BitDefines.BITSL[i];
					if (flag != ignoreSpell && src.isSpellKnown(flag)) {
						if (flag == 67108864L) {
							if (src.getItemArray().contains("Soul Gem")) {
								dmgSpells.Add(67108864L);
							}
						}
						else if (flag == 140737488355328L) {
							if (src.getItemArray().contains("Blood Cap")) {
								dmgSpells.Add(140737488355328L);
							}
						}
						else if (Spells.isHostileAgainst(flag, dst)) {
							dmgSpells.Add(flag);
						}
					}
				}
				int dx = Math.Abs(dst.getX() - src.getX());
				int dy = Math.Abs(dst.getY() - src.getY());
				if (dx <= 2 && dy <= 2 && !src.isIllusion()) {
					if (ignoreSpell != 33554432L && src.isSpellKnown(33554432L) && !src.isAffectedBy(84)) {
						dmgSpells.Add(33554432L);
					}
					if (ignoreSpell != 2251799813685248L && src.isSpellKnown(2251799813685248L) && src.getItemArray().contains("Soul Gem")) {
						dmgSpells.Add(2251799813685248L);
					}
				}
				if (dx >= 4 || dy >= 4) {
					if (!src.isIllusion()) {
						if (ignoreSpell != 131072L && src.isSpellKnown(131072L)) {
							dmgSpells.Add(131072L);
						}
						if (ignoreSpell != 134217728L && src.isSpellKnown(134217728L) && src.getModifiedCharisma() >= 9) {
							dmgSpells.Add(134217728L);
						}
						if (ignoreSpell != 562949953421312L && src.isSpellKnown(562949953421312L) && src.getBeastFriendCount() < 3) {
							dmgSpells.Add(562949953421312L);
						}
						if (ignoreSpell != 1125899906842624L && src.isSpellKnown(1125899906842624L) && src.getMonsterFriendCount() < 1) {
							dmgSpells.Add(1125899906842624L);
						}
						if (ignoreSpell != 9007199254740992L && src.isSpellKnown(9007199254740992L) && src.getMonsterFriendCount() < 1) {
							dmgSpells.Add(9007199254740992L);
						}
						// Here each shroom cell must also be visible to src. The first visible one
						// adds the flag once and ends the scan, so the flag does not get extra
						// weight from several shrooms.
						if (ignoreSpell != 8796093022208L && src.isSpellKnown(8796093022208L)) {
							List<Location> surround = Singletons.area.getLocationsWithinRadius(dst.getX(), dst.getY(), 1);
							if (surround != null) {
								for (int i = 0; i < surround.Count; i++) {
									Location location = surround[i];
									if (Singletons.area.getTile(location.x, location.y) is Shroom && canSee(src, location.x, location.y)) {
										dmgSpells.Add(8796093022208L);
										break;
									}
								}
							}
						}
					}
				}
				// This loop adds a flag once per qualifying enemy, so duplicates weight the roll:
				// with two adjacent enemies and one other candidate, 72057594037927936L fills 2 of
				// the 3 slots.
				for (int i = 0; i < src.getEnemyCount(); i++) {
					Creature target = Singletons.area.getCreature(src.getEnemy(i));
					if (target != null) {
						dx = Math.Abs(target.getX() - src.getX());
						dy = Math.Abs(target.getY() - src.getY());
						if (dx <= 1 && dy <= 1 && ignoreSpell != 72057594037927936L && src.isSpellKnown(72057594037927936L)) {
							dmgSpells.Add(72057594037927936L);
						}
						if (!src.isIllusion() && target.isSummoned() && ignoreSpell != 36028797018963968L && src.isSpellKnown(36028797018963968L)) {
							dmgSpells.Add(36028797018963968L);
						}
					}
				}
				if (dmgSpells.Count > 0) {
					// 0 stays reserved for "no spell", which castAt tests with > 0 before casting.
					int randSpell = RNG.random(dmgSpells.Count);
					return dmgSpells[randSpell];
				}
			}
			return 0;
		}
		
    	/// <summary>
    	/// Heal targets are src itself or a creature src counts as a friend; an illusion may heal
    	/// only when property flag 1125899906842624L is set. Each flag pairs with a condition on
    	/// dst, such as 1L with disease, 2L with poison or 64L with missing health, and any single
    	/// match is enough.
    	/// </summary>
    	public static bool isHealSpellKnown(Creature src, Creature dst) {
			if (src != null && dst != null && src.getEnergy() > 0) {
				if (src == dst || src.isFriend(dst)) {
					if (!src.isIllusion() || src.getProperty(1125899906842624L)) {
						if (src.isSpellKnown(1L) && dst.isDiseased() ||
							src.isSpellKnown(2L) && dst.isPoisoned() ||
							src.isSpellKnown(4L) && dst.isPolymorphed() ||
							src.isSpellKnown(64L) && dst.getHealth() < dst.getMaxHealth() ||
							src.isSpellKnown(128L) && dst.getHealth() < dst.getMaxHealth() ||
							src.isSpellKnown(256L) && dst.getHealth() < dst.getMaxHealth() && !dst.isAffectedBy(5) ||
							src.isSpellKnown(262144L) && dst.isCursed() ||
							src.isSpellKnown(4398046511104L) && dst.isBleeding()) {
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Builds candidates from the flag and condition pairs listed here, without the friend,
		/// illusion or energy gates, which observe has applied before a HEAL decision reaches
		/// healAt. 0 means nothing applies, including a null target.
		/// </summary>
		public static long getRandomHealSpell(Creature src, Creature dst) {
			if (src != null && dst != null) {
				List<long> healSpells = new List<long>();
				if (src.isSpellKnown(1L) && dst.isDiseased()) {
					healSpells.Add(1L);
				}
				if (src.isSpellKnown(2L) && dst.isPoisoned()) {
					healSpells.Add(2L);
				}
				if (src.isSpellKnown(4L) && dst.isPolymorphed()) {
					healSpells.Add(4L);
				}
				if (src.isSpellKnown(64L) && dst.getHealth() < dst.getMaxHealth()) {
					healSpells.Add(64L);
				}
				if (src.isSpellKnown(128L) && dst.getHealth() < dst.getMaxHealth()) {
					healSpells.Add(128L);
				}
				if (src.isSpellKnown(256L) && dst.getHealth() < dst.getMaxHealth()) {
					healSpells.Add(256L);
				}
				if (src.isSpellKnown(262144L) && dst.isCursed()) {
					healSpells.Add(262144L);
				}
				if (src.isSpellKnown(4398046511104L) && dst.isBleeding()) {
					healSpells.Add(4398046511104L);
				}
				if (healSpells.Count > 0) {
					int randSpell = RNG.random(healSpells.Count);
					return healSpells[randSpell];
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Each buff flag counts only while src does not already carry its matching effect id, for
		/// example 8L with effect 1, so an active buff is not chosen again until it ends.
		/// </summary>
		public static bool isBuffSpellKnown(Creature src) {
			if (src != null && src.getEnergy() > 0) {
				if (!src.isIllusion() || src.getProperty(1125899906842624L)) {
					if (src.isSpellKnown(8L) && !src.isAffectedBy(1) ||
						src.isSpellKnown(16L) && !src.isAffectedBy(2) ||
						src.isSpellKnown(32L) && !src.isAffectedBy(3) ||
						src.isSpellKnown(1024L) && !src.isAffectedBy(6) ||
						src.isSpellKnown(4096L) && !src.isAffectedBy(7) ||
						src.isSpellKnown(32768L) && !src.isAffectedBy(8) ||
						src.isSpellKnown(65536L) && !src.isAffectedBy(9) ||
						src.isSpellKnown(8388608L) && !src.isAffectedBy(12)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same pairings as isBuffSpellKnown without the energy and illusion gates, returning one
		/// at random or 0; buffUp rests when it gets 0.
		/// </summary>
		public static long getRandomBuffSpell(Creature src) {
			if (src != null) {
				List<long> buffSpells = new List<long>();
				if (src.isSpellKnown(8L) && !src.isAffectedBy(1)) {
					buffSpells.Add(8L);
				}
				if (src.isSpellKnown(16L) && !src.isAffectedBy(2)) {
					buffSpells.Add(16L);
				}
				if (src.isSpellKnown(32L) && !src.isAffectedBy(3)) {
					buffSpells.Add(32L);
				}
				if (src.isSpellKnown(1024L) && !src.isAffectedBy(6)) {
					buffSpells.Add(1024L);
				}
				if (src.isSpellKnown(4096L) && !src.isAffectedBy(7)) {
					buffSpells.Add(4096L);
				}
				if (src.isSpellKnown(32768L) && !src.isAffectedBy(8)) {
					buffSpells.Add(32768L);
				}
				if (src.isSpellKnown(65536L) && !src.isAffectedBy(9)) {
					buffSpells.Add(65536L);
				}
				if (src.isSpellKnown(8388608L) && !src.isAffectedBy(12)) {
					buffSpells.Add(8388608L);
				}
				if (buffSpells.Count > 0) {
					int randSpell = RNG.random(buffSpells.Count);
					return buffSpells[randSpell];
				}
			}
			return 0;
		}
		
		/// <summary>
		/// An immobile creature cannot flee, and a creature that is not fast cannot flee a fast
		/// one. The away direction is src minus dst: src (5,5) and dst (7,5) give (-2,0), and
		/// fleeing counts as possible only when area.getRunAwayLocation finds a cell for that
		/// direction.
		/// </summary>
		public static bool canFlee(Creature src, Creature dst) {
			if (src != null && dst != null && !src.isImmobile()) {
				if (src.isFast() || !dst.isFast()) {
					int srcX = src.getX();
					int srcY = src.getY();
					int dx = srcX - dst.getX();
					int dy = srcY - dst.getY();
					if (Singletons.area.getRunAwayLocation(srcX, srcY, dx, dy) != null) {
    					return true;
    				}
				}
			}
			return false;
		}
		
		/// <summary>
		/// False when energy and health are both full, or when hunger or thirst level is 7. Missing
		/// energy alone allows rest; missing health alone allows it only for the hunger/thirst
		/// pairs (4,4), (4,3) and (3,4). Example: full energy, health 10 of 20, hunger 4 and thirst
		/// 3 gives true; the same with hunger 2 gives false.
		/// </summary>
		public static bool canRest(Creature src) {
			if (src != null) {
				if (src.getEnergy() == src.getMaxEnergy() && src.getHealth() == src.getMaxHealth()) {
					return false;
				}
				int hunger = src.getHungerLevel();
				int thirst = src.getThirstLevel();
				if (hunger != 7 && thirst != 7) {
					if (src.getEnergy() < src.getMaxEnergy()) {
						return true;
					}
					if (hunger == 4 && thirst == 4) {
						return true;
					}
					if (hunger == 4 && thirst == 3) {
						return true;
					}
					if (hunger == 3 && thirst == 4) {
						return true;
					}
				}
			}
			return false;
		}
    	
    	/// <summary>
    	/// Range is 8 on each axis, but beyond adjacent cells the caster also needs talent 65536L
    	/// or effect 3. Talent 131072L lets a silenced or polymorphed caster still cast. Example:
    	/// dx 5 and dy 2 passes only with that talent or effect, while dx 1 and dy 1 needs neither.
    	/// </summary>
    	public static bool canCastAt(Creature src, Creature dst) {
    		if (canSee(src, dst) && src.isCaster() && src.getEnergy() > 0 && !src.isShapeshifted()) {
    			int dx = Math.Abs(dst.getX() - src.getX());
    			int dy = Math.Abs(dst.getY() - src.getY());
    			if (dx <= 8 && dy <= 8) {
    				if ((dx <= 1 && dy <= 1) || src.isTalentKnown(65536L) || src.isAffectedBy(3)) {
    					if (src.isTalentKnown(131072L) || !src.isSilenced() && !src.isPolymorphed()) {
    						return true;
					    }
					}
				}
			}
			return false;
		}
    	
    	/// <summary>
    	/// Needs a ready ranged weapon as defined by hasRangedWeaponEquipped and the target within
    	/// 8 on both axes; adjacent targets are allowed.
    	/// </summary>
    	public static bool canShootAt(Creature src, Creature dst) {
			if (canSee(src, dst) && hasRangedWeaponEquipped(src) && !src.isPolymorphed() && !src.isShapeshifted()) {
				int dx = Math.Abs(dst.getX() - src.getX());
				int dy = Math.Abs(dst.getY() - src.getY());
				if (dx <= 8 && dy <= 8) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Needs a thrown weapon in the pack and a target 2 to 5 cells away on its larger axis;
		/// adjacent targets are excluded so melee takes over there.
		/// </summary>
		public static bool canThrowAt(Creature src, Creature dst) {
			if (canSee(src, dst) && src.getItemArray().containsThrownWeapons() && !src.isPolymorphed() && !src.isShapeshifted()) {
				int dx = Math.Abs(dst.getX() - src.getX());
				int dy = Math.Abs(dst.getY() - src.getY());
				if (dx > 1 || dy > 1) {
					if (dx <= 5 && dy <= 5) {
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Uses talent 4096L and looks only at the first wand in the pack: it must have charges and
		/// an effect that Wands.isHostileAgainst reports hostile to the target. Range is 2 to 8.
		/// act's ZAP branch later fetches the same first wand.
		/// </summary>
		public static bool canZapWandAt(Creature src, Creature dst) {
			if (canSee(src, dst) && src.isTalentKnown(4096L) && !src.isPolymorphed() && !src.isShapeshifted()) {
				Item wand = src.getItemArray().getFirstItemByType(ItemType.Wand);
				if (wand is Wand && ((Wand) wand).getCharges() > 0 && Wands.isHostileAgainst(((Wand) wand).getEffect(), dst)) {
					int dx = Math.Abs(dst.getX() - src.getX());
					int dy = Math.Abs(dst.getY() - src.getY());
					if (dx > 1 || dy > 1) {
						if (dx <= 8 && dy <= 8) {
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Reads only the first scroll in the pack, which is also the one act's READ branch uses.
		/// The target must be 2 to 8 cells away. Three effects qualify whatever the target;
		/// otherwise the result depends on whether the target is dead, an enemy of src or neither,
		/// each with its own effect list.
		/// </summary>
		public static bool canCastScrollAt(Creature src, Creature dst) {
			if (canSee(src, dst) && src.isTalentKnown(4096L) && !src.isShapeshifted()) {
				if (src.isTalentKnown(131072L) || !src.isSilenced() && !src.isPolymorphed()) {
					int dx = Math.Abs(dst.getX() - src.getX());
					int dy = Math.Abs(dst.getY() - src.getY());
					if (dx > 1 || dy > 1) {
						if (dx <= 8 && dy <= 8) {
							Scroll scroll = src.getItemArray().getFirstItemByType(ItemType.Scroll) as Scroll;
							if (scroll != null) {
								long effect = scroll.getEffect();
								// These three effects are the ones castScrollAt moves to a
								// plane-shift or summon cell instead of aiming at the target.
								if (effect == 262144L || effect == 131072L || effect == 4194304L) {
									return true;
								}
								else if (dst.isDead()) {
									if (effect == 4L && dst is Human) {
										return true;
									}
								}
								else if (dst.isEnemy(src)) {
									// Each enemy condition pairs one effect with a fact about dst
									// or src, for instance 128L only when the target has more
									// health than src, and 8388608L when src is below half its max
									// health.
									if (effect == 8L && !src.isDaemon() && (dst.isDaemon() || dst.hasBloodline(1L) && !dst.hasGift(128L))
										|| effect == 128L && dst.getHealth() > src.getHealth()
										|| effect == 256L && Scrolls.isHostileAgainst(256L, dst)
										|| effect == 32768L && !dst.isAffectedBy(62)
										|| effect == 524288L && !src.isUndead() && dst.isUndead()
										|| effect == 8388608L && src.getHealth() < src.getMaxHealth() / 2
										|| effect == 16777216L && !dst.isBeast()
										|| effect == 134217728L && dst.isHumanoid() && dst.getMainHandItem() != null) {
										return true;
									}
								}
								else if (effect == 256L && dst.isDebuffed() && !Scrolls.isHostileAgainst(256L, dst)
									|| effect == 2048L && src == dst
									|| effect == 8192L && src == dst
									|| effect == 16384L && src == dst
									|| effect == 33554432L && src.isBleeding() && src == dst) {
									return true;
								}
								// The two shroom effects are tested after the chain above for
								// every target status. They need a visible Shroom within one cell
								// of the target, the same cells castScrollAt later picks from.
								if (effect == 1048576L || effect == 67108864L) {
									List<Location> surround = Singletons.area.getLocationsWithinRadius(dst.getX(), dst.getY(), 1);
									if (surround != null) {
										for (int i = 0; i < surround.Count; i++) {
											Location location = surround[i];
											if (Singletons.area.getTile(location.x, location.y) is Shroom && canSee(src, location.x, location.y)) {
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Checks named potions in the order drinkPotion uses, each tied to a need: poison or
		/// disease, missing health, missing energy, not being fast, bleeding. The last test accepts
		/// the first potion in the pack when its effect shares a bit with mask 958964L. Polymorphed
		/// or shapeshifted creatures get false here.
		/// </summary>
		public static bool canDrinkPotion(Creature src, Creature dst) {
			if (src != null && dst != null && !src.isPolymorphed() && !src.isShapeshifted()) {
				int dx = Math.Abs(dst.getX() - src.getX());
				int dy = Math.Abs(dst.getY() - src.getY());
				// Only considered when the target is more than one cell away on both axes; a
				// target 5 across and 1 down does not qualify.
				if (dx > 1 && dy > 1) {
					if (src.isPoisoned() || src.isDiseased()) {
						if (src.getItemArray().contains(Potions.getName(1L))) {
							return true;
						}
					}
					if (src.getHealth() < src.getMaxHealth() && src.getItemArray().contains(Potions.getName(1024L))) {
						return true;
					}
					if (src.getEnergy() < src.getMaxEnergy() && src.getItemArray().contains(Potions.getName(512L))) {
						return true;
					}
					if (!src.isFast() && src.getItemArray().contains(Potions.getName(1048576L))) {
						return true;
					}
					if (src.isBleeding() && src.getItemArray().contains(Potions.getName(268435456L))) {
						return true;
					}
					Item potion = src.getItemArray().getFirstItemByType(ItemType.Potion);
					if (potion is Potion && (((Potion) potion).getEffect() & 958964L) > 0) {
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Builds on canCastAt plus flag 33554432L (the one blinkAt casts) without effect 84. A
		/// path of 5 to 8 entries holds 4 to 7 steps; the landing is path[Count - 2], the cell just
		/// before the target, and it must be visible. Example: Count 6 lands on path[4]. blinkAt
		/// works out the same landing again.
		/// </summary>
		public static bool canBlinkAt(Creature src, Creature dst) {
			if (canCastAt(src, dst) && src.isSpellKnown(33554432L) && !src.isAffectedBy(84)) {
				List<Location> path = getShortestPath(src, src.getX(), src.getY(), dst.getX(), dst.getY());
				if (path != null && path.Count > 4 && path.Count <= 8) {
					Location location = path[path.Count - 2];
					if (canSee(src, location.x, location.y)) {
						return true;
					}
				}
			}
			return false;
		}
		
    	/// <summary>
    	/// Charges need talent 64L, energy, a target that is not a Boss, and a path of 3 or 4
    	/// entries, meaning the target is 2 or 3 steps away. When the target is the player, a
    	/// player's dog on a middle cell blocks the charge and, unless src counts it as a friend,
    	/// is added to src's enemies, so this check can change state.
    	/// </summary>
    	public static bool canChargeAt(Creature src, Creature dst) {
			if (canSee(src, dst) && !Actions.isSwimming(src) && !src.isImmobile() && !src.isPolymorphed() && !(dst is Boss) && src.getEnergy() > 0 && src.isTalentKnown(64L)) {
				List<Location> path = getShortestPath(src, src.getX(), src.getY(), dst.getX(), dst.getY(), 5);
				if (path != null) {
					if (path.Count == 3 || path.Count == 4) {
						if (dst == Singletons.player) {
							for (int i = 1; i < path.Count-1; i++) {
								Location location = path[i];
								if (location != null) {
									Creature pet = Singletons.area.getCreature(location.x, location.y);
									if (pet != null && pet.isPlayerDog()) {
										if (!src.isFriend(pet)) {
											src.addEnemy(pet);
										}
										return false;
									}
								}
							}
						}
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// The cast of the main-hand item to Weapon at the end only runs after
		/// hasRangedWeaponEquipped, earlier in the same &amp;&amp; chain, has confirmed it is a
		/// Weapon. A quick shot needs the target within 3 on both axes, a way to flee, and neither
		/// quick flag already set.
		/// </summary>
		public static bool canQuickShotAt(Creature src, Creature dst) {
			if (canSee(src, dst) && canFlee(src, dst) && !Actions.isSwimming(src) && !src.isImmobile() && !src.isPolymorphed() && !src.isShapeshifted() && src.getEnergy() > 0 && src.isTalentKnown(4L) && !src.isQuickMoving() && !src.isQuickShooting() && hasRangedWeaponEquipped(src) && !((Weapon) src.getMainHandItem()).isSlow()) {
				int dx = Math.Abs(dst.getX() - src.getX());
				int dy = Math.Abs(dst.getY() - src.getY());
				if (dx < 4 && dy < 4) {
					return true;
				}
			}
			return false;
		}
    	
    	/// <summary>
    	/// Applies only to creatures not friendly to the player that know talent 2048L. It gives
    	/// false while the creature is unhidden and the player can see it, so sneaking continues
    	/// only out of the player's sight or while hidden.
    	/// </summary>
    	public static bool canMoveSilently(Creature src) {
    		if (src != null && !src.isFriend(Singletons.player) && !Actions.isSwimming(src) && !src.isImmobile() && !src.isPolymorphed() && src.getEnergy() > 0 && src.isTalentKnown(2048L)) {
				if (!src.isHidden() && canSee(Singletons.player, src)) {
					return false;
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Humanoid, not polymorphed or shapeshifted, and carrying at least one melee weapon.
		/// </summary>
		public static bool canEquipMeleeWeapon(Creature src) {
			if (src != null && src.isHumanoid() && !src.isPolymorphed() && !src.isShapeshifted() && src.getItemArray().containsMeleeWeapons()) {
				return true;
			}
			return false;
		}
		
		public static bool canEquipRangedWeapon(Creature src) {
			if (src != null && src.isHumanoid() && !src.isPolymorphed() && !src.isShapeshifted() && src.getItemArray().containsRangedWeapons()) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// For a ranged creature on its secondary weapon set: true when equipment slot 0 holds a
		/// ranged weapon and the pack carries its ammunition type, so a SWAP back gives a ranged
		/// weapon with ammunition at hand.
		/// </summary>
		public static bool canEquipPrimaryWeapon(Creature src) {
			if (src != null && src.isHumanoid() && !src.isPolymorphed() && !src.isShapeshifted() && src.isRanged() && src.getEquipment().isSecondaryWeaponSet()) {
				Weapon primaryWeapon = src.getEquipment().getItem(0) as Weapon;
				if (primaryWeapon != null && primaryWeapon.isRanged()) {
    				if (primaryWeapon.usesArrows() && src.getItemArray().containsArrows() || primaryWeapon.usesBolts() && src.getItemArray().containsBolts()) {
    					return true;
    				}
    			}
			}
			return false;
		}
		
		/// <summary>
		/// For a ranged creature on its primary set that has no ready ranged weapon; observe
		/// answers with SWAP, which toggles the set.
		/// </summary>
		public static bool canEquipSecondaryWeapon(Creature src) {
			if (src != null && src.isHumanoid() && !src.isPolymorphed() && !src.isShapeshifted() && src.isRanged() &&
				src.getEquipment().isPrimaryWeaponSet() &&
    			!hasRangedWeaponEquipped(src)) {
    			return true;
			}
			return false;
		}
		
		/// <summary>
		/// Predicts whether equipItem finds something: any weapon for an unarmed creature, a
		/// talent-driven weapon upgrade, a shield, or an item for an empty slot. Slots 4, 5 and 9
		/// to 12 pair with helmets, armours, spaulders, vambraces, gloves and boots, slot 6 with
		/// amulets and slots 7 and 8 with rings, the same numbering equipItem uses. A mismatch
		/// between the two makes EQUIP decisions end in a rest.
		/// </summary>
		public static bool canEquipItems(Creature src) {
			if (src != null && src.isHumanoid() && !src.isPolymorphed() && !src.isShapeshifted()) {
				ItemArray items = src.getItemArray();
				if (src.getMainHandItem() == null) {
					if (items.containsMeleeWeapons() || items.containsRangedWeapons()) {
						return true;
					}
				}
				Item dominant = src.getMainHandItem();
				Item nonDominant = src.getOffhandItem();
				bool isSmall = false;
				bool isTwoHanded = false;
				Weapon weapon = dominant as Weapon;
				if (weapon != null) {
					isSmall = weapon.isSmall();
					isTwoHanded = weapon.isTwoHanded();
				}
				// Talent 512L looks for a large melee weapon while the current one is not
				// two-handed and the off hand is empty; talents 128L and 256L look to replace a
				// small weapon with a medium one.
				if (src.isTalentKnown(512L) && !isTwoHanded && nonDominant == null && items.containsLargeMeleeWeapons()) {
					return true;
				}
				if ((src.isTalentKnown(128L) || src.isTalentKnown(256L)) && isSmall && items.containsMediumMeleeWeapons()) {
					return true;
				}
				// Talent 524288L adds a small weapon either in place of a two-handed one or beside
				// a small one when the off hand is free.
				if (src.isTalentKnown(524288L)) {
					if (isTwoHanded && items.containsSmallMeleeWeapons()) {
						return true;
					}
					if (isSmall && nonDominant == null && items.containsSmallMeleeWeapons()) {
						return true;
					}
				}
				if (src.isTalentKnown(1024L) || src.isMelee()) {
					if (!isTwoHanded && nonDominant == null && items.containsShields()) {
						return true;
					}
				}
				if (src.getEquippedItem(4) == null && items.containsHelmets()) {
					return true;
				}
				if (src.getEquippedItem(5) == null && items.containsArmours()) {
					return true;
				}
				if (src.getEquippedItem(9) == null && items.containsSpaulders()) {
					return true;
				}
				if (src.getEquippedItem(10) == null && items.containsVambraces()) {
					return true;
				}
				if (src.getEquippedItem(11) == null && items.containsGloves()) {
					return true;
				}
				if (src.getEquippedItem(12) == null && items.containsBoots()) {
					return true;
				}
				if (src.getEquippedItem(6) == null) {
					Amulet amulet = (Amulet) items.getFirstAmulet(true);
					// Amulets and rings whose effect shares a bit with the given masks are
					// skipped; the casts assume getFirstAmulet and getFirstRing return those
					// types.
					if (amulet != null && (amulet.getEffect() & 134758466L) == 0) {
						return true;
					}
				}
				if (src.getEquippedItem(7) == null) {
					Ring ring = (Ring) items.getFirstRing(true);
					if (ring != null && (ring.getEffect() & 6301952L) == 0) {
						return true;
					}
				}
				// Both ring slots test the same first ring, so one qualifying ring is enough for
				// either empty slot.
				if (src.getEquippedItem(8) == null) {
					Ring ring = (Ring) items.getFirstRing(true);
					if (ring != null && (ring.getEffect() & 6301952L) == 0) {
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Off hand empty and a ranged main-hand weapon whose ammunition type, arrows or bolts, is
		/// in the pack.
		/// </summary>
		public static bool canEquipArrows(Creature src) {
			if (src != null && src.isHumanoid() && !src.isPolymorphed() && !src.isShapeshifted()) {
				Item primaryWeapon = src.getMainHandItem();
				Item secondaryWeapon = src.getOffhandItem();
				if (primaryWeapon is Weapon && secondaryWeapon == null) {
					Weapon weapon = (Weapon) primaryWeapon;
					if (weapon.isRanged()) {
						if (weapon.usesArrows() && src.getItemArray().containsArrows() || weapon.usesBolts() && src.getItemArray().containsBolts()) {
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Matching ammunition is already loaded in the off hand but the weapon reports isSlowed,
		/// the state hasRangedWeaponEquipped rejects.
		/// </summary>
		public static bool canRearmWeapon(Creature src) {
			if (src != null && !src.isPolymorphed() && !src.isShapeshifted()) {
				Item primaryWeapon = src.getMainHandItem();
				Item secondaryWeapon = src.getOffhandItem();
				if (primaryWeapon is Weapon && secondaryWeapon is Arrow) {
					Weapon weapon = (Weapon) primaryWeapon;
					if (weapon.arrowsMatch((Arrow) secondaryWeapon) && weapon.isSlowed()) {
						return true;
					}
				}
			}
			return false;
		}
    	
    	/// <summary>
    	/// Traps that are not visible read as false, so the jump and run-away checks in observe
    	/// react only to visible traps.
    	/// </summary>
    	public static bool isVisibleTrapTile(int x, int y) {
    		Tile tile = Singletons.area.getTile(x, y);
    		return tile is Trap && tile.isVisible();
    	}
		
		/*
 		*
 		* Observe basic metrics such as health, energy, hunger and thirst
 		* Building up a list of preferred actions
 		* Decide a single action from the created list
 		* Act 
 		*
 		*/
   		
		public static bool observeDecideAct(Creature creature) {
			// A null list, from a null creature, a scripted removal or teleport, or a target
			// branch that found no move, ends in Actions.rest, as does an index outside the list.
			// The result is act's, true only when an action awaits its animation.
			List<Decision> decisions = observe(creature);
			if (decisions != null) {
				int index = decide(creature, decisions);
				if (index >= 0 && index < decisions.Count) {
					return act(creature, decisions[index]);
    			}
			}
			Actions.rest(creature);
    		return false;
		}
		
		/// <summary>
		/// Returns at the first rule that fires, so rule order sets priority: mental states, target
		/// upkeep, a scripted statue walk, then either the combat branch (a target creature exists)
		/// or the no-target branch (recovery, food, buffs, wandering). Most results hold one
		/// decision with weight 100; cast-or-flee, shoot-or-flee and heal-or-buff return two
		/// weighted entries for decide.
		/// </summary>
		public static List<Decision> observe(Creature src) {
			Debugger.debug("AI.observe(" + src + ");");
			if (src != null) {
				List<Decision> decisions = new List<Decision>();
				// Mental states apply only to mobile creatures and the first match wins: a
				// creature both afraid and greedy yields AFRAID alone.
				if (!src.isImmobile()) {
					if (src.isBlinded() || src.isConfused()) {
						decisions.Add(new Decision(Action.CONFUSED, 100));
						return decisions;
					}
					if (src.isAfraid()) {
						decisions.Add(new Decision(Action.AFRAID, 100));
						return decisions;
					}
					if (src.isCharmed()) {
						decisions.Add(new Decision(Action.CHARMED, 100));
						return decisions;
					}
					if (src.isEnvious()) {
						decisions.Add(new Decision(Action.ENVIOUS, 100));
						return decisions;
					}
					if (src.isFrenzied()) {
						decisions.Add(new Decision(Action.FRENZIED, 100));
						return decisions;
					}
					if (src.isReckless()) {
						decisions.Add(new Decision(Action.RECKLESS, 100));
						return decisions;
					}
					if (src.isGreedy()) {
						decisions.Add(new Decision(Action.GREEDY, 100));
						return decisions;
					}
					if (src.isLustful()) {
						decisions.Add(new Decision(Action.LUSTFUL, 100));
						return decisions;
					}
				}
				int x = src.getX();
				int y = src.getY();
				Creature target = null;
				int hunger = src.getHunger();
				int thirst = src.getThirst();
				// Any of the three Hunger tests counts as hungry and any of the three Thirst tests
				// as thirsty. These flags drive the food search in the no-target branch.
				bool hungry = Hunger.isFamished(hunger) || Hunger.isStarving(hunger) || Hunger.isHungry(hunger);
				bool thirsty = Thirst.isParched(thirst) || Thirst.isDehydrated(thirst) || Thirst.isThirsty(thirst);
				bool snared = Actions.isSnared(src);
				Debugger.debug("  " + src + "'s health = " + src.getHealth() + ", energy = " + src.getEnergy() + ", hunger = " + hunger + ", hungry = " + hungry + ", thirst = " + thirst + ", thirsty = " + thirsty + ", snared = " + snared + ", target = " + src.getTarget());
				Target targ = src.getTarget();
				// The stored target is kept when it is a living creature, or, for any kind of
				// target, when src is unarmed or a friend of the player. Only a living creature
				// becomes target, so a kept location target sends src to the no-target branch,
				// which then walks to it. Otherwise a fresh scan runs.
				if (targ != null && (targ.isCreature() && !targ.getCreature().isDead() || src.getMainHandItem() == null || src.isFriend(Singletons.player))) {
					if (targ.isCreature() && !targ.getCreature().isDead()) {
						target = targ.getCreature();
						int dx = Math.Abs(src.getX() - target.getX());
    					int dy = Math.Abs(src.getY() - target.getY());
    					// A friend target within one cell on both axes means src has caught up, so
    					// it rests rather than crowd it.
    					if (src.isFriend(target) && dx <= 1 && dy <= 1) {
							Debugger.debug("  " + src + " chooses to rest while waiting for master.");
							decisions.Add(new Decision(Action.REST, 100));
    						return decisions;
    					}
					}
				}
				else {
					// Fresh scan: each visible creature in the aggro radius that src is hostile
					// towards becomes an enemy, and each it is friendly towards becomes a friend
					// that receives src's enemy list. The combat target is then the nearest enemy
					// within 16 cells, which may be null.
					List<Creature> surround = Singletons.area.getCreaturesWithin(src.getX(), src.getY(), src.getAggroRadius());
					if (surround != null) {
						for (int i = 0, size = surround.Count; i < size; i++) {
							Creature creature = surround[i];
							if (canSee(src, creature)) {
								if (src.isHostileTowards(creature) && !src.isFriend(creature)) {
									src.addEnemy(creature);
								}
								else if (src.isFriendlyTowards(creature) && !src.isEnemy(creature)) {
									src.addFriend(creature);
									src.copyEnemiesToFriend(Singletons.area, creature);
								}
							}
						}
					}
					target = Singletons.area.getNearestEnemy(src, 16);
				}
				// Scripted return for the "indivis" instance while property 18014398509481984L is
				// set: its target becomes cell (15,19) and any combat target is dropped. Standing
				// there on a Pillar of subtype 8, it sets the pillar to subtype 7, leaves the area
				// and observe returns null.
				if (src.isInstanceOf("indivis") && src.getProperty(18014398509481984L)) {
					Debugger.debug("  " + src + " chooses to move towards his statue base.");
					src.setTarget(new Target(15, 19));
    				target = null;
					if (x == 15 && y == 19) {
    					Tile tile = Singletons.area.getTile(x, y);
    					if (tile is Pillar && tile.getSubType() == 8) {
							ParticleEffects.showSpellEffect(2251799813685248L, x, y);
							tile.setSubType(7);
							Singletons.area.removeCreature(src);
							Singletons.areaAnim.repaint();
							return null;
						}
					}
				}
				// distance is the larger axis gap: relX -3 and relY 2 give 3. relX and relY stay
				// signed because decisions pass them to act as the direction to aim or move.
				if (target != null) {
					int relX = target.getX() - x;
					int relY = target.getY() - y;
					int dx = Math.Abs(relX);
					int dy = Math.Abs(relY);
					int distance = dy > dx? dy : dx;
					// Immobile creatures act only from where they stand: a polearm reaches 2 cells
					// (3 for huge creatures), a non-boss caster at 2 to 8 falls through to the
					// casting rules below, other non-bosses at 2 to 5 throw, and an adjacent
					// target gets a MOVE into its cell. Anything left unhandled rests.
					if (src.isImmobile()) {
						bool primaryIsPolearm = false;
						bool casterShouldCast = false;
						Item item = src.getMainHandItem();
						if (item != null && item is Weapon && ((Weapon) item).isPolearm()) {
							primaryIsPolearm = true;
						}
						if (primaryIsPolearm) {
							if (distance <= 2 || src.isHuge() && distance <= 3) {
								if (canSee(src, target)) {
									decisions.Add(new Decision(Action.MOVE, 100, relX, relY));
									return decisions;
								}
							}
						}
						if (!(src is Boss) && src.isCaster() && src.getEnergy() > 0 && distance >= 2 && distance <= 8) {
							casterShouldCast = true;
						}
						else if (!(src is Boss) && src.getEnergy() > 0 && distance >= 2 && distance <= 5) {
							// A non-boss without one is given a static Rock, so the pack holds a
							// Rock before canThrowAt is asked. The contains check means it is
							// added only once.
							if (!src.getItemArray().contains("Rock")) {
								Item rock = Item.createItem("Rock");
								rock.setStatic(true);
								src.getItemArray().addItem(rock);
							}
							if (canThrowAt(src, target) && !target.isFriend(src)) {
								decisions.Add(new Decision(Action.THROW, 100, relX, relY));
								return decisions;
							}
						}
						else {
    						if (distance == 1) {
    							decisions.Add(new Decision(Action.MOVE, 100, relX, relY));
    							return decisions;
    						}
							// Bosses act by instance name: "gurmur" crushes at full energy,
							// "badakath" goes on to the casting rules.
							if (src is Boss) {
								if (src.isInstanceOf("gurmur") && !target.isFriend(src)) {
									if (src.getEnergy() == src.getMaxEnergy()) {
										Debugger.debug("  " + src + " chooses to crush the enemy.");
										decisions.Add(new Decision(Action.CRUSH, 100, relX, relY));
										return decisions;
									}
								}
								else if (src.isInstanceOf("badakath") && !target.isFriend(src)) {
									casterShouldCast = true;
								}
							}
						}
						// Also reached when the throw test failed or a boss found nothing to do.
						if (!casterShouldCast) {
							Debugger.debug("  " + src + " chooses to rest while being immobile.");
							decisions.Add(new Decision(Action.REST, 100));
							return decisions;
						}
					}
					// Snared with energy: a melee creature steps along the path to its stored
					// target, and any other creature, or a failed path, takes a random adjacent
					// cell. No energy means resting in place. With energy but no escape cell, the
					// rules below continue.
					if (snared) {
						if (src.getEnergy() > 0) {
							Location escape = null;
							if (src.isMelee() && targ != null) {
								List<Location> path = getShortestPath(src, x, y, targ.getX(), targ.getY());
								if (path != null) {
									escape = path[1];
								}
							}
							if (escape == null) {
								escape = Singletons.area.getRandomAdjacentLocation(x, y);
							}
							if (escape != null) {
								Debugger.debug("  " + src + " chooses to move away from the trap.");
								decisions.Add(new Decision(Action.MOVE, 100, escape.x - x, escape.y - y));
								return decisions;
							}
						}
						else {
							Debugger.debug("  " + src + " chooses to rest while stuck on a trap.");
							decisions.Add(new Decision(Action.REST, 100));
							return decisions;
						}
					}
					// A swimmer with zero energy rests; otherwise it heads straight for the
					// target.
					if (Actions.isSwimming(src)) {
						if (src.getEnergy() == 0) {
							Debugger.debug("  " + src + " chooses to rest while swimming.");
							decisions.Add(new Decision(Action.REST, 100));
							return decisions;
						}
						// The path ignores doors and traps and passes true in the position
						// AI.getShortestPath fills with levitation or striding.
						List<Location> path = Singletons.area.getShortestPath(src.getX(), src.getY(), target.getX(), target.getY(), true, true, false, true);
						if (path != null) {
							Debugger.debug("  " + src + " chooses to swim towards the enemy.");
							Location location = path[1];
							decisions.Add(new Decision(Action.MOVE, 100, location.x - x, location.y - y));
							return decisions;
						}
					}
					// An unarmed humanoid with no secondary set to swap to equips from its pack
					// when it can. Otherwise it looks for a melee weapon and keeps evaluating, so
					// a weapon target set here only steers later turns.
					if (src.isHumanoid() && src.getMainHandItem() == null && !canEquipSecondaryWeapon(src)) {
						if (canEquipMeleeWeapon(src) || canEquipRangedWeapon(src)) {
							Debugger.debug("  " + src + " chooses to equip.");
							decisions.Add(new Decision(Action.EQUIP, 100));
							return decisions;
						}
						else {
							Debugger.debug("  " + src + " tries to locate a weapon.");
							// Searches within 12 cells; the path ignores doors, and only a
							// reachable weapon becomes the target.
							Item nearestWeapon = Singletons.area.getNearestMeleeWeapon(src, 12);
							if (nearestWeapon != null) {
								List<Location> path = getShortestPath(src, src.getX(), src.getY(), nearestWeapon.getX(), nearestWeapon.getY(), 0, true);
								if (path != null) {
									Debugger.debug("  " + src + " chooses to go after a weapon.");
									src.setTarget(new Target(nearestWeapon.getX(), nearestWeapon.getY()));
								}
							}
						}
					}
					// Item use is gated by dice: a wand or a scroll on a D6 of 6 (1 in 6), a
					// potion on 5 or 6 (1 in 3).
					if (canZapWandAt(src, target) && Dice.roll("D6") == 6) {
						decisions.Add(new Decision(Action.ZAP, 100, relX, relY));
						return decisions;
					}
					if (canCastScrollAt(src, target) && Dice.roll("D6") == 6) {
						decisions.Add(new Decision(Action.READ, 100, relX, relY));
						return decisions;
					}
					if (canDrinkPotion(src, target) && Dice.roll("D6") >= 5) {
						decisions.Add(new Decision(Action.DRINK, 100));
						return decisions;
					}
					// The heal search prefers src itself; only when src needs nothing does it try
					// each friend in castable range, stopping at the first that needs a heal.
					bool targetSpecialDamage = isDamageSpellKnown(src, target);
					bool targetBeneficalHeal = isHealSpellKnown(src, src);
					Creature targetBeneficialHealTarget = src;
    				if (!targetBeneficalHeal) {
    					for (int i = 0, size = src.getFriendCount(); i < size; i++) {
    						Creature friend = Singletons.area.getCreature(src.getFriend(i));
    						if (canCastAt(src, friend) && isHealSpellKnown(src, friend)) {
    							targetBeneficalHeal = true;
    							targetBeneficialHealTarget = friend;
    							break;
    						}
    					}
    				}
    				// Kiting for ranged casters: within 3 cells and able to flee, the flee weight
    				// is (4 - distance) * 25, less 25 when the target is within 2 and already
    				// hurt. Example: distance 2 with a wounded target gives FLEE 25 and CAST 75;
    				// distance 1 against an unhurt target gives FLEE 75 and CAST 25.
    				if (src.isCaster() && targetSpecialDamage && !target.isFriend(src) && src != target) {
    					if (canCastAt(src, target)) {
    						if (distance < 4 && src.isRanged() && canFlee(src, target)) {
    							int fleePercent = ((4-distance)*25);
    							if (distance <= 2 && target.getHealth() < target.getMaxHealth()) {
    								fleePercent -= 25;
    							}
    							Debugger.debug("  " + src + " chooses to cast or flee.");
    							decisions.Add(new Decision(Action.FLEE, fleePercent, -relX, -relY));
    							decisions.Add(new Decision(Action.CAST, 100 - fleePercent, relX, relY));
    							return decisions;
    						}
    						else if (distance <= 8) {
    							Debugger.debug("  " + src + " chooses to cast.");
    							decisions.Add(new Decision(Action.CAST, 100, relX, relY));
    							return decisions;
    						}
    					}
    					else if (distance <= 8 && src.isRanged() && !src.isBlinded() && !src.isSilenced() && !src.isPolymorphed()) {
    						if (distance > 1 && canRest(src)) {
        						if (!src.isIllusion() || src.getProperty(1125899906842624L)) {
        							Debugger.debug("  " + src + " chooses to rest.");
    								decisions.Add(new Decision(Action.REST, 100));
    								return decisions;
    							}
        					}
    						if (distance < 4 && canFlee(src, target)) {
    							Debugger.debug("  " + src + " chooses to flee.");
								decisions.Add(new Decision(Action.FLEE, 100, -relX, -relY));
								return decisions;
    						}
    					}
    				}
    				// Healing runs only when the combat target is src itself or a friend, such as
    				// a friend being followed. When the target is src the heal fires; otherwise it
    				// needs a D6 of 4 or more. The offset points at the heal recipient, which can
    				// differ from the combat target.
    				if (src.isCaster() && targetBeneficalHeal && (target.isFriend(src) || src == target)) {
						if (canCastAt(src, target)) {
							if (!src.isIllusion() || src.getProperty(1125899906842624L)) {
								int chance = Dice.roll("D6");
								if (src == target || chance >= 4) {
									int relXHT = targetBeneficialHealTarget.getX() - src.getX();
									int relYHT = targetBeneficialHealTarget.getY() - src.getY();
									Debugger.debug("  " + src + " chooses to heal.");
									decisions.Add(new Decision(Action.HEAL, 100, relXHT, relYHT));
									return decisions;
								}
							}
						}
						else if (distance <= 8 && src.isRanged() && !src.isBlinded() && !src.isSilenced() && !src.isPolymorphed()) {
							if (distance > 1 && canRest(src)) {
								if (!src.isIllusion() || src.getProperty(1125899906842624L)) {
									Debugger.debug("  " + src + " chooses to rest.");
									decisions.Add(new Decision(Action.REST, 100));
									return decisions;
								}
							}
						}
    				}
    				else if (src.isRanged() && !src.isCaster() && !target.isFriend(src)) {
						if (canQuickShotAt(src, target) && !src.canActAgain()) {
							src.setQuickMoving(true);
							src.adjustEnergy(-1);
							Debugger.debug("  " + src + " starts quick shot by fleeing.");
							decisions.Add(new Decision(Action.FLEE, 100, -relX, -relY));
							return decisions;
						}
						else if (src.isQuickShooting()) {
							src.setQuickShooting(false);
							if (canShootAt(src, target)) {
								Debugger.debug("  " + src + " finishes quick shot by shooting.");
								decisions.Add(new Decision(Action.SHOOT, 100, relX, relY));
								return decisions;
							}
							Debugger.debug("  " + src + " finishes quick shot by resting.");
							decisions.Add(new Decision(Action.REST, 100));
							return decisions;
						}
						// Same weighting as casting: distance 3 gives FLEE 25 and SHOOT 75, and
						// beyond 3 src shoots outright up to 8 cells.
						if (canShootAt(src, target)) {
							if (distance < 4 && canFlee(src, target)) {
								int fleePercent = ((4-distance)*25);
								if (distance <= 2 && target.getHealth() < target.getMaxHealth()) {
    								fleePercent -= 25;
    							}
								Debugger.debug("  " + src + " chooses to flee or shoot.");
								decisions.Add(new Decision(Action.FLEE, fleePercent, -relX, -relY));
								decisions.Add(new Decision(Action.SHOOT, 100 - fleePercent, relX, relY));
								return decisions;
							}
							else if (distance <= 8) {
								Debugger.debug("  " + src + " chooses to shoot.");
    							decisions.Add(new Decision(Action.SHOOT, 100, relX, relY));
								return decisions;
    						}
						}
						else {
							// No shot available: reload or equip ammunition (first throwing a
							// smoke bomb when unhidden), equip a ranged weapon while on the
							// primary set, or swap sets in whichever direction applies.
							if (canRearmWeapon(src) || canEquipArrows(src)) {
								if (!src.isHidden() && src.getItemArray().contains("Smoke Bomb")) {
									Debugger.debug("  " + src + " chooses to hide using a smoke bomb.");
									decisions.Add(new Decision(Action.SMOKE, 100));
									return decisions;
								}
								Debugger.debug("  " + src + " chooses to rearm.");
								decisions.Add(new Decision(Action.REARM, 100));
								return decisions;
							}
							else if (src.getEquipment().isPrimaryWeaponSet() && canEquipRangedWeapon(src)) {
								Debugger.debug("  " + src + " chooses to equip.");
								decisions.Add(new Decision(Action.EQUIP, 100));
								return decisions;
							}
							else if (canEquipSecondaryWeapon(src)) {
    							Debugger.debug("  " + src + " chooses to swap weapons.");
    							decisions.Add(new Decision(Action.SWAP, 100));
    							return decisions;
    						}
    						else if (canEquipPrimaryWeapon(src)) {
    							Debugger.debug("  " + src + " chooses to swap weapons.");
    							decisions.Add(new Decision(Action.SWAP, 100));
    							return decisions;
    						}
						}
					}
					else {
						// Melee creatures and casters that did not heal: sneaking comes first,
						// then blink, charge and throw. A sneaking creature with no path rests
						// instead of moving openly.
						if (canMoveSilently(src)) {
							List<Location> path = getShortestPath(src, x, y, target.getX(), target.getY(), 0, true);
							if (path != null) {
								Debugger.debug("  " + src + " finishes silent move by moving towards the enemy.");
								Location location = path[1];
								decisions.Add(new Decision(Action.SNEAK, 100, location.x - x, location.y - y));
								return decisions;
							}
							Debugger.debug("  " + src + " finishes silent move by resting.");
							decisions.Add(new Decision(Action.REST, 100));
    						return decisions;
						}
						else if (canBlinkAt(src, target) && !target.isFriend(src)) {
    						Debugger.debug("  " + src + " chooses to blink at " + relX + ", " + relY + ".");
    						decisions.Add(new Decision(Action.BLINK, 100, relX, relY));
							return decisions;
						}
						else if (canChargeAt(src, target) && !target.isFriend(src)) {
							Debugger.debug("  " + src + " chooses to charge at " + relX + ", " + relY + ".");
							decisions.Add(new Decision(Action.CHARGE, 100, relX, relY));
							return decisions;
						}
						else if (canThrowAt(src, target) && !target.isFriend(src)) {
							// A thrower carrying a smoke bomb uses it first on a roll under 50 of
							// RNG.random(100); throwing then needs talent 32L or a roll under 25,
							// and otherwise src closes in on foot below.
							if (!src.isHidden() && src.getItemArray().contains("Smoke Bomb") && RNG.random(100) < 50) {
								Debugger.debug("  " + src + " chooses to hide using a smoke bomb.");
								decisions.Add(new Decision(Action.SMOKE, 100));
								return decisions;
							}
							if (src.isTalentKnown(32L) || RNG.random(100) < 25) {
								decisions.Add(new Decision(Action.THROW, 100, relX, relY));
    							return decisions;
    						}
						}
					}
					if (src.isImmobile()) {
						Debugger.debug("  " + src + " chooses to rest while being immobile.");
						decisions.Add(new Decision(Action.REST, 100));
						return decisions;
					}
					Debugger.debug("  " + src + "'s (" + src.getX() + ", " + src.getY() + ") target " + target + " is at " + relX + ", " + relY + ".");
					// Path attempts relax in order: ignore doors, then also traps, then, for
					// humanoids or non-beasts, also friends.
					List<Location> targetPath = getShortestPath(src, x, y, target.getX(), target.getY(), 0, true);
					if (targetPath == null) {
						targetPath = getShortestPath(src, x, y, target.getX(), target.getY(), 0, true, true);
					}
					if (targetPath == null) {
						if (src.isHumanoid() || !src.isBeast()) {
							targetPath = getShortestPath(src, x, y, target.getX(), target.getY(), 0, true, true, true);
							if (targetPath == null) {
								// With no path at all and no ranged option, a lever within 3 cells
								// becomes the walk target and stays set as src's target.
								Tile nearestLever = Singletons.area.getNearestTile(TileType.Lever, src, 3);
								if (nearestLever != null && !canShootAt(src, target) && !canThrowAt(src, target) && !canCastAt(src, target)) {
									Debugger.debug("  " + src + " chooses to find a lever to open the gate.");
									targetPath = getShortestPath(src, x, y, nearestLever.getX(), nearestLever.getY());
									if (targetPath != null) {
										src.setTarget(new Target(nearestLever.getX(), nearestLever.getY()));
									}
								}
							}
						}
					}
					if (targetPath != null) {
						Debugger.debug("  " + src + "'s path is " + Location.pathToString(targetPath));
						Location next = targetPath[1];
						// Jump over a visible trap: the next step must be orthogonal, the trap
						// cell passable and empty, and the landing path[2] a straight two-cell hop
						// that is passable and empty with the path going on beyond it. Example:
						// from (5,5), trap at (6,5) and landing (7,5) give JUMP (2,0); a landing
						// at (6,6) fails the straight-line test and src simply steps.
						if (!src.isStrider() && isVisibleTrapTile(next.x, next.y) && Singletons.area.isPassable(next.x, next.y) && Singletons.area.getCreature(next.x, next.y) == null) {
							int stepX = next.x - src.getX();
							int stepY = next.y - src.getY();
							if (stepX != 0 && stepY == 0 || stepX == 0 && stepY != 0) {
								// Count above 3 means path[2] is not the target's own cell.
								if (targetPath.Count > 3) {
									Location landing = targetPath[2];
									int jumpX = landing.x - src.getX();
									int jumpY = landing.y - src.getY();
									if (jumpX != 0 && jumpY == 0 || jumpX == 0 && jumpY != 0) {
										if (Singletons.area.isPassable(landing.x, landing.y) && Singletons.area.getCreature(landing.x, landing.y) == null) {
											Debugger.debug("  " + src + " jumps at " + landing);
											decisions.Add(new Decision(Action.JUMP, 100, landing.x - x, landing.y - y));
											return decisions;
										}
									}
								}
							}
						}
						Debugger.debug("  " + src + " chooses to move towards its target.");
						decisions.Add(new Decision(Action.MOVE, 100, next.x - x, next.y - y));
						return decisions;
					}
					// With no path, src backs off to a run-away cell that is not a visible trap.
					// If none exists the combat branch ends without a decision and observe returns
					// null.
					Location away = Singletons.area.getRunAwayLocation(x, y, relX, relY);
					if (away != null && !isVisibleTrapTile(away.x, away.y)) {
						Debugger.debug("  " + src + " moves away to " + away);
						decisions.Add(new Decision(Action.MOVE, 100, away.x - x, away.y - y));
						return decisions;
					}
				}
				else {
					// No combat target: immobile creatures rest, and snared ones escape or,
					// failing that, drop their target and rest.
					if (src.isImmobile()) {
						Debugger.debug("  " + src + " chooses to rest while being immobile.");
						decisions.Add(new Decision(Action.REST, 100));
						return decisions;
					}
					if (snared) {
						if (src.getEnergy() > 0) {
							Location escape = null;
							if (src.isMelee() && targ != null) {
								List<Location> path = getShortestPath(src, x, y, targ.getX(), targ.getY());
								if (path != null) {
									escape = path[1];
								}
							}
							if (escape == null) {
								escape = Singletons.area.getRandomAdjacentLocation(x, y);
							}
							if (escape != null) {
								Debugger.debug("  " + src + " chooses to move away from the trap.");
								decisions.Add(new Decision(Action.MOVE, 100, escape.x - x, escape.y - y));
								return decisions;
							}
						}
						targ = null;
						src.setTarget(null);
						Debugger.debug("  " + src + " chooses to rest while stuck on a trap.");
						decisions.Add(new Decision(Action.REST, 100));
						return decisions;
					}
					if (Actions.isSwimming(src)) {
						if (src.getEnergy() == 0) {
							Debugger.debug("  " + src + " chooses to rest while swimming.");
							decisions.Add(new Decision(Action.REST, 100));
							return decisions;
						}
					}
					else if (src.isHumanoid() && src.getMainHandItem() == null) {
						Debugger.debug("  " + src + " chooses to keep going after a weapon.");
						List<Item> items = Singletons.area.getItems(src.getX(), src.getY());
						if (items != null && items.Count > 0) {
							for (int i = 0; i < items.Count; i++) {
								Item item = items[i];
								if (item is Weapon && ((Weapon) item).isMelee()) {
									Debugger.debug("  " + src + " chooses to loot a weapon.");
									decisions.Add(new Decision(Action.LOOT, 100));
									return decisions;
								}
							}
						}
					}
					else if (hungry | thirsty) {
						if (targ != null) {
							if (targ.getX() == x && targ.getY() == y) {
								// A unique Human standing on the up entrance it targeted leaves
								// the level: friends dropped, creature removed, the tiles on its
								// cell and on the down entrance removed, and the completion event
								// matching its name set. observe returns null so no other action
								// runs.
								if (src is Human && ((Human)src).isUniqueCharacter()) {
    								Location stairs = Singletons.area.getEntranceUp();
									if (stairs != null && stairs.x == x && stairs.y == y) {
										src.removeAllFriends(Singletons.area);
										Singletons.area.removeCreature(src);
										Tile spawner = Singletons.area.getTile(x, y);
										if (spawner != null) {
											Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "%s yells: Enjoy your tomb, coward!", src.getName()));
											Singletons.area.removeAllTiles(x, y);
											Singletons.areaAnim.explodeOverlayTile(x, y, spawner.getImageIndex());
											stairs = Singletons.area.getEntranceDown(true);
											if (stairs != null) {
												Singletons.area.removeAllTiles(stairs.x, stairs.y);
											}
											string name = src.getName();
											if (name.CompareTo("Prince Altren") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.PRINCE_SPAWNED, true);
											}
											else if (name.CompareTo("Master Gifin-Gif") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.ASSASSIN_SPAWNED, true);
											}
											else if (name.CompareTo("Beartamer Gareth") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.BEARTAMER_SPAWNED, true);
											}
											else if (name.CompareTo("Ice Queen Altara") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.ICE_QUEEN_SPAWNED, true);
											}
											else if (name.CompareTo("Archmage Gyffendal") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.ARCHMAGE_SPAWNED, true);
											}
											else if (name.CompareTo("Ryan the Trickster") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.TRICKSTER_SPAWNED, true);
											}
											else if (name.CompareTo("Swordmaster Logar") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.SWORDMASTER_SPAWNED, true);
											}
											else if (name.CompareTo("Ranger Satyr'Dae") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.RANGER_SPAWNED, true);
											}
											else if (name.CompareTo("Dawid the Paladin") == 0) {
												Singletons.player.setCompleted(Player.GameEvent.PALADIN_SPAWNED, true);
											}
											SoundDefines.playDefeatSound();
											Singletons.player.setEncounterModifier(0);
											Singletons.gameScreen.finishAction();
											return null;
										}
									}
								}
								// A humanoid loots whatever is on its arrival cell and clears its
								// target.
								if (src.isHumanoid() && Singletons.area.getTopItem(x, y) != null) {
									Debugger.debug("  " + src + " chooses to loot items.");
									decisions.Add(new Decision(Action.LOOT, 100));
									src.setTarget(null);
									return decisions;
								}
								Tile tile = Singletons.area.getTile(x, y);
								// A corpse or Shroom tile on the cell leads to EAT; eatFood uses
								// these only for creatures that are not humanoid.
								if (Singletons.area.getDeadCreature(x, y) != null || (tile != null && tile is Shroom)) {
									Debugger.debug("  " + src + " chooses to eat food.");
									decisions.Add(new Decision(Action.EAT, 100));
									return decisions;
    							}
								List<Item> items = Singletons.area.getItems(x, y);
								if (items != null && items.Count > 0) {
									for (int i = 0; i < items.Count; i++) {
										Item item = items[i];
										if (item is Food) {
											Food food = (Food) item;
											// Skips food that fills no current need. Example:
											// hungry but not thirsty, a food with hunger regen 0
											// and thirst regen 5 reaches the !thirsty check and is
											// skipped; if also thirsty, the same food passes both
											// checks and is eaten.
											if (!hungry || food.getHungerRegen().getValue() <= 0) {
												if (!thirsty) {
													continue;
												}
												if (food.getThirstRegen().getValue() <= 0) {
													continue;
												}
											}
											Debugger.debug("  " + src + " chooses to eat items.");
											decisions.Add(new Decision(Action.EAT, 100));
											return decisions;
										}
									}
								}
							}
							// Not yet at the target: step along the path, or give up the target
							// and rest when no path exists.
							List<Location> path1 = getShortestPath(src, x, y, targ.getX(), targ.getY(), 0, false, false, false);
    						if (path1 != null) {
								Location location = path1[1];
								Debugger.debug("  " + src + " chooses to move towards its target.");
								decisions.Add(new Decision(Action.MOVE, 100, location.x - x, location.y - y));
								return decisions;
							}
							Debugger.debug("  " + src + " is hungry or thirsty but chooses to rest.");
							decisions.Add(new Decision(Action.REST, 100));
							src.setTarget(null);
							return decisions;
						}
						// A unique Human with no target announces its exit and heads for the up
						// entrance, which its later turns complete above.
						if (src is Human && ((Human)src).isUniqueCharacter() && targ == null) {
							Location ladderUp = Singletons.area.getEntranceUp();
    						if (ladderUp != null) {
    							src.setTarget(new Target(ladderUp.x, ladderUp.y));
    							List<Location> path = getShortestPath(src, x, y, ladderUp.x, ladderUp.y);
    							if (path != null) {
									Location location = path[1];
									Debugger.debug("  " + src + " chooses to move towards the entrance.");
									Singletons.combatLog.println("$1" + Localization.getString(StrCat.Encounters, "%s yells: Very well coward, have it your way!", src.getName()));
									decisions.Add(new Decision(Action.MOVE, 100, location.x - x, location.y - y));
									return decisions;
								}
							}
						}
						if (src.isHumanoid()) {
							// Pack food that meets the current need comes first; only without it
							// does the creature search the floor within 16 cells.
							if (hungry && src.getItemArray().containsHungerRegenFood() || thirsty && src.getItemArray().containsThirstRegenFood()) {
    							Debugger.debug("  " + src + " chooses to eat food.");
    							decisions.Add(new Decision(Action.EAT, 100));
    							return decisions;
    						}
							Item nearestFood = Singletons.area.getNearestItem(ItemType.Food, src, 16);
							if (nearestFood != null) {
								List<Location> path = getShortestPath(src, x, y, nearestFood.getX(), nearestFood.getY(), 0, false, false, false);
								if (path != null) {
									Debugger.debug("  " + src + "'s new target is set to an item at " + nearestFood.getX() + ", " + nearestFood.getY() + ".");
									src.setTarget(new Target(nearestFood.getX(), nearestFood.getY()));
								}
							}
						}
						else if (src.isBeast() || src.isMonster()) {
							// Beasts and monsters head for corpses within 16; only beasts without
							// a corpse in reach look for shrooms and then food.
							Creature nearestCarrion = Singletons.area.getNearestDeadCreature(src, 16);
							if (nearestCarrion != null) {
								List<Location> path = getShortestPath(src, x, y, nearestCarrion.getX(), nearestCarrion.getY(), 0, false, false, false);
								if (path != null) {
									Debugger.debug("  " + src + "'s new target is set to a corpse at " + nearestCarrion.getX() + ", " + nearestCarrion.getY() + ".");
									src.setTarget(new Target(nearestCarrion.getX(), nearestCarrion.getY()));
								}
							}
							else if (src.isBeast()) {
								Tile nearestShroom = Singletons.area.getNearestTile(TileType.Shroom, src, 16);
								if (nearestShroom != null) {
									List<Location> path = getShortestPath(src, x, y, nearestShroom.getX(), nearestShroom.getY(), 0, false, false, false);
    								if (path != null) {
										Debugger.debug("  " + src + "'s new target is set to a mushroom at " + nearestShroom.getX() + ", " + nearestShroom.getY() + ".");
										src.setTarget(new Target(nearestShroom.getX(), nearestShroom.getY()));
									}
								}
								else {
									Item nearestFood = Singletons.area.getNearestItem(ItemType.Food, src, 16);
									if (nearestFood != null) {
										List<Location> path = getShortestPath(src, x, y, nearestFood.getX(), nearestFood.getY(), 0, false, false, false);
    									if (path != null) {
    										Debugger.debug("  " + src + "'s new target is set to an item at " + nearestFood.getX() + ", " + nearestFood.getY() + ".");
											src.setTarget(new Target(nearestFood.getX(), nearestFood.getY()));
										}
									}
								}
							}
						}
						// When no food target was found, a hostile non-friend within the aggro
						// radius becomes an enemy, and its current cell becomes the target
						// location.
						if (src.getTarget() == null) {
							Creature aggroCreature = Singletons.area.getNearestCreature(src, src.getAggroRadius());
							if (aggroCreature != null && src.isHostileTowards(aggroCreature) && !aggroCreature.isFriend(src)) {
								Debugger.debug("  " + src + "'s new target is set to a creature at " + aggroCreature.getX() + ", " + aggroCreature.getY() + ".");
								src.setTarget(new Target(aggroCreature.getX(), aggroCreature.getY()));
								src.addEnemy(aggroCreature);
							}
						}
					}
					else if (src.isCaster() && src.getEnergy() > 0) {
						if (!src.isIllusion() || src.getProperty(1125899906842624L)) {
							bool targetBeneficalHealSelf = isHealSpellKnown(src, src);
							bool targetBeneficalBuff = isBuffSpellKnown(src);
							Creature targetBeneficialHealTarget = src;
    						if (!targetBeneficalHealSelf) {
    							for (int i = 0, size = src.getFriendCount(); i < size; i++) {
    								Creature friend = Singletons.area.getCreature(src.getFriend(i));
    								if (canCastAt(src, friend) && isHealSpellKnown(src, friend)) {
    									targetBeneficalHealSelf = true;
    									targetBeneficialHealTarget = friend;
    									break;
    								}
    							}
    						}
    						if (targetBeneficalHealSelf || targetBeneficalBuff) {
    							int relXHT = targetBeneficialHealTarget.getX() - x;
								int relYHT = targetBeneficialHealTarget.getY() - y;
    							// Both available gives HEAL 67 and BUFF 33 for decide; the BUFF
    							// entry carries no offset because buffUp always targets src.
    							if (targetBeneficalHealSelf && targetBeneficalBuff) {
									Debugger.debug("  " + src + " chooses to heal or buff.");
									decisions.Add(new Decision(Action.HEAL, 67, relXHT, relYHT));
									decisions.Add(new Decision(Action.BUFF, 33));
									return decisions;
								}
								else if (targetBeneficalHealSelf) {
									Debugger.debug("  " + src + " chooses to heal.");
									decisions.Add(new Decision(Action.HEAL, 100, relXHT, relYHT));
									return decisions;
								}
								else if (targetBeneficalBuff) {
									Debugger.debug("  " + src + " chooses to buff.");
									decisions.Add(new Decision(Action.BUFF, 100));
									return decisions;
								}
							}
    					}
					}
					else if (canRest(src)) {
						if (!src.isIllusion() || src.getProperty(1125899906842624L)) {
							Debugger.debug("  " + src + "'s energy or health is below maximum.");
							decisions.Add(new Decision(Action.REST, 100));
							return decisions;
						}
					}
					// Wandering: with no target, or standing on it, the creature decides its next
					// aim from its current cell.
					targ = src.getTarget();
					if (targ == null || (targ.getX() == x && targ.getY() == y)) {
						// A humanoid on a pile either wanders off (armed, D6 of 4 or more, not a
						// sentry) or, unless a friend of the player, loots and clears its target.
						if (src.isHumanoid() && Singletons.area.getTopItem(x, y) != null) {
							if (src.getMainHandItem() != null && Dice.roll("D6") >= 4 && !src.isSentry()) {
								Debugger.debug("  " + src + " chooses to wander to a random location.");
								Location random = Singletons.area.getRandomLocation(x, y, 6);
								if (random != null) {
									Debugger.debug("  " + src + "'s target is set to " + random + ".");
		    						targ = new Target(random.x, random.y);
        							src.setTarget(targ);
        						}
							}
							else if (!src.isFriend(Singletons.player)) {
    							Debugger.debug("  " + src + " chooses to loot items.");
    							decisions.Add(new Decision(Action.LOOT, 100));
    							src.setTarget(null);
    							return decisions;
    						}
						}
						// One D6 drives equip and wander: 5 or 6, or being unarmed, equips when
						// canEquipItems holds; exactly 4 wanders unless a sentry; swimming wanders
						// regardless of the roll. Any other roll clears a target src has reached.
						int chance = Dice.roll("D6");
						if (canEquipItems(src)) {
							if (chance >= 5 || src.getMainHandItem() == null) {
								Debugger.debug("  " + src + " chooses to equip items.");
								decisions.Add(new Decision(Action.EQUIP, 100));
								return decisions;
							}
						}
						if (chance == 4 && !src.isSentry() || Actions.isSwimming(src)) {
							// Snails wander only on a D6 of 6 and rest otherwise; quest bosses do
							// not pick a wander target here.
							if (src is Beast && src.isInstanceOf("snail") && Dice.roll("D6") != 6) {
								Debugger.debug("  " + src + " would like to wander but chooses to rest.");
								decisions.Add(new Decision(Action.REST, 100));
								return decisions;
							}
							if (!src.isQuestBoss()) {
								Debugger.debug("  " + src + " chooses to wander to a random location.");
								Location rand = Singletons.area.getRandomLocation(x, y, 6);
								if (rand != null) {
									Debugger.debug("  " + src + "'s target is set to " + rand + ".");
		    						targ = new Target(rand.x, rand.y);
        							src.setTarget(targ);
								}
							}
						}
						else if (targ != null) {
							targ = null;
							src.setTarget(null);
						}
					}
					// Unhidden silent movers take a SNEAK step to a random neighbour; hidden ones
					// move on a D6 of 6 and rest otherwise.
					if (canMoveSilently(src)) {
						if (!src.isHidden() || Dice.roll("D6") == 6) {
							if (src.isHidden()) {
								Debugger.debug("  " + src + " finishes silent move by moving a bit.");
							}
							else {
								Debugger.debug("  " + src + " finishes silent move by trying to hide.");
							}
							Location location = Singletons.area.getRandomAdjacentLocation(x, y);
							if (location != null) {
								decisions.Add(new Decision(Action.SNEAK, 100, location.x - x, location.y - y));
								return decisions;
							}
						}
						else {
							Debugger.debug("  " + src + " finishes silent move by resting.");
							decisions.Add(new Decision(Action.REST, 100));
    						return decisions;
						}
					}
					// Follow the target path one step unless a creature that is not an enemy of
					// src blocks the next cell.
					if (targ != null) {
						List<Location> path = getShortestPath(src, x, y, targ.getX(), targ.getY(), 0, false, false, false);
						if (path != null) {
							Location location = path[1];
							Creature inCell = Singletons.area.getCreature(location.x, location.y);
							if (inCell == null || inCell.isEnemy(src)) {
								Debugger.debug("  " + src + " chooses to move.");
								decisions.Add(new Decision(Action.MOVE, 100, location.x - x, location.y - y));
								return decisions;
							}
						}
					}
					// Fallback for the "indivis" script: when nothing else moved it, it jumps
					// straight to (15,19) if passable, and observe returns null.
					if (src.isInstanceOf("indivis") && src.getProperty(18014398509481984L)) {
						Debugger.debug("  " + src + " chooses to teleport to his statue base.");
						if (Singletons.area.isPassable(15, 19)) {
							ParticleEffects.showSpellEffect(33554432L, x, y);
							ParticleEffects.showSpellEffect(33554432L, 15, 19);
							src.setLocation(15, 19);
							return null;
						}
					}
					// Nothing else applied: rest and clear the target so the next turn starts from
					// the scan.
					Debugger.debug("  " + src + "'s observations reached the end.");
					decisions.Add(new Decision(Action.REST, 100));
    				src.setTarget(null);
					return decisions;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Weighted pick over the weights in list order against one roll of RNG.random(100). With
		/// FLEE 50 and CAST 50, a roll of 30 gives index 0 since 0 + 50 &gt;= 30, and a roll of 70
		/// gives index 1 since 50 + 50 &gt;= 70. A single-entry list returns 0 without rolling, a
		/// roll past the running total also returns 0, and a null or empty list returns -1.
		/// </summary>
		public static int decide(Creature src, List<Decision> decisions) {
			Debugger.debug("AI.decide(" + src + ");");
			if (decisions != null && decisions.Count > 0) {
				int decisionsTotal = decisions.Count;
				if (decisions.Count > 1) {
					int chance = RNG.random(100);
					int value = 0;
					int valueAccumulated = 0;
					for (; value < decisionsTotal; value++) {
						int decisionsValue = decisions[value].getChance();
						if (valueAccumulated + decisionsValue >= chance) {
							return value;
						}
						valueAccumulated += decisionsValue;
					}
				}
				return 0;
			}
			return -1;
		}
		
		/// <summary>
		/// Turns a Decision into an action. The relative offset becomes an absolute cell, held in
		/// dx and dy here. Returns true only when the called Actions method reports
		/// ActionState.WaitForAnim; the branches that rest, equip, loot, eat, drink, swap or smoke
		/// return false.
		/// </summary>
		public static bool act(Creature src, Decision decision) {
			Debugger.debug("AI.act(" + src + ", " + decision + ");");
			if (src != null && decision != null) {
				int relX = decision.getRelativeX();
				int relY = decision.getRelativeY();
				int dx = src.getX() + relX;
				int dy = src.getY() + relY;
				Item item = null;
				switch (decision.getAction()) {
					case Action.CONFUSED:
						return handleConfused(src);
					case Action.AFRAID:
						return handleAfraid(src);
					case Action.CHARMED:
						return handleCharmed(src);
					case Action.ENVIOUS:
						return handleEnvious(src);
					case Action.FRENZIED:
						return handleFrenzied(src);
					case Action.RECKLESS:
						return handleReckless(src);
					case Action.GREEDY:
						return handleGreedy(src);
					case Action.LUSTFUL:
						return handleLustful(src);
					case Action.MOVE:
						Creature dstCreature = Singletons.area.getCreature(dx, dy);
						// Refuses to step into a lava chasm cell that is not a bridge unless
						// levitating or striding; the target is dropped so the next observe plans
						// afresh.
						if (dstCreature == null && !src.isLevitated() && !src.isStrider() && Singletons.area.getChasmType() == ChasmType.Lava && Singletons.area.isChasm(dx, dy) && !Singletons.area.isBridge(dx, dy)) {
							Debugger.debug("  " + src + " chooses not to step in lava.");
							src.setTarget(null);
							Actions.rest(src);
						}
						else if (dstCreature == null || dstCreature != null && !dstCreature.isFriend(src)) {
							return move(src, relX, relY, 0);
						}
						else {
							Actions.rest(src);
						}
						break;
					case Action.JUMP:
						return jumpAt(src, relX, relY);
					case Action.SNEAK:
						return move(src, relX, relY, 2048L);
					case Action.CHARGE:
						return chargeAt(src, relX, relY);
					case Action.FLEE:
						return moveAwayFrom(src, relX, relY, false);
					case Action.CAST:
						return castAt(src, relX, relY);
					case Action.HEAL:
						return healAt(src, relX, relY);
					case Action.BUFF:
						return buffUp(src);
					case Action.SHOOT:
						return shootAt(src, relX, relY);
					case Action.THROW:
						// Picks a random thrown weapon at run time; throwAt returns false when it
						// gets null.
						return throwAt(src, relX, relY, src.getItemArray().getRandomThrownWeapon());
					case Action.EQUIP:
						if (equipItem(src)) {
							break;
						}
						Actions.rest(src);
						break;
					case Action.REARM:
						if (canEquipArrows(src) && equipArrows(src)) {
							break;
						}
						Actions.rest(src);
						break;
					case Action.SWAP:
						// The set toggle is followed by a rest.
						src.getEquipment().toggleWeaponSet();
						Actions.rest(src);
						break;
					case Action.LOOT:
						if (lootItem(src)) {
							break;
						}
						Actions.rest(src);
						break;
					case Action.EAT:
						if (eatFood(src)) {
							break;
						}
						Actions.rest(src);
						break;
				   	case Action.ZAP:
				   		// Fetches the first wand again, as canZapWandAt did, and rests when it has
				   		// no charges left.
				   		item = src.getItemArray().getFirstItemByType(ItemType.Wand);
				   		if (item != null && item is Wand && ((Wand) item).getCharges() > 0) {
							return zapWandAt(src, relX, relY, (Wand) item);
						}
						Actions.rest(src);
						break;
					case Action.READ:
				   		// Uses the first scroll, the same one canCastScrollAt judged.
				   		item = src.getItemArray().getFirstItemByType(ItemType.Scroll);
				   		if (item != null && item is Scroll) {
							return castScrollAt(src, relX, relY, (Scroll) item);
						}
						Actions.rest(src);
						break;
				   	case Action.DRINK:
						if (drinkPotion(src)) {
							break;
						}
						Actions.rest(src);
						break;
					case Action.BLINK:
						return blinkAt(src, relX, relY);
					case Action.CRUSH:
						return crushTarget(src, relX, relY);
					case Action.SMOKE:
						Actions.useItem(src, src.getItemArray().getFirstItem("Smoke Bomb"));
						break;
					// REST arrives here since Action has no REST case. A creature that canRest
					// rests; one that cannot searches on a D6 of 5 or 6 and rests otherwise.
					default:
						if (!canRest(src) && Dice.roll("D6") >= 5) {
    						Actions.search(src);
						}
						else {
						    Actions.rest(src);
						}
						break;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Acts only while effect 49 is present. Each axis offset is RNG.random(3) - 1 and the loop
		/// repeats while both are zero, so the offset is never (0,0); the step passes confuse as
		/// false.
		/// </summary>
		public static bool handleConfused(Creature src) {
			if (src != null && src.getEffects().findEffect(49) != null) {
				int dx = 0;
				int dy = 0;
				do {
					dx = RNG.random(3) - 1;
					dy = RNG.random(3) - 1;
				} while (dx == 0 && dy == 0);
				return move(src, dx, dy, 0, false);
			}
			return false;
		}
		
		/// <summary>
		/// Flees from the creature recorded as the source of effect 44, ignoring traps; when
		/// getCreature finds no creature for that source, moveAwayFrom returns false.
		/// </summary>
		public static bool handleAfraid(Creature src) {
			if (src != null) {
				Effect horror = src.getEffects().findEffect(44);
				if (horror != null) {
					Creature caster = Singletons.area.getCreature(horror.getSource());
					SoundDefines.playSound(Sound.Horror, src);
					return moveAwayFrom(src, caster, true);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Uses effect 47, else effect 13, and walks src towards the nearest enemy of the effect's
		/// source within 16 cells.
		/// </summary>
		public static bool handleCharmed(Creature src) {
			if (src != null) {
				Effect possession = src.getEffects().findEffect(47);
				if (possession == null) {
					possession = src.getEffects().findEffect(13);
				}
				if (possession != null) {
					Creature caster = Singletons.area.getCreature(possession.getSource());
					Creature target = Singletons.area.getNearestEnemy(caster, 16);
					return moveTowards(src, target);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Walks towards the nearest creature found by getNearestCreatureOfGender with false;
		/// handleLustful is the same call with true.
		/// </summary>
		public static bool handleEnvious(Creature src) {
			if (src != null) {
				Creature target = Singletons.area.getNearestCreatureOfGender(src, false, 16);
				SoundDefines.playSound(Sound.Envious, src);
				return moveTowards(src, target);
			}
			return false;
		}
		
		public static bool handleFrenzied(Creature src) {
			if (src != null) {
				Creature target = Singletons.area.getNearestCreature(src, 16);
				SoundDefines.playSound(Sound.Frenzied, src);
				return moveTowards(src, target);
			}
			return false;
		}
		
		public static bool handleReckless(Creature src) {
			if (src != null) {
				Creature target = Singletons.area.getNearestEnemy(src, 16);
				SoundDefines.playSound(Sound.Reckless, src);
				return moveTowards(src, target);
			}
			return false;
		}
		
		/// <summary>
		/// Loots the top item on its own cell and returns false, else walks to the nearest item
		/// within 6, else to the nearest enemy within 16.
		/// </summary>
		public static bool handleGreedy(Creature src) {
			if (src != null) {
				Item item = Singletons.area.getTopItem(src.getX(), src.getY());
				if (item != null) {
					Actions.lootItem(src, item, null, true);
					return false;
				}
				item = Singletons.area.getNearestItem(src, 6);
				SoundDefines.playSound(Sound.Greedy, src);
				if (item != null) {
					return moveTowards(src, item);
				}
				Creature target = Singletons.area.getNearestEnemy(src, 16);
				return moveTowards(src, target);
			}
			return false;
		}
		
		public static bool handleLustful(Creature src) {
			if (src != null) {
				Creature target = Singletons.area.getNearestCreatureOfGender(src, true, 16);
				SoundDefines.playSound(Sound.Lustful, src);
				return moveTowards(src, target);
			}
			return false;
		}
		
		private static bool moveTowards(Creature src, Item dst) {
			return dst != null && moveTowards(src, dst.getLocation());
		}
		
		private static bool moveTowards(Creature src, Creature dst) {
			return dst != null && moveTowards(src, dst.getLocation());
		}
		
		/// <summary>
		/// One step along the shortest path; false when either end is null or no path exists.
		/// </summary>
		private static bool moveTowards(Creature src, Location dst) {
			if (src != null && dst != null) {
				List<Location> path = getShortestPath(src, src.getX(), src.getY(), dst.x, dst.y);
				if (path != null) {
					Location location = path[1];
					int dx = location.x - src.getX();
					int dy = location.y - src.getY();
					return move(src, dx, dy, 0);
				}
			}
			return false;
		}
		
		private static bool moveAwayFrom(Creature src, Creature dst, bool ignoreTraps) {
			if (src != null && dst != null) {
				int dx = src.getX() - dst.getX();
				int dy = src.getY() - dst.getY();
				return moveAwayFrom(src, dx, dy, ignoreTraps);
			}
			return false;
		}
		
		/// <summary>
		/// dx and dy give the flee direction on entry and are overwritten with the offset of the
		/// chosen cell.
		/// </summary>
		private static bool moveAwayFrom(Creature src, int dx, int dy, bool ignoreTraps) {
			if (src != null) {
				Location location = Singletons.area.getRunAwayLocation(src.getX(), src.getY(), dx, dy, ignoreTraps);
				if (location != null) {
					dx = location.x - src.getX();
					dy = location.y - src.getY();
					return move(src, dx, dy, 0);
				}
			}
			return false;
		}
    	
		/// <summary>
		/// Plain moves let confusion affect the step; handleConfused calls the five-argument form
		/// with false instead.
		/// </summary>
		private static bool move(Creature src, int dx, int dy, long talent) {
			return move(src, dx, dy, talent, true);
		}
		
		/// <summary>
		/// Before stepping, for non-striders an empty destination holding a visible Trap or Trigger
		/// with use difficulty other than 16 is used through Actions.use instead of entered, and a
		/// Lever on an empty destination is always used, clearing the target. Both cases return
		/// false without moving.
		/// </summary>
		private static bool move(Creature src, int dx, int dy, long talent, bool confuse) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				Item dominant = src.getMainHandItem();
				Item nonDominant = src.getOffhandItem();
				if (Singletons.area.getCreature(x, y) == null) {
					Tile tile = Singletons.area.getTile(x, y);
					if (!src.isStrider()) {
						if (tile is Trap || tile is Trigger) {
							if (tile.isVisible() && tile is Usable && ((Usable) tile).getUseDifficulty(src) != 16) {
								Actions.use(src, dx, dy);
								return false;
							}
						}
					}
					if (tile != null && tile is Lever) {
						Actions.use(src, dx, dy);
						src.setTarget(null);
						Singletons.areaAnim.repaint();
						return false;
					}
				}
				// For plain moves (talent 0) with energy and a main-hand weapon, a combat talent
				// is chosen and later checks override earlier ones: 128L needs a medium or large
				// weapon and positive strength; 256L replaces it on a roll of 50 or more; 512L
				// applies when the destination's neighbourhood holds enemies and no friends of
				// src; 1024L with a shield, again by roll; 16L overrides all with positive agility
				// and a medium weapon or two small ones. SNEAK passes 2048L, so none of this runs
				// for it.
				if (talent == 0 && src.getEnergy() > 0 && dominant is Weapon && !src.isPolymorphed() && !Actions.isSwimming(src)) {
					Weapon weapon = (Weapon) dominant;
					if (src.isTalentKnown(128L)) {
						if (weapon.isMedium() || weapon.isLarge()) {
							if (src.getStrengthModifier(false) > 0) {
								talent = 128L;
							}
						}
					}
					if (src.isTalentKnown(256L)) {
						if (weapon.isMedium() || weapon.isLarge()) {
							if (src.getStrengthModifier(false) > 0) {
								if (talent == 0 || RNG.random(100) >= 50) {
									talent = 256L;
								}
							}
						}
					}
					if (src.isTalentKnown(512L)) {
						if (weapon.isMedium() || weapon.isLarge()) {
							if (src.getStrengthModifier(false) > 0) {
								// Counts around the destination cell, so the creature being
								// stepped into is included in the count.
								List<Creature> surround = Singletons.area.getCreaturesWithin(x, y, 1);
								if (surround != null) {
									int friendsCount = 0;
									int enemiesCount = 0;
									for (int i = 0; i < surround.Count; i++) {
										Creature creature = surround[i];
										if (creature.isFriend(src)) {
											friendsCount++;
										}
										if (creature.isEnemy(src)) {
											enemiesCount++;
										}
									}
									if (friendsCount == 0 && enemiesCount > 0) {
										talent = 512L;
									}
								}
							}
						}
					}
					if (src.isTalentKnown(1024L) && nonDominant != null && nonDominant is Shield) {
						if (talent == 0 || RNG.random(100) >= 50) {
							talent = 1024L;
						}
					}
					if (src.isTalentKnown(16L) && src.getAgilityModifier(false) > 0) {
						if (weapon.isSmall() && nonDominant != null && nonDominant is Weapon && ((Weapon) nonDominant).isSmall() || weapon.isMedium()) {
							talent = 16L;
						}
					}
				}
				// True only when Actions.move starts an animation.
				return Actions.move(src, dx, dy, talent, confuse) == ActionState.WaitForAnim;
			}
			return false;
		}
		
		/// <summary>
		/// Orthogonal offsets only; North is the default and covers dy &lt; 0.
		/// </summary>
		private static bool jumpAt(Creature src, int dx, int dy) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				if (dx != 0 && dy == 0 || dx == 0 && dy != 0) {
					Direction direction = Direction.North;
					if (dx == 0 && dy > 0) {
						direction = Direction.South;
					}
					else if (dx < 0) {
						direction = Direction.West;
					}
					else if (dx > 0) {
						direction = Direction.East;
					}
					// The last argument tells Actions whether the player can see src or the
					// landing cell, the same visibility flag the executors below pass.
					if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
						return Actions.jumpAt(src, direction, true) == ActionState.WaitForAnim;
					}
					return Actions.jumpAt(src, direction, false) == ActionState.WaitForAnim;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Converts the offset to the absolute target cell and charges it, passing whether the
		/// player can watch.
		/// </summary>
		private static bool chargeAt(Creature src, int dx, int dy) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
					return Actions.chargeAt(src, x, y, true) == ActionState.WaitForAnim;
				}
				return Actions.chargeAt(src, x, y, false) == ActionState.WaitForAnim;
			}
			return false;
		}
		
		private static bool castAt(Creature src, int dx, int dy) {
			return castAt(src, dx, dy, 0L);
		}
		
		/// <summary>
		/// Draws a random damage spell against whatever creature stands at the target cell; with
		/// none, including an empty cell, src rests. Several flags need a placement cell, and when
		/// none exists castAt retries with that flag excluded. Self-target spells go through
		/// selfCastSpell whatever cell was picked.
		/// </summary>
		private static bool castAt(Creature src, int dx, int dy, long ignoreSpell) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				Creature creature = Singletons.area.getCreature(x, y);
				long randomDamageSpell = getRandomDamageSpell(src, creature, ignoreSpell);
				if (randomDamageSpell > 0L) {
					if (randomDamageSpell == 131072L) {
						// Mirror placement searches around the midpoint using integer division: dx
						// 5 and dy -3 give src + (2, -1).
						Location mirrorImageTile = Spells.getMirrorImageLocation(src.getX() + dx/2, src.getY() + dy/2, 3);
						if (mirrorImageTile != null) {
							x = mirrorImageTile.x;
							y = mirrorImageTile.y;
						}
						else {
							return castAt(src, dx, dy, 131072L);
						}
					}
					else if (randomDamageSpell == 33554432L) {
						// 33554432L lands on a plane-shift cell within 6 found from src towards
						// the target.
						Location planeShiftTile = Spells.getPlaneShiftLocation(src.getX(), src.getY(), x, y, 6);
						if (planeShiftTile != null) {
							x = planeShiftTile.x;
							y = planeShiftTile.y;
						}
						else {
							return castAt(src, dx, dy, 33554432L);
						}
					}
					else if (randomDamageSpell == 134217728L || randomDamageSpell == 562949953421312L || randomDamageSpell == 1125899906842624L || randomDamageSpell == 9007199254740992L) {
						// The four summon-style flags place within 2 cells of the target.
						Location summonLocation = Spells.getSummonLocation(src, src.getX() + dx, src.getY() + dy, 2);
						if (summonLocation != null) {
							x = summonLocation.x;
							y = summonLocation.y;
						}
						else {
							return castAt(src, dx, dy, randomDamageSpell);
						}
					}
					else if (randomDamageSpell == 8796093022208L) {
						// creature is not null here because getRandomDamageSpell returns 0 for a
						// null target.
						List<Location> surround = Singletons.area.getLocationsWithinRadius(creature.getX(), creature.getY(), 1);
						if (surround != null) {
							List<Location> validLocations = new List<Location>();
							for (int i = 0; i < surround.Count; i++) {
								Location location = surround[i];
								if (Singletons.area.getTile(location.x, location.y) is Shroom && canSee(src, location.x, location.y)) {
									validLocations.Add(location);
								}
							}
							if (validLocations.Count > 0) {
								// A random visible shroom next to the target becomes the cast
								// cell.
								Location location = validLocations[RNG.random(validLocations.Count)];
								x = location.x;
								y = location.y;
							}
							else {
								return castAt(src, dx, dy, randomDamageSpell);
							}
						}
					}
					if (Spells.getTargetType(randomDamageSpell) == TargetType.Self) {
						return Actions.selfCastSpell(src, randomDamageSpell, true) == ActionState.WaitForAnim;
					}
					if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
						return Actions.castSpellAt(src, x, y, randomDamageSpell, true) == ActionState.WaitForAnim;
					}
					return Actions.castSpellAt(src, x, y, randomDamageSpell, false) == ActionState.WaitForAnim;
				}
				Actions.rest(src);
			}
			return false;
		}
		
		/// <summary>
		/// Lands on the cell before the target when the path has 5 to 8 entries and that cell is
		/// visible; otherwise the spell is cast at the target's own cell. An empty target cell
		/// makes src rest.
		/// </summary>
		private static bool blinkAt(Creature src, int dx, int dy) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				Creature creature = Singletons.area.getCreature(x, y);
				if (creature != null) {
					List<Location> path = getShortestPath(src, src.getX(), src.getY(), creature.getX(), creature.getY());
					if (path != null && path.Count > 4 && path.Count <= 8) {
						Location location = path[path.Count - 2];
						if (location != null && canSee(src, location.x, location.y)) {
							x = location.x;
							y = location.y;
						}
					}
				}
				else {
					Actions.rest(src);
					return false;
				}
				if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
					return Actions.castSpellAt(src, x, y, 33554432L, true) == ActionState.WaitForAnim;
				}
				return Actions.castSpellAt(src, x, y, 33554432L, false) == ActionState.WaitForAnim;
			}
			return false;
		}
		
		/// <summary>
		/// The heal target is whoever stands at the offset cell; a null target or one with no need
		/// gives 0 and src rests.
		/// </summary>
		private static bool healAt(Creature src, int dx, int dy) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				Creature creature = Singletons.area.getCreature(x, y);
				long randomHealSpell = getRandomHealSpell(src, creature);
				if (randomHealSpell > 0) {
					if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
						return Actions.castSpellAt(src, x, y, randomHealSpell, true) == ActionState.WaitForAnim;
					}
					return Actions.castSpellAt(src, x, y, randomHealSpell, false) == ActionState.WaitForAnim;
				}
				Actions.rest(src);
			}
			return false;
		}
		
		/// <summary>
		/// Returns false whether or not a buff is cast, so act reports no waiting animation for
		/// BUFF.
		/// </summary>
		private static bool buffUp(Creature src) {
			if (src != null) {
				long randomBuffSpell = getRandomBuffSpell(src);
				if (randomBuffSpell > 0) {
					Actions.selfCastSpell(src, randomBuffSpell, true);
				}
				else {
					Actions.rest(src);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Talents override in order: 1L as the base, 8L when 1L is unknown or the target is 6 or
		/// more away on an axis, 2L when the target's neighbourhood holds enemies and no friends.
		/// Example: knowing 1L and 8L at dx 3 keeps 1L, and at dx 7 switches to 8L.
		/// </summary>
		private static bool shootAt(Creature src, int dx, int dy) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				long talent = 0;
				if (src.getEnergy() > 0 && !src.isPolymorphed() && !src.isShapeshifted() && !Actions.isSwimming(src)) {
					if (src.isTalentKnown(1L)) {
						talent = 1L;
					}
					if (src.isTalentKnown(8L)) {
						if (talent == 0 || Math.Abs(dx) >= 6 || Math.Abs(dy) >= 6) {
							talent = 8L;
						}
					}
					if (src.isTalentKnown(2L)) {
						if (Math.Abs(dx) >= 1 || Math.Abs(dy) >= 1) {
							// Counts creatures within 1 of the target cell, the target included.
							List<Creature> surround = Singletons.area.getCreaturesWithin(x, y, 1);
							if (surround != null) {
								int friendsCount = 0;
								int enemiesCount = 0;
								for (int i = 0; i < surround.Count; i++) {
									Creature creature = surround[i];
									if (creature.isFriend(src)) {
										friendsCount++;
									}
									if (creature.isEnemy(src)) {
										enemiesCount++;
									}
								}
								if (friendsCount == 0 && enemiesCount > 0) {
									talent = 2L;
								}
							}
						}
					}
				}
				if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
					return Actions.shootAt(src, x, y, talent, true) == ActionState.WaitForAnim;
				}
				return Actions.shootAt(src, x, y, talent, false) == ActionState.WaitForAnim;
			}
			return false;
		}
		
		/// <summary>
		/// Talent 32L is used when known and src is able, otherwise a plain throw; a null item
		/// gives false.
		/// </summary>
		private static bool throwAt(Creature src, int dx, int dy, Item item) {
			if (src != null && item != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				long talent = 0;
				if (src.getEnergy() > 0 && !src.isPolymorphed() && !src.isShapeshifted() && !Actions.isSwimming(src) && src.isTalentKnown(32L)) {
					talent = 32L;
				}
				if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
					return Actions.throwAt(src, x, y, item, talent, true) == ActionState.WaitForAnim;
				}
				return Actions.throwAt(src, x, y, item, talent, false) == ActionState.WaitForAnim;
			}
			return false;
		}
		
		/// <summary>
		/// Runs the first match in priority order and returns Actions.equipItem's result. When
		/// unarmed: a ranged weapon for non-caster ranged creatures on the primary set, then large
		/// (512L), medium (128L or 256L) or any melee weapon. Then the same upgrades and empty-slot
		/// fills as canEquipItems, armour before helmet. The third argument is true only for the
		/// second small weapon and the ring for slot 8.
		/// </summary>
		private static bool equipItem(Creature src) {
			if (src != null) {
				// Messages show when src is within 8 cells of the player on both axes.
				int distanceX = Math.Abs(src.getX() - Singletons.player.getX());
				int distanceY = Math.Abs(src.getY() - Singletons.player.getY());
				bool showMessage = distanceX <= 8 && distanceY <= 8;
				ItemArray items = src.getItemArray();
				Item dominant = src.getMainHandItem();
				Item nonDominant = src.getOffhandItem();
				bool isSmall = false;
				bool isTwoHanded = false;
				if (dominant != null && dominant is Weapon) {
					Weapon weapon = (Weapon) dominant;
					isSmall = weapon.isSmall();
					isTwoHanded = weapon.isTwoHanded();
				}
				if (dominant == null) {
					if (!src.isCaster() && src.isRanged() && src.getEquipment().isPrimaryWeaponSet() && items.containsRangedWeapons()) {
						return Actions.equipItem(src, items.getFirstRangedWeapon(), false, showMessage);
					}
					if (src.isTalentKnown(512L) && !isTwoHanded && items.containsLargeMeleeWeapons()) {
						return Actions.equipItem(src, items.getFirstLargeMeleeWeapon(), false, showMessage);
					}
					if (src.isTalentKnown(128L) || src.isTalentKnown(256L)) {
						if (items.containsMediumMeleeWeapons()) {
							return Actions.equipItem(src, items.getFirstMediumMeleeWeapon(), false, showMessage);
						}
					}
					if (items.containsMeleeWeapons()) {
						return Actions.equipItem(src, items.getFirstMeleeWeapon(), false, showMessage);
					}
				}
				if (src.isTalentKnown(512L) && !isTwoHanded && nonDominant == null && items.containsLargeMeleeWeapons()) {
					return Actions.equipItem(src, items.getFirstLargeMeleeWeapon(), false, showMessage);
				}
				if ((src.isTalentKnown(128L) || src.isTalentKnown(256L)) && isSmall && items.containsMediumMeleeWeapons()) {
					return Actions.equipItem(src, items.getFirstMediumMeleeWeapon(), false, showMessage);
				}
				if (src.isTalentKnown(524288L)) {
					if (isTwoHanded && items.containsSmallMeleeWeapons()) {
						return Actions.equipItem(src, items.getFirstSmallMeleeWeapon(), false, showMessage);
					}
					if (isSmall && nonDominant == null && items.containsSmallMeleeWeapons()) {
						return Actions.equipItem(src, items.getFirstSmallMeleeWeapon(), true, showMessage);
					}
				}
				if (src.isTalentKnown(1024L) || src.isMelee()) {
					if (!isTwoHanded && nonDominant == null && items.containsShields()) {
						return Actions.equipItem(src, items.getFirstShield(), false, showMessage);
					}
				}
				if (src.getEquippedItem(5) == null && items.containsArmours()) {
					return Actions.equipItem(src, items.getFirstArmour(), false, showMessage);
				}
				if (src.getEquippedItem(4) == null && items.containsHelmets()) {
					return Actions.equipItem(src, items.getFirstHelmet(), false, showMessage);
				}
				if (src.getEquippedItem(9) == null && items.containsSpaulders()) {
					return Actions.equipItem(src, items.getFirstSpaulders(), false, showMessage);
				}
				if (src.getEquippedItem(10) == null && items.containsVambraces()) {
					return Actions.equipItem(src, items.getFirstVambraces(), false, showMessage);
				}
				if (src.getEquippedItem(11) == null && items.containsGloves()) {
					return Actions.equipItem(src, items.getFirstGloves(), false, showMessage);
				}
				if (src.getEquippedItem(12) == null && items.containsBoots()) {
					return Actions.equipItem(src, items.getFirstBoots(), false, showMessage);
				}
				if (src.getEquippedItem(6) == null) {
					Amulet amulet = (Amulet) items.getFirstAmulet(true);
					if (amulet != null && (amulet.getEffect() & 134758466L) == 0) {
						return Actions.equipItem(src, amulet, false, showMessage);
					}
				}
				if (src.getEquippedItem(7) == null) {
					Ring ring = (Ring) items.getFirstRing(true);
					if (ring != null && (ring.getEffect() & 6301952L) == 0) {
						return Actions.equipItem(src, ring, false, showMessage);
					}
				}
				if (src.getEquippedItem(8) == null) {
					Ring ring = (Ring) items.getFirstRing(true);
					if (ring != null && (ring.getEffect() & 6301952L) == 0) {
						return Actions.equipItem(src, ring, true, showMessage);
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Equips the first arrows or bolts matching the main-hand ranged weapon; false when
		/// neither fits.
		/// </summary>
		private static bool equipArrows(Creature src) {
			if (src != null) {
				int distanceX = Math.Abs(src.getX() - Singletons.player.getX());
				int distanceY = Math.Abs(src.getY() - Singletons.player.getY());
				bool showMessage = distanceX <= 8 && distanceY <= 8;
				ItemArray items = src.getItemArray();
				Item primaryWeapon = src.getMainHandItem();
				if (primaryWeapon != null && primaryWeapon is Weapon) {
					Weapon weapon = (Weapon) primaryWeapon;
					if (weapon.isRanged()) {
						if (weapon.usesArrows() && items.containsArrows()) {
							return Actions.equipItem(src, items.getFirstArrows(), false, showMessage);
						}
						if (weapon.usesBolts() && items.containsBolts()) {
							return Actions.equipItem(src, items.getFirstBolts(), false, showMessage);
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Does nothing for illusions. Priority: food meeting a current need, a melee weapon when
		/// unarmed, then the first item that fits an empty hand or slot; if nothing fits, a random
		/// item from the pile, so any non-empty pile yields a loot attempt.
		/// </summary>
		private static bool lootItem(Creature src) {
			if (src != null && !src.isIllusion()) {
				int distanceX = Math.Abs(src.getX() - Singletons.player.getX());
				int distanceY = Math.Abs(src.getY() - Singletons.player.getY());
				bool showMessage = distanceX <= 8 && distanceY <= 8;
				int hunger = src.getHunger();
				int thirst = src.getThirst();
				bool hungry = Hunger.isFamished(hunger) || Hunger.isStarving(hunger) || Hunger.isHungry(hunger);
				bool thirsty = Thirst.isParched(thirst) || Thirst.isDehydrated(thirst) || Thirst.isThirsty(thirst);
				List<Item> items = Singletons.area.getItems(src.getX(), src.getY());
				if (items != null && items.Count > 0) {
					if (hungry | thirsty) {
						for (int i = 0; i < items.Count; i++) {
							Item item = items[i];
							if (item is Food) {
								Food food = (Food) item;
								if (!hungry || food.getHungerRegen().getValue() <= 0) {
									if (!thirsty) {
										continue;
									}
									if (food.getThirstRegen().getValue() <= 0) {
										continue;
									}
								}
								return Actions.lootItem(src, food, null, showMessage);
							}
						}
					}
					if (src.getMainHandItem() == null) {
						for (int i = 0; i < items.Count; i++) {
							Item item = items[i];
							if (item is Weapon && ((Weapon) item).isMelee()) {
								return Actions.lootItem(src, item, null, showMessage);
							}
						}
					}
					// Items are tested in pile order, and each item is checked against every empty
					// slot before the next item is looked at.
					for (int i = 0; i < items.Count; i++) {
						Item item = items[i];
						if (src.getMainHandItem() == null && item is Weapon) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getOffhandItem() == null) {
							if (!src.isRanged() && !src.isCaster() && item is Shield ||
								 src.isRanged() && item is Arrow) {
								return Actions.lootItem(src, item, null, showMessage);
							}
						}
						if (src.getEquippedItem(5) == null && item is Armour && ((Armour) item).isArmour()) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getEquippedItem(4) == null && item is Armour && ((Armour) item).isHelmet()) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getEquippedItem(9) == null && item is Addon && ((Addon) item).isSpaulders()) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getEquippedItem(10) == null && item is Addon && ((Addon) item).isVambraces()) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getEquippedItem(11) == null && item is Addon && ((Addon) item).isGloves()) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getEquippedItem(12) == null && item is Addon && ((Addon) item).isBoots()) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getEquippedItem(6) == null && item is Amulet) {
							return Actions.lootItem(src, item, null, showMessage);
						}
						if (src.getEquippedItem(7) == null || src.getEquippedItem(8) == null) {
							if (item is Ring) {
								return Actions.lootItem(src, item, null, showMessage);
							}
						}
					}
					return Actions.lootItem(src, items[RNG.random(items.Count)], null, showMessage);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Humanoids eat from their pack, hunger food before thirst food, and return useItem's
		/// result. Other creatures eat what lies on their cell: a corpse (replaced by a Blood
		/// tile), else a Shroom tile, else the first Food item, each setting hunger and thirst
		/// levels to 4.
		/// </summary>
		private static bool eatFood(Creature src) {
			if (src != null) {
				int x = src.getX();
				int y = src.getY();
				int hunger = src.getHunger();
				int thirst = src.getThirst();
				bool hungry = Hunger.isFamished(hunger) || Hunger.isStarving(hunger) || Hunger.isHungry(hunger);
				bool thirsty = Thirst.isParched(thirst) || Thirst.isDehydrated(thirst) || Thirst.isThirsty(thirst);
				if (src.isHumanoid()) {
					if (hungry && src.getItemArray().containsHungerRegenFood()) {
						return Actions.useItem(src, src.getItemArray().getFirstHungerRegenFood());
					}
					if (thirsty && src.getItemArray().containsThirstRegenFood()) {
						return Actions.useItem(src, src.getItemArray().getFirstThirstRegenFood());
					}
				}
				else {
					Creature corpse = Singletons.area.getDeadCreature(x, y);
					if (corpse != null) {
						Singletons.area.removeCreature(corpse);
						Singletons.area.addTile(new Blood(), x, y, false);
    					src.setHungerLevel(4);
						src.setThirstLevel(4);
						ParticleEffects.showBloodSplash(x, y);
						Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Nom"), ColorDefines.GREEN, x, y, 1000);
						return true;
					}
					Tile tile = Singletons.area.getTile(x, y);
					if (tile != null && tile is Shroom) {
						Singletons.area.removeTile(tile);
    					src.setHungerLevel(4);
						src.setThirstLevel(4);
						Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
						Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Nom"), ColorDefines.GREEN, x, y, 1000);
						return true;
					}
					List<Item> items = Singletons.area.getItems(x, y);
					if (items != null && items.Count > 0) {
						for (int i = 0; i < items.Count; i++) {
							Item item = items[i];
							if (item is Food) {
								Singletons.area.removeItem(item);
    							src.setHungerLevel(4);
								src.setThirstLevel(4);
								Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Nom"), ColorDefines.GREEN, x, y, 1000);
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Zaps the given wand at the absolute target cell, passing whether the player can watch.
		/// </summary>
		private static bool zapWandAt(Creature src, int dx, int dy, Wand wand) {
			if (src != null && wand != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
					return Actions.zapWandAt(src, wand, x, y, true) == ActionState.WaitForAnim;
				}
				return Actions.zapWandAt(src, wand, x, y, false) == ActionState.WaitForAnim;
			}
			return false;
		}
		
		/// <summary>
		/// Adjusts the aim by effect: a plane-shift or summon cell for three effects, both hands
		/// unequipped for 134217728L, and a random visible Shroom near the target for the two
		/// shroom effects. When no other cell is found the original target cell is used.
		/// </summary>
		private static bool castScrollAt(Creature src, int dx, int dy, Scroll scroll) {
			if (src != null && scroll != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				if (scroll.getEffect() == 262144L) {
					Location planeShiftTile = Spells.getPlaneShiftLocation(src.getX(), src.getY(), x, y, 6);
					if (planeShiftTile != null) {
						x = planeShiftTile.x;
						y = planeShiftTile.y;
					}
				}
				else if (scroll.getEffect() == 131072L || scroll.getEffect() == 4194304L) {
					Location summonLocation = Spells.getSummonLocation(src, src.getX() + dx, src.getY() + dy, 2);
					if (summonLocation != null) {
						x = summonLocation.x;
						y = summonLocation.y;
					}
				}
				else if (scroll.getEffect() == 134217728L) {
					Actions.unequipItem(src, src.getMainHandItem(), false, false);
					Actions.unequipItem(src, src.getOffhandItem(), false, false);
				}
				else if (scroll.getEffect() == 1048576L || scroll.getEffect() == 67108864L) {
					List<Location> surround = Singletons.area.getLocationsWithinRadius(src.getX() + dx, src.getY() + dy, 1);
					if (surround != null) {
						List<Location> validLocations = new List<Location>();
						for (int i = 0; i < surround.Count; i++) {
							Location location = surround[i];
							if (Singletons.area.getTile(location.x, location.y) is Shroom && canSee(src, location.x, location.y)) {
								validLocations.Add(location);
							}
						}
						if (validLocations.Count > 0) {
							Location location = validLocations[RNG.random(validLocations.Count)];
							x = location.x;
							y = location.y;
						}
					}
				}
				if (canSee(Singletons.player, src) || canSee(Singletons.player, x, y)) {
					return Actions.castScrollAt(src, scroll, x, y, true) == ActionState.WaitForAnim;
				}
				return Actions.castScrollAt(src, scroll, x, y, false) == ActionState.WaitForAnim;
			}
			return false;
		}
		
		/// <summary>
		/// Same named-potion priority as canDrinkPotion, but the last fallback takes the first
		/// potion of any effect. A potion whose consume returns true is removed from the pack.
		/// Returns true whenever a potion was found.
		/// </summary>
		private static bool drinkPotion(Creature src) {
			if (src != null) {
				int distanceX = Math.Abs(src.getX() - Singletons.player.getX());
				int distanceZ = Math.Abs(src.getY() - Singletons.player.getY());
				Potion potion = null;
				if (src.isPoisoned() || src.isDiseased()) {
					Item item = src.getItemArray().getFirstItem(Potions.getName(1L));
					if (item != null && item is Potion) {
						potion = (Potion) item;
					}
				}
				if (potion == null && src.getHealth() < src.getMaxHealth()) {
					Item item = src.getItemArray().getFirstItem(Potions.getName(1024L));
					if (item != null && item is Potion) {
						potion = (Potion) item;
					}
				}
				if (potion == null && src.getEnergy() < src.getMaxEnergy()) {
					Item item = src.getItemArray().getFirstItem(Potions.getName(512L));
					if (item != null && item is Potion) {
						potion = (Potion) item;
					}
				}
				if (potion == null && !src.isFast()) {
					Item item = src.getItemArray().getFirstItem(Potions.getName(1048576L));
					if (item != null && item is Potion) {
						potion = (Potion) item;
					}
				}
				if (potion == null && src.isBleeding()) {
					Item item = src.getItemArray().getFirstItem(Potions.getName(268435456L));
					if (item != null && item is Potion) {
						potion = (Potion) item;
					}
				}
				if (potion == null) {
					Item item = src.getItemArray().getFirstItemByType(ItemType.Potion);
					if (item != null && item is Potion) {
						potion = (Potion) item;
					}
				}
				if (potion != null) {
					if (potion.consume(src)) {
						src.getItemArray().removeItem(potion);
					}
					// The floating text shows only within 8 cells of the player and for effects
					// outside mask 958964L.
					if (distanceX <= 8 && distanceZ <= 8 && (potion.getEffect() & 958964L) == 0) {
						Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Gulp"), ColorDefines.GREEN, src.getX(), src.getY(), 1000);
					}
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Used by the "gurmur" boss branch. Spends 1 energy and rolls a D6; a 6 at full health
		/// becomes 1. A target with x outside 14..20 or y above 22 overrides the roll: 3 or 5 by
		/// turn parity when src's cell is known and src is at full health, otherwise 6. A 1 against
		/// a target with y of 12 or less becomes 5. Every path returns false.
		/// </summary>
		private static bool crushTarget(Creature src, int dx, int dy) {
			if (src != null) {
				int x = src.getX() + dx;
				int y = src.getY() + dy;
				Location random = null;
				Creature dst = Singletons.area.getCreature(x, y);
				if (dst != null && dst != src) {
					src.adjustEnergy(-1);
					int chance = Dice.roll("D6");
					if (chance == 6 && src.getHealth() == src.getMaxHealth()) {
						chance = 1;
					}
					if (dst.getX() < 14 || dst.getX() > 20 || dst.getY() > 22) {
						if (Singletons.area.isKnown(src.getX(), src.getY()) && src.getHealth() == src.getMaxHealth()) {
							if (Statistics.get(Statistic.TURNS_PLAYED) % 2 == 0) {
								chance = 3;
							}
							else {
								chance = 5;
							}
						}
						else {
							chance = 6;
						}
					}
					if (chance == 1 && dst.getY() <= 12) {
						chance = 5;
					}
					switch (chance) {
						case 1:
							Boulder.dropBoulder(dst.getX(), dst.getY());
							ParticleEffects.showSpellEffect(274877906944L, src.getX(), src.getY() - 1);
							ParticleEffects.showSpellEffect(274877906944L, dst.getX(), dst.getY());
							Singletons.areaAnim.repaint();
							break;

						case 2:
						case 3:
							// Outcomes 2 and 3 clear corpses from a random cell within 2 of the
							// player and place a Spawner there.
							random = Singletons.area.getRandomLocationWithin(Singletons.player.getX(), Singletons.player.getY(), 2);
							if (random != null) {
								ParticleEffects.showSpellEffect(274877906944L, src.getX(), src.getY() - 1);
								ParticleEffects.showSpellEffect(274877906944L, random.x, random.y);
    							Singletons.area.removeAllDeadCreatures(random.x, random.y, true, false);
								Singletons.area.addTile(new Spawner(), random.x, random.y, false);
								Singletons.areaAnim.repaint();
							}
							break;

						case 4:
						case 5:
							// Outcomes 4 and 5 spawn a lasher on a random cell next to the player.
							random = Singletons.area.getRandomAdjacentLocation(Singletons.player.getX(), Singletons.player.getY());
							if (random != null) {
								ParticleEffects.showSpellEffect(131072L, src.getX(), src.getY() - 1);
								ParticleEffects.showSpellEffect(131072L, random.x, random.y);
								Monster.spawnLasher(null, random.x, random.y);
								Singletons.areaAnim.repaint();
							}
							break;

						// The number of D6 grows as health falls below 4/5, 3/5, 2/5 and 1/5 of
						// max, each threshold showing one more effect. Example: max 50 and health
						// 25 is below 40 and 30 but not 20, so decrease is 3, a 3D6 roll goes to
						// adjustHealth and three effects appear.
						case 6:
							int decrease = 1;
							int health = src.getHealth();
							int maxHealth = src.getMaxHealth();
							ParticleEffects.showSpellEffect(64L, src.getX(), src.getY());
							if (health < 4*maxHealth/5) {
								ParticleEffects.showSpellEffect(64L, src.getX() - 1, src.getY() - 1);
								decrease = 2;
							}
							if (health < 3*maxHealth/5) {
								ParticleEffects.showSpellEffect(64L, src.getX() + 1, src.getY() - 1);
								decrease = 3;
							}
							if (health < 2*maxHealth/5) {
								ParticleEffects.showSpellEffect(64L, src.getX() - 1, src.getY() + 1);
								decrease = 4;
							}
							if (health < maxHealth/5) {
								ParticleEffects.showSpellEffect(64L, src.getX() + 1, src.getY() + 1);
								decrease = 5;
							}
							int damage = Dice.roll(decrease + "D6");
							src.adjustHealth(damage, null);
							break;
					}
				}
			}
			return false;
		}
		
	}
}
