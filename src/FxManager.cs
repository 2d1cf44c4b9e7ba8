/*
 * Plays goal and match-end effects in response to EventManager events. A goal plays a sound and
 * that side's explosion, then lights that side's fire groups one by one and hides them later. A
 * player goal also adds confetti and a camera shake. A match end plays confetti and restarts every
 * fire group. In game mode 3 away matches, player and opponent effects are swapped once at enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FxManager : MonoBehaviour
{
	[Header ("Fire FX Groups")]
	public GameObject[] fxGoalP1Groups;
	public GameObject[] fxGoalP2Groups;

	[Header ("Goal FX Player")]
	public ParticleSystem playerGoalExplosion;
	public ParticleSystem[] confettiFx;

	[Header ("Goal FX Opponent")]
	public ParticleSystem opponentGoalExplosion;

	AudioSource myAudioSource;
	GameObject cam;
	GameObject[] tmpFireGroups;
	bool sidesSwapped;

	void Awake ()
	{
		cam = Camera.main.gameObject;
		myAudioSource = GetComponent<AudioSource> ();
	}

	void OnEnable ()
	{
		// Removing the handler before adding it keeps repeated enables from subscribing twice.
		EventManager.OnGoal -= GoalHappens;
		EventManager.OnGoal += GoalHappens;

		EventManager.OnPlayerWins -= MatchEnds;
		EventManager.OnPlayerWins += MatchEnds;

		NextMatchData nmd = FilesOperations.ReadNextMatchData ();
		if (nmd.gameMode == 3 && nmd.isHome != 1 && !sidesSwapped) {
			// Invert, once: enabled again, the sides stay swapped
			sidesSwapped = true;
			var a = opponentGoalExplosion;
			opponentGoalExplosion = playerGoalExplosion;
			playerGoalExplosion = a;
			tmpFireGroups = fxGoalP2Groups;
			fxGoalP2Groups = fxGoalP1Groups;
			fxGoalP1Groups = tmpFireGroups;
		}
	}

	void OnDisable ()
	{
		EventManager.OnGoal -= GoalHappens;
		EventManager.OnPlayerWins -= MatchEnds;
	}

	void MatchEnds ()
	{
		ActivateConfetti ();
		StartCoroutine (ShowAllFireFX ());
	}

	IEnumerator ShowAllFireFX ()
	{
		// Uses the same index i for fxGoalP2Groups, so that array must be at least as long as
		// fxGoalP1Groups. Each pair is switched off and back on a frame later, with 0.5 s between
		// pairs.
		for (int i = 0; i < fxGoalP1Groups.Length; i++) {
			fxGoalP1Groups [i].SetActive (false);
			fxGoalP2Groups [i].SetActive (false);
			yield return new WaitForEndOfFrame ();
			fxGoalP1Groups [i].SetActive (true);
			fxGoalP2Groups [i].SetActive (true);
			yield return new WaitForSeconds (0.5f);
		}
	}

	void GoalHappens (bool isPlayerOne)
	{
		myAudioSource.Play ();
		if (isPlayerOne) {
			ActivateConfetti ();
			playerGoalExplosion.Play ();
			GoalShake ();
		} else {
			opponentGoalExplosion.Play ();
		}
		// Each goal's sequence shows and hides its own side's groups, so a second goal can't leave
		// the first side's groups on.
		StartCoroutine (FxFireDelayed (isPlayerOne ? fxGoalP1Groups : fxGoalP2Groups));
	}

	IEnumerator FxFireDelayed (GameObject[] fireGroups)
	{
		// With three groups, they turn on at 0, 1 and 2 s, and all of them are hidden at 8 s.
		for (int i = 0; i < fireGroups.Length; i++) {
			fireGroups [i].SetActive (true);
			yield return new WaitForSeconds (1f);
		}
		yield return new WaitForSeconds (5f);
		HideFireGroups (fireGroups);
	}

	void HideFireGroups (GameObject[] fireGroups)
	{
		foreach (var f in fireGroups)
			f.SetActive (false);
	}

	void ActivateConfetti ()
	{
		foreach (var x in confettiFx) {
			x.Play ();
		}
	}

	void GoalShake ()
	{
		if (cam)
			cam.GetComponent<DG.Tweening.DOTweenAnimation> ().DOPlayById ("ShakeCamera");
			
	}
}
