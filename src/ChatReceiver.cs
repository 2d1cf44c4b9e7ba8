/*
 * Shows one chosen emoticon on a panel. ShowMsg activates only the listed emoticon whose name
 * matches the given object's name and then opens the panel, and HideMsg closes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatReceiver : MonoBehaviour {
    [SerializeField]
    GameObject mPanel;

    public List<GameObject> emoticons;

    void Awake()
    {
        // The panel is always the first child, replacing any value set in the Inspector.
        mPanel = transform.GetChild(0).gameObject;
    }

    public void ShowMsg(GameObject g)
    {
        foreach (GameObject item in emoticons)
        {
            item.SetActive(item.name == g.name);
        }
        Debug.Log("Mostrando mensaje");
        mPanel.SetActive(true);
    }

    public void HideMsg()
    {
        mPanel.SetActive(false);
    }
}
