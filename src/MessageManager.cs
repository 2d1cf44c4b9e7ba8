/*
 * Shows the standard message popup and the roulette prize popup in response to EventManager
 * events, which it subscribes to only while enabled. Clicking the message locker dismisses the
 * popup. A message raised through ShowMessageAndShop sets goToShop, so that dismissal also opens
 * the shop scene at panel index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Networking;

public class MessageManager : MonoBehaviour {
    [Header("Roulette Messages")]
    public GameObject roulettePrizesLocker;
    public Text rouletteTitle;
    public Text rouletteMessage;
    public Text roulettePrizeValue;
    [Header("Standard Messages")]
    public GameObject messagesLocker;
    public Text titleLabel, descLabel;
    /// <summary>
    /// Set by ShowMessageAndShop and cleared on the next HideMessage, which then opens the shop.
    /// </summary>
    bool goToShop;

    void OnEnable() {
        messagesLocker.GetComponent<Button>().onClick.AddListener(HideMessage);
        EventManager.OnShowMessage -= ShowMessage;
        EventManager.OnShowMessage += ShowMessage;
        EventManager.OnShowMessageAndShop -= ShowMessageAndShop;
        EventManager.OnShowMessageAndShop += ShowMessageAndShop;
        EventManager.OnHideMessage -= HideMessage;
        EventManager.OnHideMessage += HideMessage;
        EventManager.OnRouletteShowPrize -= ShowPrize;
        EventManager.OnRouletteShowPrize += ShowPrize;
    }

    void OnDisable() {
        messagesLocker.GetComponent<Button>().onClick.RemoveListener(HideMessage);
        EventManager.OnShowMessage -= ShowMessage;
        EventManager.OnShowMessageAndShop -= ShowMessageAndShop;
        EventManager.OnHideMessage -= HideMessage;
        EventManager.OnRouletteShowPrize -= ShowPrize;
        // Fires both coin value-change events each time this component is disabled.
        EventManager.CallSoftCoinsValueChanges();
        EventManager.CallHardCoinsValueChanges();
    }

    void ShowMessage(string _title, string _desc) {
        titleLabel.text = _title;
        descLabel.text = _desc;
        messagesLocker.SetActive(true);
    }

    void ShowMessageAndShop(string _title, string _desc) {
        titleLabel.text = _title;
        descLabel.text = _desc;
        goToShop = true;
        messagesLocker.SetActive(true);
    }

    void HideMessage() {
        messagesLocker.SetActive(false);
        if (goToShop) {
            goToShop = false;
            GoToShop(1);
        }
    }

    /// <summary>
    /// Saves the panel index before loading the shop scene.
    /// </summary>
    void GoToShop(int pIdx) {
        FilesOperations.SaveGotoPanelByIndex(pIdx);
        EventManager.CallShowLoading();
        SceneManager.LoadScene("2.0_Shop-c#");
    }

    /// <summary>
    /// Looks up the prize amount for this try and slot and shows it with thousands separators, so
    /// 2500 becomes "2,500" under an English culture. It then adds that amount as soft coins.
    /// </summary>
    void ShowPrize(int tryIndex, int rewardIndex) {
        int reward = 0;
        reward = RouletteTriesManager.GetRewardByIndexes(tryIndex, rewardIndex);
        rouletteTitle.text = SentencesReader.instance.Translation(99, -1);
        rouletteMessage.text = SentencesReader.instance.Translation(100, -1);
        roulettePrizeValue.text = reward.ToString("N0");
        roulettePrizesLocker.SetActive(true);
        EventManager.CallAddSoftCoins(reward);
    }
}
