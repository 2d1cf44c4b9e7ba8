/*
 * Unlocks a formation when an in-app purchase finishes successfully. While enabled, the component
 * listens to InAppPurchaseManager.OnFinishedPurchase. On each successful callback it saves a flag,
 * maps the product id to a formation index, unlocks that formation through FilesOperations and
 * shows a translated confirmation message. A failed purchase does nothing.
 */
using UnityEngine;

public class FormationsPurchaseManager : MonoBehaviour {
	/// <summary>
	/// Index of the formation to unlock; -1 means no id has matched yet, and the unlock step is
	/// skipped while it stays there.
	/// </summary>
	int formIndex = -1;

	void OnEnable () {
		// Removing before adding keeps the handler subscribed only once, even if OnEnable runs
		// twice without an OnDisable in between.
		InAppPurchaseManager.OnFinishedPurchase -= PurchasedFinished;
		InAppPurchaseManager.OnFinishedPurchase += PurchasedFinished;
	}
	void OnDisable () {
		InAppPurchaseManager.OnFinishedPurchase -= PurchasedFinished;
	}

	void PurchasedFinished (bool success, string idx) {
		if (success) {
            SerializationManager.SaveFile("topsecret", true);
            // An id of the form formation_N maps to N for N from 0 to 14, so formation_7 gives 7;
            // any other id falls to default and leaves formIndex unchanged.
            switch (idx) {
                case "formation_0":
                    formIndex = 0;
                    break;
                case "formation_1":
                    formIndex = 1;
                    break;
                case "formation_2":
                    formIndex = 2;
                    break;
                case "formation_3":
                    formIndex = 3;
                    break;
                case "formation_4":
                    formIndex = 4;
                    break;
                case "formation_5":
                    formIndex = 5;
                    break;
                case "formation_6":
                    formIndex = 6;
                    break;
                case "formation_7":
                    formIndex = 7;
                    break;
                case "formation_8":
                    formIndex = 8;
                    break;
                case "formation_9":
                    formIndex = 9;
                    break;
                case "formation_10":
                    formIndex = 10;
                    break;
                case "formation_11":
                    formIndex = 11;
                    break;
                case "formation_12":
                    formIndex = 12;
                    break;
                case "formation_13":
                    formIndex = 13;
                    break;
                case "formation_14":
                    formIndex = 14;
                    break;
                default:
                    break;
            }
            if (formIndex > -1) {
                FilesOperations.UnlockFormation(formIndex);
                EventManager.CallShowMessage(SentencesReader.instance.Translation(46, -1), SentencesReader.instance.Translation(199, -1));
            }
        }
	}
}
