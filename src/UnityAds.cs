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
        // When no ad is ready, the pending action runs at once, as no ad will finalize it.
        if (!IsVideoAdReady())
        {
            OnFinalizeAd();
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
                OnFinalizeAd();
                break;

            // The ad was skipped before reaching the end.
            case ShowResult.Skipped:
                OnFinalizeAd();
                break;

            // The ad failed to be shown.
            case ShowResult.Failed:
                OnFinalizeAd();
                break;
        }
    }
}
