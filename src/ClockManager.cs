using System;
using UnityEngine;

/// <summary>
/// Countdown on the device clock. RestartTime saves the end (now + totalTime) in PlayerPrefs under
/// the clock's name, beside the running flags the listeners keep there, so a wait carries on across
/// sessions; OnFinishWait fires once when that end is reached.
/// </summary>
public class ClockManager : MonoBehaviour
{
    /// <summary>
    /// Length of one wait. The engine does not serialize a TimeSpan, so the scene sets it.
    /// </summary>
    public TimeSpan totalTime;

    public event Action OnRestart;
    public event Action OnFinishWait;

    private void Update()
    {
        long end = EndTicks();
        if (end == 0 || DateTime.UtcNow.Ticks < end)
            return;

        // The saved end is removed before the event, so each wait finishes only once.
        PlayerPrefs.DeleteKey(SaveName());
        OnFinishWait?.Invoke();
    }

    public void RestartTime()
    {
        PlayerPrefs.SetString(SaveName(), DateTime.UtcNow.Add(totalTime).Ticks.ToString());
        OnRestart?.Invoke();
    }

    /// <summary>
    /// Time left as hours:minutes:seconds, e.g. "23:59:59"; "00:00:00" when no wait runs.
    /// </summary>
    public string GetCurrentTime()
    {
        return GetCurrentTime(false);
    }

    /// <summary>
    /// With showDays, a wait of a day or more starts with its days, e.g. "2d 03:04:05".
    /// </summary>
    public string GetCurrentTime(bool showDays)
    {
        TimeSpan left = TimeSpan.FromSeconds(GetTimeLeftTotalSeconds());
        if (showDays && left.Days > 0)
            return string.Format("{0}d {1:00}:{2:00}:{3:00}", left.Days, left.Hours, left.Minutes, left.Seconds);
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    public double GetTimeLeftTotalSeconds()
    {
        long end = EndTicks();
        if (end == 0)
            return 0.0;
        return Math.Max(0.0, TimeSpan.FromTicks(end - DateTime.UtcNow.Ticks).TotalSeconds);
    }

    // End of the running wait in UTC ticks, 0 when none runs.
    private long EndTicks()
    {
        long end;
        long.TryParse(PlayerPrefs.GetString(SaveName(), string.Empty), out end);
        return end;
    }

    private string SaveName()
    {
        return name + "_ClockEnd";
    }
}
