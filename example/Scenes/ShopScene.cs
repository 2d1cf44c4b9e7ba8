using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static PitchBuilder;

/// <summary>
/// `2.0_Shop-c#`: the shop menu and its seven groups (in ShopMenuPanels order), the league list,
/// a team card per team slot, the team purchase/upgrade panels, the formation rows, the coin pack
/// tiles, free gold with its one-hour clock, the coin labels, messages and loading. Only what the
/// scripts look up; the engine fills the rest with placeholders.
/// </summary>
public static class ShopScene
{
    public static void Build()
    {
        // Written before any coin tile wakes, as the tiles read the saved tags.
        Host.Add<DailyOffer>("DailyOffer");

        Text loadingText;
        LoadingController loading = Host.Add<LoadingController>("LoadingController");
        loadingText = Host.Add<Text>("Loading", loading.gameObject);
        loadingText.text = "Loading...";
        loadingText.gameObject.SetActive(false);

        Money();

        MessagesManager messages = Host.Add<MessagesManager>("MessagesManager");
        messages.messagesLocker = Btn("messagesLocker", messages.gameObject).gameObject;
        messages.titleLabel = Label("titleLabel", messages.messagesLocker);
        messages.descLabel = Label("descLabel", messages.messagesLocker);
        messages.messagesLocker.SetActive(false);

        ShopMenuManager shop = Host.Add<ShopMenuManager>("ShopMenuManager");
        GameObject top = Host.Obj("TopBar", shop.gameObject);
        shop.btnMenu = Btn("BtnMenu", top);
        shop.btnFreeSoftCoins = Btn("BtnFreeGold", top);
        shop.btnHome = Btn("BtnHome", top);
        shop.btnHome.gameObject.SetActive(false);

        string[] groupNames = { "MainGroup", "LeaguesGroup", "StrategyGroup", "GoldGroup", "MoneyGroup", "TeamsGroup", "MessagesGroup" };
        shop.mainGroups = new List<CanvasGroup>();
        foreach (string g in groupNames)
            shop.mainGroups.Add(Host.Add<CanvasGroup>(g, shop.gameObject));
        GameObject mainGroup = Group(shop, ShopMenuPanels.MainGroup);

        shop.btnGoTeams = Btn("BtnGoTeams", mainGroup);
        shop.btnGoStrategy = Btn("BtnGoStrategy", mainGroup);
        shop.btnGoGold = Btn("BtnGoGold", mainGroup);
        shop.btnGoMoney = Btn("BtnGoMoney", mainGroup);

        // A coin pack offer on the home panel (its purchase listener only hears while home shows).
        PurchasePanelData offer = Host.Add<PurchasePanelData>("CoinsOffer", mainGroup);
        offer.code = PurchaseIds.codes.softcoins_3;
        offer.optionalPurchaseTitle = Label("CoinsOfferTitle", offer.gameObject);
        offer.purchaseDesc = Label("CoinsOfferText", offer.gameObject);

        BuildLeagues(Group(shop, ShopMenuPanels.LeaguesGroup));
        BuildFormations(Group(shop, ShopMenuPanels.Strategy));
        BuildTeams(Group(shop, ShopMenuPanels.Teams));
        BuildTeamMessages(Group(shop, ShopMenuPanels.Messages));

        GameObject gold = Group(shop, ShopMenuPanels.Gold);
        GameObject moneyGroup = Group(shop, ShopMenuPanels.Money);
        for (int i = 0; i < 6; i++)
            CoinsTile("softcoins_" + i, gold);
        for (int i = 0; i < 6; i++)
            CoinsTile("hardcoins_" + i, moneyGroup);
        Host.Add<ShopCoinsManager>("ShopCoinsManager");
        Host.Add<FormationsPurchaseManager>("FormationsPurchaseManager");

        ClockManager clock = Host.Add<ClockManager>("FreeGoldClock");
        clock.totalTime = TimeSpan.FromHours(1);
        FreeGoldManager free = Host.Add<FreeGoldManager>("FreeGoldManager");
        free.clock = clock;
        free.btnFreeGold = shop.btnFreeSoftCoins;
        free.btnVideoScReward = Btn("BtnVideoScReward", gold);
        free.btnVideoHcReward = Btn("BtnVideoHcReward", moneyGroup);
        free.freeRewardLocker = Host.Obj("FreeRewardLocker", free.gameObject);
        free.btnFreeReward = Btn("BtnFreeReward", free.freeRewardLocker);
        free.btnFreeRewardRed = Host.Add<Image>("FreeRewardRed", free.btnFreeReward.gameObject);
        free.btnVideoRewardHour = Btn("BtnVideoRewardHour", free.freeRewardLocker);
        free.waitForReward = Host.Obj("WaitForReward", free.freeRewardLocker);
        free.waitTimeLabel = Label("WaitTimeLabel", free.freeRewardLocker);
        free.freeRewardLocker.SetActive(false);

        // Only the home panel shows at first.
        for (int i = 1; i < shop.mainGroups.Count; i++)
            shop.mainGroups[i].gameObject.SetActive(false);
    }

    static GameObject Group(ShopMenuManager shop, ShopMenuPanels panel)
    {
        return shop.mainGroups[(int)panel].gameObject;
    }

