using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the game's ads. Lives in MainMenu and is kept across scenes; later copies destroy
/// themselves.
/// </summary>
public class APIHelper : MonoBehaviour
{
    public static APIHelper Instance;

    // Unity Ads placement ids.
    public string bannerPlacement = "banner";
    public string interstitialPlacement = "interstitial";
    public string rewardedPlacement = "rewardedVideo";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void ShowBanner()
    {
        if (Advertisement.IsReady(bannerPlacement))
        {
            Advertisement.Banner.Show(bannerPlacement);
        }
    }

    /// <summary>
    /// onClosed (may be null) runs when the ad is over, however it ended, or at once when no ad is ready.
    /// </summary>
    public void ShowInterstitial(Action onClosed)
    {
        if (!Advertisement.IsReady(interstitialPlacement))
        {
            if (onClosed != null)
            {
                onClosed();
            }
            return;
        }

        Advertisement.Show(interstitialPlacement, new ShowOptions
        {
            resultCallback = result =>
            {
                if (onClosed != null)
                {
                    onClosed();
                }
            }
        });
    }

    /// <summary>
    /// onRewarded runs only when the ad was watched to the end; a skipped, failed or missing ad gives
    /// nothing.
    /// </summary>
    public void ShowReward(Action onRewarded)
    {
        if (!Advertisement.IsReady(rewardedPlacement))
        {
            Debug.Log("No rewarded ad is ready");
            return;
        }

        Advertisement.Show(rewardedPlacement, new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished && onRewarded != null)
                {
                    onRewarded();
                }
            }
        });
    }
}
