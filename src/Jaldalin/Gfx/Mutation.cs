using System;
using Jaldalin.Gfx.Anims;

namespace Jaldalin.Gfx {
	/** <summary>One step of a Mutator: over its time it moves, scales, fades or shows an image of the anim.</summary> */
	public class Mutation {

		/** <summary>Path of a move: straight, or a quarter ellipse turning clockwise or counter-clockwise on screen.</summary> */
		public enum Movement {
			Linear,
			Elliptic,
			EllipticCCW
		}

		private enum Kind {
			Move,
			Scale,
			Fade,
			Image
		}

		private Kind kind;
		private long time;
		private Position fromPosition, toPosition;
		private Movement movement;
		private Scale fromScale, toScale;
		private float fromOpacity, toOpacity;
		private int imageIndex;

		/** <summary>Moves the anim from one position to the other.</summary> */
		public Mutation(long time, Position from, Position to, Movement movement) {
			this.kind = Kind.Move;
			this.time = time;
			this.fromPosition = from;
			this.toPosition = to;
			this.movement = movement;
		}

		/** <summary>Scales the anim from one scale to the other.</summary> */
		public Mutation(long time, Scale from, Scale to) {
			this.kind = Kind.Scale;
			this.time = time;
			this.fromScale = from;
			this.toScale = to;
		}

		/** <summary>Fades the anim from one opacity to the other.</summary> */
		public Mutation(long time, float from, float to) {
			this.kind = Kind.Fade;
			this.time = time;
			this.fromOpacity = from;
			this.toOpacity = to;
		}

		/** <summary>Shows one image of an ImageAnim for the time.</summary> */
		public Mutation(long time, int imageIndex) {
			this.kind = Kind.Image;
			this.time = time;
			this.imageIndex = imageIndex;
		}

		public long getTime() {
			return time;
		}

		/** <summary>Sets the anim to its state at the progress (0 to 1); at 1 the end values are set exactly.</summary> */
		public void apply(AnimObject anim, float progress) {
			switch (kind) {
				case Kind.Move:
					if (progress >= 1f) {
						anim.setPosition(toPosition.x, toPosition.y);
					} else if (movement == Movement.Linear || fromPosition.x == toPosition.x || fromPosition.y == toPosition.y) {
						anim.setPosition(lerp(fromPosition.x, toPosition.x, progress), lerp(fromPosition.y, toPosition.y, progress));
					} else {
						moveElliptic(anim, progress);
					}
					break;
				case Kind.Scale:
					anim.setScale(lerp(fromScale.x, toScale.x, progress), lerp(fromScale.y, toScale.y, progress));
					break;
				case Kind.Fade:
					anim.setOpacity(lerp(fromOpacity, toOpacity, progress));
					break;
				case Kind.Image:
					(anim as ImageAnim)?.setImageIndex(imageIndex);
					break;
			}
		}

		/**
		 * <summary>A quarter ellipse around one of the two other corners of the box the two positions span,
		 * chosen so that the turn runs clockwise on screen (y grows downward) for Elliptic.</summary>
		 */
		private void moveElliptic(AnimObject anim, float progress) {
			double ax = fromPosition.x, ay = fromPosition.y, bx = toPosition.x, by = toPosition.y;
			double cx = bx, cy = ay, a0 = Math.Atan2(0, ax - bx);
			double sweep = Math.IEEERemainder(Math.Atan2(by - ay, 0) - a0, 2 * Math.PI);
			if ((sweep > 0) != (movement == Movement.Elliptic)) {
				cx = ax;
				cy = by;
				a0 = Math.Atan2(ay - by, 0);
				sweep = -sweep;
			}
			double a = a0 + sweep * progress;
			anim.setPosition((int) Math.Round(cx + Math.Abs(bx - ax) * Math.Cos(a)), (int) Math.Round(cy + Math.Abs(by - ay) * Math.Sin(a)));
		}

		private static int lerp(int from, int to, float progress) {
			return progress >= 1f ? to : (int) Math.Round(from + (to - from) * progress);
		}

		private static float lerp(float from, float to, float progress) {
			return progress >= 1f ? to : from + (to - from) * progress;
		}
	}
}
