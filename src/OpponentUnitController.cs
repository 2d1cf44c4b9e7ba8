/*
 * Drives one of the opponent side's pieces in a table football match, reading the next match's
 * data once in Awake and using it in Start, Update and collisions. Start greys the piece when both
 * sides use the same team and, under the no-fouls rule, lights its foul LEDs, which the rule's
 * event can also do later. Update shows the selection circle only on the opponent's turn.
 * Collisions play sounds and, under the no-fouls rule, count fouls, sending a piece to a bench
 * slot once it passes the limit. The static hasCollide and offPlayers are shared by every opponent
 * piece.
 */
using UnityEngine;
using DG.Tweening;
public class OpponentUnitController : MonoBehaviour {



	[Header("Faults")]

	public int foulsCount;
	public Material noFaultMat, faultMat;
	public GameObject foulsParent;
	public Renderer [] faultLeds;
	public Transform offPositionsLeft, offPositionsRight;
	public bool isThisPlayerOff;
	public static bool foulsRuleActive = false;
	public static bool hasCollide;
	public static int offPlayers;
	internal int unitIndex;

	bool canShowSelectionCircle;

	public GameObject selectionCircle;
	public AudioClip unitsBallHit, unitsHitOther;
	public AudioSource capNoise;
	public AudioClip unitNoise;
	public GameObject hitFx, trailFx;
	GameObject shootCircle;
	GameObject helperBegin;
	bool isComingOutOfGoal;
	GameObject gameController;
	Referee refObj;
	NextMatchData matchData;

	void Awake() {
		helperBegin = GameObject.FindGameObjectWithTag ("mouseHelperBegin");
		shootCircle = GameObject.FindGameObjectWithTag ("shootCircle");
		canShowSelectionCircle = true;
		refObj = FindObjectOfType<Referee> ();
		gameController = GameObject.FindGameObjectWithTag ("GameController");

		matchData = FilesOperations.ReadNextMatchData ();
	}


	void OnEnable()
	{
		EventManager.OnNoFoulsRuleActive += ActivateFoulsLeds;
	}
	void Start () {
		// Teams from different groups skip both the grey tint and the foul LEDs.
		if (matchData.p1TeamGroup != matchData.p2TeamGroup) {
			return;
		}

		if (matchData.p1Team == matchData.p2Team) {
			// Identical teams would look alike, so this side is tinted grey to tell them apart.
			GetComponent<Renderer>().material.SetColor("_Color", new Color(0.68f,0.68f,0.68f));
		}
		if (matchData.gr == GameRules.NoFouls) {
			ActivateFoulsLeds ();
		}
	}

	void ActivateFoulsLeds()
	{
		int playerIndex = 0;
		if (foulsParent == null) {
			return;
		}
		foulsRuleActive = true;
		foulsCount = 0;
		// Turns the piece's unitIndex into a zero-based slot, clamped at zero: unitIndex 3 gives
		// slot 2, and unitIndex 0 gives 0.
		playerIndex = (unitIndex - 1) < 0 ? 0 : (unitIndex - 1);
		// A piece already recorded as sent off returns to the bench when the rule is activated
		// again. A piece not yet numbered (the rule's event comes from GlobalGameManager's Awake,
		// before OpponentAI numbers them) has no slot of its own, and is left for Start.
		if (unitIndex > 0 && GlobalConfiguration.offCapsPlayerTwo [playerIndex] == 1) {
			// The bench slot is picked by the running total of sent-off pieces, on the right bench
			// when isHome is 1 and the left otherwise.
			Transform newPosition = matchData.isHome == 1 ? offPositionsRight.GetChild (GlobalConfiguration.totalOffCapsPlayerTwo) : offPositionsLeft.GetChild (GlobalConfiguration.totalOffCapsPlayerTwo);
			iTween.MoveTo (gameObject, iTween.Hash ("delay", 1.5f, "time", 1.8f, "position", newPosition, "easeType", iTween.EaseType.linear));
		}
		foulsParent.SetActive(true);
	}

	void OnDisable()
	{
		EventManager.OnNoFoulsRuleActive -= ActivateFoulsLeds;
	}
	
	// Update is called once per frame
	void Update () {
		if (isThisPlayerOff) {
			selectionCircle.SetActive (false);
			return;
		}

		// Outside two-player mode, nothing is shown until the referee has ended.
		if (matchData.gameMode != (int)GameModes.TwoPlayer && !refObj.refEnds)
			return;
		
		if (GlobalGameManager.goalHappened)
			return;

		if (GlobalGameManager.gameIsFinished) {
			selectionCircle.GetComponent<MeshRenderer> ().enabled = false;
			enabled = false;
			return;
		}

		//ugly way to show a selection circle according to which players turn
		if (GlobalGameManager.isPlayerReady == false || GlobalGameManager.playersTurn == true || GlobalGameManager.isChangingTurn == true) {
			
			selectionCircle.GetComponent<MeshRenderer> ().enabled = false;
		}else
			selectionCircle.GetComponent<MeshRenderer> ().enabled = GlobalGameManager.opponentsTurn;
	}

