/*
 * Drives the emoticon picker and the AI's side of the chat. Each face button sends the player's
 * choice through ChatManager. A random AI profile, picked on enable, decides whether the AI reacts
 * to goals, answers the player, does both or does neither. Goal reactions and win messages draw
 * from fixed index ranges, so the emoticons list needs at least six entries: indices 0 to 2 after
 * player goals and CPU wins, and 3 to 5 after CPU goals and player wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class ChatSendMessage : MonoBehaviour {

    [Header("Faces")]
    public List<Button> emoticons;

    [Space]
    public GameObject tSelector;

    ChatManager cManager;
    GameObject fSelected;

    AIProfile aiProf;
    int aiProfInt;

    /// <summary>
    /// Keeps each button's lambda so OnDisable can remove exactly the listener it added; a newly
    /// created lambda would not match.
    /// </summary>
    Dictionary<Button, UnityAction> faceListeners = new Dictionary<Button, UnityAction>();

    void OnEnable()
    {
        cManager = FindObjectOfType<ChatManager>();
        foreach (Button _b in emoticons)
        {
            UnityAction listener = () => {
                SelectedFace(_b);
            };
            faceListeners[_b] = listener;
            _b.onClick.AddListener(listener);
        }
        InitAI();
    }

    void InitAI()
    {
        // Random.Range with int bounds excludes the upper one, so each value from 0 to 3 maps to
        // one profile and the default branch is not reached.
        aiProfInt = Random.Range(0, 4);
        switch (aiProfInt)
        {
            case 0:
                aiProf = AIProfile.NoAnswer;
                break;
            case 1:
                aiProf = AIProfile.OnlyAnswer;
                break;
            case 2:
                aiProf = AIProfile.OnGoals;
                break;
            case 3:
                aiProf = AIProfile.OnGoalsAndAnswer;
                break;
            default:
                break;
        }
        Debug.Log("Profile: " + aiProf.ToString());
    }

    void OnDisable()
    {
        foreach (Button _b in emoticons)
        {
            UnityAction listener;
            if (faceListeners.TryGetValue(_b, out listener))
                _b.onClick.RemoveListener(listener);
        }
        faceListeners.Clear();
    }

    void SelectedFace(Button _b)
    {
        iTween.MoveTo(tSelector.gameObject, iTween.Hash("x", _b.GetComponent<RectTransform>().localPosition.x, "time", 0.2f, "isLocal", true, "easeType", iTween.EaseType.easeInOutSine));
        tSelector.GetComponent<DOTweenAnimation>().DOPlay();
        fSelected = _b.gameObject;
        Send();
    }

    void Send()
    {
        cManager.Send(fSelected, true);
    }

    public void AfterGoalSend(bool isPlayerGoal)
    {
        // Only the OnGoals and OnGoalsAndAnswer profiles react to goals.
        if (aiProf == AIProfile.NoAnswer || aiProf == AIProfile.OnlyAnswer)
            return;
        int randFace = 0;
        randFace = isPlayerGoal ? Random.Range(0, 3) : Random.Range(3, 6);
        fSelected = emoticons[randFace].gameObject;
        cManager.Send(fSelected, false);
    }

    public void CheckForAnswer()
    {
        int rndFace = 0;
        // Only OnlyAnswer and OnGoalsAndAnswer answer the player, and any listed face may be
        // chosen.
        if (aiProf == AIProfile.NoAnswer || aiProf == AIProfile.OnGoals)
            return;

        rndFace = Random.Range(0, emoticons.Count);
        fSelected = emoticons[rndFace].gameObject;
        cManager.Send(fSelected, false);
    }

    public void CpuWins()
    {
        // Every profile except NoAnswer comments on the result, shown at once through
        // SendSuddenMsg.
        if (aiProf == AIProfile.NoAnswer)
            return;

        int randFace = 0;
        randFace = Random.Range(0, 3);
        fSelected = emoticons[randFace].gameObject;
        cManager.SendSuddenMsg(fSelected);
    }

    public void PlayerWins()
    {
        if (aiProf == AIProfile.NoAnswer)
            return;

        int randFace = 0;
        randFace = Random.Range(3, 6);
        fSelected = emoticons[randFace].gameObject;
        cManager.SendSuddenMsg(fSelected);
    }
}
