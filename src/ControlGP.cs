/*
 * Drives the in-game screen: on the very first run it seeds the rating flags and switches to a
 * loading scene, and otherwise it opens the quit dialog, the pause menu or the shop on request.
 * Each opener spawns a panel, writes the new screen name to the ScreenName preference and dims the
 * pieces tagged MovingItem1 to MovingItem3 to a half-transparent grey. All but the shop also set
 * Time.timeScale to 0. The music and sound buttons flip preference flags, and OpenIGM reads those
 * flags to pick the matching button sprites.
 */
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlGP : MonoBehaviour
{
    public Sprite musicOn, musicOff, soundOn, soundOff;
    public GameObject IGMpanel, Shoppanel;
    // Quit dialog prefab, as on the main menu; its InitialHWPanel turns the pieces white again.
    public GameObject InitialHWPanel;
    public Transform parentTransform;
    public AudioClip sfxFeedback;

    /// <summary>
    /// Acts only while AlreadyPlayGame1 is unset, which reads as 0. It marks the game as played,
    /// resets isRate and isIgnoreRate to 0 so the rate popup in PostToFB can show, copies GameMode
    /// into GameMode1 and leaves for the LoadingClassic scene.
    /// </summary>
    private void Awake()
    {
        var firstTime = PlayerPrefs.GetInt("AlreadyPlayGame1");
        if (firstTime == 0)
        {
            PlayerPrefs.SetInt("AlreadyPlayGame1", 1);
            PlayerPrefs.SetInt("isRate", 0);
            PlayerPrefs.SetInt("isIgnoreRate", 0);
            PlayerPrefs.SetString("GameMode1", PlayerPrefs.GetString("GameMode"));
            SceneManager.LoadScene("LoadingClassic");
        }
    }

    void Update()
    {
        // The back key during play only, not over the pause, shop or revive panels.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetString("ScreenName").Equals("ActionPhase"))
        {
            Instantiate(InitialHWPanel, parentTransform);
            // Moving the screen name away from ActionPhase makes later Escape presses fail the
            // check above, so one press spawns only one dialog.
            PlayerPrefs.SetString("ScreenName", "QuitDialog");
            for (int i = 1; i <= 3; i++)
            {
                if (GameObject.FindWithTag("MovingItem" + i) != null)
                {
                    foreach (var x in GameObject.FindGameObjectWithTag("MovingItem" + i).GetComponentsInChildren<SpriteRenderer>())
                    {
                        // Renderer.material gives each renderer its own material instance, so the
                        // grey tint touches only these pieces and not the shared asset.
                        x.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                    }
                }
            }
            // Nothing in this class sets Time.timeScale back above 0.
            Time.timeScale = 0;
        }
    }

    public void OpenIGM()
    {
        // The scale tween targets the spawned panel, not the prefab asset IGMpanel.
        GameObject igm = Instantiate(IGMpanel, parentTransform);
        igm.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
        PlayerPrefs.SetString("ScreenName", "IGM");

        // control Music and sfx button
        if ((PlayerPrefs.GetInt("IsPlayBgMusic") == 1))
        {
            // GameObject.Find only sees active objects, so this lookup relies on the panel spawned
            // just above. Any value other than 1, including an unset key, shows the off sprite.
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOn;
            Debug.Log("a");
        }
        else
        {
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOff;
            Debug.Log("b");
        }

        if ((PlayerPrefs.GetInt("IsPlaySoundSfx") == 1))
        {
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOn;
            Debug.Log("c");
        }
        else
        {
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOff;
            Debug.Log("d");
        }

        if (GameObject.FindWithTag("MovingItem1") != null)
        {
            foreach (var x in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                x.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        if (GameObject.FindWithTag("MovingItem2") != null)
        {
            foreach (var x in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
            {
                x.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        if (GameObject.FindWithTag("MovingItem3") != null)
        {
            foreach (var x in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
            {
                x.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        Time.timeScale = 0;
    }

    /// <summary>
    /// Toggles the IsPlayBgMusic flag, where 1 means on and any other value counts as off, so the
    /// first press with the key unset starts the music and stores 1. The button is found by name,
    /// so BtnMusic must be active in the scene, as it is once OpenIGM has run.
    /// </summary>
    public void ControlBgMusic()
    {
        // stop music
        if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
        {
            SoundManager.instance.StopMusic();
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOff;
            PlayerPrefs.SetInt("IsPlayBgMusic", 0);
        }
        else
        {
            SoundManager.instance.PlayMusic();
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOn;
            PlayerPrefs.SetInt("IsPlayBgMusic", 1);
        }
    }

    /// <summary>
    /// Same toggle for IsPlaySoundSfx. The feedback clip plays only when switching on, before the
    /// flag is stored as 1.
    /// </summary>
    public void ControlSoundSfx()
    {
        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
        {
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOff;
            PlayerPrefs.SetInt("IsPlaySoundSfx", 0);
        }
        else
        {
            SoundManager.instance.Play1Song(sfxFeedback);
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOn;
            PlayerPrefs.SetInt("IsPlaySoundSfx", 1);
        }
    }

    public void OpenShop()
    {
        // The shop is parented to the object named Canvas rather than to parentTransform, and
        // unlike OpenIGM the time scale is left running.
        Instantiate(Shoppanel, GameObject.Find("Canvas").transform);
        PlayerPrefs.SetString("ScreenName", "Shop");

        // As in OpenIGM, a tray slot can be empty mid-turn, so each tag is checked before use.
        if (GameObject.FindWithTag("MovingItem1") != null)
        {
            foreach (var x in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                x.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        if (GameObject.FindWithTag("MovingItem2") != null)
        {
            foreach (var x in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
            {
                x.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        if (GameObject.FindWithTag("MovingItem3") != null)
        {
            foreach (var x in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
            {
                x.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }
        
        // Records a Facebook app event each time the shop opens.
        FB.LogAppEvent("open_shop_AP");
    }
}
