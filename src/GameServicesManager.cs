using UnityEngine;
using EasyMobile;

/// <summary>
/// Game services manager (leaderboards Goaler, Defender, Leagues, Tournaments and achievements),
/// created in the logo scene and kept across scenes.
/// </summary>
public class GameServicesManager : MonoBehaviour {
    public static GameServicesManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (!GameServices.IsInitialized())
            GameServices.Init();
    }

    public void SubmitScore(string leaderboard, long score)
    {
        GameServices.ReportScore(score, leaderboard);
    }

    public void ShowLeaderboards()
    {
        GameServices.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        GameServices.ShowAchievementsUI();
    }
}
