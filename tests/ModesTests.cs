/*
 * Drives the game's tournament, season, simulated multiplayer, rewards and World Cup scenes from
 * the menu, then checks the saved files, labels and coin totals they leave behind. The constructor
 * launches the game, so each test starts at the menu. The helpers chain in a fixed order: a mode's
 * selector, then PickTeam, then ShortClock before Play or Start, then Goal, FullTime, WinOnTime or
 * Quit to end the match, then Continue to leave the result screen. Most checks read back
 * FilesOperations saves or static game state, so each read follows the wait that lets the scene
 * write it. The tests share the "Engine" collection, so xUnit runs them one after another rather
 * than in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tournament, season, simulated multiplayer, rewards and World Cup (issue 7): each job from a fresh
/// launch through the host's scenes, then the rules under them. A match is shortened through the
/// game's own calls: a goal as the goal trigger reports it (ManagePostGoal), the clock run out
/// (timerLimit), or the pause menu's quit (a 0-3 loss).
/// </summary>
[Collection("Engine")]
public class ModesTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Launch runs before every Fact and every
    /// InlineData row.
    /// </summary>
    public ModesTests()
    {
        Launch();
    }

    // ---- helpers ----

    static string Say(int id)
    {
        // The localized sentence for the id, so label checks compare against whatever language is
        // loaded rather than against fixed text.
        return SentencesReader.instance.Translation(id, -1);
    }

    static int Coins()
    {
        // Reads the soft coins from the saved player file rather than from a label, so a charge or
        // payout counts only once it has been saved.
        return FilesOperations.ReadSavedPlayerData().playerSoftCoins;
    }

    static void Scene(string name)
    {
        // Fails the test as soon as the host is in another scene, which pins down each step of a
        // scene chain.
        Assert.Equal(name, EngineHost.SceneName);
    }

    /// <summary>The config scene: the gift team with the first formation, then Play.</summary>
    static void PickTeam(string next)
    {
        Host.Wait(3f);
        Scene("2.0_Config-c#");
        // Only the simulated multiplayer config clicks the P1 league button before the formation;
        // the other modes go straight to the formation.
        if (next == "2.0_FakeMultiplayer-c#")
            Click("leagueBtnSelectP1");
        Host.Wait(1.5f);
        Click("teamBtnFormationP1");
        Host.Wait(1.5f);
        Click("btnPlay");
        Host.Wait(3f);
        // After Play, the simulated multiplayer path shows one more prompt, which btnNoThanks
        // closes before the scene check.
        if (next == "2.0_FakeMultiplayer-c#")
        {
            Click("btnNoThanks");
            Host.Wait(2f);
        }
        Scene(next);
    }

    /// <summary>A goal, as the goal trigger reports it; waits for the restart.</summary>
    static void Goal(string side)
    {
        GlobalGameManager gm = Match();
        // The coroutine is started on the game manager itself, as the goal trigger would start it;
        // the 6 s wait covers the post-goal sequence up to the restart.
        gm.StartCoroutine(gm.ManagePostGoal(side));
        Host.Wait(6f);
    }

    /// <summary>The match clock the menu's ObjectsInGame would set, shortened to its least (10 s).</summary>
    static void ShortClock()
    {
        // gameTimer is static, so it has to be set before Play or Start for the match to read the
        // shortened clock.
        GlobalConfiguration.gameTimer = 10f;
    }

    /// <summary>The clock runs out (10 s of play); waits for the result.</summary>
    static void FullTime()
    {
        // 16 s covers the 10 s of play plus 6 s for the end of the match to reach its result.
        Host.Wait(16f);
    }

    /// <summary>The player's goals as the goal trigger reports them, whenever the player is not ahead, until the clock runs out.</summary>
    static void WinOnTime()
    {
        GlobalGameManager gm = Match();
        // Polls every 0.5 s for at most 60 s of game time. It scores only when no goal sequence is
        // running and the player is not ahead, so the player ends one goal up. For example, 0-0
        // gives a goal and 1-0, then it idles; if the opponent equalizes at 1-1, it scores again.
        for (float t = 0f; t < 60f && !GlobalGameManager.gameIsFinished; t += 0.5f)
        {
            if (!GlobalGameManager.goalHappened && int.Parse(Text("playerGoalsLabel")) <= int.Parse(Text("opponentGoalsLabel")))
                gm.StartCoroutine(gm.ManagePostGoal("Player"));
            Host.Wait(0.5f);
        }
        // After the loop stops on gameIsFinished, this wait lets the result screen appear.
        Host.Wait(6f);
    }

    /// <summary>Quits from the pause menu (a 0-3 loss), waits for the result.</summary>
    static void Quit()
    {
        // Pause, menu, then confirm, in that order; the game records the quit as a 0-3 loss.
        Click("btnPause");
        Click("btnMenu");
        Click("btnConfirmMenu");
        Host.Wait(4f);
    }

    static void Continue()
    {
        // btnMultiFunction is the result screen's single button; these tests use it to move on in
        // every mode.
        Click("btnMultiFunction");
        Host.Wait(3f);
    }

    /// <summary>The tournament panel: buys league 0's team pack and then RULE, then picks the team.</summary>
    static void BuyTournament(GameRules rule)
    {
        // The rule button's name is built from the enum name, so GameRules.OneGoal clicks
        // "TourRule_OneGoal".
        Click("btnTournament");
        Host.Wait(2f);
        Click("TourLeague_0");
        Click("TourBtnBuy");
        Host.Wait(1f);
        Click("TourRule_" + rule);
        PickTeam("2.0_Tournament-c#");
    }

    /// <summary>The season selector: pays league 0's season, picks the team.</summary>
    static void StartSeason()
    {
        Click("btnSeason");
        Host.Wait(2f);
        Click("seasonBtnPlay");
        PickTeam("2.0_Season-c#");
    }

    /// <summary>An ended, unclaimed season SSD: the Season button opens its rewards.</summary>
    static void ToSeasonRewards(SavedSeasonData ssd)
    {
        // Both saves come before the click: the ended, unclaimed season together with Season as
        // the last ended mode make the Season button open Rewards instead of the selector.
        FilesOperations.SaveSavedSeasonData(ssd);
        FilesOperations.SetLastModeEnded(GameTypes.Season);
        Click("btnSeason");
        Host.Wait(2f);
        Scene("2.0_Rewards-c#");
    }

    static void PlayRound()
    {
        // The clock is shortened before Play so the match starts with 10 s.
        ShortClock();
        Click("btnPlay");
        Host.Wait(8f);
        Scene("2.0_Game-c#");
    }

    // ---- jobs ----

    [Fact]
    public void TournamentJob_PackRuleTeamBracketThreeWinsAndThePrize()
    {
        Click("btnTournament");
        Host.Wait(2f);
        // The rules panel stays hidden until a league is chosen.
        Assert.False(Host.Find("TourRules").activeInHierarchy);
        Click("TourLeague_0");
        Assert.Equal("Northern League", Text("TourBuyLabel"));
        Assert.Equal("1000", Text("TourBuyPrice"));
        Click("TourBtnBuy");
        Host.Wait(1f);
        Assert.True(GlobalConfiguration.IsTournamentUnlocked(0));
        // Buying league 0's pack takes 1000 at once; the rule's 1000 is charged on entering the
        // bracket, so the total is 2000 by the next check.
        Assert.Equal(StartCoins - 1000, Coins());
        Assert.Equal("1,000", Text("TourRulePrice_Normal"));
        Click("TourRule_Normal");
        PickTeam("2.0_Tournament-c#");
        Assert.Equal(StartCoins - 2000, Coins());
        TournamentData td = FilesOperations.ReadTournamentData();
        Assert.True(td.touPurchased);
        Assert.Equal(GameRules.Normal, td.touGameRules);
        Assert.Equal(0, td.touLevel);
        Assert.Equal(GiftTeam(), td.touPlayerTeam);

        // The back key leads to the menu, whose Tournament button comes back to the bracket.
        Host.Command("key Escape");
        Host.Wait(1f);
        Scene("2.0_Menu-c#");
        Click("btnTournament");
        Host.Wait(3f);
        Scene("2.0_Tournament-c#");

        // Round 1 ends level: replayed as golden goal, which the player scores.
        ShortClock();
        Click("btnStart");
        Host.Wait(8f);
        Scene("2.0_Game-c#");
        // With no goals scored, full time ends 0-0, and the extra 8 s lets the replay start in the
        // same Game scene.
        FullTime();
        Host.Wait(8f);
        Scene("2.0_Game-c#");
        // A goal limit of 1 with timerLimit -1 means the replay has no clock and the first goal
        // wins it.
        Assert.Equal(1, GlobalGameManager.goalLimit);
        Assert.Equal(-1f, GlobalGameManager.timerLimit);
        Goal("Player");
        Continue();
        Scene("2.0_Tournament-c#");
        // Levels 1 and 2 are each won on time. Continue follows only level 1, because after the
        // level 2 win the game moves on to Rewards by itself.
        for (int level = 1; level < 3; level++)
        {
            Assert.Equal(level, FilesOperations.ReadTournamentData().touLevel);
            ShortClock();
            Click("btnStart");
            Host.Wait(8f);
            WinOnTime();
            if (level == 1)
                Continue();
        }
        Scene("2.0_Rewards-c#");
        td = FilesOperations.ReadTournamentData();
        Assert.True(td.touWon && td.touEnded);
        Assert.Equal(Say(38), Text("TourTitle"));
        // The prize is the x component of league 0's reward vector at the index of the chosen
        // rule.
        int prize = (int)TeamsGroupsManager.GetTeamsGroupByIndex(0).teamsGroupsTournRewards[(int)GameRules.Normal].x;
        Assert.Equal(prize.ToString("N0"), Text("TourPrize"));
        // btnDouble pays the prize twice, so with a prize of 5000 the coins end at StartCoins -
        // 2000 + 10000.
        Click("btnDouble");
        Host.Wait(3f);
        Scene("2.0_Menu-c#");
        Assert.Equal(StartCoins - 2000 + 2 * prize, Coins());
    }

    [Fact]
    public void SeasonJob_PayPickPlayTheRoundsAndTheTableFills()
    {
        Click("btnSeason");
        Host.Wait(2f);
        // Sentence 128 with #VAR# replaced by league 0's formatted season price.
        Assert.Equal(Say(128).Replace("#VAR#", "1,000"), Text("SeasonPrice"));
        Click("seasonBtnPlay");
        PickTeam("2.0_Season-c#");
        Assert.Equal(StartCoins - 1000, Coins());
        SavedSeasonData ssd = FilesOperations.ReadSavedSeasonData();
        Assert.Equal(0, ssd.seasonRound);
        Assert.Equal(GiftTeam(), ssd.seasonTeamPlayer);
        // A new season's table holds teams 0 to 7 in index order, and the last row starts at 0
        // points.
        Assert.Equal(Enumerable.Range(0, 8), FilesOperations.ReadTeamTableData().Select(t => t.teamIndex));
        Assert.Equal("0", Text("Row7_Pts"));

        // Each of the two rounds is lost by quitting, and the round counter advances by one each
        // time.
        for (int round = 0; round < 2; round++)
        {
            PlayRound();
            // The saved next match carries mode 3 while a season match is being played.
            Assert.Equal(3, FilesOperations.ReadNextMatchData().gameMode);
            Quit();
            Continue();
            Scene("2.0_Season-c#");
            Assert.Equal(round + 1, FilesOperations.ReadSavedSeasonData().seasonRound);
        }
        TeamTableData mine = FilesOperations.ReadTeamTableData().Single(t => t.teamIndex == GiftTeam());
        // Two 0-3 quits give 2 losses and 6 goals against.
        Assert.Equal(2, mine.lose);
        Assert.Equal(6, mine.goalsAg);
        // Row 0 shows the highest points in the table, so the table is displayed sorted by points.
        Assert.Equal(FilesOperations.ReadTeamTableData().Max(t => t.points).ToString(), Text("Row0_Pts"));
    }

    [Fact]
    public void MultiplayerJob_PayRivalChatWinAndTheReward()
    {
        Click("btnFakeMulti");
        // Entry costs 100 and a win pays 750; the net after the win below is +650.
        Assert.Equal("100", Text("MultiPrice"));
        Assert.Equal("750", Text("MultiReward"));
        Click("btnPurchaseMulti");
        PickTeam("2.0_FakeMultiplayer-c#");
        ShortClock();
        Assert.Equal(StartCoins - 100, Coins());
        Assert.Equal("Rival", Text("RivalName"));
        // The wait covers the rival's presentation before the Game scene loads.
        Host.Wait(6f);
        Scene("2.0_Game-c#");
        Assert.Equal(6, FilesOperations.ReadNextMatchData().gameMode);
        Host.Wait(2f);
        Click("btnOpenChat");
        Host.Wait(1f);
        Click("Happy");
        Host.Wait(1.5f);
        // The chat emote is logged as sent by the player.
        Assert.Contains(EngineHost.Log, l => l.Contains("Happy isPlayer: True"));
        WinOnTime();
        Scene("2.0_Rewards-c#");
        Assert.Equal("750", Text("MultiPrize"));
        Assert.Equal(Say(157), Text("MultiMessage"));
        Continue();
        Scene("2.0_Menu-c#");
        Assert.Equal(StartCoins - 100 + 750, Coins());
    }

    [Fact]
    public void WorldCupJob_TheGroupsShowTheDrawnTeams()
    {
        Click("btnWorldCup");
        Host.Wait(1f);
        Scene("2.0_WorldCup-c#");
        List<string> names = new List<string>();
        // Groups A and B hold four teams each; their eight names match league 0's teams in any
        // order, and group C stays empty.
        foreach (string g in new[] { "A", "B" })
            for (int i = 0; i < 4; i++)
            {
                names.Add(Text("WC_" + g + i + "_Name"));
                Assert.Equal("0", Text("WC_" + g + i + "_Points"));
            }
        Assert.Equal(TeamsManager.GetTeamsInFolder(0).Select(t => t.teamName).OrderBy(n => n), names.OrderBy(n => n));
        Assert.Equal("", Text("WC_C0_Name"));
        // After a full reset and restart, the draw is read back rather than drawn again: names[5]
        // is group B's second slot (A0-A3 take indexes 0-3 and B0 takes 4).
        EngineHost.Reset();
        Host.Start();
        Host.Wait(2f);
        Click("btnWorldCup");
        Host.Wait(1f);
        Assert.Equal(names[5], Text("WC_B1_Name"));
    }

    // ---- rules ----

    [Fact]
    public void Bracket_EightTeamsPairedIntoFourThenTwoAndThePlayerMeetsEachRoundsRival()
    {
        BuyTournament(GameRules.OneGoal);
        TournamentData td = FilesOperations.ReadTournamentData();
        // Eight different teams, with the player in the first slot.
        Assert.Equal(8, td.touTeams.Distinct().Count());
        Assert.Equal(td.touPlayerTeam, td.touTeams[0]);
        // Each second-round team comes from its pair of first-round slots 2k and 2k+1, and each
        // finalist from its pair of second-round slots.
        for (int k = 0; k < 4; k++)
            Assert.Contains(td.touSecondRoundTeams[k], new[] { td.touTeams[2 * k], td.touTeams[2 * k + 1] });
        for (int k = 0; k < 2; k++)
            Assert.Contains(td.touFinalRoundTeams[k], new[] { td.touSecondRoundTeams[2 * k], td.touSecondRoundTeams[2 * k + 1] });
        NextMatchData nmd = FilesOperations.ReadNextMatchData();
        // The first rival is the player's pair partner, slot 1, and the saved match carries the
        // chosen rule.
        Assert.Equal(td.touTeams[1], nmd.p2Team);
        Assert.Equal(GameRules.OneGoal, nmd.gr);
        Assert.True(Host.Find("Tour8_7").activeInHierarchy);

        Click("btnStart");
        Host.Wait(8f);
        // Under OneGoal a single goal ends the match, so this goal wins the first round.
        Goal("Player");
        Continue();
        td = FilesOperations.ReadTournamentData();
        Assert.Equal(1, td.touLevel);
        // The winner keeps slot 0 in the second round and meets slot 1 there.
        Assert.Equal(td.touPlayerTeam, td.touSecondRoundTeams[0]);
        Assert.Equal(td.touSecondRoundTeams[1], FilesOperations.ReadNextMatchData().p2Team);
        Assert.True(Host.Find("Tour4_3").activeInHierarchy);
        Assert.True(Host.Find("btnStart").GetComponent<Button>().interactable);

        // A restart draws a new bracket of the same size.
        Host.Find("TournamentManager").SendMessage("RestartTournament");
        Host.Wait(2f);
        td = FilesOperations.ReadTournamentData();
        Assert.Equal(new[] { 8, 4, 2 }, new[] { td.touTeams.Count, td.touSecondRoundTeams.Count, td.touFinalRoundTeams.Count });
    }

    [Fact]
    public void Tournament_ALossEndsItWithoutPrize()
    {
        BuyTournament(GameRules.OneGoal);
        int coins = Coins();
        Click("btnStart");
        Host.Wait(8f);
        Goal("Opponent");
        Continue();
        Scene("2.0_Rewards-c#");
        TournamentData td = FilesOperations.ReadTournamentData();
        Assert.True(td.touEnded);
        Assert.False(td.touWon);
        // The first-round loss still leaves touLevel at 1, with the tournament ended and not won.
        Assert.Equal(1, td.touLevel);
        Assert.Equal(Say(1), Text("TourTitle"));
        Assert.Equal("Menu", Text("btnMultiFunctionLabel"));
        Assert.False(Host.Find("btnDouble").activeInHierarchy);
        Continue();
        Scene("2.0_Menu-c#");
        // A loss pays nothing, and the tournament's purchase is cleared, so re-entering the
        // selector shows the OneGoal rule's price of 500.
        Assert.Equal(coins, Coins());
        Click("btnTournament");
        Host.Wait(2f);
        Assert.False(FilesOperations.ReadTournamentData().touPurchased);
        Assert.Equal("500", Text("TourRulePrice_OneGoal"));
    }

    [Fact]
    public void TournamentSelector_RefusesARuleWithoutCoinsAndSellsLockedLeaguesByTheOfferWhileItRuns()
    {
        Click("btnTournament");
        Host.Wait(2f);
        Click("TourLeague_0");
        Click("TourBtnBuy");
        // After the 1000 pack, taking 6000 leaves 500, which the NoFouls rule's price exceeds.
        EventManager.CallAddSoftCoins(-6000);
        Host.Wait(1f);
        // The unaffordable rule sends the player to the menu with message 132, and nothing is
        // charged or saved.
        Click("TourRule_NoFouls");
        Host.Wait(1f);
        Scene("2.0_Menu-c#");
        Assert.Equal(Say(132), Text("descLabel"));
        Assert.Equal(500, Coins());
        Assert.False(FilesOperations.ReadTournamentData().touPurchased);

        // The restart clock ends: the offer runs, and a locked league opens the real-money offer.
        Assert.False(GlobalConfiguration.isTeamPackOfferActive);
        ClockManager restart = Host.Find("TeamPackOfferRestartClock").GetComponent<ClockManager>();
        // The clock is shortened to 50 ms and restarted; the 100 ms real sleep lets the machine
        // clock pass its end, and the following frame lets it finish.
        restart.totalTime = TimeSpan.FromMilliseconds(50);
        restart.RestartTime();
        Thread.Sleep(100);
        Host.Wait(0.1f);
        Assert.True(GlobalConfiguration.isTeamPackOfferActive);
        Click("TourLeague_1");
        // While the offer runs, a locked league shows the offer panel instead of the pack panel.
        Assert.True(Host.Find("TourBuyOffer").activeInHierarchy);
        Assert.False(Host.Find("TourBuyPack").activeInHierarchy);
        Assert.Equal(TeamsGroupsManager.GetTeamsGroupByIndex(1).teamsGroupName, Text("TourOfferLabel"));
        // The real-money offer goes to the store, which does not pay here, so the league stays
        // locked.
        Click("TourBtnOfferBuy");
        Assert.False(GlobalConfiguration.IsTournamentUnlocked(1));
        // The restart clock gets a long total again so that, once the offer ends, it has time left
        // to report.
        restart.totalTime = TimeSpan.FromHours(22);

        // The offer's clock ends: the offer stops and the wait for the next one begins.
        ClockManager offer = Host.Find("TeamPackOfferClock").GetComponent<ClockManager>();
        offer.totalTime = TimeSpan.FromMilliseconds(50);
        offer.RestartTime();
        Thread.Sleep(100);
        Host.Wait(0.1f);
        Assert.False(GlobalConfiguration.isTeamPackOfferActive);
        Assert.True(restart.GetTimeLeftTotalSeconds() > 0);
    }

    [Fact]
    public void SeasonSelector_ArrowsShowEachLeaguesPriceAndRefuseWhatCantBePaid()
    {
        Click("btnSeason");
        Host.Wait(2f);
        // The right arrow moves to league 1, priced 8000 and shown as locked, with Play disabled.
        Click("seasonBtnRight");
        Host.Wait(1f);
        Assert.Equal(Say(128).Replace("#VAR#", "8,000"), Text("SeasonPrice"));
        Assert.True(Host.Find("SeasonLocked").activeSelf);
        Assert.False(Host.Find("seasonBtnPlay").GetComponent<Button>().interactable);
        // Taking 7000 leaves 500, less than league 0's 1000, so Play is refused with message 132
        // and no season starts.
        EventManager.CallAddSoftCoins(-7000);
        Click("seasonBtnLeft");
        Host.Wait(1f);
        Assert.False(Host.Find("SeasonLocked").activeSelf);
        Click("seasonBtnPlay");
        Host.Wait(1f);
        Scene("2.0_Menu-c#");
        Assert.Equal(Say(132), Text("descLabel"));
        Assert.Equal(500, Coins());
        Assert.False(FilesOperations.IsSeasonStarted());
    }

    [Fact]
    public void SeasonSelector_EntryPaidInHardCoinsWhenTheSoftOnesFallShort()
    {
        TeamsGroup league = TeamsGroupsManager.GetTeamsGroupByIndex(0);
        Vector3 price = league.teamsLeagueShopPrice;
        // The price becomes 1000 soft or 5 hard coins. With 500 soft coins, the entry takes all 5
        // hard coins and leaves the soft ones.
        league.teamsLeagueShopPrice = new Vector3(1000f, 5f, 0f);
        try
        {
            EventManager.CallAddSoftCoins(-7000);
            Click("btnSeason");
            Host.Wait(2f);
            Click("seasonBtnPlay");
            Host.Wait(1f);
            Assert.Equal(500, Coins());
            Assert.Equal(0, Player().playerHardCoins);
        }
        finally
        {
            // The league object is shared, so its price is restored even when an assertion fails.
            league.teamsLeagueShopPrice = price;
        }
    }

    [Fact]
    public void SeasonRound_OtherFixturesSimulatedAndPointsCounted()
    {
        StartSeason();
        PlayRound();
        WinOnTime();
        Continue();
        List<TeamTableData> table = FilesOperations.ReadTeamTableData();
        foreach (TeamTableData t in table)
        {
            // After one round, every team has played once, and points follow 3 for a win and 1 for
            // a draw.
            Assert.Equal(1, t.win + t.draw + t.lose);
            Assert.Equal(3 * t.win + t.draw, t.points);
            Assert.Equal(t.goalsFor - t.goalsAg, t.goalsDif);
            Assert.InRange(t.goalsFor, 0, 3);
        }
        TeamTableData mine = table.Single(t => t.teamIndex == GiftTeam());
        SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();
        Assert.Equal(spd.gf, mine.goalsFor);
        Assert.Equal(spd.ga, mine.goalsAg);
        Assert.Equal(mine.goalsFor > mine.goalsAg ? 3 : mine.goalsFor == mine.goalsAg ? 1 : 0, mine.points);
        // Every goal scored is a goal conceded by someone, and every win is someone's loss, so
        // both sums match across the table.
        Assert.Equal(table.Sum(t => t.goalsFor), table.Sum(t => t.goalsAg));
        Assert.Equal(table.Sum(t => t.win), table.Sum(t => t.lose));
        Assert.Equal(mine.win, spd.sWon);
    }

    [Fact]
    public void SeasonFixture_HomeOrAwayAndTheRivalFromTheRoundsFixtures()
    {
        StartSeason();
        bool home = false, away = false;
        int player = GiftTeam();
        // Plays rounds until the player has been both home and away, for at most 14 rounds.
        for (int round = 0; round < 14 && !(home && away); round++)
        {
            // Each fixture is a pair with the home team in x and the away team in y.
            Vector2 m = FilesOperations.ReadListMatches(round).Single(v => (int)v.x == player || (int)v.y == player);
            bool isHome = (int)m.x == player;
            PlayRound();
            NextMatchData nmd = FilesOperations.ReadNextMatchData();
            // isHome is saved as 1 for home and -1 for away, and the rival is the other side of
            // the fixture.
            Assert.Equal(isHome ? 1 : -1, nmd.isHome);
            Assert.Equal(isHome ? (int)m.y : (int)m.x, nmd.p2Team);
            Assert.Equal(TeamsManager.GetTeamByIndex(0, nmd.p2Team).teamName, nmd.p2TeamName);
            Assert.Equal(TeamsManager.GetCurrentStats(0, nmd.p2Team).x, nmd.p2TeamPower);
            Assert.Equal(nmd.isHome, GlobalGameManager.isHome);
            // The home team's name is on the left.
            Assert.Equal(isHome ? nmd.p1TeamName : nmd.p2TeamName, Text("playerNameLabel"));
            if (!isHome && !away)
            {
                // The player's foul away: the pieces walk into the foul formation on their own
                // (right) half. The clock is stopped so the restart is played out.
                GlobalGameManager.timerLimit = -1f;
                Assert.True(WaitFor(PlayerTurn, 30f));
                Shoot("Player4", Pos("Ball"));
                Host.Wait(0.1f);
                EventManager.CallFoul(true);
                RestartedWithTheBallOnItsSpot();
                InFormation("Player", 4, -1);
            }
            home |= isHome;
            away |= !isHome;
            Quit();
            Continue();
        }
        Assert.True(home && away);
    }

    [Fact]
    public void SeasonEnd_LastRoundEndsItAwardsTrophiesPaysAndRecords()
    {
        StartSeason();
        int player = GiftTeam();
        // As the table stands before the last round: the player has won every match and leads on goals.
        List<TeamTableData> table = new List<TeamTableData>();
        // Before the last round, the player has 13 wins, 39 points and 40-2 in goals; every other
        // team has 12 points and 10-30.
        for (int i = 0; i < 8; i++)
            table.Add(i == player
                ? new TeamTableData { teamIndex = i, win = 13, points = 39, goalsFor = 40, goalsAg = 2, goalsDif = 38 }
                : new TeamTableData { teamIndex = i, win = 4, lose = 9, points = 12, goalsFor = 10, goalsAg = 30, goalsDif = -20 });
        FilesOperations.SaveTeamTableData(table);
        SavedSeasonData ssd = FilesOperations.ReadSavedSeasonData();
        // Round 13 is the last of the 14 rounds, counted from 0.
        ssd.seasonRound = 13;
        FilesOperations.SaveSavedSeasonData(ssd);
        // Going back to the menu and into Season again makes the scene reload the edited saves.
        Click("btnMenu");
        Host.Wait(2f);
        Click("btnSeason");
        Host.Wait(2f);
        Scene("2.0_Season-c#");

        PlayRound();
        WinOnTime();
        // The season is marked ended as soon as the last match ends, before Continue.
        Assert.True(FilesOperations.ReadSavedSeasonData().seasonEnded);
        Continue();
        Scene("2.0_Season-c#");
        ssd = FilesOperations.ReadSavedSeasonData();
        Assert.Equal(player, ssd.seasonTeamWinner);
        Assert.Equal(player, ssd.seasonTeamGoaler);
        Assert.Equal(player, ssd.seasonTeamDefender);
        Assert.Equal(player, ssd.seasonTeamWinAllMatches);
        // The Season scene shows the final state, then moves on to Rewards after about 3 s.
        Host.Wait(3f);
        Scene("2.0_Rewards-c#");
        Assert.Equal(Say(172), Text("SeasonMessage"));
        // First place pays 5,000, which Continue adds to the coins and marks as claimed.
        Assert.Equal("5,000", Text("SeasonPrize"));
        Assert.Equal(Say(82), Text("btnMultiFunctionLabel"));
        Assert.True(Host.Find("tglSeasonWinner").GetComponent<Toggle>().isOn);
        Assert.True(Host.Find("tglDefender").GetComponent<Toggle>().isOn);
        Assert.True(Host.Find("tglWinAllMatches").GetComponent<Toggle>().isOn);
        int coins = Coins();
        Continue();
        Scene("2.0_Menu-c#");
        Assert.Equal(coins + 5000, Coins());
        Assert.True(FilesOperations.ReadSavedSeasonData().seasonRewardClaimed);

        Click("btnSeason");
        Host.Wait(2f);
        Scene("2.0_Menu-c#");
        // Sentence 130 with both counters set to 1 after one finished season.
        Assert.Equal(Say(130).Replace("#VAR#", "1").Replace("#VAR1#", "1"), Text("SeasonRecordSeasons"));
        Assert.True(Host.Find("SeasonTrophy").GetComponent<Toggle>().isOn);
    }

    [Theory]
    [InlineData(1, "4,000")]
    [InlineData(2, "3,000")]
    [InlineData(5, "0")]
    public void SeasonRewards_ThePrizeFollowsTheFinalPosition(int position, string prize)
    {
        int player = GiftTeam();
        // The player is inserted at the given row, and points fall by 3 per row, so the list is
        // already in standings order. For example, position 1 gets 27 points behind row 0's 30.
        List<int> order = Enumerable.Range(0, 8).Where(t => t != player).ToList();
        order.Insert(position, player);
        List<TeamTableData> table = order.Select((t, row) => new TeamTableData { teamIndex = t, points = 30 - 3 * row, win = 10 - row }).ToList();
        FilesOperations.SaveTeamTableData(table);
        NextMatchData nmd = FilesOperations.ReadNextMatchData();
        // The next match's p1Team is set so the reward screen finds the player's team.
        nmd.p1Team = player;
        FilesOperations.SaveNextMatchData(nmd);

        ToSeasonRewards(new SavedSeasonData
        {
            seasonEnded = true, seasonTeamGroup = 0, seasonTeamPlayer = player, seasonTeamWinner = table[0].teamIndex
        });
        Assert.Equal(prize, Text("SeasonPrize"));
        Assert.Equal(position, FilesOperations.ReadSeasonRecords(0).seasonFinalPosition);
        Assert.Equal(Say(173).Replace("#VAR#", (position + 1).ToString()), Text("SeasonMessage"));
        // The season's result is not reported to the Leagues leaderboard.
        Assert.False(Logged("reported to Leagues"));
        int coins = Coins();
        Continue();
        // Continue leaves the saved coins unchanged for every row tested.
        Assert.Equal(coins, Coins());
    }

    [Fact]
    public void SeasonRewards_TheSeasonsGroupAfterAMatchInAnotherLeague()
    {
        NextMatchData nmd = FilesOperations.ReadNextMatchData();
        // The last match was played in league 1, but the rewards still judge the season in its own
        // group 0.
        nmd.p1TeamGroup = 1;
        FilesOperations.SaveNextMatchData(nmd);
        ToSeasonRewards(new SavedSeasonData
        {
            seasonEnded = true, seasonTeamGroup = 0, seasonTeamPlayer = GiftTeam(), seasonTeamWinner = GiftTeam()
        });
        Assert.Equal(Say(172), Text("SeasonMessage"));
        Assert.True(Host.Find("tglSeasonWinner").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void SeasonRewards_ASeasonSavedWithoutItsGroupAddsToThatGroupsRecords()
    {
        // The existing records show 2 seasons and 20 wins. A season saved with no group counts one
        // more season in group 0 and adds no wins.
        FilesOperations.SaveSeasonRecords(0, new SeasonRecords { seasonTimes = 2, winMatches = 20 });
        ToSeasonRewards(new SavedSeasonData { seasonEnded = true, seasonTeamPlayer = GiftTeam(), seasonTeamWinner = GiftTeam() });
        SeasonRecords sr = FilesOperations.ReadSeasonRecords(0);
        Assert.Equal(3, sr.seasonTimes);
        Assert.Equal(20, sr.winMatches);
    }

    [Fact]
    public void Multiplayer_ByVideoThenALossBringsTheSelectorBackWithItsMessage()
    {
        Click("btnFakeMulti");
        // Entry by video charges no coins.
        Click("btnFreeMulti");
        PickTeam("2.0_FakeMultiplayer-c#");
        Assert.Equal(StartCoins, Coins());
        Host.Wait(14f);
        // On a device the connection drops: the way back counts down its 30 seconds.
        EngineHost.Platform = RuntimePlatform.Android;
        EngineHost.Reachability = NetworkReachability.NotReachable;
        Host.Wait(0.5f);
        Assert.Equal(Say(242).Replace("#VAR#", "29"), Text("multiAlertLabel"));
        // The connection is restored before quitting, so the quit takes the normal path to the
        // menu.
        EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Wait(0.1f);
        Quit();
        Scene("2.0_Menu-c#");
        // The quit counts as one loss and reopens the multiplayer selector with message 247.
        Assert.Equal(1, Player().spLose);
        Assert.Equal(Say(247), Text("descLabel"));
        Assert.True(Host.Find("MultiplayerSelectorPanel").activeInHierarchy);
    }

    [Fact]
    public void Multiplayer_OnlyThePlayerOnTheLeaderboardsMeansNoRivals()
    {
        // Reports a score of 10 on all four boards, so the player appears on each of them.
        foreach (string board in new[] { "Goaler", "Defender", "Leagues", "Tournaments" })
            EasyMobile.GameServices.ReportScore(10, board);
        Click("btnFakeMulti");
        Click("btnFreeMulti");
        EngineHost.Platform = RuntimePlatform.Android;
        // Seeded so the page asked for starts at the top, where only the player stands.
        UnityEngine.Random.InitState(3);
        PickTeam("2.0_FakeMultiplayer-c#");
        Host.Wait(3f);
        Scene("2.0_Menu-c#");
    }
}
