/*
 * Drives the example Host through input lines and checks PlayerPrefs, the bottle's body and the
 * scene objects afterwards. Objects, settings, boards and the loaded level all live in static
 * fields, so the constructor clears them before each test and parallel runs are turned off. Game
 * starts every game test the same way: a frame in the Menu, the play click, and one frame of the
 * built game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scenes and drives them with its events, from an empty start.
public class GameTests
{
    Host host;

    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // Its static number field is also set back to 0, so each test starts from the same value.
        DontDestroyOnLoad.number = 0;
        host = new Host();
    }

    /// <summary>
    /// Reads the current host's bottle, so it throws while no game has been built and bottle is
    /// null.
    /// </summary>
    Rigidbody2D body => host.bottle.GetComponent<Rigidbody2D>();
    DontDestroyOnLoad carried => GameObject.FindGameObjectWithTag("SoundController").GetComponent<DontDestroyOnLoad>();

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>
    /// Host.Run prints exceptions instead of throwing, so a failing event shows up only as a later
    /// failed assertion.
    /// </summary>
    void Run(params string[] lines) => Array.ForEach(lines, host.Run);

    void Game(params string[] lines) => Run(new[] { "frames 1", "click play", "frames 1" }.Concat(lines).ToArray());

    [Fact]
    public void TouchSwipeUpThrowsTheBottle()
    {
        Game();
        host.bottle.transform.position = new Vector3(3, -2);
        // A straight 600-pixel swipe upward, from y 400 to 1000; the test expects a vertical
        // velocity of 600, a spin of 120 and the bottle back at local x 17.
        Run("touch 500 400 500 1000");
        Assert.Equal(1, Pref("gameon"));
        Assert.Equal(120f, body.angularVelocity);
        Assert.Equal(0f, body.velocity.x, 3);
        Assert.Equal(600f, body.velocity.y, 3);
        Assert.Equal(17f, body.transform.localPosition.x);
    }

    [Fact]
    public void MouseSwipeUpThrowsTheBottle()
    {
        Game("mouse 500 400 500 1000");
        Assert.Equal(1, Pref("gameon"));
        Assert.Equal(1, Pref("scoreup"));
        Assert.Equal(120f, body.angularVelocity);
        Assert.Equal(600f, body.velocity.y, 3);
    }

    [Fact]
    public void TiltedContactEndsTheRound()
    {
        Game("hit 5");
        Assert.Equal(0, Pref("gameover"));
        // An angle of 5 at contact leaves the round running, while 40 ends it.
        Run("hit 40");
        Assert.Equal(1, Pref("gameover"));
    }

    [Fact]
    public void FallIsDampedAndRestSettlesOrNudges()
    {
        // A spin of 100 at angle 10 is expected to be cut to 90 by the fall's frame.
        Game("fall 0 10 100");
        Assert.Equal(90f, body.angularVelocity, 3);
        Run("rest 3");
        Assert.Equal(2.9f, body.rotation, 3);
        Assert.Equal(0f, body.angularVelocity);
        // The nudge is random, so up to five rests at 30 are tried until the spin changes; it must
        // then lie between -20 and 19.
        for (int i = 0; i < 5 && body.angularVelocity == 0; i++)
        {
            Run("rest 30");
        }
        Assert.NotEqual(0f, body.angularVelocity);
        Assert.InRange(body.angularVelocity, -20f, 19f);
    }

    [Fact]
    public void GameOverTriggerRecordsTheScore()
    {
        Game();
        // A current score of 7 above the best of 5 must become both the last and the best score.
        PlayerPrefs.SetInt("curscore", 7);
        PlayerPrefs.SetInt("bestscore", 5);
        Run("trigger GAMEOVERTrigger_right stay");
        Assert.Equal(1, Pref("gameover"));
        Assert.Equal(7, Pref("lastscore"));
        Assert.Equal(7, Pref("bestscore"));
    }

    [Fact]
    public void BottomTriggersSetAndClearTheirFlags()
    {
        Game("touch 500 400 500 1000", "trigger trigger_bottom_left enter", "trigger trigger_bottom_right enter");
        Assert.Equal(1, Pref("bl"));
        Assert.Equal(1, Pref("br"));
        Run("trigger trigger_bottom_left exit");
        Assert.Equal(0, Pref("bl"));
        Assert.Equal(1, Pref("br"));
    }

    [Fact]
    public void ShadowFollowsTheBottleUntilGameOver()
    {
        Game();
        Assert.Equal(17f, host.shadow.transform.position.x);
        Assert.Equal(-3f, host.shadow.transform.position.y);
        Assert.Equal(0.8f, host.shadow.transform.localScale.x, 3);
        Run("hit 40");
        // A destroyed object converts to false, which is how the test sees the shadow gone.
        Assert.False(host.shadow);
    }

    [Fact]
    public void ShardsHideThenScatter()
    {
        Game();
        Assert.False(host.shards.activeSelf);
        Run("show shards");
        for (int i = 0; i < 3; i++)
        {
            // AddForce adds straight to velocity here, so each shard's speed equals its force's
            // magnitude, which must fall in the host's 2 to 5 range.
            Assert.InRange(host.shards.transform.GetChild(i).GetComponent<Rigidbody2D>().velocity.magnitude, 2f, 5f);
        }
    }

    [Fact]
    public void CandlesBlowOutAndLightAgain()
    {
        Game("click candles");
        BackgroundDetailController details = host.candles.GetComponent<BackgroundDetailController>();
        Assert.All(details.candles, c => Assert.Equal(new[] { "Out" }, c.GetComponent<Animator>().triggers));
        Assert.All(details.flame_part, f => Assert.False(f.activeSelf));
        Assert.True(host.effect.GetComponent<ParticleSystem>().isPlaying);
        Run("click candles");
        Assert.All(details.candles, c => Assert.Equal(new[] { "On" }, c.GetComponent<Animator>().triggers));
        Assert.All(details.flame_part, f => Assert.True(f.activeSelf));
    }

    [Fact]
    public void EffectTakesItsColourAndHidesWhenDone()
    {
        Game("click candles", "colour 1 0 0");
        Assert.Equal(0f, host.effect.GetComponent<Renderer>().material.color.g);
        // At 0.02 s a frame, twenty frames are about 0.4 s, under the 0.5 s duration, and ten more
        // pass it, so the effect is shown after the first run and hidden after the second.
        Run("frames 20");
        Assert.True(host.effect.activeSelf);
        Run("frames 10");
        Assert.False(host.effect.activeSelf);
        Assert.False(host.effect.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void SoundControllerIsCarriedAndMutes()
    {
        Run("frames 1");
        // Taken in the Menu; after the game loads, the same component must still be the tagged one
        // and the game's own new controller must be gone.
        DontDestroyOnLoad menu_controller = carried;
        Game();
        Assert.False(host.sound);
        Assert.Same(menu_controller, carried);
        // Mute is set on the field directly, and volumes follow on the next frame: 0 while muted,
        // 0.5 again after.
        carried.muted = true;
        Run("frames 1");
        Assert.Equal(0f, carried.sources[0].volume);
        carried.muted = false;
        Run("frames 1");
        Assert.Equal(0.5f, carried.sources[0].volume);
    }

    [Fact]
    public void MuteButtonFlipsFlagAndIcon()
    {
        Run("frames 1", "click mute");
        Assert.True(carried.muted);
        Assert.Equal("muted", host.mute.GetComponent<Image>().sprite.name);
        Run("click mute");
        Assert.False(carried.muted);
        Assert.Equal("unmuted", host.mute.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void GameOverPanelShowsTheScores()
    {
        Game();
        PlayerPrefs.SetInt("curscore", 4);
        PlayerPrefs.SetInt("bestscore", 9);
        Run("show gameover");
        GameOverController over = host.panel.GetComponent<GameOverController>();
        Assert.Equal("Score: 4", over.current_score_text.text);
        Assert.Equal("Best Score: 9", over.best_score_text.text);
    }

    [Fact]
    public void MenuPlaysReviewsAndReportsToLeaderboards()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        PlayerPrefs.SetInt("bestscore", 8);
        // The first leaderboards click only signs in, setting login to 1 and reporting nothing;
        // the second reports the best score of 8.
        Run("frames 1", "click review", "click leaderboards");
        Assert.Contains("open market://details?id=com.prirarel.bottle", output.ToString());
        Assert.Equal(1, Pref("login"));
        Assert.Empty(Social.boards);
        Run("click leaderboards");
        Assert.Equal(new long[] { 8 }, Social.boards["YOUR_LEADERBOARD_ID"]);
        Run("click play");
        Assert.Equal("Game", host.scene);
        Assert.True(host.bottle);
    }

    [Fact]
    public void TapsAndSidewaysSwipesThrowNothing()
    {
        // A 2-pixel tap and a swipe of 400 sideways and 300 up must both leave the round unstarted
        // and the bottle unspun.
        Game("touch 500 500 502 502", "touch 500 500 900 800");
        Assert.Equal(0, Pref("gameon"));
        Assert.Equal(0f, body.angularVelocity);
    }

    [Fact]
    public void TouchStrengthBandIsRemapped()
    {
        // An 800-pixel swipe is expected to give 824 to 847 rather than 800.
        Game("touch 500 100 500 900");
        Assert.InRange(body.velocity.y, 824f, 847f);
    }

    [Fact]
    public void SwipesAreIgnoredDuringARoundOrAfterIt()
    {
        Game();
        // gameon set by hand stands for a round in progress and gameover for a finished one;
        // neither swipe may spin the bottle.
        PlayerPrefs.SetInt("gameon", 1);
        Run("touch 500 400 500 1000");
        PlayerPrefs.SetInt("gameon", 0);
        PlayerPrefs.SetInt("gameover", 1);
        Run("touch 500 400 500 1000");
        Assert.Equal(0f, body.angularVelocity);
    }

    [Fact]
    public void SlideIsSilentWhenMuted()
    {
        Game();
        Assert.Equal(0.4f, host.swipe.GetComponent<AudioSource>().volume);
        carried.muted = true;
        Run("frames 1");
        Assert.Equal(0f, host.swipe.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void FastOrTiltedFallKeepsItsSpin()
    {
        // A spin of 400 at angle 10, or 100 at angle 40, must stay unchanged, unlike 100 at angle
        // 10, which is damped.
        Game("fall 0 10 400");
        Assert.Equal(400f, body.angularVelocity);
        Run("fall 0 40 100");
        Assert.Equal(100f, body.angularVelocity);
    }

    [Fact]
    public void NoScoreRecordsZeroAndBestNeverDrops()
    {
        Game();
        // A current score of -1 is recorded as a last score of 0, and the best of 5 stays.
        PlayerPrefs.SetInt("curscore", -1);
        PlayerPrefs.SetInt("bestscore", 5);
        Run("trigger GAMEOVERTrigger_left stay");
        Assert.Equal(0, Pref("lastscore"));
        Assert.Equal(5, Pref("bestscore"));
    }

    [Fact]
    public void OtherCollidersChangeNothing()
    {
        Game("touch 500 400 500 1000");
        // The triggers then receive a collider named cup, and neither the bottom flag nor game
        // over may be set.
        host.bottle.name = "cup";
        Run("trigger trigger_bottom_left enter", "trigger GAMEOVERTrigger_left stay");
        Assert.Equal(0, Pref("bl"));
        Assert.Equal(0, Pref("gameover"));
    }

    [Fact]
    public void RefusedSignInSetsLoginZero()
    {
        Social.refuse_sign_in = true;
        PlayerPrefs.SetInt("login", 5);
        Run("frames 1", "click leaderboards");
        Assert.Equal(0, Pref("login"));
    }

    [Fact]
    public void IconStaysWithoutASoundController()
    {
        Image image = host.mute.GetComponent<Image>();
        image.sprite = null;
        // With the controller destroyed before any frame, the icon must stay as it was set, here
        // null.
        UnityEngine.Object.Destroy(host.sound);
        Run("frames 1");
        Assert.Null(image.sprite);
    }
}
