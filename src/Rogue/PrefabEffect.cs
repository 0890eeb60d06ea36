namespace Rogue
{
	/// <summary>
	/// Implicit values from Missile 0 to Meteor 9.
	/// </summary>
	public enum PrefabEffect
	{
		Missile,
		Blast,
		Buff1,
		Buff2,
		Burst,
		Dispel,
		Effect1,
		Effect2,
		Swirl,
		Meteor
	}
}
