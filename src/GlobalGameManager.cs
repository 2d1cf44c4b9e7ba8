using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GlobalGameManager : MonoBehaviour
{
    // --------------------------------------------------------------
    // VARIABLES
    // --------------------------------------------------------------
    public static string player1Name = "Player_1"; /** Predetermined value. */
    public static string player2Name = string.Empty; /** Predetermined value. */
    public static string cpuName = "CPU"; /** Predetermined value. */
    public static Vector3 penaltyKickBallPosition = new Vector3(4.0f, -0.896f, -0.4f); /** Predetermined value. */
    public static bool seasonPlayerTeamSelected = false; /** Predetermined value. */

    public static GameRules gr; /** Game rule to use. Default = Normal. */

    public static Vector3 ballStartingPosition; /** Ball initial position in Z = 0 */
    public static Vector3 playerDestination; /** Where player aim when shooting the ball (3D). */
    public static Vector3 AIDestination; /** Where AI aim when shooting the ball (3D). */

    public static int isHome = 1; /** Home player sets as 1. Away player sets as -1. */

    public static Texture2D p1Team; /** Team Texture 2d from playerOne team. */
    public static Texture2D p2Team; /** Team Texture 2d from playerTwo or CPU team. */

    public static int p1TeamIndex = 0; /** Team index from playerOne team. */
    public static int p2TeamIndex = 0; /** Team index from playerTwo or CPU team. */

    public static int p1Tgp; /** Team group index from playerOne team. */
    public static int p2Tgp; /** Team group index from playerTwo or CPU team. */

    public static string p1TeamName; /** Playerone team name. */
    public static string p2TeamName; /** PlayerTwo or CPU team name. */

    public static float p1TeamPower; /** Playerone team power (traders). */
    public static float p2TeamPower; /** PlayerTwo or CPU team power (traders). */

    public static float p1TeamTime; /** Playerone team time to shoot. */
    public static float p2TeamTime; /** PlayerTwo or CPU team time to shoot. */

    public static int p1Formation; /** PlayerOne current formation. */
    public static int p2Formation; /** PlayerTwo current formation. */

    public static int round; /** Round or turn of player. */

    public static bool playersTurn; /** Is player's turn ready to shoot? */
    public static bool opponentsTurn; /** Is playerTwo or CPU turn ready to shoot? */

    public static bool goalHappened; /** Is goal already been shooted? */
    public static bool shootHappened; /** Is any ball shooted? */
    public static bool gameIsFinished; /** Is game over? */

    public static int goalLimit = 10; /** Necessary goals to finish game. */
    public static float timerLimit; /** Game duration. Measured in seconds. */
    public static float maxDistance = 3.0f; /** Unused variable. */
    public static float timeStepToAdvanceRound = 3.0f; /** Time elapsed since game advance to next round. */

    public bool anyFoul = false; /** Is any foul happened in current round? */

    private float p1ShootTime; /** Player one time to shoot. */
    private float p2ShootTime; /** Player one or CPU time to shoot */

    private float p1TimeBarInitScale; /** PlayerOne's time-bar initial scale */
    private float p1TimeBarCurrentScale; /** PlayerOne's time-bar current scale */

    private float p2TimeBarInitScale; /** PlayerTwoOrCPU's time-bar initial scale */
    private float p2TimeBarCurrentScale; /** PlayerTwoOrCPU's time-bar current scale */

    private bool playerFoul; /** Is a foul is made by PlayerOne? otherwise is PlayerTwo or CPU. */
    private bool isGameStarted; /** Is game current round ready to play? */

    private static int opponentGoals; /** PlayerTwo or CPU goals. */
    private static int playerGoals; /** PlayerOne goals. */

    private string remainingTime; /** Formated current game time. */

    private int seconds; /** Current timer seconds. */
    private int minutes; /** Current timer minutes. */

    private int lastSecond = -1; /** Last game time second to draw. */
    private int currentSecondFillBar = -1; /** Current shoot time second to draw. */
    private int lastSecondFillBar = -1; /** Last shoot time second to draw. */

    private float currentTime; /** Current deltatime count. */

    private GameObject opponentAIController; /** Object who manage the cpu behaviour when PlayerTwo or CPU is dribbling or shoot the ball. */
    private GameObject playerAIController; /** Object who manage the playerTwo behaviour when PlayerTwo can change the formation by UI. */

    private GameObject ball; /** Ball object. */

    public static string whosTurn; /** String var to select current player. Used by DataCollecter class. */

    private GameObject[] player2Team; /** PlayerTwo team objects. */
    private GameObject[] cpuTeam; /** Cpu team objects. */

    private bool canPlayCrowdChants; /** Variable that let o avoid play crowd chants from stadium. */

    // --------------------------------------------------
    // UI variables

    [SerializeField] private List<Formation> availableFormations; /** List of available formations to change. */

    [Space]
    public Referee referee; /** referee object. */

    [Header("UI Display")]
    public Canvas theCanvas; /** Main canvas. */
    public GameObject displayGroup; /** Display group that show or hide all related to score and shoot. */
    public GameObject penaltiesDisplayGroup; /** Penalitie display group that show or hide all penalties related. */
    public Text timeLabel; /** Display current game timer. */
    public Text playerGoalsLabel; /** Display current player goals. */
    public Text opponentGoalsLabel; /** Display current opponent goals. */
    public Text playerNameLabel; /** Display current player team name. */
    public Text opponentNameLabel; /** Display current opponent team name. */
    public Image playerFillImage; /** Player time bar fill image. */
    public Image opponentFillImage; /** Opponent time bar fill image. */
    public Slider playerFillBar; /** Player time bar fill slider. */
    public Slider opponentFillBar; /** Opponent time bar fill slider. */
    public RectTransform accuRectTransform; /** Acurracy bar RectTransform to propertly place on screen. */
    public Image accuIndicator; /** Acurracy indicator Image. */
    public Sprite btnMultiPauseIcon; /** Image to display on game pause button. */

    [Header("Change Formation")]
    public GameObject changeFormationGroup; /** Change formation popup group. */
    public Image changeFormationImage; /** Formations icons image. */
    public Text changeFormationLabel; /** Formations name label. */
    public Button btnChangeFormation; /** Change formation button. */
    public Button btnLeftArrow; /** Select next formation to left. */
    public Button btnRightArrow; /** Select next formation to right. */
    public Button btnApplyFormation; /** Apply current formation and go to game. */
    public Button btnCloseFormationGroup; /** Cancel selected formation and back to game. */

    [Header("Result Panel")]
    public GameObject gameResultLocker; /** Popup with game results. */
    public Image winnerImage; /** Match winner team image. */
    public Text statusLabel; /** Math results or state message. */
    public Button btnMultiFunction; /** Button to go to next game mode after result screen. */
    public Text btnMultiFunctionLabel; /** Next game mode button label. */

    [Header("Pause Display")]
    public Button btnPause; /** Button to show pause panel. */
    public GameObject pauseGroup; /** Pause panel group. */
    public Text pauseLabel; /** Display 'Pause' message. */
    public Button btnMenu; /** Button to quit game and go to main menu or game Results. */
    public Button btnContinue; /** Button to back to match. */

    public GameObject loseAlertGroup; /** Sure to quit alert popup. */
    public GameObject multiAlertGroup; /** Multi alert popup. */
    public Text multiAlertLabel; /** Multi alert text label. */
    public Button btnConfirmMenu; /** Alert popup button to confirm main menu return. */

    public GameObject goalPlane; /** Object to display when a goal happens. */

    [Header("Audioclips")]
    public AudioClip startWistle; /** Sound fx of referee wistle to start match. */
    public AudioClip faultWistle; /** Sound fx of referee wistle to detect game fault. */
    public AudioClip finishWistle; /** Sound fx of referee wistle to finish match. */
    public AudioClip finalSeconds; /** Beep sound fx to when match is in final seconds. */
    public AudioClip turnTimeEnding; /** Sound fx to when turn is in final seconds. */
    public AudioClip[] goalSfx; /** List of audio clips for goal displaying. */
    public AudioClip[] goalHappenedSfx; /** List of audio clips for sound fx When goal happens. */
    public AudioClip[] crowdChants; /** List of crowd chants for when end match. */

    [Header("AudioSources (optional)")]
    public AudioSource theAudioSourceOne; /** Second audio source in case current scene use 2 audios at the same time. */
    public AudioSource theAudioSourceTwo; /** Third audio source in case current scene use 3 audios at the same time. */

    // Objects
    [Space]
    public GameObject playerBasket; /** Object to indicate playerOne basket position. */

    private AudioSource theAudioSource; /** Current scene audio source object. */

    private TournamentData td; /** Handler for tournament data file observation. */
    private NextMatchData matchData; /** Handler for nextmatch data file observation. */
    private SavedPlayerData spd; /** Handler for savedplayer data file observation. */
    private TeamData teamData; /** Handler for teamdata data file observation. */

    private float maxFillAmount; /** Maximum time bar amount to consider. */
    private int formCounter; /** Iterator used to change formations popup. */

    private bool p1Wins; /** Is PlayerOne wins? */
    private bool p2Wins; /** Is PlayerTwo wins? */
    private bool draw; /** Is nobody wins? */

    public static bool isReady = false; /** Handler to know if current scene is ready to load. */
    public static bool isPlayerReady; /** Handler to know if current player is ready to play. */
    public static bool isOpponentReady; /** Handler to know if opponent is ready to play. */
    public static bool isChangingTurn = false; /** Is any change turn transitio happening? */
    public static bool isReadySeason = false; /** Handler that let the season access to play. */

    // ------------------------------------------
    void Awake()
    {
        // If any no main scene called, then return to splash scene.
        if (Adman.instance == null)
        {
            // Without Adman.instance, this scene was loaded directly, so the game is sent back to
            // its first scene and none of the setup below runs.
            SceneManager.LoadScene("2.0_KrakenLogo-c#");
        }
        else
        {
            theAudioSource = gameObject.GetComponent<AudioSource>();

            // Vars initialization
            isReady = false;

            goalHappened = false;
            shootHappened = false;
            gameIsFinished = false;
            // The last match's turn is not carried over: player one kicks off.
            round = 0;

            playerGoals = 0;
            opponentGoals = 0;

            timerLimit = 0.0f;
            seconds = 0;
            minutes = 0;
            currentTime = 0.0f;

            canPlayCrowdChants = true;

            playerAIController = GameObject.FindGameObjectWithTag("playerAI");
            opponentAIController = GameObject.FindGameObjectWithTag("opponentAI");

            matchData = FilesOperations.ReadNextMatchData();

            player1Name = matchData.p1Name;

            p1Tgp = matchData.p1TeamGroup;
            p2Tgp = matchData.p2TeamGroup;

            isHome = matchData.isHome;

            p1TeamIndex = matchData.p1Team;
            p2TeamIndex = matchData.p2Team;

            p1Team = TeamsManager.GetTeamTexture(p1Tgp, p1TeamIndex);
            p2Team = TeamsManager.GetTeamTexture(p2Tgp, p2TeamIndex);

            p1TeamName = matchData.p1TeamName;
            p2TeamName = matchData.p2TeamName;
            cpuName = p2TeamName;

            p1TeamPower = matchData.p1TeamPower;
            p2TeamPower = matchData.p2TeamPower;

            // Team accuracy is divided by 10 to get the largest fill of the accuracy indicator.
            maxFillAmount = matchData.p1TeamAccuracy / 10.0f;

            // Each side's turn time is the shared base plus its team bonus. This is also the
            // maximum of that side's time bar.
            p1ShootTime = GlobalConfiguration.baseShootTime + matchData.p1TeamTime;
            p2ShootTime = GlobalConfiguration.baseShootTime + matchData.p2TeamTime;

            playerFillBar.maxValue = p1ShootTime;
            opponentFillBar.maxValue = p2ShootTime;

            p1Formation = matchData.p1Formation;
            p2Formation = matchData.p2Formation;

            gr = matchData.gr;

            // The random generator is seeded from whole seconds since startup. Chants, AI
            // formations and simulated season scores all draw from it.
            Random.InitState(Mathf.FloorToInt(Time.realtimeSinceStartup));
            gameResultLocker.SetActive(false);

            // Set up change-formation popup
            availableFormations = FormationsManager.GetAvailableFormations();
            // The change-formation button is disabled when there is only one formation to choose.
            btnChangeFormation.interactable = availableFormations.Count > 1;

            // ------
            ball = GameObject.FindGameObjectWithTag("ball");
            ballStartingPosition = new Vector3(0.0f, -0.81f, -0.7f);
            timeLabel.text = "-- : --";

            // check if current modo is penalties
            if (matchData.gameMode == 4)
            {
                btnChangeFormation.interactable = false;
                playerFillBar.value = playerFillBar.maxValue;
                opponentFillBar.value = opponentFillBar.maxValue;
                playerGoalsLabel.gameObject.SetActive(false);
                opponentGoalsLabel.gameObject.SetActive(false);
                // Penalties use a fixed kick spot and hide the score labels. PenaltyController
                // keeps the tallies.
                ballStartingPosition = penaltyKickBallPosition;
                round = 2;
            }

            // check if current mode is multiplayer
            if (matchData.gameMode == 6)
            {
                btnPause.GetComponent<Image>().sprite = btnMultiPauseIcon;
            }

            // Reversing game
            AwayMatches();

            // Manage gamemodes to setup
            ManageGameRules();
            ManageGameModes();
        }

    }

    void OnEnable()
    {
        displayGroup.SetActive(false);

        // Removing before adding keeps the handler from being subscribed twice if the object is
        // enabled again.
        EventManager.OnIntroEnds -= IntroEnds;
        EventManager.OnIntroEnds += IntroEnds;

        // recall in case it doesnt call when gameManager awake.
        playerGoalsLabel.gameObject.GetComponent<DOTweenAnimation>().onComplete.RemoveListener(ManageDisplayColors);
        opponentGoalsLabel.gameObject.GetComponent<DOTweenAnimation>().onComplete.RemoveListener(ManageDisplayColors);
        playerGoalsLabel.gameObject.GetComponent<DOTweenAnimation>().onComplete.AddListener(ManageDisplayColors);
        opponentGoalsLabel.gameObject.GetComponent<DOTweenAnimation>().onComplete.AddListener(ManageDisplayColors);

        // change formation listeners.
        btnChangeFormation.onClick.AddListener(ShowFormationPopUp);
        btnLeftArrow.onClick.AddListener(() => ShowNextFormation(false));
        btnRightArrow.onClick.AddListener(() => ShowNextFormation(true));
        btnApplyFormation.onClick.AddListener(ApplyFormation);
        btnCloseFormationGroup.onClick.AddListener(CloseFormationGroup);

        // pause-panel listeners.
        btnPause.onClick.AddListener(ShowPausePanel);
        btnContinue.onClick.AddListener(ClosePausePanel);
        btnMenu.onClick.AddListener(ShowAlert);
        btnConfirmMenu.onClick.AddListener(GotoMenu);

        // game results listeners.
        btnMultiFunction.onClick.AddListener(FromGameToOther);

        isGameStarted = false;
    }

    IEnumerator Start()
    {
        // Start waits for IntroEnds to set isReady, so the first turn begins only after the intro.
        while (!isReady)
        {
            yield return new WaitForEndOfFrame();
        }

        if (matchData.gameMode != 4)
        {
            referee.FoulOut();
        }
        else
        {
            // play wistle
            PlaySfx(startWistle);
        }

        yield return new WaitForSeconds(1.5f);

        RoundTurnManager();

        isGameStarted = true;
        yield return new WaitForEndOfFrame();
    }

    void OnDisable()
    {
        EventManager.OnIntroEnds -= IntroEnds;

        btnChangeFormation.onClick.RemoveListener(ShowFormationPopUp);
        // The arrows' listeners are lambdas, which RemoveListener can't match, so all are removed.
        btnLeftArrow.onClick.RemoveAllListeners();
        btnRightArrow.onClick.RemoveAllListeners();
        btnApplyFormation.onClick.RemoveListener(ApplyFormation);
        btnCloseFormationGroup.onClick.RemoveListener(CloseFormationGroup);

        btnPause.onClick.RemoveListener(ShowPausePanel);
        btnContinue.onClick.RemoveListener(ClosePausePanel);
        btnMenu.onClick.RemoveListener(ShowAlert);
        btnConfirmMenu.onClick.RemoveListener(GotoMenu);

        btnMultiFunction.onClick.RemoveListener(FromGameToOther);
    }

    void Update()
    {
        if (!isGameStarted) return;
        if (!gameIsFinished)
        {
            ManageTimeAndScore();

            if (matchData.gameMode != 4)
            {
                UpdateTimeBars();
            }
        }

        // This is started every frame, but canPlayCrowdChants lets only one chant cycle run at a
        // time.
        StartCoroutine(PlayCrowdChants());

        // check internet connection if game is not running in the editor.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (matchData.gameMode == 6 && !GlobalConfiguration.CheckInternetConnection() && !multiAlertGroup.activeSelf)
                StartCoroutine(WaitUntilGoBack());
        }
    }

    IEnumerator WaitUntilGoBack()
    {
        float cTime = 0.0f;

        multiAlertGroup.SetActive(true);
        while (cTime < 30.0f && !GlobalConfiguration.CheckInternetConnection())
        {
            cTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            multiAlertLabel.text = SentencesReader.instance.Translation(242).Replace("#VAR#", Mathf.FloorToInt(30.0f - cTime).ToString());
        }

        if (GlobalConfiguration.CheckInternetConnection())
        {
            multiAlertGroup.SetActive(false);
            yield return new WaitForEndOfFrame();
        }
        else
        {
            // Load main menu
            EventManager.CallShowLoading();
            SceneManager.LoadScene("2.0_Menu-c#");
        }

        yield return null;
    }

    private void IntroEnds()
    {
        isReady = true;
        displayGroup.SetActive(true);
        displayGroup.GetComponent<DOTweenAnimation>().DOPlay();

        if (matchData.gameMode == 4)
        {
            penaltiesDisplayGroup.SetActive(true);
            penaltiesDisplayGroup.GetComponent<DOTweenAnimation>().DOPlay();
        }

        isReadySeason = true;
    }

    // ------------------------------------------

    /**
     * Inverts all game to give the effect of being playing away from playerTwo or CPU stadium.
     * Basket position, labels, time bars, player tags, goals are inverted for better visualization.
     */
    public void AwayMatches()
    {
        playerBasket = GameObject.FindGameObjectWithTag("PlayerBasketCenter");

        playerNameLabel.text = p1TeamName;
        opponentNameLabel.text = p2TeamName;

        // Only season mode (3) can be played away. Every other mode forces isHome to 1 and keeps
        // the default layout.
        if (matchData.gameMode != 3 || isHome == 1)
        {
            isHome = 1;
            return;
        }

        playerNameLabel.text = p2TeamName;
        opponentNameLabel.text = p1TeamName;

        // In an away season match, label and bar references are swapped along with the texts. From
        // here on, every write to the player's label or bar lands on the opposite side of the
        // screen.
        var ic = opponentNameLabel;
        opponentNameLabel = playerNameLabel;
        playerNameLabel = ic;

        var dummyTarget = playerBasket;
        var dummyVector = new Vector3(dummyTarget.transform.position.x * -1, dummyTarget.transform.position.y, dummyTarget.transform.position.z);
        playerBasket.transform.position = dummyVector;

        var dummyBar = opponentFillBar;
        opponentFillBar = playerFillBar;
        playerFillBar = dummyBar;

        var dummyGoal = GameObject.FindGameObjectWithTag("opponentGoalTrigger");
        var dummyGoal2 = GameObject.FindGameObjectWithTag("playerGoalTrigger");
        // Swapping the goal trigger tags makes the goals count for the correct side once the field
        // is mirrored.
        dummyGoal.tag = "playerGoalTrigger";
        dummyGoal2.tag = "opponentGoalTrigger";

        var ib = opponentGoalsLabel;
        opponentGoalsLabel = playerGoalsLabel;
        playerGoalsLabel = ib;

        float dummyPower = 0.0f;

        // reseting powers
        dummyPower = matchData.p1TeamPower;
        // Only matchData is swapped here. The static p1TeamPower and p2TeamPower, and
        // maxFillAmount, were copied in Awake before this call and keep the unswapped values.
        // ManageAccuracyIndicator rereads matchData and so sees the swapped accuracy.
        matchData.p1TeamPower = matchData.p2TeamPower;
        matchData.p2TeamPower = dummyPower;

        dummyPower = matchData.p1TeamAccuracy;
        matchData.p1TeamAccuracy = matchData.p2TeamAccuracy;
        matchData.p2TeamAccuracy = dummyPower;
    }

    /**
     * Here are decided the gamemodes to check and to setup in order to keep all players playing the match.
     */
    private void ManageGameModes()
    {
        switch (matchData.gameMode)
        {
            case 0: // TOURNAMENT MATCH
                player2Team = GameObject.FindGameObjectsWithTag("Player_2");
                foreach (var g in player2Team)
                {
                    g.SetActive(false);
                }
                break;

            case 1: // QUICK MATCH
                player2Team = GameObject.FindGameObjectsWithTag("Player_2");
                foreach (var g in player2Team)
                {
                    g.SetActive(false);
                }
                break;

            case 2: // FRIENDLY MATCH
                cpuTeam = GameObject.FindGameObjectsWithTag("Opponent");
                foreach (var g in cpuTeam)
                {
                    g.SetActive(false);
                }
                opponentAIController.SetActive(false);

                break;

            case 3: // SEASON MATCH
                player2Team = GameObject.FindGameObjectsWithTag("Player_2");
                foreach (var g in player2Team)
                {
                    g.SetActive(false);
                }
                break;

            case 4: // PENALTIES MATCH
                player2Team = GameObject.FindGameObjectsWithTag("Player_2");
                foreach (var g in player2Team)
                {
                    g.SetActive(false);
                }
                break;

            case 6: // MULTI MODE
                player2Team = GameObject.FindGameObjectsWithTag("Player_2");
                foreach (var g in player2Team)
                {
                    g.SetActive(false);
                }

                break;
        }
    }

    /**
     * Here are decided the gamerules to check and to setup in order to keep all players playing all matches.
     */
    private void ManageGameRules()
    {
        switch (gr)
        {
            case GameRules.OneGoal:
                RefereeCriteria(1, -1.0f);
                break;

            case GameRules.ThreeGoals:
                RefereeCriteria(2, -1.0f);
                break;

            case GameRules.Normal:
                RefereeCriteria(-1, GlobalConfiguration.gameTimer);
                break;

            case GameRules.FirstMinute:
                RefereeCriteria(-1, 60.0f);
                break;

            case GameRules.NoFouls:
                RefereeCriteria(-1, GlobalConfiguration.gameTimer);
                EventManager.CallNoFoulsRuleActive();
                break;
        }
    }

    /**
     * UI Display | Shows the popup where you can swap between available formations.
     * This popup works only 1 round (1st or 2nd round).
     */
    private void ShowFormationPopUp()
    {
        formCounter = -1;
        for (int i = 0; i < availableFormations.Count; i++)
        {
            if (availableFormations[i].formIndex == matchData.p1Formation)
            {
                formCounter = i;
                break;
            }
        }

        // If the current formation is not among the available ones, the popup is never opened and
        // the button is disabled.
        if (formCounter == -1)
        {
            btnChangeFormation.interactable = false;
            return;
        }

        changeFormationImage.sprite = availableFormations[formCounter].formIcon;
        changeFormationLabel.text = availableFormations[formCounter].formName;

        changeFormationGroup.SetActive(true);

        // A near-zero timeScale, rather than 0, is used to pause. Multiplayer mode (6) is never
        // paused, so the match keeps running behind the popup.
        if (matchData.gameMode != 6) Time.timeScale = 0.00001f;
    }

    /**
     * UI Display | You can change the current formation on popup display when you hit right/left arrows.
     * Change will take effect the next round. I.E. If you are in round 1, then the formation will take
     * effect to play in round 2.
     */
    private void ShowNextFormation(bool isRight)
    {

        formCounter = isRight ? (formCounter + 1) : (formCounter - 1);
        // The selection wraps at both ends. With 3 formations, going right from index 2 gives 0,
        // and going left from 0 gives 2.
        formCounter = formCounter > availableFormations.Count - 1 ? 0 : formCounter;
        formCounter = formCounter < 0 ? availableFormations.Count - 1 : formCounter;

        changeFormationImage.sprite = availableFormations[formCounter].formIcon;
        changeFormationLabel.text = availableFormations[formCounter].formName;
    }

    /**
     * UI Display | Hit button to apply the changed formations to match.
     */
    private void ApplyFormation()
    {
        // The choice is written to the next-match file as well as to p1Formation. The new
        // formation only takes effect at the next reposition, after a goal or a foul.
        matchData.p1Formation = availableFormations[formCounter].formIndex;
        FilesOperations.SaveNextMatchData(matchData);
        p1Formation = availableFormations[formCounter].formIndex;
        CloseFormationGroup();
    }

    /**
     * UI Display | Hit button to cancel the changed formations on popup and back to match.
     */
    private void CloseFormationGroup()
    {
        changeFormationGroup.SetActive(false);
        Time.timeScale = 1.0f;
    }

    /**
     * UI Display | Shows and manage game timer, goal limit, minute with less time and 
     * shows time left to whole match.
     */
    void ManageTimeAndScore()
    {

        if (matchData.gameMode == 4)
        {
            // do not manage anything more with penaltie kicks.
            return;
        }

        playerGoalsLabel.text = playerGoals.ToString();
        opponentGoalsLabel.text = opponentGoals.ToString();

        // A goalLimit of -1 means the match is timed only. When a limit is set, the first side to
        // reach it exactly ends the match.
        if (goalLimit > -1)
        {
            if (playerGoals == goalLimit || opponentGoals == goalLimit)
            {
                gameIsFinished = true;
                StartCoroutine(WaitBeforeFinish());
                return;
            }
        }

        // While a goal or a foul is being handled, the clock is frozen because the return comes
        // before currentTime advances.
        if (goalHappened)
            return;

        if (anyFoul)
            return;

        // A timerLimit of -1 means the match has no clock, as in the OneGoal and ThreeGoals rules
        // and in extra time.
        if (timerLimit > -1.0f && !gameIsFinished)
        {
            currentTime += Time.deltaTime;
            // CeilToInt keeps the clock on the current whole second until it has fully elapsed.
            // For example, 125.4 s remaining becomes 126, which shows as 02 : 06, and the label
            // reads 00 : 00 only once the time has actually run out.
            seconds = Mathf.CeilToInt(timerLimit - currentTime) % 60;
            minutes = Mathf.CeilToInt(timerLimit - currentTime) / 60;

            remainingTime = string.Format("{0:00} : {1:00}", minutes, seconds);
            timeLabel.text = remainingTime.ToString();

            if ((timerLimit - currentTime) <= (timerLimit * 0.3f))
            {
                // The label starts shifting from white to red when 30% of the match time is left.
                // With timerLimit 180 that is the last 54 s, and at 27 s remaining the colour is
                // halfway.
                timeLabel.color = Color.Lerp(Color.white, Color.red, ((timerLimit * 0.3f) - (timerLimit - currentTime)) / (timerLimit * 0.3f));
            }

            // Beeps at each whole-minute boundary except the last one. Because PlaySfx skips when
            // the source is busy, this beep can be dropped.
            if (minutes >= 1 && seconds == 0)
            {
                PlaySfx(finalSeconds);
            }

            // In the last five seconds this plays one beep per displayed second. lastSecond stops
            // the same second from beeping on every frame.
            if (minutes == 0 && seconds <= 5)
            {
                if (lastSecond != seconds)
                {

                    PlayClockSFx(finalSeconds);
                    lastSecond = seconds;
                }
            }

            // The clock reaching 00 : 00 ends the match the same way a goal limit does.
            // gameIsFinished is set first so Update stops calling this method.
            if (seconds == 0 && minutes == 0)
            {
                gameIsFinished = true;
                StartCoroutine(WaitBeforeFinish());
                return;
            }
        }
    }

    /**
     * Manage changing turns, if playerOne is playing, then check playerTwo, otherwise check playerTwo.
     */
    void RoundTurnManager()
    {
        // This re-entry guard stops a second turn change from starting while one is already
        // running, for example a timeout and a post-shot change arriving together.
        if (isChangingTurn) return;

        int nextRound = 0;
        isChangingTurn = true;

        // Turns alternate between round 1 (player one) and round 2 (the opponent). Any value other
        // than 1 leads to round 1, so penalties mode sets round 2 in Awake to make player one take
        // the first kick.
        nextRound = round == 1 ? 2 : 1;

        FillTimeBar(1);
        FillTimeBar(2);

        shootHappened = false;

        if (nextRound == 1)
        {
            playersTurn = true;
            opponentsTurn = false;

            PlayerControllerMulti.canShoot = true;
            OpponentAI.opponentCanShoot = false;

            opponentNameLabel.GetComponent<HeartBeatAnimationEffect>().enabled = false;
            playerNameLabel.GetComponent<HeartBeatAnimationEffect>().enabled = true;

            whosTurn = "player";
        }

        if (nextRound == 2)
        {
            playersTurn = false;
            opponentsTurn = true;

            PlayerControllerMulti.canShoot = false;
            OpponentAI.opponentCanShoot = true;

            playerNameLabel.GetComponent<HeartBeatAnimationEffect>().enabled = false;
            opponentNameLabel.GetComponent<HeartBeatAnimationEffect>().enabled = true;

            whosTurn = "opponent";
        }

        // In friendly mode both sides are human on one device, so the player controller stays able
        // to shoot on both turns.
        if (matchData.gameMode == 2)
        {
            PlayerControllerMulti.canShoot = true;
        }

        playerFillImage.color = Color.cyan;
        opponentFillImage.color = Color.cyan;

        round = nextRound;

        shootHappened = false;

        isChangingTurn = false;


    }

    /**
     * UI Display | Manage the time bars of every players, where most important thing to see is
     * the value for each when a shoot is ready to take place.
     */
    void UpdateTimeBars()
    {
        if (shootHappened)
            return;

        if (isChangingTurn)
            return;

        if (goalHappened)
            return;

        if (!isPlayerReady)
            return;

        if (!isOpponentReady)
            return;

        if (playersTurn)
        {
            // Running out of time counts as a shot taken, and the turn passes to the other side.
            if (playerFillBar.value <= 0.0f && !isChangingTurn)
            {
                Debug.Log("Player1 (" + round + ") tiempo agotado.");
                shootHappened = true;
                RoundTurnManager();
                return;
            }

            playerFillBar.value -= Time.deltaTime;
            // The bar colour goes from cyan when full to red when empty, in proportion to the time
            // left out of p1ShootTime.
            playerFillImage.color = Color.Lerp(Color.red, Color.cyan, playerFillBar.value / p1ShootTime);

            currentSecondFillBar = Mathf.CeilToInt(playerFillBar.value);

            // Once the bar is under three seconds, each new whole second plays the warning once.
            // lastSecondFillBar keeps a second from repeating.
            if (currentSecondFillBar < 1)
            {
                if (lastSecondFillBar != currentSecondFillBar)
                {
                    playerAIController.GetComponent<PlayerAI>().PlaySfx(turnTimeEnding);
                    lastSecondFillBar = currentSecondFillBar;
                }
            }
            else if (currentSecondFillBar < 2)
            {
                if (lastSecondFillBar != currentSecondFillBar)
                {
                    playerAIController.GetComponent<PlayerAI>().PlaySfx(turnTimeEnding);
                    lastSecondFillBar = currentSecondFillBar;
                }
            }
            else if (currentSecondFillBar < 3)
            {
                if (lastSecondFillBar != currentSecondFillBar)
                {
                    playerAIController.GetComponent<PlayerAI>().PlaySfx(turnTimeEnding);
                    lastSecondFillBar = currentSecondFillBar;
                }
            }
        }
        else if (opponentsTurn)
        {
            if (opponentFillBar.value <= 0.0f && !isChangingTurn)
            {
                Debug.Log("Player2 (" + round + ") tiempo agotado.");
                shootHappened = true;
                RoundTurnManager();
                return;
            }

            opponentFillBar.value -= Time.deltaTime;
            opponentFillImage.color = Color.Lerp(Color.red, Color.cyan, opponentFillBar.value / p2ShootTime);
        }

    }

    /**
     * Fill time bar slider to maximum limit.
     */
    void FillTimeBar(int _ID)
    {
        if (_ID == 1)
            playerFillBar.value = p1ShootTime;
        else
            opponentFillBar.value = p2ShootTime;
    }

    /**
     * Manage all postshoot process including wistle play, ball reset and timing to let the ball max to 
     * dribble the ball.
     */
    public IEnumerator ManagePostShoot(string _shootBy)
    {
        if (shootHappened)
            yield break;

        shootHappened = true;

        float sTime = 0;

        // After a shot, the game waits timeStepToAdvanceRound seconds (3 by default) for the ball
        // to come to rest before the turn changes. A goal during this wait hands control to
        // ManagePostGoal instead.
        while (sTime < timeStepToAdvanceRound)
        {
            sTime += Time.deltaTime;
            if (goalHappened)
            {
                shootHappened = false;
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        if (sTime >= timeStepToAdvanceRound)
        {

            // In penalties, a shot that has not scored after the wait counts as a miss for the
            // shooter, and the ball is reset with no turn change here.
            if (matchData.gameMode == 4)
            {
                switch (_shootBy)
                {
                    case "Player":
                        EventManager.CallFailed(true);
                        break;

                    case "Player_2":
                        EventManager.CallFailed(false);
                        break;

                    case "Opponent":
                        EventManager.CallFailed(false);
                        break;

                    default:
                        break;
                }

                ball.GetComponent<BallManager>().ResetAndFreezeRigidbodies();
                shootHappened = false;
                yield break;
            }

            shootHappened = false;

            // A foul flagged during the shot is resolved before the turn moves on. PostFoulActions
            // calls RoundTurnManager itself.
            if (anyFoul)
            {
                StartCoroutine(PostFoulActions());
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                RoundTurnManager();
            }
        }
    }


    /**
     * Manage all postgoal process including wistle play, ball reset and timing to let the ball max to 
     * dribble the ball.
     */
    public IEnumerator ManagePostGoal(string _goalBy)
    {
        // Repeated goal-trigger hits, or a goal during a foul or after full time, are ignored.
        // Only the first call per goal counts.
        if (goalHappened || anyFoul || gameIsFinished)
        {
            yield break;
        }
        else
        {
            goalHappened = true;
            shootHappened = false;
            ball.GetComponent<TrailRenderer>().enabled = false;
            switch (_goalBy)
            {
                case "Player":
                    EventManager.CallGoal(true);
                    EventManager.CallPlayerGoal();
                    playerGoals++;
                    // The scorer's round is recorded so that RoundTurnManager passes the next turn
                    // to the side that conceded. After a player-one goal, round 1 leads to round
                    // 2.
                    round = 1;
                    GoalsLabelBlink(true);
                    break;

                case "Opponent":
                    EventManager.CallGoal(false);
                    opponentGoals++;
                    round = 2;
                    GoalsLabelBlink(false);
                    break;

                default:
                    break;
            }

            theAudioSource.PlayOneShot(goalHappenedSfx[Random.Range(0, goalHappenedSfx.Length)]);
            goalPlane.SetActive(true);

            if (matchData.gameMode != 4)
                StartCoroutine(referee.LaunchAnimation(true));


            if (matchData.gameMode == 0 || matchData.gameMode == 1 || matchData.gameMode == 3 || matchData.gameMode == 6)
            {
                StartCoroutine(playerAIController.GetComponent<PlayerAI>().ChangeFormation(PlayerAI.playerTeam, p1Formation, 1.0f, isHome));
                StartCoroutine(opponentAIController.GetComponent<OpponentAI>().ChangeFormation(Random.Range(0, FormationsManager.forms.Count), 1.0f));

            }
            else if (matchData.gameMode == 2)
            {
                StartCoroutine(playerAIController.GetComponent<PlayerAI>().ChangeFormation(PlayerAI.playerTeam, p1Formation, 1.0f, 1));
                StartCoroutine(playerAIController.GetComponent<PlayerAI>().ChangeFormation(PlayerAI.player2Team, p2Formation, 1.0f, -1));
            }

            ball.GetComponent<BallManager>().ResetAndFreezeRigidbodies();

            if (matchData.gameMode != 4)
            {
                while (!referee.refEnds)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            StartCoroutine(ContinueGame());
        }
    }

    /**
     * Setup the next steps to continue playing the match.
     */
    IEnumerator ContinueGame()
    {
        if (gameIsFinished)
            yield break;

        if (matchData.gameMode != 2)
        {
            // Friendly mode has no AI opponent (its controller is turned off in ManageGameModes),
            // so only the player's readiness is awaited.
            while (!isPlayerReady || !isOpponentReady)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (!isPlayerReady)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        while (!ball.GetComponent<BallManager>().isReadyToStart)
        {
            yield return new WaitForEndOfFrame();
        }

        // goalHappened stays true until every side and the ball report ready. Until then the clock
        // and the time bars stay frozen.
        goalHappened = false;
        if (matchData.gameMode != 4)
        {
            StartCoroutine(referee.LaunchAnimation(false));
            while (!referee.refEnds)
            {
                yield return new WaitForEndOfFrame();
            }

            RoundTurnManager();

        }
    }

    /**
     * UI Display | Manage the display elements of the acurracy indicator for PlayerOne.
     */
    public void ManageAccuracyIndicator(Vector3 accPosition, Vector3 accAngles, float shootPower)
    {
        accuRectTransform.position = Camera.main.WorldToScreenPoint(accPosition);
        accuRectTransform.GetComponent<RectTransform>().eulerAngles = accAngles;
        maxFillAmount = matchData.p1TeamAccuracy / 10.0f;
        // The fill grows with shot power, scaled by accuracy. For example, accuracy 8 gives a
        // maximum of 0.8, and a shootPower of 1.5 gives a fill of 0.4, which puts the colour
        // halfway from yellow to red.
        accuIndicator.fillAmount = (shootPower * maxFillAmount) / 3.0f;
        accuIndicator.color = Color.Lerp(Color.yellow, Color.red, accuIndicator.fillAmount / maxFillAmount);
    }

    /**
     * UI Display | Manage the display elements of the acurracy indicator for playerTwoOrCPU.
     */
    public void ManageAccuracyIndicatorOpponent(Vector3 accPosition, Vector3 accAngles, float shootPower)
    {
        accuRectTransform.position = Camera.main.WorldToScreenPoint(accPosition);
        accuRectTransform.GetComponent<RectTransform>().eulerAngles = accAngles;
        maxFillAmount = matchData.p2TeamAccuracy / 10.0f;
        accuIndicator.fillAmount = (shootPower * maxFillAmount) / 3.0f;
        accuIndicator.color = Color.Lerp(Color.yellow, Color.red, accuIndicator.fillAmount / maxFillAmount);
    }

    /**
     * UI Display | Hide acurracy indicator sprite.
     */
    public void HideAccuracyIndicator()
    {
        accuIndicator.fillAmount = 0;
    }

    /**
     * Wait 1 second before ending match.
     */
    public IEnumerator WaitBeforeFinish()
    {
        if (matchData.gameMode != 4)
            referee.FoulIn();

        // Goals are compared after any forfeit or quit has overwritten them, so those results are
        // decided here as well.
        p1Wins = (playerGoals > opponentGoals);
        p2Wins = (playerGoals < opponentGoals);
        draw = (!p1Wins && !p2Wins) ? true : false;

        if (p1Wins)
        {
            statusLabel.text = SentencesReader.instance.Translation(157);
            winnerImage.sprite = TeamsManager.GetTeamIcon(matchData.p1TeamGroup, matchData.p1Team);
            theAudioSource.PlayOneShot(goalHappenedSfx[Random.Range(0, goalHappenedSfx.Length)]);

            EventManager.CallPlayerWins();
        }
        else if (draw)
        {
            statusLabel.text = SentencesReader.instance.Translation(159);
            // A draw has no winner icon, so the image is hidden.
            winnerImage.enabled = false;
        }
        else if (p2Wins)
        {
            statusLabel.text = SentencesReader.instance.Translation(158);
            winnerImage.sprite = TeamsManager.GetTeamIcon(matchData.p2TeamGroup, matchData.p2Team);

            EventManager.CallCpuWins();
        }

        yield return new WaitForSeconds(1.0f);

        ManageGameFinishState();
    }

    /**
     * Manage all state elements for the game when anyone wins.
     */
    private void ManageGameFinishState()
    {
        int addMoney = 0;

        spd = FilesOperations.ReadSavedPlayerData();

        // Goals from penalty shootouts are kept out of the career goal totals.
        if (matchData.gameMode != 4)
        {
            spd.gf += playerGoals;
            spd.ga += opponentGoals;
        }

        switch (matchData.gameMode)
        {
            case 0: // TOURNAMENT MODE
                td = FilesOperations.ReadTournamentData();
                btnMultiFunctionLabel.text = SentencesReader.instance.Translation(34);

                // touLevel is advanced before the result is checked. A win that takes it past 2
                // wins the tournament and goes straight to rewards.
                td.touLevel += 1;

                if (p1Wins)
                {
                    PlayerPrefs.SetInt("TournamentMatchResult", 1);
                    spd.tWon++;

                    if (td.touLevel > 2)
                    {
                        td.touWon = true;
                        td.touEnded = true;

                        FilesOperations.SavePlayerData(spd);
                        FilesOperations.SaveTournamentData(td);
                        FilesOperations.SetLastModeEnded(GameTypes.Tournament);

                        SceneManager.LoadScene("2.0_Rewards-c#");
                        // The early return skips the shared save, score submission and
                        // TeamDataSaving below, so the needed files are saved just before it.
                        return;
                    }
                }
                else if (p2Wins)
                {
                    PlayerPrefs.SetInt("TournamentMatchResult", 0);

                    td.touWon = false;
                    td.touEnded = true;

                    FilesOperations.SetLastModeEnded(GameTypes.Tournament);

                    spd.tLose++;
                }
                else if (draw)
                {
                    // IF NOT WINS LITTLE TIMER
                    PlayerPrefs.SetInt("IsExtraTime", 1);
                    // A tournament match cannot end level. Setting IsExtraTime and reloading this
                    // scene replays the match, and on the next load RefereeCriteria turns that
                    // flag into a golden-goal match.
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    return;
                }

                // The off-cap counters for both sides, five slots each, are reset between
                // tournament matches.
                for (int i = 0; i < 5; ++i)
                {
                    GlobalConfiguration.offCapsPlayerOne[i] = 0;
                    GlobalConfiguration.offCapsPlayerTwo[i] = 0;
                }

                GlobalConfiguration.totalOffCapsPlayerOne = 0;
                GlobalConfiguration.totalOffCapsPlayerTwo = 0;

                FilesOperations.SaveTournamentData(td);

                break;

            case 1: // QUICK MODE
                btnMultiFunctionLabel.text = "Menu";

                if (p1Wins)
                {
                    spd.spWon++;
                    addMoney = GlobalConfiguration.quickMatchReward;
                }
                else if (p2Wins)
                {
                    spd.spLose++;
                }
                else if (draw)
                {
                    spd.spDraw++;
                }
                break;

            case 2: // FRIENDLY MODE
                btnMultiFunctionLabel.text = "Menu";

                if (p1Wins)
                {
                    spd.tpWon++;
                }
                else if (p2Wins)
                {
                    spd.tpLose++;
                }
                else if (draw)
                {
                    spd.tpDraw++;
                }
                break;
            case 3:// SEASON MODE

                btnMultiFunctionLabel.text = SentencesReader.instance.Translation(34);

                // SELECT ALL STATS ON THE MATCH AND LEAVE
                ProcessSeasonRound(playerGoals, opponentGoals);

                if (p1Wins)
                {
                    spd.sWon++;
                }
                else if (p2Wins)
                {
                    spd.sLose++;
                }
                else if (draw)
                {
                    spd.sDraw++;
                }

                break;

            case 4:
                btnMultiFunctionLabel.text = "Menu";

                // The penalties result comes from PenaltyController's own tallies, not from
                // playerGoals and opponentGoals.
                if (PenaltyController.playerGoals > PenaltyController.opponentGoals)
                {
                    spd.pWon++;
                    addMoney = GlobalConfiguration.penaltiesReward;
                }
                else if (PenaltyController.playerGoals < PenaltyController.opponentGoals)
                {
                    spd.pLose++;
                }
                else
                {
                    spd.pDraw++;
                }
                break;

            case 6:
                btnMultiFunctionLabel.text = "Menu";

                if (p1Wins)
                {
                    spd.spWon++;
                    FilesOperations.SetLastModeEnded(GameTypes.FakeMulti);
                }
                else if (p2Wins)
                {
                    spd.spLose++;
                    FilesOperations.SetLastModeLost(GameTypes.FakeMulti);
                }
                else if (draw)
                {
                    spd.spDraw++;
                }
                FilesOperations.SavePlayerData(spd);

                // Mode 6 returns before the shared save below, so its player data is saved just
                // above, and the scene changes after a delay with no result panel.
                StartCoroutine(WaitForMultiToFinish());
                return;
        }

        FilesOperations.SavePlayerData(spd);

        // The leaderboards receive career totals, not this match's score.
        GameServicesManager.instance.SubmitScore("Goaler", spd.gf);
        GameServicesManager.instance.SubmitScore("Defender", spd.ga);

        // This must run after SavePlayerData, because AddMoney rereads the saved file. It sets
        // addedPlayerSoftCoins to the reward and does not add to the previous value.
        AddMoney(addMoney);

        // isReady is cleared so that a later match waits for its intro again.
        isReady = false;

        TeamDataSaving();

        gameResultLocker.SetActive(true);
    }

    /**
     * UI Display | Wait 2.4 seconds before ending match.
     */
    IEnumerator WaitForMultiToFinish()
    {
        yield return new WaitForSeconds(2.4f);

        EventManager.CallShowLoading();

        if (p1Wins)
        {
            SceneManager.LoadScene("2.0_Rewards-c#");
        }
        else
        {
            SceneManager.LoadScene("2.0_Menu-c#");
        }
    }

    /**
     * Sabing team stats
     */
    private void TeamDataSaving()
    {
        // Penalty matches are left out of the per-team record.
        if (matchData.gameMode == 4)
        {
            return; //DISCARD WINS AND SAVINGS IN PENALTIES.
        }

        var td = FilesOperations.ReadTeamData(p1Tgp, p1TeamIndex);

        // A team that has no stored record yet starts from an empty one.
        if (td == null)
        {
            td = new TeamData();
        }

        td.matchsPlayed += 1;
        td.gf += playerGoals;
        td.ga += opponentGoals;
        if (playerGoals > opponentGoals)
        {
            td.matchsWon += 1;
        }
        else if (playerGoals < opponentGoals)
        {
            td.matchsLose += 1;
        }
        else
        {
            td.matchsDraw += 1;
        }

        FilesOperations.SaveTeamData(td, p1Tgp, p1TeamIndex);
    }

    /**
     * Manage wins and goals in season game mode.
     */
    private void ProcessSeasonRound(int p1Goals, int p2Goals)
    {
        SavedSeasonData ssd = FilesOperations.ReadSavedSeasonData();
        int rnd = ssd.seasonRound;
        int homeTeam = 0, awayTeam = 0, hg = 0, ag = 0;
        List<TeamTableData> temp = FilesOperations.ReadTeamTableData();
        List<Vector2> temp2 = FilesOperations.ReadListMatches(rnd);

        for (int l = 0; l < temp2.Count; ++l)
        {
            homeTeam = Mathf.FloorToInt(temp2[l].x);
            awayTeam = Mathf.FloorToInt(temp2[l].y);

            // Other fixtures in the round are simulated. Integer Random.Range excludes its upper
            // bound, so each side gets 0 to 3 goals.
            hg = Random.Range(0, 4);
            ag = Random.Range(0, 4);

            // CHECK IF PLAYER IS PLAYING
            if (temp[homeTeam].teamIndex == matchData.p1Team || temp[awayTeam].teamIndex == matchData.p1Team)
            {
                // The player's own fixture uses the real score, turned around when player one was
                // the away side so that hg always belongs to the home team.
                hg = isHome == 1 ? playerGoals : opponentGoals;
                ag = isHome == 1 ? opponentGoals : playerGoals;
            }

            temp[homeTeam].win = (hg > ag) ? temp[homeTeam].win + 1 : temp[homeTeam].win;
            temp[homeTeam].draw = (hg == ag) ? temp[homeTeam].draw + 1 : temp[homeTeam].draw;
            temp[homeTeam].lose = (hg < ag) ? temp[homeTeam].lose + 1 : temp[homeTeam].lose;
            // Points are recalculated from the running totals, 3 per win and 1 per draw. For
            // example, 4 wins and 2 draws give 14.
            temp[homeTeam].points = 3 * temp[homeTeam].win + temp[homeTeam].draw;
            temp[homeTeam].goalsFor += hg;
            temp[homeTeam].goalsAg += ag;
            temp[homeTeam].goalsDif = temp[homeTeam].goalsFor - temp[homeTeam].goalsAg;
            temp[homeTeam].lastScore = hg;

            temp[awayTeam].win = (ag > hg) ? temp[awayTeam].win + 1 : temp[awayTeam].win;
            temp[awayTeam].draw = (hg == ag) ? temp[awayTeam].draw + 1 : temp[awayTeam].draw;
            temp[awayTeam].lose = (ag < hg) ? temp[awayTeam].lose + 1 : temp[awayTeam].lose;
            temp[awayTeam].points = 3 * temp[awayTeam].win + temp[awayTeam].draw;
            temp[awayTeam].goalsFor += ag;
            temp[awayTeam].goalsAg += hg;
            temp[awayTeam].goalsDif = temp[awayTeam].goalsFor - temp[awayTeam].goalsAg;
            temp[awayTeam].lastScore = ag;
        }

        FilesOperations.SaveTeamTableData(temp);

        // The season ends after round 13 has been processed. Until then the round counter moves
        // forward by one per match.
        if (ssd.seasonRound >= 13)
        {
            ssd.seasonEnded = true;
            FilesOperations.SetLastModeEnded(GameTypes.Season);
        }
        else
        {
            ssd.seasonRound += 1;
        }

        FilesOperations.SaveSavedSeasonData(ssd);
    }

    /**
     * Add money from player wins.
     */
    private void AddMoney(int money)
    {
        if (money == 0)
            return;

        spd = FilesOperations.ReadSavedPlayerData();
        spd.addedPlayerSoftCoins = money;
        FilesOperations.SavePlayerData(spd);
    }

    /**
     * Control when match is about to go to another game mode. There
     * for main usages are in tourneys results and rewards.
     */
    private void FromGameToOther()
    {
        string auxScene = string.Empty;

        EventManager.CallShowLoading();

        switch (matchData.gameMode)
        {
            case 0:
                td = FilesOperations.ReadTournamentData();
                // A tournament that has ended goes to rewards, otherwise to the tournament screen
                // for the next match.
                if (td.touEnded)
                {
                    EventManager.CallShowLoading();
                    auxScene = "2.0_Rewards-c#";
                }
                else
                {
                    auxScene = "2.0_Tournament-c#";
                }
                SceneManager.LoadScene(auxScene);
                break;

            case 3:
                auxScene = "2.0_Season-c#";
                SceneManager.LoadScene(auxScene);
                break;

            case 1:
                SceneManager.LoadScene("2.0_Menu-c#");
                break;

            case 2:
                SceneManager.LoadScene("2.0_Menu-c#");
                break;

            case 4:
                SceneManager.LoadScene("2.0_Menu-c#");
                break;

            case 6:
                SceneManager.LoadScene("2.0_Menu-c#");
                break;

            default:
                // DO NOTHING
                break;
        }
    }

    /**
     * UI Display | Show pause panel popup group.
     */
    private void ShowPausePanel()
    {
        if (matchData.gameMode != 6)
        {
            Time.timeScale = 0.00001f;
            pauseLabel.text = SentencesReader.instance.Translation(33);
        }
        else
        {
            pauseLabel.text = SentencesReader.instance.Translation(7);
        }
        pauseGroup.SetActive(true);
        loseAlertGroup.SetActive(false);
    }

    /**
     * UI Display | Show sure to quit game popup group.
     */
    private void ShowAlert()
    {
        if (matchData.gameMode != 4)
        {
            loseAlertGroup.SetActive(true);
        }
        else
        {
            GotoMenu();
        }
    }

    /**
     * UI Display | Manage return to menu when player quit game on penalties mode.
     */
    private void GotoMenu()
    {
        loseAlertGroup.SetActive(false);
        playerGoals = 0;
        // Quitting to the menu is recorded as a 0-3 loss and goes through the normal full-time
        // flow.
        opponentGoals = 3;
        playerGoalsLabel.text = playerGoals.ToString();
        opponentGoalsLabel.text = opponentGoals.ToString();
        gameIsFinished = true;
        StartCoroutine(WaitBeforeFinish());
        ClosePausePanel();
    }

    /**
     * UI Display | Close pause-menu popup group.
     */
    private void ClosePausePanel()
    {
        Time.timeScale = 1.0f;
        pauseGroup.SetActive(false);
    }

    /**
     * Manage game state on foul happening.
     */
    public void FoulDetected(bool isPlayer)
    {
        // This only marks the foul and starts the referee. The restart waits until ManagePostShoot
        // sees anyFoul after its settle delay.
        anyFoul = true;
        playerFoul = isPlayer;
        StartCoroutine(referee.LaunchAnimation(true));
    }

    /**
     * Routine of acctions to handle after a foul was made on match.
     */
    IEnumerator PostFoulActions()
    {
        while (!referee.refEnds)
        {
            yield return new WaitForEndOfFrame();
        }

        ball.GetComponent<BallManager>().ResetAndFreezeRigidbodies();

        if (playerFoul)
        {
            // The side that committed the foul is moved to formation index 4. The other side
            // returns to its chosen formation or a random one.
            StartCoroutine(playerAIController.GetComponent<PlayerAI>().ChangeFormation(PlayerAI.playerTeam, 4, 0.6f, isHome));

            if (matchData.gameMode == 0 || matchData.gameMode == 1 || matchData.gameMode == 3 || matchData.gameMode == 6)
            {
                StartCoroutine(opponentAIController.GetComponent<OpponentAI>().ChangeFormation(Random.Range(0, FormationsManager.forms.Count - 1), 0.6f));


            }
            else if (matchData.gameMode == 2)
            {
                StartCoroutine(playerAIController.GetComponent<PlayerAI>().ChangeFormation(PlayerAI.player2Team, p2Formation, 0.6f, -1));
            }
        }
        else
        {
            StartCoroutine(playerAIController.GetComponent<PlayerAI>().ChangeFormation(PlayerAI.playerTeam, p1Formation, 0.6f, isHome));

            if (matchData.gameMode == 0 || matchData.gameMode == 1 || matchData.gameMode == 3 || matchData.gameMode == 6)
            {
                StartCoroutine(opponentAIController.GetComponent<OpponentAI>().ChangeFormation(4, 0.6f));


            }
            else if (matchData.gameMode == 2)
            {
                StartCoroutine(playerAIController.GetComponent<PlayerAI>().ChangeFormation(PlayerAI.player2Team, 4, 0.6f, -1));
            }
        }

        yield return new WaitForSeconds(1);

        StartCoroutine(referee.LaunchAnimation(false));

        // Waits for side readiness, then for the referee, before the turn resumes.
        while (!isPlayerReady || !isOpponentReady)
        {
            yield return new WaitForEndOfFrame();
        }

        while (!referee.refEnds)
        {
            yield return new WaitForEndOfFrame();
        }

        RoundTurnManager();

        // anyFoul is cleared only after the new turn has begun, so the clock stays frozen for the
        // whole restart.
        anyFoul = false;
    }

    /**
     * Manage games goal limit and game timer.
     */
    void RefereeCriteria(int _goalsLimit, float _timeLimit = 180.0f)
    {
        goalLimit = _goalsLimit;
        timerLimit = _timeLimit;

        // IsExtraTime is set only by a drawn tournament match. It replaces whatever rule came from
        // matchData: no clock (timerLimit -1) and the first goal wins (goalLimit 1). The flag is
        // cleared straight away so only the one reloaded match is affected.
        if (PlayerPrefs.GetInt("IsExtraTime", 0) == 1)
        {
            timerLimit = -1.0f;
            goalLimit = 1;
            PlayerPrefs.SetInt("IsExtraTime", 0);
        }
    }

    /**
     * Manage the end of the match when any player has less caps than 5.
     */
    public void NoMoreCapsOnTeam(bool isPlayerOne)
    {
        // A side that has run out of caps forfeits 3-0.
        playerGoals = isPlayerOne ? 0 : 3;
        opponentGoals = isPlayerOne ? 3 : 0;
        playerGoalsLabel.text = playerGoals.ToString();
        opponentGoalsLabel.text = opponentGoals.ToString();
        gameIsFinished = true;
        StartCoroutine(WaitBeforeFinish());
    }

    /**
     * Manage display animations when goals happen.
     */
    private void GoalsLabelBlink(bool isPlayerGoal)
    {
        if (isPlayerGoal)
        {
            playerGoalsLabel.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
        }
        else
        {
            opponentGoalsLabel.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
        }
    }

    /**
     * Manage color text labels on texts display and goals.
     */
    private void ManageDisplayColors()
    {
        if (playerGoals > opponentGoals)
        {
            playerGoalsLabel.color = Color.green;
            opponentGoalsLabel.color = Color.green;
        }
        else if (playerGoals < opponentGoals)
        {
            playerGoalsLabel.color = Color.red;
            opponentGoalsLabel.color = Color.red;
        }
        else
        {
            playerGoalsLabel.color = Color.yellow;
            opponentGoalsLabel.color = Color.yellow;
        }
    }

    /**
     * Play random crowd chants from stadium.
     */
    IEnumerator PlayCrowdChants()
    {
        if (canPlayCrowdChants)
        {
            canPlayCrowdChants = false;

            theAudioSource.PlayOneShot(crowdChants[Random.Range(0, crowdChants.Length)]);

            yield return new WaitForSeconds(0.5f);
            if (theAudioSourceOne)
            {
                theAudioSourceOne.PlayOneShot(crowdChants[Random.Range(0, crowdChants.Length)]);
            }

            // Tournament level 2 gets a third, delayed chant layer when the optional third source
            // is assigned.
            if (matchData.gameMode == 0)
            {
                td = FilesOperations.ReadTournamentData();
                if (td.touLevel == 2)
                {
                    yield return new WaitForSeconds(1.2f);
                    if (theAudioSourceTwo)
                    {
                        theAudioSourceTwo.PlayOneShot(crowdChants[Random.Range(0, crowdChants.Length)]);
                    }
                }
            }

            // Integer Random.Range waits 15 to 34 whole seconds before another chant may start.
            yield return new WaitForSeconds(Random.Range(15, 35));

            canPlayCrowdChants = true;
        }
    }

    /**
     * Play no-overwriting sounds fx.
     */
    private void PlaySfx(AudioClip _clip)
    {
        // The clip is replaced every time, but it is only played if the source is idle. A sound
        // requested while another is playing is not heard.
        theAudioSource.clip = _clip;
        if (!theAudioSource.isPlaying)
        {
            theAudioSource.Play();
        }
    }

    /**
     * Manage clock sfx if one is already playig. 
     */
    private void PlayClockSFx(AudioClip _clip)
    {
        // PlayOneShot overlaps any current sound, so the countdown beeps are never dropped.
        theAudioSource.PlayOneShot(_clip);
    }
}
