/*
 * Layer kinds; DragAndDropLayer passes Screen to its LayerAnim base.
 */
namespace Jaldalin.Gfx.Anims
{
	public enum LayerType
	{
		Point,
		Screen
	}
}
