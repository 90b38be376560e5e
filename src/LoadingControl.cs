using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The LoadingClassic scene: opens the board scene named by GameMode. The first game goes through
/// the tutorial once: ControlGP sends it back here after setting AlreadyPlayGame1, and the
/// tutorial's exits restore GameMode from GameMode1 and come back here.
/// </summary>
public class LoadingControl : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetInt("AlreadyPlayGame1") == 1 && PlayerPrefs.GetInt("TutorialShown") == 0)
        {
            PlayerPrefs.SetInt("TutorialShown", 1);
            SceneManager.LoadScene("Tutorial");
        }
        else
        {
            SceneManager.LoadScene(PlayerPrefs.GetString("GameMode"));
        }
    }
}
