using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Image drawn from a texture split into a grid of <tt>hrzImages</tt> by <tt>vrtImages</tt> equal cells, of which one (the image index) is shown.</summary>
	 */
	public class ImageAnim : AnimObject {

		/** <summary>Texture holding the grid of images.</summary> */
		protected Texture2D texture;

		/** <summary>Number of image columns in the texture.</summary> */
		protected int hrzImages;

		/** <summary>Number of image rows in the texture.</summary> */
		protected int vrtImages;

		/** <summary>Shown cell, counted row by row from the top left.</summary> */
		protected int imageIndex;

		/** <summary>Holds the quad whose UVs select the shown cell.</summary> */
		protected MeshFilter meshFilter;

		/** <summary>Holds the material that carries the texture and shader.</summary> */
		protected MeshRenderer meshRenderer;

		/** <summary>Creates a single image from the texture file.</summary> */
		public ImageAnim(string name, string file, int x, int y, Align align = Align.Center)
				: this(name, file, x, y, 1, 1, align) {
		}

		/** <summary>Creates an image grid from the texture file.</summary> */
		public ImageAnim(string name, string file, int x, int y, int hrzImages, int vrtImages, Align align = Align.Center)
				: this(name, (Texture2D) Resources.Load(file), x, y, hrzImages, vrtImages, align) {
		}

		/** <summary>Creates an image grid from a loaded texture; the size is one cell of it.</summary> */
		public ImageAnim(string name, Texture2D texture, int x, int y, int hrzImages = 1, int vrtImages = 1, Align align = Align.Center)
				: base(name) {
			this.texture = texture;
			this.hrzImages = hrzImages;
			this.vrtImages = vrtImages;
			meshFilter = gameObject.AddComponent<MeshFilter>();
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
			updateMaterial(null, meshRenderer, texture);
			resize(x, y, align);
		}

		/** <summary>Fits the bounds and the quad to one cell of the texture.</summary> */
		private void resize(int x, int y, Align align) {
			int w = texture.width / hrzImages, h = texture.height / vrtImages;
			meshFilter.mesh = Modeller.createMesh(getName(), gfx.getUnits(w), gfx.getUnits(h), Axis.Y);
			setBounds(x, y, w, h, align);
			setImageIndex(imageIndex);
		}

		public int getHrzImageCount() {
			return hrzImages;
		}

		public int getVrtImageCount() {
			return vrtImages;
		}

		public int getImageIndex() {
			return imageIndex;
		}

		public Texture2D getTexture() {
			return texture;
		}

		public Material getMaterial() {
			return meshRenderer.material;
		}

		/**
		 * <summary>Shows the cell at the index; the offsets move the cell's corner by pixels.</summary>
		 */
		public void setImageIndex(int imageIndex, int hrzOffset = 0, int vrtOffset = 0) {
			this.imageIndex = imageIndex;
			Vector2[] uv = new Vector2[4];
			setCellUV(uv, 0, imageIndex, hrzOffset, vrtOffset);
			meshFilter.mesh.uv = uv;
		}

		/**
		 * <summary>Writes the four texture corners of a cell into the UVs from the position given.</summary>
		 */
		protected void setCellUV(Vector2[] uv, int at, int imageIndex, int hrzOffset = 0, int vrtOffset = 0) {
			float cw = 1f / hrzImages, ch = 1f / vrtImages;
			// Texture v grows upward, so row 0 is the top strip of the texture.
			float u0 = (imageIndex % hrzImages) * cw + (float) hrzOffset / texture.width;
			float v0 = 1f - (imageIndex / hrzImages + 1) * ch - (float) vrtOffset / texture.height;
			// Corner order follows Modeller's rectangles: top left, top right, bottom left, bottom right.
			uv[at] = new Vector2(u0, v0 + ch);
			uv[at + 1] = new Vector2(u0 + cw, v0 + ch);
			uv[at + 2] = new Vector2(u0, v0);
			uv[at + 3] = new Vector2(u0 + cw, v0);
		}

		/** <summary>Rebuilds the material with the shader, keeping the texture and the tint.</summary> */
		public void setShader(Shader shader) {
			Color color = meshRenderer.material.color;
			updateMaterial(shader, meshRenderer, texture);
			meshRenderer.material.color = color;
		}

		/** <summary>Swaps the texture; with resize, the bounds follow the new texture's cell size.</summary> */
		public void setTexture(Texture2D texture, bool resize = false) {
			this.texture = texture;
			meshRenderer.material.mainTexture = texture;
			if (resize) {
				this.resize(bounds.x, bounds.y, bounds.align);
			}
		}

		/** <summary>Swaps the texture for the one in the file.</summary> */
		public void setTexture(string file, bool resize = false) {
			setTexture((Texture2D) Resources.Load(file), resize);
		}
	}
}
