/*
 * Shows the end-of-match reward screen for whichever mode FilesOperations reports as last ended,
 * and pays out the prize. Awake loads the saved match, player, season and tournament data. Start
 * fills the tournament, season or simulated-multiplayer canvas group, sets prizeSc and prizeHc,
 * and schedules the victory or defeat sound; if nothing applies, it loads the menu scene. For a
 * season, ProcessRecords updates and saves the group's records, and ProcessTrophies reads them
 * back to set the trophies and the prize. The buttons lead to Claim, which stores the prizes, and
 * the rewarded-ad path doubles them first.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardsManager : MonoBehaviour
{
    [Header("Sounds")]
    public AudioClip victorySound;
    public AudioClip defeatSound;
    [Header("Canvas Groups")]
    public CanvasGroup touRewardGroup;
    public CanvasGroup seaRewardGroup;
    public CanvasGroup seaLoseGroup;
    public CanvasGroup multiRewardGroup;
    [Header("Common Elements")]
    public Sprite scIcon;
    public Sprite hcIcon;
    public Button btnMultiFunction;
    public Text btnMultiFunctionLabel;
    public Button btnDouble;
    public Button btnMenu;
    [Header("Multi Reward UI Elements")]
    public Image multiWinnerTeamIcon;
    public Text multiRewardsMessage;
    public Text multiPrizeAmountLabel;
    public Image multiHcScIcon;
    [Header("Tournament Reward UI Elements")]
    public List<GameObject> touToggles;
    public Text touTitleLabel;
    public Text touDescLabel;
    public Image teamImage;
    public Text prizeLabel;
    public Image prizeIcon;
    public Text touName;
    public Image touIcon;
    [Header("Season Reward UI Elements")]
    public Image winnerTeamIcon;
    public Text rewardsMessage;
    public Text priceAmountLabel;
    public Image hcScIcon;
    [Header("Trophies")]
    public Toggle tglSeasonWinner;
    public Toggle tglWinAllMatches;
    public Toggle tglGoaler;
    public Toggle tglDefender;
    private GameTypes gt;
    /// <summary>
    /// The soft-coin and hard-coin prizes, set in Start or ProcessTrophies; Claim stores only
    /// values above zero.
    /// </summary>
    private int prizeSc;
    private int prizeHc;
    private AudioSource theAudioSource;
    /// <summary>
    /// The clip that PlayAudio plays once the delayed Invoke fires.
    /// </summary>
    private AudioClip tmpAudio;
    [SerializeField] private SavedSeasonData ssd;
    [SerializeField] private SeasonRecords sr;
    [SerializeField] private List<TeamTableData> ltd;
    [SerializeField] private NextMatchData nmd;
    [SerializeField] private TournamentData touDat;
    [SerializeField] private TeamData td;
    [SerializeField] private SavedPlayerData spd;
    /// <summary>
    /// The player team's zero-based place in the sorted table, found in ProcessTrophies.
    /// </summary>
    private int posIndex;

    private void Awake()
    {
        theAudioSource = GetComponent<AudioSource>();
        nmd = FilesOperations.ReadNextMatchData();
        spd = FilesOperations.ReadSavedPlayerData();
        ssd = FilesOperations.ReadSavedSeasonData();
        touDat = FilesOperations.ReadTournamentData();
    }

    private void OnEnable()
    {
        // Shows the next-match player team first; a tournament result in Start can replace it.
        teamImage.sprite = TeamsManager.GetTeamIcon(nmd.p1TeamGroup, nmd.p1Team);
        btnMultiFunction.onClick.AddListener(MultiFunctionAction);
        btnDouble.onClick.AddListener(PlayRewardedVideo);
        btnMenu.onClick.AddListener(BackToMenu);
        // Removing before adding keeps GetDoubleReward registered at most once if the object is
        // enabled again.
        Adman.OnGetReward -= GetDoubleReward;
        Adman.OnGetReward += GetDoubleReward;
    }

    private void Start()
    {
        // 0.- Tournaments
        if (FilesOperations.GetLastModeEnded() == GameTypes.Tournament)
        {
            touDat = FilesOperations.ReadTournamentData();
            if (touDat != null && touDat.touEnded)
            {
                // A loser is shown a random team: the int Random.Range excludes its upper bound,
                // so the index runs from 1 to the team count minus one.
                teamImage.sprite = touDat.touWon
                    ? TeamsManager.GetTeamIcon(touDat.touPlayerTg, touDat.touPlayerTeam)
                    : TeamsManager.GetTeamIcon(touDat.touPlayerTg,
                        UnityEngine.Random.Range(1, touDat.touTeams.Count));
                seaRewardGroup.gameObject.SetActive(false);
                tmpAudio = victorySound;
                btnDouble.gameObject.SetActive(touDat.touWon);
                touTitleLabel.text = SentencesReader.instance.Translation(38, -1);
                touDescLabel.text = SentencesReader.instance.Translation(153, -1);
                // Only the toggle whose index equals the tournament rules enum value stays
                // visible.
                for (var i = 0; i < touToggles.Count; i++)
                {
                    touToggles[i].SetActive(i == (int) touDat.touGameRules);
                }

                // The reward vector for the rules holds soft coins in x and hard coins in y,
                // floored; for example, (500.7, 0) gives prizeSc 500, so the label shows 500 with
                // the soft-coin icon.
                prizeSc =
                    Mathf.FloorToInt(TeamsGroupsManager.GetTeamsGroupByIndex(nmd.p1TeamGroup).teamsGroupsTournRewards[
                        (int) touDat.touGameRules].x);
                prizeHc =
                    Mathf.FloorToInt(TeamsGroupsManager.GetTeamsGroupByIndex(nmd.p1TeamGroup).teamsGroupsTournRewards[
                        (int) touDat.touGameRules].y);
                prizeLabel.text = prizeSc > 0 ? prizeSc.ToString("N0") : prizeHc.ToString("N0");
                prizeIcon.sprite = prizeSc > 0 ? scIcon : hcIcon;
                //Tournament Loser
                if (!touDat.touWon)
                {
                    // A loss keeps the computed prizes, but MultiFunctionAction claims only when
                    // touWon is set, so they are never paid.
                    touTitleLabel.text = SentencesReader.instance.Translation(1, -1);
                    touDescLabel.text = SentencesReader.instance.Translation(154, -1);
                    for (var i = 0; i < touToggles.Count; i++)
                    {
                        touToggles[i].GetComponent<Toggle>().isOn = false;
                    }

                    prizeLabel.color = Color.grey;
                    tmpAudio = defeatSound;
                    btnMultiFunctionLabel.text = "Menu";
                    btnDouble.gameObject.SetActive(false);
                }
                //Tournament winner
                else
                {
                    btnMultiFunctionLabel.text = SentencesReader.instance.Translation(82, -1);
                    GameServicesManager.instance.SubmitScore("Tournaments", 1);
                }

                touRewardGroup.gameObject.SetActive(true);
                // Every branch leaves tmpAudio set before PlayAudio fires two seconds later; the
                // season branch changes it to the defeat sound on a loss.
                Invoke("PlayAudio", 2);
                return;
            }
        }
        //1.- Season
        else if (FilesOperations.GetLastModeEnded() == GameTypes.Season)
        {
            // If the season has not ended, this falls through to loading the menu scene at the end
            // of Start.
            if (ssd != null && ssd.seasonEnded)
            {
                // A group of -1 falls back to the next-match player's group.
                winnerTeamIcon.sprite = TeamsManager.GetTeamIcon(ssd.seasonTeamGroup == -1 ? nmd.p1TeamGroup : ssd.seasonTeamGroup, ssd.seasonTeamWinner);
                touRewardGroup.gameObject.SetActive(false);
                tmpAudio = victorySound;
                ProcessRecords();
                seaRewardGroup.gameObject.SetActive(true);
                Invoke("PlayAudio", 2);
                return;
            }
        }
        //3.- Multiplayer Simulator
        else if (FilesOperations.GetLastModeEnded() == GameTypes.FakeMulti)
        {
            // The simulated multiplayer mode always pays the fixed GlobalConfiguration reward in
            // soft coins.
            multiWinnerTeamIcon.sprite = TeamsManager.GetTeamIcon(nmd.p1TeamGroup, nmd.p1Team);
            multiPrizeAmountLabel.text = GlobalConfiguration.multiMatchReward.ToString("N0");
            multiRewardGroup.gameObject.SetActive(true);
            touRewardGroup.gameObject.SetActive(false);
            seaRewardGroup.gameObject.SetActive(false);
            prizeSc = GlobalConfiguration.multiMatchReward;
            tmpAudio = victorySound;
            Invoke("PlayAudio", 2);
            return;
        }

        //x.- Nothing founded!
        EventManager.CallShowLoading();
        SceneManager.LoadScene("2.0_Menu-c#");
    }

    private void PlayAudio()
    {
        theAudioSource.PlayOneShot(tmpAudio);
    }

    private void OnDisable()
    {
        btnDouble.onClick.RemoveListener(PlayRewardedVideo);
        // Removing all listeners also drops the BackToMenu listener that OnCloseMessage may have
        // added.
        btnMultiFunction.onClick.RemoveAllListeners();
        btnMenu.onClick.RemoveListener(BackToMenu);
        Adman.OnGetReward -= GetDoubleReward;
    }

    /// <summary>
    /// Public entry point that turns the multi-function button into a plain return to the menu and
    /// hides the double option.
    /// </summary>
    public void OnCloseMessage()
    {
        btnDouble.gameObject.SetActive(false);
        btnMultiFunction.onClick.RemoveListener(MultiFunctionAction);
        btnMultiFunction.onClick.AddListener(BackToMenu);
        btnMultiFunctionLabel.text = "Menu";
    }

    private void PlayRewardedVideo()
    {
        // Blocks the multi-function button while the ad plays, so the prize cannot be claimed
        // twice.
        btnMultiFunction.interactable = false;
        Adman.instance.ShowRewardedAd();
    }

    private void GetDoubleReward()
    {
        btnDouble.gameObject.SetActive(false);
        // For example, an 800 soft-coin prize becomes 1600; Claim runs at once and returns to the
        // menu.
        prizeHc *= 2;
        prizeSc *= 2;
        AnalyticsManager.instance.SendEvent("Rewards", "VideoReward", "DoubleReward", -1);
        Claim();
    }

    #region SEASON

    private void ProcessRecords()
    {
        // A group of -1 is written back to the file and re-read, so the record key and every later
        // read use the real group.
        ssd = FilesOperations.ReadSavedSeasonData();
        if (ssd.seasonTeamGroup == -1)
        {
            Debug.Log("Team Group = -1 | nmd.teamGroup: " + nmd.p1TeamGroup);
            ssd.seasonTeamGroup = nmd.p1TeamGroup;
            FilesOperations.SaveSavedSeasonData(ssd);
            ssd = FilesOperations.ReadSavedSeasonData();
        }

        // Records are stored per team group, and this season's results are added on top of the
        // saved totals.
        sr = FilesOperations.ReadSeasonRecords(ssd.seasonTeamGroup);
        sr.seasonTeamsGroup = ssd.seasonTeamGroup == -1 ? nmd.p1TeamGroup : ssd.seasonTeamGroup;
        sr.seasonTeam = ssd.seasonTeamPlayer == -1 ? nmd.p1Team : ssd.seasonTeamPlayer;
        sr.seasonTimes++;
        // The win count and the four trophy flags each compare the player's team with the team
        // that took that honour.
        sr.seasonTimesWon = ssd.seasonTeamWinner == ssd.seasonTeamPlayer ? sr.seasonTimesWon + 1 : sr.seasonTimesWon;
        sr.seasonWinnerBall = ssd.seasonTeamPlayer == ssd.seasonTeamWinner;
        sr.seasonAllMatchBall = ssd.seasonTeamPlayer == ssd.seasonTeamWinAllMatches;
        sr.seasonGoalerBall = ssd.seasonTeamPlayer == ssd.seasonTeamGoaler;
        sr.seasonDefenderBall = ssd.seasonTeamPlayer == ssd.seasonTeamDefender;
        ltd = FilesOperations.ReadTeamTableData();
        // OrderByPoints reloads the table from the file before sorting it, so ltd ends in ranking
        // order.
        OrderByPoints();
        var i = 0;
        // After the sort, i is the zero-based rank, so a team in first place stores
        // seasonFinalPosition 0.
        foreach (var tableData in ltd)
        {
            if (tableData.teamIndex == ssd.seasonTeamPlayer)
            {
                sr.winMatches += tableData.win;
                sr.drawMatches += tableData.draw;
                sr.loseMatches += tableData.lose;
                sr.seasonGoalsFavour += tableData.goalsFor;
                sr.seasonGoalsAgainst += tableData.goalsAg;
                sr.seasonGoalsDif += tableData.goalsDif;
                sr.seasonFinalPosition = i;
            }

            i++;
        }

        // The double-reward button appears only when the player's team won the season.
        btnDouble.gameObject.SetActive(ssd.seasonTeamWinner == ssd.seasonTeamPlayer);
        // This save must come before ProcessTrophies, which reads these records back.
        FilesOperations.SaveSeasonRecords(ssd.seasonTeamGroup, sr);
        //Trophies
        ProcessTrophies();
    }

    /// <summary>
    /// Sorts ltd by points and then by goal difference, both descending; an empty table is returned
    /// unsorted.
    /// </summary>
    private void OrderByPoints()
    {
        ltd = FilesOperations.ReadTeamTableData();
        if (ltd.Count == 0)
        {
            return;
        }

        ltd.Sort(
            delegate(TeamTableData p1, TeamTableData p2)
            {
                // For example, A and B both have 10 points, with goal differences 1 and 3; the
                // points tie, so B sorts first.
                var result = p2.points.CompareTo(p1.points);
                result = result != 0 ? result : p2.goalsDif.CompareTo(p1.goalsDif);
                return result;
            }
        );
    }

    private void ProcessTrophies()
    {
        // Reads back the records of the season's group, saved just before.
        sr = FilesOperations.ReadSeasonRecords(ssd.seasonTeamGroup);
        winnerTeamIcon.sprite = TeamsManager.GetTeamIcon(sr.seasonTeamsGroup, ssd.seasonTeamWinner);
        // A winner gets the champion sentence and a leaderboard score; otherwise the loop looks up
        // the team's place for the message.
        if (ssd.seasonTeamWinner == sr.seasonTeam)
        {
            rewardsMessage.text = SentencesReader.instance.Translation(172, -1);
            GameServicesManager.instance.SubmitScore("Leagues", 1);
        }
        else
        {
            for (var i = 0; i < ltd.Count; i++)
            {
                if (ltd[i].teamIndex == sr.seasonTeam)
                {
                    posIndex = i;
                    break;
                }
            }

            // The #VAR# placeholder in the translated sentence is replaced with the place, from 1.
            rewardsMessage.text =
                SentencesReader.instance.Translation(173, -1).Replace("#VAR#", (posIndex + 1).ToString());
        }

        tglSeasonWinner.isOn = sr.seasonWinnerBall;
        tglWinAllMatches.isOn = sr.seasonAllMatchBall;
        tglGoaler.isOn = sr.seasonGoalerBall;
        tglDefender.isOn = sr.seasonDefenderBall;

        //Rewards
        var finalReward = 0f;
        // Places 0, 1 and 2 scale the league reward by 1, 0.8 and 0.6, and any lower place by 0;
        // with rewards (1000, 50), place 1 gives prizeSc 800 and prizeHc 40.
        if (sr.seasonFinalPosition == 0)
        {
            finalReward = 1f;
            GameServicesManager.instance.SubmitScore("Leagues", 1);
        }
        else if (sr.seasonFinalPosition == 1)
        {
            finalReward = 0.8f;
        }
        else if (sr.seasonFinalPosition == 2)
        {
            finalReward = 0.6f;
        }

        prizeSc = Mathf.FloorToInt(finalReward *
                                   TeamsGroupsManager.GetTeamsGroupByIndex(sr.seasonTeamsGroup).teamsLeagueRewards.x);
        prizeHc = Mathf.FloorToInt(finalReward *
                                   TeamsGroupsManager.GetTeamsGroupByIndex(sr.seasonTeamsGroup).teamsLeagueRewards.y);
        // When prizeSc is 0, the label falls back to the hard-coin amount and icon, so a zero
        // reward shows 0 with the hard-coin icon.
        priceAmountLabel.text = prizeSc > 0 ? prizeSc.ToString("N0") : prizeHc.ToString("N0");
        hcScIcon.sprite = prizeSc > 0 ? scIcon : hcIcon;
        //Player lost in Season!
        if (!sr.seasonWinnerBall)
        {
            teamImage.sprite = TeamsManager.GetTeamIcon(sr.seasonTeamsGroup, ssd.seasonTeamWinner);
            rewardsMessage.text =
                SentencesReader.instance.Translation(173, -1).Replace("#VAR#",
                    (sr.seasonFinalPosition + 1).ToString());
            priceAmountLabel.color = Color.grey;
            tmpAudio = defeatSound;
            btnMultiFunctionLabel.text = "Menu";
        }
    }

    #endregion

    #region MULTI FUNCTIONS

    /// <summary>
    /// Every branch ends in BackToMenu, and the prize is claimed only for a tournament win, a
    /// season win or the simulated multiplayer mode.
    /// </summary>
    private void MultiFunctionAction()
    {
        if (FilesOperations.GetLastModeEnded() == GameTypes.Tournament)
        {
            if (touDat != null)
            {
                touRewardGroup.gameObject.SetActive(false);
                if (touDat.touWon)
                {
                    Claim();
                }
            }
        }
        else if (FilesOperations.GetLastModeEnded() == GameTypes.Season)
        {
            if (ssd != null)
            {
                seaRewardGroup.gameObject.SetActive(true);
                // The claimed flag is saved even when no prize is paid.
                ssd.seasonRewardClaimed = true;
                FilesOperations.SaveSavedSeasonData(ssd);
                if (ssd.seasonTeamWinner == ssd.seasonTeamPlayer)
                {
                    Claim();
                }
            }
        }
        else if (FilesOperations.GetLastModeEnded() == GameTypes.FakeMulti)
        {
            Claim();
        }

        BackToMenu();
    }

    /// <summary>
    /// Reads the player data fresh, sets the added-coin fields for positive prizes only, saves, and
    /// returns to the menu one second later.
    /// </summary>
    private void Claim()
    {
        spd = FilesOperations.ReadSavedPlayerData();
        if (prizeHc > 0)
        {
            spd.addedPlayerHardCoins = prizeHc;
        }

        if (prizeSc > 0)
        {
            spd.addedPlayerSoftCoins = prizeSc;
        }

        FilesOperations.SavePlayerData(spd);
        EventManager.CallShowLoading();
        Invoke("BackToMenu", 1);
    }

    private void BackToMenu()
    {
        // Raises the loading event before the synchronous scene load, so listeners can show the
        // loading screen.
        EventManager.CallShowLoading();
        SceneManager.LoadScene("2.0_Menu-c#");
    }

    #endregion
}
