using System.Collections;
using UnityEngine;

/// <summary>
/// Clocks of the team pack special offer: while clockSpecialOffer runs the offer is active; when it
/// ends, clockNextRestart runs, and when that one ends the offer starts again.
/// </summary>
public class SpecialOfferClocks : MonoBehaviour {
    public ClockManager clockSpecialOffer;
    public ClockManager clockNextRestart;

    private void OnEnable()
    {
        clockSpecialOffer.OnFinishWait -= SpecialOfferEnds;
        clockSpecialOffer.OnFinishWait += SpecialOfferEnds;
        clockNextRestart.OnFinishWait -= SpecialOfferBegins;
        clockNextRestart.OnFinishWait += SpecialOfferBegins;
    }

    IEnumerator Start()
    {
        // A wait that ended while the game was closed finishes at the clocks' first update, so
        // they are read a frame later.
        yield return null;

        // With neither clock running (the first launch), the wait for the first offer begins.
        if (clockSpecialOffer.GetTimeLeftTotalSeconds() <= 0 && clockNextRestart.GetTimeLeftTotalSeconds() <= 0)
        {
            clockNextRestart.RestartTime();
        }
        GlobalConfiguration.isTeamPackOfferActive = clockSpecialOffer.GetTimeLeftTotalSeconds() > 0;
    }

    private void OnDisable()
    {
        clockSpecialOffer.OnFinishWait -= SpecialOfferEnds;
        clockNextRestart.OnFinishWait -= SpecialOfferBegins;
    }

    private void SpecialOfferBegins()
    {
        clockSpecialOffer.RestartTime();
        GlobalConfiguration.isTeamPackOfferActive = true;
    }

    private void SpecialOfferEnds()
    {
        GlobalConfiguration.isTeamPackOfferActive = false;
        clockNextRestart.RestartTime();
    }
}