	void OnCollisionEnter(Collision other){
		if (gameController.GetComponent<GlobalGameManager> ().anyFoul) {
			return;
		}
		switch (other.gameObject.tag) {
		case ("ball"):
			PlaySfx (unitsBallHit);
			break;
		case ("Player"):
			PlaySfx (unitsHitOther);
			PlaySfxOther ();
			break;
		case ("Player_2"):
			PlaySfx (unitsHitOther);
			PlaySfxOther ();
			break;
		case ("Opponent"):
			PlaySfx (unitsHitOther);
			PlaySfxOther ();
			break;
		}
		// A foul can only be counted on the opponent's turn, under the no-fouls rule, and before
		// any opponent piece has touched the ball.
		if (hasCollide || GlobalGameManager.playersTurn || GlobalGameManager.gr != GameRules.NoFouls) {
			return;
		}
		// Touching the ball sets the shared flag, so later contacts by any opponent piece stop
		// counting as fouls.
		hasCollide = (other.gameObject.tag == "ball") ? true : false;
		if (other.gameObject.tag == "Player") {
			EventManager.CallFoul(false);
			foulsCount++;
			for (int i = 0; i < faultLeds.Length; i++) {
				// Lights one LED per foul so far: with three LEDs and foulsCount 2, the first two
				// get faultMat and the third noFaultMat.
				faultLeds [i].material = ((foulsCount > i)) ? faultMat : noFaultMat;
			}
			// The referee's card: yellow at the limit, red when the piece is sent off.
			if (foulsCount >= GlobalConfiguration.foulsLimit)
				EventManager.CallShowCard (foulsCount);
			// With a limit of 2, the second foul shows a card and the third sends the piece off.
			if (foulsCount > GlobalConfiguration.foulsLimit) {
				isThisPlayerOff = true;
				GetComponent<Rigidbody> ().isKinematic = true;
				// offPlayers is read before it is incremented, so the first piece sent off takes
				// bench child 0 and the next takes child 1.
				Transform newPosition = matchData.isHome == 1 ? offPositionsRight.GetChild (offPlayers) : offPositionsLeft.GetChild (offPlayers);
				iTween.MoveTo (gameObject, iTween.Hash ("delay", 1.5f, "time", 1.8f, "position", newPosition, "easeType", iTween.EaseType.linear));
				GetComponent<Collider> ().enabled = false;
				offPlayers++;

				// At five pieces sent off, the manager is told this side has no pieces left, and
				// the count is held at 5.
				if (offPlayers >= 5) {
					gameController.GetComponent<GlobalGameManager> ().NoMoreCapsOnTeam (false);
					offPlayers = 5;
					enabled = false;
				}
				GlobalConfiguration.totalOffCapsPlayerTwo = offPlayers;
				// Records the sent-off piece in the zero-based slot that ActivateFoulsLeds later
				// reads.
				GlobalConfiguration.offCapsPlayerTwo [unitIndex - 1] = 1;
			}
		}
	}

	public void ManageArrowTransform(Vector3 target){
		float distanceToAssign = 0;
		float dist = 0;
		helperBegin.transform.position = target;
		shootCircle.SetActive (true);
		dist = Vector3.Distance (helperBegin.transform.position, transform.position);
		// The distance passed to the accuracy indicator is capped at
		// GlobalGameManager.maxDistance.
		if (dist <= GlobalGameManager.maxDistance) {
			
			var distVector = helperBegin.transform.position - transform.position;
			var distMag = distVector.magnitude;
			distanceToAssign = dist;
		} else {
			distanceToAssign = GlobalGameManager.maxDistance;
		}

		shootCircle.transform.position = transform.position + new Vector3 (0, 0, 0.05f);
		Vector3 targetDir = helperBegin.transform.position - transform.position;
		float ang;
		// The angle from -right lies between 0 and 180, so it is negated when the target is behind
		// the piece's forward, giving a signed z rotation.
		if (Vector3.Angle (targetDir, transform.forward) > 90) {
			ang = Vector3.Angle (targetDir, -transform.right) * -1;

		} else {
			ang = Vector3.Angle (targetDir, -transform.right);
		}
		gameController.GetComponent<GlobalGameManager> ().ManageAccuracyIndicatorOpponent (transform.position, new Vector3 (0, 0, ang), distanceToAssign);
	}
	/// <summary>
	/// Hides the aiming visuals first. A null clip falls back to unitNoise on capNoise, and a sound
	/// already playing is never restarted.
	/// </summary>
	public void PlaySfx(AudioClip _clip){
		shootCircle.SetActive (false);
		gameController.GetComponent<GlobalGameManager> ().HideAccuracyIndicator ();
		if (_clip == null) {
			_clip = unitNoise;
			capNoise.clip = _clip;
			if (capNoise.isPlaying) {
				return;
			}
			capNoise.Play ();
			return;
		}
		GetComponent<AudioSource> ().clip = _clip;
		if (GetComponent<AudioSource> ().isPlaying) {
			return;
		}
		GetComponent<AudioSource> ().Play ();
	}
	void PlaySfxOther(){
		if(hitFx){
			hitFx.GetComponent<ParticleSystem> ().Play ();
		}
	}
}
