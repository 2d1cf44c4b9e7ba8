using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The match (issue 6): quick match, two players, penalties and the in-match actions, each from a
/// fresh launch through the host's scenes (menu → config → match), then the rules under them.
/// </summary>
[Collection("Engine")]
public class MatchTests : GameTest
{
    public MatchTests()
    {
        Launch(3f);
    }

    // ---- helpers ----

    /// <summary>The match has given its first turn (its private isGameStarted, which the inspector doesn't show).</summary>
    static bool Started()
    {
        return (bool)typeof(GlobalGameManager).GetField("isGameStarted", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Match());
    }

    static string Flags()
    {
        return "turn " + GlobalGameManager.playersTurn + " can " + PlayerControllerMulti.canShoot + " ready " + GlobalGameManager.isPlayerReady
            + GlobalGameManager.isOpponentReady + " changing " + GlobalGameManager.isChangingTurn + " shot " + GlobalGameManager.shootHappened
            + " goal " + GlobalGameManager.goalHappened + " scene " + EngineHost.SceneName + " t " + Text("timeLabel");
    }

    /// <summary>The ball put into the named goal trigger, as a shot that crossed the line.</summary>
    static void BallInto(string goal)
    {
        GameObject ball = Host.Find("Ball");
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ball.transform.position = Pos(goal);
        Host.Wait(0.1f);
    }

    static void Config(params string[] buttons)
    {
        foreach (string b in buttons)
        {
            Assert.True(Host.Click(b), b);
            Host.Wait(1.5f);
        }
    }

    /// <summary>Menu → config (gift team, formation) → rewarded stats "no thanks" → the game.</summary>
    static void ToQuickMatch(GameRules rule = GameRules.Normal, bool video = false)
    {
        Assert.True(Host.Click("btnQuickMatch"));
        Host.Wait(1f);
        Assert.Equal("2.0_Config-c#", EngineHost.SceneName);
        if (rule != GameRules.Normal)
        {
            // As the inspector would: the match data the config screen will save.
            NextMatchData nmd = FilesOperations.ReadNextMatchData();
            nmd.gr = rule;
            Host.Set("SelectionMainController", "SelectionMainController.matchData", nmd);
        }
        Config("leagueBtnSelectP1", "teamBtnFormationP1", "btnPlay");
        Host.Wait(2f);
        Assert.True(Active("rewStatsPanel"));
        if (video)
        {
            // The video maxes the strength for this match; the thanks panel shows it first.
            Assert.True(Host.Click("btnStrVideo"));
            Assert.True(Active("rewThanksPanel"));
            Assert.Equal(10f, FilesOperations.ReadNextMatchData().p1TeamPower);
            Host.Wait(5.5f);
        }
        else
        {
            Assert.True(Host.Click("btnNoThanks"));
            Host.Wait(0.5f);
        }
        Assert.Equal("2.0_Game-c#", EngineHost.SceneName);
        Assert.True(WaitFor(Started, 10f));
    }

    // ---- jobs ----

