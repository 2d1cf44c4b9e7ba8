// Stand-in for the EasyMobile plug-in's InAppPurchasing: the store. Its products come from the
// catalogue the game ships (Resources "StoreCatalogue"). No payment can be made on this machine, so
// a purchase fails ("unpaid") unless a test's own call to SetStorePaysForTests(true) made the store
// pay; nothing else sets that. The answer comes at once through PurchaseCompleted or PurchaseFailed.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EasyMobile
{
    public static class InAppPurchasing
    {
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct> PurchaseFailed;

        static List<IAPProduct> products;
        static bool storePays;

        static List<IAPProduct> Products
        {
            get
            {
                if (products == null)
                {
                    products = new List<IAPProduct>();
                    TextAsset catalogue = Resources.Load<TextAsset>("StoreCatalogue");
                    foreach (JToken p in JObject.Parse(catalogue.text)["products"])
                        products.Add(new IAPProduct((string)p["Name"], (string)p["Id"], (string)p["Price"], (string)p["Description"]));
                }
                return products;
            }
        }

        /// <summary>The product with that id; null for an unknown id.</summary>
        public static IAPProduct GetIAPProductById(string id)
        {
            return Products.Find(p => p.Id == id);
        }

        /// <summary>The product with that name; null for an unknown name.</summary>
        public static IAPProduct GetIAPProductByName(string name)
        {
            return Products.Find(p => p.Name == name);
        }

        /// <summary>The store's price of the named product; null for an unknown name.</summary>
        public static ProductMetadata GetProductLocalizedData(string productName)
        {
            IAPProduct p = GetIAPProductByName(productName);
            return p == null ? null : new ProductMetadata(p.Price);
        }

        /// <summary>
        /// Buys the named product: PurchaseCompleted when the store pays (a test set it to), else
        /// PurchaseFailed (also for an unknown name, with a null product).
        /// </summary>
        public static void Purchase(string productName)
        {
            IAPProduct p = GetIAPProductByName(productName);
            if (p != null && storePays)
            {
                Debug.Log("Store: purchase of " + p.Id + " completed");
                if (PurchaseCompleted != null)
                    PurchaseCompleted(p);
            }
            else
            {
                Debug.Log("Store: purchase of " + (p == null ? "unknown product " + productName : p.Id) + " failed (unpaid)");
                if (PurchaseFailed != null)
                    PurchaseFailed(p);
            }
        }

        /// <summary>For tests only: makes the store pay (true) or answer unpaid (false, the start).</summary>
        public static void SetStorePaysForTests(bool pays)
        {
            storePays = pays;
        }
    }
}
