/*
 * Screen backgrounds; Entries equals the number of members before it.
 */
using UnityEngine;

public enum Background
{
	LoginScreen,
	GameScreen,
	DeathScreen,
	TcgGameScreen,
	Entries
}
