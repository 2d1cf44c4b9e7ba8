/*
 * Listens for rewarded-ad completions and picks a random tournament for the reward. RandomReward
 * reseeds Unity's random generator from whole seconds since startup and draws 0, 1 or 2; the
 * result is only stored here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class TeamsRewardedVideo : MonoBehaviour
{
    /* Control panel */
    public GameObject capsRewardPanel;
    
    /* Controls the data */
    public Text titleCapsLabel;
    public Text totalCapsLabel;
    public Text helpTextLabel;
    public RawImage teamPartIcon_0;
    public RawImage teamPartIcon_1;

    /* Controls the texture */
    public Texture[] teamIcons;
    int totalTeams;
    int rndTournament;
    int teamParts;

    // Use this for initialization
    void Start ()
    {
        // Read in Start, so later changes to the array are not counted.
        totalTeams = teamIcons.Length;
    }

    void OnEnable()
    {
        Adman.OnGetReward -= RandomReward;
        Adman.OnGetReward += RandomReward;
    }

    private void OnDisable()
    {
        Adman.OnGetReward -= RandomReward;
    }

    void RandomReward()
    {
        teamParts = 0;
        // Reseeding affects the shared generator, and two rewards within the same whole second
        // draw the same value.
        Random.InitState(Mathf.FloorToInt(Time.realtimeSinceStartup));
        rndTournament = Random.Range(0, 3);
    }
}
