using System.Collections.Generic;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	/// <summary>
	/// A connected stretch of open cells of an area.
	/// </summary>
	public class Room
	{
		private Area area;
		private List<Location> locations;

		// ==========================================================================
		public Room(Area area, List<Location> locations)
		{
			this.area = area;
			this.locations = locations;
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Fills every chasm of the room with floor. Call Area.rebuild after.
		/// </summary>
		public void clearChasms()
		{
			foreach (Location location in locations)
			{
				area.setChasm(location.x, location.y, false);
			}
		}
	}
}
