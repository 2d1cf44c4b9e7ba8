using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start of the game in the logo scene: once Adman reports it is ready, the menu is loaded.
/// </summary>
public class StartupManager : MonoBehaviour {
    void OnEnable()
    {
        EventManager.OnAdmanDone += LoadMenu;
    }

    void OnDisable()
    {
        EventManager.OnAdmanDone -= LoadMenu;
    }

    void LoadMenu()
    {
        SceneManager.LoadScene("2.0_Menu-c#");
    }
}
