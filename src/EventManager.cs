/*
 * Static event hub that lets scene objects signal each other without holding references to each
 * other. Each event has a matching Call method that raises it, so any class can publish, and any
 * class can subscribe with += and -=. Raising an event that has no subscribers does nothing,
 * because every Call method uses the null-conditional invoke. Handlers run synchronously, in
 * subscription order, on the caller's thread. Because the events are static, a subscriber stays
 * referenced until it unsubscribes, so components must pair each += with a -=.
 */
using UnityEngine;

public class EventManager
{
    // Declare the delegate types
    public delegate void NoParametersDelegate();

    /// <summary>
    /// These are the delegate signatures shared by the events below; each Call method forwards its
    /// arguments in the order the delegate declares them.
    /// </summary>
    public delegate void OneBoolParamDelegate(bool isOk);

    public delegate void OneGoParamDelegate(GameObject go);

    public delegate void OneIntParamDelegate(int param);

    public delegate void OneStrParamDelegate(string tg); //TG: TeamGroup

    /// <summary>
    /// Carries a ShopMenuPanels value and is raised only through CallLoadPanel.
    /// </summary>
    public delegate void ShopPanelsDelegate(ShopMenuPanels smp);

    /// <summary>
    /// Backs the four arrow events; the names fp and sp match isPlayerOne and isRight in the Call
    /// methods by position only.
    /// </summary>
    public delegate void TwoBoolParamsDelegate(bool fp, bool sp);

    /// <summary>
    /// Used by the team purchase and upgrade events as (tgIndex, tIndex), and by the roulette prize
    /// event as (tryIndex, prizeIndex).
    /// </summary>
    public delegate void TwoIntsParamsDelegate(int paramOne, int paramTwo);

    /// <summary>
    /// Carries a title and a description for the two message events.
    /// </summary>
    public delegate void TwoStrParamsDelegate(string title, string desc);

    /// <summary>
    /// C# lets an event be invoked only inside its declaring class, so code elsewhere must raise
    /// these through the Call methods.
    /// </summary>
    public static event NoParametersDelegate OnPlayerWins;
    public static event NoParametersDelegate OnCpuWins;
    public static event OneStrParamDelegate OnShowHelp;

    /// <summary>
    /// Raises OnShowRewardedAd, which is declared further down; member order does not matter in C#.
    /// </summary>
    public static void CallShowRewardedAd(int rType)
    {
        // The ?. reads the delegate once, so a handler that unsubscribes between the check and the
        // call cannot cause a null reference.
        OnShowRewardedAd?.Invoke(rType);
    }

    public static void CallShowHelp(string storyId)
    {
        OnShowHelp?.Invoke(storyId);
    }

    public static event OneStrParamDelegate OnShowHelpInOther;

    public static void CallShowHelpInOther(string storyId)
    {
        OnShowHelpInOther?.Invoke(storyId);
    }

