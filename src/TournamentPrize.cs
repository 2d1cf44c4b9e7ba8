/*
 * Writes the global tournament reward into a 3D text once at Start, so later changes are not
 * shown.
 */
using UnityEngine;

public class TournamentPrize : MonoBehaviour
{

    public TextMesh prizeText;
    // Use this for initialization
    void Start()
    {
        prizeText.text = GlobalConfiguration.tournamentReward.ToString();
    }
}
