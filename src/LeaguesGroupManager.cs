using UnityEngine;

/// <summary>
/// Collects the league elements and records which league was picked from the shop.
/// </summary>
public class LeaguesGroupManager : MonoBehaviour {
	public static int teamGroupSelectedShop = 0;

	[Header("Leagues Groups UI")]
	public RectTransform elementsContainer;

	[Header("Teams Groups UI")]
	public GameObject teamsGroups;

	[SerializeField] LeagueElement[] elementsArray;
	[SerializeField] bool isLoaded = false;

	void OnEnable () {
		elementsArray = elementsContainer.GetComponentsInChildren<LeagueElement>();
		// GetComponentsInChildren returns an empty array rather than null, so only elements found
		// count as loaded; otherwise Update gathers them once the container is active.
		if (elementsArray.Length > 0) {
			isLoaded = true;
		}

		EventManager.OnLeagueSelected -= TeamsGroupSelected;
		EventManager.OnLeagueSelected += TeamsGroupSelected;
	}

	void OnDisable () {
		EventManager.OnLeagueSelected -= TeamsGroupSelected;
	}

	/// <summary>
	/// Only polls while the elements have not been gathered, and only once the container is active.
	/// </summary>
	void Update () {
		if (isLoaded == true) {
			return;
		}

		if (elementsContainer.gameObject.activeSelf == true) {
			elementsArray = elementsContainer.GetComponentsInChildren<LeagueElement>();
			if (elementsArray != null) {
				isLoaded = true;
			}
		}
	}

	void TeamsGroupSelected (int leIdx) {
		Debug.Log ("Click on " + leIdx.ToString ());
		teamsGroups.SetActive (true);
		// The static index lets other shop panels read the selected league without holding a
		// reference.
		teamGroupSelectedShop = leIdx;
	}
}
