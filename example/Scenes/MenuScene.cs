using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static PitchBuilder;

/// <summary>
/// 2.0_Menu-c#: what the menu's scripts look up. The coin labels and the messages come first, so
/// they listen before MainMenuManager raises the first launch's gifts. The roulette (MenuRoulette)
/// and the modes' panels (MenuModes) are built by their own files on the MainMenuManager object.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        Money();

        MessageManager messages = Host.Add<MessageManager>("MessageManager");
        messages.messagesLocker = Btn("messagesLocker", messages.gameObject).gameObject;
        messages.titleLabel = Host.Add<Text>("titleLabel", messages.messagesLocker);
        messages.descLabel = Host.Add<Text>("descLabel", messages.messagesLocker);
        messages.messagesLocker.SetActive(false);
        GameObject prizes = Btn("roulettePrizesLocker", messages.gameObject).gameObject;
        prizes.GetComponent<Button>().onClick.AddListener(() => prizes.SetActive(false));
        messages.roulettePrizesLocker = prizes;
        messages.rouletteTitle = Host.Add<Text>("rouletteTitle", prizes);
        messages.rouletteMessage = Host.Add<Text>("rouletteMessage", prizes);
        messages.roulettePrizeValue = Host.Add<Text>("roulettePrizeValue", prizes);
        prizes.SetActive(false);

        GameObject loading = Host.Obj("LoadingController");
        Host.Obj("Loading", loading).SetActive(false);
        loading.AddComponent<LoadingController>();

        ObjectsInGame settings = Host.Add<ObjectsInGame>("ObjectsInGame");
        settings.noAdsReward = 1000;
        settings.videoScRewardAmount = 250;
        settings.videoHcRewardAmount = 2;
        settings.freeScRewardAmount = 500;
        settings.surpriseHardCoinsReward = 3;
        settings.multiMatchReward = 750;
        settings.quickMatchReward = 300;
        settings.tournamentReward = 1000;
        settings.penaltiesReward = 200;
        settings.multiMatchPrice = 100;
        settings.formationVideoPrice = 1500;
        settings.formationHcPrice = 5;
        settings.teamGroupOfferProductId = "teamspack_offer_0";
        Host.Add<FunctionalTesting>("FunctionalTesting");
        Host.Add<DataSupervision>("DataSupervision");

        GameObject menu = Host.Obj("MainMenuManager");
        MainMenuManager mm = menu.AddComponent<MainMenuManager>();
        menu.AddComponent<FreeRouletteTickets>();
        menu.AddComponent<RoulettePurchasesManager>();
        menu.AddComponent<SeasonSelector>();
        menu.AddComponent<MultiplayerSelector>();
        menu.AddComponent<TournamentSelector>();
        menu.AddComponent<ButtonServices>().moreGamesUrl = "https://example.com/more-games";
        menu.AddComponent<PrivacyPolicyButton>().privacyPolicyUrl = "https://example.com/privacy-policy";

        // The roulette button plays its "Active" animation while tickets are left.
        mm.btnRoulette = Btn("btnRoulette", null);
        mm.btnRoulette.gameObject.AddComponent<DOTweenAnimation>().id = "Active";

        // The options panel, closed: the service buttons and the language choice.
        mm.optionsPanel = Host.Obj("optionsPanel");
        mm.btnVideoReward_1 = Btn("btnVideoReward_1", mm.optionsPanel);
        mm.btnVideoReward_2 = Btn("btnVideoReward_2", mm.optionsPanel);
        mm.btnMoreGames = Btn("btnMoreGames", mm.optionsPanel);
        mm.btnRemoveAds = Btn("btnRemoveAds", mm.optionsPanel);
        mm.btnPrivacy = Btn("btnPrivacy", mm.optionsPanel);
        OnEnableShowName language = Host.Add<OnEnableShowName>("OnEnableShowName");
        language.btnEnglish = Btn("btnEnglish", mm.optionsPanel);
        language.btnSpanish = Btn("btnSpanish", mm.optionsPanel);
        mm.optionsPanel.SetActive(false);

        // The remove-ads panel, closed: its texts, the purchase and a close button.
        mm.noAdsPanel = Host.Obj("noAdsPanel");
        NoAdsData noAds = mm.noAdsPanel.AddComponent<NoAdsData>();
        noAds.messageBuy = Host.Add<Text>("messageBuy", mm.noAdsPanel);
        Button buy = Btn("btnBuyNoAds", mm.noAdsPanel);
        buy.onClick.AddListener(mm.PurchaseNoAds);
        noAds.btnBuyText = Host.Add<Text>("btnBuyText", buy.gameObject);
        GameObject noAdsPanel = mm.noAdsPanel;
        Btn("btnCloseNoAds", noAdsPanel).onClick.AddListener(() => noAdsPanel.SetActive(false));
        noAdsPanel.SetActive(false);

        MenuRoulette.Build(menu);
        MenuModes.Build(menu);
        // The tournament's buy panel answers every purchase made in the menu (the remove-ads one
        // too), so it stays enabled outside the closed tournament panel, its locker hidden.
        menu.GetComponent<TournamentSelector>().buyPanelConfig.transform.SetParent(null, false);
    }
}
