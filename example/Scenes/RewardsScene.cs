/*
 * Builds the results screen's objects and hands each one to a RewardsManager field. The four
 * groups are CanvasGroup objects that Group deactivates, so none shows until the manager turns one
 * on. Their texts, images and toggles are their children, so these are hidden along with them. Two
 * labels get translated text while the scene is built, so SentencesReader.instance must be set up
 * before Build runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2.0_Rewards-c#: RewardsManager with its audio, its groups (tournament, season, season lost,
/// multiplayer; hidden until it shows one), the tournament's five rule toggles in GameRules order,
/// the trophies and the Claim/Menu, Double and Menu buttons.
/// </summary>
public static class RewardsScene
{
    public static void Build()
    {
        RewardsManager rm = Host.Add<RewardsManager>("RewardsManager");
        rm.gameObject.AddComponent<AudioSource>();

        rm.btnMultiFunction = Host.Add<Button>("btnMultiFunction", rm.gameObject);
        // The scene's own texts, which the manager changes only for a tournament or a loss.
        rm.btnMultiFunctionLabel = Host.Add<Text>("btnMultiFunctionLabel", rm.btnMultiFunction.gameObject);
        // This translation is read at build time and stays as the button's text unless the manager
        // sets another.
        rm.btnMultiFunctionLabel.text = SentencesReader.instance.Translation(82, -1);
        rm.btnDouble = Host.Add<Button>("btnDouble", rm.gameObject);
        rm.btnMenu = Host.Add<Button>("btnMenu", rm.gameObject);
        rm.teamImage = Host.Add<Image>("TeamImage", rm.gameObject);

        rm.touRewardGroup = Group("TournamentRewardGroup");
        GameObject tou = rm.touRewardGroup.gameObject;
        rm.touToggles = new List<GameObject>();
        for (int i = 0; i < 5; i++)
            rm.touToggles.Add(Host.Add<Toggle>("TourRule_" + (GameRules)i, tou).gameObject);
        rm.touTitleLabel = Host.Add<Text>("TourTitle", tou);
        rm.touDescLabel = Host.Add<Text>("TourDesc", tou);
        rm.prizeLabel = Host.Add<Text>("TourPrize", tou);
        rm.prizeIcon = Host.Add<Image>("TourPrizeIcon", tou);
        rm.touName = Host.Add<Text>("TourName", tou);
        rm.touIcon = Host.Add<Image>("TourIcon", tou);

        rm.seaRewardGroup = Group("SeasonRewardGroup");
        GameObject sea = rm.seaRewardGroup.gameObject;
        rm.winnerTeamIcon = Host.Add<Image>("SeasonWinnerIcon", sea);
        rm.rewardsMessage = Host.Add<Text>("SeasonMessage", sea);
        rm.priceAmountLabel = Host.Add<Text>("SeasonPrize", sea);
        rm.hcScIcon = Host.Add<Image>("SeasonPrizeIcon", sea);
        rm.tglSeasonWinner = Host.Add<Toggle>("tglSeasonWinner", sea);
        rm.tglWinAllMatches = Host.Add<Toggle>("tglWinAllMatches", sea);
        rm.tglGoaler = Host.Add<Toggle>("tglGoaler", sea);
        rm.tglDefender = Host.Add<Toggle>("tglDefender", sea);

        // The season-lost group gets no children here; only its CanvasGroup object is built.
        rm.seaLoseGroup = Group("SeasonLoseGroup");

        rm.multiRewardGroup = Group("MultiRewardGroup");
        GameObject multi = rm.multiRewardGroup.gameObject;
        rm.multiWinnerTeamIcon = Host.Add<Image>("MultiWinnerIcon", multi);
        rm.multiRewardsMessage = Host.Add<Text>("MultiMessage", multi);
        rm.multiRewardsMessage.text = SentencesReader.instance.Translation(157, -1);
        rm.multiPrizeAmountLabel = Host.Add<Text>("MultiPrize", multi);
        rm.multiHcScIcon = Host.Add<Image>("MultiPrizeIcon", multi);
    }

    static CanvasGroup Group(string name)
    {
        // The object is made with its CanvasGroup and deactivated before it is returned.
        CanvasGroup cg = Host.Add<CanvasGroup>(name);
        cg.gameObject.SetActive(false);
        return cg;
    }
}
