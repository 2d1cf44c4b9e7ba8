using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Runs a penalty shoot-out: the player and the CPU kick in turn at the one goal, five kicks each
/// and then one each until a side leads. Keeps the tallies GlobalGameManager reads for the result.
/// </summary>
public class PenaltyController : MonoBehaviour
{
	public static int playerGoals; /** Penalties scored by player one. */
	public static int opponentGoals; /** Penalties scored by the CPU. */

	public int kicksEach = 5; /** Kicks each side takes before sudden death. */

	[Header("Penalties Display")]
	public Text playerTallyLabel; /** Player one's penalties scored. */
	public Text opponentTallyLabel; /** CPU's penalties scored. */

	[Header("Positions")]
	public Vector3 kickerPosition = new Vector3(1.0f, -0.896f, -0.4f); /** Where the kicker waits behind the spot. */
	public Vector3 keeperPosition = new Vector3(12.0f, -0.896f, -0.4f); /** The keeper's place on the goal line. */
	public float keeperRange = 1.5f; /** How far up or down the goal the keeper may stand. */

	int playerKicks; /** Kicks taken by player one. */
	int opponentKicks; /** Kicks taken by the CPU. */

	GlobalGameManager ggm;
	BallManager ball;
	GameObject goalTrigger;
	GameObject[] playerTeam;
	GameObject[] cpuTeam;
	Vector3[] playerBench;
	Vector3[] cpuBench;

	void Awake()
	{
		playerGoals = 0;
		opponentGoals = 0;
		playerKicks = 0;
		opponentKicks = 0;

		ggm = GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalGameManager>();
		ball = GameObject.FindGameObjectWithTag("ball").GetComponent<BallManager>();
		// The one goal of the shoot-out. Its tag tells BallManager who is kicking.
		goalTrigger = GameObject.FindGameObjectWithTag("opponentGoalTrigger");
	}

	void OnEnable()
	{
		EventManager.OnGoal -= KickScored;
		EventManager.OnGoal += KickScored;
		EventManager.OnFailed -= KickFailed;
		EventManager.OnFailed += KickFailed;
	}

	void OnDisable()
	{
		EventManager.OnGoal -= KickScored;
		EventManager.OnFailed -= KickFailed;
	}

	void Start()
	{
		playerTeam = GameObject.FindGameObjectsWithTag("Player");
		cpuTeam = GameObject.FindGameObjectsWithTag("Opponent");

		// The places the pieces start in are where they wait when they neither kick nor keep.
		playerBench = new Vector3[playerTeam.Length];
		cpuBench = new Vector3[cpuTeam.Length];
		for (int i = 0; i < playerTeam.Length; i++)
			playerBench[i] = playerTeam[i].transform.position;
		for (int i = 0; i < cpuTeam.Length; i++)
			cpuBench[i] = cpuTeam[i].transform.position;

		ShowTallies();

		// GlobalGameManager gives the first kick to the player.
		PlaceKickers(true);
	}

	void KickScored(bool isPlayerGoal)
	{
		if (isPlayerGoal)
		{
			playerGoals++;
			playerKicks++;
		}
		else
		{
			opponentGoals++;
			opponentKicks++;
		}
		ShowTallies();
		StartCoroutine(NextKick());
	}

	void KickFailed(bool isPlayerFail)
	{
		if (isPlayerFail)
			playerKicks++;
		else
			opponentKicks++;
		ShowTallies();
		StartCoroutine(NextKick());
	}

	/**
	 * Once the ball is back on the spot, ends the shoot-out when it is decided, otherwise hands
	 * the next kick to the side that has kicked less (the player when even).
	 */
	IEnumerator NextKick()
	{
		PlayerControllerMulti.canShoot = false;
		OpponentAI.opponentCanShoot = false;

		yield return new WaitForSeconds(1.0f);

		while (GlobalGameManager.goalHappened || !ball.isReadyToStart)
		{
			yield return null;
		}

		if (GlobalGameManager.gameIsFinished)
			yield break;

		// After the five kicks each, and then after every pair of kicks, a lead ends it.
		if (playerKicks == opponentKicks && playerKicks >= kicksEach && playerGoals != opponentGoals)
		{
			GlobalGameManager.gameIsFinished = true;
			StartCoroutine(ggm.WaitBeforeFinish());
			yield break;
		}

		GiveTurn(playerKicks <= opponentKicks);
	}

	/**
	 * Sets the flags of a turn, as GlobalGameManager does for a normal turn, for the next kicker.
	 */
	void GiveTurn(bool isPlayer)
	{
		GlobalGameManager.round = isPlayer ? 1 : 2;
		GlobalGameManager.playersTurn = isPlayer;
		GlobalGameManager.opponentsTurn = !isPlayer;
		GlobalGameManager.shootHappened = false;
		GlobalGameManager.whosTurn = isPlayer ? "player" : "opponent";

		PlayerControllerMulti.canShoot = isPlayer;
		OpponentAI.opponentCanShoot = !isPlayer;

		ggm.playerNameLabel.GetComponent<HeartBeatAnimationEffect>().enabled = isPlayer;
		ggm.opponentNameLabel.GetComponent<HeartBeatAnimationEffect>().enabled = !isPlayer;

		PlaceKickers(isPlayer);
	}

	/**
	 * Sends every piece to its waiting place, then puts the kicker behind the spot and the other
	 * side's keeper on the goal line. The goal counts for the kicking side. Only the kicker and
	 * the keeper keep their colliders, so no waiting piece can be dragged into a kick.
	 */
	void PlaceKickers(bool isPlayer)
	{
		goalTrigger.tag = isPlayer ? "opponentGoalTrigger" : "playerGoalTrigger";

		for (int i = 0; i < playerTeam.Length; i++)
			PlacePiece(playerTeam[i], playerBench[i], false);
		for (int i = 0; i < cpuTeam.Length; i++)
			PlacePiece(cpuTeam[i], cpuBench[i], false);

		// Each side's kickers take turns, and the first piece keeps the goal.
		GameObject kicker = isPlayer ? playerTeam[playerKicks % playerTeam.Length] : cpuTeam[opponentKicks % cpuTeam.Length];
		GameObject keeper = isPlayer ? cpuTeam[0] : playerTeam[0];

		PlacePiece(kicker, kickerPosition, true);
		PlacePiece(keeper, keeperPosition + new Vector3(0.0f, Random.Range(-keeperRange, keeperRange), 0.0f), true);
	}

	void PlacePiece(GameObject piece, Vector3 position, bool inPlay)
	{
		piece.GetComponent<Collider>().enabled = inPlay;
		PlayerAI.StopPiece(piece);
		piece.transform.position = position;
	}

	void ShowTallies()
	{
		playerTallyLabel.text = playerGoals.ToString();
		opponentTallyLabel.text = opponentGoals.ToString();
	}
}
