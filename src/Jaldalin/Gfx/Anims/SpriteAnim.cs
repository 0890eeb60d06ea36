using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Canvas of its own size onto which textures are drawn in layers.</summary>
	 */
	public class SpriteAnim : AnimObject {

		/** <summary>Holds the drawn layers and is shown as the sprite's texture.</summary> */
		private RenderTexture canvas;

		/** <summary>One pixel that clearAll stretches over the canvas.</summary> */
		private Texture2D fill;

		public SpriteAnim(string name, int x, int y, int w, int h, Align align = Align.Center) : base(name) {
			canvas = new RenderTexture(w, h);
			fill = new Texture2D(1, 1);
			gameObject.AddComponent<MeshFilter>().mesh = Modeller.createMesh(name, gfx.getUnits(w), gfx.getUnits(h), Axis.Y);
			updateMaterial(null, gameObject.AddComponent<MeshRenderer>(), canvas);
			setBounds(x, y, w, h, align);
		}

		/** <summary>Draws the texture over the whole canvas, through the material when one is given.</summary> */
		public void blit(Texture2D texture, Material material) {
			if (material != null) {
				Graphics.Blit(texture, canvas, material);
			} else {
				Graphics.Blit(texture, canvas);
			}
		}

		/** <summary>Fills the whole canvas with the colour.</summary> */
		public void clearAll(Color color) {
			fill.SetPixel(0, 0, color);
			fill.Apply();
			Graphics.Blit(fill, canvas);
		}
	}
}
