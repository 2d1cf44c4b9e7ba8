/*
 * Holds settings set in the Inspector and exposes them through a static instance. Start copies the
 * tuning values into GlobalConfiguration statics and unlocks formation 0. Update works as a test
 * console: each bool flag runs a one-shot change to saved data and then clears itself. Because
 * each branch returns, at most one flag is handled per frame, in this order: tournament, game
 * reset, season reset, soft coins, hard coins, tickets. A flag left waiting runs on a later frame.
 */
using GUIAnimatorNS;
using System;
using UnityEngine;

public class ObjectsInGame : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the last instance to wake is the one kept.
    /// </summary>
    public static ObjectsInGame instance;

    public GameObject loadingPanel;

    [Header("Roulette Settings")]
    [Range(15, 100)]
    public float torqueForce = 15f;

    [Header("Referee")]
    public int faultsLimit = 2;

    [Header("In App Purchases And Rewards")]
    public string teamGroupOfferProductId = string.Empty;
    public int noAdsReward = 0;
    public int videoScRewardAmount = 0;
    public int videoHcRewardAmount = 0;
    public int freeScRewardAmount = 0;
    public int surpriseHardCoinsReward = 0;
    [Header("Rewards")]
    public int multiMatchReward = 0;
    public int quickMatchReward = 0;
    public int tournamentReward = 0;
    public int penaltiesReward = 0;

    [Header("Base Prices")]
    public int multiMatchPrice = 0;
    public int formationVideoPrice = 1500;
    public int formationHcPrice = 5;

    [Header("Game And Shoot time")]
    [Range(10f, 300f)]
    public float gameTimer = 60f;
    [Range(2f, 10f)]
    public float baseShootTime = 5;

    [Header("Initial unlocked objects")]
    public int initialFormationsUnlocked = 1;
    public int initialStadiumsUnlocked = 1;
    public int initialTournamentsUnlocked = 1;

    [Header("Test")]
    public bool resetGameValues = false;
    public bool resetSeasonValues = false;

    [Header("Player Money")]
    public int amount = 0;
    public bool setPlayerSoftCoins = false;
    public bool setPlayerHardCoins = false;

    [Header("Test Tickets")]
    public int rouletteTicketsAmount = 0;
    public bool setRouletteTickets = false;

    [Header("Set Tournaments")]
    public int tournamentIndex = 0;
    public bool addTournament = false;

    private int currentMoney = 0;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        loadingPanel.SetActive(true);

        // LOBBY VALUES
        GlobalConfiguration.rouletteTorqueForce = torqueForce;
        GlobalConfiguration.foulsLimit = faultsLimit;
        GlobalConfiguration.gameTimer = gameTimer;
        GlobalConfiguration.baseShootTime = baseShootTime;
        // Runs on every Start, so formation 0 is unlocked whatever the saved state holds.
        FilesOperations.UnlockFormation(0);
        GlobalConfiguration.teamGroupOfferProductId = teamGroupOfferProductId;
        GlobalConfiguration.noAdsReward = noAdsReward;
        GlobalConfiguration.videoScRewardAmount = videoScRewardAmount;
        GlobalConfiguration.videoHcRewardAmount = videoHcRewardAmount;
        GlobalConfiguration.freeScRewardAmount = freeScRewardAmount;
        GlobalConfiguration.surpriseHardCoinsReward = surpriseHardCoinsReward;
        GlobalConfiguration.multiMatchPrice = multiMatchPrice;
        GlobalConfiguration.formationVideoPrice = formationVideoPrice;
        GlobalConfiguration.formationHcPrice = formationHcPrice;
        GlobalConfiguration.multiMatchReward = multiMatchReward;
        GlobalConfiguration.quickMatchReward = quickMatchReward;
        GlobalConfiguration.tournamentReward = tournamentReward;
        GlobalConfiguration.penaltiesReward = penaltiesReward;

        // GAME VALUES
        GlobalConfiguration.isEnded = true;

        loadingPanel.SetActive(false);
    }

    private void Update()
    {
        if(addTournament)
        {
            // The key is built from the index, so index 3 writes "TournamentUnlocked_3" = 1.
            PlayerPrefs.SetInt("TournamentUnlocked_" + tournamentIndex, 1);
            addTournament = false;
            return;
        }

        if (resetGameValues)
        {
            // DeleteAll clears every PlayerPrefs key, including tournament unlocks. A new
            // SavedPlayerData with an empty name is then saved.
            PlayerPrefs.DeleteAll();
            SavedPlayerData spd = new SavedPlayerData();
            spd.playerName = string.Empty;
            FilesOperations.SavePlayerData(spd);

            resetGameValues = false;
            return;
        }

        if (resetSeasonValues)
        {
            // Setting the saved season ended and claimed together with round 0 and no team
            // selected leaves the season as not started.
            SavedSeasonData ssd = FilesOperations.ReadSavedSeasonData();
            ssd.seasonRound = 0;
            ssd.seasonEnded = ssd.seasonRewardClaimed = true;
            ssd.seasonTeamPlayer = -1;
            FilesOperations.SaveSavedSeasonData(ssd);
            resetSeasonValues = false;
            return;
        }

        if (setPlayerSoftCoins)
        {
            // Passes amount to EventManager.CallAddSoftCoins and then zeroes it, so setting the
            // flag again without a new amount passes 0.
            EventManager.CallAddSoftCoins(amount);
            amount = 0;
            setPlayerSoftCoins = false;
            return;
        }

        if (setPlayerHardCoins)
        {
            // Uses the same amount field as the soft-coin flag.
            EventManager.CallAddHardCoins(amount);
            amount = 0;
            setPlayerHardCoins = false;
            return;
        }

        if (setRouletteTickets)
        {
            SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();
            // The ticket count is overwritten, not added to, so 5 leaves the player with exactly
            // 5.
            spd.playerTickets = rouletteTicketsAmount;
            FilesOperations.SavePlayerData(spd);
            rouletteTicketsAmount = 0;
            setRouletteTickets = false;
            return;
        }
    }
}
