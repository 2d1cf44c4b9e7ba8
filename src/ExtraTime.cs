/*
 * Grants extra time after a rewarded ad. On each reward event it logs an analytics event, sets the
 * global game timer to 60, flags extra time in PlayerPrefs and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class ExtraTime : MonoBehaviour
{
    
    void OnEnable()
    {
        Adman.OnGetReward -= GetExtraTime;
        Adman.OnGetReward += GetExtraTime;
    }
    
    private void OnDisable()
    {
        Adman.OnGetReward -= GetExtraTime;
    }

    private void GetExtraTime()
    {
        AnalyticsManager.instance.SendEvent("Adman", "Show Rewarded Ad", "ExtraTime");
        GlobalConfiguration.gameTimer = 60.0f;
        PlayerPrefs.SetInt("IsExtraTime", 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
