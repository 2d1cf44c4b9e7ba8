/*
 * Stages a simulated online match. On devices it loads up to 15 scores from a random leaderboard,
 * loads those users' profiles, drops the local user and picks a random rival name; in the editor
 * it skips to fixed names. RandomSelection writes a random rival team and stadium into the saved
 * next-match data. A coroutine then cycles names for 1 to 3 seconds, counts down 5 seconds and
 * loads the game scene. If no scores or no other users are found, a message is shown and the menu
 * scene loads after 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using EasyMobile;

public class FakeMultiplayerManager : MonoBehaviour {
    public Text msgLabel;
    public Text rivalNameLabel;
    public Image teamIcon;

    /// <summary>
    /// Stays null when no scores arrive, which sends the player back to the menu.
    /// </summary>
    string[] selectedUsers;

    public List<MultiplayerUserData> mUsersData = new List<MultiplayerUserData>();

    IUserProfile[] userProfile = new IUserProfile[15];

    /// <summary>
    /// Leaderboard user names other than the local user's; the rival name is drawn from this list.
    /// </summary>
    List<string> finalUsers = new List<string>();

    string rivalName = string.Empty;

    void OnEnable()
    {
        teamIcon.gameObject.SetActive(false);
        rivalNameLabel.text = string.Empty;
    }

    void Start() {
        Init();
    }

    void Init()
    {
        msgLabel.text = SentencesReader.instance.Translation(237);
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            RandomSelection();
        } else {
            int listIndex = 0, startIndex = 0;

            // startIndex from 0 to 3 picks one of four leaderboards, and listIndex from 0 to 9 is
            // the starting rank passed to LoadScores.
            startIndex = Random.Range(0, 4);
            listIndex = Random.Range(0, 10);
            switch (startIndex)
            {
                case 0:
                    // Goaler
                    GameServices.LoadScores("Goaler", (listIndex), 15, TimeScope.AllTime, UserScope.Global, OnScoresLoaded);
                    break;
                case 1:
                    // Defender
                    GameServices.LoadScores("Defender", (listIndex), 15, TimeScope.AllTime, UserScope.Global, OnScoresLoaded);
                    break;
                case 2:
                    // Leagues
                    GameServices.LoadScores("Leagues", (listIndex), 15, TimeScope.AllTime, UserScope.Global, OnScoresLoaded);
                    break;
                case 3:
                    // Tournaments
                    GameServices.LoadScores("Tournaments", (listIndex), 15, TimeScope.AllTime, UserScope.Global, OnScoresLoaded);
                    break;
                default:
                    break;
            }
        }
    }

    void OnScoresLoaded(string leaderboardName, IScore[] scores)
    {
        if (scores != null && scores.Length > 0) {
            selectedUsers = new string[scores.Length];
            for (int i = 0; i < scores.Length; i++)
            {
                selectedUsers[i] = scores[i].userID;
            }
        }
        if (selectedUsers != null)
            GameServices.LoadUsers(selectedUsers, OnUsersLoaded);
        else {
            EventManager.CallShowMessage(SentencesReader.instance.Translation(238), SentencesReader.instance.Translation(239));
            StartCoroutine(BackToMenu());
        }
    }

    IEnumerator BackToMenu()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("2.0_Menu-c#");
    }

    void OnUsersLoaded(IUserProfile[] loadedUsers)
    {
        if (loadedUsers.Length > 0) {
            for (int i = 0; i < loadedUsers.Length; i++)
            {
                if (loadedUsers[i].userName != GameServices.LocalUser.userName)
                {
                    finalUsers.Add(loadedUsers[i].userName);
                }
            }
        }
        // With no one left, the player is told there are no rivals, as when no scores load.
        if (finalUsers.Count > 0)
            RandomSelection();
        else {
            EventManager.CallShowMessage(SentencesReader.instance.Translation(238), SentencesReader.instance.Translation(239));
            StartCoroutine(BackToMenu());
        }
    }

    void RandomSelection() {
        int pl2TeamGroup = 0, pl1Team = 0, pl2Team = 0;

        // Reseeds Unity's random generator from the clock ticks cast to int, which keeps their low
        // 32 bits, before the team picks.
        Random.InitState((int)System.DateTime.Now.Ticks);
        pl2TeamGroup = Random.Range(0, TeamsGroupsManager.teamsGroupsList.Count);
        // The rival team index is bounded by the number of teams in the chosen group's folder.
        pl2Team = Random.Range(0, TeamsManager.GetTeamsInFolder(pl2TeamGroup).Count);

        NextMatchData nmd = FilesOperations.ReadNextMatchData();

        // The local player is always home. Only the rival's team group, team and the stadium are
        // replaced; the other fields keep their saved values.
        nmd.isHome = 1;
        nmd.p2TeamGroup = pl2TeamGroup;
        nmd.p2Team = pl2Team;
        nmd.stadium = Random.Range(0, StadiumManager.stadiums.Count);

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            nmd.p1TeamName = "Programmer";
            nmd.p2TeamName = "Rival";
        } else {
            // A random entry of finalUsers becomes the rival's name, cut to 8 characters, so a
            // 12-character name keeps only its first 8.
            pl1Team = Random.Range(0, finalUsers.Count);
            nmd.p1TeamName = GameServices.LocalUser.userName;
            nmd.p2TeamName = finalUsers[pl1Team];
            nmd.p2TeamName = nmd.p2TeamName.Length > 8 ? nmd.p2TeamName.Substring(0, 8) : nmd.p2TeamName;
        }
        teamIcon.sprite = TeamsManager.GetTeamIcon(pl2TeamGroup, pl2Team);

        rivalName = nmd.p2TeamName;
        FilesOperations.SaveNextMatchData(nmd);
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            StartCoroutine(WaitUntilPlay());
        else
            StartCoroutine(WaitUntilRival());
    }

    /// <summary>
    /// Shows each name in finalUsers in turn, one per step and wrapping to the start, for a random
    /// 1 to 3 seconds, then hands over to WaitUntilPlay. finalUsers must be non-empty here, which
    /// OnUsersLoaded checks before this runs.
    /// </summary>
    IEnumerator WaitUntilRival()
    {
        float cTime = 0;
        float rndTime = Random.Range(1f, 3f);
        int fUsersIndex = 0;
        msgLabel.text = SentencesReader.instance.Translation(240);
        while (cTime < rndTime) {
            cTime += Time.deltaTime;
            rivalNameLabel.text = finalUsers[fUsersIndex];
            fUsersIndex += 1;
            fUsersIndex = fUsersIndex >= finalUsers.Count ? 0 : fUsersIndex;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        StartCoroutine(WaitUntilPlay());
    }

    /// <summary>
    /// Shows the rival and counts down 5 seconds, filling #VAR# in the translated text with whole
    /// seconds left. For example, after 1.3 seconds FloorToInt(3.7) gives 3. It then shows the
    /// loading screen and loads the game scene.
    /// </summary>
    IEnumerator WaitUntilPlay()
    {
        float cTime = 0;
        float rndTime = 5f;
        // The trim is repeated here so every path shows at most 8 characters.
        rivalName = rivalName.Length > 8 ? rivalName.Substring(0, 8) : rivalName;
        rivalNameLabel.text = rivalName;
        teamIcon.gameObject.SetActive(true);
        while (cTime < rndTime) {
            cTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            msgLabel.text = SentencesReader.instance.Translation(241).Replace("#VAR#", Mathf.FloorToInt(rndTime - cTime).ToString());
        }
        EventManager.CallShowLoading();
        SceneManager.LoadScene("2.0_Game-c#");
    }

    /// <summary>
    /// Restarts the whole search. finalUsers is not cleared, so names from earlier searches stay in
    /// the pool.
    /// </summary>
    public void ShowUsers() {
        Init();
    }
}
