/*
 * Records the name of the last collider that entered this trigger during a try. The name is
 * cleared when a try starts. When the try ends, it is written into the manager's left or right
 * stopper field, where CalculatePrize parses its last digit.
 */
using UnityEngine;

public class RoulettePrizes : MonoBehaviour
{
    public bool isLeft;

    RouletteManager rouletteManager;

    string lastStopper = string.Empty;

    void Awake ()
    {
        // GetComponent on the found component returns the RouletteManager on the same object.
        rouletteManager = FindObjectOfType<RouletteManager>().GetComponent<RouletteManager>();
    }

    void OnEnable ()
    {
        EventManager.OnRouletteStarts -= BeginOfTry;
        EventManager.OnRouletteStarts += BeginOfTry;

        EventManager.OnRouletteEnds -= EndOfTry;
        EventManager.OnRouletteEnds += EndOfTry;
    }

    void OnDisable ()
    {
        EventManager.OnRouletteStarts -= BeginOfTry;
        EventManager.OnRouletteEnds -= EndOfTry;
    }

    void OnTriggerEnter (Collider col)
    {
        // The result is the same as always assigning: the most recent collider to enter wins.
        if (lastStopper.CompareTo (col.gameObject.name) != 0)
        {
            lastStopper = col.gameObject.name;
        }
    }

    void BeginOfTry ()
    {
        lastStopper = string.Empty;
    }

    void EndOfTry ()
    {
        if (isLeft)
        {
            rouletteManager.lastStopperNameLeft = lastStopper;
        }
        else
        {
            rouletteManager.lastStopperNameRight = lastStopper;
        }
    }
}
