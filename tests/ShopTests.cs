/*
 * Drives the roulette, the free-ticket and free-gold clocks, and the shop's team, formation and
 * coin panels from the menu, then checks saved player data and labels. This class hides
 * GameTest.Launch with a version that also closes any start message, and ToShop, Panel and TeamsOf
 * build on it. Clock tests shorten a ClockManager's total and sleep in real time, because the
 * clocks follow the machine's clock. Store purchases fail unless SetStorePaysForTests(true) is
 * set, and the tests that set it turn it back off.
 */
using System;
using System.Linq;
using System.Threading;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The roulette, free gold and the shop (issue 5): each job from a fresh launch through the
/// host's scenes, then the rules under them.
/// </summary>
[Collection("Engine")]
public class ShopTests : GameTest
{
    // ---- helpers ----

    /// The menu, with any start message closed.
    static void Launch()
    {
        // The base helper is named explicitly; an unqualified Launch() here would call this method
        // again.
        GameTest.Launch();
        // The start message is closed by clicking its locker.
        if (Active("messagesLocker"))
            Click("messagesLocker");
    }

    static void ToShop()
    {
        Launch();
        Click("btnShop");
        Host.Wait(3f);
        Assert.Equal("2.0_Shop-c#", EngineHost.SceneName);
    }

    /// Shop home → a panel, after its fade.
    static void Panel(string button)
    {
        Click(button);
        // Two seconds covers the panel's fade.
        Host.Wait(2f);
    }

    static void TeamsOf(int league)
    {
        Panel("BtnGoTeams");
        Panel("BtnLeague_" + league);
    }

    static ClockManager Clock(string name)
    {
        return Host.Find(name).GetComponent<ClockManager>();
    }

    /// Runs frames until the machine's clock passes a short clock's end.
    static void PassRealTime(double seconds)
    {
        // Thread.Sleep lets real time pass, and the short Host.Wait then runs frames so the clocks
        // notice.
        Thread.Sleep(TimeSpan.FromSeconds(seconds));
        Host.Wait(0.1f);
    }

    // ---- jobs ----

