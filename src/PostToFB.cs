/*
 * Decides at game over whether to show a Facebook share popup or a rate-the-app popup, and handles
 * their buttons. Every path that closes a popup writes GameOver to ScreenName. The rate choices
 * persist in isRate and isIgnoreRate, which keep the rate popup from coming back.
 */
using System;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PostToFB : MonoBehaviour
{
    [SerializeField] public GameObject ConnPopup;
    [SerializeField] public GameObject LoginFailed;
    [SerializeField] public Transform SharePopup;
    [SerializeField] public Transform RatePopup;
    private InputField messagePost;
    private string mesPost = string.Empty;

    /// <summary>
    /// Random.Range(0, 10) returns 0 to 9, so each roll below is a chance in tenths. The share
    /// popup shows with 0.5 x 0.3 = 15% odds when IsPostFB is 1, and the rate popup with 0.5 x 0.5
    /// = 25% odds while neither isRate nor isIgnoreRate is set. When the share branch shows
    /// nothing, ScreenName is left as it was.
    /// </summary>
    void Awake()
    {
        var showPopupProb = UnityEngine.Random.Range(0, 10);
        Debug.Log(showPopupProb);
        if (showPopupProb < 5)
        {
            var showShareProb = UnityEngine.Random.Range(0, 10);
            if ((PlayerPrefs.GetInt("IsPostFB").Equals(1)) && (showShareProb < 3))
            {
                SharePopup.DOScale(new Vector3(1f, 1f, 1f), 0.15f);
                PlayerPrefs.SetString("ScreenName", "ShareFBPopup");
            }
        }
        else
        {
            var showRateProb = UnityEngine.Random.Range(0, 10);
            if (PlayerPrefs.GetInt("isRate").Equals(0))
            {
                if ((PlayerPrefs.GetInt("isIgnoreRate").Equals(0)) && (showRateProb < 5))
                {
                    RatePopup.DOScale(new Vector3(1f, 1f, 1f), 0.15f);
                    PlayerPrefs.SetString("ScreenName", "RatePopup");
                }
                else
                {
                    PlayerPrefs.SetString("ScreenName", "GameOver");
                }
            }
            else
            {
                PlayerPrefs.SetString("ScreenName", "GameOver");
            }
        }
    }

    /// <summary>
    /// Offline, a connection popup is spawned and then found by its clone name, which needs the
    /// prefab to be named ConnectionNotification. Online, the store page opens and 20 gems are
    /// added. isRate then stops future rate popups, and SaveToPost asks GameoverSrc.closeAllAchie
    /// to upload.
    /// </summary>
    public void OpenRating()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Instantiate(ConnPopup, GameObject.Find("Canvas").transform);
            GameObject.Find("ConnectionNotification(Clone)").transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
            PlayerPrefs.SetString("ScreenName", "RateNoConnInGO");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier +
                                "&utm_source=portal.example");
            PlayerPrefs.SetInt("isRate", 1);
            PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + 20);
            PlayerPrefs.SetInt("SaveToPost", 1);
            RatePopup.DOScale(new Vector3(0f, 0f, 0f), 0.15f);
            PlayerPrefs.SetString("ScreenName", "GameOver");
        }
    }

    public void IgnoreRate()
    {
        PlayerPrefs.SetInt("isIgnoreRate", 1);
        RatePopup.DOScale(new Vector3(0f, 0f, 0f), 0.15f);
        PlayerPrefs.SetString("ScreenName", "GameOver");
    }

    public void ShareFBPopup()
    {
        // A player without a token or a connection is sent to log in instead. The popup stays open
        // either way until a share succeeds.
        if ((AccessToken.CurrentAccessToken != null) && Application.internetReachability != NetworkReachability.NotReachable)
        {
            FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier +
                                 "&utm_source=portal.example"),
                string.Empty,
                string.Empty, null, ShareCallbackPopup);
        }
        else
        {
            FacebookControl.instanceFB.LoginFB();
        }
    }

    private void ShareCallbackPopup(IShareResult result)
    {
        if (result.Error == null)
        {
            SharePopup.DOScale(new Vector3(0f, 0f, 0f), 0.15f);
            PlayerPrefs.SetString("ScreenName", "GameOver");
        }
    }

    public void CloseShare()
    {
        SharePopup.DOScale(new Vector3(0f, 0f, 0f), 0.15f);
        // Clearing IsPostFB also keeps GameoverSrc.Update from opening the achievement panel for
        // this flag, if it has not already run.
        PlayerPrefs.SetInt("IsPostFB", 0);
        PlayerPrefs.SetString("ScreenName", "GameOver");
    }

    public void CloseRate()
    {
        // Unlike IgnoreRate, this leaves isIgnoreRate at 0, so the popup can come back at a later
        // game over.
        RatePopup.DOScale(new Vector3(0f, 0f, 0f), 0.15f);
        PlayerPrefs.SetString("ScreenName", "GameOver");
    }
}
