using UnityEngine;

/// <summary>
/// Ads script to be used with when building for PC (for testing)
/// </summary>
public class PCBuild : AdsProviderBase
{
    public PCBuild()
    {
    }

    /// <summary>
    /// This is an empty override, so the base reset of IsBeingShown does not run for this provider.
    /// </summary>
    public override void Initialize()
    {
    }

    /// <summary>
    /// Check if there is a REWARDED ad to be shown (always true)
    /// </summary>
    public override bool IsRewardedVideoAdReady()
    {
        return true;
    }

    /// <summary>
    /// Check if there is a REGULAR ad to be shown (always true)
    /// </summary>
    public override bool IsVideoAdReady()
    {
        return true;
    }

    /// <summary>
    /// Show REGULAR video ads
    /// </summary>
    public override void ShowVideoAd()
    {
        // Nothing is shown, so the ad is over at once and any action stored in FinalizeAd runs.
        Debug.Log("There will be shown video ad");
        OnFinalizeAd();
    }
}
