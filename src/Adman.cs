using UnityEngine;
using EasyMobile;

/// <summary>
/// Ads manager, created in the logo scene and kept across scenes. A rewarded ad that completes
/// pays the coins FreeGoldManager flagged before showing it, then raises OnGetReward.
/// </summary>
public class Adman : MonoBehaviour {
    public static Adman instance;

    public delegate void RewardDelegate();
    public static event RewardDelegate OnGetReward;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        Advertising.RewardedAdCompleted -= RewardedAdCompleted;
        Advertising.RewardedAdCompleted += RewardedAdCompleted;
    }

    void OnDisable()
    {
        Advertising.RewardedAdCompleted -= RewardedAdCompleted;
    }

    // The ad service is ready once this object has started; the start scene waits for this.
    void Start()
    {
        EventManager.CallAdmanDone();
    }

    public void ShowRewardedAd()
    {
        Advertising.ShowRewardedAd();
    }

    public bool CheckRewardedAdIsReady()
    {
        return Advertising.IsRewardedAdReady();
    }

    public void HideBanner()
    {
        Advertising.HideBannerAd();
    }

    /// <summary>
    /// The flags are those FreeGoldManager saves before the ad; each is cleared when paid.
    /// </summary>
    void RewardedAdCompleted()
    {
        if (SerializationManager.ReadFileBool("IsVideoSc", false))
        {
            SerializationManager.SaveFile("IsVideoSc", false);
            EventManager.CallAddSoftCoins(GlobalConfiguration.videoScRewardAmount);
        }
        if (SerializationManager.ReadFileBool("IsVideoHc", false))
        {
            SerializationManager.SaveFile("IsVideoHc", false);
            EventManager.CallAddHardCoins(GlobalConfiguration.videoHcRewardAmount);
        }
        if (OnGetReward != null)
            OnGetReward();
    }
}