    /// <summary>
    /// Match-flow events: round start, referee movement, fouls, cards and the rule that disables
    /// fouls.
    /// </summary>
    public static event NoParametersDelegate OnNextRoundReady;
    public static event NoParametersDelegate OnRefereeMoveCenter;
    public static event NoParametersDelegate OnRefereeMoveAway;
    public static event OneBoolParamDelegate OnFoul;
    /// <summary>
    /// Receives the fault count passed to CallShowCard, unchanged.
    /// </summary>
    public static event OneIntParamDelegate OnShowCard;
    public static event NoParametersDelegate OnShowLoading;
    public static event NoParametersDelegate OnHideLoading;
    public static event NoParametersDelegate OnNoFoulsRuleActive;
    /// <summary>
    /// Shop and selection events; the two-int events take the group index first and the team index
    /// second.
    /// </summary>
    public static event OneIntParamDelegate OnLeagueSelected;
    public static event TwoIntsParamsDelegate OnTeamUpgradeSelected;
    public static event TwoIntsParamsDelegate OnTeamPurchaseSelected;
    public static event ShopPanelsDelegate OnLoadPanel;
    public static event NoParametersDelegate OnAdmanDone;
    public static event NoParametersDelegate OnNameComplete;
    public static event NoParametersDelegate OnIntroEnds;
    public static event NoParametersDelegate OnSeasonReady;
    /// <summary>
    /// Takes no parameters, unlike OnGoal, which reports through a bool whether the goal was the
    /// player's.
    /// </summary>
    public static event NoParametersDelegate OnPlayerGoal;
    public static event NoParametersDelegate OnSoftCoinsValueChanges;
    public static event NoParametersDelegate OnHardCoinsValueChanges;
    public static event NoParametersDelegate OnTrophiesValueChanges;
    public static event NoParametersDelegate OnHideMessage;
    /// <summary>
    /// Roulette lifecycle events: enable, start, end, set prizes, show a prize and tickets
    /// purchased.
    /// </summary>
    public static event NoParametersDelegate OnEnableRoulette;
    public static event NoParametersDelegate OnRouletteStarts;
    public static event NoParametersDelegate OnRouletteEnds;
    public static event OneIntParamDelegate OnRouletteSetPrizes;
    public static event TwoIntsParamsDelegate OnRouletteShowPrize;
    public static event NoParametersDelegate OnRouletteTicketsPurchased;
    public static event OneIntParamDelegate OnShowRewardedAd;
    /// <summary>
    /// These coin events lack the On prefix but work like the rest, passing the amount straight to
    /// handlers.
    /// </summary>
    public static event OneIntParamDelegate AddSoftCoins;
    public static event OneIntParamDelegate AddHardCoins;
    /// <summary>
    /// Panel events pass the GameObject of the canvas panel that was opened or closed.
    /// </summary>
    public static event OneGoParamDelegate OnCanvasPanelClosed;
    public static event OneGoParamDelegate OnCanvasPanelOpened;
    public static event OneBoolParamDelegate OnShopFinishedPurchaseItem;
    public static event OneStrParamDelegate OnTeamGroupSelected;
    public static event OneBoolParamDelegate OnGoal;
    public static event OneBoolParamDelegate OnFailed;
    public static event TwoStrParamsDelegate OnShowMessage;
    public static event TwoStrParamsDelegate OnShowMessageAndShop;

    /// <summary>
    /// Selector arrow events pass which player's selector was clicked and whether the right arrow
    /// was used.
    /// </summary>
    public static event TwoBoolParamsDelegate OnGroupArrowClicked;
    public static event TwoBoolParamsDelegate OnTeamArrowClicked;
    public static event TwoBoolParamsDelegate OnFormArrowClicked;
    public static event TwoBoolParamsDelegate OnStadiumArrowClicked;

    public static void CallNextRoundReady()
    {
        OnNextRoundReady?.Invoke();
    }

    /// <summary>
    /// Handlers get the same bool, true when the goal is the player's, so a single subscriber
    /// serves both sides.
    /// </summary>
    public static void CallGoal(bool isPlayerGoal)
    {
        OnGoal?.Invoke(isPlayerGoal);
    }

    public static void CallFailed(bool isPlayerFail)
    {
        OnFailed?.Invoke(isPlayerFail);
    }

    public static void CallShowCard(int faults)
    {
        OnShowCard?.Invoke(faults);
    }

    public static void CallFoul(bool isPlayer)
    {
        OnFoul?.Invoke(isPlayer);
    }

    public static void CallRefereeMoveCenter()
    {
        OnRefereeMoveCenter?.Invoke();
    }

    public static void CallRefereeMoveAway()
    {
        OnRefereeMoveAway?.Invoke();
    }

    public static void CallNoFoulsRuleActive()
    {
        OnNoFoulsRuleActive?.Invoke();
    }

    /// <summary>
    /// The enum value is forwarded as is, and handlers decide which shop panel it maps to.
    /// </summary>
    public static void CallLoadPanel(ShopMenuPanels panelIdx)
    {
        OnLoadPanel?.Invoke(panelIdx);
    }

    /// <summary>
    /// Both indices are forwarded in order, and any range checking is left to the handlers.
    /// </summary>
    public static void CallTeamPurchaseSelected(int tgIndex, int tIndex)
    {
        OnTeamPurchaseSelected?.Invoke(tgIndex, tIndex);
    }

    public static void CallTeamUpgradeSelected(int tgIndex, int tIndex)
    {
        OnTeamUpgradeSelected?.Invoke(tgIndex, tIndex);
    }

    public static void CallLeagueSelected(int leIdx)
    {
        OnLeagueSelected?.Invoke(leIdx);
    }

    public static void CallEnableRoulette()
    {
        OnEnableRoulette?.Invoke();
    }

