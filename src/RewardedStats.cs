/*
 * Before a match, offers rewarded ads that raise one of the player's team stats (power, time or
 * accuracy) to its maximum of 10 for the next match. OnEnable reads the next-match data and
 * gathers the toggle bars. Start either skips straight to the match when no ad is ready or fills
 * in the bars. Choosing a video records which stat it is for, and the ad reward callback writes
 * that stat into the next-match data, switches to the thanks panel and starts the match five
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class RewardedStats : MonoBehaviour 
{
	#region Main Components

	[Header("UI Elements")]
	public GameObject rewStatsPanel;
	public Button btnStrVideo;
	public GameObject strMainBar;
	public Button btnTimeVideo;
	public GameObject timeMainBar;
	public Button btnAccVideo;
	public GameObject accMainBar;
	public Button btnNoThanks;
	public GameObject rewThanksPanel;
	[Header("Thanks Panel")]
	public GameObject tmpStrMainBar;
	public GameObject tmpTimeMainBar;
	public GameObject tmpAccMainBar;
	public Text rewLabel;

	#endregion
	#region Private Components
	private Toggle[] strBar;
	private Toggle[] timeBar;
	private Toggle[] accBar;
	private Toggle[] tmpStrBar;
	private Toggle[] tmpTimeBar;
	private Toggle[] tmpAccBar;

	/// <summary>
	/// 0 means power, 1 time and 2 accuracy; Reward reads it to choose which stat to raise, and it
	/// stays 0 if no video was chosen.
	/// </summary>
	private int statAffected;
	private NextMatchData nmd;

	#endregion

	private void OnEnable()
	{
		nmd = FilesOperations.ReadNextMatchData();
		btnStrVideo.onClick.AddListener(SeeStrVideo);
		btnTimeVideo.onClick.AddListener(SeeTimeVideo);
		btnAccVideo.onClick.AddListener(SeeAccVideo);
		btnNoThanks.onClick.AddListener(Play);
		// A stat already at 10 cannot be raised, so its button is disabled.
		btnStrVideo.interactable = nmd.p1TeamPower < 10f;
		btnTimeVideo.interactable = nmd.p1TeamTime < 10f;
		btnAccVideo.interactable = nmd.p1TeamAccuracy < 10f;
		
		if(strMainBar)
		{
			strBar = strMainBar.GetComponentsInChildren<Toggle>();
			tmpStrBar = tmpStrMainBar.GetComponentsInChildren<Toggle>();
		}

		if(timeMainBar)
		{
			timeBar = timeMainBar.GetComponentsInChildren<Toggle>();
			tmpTimeBar = tmpTimeMainBar.GetComponentsInChildren<Toggle>();
		}

		if(accMainBar)
		{
			accBar = accMainBar.GetComponentsInChildren<Toggle>();
			tmpAccBar = tmpAccMainBar.GetComponentsInChildren<Toggle>();
		}
		Adman.OnGetReward -= Reward;
		Adman.OnGetReward += Reward;
	}
	private void Start () 
	{
		if(!Adman.instance.CheckRewardedAdIsReady())
		{
			Play();
			return;
		}

		// Each bar needs at least 10 toggles. Toggle i is on when i is below the floored stat, so
		// a power of 6.7 turns on toggles 0 to 5.
		for(int i = 0; i < 10; i++)
		{
			strBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamPower);
			tmpStrBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamPower);
			timeBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamTime);
			tmpTimeBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamTime);
			accBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamAccuracy);
			tmpAccBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamAccuracy);
		}
	}
	private void OnDisable()
	{
		btnStrVideo.onClick.RemoveListener(SeeStrVideo);
		btnTimeVideo.onClick.RemoveListener(SeeTimeVideo);
		btnAccVideo.onClick.RemoveListener(SeeAccVideo);
		btnNoThanks.onClick.RemoveListener(Play);
		Adman.OnGetReward -= Reward;
	}
	private void SeeStrVideo()
	{
		SeeVideo(0);
	}
	private void SeeTimeVideo()
	{
		SeeVideo(1);
	}
	private void SeeAccVideo()
	{
		SeeVideo(2);
	}
	private void SeeVideo(int _statAffected) 
	{
		statAffected = _statAffected;
		Adman.instance.ShowRewardedAd();
	}
	private void Reward()
	{
		// Reward fires for any ad reward that arrives while this component is enabled.
		rewStatsPanel.SetActive(false);
		rewThanksPanel.SetActive(true);
		switch(statAffected)
		{
			case 0:
				AnalyticsManager.instance.SendEvent("Monetization","Ad_Complete", "Temp_MaxStrengthStat", -1);
				// The raised value goes only into the next-match data saved below; saved player
				// data is not changed here.
				nmd.p1TeamPower = 10f;
				rewLabel.text = SentencesReader.instance.Translation(195, -1);
				tmpStrMainBar.GetComponent<DOTweenAnimation>().DOPlay();
				break;
			case 1:
				AnalyticsManager.instance.SendEvent("Monetization","Ad_Complete", "Temp_MaxTimeStat", -1);
				nmd.p1TeamTime = 10f;
				rewLabel.text = SentencesReader.instance.Translation(196, -1);
				tmpTimeMainBar.GetComponent<DOTweenAnimation>().DOPlay();
				break;
			case 2:
				AnalyticsManager.instance.SendEvent("Monetization","Ad_Complete", "Temp_MaxAccuracyStat", -1);
				nmd.p1TeamAccuracy = 10f;
				rewLabel.text = SentencesReader.instance.Translation(197, -1);
				tmpAccMainBar.GetComponent<DOTweenAnimation>().DOPlay();
				break;
		}
		
		// Only the thanks-panel bars are refreshed, since the main panel has just been hidden.
		for(int i = 0; i < 10; i++)
		{
			tmpStrBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamPower);
			tmpTimeBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamTime);
			tmpAccBar[i].isOn = i < Mathf.FloorToInt(nmd.p1TeamAccuracy);
		}
		// Saved before the delayed Play, so the data is on file when the match scene loads.
		FilesOperations.SaveNextMatchData(nmd);
		Invoke("Play", 5f);
	}
	private void Play()
	{
		EventManager.CallShowLoading();
		// Mode 6, the mode MultiplayerSelector sets, sends the match to the multiplayer scene;
		// every other mode goes to the standard game scene.
		if(nmd.gameMode != 6)
			SceneManager.LoadScene("2.0_Game-c#");
		else
			SceneManager.LoadScene("2.0_FakeMultiplayer-c#");
	}
}
