using Jaldalin.Gfx;

namespace Rogue.Gfx.Anims
{
	/// <summary>
	/// One flying spell, arrow, thrown item or meteor in the area's projectile layer.
	/// </summary>
	public class ProjectileAnim : AnimObject
	{
		public ProjectileAnim(string name, int x, int y, Align align) : base(name)
		{
			setBounds(x, y, 0, 0, align);
		}
	}
}
