/*
 * Drives a shop confirmation popup with two modes: a soft-coin purchase of a tournament pack or
 * formation, and a store purchase of a timed special offer. PanelValues or PanelSpecialValues must
 * run first, to fill the labels and show the shared locker; PanelValues also stores the price,
 * item class and index that Buy later reads. Buy deducts coins from the saved player data and
 * unlocks the item. BuySpecial hands off to InAppPurchaseManager, whose OnFinishedPurchase event
 * later reaches GetProduct, which unlocks the tournament at idx as last set by PanelValues.
 * Cancel, failure and soft-coin success end in ClosePanel, which reports the panel closed and
 * hides the locker.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class BuyPanelConfig : MonoBehaviour {
    public SpecialOfferClocks speClock;
    public GameObject buyPanelLocker;
    /// <summary>
    /// Buy panel elements
    /// </summary>
    [Header("BuyPanel Elements")]
    public GameObject buyPanel;
    public Text buyLabel;
    public Text priceLabel;
    public Button btnBuy;
    
    [Header("BuySpecialPanel Elements")]
    public GameObject buySpecialPanel;
    public Text buySpecialTitleLabel;
    public Text buySpecialLabel;
    public Text priceSpecialLabel;
    public Button btnSpecialBuy;

    private int priceValue;
    private int idx;
    private bool isBuyable;
    private IAPProduct product;
    private string itemClass = string.Empty;
    private Coroutine limitedOfferRoutine;
    
    
    private void OnEnable()
    {
        // Unsubscribing first means repeated enables never stack handlers, so one purchase result
        // calls GetProduct once; the button listener below follows the same pattern.
        InAppPurchaseManager.OnFinishedPurchase -= GetProduct;
        InAppPurchaseManager.OnFinishedPurchase += GetProduct;
        
        btnBuy.onClick.RemoveListener(Buy);
        btnBuy.onClick.AddListener(Buy);
    }

    private void OnDisable()
    {
        InAppPurchaseManager.OnFinishedPurchase -= GetProduct;
        btnBuy.onClick.RemoveListener(Buy);
    }

    /// <summary>
    /// Runs for every finished store purchase while enabled. An unknown product id or a failure
    /// shows the error message pair and closes through CloseBuyPanel. A success unlocks the
    /// tournament at idx and stores it as the selected group in PlayerPrefs.
    /// </summary>
    private void GetProduct(bool isOk, string inAppId)
    {
        product = InAppPurchaseManager.instance.GetProductById(inAppId);
        if (product == null || !isOk)
        {
            EventManager.CallShowMessage(SentencesReader.instance.Translation(44, -1), SentencesReader.instance.Translation(45, -1));
            EventManager.CallShopFinishedPurchaseItem(false);
            CloseBuyPanel();
            return;
        }

        if(isOk)
        {
            GlobalConfiguration.UnlockTournament(idx);
            PlayerPrefs.SetInt("GroupSelected", idx);
            EventManager.CallShowMessage(SentencesReader.instance.Translation(44, -1), SentencesReader.instance.Translation(46, -1));
        }
    }
    
    public void PanelValues(string _buyLabel, int _price, string _itemClass, int _idx)
    {
        buyLabel.text = _buyLabel;
        priceValue = _price;
        priceLabel.text = _price.ToString();
        itemClass = _itemClass;
        idx = _idx;
        // Affordability is fixed when the panel opens: with 80 coins and a price of 100, the label
        // turns red and the button is disabled, so Buy cannot be pressed for an item the player
        // cannot pay for.
        isBuyable = FilesOperations.ReadSavedPlayerData().playerSoftCoins >= _price;

        if (!isBuyable)
        {
            priceLabel.color = Color.red;
            btnBuy.interactable = false;
        }
        else
        {
            priceLabel.color = Color.white;
            btnBuy.interactable = true;
        }

        // Only one of the two panels shows at a time; the locker stays on until ClosePanel.
        buySpecialPanel.SetActive(false);
        buyPanel.SetActive(true);
        buyPanelLocker.SetActive(true);
    }

    public void PanelSpecialValues(string _buyLabel, string _itemClass)
    {
        // The displayed price comes from the store product rather than a parameter, so the offer
        // product must already be known to InAppPurchaseManager when this panel opens.
        IAPProduct p = InAppPurchaseManager.instance.GetProductById(GlobalConfiguration.teamGroupOfferProductId);
        
        buySpecialLabel.text = _buyLabel;
        priceSpecialLabel.text = p.Price.ToString();        
        btnSpecialBuy.onClick.RemoveListener(BuySpecial);
        btnSpecialBuy.onClick.AddListener(BuySpecial);

        buySpecialPanel.SetActive(true);
        buyPanel.SetActive(false);
        buyPanelLocker.SetActive(true);
        
        // Stopping any earlier countdown keeps a single coroutine writing the title when the panel
        // is reopened.
        if (limitedOfferRoutine != null)
        {
            StopCoroutine(limitedOfferRoutine);
        }
        limitedOfferRoutine = StartCoroutine(ShowLimitedOfferTime());
    }
    
    /// <summary>
    /// Refreshes the title once per second from the special-offer clock. It runs until BuySpecial
    /// or the next PanelSpecialValues stops it, or until the GameObject is deactivated.
    /// </summary>
    IEnumerator ShowLimitedOfferTime()
    {
        while(true)
        {
            buySpecialTitleLabel.text = "Limited (" + speClock.clockSpecialOffer.GetCurrentTime(true) + ")";
            yield return new WaitForSeconds(1);
        }
    }

    private void BuySpecial()
    {
        if (limitedOfferRoutine != null)
        {
            StopCoroutine(limitedOfferRoutine);
            limitedOfferRoutine = null;
        }
        InAppPurchaseManager.instance.Purchase(GlobalConfiguration.teamGroupOfferProductId);
        ClosePanel();
    }

    /// <summary>
    /// Only "TeamsPack" and "Formation" unlock anything; any other class reports a failed purchase
    /// and closes through CloseBuyPanel.
    /// </summary>
    private void Buy()
    {
        int puntos = 0;
        SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();

        // Puntos del Usuario
        puntos = FilesOperations.ReadSavedPlayerData().playerSoftCoins;
        // The price is saved as a negative delta rather than subtracted from playerSoftCoins here,
        // e.g. a price of 100 is stored as -100.
        spd.addedPlayerSoftCoins = -priceValue;
        FilesOperations.SavePlayerData(spd); // Descuento de puntos del usuario


        if (itemClass == "TeamsPack")
        {
            Debug.Log("BuyPanelConfig -> Buy TeamPack -> Compra Ok -> idx: " + idx.ToString());
            GlobalConfiguration.UnlockTournament(idx);
            PlayerPrefs.SetInt("GroupSelected", idx);
        }
        else if(itemClass == "Formation")
        {
            Debug.Log("BuyPanelConfig -> Buy Formation -> Compra Ok -> idx: " + idx.ToString());
            FilesOperations.UnlockFormation(idx);
            PlayerPrefs.SetInt("FormationSelected", idx);
        }
        else
        {
            Debug.Log("BuyPanelConfig -> Buy -> Compra Error -> idx: " + idx.ToString());
            EventManager.CallShopFinishedPurchaseItem(false);
            CloseBuyPanel();
            return;
        }

        // Listeners hear of the success and refresh the coin display before the panel closes.
        EventManager.CallShopFinishedPurchaseItem(true);
        EventManager.CallSoftCoinsValueChanges();
        ClosePanel();
    }

    /// <summary>
    /// Cancelling reports an unsuccessful purchase to the shop before closing.
    /// </summary>
    public void CloseBuyPanel()
    {
        EventManager.CallShopFinishedPurchaseItem(false);
        ClosePanel();
    }

    /// <summary>
    /// Announces this GameObject as closed and hides the locker; buyPanel and buySpecialPanel keep
    /// their active state.
    /// </summary>
    public void ClosePanel()
    {
        EventManager.CallCanvasPanelClosed(gameObject);
        buyPanelLocker.SetActive(false);
    }
}
