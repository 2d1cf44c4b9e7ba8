using UnityEngine;
using EasyMobile;

/// <summary>
/// Menu service buttons: the more games page set in the inspector, and signing the local player
/// in or out of the game services.
/// </summary>
public class ButtonServices : MonoBehaviour {
    public string moreGamesUrl = string.Empty;

    public void ButtonMoreGames()
    {
        Application.OpenURL(moreGamesUrl);
    }

    public void ButtonLogInOut()
    {
        if (GameServices.IsInitialized())
            GameServices.SignOut();
        else
            GameServices.Init();
    }
}
