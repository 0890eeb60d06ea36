using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Breaks one image cell into a grid of pieces that drift apart and fade out over a number of updates, then hides itself.</summary>
	 */
	public class ShatterAnim : AnimObject {

		private int hrzPieces;
		private int vrtPieces;
		private int frames;
		private int frame;
		private float speed;
		private Vector3[] origins;
		private MeshFilter meshFilter;
		private MeshRenderer meshRenderer;

		public ShatterAnim(string name, int hrzPieces, int vrtPieces, int frames) : base(name) {
			this.hrzPieces = hrzPieces;
			this.vrtPieces = vrtPieces;
			this.frames = frames;
			meshFilter = gameObject.AddComponent<MeshFilter>();
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
			setVisible(false);
		}

		/**
		 * <summary>Shows the cell at the image index of the texture's grid over the rectangle, broken into pieces.</summary>
		 * <param name="speed">how far the pieces drift, 1 being their distance from the centre by the last update</param>
		 * <param name="delay">number of updates before the pieces start to move</param>
		 */
		public void shatter(AnimRect rect, Shader shader, Texture2D texture, int hrzImages, int vrtImages, int imageIndex, float speed, int delay) {
			setBounds(rect);
			updateMaterial(shader, meshRenderer, texture);
			float w = gfx.getUnits(rect.w), h = gfx.getUnits(rect.h), pw = w / hrzPieces, ph = h / vrtPieces;
			float u0 = (float) (imageIndex % hrzImages) / hrzImages, v0 = 1f - (float) (imageIndex / hrzImages + 1) / vrtImages;
			float cw = 1f / hrzImages / hrzPieces, ch = 1f / vrtImages / vrtPieces;
			Modeller modeller = new Modeller(new Vector3(w / 2f, h / 2f, 0f));
			Vector2[] uv = new Vector2[hrzPieces * vrtPieces * 4];
			// Pieces go row by row from the bottom; each gets its own part of the cell.
			for (int y = 0, i = 0; y < vrtPieces; y++) {
				for (int x = 0; x < hrzPieces; x++, i += 4) {
					modeller.addRectangle(new Vector3(x * pw, (y + 1) * ph, 0f), new Vector3((x + 1) * pw, (y + 1) * ph, 0f),
						new Vector3(x * pw, y * ph, 0f), new Vector3((x + 1) * pw, y * ph, 0f));
					uv[i] = new Vector2(u0 + x * cw, v0 + (y + 1) * ch);
					uv[i + 1] = new Vector2(u0 + (x + 1) * cw, v0 + (y + 1) * ch);
					uv[i + 2] = new Vector2(u0 + x * cw, v0 + y * ch);
					uv[i + 3] = new Vector2(u0 + (x + 1) * cw, v0 + y * ch);
				}
			}
			meshFilter.mesh = modeller.createMesh(getName(), Axis.Y);
			meshFilter.mesh.uv = uv;
			origins = (Vector3[]) meshFilter.mesh.vertices.Clone();
			this.speed = speed;
			frame = -delay;
			setOpacity(1f);
			setVisible(true);
		}

		/** <summary>Moves each piece away from the centre along its own direction and fades them all.</summary> */
		public override void update() {
			if (++frame > 0) {
				float t = speed * frame / frames;
				Vector3[] vertices = new Vector3[origins.Length];
				for (int i = 0; i < origins.Length; i += 4) {
					Vector3 drift = (origins[i] + origins[i + 1] + origins[i + 2] + origins[i + 3]) / 4f * t;
					for (int j = i; j < i + 4; j++) {
						vertices[j] = origins[j] + drift;
					}
				}
				meshFilter.mesh.vertices = vertices;
				setOpacity(1f - (float) frame / frames);
			}
			if (frame >= frames) {
				setVisible(false);
			}
		}
	}
}
