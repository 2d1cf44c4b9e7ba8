/*
 * Serializable snapshot of a World Cup round, close to WorldCupData but holding points in a fixed
 * array instead of a dictionary and with no group lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WorldCupSavedRoundData
{
    public bool worldCupEnded = false;

    public int worldCupTeamPlayer = -1;

    public int worldCupRound = -1;

    /// <summary>
    /// A 16 by 2 table of ints, all zero until filled, with rows 0 to 15 and columns 0 and 1.
    /// </summary>
    public int[,] worldCupTeamsPoints = new int[16, 2];

    public int worldCupLevel = -1;

    public int win = 0;

    public int draw = 0;

    public int lose = 0;

    public bool worldCupRewardClaimed = false;

    public List<int> worldCupFirstRoundTeams = new List<int>();

    public List<int> worldCupSecondRoundTeams = new List<int>();

    public List<int> worldCupThirdRountTeams = new List<int>();

    public List<int> worldCupFinalRoundTeams = new List<int>();

    public int worldCupTeamWinner = -1;

    public int worldCupWinAllMatches = -1;

    public int worldCupTeamGoaler = -1;

    public int worldCupTeamDefender = -1;
}
