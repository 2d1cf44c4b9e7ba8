/*
 * Credits coins after a successful in-app purchase. While enabled, it listens to
 * InAppPurchaseManager.OnFinishedPurchase, saves a flag, maps the product id to a soft or hard
 * coin amount sent through EventManager, and then shows a translated message.
 */
using UnityEngine;

public class ShopCoinsManager : MonoBehaviour {
	void OnEnable () {
		// Removing first keeps a single subscription if OnEnable repeats.
		InAppPurchaseManager.OnFinishedPurchase -= PurchasedFinished;
		InAppPurchaseManager.OnFinishedPurchase += PurchasedFinished;
	}
	void OnDisable () {
		InAppPurchaseManager.OnFinishedPurchase -= PurchasedFinished;
	}

	void PurchasedFinished (bool success, string idx) {
		if (success) {
            SerializationManager.SaveFile("topsecret", true);
            // Soft packs grant 5000 to 500000 coins and hard packs 5 to 500, chosen by the id's
            // suffix from 0 to 5; an unmatched id grants nothing.
            switch (idx) {
                case "softcoins_0":
                    EventManager.CallAddSoftCoins(5000);
                    break;
                case "softcoins_1":
                    EventManager.CallAddSoftCoins(10000);
                    break;
                case "softcoins_2":
                    EventManager.CallAddSoftCoins(25000);
                    break;
                case "softcoins_3":
                    EventManager.CallAddSoftCoins(50000);
                    break;
                case "softcoins_4":
                    EventManager.CallAddSoftCoins(150000);
                    break;
                case "softcoins_5":
                    EventManager.CallAddSoftCoins(500000);
                    break;
                case "hardcoins_0":
                    EventManager.CallAddHardCoins(5);
                    break;
                case "hardcoins_1":
                    EventManager.CallAddHardCoins(10);
                    break;
                case "hardcoins_2":
                    EventManager.CallAddHardCoins(25);
                    break;
                case "hardcoins_3":
                    EventManager.CallAddHardCoins(50);
                    break;
                case "hardcoins_4":
                    EventManager.CallAddHardCoins(150);
                    break;
                case "hardcoins_5":
                    EventManager.CallAddHardCoins(500);
                    break;
                default:
                    break;
            }
            // This call sits outside the switch, so the message follows every successful purchase,
            // whatever its id.
            EventManager.CallShowMessage(SentencesReader.instance.Translation(44, -1), SentencesReader.instance.Translation(46, -1));
        }
	}
}
