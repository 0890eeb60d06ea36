/*
 * An impassable coffin or sarcophagus tile, loaded from XML or copied. Its CoffinType subtype
 * picks its image and its look text, and stepping onto it logs nothing.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Coffin : Tile
	{
		// ==========================================================================
		public Coffin(Coffin coffin)
			: base(coffin)
		{
		}

		// --------------------------------------------------------------------------
		public Coffin(XMLNode node)
			: base(TileType.Coffin)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Coffin(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// One image for each CoffinType.
			return 56 + getSubType();
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			// CoffinType values from OpenedSarcophagusNorth onward are described as opened, using
			// the lowercased localized name. Earlier values use the prefixed name instead.
			return (CoffinType)getSubType() >= CoffinType.OpenedSarcophagusNorth ?
				Localization.getString(StrCat.TileLogs, "You see an opened %s.", getLocalizedName().ToLower()) :
				Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			// Every coffin blocks movement, whether it is opened or not.
			return true;
		}
	}
}
