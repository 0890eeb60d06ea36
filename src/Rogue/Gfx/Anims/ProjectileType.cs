/*
 * Projectile kinds for animations; Undefined is zero, so it is the default value.
 */
namespace Rogue.Gfx.Anims
{
	public enum ProjectileType
	{
		Undefined,
		Spell,
		Amulet,
		Scroll,
		Wand,
		Arrow,
		Item,
		Meteor
	}
}
