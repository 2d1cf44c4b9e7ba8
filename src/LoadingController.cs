/*
 * Shows or hides a child object named "Loading" when EventManager raises its show or hide loading
 * events, and listens only while the component is enabled.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour {

	private GameObject loadingMessage;

	void Awake() {
		loadingMessage = transform.GetComponent<RectTransform> ().Find ("Loading").gameObject;
	}

	void OnEnable() {
		// Unsubscribing first means a repeated enable cannot register Show or Hide twice.
		EventManager.OnShowLoading -= Show;
		EventManager.OnShowLoading += Show;

		EventManager.OnHideLoading -= Hide;
		EventManager.OnHideLoading += Hide;
	}
	
	void OnDisable() {
		EventManager.OnShowLoading -= Show;
		EventManager.OnHideLoading -= Hide;
	}

	private void Show() {
		loadingMessage.SetActive (true);
	}

	private void Hide() {
		loadingMessage.SetActive (false);
	}
}