    [Fact]
    public void QuickMatchIsPlayedToTheClockAndSaved()
    {
        ToQuickMatch();
        Assert.True(WaitFor(PlayerTurn, 20f), Flags());
        // A forward's glancing shot past the CPU's keeper scores from the kick-off.
        Assert.True(Host.Drag("Player4", -4.557f, 3.651f));
        Assert.True(WaitFor(() => Text("playerGoalsLabel") == "1", 3f));

        // The CPU's turn follows, and it shoots one of its pieces.
        Assert.True(WaitFor(() => GlobalGameManager.opponentsTurn && !GlobalGameManager.goalHappened, 15f));
        Vector3[] cpu = Enumerable.Range(1, 5).Select(i => Pos("Opponent" + i)).ToArray();
        Assert.True(WaitFor(() => Enumerable.Range(1, 5).Any(i => Pos("Opponent" + i) != cpu[i - 1]), 8f));

        // More goals for the player, shown; then the clock runs out.
        for (int g = 2; g <= 3; g++)
        {
            Assert.True(WaitFor(() => !GlobalGameManager.goalHappened && Host.Find("Ball").GetComponent<BallManager>().isReadyToStart, 10f));
            BallInto("OpponentGoal");
            Host.Wait(0.5f);
        }
        Assert.True(WaitFor(() => GlobalGameManager.gameIsFinished, 70f));
        Host.Wait(1.5f);
        Assert.Equal("00 : 00", Text("timeLabel"));
        Assert.True(Active("gameResultLocker"));
        SavedPlayerData spd = Player();
        Assert.Equal(1, spd.spWon + spd.spLose + spd.spDraw);
        Assert.Equal(1, spd.spWon);
        Assert.True(spd.gf >= 3);
        Assert.Equal(SentencesReader.instance.Translation(157), Text("statusLabel"));
        Assert.Equal(GlobalConfiguration.quickMatchReward, spd.addedPlayerSoftCoins);
        NextMatchData nmd = FilesOperations.ReadNextMatchData();
        TeamData td = FilesOperations.ReadTeamData(nmd.p1TeamGroup, nmd.p1Team);
        Assert.Equal(1, td.matchsPlayed);
        Assert.Equal(1, td.matchsWon);

        // Back in the menu the reward reaches the coins.
        int coins = spd.playerSoftCoins;
        Assert.True(Host.Click("btnMultiFunction"));
        Host.Wait(2f);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
        Assert.Equal(coins + GlobalConfiguration.quickMatchReward, Player().playerSoftCoins);
    }

    [Fact]
    public void TwoPlayersBothShootAndNoCpuPlays()
    {
        // Player two plays another team held, upgraded three times: of another power.
        FilesOperations.SaveTeamData(new TeamData { isPurchased = true, currentStatsEvoIndex = 2 }, 0, (GiftTeam() + 1) % 8);
        Assert.True(Host.Click("btnTwoPlayers"));
        Host.Wait(1f);
        // Player one keeps the first formation (2-2); player two goes left to the other one held (1-2-1).
        Config("leagueBtnSelectP1", "teamBtnFormationP1", "leagueBtnSelectP2", "teamRightArrowP2", "teamBtnFormationP2", "formLeftArrowP2");
        Assert.Equal("1-2-1", Text("formNameP2"));
        Config("btnPlay");
        Host.Wait(1f);
        Assert.Equal("2.0_Game-c#", EngineHost.SceneName);
        Assert.False(Active("Opponent1"));
        Assert.False(Active("opponentAI"));
        Assert.True(WaitFor(Started, 10f));

        Assert.True(WaitFor(PlayerTurn, 20f), Flags());
        InFormation("Player", 0, 1);
        InFormation("SecondPlayer", 4, -1);
        Shoot("Player4", Pos("Ball"));
        float v1 = Host.Find("Player4").GetComponent<Rigidbody>().velocity.magnitude;
        Assert.True(WaitFor(() => GlobalGameManager.opponentsTurn && !GlobalGameManager.isChangingTurn, 6f));
        // Player one's pieces can't move on player two's turn.
        Vector3 p1 = Pos("Player2");
        Shoot("Player2", Pos("Ball"));
        Assert.Equal(p1, Pos("Player2"));
        Vector3 p2 = Pos("SecondPlayer4");
        Shoot("SecondPlayer4", Pos("Ball"));
        // The same pull shoots with each side's own team power.
        float v2 = Host.Find("SecondPlayer4").GetComponent<Rigidbody>().velocity.magnitude;
        Assert.NotEqual(GlobalGameManager.p1TeamPower, GlobalGameManager.p2TeamPower);
        Assert.Equal((1 + GlobalGameManager.p2TeamPower / 50f) / (1 + GlobalGameManager.p1TeamPower / 50f), v2 / v1, 3);
        Host.Wait(0.3f);
        Assert.NotEqual(p2, Pos("SecondPlayer4"));

        // Player two's foul: its pieces walk back into the foul formation on their own half.
        EventManager.CallFoul(false);
        RestartedWithTheBallOnItsSpot();
        InFormation("SecondPlayer", 4, -1);
        InFormation("Player", 0, 1);
        Assert.True(WaitFor(() => GlobalGameManager.playersTurn, 6f));
    }

