/*
 * Drives the game's start and main menu end to end: each test launches the host, acts through
 * named buttons or through inspector fields written with Host.Set, lets time pass with Host.Wait,
 * and then checks labels, saved player data, PlayerPrefs and logged service calls. The Engine
 * collection puts every test here in one xUnit collection, so they do not run in parallel over the
 * shared engine. Where a step reloads a scene, as the language or Season buttons do, a longer wait
 * comes before the scene name or panels are read. Coin checks are built from StartCoins plus the
 * rewards earned within the same test.
 */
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
        // A fresh launch must grant a team, so the index is at least zero; the StoryManager test
        // below expects -1 instead.
        int team = GiftTeam();
        Assert.True(team >= 0);
        Assert.True(Host.Find("messagesLocker").activeInHierarchy);
        Assert.Contains(TeamsManager.GetTeamByIndex(0, team).teamName, Text("descLabel"));
        // The version 7.0 bonus is in the coins shown.
        Assert.Equal("Version 7.0", Text("versionInfoLabel"));
        // N0 formats with group separators and no decimals, so a balance of 1500 must read 1,500
        // in the current culture.
        Assert.Equal(StartCoins.ToString("N0"), Text("currentScValueLabel"));
        Assert.Equal("5", Text("currentHcValueLabel"));
        Assert.True(FilesOperations.IsFormationAvailable(0));
        Assert.True(FilesOperations.IsFormationAvailable(4));
        Assert.Equal(1, Player().playerTickets);
    }

    [Fact]
    public void SecondLaunchGivesNoGiftsAndKeepsTheCoins()
    {
        Launch();
        // The amount is written before the flag that applies it, so the flag adds the 300; the
        // inspector test keeps the same value-then-flag order.
        Host.Set("ObjectsInGame", "ObjectsInGame.amount", "300");
        Host.Set("ObjectsInGame", "ObjectsInGame.setPlayerSoftCoins", "true");
        Host.Wait(0.5f);
        // The saved coins must outlive this reset, since the second Launch is checked as a
        // returning one.
        EngineHost.Reset();
        Launch();
        Assert.False(Host.Find("messagesLocker").activeInHierarchy);
        // The version bonus is paid once.
        Assert.Equal((StartCoins + 300).ToString("N0"), Text("currentScValueLabel"));
        Assert.Equal(5, Player().playerHardCoins);
        Assert.Equal(1, Player().playerTickets);
    }

    [Fact]
    public void LanguageButtonsSaveTheChoiceAndReloadTheMenu()
    {
        Launch();
        Assert.True(Host.Click("btnOptions"));
        // A video reward earned before the language switch lets the coin check afterwards show the
        // balance survives the reload.
        Host.Click("btnVideoReward_1");
        Assert.True(Host.Click("btnSpanish"));
        Host.Wait(1f);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
        // The default 1 is returned only if the key is missing, so reading 2 shows the Spanish
        // choice was saved.
        Assert.Equal(2, PlayerPrefs.GetInt("LanguageSelected", 1));
        Assert.Equal("Tú", Player().playerName);
        Assert.Equal(StartCoins + GlobalConfiguration.videoScRewardAmount, Player().playerSoftCoins);
        Host.Click("btnOptions");
        Host.Click("btnRemoveAds");
        Host.Wait(0.5f);
        Assert.StartsWith("Elimina todos los anuncios por ", Text("messageBuy"));
        Assert.Equal("Comprar", Text("btnBuyText"));

        // A language without the sentence gives the English one.
        Assert.Equal("Buy", SentencesReader.instance.Translation(61, 3));
    }

    [Fact]
    public void ServiceButtonsReachTheirServices()
    {
        Launch();
        Host.Click("btnOptions");
        Host.Click("btnVideoReward_1");
        Host.Click("btnVideoReward_2");
        Host.Wait(0.5f);
        // Each video reward adds videoScRewardAmount once, so with an amount of 50 the balance
        // rises by 100.
        Assert.Equal(StartCoins + 2 * GlobalConfiguration.videoScRewardAmount, Player().playerSoftCoins);
        Host.Click("btnLeader");
        Host.Click("btnAchiev");
        // Two taps on the login button must produce both a sign-out and a sign-in in the log.
        Host.Click("btnLoginLogout");
        Host.Click("btnLoginLogout");
        Host.Click("btnMoreGames");
        Host.Click("btnPrivacy");
        Assert.True(Logged("leaderboards shown"));
        Assert.True(Logged("achievements shown"));
        Assert.True(Logged("signed out"));
        Assert.True(Logged("signed in"));
        Assert.True(Logged("OpenURL https://example.com/more-games"));
        Assert.True(Logged("OpenURL https://example.com/privacy-policy"));
        Host.Click("btnRemoveAds");
        Assert.True(Host.Find("noAdsPanel").activeInHierarchy);
        Host.Click("btnBuyNoAds");
        // A purchase that is not paid must fail and leave the translated sentence 45 in the
        // description label.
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
        // The gifted team is chosen so that the shown team data reports a purchase.
        Host.Set("FunctionalTesting", "FunctionalTesting.teamIndex", GiftTeam().ToString());
        Host.Set("FunctionalTesting", "FunctionalTesting.showTeamData", "true");
        Host.Set("DataSupervision", "DataSupervision.readSeasonRecords", "true");
        Host.Wait(0.5f);
        Assert.Equal((StartCoins + 1000).ToString("N0"), Text("currentScValueLabel"));
        Assert.Equal(3, Player().playerTickets);
        Assert.True(GlobalConfiguration.IsTournamentUnlocked(1));
        Assert.True(FilesOperations.IsFormationAvailable(2));
        Assert.Contains("IsPurchased: True", Host.Get("FunctionalTesting", "FunctionalTesting.tdData"));
        // A fresh save has no season records, so the read text reports zero plays.
        Assert.Equal("Played: 0 times.", Host.Get("DataSupervision", "DataSupervision.readText"));

        // This batch undoes the first: the team purchase is cleared, a season is left started at
        // round 13, and the game reset brings soft coins to 0 and locks tournament 1 again.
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
        // Host.Start is used instead of Launch so that a StoryManager is present during the first
        // launch; DontDestroyOnLoad keeps it across scene loads.
        Host.Start();
        UnityEngine.Object.DontDestroyOnLoad(Host.Add<StoryManager>("StoryManager").gameObject);
        Host.Wait(2f);
        Assert.Equal(-1, GiftTeam());
        // Tickets must stay at the default of a new SavedPlayerData, not the 1 a normal first
        // launch gives.
        Assert.Equal(new SavedPlayerData().playerTickets, Player().playerTickets);
        Assert.False(Host.Find("messagesLocker").activeInHierarchy);
        Assert.Equal(StartCoins.ToString("N0"), Text("currentScValueLabel"));
    }

    [Fact]
    public void RewardFlagsArePaidOnceWithTheAd()
    {
        Launch();
        // With both flags set before the ad, one ad pays the video reward plus the flagged soft
        // and hard rewards: with sc 50 and hc 2, soft rises by 100 and hard goes from 5 to 7.
        SerializationManager.SaveFile("IsVideoSc", true);
        SerializationManager.SaveFile("IsVideoHc", true);
        Host.Click("btnOptions");
        Host.Click("btnVideoReward_1");
        Host.Wait(0.5f);
        int sc = GlobalConfiguration.videoScRewardAmount, hc = GlobalConfiguration.videoHcRewardAmount;
        Assert.Equal(StartCoins + sc + sc, Player().playerSoftCoins);
        Assert.Equal(5 + hc, Player().playerHardCoins);
        // The flags are read with a default of true, so a false result shows they were cleared by
        // the payout.
        Assert.False(SerializationManager.ReadFileBool("IsVideoSc", true));
        Assert.False(SerializationManager.ReadFileBool("IsVideoHc", true));
        // With the flags cleared, a second ad pays only the plain soft reward.
        Host.Click("btnVideoReward_1");
        Host.Wait(0.5f);
        Assert.Equal(StartCoins + 3 * sc, Player().playerSoftCoins);
        Assert.Equal(5 + hc, Player().playerHardCoins);
    }

    [Fact]
    public void MenuEnabledAgainAnswersEachTapOnce()
    {
        Launch();
        Click("btnSeason");
        Host.Wait(2f);
        GameObject menu = Host.Find("MainMenuManager");
        // Turning the menu off and on must not double its answers: the single reward and single
        // 1,000 charge below show each tap was handled once.
        menu.SetActive(false);
        menu.SetActive(true);
        Host.Click("btnOptions");
        Click("btnVideoReward_1");
        Host.Wait(0.5f);
        // One step right of two leagues, then back to league 0 and its 1,000 entry paid once.
        Click("seasonBtnRight");
        Host.Wait(1f);
        // One step right from league 0 saves 1 as the last selected season.
        Assert.Equal(1, PlayerPrefs.GetInt("LastSeasonSelected", 0));
        Click("seasonBtnLeft");
        Host.Wait(1f);
        Click("seasonBtnPlay");
        Host.Wait(0.5f);
        // With StartCoins 1000 and a reward of 50, the balance must end at 50: one reward in, one
        // entry fee out.
        Assert.Equal(StartCoins + GlobalConfiguration.videoScRewardAmount - 1000, Player().playerSoftCoins);
    }
}
