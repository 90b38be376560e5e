// Stand-in for Unity Ads (UnityEngine.Advertisements): banner, interstitial and rewarded placements without
// any network. An ad is ready unless AdsHost.Ready is false; a shown ad plays for AdsHost.AdSeconds of
// unscaled time and then ends Finished. AdsHost records the placements shown and whether a full-screen ad plays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// The host's side: whether ads can be shown, how long one plays, whether one is playing, and the
    /// placements shown.
    /// </summary>
    public static class AdsHost
    {
        public static bool Ready = true;
        public static float AdSeconds = 6;
        public static bool Playing;
        public static readonly List<string> Shown = new List<string>();

        public static void Reset()
        {
            Ready = true;
            AdSeconds = 6;
            Playing = false;
            Shown.Clear();
        }
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return AdsHost.Ready;
        }

        public static bool IsReady(string placementId)
        {
            return AdsHost.Ready;
        }

        /// <summary>
        /// Shows a full-screen ad; the callback gets Finished once it has played, or Failed at once when no
        /// ad is ready.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;
            if (!IsReady(placementId))
            {
                Debug.LogWarning("Advertisement: placement " + placementId + " is not ready");
                if (callback != null)
                {
                    callback(ShowResult.Failed);
                }
                return;
            }

            AdsHost.Shown.Add(placementId);
            AdsHost.Playing = true;
            Host.Schedule(AdsHost.AdSeconds, () =>
            {
                AdsHost.Playing = false;
                if (callback != null)
                {
                    callback(ShowResult.Finished);
                }
            });
        }

        public static class Banner
        {
            public static void Show(string placementId)
            {
                if (IsReady(placementId))
                {
                    AdsHost.Shown.Add(placementId);
                }
            }
        }
    }
}
