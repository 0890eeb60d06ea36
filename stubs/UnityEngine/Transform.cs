// Stand-in for the game engine (UnityEngine): plain data, no rendering.
namespace UnityEngine {
	/** Position, rotation and scale local to the parent. World positions apply the parents' scales and positions (not their rotations). */
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent { get; set; }

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set {
				if (parent == null) { localPosition = value; return; }
				Vector3 s = parent.lossyScale, d = value - parent.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}

		public void SetParent(Transform parent) { this.parent = parent; }
		public void SetParent(Transform parent, bool worldPositionStays) {
			Vector3 p = position;
			this.parent = parent;
			if (worldPositionStays) position = p;
		}
	}
}
