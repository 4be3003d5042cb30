using System;
using System.IO;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    static StringWriter Output()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        return output;
    }

    /// <summary>
    /// Moves the local clock, as a change of the device's time zone does.
    /// </summary>
    static void SetClock(string zone)
    {
        // TZ sets the process's local zone on Unix-like systems, and clearing the cache makes
        // local time read it again. Etc/GMT-1 is one hour ahead of UTC, so moving from Etc/GMT to
        // Etc/GMT-1 moves the local clock forward an hour.
        Environment.SetEnvironmentVariable("TZ", zone);
        TimeZoneInfo.ClearCachedData();
    }

    /// <summary>
    /// With no ad ready, the action still runs at once and nothing is printed. A skipped ad, a
    /// failed ad and a finished ad each run it. A call without an action shows an ad but adds no
    /// run, which gives four shown ads and four runs.
    /// </summary>
    [Fact]
    public void AdsManagerRunsTheActionOnceWhenTheAdIsOver()
    {
        var output = Output();
        int runs = 0;
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        Assert.True(AdsManager.Instance.IsVideoAdReady() && AdsManager.Instance.IsRewardedVideoAdReady());

        Advertisement.ready = false;
        Assert.False(AdsManager.Instance.IsVideoAdReady() || AdsManager.Instance.IsRewardedVideoAdReady());
        AdsManager.Instance.ShowVideoAd(() => runs++);
        Assert.Equal("", output.ToString());
        Assert.Equal(1, runs);

        Advertisement.ready = true;
        Advertisement.result = ShowResult.Skipped;
        AdsManager.Instance.ShowVideoAd(() => runs++);
        Assert.Equal(2, runs);
        Advertisement.result = ShowResult.Failed;
        AdsManager.Instance.ShowVideoAd(() => runs++);
        Assert.Equal(3, runs);
        Advertisement.result = ShowResult.Finished;
        AdsManager.Instance.ShowVideoAd(() => runs++);
        AdsManager.Instance.ShowVideoAd();
        Assert.Equal(4, runs);
        Assert.Equal(4, output.ToString().Split("Ad shown: video").Length - 1);
    }

    /// <summary>
    /// After one game the first check runs nothing. An hour later it runs once. Another hour on, it
    /// still waits until a second game is counted. The finally block restores TZ so later tests see
    /// the usual local clock.
    /// </summary>
    [Fact]
    public void AdsControllerWaitsForTwoGamesAndThreeMinutes()
    {
        var output = Output();
        int runs = 0;
        try
        {
            SetClock("Etc/GMT");
            AdsManager.Instance.Initialize(AdsProvider.UnityAds);
            AdsController.Instance.Initialize();
            AdsController.Instance.IncreaseGamesCount();
            AdsController.Instance.ShowVideoAdIfTimeToShow(() => runs++);
            Assert.Equal(0, runs);

            SetClock("Etc/GMT-1");
            AdsController.Instance.ShowVideoAdIfTimeToShow(() => runs++);
            Assert.Equal(1, runs);

            SetClock("Etc/GMT-2");
            AdsController.Instance.ShowVideoAdIfTimeToShow(() => runs++);
            Assert.Equal(1, runs);
            AdsController.Instance.IncreaseGamesCount();
            AdsController.Instance.ShowVideoAdIfTimeToShow(() => runs++);
            Assert.Equal(2, runs);
        }
        finally
        {
            SetClock(null);
        }
    }

    [Fact]
    public void PCBuildIsAlwaysReadyAndLogsInsteadOfShowing()
    {
        var output = Output();
        Advertisement.ready = false;
        int runs = 0;
        var provider = new PCBuild();
        provider.FinalizeAd = () => runs++;
        Assert.True(provider.IsVideoAdReady() && provider.IsRewardedVideoAdReady());
        provider.ShowVideoAd();
        Assert.Equal(1, runs);
        Assert.Equal("There will be shown video ad" + Environment.NewLine, output.ToString());
    }
}
