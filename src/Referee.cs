using System.Collections;
using UnityEngine;

//handles all referee logic in the scene
public class Referee : MonoBehaviour
{
	//sound fx for the referee moves
	[Header ("Sound FX")]
	public AudioClip startSfx, faultSfx, endSfx;
	//whistle optional sound fx
	public GameObject whistleFx;
	//path to follow for the referee to return
	[Space]
	public Transform[] returnPath;
	public Transform[] toCenterPath;
	//end referee position
	[HideInInspector]
	public bool refEnds;
	AudioSource refereeSfx;
	GlobalGameManager ggm;
	//vectors to point out referee position
	Vector3 refereeOriginalPosition;
	Vector3 refereeCenterPosition;
	/// <summary>
	/// animComplete is set true by AnimComplete, when the iTween path ends, or by FoulOut when the
	/// game is over and no path runs.
	/// </summary>
	bool toCenter, animComplete;

	void Awake ()
	{
		//find GlobalGameManager
		ggm = FindObjectOfType<GlobalGameManager> ();
		//retrieve the referee original position
		refereeOriginalPosition = transform.position;
		//set a fix position on the central circle
		refereeCenterPosition = new Vector3 (0.0f, 2.47f, -0.7f);
		//associate the AudioSource component of the referee to a variable
		refereeSfx = GetComponent<AudioSource> ();
	}

	void OnEnable ()
	{
		//subscribe RefereeToTheCenter method to the OnRefereeMoveCenter event
		EventManager.OnRefereeMoveCenter -= RefereeToTheCenter;
		// Removing first does nothing when not yet subscribed, and keeps each handler attached
		// once if OnEnable runs again, so one event never fires a handler twice.
		EventManager.OnRefereeMoveCenter += RefereeToTheCenter;
		//subscribe RefereeToOriginal method to the OnRefereeMoveAway event
		EventManager.OnRefereeMoveAway -= RefereeToOriginal;
		EventManager.OnRefereeMoveAway += RefereeToOriginal;
		//subscribe Foul method to the OnFoul event
		EventManager.OnFoul -= Foul;
		EventManager.OnFoul += Foul;
	}

	void OnDisable ()
	{
		//unsubscribe from events
		EventManager.OnRefereeMoveCenter -= RefereeToTheCenter;
		EventManager.OnRefereeMoveAway -= RefereeToOriginal;		
		EventManager.OnFoul -= Foul;
	}

	//method subscribed to the OnFoul event
	void Foul (bool _isPlayerFault)
	{
		//plays the foul sound
		refereeSfx.PlayOneShot (faultSfx);
		//informs the GlobalGameManager that a foul was detected, and whether it was a player fault or not
		ggm.FoulDetected (_isPlayerFault);
	}

	//method subscribed to the OnRefereeMoveCenter event
	void RefereeToTheCenter ()
	{
		//updates the boolean used to tell the referee the direction in which he has to move
		toCenter = true;
	}

	//method subscribed to the OnRefereeMoveAway event
	void RefereeToOriginal ()
	{
		//updates the boolean used to tell the referee the direction in which he has to move
		toCenter = false;
	}

	//coroutine used to move the referee to the center of the pitch
	IEnumerator ToTheCenter ()
	{
		// elapsedTime is the Lerp factor. Dividing deltaTime by 1.8 makes the loop last about 1.8
		// seconds; at 60 fps each frame adds about 0.0093.
		float elapsedTime = 0.0f;

		while (elapsedTime < 1.0f) 
		{
			elapsedTime += Time.deltaTime / 1.8f;
			// Lerping from the current position with a growing factor covers a larger share of the
			// remaining gap each frame, so the walk slows near the end. The last pass has a factor
			// of at least 1, which lands exactly on the center.
			transform.position = Vector3.Lerp (transform.position, refereeCenterPosition, elapsedTime);
			yield return new WaitForEndOfFrame ();
		}

		//when coming back on the center, the referee plays his whistle
		whistleFx.SetActive (true);
	}

