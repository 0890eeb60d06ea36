using System.Collections.Generic;
using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Grid of <tt>cols</tt> by <tt>rows</tt> tiles, each one cell of the image grid; tile <tt>y * cols + x</tt> counts from the top left.</summary>
	 */
	public class TileMapAnim : MultiRectAnim {

		/** <summary>Creates the tile map over the texture file's image grid.</summary> */
		public TileMapAnim(string name, string file, int x, int y, int hrzImages, int vrtImages, int cols, int rows, Align align = Align.Center)
				: this(name, (Texture2D) Resources.Load(file), x, y, hrzImages, vrtImages, cols, rows, align) {
		}

		private TileMapAnim(string name, Texture2D texture, int x, int y, int hrzImages, int vrtImages, int cols, int rows, Align align)
				: base(name, texture, x, y, getTileRects(texture.width / hrzImages, texture.height / vrtImages, cols, rows), hrzImages, vrtImages, align) {
		}

		/** <summary>Lays the tiles out row by row from the top left, each the size of one cell.</summary> */
		private static List<AnimRect> getTileRects(int w, int h, int cols, int rows) {
			List<AnimRect> rects = new List<AnimRect>();
			for (int y = 0; y < rows; y++) {
				for (int x = 0; x < cols; x++) {
					rects.Add(new AnimRect(x * w, (rows - 1 - y) * h, w, h, Align.Center));
				}
			}
			return rects;
		}

		/** <summary>Sets every tile back to image 0.</summary> */
		public void clearImageIndexes() {
			setImageIndexes(0, true);
		}
	}
}
