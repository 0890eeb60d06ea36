namespace Rogue
{
	/// <summary>
	/// Shows the particle prefabs of spells, scrolls, wands, blood and other effects on the map.
	/// </summary>
	public static class ParticleEffects
	{
	}
}
