/*
 * Serializable season state. The team, round and award fields start at -1, the counts start at 0,
 * and a new season is unfinished with its reward unclaimed.
 */
using UnityEngine;

[System.Serializable]
public class SavedSeasonData {

	public bool seasonEnded = false;

	public int seasonTeamGroup = -1;

	public int seasonTeamPlayer = -1;

	public int seasonRound = -1;

	public int win = 0;

	public int draw = 0;

	public int lose = 0;

	public bool seasonRewardClaimed = false;

	public int seasonTeamWinner = -1;

	public int seasonTeamWinAllMatches = -1;

	public int seasonTeamGoaler = -1;

	public int seasonTeamDefender = -1;

}
