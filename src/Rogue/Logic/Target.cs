using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Knowledge;
namespace Rogue.Logic {
	/** 
	 * This class contains an information about the target of a spell. It is used
	 * here to prevent spells from applying to non-visible creatures.
	 */
	public class Target {
		private Creature creature;
		private Location location;

		/// <summary>
		/// If a creature stands there the target follows that creature; otherwise the fixed tile is
		/// kept and location stays null for creature targets.
		/// </summary>
		public Target(int x, int y) {
			creature = Singletons.area.getCreature(x, y);
			if (creature == null) {
				location = new Location(x, y);
			}
		}

		/** Convenience constructor */
		public Target(Location location) {
			creature = Singletons.area.getCreature(location.x, location.y);
			if (creature == null) this.location = location;
		}
		
		public Target(Creature creature) {
			this.creature = creature;
		}
		
		public override string ToString() {
			if (creature != null) {
				return "Target [" + creature + " at " + getX() + ", " + getY() + "]";
			}
			else {
				return "Target [" + location + "]";
			}
		}
		
		public bool isCreature() {
			return creature != null;
		}

		public Creature getCreature() {
			return creature;
		}

		/// <summary>
		/// A creature target reports where the creature is now, not where it was when targeted.
		/// </summary>
		public int getX() {
			if (creature != null) return creature.getX();
			return location.x;
		}

		public int getY() {
			if (creature != null) return creature.getY();
			return location.y;
		}

		/** Can src see this target? */
		public bool canBeTargeted(Creature src, int radius) {
			return canBeTargeted(src, radius, 0L); // no spell
		}

		/** 
		 * Can src see this target? Checks for visibility, Torchlight and the enchantment Blindness. 
		 * Also takes the ally state of the target into account (some spells are not castable on
		 * allies) and targets on player are allowed.
		 */
		public bool canBeTargeted(Creature src, int radius, long spell) {
			if (src != null) {
				if (creature != null) {
					// Friends can't get hostile spells and enemies can't get non-hostile ones;
					// spell 0 is treated by Spells.isHostileAgainst.
					if (creature.isFriend(src) && Spells.isHostileAgainst(spell, creature)) return false;
					if (creature.isEnemy(src) && !Spells.isHostileAgainst(spell, creature)) return false;
						
					// The target must be another living, visible creature on a lit tile in line of
					// sight and within radius on both axes.
					if (creature != src && !creature.isDead() && !creature.isInvisible() && Singletons.area.isLit(creature.getX(), creature.getY())
						&& Singletons.area.canBeSeen(src.getX(), src.getY(), creature.getX(), creature.getY())
						&& (spell == 0L || !src.isAffectedBy(Effects.BLINDED) || src.isTalentKnown(65536L) 
							|| (System.Math.Abs(creature.getX() - src.getX()) <= 1 && System.Math.Abs(creature.getY() - src.getY()) <= 1))
						&& (System.Math.Abs(creature.getX() - src.getX()) <= radius && System.Math.Abs(creature.getY() - src.getY()) <= radius)) {
						return true;
					}
				}
				else if (location != null && Singletons.area.isLit(location.x, location.y)) {
					// Empty tiles also pass when only the wall there can be seen, so walls can be
					// targeted.
					if (Singletons.area.canBeSeen(src.getX(), src.getY(), location.x, location.y) || Singletons.area.wallCanBeSeen(src,location.x, location.y)) {
						if (spell == 0L || !src.isAffectedBy(Effects.BLINDED) || src.isTalentKnown(65536L)
							|| (System.Math.Abs(location.x - src.getX()) <= 1 && System.Math.Abs(location.y - src.getY()) <= 1)) {
							if (System.Math.Abs(location.x - src.getX()) <= radius && System.Math.Abs(location.y - src.getY()) <= radius) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}
	}
}