    [Fact]
    public void TwoPlayersSetUpKeepsEachPlayersOwnPicks()
    {
        // Saved match data with player two in league 1: its panel shows league 1's team.
        FilesOperations.SaveNextMatchData(new NextMatchData { gameMode = 2, p2TeamGroup = 1, p2Team = 5 });
        UnityEngine.SceneManagement.SceneManager.LoadScene("2.0_Config-c#");
        Host.Wait(1f);
        Assert.Equal(TeamsManager.GetTeamByIndex(1, 5).teamName, Text("teamNameP2"));

        // Enabled again, each arrow moves its own player's league one step.
        SelectionMainController smc = UnityEngine.Object.FindObjectOfType<SelectionMainController>();
        smc.enabled = false;
        smc.enabled = true;
        string league1 = TeamsGroupsManager.GetTeamsGroupByIndex(1).teamsGroupName;
        Click("leagueRightArrowP2");
        Click("leagueRightArrowP1");
        Assert.Equal(league1, Text("leagueNameP2"));
        Assert.Equal(league1, Text("leagueNameP1"));
        Click("leagueLeftArrowP1");
        Click("leagueLeftArrowP2");

        // Player two confirms first; a stadium arrow leaves player one's team cursor as it was.
        Config("leagueBtnSelectP2", "leagueBtnSelectP1");
        int gift = GiftTeam();
        Click(gift == 1 ? "stadLeftArrow" : "stadRightArrow");
        Click("teamRightArrowP1");
        Assert.Equal(TeamsManager.GetTeamByIndex(0, (gift + 1) % 8).teamName, Text("teamNameP1"));
        Click("teamLeftArrowP1");
        Click("btnPlay");
        // Player two's own pick is played, not a drawn opponent.
        Assert.Equal(gift, FilesOperations.ReadNextMatchData().p2Team);
    }

    [Fact]
    public void PenaltiesAreKickedToTheEndAndSaved()
    {
        Assert.True(Host.Click("btnPenalties"));
        Host.Wait(1f);
        Config("leagueBtnSelectP1", "btnPlay");
        Host.Wait(1f);
        Assert.Equal("2.0_Penalty-c#", EngineHost.SceneName);
        Assert.Equal(GlobalGameManager.penaltyKickBallPosition, Pos("Ball"));
        Assert.True(WaitFor(Started, 10f));
        // A piece waiting on the bench can't be dragged into a kick.
        Vector3 waiting = Pos("Player3");
        Assert.True(Host.Drag("Player3", waiting.x - 2f, waiting.y - 2f));
        Assert.Equal(waiting, Pos("Player3"));

        int kicks = 0;
        while (!GlobalGameManager.gameIsFinished && kicks < 30)
        {
            Assert.True(WaitFor(() => GlobalGameManager.gameIsFinished || PlayerTurn(), 30f));
            if (GlobalGameManager.gameIsFinished) break;
            // The kicker is the player's piece behind the spot; aim past the keeper.
            string kicker = Enumerable.Range(1, 5).Select(i => "Player" + i).First(n => Pos(n).x > 0f && Pos(n).x < 4f);
            float keeperY = Enumerable.Range(1, 5).Select(i => Pos("Opponent" + i)).First(p => p.x > 8f).y;
            Shoot(kicker, new Vector3(Pos("Ball").x, keeperY > -0.9f ? -1.5f : -0.3f, 0f), 3f);
            kicks++;
            Assert.True(WaitFor(() => !GlobalGameManager.playersTurn || GlobalGameManager.gameIsFinished, 10f));
        }
        Assert.True(GlobalGameManager.gameIsFinished);
        Assert.True(kicks >= 5);
        Assert.NotEqual(PenaltyController.playerGoals, PenaltyController.opponentGoals);
        Assert.Equal(PenaltyController.playerGoals.ToString(), Text("playerTallyLabel"));
        Host.Wait(1.5f);
        Assert.True(Active("gameResultLocker"));
        SavedPlayerData spd = Player();
        Assert.Equal(PenaltyController.playerGoals > PenaltyController.opponentGoals ? 1 : 0, spd.pWon);
        Assert.Equal(1, spd.pWon + spd.pLose);
        Assert.Equal(0, spd.gf + spd.ga);
        Assert.True(Host.Click("btnMultiFunction"));
        Host.Wait(1f);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
    }

