using UnityEngine.Advertisements;

/// <summary>
/// Ads script for use with Unity Ads
/// </summary>
public class UnityAds : AdsProviderBase
{
    /// <summary>
    /// Origin of REWARDED ad
    /// </summary>
    private const string RewardedVideoId = "rewardedVideo";

    /// <summary>
    /// Origin of REGULAR ad
    /// </summary>
    private const string VideoId = "video";

    public UnityAds()
    {
    }

    /// <summary>
    /// Show REGULAR video ad
    /// </summary>
    public override void ShowVideoAd()
    {
        // When no ad is ready, this returns without invoking FinalizeAd, so the pending action
        // never runs.
        if (!IsVideoAdReady())
        {
            return;
        }

        // Set before Show so the IsReady checks report false while the ad is on screen.
        IsBeingShown = true;
        ShowOptions options = new ShowOptions
        {
            resultCallback = HandleShowResult
        };

        Advertisement.Show(VideoId, options);
    }

    /// <summary>
    /// Check if there is a REWARDED ad to be shown
    /// </summary>
    public override bool IsRewardedVideoAdReady()
    {
        // Also returns false while any ad from this provider is showing.
        return Advertisement.IsReady(RewardedVideoId)
            && !IsBeingShown;
    }

    /// <summary>
    /// Check if there is a REGULAR ad to be shown
    /// </summary>
    public override bool IsVideoAdReady()
    {
        return Advertisement.IsReady(VideoId)
            && !IsBeingShown;
    }

    /// <summary>
    /// Call function when ad has been shown
    /// </summary>
    /// <param name="result">Result as it happened</param>
    private void HandleShowResult(ShowResult result)
    {
        // Cleared for every outcome, so a skipped or failed ad does not block later ads.
        IsBeingShown = false;

        switch (result)
        {
            // The ad was finalized successfully.
            case ShowResult.Finished:
                // Only a finished ad runs the pending action; when an ad is skipped or fails, the
                // action remains stored and can run after a later ad.
                OnFinalizeAd();
                break;

            // The ad was skipped before reaching the end.
            case ShowResult.Skipped:
                break;

            // The ad failed to be shown.
            case ShowResult.Failed:
                break;
        }
    }
}
