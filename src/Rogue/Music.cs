namespace Rogue
{
	/// <summary>
	/// Music tracks; Undefined is -1, so LoginScreen starts at 0.
	/// </summary>
	public enum Music
	{
		Undefined = -1,
		LoginScreen,
		HeroScreen,
		GameScreen,
		MenuScreen,
		DeathScreen,
		CreditsScreen,

		/// <summary>
		/// ActionMusic has value 6; the Ax tracks follow from 7.
		/// </summary>
		ActionMusic,
		AxBalthar,
		AxStealer,
		AxSkaldir,
		AxMarksman,
		AxBierkoff,
		AxOutcast,
		AxCalfaxx,
		AxShaydana,
		AxPeargele,
		AxPuzzle,
		AxDreamweaver,
		AxChieftain,
		AxCaretaker,
		AxCemetery,
		AxSalesman
	}
}
