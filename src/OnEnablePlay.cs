/*
 * Invokes an Inspector-configured UnityEvent each time this component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnablePlay : MonoBehaviour {

	//Enable component event.
	[System.Serializable]
	public class EnableEvent : UnityEvent {}
	
	public EnableEvent OnEnableThis;

	void OnEnable ()
	{
		OnEnableThis.Invoke();
	}
}
