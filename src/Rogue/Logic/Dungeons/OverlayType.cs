/*
 * Overlay choices with explicit values; Default is 0 and Glacial is 1.
 */
namespace Rogue.Logic.Dungeons
{

	public enum OverlayType
	{
	// Runtime/Default
		Default = 0,
		Glacial = 1,
	}
}
