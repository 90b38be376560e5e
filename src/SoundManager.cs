/*
 * Keeps music and sound-effect on/off preferences in PlayerPrefs and applies them to two
 * AudioSources and to the images of the scene objects named BtnMusic and BtnSound. Awake seeds any
 * missing preference keys, registers the first instance as the shared static one that survives
 * scene loads, then starts music and sets both button sprites from the stored values. The toggle
 * methods flip a preference, swap the matching sprite and start or stop playback. The
 * effect-playing methods read the effects preference on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioSource soundEff;

    public AudioSource musicLoop;

    public Sprite musicOn;
    public Sprite musicOff;

    public Sprite soundOn;
    public Sprite soundOff;

    private void Awake()
    {
        // Music and effects both default to on, so a first run plays audio; keys already stored
        // are left as they are.
        if(!PlayerPrefs.HasKey("IsPlayBgMusic"))
        {
            PlayerPrefs.SetInt("IsPlayBgMusic", 1);
        }
        
        if(!PlayerPrefs.HasKey("IsPlaySoundSfx"))
        {
            PlayerPrefs.SetInt("IsPlaySoundSfx", 1);
        }

        if (!PlayerPrefs.HasKey("StopMusic"))
        {
            PlayerPrefs.SetInt("StopMusic", 0);
        }

        // Only the first instance is stored and kept across scene loads; a later one is not stored
        // but still runs the rest of Awake.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
        {
            musicLoop.Play();
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOn;
        }
        else
        {
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOff;
        };

        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
        {
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOn;
        }
        else
        {
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOff;
        }
    }

    public void PlaySingle(AudioClip clip)
    {
        // PlayOneShot layers the clip over whatever soundEff is playing and leaves its assigned
        // clip unchanged.
        if(PlayerPrefs.GetInt("IsPlaySoundSfx") == 1 )
        {
            soundEff.PlayOneShot(clip);
        }
    }

    public void Play1Song(AudioClip clip)
    {
        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
        {
            // Assigning the clip and calling Play cuts off anything soundEff was playing, unlike
            // PlaySingle.
            soundEff.clip = clip;
            soundEff.Play();
        }
    }

    public void ControlBgMusic()
    {
        Debug.Log("sound");

        // Only a stored 1 counts as on; any other value takes the else branch and turns music on.
        if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
        {
            musicLoop.Stop();
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOff;
            PlayerPrefs.SetInt("IsPlayBgMusic", 0);
        }
        else
        {
            musicLoop.Play();
            GameObject.Find("BtnMusic").GetComponent<Image>().sprite = musicOn;
            PlayerPrefs.SetInt("IsPlayBgMusic", 1);
        }
        
    }

    public void ControlSoundSfx()
    {
        // Switching effects off does not stop a sound already playing; it only blocks later
        // PlaySingle and Play1Song calls.
        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
        {
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOff;
            PlayerPrefs.SetInt("IsPlaySoundSfx", 0);
        }
        else
        {
            soundEff.Play();
            GameObject.Find("BtnSound").GetComponent<Image>().sprite = soundOn;
            PlayerPrefs.SetInt("IsPlaySoundSfx", 1);
        }
    }

    /// <summary>
    /// Stops music without changing the saved preference or the button sprite.
    /// </summary>
    public void StopMusic()
    {
        musicLoop.Stop();
        
    }

    public void PlayMusic()
    {
        musicLoop.Play();
    }
}
