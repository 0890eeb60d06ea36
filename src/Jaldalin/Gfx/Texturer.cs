using UnityEngine;

namespace Jaldalin.Gfx {
	/** <summary>Makes new textures out of loaded ones.</summary> */
	public static class Texturer {
		/**
		 * <summary>The texture at w pixels wide: the left and right halves keep their pixels and the middle
		 * column fills the width between them (a narrower w cuts the middle away).</summary>
		 */
		public static Texture2D expandTexture(Texture2D texture, int w) {
			int tw = texture.width, h = texture.height, half = tw / 2;
			Color[] src = texture.GetPixels(), dst = new Color[w * h];
			for (int x = 0; x < w; x++) {
				int sx = x < half ? x : Mathf.Max(half, x - (w - tw));
				for (int y = 0; y < h; y++) {
					dst[y * w + x] = src[y * tw + sx];
				}
			}
			return create(texture, w, dst);
		}

		/** <summary>The texture flipped left to right.</summary> */
		public static Texture2D createMirroredTexture(Texture2D texture) {
			int w = texture.width, h = texture.height;
			Color[] src = texture.GetPixels(), dst = new Color[w * h];
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					dst[y * w + x] = src[y * w + w - 1 - x];
				}
			}
			return create(texture, w, dst);
		}

		private static Texture2D create(Texture2D texture, int w, Color[] pixels) {
			Texture2D result = new Texture2D(w, texture.height);
			result.name = texture.name;
			result.SetPixels(pixels);
			result.Apply();
			return result;
		}
	}
}
