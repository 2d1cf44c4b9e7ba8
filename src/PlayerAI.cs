using UnityEngine;
using System.Collections;

/// <summary>
/// Places the human sides' pieces: numbers them, dresses them in their team's texture and moves
/// them into a formation, then tells GlobalGameManager that side is ready.
/// </summary>
public class PlayerAI : MonoBehaviour
{
	public static GameObject[] playerTeam; /** Pieces of player one (tag Player). */
	public static GameObject[] player2Team; /** Pieces of player two (tag Player_2), only active in the friendly mode. */

	NextMatchData matchData;
	AudioSource theAudioSource;

	void Awake()
	{
		theAudioSource = GetComponent<AudioSource>();
		matchData = FilesOperations.ReadNextMatchData();
	}

	void Start()
	{
		// Start runs after every Awake, so GlobalGameManager has already turned off the side that
		// does not play and only the active pieces are found.
		playerTeam = GameObject.FindGameObjectsWithTag("Player");
		player2Team = GameObject.FindGameObjectsWithTag("Player_2");

		SetupTeam(playerTeam, GlobalGameManager.p1Team);
		SetupTeam(player2Team, GlobalGameManager.p2Team);

		// Penalties keep their kick positions, which PenaltyController sets.
		if (matchData.gameMode == 4)
		{
			GlobalGameManager.isPlayerReady = true;
			return;
		}

		StartCoroutine(ChangeFormation(playerTeam, GlobalGameManager.p1Formation, 0.5f, GlobalGameManager.isHome));

		if (matchData.gameMode == 2)
		{
			StartCoroutine(ChangeFormation(player2Team, GlobalGameManager.p2Formation, 0.5f, -1));
		}
	}

	/**
	 * Numbers the pieces 1 to 5 (the off-caps slots read unitIndex - 1) and dresses them.
	 */
	void SetupTeam(GameObject[] team, Texture2D teamTexture)
	{
		for (int i = 0; i < team.Length; i++)
		{
			team[i].GetComponent<PlayerControllerMulti>().unitIndex = i + 1;
			team[i].GetComponent<Renderer>().material.mainTexture = teamTexture;
		}
	}

	/**
	 * Moves every piece of the team to its place in the formation over the given time. Side 1 is the
	 * home half as the formation stores it, side -1 the mirrored half. When every piece is in place,
	 * that side is marked ready.
	 */
	public IEnumerator ChangeFormation(GameObject[] team, int formIndex, float time, int side)
	{
		return WalkIntoFormation(team, formIndex, time, side);
	}

	/**
	 * The walk of ChangeFormation, which the CPU's pieces take too: player one's side marks the
	 * player ready, player two's or the CPU's the opponent. A CPU piece sent off is left on its
	 * way to the bench.
	 */
	public static IEnumerator WalkIntoFormation(GameObject[] team, int formIndex, float time, int side)
	{
		bool isPlayerOne = (team == playerTeam);
		float elapsedTime = 0.0f;
		Vector3[] from = new Vector3[team.Length];
		Vector3[] to = new Vector3[team.Length];
		OpponentUnitController[] cpu = new OpponentUnitController[team.Length];

		if (isPlayerOne)
			GlobalGameManager.isPlayerReady = false;
		else
			GlobalGameManager.isOpponentReady = false;

		for (int i = 0; i < team.Length; i++)
		{
			cpu[i] = team[i].GetComponent<OpponentUnitController>();
			int unitIndex = cpu[i] != null ? cpu[i].unitIndex : team[i].GetComponent<PlayerControllerMulti>().unitIndex;
			Vector3 place = FormationsManager.GetFormationPositions(formIndex, unitIndex - 1);
			from[i] = team[i].transform.position;
			to[i] = new Vector3(place.x * side, place.y, from[i].z);
		}

		while (elapsedTime < time)
		{
			elapsedTime += Time.deltaTime;
			for (int i = 0; i < team.Length; i++)
			{
				if (cpu[i] != null && cpu[i].isThisPlayerOff)
					continue;
				StopPiece(team[i]);
				team[i].transform.position = Vector3.Lerp(from[i], to[i], elapsedTime / time);
			}
			yield return null;
		}

		for (int i = 0; i < team.Length; i++)
		{
			if (cpu[i] != null && cpu[i].isThisPlayerOff)
				continue;
			StopPiece(team[i]);
			team[i].transform.position = to[i];
		}

		if (isPlayerOne)
			GlobalGameManager.isPlayerReady = true;
		else
			GlobalGameManager.isOpponentReady = true;
	}

	/**
	 * Stops a piece where it is; the CPU, the shoot-out and the ball stop pieces with it too.
	 */
	public static void StopPiece(GameObject piece)
	{
		Rigidbody rb = piece.GetComponent<Rigidbody>();
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
	}

	/**
	 * Plays a sound unless another one is playing.
	 */
	public void PlaySfx(AudioClip clip)
	{
		theAudioSource.clip = clip;
		if (!theAudioSource.isPlaying)
		{
			theAudioSource.Play();
		}
	}
}
