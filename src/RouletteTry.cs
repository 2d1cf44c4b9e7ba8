/*
 * Asset data for one try. Each tryConfig entry holds x, the prize amount shown on the wheel label
 * at the same index; y, the threshold NextTryConfig compares with its random draw; and z, the
 * force factor Spin uses.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteTry_", menuName = "CustomScriptables/Roulette Try", order = 1)]
public class RouletteTry : ScriptableObject
{
    public int tryIndex;

    [Header ("| Lista de premios (SC) | Probabilidad | Fuerza |")]

    public List<Vector3> tryConfig = new List<Vector3>();

    [Header("Parámetros de mejor tirada")]
    public float tryBestPrizeForce       = 100.0f;
    public int   tryBestPrizeProbability = 20;
}
