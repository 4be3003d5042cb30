/// <summary>
/// Available ad providers
/// </summary>
public enum AdsProvider
{
    /// <summary>
    /// The value 0 is fixed so that stored or serialized values keep their meaning.
    /// </summary>
    UnityAds = 0
}