    [Fact]
    public void InMatchFormationPauseExtraTimeAndQuit()
    {
        ToQuickMatch();
        Assert.True(WaitFor(PlayerTurn, 20f), Flags());

        // Change formation: the popup pauses; the choice waits for the next reposition.
        Assert.True(Host.Click("btnChangeFormation"));
        Assert.True(Active("changeFormationGroup"));
        Assert.True(Time.timeScale < 0.001f);
        string before = Text("changeFormationLabel");
        Assert.True(Host.Click("btnRightArrow"));
        Assert.NotEqual(before, Text("changeFormationLabel"));
        Assert.True(Host.Click("btnApplyFormation"));
        Assert.Equal(1f, Time.timeScale);
        int chosen = GlobalGameManager.p1Formation;
        Assert.Equal(chosen, FilesOperations.ReadNextMatchData().p1Formation);
        Vector3 spot = FormationsManager.GetFormationPositions(chosen, 3);
        Assert.NotEqual(spot.x, Pos("Player4").x, 2);
        BallInto("OpponentGoal");
        Assert.True(WaitFor(() => GlobalGameManager.isPlayerReady && !GlobalGameManager.goalHappened, 10f));
        Assert.Equal(spot.x, Pos("Player4").x, 2);
        Assert.Equal(spot.y, Pos("Player4").y, 2);

        // Pause and continue.
        Assert.True(Host.Click("btnPause"));
        Assert.True(Active("pauseGroup"));
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(Host.Click("btnContinue"));
        Assert.False(Active("pauseGroup"));
        Assert.Equal(1f, Time.timeScale);

        // Quit: recorded as lost 0-3.
        Host.Click("btnPause");
        Assert.True(Host.Click("btnMenu"));
        Assert.True(Active("loseAlertGroup"));
        Assert.True(Host.Click("btnConfirmMenu"));
        Host.Wait(1.5f);
        Assert.Equal("3", Text("opponentGoalsLabel"));
        Assert.True(Active("gameResultLocker"));
        Assert.Equal(1, Player().spLose);
        Assert.Equal(3, Player().ga);

        // Extra time after the video: the match again, golden goal, no clock.
        Assert.True(Host.Click("btnExtraTime"));
        Host.Wait(0.5f);
        Assert.Equal("2.0_Game-c#", EngineHost.SceneName);
        Assert.Equal(-1f, GlobalGameManager.timerLimit);
        Assert.Equal(1, GlobalGameManager.goalLimit);
        Assert.True(WaitFor(() => GlobalGameManager.isReady, 10f));
        Host.Wait(3f);
        BallInto("OpponentGoal");
        Assert.True(WaitFor(() => GlobalGameManager.gameIsFinished, 3f));
    }

    // ---- rules ----

    [Fact]
    public void TheTurnPassesWhenItsTimeRunsOut()
    {
        ToQuickMatch();
        Assert.True(WaitFor(PlayerTurn, 20f), Flags());
        float time = GlobalConfiguration.baseShootTime + FilesOperations.ReadNextMatchData().p1TeamTime - 0.1f;
        Host.Wait(time - 0.5f);
        Assert.True(GlobalGameManager.playersTurn);
        Host.Wait(1f);
        Assert.True(GlobalGameManager.opponentsTurn);
        Assert.Contains(EngineHost.Log, l => l.Contains("tiempo agotado"));
    }

