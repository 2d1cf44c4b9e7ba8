/*
 * Rotates short pre-match info lines through a UI text while a match runs, for every game mode
 * except 4 and 6. OnEnable loads the next-match and team data and, in the other modes, builds the
 * message list and schedules ShowMessage. Each ShowMessage writes the next list entry into
 * infoMessage, plays the "InfoIn" tween and, 15 seconds later, "InfoOut". The list always ends
 * with at least one message about player one's team, so the rotation never indexes an empty list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InfoMessages : MonoBehaviour
{
    /// <summary>
    /// Messages shown in turn; rebuilt by TournamentMessages in mode 0, otherwise appended to.
    /// </summary>
    List<string> lstMessages = new List<string>();
    public Text infoMessage;
    TournamentData td;
    NextMatchData nmd;
    SavedSeasonData ssd;
    TeamData tdp1, tdp2;
    WeatherManager wm;
    /// <summary>
    /// Index of the next message to show; wraps to 0 after the last one.
    /// </summary>
    int msgCounter;

    void OnEnable()
    {
        wm = (WeatherManager)FindObjectOfType(typeof(WeatherManager));
        nmd = FilesOperations.ReadNextMatchData();

        tdp1 = FilesOperations.ReadTeamData(nmd.p1TeamGroup, nmd.p1Team);
        tdp2 = FilesOperations.ReadTeamData(nmd.p2TeamGroup, nmd.p2Team);

        if (nmd.gameMode != 4 && nmd.gameMode != 6)
        {
            // First call after 10 seconds, then every 30, so SetupList has filled the list before
            // the first message is read.
            InvokeRepeating("ShowMessage", 10, 30);
            SetupList();
        }
    }

    void SetupList()
    {
        // Percentage reused for the win, draw and loss lines.
        float per = 0;

        switch (nmd.gameMode)
        {
            case 0: TournamentMessages(); break;
            case 3:
                ssd = FilesOperations.ReadSavedSeasonData();
                lstMessages.Add(SentencesReader.instance.Translation(174).Replace("#VAR#", (ssd.seasonRound + 1).ToString()));
                break;
            case 1: lstMessages.Add(SentencesReader.instance.Translation(149)); break;
            case 2: lstMessages.Add(SentencesReader.instance.Translation(150)); break;
            case 4: lstMessages.Add(SentencesReader.instance.Translation(151)); break;
            case 6: break;
        }

        // Both branches below add a line, which keeps the list non-empty for SetMessage.
        if (tdp1 != null)
        {
            // Guards the divisions below against zero played matches.
            if (tdp1.matchsPlayed > 0)
            {
                // For example, 3 wins in 4 matches gives 75, shown as "75 %" by the N0 format.
                per = (float)tdp1.matchsWon / tdp1.matchsPlayed * 100;
                lstMessages.Add(nmd.p1TeamName + SentencesReader.instance.Translation(218).Replace("#VAR#", tdp1.matchsWon.ToString("N0")) + tdp1.matchsPlayed.ToString("N0") + " (" + per.ToString("N0") + " %)");

                per = (float)tdp1.matchsDraw / tdp1.matchsPlayed * 100;
                lstMessages.Add(nmd.p1TeamName + SentencesReader.instance.Translation(219).Replace("#VAR#", tdp1.matchsDraw.ToString("N0")) + tdp1.matchsPlayed.ToString("N0") + " (" + per.ToString("N0") + " %)");

                per = (float)tdp1.matchsLose / tdp1.matchsPlayed * 100;
                lstMessages.Add(nmd.p1TeamName + SentencesReader.instance.Translation(220).Replace("#VAR#", tdp1.matchsLose.ToString("N0")) + tdp1.matchsPlayed.ToString("N0") + " (" + per.ToString("N0") + " %)");
            }
            else
            {
                lstMessages.Add(SentencesReader.instance.Translation(217).Replace("#VAR#", nmd.p1TeamName));
            }
        }
        else
        {
            lstMessages.Add(SentencesReader.instance.Translation(217).Replace("#VAR#", nmd.p1TeamName));
        }
    }

    void TournamentMessages()
    {
        td = FilesOperations.ReadTournamentData();
        // Discards any earlier entries, so the tournament rule line is always first.
        lstMessages = new List<string>();
        switch (nmd.gr)
        {
            case GameRules.FirstMinute: lstMessages.Add(SentencesReader.instance.Translation(143)); break;
            case GameRules.NoFouls: lstMessages.Add(SentencesReader.instance.Translation(144)); break;
            case GameRules.Normal: lstMessages.Add(SentencesReader.instance.Translation(145)); break;
            case GameRules.OneGoal:
                // The OneGoal rule gets a different line depending on whether the tournament
                // itself uses Normal rules.
                if (td.touGameRules == GameRules.Normal) { lstMessages.Add(SentencesReader.instance.Translation(146)); }
                else { lstMessages.Add(SentencesReader.instance.Translation(148)); }
                break;
            case GameRules.ThreeGoals: lstMessages.Add(SentencesReader.instance.Translation(147)); break;
        }
    }

    void ShowMessage()
    {
        SetMessage();
        GetComponent<DOTweenAnimation>().DORestartById("InfoIn");
        // Leaves each message visible for 15 of its 30-second cycle.
        Invoke("HideMessage", 15);
    }

    void HideMessage()
    {
        GetComponent<DOTweenAnimation>().DORestartById("InfoOut");
    }

    void SetMessage()
    {
        infoMessage.text = lstMessages[msgCounter];
        // With three messages the counter runs 0, 1, 2, 0.
        msgCounter = msgCounter >= lstMessages.Count - 1 ? 0 : msgCounter + 1;
    }
}
