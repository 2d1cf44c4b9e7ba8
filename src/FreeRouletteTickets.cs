/*
 * Hands out free roulette tickets on a daily clock. When saved player data holds no tickets and no
 * daily clock is saved as running, UpdateState restarts the clock. When the clock finishes, one
 * ticket is added to the saved data and the labels refresh. The clock handlers write the saved
 * running flag that UpdateState and the time display read.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeRouletteTickets : MonoBehaviour
{
    public ClockManager clock = default;

    [Header("UI Objects")]
    public Text playerTicketsLabel = default;
    public Text ticketsLeftLabel = default;
    public GameObject waitTimeGroup = default;
    public Text waitTimeLabel = default;
    public Button btnRoulette = default;

    /// <summary>
    /// Copy of the saved running flag taken in UpdateState, so LateUpdate does not read saved data
    /// each frame.
    /// </summary>
    private bool showTimeLeft;
    private SavedPlayerData spd;

    private void OnEnable()
    {
        // CLOCK EVENT HANDLERS

        clock.OnRestart -= OnClockStarts;
        clock.OnRestart += OnClockStarts;
        clock.OnFinishWait -= OnClockFinished;
        clock.OnFinishWait += OnClockFinished;

        UpdateState();
    }

    private void OnDisable()
    {
        // CLOCK EVENT HANDLERS

        clock.OnRestart -= OnClockStarts;
        clock.OnFinishWait -= OnClockFinished;
    }

    public void GetFreeTicket()
    {
        // Only refreshes the labels from saved data.
        ReloadTicketsData();
    }

    private void LateUpdate()
    {
        if (showTimeLeft)
            waitTimeLabel.text = clock.GetCurrentTime();
    }

    public void ReloadTicketsData()
    {
        spd = FilesOperations.ReadSavedPlayerData();
        playerTicketsLabel.text = spd.playerTickets.ToString();
        // Reuses the text just written, so 3 tickets gives "Tickets: 3".
        ticketsLeftLabel.text = "Tickets: " + playerTicketsLabel.text;
    }

    public void UpdateState()
    {
        spd = FilesOperations.ReadSavedPlayerData();
        playerTicketsLabel.text = spd.playerTickets.ToString();
        ticketsLeftLabel.text = "Tickets: " + playerTicketsLabel.text;

        // The clock restarts only when the player is out of tickets and no countdown is saved as
        // running, so enabling the panel does not reset a countdown that is in progress.
        if (spd.playerTickets == 0 && FilesOperations.ReadDailyRewardClockRunning() == false)
        {
            NotificationsManager.CancelNotification("FreeDayReward");
            clock.RestartTime();
        }

        // Read after the possible restart above.
        waitTimeGroup.SetActive(FilesOperations.ReadDailyRewardClockRunning());
        showTimeLeft = FilesOperations.ReadDailyRewardClockRunning();
    }

    private void OnClockStarts()
    {
        FilesOperations.SaveDailyRewardClockRunning(true);
        // Delay is (int)TotalHours * 3630 + 5, so 24 hours gives 87125, and 1.5 hours truncates to
        // 1 and gives 3635.
        NotificationsManager.CreateNotification("FreeDayReward", SentencesReader.instance.Translation(175), SentencesReader.instance.Translation(176), ((int)clock.totalTime.TotalHours * 3630 + 5)); ;
    }

    private void OnClockFinished()
    {
        FilesOperations.SaveDailyRewardClockRunning(false);
        NotificationsManager.CancelNotification("FreeDayReward");
        FreeTicket();
    }

    /// <summary>
    /// Reads, increments and saves the ticket count, then refreshes. A RoulettePurchasesManager on
    /// the same GameObject, if present, is reloaded too.
    /// </summary>
    private void FreeTicket()
    {
        spd = FilesOperations.ReadSavedPlayerData();
        spd.playerTickets++;
        FilesOperations.SavePlayerData(spd);

        UpdateState();

        if (TryGetComponent(out RoulettePurchasesManager rpm))
            rpm.ReloadData();
    }
}
