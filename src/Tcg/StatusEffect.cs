/*
 * Status codes: Undefined is 0, Agony through SoulGem run 1 to 15, and Entries is pinned at 16.
 */
namespace Tcg
{

	public enum StatusEffect
	{
	// Support
		Undefined = 0,

	// Runtime/Default
		Agony,
		 Burn,
		 Wound,
		 Charm,
		 Daze,
		 Morph,

		Decoy,
		Evasion,
		Hidden,
		Resist,
		Spikes,

		Focus,
		Strength,
		PowerUp,

		SoulGem,

		Entries = 16,

		/// <summary>
		/// Armour through Summon continue at 17 to 20, beyond Entries, so a loop bounded by Entries
		/// skips them.
		/// </summary>
		Armour,
		Health,
		Energy,

		Summon,
	}

}
