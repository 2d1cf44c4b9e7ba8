// Stand-in for the EasyMobile plug-in's Advertising: a rewarded ad is always ready; showing one
// logs it and reports it completed at once. Banners are only logged.
using System;
using UnityEngine;

namespace EasyMobile
{
    public static class Advertising
    {
        public static event Action RewardedAdCompleted;

        public static bool IsRewardedAdReady()
        {
            return true;
        }

        public static void ShowRewardedAd()
        {
            Debug.Log("rewarded ad shown");
            if (RewardedAdCompleted != null)
                RewardedAdCompleted();
        }

        public static void HideBannerAd()
        {
            Debug.Log("banner ad hidden");
        }
    }
}
