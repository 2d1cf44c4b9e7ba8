using EasyMobile;
using UnityEngine;
using Xunit;

/// <summary>
/// The start and the main menu (issue 4): each job from a fresh launch through the host's scenes,
/// then the rules under them.
/// </summary>
[Collection("Engine")]
public class StartTests : GameTest
{
    [Fact]
    public void FreshLaunchReachesTheMenuWithTheGifts()
    {
        Launch();
        int team = GiftTeam();
        Assert.True(team >= 0);
        Assert.True(Host.Find("messagesLocker").activeInHierarchy);
        Assert.Contains(TeamsManager.GetTeamByIndex(0, team).teamName, Text("descLabel"));
        Assert.Equal("2,500", Text("currentScValueLabel"));
        Assert.Equal("5", Text("currentHcValueLabel"));
        Assert.True(FilesOperations.IsFormationAvailable(0));
        Assert.True(FilesOperations.IsFormationAvailable(4));
        Assert.Equal(1, Player().playerTickets);
    }

    [Fact]
    public void SecondLaunchGivesNoGiftsAndKeepsTheCoins()
    {
        Launch();
        Host.Set("ObjectsInGame", "ObjectsInGame.amount", "300");
        Host.Set("ObjectsInGame", "ObjectsInGame.setPlayerSoftCoins", "true");
        Host.Wait(0.5f);
        EngineHost.Reset();
        Launch();
        Assert.False(Host.Find("messagesLocker").activeInHierarchy);
        Assert.Equal("2,800", Text("currentScValueLabel"));
        Assert.Equal(5, Player().playerHardCoins);
        Assert.Equal(1, Player().playerTickets);
    }

    [Theory]
    [InlineData("btnSpanish", 2)]
    [InlineData("btnEnglish", 1)]
    public void LanguageButtonsSaveTheChoiceAndReloadTheMenu(string button, int lang)
    {
        Launch();
        Assert.True(Host.Click("btnOptions"));
        Host.Click("btnVideoReward_1");
        Assert.True(Host.Click(button));
        Host.Wait(1f);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
        Assert.Equal(lang, PlayerPrefs.GetInt("LanguageSelected", 1));
        Assert.Equal(lang == 1 ? "You" : "Tú", Player().playerName);
        Assert.Equal(2500 + GlobalConfiguration.videoScRewardAmount, Player().playerSoftCoins);
        Host.Click("btnOptions");
        Host.Click("btnRemoveAds");
        Host.Wait(0.5f);
        Assert.StartsWith(SentencesReader.instance.Translation(60, lang), Text("messageBuy"));
        Assert.Equal(SentencesReader.instance.Translation(61, lang), Text("btnBuyText"));
    }

    [Fact]
    public void ServiceButtonsReachTheirServices()
    {
        Launch();
        Host.Click("btnOptions");
        Host.Click("btnVideoReward_1");
        Host.Click("btnVideoReward_2");
        Host.Wait(0.5f);
        Assert.Equal(2500 + 2 * GlobalConfiguration.videoScRewardAmount, Player().playerSoftCoins);
        Host.Click("btnLeader");
        Host.Click("btnAchiev");
        Host.Click("btnLoginLogout");
        Host.Click("btnLoginLogout");
        Host.Click("btnMoreGames");
        Host.Click("btnPrivacy");
        Assert.True(Logged("leaderboards shown"));
        Assert.True(Logged("achievements shown"));
        Assert.True(Logged("signed out"));
        Assert.True(Logged("signed in"));
        Assert.True(Logged(Host.Get("MainMenuManager", "ButtonServices.moreGamesUrl")));
        Assert.True(Logged(Host.Get("MainMenuManager", "PrivacyPolicyButton.privacyPolicyUrl")));
        Host.Click("btnRemoveAds");
        Assert.True(Host.Find("noAdsPanel").activeInHierarchy);
        Host.Click("btnBuyNoAds");
        Assert.True(Logged("no_ads_worldcaps failed (unpaid)"));
        Assert.Equal(SentencesReader.instance.Translation(45), Text("descLabel"));
    }

