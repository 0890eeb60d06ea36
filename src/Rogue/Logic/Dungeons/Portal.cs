/*
 * Represents ladders and stairs as a single tile whose subtype packs two facts. The remainder
 * after dividing by 2 gives the direction (0 up, 1 down), and the quotient gives the kind (0
 * ladder, 1 stairs). The direction and kind queries, the image choice and the log messages all
 * read this encoding, and toggleSubType steps through the four values. A boulder seals and removes
 * a downward portal but leaves an upward one alone.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
    // ==============================================================================
    public class Portal : Tile, Crushable
    {
        // ==========================================================================
		public const int UNDEFINED = -1;
		/// <summary>
		/// These values are laid out so that the low bit is direction and the next bit is kind;
		/// every query below depends on this numbering.
		/// </summary>
		public const int LADDER_UP = 0;
		public const int LADDER_DOWN = 1;
		public const int STAIRS_UP = 2;
		public const int STAIRS_DOWN = 3;

        // --------------------------------------------------------------------------
        public Portal(int subtype)
			: base(TileType.Portal)
		{
			setName("portal");
			setSubType(subtype);
		}

		// --------------------------------------------------------------------------
		public Portal(Portal portal)
			: base(portal)
		{
		}

		// --------------------------------------------------------------------------
		public Portal(XMLNode node)
			: base(TileType.Portal)
		{
			fromXMLNode(node);
		}
		
        // --------------------------------------------------------------------------
        public override Tile duplicate()
		{
			return new Portal(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			switch (getSubType())
			{
				case LADDER_UP: return 28;
				case LADDER_DOWN: return 29;
				case STAIRS_UP: return 44;
				case STAIRS_DOWN: return 45;
			}

			// Any subtype outside 0 to 3 gets -1.
			return -1;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// A blinded player feels only whether it is stairs or a ladder, not which way it
			// leads.
			if (Singletons.player.isBlinded())
			{
				return isStairs() ?
					Localization.getString(StrCat.TileLogs, "You bump into something that feels like %s.", Localization.getString(StrCat.TileNames, "stairs")) :
					Localization.getString(StrCat.TileLogs, "You bump into something that feels like %s.", Localization.getString(StrCat.TileNames, "a ladder"));
			}

			// A sighted player learns both kind and direction; for example, STAIRS_DOWN (3) gives
			// stairs leading down.
			return isStairs() ? (goingUp() ?
				Localization.getString(StrCat.TileLogs, "You see %s leading up here.", Localization.getString(StrCat.TileNames, "stairs")) :
				Localization.getString(StrCat.TileLogs, "You see %s leading down here.", Localization.getString(StrCat.TileNames, "stairs"))) : (
					goingUp() ? Localization.getString(StrCat.TileLogs, "You see %s leading up here.", Localization.getString(StrCat.TileNames, "a ladder")) :
					Localization.getString(StrCat.TileLogs, "You see %s leading down here.", Localization.getString(StrCat.TileNames, "a ladder")));
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return isStairs() ? (goingUp() ?
				Localization.getString(StrCat.TileLogs, "You see %s leading up.", Localization.getString(StrCat.TileNames, "stairs")) :
				Localization.getString(StrCat.TileLogs, "You see %s leading down.", Localization.getString(StrCat.TileNames, "stairs"))) : (
					goingUp() ? Localization.getString(StrCat.TileLogs, "You see %s leading up.", Localization.getString(StrCat.TileNames, "a ladder")) :
					Localization.getString(StrCat.TileLogs, "You see %s leading down.", Localization.getString(StrCat.TileNames, "a ladder")));
		}

		// --------------------------------------------------------------------------
		public bool useOnEntry()
		{
			// Always reports false for use on entry.
			return false;
		}

        // --------------------------------------------------------------------------
        public bool goingUp()
		{
			// Compares the remainder with the value 0 of LADDER_UP; for example, STAIRS_UP (2) has
			// remainder 0, so it goes up.
			return getSubType() % 2 == LADDER_UP;
		}

		// --------------------------------------------------------------------------
		public bool goingDown()
		{
			return getSubType() % 2 == LADDER_DOWN;
		}

		// --------------------------------------------------------------------------
		public bool isLadder()
		{
			// Compares the quotient with 0 through the ladder constants; for example, LADDER_DOWN
			// (1) / 2 is 0, so it is a ladder.
			return getSubType() / 2 == LADDER_UP;
		}

		// --------------------------------------------------------------------------
		public bool isStairs()
		{
			// Quotient 1 means stairs; for example, STAIRS_DOWN (3) / 2 is 1.
			return getSubType() / 2 == LADDER_DOWN;
		}

		// --------------------------------------------------------------------------
		public int getOppositeType()
		{
			// Flips the direction but keeps the kind; an unknown subtype gives UNDEFINED.
			switch (getSubType())
			{
                case LADDER_UP: return LADDER_DOWN;
                case LADDER_DOWN: return LADDER_UP;
                case STAIRS_UP: return STAIRS_DOWN;
                case STAIRS_DOWN: return STAIRS_UP;
            }

			return UNDEFINED;
		}

		// --------------------------------------------------------------------------
		public override void toggleSubType()
		{
			// Cycles LADDER_UP, LADDER_DOWN, STAIRS_UP, STAIRS_DOWN and back to the start; any
			// other value is left unchanged.
			switch (getSubType())
			{
                case LADDER_UP:
					setSubType(LADDER_DOWN);
					break;

                case LADDER_DOWN:
					setSubType(STAIRS_UP);
					break;

                case STAIRS_UP:
					setSubType(STAIRS_DOWN);
					break;

                case STAIRS_DOWN:
					setSubType(LADDER_UP);
					break;
            }
        }

        // --------------------------------------------------------------------------
        public string onCrush(bool thePrefix)
		{
			// Only a downward portal reacts to a boulder. An upward one returns null and, through
			// removeOnCrush, stays in place.
			return goingDown() ? (thePrefix ? 
				Localization.getString(StrCat.TileLogs, Localization.THE_BOULDER_SEALS_TILE, getPrefixedName(false)) :
				Localization.getString(StrCat.TileLogs, Localization.A_BOULDER_SEALS_TILE, getPrefixedName(false))) : null;
		}

		// --------------------------------------------------------------------------
		public bool breakOnCrush()
		{
			return false;
		}

		// --------------------------------------------------------------------------
		public bool removeOnCrush()
		{
			// A sealed downward portal is removed rather than broken.
			return goingDown();
		}

		// --------------------------------------------------------------------------
		public bool triggerOnCrush()
		{
			return false;
		}
	}
}
