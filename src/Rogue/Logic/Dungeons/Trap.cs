/*
 * Models a hidden dungeon trap tile of one of six sub types. The tile's name, snare difficulty and
 * optional damage are set when it is built from a sub type, and afterwards it answers the entry,
 * look, snare, use (disarm) and rest callbacks with localized log and cause-of-death texts. The
 * snare difficulty is stored with setSubData and read back with getSubData. The damage is a
 * private field, saved and loaded as a child node named "damage". Most methods branch on the sub
 * type. The static trapMasterCanLoot check feeds into getSnareDifficulty, lowering the difficulty
 * to 2 for creatures it clears.
 */
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Trap : Tile, Usable, Snareable
	{
		/// <summary>
		/// Sub types, in the order of the trap texts and sounds.
		/// </summary>
		public const int BEAR_TRAP = 0;
		public const int SPIKE_TRAP = 1;
		public const int SPIDER_WEB = 2;
		public const int SPIKED_PIT = 3;
		public const int WATER_PIT = 4;
		public const int MAGIC_TRAP = 5;

		/// <summary>
		/// NAMES and SNARE_DIFFICULTIES run parallel to the sub type constants: index n of each
		/// belongs to sub type n. A new sub type therefore needs an entry in both arrays, and in
		/// the same place.
		/// </summary>
		private static string[] NAMES = { "bear trap", "spike trap", "spider web", "spiked pit", "water pit", "magic trap" };
		/// <summary>
		/// Snare difficulty by sub type. 2 does not hold the creature, the pits use the chasm
		/// climbing range of 6 to 8.
		/// </summary>
		private static int[] SNARE_DIFFICULTIES = { 7, 2, 6, 8, 7, 2 };
		/// <summary>
		/// The damage kinds a magic trap may carry.
		/// </summary>
		private static int[] MAGIC_DAMAGES = { Damage.DISEASE, Damage.POISON, Damage.FIRE, Damage.FROST, Damage.SHOCK, Damage.TELEPORT, Damage.MAGICAL };

		// ==========================================================================
		public Trap()
			: this(RNG.random(NAMES.Length))
		{
		}

		// --------------------------------------------------------------------------
		public Trap(int subtype)
			: base(TileType.Trap)
		{
			// The sub type must be 0 to 5, because the next two lines use it as an index into
			// NAMES and SNARE_DIFFICULTIES. Any other value throws IndexOutOfRangeException.
			setSubType(subtype);
			setName(NAMES[getSubType()]);
			// Goes through setSnareDifficulty, so the value ends up in the sub data. A spiked pit,
			// for example, stores 8 and a spike trap stores 2.
			setSnareDifficulty(SNARE_DIFFICULTIES[getSubType()]);
			// Found by searching and disarmed by using it.
			setHidable(true);
			setHidden(true);
			setTrapable(true);
			setTrapped(true);

			// Only these four sub types get a Damage. A spider web or water pit keeps damage null,
			// so getSnareDamage returns null for them. The magic trap's D6 takes one of the seven
			// MAGIC_DAMAGES kinds, picked once here.
			switch (getSubType())
			{
				case BEAR_TRAP:
				case SPIKE_TRAP: damage = new Damage("D6"); break;
				case SPIKED_PIT: damage = new Damage("2D6"); break;
				case MAGIC_TRAP: damage = new Damage("D6", MAGIC_DAMAGES[RNG.random(MAGIC_DAMAGES.Length)]); break;
			}
		}

		// --------------------------------------------------------------------------
		public Trap(Trap trap)
			: base(trap)
		{
			// The copy builds its own Damage from the source's, so the two traps hold separate
			// instances. A source without damage leaves the copy's damage null.
			if (trap.damage != null)
			{
				damage = new Damage(trap.damage);
			}
		}

		// --------------------------------------------------------------------------
		public Trap(XMLNode node)
			: base(TileType.Trap)
		{
			// The sub type constructor does not run here, so no name, difficulty or damage is
			// rolled. Everything comes from the node.
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			// Goes through the copy constructor, so the damage is copied along with the base tile.
			return new Trap(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Trap images run from 32 for a bear trap to 37 for a magic trap. Trigger images start
			// right after, at 38.
			return 32 + getSubType();
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// If Actions.canSnare says this trap cannot snare the player, there is no entry
			// message at all. This includes any hidden or blind case.
			if (!Actions.canSnare(this, Singletons.player))
			{
				return null;
			}

			// A blind player gets a message for every sub type, even while the trap is still
			// hidden. The default arm covers MAGIC_TRAP and any other value.
			if (Singletons.player.isBlinded())
			{
				switch (getSubType())
				{
					case BEAR_TRAP: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_BEAR_TRAP);
					case SPIKE_TRAP: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_SPIKE_TRAP);
					// Only the web has a separate text for a levitated player. Webs and magic
					// traps are the sub types that canSnareFloaters allows to catch floaters.
					case SPIDER_WEB: return Singletons.player.isLevitated() ?
						Localization.getString(StrCat.TileLogs, Localization.BLIND_FLOAT_SPIDER_WEB) :
						Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_SPIDER_WEB);
					case SPIKED_PIT: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_SPIKED_PIT);
					case WATER_PIT: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_WATER_PIT);
					default: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_MAGIC_TRAP);
				}
			}

			// A trap not yet found is not named before it springs.
			return isHidden() ? null : Localization.getString(StrCat.TileLogs, "You step on %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();
			// The damage is appended as a child of the root, which is where fromXMLNode looks for
			// it.
			if (damage != null)
			{
				tree.getRoot().addChild(new XMLNode(damage.toXMLTree().getRoot()));
			}
			return tree;
		}

		// --------------------------------------------------------------------------
		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			// Damage is cleared first, so reloading a trap from a node without a damage child
			// leaves none behind. Only the child returned by getChild is checked, and it must be
			// named "damage".
			damage = null;
			if (node != null && node.getChild() != null && node.getChild().getName().CompareTo("damage") == 0)
			{
				damage = new Damage(node.getChild());
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// A creature with the trap master talent is not hurt by bear traps, nor the player by magic
		/// traps once ARCANE_GIMMICKRY is completed, and it can loot trapped tiles.
		/// </summary>
		public static bool trapMasterCanLoot(Creature creature, Tile tile)
		{
			// Returns false for a null creature or tile, or when the talent bit 8388608L is not
			// known. With the talent, any non-trap tile returns true and a bear trap always
			// clears. A magic trap clears only for the player once ARCANE_GIMMICKRY is completed.
			// Spike traps, webs and both pits return false.
			if (creature != null && tile != null && creature.isTalentKnown(8388608L))
			{
				if (tile is Trap)
				{
					return tile.getSubType() == BEAR_TRAP || (tile.getSubType() == MAGIC_TRAP && creature == Singletons.player &&
						Achievements.isCompleted(Heritage.ARCANE_GIMMICKRY, false));
				}
				return true;
			}
			return false;
		}

		// --------------------------------------------------------------------------
		public Damage getUseDamage()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public int getUseDifficulty(Creature creature)
		{
			// Pits can't be disarmed.
			return requiresClimbCheck() ? 16 : (getSubType() == SPIDER_WEB ? 6 : 8);
		}

		// --------------------------------------------------------------------------
		public void setUseDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalSuccess()
		{
			// A critical success disarms exactly as a normal success does.
			return onUseSuccess();
		}

		// --------------------------------------------------------------------------
		public string onUseSuccess()
		{
			return Localization.getString(StrCat.TileLogs, "You disarm %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseFailure()
		{
			// Pits get their own failure text. getUseDifficulty gives pits 16, against 6 for a web
			// and 8 for the other traps.
			return requiresClimbCheck() ?
				Localization.getString(StrCat.TileLogs, Localization.CANT_DISARM_PIT_TRAP, getTheName(false)) :
				Localization.getString(StrCat.TileLogs, "You fail to disarm %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalFailure()
		{
			return Localization.getString(StrCat.TileLogs, "You set off %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCauseOfDeath()
		{
			// Uses the move-out cause of death, so a spider web gives null here too.
			return onMoveOutCauseOfDeath();
		}

		// --------------------------------------------------------------------------
		public int getSnareDifficulty(Creature creature)
		{
			// The sub data holds the difficulty; a trap master walks out of a harmless trap.
			return trapMasterCanLoot(creature, this) ? 2 : getSubData();
		}

		// --------------------------------------------------------------------------
		public void setSnareDifficulty(int difficulty)
		{
			// The difficulty shares the tile's sub data with nothing else in this class.
			// getSnareDifficulty returns it unchanged unless trapMasterCanLoot lowers it to 2.
			setSubData(difficulty);
		}

		// --------------------------------------------------------------------------
		public bool canSnareFloaters()
		{
			// Webs and magic traps can hold a levitated creature; the other sub types cannot.
			return getSubType() == SPIDER_WEB || getSubType() == MAGIC_TRAP;
		}

		// --------------------------------------------------------------------------
		public bool canDamageEthereals()
		{
			return getSubType() == MAGIC_TRAP;
		}

		// --------------------------------------------------------------------------
		public bool requiresClimbCheck()
		{
			// Both pits ask for a climb check, and requiresSwimCheck adds a swim check for the
			// water pit. WATER_PIT is therefore the only sub type that needs both.
			return getSubType() == SPIKED_PIT || getSubType() == WATER_PIT;
		}

		// --------------------------------------------------------------------------
		public bool requiresSwimCheck()
		{
			return getSubType() == WATER_PIT;
		}

		// --------------------------------------------------------------------------
		public Damage getSnareDamage()
		{
			// Null for spider webs, water pits and traps loaded without a damage child.
			return damage;
		}

		// --------------------------------------------------------------------------
		public string onMoveOutSuccess()
		{
			return Localization.getString(StrCat.TileLogs, "You free yourself from %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onMoveOutFailure()
		{
			return Localization.getString(StrCat.TileLogs, "You struggle to free yourself from %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onMoveOutCriticalFailure()
		{
			// This checks the global player's talent, not the snared creature's, and it takes
			// precedence over every per-sub-type text.
			if (Singletons.player.isTalentKnown(8388608L))
			{
				return Localization.getString(StrCat.TileLogs, Localization.TRAP_MASTER_CRIT_FAILURE, getTheName(false));
			}

			switch (getSubType())
			{
				case BEAR_TRAP: return Localization.getString(StrCat.TileLogs, Localization.BEAR_TRAP_CRIT_FAILURE);
				case SPIKE_TRAP: return Localization.getString(StrCat.TileLogs, Localization.SPIKE_TRAP_CRIT_FAILURE);
				case SPIDER_WEB: return Localization.getString(StrCat.TileLogs, Localization.SPIDER_WEB_CRIT_FAILURE);
				case SPIKED_PIT: return Localization.getString(StrCat.TileLogs, Localization.SPIKED_PIT_CRIT_FAILURE);
				case WATER_PIT: return Localization.getString(StrCat.TileLogs, Localization.WATER_PIT_CRIT_FAILURE);
				default: return Localization.getString(StrCat.TileLogs, Localization.MAGIC_TRAP_CRIT_FAILURE);
			}
		}

		// --------------------------------------------------------------------------
		public string onMoveOutFatigue()
		{
			return Localization.getString(StrCat.TileLogs, "You are too tired to free yourself from %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onMoveOutCauseOfDeath()
		{
			string he = Localization.getPronounString(Pronoun.He);
			// Texts ending in _1 serve death while moving out of or using the trap. Texts ending
			// in _2 in onRestCauseOfDeath serve death while resting. A spider web has neither and
			// falls through to null.
			switch (getSubType())
			{
				case BEAR_TRAP: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_BEAR_TRAP_1, he);
				case SPIKE_TRAP: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPIKE_TRAP_1, he);
				case SPIKED_PIT: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPIKED_PIT_1, he);
				case WATER_PIT: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_WATER_PIT_1, he);
				case MAGIC_TRAP: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_MAGIC_TRAP_1, he);
			}
			return null;
		}

		// --------------------------------------------------------------------------
		public string onRestSuccess()
		{
			return Localization.getString(StrCat.TileLogs, Localization.REST_IN_TRAP_SUCCESS, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onRestFailure()
		{
			switch (getSubType())
			{
				case BEAR_TRAP: return Localization.getString(StrCat.TileLogs, Localization.BEAR_TRAP_REST_FAILURE);
				case SPIKE_TRAP: return Localization.getString(StrCat.TileLogs, Localization.SPIKE_TRAP_REST_FAILURE);
				case SPIDER_WEB: return Localization.getString(StrCat.TileLogs, Localization.SPIDER_WEB_REST_FAILURE);
				case SPIKED_PIT: return Localization.getString(StrCat.TileLogs, Localization.SPIKED_PIT_REST_FAILURE);
				case WATER_PIT: return Localization.getString(StrCat.TileLogs, Localization.WATER_PIT_REST_FAILURE);
				// The default arm covers MAGIC_TRAP and any unlisted sub type.
				default: return Localization.getString(StrCat.TileLogs, Localization.MAGIC_TRAP_REST_FAILURE);
			}
		}

		// --------------------------------------------------------------------------
		public string onRestCriticalFailure()
		{
			// Resting shares the move-out critical failure text, including the talent case.
			return onMoveOutCriticalFailure();
		}

		// --------------------------------------------------------------------------
		public string onRestCauseOfDeath()
		{
			string he = Localization.getPronounString(Pronoun.He);
			switch (getSubType())
			{
				case BEAR_TRAP: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_BEAR_TRAP_2, he);
				case SPIKE_TRAP: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPIKE_TRAP_2, he);
				case SPIKED_PIT: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPIKED_PIT_2, he);
				case WATER_PIT: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_WATER_PIT_2, he);
				case MAGIC_TRAP: return Localization.getString(StrCat.CauseOfDeath, Localization.COD_MAGIC_TRAP_2, he);
			}
			return null;
		}

		// ==========================================================================
		private Damage damage;
	}
}
