/*
 * Interface actions: menu navigation, account and hero management, save requests, game outcomes,
 * and card-game modes from tutorial to mythic.
 */
namespace Rogue
{
	public enum GUIEvent
	{
		ExitGame,
		Login,
		Logout,
		PlayGame,
		LocaleEditor,
		DialogueEditor,
		DungeonEditor,
		TermsOfUse,
		Settings,
		Credits,
		Return,
		CreateHero,
		DeleteHero,
		SaveHero,
		RetireHero,
		/// <summary>
		/// Each Save value names one kind of data saved on its own.
		/// </summary>
		SaveSingletons,
		SaveAchievements,
		SaveHighscores,
		SaveKeyConfig,
		SaveStatistics,
		SaveTcgPlayer,
		JourneyOnward,
		MainMenu,
		LoadHighscores,
		RetireMenu,
		ConfigMenu,
		AccountMenu,
		DeleteAccount,
		PasswordMenu,
		ChangePassword,
		ManualMenu,
		PlayerCheat,
		Broadcast,
		PlayerDied,
		PlayerWon,
		PlayTcgTutorial,
		PlayTcgCasual,
		PlayTcgNormal,
		PlayTcgHeroic,
		PlayTcgMythic,
		TcgGameEnded,
		FadeToBlack,
	}
}
