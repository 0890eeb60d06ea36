using System.Collections.Generic;
using UnityEngine;

namespace Jaldalin.Gfx {
	/** <summary>Builds flat meshes out of rectangles, in units, around a pivot.</summary> */
	public class Modeller {
		private Vector3 pivot;
		private List<Vector3> vertices = new List<Vector3>();
		private List<Vector2> uv = new List<Vector2>();
		private List<int> triangles = new List<int>();

		/** <summary>The pivot becomes the mesh's origin.</summary> */
		public Modeller(Vector3 pivot) {
			this.pivot = pivot;
		}

		/** <summary>A w by h rectangle centred on its origin.</summary> */
		public static Mesh createMesh(string name, float w, float h, Axis axis) {
			Modeller modeller = new Modeller(new Vector3(w / 2f, h / 2f, 0f));
			modeller.addRectangle(new Vector3(0f, h, 0f), new Vector3(w, h, 0f), new Vector3(0f, 0f, 0f), new Vector3(w, 0f, 0f));
			return modeller.createMesh(name, axis);
		}

		/** <summary>Corners in the order top left, top right, bottom left, bottom right; the texture spans the whole rectangle.</summary> */
		public void addRectangle(Vector3 topLeft, Vector3 topRight, Vector3 bottomLeft, Vector3 bottomRight) {
			int i = vertices.Count;
			vertices.AddRange(new Vector3[] { topLeft - pivot, topRight - pivot, bottomLeft - pivot, bottomRight - pivot });
			uv.AddRange(new Vector2[] { new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(0f, 0f), new Vector2(1f, 0f) });
			triangles.AddRange(new int[] { i, i + 1, i + 2, i + 2, i + 1, i + 3 });
		}

		/** <summary>The rectangles' height runs along the given axis: Y faces the camera, Z lies flat.</summary> */
		public Mesh createMesh(string name, Axis axis) {
			Vector3[] v = new Vector3[vertices.Count];
			for (int i = 0; i < v.Length; i++) {
				Vector3 p = vertices[i];
				v[i] = axis == Axis.Y ? p : axis == Axis.Z ? new Vector3(p.x, p.z, p.y) : new Vector3(p.y, p.x, p.z);
			}
			Mesh mesh = new Mesh();
			mesh.name = name;
			mesh.vertices = v;
			mesh.uv = uv.ToArray();
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}
	}
}
