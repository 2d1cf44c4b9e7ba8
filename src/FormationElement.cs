/*
 * Shows one formation's store entry. Awake fetches the localized metadata of the product with id
 * theElementId. Each time the object is enabled, the price and purchase button are hidden when
 * FilesOperations reports the formation available; otherwise the localized price and the button
 * are shown. Clicking the button starts a purchase of theElementId through InAppPurchaseManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using EasyMobile;

public class FormationElement : MonoBehaviour {
    [Header("UI Product Elements")]
    public Text productPrice; //Show product price
    public Button btnPurchase; //Purchase the item.

    /// <summary>
    /// Must be set before Awake, since Awake looks up the product by it. The ids formation_0 to
    /// formation_14 map to formation indices 0 to 14.
    /// </summary>
    public string theElementId = string.Empty;

    IAPProduct pProd;

    ProductMetadata p;

    void Awake()
    {
        // Awake runs before the first OnEnable, so p is set when Init first reads it.
        p = InAppPurchasing.GetProductLocalizedData(InAppPurchaseManager.instance.GetProductById(theElementId).Name);
    }

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        // Every case follows one pattern, with n as the number after formation_: an available
        // formation gets an empty price and a hidden button. For example, formation_3 checks
        // IsFormationAvailable(3). An id outside the list changes neither the price nor the
        // button.
        switch (theElementId)
        {
            case "formation_0":
                productPrice.text = FilesOperations.IsFormationAvailable(0) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(0));
                break;
            case "formation_1":
                productPrice.text = FilesOperations.IsFormationAvailable(1) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(1));
                break;
            case "formation_2":
                productPrice.text = FilesOperations.IsFormationAvailable(2) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(2));
                break;
            case "formation_3":
                productPrice.text = FilesOperations.IsFormationAvailable(3) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(3));
                break;
            case "formation_4":
                productPrice.text = FilesOperations.IsFormationAvailable(4) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(4));
                break;
            case "formation_5":
                productPrice.text = FilesOperations.IsFormationAvailable(5) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(5));
                break;
            case "formation_6":
                productPrice.text = FilesOperations.IsFormationAvailable(6) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(6));
                break;
            case "formation_7":
                productPrice.text = FilesOperations.IsFormationAvailable(7) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(7));
                break;
            case "formation_8":
                productPrice.text = FilesOperations.IsFormationAvailable(8) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(8));
                break;
            case "formation_9":
                productPrice.text = FilesOperations.IsFormationAvailable(9) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(9));
                break;                
            case "formation_10":
                productPrice.text = FilesOperations.IsFormationAvailable(10) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(10));
                break;
            case "formation_11":
                productPrice.text = FilesOperations.IsFormationAvailable(11) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(11));
                break;
            case "formation_12":
                productPrice.text = FilesOperations.IsFormationAvailable(12) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(12));
                break;
            case "formation_13":
                productPrice.text = FilesOperations.IsFormationAvailable(13) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(13));
                break;
            case "formation_14":
                productPrice.text = FilesOperations.IsFormationAvailable(14) ? string.Empty : p.localizedPriceString;
                btnPurchase.gameObject.SetActive(!FilesOperations.IsFormationAvailable(14));
                break;
            default:
                break;
        }
        // The listener is added on each enable and removed on each disable, so it is registered
        // once while the object is active.
        btnPurchase.onClick.AddListener(PurchaseProduct);
    }

    void OnDisable()
    {
        btnPurchase.onClick.RemoveListener(PurchaseProduct);
    }

    /// <summary>
    /// Nothing here refreshes the entry after a purchase; Init runs again only on the next enable.
    /// </summary>
    void PurchaseProduct()
    {
        InAppPurchaseManager.instance.Purchase(theElementId);
    }
}
