/// <summary>
/// Class used to manage all operations about Ads
/// (Singleton design pattern, commonly used to manage various Unity scripts)
/// </summary>
public class AdsManager
{
    /// <summary>
    /// Object containing references to ad queries
    /// </summary>
    AdsProviderBase AdsProvider;

    /// <summary>
    /// This event is never raised here; the callback after an ad is passed through
    /// AdsProviderBase.FinalizeAd instead.
    /// </summary>
    private event System.EventHandler FinalizeAd;

    /// <summary>
    /// Private constructor for Singleton pattern
    /// </summary>
    private AdsManager()
    {
    }

    /// <summary>
    /// Must run before any other member is used, because AdsProvider stays null until then.
    /// </summary>
    public void Initialize(AdsProvider adsProvider)
    {
        SetAdsProvider(adsProvider);
        AdsProvider.Initialize();
    }

    /// <summary>
    /// Show REGULAR video ad
    /// </summary>
    public void ShowVideoAd()
    {
        AdsProvider.ShowVideoAd();
    }

    /// <summary>
    /// Show REGULAR video ad and add action after ad is over
    /// </summary>
    public void ShowVideoAd(System.Action action)
    {
        // Any earlier pending action is replaced, so only the most recent callback runs when the
        // ad finishes.
        AdsProvider.FinalizeAd = action;
        ShowVideoAd();
    }

    /// <summary>
    /// Check if there is a REWARDED ad to be shown
    /// </summary>
    public bool IsRewardedVideoAdReady()
    {
        return AdsProvider.IsRewardedVideoAdReady();
    }

    /// <summary>
    /// Check if there is a REGULAR ad to be shown
    /// </summary>
    public bool IsVideoAdReady()
    {
        return AdsProvider.IsVideoAdReady();
    }

    /// <summary>
    /// The argument is ignored, and every call builds a new UnityAds provider.
    /// </summary>
    private void SetAdsProvider(AdsProvider adsProvider)
    {
        AdsProvider = new UnityAds();
    }

    /// <summary>
    /// Single instance which we'll use to access the class methods
    /// </summary>
    public static AdsManager Instance = new AdsManager();
}
