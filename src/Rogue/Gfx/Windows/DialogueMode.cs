/*
 * Dialogue window modes; Undefined is zero, so it is the default value.
 */
namespace Rogue.Gfx.Windows
{
	public enum DialogueMode
	{
		Undefined,
		Tutorial,
		Dialogue,
		Verdict,
		Death
	}
}
