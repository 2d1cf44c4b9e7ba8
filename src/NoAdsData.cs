/*
 * Fills the no-ads offer labels with translated text and the store price, once the purchase
 * manager exists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class NoAdsData : MonoBehaviour {
    public Text messageBuy;
    public Text btnBuyText;
    IAPProduct inApp;

    private void Start()
    {
        StartCoroutine(WaitForInAppPurchasesManager());
    }

    IEnumerator WaitForInAppPurchasesManager()
    {
        // Waits one frame end at a time until the singleton is assigned, since Start may run
        // before the manager is created; if it never appears, the coroutine keeps waiting.
        while (InAppPurchaseManager.instance == null)
        {
            yield return new WaitForEndOfFrame();
        }
        
        inApp = InAppPurchaseManager.instance.GetProductById(GlobalConfiguration.noAdsId);
        // An unknown product leaves the labels as set in the scene and only logs.
        if (inApp != null)
        {
            messageBuy.text = SentencesReader.instance.Translation(60, -1) + inApp.Price;
            btnBuyText.text = SentencesReader.instance.Translation(61, -1);
        }
        else
        {
            Debug.Log("InApp product is null!");
        }
    }
}
