using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu: the mode buttons, and the quit dialog on the back key.
/// </summary>
public class MainMenuControl : MonoBehaviour
{
    // Quit dialog prefab; its InitialHWPanel closes it again.
    public GameObject InitialHWPanel;

    void Awake()
    {
        // "MainMenu" as GameMode tells InitialHWPanel there are no pieces to restore.
        PlayerPrefs.SetString("GameMode", "MainMenu");
        PlayerPrefs.SetString("ScreenName", "MainMenu");
    }

    void Update()
    {
        // Only while no other panel is open over the menu.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetString("ScreenName").Equals("MainMenu"))
        {
            Instantiate(InitialHWPanel, GameObject.Find("Canvas").transform);
            Time.timeScale = 0;
            PlayerPrefs.SetString("ScreenName", "QuitDialog");
        }
    }

    /// <summary>
    /// Mode buttons: "Classic", "Survival" or "TimeAttack".
    /// </summary>
    public void PlayGame(string mode)
    {
        PlayerPrefs.SetString("GameMode", mode);
        SceneManager.LoadScene("LoadingClassic");
    }
}
