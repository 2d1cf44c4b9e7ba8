using UnityEngine;

/// <summary>
/// Analytics manager, created in the logo scene and kept across scenes. No analytics service is
/// used, so each event is written to the log.
/// </summary>
public class AnalyticsManager : MonoBehaviour {
    public static AnalyticsManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SendEvent(string category, string action, string label, long value = -1)
    {
        Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
    }
}
