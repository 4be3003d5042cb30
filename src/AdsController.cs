/// <summary>
/// Class used to control the time users are shown ads
/// (Singleton design pattern, commonly used to manage various Unity scripts)
/// </summary>
public class AdsController
{
    /// <summary>
    /// Minimum number of games to play before showing an Ad
    /// </summary>
    private const int MandatoryGamesCount = 2;

    /// <summary>
    /// Time limit before an ad can be shown
    /// </summary>
    private System.TimeSpan TimeLimit = new System.TimeSpan(0, 3, 0);

    /// <summary>
    /// Time elapsed since pressing on "Play Again"
    /// </summary>
    private System.TimeSpan TimeElapsed;

    /// <summary>
    /// Date where the last ad was seen
    /// </summary>
    private System.DateTime FirstDateTime;

    /// <summary>
    /// Number of games played since the last ad
    /// </summary>
    private int GamesCount;

    /// <summary>
    /// Private constructor for Singleton pattern
    /// </summary>
    private AdsController()
    {
        GamesCount = 1;
        FirstDateTime = System.DateTime.Now;
    }

    /// <summary>
    /// Restarts both the three-minute window and the game count, so no ad can follow right after
    /// this call.
    /// </summary>
    public void Initialize()
    {
        GamesCount = 1;
        FirstDateTime = System.DateTime.Now;
    }

    /// <summary>
    /// Check if it's time to show an ad by checking the elapsed time from
    /// the last ad, and if the Mandatory Games Count is consummed
    /// </summary>
    public bool IsItTimeToShowAd()
    {
        // Uses local wall-clock time, so a change to the device clock can shorten or stretch the
        // wait.
        TimeElapsed = System.DateTime.Now.Subtract(FirstDateTime);
        // Both conditions must hold: for example, with GamesCount at 2 and 3:01 elapsed this
        // returns true, while at 2:59 it returns false.
        return System.TimeSpan.Compare(TimeElapsed, TimeLimit) > 0
            && GamesCount >= MandatoryGamesCount;
    }

    /// <summary>
    /// Increases the number of played games
    /// </summary>
    public void IncreaseGamesCount()
    {
        GamesCount++;
    }

    public void ShowVideoAdIfTimeToShow(System.Action action)
    {
        if (IsItTimeToShowAd())
        {
            // The window and the count restart before the ad is requested, so they restart even
            // when the provider shows nothing because no ad is ready.
            FirstDateTime = System.DateTime.Now;
            GamesCount = 1;
            AdsManager.Instance.ShowVideoAd(action);
        }
    }

    /// <summary>
    /// Single instance which we'll use to access the class methods
    /// </summary>
    public static AdsController Instance = new AdsController();
}
