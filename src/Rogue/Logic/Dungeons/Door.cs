/*
 * A door tile that is used to open, close or unlock it, and kicked to break it; it is built from
 * XML or copied. Its closed, locked, trapped and broken states choose its image, its look and
 * entry text, whether it blocks, and the dice and difficulties it offers. The Usable and Breakable
 * methods only produce messages, sounds and numbers; none of them changes the door's state here.
 * Wherever both matter, broken is tested before closed or locked.
 */
using Jaldalin.XML;
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Door : Tile, Usable, Breakable
	{
		// ==========================================================================
		public Door(Door door)
			: base(door)
		{
		}

		// --------------------------------------------------------------------------
		public Door(XMLNode node)
			: base(TileType.Door)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Door(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// A broken door shows image 18 even when closed. Otherwise image 16 means closed and
			// 17 means open.
			return isBroken() ? 18 : (isClosed() ? 16 : 17);
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// Only a broken door reports on entry, and only when the player is not blinded; in
			// every other case this returns null.
			return !Singletons.player.isBlinded() && isBroken() ?
				Localization.getString(StrCat.TileLogs, "You see a broken %s here.", getLocalizedName().ToLower()) : null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			if (isBroken())
			{
				return Localization.getString(StrCat.TileLogs, "You see a broken %s.", getLocalizedName().ToLower());
			}

			return isClosed() ?
				Localization.getString(StrCat.TileLogs, "You see a closed %s.", getLocalizedName().ToLower()) :
				Localization.getString(StrCat.TileLogs, "You see an open %s.", getLocalizedName().ToLower());
		}

		// --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			// A door kicked to pieces no longer blocks, open or not.
			return isClosed() && !isBroken();
		}

		// --------------------------------------------------------------------------
		public Damage getUseDamage()
		{
			// Using an untrapped door deals no damage, so it returns null rather than a dice roll.
			return isTrapped() ? new Damage("D6") : null;
		}

		// --------------------------------------------------------------------------
		public int getUseDifficulty(Creature creature)
		{
			// As Storage: a lock is hard to pick (10) and a broken door can't be used (16).
			return isBroken() ? 16 : (isLocked() ? 10 : 2);
		}

		// --------------------------------------------------------------------------
		public void setUseDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalSuccess()
		{
			// A critical success reads the same as an ordinary success.
			return onUseSuccess();
		}

		// --------------------------------------------------------------------------
		public string onUseSuccess()
		{
			// Printed before the use unlocks, opens or closes the door.
			if (isLocked())
			{
				// The lock is checked first, so a locked door's success message speaks only of the
				// lock, not of opening the door.
				SoundDefines.playSound(Sound.PickLockSuccess);
				return Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_SUCCESS);
			}

			return isClosed() ?
				Localization.getString(StrCat.TileLogs, "You open %s.", getTheName(false)) :
				Localization.getString(StrCat.TileLogs, "You close %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseFailure()
		{
			// A broken door fails with its own message and no sound. Every other failure counts as
			// a failed pick, with its sound.
			if (isBroken())
			{
				return Localization.getString(StrCat.TileLogs, Localization.BROKEN_DOOR_WONT_CLOSE, getTheName(false));
			}

			SoundDefines.playSound(Sound.PickLockFailure);
			return Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_FAILURE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalFailure()
		{
			// The failure sound plays whether or not a trap is sprung.
			SoundDefines.playSound(Sound.PickLockFailure);
			return isTrapped() ?
				Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_TRAP_SPRUNG, getTheName(false)) :
				Localization.getString(StrCat.TileLogs, Localization.PICK_LOCK_CRIT_FAILURE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCauseOfDeath()
		{
			// Using and breaking the door share this cause of death.
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_BREAK_DOOR, Localization.getPronounString(Pronoun.He));
		}

		// --------------------------------------------------------------------------
		public Damage getBreakDamage()
		{
			// Kicking always risks damage: D6 on a trapped door, D3 otherwise.
			return isTrapped() ? new Damage("D6") : new Damage("D3");
		}

		// --------------------------------------------------------------------------
		public int getBreakDifficulty()
		{
			// Broken is checked before locked: 16 for a broken door, 12 for a locked one, 10
			// otherwise.
			return isBroken() ? 16 : (isLocked() ? 12 : 10);
		}

		// --------------------------------------------------------------------------
		public void setBreakDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onBreakSuccess()
		{
			SoundDefines.playSound(Sound.BreakSolid);
			return Localization.getString(StrCat.TileLogs, Localization.KICK_CRACKS_WIDE_OPEN, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakFailure()
		{
			// No break outcome other than success plays a sound.
			return Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakCriticalFailure()
		{
			// On an untrapped door, a critical failure reads the same as a plain failure.
			return isTrapped() ?
				Localization.getString(StrCat.TileLogs, Localization.KICK_TRAP_SPRUNG, getTheName(false)) :
				Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakCauseOfDeath()
		{
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_BREAK_DOOR, Localization.getPronounString(Pronoun.He));
		}
	}
}
