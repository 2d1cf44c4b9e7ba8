/*
 * Runs the free-coin panel. It wires the free-hour claim button and the two rewarded-video
 * buttons, and keeps the claim button in step with a ClockManager countdown. Claiming the reward
 * grants soft coins and restarts the clock. The clock's OnRestart handler saves a running flag,
 * schedules a notification and disables the button. OnFinishWait clears the flag, cancels the
 * notification and enables the button again. LateUpdate reads the saved flag each frame to draw
 * the remaining time, and listeners added in OnEnable are removed in OnDisable through the same
 * cached delegates.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FreeGoldManager : MonoBehaviour
{
    public ClockManager clock = default;

    [Header("Buttons")]
    public Button btnVideoScReward = default;
    public Button btnVideoHcReward = default;
    public Button btnFreeGold = default;
    public Button btnVideoReward = default;
    public Button btnVideoRewardHour = default;
    public Button btnFreeReward = default;
    public Image btnFreeRewardRed = default;

    public GameObject waitForReward = default;
    public Text waitTimeLabel = default;

    public GameObject freeRewardLocker;

    /// <summary>
    /// Cached so that RemoveListener in OnDisable gets the very instance that was added; a new
    /// lambda there would not match and would leave the old listener attached.
    /// </summary>
    private UnityAction showScVideo;
    private UnityAction showHcVideo;

    private void OnEnable()
    {
        // Built only on the first enable, so later enables reuse the instance that OnDisable
        // removed.
        if (showScVideo == null)
            showScVideo = () => { ShowRewardedAd(3); };
        if (showHcVideo == null)
            showHcVideo = () => { ShowRewardedAd(4); };

        btnFreeGold.onClick.AddListener(UpdateState);
        btnFreeReward.onClick.AddListener(OnFreeRewardClaimed);
        // The hourly video button shares the soft-coin delegate, so it follows the same path as
        // btnVideoScReward (type 3).
        btnVideoRewardHour.onClick.AddListener(showScVideo);

        btnVideoScReward.onClick.AddListener(showScVideo);
        btnVideoHcReward.onClick.AddListener(showHcVideo);

        // CLOCK EVENT HANDLERS

        clock.OnRestart -= OnClockStarts;
        // Each handler is unsubscribed just before it is subscribed, so repeated enables without a
        // disable leave one subscription per handler, as long as ClockManager uses standard event
        // accessors.
        clock.OnRestart += OnClockStarts;
        clock.OnFinishWait -= OnClockFinished;
        clock.OnFinishWait += OnClockFinished;
    }

    /// <summary>
    /// Click handler for the free-gold button. `if (clock)` uses Unity's object test, so it is
    /// false when no clock is assigned. The claim button is enabled only while the saved hour-clock
    /// flag is false.
    /// </summary>
    private void UpdateState()
    {
        freeRewardLocker.SetActive(true);

        if (clock)
            btnFreeReward.interactable = !FilesOperations.ReadHourRewardClockRunning();
    }

    private void LateUpdate()
    {
        // The saved flag is checked every frame, not tracked from the clock events.
        if (FilesOperations.ReadHourRewardClockRunning())
        {
            waitTimeLabel.text = SentencesReader.instance.Translation(93) + "\n" + clock.GetCurrentTime();
            // Fill is seconds left over 3600, so 1800 seconds left gives 0.5; Image.fillAmount
            // clamps the result to 0–1.
            btnFreeRewardRed.fillAmount = ((float)clock.GetTimeLeftTotalSeconds() / 3600f);
        }
    }

    private void OnDisable()
    {
        btnFreeGold.onClick.RemoveListener(UpdateState);
        btnFreeReward.onClick.RemoveListener(OnFreeRewardClaimed);
        btnVideoRewardHour.onClick.RemoveListener(showScVideo);

        btnVideoScReward.onClick.RemoveListener(showScVideo);
        btnVideoHcReward.onClick.RemoveListener(showHcVideo);

        // CLOCK EVENT HANDLERS
        clock.OnFinishWait -= OnClockFinished;
        clock.OnRestart -= OnClockStarts;
    }

    /// <summary>
    /// Types 3 and 4 save a flag naming the currency and then ask Adman to show an ad. Types 1 and
    /// 2 only send analytics, and other values do nothing in the switch.
    /// </summary>
    private void ShowRewardedAd(int videoType)
    {
        Debug.Log("ShowRewardedAd " + videoType);

        switch (videoType)
        {
            case 1:
                AnalyticsManager.instance.SendEvent("Rewards", "VideoReward", "HourUnlocked");
                break;
            case 2:
                AnalyticsManager.instance.SendEvent("Rewards", "VideoReward", "HourLocked");
                break;
            case 3:
                SerializationManager.SaveFile("IsVideoSc", true);
                Adman.instance.ShowRewardedAd();
                break;
            case 4:
                SerializationManager.SaveFile("IsVideoHc", true);
                Adman.instance.ShowRewardedAd();
                break;
            default:
                break;
        }

        // Runs for every videoType, including values that match no case.
        freeRewardLocker.SetActive(false);
    }

    /// <summary>
    /// Disables the claim button itself, in addition to what the clock handlers do.
    /// </summary>
    private void OnFreeRewardClaimed()
    {
        EventManager.CallAddSoftCoins(GlobalConfiguration.freeScRewardAmount);
        clock.RestartTime();
        AnalyticsManager.instance.SendEvent("Rewards", "FreeGold", "Hour");
        btnFreeReward.interactable = false;
    }

    private void OnClockStarts()
    {
        FilesOperations.SaveHourRewardClockRunning(true);
        // Delay is totalTime.Hours * 3630, so a one-hour clock passes 3630 and a two-hour clock
        // passes 7260.
        NotificationsManager.CreateNotification("FreeHourReward", SentencesReader.instance.Translation(94), SentencesReader.instance.Translation(95), clock.totalTime.Hours * (3600 + 30)); ;
        btnFreeReward.interactable = false;
    }

    private void OnClockFinished()
    {
        FilesOperations.SaveHourRewardClockRunning(false);
        NotificationsManager.CancelNotification("FreeHourReward");
        btnFreeReward.interactable = true;
    }

    /// <summary>
    /// Shows either the claim button or the waiting group, never both.
    /// </summary>
    private void FreeReward(bool isLocked)
    {
        if (isLocked)
        {
            btnFreeReward.gameObject.SetActive(false);
            waitForReward.SetActive(true);
        }
        else
        {
            btnFreeReward.gameObject.SetActive(true);
            waitForReward.SetActive(false);
        }
    }
}
