/*
 * A miscellaneous tile, loaded from XML or copied, drawn from image 88 onward by its subtype. It
 * logs nothing on entry, describes itself by its prefixed name when looked at, and blocks movement
 * for every subtype except 5.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Extra : Tile
	{
		// ==========================================================================
		public Extra(Extra extra)
			: base(extra)
		{
		}

		// --------------------------------------------------------------------------
		public Extra(XMLNode node)
			: base(TileType.Extra)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Extra(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Subtype 5, for instance, draws image 93.
			return 88 + getSubType();
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			// Looking uses the prefixed name, as Bridge does.
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			// Sub type 5 lies flat on the floor, as Tile.isNonBlocking has it.
			return getSubType() != 5;
		}
	}
}
