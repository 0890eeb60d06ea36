/*
 * A decorative blood tile: a new one is named "blood" and given a random subtype that picks its
 * sprite. Copies and XML-loaded instances skip that roll and take their state from the source
 * instead. Entering it returns no message, and looking at it reports its prefixed name.
 */
using Jaldalin.Utils;
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Blood : Tile
	{
		// ==========================================================================
		public Blood()
			: base(TileType.Blood)
		{
			setName("blood");
			// One of four splatters, laid out like the shroom variants.
			setSubType(RNG.random(4));
		}

		// --------------------------------------------------------------------------
		public Blood(Blood blood)
			: base(blood)
		{
		}

		// --------------------------------------------------------------------------
		public Blood(XMLNode node)
			: base(TileType.Blood)
		{
			// The random subtype roll is skipped here, so whatever fromXMLNode restores is what
			// the tile shows.
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			// Goes through the copy constructor, which rolls no new subtype.
			return new Blood(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Variant images are 16 apart: 31, 47, 63, 79, next to the shrooms' column.
			return 31 + getSubType() * 16;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// Null here means stepping onto blood returns no entry message.
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}
	}
}
