/*
 * Shows a modal message with a title and a description when the event hub asks for one, and hides
 * it when the full-screen locker button is clicked or a hide event arrives. A message raised
 * through the shop variant sets a flag, so the hide that follows also sends the player to the shop
 * scene with panel index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MessagesManager : MonoBehaviour 
{
	#region StandardMessage
	[Header("Standard Messages")]
	public GameObject messagesLocker;
	public Text titleLabel;
	public Text descLabel;
	/// <summary>
	/// Set only by ShowMessageAndShop and used up by the next HideMessage, whichever way that hide
	/// is triggered.
	/// </summary>
	private bool      goToShop;

	#endregion
	private void OnEnable()
	{
		messagesLocker.GetComponent<Button>().onClick.AddListener(HideMessage);
		// Removing before adding keeps at most one subscription of this instance on each event.
		EventManager.OnShowMessage 		-= ShowMessage;
		EventManager.OnShowMessage 		+= ShowMessage;
		EventManager.OnShowMessageAndShop -= ShowMessageAndShop;
		EventManager.OnShowMessageAndShop += ShowMessageAndShop;
		EventManager.OnHideMessage 		-= HideMessage;
		EventManager.OnHideMessage 		+= HideMessage;
		
	}
	private void OnDisable()
	{
		messagesLocker.GetComponent<Button>().onClick.RemoveListener(HideMessage);
		EventManager.OnShowMessage 		-= ShowMessage;
		EventManager.OnShowMessageAndShop -= ShowMessageAndShop;
		EventManager.OnHideMessage 		-= HideMessage;
	}
	private void ShowMessage(string _title, string _desc)
	{
		titleLabel.text = _title;
		descLabel.text 	= _desc;
		messagesLocker.SetActive(true);
	}
	private void ShowMessageAndShop(string _title, string _desc)
	{
		titleLabel.text = _title;
		descLabel.text 	= _desc;
		goToShop 		= true;
		messagesLocker.SetActive(true);
	}
	private void HideMessage()
	{
		messagesLocker.SetActive(false);
		if(goToShop)
		{
			// Cleared before the jump, so a later plain message is not sent to the shop as well.
			goToShop = false;
			GoToShop(1);
		}
	}
	private void GoToShop(int pIdx)
	{
		// The panel index is written to file before the scene load begins.
		FilesOperations.SaveGotoPanelByIndex(pIdx);
		EventManager.CallShowLoading();
		SceneManager.LoadScene("2.0_Shop-c#");
	}
}
