/*
 * Runs an eight-team knockout bracket screen. Awake loads the next-match and tournament saves.
 * OnEnable draws a new bracket when touLevel is -1, fills each round column up to the current
 * level, picks the player's next rival, and saves the tournament and the next match so Play can
 * load the game scene. Coroutines reveal the columns one after another, sharing the yetEnded flag
 * and the tmpRoundIcons list. Keys and mouse buttons advance the level, clear the stored keys, or
 * go back to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class TournamentManager : MonoBehaviour {
	//Columns and their teams.
	[Header("Rounds and Teams")]
	public List<Image> firstRoundTeams;
	public List<Image> secondRoundTeams;
	public List<Image> finalRoundTeams;
	public Image winnerTeam;

	//Buttons and their fx.
	[Header("Buttons And FX")]
	public Button btnStart;
	public Button btnMenu;
	public AudioClip tapSfx;

	private float buttonAnimationSpeed = 11f;

	private NextMatchData matchData;

	private TeamsGroup selectedTG;
	private TournamentData td;

	private List<Team> tempTeams;
	private List<Team> tournTeams;
	private List<int> cpuTeamsIndex;
	private List<Image> tmpRoundIcons;

	private bool yetEnded = true;

	private bool isAndroid;

	void Awake() {
		// Only the Android team images are picked, because isAndroid is set true here.
		isAndroid = true;

		// When Adman.instance is missing, this stops before any save is read.
		if (Adman.instance == null) {
			SceneManager.LoadScene ("2.0_KrakenLogo-c#");
			return;
		}

		// Seeds from the current second (0 to 59), so runs started on the same second of a minute
		// draw the same bracket.
		UnityEngine.Random.InitState (System.DateTime.Now.Second);

		matchData = FilesOperations.ReadNextMatchData ();
		td = FilesOperations.ReadTournamentData ();

		// Puts the time scale back to 1 and the physics step back to 0.02 s on entering this
		// screen.
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;

		//Datos del equipo seleccionado.
		selectedTG = TeamsGroupsManager.GetTeamsGroupByIndex (td.touPlayerTg);

	}

	void OnEnable()
	{
		// Awake loaded no data when it sent the scene back to the logo.
		if (td == null) return;
		SetupTournamentRound();

		//Adding events to UI elements.
		btnStart.onClick.AddListener (Play);
		btnMenu.onClick.AddListener (Menu);
	}

	void OnDisable()
	{
		//Removing events from UI elements.
		btnStart.onClick.RemoveListener(Play);
		btnMenu.onClick.RemoveListener(Menu);

	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.UpArrow)) //Debugging
		{
			// Up arrow counts as a win and a right click as a loss; each moves up one level.
			AdvanceInTournament (true);
		}

		if(Input.GetMouseButtonDown(1)) //Debugging
		{
			AdvanceInTournament (false);
		}

		if(Input.GetKeyDown(KeyCode.R))
		{
			// Clears only the PlayerPrefs keys; the saved tournament data is left as it is.
			ResetPlayerPrefs();
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene ("2.0_Menu-c#");
		}

	}

	//Initialaizing all saved data. All teams in tournament table and the calculated results.
	private void InitTournament ()
	{
		// Draws the bracket: the player's team goes first, then seven teams picked at random,
		// without repeats, from the rest of the group. The group therefore needs at least eight
		// teams. Indices are appended to td.touTeams, which RestartTournament empties first.
		int _aux = 0;

		tournTeams = new List<Team> ();

		//Añadimos el equipo seleccionado por el jugador a la lista.
		tournTeams.Add (selectedTG.teams [matchData.p1Team]);

		tempTeams = new List<Team> (selectedTG.teams);

		//Eliminamos el equipo seleccionado por el jugador.
		tempTeams.Remove (selectedTG.teams [matchData.p1Team]);

		// Random.Range with ints excludes the count, so _aux is always a valid index in the
		// shrinking list.
		for (int i = 0; i < 7; i++) {
			_aux = UnityEngine.Random.Range (0, tempTeams.Count);
			tournTeams.Add (tempTeams [_aux]);

			//Eliminamos el equipo del array para no repetirlo
			tempTeams.RemoveAt (_aux);
		}

		//Almacenamos los equipos aleatorizados.
		foreach (Team t in tournTeams) {
			td.touTeams.Add (t.teamIndex);
		}

		td.touLevel = 0;

		//Segunda ronda.
		for (int i = 0; i < tournTeams.Count; i+=2) {
			// Each pair (0–1, 2–3, 4–5, 6–7) sends one team on by coin flip; for example, 0.7 for
			// pair 2–3 picks index 3. This gives four second-round teams, and the next loop cuts
			// them to two finalists. Slot 0 is later replaced with the player's team.
			float rnd = UnityEngine.Random.value;

			int index;
			index = rnd < 0.5f ? i : i + 1;

			td.touSecondRoundTeams.Add (tournTeams [index].teamIndex);
		}

		//Ronda de la final.
		for(int i= 0; i<td.touSecondRoundTeams.Count; i+=2) {
			// Same coin flip over the second-round pairs, giving two final entries.
			float rnd = UnityEngine.Random.value;

			int index;
			index = rnd < 0.5f ? i : i + 1;

			td.touFinalRoundTeams.Add(td.touSecondRoundTeams[index]);
		}

		// The level set to 0 above is saved here, so a reload does not draw a new bracket.
		FilesOperations.SaveTournamentData (td);
		ResetPlayerPrefs ();
	}

	private void SetupTournamentRound()
	{
		int _rivalTeam = 0, aux = 0;

		Vector3 curVector = Vector3.zero;

		// -1 is the signal for a new draw, set by RestartTournament.
		if (td.touLevel == -1) {
			InitTournament ();
		}

		for (int i = 0; i < td.touTeams.Count; i++)
		{
			firstRoundTeams [i].gameObject.SetActive (false);
			// First-round icons get their sprites while hidden; the coroutine reveals them.
			firstRoundTeams [i].sprite = isAndroid ? selectedTG.teams [td.touTeams [i]].teamImageAndroid : selectedTG.teams [td.touTeams [i]].teamImageIos;
		}

		StartCoroutine (CheckIfCapsFxIsEnded (firstRoundTeams));

		// In round one the player in slot 0 meets slot 1; later columns replace the rival.
		_rivalTeam = td.touTeams [1];

		/*Segunda ronda*/
		if (td.touLevel >= 1 || td.touEnded){
			// The loop starts at 1 because slot 0 is filled below with the player's team.
			for (int i = 1; i < td.touSecondRoundTeams.Count; i++) {
				secondRoundTeams [i].sprite = isAndroid ? selectedTG.teams [td.touSecondRoundTeams [i]].teamImageAndroid : selectedTG.teams [td.touSecondRoundTeams [i]].teamImageIos;
			}

			//Primer logo de la columna de la segunda ronda
			StartCoroutine (CheckIfCapsFxIsEnded (secondRoundTeams));

			//Si estamos en el torneo asignamos el equipo que ha ganado el anterior partido o si hemos terminado el torneo ponemos el primero.
			aux = (!td.touEnded) ? td.touPlayerTeam : td.touTeams [1];
			// While the tournament runs, slot 0 holds touPlayerTeam; once it has ended, slot 0
			// holds td.touTeams[1].
			td.touSecondRoundTeams [0] = aux;
			secondRoundTeams [0].sprite = isAndroid ? selectedTG.teams [aux].teamImageAndroid : selectedTG.teams [aux].teamImageIos;

			_rivalTeam = td.touSecondRoundTeams [1];
		}

		/*Columna de la final*/
		if (td.touLevel == 2 || td.touEnded) {
			// As with the second round, slots from 1 up come from the pre-drawn results.
			for (int i = 1; i < td.touFinalRoundTeams.Count; i++) {
				finalRoundTeams [i].sprite = isAndroid ? selectedTG.teams [td.touFinalRoundTeams [i]].teamImageAndroid : selectedTG.teams [td.touFinalRoundTeams [i]].teamImageIos;
			}

			//Primer logo de la columna de la final
			StartCoroutine (CheckIfCapsFxIsEnded (finalRoundTeams));

			//Si estamos en el torneo asignamos el equipo que ha ganado el anterior partido o si hemos terminado el torneo ponemos el primero.
			aux = (!td.touEnded) ? td.touPlayerTeam : td.touTeams [1];
			td.touFinalRoundTeams [0] = aux;
			finalRoundTeams [0].sprite = isAndroid ? selectedTG.teams [aux].teamImageAndroid : selectedTG.teams [aux].teamImageIos;

			_rivalTeam = td.touFinalRoundTeams [1];
		}

		// curVector is passed in as zero and overwritten inside SetupMatch.
		SetupMatch (curVector, _rivalTeam);

		// Start stays usable while the tournament runs; once it has ended, it works only at level
		// 0.
		btnStart.interactable = !td.touEnded || td.touLevel == 0;
	}

	/// <summary>
	/// Saves the tournament first so the slot changes above are kept, then rewrites the next-match
	/// record with both teams' names and stat vectors, each rounded up; for example, power 7.2 is
	/// stored as 8. The rival's stats use p1TeamGroup, which p2TeamGroup is set to.
	/// </summary>
	private void SetupMatch (Vector3 curVector, int rp2)
	{

		FilesOperations.SaveTournamentData (td);
		matchData = FilesOperations.ReadNextMatchData ();

		//Metemos datos del equipo del jugador.
		curVector = TeamsManager.GetCurrentStats (matchData.p1TeamGroup, td.touPlayerTeam);
		matchData.p2TeamGroup = matchData.p1TeamGroup;
		matchData.p1TeamPower = Mathf.CeilToInt (curVector.x);
		matchData.p1TeamTime = Mathf.CeilToInt (curVector.y);
		matchData.p1TeamAccuracy = Mathf.CeilToInt (curVector.z);
		matchData.p1TeamName = TeamsManager.GetTeamByIndex (td.touPlayerTg, td.touPlayerTeam).teamName;

		//Datos del rival.
		matchData.p2Team = rp2;
		curVector = TeamsManager.GetCurrentStats (matchData.p1TeamGroup, rp2);
		matchData.p2TeamPower = Mathf.CeilToInt (curVector.x);
		matchData.p2TeamTime = Mathf.CeilToInt (curVector.y);
		matchData.p2TeamAccuracy = Mathf.CeilToInt (curVector.z);
		matchData.p2TeamName = TeamsManager.GetTeamByIndex (td.touPlayerTg, rp2).teamName;

		//Estadio aleatorio.
		matchData.stadium = -1;

		//Game rules
		matchData.gr = td.touGameRules;

		FilesOperations.SaveNextMatchData (matchData);
	}

	private void AdvanceInTournament (bool matchWon)
	{
		// Levels 3 and above are ignored, so at most three steps are taken from level 0.
		if (td.touLevel >= 3) {
			return;
		}

		// This key is only written here; nothing in this class reads it.
		PlayerPrefs.SetInt("TournamentMatchResult", matchWon ? 1 : 0);

		++td.touLevel;

		FilesOperations.SaveTournamentData(td);

		// Reloading makes OnEnable redraw the bracket at the new level.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);

	}

	public void ShuffleList (List<Team> _List)
	{
		// Walks from the last item to the first, swapping each with one at a random lower index.
		// int Random.Range excludes i, so every step moves the item at i. A list with 0 or 1 items
		// is left unchanged.
		for (int i = _List.Count - 1; i > 0; i--) {
			int rnd = UnityEngine.Random.Range (0, i);
			Team value = _List [i];

			_List [i] = _List [rnd];
			_List [rnd] = value;

		}
	}

	/// <summary>
	/// Empties the bracket lists and sets the level to -1, so OnEnable after the reload draws a new
	/// bracket.
	/// </summary>
	private void RestartTournament() {
		td.touEnded = false;
		td.touTeams = new List<int> ();
		td.touSecondRoundTeams = new List<int> ();
		td.touFinalRoundTeams = new List<int> ();
		td.touLevel = -1;
		FilesOperations.SaveTournamentData (td);

		EventManager.CallShowLoading();
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	private void ResetPlayerPrefs() {
		// Deletes the result key, eight team keys, and the first-round (four each) and
		// second-round (two each) result and winner keys.
		PlayerPrefs.DeleteKey("TournamentMatchResult");

		for (int i = 0; i < 8; i++) {
			PlayerPrefs.DeleteKey("TournamentTeams" + i.ToString());
		}
		
		//Eliminamos los resultados de los partidos.
		//Primera ronda
		for (int i = 0; i < 4; i++) {
			PlayerPrefs.DeleteKey ("MatchResultsLevelA" + i.ToString ());
		}
		
		for (int i = 0; i < 4 ; i++) {
			PlayerPrefs.DeleteKey ("WinnersLevelA" + i.ToString ());
		}
		
		//Segunda ronda.
		for (int i = 0; i < 2 ; i++) {
			PlayerPrefs.DeleteKey ("MatchResultsLevelB" + i.ToString ());
		}
		
		for (int i = 0; i < 2 ; i++) {
			PlayerPrefs.DeleteKey ("WinnersLevelB" + i.ToString ());
		}
	}

	private void Menu()
	{
		EventManager.CallShowLoading();
		SceneManager.LoadScene ("2.0_Menu-c#");
	}

	public void Claim ()
	{

		// Sets addedPlayerSoftCoins to the reward rather than adding to it, then saves and clears
		// the tournament keys.
		SavedPlayerData playerData = FilesOperations.ReadSavedPlayerData ();
		playerData.addedPlayerSoftCoins = GlobalConfiguration.tournamentReward;
		FilesOperations.SavePlayerData (playerData);
		ResetPlayerPrefs ();

		SceneManager.LoadScene("2.0_Menu-c#");
	}

	private void Play ()
	{
		// SetupMatch has already saved this round's match.
		PlaySfx (tapSfx);
		EventManager.CallShowLoading();
		SceneManager.LoadScene ("2.0_Game-c#");
	}

	IEnumerator CheckIfCapsFxIsEnded(List<Image> nextList) {
		// Hides the column, waits while another column is still popping in, then copies the list
		// for CapsFxIn. CapsFxIn clears yetEnded before its first yield, so a column started later
		// in the same frame waits its turn.
		for (int i = 0; i < nextList.Count; i++) {
			nextList [i].gameObject.SetActive (false);
		}

		while (!yetEnded) {
			yield return new WaitForEndOfFrame ();
		}

		tmpRoundIcons = new List<Image>(nextList);

		StartCoroutine (CapsFxIn ());
	}

	IEnumerator CapsFxIn() {
		int i = 0;
		yetEnded = false;

		// Shows one icon every 0.1 s, each scaling up from zero over 0.3 s; four icons take about
		// 0.4 s before yetEnded is set back to true.
		while (i < tmpRoundIcons.Count) {
			yield return new WaitForSeconds (0.1f);
			tmpRoundIcons [i].gameObject.SetActive (true);

			iTween.ScaleFrom (tmpRoundIcons [i].gameObject, iTween.Hash ("time", 0.3f, "scale", Vector3.zero, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none));

			i++;
		}

		yetEnded = true;
	}

	IEnumerator PlayerCapFX() {
		// After the reveal, pulses the first icon of the last revealed column in an endless
		// ping-pong tween named "PlayerFX".
		while (!yetEnded) {
			yield return new WaitForEndOfFrame ();
		}

		iTween.ScaleAdd (tmpRoundIcons[0].gameObject, iTween.Hash ("name", "PlayerFX", "time", 0.3f, "amount", new Vector3(0.1f, 0.1f), "easeType", iTween.EaseType.spring, "loopType", iTween.LoopType.pingPong));
	}


	IEnumerator animateButton(GameObject _btn) {
		// Grows x and y to 110% and then back, each step lasting about 1/11 s at speed 11; z is
		// left alone. SmoothStep clamps t, so the grow ends exactly on destinationScale and the
		// shrink runs.
		Vector3 startingScale = _btn.transform.localScale;
		Vector3 destinationScale = startingScale * 1.1f;

		float t = 0.0f;

		while (t <= 1.0f) {

			t += Time.deltaTime * buttonAnimationSpeed;
			
			_btn.transform.localScale = new Vector3( Mathf.SmoothStep(startingScale.x, destinationScale.x, t),
			                                 Mathf.SmoothStep(startingScale.y, destinationScale.y, t),
			                                 _btn.transform.localScale.z);
			yield return 0;
		}

		float _t = 0.0f;
		
		if (_btn.transform.localScale.x >= destinationScale.x) {
			while (_t <= 1.0f) {
				_t += Time.deltaTime * buttonAnimationSpeed;
				
				_btn.transform.localScale = new Vector3( Mathf.SmoothStep(destinationScale.x, startingScale.x, _t),
				                                        Mathf.SmoothStep(destinationScale.y, startingScale.y, _t),
				                                        _btn.transform.localScale.z);
				
				
				yield return 0;
			}
		}
	}

	/*-- DEBUG TOOLS --*/
	private void printTeams() {

		// Prints the stored team and winner keys; a missing key prints as 0.
		for (int i = 0; i < 8; i++) {
			print ("Team " + i + " Flag Index = " + PlayerPrefs.GetInt ("TournamentTeams" + i));
		}
		
		for (int i = 0; i < 4; i++) {
			print ("Winners A " + i + " Flag Index = " + PlayerPrefs.GetInt ("WinnersLevelA" + i));
		}
		
		for (int i = 0; i < 2; i++) {
			print ("Winners B " + i + " Flag Index = " + PlayerPrefs.GetInt ("WinnersLevelB" + i));
		}
		
	}

	/*--SFX */
	private void PlaySfx (AudioClip _clip) {
		// Assigns the clip, then starts playback only if the source is not already playing.
		GetComponent<AudioSource> ().clip = _clip;


		if (!GetComponent<AudioSource> ().isPlaying) {
			GetComponent<AudioSource> ().Play ();
		}
	}


}
