/*
 * Open and closed sarcophagi, each facing north or south; Entries, 4, counts the variants.
 */
namespace Rogue.Logic.Dungeons
{

	public enum CoffinType
	{
	// Runtime/Default
		ClosedSarcophagusNorth = 0,
		ClosedSarcophagusSouth = 1,
		OpenedSarcophagusNorth = 2,
		OpenedSarcophagusSouth = 3,

		Entries = 4,
	}

}
