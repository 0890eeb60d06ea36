/*
 * A floor decal tile drawn from image 136 onward by its subtype. It logs nothing on entry or on
 * look, and it can report whether its subtype is a corner piece. Besides XML and copying, it can
 * be made directly from a subtype.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Decal : Tile
	{
		// ==========================================================================
		public Decal(int subtype)
			: base(TileType.Decal)
		{
			// A decal built from a subtype has no node to read, so its name is set here.
			setName("decal");
			setSubType(subtype);
		}

		// --------------------------------------------------------------------------
		public Decal(Decal decal)
			: base(decal)
		{
		}

		// --------------------------------------------------------------------------
		public Decal(XMLNode node)
			: base(TileType.Decal)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Decal(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Subtype 3, for instance, draws image 139.
			return 136 + getSubType();
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			// A decal is part of the floor, so looking at it describes the floor.
			return null;
		}

		// --------------------------------------------------------------------------
		public bool isCornerDecal()
		{
			// Subtypes 0-7 run row by row around a centre: 0, 2, 5 and 7 are the corners.
			int subtype = getSubType();
			// Every other value, including 8 and above, gives false.
			return subtype == 0 || subtype == 2 || subtype == 5 || subtype == 7;
		}
	}
}
