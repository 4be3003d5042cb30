/// <summary>
/// Base class for various ad providers
/// </summary>
public abstract class AdsProviderBase
{
    /// <summary>
    /// To be accessed by other classes in order to
    /// add actions after ads have finished
    /// </summary>
    public System.Action FinalizeAd;

    /// <summary>
    /// Boolean that sees if ad is being shown
    /// </summary>
    protected bool IsBeingShown;

    protected AdsProviderBase()
    {
    }

    /// <summary>
    /// Show REGULAR video ads
    /// </summary>
    public abstract void ShowVideoAd();

    /// <summary>
    /// Check if there is a REGULAR ad to be shown
    /// </summary>
    public abstract bool IsVideoAdReady();

    /// <summary>
    /// Check if there is a REWARDED ad to be shown
    /// </summary>
    public abstract bool IsRewardedVideoAdReady();

    public virtual void Initialize()
    {
        // Clears the flag so a provider that was mid-show before a reinitialize can show ads
        // again.
        IsBeingShown = false;
    }

    /// <summary>
    /// Once video ad is finished, call action if one has been assigned
    /// </summary>
    public void OnFinalizeAd()
    {
        // The flag is cleared before the callback runs, so the callback can start another ad.
        IsBeingShown = false;

        if (FinalizeAd != null)
        {
            // The action runs only once: it is cleared afterwards, so a second finalize does
            // nothing until a new action is assigned.
            FinalizeAd();
            FinalizeAd = null;
        }
    }
}
