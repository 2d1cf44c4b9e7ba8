/*
 * Shows one coin pack in the shop and starts its purchase. Awake fetches the pack's localized
 * store data once. Each OnEnable fills in the price, wires the buy button, decides from saved
 * product ids whether to show an offer badge, and writes the coin amount for the pack's id.
 * Clicking the button hands the id to InAppPurchaseManager.Purchase.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopCoinsElement : MonoBehaviour
{
    [Header("UI Offer Elements")] public GameObject offerBand;

    public GameObject offerAlert;
    public Text offerAlertLabel;

    [Header("UI Product Elements")] public Text productAmount;

    public Text productPrice;
    public Button btnPurchase;

    /// <summary>
    /// Localized store data for this pack, fetched once in Awake; Unity runs Awake before the first
    /// OnEnable, so the price is ready when OnEnable reads it.
    /// </summary>
    private ProductMetadata p;

    /// <summary>
    /// Product id such as softcoins_2 or hardcoins_0; it drives the store lookup, the badge checks
    /// and the amount label.
    /// </summary>
    public string theElementId = string.Empty;

    void Awake()
    {
        p = InAppPurchasing.GetProductLocalizedData(InAppPurchaseManager.instance.GetProductById(theElementId).Name);
    }

    void OnEnable()
    {
        productPrice.text = p.localizedPriceString;
        btnPurchase.onClick.AddListener(PurchaseProduct);

        // The badge is cleared first so that a pack which no longer matches any saved id shows
        // none.
        offerAlertLabel.text = string.Empty;
        offerBand.SetActive(false);
        offerAlert.SetActive(false);

        // Four saved ids are checked in a fixed order: soft popular, soft best offer, hard
        // popular, hard best offer. The first match sets the badge, using the fixed text Popular
        // or a translated sentence for best offer, and the remaining keys are not read.
        var popularCoinsProduct = SerializationManager.ReadFileString("ScPopular", string.Empty);
        if (theElementId == popularCoinsProduct)
        {
            offerAlertLabel.text = "Popular";
            offerBand.SetActive(true);
            offerAlert.SetActive(true);
        }
        else
        {
            var bestOfferCoinsProduct = SerializationManager.ReadFileString("ScBestOffer", string.Empty);
            if (theElementId == bestOfferCoinsProduct)
            {
                offerAlertLabel.text = SentencesReader.instance.Translation(198, -1);
                offerBand.SetActive(true);
                offerAlert.SetActive(true);
            }
            else
            {
                var popularHardCoinsProduct = SerializationManager.ReadFileString("HcPopular", string.Empty);
                if (theElementId == popularHardCoinsProduct)
                {
                    offerAlertLabel.text = "Popular";
                    offerBand.SetActive(true);
                    offerAlert.SetActive(true);
                }
                else
                {
                    var bestOfferHardCoinsProduct = SerializationManager.ReadFileString("HcBestOffer", string.Empty);
                    if (theElementId == bestOfferHardCoinsProduct)
                    {
                        offerAlertLabel.text = SentencesReader.instance.Translation(198, -1);
                        offerBand.SetActive(true);
                        offerAlert.SetActive(true);
                    }
                }
            }
        }

        // These labels match the amounts ShopCoinsManager grants for the same ids; softcoins_2,
        // for example, shows 25,000 and grants 25000. A change to one needs the same change in the
        // other, and an id with no case keeps the label's existing text.
        switch (theElementId)
        {
            case "softcoins_0":
                productAmount.text = "5,000";
                break;
            case "softcoins_1":
                productAmount.text = "10,000";
                break;
            case "softcoins_2":
                productAmount.text = "25,000";
                break;
            case "softcoins_3":
                productAmount.text = "50,000";
                break;
            case "softcoins_4":
                productAmount.text = "150,000";
                break;
            case "softcoins_5":
                productAmount.text = "500,000";
                break;
            case "hardcoins_0":
                productAmount.text = "5";
                break;
            case "hardcoins_1":
                productAmount.text = "10";
                break;
            case "hardcoins_2":
                productAmount.text = "25";
                break;
            case "hardcoins_3":
                productAmount.text = "50";
                break;
            case "hardcoins_4":
                productAmount.text = "150";
                break;
            case "hardcoins_5":
                productAmount.text = "500";
                break;
        }
    }

    void OnDisable()
    {
        btnPurchase.onClick.RemoveListener(PurchaseProduct);
    }

    void PurchaseProduct()
    {
        InAppPurchaseManager.instance.Purchase(theElementId);
    }
}
