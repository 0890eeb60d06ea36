/*
 * The three axes; DragAndDropLayer passes Y to Modeller.createMesh.
 */
namespace Jaldalin.Gfx
{
	public enum Axis
	{
		X,
		Y,
		Z
	}
}
