/*
 * Button component that, while enabled, shows the loading screen and loads the fake multiplayer
 * scene on click. Awake takes the Button on the same object, so one must be attached there before
 * OnEnable adds the listener.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TempMenu : MonoBehaviour {
    Button btnFakeMulti;

    void Awake()
    {
        btnFakeMulti = GetComponent<Button>();
    }

    void OnEnable()
    {
        btnFakeMulti.onClick.AddListener(OnBtnFakeSelected);
    }

    void OnDisable()
    {
        btnFakeMulti.onClick.RemoveListener(OnBtnFakeSelected);
    }

    void OnBtnFakeSelected()
    {
        EventManager.CallShowLoading();
        SceneManager.LoadScene("2.0_FakeMultiplayer-c#");
    }
}
