/*
 * Fills the pre-match intro screen with both team icons and names and a title chosen by game mode,
 * then raises the intro-ends event after five seconds. Awake reads the next-match data once, and
 * every OnEnable lays out the screen from that copy. In mode 3 it reads the league table, shows
 * each team's rank and points, and puts the home side on the left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchIntro : MonoBehaviour
{
    public Image team1Icon, team2Icon;
    public Text title, team1Data, team2Data;
    int gameMode;
    List<TeamTableData> ltd = null;
    TournamentData td;
    NextMatchData matchData;
    SavedSeasonData ssd;
    bool isAndroid;
    string msgTeam1 = string.Empty;
    string msgTeam2 = string.Empty;

    void Awake()
    {
        // Always true, so the Android team images are the ones used.
        isAndroid = true;
        matchData = FilesOperations.ReadNextMatchData();
    }

    void OnEnable()
    {
        gameMode = matchData.gameMode;

        team1Icon.sprite = isAndroid ? TeamsManager.GetTeamByIndex(matchData.p1TeamGroup, matchData.p1Team).teamImageAndroid : TeamsManager.GetTeamByIndex(matchData.p1TeamGroup, matchData.p1Team).teamImageIos;
        team2Icon.sprite = isAndroid ? TeamsManager.GetTeamByIndex(matchData.p2TeamGroup, matchData.p2Team).teamImageAndroid : TeamsManager.GetTeamByIndex(matchData.p1TeamGroup, matchData.p2Team).teamImageIos;

        team1Data.text = matchData.p1TeamName;
        team2Data.text = matchData.p2TeamName;

        if (gameMode == 0)
        {
            td = FilesOperations.ReadTournamentData();
            // The tournament level is zero-based, so level 0 is shown as 1.
            title.text = SentencesReader.instance.Translation(84) + (td.touLevel + 1).ToString();

            // Adds an extra note when the tournament uses a rule other than Normal or ThreeGoals
            // but this match is played under Normal rules.
            if (td.touGameRules != GameRules.Normal && td.touGameRules != GameRules.ThreeGoals && matchData.gr == GameRules.Normal)
                title.text += " " + SentencesReader.instance.Translation(155);
        }
        else if (gameMode == 1 || gameMode == 6)
        {
            title.text = SentencesReader.instance.Translation(65);
        }
        else if (gameMode == 2)
        {
            title.text = SentencesReader.instance.Translation(86);
        }
        else if (gameMode == 3)
        {
            ssd = FilesOperations.ReadSavedSeasonData();
            title.text = SentencesReader.instance.Translation(85) + (ssd.seasonRound + 1).ToString();


            ltd = FilesOperations.ReadTeamTableData();
            // The table's order gives the rank, so entry i is shown as position i + 1.
            for (int i = 0; i < ltd.Count; i++)
            {
                if (ltd[i].teamIndex == matchData.p1Team)
                    msgTeam1 = matchData.p1TeamName + " #" + (i + 1).ToString() + " - " + ltd[i].points.ToString() + " Pts";

                if (ltd[i].teamIndex == matchData.p2Team)
                    msgTeam2 = matchData.p2TeamName + " #" + (i + 1).ToString() + " - " + ltd[i].points.ToString() + " Pts";
            }

            // Swaps both the icons and the texts so the home team is always on the left when
            // isHome is not 1.
            if (matchData.isHome == 1)
            {
                team1Icon.sprite = TeamsManager.GetTeamIcon(matchData.p1TeamGroup, matchData.p1Team);
                team2Icon.sprite = TeamsManager.GetTeamIcon(matchData.p2TeamGroup, matchData.p2Team);

                team1Data.text = msgTeam1;
                team2Data.text = msgTeam2;
            }
            else
            {
                team1Icon.sprite = TeamsManager.GetTeamIcon(matchData.p2TeamGroup, matchData.p2Team);
                team2Icon.sprite = TeamsManager.GetTeamIcon(matchData.p1TeamGroup, matchData.p1Team);

                team1Data.text = msgTeam2;
                team2Data.text = msgTeam1;
            }
        }
        else if (gameMode == 4)
        {
            // A fixed English title that is not taken from the translations.
            title.text = "Penalties";
        }

        // The intro lasts five seconds before other listeners are told it has ended.
        Invoke("IntroEnds", 5);
    }

    void IntroEnds()
    {
        EventManager.CallIntroEnds();
    }
}
