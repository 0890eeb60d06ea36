// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static int Abs(int i) { return Math.Abs(i); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		/** Rounds to the nearest int, halves to the even one. */
		public static int RoundToInt(float f) { return (int) Math.Round(f, MidpointRounding.ToEven); }
	}
}
