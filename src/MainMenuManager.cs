/*
 * Drives the main menu scene. On enable it loads saved player and coach data, runs a one-time
 * first-launch setup, and wires the menu buttons and EventManager events to handlers; on disable
 * it unwires them. Handlers either write NextMatchData through FilesOperations and load another
 * scene, or open a panel in this scene. The roulette path reads and saves the ticket count around
 * each spin. Rewarded ads pass through rewardType, which ShowRewardedAd sets and GetReward reads
 * when Adman raises OnGetReward. Most handlers re-read saved data from file before changing it
 * instead of relying on the cached fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {

    [Header("Roulette")]
    public GameObject rouletteLocker;
    public Button btnSpin;
    public Button btnRoulette;
    [Header("Roulette Sounds")]
    public RouletteSounds rouletteSoundsObject;
    public AudioClip stopperSound, endSound;
    [Header("Game Modes Selection")]
    public Button btnSeason;
    public GameObject alertSeason;
    public Button btnTournament;
    public GameObject alertTournament;
    public Button btnWorldCup, btnQuickMatch, btnTwoPlayers, btnPenalties, btnFakeMulti;
    [Header("Other Scenes")]
    public Button btnShop;
    public Text versionInfoLabel;
    [Header("Option Buttons")]
    public Button btnOptions;
    public GameObject optionsPanel;
    public Button
        btnVideoReward_1,
        btnVideoReward_2,
        btnTicketVideoReward,
        btnMoreGames,
        btnRemoveAds,
        btnPrivacy;
    [Header("GameCenter Buttons")]
    public Button btnLoginLogout;
    public Button btnLeader, btnAchiev;
    [Header("Canvas Groups")]
    public GameObject mainGroup;
    public GameObject
        seasonSelector,
        noAdsPanel,
        rateMePanel,
        capsRewardPanel,
        tournamentOptions,
        loadingPanel,
        versionNotes,
        multiplayerSelector;
    //Aux
    SavedPlayerData spd;
    /// <summary>
    /// Rebuilt by CreateMatchData on each enable; the mode handlers fill it in and save it before
    /// loading a scene.
    /// </summary>
    NextMatchData matchData;
    TournamentData td;
    CoachData coachData;
    GameTypes gt;
    /// <summary>
    /// Set by ShowRewardedAd. In GetReward it picks the video soft-coin amount over
    /// GlobalConfiguration.noAdsReward, and it is cleared afterwards except on the ticket path.
    /// </summary>
    bool lastVideoReward;
    /// <summary>
    /// 0 launches multiplayer, 3 grants a roulette ticket, and any other value grants soft coins;
    /// see GetReward.
    /// </summary>
    int rewardType;
    /// <summary>
    /// Restores normal time speed and the physics step in case an earlier scene changed them.
    /// Without an Adman instance the menu does not continue: it loads another scene, disables
    /// itself and returns.
    /// </summary>
    void Awake() {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        if (Adman.instance == null) {
            SceneManager.LoadScene("2.0_KrakenLogo-c#");
            this.enabled = false;
            return;
        }
        GlobalGameManager.isReady = false;
    }

    void OnEnable() {

        spd = FilesOperations.ReadSavedPlayerData();
        // When the saved bool under this key is true, the remove-ads button is hidden; a missing
        // entry reads as false.
        if (SerializationManager.ReadFileBool("topsecret", false))
            btnRemoveAds.gameObject.SetActive(false);
        coachData = FilesOperations.ReadSavedCoachData();
        // First-launch setup. firstTimeRunning is cleared and saved before anything else, so the
        // block is not entered again on later enables.
        if (coachData.firstTimeRunning) {
            EventManager.CallShowHelp("Welcome");
            coachData.firstTimeRunning = false;
            FilesOperations.SaveCoachData(coachData);
            coachData = FilesOperations.ReadSavedCoachData();
            spd = FilesOperations.ReadSavedPlayerData();

            //Need verify if second game is installed
            if (File.Exists(Application.persistentDataPath + "/ScslPlayerData.dat")) {
                spd.playerTickets = 5;
                // Random.Range with ints excludes the max, so teg runs from 0 to
                // TotalTeamsGroups()-1. It is used as a team index inside group 0, and that team
                // is marked purchased and set as player one's team.
                int teg = UnityEngine.Random.Range(0, TeamsGroupsManager.TotalTeamsGroups());
                string teamName = TeamsManager.GetTeamByIndex(0, teg).teamName;
                FilesOperations.SetTeamPurchased(0, teg);
                FilesOperations.SaveNextMatchData(new NextMatchData() { p1TeamGroup = 0, p1Team = teg });

                EventManager.CallShowMessage("Soccer Caps League", SentencesReader.instance.Translation(222, -1).Replace("#VAR#", teamName));
            } else if (File.Exists(Application.persistentDataPath + "/ScslAmericaPlayerData.dat")) {
                spd.playerTickets = 5;
                int teg = UnityEngine.Random.Range(0, TeamsGroupsManager.TotalTeamsGroups());
                string teamName = TeamsManager.GetTeamByIndex(0, teg).teamName;
                FilesOperations.SetTeamPurchased(0, teg);
                FilesOperations.SaveNextMatchData(new NextMatchData() { p1TeamGroup = 0, p1Team = teg });

                EventManager.CallShowMessage("Soccer Caps America", SentencesReader.instance.Translation(222, -1).Replace("#VAR#", teamName));
            }
            //Right First Game
            else {
                // When neither file exists, the free team is given only if no StoryManager is in
                // the scene, and the ticket count becomes 1 instead of 5.
                if (FindObjectOfType(typeof(StoryManager)) == null) {
                    int teg = UnityEngine.Random.Range(0, TeamsGroupsManager.TotalTeamsGroups());
                    string teamName = TeamsManager.GetTeamByIndex(0, teg).teamName;
                    FilesOperations.SetTeamPurchased(0, teg);
                    FilesOperations.SaveNextMatchData(new NextMatchData() { p1TeamGroup = 0, p1Team = teg });

                    EventManager.CallShowMessage("Soccer Caps", SentencesReader.instance.Translation(223, -1).Replace("#VAR#", teamName));
                    spd.playerTickets = 1;
                }
            }
            //End First Game
            FilesOperations.SavePlayerData(spd);
            EventManager.CallAddSoftCoins(2500);
            EventManager.CallAddHardCoins(5);
            FilesOperations.UnlockFormation(0);
            FilesOperations.UnlockFormation(4);
        }
        if (spd.playerTickets > 0)
            btnRoulette.gameObject.GetComponent<DOTweenAnimation>().DOPlayById("Active");

        // Unsubscribing before subscribing keeps a single handler per event, even if OnEnable runs
        // again without a matching OnDisable.
        EventManager.OnRouletteTicketsPurchased -= RouletteTicketsPurchased;
        EventManager.OnRouletteTicketsPurchased += RouletteTicketsPurchased;
        EventManager.OnShowRewardedAd -= ShowRewardedAd;
        EventManager.OnShowRewardedAd += ShowRewardedAd;
        EventManager.OnRouletteEnds -= OnRouletteSpinEnds;
        EventManager.OnRouletteEnds += OnRouletteSpinEnds;
        btnRoulette.onClick.AddListener(RoulettePanel);
        btnSpin.onClick.AddListener(RouletteSpinStart);
        btnTicketVideoReward.onClick.AddListener(() => { ShowRewardedAd(3); });
        // The free-ticket video button shows only when no tickets are left; OnRouletteSpinEnds
        // refreshes this after each spin.
        btnTicketVideoReward.gameObject.SetActive(spd.playerTickets <= 0);

        btnSeason.onClick.AddListener(Season);
        btnTournament.onClick.AddListener(Tournament);
        btnWorldCup.onClick.AddListener(WorldCup);
        btnQuickMatch.onClick.AddListener(QuickGame);
        btnTwoPlayers.onClick.AddListener(TwoPlayersGame);
        btnPenalties.onClick.AddListener(PenaltyKickGame);
        btnFakeMulti.onClick.AddListener(FakeMulti);

        btnShop.onClick.AddListener(GoToShop);

        btnVideoReward_1.onClick.AddListener(() => { ShowRewardedAd(1); });
        btnVideoReward_2.onClick.AddListener(() => { ShowRewardedAd(2); });
        btnOptions.onClick.AddListener(OptionsPanel);
        btnMoreGames.onClick.AddListener(MoreGames);
        btnRemoveAds.onClick.AddListener(NoAds);
        btnPrivacy.onClick.AddListener(PrivacyPolicy);

        btnLoginLogout.onClick.AddListener(LoginLogout);
        btnLeader.onClick.AddListener(ShowLeader);
        btnAchiev.onClick.AddListener(ShowAchiev);

        // Resets the saved next-match data to a fresh object that carries only the player name, so
        // each mode starts from clean values.
        CreateMatchData();

        Adman.OnGetReward -= GetReward;
        Adman.OnGetReward += GetReward;

    }

    // Start is called before the first frame update
    void Start() {
        versionInfoLabel.text = "Version " + Application.version;
        // One-time bonus of 5000 soft coins when the version string is "7.0". A PlayerPrefs flag
        // makes later launches of that version skip it.
        if(Application.version == "7.0") {
			if(PlayerPrefs.GetInt("IsFirstTimeVersion_7.0",0)==0) {
				spd = FilesOperations.ReadSavedPlayerData();
				spd.addedPlayerSoftCoins += 5000;
				FilesOperations.SavePlayerData(spd);
				PlayerPrefs.SetInt("IsFirstTimeVersion_7.0",1);
			}
        }
        //Show if tournament is already started
        if (FilesOperations.IsTournamentStarted()) {
            // Bobs the button 10 units up and back every 0.8 s in a ping-pong loop while a
            // tournament is in progress.
            iTween.MoveAdd(btnTournament.gameObject, iTween.Hash("time", 0.8f, "y", 10f, "easeType", iTween.EaseType.easeInOutSine, "loopType", iTween.LoopType.pingPong));
            if (alertTournament) {
                alertTournament.SetActive(true);
            }
        }
        //Show if seasons is already started
        if (FilesOperations.IsSeasonStarted()) {
            iTween.MoveAdd(btnSeason.gameObject, iTween.Hash("time", 0.8f, "y", 10f, "easeType", iTween.EaseType.easeInOutSine, "loopType", iTween.LoopType.pingPong));
            if (alertSeason) {
                alertSeason.SetActive(true);
            }
        }
        // If the last lost mode was FakeMulti, shows a message and reopens the multiplayer
        // selector straight away.
        if (FilesOperations.GetLastModeLost() == GameTypes.FakeMulti) {
            EventManager.CallShowMessage("Multiplayer", SentencesReader.instance.Translation(247, -1));
            FakeMulti();
        }
    }

    /// <summary>
    /// Mirrors OnEnable so a later enable does not stack listeners; it also hides the Adman banner.
    /// </summary>
    void OnDisable() {
        EventManager.OnRouletteTicketsPurchased -= RouletteTicketsPurchased;
        EventManager.OnRouletteEnds -= OnRouletteSpinEnds;
        EventManager.OnShowRewardedAd -= ShowRewardedAd;

        btnRoulette.onClick.RemoveListener(RoulettePanel);
        btnSpin.onClick.RemoveListener(RouletteSpinStart);
        // The lambdas added in OnEnable are new instances that RemoveListener would not match, so
        // their buttons' listeners are cleared.
        btnTicketVideoReward.onClick.RemoveAllListeners();

        btnSeason.onClick.RemoveListener(Season);
        btnTournament.onClick.RemoveListener(Tournament);
        btnWorldCup.onClick.RemoveListener(WorldCup);
        btnQuickMatch.onClick.RemoveListener(QuickGame);
        btnTwoPlayers.onClick.RemoveListener(TwoPlayersGame);
        btnPenalties.onClick.RemoveListener(PenaltyKickGame);
        btnFakeMulti.onClick.RemoveListener(FakeMulti);
        btnShop.onClick.RemoveListener(GoToShop);

        btnVideoReward_1.onClick.RemoveAllListeners();
        btnVideoReward_2.onClick.RemoveAllListeners();
        btnOptions.onClick.RemoveListener(OptionsPanel);
        btnMoreGames.onClick.RemoveListener(MoreGames);
        btnRemoveAds.onClick.RemoveListener(NoAds);
        btnPrivacy.onClick.RemoveListener(PrivacyPolicy);

        btnLoginLogout.onClick.RemoveListener(LoginLogout);
        btnLeader.onClick.RemoveListener(ShowLeader);
        btnAchiev.onClick.RemoveListener(ShowAchiev);
        Adman.OnGetReward -= GetReward;
        Adman.instance.HideBanner();
    }

    //Roulette
    void RoulettePanel() {
        spd = FilesOperations.ReadSavedPlayerData();
        rouletteLocker.SetActive(true);
        btnSpin.interactable = spd.playerTickets > 0;
        rouletteLocker.GetComponent<Button>().onClick.AddListener(RoulettePanelClosed);
    }
    /// <summary>
    /// Spends one ticket and saves it before the spin starts. The locker button is disabled so the
    /// panel cannot be closed mid-spin; OnRouletteSpinEnds enables it again.
    /// </summary>
    void RouletteSpinStart() {
        spd = FilesOperations.ReadSavedPlayerData();
        btnSpin.interactable = false;
        spd.playerTickets--;
        rouletteSoundsObject.BeginOfTry(stopperSound);
        FilesOperations.SavePlayerData(spd);
        rouletteLocker.GetComponent<Button>().interactable = false;
        EventManager.CallRouletteStarts();
        GetComponent<FreeRouletteTickets>().ReloadTicketsData();
    }
    /// <summary>
    /// Runs on the OnRouletteEnds event. It reloads the saved count and sets the spin and
    /// free-ticket buttons from it. For example, after the last ticket is spent, spin is disabled
    /// and the video button appears.
    /// </summary>
    void OnRouletteSpinEnds() {
        spd = FilesOperations.ReadSavedPlayerData();
        rouletteSoundsObject.EndOfTry(endSound);
        rouletteLocker.GetComponent<Button>().interactable = true;
        btnTicketVideoReward.gameObject.SetActive(spd.playerTickets <= 0);
        btnSpin.interactable = spd.playerTickets > 0;
    }
    void RouletteTicketsPurchased() {
        RoulettePanel();
        GetComponent<FreeRouletteTickets>().UpdateState();
    }
    /// <summary>
    /// Refreshes state through RoulettePanel, then removes the close listener and hides the locker.
    /// </summary>
    void RoulettePanelClosed() {
        RoulettePanel();
        GetComponent<FreeRouletteTickets>().UpdateState();
        rouletteLocker.GetComponent<Button>().onClick.RemoveListener(RoulettePanelClosed);
        rouletteLocker.SetActive(false);
    }
    //Videos
    void ShowRewardedAd(int videoType) {
        rewardType = videoType;
        lastVideoReward = true;
        Adman.instance.ShowRewardedAd();
    }

    void OptionsPanel() {
        optionsPanel.SetActive(!optionsPanel.activeSelf);
    }

    /// <summary>
    /// Plays TouchFX only on buttons that carry a DOTweenAnimation.
    /// </summary>
    void PlayAnimation(Button btn) {
        if (btn.gameObject.GetComponent<DOTweenAnimation>() != null)
            btn.gameObject.GetComponent<DOTweenAnimation>().DOPlayById("TouchFX");
    }
    void CreateMatchData() {
        matchData = new NextMatchData();
        matchData.p1Name = FilesOperations.ReadSavedPlayerData().playerName;
        FilesOperations.SaveNextMatchData(matchData);
    }
    /// <summary>
    /// Loads the saved match data, or builds and saves a fresh one when nothing is stored.
    /// </summary>
    void ReadMatchData() {
        if (SerializationManager.ReadFileObject("SNextMatchData", null) != null)
            matchData = (NextMatchData)SerializationManager.ReadFileObject("SNextMatchData", null);
        else
            CreateMatchData();
    }

    /// <summary>
    /// Checks the saved TournamentData in this order. An ended tournament is reset and its options
    /// fade in. An unpurchased one shows the first-time help, resets the data and opens the
    /// selector. One with a level set, or a purchased one, loads the config scene when no player
    /// team is chosen (touPlayerTeam is -1), otherwise the tournament scene. gameMode 0 is set
    /// first so the final save records it.
    /// </summary>
    void Tournament() {
        matchData.gameMode = 0;
        td = FilesOperations.ReadTournamentData();
        if (td.touEnded) {
            td = new TournamentData();
            FilesOperations.SaveTournamentData(td);
            StartCoroutine(FadeIn(tournamentOptions));
        }
        else if (!td.touPurchased) {
            if (coachData.firstTimeTournament) {
                EventManager.CallShowHelp("Tournaments");
                coachData.firstTimeTournament = false;
                FilesOperations.SaveCoachData(coachData);
                coachData = FilesOperations.ReadSavedCoachData();
            }
            td = new TournamentData();
            FilesOperations.SaveTournamentData(td);
            GetComponent<TournamentSelector>().SetMenuElements();
            StartCoroutine(FadeIn(tournamentOptions));
        }
        else if (td.touLevel != -1) {
            if (td.touPlayerTeam == -1) {
                SceneManager.LoadScene("2.0_Config-c#");
                return;
            }
            else {
                // Only this branch copies the tournament team into matchData; the purchased branch
                // below loads with matchData as it stands.
                matchData.p1TeamGroup = td.touPlayerTg;
                matchData.p1Team = td.touPlayerTeam;
                matchData.p1TeamName = TeamsManager.GetTeamByIndex(td.touPlayerTg, td.touPlayerTeam).teamName;
                FilesOperations.SaveNextMatchData(matchData);
                EventManager.CallShowLoading();
                SceneManager.LoadScene("2.0_Tournament-c#");
            }
        }
        else if (td.touPurchased) {
            if (td.touPlayerTeam == -1) {
                SceneManager.LoadScene("2.0_Config-c#");
                return;
            }
            else {
                EventManager.CallShowLoading();
                SceneManager.LoadScene("2.0_Tournament-c#");
            }
        }
        // Reached on every path except the two early returns. SceneManager.LoadScene does not
        // switch scenes until the frame ends, so this save still runs after a load call above.
        FilesOperations.SaveNextMatchData(matchData);
    }
    void WorldCup() {
        EventManager.CallShowLoading();
        SceneManager.LoadScene("2.0_WorldCup-c#");
    }

    /// <summary>
    /// Mode 1 with normal rules is saved before the config scene loads.
    /// </summary>
    void QuickGame() {
        matchData.gameMode = 1;
        matchData.gr = GameRules.Normal;
        FilesOperations.SaveNextMatchData(matchData);
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("2.0_Config-c#");
    }

    /// <summary>
    /// Mode 2 is saved before the config scene loads; the rules are left as they are.
    /// </summary>
    void TwoPlayersGame() {
        matchData.gameMode = 2;
        FilesOperations.SaveNextMatchData(matchData);
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("2.0_Config-c#");
    }

    //Leagues
    void Season() {
        // An unfinished season resumes directly; an ended one with unclaimed reward loads the
        // rewards scene. Only otherwise does the selector open.
        SavedSeasonData ssd = FilesOperations.ReadSavedSeasonData();
        // A null result means no saved season, and it falls through to the selector.
        if (ssd != null) {
            if (!ssd.seasonEnded) {
                matchData.p1TeamGroup = ssd.seasonTeamGroup;
                FilesOperations.SaveNextMatchData(matchData);
                loadingPanel.SetActive(true);
                SceneManager.LoadScene("2.0_Season-c#");
                return;
            }
            else if (!ssd.seasonRewardClaimed) {
                loadingPanel.SetActive(true);
                SceneManager.LoadScene("2.0_Rewards-c#");
                return;
            }
        }
        GetComponent<SeasonSelector>().LoadData();
        StartCoroutine(FadeIn(seasonSelector));
        if (coachData.firstTimeLeague) {
            EventManager.CallShowHelp("Season");
            coachData.firstTimeLeague = false;
            FilesOperations.SaveCoachData(coachData);
            coachData = FilesOperations.ReadSavedCoachData();
        }
    }

    /// <summary>
    /// Mode 4 is saved before the config scene loads.
    /// </summary>
    void PenaltyKickGame() {
        matchData.gameMode = 4;
        FilesOperations.SaveNextMatchData(matchData);
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("2.0_Config-c#");
    }

    void FakeMulti() {
        // In the Unity editor on macOS or Windows the internet check is skipped. Elsewhere the
        // selector opens only when CheckInternetConnection returns true, and a message is shown
        // otherwise.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor) {
            if (GlobalConfiguration.CheckInternetConnection()) {
                multiplayerSelector.SetActive(true);
            }
            else {
                EventManager.CallShowMessage("Ooops!", SentencesReader.instance.Translation(13, -1));
            }
        }
        else {
            multiplayerSelector.SetActive(true);
        }
    }

    void GoToShop() {
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("2.0_Shop-c#");
    }

    void GoToBuyCoins() {
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("BuyCoinPack-c#");
    }

    /// <summary>
    /// Public, with no listener added in this class; it requests the no-ads in-app product.
    /// </summary>
    public void PurchaseNoAds() {
        InAppPurchaseManager.instance.Purchase("no_ads_worldcaps");
    }

    /// <summary>
    /// Dispatches on rewardType. 0 launches multiplayer. 3 adds one roulette ticket, saves it,
    /// enables spin, reloads ticket and purchase state, resets rewardType to -1 and returns early.
    /// Any other type adds soft coins: the video amount if ShowRewardedAd set lastVideoReward,
    /// otherwise GlobalConfiguration.noAdsReward.
    /// </summary>
    void GetReward() {
        int reward = 0;
        spd = FilesOperations.ReadSavedPlayerData();
        if (rewardType == 0) {
            AnalyticsManager.instance.SendEvent("Monetization", "Ad_Complete", "FreeMultiplayer", -1);
            GetComponent<MultiplayerSelector>().LaunchMulti();
        }
        else if (rewardType == 3) {
            AnalyticsManager.instance.SendEvent("Monetization", "Ad_Complete", "FreeTicket", -1);
            spd.playerTickets++;
            FilesOperations.SavePlayerData(spd);
            GetComponent<FreeRouletteTickets>().ReloadTicketsData();
            btnSpin.interactable = true;
            GetComponent<RoulettePurchasesManager>().ReloadData();
            rewardType = -1;
            FilesOperations.SavePlayerData(spd);
            return;
        }
        else {
            if (lastVideoReward) {
                AnalyticsManager.instance.SendEvent("Monetization", "Ad_Complete", "FreeSoftCoins", -1);
                reward = GlobalConfiguration.videoScRewardAmount;
				EventManager.CallAddSoftCoins(reward);
            }
            else {
                reward = GlobalConfiguration.noAdsReward;
				EventManager.CallAddSoftCoins(reward);
            }
        }
        // Cleared so a later reward that does not come through ShowRewardedAd pays the noAdsReward
        // amount.
        lastVideoReward = false;
    }
    void MoreGames() {
        GetComponent<ButtonServices>().ButtonMoreGames();
    }

    void NoAds() {
        noAdsPanel.SetActive(true);
    }

    void PrivacyPolicy() {
        GetComponent<PrivacyPolicyButton>().PolicyPrivacy();
    }

    void LoginLogout() {
        GetComponent<ButtonServices>().ButtonLogInOut();
    }

    void ShowLeader() {
        GameServicesManager.instance.ShowLeaderboards();
    }

    void ShowAchiev() {
        GameServicesManager.instance.ShowAchievements();
    }

    /// <summary>
    /// Without a CanvasGroup it swaps at once: the target turns on and this menu object turns off,
    /// which also runs OnDisable. Otherwise input stays blocked while alpha fades in, and the group
    /// becomes interactable and takes raycasts at the end.
    /// </summary>
    IEnumerator FadeIn(GameObject go) {
        float elapsedTime = 0.0f;
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        float timeToComplete = 1.2f;
        if (cg == null) {
            go.SetActive(true);
            gameObject.SetActive(false);
            yield break;
        }
        else {
            cg.alpha = 0f;
            cg.gameObject.SetActive(true);
            cg.interactable = false;
            while (elapsedTime < 1.0f) {
                // t grows by deltaTime/1.2 each frame, so the loop ends after about 1.2 s, roughly
                // 72 frames at 60 fps.
                elapsedTime += Time.deltaTime / timeToComplete;
                // The lerp starts from the current alpha each frame, so the fade eases in quickly;
                // by t 0.5 alpha is already at least halfway.
                cg.alpha = Mathf.Lerp(cg.alpha, 1f, elapsedTime);
                yield return null;
            }
            cg.alpha = 1f;
            cg.blocksRaycasts = true;
            cg.interactable = true;
        }

    }

    /// <summary>
    /// Uses the same timing scheme over 0.8 s toward alpha 0, then stops raycasts and deactivates
    /// mainGroup. It expects mainGroup to have a CanvasGroup.
    /// </summary>
    IEnumerator FadeOut() {
        float elapsedTime = 0.0f;
        CanvasGroup cg = mainGroup.GetComponent<CanvasGroup>();
        float timeToComplete = 0.8f;
        cg.interactable = false;
        while (elapsedTime < 1.0f) {
            elapsedTime += Time.deltaTime / timeToComplete;
            cg.alpha = Mathf.Lerp(cg.alpha, 0f, elapsedTime);
            yield return null;
        }
        cg.alpha = 0f;
        cg.blocksRaycasts = false;
        mainGroup.SetActive(false);
    }
}
