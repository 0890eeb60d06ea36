/*
 * Represents pillars and statues as one tile whose subtype is a PillarType. The subtype selects
 * the image and the display name, the latter through the setSubType override. It also decides
 * passability and the entry message: only a Statue can be walked onto, and only a Statue is
 * announced on entry.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Pillar : Tile
	{
		// ==========================================================================
		public Pillar(PillarType type)
			: base(TileType.Pillar)
		{
			setName("pillar");
			setImpassable(true);
			setSubType((int)type);
		}

		// --------------------------------------------------------------------------
		public Pillar(Pillar pillar)
			: base(pillar)
		{
		}

		// --------------------------------------------------------------------------
		public Pillar(XMLNode node)
			: base(TileType.Pillar)
		{
			fromXMLNode(node);
		}

        // --------------------------------------------------------------------------
        public override Tile duplicate()
		{
			return new Pillar(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Pillar variants use a second image where the area marks this cell as overlay; for
			// example, North gives 121 on an overlay cell and 105 elsewhere. Statue and Base
			// ignore the overlay, and any other subtype returns -1.
			bool overlay = Singletons.area.isOverlay(getX(), getY());

			switch ((PillarType)getSubType())
			{
                case PillarType.North: return overlay ? 121 : 105;
                case PillarType.South: return overlay ? 123 : 107;
                case PillarType.East: return overlay ? 125 : 109;
                case PillarType.West: return overlay ? 127 : 111;
                case PillarType.Intact: return overlay ? 133 : 130;
                case PillarType.Damaged: return overlay ? 134 : 131;
                case PillarType.Broken: return overlay ? 135 : 132;
                case PillarType.Statue: return 117;
                case PillarType.Base: return 119;
            }

			return -1;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return !Singletons.player.isBlinded() && (PillarType)getSubType() == PillarType.Statue ?
				Localization.getString(StrCat.TileLogs, "You see %s here.", getPrefixedName(false)) : null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
            return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			// Derived from the subtype alone: every PillarType except Statue blocks movement.
			return (PillarType)getSubType() != PillarType.Statue;
		}

		// --------------------------------------------------------------------------
		public override void setSubType(int subtype)
		{
			// The base stores the value first, so the switch reads the new subtype. Directional
			// and Intact pillars fall through to the plain "pillar" name.
			base.setSubType(subtype);

			switch ((PillarType)getSubType())
			{
				case PillarType.Damaged:
					setName("damaged pillar");
					break;

				case PillarType.Broken:
					setName("broken pillar");
					break;

				case PillarType.Statue:
					setName("statue");
					break;

				case PillarType.Base:
					setName("statue base");
					break;

				default:
					setName("pillar");
					break;
			}
		}
	}
}
