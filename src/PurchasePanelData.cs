/*
 * Shows a coin pack's store name, description and price for the product mapped from code, and
 * credits that pack's coins when a purchase succeeds. OnEnable subscribes to OnFinishedPurchase
 * and fills the texts. Each finished purchase, successful or not, ends in ClosePanel, which hides
 * the object only when panelHasToClose is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class PurchasePanelData : MonoBehaviour {
    public PurchaseIds.codes code;
    public Text optionalPurchaseTitle;
    public Text purchaseDesc;
    public bool panelHasToClose;

    private bool hasToUnsubscribe;
	private string productId = string.Empty;

    private void OnEnable()
    {
        InAppPurchaseManager.OnFinishedPurchase -= OnPurchaseFlowFinishedAction;
        InAppPurchaseManager.OnFinishedPurchase += OnPurchaseFlowFinishedAction;
        SetPanelData();
    }
    private void OnDisable()
    {
        InAppPurchaseManager.OnFinishedPurchase -= OnPurchaseFlowFinishedAction;
    }

    /// <summary>
    /// Fills the same labels as the parameterless overload, but only on success; a failure shows
    /// the error message pair and closes.
    /// </summary>
    private void SetPanelData(InAppPurchaseManager.PurchaseResult result)
    {
        if (result.isSuccess)
        {
            productId = PurchaseIds.GetProductByCode(code).id;
            if (optionalPurchaseTitle != null)
            {
                optionalPurchaseTitle.text = InAppPurchaseManager.instance.GetProductById(productId).Name;
            }

            if (purchaseDesc != null)
            {
                // The store price goes on a new line below the description.
                purchaseDesc.text = InAppPurchaseManager.instance.GetProductById(productId).Description + "\n" + InAppPurchaseManager.instance.GetProductById(productId).Price;
            }
        }
        else
        {
            EventManager.CallShowMessage(SentencesReader.instance.Translation(44, -1), SentencesReader.instance.Translation(45, -1));
            ClosePanel();
        }
    }

    private void SetPanelData()
    {
        productId = PurchaseIds.GetProductByCode(code).id;
        if (optionalPurchaseTitle != null)
        {
            optionalPurchaseTitle.text = InAppPurchaseManager.instance.GetProductById(productId).Name;
        }

        if (purchaseDesc != null)
        {
            purchaseDesc.text = InAppPurchaseManager.instance.GetProductById(productId).Description + "\n" + InAppPurchaseManager.instance.GetProductById(productId).Price;
        }
    }

    /// <summary>
    /// The credited coins come from this panel's code, not from pId; a failure only shows the
    /// message pair.
    /// </summary>
    private void OnPurchaseFlowFinishedAction(bool isSuccess, string pId)
    {
        if (isSuccess)
        {
            EventManager.CallAddSoftCoins(PurchaseIds.GetProductByCode(code).coins);
        }
        else
        {
            EventManager.CallShowMessage(SentencesReader.instance.Translation(44, -1), SentencesReader.instance.Translation(45, -1));
        }
        ClosePanel();
    }

    /// <summary>
    /// Setting enabled to false runs OnDisable, which drops the purchase subscription, before the
    /// object is hidden. When panelHasToClose is false, the panel and its subscription stay.
    /// </summary>
    private void ClosePanel()
    {
        if (!panelHasToClose)
        {
            return;
        }

        enabled = false;
        gameObject.SetActive(false);
    }
}