    /// One LeagueElement per league, named by its index, its button as first child.
    static void BuildLeagues(GameObject group)
    {
        LeaguesGroupManager leagues = group.AddComponent<LeaguesGroupManager>();
        GameObject container = Host.Obj("LeaguesContainer", group);
        leagues.elementsContainer = (RectTransform)container.transform;
        for (int i = 0; i < TeamsGroupsManager.TotalTeamsGroups(); i++)
        {
            LeagueElement le = Host.Add<LeagueElement>(i.ToString(), container);
            Btn("BtnLeague_" + i, le.gameObject);
            Label("LeagueName_" + i, le.gameObject).text = TeamsGroupsManager.GetTeamsGroupByIndex(i).teamsGroupName;
        }
    }

    /// A row for each formation that ships, for its store product formation_N.
    static void BuildFormations(GameObject group)
    {
        for (int i = 0; i < FormationsManager.forms.Count; i++)
        {
            FormationElement fe = Host.Add<FormationElement>("Formation_" + i, group);
            fe.theElementId = "formation_" + i;
            fe.productPrice = Label("FormationPrice_" + i, fe.gameObject);
            fe.btnPurchase = Btn("BtnFormation_" + i, fe.gameObject);
        }
    }

    /// One card per team slot (the largest league), named by the slot's index.
    static void BuildTeams(GameObject group)
    {
        int slots = 0;
        for (int g = 0; g < TeamsGroupsManager.TotalTeamsGroups(); g++)
            slots = Math.Max(slots, TeamsGroupsManager.GetTeamsGroupByIndex(g).teams.Count);
        for (int i = 0; i < slots; i++)
        {
            TeamElement te = Host.Add<TeamElement>(i.ToString(), group);
            GameObject card = te.gameObject;
            te.elementTitle = Label("TeamName_" + i, card);
            te.strMainBar = Bar("TeamStrength_" + i, card);
            te.timeMainBar = Bar("TeamTime_" + i, card);
            te.accMainBar = Bar("TeamAccuracy_" + i, card);
            te.sellGroup = Host.Obj("SellGroup_" + i, card);
            te.priceLabel = Label("TeamPrice_" + i, te.sellGroup);
            te.sellBtn = Btn("BtnBuyTeam_" + i, te.sellGroup);
            te.coinImage = Host.Add<Image>("TeamCoin_" + i, te.sellGroup);
            te.improveGroup = Host.Obj("ImproveGroup_" + i, card);
            te.improveLabel = Label("TeamUpgrade_" + i, te.improveGroup);
            te.improveBtn = Btn("BtnUpgradeTeam_" + i, te.improveGroup);
        }
    }

    /// ShopMessages stays active: it must hear the team selection that opens its group, and it
    /// reads its nine stats bars (at Awake and before showing a panel) among the active toggles,
    /// so the bars sit on it. Its upgrade and purchase panels live in the Messages group.
    static void BuildTeamMessages(GameObject group)
    {
        ShopMessages sm = Host.Add<ShopMessages>("ShopMessages");
        GameObject bars = sm.gameObject;
        sm.strMainBar = Bar("UpgradeStrength", bars);
        sm.timeMainBar = Bar("UpgradeTime", bars);
        sm.accMainBar = Bar("UpgradeAccuracy", bars);
        sm.maxStrMainBar = Bar("MaxStrength", bars);
        sm.maxTimeMainBar = Bar("MaxTime", bars);
        sm.maxAccMainBar = Bar("MaxAccuracy", bars);
        sm.buyStrMainBar = Bar("BuyStrength", bars);
        sm.buyTimeMainBar = Bar("BuyTime", bars);
        sm.buyAccMainBar = Bar("BuyAccuracy", bars);

        GameObject up = Host.Obj("UpgradePanel", group);
        sm.upgradeMessagesGroup = up;
        sm.btnUpgradeClose = Btn("BtnUpgradeClose", up);
        sm.upgradeText = Label("UpgradePrice", up);
        sm.upgradeButton = Btn("BtnUpgrade", up);
        sm.maxUpgradeText = Label("MaxUpgradePrice", up);
        sm.maxUpgradeButton = Btn("BtnMaxUpgrade", up);

        GameObject buy = Host.Obj("PurchasePanel", group);
        sm.purchaseMessagesGroup = buy;
        sm.btnPurchaseClose = Btn("BtnPurchaseClose", buy);
        sm.buyTeamNameLabel = Label("BuyTeamName", buy);
        sm.buyPriceLabel = Label("BuyTeamPrice", buy);
        sm.buyCoinIcon = Host.Add<Image>("BuyCoinIcon", buy);
        sm.buyButton = Btn("BtnBuyTeam", buy);
    }

    /// A coin pack tile named after its product id.
    static void CoinsTile(string id, GameObject group)
    {
        ShopCoinsElement tile = Host.Add<ShopCoinsElement>(id, group);
        tile.theElementId = id;
        tile.offerBand = Host.Obj("OfferBand_" + id, tile.gameObject);
        tile.offerAlert = Host.Obj("OfferAlert_" + id, tile.gameObject);
        tile.offerAlertLabel = Label("OfferTag_" + id, tile.offerAlert);
        tile.productAmount = Label("Amount_" + id, tile.gameObject);
        tile.productPrice = Label("Price_" + id, tile.gameObject);
        tile.btnPurchase = Btn("BtnBuy_" + id, tile.gameObject);
    }
}
