/*
 * Handles the update prompt's buttons. Forcing an update opens the app's store page, or shows a
 * connection popup when offline. Cancelling hides the optional prompt, sets the screen name back
 * to MainMenu and stores SkipUpdate.
 */
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;

public class ControlUpdating : MonoBehaviour
{
    public GameObject optionalUpdate;
    public GameObject ConnPopup;
    public void forceUpdateVersion()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Instantiate(ConnPopup, GameObject.Find("Canvas").transform);
            // The popup is found by its clone name right after it is created, then scaled up to
            // full size.
            GameObject.Find("ConnectionNotification(Clone)").transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
        }
        else 
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier + "&utm_source=allfreeapk.com");
        }
    }

    public void cancelUpdate()
    {
        optionalUpdate.transform.DOScale(new Vector3(0f, 0f, 0f), 0.02f);
        PlayerPrefs.SetString("ScreenName", "MainMenu");

        PlayerPrefs.SetInt("SkipUpdate", 1);
    }
}
