/*
 * A ladder or stairs tile leading up or down, built from a subtype, from XML or as a copy. goingUp
 * and isStairs decode the subtype, and the entry and look messages build on them, as does MapUtils
 * when it loads custom maps. The image index, by contrast, is matched against each exact subtype.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Entrance : Tile
	{
		/// <summary>
		/// Encoded as Portal's: the low bit is the direction (0 is up, 1 is down) and subType / 2
		/// the kind (0 is ladder, 1 is stairs).
		/// </summary>
		public const int LADDER_UP = 0;
		public const int LADDER_DOWN = 1;
		public const int STAIRS_UP = 2;
		public const int STAIRS_DOWN = 3;

		// ==========================================================================
		public Entrance(int subtype)
			: base(TileType.Entrance)
		{
			setName("entrance");
			setSubType(subtype);
		}

		// --------------------------------------------------------------------------
		public Entrance(Entrance entrance)
			: base(entrance)
		{
		}

		// --------------------------------------------------------------------------
		public Entrance(XMLNode node)
			: base(TileType.Entrance)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Entrance(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// The same ladder and stairs images as Portal.
			switch (getSubType())
			{
				case LADDER_UP: return 28;
				case LADDER_DOWN: return 29;
				case STAIRS_UP: return 44;
				case STAIRS_DOWN: return 45;
			}

			// Any subtype outside 0 to 3 has no image and gives -1.
			return -1;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// The kind is localized before it is put into the log text.
			string kind = isStairs() ? Localization.getString(StrCat.TileNames, "stairs") : Localization.getString(StrCat.TileNames, "a ladder");

			// A blinded player learns only the kind, not the direction.
			if (Singletons.player.isBlinded())
			{
				return Localization.getString(StrCat.TileLogs, "You bump into something that feels like %s.", kind);
			}

			return goingUp() ?
				Localization.getString(StrCat.TileLogs, "You see %s leading up here.", kind) :
				Localization.getString(StrCat.TileLogs, "You see %s leading down here.", kind);
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			string kind = isStairs() ? Localization.getString(StrCat.TileNames, "stairs") : Localization.getString(StrCat.TileNames, "a ladder");

			return goingUp() ?
				Localization.getString(StrCat.TileLogs, "You see %s leading up.", kind) :
				Localization.getString(StrCat.TileLogs, "You see %s leading down.", kind);
		}

		// --------------------------------------------------------------------------
		public bool goingUp()
		{
			// Even subtypes go up: STAIRS_UP is 2, and 2 % 2 is 0.
			return getSubType() % 2 == LADDER_UP;
		}

		// --------------------------------------------------------------------------
		public bool isStairs()
		{
			// LADDER_DOWN serves here only as the value 1: subtypes 2 and 3 give 1 and are stairs,
			// while 0 and 1 give 0 and are ladders.
			return getSubType() / 2 == LADDER_DOWN;
		}
	}
}
