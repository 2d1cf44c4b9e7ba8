/*
 * Fades its own object in each time it is enabled, if fadeInOnEnable is set. After initialDelay,
 * the CanvasGroup alpha rises from 0 toward 1, and input is unlocked only at the end. Without a
 * CanvasGroup, it only waits and then activates the object.
 */
using UnityEngine;
using System.Collections;

public class FadeRoutines : MonoBehaviour
{
	public float initialDelay;
	GameObject go;
	public bool fadeInOnEnable = true;
	public float timeToComplete = 1.2f;

	#region UNITY_LIFECYCLE

	void Awake ()
	{
		go = gameObject;
	}

	void OnEnable ()
	{
		if (!fadeInOnEnable)
			return;
		StartCoroutine (FadeIn ());
	}

	#endregion

	#region PRIVATE_METHODS

	IEnumerator FadeIn ()
	{
		float elapsedTime = 0f;

		CanvasGroup cg = go.GetComponent<CanvasGroup> ();
		if (cg == null) {
			yield return new WaitForSeconds (initialDelay);
			go.SetActive (true);
			yield break;
		}

		cg.alpha = 0f;
		cg.gameObject.SetActive (true);
		cg.interactable = false;

		yield return new WaitForSeconds (initialDelay);

		while (elapsedTime < 1f) {
			// With timeToComplete 1.2 at 60 fps, each frame adds about 0.014, so the loop runs
			// about 72 frames.
			elapsedTime += Time.deltaTime / timeToComplete;
			cg.alpha = Mathf.Lerp (cg.alpha, 1f, elapsedTime);
			yield return null;
		}

		cg.alpha = 1f;
		cg.blocksRaycasts = true;
		cg.interactable = true;
	}
	#endregion
}
