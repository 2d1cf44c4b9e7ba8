/*
 * Serializable set of twelve first-visit flags, one for each mode or shop section. A newly
 * constructed instance sets every flag to true.
 */
using UnityEngine;
[System.Serializable]
public class CoachData{
    public bool firstTimeRunning;
    public bool firstTimeLeague;
    public bool firstTimeTournament;
    public bool firstTimeOnePlayer;
    public bool firstTimeTwoPlayers;
    public bool firstTimePenalties;
    public bool firstTimeShop;
    public bool firstTimeShopLeagues;
    public bool firstTimeShopTeams;
    public bool firstTimeShopStrategies;
    public bool firstTimeShopGold;
    public bool firstTimeShopMoney;
    public CoachData() {
        firstTimeRunning = true;
        firstTimeLeague = true;
        firstTimeTournament = true;
        firstTimeOnePlayer = true;
        firstTimeTwoPlayers = true;
        firstTimePenalties = true;
        firstTimeShop = true;
        firstTimeShopLeagues = true;
        firstTimeShopTeams = true;
        firstTimeShopStrategies = true;
        firstTimeShopGold = true;
        firstTimeShopMoney = true;
    }
}
