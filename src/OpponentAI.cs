using UnityEngine;
using System.Collections;

/// <summary>
/// The CPU side: numbers and dresses its pieces, moves them into a formation and, on its turn,
/// takes one shot with the piece that is best placed to push the ball toward the player's goal.
/// </summary>
public class OpponentAI : MonoBehaviour
{
	public static bool opponentCanShoot; /** Can the CPU shoot in this turn? */

	public float thinkTime = 1.0f; /** Seconds the CPU waits before it aims. */
	public float aimTime = 0.8f; /** Seconds the aim is shown before the shot. */
	public float maxSpread = 12.0f; /** Degrees a shot can miss its aim with accuracy 0 (none with 10). */

	GameObject[] cpuTeam; /** Pieces tagged Opponent. */
	GameObject ball;
	GameObject playerBasket;
	GameObject gameController;
	NextMatchData matchData;
	bool isShooting;

	void Awake()
	{
		matchData = FilesOperations.ReadNextMatchData();
		gameController = GameObject.FindGameObjectWithTag("GameController");
		ball = GameObject.FindGameObjectWithTag("ball");
	}

	void Start()
	{
		// PlayerBasketCenter is read here, after GlobalGameManager has moved it for an away match.
		playerBasket = GameObject.FindGameObjectWithTag("PlayerBasketCenter");
		cpuTeam = GameObject.FindGameObjectsWithTag("Opponent");
		opponentCanShoot = false;
		isShooting = false;

		for (int i = 0; i < cpuTeam.Length; i++)
		{
			cpuTeam[i].GetComponent<OpponentUnitController>().unitIndex = i + 1;
			cpuTeam[i].GetComponent<Renderer>().material.mainTexture = GlobalGameManager.p2Team;
		}

		// Penalties keep their kick positions, which PenaltyController sets.
		if (matchData.gameMode == 4)
		{
			GlobalGameManager.isOpponentReady = true;
			return;
		}

		StartCoroutine(ChangeFormation(matchData.p2Formation, 0.5f));
	}

	void Update()
	{
		if (isShooting || !opponentCanShoot || !GlobalGameManager.opponentsTurn)
			return;

		if (!GlobalGameManager.isPlayerReady || !GlobalGameManager.isOpponentReady || GlobalGameManager.isChangingTurn)
			return;

		if (GlobalGameManager.goalHappened || GlobalGameManager.shootHappened || GlobalGameManager.gameIsFinished)
			return;

		StartCoroutine(Shoot());
	}

	/**
	 * Moves the CPU pieces (those not sent off) to their places in the formation, on the half
	 * opposite to the player's, then marks the CPU ready.
	 */
	public IEnumerator ChangeFormation(int formIndex, float time)
	{
		return PlayerAI.WalkIntoFormation(cpuTeam, formIndex, time, -GlobalGameManager.isHome);
	}

	bool IsStillTurn()
	{
		return GlobalGameManager.opponentsTurn && !GlobalGameManager.shootHappened && !GlobalGameManager.goalHappened && !GlobalGameManager.gameIsFinished;
	}

	/**
	 * Where the piece's centre must be to touch the ball on its far side from the player's goal.
	 */
	Vector3 HitPoint(GameObject piece)
	{
		Vector3 ballPos = ball.transform.position;
		Vector3 toGoal = playerBasket.transform.position - ballPos;
		toGoal.z = 0.0f;
		toGoal.Normalize();

		float pieceRadius = piece.GetComponent<SphereCollider>().radius * piece.transform.localScale.x;
		float reach = pieceRadius + ball.GetComponent<SphereCollider>().radius * ball.transform.localScale.x;
		Vector3 point = ballPos - toGoal * reach;

		// A wall right behind the ball leaves the piece no room there, so it pushes the ball's
		// centre instead and gets it off the wall.
		RaycastHit hit;
		if (Physics.Raycast(new Ray(ballPos, -toGoal), out hit, reach + pieceRadius) && hit.transform.GetComponent<Rigidbody>() == null)
		{
			point = ballPos;
		}

		point.z = piece.transform.position.z;
		return point;
	}

	/**
	 * One CPU shot: the piece with the shortest way to the point behind the ball (seen from the
	 * player's goal) pushes toward that point, so the ball goes on toward the goal.
	 */
	IEnumerator Shoot()
	{
		isShooting = true;

		yield return new WaitForSeconds(thinkTime);

		// The CPU waits for the ball to come to rest before it aims.
		while (ball.GetComponent<Rigidbody>().velocity.magnitude > 0.1f)
		{
			yield return null;
		}

		if (!opponentCanShoot || !IsStillTurn())
		{
			isShooting = false;
			yield break;
		}

		OpponentUnitController shooter = null;
		float bestDistance = float.MaxValue;

		foreach (GameObject g in cpuTeam)
		{
			OpponentUnitController unit = g.GetComponent<OpponentUnitController>();
			if (unit.isThisPlayerOff || !g.activeInHierarchy)
				continue;

			Vector3 point = HitPoint(g);
			float distance = Vector3.Distance(g.transform.position, point);

			// A piece already past the ball would push it backwards, so it counts double.
			if (Vector3.Dot(point - g.transform.position, playerBasket.transform.position - point) < 0.0f)
				distance *= 2.0f;

			if (distance < bestDistance)
			{
				bestDistance = distance;
				shooter = unit;
			}
		}

		if (shooter == null)
		{
			isShooting = false;
			yield break;
		}

		opponentCanShoot = false;

		Vector3 direction = (HitPoint(shooter.gameObject) - shooter.transform.position).normalized;

		// The shot is as long as a player's drag would be: up to maxDistance, strong enough to
		// reach the ball and carry it on.
		float dragDistance = Mathf.Clamp(bestDistance + 1.5f, 1.5f, GlobalGameManager.maxDistance);

		// The aim is shown as the drag point behind the piece, as the player's arrow is.
		shooter.ManageArrowTransform(shooter.transform.position - direction * dragDistance);

		yield return new WaitForSeconds(aimTime);

		// The turn may have run out while aiming.
		if (!IsStillTurn())
		{
			shooter.PlaySfx(null);
			isShooting = false;
			yield break;
		}

		direction = (HitPoint(shooter.gameObject) - shooter.transform.position).normalized;

		// Accuracy 10 shoots straight; lower accuracy turns the shot up to maxSpread degrees.
		float spread = maxSpread * (1.0f - Mathf.Clamp(matchData.p2TeamAccuracy, 0.0f, 10.0f) / 10.0f);
		direction = Quaternion.Euler(0.0f, 0.0f, Random.Range(-spread, spread)) * direction;

		Vector3 forceApplied = direction * dragDistance * 12.0f;
		forceApplied = forceApplied * (1 + GlobalGameManager.p2TeamPower / 50.0f);
		if (forceApplied.magnitude >= 40)
		{
			forceApplied = forceApplied * 0.85f;
		}

		OpponentUnitController.hasCollide = false;
		shooter.PlaySfx(null);
		shooter.GetComponent<Rigidbody>().AddForce(forceApplied, ForceMode.Impulse);

		StartCoroutine(gameController.GetComponent<GlobalGameManager>().ManagePostShoot("Opponent"));

		isShooting = false;
	}
}