    [Fact]
    public void AGoalIsCountedOnce()
    {
        ToQuickMatch(GameRules.Normal, true);
        Assert.Equal(10f, GlobalGameManager.p1TeamPower);
        BallInto("OpponentGoal");
        BallInto("OpponentGoal");
        Host.Wait(0.5f);
        Assert.Equal("1", Text("playerGoalsLabel"));
        Assert.Equal(GlobalGameManager.ballStartingPosition, Pos("Ball"));
        // The ball is ready only once both sides have walked back into formation.
        BallManager ball = Host.Find("Ball").GetComponent<BallManager>();
        Assert.True(WaitFor(() => ball.isReadyToStart, 5f));
        Assert.True(GlobalGameManager.isPlayerReady && GlobalGameManager.isOpponentReady);
        Assert.Equal(GlobalGameManager.ballStartingPosition, Pos("Ball"));
        // The conceding side kicks off.
        Assert.True(WaitFor(() => !GlobalGameManager.goalHappened, 10f));
        Assert.True(WaitFor(() => GlobalGameManager.opponentsTurn, 5f));
    }

    [Fact]
    public void TheGoalLimitEndsTheMatch()
    {
        ToQuickMatch(GameRules.OneGoal);
        Assert.Equal(-1f, GlobalGameManager.timerLimit);
        BallInto("PlayerGoal");
        Assert.True(WaitFor(() => GlobalGameManager.gameIsFinished, 2f));
        Host.Wait(1.5f);
        Assert.Equal(SentencesReader.instance.Translation(158), Text("statusLabel"));
        Assert.Equal(1, Player().spLose);
    }

    [Fact]
    public void TheShootOutGoesToSuddenDeath()
    {
        Assert.True(Host.Click("btnPenalties"));
        Host.Wait(1f);
        Config("leagueBtnSelectP1", "btnPlay");
        Host.Wait(1f);
        Assert.Equal("2.0_Penalty-c#", EngineHost.SceneName);
        Assert.True(WaitFor(Started, 10f));
        // Every kick of the first five each goes in, then the player scores and the CPU misses.
        for (int k = 1; k <= 6; k++)
        {
            Assert.True(WaitFor(PlayerTurn, 20f));
            string kicker = Enumerable.Range(1, 5).Select(i => "Player" + i).First(n => Pos(n).x > 0f && Pos(n).x < 4f);
            Shoot(kicker, Pos("OpponentGoal"));
            Host.Wait(0.1f);
            BallInto("OpponentGoal");
            Assert.Equal(k, PenaltyController.playerGoals);
            Assert.False(GlobalGameManager.gameIsFinished);

            Assert.True(WaitFor(() => GlobalGameManager.opponentsTurn && GlobalGameManager.shootHappened, 20f), Flags() + " opp " + GlobalGameManager.opponentsTurn + " goals " + PenaltyController.playerGoals + "-" + PenaltyController.opponentGoals);
            if (k <= 5)
                BallInto("OpponentGoal");
            else
            {
                // A miss: the ball is cleared off the line, out of the kicker's way.
                Host.Find("Ball").GetComponent<Rigidbody>().velocity = Vector3.zero;
                Host.Find("Ball").transform.position = new Vector3(6f, 4f, GlobalGameManager.penaltyKickBallPosition.z);
            }
            Assert.Equal(k <= 5 ? k : 5, PenaltyController.opponentGoals);
            Assert.True(WaitFor(() => GlobalGameManager.playersTurn || GlobalGameManager.gameIsFinished, 10f));
            Assert.Equal(k == 6, GlobalGameManager.gameIsFinished);
        }
        Host.Wait(1.5f);
        Assert.Equal(1, Player().pWon);
        // The win pays the penalties reward, which reaches the coins in the menu.
        Assert.Equal(GlobalConfiguration.penaltiesReward, Player().addedPlayerSoftCoins);
        Assert.True(Host.Click("btnMultiFunction"));
        Host.Wait(2f);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
        Assert.Equal(StartCoins + GlobalConfiguration.penaltiesReward, Player().playerSoftCoins);
    }

