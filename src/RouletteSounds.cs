/*
 * While a try is running, plays the clip given to BeginOfTry each time a collider enters this
 * trigger. EndOfTry stops those ticks and plays its own clip once.
 */
using UnityEngine;

public class RouletteSounds : MonoBehaviour
{
    AudioSource     thisPlayer;
    AudioClip       currentSound;
    bool            isSpinning;

    void Awake ()
    {
        thisPlayer = GetComponent<AudioSource> ();
    }

    public void BeginOfTry (AudioClip soundClip)
    {
        currentSound = soundClip;

        isSpinning = true;
    }

    void OnTriggerEnter (Collider col)
    {
        // Returns quietly when the object has no AudioSource.
        if (thisPlayer == null) { return; }

        if (isSpinning)
        {
            thisPlayer.PlayOneShot (currentSound);
        }
    }

    public void EndOfTry (AudioClip soundClip)
    {
        isSpinning = false;

        if (thisPlayer == null) { return; }

        thisPlayer.PlayOneShot (soundClip);
    }
}
