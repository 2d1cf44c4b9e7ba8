/*
 * Holds the photo and name UI of a user entry. On Awake it takes the first RawImage and Text found
 * on this object or its children, replacing any Inspector values.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerUserData : MonoBehaviour {
    public RawImage userPhoto;
    public Text userName;

    void Awake()
    {
        userPhoto = GetComponentInChildren<RawImage>();
        userName = GetComponentInChildren<Text>();
    }
}
