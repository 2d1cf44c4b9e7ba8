/*
 * Checks that what FilesOperations saves reaches the menu and config screens, and that the saved
 * season fixtures are consistent. Each test writes data straight through FilesOperations, the way
 * the shop or a finished match would, then makes the screens read it again and checks their
 * lockers, buttons and labels. Load and Interactable are small helpers over the shared Host
 * lookups.
 */
using System.Collections.Generic;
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
    /// <summary>
    /// Waits one second after loading and checks the scene name, so a load that never finished
    /// fails here and not in a later lookup.
    /// </summary>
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

        // Stepping away and back makes the league panel draw again, now from the saved purchase,
        // so its locker disappears.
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
        // The first step lands on a formation that is still locked and Play is disabled; the
        // second reaches the formation unlocked above, and Play is enabled again.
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
        // Reading the data again makes the season panel show the team saved after it opened.
        selector.LoadData();
        Assert.False(Active("SeasonLocked"));
        Assert.True(Interactable("seasonBtnPlay"));
        // Buying a team in league 1 opens competitions for league 1 only, not league 2.
        Assert.True(FilesOperations.IsTGCompetitionsAvailable(1));
        Assert.False(FilesOperations.IsTGCompetitionsAvailable(2));
    }

    [Fact]
    public void ALostModeIsToldOnce()
    {
        // This is saved before launch so the menu reads it at start. Loading the menu again no
        // longer shows the panel, so the notice is given only once.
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
        // Each of the 14 rounds pairs all eight teams 0–7 exactly once, which is four matches. 14
        // × 4 = 56 = 8 × 7 distinct ordered pairs, so each pair meets once home and once away.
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