	//coroutine used to move the referee out of the pitch
	IEnumerator ToOriginal ()
	{
		float elapsedTime = 0.0f;

		//referee's whistle is off
		whistleFx.SetActive (false);

		while (elapsedTime < 1.0f) 
		{
			//lerp method
			elapsedTime += Time.deltaTime / 0.8f;
			// This starts from the fixed center, not the current position, so the walk is linear
			// over about 0.8 seconds and begins on the line from the center.
			transform.position = Vector3.Lerp (refereeCenterPosition, refereeOriginalPosition, elapsedTime);
			yield return new WaitForEndOfFrame ();
		}
	}

	//method to launch the referee animation
	public IEnumerator LaunchAnimation (bool _toCenter)
	{
		//default tells the referee has not reached his destination
		refEnds = false;
		//updates the destination he will have to reach
		toCenter = _toCenter;
		//default tells the referee the animation is not complete
		animComplete = false;

		// we check in which direction we have to move the referee
		if (toCenter)
			FoulIn ();

		else
			FoulOut ();
		
		//we check the status of the animation while it's not complete
		while (!animComplete)
			yield return new WaitForEndOfFrame ();

		//if the animation is complete, we wait for half secon so the referee doesn't move too fast
		yield return new WaitForSeconds (0.5f);
		//we tell the referee he has reached his destination / can move again on the scene
		refEnds = true;
	}

	//method called if the game is over
	public void EndOfGame ()
	{
		//updates the direction of the movement
		toCenter = true;
		//launches the referee movement 
		iTween.ShakePosition (gameObject, iTween.Hash (
			"time", 0.8f,
			"amount", new Vector3 (0.5f, 0.3f, 0f),
			"onCompleteTarget", gameObject,
			"onComplete", "Move"));
		//plays the end whistle sound fx
		PlaySound (endSfx);
		whistleFx.SetActive (true);
	}

	//method called if the score is a FOUL IN situation
	public void FoulIn ()
	{
		//updates the referee moves
		refEnds = false;
		toCenter = true;
		//launches the referee movement 
		iTween.ShakePosition (gameObject, iTween.Hash (
			"time", 0.8f,
			"amount", new Vector3 (0.5f, 0.3f, 0f),
			"onCompleteTarget", gameObject,
			"onComplete", "Move"));
		//plays the foul sound fx
		PlaySound (faultSfx);
	}

	//method called if the score is a FOUL OUT situation
	public void FoulOut ()
	{
		//avoids the referee a last-minute movement, and lets LaunchAnimation end without it
		if (GlobalGameManager.gameIsFinished) {
			animComplete = true;
			return;
		}

		//updates the referee moves
		refEnds = false;
		toCenter = false;

		//launches the refere movement
		iTween.ShakePosition (gameObject, iTween.Hash (
			"time", 0.8f,
			"amount", new Vector3 (0.2f, 0.1f, 0f),
			"onCompleteTarget", gameObject,
			"onComplete", "Move"));
	
		//plays the start whistle sound fx
		PlaySound (startSfx);
	}

	//iTween launch for referee's movements
	void Move ()
	{
		// Called by name from the ShakePosition onComplete, so renaming it breaks the chain.
		// toCenter is read here, after the 0.8-second shake, so the value at that moment picks the
		// path.
		iTween.MoveTo (gameObject, iTween.Hash (
			"path", toCenter ? toCenterPath : returnPath,
			"time", 1.5f,
			"easeType", iTween.EaseType.linear,
			"onCompleteTarget", gameObject,
			"onComplete", "AnimComplete"));
    }

	//universal sound fx method
	void PlaySound (AudioClip _clip)
	{
		//sound fx is played from referee's source
		refereeSfx.PlayOneShot (_clip);
		//every referee movement is a whistle
		whistleFx.SetActive (true);
	}

	/// <summary>
	/// Called by name from the MoveTo onComplete. Setting animComplete releases the wait loop in
	/// LaunchAnimation.
	/// </summary>
	void AnimComplete ()
	{
		//tells the referee has finished his movement
		refEnds = true;
		whistleFx.SetActive (false);
		animComplete = true;
	}
}
