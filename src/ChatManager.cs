/*
 * Runs the in-match emoticon chat. A player pick or an AI reply comes in through Send, the face
 * appears on the player's or the AI's ChatReceiver after a delay, and it is hidden 1.5 seconds
 * later. A hidden player message then asks for an AI answer. Goal and win events are passed to the
 * ChatSendMessage on chatLocker, which decides whether the AI speaks. The delayed Invoke calls
 * read the shared isPlayer and fSelected fields when they fire, so a new Send before the previous
 * message is hidden changes which receiver they use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;

public class ChatManager : MonoBehaviour {
    public Button btnOpenChat;
    public GameObject chatLocker;

    public ChatReceiver mPlayerReceiver;
    public ChatReceiver mAIReceiver;

    GameObject fSelected;

    NextMatchData nmd;

    bool isPlayer;

    void OnEnable()
    {
        EventManager.OnGoal += CheckSend;
        EventManager.OnCpuWins += CpuWins;
        EventManager.OnPlayerWins += PlayerWins;
        // Only game mode 6 keeps the chat. In any other mode the button is hidden and the
        // component disables itself, which runs OnDisable and removes the subscriptions just
        // added.
        nmd = FilesOperations.ReadNextMatchData();
        btnOpenChat.onClick.AddListener(ShowChatGroup);
        if (nmd.gameMode != 6)
        {
            btnOpenChat.gameObject.SetActive(false);
            enabled = false;
        }
    }

    void OnDisable()
    {
        EventManager.OnGoal -= CheckSend;
        EventManager.OnCpuWins -= CpuWins;
        EventManager.OnPlayerWins -= PlayerWins;
        btnOpenChat.onClick.RemoveListener(ShowChatGroup);
    }

    void ShowChatGroup()
    {
        chatLocker.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlayForward();
        chatLocker.GetComponent<Button>().interactable = true;
    }

    public void Send(GameObject tFace, bool _isPlayer = true)
    {
        float tTime = 0;
        isPlayer = _isPlayer;
        fSelected = tFace;
        Debug.Log("Enviada carita: " + tFace.name + " isPlayer: " + isPlayer);
        // Reverses what ShowChatGroup did: the picker tween plays backwards and the locker button
        // stops responding.
        chatLocker.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlayBackwards();
        chatLocker.GetComponent<Button>().interactable = false;
        // The player's own face shows after a fixed 1.2 seconds, while an AI face waits a random 1
        // to 4 seconds.
        tTime = isPlayer ? 1.2f : Random.Range(1f, 4f);
        Invoke("ShowMsg", tTime);
    }

    void ShowMsg()
    {
        if (isPlayer) {
            mPlayerReceiver.ShowMsg(fSelected);
        } else {
            mAIReceiver.ShowMsg(fSelected);
        }
        Invoke("HideMsg", 1.5f);
    }

    /// <summary>
    /// Shows an AI face at once, skipping the delay and the picker animation. Because isPlayer is
    /// false, HideMsg will not request an answer.
    /// </summary>
    public void SendSuddenMsg(GameObject tFace)
    {
        isPlayer = false;
        fSelected = tFace;
        mAIReceiver.ShowMsg(fSelected);
        Invoke("HideMsg", 1.5f);
    }

    void HideMsg()
    {
        if (isPlayer) {
            mPlayerReceiver.HideMsg();
        } else {
            mAIReceiver.HideMsg();
        }
        // Only a hidden player message leads to CheckAnswer, so AI messages never chain into more
        // AI replies.
        if(isPlayer)
            Invoke("CheckAnswer", 1.5f);
    }

    void CheckSend(bool isPlayerGoal)
    {
        chatLocker.GetComponent<ChatSendMessage>().AfterGoalSend(isPlayerGoal);
    }

    void CheckAnswer()
    {
        chatLocker.GetComponent<ChatSendMessage>().CheckForAnswer();
    }

    void CpuWins()
    {
        chatLocker.GetComponent<ChatSendMessage>().CpuWins();
    }

    void PlayerWins()
    {
        chatLocker.GetComponent<ChatSendMessage>().PlayerWins();
    }
}
