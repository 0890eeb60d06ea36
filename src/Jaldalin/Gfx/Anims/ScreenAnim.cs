using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Image covering the whole screen.</summary>
	 */
	public class ScreenAnim : ImageAnim {

		/**
		 * <summary>Creates the screen image from the texture file.</summary>
		 * <param name="keepAspect">if true, the texture is cropped to the screen's aspect ratio, otherwise it is stretched</param>
		 */
		public ScreenAnim(string name, string file, bool keepAspect = true) : base(name, file, 0, 0) {
			meshFilter.mesh = Modeller.createMesh(name, gfx.getUnits(screenWidth), gfx.getUnits(screenHeight), Axis.Y);
			setBounds(0, 0, screenWidth, screenHeight, Align.Center);
			// The kept part is centred: u0..u1 across, v0..v1 up.
			float u = 0f, v = 0f;
			if (keepAspect) {
				float ratio = (float) texture.width / texture.height * screenHeight / screenWidth;
				u = ratio > 1f ? (1f - 1f / ratio) / 2f : 0f;
				v = ratio < 1f ? (1f - ratio) / 2f : 0f;
			}
			meshFilter.mesh.uv = new Vector2[] {
				new Vector2(u, 1f - v), new Vector2(1f - u, 1f - v), new Vector2(u, v), new Vector2(1f - u, v)
			};
		}
	}
}