    [Fact]
    public void FoulsUnderNoFoulsSendAPieceOff()
    {
        ToQuickMatch(GameRules.NoFouls);
        GlobalGameManager gm = Match();
        OpponentUnitController off = null;
        int restarts = 0;
        for (int turn = 0; turn < 8 && off == null; turn++)
        {
            // On each CPU shot, a player's piece is put in the way of the moving piece.
            Assert.True(WaitFor(() => GlobalGameManager.opponentsTurn && GlobalGameManager.shootHappened, 30f));
            Host.Wait(0.02f);
            OpponentUnitController shooter = Enumerable.Range(1, 5).Select(i => Host.Find("Opponent" + i))
                .OrderByDescending(g => g.GetComponent<Rigidbody>().velocity.magnitude).First().GetComponent<OpponentUnitController>();
            Vector3 v = shooter.GetComponent<Rigidbody>().velocity;
            Host.Find("Player1").transform.position = shooter.transform.position + v.normalized * 1.25f;
            WaitFor(() => gm.anyFoul, 1f);
            if (shooter.isThisPlayerOff)
                off = shooter;
            else if (gm.anyFoul)
            {
                // The restart: the ball is on its spot when play resumes, not pushed by the walk.
                RestartedWithTheBallOnItsSpot();
                restarts++;
            }
            else
                Assert.True(WaitFor(() => !GlobalGameManager.opponentsTurn, 15f));
        }
        Assert.NotNull(off);
        Assert.True(restarts >= GlobalConfiguration.foulsLimit);
        Assert.True(off.foulsCount > GlobalConfiguration.foulsLimit);
        Assert.True(WaitFor(() => Active("refCardLocker"), 0.5f));
        Assert.Equal("refRedCard", Host.Find("refCardImage").GetComponent<Image>().sprite.name);
        Assert.False(off.GetComponent<Collider>().enabled);
        Host.Wait(4f);
        Assert.True(Pos(off.name).y < PitchBuilder.CenterY - PitchBuilder.HalfWidth);
        Assert.Contains(1, GlobalConfiguration.offCapsPlayerTwo);
    }

    [Fact]
    public void ASideOutOfCapsEndsTheMatchOnceWithTheForfeit()
    {
        ToQuickMatch();
        // As the CPU's fifth piece sent off reports it.
        Match().NoMoreCapsOnTeam(false);
        Assert.True(GlobalGameManager.gameIsFinished);
        Assert.True(WaitFor(() => Active("gameResultLocker"), 3f));
        Assert.Equal("3", Text("playerGoalsLabel"));
        Assert.Equal(1, Player().spWon);
    }

    [Fact]
    public void AQuitDuringAFoulRestartStillEndsTheRestart()
    {
        ToQuickMatch();
        Assert.True(WaitFor(PlayerTurn, 20f), Flags());
        Shoot("Player4", Pos("Ball"));
        EventManager.CallFoul(true);
        Host.Wait(1f);
        Click("btnPause");
        Click("btnMenu");
        Click("btnConfirmMenu");
        Referee referee = Host.Find("Referee").GetComponent<Referee>();
        Assert.True(WaitFor(() => !Match().anyFoul && referee.refEnds, 10f));
    }

    [Fact]
    public void APieceThatCrossedAnotherTriggerIsStillPushedOutOfTheGoal()
    {
        ToQuickMatch();
        Assert.True(WaitFor(PlayerTurn, 20f), Flags());
        // A trigger zone on the pitch, such as RuleOne's, that the piece passes first.
        GameObject zone = new GameObject("Zone");
        zone.AddComponent<BoxCollider>().isTrigger = true;
        zone.transform.position = Pos("Player1");
        Host.Wait(0.1f);
        Host.Find("Player1").transform.position = Pos("PlayerGoal");
        Host.Wait(0.6f);
        Assert.True(Host.Find("Player1").GetComponent<Rigidbody>().velocity.x > 0f);
    }

    [Fact]
    public void NoFoulsShowsTheCpuFoulLedsAgainstAnotherLeague()
    {
        NextMatchData nmd = FilesOperations.ReadNextMatchData();
        nmd.gameMode = 1;
        nmd.gr = GameRules.NoFouls;
        nmd.p2TeamGroup = 1;
        FilesOperations.SaveNextMatchData(nmd);
        UnityEngine.SceneManagement.SceneManager.LoadScene("2.0_Game-c#");
        Host.Wait(0.5f);
        Assert.True(Host.Find("Opponent1").GetComponent<OpponentUnitController>().foulsParent.activeSelf);
    }
}
