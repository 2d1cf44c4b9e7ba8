/*
 * Runs a match-setup screen where each of two players steps from a league, to a team, to a
 * formation, with one shared stadium, and Play writes the choices into the next-match record.
 * Awake loads the saved match data, OnEnable wires every button and calls Preselect to fill all
 * panels, and Preselect ends in Selectable, which arranges the panels by game mode. All handlers
 * share one set of cursor fields (currentIndex, currentImage, currentName, locker, curNextButton),
 * so each press works on whatever the last handler left there. Choices are stored in
 * FilesOperations and PlayerPrefs keys, and Play reads those keys back rather than the fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SelectionMainController : MonoBehaviour
{

	[Header("Non Specific")]
	public Button btnMenu;
	public Button btnPlay;
	public Button btnReset;
	public Sprite onIcon;
	public Sprite offIcon;
	public Sprite upIcon;

	public GameObject rewardedStatsGroup;

	[Header("Player1 Groups")]
	public CanvasGroup player1Group;
	public CanvasGroup leagueGroupP1;
	public CanvasGroup teamGroupP1;
	public CanvasGroup formGroupP1;

	[Header("Player2 Groups")]
	public CanvasGroup player2Group;
	public CanvasGroup leagueGroupP2;
	public CanvasGroup teamGroupP2;
	public CanvasGroup formGroupP2;

	[Header("Common Groups")]
	public CanvasGroup stadiumGroup;

	#region Selection Player One

	private bool defaultData = true;

	[Header("League Selection Player 1")]
	public Text leagueNameP1;
	public Button leagueLeftArrowP1;
	public Button leagueRightArrowP1;
	public Image leagueImageP1;
	public Button leagueBtnSelectP1;
	public GameObject leagueLockerP1;

	[Header("League Selection Player 2")]
	public Text leagueNameP2;
	public Button leagueLeftArrowP2;
	public Button leagueRightArrowP2;
	public Image leagueImageP2;
	public Button leagueBtnSelectP2;
	public GameObject leagueLockerP2;


	[Header("Team Selection Player 1")]
	public Text teamNameP1;
	public Button teamLeftArrowP1;
	public Button teamRightArrowP1;
	public Image teamImageP1;
	public Button teamBtnFormationP1;
	public Button teamBtnLeagueP1;
	public GameObject teamLockerP1;
	public Button teamBtnBackP1;

	[Header("Team Stats P1")]
	public RectTransform strMainBarP1;
	public RectTransform timeMainBarP1;
	public RectTransform accMainBarP1;


	[Header("Team Selection Player 2")]
	public Text teamNameP2;
	public Button teamLeftArrowP2;
	public Button teamRightArrowP2;
	public Image teamImageP2;
	public Button teamBtnFormationP2;
	public Button teamBtnLeagueP2;
	public GameObject teamLockerP2;
	public Button teamBtnBackP2;

	[Header("Team Stats P2")]
	public RectTransform strMainBarP2;
	public RectTransform timeMainBarP2;
	public RectTransform accMainBarP2;

	[Header("Formation Selection Player 1")]
	public Text formTeamNameP1;
	public Text formNameP1;
	public Button formLeftArrowP1;
	public Button formRightArrowP1;
	public Image formImageP1;
	public Button formBtnTeamP1;
	public Button formBtnBackP1;
	public GameObject formLockerP1;

	[Header("Formation Selection Player 2")]
	public Text formTeamNameP2;
	public Text formNameP2;
	public Button formLeftArrowP2;
	public Button formRightArrowP2;
	public Image formImageP2;
	public Button formBtnTeamP2;
	public Button formBtnBackP2;
	public GameObject formLockerP2;

	[SerializeField]
	List<Formation> availableFormations = new List<Formation>();

	#endregion


	[Header("Stadium Selection")]
	public Text stadName;
	public Image stadIcon;
	public Button stadLeftArrow;
	public Button stadRightArrow;

	#region Private Variables

	[SerializeField]
	private NextMatchData matchData;
	/// <summary>
	/// Compared with curSelection to decide whether a display method re-picks its panel's widgets.
	/// Every handler resets it to -1 and nothing here sets it to curSelection, so the widgets are
	/// re-picked on each call unless curSelection is also -1.
	/// </summary>
	private int lastSelection = -1;
	private int curSelection;
	/// <summary>
	/// Cursor widgets shared by all panels; each display method points them at the panel it is
	/// about to draw before writing to them.
	/// </summary>
	private Image currentImage;
	private Text currentName;
	private GameObject locker;

	/// <summary>
	/// Position in whichever list the active screen steps through (leagues, teams or formations).
	/// SelectTG, SelectTeam and Selectable reset it to 0 when a new screen starts.
	/// </summary>
	private int currentIndex = 0;

	private CanvasGroup fadeOutGroup;
	private CanvasGroup fadeInGroup;

	private UnityEngine.UI.Toggle[] strengthBar;
	private UnityEngine.UI.Toggle[] timeBar;
	private UnityEngine.UI.Toggle[] accuracyBar;

	private Vector3 elementStats = Vector3.zero;
	private Vector3 currentStats = Vector3.zero;
	private Vector3 nextStepsStats = Vector3.zero;

	private Button curNextButton;

	/// <summary>
	/// Stays true until player two confirms a league in SelectTG; while true, Play may draw a
	/// random opponent.
	/// </summary>
	private bool randomizeOpponent = true;

	TournamentData touDat;

	SavedSeasonData ssd;
	#endregion
	#region Team Group Selection
	TeamsGroup tgPlayerOne;
	TeamsGroup tgPlayerTwo;
	#endregion
	#region Team Selection

	TeamData tdPlayerOne;
	TeamData tdPlayerTwo;
	#endregion
	#region Formation Selection
	int cTgIndex;
	int cTeIndexPlayerOne;
	int cTeIndexPlayerTwo;

	int cFoIndex;
	#endregion

	void Awake()
	{
		// Without the Adman instance the logo scene is loaded and this component is disabled.
		// Unity then skips OnEnable, so no listener is added and Preselect does not run on a
		// missing matchData.
		if (Adman.instance == null)
		{
			SceneManager.LoadScene("2.0_KrakenLogo-c#");
			this.enabled = false;
			return;
		}

		matchData = FilesOperations.ReadNextMatchData();

		availableFormations = FormationsManager.GetAvailableFormations();
	}

	void OnEnable()
	{
		// The team screen's back and formation buttons are hidden per mode. In mode 4 SelectTeam
		// ends the flow, so no formation screen is reached.
		if (matchData.gameMode == 4)
		{
			teamBtnBackP1.gameObject.SetActive(false);
			teamBtnFormationP1.gameObject.SetActive(false);

			teamBtnBackP2.gameObject.SetActive(false);
			teamBtnFormationP2.gameObject.SetActive(false);
		}
		else if (matchData.gameMode == 3 || matchData.gameMode == 0)
		{
			teamBtnBackP1.gameObject.SetActive(false);
			btnMenu.gameObject.SetActive(false);

		}
		else
		{

		}
		// Listeners are added on every enable, and OnDisable removes them, so each click runs its
		// handler only once.
		btnMenu.onClick.AddListener(Menu);

		btnReset.onClick.AddListener(Reset);

		leagueLeftArrowP1.onClick.AddListener(() => { NextLeague(true, false ); });
		leagueRightArrowP1.onClick.AddListener(() => { NextLeague(true, true); });

		leagueLeftArrowP2.onClick.AddListener(() => { NextLeague(false, false); });
		leagueRightArrowP2.onClick.AddListener(() => { NextLeague(false, true); });

		leagueBtnSelectP1.onClick.AddListener(() => { SelectTG(true); });
		leagueBtnSelectP2.onClick.AddListener(() => { SelectTG(false); });

		teamLeftArrowP1.onClick.AddListener(() => { NextTeam(true, false); });
		teamRightArrowP1.onClick.AddListener(() => { NextTeam(true, true); });

		teamLeftArrowP2.onClick.AddListener(() => { NextTeam(false, false); });
		teamRightArrowP2.onClick.AddListener(() => { NextTeam(false, true); });

		teamBtnFormationP1.onClick.AddListener(() => { SelectTeam(true); });
		teamBtnFormationP2.onClick.AddListener(() => { SelectTeam(false); });

		formLeftArrowP1.onClick.AddListener(() => { NextFormation(true, false); });
		formRightArrowP1.onClick.AddListener(() => { NextFormation(true, true); });

		formLeftArrowP2.onClick.AddListener(() => { NextFormation(false, false); });
		formRightArrowP2.onClick.AddListener(() => { NextFormation(false, true); });

		stadLeftArrow.onClick.AddListener(() => { NextStadium(false); });
		stadRightArrow.onClick.AddListener(() => { NextStadium(true); });

		btnPlay.onClick.AddListener(Play);

		// Runs after the listeners are in place; it fills every panel from matchData and then lets
		// Selectable arrange them by mode.
		Preselect();
	}

	void OnDisable()
	{
		btnMenu.onClick.RemoveListener(Menu);

		btnReset.onClick.RemoveListener(Reset);

		// The arrow and select buttons take lambdas, which RemoveListener cannot match, so these
		// buttons are cleared whole. Menu, Reset and Play are method groups and are removed one by
		// one.
		leagueLeftArrowP1.onClick.RemoveAllListeners();
		leagueRightArrowP1.onClick.RemoveAllListeners();

		leagueLeftArrowP2.onClick.RemoveAllListeners();
		leagueRightArrowP2.onClick.RemoveAllListeners();

		leagueBtnSelectP1.onClick.RemoveAllListeners();
		leagueBtnSelectP2.onClick.RemoveAllListeners();

		teamLeftArrowP1.onClick.RemoveAllListeners();
		teamRightArrowP1.onClick.RemoveAllListeners();

		teamLeftArrowP2.onClick.RemoveAllListeners();
		teamRightArrowP2.onClick.RemoveAllListeners();

		teamBtnFormationP1.onClick.RemoveAllListeners();
		teamBtnFormationP2.onClick.RemoveAllListeners();

		formLeftArrowP1.onClick.RemoveAllListeners();
		formRightArrowP1.onClick.RemoveAllListeners();

		formLeftArrowP2.onClick.RemoveAllListeners();
		formRightArrowP2.onClick.RemoveAllListeners();

		stadLeftArrow.onClick.RemoveAllListeners();
		stadRightArrow.onClick.RemoveAllListeners();

		btnPlay.onClick.RemoveListener(Play);
	}

	void Preselect()
	{
		// In modes 3 and 0 the index starts at the saved league of player one; in every other mode
		// it starts at 0, which Selectable then draws for both league panels.
		currentIndex = matchData.gameMode == 3 || matchData.gameMode == 0 ? matchData.p1TeamGroup: 0;

		//League Selection Player 1
		currentImage = leagueImageP1;
		currentName = leagueNameP1;

		tgPlayerOne = TeamsGroupsManager.GetTeamsGroupByIndex(matchData.p1TeamGroup);
		tdPlayerOne = FilesOperations.ReadTeamData(matchData.p1TeamGroup, matchData.p1Team);


		currentImage.sprite = tgPlayerOne.teamsGroupIcon;
		currentName.text = tgPlayerOne.teamsGroupName;

		//Team Selection P1

		currentImage = teamImageP1;
		currentName = teamNameP1;

		// Team icon and name come from the saved team index inside player one's group.
		currentImage.sprite = TeamsManager.GetTeamIcon(tgPlayerOne.teamsGroupIndex, matchData.p1Team);
		currentName.text = TeamsManager.GetTeamByIndex(tgPlayerOne.teamsGroupIndex, matchData.p1Team).teamName;

		currentImage = formImageP1;
		currentName = formNameP1;

		currentImage.sprite = FormationsManager.GetFormationByIndex(matchData.p1Formation).formIcon;
		currentName.text = FormationsManager.GetFormationByIndex(matchData.p1Formation).formName;

		//League Selection Player 2
		currentImage = leagueImageP2;
		currentName = leagueNameP2;

		// Player two starts from its own saved league, which p2Team indexes.
		tgPlayerTwo = TeamsGroupsManager.GetTeamsGroupByIndex(matchData.p2TeamGroup);
		tdPlayerTwo = FilesOperations.ReadTeamData(tgPlayerTwo.teamsGroupIndex, matchData.p2Team);

		currentImage.sprite = tgPlayerTwo.teamsGroupIcon;
		currentName.text = tgPlayerTwo.teamsGroupName;

		//Team Selection P2

		currentImage = teamImageP2;
		currentName = teamNameP2;

		currentImage.sprite = TeamsManager.GetTeamIcon(tgPlayerTwo.teamsGroupIndex, matchData.p2Team);
		currentName.text = TeamsManager.GetTeamByIndex(tgPlayerTwo.teamsGroupIndex, matchData.p2Team).teamName;

		currentImage = formImageP2;
		currentName = formNameP2;

		currentImage.sprite = FormationsManager.GetFormationByIndex(matchData.p2Formation).formIcon;
		currentName.text = FormationsManager.GetFormationByIndex(matchData.p2Formation).formName;

		//Stadiums
		currentImage = stadIcon;
		currentName = stadName;

		// The stadium panel first shows the stadium from the saved match, while NextStadium steps
		// from the "StadiumSelected" pref, so the first arrow press moves from the pref's value.
		currentImage.sprite = StadiumManager.stadiums[matchData.stadium].stadIcon;
		currentName.text = StadiumManager.stadiums[matchData.stadium].stadName;

		Selectable();
	}

	void Selectable()
	{
		// Modes 0 and 3 dim player two's and the stadium panels and skip player one's league
		// screen. SelectTG then opens the team screen on the league read from
		// ReadLastTeamsGroupUsed.
		if (matchData.gameMode == 0)
		{
			StartCoroutine(FadeOut(player2Group));
			StartCoroutine(FadeOut(stadiumGroup));
			btnReset.gameObject.SetActive(false);

			SelectTG(true);
		}
		else if (matchData.gameMode == 3)
		{
			StartCoroutine(FadeOut(player2Group));
			StartCoroutine(FadeOut(stadiumGroup));
			btnReset.gameObject.SetActive(false);

			SelectTG(true);
		}
		else if (matchData.gameMode == 4)
		{
			// Modes 4, 1 and 2 redraw both league panels. Player one is drawn at currentIndex,
			// which Preselect left at 0 for these modes, and player two at 0. Both therefore show
			// league 0, replacing the saved leagues. If league 0 is available, it is also saved
			// for both players.
			stadiumGroup.interactable = false;


			SetTGDisplay(true);

			lastSelection = -1;

			currentIndex = 0;
			SetTGDisplay(false);
		}
		else if (matchData.gameMode == 1)
		{
			SetTGDisplay(true);

			lastSelection = -1;

			currentIndex = 0;
			SetTGDisplay(false);
		}
		else if (matchData.gameMode == 2)
		{
			SetTGDisplay(true);

			lastSelection = -1;

			currentIndex = 0;
			SetTGDisplay(false);
		}
		else if (matchData.gameMode == 6)
		{

			btnMenu.gameObject.SetActive(false);

			// Mode 6 keeps only player one's panel active and redraws its league at currentIndex
			// 0.
			StartCoroutine(FadeOut(player2Group));
			StartCoroutine(FadeOut(stadiumGroup));
			SetTGDisplay(true);
		}

		// Forces the next display call to re-pick its panel widgets.
		lastSelection = -1;
	}

	void Reset()
	{
		// Reloading the active scene runs Awake again, which rereads the saved match record. This
		// screen writes that record only in Play.
		EventManager.CallShowLoading();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	void Menu()
	{
		EventManager.CallShowLoading();
		SceneManager.LoadScene("2.0_Menu-c#");
	}

	void NextLeague(bool isPlayerOne, bool isRight)
	{
		// curSelection only feeds the widget re-pick test in SetTGDisplay.
		curSelection = isPlayerOne ? FilesOperations.ReadLastTeamsGroupUsed() : 0;

		// Each player's arrows go on from the league that player's panel shows.
		currentIndex = isPlayerOne ? tgPlayerOne.teamsGroupIndex : tgPlayerTwo.teamsGroupIndex;
		currentIndex = isRight ? currentIndex + 1 : currentIndex - 1;

		// Wraps around both ends. With 5 leagues, index 4 and right gives 5, which becomes 0;
		// index 0 and left gives -1, which becomes 4.
		currentIndex = currentIndex >= TeamsGroupsManager.TotalTeamsGroups() ? 0 : currentIndex;
		currentIndex = currentIndex < 0 ? TeamsGroupsManager.TotalTeamsGroups() - 1 : currentIndex;

		SetTGDisplay(isPlayerOne);
	}

	/// <summary>
	/// Draws the league at currentIndex on the given player's panel and makes it that player's
	/// group, even when it is locked. A locked league is greyed and shows its locker, and nothing
	/// is saved, so the stored keys keep the last unlocked league.
	/// </summary>
	void SetTGDisplay(bool isPlayerOne)
	{
		if (curSelection != lastSelection)
		{
			currentImage = isPlayerOne ? leagueImageP1 : leagueImageP2;
			currentName = isPlayerOne ? leagueNameP1 : leagueNameP2;

			locker = isPlayerOne ? leagueLockerP1 : leagueLockerP2;
		}

		tgPlayerOne = isPlayerOne ? TeamsGroupsManager.GetTeamsGroupByIndex(currentIndex) : tgPlayerOne;
		tgPlayerTwo = isPlayerOne ? tgPlayerTwo : TeamsGroupsManager.GetTeamsGroupByIndex(currentIndex);
		TeamsGroup tgDisplay = isPlayerOne ? tgPlayerOne : tgPlayerTwo;

		// The same availability test is repeated for the locker, the colour and the save, all with
		// currentIndex.
		locker.SetActive(!FilesOperations.IsTGCompetitionsAvailable(currentIndex));
		currentImage.color = FilesOperations.IsTGCompetitionsAvailable(currentIndex) ? Color.white : Color.gray;

		currentImage.sprite = tgDisplay.teamsGroupIcon;
		currentName.text = tgDisplay.teamsGroupName;

		if(FilesOperations.IsTGCompetitionsAvailable(currentIndex))
		{
			// Player one's league is stored on every draw; player two's under its own key, which
			// SelectTG reads.
			FilesOperations.SaveLastTeamsGroupUsed(tgPlayerOne.teamsGroupIndex);
			if (!isPlayerOne)
				PlayerPrefs.SetInt("Player2TeamGroup", tgPlayerTwo.teamsGroupIndex);
		}
	}

	/// <summary>
	/// Opens the given player's team screen. The league it lists comes from the stored key, not
	/// from tgPlayerOne or tgPlayerTwo.
	/// </summary>
	void SelectTG(bool isPlayerOne)
	{
		int teamGroupIndex = 0;
        
		fadeOutGroup = isPlayerOne ? leagueGroupP1 : leagueGroupP2;
		fadeInGroup = isPlayerOne ? teamGroupP1 : teamGroupP2;

		currentIndex = 0;
		lastSelection = -1;

		teamGroupIndex = isPlayerOne ? FilesOperations.ReadLastTeamsGroupUsed() : PlayerPrefs.GetInt("Player2TeamGroup", 0);

		// Starts on the first purchased team. For example, if teams 0 and 1 are not purchased and
		// team 2 is, currentIndex becomes 2. Teams with no saved data are skipped. If none is
		// purchased, currentIndex stays 0.
		for (int i = 0; i < TeamsManager.GetTeamsInFolder(teamGroupIndex).Count; i++)
		{
			if(FilesOperations.ReadTeamData(teamGroupIndex, i) != null)
			{
				if(FilesOperations.ReadTeamData(teamGroupIndex, i).isPurchased)
				{
					currentIndex = i;
					break;
				}
			}
		}

		// The team panel lists the group held in tgPlayerOne or tgPlayerTwo, which SetTGDisplay
		// last assigned.
		SetTeamDisplay(currentIndex, isPlayerOne);

		defaultData = false;

		StartCoroutine(FadeOut(fadeOutGroup));
		StartCoroutine(FadeIn(fadeInGroup));

		// Play may pick a random opponent only while player two's panel has chosen nothing. Once
		// it has, player two's own pick is kept, even if player one confirms afterwards.
		randomizeOpponent = isPlayerOne ? randomizeOpponent : false;
	}

	void NextTeam(bool isPlayerOne, bool isRight)
	{
		TeamsGroup tg;
        
		// curSelection only feeds the widget re-pick test in SetTeamDisplay.
		curSelection = isPlayerOne ? 0 : 1;

		tg = isPlayerOne ? tgPlayerOne : tgPlayerTwo;

		// Steps on from the index the shared field holds. This is the team screen's index as long
		// as no league or formation handler ran in between.
		currentIndex = isRight ? currentIndex + 1 : currentIndex - 1;

		// Wraps inside the group's team list. With 8 teams, index 7 and right gives 0, and index 0
		// and left gives 7.
		currentIndex = currentIndex >= tg.teams.Count ? 0 : currentIndex;
		currentIndex = currentIndex < 0 ? tg.teams.Count - 1 : currentIndex;

		lastSelection = -1;

		SetTeamDisplay(currentIndex, isPlayerOne);
	}

	/// <summary>
	/// Draws a team and sets the locker, the colour, the next button and Play from its saved data.
	/// A team with no saved data counts as locked.
	/// </summary>
	void SetTeamDisplay(int tIndex, bool isPlayerOne)
	{
		if (curSelection != lastSelection)
		{
			strengthBar = isPlayerOne ? strMainBarP1.GetComponentsInChildren<UnityEngine.UI.Toggle>() : strMainBarP2.GetComponentsInChildren<UnityEngine.UI.Toggle>();
			timeBar = isPlayerOne ? timeMainBarP1.GetComponentsInChildren<UnityEngine.UI.Toggle>() : timeMainBarP2.GetComponentsInChildren<UnityEngine.UI.Toggle>();
			accuracyBar = isPlayerOne ? accMainBarP1.GetComponentsInChildren<UnityEngine.UI.Toggle>() : accMainBarP2.GetComponentsInChildren<UnityEngine.UI.Toggle>();

			currentImage = isPlayerOne ? teamImageP1 : teamImageP2;
			currentName = isPlayerOne ? teamNameP1 : teamNameP2;

			locker = isPlayerOne ? teamLockerP1 : teamLockerP2;

			curNextButton = isPlayerOne ? teamBtnFormationP1 : teamBtnFormationP2;
		}

		Team t;
		TeamData td;

		TeamsGroup tg = isPlayerOne ? tgPlayerOne : tgPlayerTwo;

		t = TeamsManager.GetTeamByIndex(tg.teamsGroupIndex, tIndex);
		td = FilesOperations.ReadTeamData(tg.teamsGroupIndex, tIndex);

		currentName.text = t.teamName;
		currentImage.sprite = TeamsManager.GetTeamIcon(tg.teamsGroupIndex, tIndex);

		if(td != null)
		{
			locker.SetActive(!td.isPurchased);
			curNextButton.interactable = td.isPurchased;
			currentImage.color = td.isPurchased ? Color.white : Color.gray;

			if(td.isPurchased)
			{
				// Saves currentIndex, which equals tIndex for every caller here, because each
				// passes currentIndex.
				FilesOperations.SaveLastTeamUsed(currentIndex);
				btnPlay.interactable = true;
			}
			else
			{
				btnPlay.interactable = false;
			}
		}
		else
		{
			currentImage.color = Color.gray;
			locker.SetActive(true);
			curNextButton.interactable = false;
			btnPlay.interactable = false;
		}

		UpdateBars(isPlayerOne);

		// Play is interactable here only when the shown team is purchased. The player's team key
		// therefore always holds the last purchased team shown, and Play reads it.
		if(btnPlay.interactable)
		{
			PlayerPrefs.SetInt(isPlayerOne ? "PlayerFlag" : "Player2Flag", currentIndex);
		}
	}

	/// <summary>
	/// In mode 4 confirming a team only enables Play. In the other modes it moves the player to the
	/// formation screen, starting at formation 0.
	/// </summary>
	void SelectTeam(bool isPlayerOne)
	{
		if(matchData.gameMode == 4)
		{
			btnPlay.interactable = true;
			return;
		}

		fadeOutGroup = isPlayerOne ? teamGroupP1 : teamGroupP2;
		fadeInGroup = isPlayerOne ? formGroupP1 : formGroupP2;

		// Both formation headers are refreshed, because either player may reach the formation
		// screen first.
		formTeamNameP1.text = teamNameP1.text;
		formTeamNameP2.text = teamNameP2.text;

		currentIndex = 0;
		lastSelection = -1;

		SetFormationElements(isPlayerOne);

		StartCoroutine(FadeOut(fadeOutGroup));
		StartCoroutine(FadeIn(fadeInGroup));
	}

	void NextFormation(bool isPlayerOne, bool isRight)
	{
		// curSelection only feeds the widget re-pick test in SetFormationElements.
		curSelection = isPlayerOne ?  FilesOperations.ReadLastFormationUsed() : 1;

		currentIndex = isRight ? currentIndex + 1 : currentIndex - 1;

		// Wraps inside FormationsManager.forms. With 4 formations, 3 and right gives 0, and 0 and
		// left gives 3.
		currentIndex = currentIndex >= FormationsManager.forms.Count ? 0 : currentIndex;
		currentIndex = currentIndex < 0 ? FormationsManager.forms.Count - 1 : currentIndex;

		SetFormationElements(isPlayerOne);
	}

	/// <summary>
	/// Draws the formation at currentIndex. The next button and Play both follow its availability,
	/// so a locked formation blocks starting the match.
	/// </summary>
	void SetFormationElements(bool isPlayerOne)
	{
		if (curSelection != lastSelection)
		{
			currentImage = isPlayerOne ? formImageP1 : formImageP2;
			currentName = isPlayerOne ? formNameP1 : formNameP2;

			locker = isPlayerOne ? formLockerP1 : formLockerP2;

			curNextButton = isPlayerOne ? formBtnTeamP1 : formBtnTeamP2;
		}

		curNextButton.interactable = FilesOperations.IsFormationAvailable(currentIndex);
		locker.SetActive(!FilesOperations.IsFormationAvailable(currentIndex));
		currentImage.color = FilesOperations.IsFormationAvailable(currentIndex) ? Color.white : Color.gray;

		btnPlay.interactable = FilesOperations.IsFormationAvailable(currentIndex);

		currentImage.sprite = FormationsManager.GetFormationByIndex(currentIndex).formIcon;
		currentName.text = FormationsManager.GetFormationByIndex(currentIndex).formName;

		// Only an unlocked formation is saved, each player's under its own key, which Play reads.
		if(curNextButton.interactable)
		{
			if (isPlayerOne)
				FilesOperations.SaveLastFormationUsed(currentIndex);
			else
				PlayerPrefs.SetInt("FormationPlayer2", currentIndex);
		}
	}

	void SelectFormation(bool isPlayerOne)
	{
		btnPlay.interactable = true;
	}

	void NextStadium(bool isRight)
	{
		currentImage = stadIcon;
		currentName = stadName;

		// The stadium index lives in prefs and in a local that hides the field currentIndex, so the
		// stadium arrows leave the team, league and formation screens' index as it is.
		int currentIndex = PlayerPrefs.GetInt("StadiumSelected", 0);

		currentIndex = isRight ? currentIndex + 1 : currentIndex - 1;

		// Only a right step can pass the end and only a left step can go below zero, so each wrap
		// is tested in its own direction. With 3 stadiums, 2 and right gives 0, and 0 and left
		// gives 2.
		currentIndex = isRight && currentIndex >= StadiumManager.stadiums.Count ? 0 : currentIndex;
		currentIndex = !isRight && currentIndex < 0 ? StadiumManager.stadiums.Count - 1 : currentIndex;

		currentImage.sprite = StadiumManager.stadiums[currentIndex].stadIcon;
		currentName.text = StadiumManager.stadiums[currentIndex].stadName;

		// Play reads this pref as the match stadium.
		PlayerPrefs.SetInt("StadiumSelected", currentIndex);

		lastSelection = -1;
	}

	/// <summary>
	/// Builds the next-match record from the chosen groups and the stored keys, fills in names and
	/// stats, saves it, and starts LoadGame.
	/// </summary>
	void Play()
	{
		matchData.p1TeamGroup = tgPlayerOne.teamsGroupIndex;
		matchData.p2TeamGroup = tgPlayerTwo.teamsGroupIndex;

		// Team indices come from the flag keys that SetTeamDisplay writes. A player who never
		// showed a purchased team gets 0.
		matchData.p1Team = PlayerPrefs.GetInt("PlayerFlag", 0);
		matchData.p2Team = PlayerPrefs.GetInt("Player2Flag", 0);

		// A random opponent is drawn only outside modes 3 and 0, and only while player two has not
		// confirmed a league.
		if (matchData.gameMode != 3 && matchData.gameMode != 0)
		{
			if(randomizeOpponent)
			{
				if(matchData.gameMode == 6)
				{
					// Mode 6 draws any group and any team in it, with the integer Range upper
					// bound excluded. If the draw equals player one's team in the same group, the
					// next team is used, wrapping past the end to 0. For example, with 8 teams and
					// both at 7, 7+1=8 wraps to 0.
					matchData.p2TeamGroup = UnityEngine.Random.Range(0, TeamsGroupsManager.teamsGroupsList.Count);
					matchData.p2Team = UnityEngine.Random.Range(0, TeamsGroupsManager.GetTeamsGroupByIndex(matchData.p2TeamGroup).teams.Count);
					matchData.p2Team = matchData.p1Team == matchData.p2Team && matchData.p1TeamGroup == matchData.p2TeamGroup ? matchData.p1Team  + 1 : matchData.p2Team;
					matchData.p2Team = matchData.p2Team >= TeamsGroupsManager.GetTeamsGroupByIndex(matchData.p2TeamGroup).teams.Count ? 0 : matchData.p2Team;
				}
				else
				{
					// Other modes draw the opponent from player one's own league, with the same
					// next-team bump on a clash.
					matchData.p2TeamGroup = tgPlayerOne.teamsGroupIndex;
					matchData.p2Team = UnityEngine.Random.Range(0, tgPlayerOne.teams.Count);
					matchData.p2Team = matchData.p1Team == matchData.p2Team  ? matchData.p1Team  + 1 : matchData.p2Team;
					matchData.p2Team = matchData.p2Team >= tgPlayerOne.teams.Count ? 0 : matchData.p2Team;
				}
			}
		}

		Team t = TeamsManager.GetTeamByIndex(matchData.p1TeamGroup, matchData.p1Team);
		matchData.p1TeamName = t.teamName;
		// The x, y and z of the current stats fill power, time and accuracy.
		matchData.p1TeamPower = TeamsManager.GetCurrentStats(matchData.p1TeamGroup, matchData.p1Team).x;
		matchData.p1TeamTime = TeamsManager.GetCurrentStats(matchData.p1TeamGroup, matchData.p1Team).y;
		matchData.p1TeamAccuracy = TeamsManager.GetCurrentStats(matchData.p1TeamGroup, matchData.p1Team).z;


		t = TeamsManager.GetTeamByIndex(matchData.p2TeamGroup, matchData.p2Team);

		// In mode 6 player two's name is not overwritten, so it keeps the value read from the
		// saved match record.
		if (matchData.gameMode != 6)
		{
			matchData.p2TeamName = t.teamName;
		}

		matchData.p2TeamPower = TeamsManager.GetCurrentStats(matchData.p2TeamGroup, matchData.p2Team).x;
		matchData.p2TeamTime = TeamsManager.GetCurrentStats(matchData.p2TeamGroup, matchData.p2Team).y;
		matchData.p2TeamAccuracy = TeamsManager.GetCurrentStats(matchData.p2TeamGroup, matchData.p2Team).z;

		// Formations come from the keys SetFormationElements saves. A stadium never picked reads
		// as -1.
		matchData.p1Formation = FilesOperations.ReadLastFormationUsed();
		matchData.p2Formation = PlayerPrefs.GetInt("FormationPlayer2", 0);

		matchData.stadium = PlayerPrefs.GetInt("StadiumSelected", -1);

		// The match record is saved first; then tournament or season data is updated for modes 0
		// and 3 with player one's team.
		FilesOperations.SaveNextMatchData(matchData);

		if (matchData.gameMode == 0)
		{
			touDat = FilesOperations.ReadTournamentData();
			touDat.touPlayerTeam = matchData.p1Team;
			FilesOperations.SaveTournamentData(touDat);
		}
		else if (matchData.gameMode == 3)
		{
			ssd = FilesOperations.ReadSavedSeasonData();
			ssd.seasonTeamGroup = matchData.p1TeamGroup;
			ssd.seasonTeamPlayer = matchData.p1Team;
			FilesOperations.SaveSavedSeasonData(ssd);
		}

		StartCoroutine(LoadGame());
	}

	IEnumerator LoadGame()
	{
		EventManager.CallShowLoading();
		// The loading screen stays up for two seconds before the scene changes.
		yield return new WaitForSeconds(2f);
		if (matchData.gameMode == 0)
		{
			AnalyticsManager.instance.SendEvent("GameMode", "Selected", "Tournament", -1);
			SceneManager.LoadScene("2.0_Tournament-c#");
		}
		else if (matchData.gameMode == 1)
		{
			// Modes 1 and 6 stay in this scene: they hide the loading screen and show
			// rewardedStatsGroup instead of loading a scene.
			EventManager.CallHideLoading();
			AnalyticsManager.instance.SendEvent("GameMode", "Selected", "QuickMatch", -1);
			rewardedStatsGroup.SetActive(true);
		}
		else if (matchData.gameMode == 2)
		{
			AnalyticsManager.instance.SendEvent("GameMode", "Selected", "TwoPlayers", -1);
			SceneManager.LoadScene("2.0_Game-c#");
		}
		else if (matchData.gameMode == 3)
		{
			GlobalGameManager.seasonPlayerTeamSelected = true;
			AnalyticsManager.instance.SendEvent("GameMode", "Selected", "Season", -1);
			SceneManager.LoadScene("2.0_Season-c#");
		}
		else if (matchData.gameMode == 4)
		{
			AnalyticsManager.instance.SendEvent("GameMode", "Selected", "Penalties", -1);
			SceneManager.LoadScene("2.0_Penalty-c#");
		}
		else if (matchData.gameMode == 6)
		{
			EventManager.CallHideLoading();
			rewardedStatsGroup.SetActive(true);
		}
	}

	/// <summary>
	/// Fills the three ten-step bars of the shown team. The base stats at currentIndex are added to
	/// the evolution stats when saved data exists. Each step is lit while the floored stat is above
	/// its index. For example, (6.7, 4.0, 9.2) lights 6, 4 and 9 steps.
	/// </summary>
	void UpdateBars(bool isPlayerOne)
	{
		TeamsGroup tg = isPlayerOne ? tgPlayerOne : tgPlayerTwo;

		TeamData td = FilesOperations.ReadTeamData(tg.teamsGroupIndex, currentIndex);

		elementStats = tg.teamBasicStats[currentIndex];

		if(td != null)
		{
			currentStats = elementStats + TeamsManager.GetAddedStats(td.currentStatsEvoIndex); 
		}
		else
		{
			currentStats = elementStats;
		}

		// This is the lookup for a call that reaches here with the bar arrays still null.
		// Otherwise the arrays last picked by SetTeamDisplay are used.
		if(strengthBar==null)
		{
			strengthBar = isPlayerOne ? strMainBarP1.GetComponentsInChildren<UnityEngine.UI.Toggle>() : strMainBarP2.GetComponentsInChildren<UnityEngine.UI.Toggle>();
			timeBar = isPlayerOne ? timeMainBarP1.GetComponentsInChildren<UnityEngine.UI.Toggle>() : timeMainBarP2.GetComponentsInChildren<UnityEngine.UI.Toggle>();
			accuracyBar = isPlayerOne ? accMainBarP1.GetComponentsInChildren<UnityEngine.UI.Toggle>() : accMainBarP2.GetComponentsInChildren<UnityEngine.UI.Toggle>();
		}

		// Each bar needs at least ten Toggle children, or indexing fails.
		for (int i = 0; i < 10; i++)
		{
			strengthBar[i].graphic.GetComponent<UnityEngine.UI.Image>().sprite = Mathf.FloorToInt(currentStats.x) > i ? onIcon : offIcon;
			timeBar[i].graphic.GetComponent<UnityEngine.UI.Image>().sprite = Mathf.FloorToInt(currentStats.y) > i ? onIcon : offIcon;
			accuracyBar[i].graphic.GetComponent<UnityEngine.UI.Image>().sprite = Mathf.FloorToInt(currentStats.z) > i ? onIcon : offIcon;
		}
	}

	#region fadeGroups
	IEnumerator FadeIn(CanvasGroup cg)
	{
		float elapsedTime = 0.0f;
		float timeToComplete = 1.2f;

		if(cg == null)
		{
			cg.gameObject.SetActive(true);
			gameObject.SetActive(false);
			yield break;
		}

		cg.alpha = 0.0f;
		cg.gameObject.SetActive(true);
		// The group takes no input until the fade completes.
		cg.interactable = false;

		while (elapsedTime < 1f)
		{
			// Progress rises by deltaTime/1.2 per frame, so the fade lasts about 1.2 s. Because
			// Lerp starts from the current alpha each frame, the group brightens faster than a
			// straight line. The final pass reaches 1, since Lerp clamps its factor.
			elapsedTime += (Time.deltaTime / timeToComplete);

			cg.alpha = Mathf.Lerp(cg.alpha, 1, elapsedTime);
			yield return null;
		}

		cg.alpha = 1f;
		cg.blocksRaycasts = true;
		cg.interactable = true;
	}

	IEnumerator FadeOut(CanvasGroup cg)
	{
		float elapsedTime = 0.0f;
		float timeToComplete = 0.8f;

		// The group stops taking input at once, but keeps blocking raycasts until the fade ends.
		cg.interactable = false;

		while (elapsedTime < 1f)
		{
			elapsedTime += (Time.deltaTime / timeToComplete);

			// It settles at 0.6 alpha after about 0.8 s and stays visible, dimmed rather than
			// hidden.
			cg.alpha = Mathf.Lerp(cg.alpha, 0.6f, elapsedTime);
			yield return null;
		}

		cg.blocksRaycasts = false;
	}
	#endregion
}
