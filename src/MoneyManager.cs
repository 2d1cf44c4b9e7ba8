/*
 * Keeps the soft and hard coin balance labels in step with saved player data and applies pending
 * coin changes. Each currency works through a pending amount in the saved data. AddSoftCoins or
 * AddHardCoins writes that amount, and the matching ValueChanges method adds it to the balance,
 * zeroes it, saves, and shows the change in a delta label. An instance subscribes to, and applies,
 * only the currencies whose balance label is assigned. It also applies any amount still pending
 * 1.5 seconds after it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour 
{
	public Text currentScValueLabel;
	public Text currentHcValueLabel;
	[Space]
	public Text deltaScValueLabel;
	public Text deltaHcValueLabel;

	private SavedPlayerData spd;
	/// <summary>
	/// Shared by both currencies, so it holds whichever change was applied last.
	/// </summary>
	private int 		   	deltaValue;
	private bool            hasToLaunchMessage;
	private bool            isHardCoins;

	#region Unity Events
	private void OnEnable()
	{
		spd = FilesOperations.ReadSavedPlayerData();
		if(currentScValueLabel != null)
		{
			currentScValueLabel.text = spd.playerSoftCoins.ToString("N0");
			// Removing before adding keeps at most one subscription of this instance.
			EventManager.OnSoftCoinsValueChanges -= SoftCoinsValueChanges;
			EventManager.OnSoftCoinsValueChanges += SoftCoinsValueChanges;
			EventManager.AddSoftCoins -= AddSoftCoins;
			EventManager.AddSoftCoins += AddSoftCoins;
		}
		if(currentHcValueLabel != null)
		{
			currentHcValueLabel.text = spd.playerHardCoins.ToString("N0");
			EventManager.OnHardCoinsValueChanges -= HardCoinsValueChanges;
			EventManager.OnHardCoinsValueChanges += HardCoinsValueChanges;
			EventManager.AddHardCoins -= AddHardCoins;
			EventManager.AddHardCoins += AddHardCoins;
		}

		Invoke("CheckForCoins", 1.5f);
	}
	private void CheckForCoins()
	{
		spd = FilesOperations.ReadSavedPlayerData();
		hasToLaunchMessage = false;
		// Only the currencies this instance shows are applied; the others wait for their own.
		if(currentScValueLabel != null && spd.addedPlayerSoftCoins != 0)
		{
			SoftCoinsValueChanges();
		}
		if(currentHcValueLabel != null && spd.addedPlayerHardCoins != 0)
		{
			HardCoinsValueChanges();
		}
	}
	private void OnDisable()
	{
		if(currentScValueLabel != null)
		{
			EventManager.OnSoftCoinsValueChanges -= SoftCoinsValueChanges;
			EventManager.AddSoftCoins -= AddSoftCoins;
		}
		if(currentHcValueLabel != null)
		{
			EventManager.OnHardCoinsValueChanges -= HardCoinsValueChanges;
			EventManager.AddHardCoins -= AddHardCoins;
		}
	}
	#endregion

	#region Update Coins Delta
	private void SoftCoinsValueChanges()
	{
		spd = FilesOperations.ReadSavedPlayerData();
		currentScValueLabel.text = spd.playerSoftCoins.ToString("N0");

		// Example: a balance of 1,000 with 250 pending first shows 1,000, then the delta label
		// reads 250 and the balance becomes 1,250. A negative pending amount spends coins the same
		// way.
		deltaValue = spd.addedPlayerSoftCoins;
		deltaScValueLabel.text = deltaValue.ToString("N0");
		deltaScValueLabel.gameObject.SetActive(true);
		spd.playerSoftCoins += deltaValue;
		// Zeroing the pending amount before saving stops CheckForCoins or a later call from
		// applying it a second time.
		spd.addedPlayerSoftCoins = 0;
		FilesOperations.SavePlayerData( spd );

		currentScValueLabel.text = spd.playerSoftCoins.ToString("N0");
		Invoke("LaunchMessage", 2f);
	}

	private void HardCoinsValueChanges()
	{
		spd = FilesOperations.ReadSavedPlayerData();
		currentHcValueLabel.text = spd.playerHardCoins.ToString("N0");

		deltaValue = spd.addedPlayerHardCoins;
		deltaHcValueLabel.text = deltaValue.ToString("N0");
		deltaHcValueLabel.gameObject.SetActive(true);
		spd.playerHardCoins += deltaValue;
		spd.addedPlayerHardCoins = 0;
		FilesOperations.SavePlayerData( spd );

		currentHcValueLabel.text = spd.playerHardCoins.ToString("N0");
		isHardCoins = true;
		Invoke("LaunchMessage", 2f);
	}

	private void LaunchMessage()
	{
		if(!hasToLaunchMessage)
			return;
		if(!isHardCoins)
		{
			EventManager.CallShowMessage(
				SentencesReader.instance.Translation(35,-1),
				SentencesReader.instance.Translation(36,-1) + deltaValue.ToString("N0") 
				+ SentencesReader.instance.Translation(37,-1));
		} else 
		{
			EventManager.CallShowMessage(
				SentencesReader.instance.Translation(35,-1),
				SentencesReader.instance.Translation(36,-1) + deltaValue.ToString("N0") 
				+ SentencesReader.instance.Translation(37,-1));
		}
		// Both flags are reset after each run.
		hasToLaunchMessage = false;
		isHardCoins = false;
	}
	private void AddSoftCoins(int amount)
	{
		if(amount == 0)
			return;
		spd = FilesOperations.ReadSavedPlayerData();
		// The pending amount is overwritten, not added to, and is applied at once, so this amount
		// replaces any amount that was not yet applied.
		spd.addedPlayerSoftCoins = amount;
		FilesOperations.SavePlayerData( spd );
		SoftCoinsValueChanges();
	}
	private void AddHardCoins(int amount)
	{
		if(amount == 0)
			return;
		spd = FilesOperations.ReadSavedPlayerData();
		spd.addedPlayerHardCoins = amount;
		FilesOperations.SavePlayerData( spd );
		HardCoinsValueChanges();
	}
	#endregion
}
