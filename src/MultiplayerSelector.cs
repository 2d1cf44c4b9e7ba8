/*
 * Shows the multiplayer entry price and reward from global configuration and offers two ways in: a
 * rewarded ad, or payment in soft coins. Paying checks the saved balance and deducts the price
 * through the coin event. One second later it marks the next match as mode 6 and loads the
 * configuration scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MultiplayerSelector : MonoBehaviour 
{
	#region Main Components
	public Text 	priceLabel;
	public Text 	rewardLabel;
	public Button 	btnPurchaseMulti;
	public Button 	btnFreeMulti;

	#endregion
	#region Private Components
	private NextMatchData matchData;
	#endregion

	#region Unity Events  
	private void OnEnable()
	{
		btnFreeMulti.onClick.AddListener(FreeMulti);
		btnPurchaseMulti.onClick.AddListener(PurchaseMulti);
	}
	private void Start () 
	{
		priceLabel.text = GlobalConfiguration.multiMatchPrice.ToString("N0");
		rewardLabel.text = GlobalConfiguration.multiMatchReward.ToString("N0");
	}
	private void OnDisable()
	{
		btnFreeMulti.onClick.RemoveListener(FreeMulti);
		btnPurchaseMulti.onClick.RemoveListener(PurchaseMulti);
	}
	#endregion

	private void FreeMulti()
	{
		EventManager.CallShowRewardedAd(0);
	}
	private void PurchaseMulti()
	{
		SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();
		// Example: with a price of 500 and a balance of 400, the not-enough message is shown and
		// nothing is charged.
		if(spd.playerSoftCoins < GlobalConfiguration.multiMatchPrice)
		{
			EventManager.CallShowMessage("Ooops!", SentencesReader.instance.Translation(132, -1));
			return;
		}
		AnalyticsManager.instance.SendEvent("Monetization","PaidAccess", "Multiplayer", -1);
		// The price is sent negated so that the coin handler subtracts it.
		EventManager.CallAddSoftCoins(GlobalConfiguration.multiMatchPrice*-1);
		Invoke("LaunchMulti", 1f);
	}
	public void LaunchMulti()
	{
		matchData = FilesOperations.ReadNextMatchData();
		// The mode is written into the saved next-match data, which RewardedStats reads to choose
		// the multiplayer scene.
		matchData.gameMode = 6;
		FilesOperations.SaveNextMatchData(matchData);
		AnalyticsManager.instance.SendEvent("GameMode","Selected", "Multiplayer", -1);
		EventManager.CallShowLoading();
		SceneManager.LoadScene("2.0_Config-c#");
	}
}
