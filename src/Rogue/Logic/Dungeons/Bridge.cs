/*
 * A bridge tile, built from XML or copied, drawn from image 22 onward by its subtype and silent
 * when stepped on. As a Triggerable, only the BREAKABLE subtype reports a trigger action. It has
 * no trigger target, and both trigger setters ignore what they are given.
 */
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Bridge : Tile, Triggerable
	{
		/// <summary>
		/// A Bridge subtype that may break under a creature's weight.
		/// </summary>
		public const int BREAKABLE = 1;

		// ==========================================================================
		public Bridge(Bridge bridge)
			: base(bridge)
		{
		}

		// --------------------------------------------------------------------------
		public Bridge(XMLNode node)
			: base(TileType.Bridge)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			// Duplicates through the copy constructor, so the copy is still a Bridge.
			return new Bridge(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Subtype 0 draws image 22, and BREAKABLE (1) draws image 23.
			return 22 + getSubType();
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// Stepping onto a bridge prints nothing, whatever its subtype.
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public int getTriggerAction()
		{
			// 8192 is the breakable bridge flag that tile entry reads.
			return getSubType() == BREAKABLE ? 8192 : 0;
		}

		// --------------------------------------------------------------------------
		public void setTriggerAction(int action)
		{
		}

		// --------------------------------------------------------------------------
		public Location getTriggerTarget()
		{
			// A bridge has no trigger target, so this is always null.
			return null;
		}

		// --------------------------------------------------------------------------
		public void setTriggerTarget(Location location)
		{
		}
	}
}
