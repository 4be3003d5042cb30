/*
 * Plays the example's Game through typed commands and frames to check the tile game's rules: the
 * start layout, scoring and the camera's climb, game over and the best score, ads on restart, and
 * the remote-settings update message. NewGame resets PlayerPrefs, the static counter and the
 * remote file, then Game.Start reloads scene 0. Because that state is static and shared, tests
 * must run one at a time, which the assembly attribute enforces. playerprefs.txt and
 * remote-settings.txt in the current folder carry settings from NewGame into the scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays through scene 0 of example/, its frame loop and taps, as a player does.
/// </summary>
public class GameTests
{
    static scriptthatcontrolseverything Controller => Game.controller;

    /// <summary>
    /// A first run of the program, with these settings cached from an earlier remote fetch.
    /// </summary>
    static StringWriter NewGame(bool adOn = false, bool updOn = false, bool updOpt = false, string remote = null)
    {
        // DeleteAll runs first, so only these four keys exist when the scene starts.
        var output = new StringWriter();
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("AdOn", adOn ? 1 : 0);
        PlayerPrefs.SetInt("UpdOn", updOn ? 1 : 0);
        PlayerPrefs.SetInt("UpdOpt", updOpt ? 1 : 0);
        PlayerPrefs.SetString("UpdSource", "https://play.google.com");
        Advertisement.ready = true;
        // A static field outlives a scene reload, so it is reset by hand.
        scriptthatcontrolseverything.reklamuskaiciuotukas = 1;
        // The remote file is written before Start, which fetches it, and deleted afterwards so no
        // later fetch finds it.
        File.Delete("remote-settings.txt");
        if (remote != null)
        {
            File.WriteAllText("remote-settings.txt", remote);
        }
        Game.Start();
        File.Delete("remote-settings.txt");
        return output;
    }

    /// <summary>
    /// Taps the start tile and misses the next one; the game-over panel shows a second later.
    /// </summary>
    static void PlayToGameOver()
    {
        // The wait of 2 s is 120 frames of 1/60 s. That covers the missed row and the game-over
        // delay.
        Game.Command("tap");
        Game.Command("wait 2");
    }

    /// <summary>
    /// Splitting gives one more piece than there are markers: two shown ads split the text into
    /// three pieces.
    /// </summary>
    static int AdsShown(StringWriter output) => output.ToString().Split("Ad shown: video").Length - 1;

    [Fact]
    public void StartSpawnsFiveRowsAndOnlyTheStartTileCanBeTapped()
    {
        // There are six tiles: the start tile plus five rows. Neighbouring tiles never share a
        // column, and tapping a later tile is refused without ending the game.
        NewGame();
        var tiles = Game.Tiles();
        Assert.Equal(6, tiles.Length);
        Assert.All(tiles.Zip(tiles.Skip(1)), pair => Assert.NotEqual(pair.First.transform.localPosition.x, pair.Second.transform.localPosition.x));
        Assert.Equal(new[] { true, false, false, false, false, false }, tiles.Select(Game.Tappable));
        Assert.Equal("Tile can't be tapped now", Game.Command("tap 2"));
        Assert.False(Game.gameOver.activeSelf);
        Assert.False(Game.message.activeSelf);
    }

    [Fact]
    public void TappingTilesStartsTheGameScoresAndKeepsRowsComing()
    {
        // The first tap starts the music at 2 s and hides the start tile. Twenty taps, each
        // followed by 0.1 s of frames, lift the camera past 14 world units. The first row is
        // removed, no active tile lies more than 10 units below the camera, and some tile lies
        // more than 5 units above it.
        NewGame();
        Game.Command("tap");
        var music = Game.music.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(2f, music.time);
        Assert.False(Game.Tiles()[0].activeSelf);
        var firstRow = Game.Tiles()[1];
        Game.Command("tap");
        Assert.Equal("2", Controller.scoraseinamas.text);
        Assert.Equal("Tile can't be tapped now", Game.Command("tap 2"));

        for (int i = 0; i < 20; i++)
        {
            Game.Command("tap");
            Game.Command("wait 0.1");
        }
        float camera = Camera.main.transform.position.y;
        Assert.True(camera > 14f);
        Assert.DoesNotContain(firstRow, Game.Tiles());
        Assert.All(Game.Tiles().Where(t => t.activeSelf), t => Assert.True(t.transform.position.y > camera - 10f));
        Assert.Contains(Game.Tiles(), t => t.transform.position.y > camera + 5f);
        Assert.False(scriptthatcontrolseverything.isthegameover);
    }

    [Fact]
    public void ATileCountsOnceHoweverOftenItsHandlerRuns()
    {
        // Calling the click handler twice on one tile still scores 1.
        NewGame();
        var tile = Game.Tiles()[0].GetComponent<pushthetilescript>();
        tile.disablebutton();
        tile.disablebutton();
        Assert.Equal(1, scriptthatcontrolseverything.justthescorecount);
    }

    [Fact]
    public void TheClimbSpeedsUpDuringPlayButNeverPasses15()
    {
        // This is 700 taps over 70 s of play. The fastest climb, measured over each 0.1 s step,
        // must lie between 14.9 and 15.01 units per second, so the speed reaches its cap but does
        // not pass it.
        NewGame();
        Game.Command("tap");
        float fastest = 0f;
        for (int i = 0; i < 700; i++)
        {
            float before = Camera.main.transform.position.y;
            Game.Command("wait 0.1");
            fastest = Math.Max(fastest, (Camera.main.transform.position.y - before) / 0.1f);
            Game.Command("tap");
        }
        Assert.False(scriptthatcontrolseverything.isthegameover);
        Assert.InRange(fastest, 14.9f, 15.01f);
    }

    [Fact]
    public void AMissedTileEndsTheGameAndKeepsTheBest()
    {
        // After the start tap, 0.6 s (36 frames) without a tap lets the next tile reach its end.
        // It gets the Pressed trigger, the music stops and the death sound plays, but the
        // game-over panel only appears a second later. The stored best of 3 then survives a game
        // that scores 1.
        NewGame();
        Game.Command("tap");
        Game.Command("wait 0.6");
        Assert.Equal("Pressed", Game.Tiles()[1].GetComponent<Animator>().trigger);
        Assert.False(Game.music.GetComponent<AudioSource>().isPlaying);
        Assert.Same(Controller.soundafterdeath, Controller.GetComponent<AudioSource>().oneShot);
        Assert.Equal("Tile can't be tapped now", Game.Command("tap"));
        Assert.False(Game.gameOver.activeSelf);
        Game.Command("wait 1");
        Assert.True(Game.gameOver.activeSelf);
        Assert.Equal(("1", "1"), (Controller.tiesiogscoras.text, Controller.didziausiastaskusk.text));
        Assert.Contains("best=1", File.ReadAllLines("playerprefs.txt"));

        PlayerPrefs.SetInt("best", 3);
        Game.Command("restart");
        PlayToGameOver();
        Assert.Equal(("1", "3"), (Controller.tiesiogscoras.text, Controller.didziausiastaskusk.text));
    }

    [Fact]
    public void RestartStartsANewGameAndShowsAnAdEverySecondTime()
    {
        // With the counter starting at 1, three restarts show ads after the first and third only,
        // giving a running count of 1, 1, 2.
        var output = NewGame(adOn: true);
        var ads = new int[3];
        for (int i = 0; i < 3; i++)
        {
            PlayToGameOver();
            Assert.Equal("Tapped Play Again", Game.Command("restart"));
            ads[i] = AdsShown(output);
        }
        Assert.Equal(new[] { 1, 1, 2 }, ads);
        Assert.Equal("0", Controller.scoraseinamas.text);
        Assert.Equal(6, Game.Tiles().Length);
        Assert.False(Game.gameOver.activeSelf);
    }

    [Fact]
    public void RestartShowsNoAdWhenAdsAreOffOrNoneIsReady()
    {
        var output = NewGame(adOn: false);
        PlayToGameOver();
        Game.Command("restart");
        Assert.Equal(0, AdsShown(output));

        output = NewGame(adOn: true);
        Advertisement.ready = false;
        PlayToGameOver();
        Game.Command("restart");
        Assert.Equal(0, AdsShown(output));
    }

    [Fact]
    public void RemoteSettingsAreCachedWithPerAppKeysOverRootKeys()
    {
        // Keys prefixed X.PushtheTile. override the plain ones, and they are stored as 0/1 flags
        // and a string. The update message stays hidden at start and appears after a restart.
        NewGame(remote: "AdOn=false\nUpdOn=false\nX.PushtheTile.UpdOn=true\nUpdOpt=true\nUpdSource=https://example.org/root\nX.PushtheTile.UpdSource=https://example.org/app");
        Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("AdOn"), PlayerPrefs.GetInt("UpdOn"), PlayerPrefs.GetInt("UpdOpt")));
        Assert.Equal("https://example.org/app", PlayerPrefs.GetString("UpdSource"));
        Assert.False(Game.message.activeSelf);

        PlayToGameOver();
        Game.Command("restart");
        Assert.True(Game.message.activeSelf);
    }

    [Fact]
    public void TheUpdateMessageOpensItsSourceAndOnlyAnOptionalOneCloses()
    {
        // With UpdOpt off, Update opens the cached UpdSource and Exit can't be tapped, so the
        // message stays. With UpdOpt on, Exit closes it.
        var output = NewGame(updOn: true, updOpt: false);
        Assert.True(Game.message.activeSelf);
        Game.Command("update");
        Assert.Contains("Opens https://play.google.com", output.ToString());
        Assert.Equal("Exit can't be tapped now", Game.Command("close"));
        Assert.True(Game.message.activeSelf);

        NewGame(updOn: true, updOpt: true);
        Assert.Equal("Tapped Exit", Game.Command("close"));
        Assert.False(Game.message.activeSelf);
    }
}
