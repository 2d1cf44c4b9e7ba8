using UnityEngine;
using UnityEngine.UI;

//manage the cards that the referee shows to the player
public class RefereeCards : MonoBehaviour
{
	//the locker is used to disable the cards by default and put it on Front of UI
	public GameObject refCardLocker;
	//referee card image
	public Image refCardImage;
	//card sprites
	public Sprite refYellowCard, refRedCard;

	void OnEnable ()
	{
		//subscribe to the Event
		EventManager.OnShowCard -= ShowCard;
		// Removing before adding keeps ShowCard subscribed once even if OnEnable runs twice, so
		// one event shows one card.
		EventManager.OnShowCard += ShowCard;
	}

	/// <summary>
	/// While disabled, OnShowCard events no longer reach ShowCard, so no card is shown.
	/// </summary>
	void OnDisable ()
	{
		//unsubscribe from the events
		EventManager.OnShowCard -= ShowCard;
	}

	//method subscribed to the "OnShowCard" event
	void ShowCard (int _faults)
	{
		//enables the card object
		refCardLocker.SetActive (true);

		//if the amount of fault is equal to the foulLimit, the referee shows a yellow card
		if (_faults == GlobalConfiguration.foulsLimit)
			refCardImage.sprite = refYellowCard;

		//otherwise the referee shows a red card
		else
			refCardImage.sprite = refRedCard;
		
		//card animation
		iTween.MoveFrom (refCardImage.gameObject, iTween.Hash (
			"delay", 1f,
			"time", 0.6f,
			"y", -600,
			"onCompleteTarget", gameObject,
			"onComplete", "DeactivateObject"));
	}

	//card disappearing
	void DeactivateObject ()
	{
		//invoke the Hide method
		Invoke ("Hide", 2f);
	}

	//hide the card
	void Hide ()
	{
		//disable the card object
		refCardLocker.SetActive (false);
	}
}
