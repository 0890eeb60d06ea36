using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editor build's screen for painting dungeon maps and test-playing them.
	/// </summary>
	public class DungeonEditor : LayerAnim
	{
		private PaintMode paintMode;

		public DungeonEditor() : base("DungeonEditor", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			// Hidden until Main/Rogue.cs shows it; it checks isVisible to route Return.
			setVisible(false);
			paintMode = PaintMode.Undefined;
		}

		/// <summary>
		/// The tile select window stores the chosen tile here.
		/// </summary>
		public void setPaintMode(PaintMode paintMode)
		{
			this.paintMode = paintMode;
		}

		/// <summary>
		/// Shows the area map in its editable form, with selection and without prefabs.
		/// </summary>
		public void openMapEditor()
		{
			Singletons.areaAnim.setEditable(true);
			Singletons.areaAnim.setVisible(true);
		}

		public void closeMapEditor()
		{
			Singletons.areaAnim.setEditable(false);
			Singletons.areaAnim.setVisible(false);
		}
	}
}
