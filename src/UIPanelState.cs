/*
 * Reports this object to EventManager as opened on every enable and as closed on every disable.
 */
using UnityEngine;

public class UIPanelState : MonoBehaviour {
    private void OnEnable()
    {
        EventManager.CallCanvasPanelOpened(gameObject);
    }

    private void OnDisable()
    {
        EventManager.CallCanvasPanelClosed(gameObject);
    }
}
