/*
 * Service kinds with no Undefined member, so PlayerStash is the zero default.
 */
namespace Rogue.Gfx.Windows
{
	public enum ServiceType
	{
		PlayerStash,
		MarketSquare,
		LeosWorkshop,
		ArtisanGuild,
		DivinerGuild,
		WizardGuild,
		NibarShrine,
		FubarShrine,
		FrostmournInn,
		ResetDungeon,
		EnterDungeon
	}
}
