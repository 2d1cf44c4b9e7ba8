/*
 * Serializable World Cup progress holding the player's team, round, level and results, eight group
 * lists A to H, a points dictionary, team lists for each round and award team indices. The indices
 * start at -1, isNotFilled starts true, and the ended and reward flags start false.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WorldCupData
{
    public bool worldCupEnded = false;

    public bool isNotFilled = true;

    public int worldCupTeamPlayer = -1;

    public int currentRound = -1;

    public int worldCupLevel = -1;

    public int win = 0;

    public int draw = 0;

    public int lose = 0;

    public bool worldCupRewardClaimed = false;

    /// <summary>
    /// The eight group lists start empty, and nothing here fixes their sizes.
    /// </summary>
    public List<int> worldCupGroupA = new List<int>();

    public List<int> worldCupGroupB = new List<int>();

    public List<int> worldCupGroupC = new List<int>();

    public List<int> worldCupGroupD = new List<int>();

    public List<int> worldCupGroupE = new List<int>();

    public List<int> worldCupGroupF = new List<int>();

    public List<int> worldCupGroupG = new List<int>();

    public List<int> worldCupGroupH = new List<int>();

    /// <summary>
    /// Starts empty; it maps an int key to an int value.
    /// </summary>
    public Dictionary<int, int> teamsPoints = new Dictionary<int, int>();

    public List<int> worldCupFirstRoundTeams = new List<int>();

    public List<int> worldCupSecondRoundTeams = new List<int>();

    public List<int> worldCupThirdRountTeams = new List<int>();

    public List<int> worldCupFinalRoundTeams = new List<int>();

    public int worldCupTeamWinner = -1;

    public int worldCupWinAllMatches = -1;

    public int worldCupTeamGoaler = -1;

    public int worldCupTeamDefender = -1;
}
