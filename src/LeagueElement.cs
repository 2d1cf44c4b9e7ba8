/*
 * A league button in the shop: clicking it stores this element's league index in PlayerPrefs and
 * asks EventManager to load the Teams panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueElement : MonoBehaviour {
	[Space]
	public Button btn;
	int leIdx;

	[TextArea(2,2)]
	public string myNote = "ATENCIÓN: El nombre de este objeto debe coincidir con\nel índice que tiene la liga en los scriptables (Resources/TeamsGroups).";

	void Awake () {
		btn = transform.GetChild (0).GetComponentInChildren<Button>();
		// The index comes from the object's name, so an object named 3 gives 3; a non-numeric name
		// leaves leIdx at 0.
		int.TryParse(transform.name, out leIdx);
	}

	void OnEnable () {
		if (btn == null) {
			Debug.LogWarning ("W: League Element setup error (no button)");
		}
		btn.onClick.AddListener(BtnClicked);
	}

	void OnDisable () {
		btn.onClick.RemoveListener(BtnClicked);
	}

	void BtnClicked () {
        PlayerPrefs.SetInt("ShopTeamsGroupSelected", leIdx);
        Debug.Log ("TeamsGroup: " + leIdx.ToString ());
        EventManager.CallLoadPanel(ShopMenuPanels.Teams);
	}
}
