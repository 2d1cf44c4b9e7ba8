/*
 * Serializable tournament state holding the rules, the player's team group and team, the level,
 * flags for purchase, win and end, and a general team list plus second-round and final-round
 * lists. The indices and level start at -1.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TournamentData
{
    public GameRules touGameRules;

    public int touPlayerTg = -1;

    public int touPlayerTeam = -1;

    public int touLevel = -1;

    public bool touPurchased = false;

    public bool touWon = false;

    public bool touEnded = false;

    public List<int> touTeams = new List<int>();

    public List<int> touSecondRoundTeams = new List<int>();

    public List<int> touFinalRoundTeams = new List<int>();
}
