/*
 * Runs the sequence of tries. CalculateLuck draws a config and gives the wheel its z component as
 * the force factor. CalculatePrize reads the stopper names written by RoulettePrizes and raises
 * the show-prize event. It then advances the try counter, wrapping around, and relabels the wheel
 * through the set-prizes event.
 */
using System;
using UnityEngine;

public class RouletteManager : MonoBehaviour
{
    [SerializeField]
    int internalTryCounter;

    int testPrize;

    public string lastStopperNameLeft  = string.Empty;
    public string lastStopperNameRight = string.Empty;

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

    void SetRoulettePrizes ()
    {
        EventManager.CallRouletteSetPrizes (internalTryCounter);
    }

    void BeginOfTry ()
    {
        // Reseeds Unity's generator from the clock at every try start. The cast keeps only the low
        // 32 bits of the tick count.
        UnityEngine.Random.InitState ((int)DateTime.Now.Ticks);
    }

    void EndOfTry ()
    {
    }

    public float CalculateLuck ()
    {
        float luck = 0.0f;

        Vector3 chosenPrizeConfig = Vector3.zero;

        chosenPrizeConfig = RouletteTriesManager.NextTryConfig();
        // In the chosen config, z is the force factor passed to Spin and x is the prize amount.
        luck = chosenPrizeConfig.z;

        testPrize = Mathf.FloorToInt(chosenPrizeConfig.x);

        Debug.Log("Va a salir: " + testPrize.ToString("N0"));

        return luck;
    }

    public void CalculatePrize ()
    {
        int leftStop = 0;
        int rightStop = 0;

        if (!string.IsNullOrEmpty (lastStopperNameLeft))
        {
            // The stop index is the stopper name's last character read as a digit, so "Tope_3"
            // gives 3. A non-digit leaves 0. Only the left stop is passed on.
            int.TryParse (lastStopperNameLeft.Substring (lastStopperNameLeft.Length - 1, 1), out leftStop);
        }
        if (!string.IsNullOrEmpty (lastStopperNameRight))
        {
            int.TryParse (lastStopperNameRight.Substring (lastStopperNameRight.Length - 1, 1), out rightStop);
        }

        EventManager.CallRouletteShowPrize (internalTryCounter, leftStop);

        Invoke ("ResetRoulette", 0.1f);
    }

    void ResetRoulette ()
    {
        internalTryCounter += 1;
        // The counter wraps around. With 4 tries, 3 becomes 4 and then 0.
        internalTryCounter = internalTryCounter >= RouletteTriesManager.rouletteTries.Count ? 0 : internalTryCounter;

        EventManager.CallRouletteSetPrizes (internalTryCounter);
    }
}
