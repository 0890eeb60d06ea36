/*
 * Holds a mutable pair of grid coordinates and turns a single location, or a whole path of them,
 * into display text.
 */
using System.Text;
using System.Collections.Generic;

namespace Rogue.Logic.Dungeons {
    public class Location {
        public int x, y;

        //CONSTRUCTOR =========================================================
        public Location(int x, int y) {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Copies both coordinates into a new object, so later changes to one location leave the
        /// other unchanged.
        /// </summary>
        public Location(Location location) {
            this.x = location.x;
            this.y = location.y;
        }

        //FUNCTIONS ===========================================================

        //also known as "toString()"
        public override string ToString() {
            return "Location [" + x + ", " + y + "]";
        }

        public static string pathToString(List<Location> path) {
            StringBuilder sb = new StringBuilder();
            
            // A null or empty path yields an empty string.
            if (path != null && path.Count > 0) {
                // The first point is written without a leading separator, so points (1,2) and
                // (3,4) give "[1,2], [3,4]".
                sb.Append("[" + path[0].x + "," + path[0].y + "]");
                for (int i = 1; i < path.Count; i++) {
                    Location location = path[i];
                    sb.Append(", [" + location.x + "," + location.y + "]");
                }
            }

            return sb.ToString();
        }
    }
}
