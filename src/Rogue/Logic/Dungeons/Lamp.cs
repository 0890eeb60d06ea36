/*
 * Defines a lamp tile that carries only its name and tile type. It reports -1 as its image index
 * and produces no entry or look message. Copying and XML loading are left entirely to the base
 * Tile constructor and fromXMLNode.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
    // ==============================================================================
    public class Lamp : Tile
    {
        // ==========================================================================
        public Lamp()
            : base(TileType.Lamp)
        {
            setName("lamp");
        }

        // --------------------------------------------------------------------------
        public Lamp(Lamp lamp)
			: base(lamp)
		{
		}

		// --------------------------------------------------------------------------
		public Lamp(XMLNode node)
			: base(TileType.Lamp)
		{
			fromXMLNode(node);
		}

        // --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Lamp(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
            // Returns -1, the same value the other tiles return when no image index applies.
            return -1;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return null;
		}
	}
}
