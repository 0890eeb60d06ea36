using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Holder placing one instantiated prefab in the scene graph; it is free while it holds none.</summary>
	 */
	public class PrefabAnim : AnimObject {

		private GameObject prefab;

		/** <summary>Creates the holder, with the prefab file instantiated in it when one is given.</summary> */
		public PrefabAnim(string name, string file, int x, int y, Align align = Align.Center) : base(name) {
			setBounds(x, y, 0, 0, align);
			setPrefab(file != null ? Object.Instantiate(Resources.Load<GameObject>(file)) : null, x, y);
		}

		public bool isAvailable() {
			return prefab == null;
		}

		/** <summary>Destroys the held prefab and holds the new one at the position; null frees and hides the holder.</summary> */
		public void setPrefab(GameObject prefab, int x, int y) {
			if (this.prefab != null) {
				GameObject.Destroy(this.prefab);
			}
			this.prefab = prefab;
			if (prefab != null) {
				prefab.transform.parent = gameObject.transform;
				prefab.transform.localPosition = Vector3.zero;
			}
			setPosition(x, y);
			setVisible(prefab != null);
		}
	}
}
