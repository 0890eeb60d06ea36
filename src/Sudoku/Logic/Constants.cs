/*
 * Shared Sudoku bitmasks; BITS[v] is the single bit of digit v, with index 0 left at 0.
 */
using Jaldalin.Utils;
using UnityEngine;

namespace Sudoku.Logic
{
	public static class Constants
	{
		public static int[] BITS = { 0, 1 << 0, 1 << 1, 1 << 2, 1 << 3, 1 << 4, 1 << 5, 1 << 6, 1 << 7, 1 << 8 };
		public static int[] SINGLES = { 0, 510, 509, 507, 503, 495, 479, 447, 383, 255 };
	}
}
