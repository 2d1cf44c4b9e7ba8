/*
 * Lets the player browse seasons (teams groups) with arrow buttons, showing each one's entry
 * price, lock state and best records, and starts a season on Play. The current index is kept in
 * PlayerPrefs across visits. An arrow wraps the index around the groups list and reloads the
 * display half a second later. LoadData also decides whether the season can be entered, and
 * LaunchSeason relies on that stored result. It either shows a no-access message, or charges the
 * ticket, replaces the saved season data and loads the configuration scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SeasonSelector : MonoBehaviour {
	public GameObject seasonAnimatedPanel;

	[Header("League Data")]
	public Image seasonImage;
	public Text priceLabel;
	public Sprite hcIcon;
	public Sprite scIcon;
	public Image coinImage;
	public GameObject lockedInfo;

	[Header("Recorded Data")]
	public Toggle seasonTrophy;
	public Toggle winAllTrophy;
	public Toggle goalerTrophy;
	public Toggle defenderTrophy;
	public Text seasonDataText;
	public Text statsDataText;

	[Header("Buttons")]
	public Button seasonBtnLeft;
	public Button seasonBtnRight;
	public Button seasonBtnPlay;
	public Button seasonBtnContinue;

	#region Private Components
	private NextMatchData nmd;
	private SavedSeasonData ssd;
	private SeasonRound sr;
	private SeasonRecords bestSR;
	private int seasonIndex;
	private Sprite seasonIcon;
	private bool isRight;
	/// <summary>
	/// Worked out in LoadData from the balance at that moment, and not checked again until LoadData
	/// runs again.
	/// </summary>
	private bool couldBePlayed;
	/// <summary>
	/// Static, so one value is shared by every instance.
	/// </summary>
	private static int btnIdClicked = 0;

	#endregion

	void OnEnable () 
	{
		seasonBtnPlay.onClick.AddListener(LaunchSeason);
		// These lambdas are new delegates each time, so OnDisable clears the arrows' listeners
		// rather than removing these.
		seasonBtnLeft.onClick.AddListener(()=>ChangeLeagueIndex(false));
		seasonBtnRight.onClick.AddListener(()=>ChangeLeagueIndex(true));
		seasonIndex = PlayerPrefs.GetInt("LastSeasonSelected", 0);
	}
	private void OnDisable()
	{
		seasonBtnPlay.onClick.RemoveListener(RegisterThis);
		seasonBtnPlay.onClick.RemoveListener(LaunchSeason);
		seasonBtnLeft.onClick.RemoveAllListeners();
		seasonBtnRight.onClick.RemoveAllListeners();
	}
	private void RegisterThis()
	{
		btnIdClicked = seasonIndex;
	}

	private void ChangeLeagueIndex(bool isRight)
	{
		seasonAnimatedPanel.GetComponent<DOTweenAnimation>().DORestart(true);
		// Wraps at both ends: with 4 groups, right from 3 goes to 0 and left from 0 goes to 3.
		seasonIndex = (isRight) ? seasonIndex + 1 : seasonIndex - 1;
		seasonIndex = (seasonIndex >= TeamsGroupsManager.teamsGroupsList.Count) ? 0 : seasonIndex;
		seasonIndex = (seasonIndex < 0) ? TeamsGroupsManager.teamsGroupsList.Count - 1 : seasonIndex;
		PlayerPrefs.SetInt("LastSeasonSelected", seasonIndex);
		Invoke("LoadData", .5f);
	}

	public void LoadData()
	{
		seasonIcon = TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsGroupIcon;
		seasonImage.sprite = seasonIcon;
		seasonBtnPlay.interactable = FilesOperations.IsTGCompetitionsAvailable(seasonIndex);
		lockedInfo.SetActive(!FilesOperations.IsTGCompetitionsAvailable(seasonIndex));
		// In the price vector, x is soft coins, y is hard coins, and z is shown without a coin
		// icon. The first positive part decides what is shown, so (100, 20, 0) shows 100 with the
		// soft-coin icon. Values are floored, so 1500.9 is shown as 1,500 with the current
		// culture's grouping.
		if(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice.x > 0f)
		{
			coinImage.sprite = scIcon;
			coinImage.enabled = true;
			priceLabel.text = SentencesReader.instance.Translation(128, -1).Replace("#VAR#", Mathf.FloorToInt(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice.x).ToString("N0"));
		} else if(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice.y > 0f)
		{
			coinImage.sprite = hcIcon;
			coinImage.enabled = true;
			priceLabel.text = SentencesReader.instance.Translation(128, -1).Replace("#VAR#", Mathf.FloorToInt(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice.y).ToString("N0"));
		} else if(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice.z > 0f)
		{
			coinImage.enabled = false;
			priceLabel.text = SentencesReader.instance.Translation(128, -1).Replace("#VAR#", Mathf.FloorToInt(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice.z).ToString("N0"));
		} else 
		{
			coinImage.enabled = false;
			// When no part is positive, the season is free and gets its own text.
			priceLabel.text = SentencesReader.instance.Translation(134, -1);
		}

		couldBePlayed = CheckCouldEnter(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice);

		bestSR = FilesOperations.ReadSeasonRecords(seasonIndex);

		// Trophies and placeholders are reset first, so a season with no record, or one never
		// played, does not keep the previous season's values.
		seasonTrophy.isOn = false;
		winAllTrophy.isOn = false;
		goalerTrophy.isOn = false;
		defenderTrophy.isOn = false;
		statsDataText.text = SentencesReader.instance.Translation(130, -1).Replace("#VAR#", "-");
		statsDataText.text = statsDataText.text.Replace("#VAR1#", "-");
		seasonDataText.text = SentencesReader.instance.Translation(131, -1).Replace("#VAR#", "-");
		seasonDataText.text = seasonDataText.text.Replace("#VAR1#", "-");
		seasonDataText.text = seasonDataText.text.Replace("#VAR2#", "-");
		if(bestSR != null)
		{
			seasonTrophy.isOn = bestSR.seasonWinnerBall;
			winAllTrophy.isOn = bestSR.seasonAllMatchBall;
			goalerTrophy.isOn = bestSR.seasonGoalerBall;
			defenderTrophy.isOn = bestSR.seasonDefenderBall;
			// Template 130 takes the times played and won; template 131 takes wins, draws and
			// losses.
			if(bestSR.seasonTimes > 0)
			{
				statsDataText.text = SentencesReader.instance.Translation(130, -1).Replace("#VAR#", bestSR.seasonTimes.ToString("N0"));
				statsDataText.text = statsDataText.text.Replace("#VAR1#", bestSR.seasonTimesWon.ToString("N0"));
				seasonDataText.text = SentencesReader.instance.Translation(131, -1).Replace("#VAR#", bestSR.winMatches.ToString("N0"));
				seasonDataText.text = seasonDataText.text.Replace("#VAR1#", bestSR.drawMatches.ToString("N0"));
				seasonDataText.text = seasonDataText.text.Replace("#VAR2#", bestSR.loseMatches.ToString("N0"));
			}
		}
	}
	private bool CheckCouldEnter(Vector3 priceVector)
	{
		// A free price, where every part floors to 0, returns true before the availability check
		// is made.
		if(Mathf.FloorToInt(priceVector.x) == 0
			&& Mathf.FloorToInt(priceVector.y) == 0
			&& Mathf.FloorToInt(priceVector.z) == 0)
		{
			return true;
		} else if(!FilesOperations.IsTGCompetitionsAvailable(seasonIndex))
		{
			return false;
		}
		SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();
		// A price set only in z never passes, and x or y count only when positive. With a price of
		// (100, 20, 0), 50 soft coins and 30 hard coins, soft fails and hard passes.
		if(spd.playerSoftCoins >= priceVector.x && priceVector.x > 0)
			return true;
		else if(spd.playerHardCoins >= priceVector.y && priceVector.y > 0)
			return true;
		else 
			return false;
		
	}
	public void LaunchSeason()
	{
		if(!couldBePlayed)
		{
			NoAccess();
			return;
		}
		BuyTicket(TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsLeagueShopPrice);
		// A new SavedSeasonData replaces any saved season with one that holds only this group
		// index.
		ssd = new SavedSeasonData();
		ssd.seasonTeamGroup = seasonIndex;
		FilesOperations.SaveSavedSeasonData(ssd);
		
		nmd = FilesOperations.ReadNextMatchData();
		// Both sides use the chosen group, and the match is set to mode 3 with normal rules.
		nmd.p1TeamGroup = seasonIndex;
		nmd.p2TeamGroup = seasonIndex;
		nmd.gameMode = 3;
		nmd.gr = GameRules.Normal;
		FilesOperations.SaveNextMatchData(nmd);
		AnalyticsManager.instance.SendEvent("Season","Selection", TeamsGroupsManager.GetTeamsGroupByIndex(seasonIndex).teamsGroupName, -1);
		GlobalGameManager.seasonPlayerTeamSelected = false;

		EventManager.CallShowLoading();
		SceneManager.LoadScene("2.0_Config-c#");
	}
	private void BuyTicket(Vector3 priceVector)
	{
		if(Mathf.FloorToInt(priceVector.x) == 0
			&& Mathf.FloorToInt(priceVector.y) == 0
			&& Mathf.FloorToInt(priceVector.z) == 0)
		{
			return;
		}
		// Only one currency is charged, soft first when the player has enough of it, in line with
		// CheckCouldEnter.
		if( priceVector.x > 0f && FilesOperations.ReadSavedPlayerData().playerSoftCoins >= priceVector.x)
		{
			EventManager.CallAddSoftCoins(Mathf.FloorToInt(priceVector.x) * -1);
		} else if(priceVector.y > 0f)
		{
			EventManager.CallAddHardCoins(Mathf.FloorToInt(priceVector.y) * -1);
		}
	}
	private void NoAccess()
	{
		// Title text 133 with description text 132, the same description used for the multiplayer
		// not-enough-coins message.
		EventManager.CallShowMessage(SentencesReader.instance.Translation(133, -1), SentencesReader.instance.Translation(132, -1));
	}
}
