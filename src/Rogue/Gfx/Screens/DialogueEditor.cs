using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editor build's screen for editing dialogues.
	/// </summary>
	public class DialogueEditor : LayerAnim
	{
		public DialogueEditor() : base("DialogueEditor", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			// Hidden until Main/Rogue.cs shows it; it checks isVisible to route Return.
			setVisible(false);
		}
	}
}