    [Fact]
    public void InspectorToolsActThroughSet()
    {
        Launch();
        Host.Set("ObjectsInGame", "ObjectsInGame.amount", "1000");
        Host.Set("ObjectsInGame", "ObjectsInGame.setPlayerSoftCoins", "true");
        Host.Set("ObjectsInGame", "ObjectsInGame.rouletteTicketsAmount", "3");
        Host.Set("ObjectsInGame", "ObjectsInGame.setRouletteTickets", "true");
        Host.Set("ObjectsInGame", "ObjectsInGame.tournamentIndex", "1");
        Host.Set("ObjectsInGame", "ObjectsInGame.addTournament", "true");
        Host.Set("FunctionalTesting", "FunctionalTesting.formAvailable", "2");
        Host.Set("FunctionalTesting", "FunctionalTesting.unlockFormations", "true");
        Host.Set("FunctionalTesting", "FunctionalTesting.teamIndex", GiftTeam().ToString());
        Host.Set("FunctionalTesting", "FunctionalTesting.showTeamData", "true");
        Host.Set("DataSupervision", "DataSupervision.readSeasonRecords", "true");
        Host.Wait(0.5f);
        Assert.Equal("3,500", Text("currentScValueLabel"));
        Assert.Equal(3, Player().playerTickets);
        Assert.True(GlobalConfiguration.IsTournamentUnlocked(1));
        Assert.True(FilesOperations.IsFormationAvailable(2));
        Assert.Contains("IsPurchased: True", Host.Get("FunctionalTesting", "FunctionalTesting.tdData"));
        Assert.Equal("Played: 0 times.", Host.Get("DataSupervision", "DataSupervision.readText"));

        Host.Set("FunctionalTesting", "FunctionalTesting.eraseTeamData", "true");
        Host.Set("FunctionalTesting", "FunctionalTesting.modifySeasonData", "true");
        Host.Set("ObjectsInGame", "ObjectsInGame.resetGameValues", "true");
        Host.Wait(0.5f);
        Assert.Contains("IsPurchased: False", Host.Get("FunctionalTesting", "FunctionalTesting.tdData"));
        Assert.True(FilesOperations.IsSeasonStarted());
        Assert.Equal(13, FilesOperations.ReadSavedSeasonData().seasonRound);
        Assert.Equal(0, Player().playerSoftCoins);
        Assert.False(GlobalConfiguration.IsTournamentUnlocked(1));

        // The season reset leaves no season under way: the Season button opens the selector.
        Host.Set("ObjectsInGame", "ObjectsInGame.resetSeasonValues", "true");
        Host.Wait(0.5f);
        Click("btnSeason");
        Host.Wait(1f);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
        Assert.True(Active("SeasonSelectorPanel"));
    }

    [Fact]
    public void FirstLaunchWithAStoryManagerGrantsNoTeam()
    {
        Host.Start();
        UnityEngine.Object.DontDestroyOnLoad(Host.Add<StoryManager>("StoryManager").gameObject);
        Host.Wait(2f);
        Assert.Equal(-1, GiftTeam());
        Assert.Equal(new SavedPlayerData().playerTickets, Player().playerTickets);
        Assert.False(Host.Find("messagesLocker").activeInHierarchy);
        Assert.Equal("2,500", Text("currentScValueLabel"));
    }

    [Fact]
    public void RewardFlagsArePaidOnceWithTheAd()
    {
        Launch();
        SerializationManager.SaveFile("IsVideoSc", true);
        SerializationManager.SaveFile("IsVideoHc", true);
        Host.Click("btnOptions");
        Host.Click("btnVideoReward_1");
        Host.Wait(0.5f);
        int sc = GlobalConfiguration.videoScRewardAmount, hc = GlobalConfiguration.videoHcRewardAmount;
        Assert.Equal(2500 + sc + sc, Player().playerSoftCoins);
        Assert.Equal(5 + hc, Player().playerHardCoins);
        Assert.False(SerializationManager.ReadFileBool("IsVideoSc", true));
        Assert.False(SerializationManager.ReadFileBool("IsVideoHc", true));
        Host.Click("btnVideoReward_1");
        Host.Wait(0.5f);
        Assert.Equal(2500 + 3 * sc, Player().playerSoftCoins);
        Assert.Equal(5 + hc, Player().playerHardCoins);
    }

    [Fact]
    public void PurchaseIsAnsweredUnpaidUnlessTheTestMakesTheStorePay()
    {
        Launch();
        bool? answer = null;
        string product = null;
        InAppPurchaseManager.PurchaseDelegate listener = (ok, id) => { answer = ok; product = id; };
        InAppPurchaseManager.OnFinishedPurchase += listener;
        try
        {
            Host.Click("btnOptions");
            Host.Click("btnRemoveAds");
            Host.Click("btnBuyNoAds");
            Assert.False(answer);
            Assert.Equal("no_ads_worldcaps", product);

            InAppPurchasing.SetStorePaysForTests(true);
            answer = null;
            Host.Click("btnBuyNoAds");
            Assert.True(answer);
            Assert.Equal("no_ads_worldcaps", product);
            Assert.Null(InAppPurchaseManager.instance.GetProductById("no_such_product"));
        }
        finally
        {
            InAppPurchaseManager.OnFinishedPurchase -= listener;
        }
    }
}