    /// <summary>
    /// The try index and the prize index reach handlers in that order.
    /// </summary>
    public static void CallRouletteShowPrize(int tryIndex, int prizeIndex)
    {
        OnRouletteShowPrize?.Invoke(tryIndex, prizeIndex);
    }

    public static void CallRouletteSetPrizes(int nextTryIndex)
    {
        OnRouletteSetPrizes?.Invoke(nextTryIndex);
    }

    public static void CallRouletteStarts()
    {
        OnRouletteStarts?.Invoke();
    }

    public static void CallRouletteEnds()
    {
        OnRouletteEnds?.Invoke();
    }

    public static void CallRouletteTicketsPurchased()
    {
        OnRouletteTicketsPurchased?.Invoke();
    }

    public static void CallAdmanDone()
    {
        OnAdmanDone?.Invoke();
    }

    public static void CallShowLoading()
    {
        OnShowLoading?.Invoke();
    }

    public static void CallHideLoading()
    {
        OnHideLoading?.Invoke();
    }

    public static void CallNameComplete()
    {
        OnNameComplete?.Invoke();
    }

    public static void CallIntroEnds()
    {
        OnIntroEnds?.Invoke();
    }

    /// <summary>
    /// The amount is passed through unchecked, so zero or negative values reach handlers unchanged.
    /// </summary>
    public static void CallAddSoftCoins(int amount)
    {
        AddSoftCoins?.Invoke(amount);
    }

    public static void CallAddHardCoins(int amount)
    {
        AddHardCoins?.Invoke(amount);
    }

    public static void CallSeasonReady()
    {
        OnSeasonReady?.Invoke();
    }

    /// <summary>
    /// Wins are split into two parameterless events, so listeners subscribe to whichever side they
    /// handle.
    /// </summary>
    public static void CallPlayerWins()
    {
        OnPlayerWins?.Invoke();
    }

    public static void CallCpuWins()
    {
        OnCpuWins?.Invoke();
    }

    public static void CallPlayerGoal()
    {
        OnPlayerGoal?.Invoke();
    }

    public static void CallTrophiesValueChanges()
    {
        OnTrophiesValueChanges?.Invoke();
    }

    public static void CallSoftCoinsValueChanges()
    {
        OnSoftCoinsValueChanges?.Invoke();
    }

    public static void CallHardCoinsValueChanges()
    {
        OnHardCoinsValueChanges?.Invoke();
    }

    /// <summary>
    /// These are distinct events with the same signature; subscribing to one does not receive the
    /// other.
    /// </summary>
    public static void CallShowMessageAndShop(string title, string desc)
    {
        OnShowMessageAndShop?.Invoke(title, desc);
    }

    public static void CallShowMessage(string title, string desc)
    {
        OnShowMessage?.Invoke(title, desc);
    }

    public static void CallHideMessage()
    {
        OnHideMessage?.Invoke();
    }

    /// <summary>
    /// The GameObject is forwarded as given, including a null or destroyed one.
    /// </summary>
    public static void CallCanvasPanelClosed(GameObject go)
    {
        OnCanvasPanelClosed?.Invoke(go);
    }

    public static void CallCanvasPanelOpened(GameObject go)
    {
        OnCanvasPanelOpened?.Invoke(go);
    }

    public static void CallShopFinishedPurchaseItem(bool isOk)
    {
        OnShopFinishedPurchaseItem?.Invoke(isOk);
    }

    public static void CallTeamGroupSelected(string tg)
    {
        OnTeamGroupSelected?.Invoke(tg);
    }

    /// <summary>
    /// The same two-bool pattern repeats for the team, formation and stadium arrows below.
    /// </summary>
    public static void CallGroupArrowClicked(bool isPlayerOne, bool isRight)
    {
        OnGroupArrowClicked?.Invoke(isPlayerOne, isRight);
    }

    public static void CallTeamArrowClicked(bool isPlayerOne, bool isRight)
    {
        OnTeamArrowClicked?.Invoke(isPlayerOne, isRight);
    }

    public static void CallFormArrowClicked(bool isPlayerOne, bool isRight)
    {
        OnFormArrowClicked?.Invoke(isPlayerOne, isRight);
    }

    public static void CallStadiumArrowClicked(bool isPlayerOne, bool isRight)
    {
        OnStadiumArrowClicked?.Invoke(isPlayerOne, isRight);
    }
}
