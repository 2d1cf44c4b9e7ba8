/*
 * Builds the menu's tournament, season and multiplayer panels as top-level objects that start
 * inactive, and wires them into the selector components already on the menu manager's object.
 * Build first creates one pair of special-offer clocks, which every league tile and the buy panel
 * share. It then hands each panel to its builder. Each close button deactivates its own panel; the
 * tournament's buy locker is built inactive inside its panel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's mode panels (2.0_Menu-c#): the tournament panel (league tiles, the five rules with
/// their prices, the team pack buy panel with the special offer's clocks), the season selector and
/// the multiplayer selector. Their components (TournamentSelector, SeasonSelector,
/// MultiplayerSelector) are on the menu manager's object; the panels start hidden.
/// </summary>
public static class MenuModes
{
    /// <summary>
    /// The menu manager's object must already carry MainMenuManager, TournamentSelector,
    /// SeasonSelector and MultiplayerSelector; a missing one gives a null here and the field
    /// assignments below throw.
    /// </summary>
    public static void Build(GameObject menuManager)
    {
        MainMenuManager mm = menuManager.GetComponent<MainMenuManager>();

        // The special offer's clocks, shared by the buy panel and the league tiles.
        SpecialOfferClocks clocks = Host.Add<SpecialOfferClocks>("SpecialOfferClocks");
        // Both clocks are children of the SpecialOfferClocks object: the offer clock runs 2 hours
        // and the restart clock 22 hours. These same two instances go to every tile and, through
        // speClock, to the buy panel.
        clocks.clockSpecialOffer = Host.Add<ClockManager>("TeamPackOfferClock", clocks.gameObject);
        clocks.clockSpecialOffer.totalTime = TimeSpan.FromHours(2);
        clocks.clockNextRestart = Host.Add<ClockManager>("TeamPackOfferRestartClock", clocks.gameObject);
        clocks.clockNextRestart.totalTime = TimeSpan.FromHours(22);

        // Panel leaves each panel inactive. The tournament and season panels get a CanvasGroup,
        // but the multiplayer panel does not.
        mm.tournamentOptions = Panel("TournamentOptions");
        mm.tournamentOptions.AddComponent<CanvasGroup>();
        BuildTournament(menuManager.GetComponent<TournamentSelector>(), mm.tournamentOptions, clocks);

        mm.seasonSelector = Panel("SeasonSelectorPanel");
        mm.seasonSelector.AddComponent<CanvasGroup>();
        BuildSeason(menuManager.GetComponent<SeasonSelector>(), mm.seasonSelector);

        mm.multiplayerSelector = Panel("MultiplayerSelectorPanel");
        BuildMulti(menuManager.GetComponent<MultiplayerSelector>(), mm.multiplayerSelector);
    }

    static void BuildTournament(TournamentSelector ts, GameObject panel, SpecialOfferClocks clocks)
    {
        ts.teamGroups = new List<TeamGroupSelector>();
        // One tile per teams group, with the count read from TeamsGroupsManager on each pass. With
        // three groups this gives TourLeague_0 to TourLeague_2, each with idx matching its suffix
        // and a child TourLeague_i_Offer as its alert icon.
        for (int i = 0; i < TeamsGroupsManager.TotalTeamsGroups(); i++)
        {
            TeamGroupSelector tile = Host.Add<TeamGroupSelector>("TourLeague_" + i, panel);
            tile.idx = i;
            tile.gameObject.AddComponent<MeshRenderer>();
            tile.gameObject.AddComponent<Button>();
            tile.alertIcon = Host.Obj("TourLeague_" + i + "_Offer", tile.gameObject);
            tile.clockSpecialOffer = clocks.clockSpecialOffer;
            tile.clockNextRestart = clocks.clockNextRestart;
            ts.teamGroups.Add(tile);
        }

        ts.rulesGroup = Host.Obj("TourRules", panel);
        ts.btnRules = new List<Button>();
        ts.rulePriceLabels = new List<Text>();
        ts.ruleCoinIcons = new List<Image>();
        // Exactly five rules, named from GameRules values 0 to 4. A value with no enum member
        // would print as its number, giving names such as TourRule_4. The three lists are filled
        // in the same order, so index i of each belongs to one rule.
        for (int i = 0; i < 5; i++)
        {
            string rule = ((GameRules)i).ToString();
            Button b = Host.Add<Button>("TourRule_" + rule, ts.rulesGroup);
            ts.btnRules.Add(b);
            ts.rulePriceLabels.Add(Host.Add<Text>("TourRulePrice_" + rule, b.gameObject));
            ts.ruleCoinIcons.Add(Host.Add<Image>("TourRuleCoin_" + rule, b.gameObject));
        }

        Button close = Host.Add<Button>("TourBtnClose", panel);
        // The lambda captures this panel, so this button only ever hides the tournament panel.
        close.onClick.AddListener(() => panel.SetActive(false));

        // The buy panel: its locker holds the soft-coin panel and the real-money offer panel.
        BuyPanelConfig bp = Host.Add<BuyPanelConfig>("TourBuyPanel", panel);
        ts.buyPanelConfig = bp;
        bp.speClock = clocks;
        // The locker holds both the soft-coin pack panel and the special-offer panel, plus the
        // close button below, so hiding the locker hides all of them at once.
        bp.buyPanelLocker = Host.Obj("TourBuyLocker", bp.gameObject);
        bp.buyPanel = Host.Obj("TourBuyPack", bp.buyPanelLocker);
        bp.buyLabel = Host.Add<Text>("TourBuyLabel", bp.buyPanel);
        bp.priceLabel = Host.Add<Text>("TourBuyPrice", bp.buyPanel);
        bp.btnBuy = Host.Add<Button>("TourBtnBuy", bp.buyPanel);
        bp.buySpecialPanel = Host.Obj("TourBuyOffer", bp.buyPanelLocker);
        bp.buySpecialTitleLabel = Host.Add<Text>("TourOfferTitle", bp.buySpecialPanel);
        bp.buySpecialLabel = Host.Add<Text>("TourOfferLabel", bp.buySpecialPanel);
        bp.priceSpecialLabel = Host.Add<Text>("TourOfferPrice", bp.buySpecialPanel);
        bp.btnSpecialBuy = Host.Add<Button>("TourBtnOfferBuy", bp.buySpecialPanel);
        Host.Add<Button>("TourBtnCloseBuy", bp.buyPanelLocker).onClick.AddListener(bp.CloseBuyPanel);
        // While the locker is inactive, Host.Click reports "no active button" for the buy, offer
        // and close-buy buttons.
        bp.buyPanelLocker.SetActive(false);
    }

    static void BuildSeason(SeasonSelector ss, GameObject panel)
    {
        // The season's image, price, trophies and record texts hang under this animated object,
        // while the arrows, play, continue and close buttons sit directly on the panel beside it.
        ss.seasonAnimatedPanel = Host.Add<DOTweenAnimation>("SeasonAnimatedPanel", panel).gameObject;
        GameObject p = ss.seasonAnimatedPanel;
        ss.seasonImage = Host.Add<Image>("SeasonImage", p);
        ss.priceLabel = Host.Add<Text>("SeasonPrice", p);
        ss.coinImage = Host.Add<Image>("SeasonCoin", p);
        ss.lockedInfo = Host.Obj("SeasonLocked", p);
        ss.seasonTrophy = Host.Add<Toggle>("SeasonTrophy", p);
        ss.winAllTrophy = Host.Add<Toggle>("SeasonWinAllTrophy", p);
        ss.goalerTrophy = Host.Add<Toggle>("SeasonGoalerTrophy", p);
        ss.defenderTrophy = Host.Add<Toggle>("SeasonDefenderTrophy", p);
        ss.seasonDataText = Host.Add<Text>("SeasonRecordMatches", p);
        ss.statsDataText = Host.Add<Text>("SeasonRecordSeasons", p);
        ss.seasonBtnLeft = Host.Add<Button>("seasonBtnLeft", panel);
        ss.seasonBtnRight = Host.Add<Button>("seasonBtnRight", panel);
        ss.seasonBtnPlay = Host.Add<Button>("seasonBtnPlay", panel);
        ss.seasonBtnContinue = Host.Add<Button>("seasonBtnContinue", panel);
        Button close = Host.Add<Button>("SeasonBtnClose", panel);
        close.onClick.AddListener(() => panel.SetActive(false));
    }

    static void BuildMulti(MultiplayerSelector ms, GameObject panel)
    {
        ms.priceLabel = Host.Add<Text>("MultiPrice", panel);
        ms.rewardLabel = Host.Add<Text>("MultiReward", panel);
        ms.btnPurchaseMulti = Host.Add<Button>("btnPurchaseMulti", panel);
        ms.btnFreeMulti = Host.Add<Button>("btnFreeMulti", panel);
        Button close = Host.Add<Button>("MultiBtnClose", panel);
        close.onClick.AddListener(() => panel.SetActive(false));
    }

    /// <summary>
    /// The panel has no parent and starts inactive, so its children stay hidden from Host.Show and
    /// cannot be clicked until something activates it.
    /// </summary>
    static GameObject Panel(string name)
    {
        GameObject go = Host.Obj(name);
        go.SetActive(false);
        return go;
    }
}