    [Fact]
    public void RouletteSpinPaysThePrizeUnderTheLeftPointer()
    {
        Launch();
        Click("btnRoulette");
        // Opening the roulette activates its locker before the spin.
        Assert.True(Active("rouletteLocker"));
        Click("btnSpin");
        Host.Wait(1f);
        Rigidbody wheel = Host.Find("Wheel").GetComponent<Rigidbody>();
        Assert.True(wheel.angularVelocity.z > 0f);
        // Waits in 0.02 s steps until the wheel has fully stopped.
        while (wheel.angularVelocity.sqrMagnitude > 0f)
            Host.Wait(0.02f);

        // The label nearest the left pointer when the wheel stops is the prize paid.
        Vector3 pointer = Host.Find("PointerLeft").transform.position;
        // The prize is the index of the one label, out of eight, closest to the left pointer.
        int under = Enumerable.Range(0, 8)
            .OrderBy(i => (Host.Find("Prize_" + i).transform.position - pointer).sqrMagnitude).First();
        // Both tries are read before the payout wait. The prize is the x component of the first
        // try's config at that index, and the wheel then shows the second try.
        RouletteTry try0 = RouletteTriesManager.GetTryByIndex(0), try1 = RouletteTriesManager.GetTryByIndex(1);
        Host.Wait(3f);

        int prize = (int)try0.tryConfig[under].x;
        Assert.True(Active("roulettePrizesLocker"));
        Assert.Equal(prize.ToString("N0"), Text("roulettePrizeValue"));
        Assert.Equal(StartCoins + prize, Player().playerSoftCoins);
        Assert.Equal((StartCoins + prize).ToString("N0"), Text("currentScValueLabel"));
        // The spin used the only ticket.
        Assert.Equal(0, Player().playerTickets);
        // The next try's prizes are on the wheel.
        Assert.Equal(try1.tryConfig[0].x.ToString("N0"), Host.Find("Prize_0").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void RouletteSpinTurnsTheSameWayWithTheWheelAwayFromTheOrigin()
    {
        Launch();
        // The spin's direction is checked with the wheel moved off the origin.
        Host.Find("RouletteWheel").transform.position = new Vector3(0f, 5f, 0f);
        Click("btnRoulette");
        Click("btnSpin");
        Host.Wait(1f);
        Assert.True(Host.Find("Wheel").GetComponent<Rigidbody>().angularVelocity.z > 0f);
    }

    [Fact]
    public void TicketsBoughtWithHardCoinsOrRefusedWithTheWayToTheShop()
    {
        Launch();
        Click("btnRoulette");
        Click("btnSpin");
        // 12 s covers the spin and the payout.
        Host.Wait(12f);
        Click("roulettePrizesLocker");
        Host.Wait(0.1f);
        Assert.True(Active("roulettePurchasesLocker"));
        // With no tickets left, the purchases panel opens and Spin is disabled.
        Assert.False(Host.Find("btnSpin").GetComponent<Button>().interactable);

        // 5 hard coins against 25: refused, the message leads to the shop.
        Click("btnPurchaseTickets");
        Assert.Equal(0, Player().playerTickets);
        Assert.Equal(5, Player().playerHardCoins);
        Assert.True(Active("messagesLocker"));

        // The expected total shows the 30 added to the 5 already held: 35, then 10 after the 25
        // charge.
        Host.Set("ObjectsInGame", "ObjectsInGame.amount", "30");
        Host.Set("ObjectsInGame", "ObjectsInGame.setPlayerHardCoins", "true");
        Host.Wait(0.1f);
        Click("btnPurchaseTickets");
        Assert.Equal(Host.Find("MainMenuManager").GetComponent<RoulettePurchasesManager>().ticketsAmount, Player().playerTickets);
        Assert.Equal(35 - 25, Player().playerHardCoins);
        Assert.Equal("10", Text("currentHcValueLabel"));
        Assert.True(Host.Find("btnSpin").GetComponent<Button>().interactable);

        // The message from the refused purchase is still open, and clicking it leads to the shop's
        // money panel.
        Click("messagesLocker");
        Host.Wait(3f);
        Assert.Equal("2.0_Shop-c#", EngineHost.SceneName);
        Assert.True(Active("MoneyGroup"));
    }

    [Fact]
    public void FreeTicketArrivesOnceItsClockHasRun()
    {
        Launch();
        // A one-second free-ticket clock, so it runs out during the test.
        Clock("FreeTicketClock").totalTime = TimeSpan.FromSeconds(1);
        Click("btnRoulette");
        Click("btnSpin");
        Host.Wait(12f);
        Click("roulettePrizesLocker");
        Click("rouletteLocker");
        Host.Wait(0.1f);
        // Using the last ticket starts the free-ticket clock.
        Assert.True(FilesOperations.ReadDailyRewardClockRunning());
        Assert.Equal("00:00:00", Text("waitTimeLabel"));

        // After 1.2 s of real time, the one-second clock has ended, the ticket has been added, and
        // the clock has stopped.
        PassRealTime(1.2);
        Assert.Equal(1, Player().playerTickets);
        Assert.False(FilesOperations.ReadDailyRewardClockRunning());
        Assert.False(Active("waitTimeGroup"));
        Assert.Equal("1", Text("playerTicketsLabel"));
        // The last ticket's spin left the spin button locked: the free one unlocks it.
        Click("btnRoulette");
        Assert.True(Host.Find("btnSpin").GetComponent<Button>().interactable);
    }

    [Fact]
    public void FreeGoldOnceThenTheClockAndTheVideosPay()
    {
        ToShop();
        Click("BtnFreeGold");
        Click("BtnFreeReward");
        Host.Wait(0.1f);
        // The first free claim pays at once and starts the hour clock.
        Assert.Equal(StartCoins + GlobalConfiguration.freeScRewardAmount, Player().playerSoftCoins);
        Assert.True(FilesOperations.ReadHourRewardClockRunning());
        // A second claim is refused while the clock runs.
        Assert.False(Host.Click("BtnFreeReward"));
        // The wait label's second line shows the hour clock just started, under 00:59:59.
        Assert.StartsWith("00:59:5", Text("WaitTimeLabel").Split('\n')[1]);

        Panel("BtnGoGold");
        Click("BtnVideoScReward");
        Host.Wait(0.1f);
        Assert.Equal(StartCoins + GlobalConfiguration.freeScRewardAmount + GlobalConfiguration.videoScRewardAmount, Player().playerSoftCoins);
        Click("BtnHome");
        Host.Wait(3f);
        Panel("BtnGoMoney");
        Click("BtnVideoHcReward");
        Host.Wait(0.1f);
        // The 5 hard coins a fresh launch holds plus the video reward.
        Assert.Equal(5 + GlobalConfiguration.videoHcRewardAmount, Player().playerHardCoins);
        Assert.Equal((5 + GlobalConfiguration.videoHcRewardAmount).ToString(), Text("currentHcValueLabel"));
    }

    [Fact]
    public void AHardCoinsOnlyCounterAppliesItsPendingAmountAndLeavesTheSoftOne()
    {
        Launch();
        SavedPlayerData spd = Player();
        spd.addedPlayerSoftCoins = 100;
        spd.addedPlayerHardCoins = 3;
        FilesOperations.SavePlayerData(spd);
        GameObject go = new GameObject("HardCoinsCounter");
        // Unity delays Awake and OnEnable on an inactive object, so the labels are wired before
        // SetActive(true) starts the counter.
        go.SetActive(false);
        MoneyManager hard = go.AddComponent<MoneyManager>();
        hard.currentHcValueLabel = Host.Add<Text>("hcLabel", go);
        hard.deltaHcValueLabel = Host.Add<Text>("hcDelta", go);
        go.SetActive(true);
        Host.Wait(2f);
        // The counter has only hard-coin labels, so it applies the pending 3 hard coins and leaves
        // the 100 soft coins pending.
        Assert.Equal(5 + 3, Player().playerHardCoins);
        Assert.Equal(100, Player().addedPlayerSoftCoins);
    }

    [Fact]
    public void TeamCardsShowNamesBarsAndPrices()
    {
        ToShop();
        TeamsOf(0);
        TeamsGroup tg = TeamsGroupsManager.GetTeamsGroupByIndex(0);
        TeamElement card = Host.Find("2").GetComponent<TeamElement>();
        Assert.Equal(TeamsManager.GetTeamByIndex(0, 2).teamName, Text("TeamName_2"));
        // Team 2 is priced in soft coins (x), and team 5 in hard coins (y).
        Assert.Equal(((int)tg.teamShopPrice[2].x).ToString("N0"), Text("TeamPrice_2"));
        Assert.Equal(((int)tg.teamShopPrice[5].y).ToString("N0"), Text("TeamPrice_5"));
        // The number of lit bars equals the team's basic strength.
        int lit = Host.Find("TeamStrength_2").GetComponentsInChildren<Toggle>()
            .Count(t => t.graphic.GetComponent<Image>().sprite == card.onIcon);
        Assert.Equal((int)tg.teamBasicStats[2].x, lit);

        // A real-money team goes to the store, which answers unpaid.
        Click("BtnHome");
        Host.Wait(3f);
        TeamsOf(1);
        // League 1's team 7 is sold for real money, so its purchase goes to the store, which fails
        // unpaid and saves no team data.
        Click("BtnBuyTeam_7");
        Host.Wait(1.5f);
        Click("BtnBuyTeam");
        Assert.True(Logged("purchase of championsteams_0 failed"));
        Assert.Null(FilesOperations.ReadTeamData(14, 7));
    }

    [Fact]
    public void FormationRowsAndCoinTilesGoToTheStore()
    {
        ToShop();
        Panel("BtnGoStrategy");
        // Formation 0 has no price, and formation 4's button is hidden.
        Assert.Equal("", Text("FormationPrice_0"));
        Assert.False(Active("BtnFormation_4"));
        Assert.Equal("0,99 €", Text("FormationPrice_1"));
        Click("BtnFormation_1");
        Assert.True(Logged("purchase of formation_1 failed (unpaid)"));
        Assert.False(FilesOperations.IsFormationAvailable(1));

        // The store pays only between these two calls, so later purchases fail again.
        InAppPurchasing.SetStorePaysForTests(true);
        Click("BtnFormation_2");
        Assert.True(FilesOperations.IsFormationAvailable(2));
        InAppPurchasing.SetStorePaysForTests(false);

        Click("BtnHome");
        Host.Wait(3f);
        Panel("BtnGoGold");
        Assert.Equal("50,000", Text("Amount_softcoins_3"));
        Assert.Equal("9,99 €", Text("Price_softcoins_3"));
        // The ScPopular file names the soft-coin offer tagged Popular.
        string popular = SerializationManager.ReadFileString("ScPopular", "");
        Assert.Equal("Popular", Text("OfferTag_" + popular));
        Click("BtnBuy_softcoins_0");
        Assert.True(Logged("purchase of softcoins_0 failed (unpaid)"));
        Assert.Equal(StartCoins, Player().playerSoftCoins);
    }

    // ---- rules ----

    [Fact]
    public void ClockEndsOnceAndIsReadBackAfterARestart()
    {
        ToShop();
        // A two-second free-gold clock, claimed once to start it.
        Clock("FreeGoldClock").totalTime = TimeSpan.FromSeconds(2);
        Click("BtnFreeGold");
        Click("BtnFreeReward");

        // A restart of the game with the same data: the wait carries on.
        EngineHost.Reset();
        ToShop();
        ClockManager clock = Clock("FreeGoldClock");
        Assert.InRange(clock.GetTimeLeftTotalSeconds(), 0.01, 2.0);
        int finished = 0;
        clock.OnFinishWait += () => finished++;
        Click("BtnFreeGold");
        Assert.False(Host.Click("BtnFreeReward"));

        // After the clock's end has passed, the finish event has fired exactly once, the clock
        // reads zero and stopped, and the reward button is enabled again.
        PassRealTime(2.1);
        Host.Wait(1f);
        Assert.Equal(1, finished);
        Assert.Equal(0.0, clock.GetTimeLeftTotalSeconds());
        Assert.Equal("00:00:00", clock.GetCurrentTime());
        Assert.False(FilesOperations.ReadHourRewardClockRunning());
        Assert.True(Host.Find("BtnFreeReward").GetComponent<Button>().interactable);
    }

    [Theory]
    [InlineData(2, 0, true)]    // 2,000 soft coins against 7,500
    [InlineData(4, 0, false)]   // 2,500 against 2,400, after a 5,100 charge
    [InlineData(5, 10, true)]   // 10 hard coins
    [InlineData(5, 0, false)]   // 10 hard coins against 5
    public void TeamBoughtAgainstItsCurrency(int team, int addedHard, bool bought)
    {
        ToShop();
        // Only the team 4 case takes 5100 first, leaving 2400 against the 2500 price.
        if (team == 4)
            EventManager.CallAddSoftCoins(-5100);
        EventManager.CallAddHardCoins(addedHard);
        SavedPlayerData before = Player();
        TeamsOf(0);
        Click("BtnBuyTeam_" + team);
        Host.Wait(1.5f);
        Click("BtnBuyTeam");
        Host.Wait(2f);

        Vector3 price = TeamsGroupsManager.GetTeamsGroupByIndex(0).teamShopPrice[team];
        TeamData td = FilesOperations.ReadTeamData(0, team);
        // A purchase charges both parts of the price vector and shows the upgrade button; a
        // refusal charges nothing and shows a message.
        Assert.Equal(bought, td != null && td.isPurchased);
        Assert.Equal(before.playerSoftCoins - (bought ? (int)price.x : 0), Player().playerSoftCoins);
        Assert.Equal(before.playerHardCoins - (bought ? (int)price.y : 0), Player().playerHardCoins);
        Assert.Equal(!bought, Active("messagesLocker"));
        Assert.Equal(bought, Host.Find("TeamUpgrade_" + team).activeInHierarchy);
    }

    [Theory]
    [InlineData(4, false)]
    [InlineData(5, true)]
    public void UpgradeOnlyWhenDue(int matches, bool due)
    {
        // Team 3 is saved as bought, with the given number of matches played.
        FilesOperations.SaveTeamData(new TeamData { isPurchased = true, matchsPlayed = matches }, 0, 3);
        ToShop();
        TeamsOf(0);
        Click("BtnUpgradeTeam_3");
        Host.Wait(1.5f);
        Assert.Equal("500", Text("UpgradePrice"));
        // The max upgrade goes to the store and fails unpaid, while the 500-coin upgrade goes
        // through only when due.
        Click("BtnMaxUpgrade");
        Assert.True(Logged("purchase of maxupgrade_0 failed (unpaid)"));
        Click("BtnUpgrade");
        Host.Wait(2f);

        TeamData td = FilesOperations.ReadTeamData(0, 3);
        // A due upgrade moves the evolution index from -1 to 0 and lastUpgrade to 1; otherwise
        // nothing changes and a message opens.
        Assert.Equal(due ? 0 : -1, td.currentStatsEvoIndex);
        Assert.Equal(due ? 1 : 0, td.lastUpgrade);
        Assert.Equal(due ? StartCoins - 500 : StartCoins, Player().playerSoftCoins);
        Assert.Equal(!due, Active("messagesLocker"));
    }

    [Fact]
    public void CoinPackPaidWhenTheStorePays()
    {
        ToShop();
        Panel("BtnGoMoney");
        InAppPurchasing.SetStorePaysForTests(true);
        // With the store paying, the hardcoins_2 pack adds 25 hard coins, and softcoins_1 adds
        // 10,000 soft coins.
        Click("BtnBuy_hardcoins_2");
        Assert.Equal(5 + 25, Player().playerHardCoins);
        Click("messagesLocker");
        Click("BtnHome");
        Host.Wait(3f);
        Panel("BtnGoGold");
        Click("BtnBuy_softcoins_1");
        Assert.Equal(StartCoins + 10000, Player().playerSoftCoins);
        Assert.Equal((StartCoins + 10000).ToString("N0"), Text("currentScValueLabel"));
    }
}
