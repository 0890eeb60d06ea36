using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Rectangle filled with one colour; it starts with no size.</summary>
	 */
	public class ColorAnim : AnimObject {

		private MeshFilter meshFilter;

		public ColorAnim(string name, Color color, Align align = Align.Center) : base(name) {
			meshFilter = gameObject.AddComponent<MeshFilter>();
			MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
			updateMaterial(null, meshRenderer, null);
			meshRenderer.material.color = color;
			setBounds(0, 0, 0, 0, align);
		}

		/** <summary>Resizes the rectangle, keeping its position.</summary> */
		public void setSize(int w, int h) {
			meshFilter.mesh = Modeller.createMesh(getName(), gfx.getUnits(w), gfx.getUnits(h), Axis.Y);
			setBounds(bounds.x, bounds.y, w, h, bounds.align);
		}
	}
}
