// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;

namespace UnityEngine {
	/** Marks a field's range for the engine's inspector. */
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
