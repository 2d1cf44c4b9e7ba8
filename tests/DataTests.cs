using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Saved data, texts and data assets (issue 3): the rules of FilesOperations, SerializationManager
/// and SentencesReader, through the scripts that use them where one does.
/// </summary>
[Collection("Engine")]
public class DataTests : GameTest
{
    static void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Host.Wait(1f);
        Assert.Equal(scene, EngineHost.SceneName);
    }

    static bool Interactable(string name)
    {
        return Host.Find(name).GetComponent<Button>().interactable;
    }

    [Fact]
    public void NothingSavedReadsAsNewRecordsAndNoTeam()
    {
        Assert.Equal("Player", FilesOperations.ReadSavedPlayerData().playerName);
        Assert.Equal(1, FilesOperations.ReadSavedPlayerData().playerTickets);
        Assert.Equal(-1, FilesOperations.ReadTournamentData().touLevel);
        Assert.True(FilesOperations.ReadSavedCoachData().firstTimeRunning);
        Assert.Equal(0, FilesOperations.ReadSeasonRecords(1).seasonTimes);
        Assert.Empty(FilesOperations.ReadTeamTableData());
        Assert.Null(FilesOperations.ReadTeamData(0, 3));
        Assert.False(FilesOperations.IsTournamentStarted());
        Assert.False(FilesOperations.IsSeasonStarted());
        Assert.DoesNotContain(FilesOperations.GetLastModeEnded(), (GameTypes[])Enum.GetValues(typeof(GameTypes)));
        Assert.Equal(-1, FilesOperations.ReadGotoCoinsPanelByIndex());
        Assert.Equal("none", SerializationManager.ReadFileString("ScPopular", "none"));

        // What is saved comes back with its type, in a file a name.
        SerializationManager.SaveFile("SomeNumber", 7);
        Assert.Equal(7, (int)SerializationManager.ReadFileObject("SomeNumber", null));
        TeamData td = new TeamData { matchsPlayed = 4 };
        FilesOperations.SaveTeamData(td, 1, 2);
        Assert.Equal(4, FilesOperations.ReadTeamData(1, 2).matchsPlayed);
        Assert.True(File.Exists(Path.Combine(EngineHost.DataPath, "STeamData_1_2.dat")));
    }

    [Fact]
    public void WithNoSeasonSavedTheSeasonButtonOpensTheSelector()
    {
        Launch();
        Assert.True(Host.Click("btnSeason"));
        Host.Wait(1f);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
        Assert.True(Active("SeasonSelectorPanel"));
    }

    [Fact]
    public void BoughtTeamAndUnlockedFormationReachTheSelectionScreen()
    {
        Launch();
        Assert.True(Host.Click("btnQuickMatch"));
        Host.Wait(3f);
        Assert.Equal("2.0_Config-c#", EngineHost.SceneName);

        Host.Click("leagueRightArrowP1");
        Assert.Equal("Southern Cup", Text("leagueNameP1"));
        Assert.True(Active("leagueLockerP1"));

        // What the shop saves for a bought team and a bought formation.
        FilesOperations.SetTeamPurchased(1, 3);
        FilesOperations.UnlockFormation(2);

        Host.Click("leagueLeftArrowP1");
        Host.Click("leagueRightArrowP1");
        Assert.False(Active("leagueLockerP1"));
        Host.Click("leagueBtnSelectP1");
        Host.Wait(1.5f);
        Assert.Equal("Marina Athletic", Text("teamNameP1"));
        Assert.False(Active("teamLockerP1"));
        Assert.True(Interactable("teamBtnFormationP1"));

        Host.Click("teamBtnFormationP1");
        Host.Wait(1.5f);
        Host.Click("formRightArrowP1");
        Assert.True(Active("formLockerP1"));
        Assert.False(Interactable("btnPlay"));
        Host.Click("formRightArrowP1");
        Assert.Equal("1-3", Text("formNameP1"));
        Assert.False(Active("formLockerP1"));
        Assert.True(Interactable("btnPlay"));
    }

    [Fact]
    public void ALeagueOpensForCompetitionsWithItsFirstTeam()
    {
        Launch();
        SeasonSelector selector = Host.Find("MainMenuManager").GetComponent<SeasonSelector>();
        Host.Click("btnSeason");
        Host.Wait(1.5f);
        Host.Click("seasonBtnRight");
        Host.Wait(1f);
        Assert.True(Active("SeasonLocked"));
        Assert.False(Interactable("seasonBtnPlay"));

        FilesOperations.SetTeamPurchased(1, 6);
        selector.LoadData();
        Assert.False(Active("SeasonLocked"));
        Assert.True(Interactable("seasonBtnPlay"));
        Assert.True(FilesOperations.IsTGCompetitionsAvailable(1));
        Assert.False(FilesOperations.IsTGCompetitionsAvailable(2));
    }

    [Fact]
    public void TheWorldCupDrawFillsTheGroupsOnce()
    {
        Launch();
        Load("2.0_WorldCup-c#");
        List<string> names = Enumerable.Range(0, 8).Select(i => TeamsManager.GetTeamByIndex(0, i).teamName).ToList();
        string[] drawn = DrawnNames();
        Assert.Equal(names.OrderBy(n => n), drawn.OrderBy(n => n));
        Assert.Equal("", Text("WC_C0_Name"));
        Assert.Equal(-1, FilesOperations.GetWorldCupTeamIndex(2, 0));

        Load("2.0_Menu-c#");
        Load("2.0_WorldCup-c#");
        Assert.Equal(drawn, DrawnNames());
    }

    static string[] DrawnNames()
    {
        return new[] { "A0", "A1", "A2", "A3", "B0", "B1", "B2", "B3" }.Select(p => Text("WC_" + p + "_Name")).ToArray();
    }

    [Fact]
    public void ALanguageChangeReachesTheTextsAndEnglishFillsTheGaps()
    {
        Launch();
        OpenNoAdsPanel();
        Assert.StartsWith("Remove all the ads for ", Text("messageBuy"));

        Assert.True(Host.Click("btnSpanish"));
        Host.Wait(2f);
        Assert.Equal(2, PlayerPrefs.GetInt("LanguageSelected", 1));
        OpenNoAdsPanel();
        Assert.StartsWith("Elimina todos los anuncios por ", Text("messageBuy"));
        Assert.Equal("Comprar", Text("btnBuyText"));

        // A language without the sentence gives the English one.
        Assert.Equal("Buy", SentencesReader.instance.Translation(61, 3));
        Assert.Equal("Buy", SentencesReader.instance.Translation(61, 1));
    }

    static void OpenNoAdsPanel()
    {
        Assert.True(Host.Click("btnOptions"));
        Assert.True(Host.Click("btnRemoveAds"));
        Host.Wait(0.5f);
    }

    [Fact]
    public void ALostModeIsToldOnce()
    {
        FilesOperations.SetLastModeLost(GameTypes.FakeMulti);
        Launch();
        Assert.Equal("You lost the online match. Try again!", Text("descLabel"));
        Assert.True(Active("MultiplayerSelectorPanel"));

        Load("2.0_Menu-c#");
        Assert.False(Active("MultiplayerSelectorPanel"));
    }

    [Fact]
    public void TheSeasonFixturesAreADoubleRoundRobin()
    {
        HashSet<(int, int)> played = new HashSet<(int, int)>();
        for (int round = 0; round < 14; round++)
        {
            List<Vector2> matches = FilesOperations.ReadListMatches(round);
            Assert.Equal(Enumerable.Range(0, 8), matches.SelectMany(m => new[] { (int)m.x, (int)m.y }).OrderBy(t => t));
            foreach (Vector2 m in matches)
                Assert.True(played.Add(((int)m.x, (int)m.y)));
        }
        Assert.Equal(56, played.Count);
    }
}
