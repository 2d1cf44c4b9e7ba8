/*
 * Serializable player profile holding the name, balances of money, soft coins, hard coins,
 * trophies and tickets, pending added amounts, goal totals, and several groups of won, draw and
 * lose counts. A new profile starts with one ticket and the name "Player".
 */
using UnityEngine;

[System.Serializable]
public class SavedPlayerData
{
	public string playerName = "Player";

	public int playerMoney = 0;

	public int playerSoftCoins = 0;

	public int playerHardCoins = 0;

	public int playerTrophies = 0;

	public int playerTickets = 1;

	public int gf;

	public int ga;

	public int addedPlayerSoftCoins = 0;

	public int addedPlayerHardCoins = 0;

	public int addedPlayerTrophies = 0;

	public int addedPlayerMoney = 0;

	public int tWon;

	public int tDraw;

	public int tLose;

	public int tTrophies;

	public int tPlayed;

	public int spWon;

	public int spDraw;

	public int spLose;

	public int tpWon;
	public int tpDraw;
	public int tpLose;

	public int sWon;

	public int sDraw;

	public int sLose;

	public int sTrophies;

	public int sPlayed;

	public int pWon;

	public int pLose;

	public int pDraw;
}
