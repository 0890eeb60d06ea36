/*
 * Implements a lever tile that blocks movement until it is broken. It points at a trigger target
 * stored as the coordinates tx and ty, where -1 means no target. While intact it reports trigger
 * action 256 and use difficulty 2. Once broken, by a kick or by a boulder through the Crushable
 * methods, the action becomes 0 and both use and break difficulty become 16. The INDESTRUCTIBLE
 * subtype keeps break difficulty at 16 even while intact. The target is copied with the tile and
 * saved as XML attributes.
 */
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Lever : Tile, Usable, Breakable, Crushable, Triggerable
    {
		/// <summary>
		/// Subtype value that getBreakDifficulty tests for.
		/// </summary>
		public const int INDESTRUCTIBLE = 1;

        // ==========================================================================
        public Lever()
			: base(TileType.Lever)
		{
            setName("lever");
            // Starts with no target, so tx and ty are -1 and getTriggerTarget returns null.
            setTriggerTarget(null);
		}

		// --------------------------------------------------------------------------
		public Lever(Lever lever)
			: base(lever)
		{
			// The target is the only state copied here beyond the base Tile.
			this.tx = lever.tx;
			this.ty = lever.ty;
		}

		// --------------------------------------------------------------------------
		public Lever(XMLNode node)
			: base(TileType.Lever)
		{
			fromXMLNode(node);
		}

        // --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Lever(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
            return isBroken() ? 27 : 26;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
            // Only a blinded player is told about an intact lever on entry; a sighted player gets
            // no message.
            return Singletons.player.isBlinded() && !isBroken() ?
                Localization.getString(StrCat.TileLogs, "You bump into something that feels like %s.", getPrefixedName(false)) : null;
		}

        // --------------------------------------------------------------------------
        public override string onLook()
        {
            return isBroken() ?
				Localization.getString(StrCat.TileLogs, "You see a broken %s.", getLocalizedName().ToLower()) :
				Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
        }

		// --------------------------------------------------------------------------
		public override XMLTree toXMLTree()
		{
			XMLTree result = base.toXMLTree();
			// Saved even when it is -1, so a lever with no target reloads with no target.
			result.getRoot().addAttribute("tx", tx.ToString());
            result.getRoot().addAttribute("ty", ty.ToString());

			return result;
		}

        // --------------------------------------------------------------------------
        public override void fromXMLNode(XMLNode node)
        {
            base.fromXMLNode(node);

            if (node != null)
            {
				// A missing attribute loads as -1, the no-target value.
				tx = node.getAttribute("tx") != null ? node.getIntAttribute("tx") : -1;
				ty = node.getAttribute("ty") != null ? node.getIntAttribute("ty") : -1;
            }
        }

        // --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			return !isBroken();
		}

		// --------------------------------------------------------------------------
		public Damage getUseDamage()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public int getUseDifficulty(Creature creature)
		{
			// Returns 2 while intact and 16 once broken; setUseDifficulty ignores its argument.
			return isBroken() ? 16 : 2;
		}

		// --------------------------------------------------------------------------
		public void setUseDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalSuccess()
		{
			return onUseSuccess();
		}

		// --------------------------------------------------------------------------
		public string onUseSuccess()
		{
            return Localization.getString(StrCat.TileLogs, "You crank %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseFailure()
		{
			return Localization.getString(StrCat.TileLogs, Localization.CANT_USE_BROKEN_TILE, getLocalizedName().ToLower());
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalFailure()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public string onUseCauseOfDeath()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public Damage getBreakDamage()
		{
			// Break damage is a D3 roll, whereas the other breakable tiles here return null.
			return new Damage("D3");
		}

		// --------------------------------------------------------------------------
		public int getBreakDifficulty()
		{
			// For example, an intact normal lever gives 12, while an intact INDESTRUCTIBLE lever
			// or any broken lever gives 16.
			return isBroken() || getSubType() == INDESTRUCTIBLE ? 16 : 12;
		}

		// --------------------------------------------------------------------------
		public void setBreakDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onBreakSuccess()
		{
            SoundDefines.playSound(Sound.BreakSolid);
			return Localization.getString(StrCat.TileLogs, Localization.KICK_STUCK_FOR_GOOD, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakFailure()
		{
            return Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakCriticalFailure()
		{
            // The critical-failure message depends on the player's gender, and so does the cause
            // of death below.
            return Singletons.player.isFemale() ? 
                Localization.getString(StrCat.TileLogs, Localization.KICK_SPRINGS_BACK, getTheName(false)) :
				Localization.getString(StrCat.TileLogs, Localization.KICK_REVOLVES_BACK, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakCauseOfDeath()
		{
			return Singletons.player.isFemale() ?
				Localization.getString(StrCat.CauseOfDeath, Localization.COD_JERKED_BY_LEVER, Localization.getPronounString(Pronoun.He)) :
				Localization.getString(StrCat.CauseOfDeath, Localization.COD_LEVER_HIT_NUTS, Localization.getPronounString(Pronoun.He));
		}

		// --------------------------------------------------------------------------
		public string onCrush(bool thePrefix)
		{
			// A boulder reports breaking only an intact lever. thePrefix chooses between the
			// definite and indefinite boulder wording.
			return !isBroken() ? (thePrefix ?
				Localization.getString(StrCat.TileLogs, Localization.THE_BOULDER_BREAKS_TILE, getPrefixedName(false)) :
				Localization.getString(StrCat.TileLogs, Localization.A_BOULDER_BREAKS_TILE, getPrefixedName(false))) : null;
		}

		// --------------------------------------------------------------------------
		public bool breakOnCrush()
		{
			// Crushing breaks the lever without removing it or firing its trigger.
			return true;
		}

		// --------------------------------------------------------------------------
		public bool removeOnCrush()
		{
			return false;
		}

		// --------------------------------------------------------------------------
		public bool triggerOnCrush()
		{
			return false;
		}

		// --------------------------------------------------------------------------
		public int getTriggerAction()
		{
			// Reports 256 while intact and 0 after breaking.
			return !isBroken() ? 256 : 0;
		}

		// --------------------------------------------------------------------------
		public void setTriggerAction(int action)
		{
		}

		// --------------------------------------------------------------------------
		public Location getTriggerTarget()
		{
			// A target exists only when both coordinates are non-negative; each call builds a new
			// Location.
			return tx >= 0 && ty >= 0 ? new Location(tx, ty) : null;
		}

		// --------------------------------------------------------------------------
		public void setTriggerTarget(Location location)
		{
			// Passing null clears the target by setting both coordinates to -1.
			if (location != null)
			{
				tx = location.x;
				ty = location.y;
			}
			else
			{
				tx = ty = -1;
			}
		}

		// ==========================================================================
		private int tx;
		/// <summary>
		/// tx and ty together hold the trigger target; -1 means there is none.
		/// </summary>
		private int ty;
    }
}
