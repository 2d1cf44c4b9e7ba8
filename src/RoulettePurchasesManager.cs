/*
 * Manages buying roulette tickets with hard coins. The saved player data is read on enable and
 * after each spin. Update shows the purchase locker whenever that cached data has zero tickets. A
 * purchase checks the coin balance against ticketsPrice. On success, it adds ticketsAmount to the
 * saved tickets, saves, shows a message, deducts the price through an event and announces the
 * purchase. On failure, it shows a message that leads to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoulettePurchasesManager : MonoBehaviour
{
    [Header ("Purchases Reference")]
    public string ticketPurchasesId  = "tickets_0";

    public int ticketsAmount;
    public int ticketsPrice  = 25;

    [Header ("UI Reference Objects")]
    public GameObject rouletteLocker;

    [Header ("UI Purchases Objects")]
    public GameObject roulettePurchasesLocker;
    public Button     btnPurchaseTickets;
    public Text       ticketsPriceLabel;

    SavedPlayerData spd;

    void OnEnable ()
    {
        EventManager.OnRouletteEnds -= ReloadData;
        EventManager.OnRouletteEnds += ReloadData;

        // The listener added here is removed in OnDisable, so clicks don't stack across enables.
        btnPurchaseTickets.onClick.AddListener (PurchaseTickets);

        ReloadData ();
    }

    public void ReloadData ()
    {
        spd = FilesOperations.ReadSavedPlayerData ();

        if (spd.playerTickets == 0)
        {
            // The translated sentence has a #VAR# placeholder, which is filled with the price
            // formatted with group separators.
            ticketsPriceLabel.text = SentencesReader.instance.Translation (203).Replace("#VAR#", ticketsPrice.ToString ("N0"));
        }
    }

    void PurchaseTickets ()
    {
        spd = FilesOperations.ReadSavedPlayerData ();

        if (spd.playerHardCoins < ticketsPrice)
        {
            ActionPurchaseCompleted (false);
            return;
        }

        ActionPurchaseCompleted (true);
    }

    void OnDisable ()
    {
        EventManager.OnRouletteEnds -= ReloadData;

        btnPurchaseTickets.onClick.RemoveListener (PurchaseTickets);
    }

    void Update ()
    {
        // The check uses the spd cached by the last read. ActionPurchaseCompleted replaces that
        // cache after a purchase.
        roulettePurchasesLocker.SetActive ((spd.playerTickets == 0));
    }

    void ActionPurchaseCompleted (bool success)
    {
        if (success)
        {
            // The data is reread just before the increment so the change applies to the latest
            // saved state.
            spd = FilesOperations.ReadSavedPlayerData ();
            spd.playerTickets += ticketsAmount;
            FilesOperations.SavePlayerData (spd);

            EventManager.CallShowMessage (SentencesReader.instance.Translation (46), SentencesReader.instance.Translation (204).Replace("#VAR#", spd.playerTickets.ToString ()));

            // Coins are deducted through an event rather than in this save. A price of 25 sends
            // -25.
            EventManager.CallAddHardCoins (ticketsPrice * -1);
            EventManager.CallRouletteTicketsPurchased ();
        }
        else
        {
            EventManager.CallShowMessageAndShop (SentencesReader.instance.Translation (44), SentencesReader.instance.Translation (221));
        }

        // The locker is hidden right away. The next Update sets it again from spd.
        roulettePurchasesLocker.SetActive (false);
    }
}
