using UnityEngine;

/// <summary>
/// Game-wide settings. ObjectsInGame.Start copies its inspector values in when the menu starts; the
/// match keeps its sent-off pieces here; the tournaments unlocked are kept in PlayerPrefs under
/// "TournamentUnlocked_&lt;league&gt;", the key ObjectsInGame's test switch writes.
/// </summary>
public static class GlobalConfiguration
{
    // Lobby values (ObjectsInGame)
    public static float rouletteTorqueForce = 15f;
    public static int foulsLimit = 2;
    public static float gameTimer = 60f;
    public static float baseShootTime = 5f;

    // In app purchases and rewards (ObjectsInGame)
    public static string teamGroupOfferProductId = string.Empty;
    public static int noAdsReward;
    public static int videoScRewardAmount;
    public static int videoHcRewardAmount;
    public static int freeScRewardAmount;
    public static int surpriseHardCoinsReward;
    public static int multiMatchReward;
    public static int quickMatchReward;
    public static int tournamentReward;
    public static int penaltiesReward;

    // Base prices (ObjectsInGame)
    public static int multiMatchPrice;
    public static int formationVideoPrice = 1500;
    public static int formationHcPrice = 5;

    /// <summary>
    /// Store product that removes the ads (the one MainMenuManager.PurchaseNoAds buys).
    /// </summary>
    public static string noAdsId = "no_ads_worldcaps";

    /// <summary>
    /// True while the special offer clock of the team packs runs.
    /// </summary>
    public static bool isTeamPackOfferActive;

    public static bool isEnded;

    /// <summary>
    /// Sent-off pieces of each side, one slot a piece (unitIndex - 1), 1 when sent off, and how many
    /// are off.
    /// </summary>
    public static int[] offCapsPlayerOne = new int[5];
    public static int[] offCapsPlayerTwo = new int[5];
    public static int totalOffCapsPlayerOne;
    public static int totalOffCapsPlayerTwo;

    public static bool CheckInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void UnlockTournament(int idx)
    {
        PlayerPrefs.SetInt("TournamentUnlocked_" + idx, 1);
    }

    public static bool IsTournamentUnlocked(int idx)
    {
        return PlayerPrefs.GetInt("TournamentUnlocked_" + idx, 0) == 1;
    }
}
