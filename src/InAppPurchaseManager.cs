using UnityEngine;
using EasyMobile;

/// <summary>
/// Store manager, created in the logo scene and kept across scenes. Purchases go to the store by
/// product id; its answer comes back through OnFinishedPurchase.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour {
    public static InAppPurchaseManager instance;

    public delegate void PurchaseDelegate(bool success, string productId);
    public static event PurchaseDelegate OnFinishedPurchase;

    public class PurchaseResult
    {
        public bool isSuccess;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        InAppPurchasing.PurchaseCompleted -= PurchaseCompleted;
        InAppPurchasing.PurchaseCompleted += PurchaseCompleted;
        InAppPurchasing.PurchaseFailed -= PurchaseFailed;
        InAppPurchasing.PurchaseFailed += PurchaseFailed;
    }

    void OnDisable()
    {
        InAppPurchasing.PurchaseCompleted -= PurchaseCompleted;
        InAppPurchasing.PurchaseFailed -= PurchaseFailed;
    }

    /// <summary>
    /// The store's product for the id; null for an id the catalogue doesn't hold.
    /// </summary>
    public IAPProduct GetProductById(string id)
    {
        return InAppPurchasing.GetIAPProductById(id);
    }

    public void Purchase(string id)
    {
        InAppPurchasing.Purchase(GetProductById(id).Name);
    }

    void PurchaseCompleted(IAPProduct product)
    {
        if (OnFinishedPurchase != null)
            OnFinishedPurchase(true, product.Id);
    }

    void PurchaseFailed(IAPProduct product)
    {
        if (OnFinishedPurchase != null)
            OnFinishedPurchase(false, product.Id);
    }
}
