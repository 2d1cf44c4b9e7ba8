/*
 * Lets the player pick a language, which also sets the default player name. In the menu scene,
 * Start reloads the player file through SerializationManager, saves it back and wires the two
 * language buttons. SavePlayerName hides the locker, stores the name, switches the language,
 * raises the name-complete event and then reloads the menu. Outside the menu scene the buttons are
 * not wired here; saving starts from fresh player data and shows the loading panel instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OnEnableShowName : MonoBehaviour {
    public GameObject loadingPanel;
    public GameObject namePanelLocker;
    public Button btnSpanish;
    public Button btnEnglish;

    [SerializeField] SavedPlayerData spd;
    int playerCoins;


    /* Use this for initialization */
    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "2.0_Menu-c#")
        {
            spd = (SavedPlayerData)SerializationManager.ReadFileObject("ScslPlayerData", null);
            FilesOperations.SavePlayerData(spd);

            // Spanish passes 2 and English 1; SavePlayerName treats 1 as English ("You") and any
            // other value as Spanish ("Tú").
            btnSpanish.onClick.AddListener(() => SavePlayerName(2));
            btnEnglish.onClick.AddListener(() => SavePlayerName(1));
        }
        else
            return;
    }

    void ActivatePanel()
    {
        namePanelLocker.SetActive(true);
    }

    void SavePlayerName(int userLang)
    {
        namePanelLocker.SetActive(false);
        btnSpanish.onClick.RemoveListener(() => SavePlayerName(2));
        btnEnglish.onClick.RemoveListener(() => SavePlayerName(1));

        if(SceneManager.GetActiveScene().name != "2.0_Menu-c#")
        {
            // Outside the menu, the data starts from a new SavedPlayerData, and the name is also
            // kept in PlayerPrefs.
            spd = new SavedPlayerData();
            spd.playerName = userLang == 1 ? "You" : "Tú";
            PlayerPrefs.SetString("PlayerName", spd.playerName);
            FilesOperations.SavePlayerData(spd);
        }
        else
        {
            // The saved data is read again, so what was earned since the menu opened is kept, and
            // the name follows the language chosen.
            spd = FilesOperations.ReadSavedPlayerData();
            spd.playerName = userLang == 1 ? "You" : "Tú";
            FilesOperations.SavePlayerData(spd);
        }
        SentencesReader.instance.ChangeDefaultLanguage(userLang);
        EventManager.CallNameComplete();

        if (SceneManager.GetActiveScene().name != "2.0_Menu-c#")
        {
            loadingPanel.SetActive(true);
        }
        else
        {
            // Reloading the menu scene rebuilds it after the language change.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
