/*
 * On Awake, stores a random popular soft-coin and hard-coin offer key, each with a suffix from 0
 * to 5, and fixes both best offers at suffix 3.
 */
using UnityEngine;

public class DailyOffer : MonoBehaviour {
    void Awake()
    {
        SerializationManager.SaveFile("ScPopular", "softcoins_" + Random.Range(0, 6));
        SerializationManager.SaveFile("ScBestOffer", "softcoins_3");
        SerializationManager.SaveFile("HcPopular", "hardcoins_" + Random.Range(0, 6));
        SerializationManager.SaveFile("HcBestOffer", "hardcoins_3");
    }
}
