/*
 * Serializable settings of the coming match: both sides' team group, team, stats, formation and
 * names, plus the game mode, stadium, home flag and rules. ChatManager enables chat only when
 * gameMode is 6, and the fake multiplayer flow sets isHome to 1.
 */
using UnityEngine;

[System.Serializable]
public class NextMatchData
{
	public int gameMode;

	public int p1TeamGroup;

	public int p2TeamGroup;

	public int p1Team;

	public int p2Team;

	// Stats
	public float p1TeamPower;

	public float p1TeamTime;

	public float p1TeamAccuracy;

	public float p2TeamPower;

	public float p2TeamTime;

	public float p2TeamAccuracy;

	//Strategies
	public int p1Formation;

	public int p2Formation;

	//Stadiums
	public int stadium;

	public string p1Name = string.Empty;

	public string p2Name = string.Empty;

	public string p1TeamName = string.Empty;

	public string p2TeamName = string.Empty;

	public int isHome = 1;

	public GameRules gr = GameRules.Normal;
}
