using UnityEngine;

/// <summary>
/// The ball: puts itself back on the starting spot with every piece stopped, and tells
/// GlobalGameManager which side scored when it enters a goal trigger.
/// </summary>
public class BallManager : MonoBehaviour
{
	public bool isReadyToStart; /** Is the ball still and in its starting position? */
	public float settleTime = 0.5f; /** Least seconds the ball rests on the spot before it is ready. */

	GameObject gameController;
	Rigidbody rb;
	float settleTimer;

	void Awake()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController");
		rb = GetComponent<Rigidbody>();
	}

	void Start()
	{
		transform.position = GlobalGameManager.ballStartingPosition;
		isReadyToStart = true;
	}

	/**
	 * Stops the ball and every piece, puts the ball on the starting position with its trail on, and
	 * reports it ready once it has settled there and both sides have walked back into formation.
	 */
	public void ResetAndFreezeRigidbodies()
	{
		isReadyToStart = false;

		foreach (string unitTag in new string[] { "Player", "Player_2", "Opponent" })
		{
			foreach (GameObject g in GameObject.FindGameObjectsWithTag(unitTag))
			{
				PlayerAI.StopPiece(g);
			}
		}

		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		transform.position = GlobalGameManager.ballStartingPosition;
		GetComponent<TrailRenderer>().enabled = true;

		settleTimer = settleTime;
	}

	void Update()
	{
		if (isReadyToStart)
			return;

		// Held on the spot until the settle time has passed and no piece walking back can push it.
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		transform.position = GlobalGameManager.ballStartingPosition;

		settleTimer -= Time.deltaTime;
		if (settleTimer <= 0.0f && GlobalGameManager.isPlayerReady && GlobalGameManager.isOpponentReady)
		{
			isReadyToStart = true;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		switch (other.gameObject.tag)
		{
			case "opponentGoalTrigger":
				StartCoroutine(gameController.GetComponent<GlobalGameManager>().ManagePostGoal("Player"));
				break;
			case "playerGoalTrigger":
				StartCoroutine(gameController.GetComponent<GlobalGameManager>().ManagePostGoal("Opponent"));
				break;
			default:
				break;
		}
	}
}
