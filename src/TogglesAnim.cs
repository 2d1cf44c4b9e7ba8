/*
 * Animates the strength, time and accuracy toggle bars taken from RewardedStats on the same
 * object. Each bar's saved team stat, rounded down, sets the first toggle to animate. From that
 * toggle up, the graphics get spriteBetter. The toggles then repeatedly switch on in order and off
 * in reverse until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TogglesAnim : MonoBehaviour
{
	public Sprite spriteBetter;
	GameObject strMainBar;
	GameObject timeMainBar;
	GameObject accMainBar;
	Toggle[] strBar;
	Toggle[] timeBar;
	Toggle[] accBar;


	NextMatchData nmd;

	void Start ()
	{
		nmd = FilesOperations.ReadNextMatchData ();
		strMainBar = GetComponent<RewardedStats> ().strMainBar;
		timeMainBar = GetComponent<RewardedStats> ().timeMainBar;
		accMainBar = GetComponent<RewardedStats> ().accMainBar;
		if (strMainBar) {
			strBar = strMainBar.GetComponentsInChildren<Toggle> ();
			// For example, a power of 3.7 gives first index 3, so on a ten-toggle bar toggles 3 to
			// 9 animate, 0.1 s apart. A value at or above the toggle count animates none.
			StartCoroutine (AnimToggles (Mathf.FloorToInt (nmd.p1TeamPower), 0.1f, strBar));
		}
		if (timeMainBar) {
			timeBar = timeMainBar.GetComponentsInChildren<Toggle> ();
			StartCoroutine (AnimToggles (Mathf.FloorToInt (nmd.p1TeamTime), 0.1f, timeBar));
		}
		if (accMainBar) {
			accBar = accMainBar.GetComponentsInChildren<Toggle> ();
			StartCoroutine (AnimToggles (Mathf.FloorToInt (nmd.p1TeamAccuracy), 0.1f, accBar));
		}
	}

	void OnDestroy ()
	{
		StopAllCoroutines ();
	}

	IEnumerator AnimToggles (int firstIndex, float interTime, Toggle[] currentBar)
	{
		bool notEnded = true;
		for (int i = firstIndex; i < currentBar.Length; i++) {
			currentBar [i].graphic.GetComponent<Image> ().sprite = spriteBetter;
		}
		yield return new WaitForEndOfFrame ();
		// notEnded is never cleared, so this repeats until StopAllCoroutines in OnDestroy.
		while (notEnded) {
			for (int i = firstIndex; i < currentBar.Length; i++) {
				currentBar [i].isOn = true;
				yield return new WaitForSeconds (interTime);
			}
			yield return new WaitForSeconds (0.2f);
			for (int i = (currentBar.Length - 1); i >= firstIndex; i--) {
				currentBar [i].isOn = false;
				yield return new WaitForSeconds (interTime);
			}
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (0.2f);
	}
}
