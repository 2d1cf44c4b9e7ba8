/*
 * Runs the shop scene. Buttons and EventManager events switch between the panels held in
 * mainGroups, fading the old panel out and the new one in. Team upgrade or purchase events first
 * load ShopData and then open the Messages panel. Awake reads the coach save, Start uses it and
 * may open the Gold or Money panel, and CheckCoach rewrites it after each panel switch to clear
 * first-visit flags and show help once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopMenuManager : MonoBehaviour {
    [Header("Top Buttons")]
	public Button btnMenu;
	public Button btnFreeSoftCoins;

    [Header("Main Groups Buttons")]
	public Button btnHome;
	public Button btnGoTeams;
	public Button btnGoStrategy;
	public Button btnGoGold;
	public Button btnGoMoney;

    [Header("Main Groups")] public List<CanvasGroup> mainGroups;

    [Header("Alpha Animation time")] public float timeToComplete = 1f;

    private GameObject toShow;
    private CoachData cd;

    void Awake() {
        // Without Adman.instance the scene is swapped for another one and cd is not read.
        if (Adman.instance == null) {
            SceneManager.LoadScene("2.0_KrakenLogo-c#");
            return;
        }
        
        cd = FilesOperations.ReadSavedCoachData();
    }

	void OnEnable () {
		EventManager.CallShowLoading();

		btnMenu.onClick.AddListener(BackToMenu);
			
		// These lambdas are new delegates each time, so OnDisable clears these buttons' listeners
		// rather than removing them.
		btnHome.onClick.AddListener(() => ShowGroup(ShopMenuPanels.MainGroup));
		btnGoTeams.onClick.AddListener(() => ShowGroup(ShopMenuPanels.LeaguesGroup));
		btnGoStrategy.onClick.AddListener(() => ShowGroup(ShopMenuPanels.Strategy));
		btnGoGold.onClick.AddListener(() => ShowGroup(ShopMenuPanels.Gold));
		btnGoMoney.onClick.AddListener(() => ShowGroup(ShopMenuPanels.Money));

		EventManager.OnLoadPanel -= ShowGroup;
		EventManager.OnLoadPanel += ShowGroup;

		EventManager.OnTeamUpgradeSelected -= ShowTeamUpgradePanel;
		EventManager.OnTeamUpgradeSelected += ShowTeamUpgradePanel;

		EventManager.OnTeamPurchaseSelected -= ShowTeamUpgradePanel;
		EventManager.OnTeamPurchaseSelected += ShowTeamUpgradePanel;

		EventManager.CallHideLoading ();
	}

	// Use this for initialization
	void Start () {
        if (cd.firstTimeShop) {
			cd.firstTimeShop = false;
			FilesOperations.SaveCoachData (cd);
		}
		// A saved index of 0 opens Gold and 1 opens Money; the index is then set to -1 so later
		// visits don't reopen those panels.
		if (FilesOperations.ReadGotoCoinsPanelByIndex () == 0) {
			ShowGroup (ShopMenuPanels.Gold);
		} else if (FilesOperations.ReadGotoCoinsPanelByIndex () == 1) {
			ShowGroup (ShopMenuPanels.Money);
		}
		FilesOperations.SaveGotoPanelByIndex (-1);
	}

	void OnDisable () {
		btnMenu.onClick.RemoveListener(BackToMenu);

		btnHome.onClick.RemoveAllListeners();
		btnGoTeams.onClick.RemoveAllListeners();
		btnGoStrategy.onClick.RemoveAllListeners();
		btnGoGold.onClick.RemoveAllListeners();
		btnGoMoney.onClick.RemoveAllListeners();

		EventManager.OnLoadPanel -= ShowGroup;
		EventManager.OnTeamUpgradeSelected -= ShowTeamUpgradePanel;
		EventManager.OnTeamPurchaseSelected -= ShowTeamUpgradePanel;
	}

	void ShowTeamUpgradePanel (int tgIndex, int tIndex) {
		ShopData.UpdateShopData (tgIndex, tIndex);
		ShowGroup (ShopMenuPanels.Messages);
	}

	/// <summary>
	/// The enum value indexes mainGroups, so the list order must follow ShopMenuPanels. Every other
	/// active group fades out. Choosing index 0 reloads the active scene, and the Home button is
	/// shown only for indexes above 0.
	/// </summary>
	void ShowGroup (ShopMenuPanels idx) {
		for (int i=0; i<mainGroups.Count; i++) {
			if (i != (int)idx) {
				if (mainGroups [i].gameObject.activeSelf == true) {
					StartCoroutine (FadeOut (i));
				}
			} else {
				if (i == 0) {
					SceneManager.LoadScene(SceneManager.GetActiveScene().name);
				}
			}
		}
		StartCoroutine (FadeIn ((int)idx));
		btnHome.gameObject.SetActive ((int)idx > 0);
	}

	IEnumerator FadeIn (int idx) {
		float elapsedTime = 0;

		mainGroups [idx].alpha = 0f;
		mainGroups [idx].gameObject.SetActive (true);
		mainGroups [idx].blocksRaycasts = true;
		mainGroups [idx].interactable = false;

		while (elapsedTime < 1) {
			// Dividing by timeToComplete makes the loop last about that many seconds; with a value
			// of 1 at 60 frames per second it runs about 60 frames. Lerping from the current alpha
			// with a growing t eases the fade.
			elapsedTime += Time.deltaTime / timeToComplete;
			mainGroups [idx].alpha = Mathf.Lerp (mainGroups [idx].alpha, 1, elapsedTime);
			yield return null;
		}
		mainGroups [idx].alpha = 1f;

		// After the short pause, Check leaves only this group active and interactable.
		yield return new WaitForSeconds(0.3f);
		Check (idx);
	}

	IEnumerator FadeOut (int idx) {
		float elapsedTime = 0;

		mainGroups [idx].interactable = false;

		while (elapsedTime < 1) {
			elapsedTime += Time.deltaTime / timeToComplete;
			mainGroups [idx].alpha = Mathf.Lerp (mainGroups [idx].alpha, 0, elapsedTime);
			yield return null;
		}
		mainGroups [idx].alpha = 0f;
		mainGroups [idx].blocksRaycasts = false;
	}

	void Check (int idx) {
		for (int i=0; i<mainGroups.Count; i++) {
			mainGroups [i].gameObject.SetActive (i == idx);
			mainGroups [i].interactable = i == idx;
		}
		CheckCoach (idx);
	}

	void CheckCoach (int idx) {
		// The coach data is read again rather than reusing the copy from Awake, and it is saved
		// after every switch. Index 1 clears its flag without help, while 5 and 2 show their help
		// only the first time.
		cd = FilesOperations.ReadSavedCoachData ();
		switch (idx) {
		case 1:
			cd.firstTimeShopLeagues = false;
			break;
		case 5:
			if (cd.firstTimeShopTeams == true) {
				EventManager.CallShowHelp ("Teams_0");
				cd.firstTimeShopTeams = false;
			}
			break;
		case 2:
			if (cd.firstTimeShopStrategies == true) {
				EventManager.CallShowHelp ("Strategies");
				cd.firstTimeShopStrategies = false;
			}
			break;
		default:
			break;
		}
		FilesOperations.SaveCoachData (cd);
	}

	void BackToMenu () {
		EventManager.CallShowLoading ();
		SceneManager.LoadScene ("2.0_Menu-c#");
	}
}
