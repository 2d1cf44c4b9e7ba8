/*
 * Loads every RouletteTry asset from the Resources folder "00_RouletteTries" the first time it is
 * used and caches the list. It provides lookups by index, reward amounts and a random draw of a
 * config.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class RouletteTriesManager
{
    static List <RouletteTry> rouletteTriesR;

    public static List<RouletteTry> rouletteTries {
        get {
            // The list loads once. The setter discards any value assigned to it.
            if (rouletteTriesR == null)
            {
                rouletteTriesR = Resources.LoadAll<RouletteTry>("00_RouletteTries").ToList();
            }

            return rouletteTriesR;
        } set {}
    }

    public static RouletteTry GetTryByIndex (int tryIndex)
    {
        // An out-of-range index falls back to the first try.
        if (tryIndex < 0 || tryIndex >= rouletteTries.Count)
        {
            tryIndex = 0;
        }

        return rouletteTries[tryIndex];
    }

    public static int GetRewardByIndexes (int tryIndex, int rewardIndex)
    {
        return Mathf.FloorToInt(rouletteTries[tryIndex].tryConfig[rewardIndex].x);
    }

    public static Vector3 NextTryConfig ()
    {
        float  p            = 0.0f;
        float  diff         = 100.0f;
        float  nextDiff     = 0.0f;

        Vector3 chosenConfig = Vector3.zero;

        // The draw p is in [0, 101). Among the first try's entries whose y exceeds p, the one with
        // the smallest y - p is chosen. With y values 30, 60 and 100 and p = 45, the entry with y
        // 60 wins. If no y exceeds p, the result is the zero vector, which gives a force factor of
        // 0.
        p = Random.Range(0.0f, 101.0f);

        for (int i = 0; i < rouletteTries[0].tryConfig.Count; i++)
        {
            if (p < rouletteTries[0].tryConfig[i].y)
            {
                nextDiff = rouletteTries[0].tryConfig[i].y - p;

                if (diff > nextDiff)
                {
                    diff = nextDiff;
                    chosenConfig = rouletteTries[0].tryConfig[i];
                }
            }
        }

        return chosenConfig;
    }
}
