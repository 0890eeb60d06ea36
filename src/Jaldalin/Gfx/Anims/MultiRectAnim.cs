using System.Collections.Generic;
using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Several rectangles drawn from one image grid, each showing its own image index.</summary>
	 * <remarks>A rectangle's x and y place its bottom left corner, with y growing upward; the bounds reach the furthest corner.</remarks>
	 */
	public class MultiRectAnim : ImageAnim {

		/** <summary>Image index shown by each rectangle.</summary> */
		protected int[] imageIndexes;

		/** <summary>Creates the rectangles over the texture file's image grid.</summary> */
		public MultiRectAnim(string name, string file, int x, int y, List<AnimRect> rects, int hrzImages, int vrtImages, Align align = Align.Center)
				: this(name, (Texture2D) Resources.Load(file), x, y, rects, hrzImages, vrtImages, align) {
		}

		/** <summary>Creates the rectangles over a loaded texture's image grid.</summary> */
		protected MultiRectAnim(string name, Texture2D texture, int x, int y, List<AnimRect> rects, int hrzImages, int vrtImages, Align align)
				: base(name, texture, x, y, hrzImages, vrtImages, align) {
			imageIndexes = new int[rects.Count];
			int w = 0, h = 0;
			foreach (AnimRect r in rects) {
				w = Mathf.Max(w, r.x + r.w);
				h = Mathf.Max(h, r.y + r.h);
			}
			Modeller modeller = new Modeller(new Vector3(gfx.getUnits(w) / 2f, gfx.getUnits(h) / 2f, 0f));
			foreach (AnimRect r in rects) {
				float x0 = gfx.getUnits(r.x), y0 = gfx.getUnits(r.y), x1 = gfx.getUnits(r.x + r.w), y1 = gfx.getUnits(r.y + r.h);
				modeller.addRectangle(new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x0, y0, 0f), new Vector3(x1, y0, 0f));
			}
			meshFilter.mesh = modeller.createMesh(name, Axis.Y);
			setBounds(x, y, w, h, align);
			updateUVCoords();
		}

		public int getImageIndex(int rect) {
			return imageIndexes[rect];
		}

		/** <summary>Sets one rectangle's image; without update the UVs wait for <tt>updateUVCoords</tt>.</summary> */
		public void setImageIndex(int rect, int imageIndex, bool update = true) {
			imageIndexes[rect] = imageIndex;
			if (update) {
				updateUVCoords();
			}
		}

		/** <summary>Sets every rectangle to the same image.</summary> */
		public void setImageIndexes(int imageIndex, bool update = true) {
			for (int i = 0; i < imageIndexes.Length; i++) {
				imageIndexes[i] = imageIndex;
			}
			if (update) {
				updateUVCoords();
			}
		}

		/** <summary>Sets the rectangles' images in order, one entry per rectangle.</summary> */
		public void setImageIndexes(int[] imageIndexes, bool update = true) {
			imageIndexes.CopyTo(this.imageIndexes, 0);
			if (update) {
				updateUVCoords();
			}
		}

		/** <summary>Points every rectangle's UVs at its image's cell.</summary> */
		public void updateUVCoords() {
			Vector2[] uv = new Vector2[imageIndexes.Length * 4];
			for (int i = 0; i < imageIndexes.Length; i++) {
				setCellUV(uv, i * 4, imageIndexes[i]);
			}
			meshFilter.mesh.uv = uv;
		}
	}
}
