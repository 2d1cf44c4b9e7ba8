/*
 * Loads the saved player, next-match, tournament and season data into serialized fields on Start
 * so they can be inspected, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DataSupervision : MonoBehaviour
{
    public int seasonIndex = 0;
    public bool readSeasonRecords = false;
    [SerializeField] private SavedPlayerData spd;
    [SerializeField] private NextMatchData matchData;
    [SerializeField] private TournamentData td;
    [SerializeField] private SavedSeasonData ssd;
    [SerializeField] private SeasonRecords sr;
    [TextArea]
    public string readText = "";

    private void Start()
    {
        spd = FilesOperations.ReadSavedPlayerData();
        matchData = FilesOperations.ReadNextMatchData();
        td = FilesOperations.ReadTournamentData();
        ssd = FilesOperations.ReadSavedSeasonData();
    }

    private void Update()
    {
        if (readSeasonRecords)
        {
            sr = FilesOperations.ReadSeasonRecords(seasonIndex);
            if (sr != null)
            {
                readText = "Played: " + sr.seasonTimes + " times.";
            }

            // The flag is reset after one read, so ticking readSeasonRecords in the inspector
            // loads the records for seasonIndex once and, if any are found, writes their play
            // count to readText.
            readSeasonRecords = false;
        }
    }
}
