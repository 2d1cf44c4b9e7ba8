/*
 * Turns a click on this arrow button into the EventManager arrow event for its selector kind,
 * passing which player's selector the arrow belongs to and its direction.
 */
using UnityEngine;
using UnityEngine.UI;
public class SelectionArrows : MonoBehaviour { 

	public enum SelectorType { 
		Group=0,
		Team=1,
		Formation=2,
		Stadium=3};
	public SelectorType selType;
	public bool isPlayerOne; 
	/// <summary>
	/// if Is Right is TRUE -> then Right ARROW;
	/// </summary>
	public bool isRight; 

	#region Unity Events
	void OnEnable () 
	{
		// Added in OnEnable and removed in OnDisable, so a disabled arrow raises nothing.
		GetComponent<Button>().onClick.AddListener(LaunchEvent);
	}
	private void OnDisable()
	{
		GetComponent<Button>().onClick.RemoveListener(LaunchEvent);
	}
	#endregion
	/// <summary>
	/// Each selector kind raises its own event, and both flags are passed on unchanged.
	/// </summary>
	public void LaunchEvent() {
		switch(selType) {
			case SelectorType.Group:
				EventManager.CallGroupArrowClicked(isPlayerOne, isRight);
				break;
			case SelectorType.Team:
				EventManager.CallTeamArrowClicked(isPlayerOne, isRight);
				break;
			case SelectorType.Formation:
				EventManager.CallFormArrowClicked(isPlayerOne, isRight);
				break;
			case SelectorType.Stadium:
				EventManager.CallStadiumArrowClicked(isPlayerOne, isRight);
				break;
		}
	}
}
