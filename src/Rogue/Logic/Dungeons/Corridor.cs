/*
 * Holds a corridor's two endpoints as entry and exit Locations, built from coordinates, from two
 * Locations or from another corridor, and measures the straight-line distance between them.
 */
using System;

namespace Rogue.Logic.Dungeons
{
	public class Corridor
	{
		public Location entry;
		public Location exit;
		
		public Corridor(int x0, int y0, int x1, int y1)
		{
			this.entry = new Location(x0, y0);
			this.exit = new Location(x1, y1);
		}
		
		public Corridor(Location entry, Location exit)
		{
			this.entry = new Location(entry);
			this.exit = new Location(exit);
		}
		
		public Corridor(Corridor corridor)
		{
			this.entry = new Location(corridor.entry);
			this.exit = new Location(corridor.exit);
		}
		
		public override string ToString()
		{
			return "Corridor [entry=" + this.entry + ", exit=" + this.exit + "]";
		}
		
		/// <summary>
		/// Euclidean length from entry to exit, not steps along a grid path; entry (1,2) and exit
		/// (4,6) give sqrt(9+16) = 5.
		/// </summary>
		public double getDistance()
		{
			double dX = Math.Abs(this.exit.x - this.entry.x);
			double dY = Math.Abs(this.exit.y - this.entry.y);

			return Math.Sqrt(dX * dX + dY * dY);
		}
	}
}
