/*
 * Drives the start screen, lives, store and settings the way a player would, using Play's helpers,
 * and checks what they leave behind: on-screen text, shown objects, PlayerPrefs, log lines and the
 * events the service stubs keep. xUnit builds a new instance for each Fact, so Play's constructor
 * clears PlayerPrefs and resets the stubs' static switches before every test. A test steers a stub
 * by setting Advertisement.result or ready, or by calling SetStorePaysForTests, before the click
 * that reaches that service.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Lives, ads, high scores, settings, store, challenges, analytics and the aids.</summary>
public class MenuTests : Play
{
    [Fact]
    public void RunningOutOfLivesWaitsAMinuteForTenMore()
    {
        Assert.Equal("20", TextOf("LivesText"));
        // Starting from one saved life, the round lost here uses it up, so the counter reads 0.
        LoseWithLivesLeft(1);
        Assert.Equal("0", TextOf("LivesText"));
        Click("Play");
        Wait(0.1f);
        Assert.True(Shown("LivesPanel"));
        // After the first 0.1 s of waiting, the pattern accepts either 58 or 59, so the check does
        // not depend on how the remaining seconds are rounded.
        Assert.Matches("^WAIT 5[89] SEC$", TextOf("Wait"));
        Assert.Equal("CONTINUE NOW", TextOf("EarnText"));
        // The 61.5 s wait runs past the full minute, which should refill the counter to 10 and
        // clear the countdown text.
        Wait(61.5f);
        Assert.Equal(10, LivesManager.instance.GetLivesLeft());
        Assert.Equal("10", TextOf("LivesText"));
        Assert.Equal("", TextOf("Wait"));
    }

    [Fact]
    public void AFinishedAdEarnsTenLives()
    {
        LoseWithLivesLeft(1);
        Click("Play");
        Click("Earn");
        Assert.True(Shown("ScreenLock"));
        Assert.True(Handheld.indicatorOn);
        // While the screen lock is up, Host.Click is expected to find no active Earn button, so a
        // second ad cannot start.
        Assert.False(Host.Click("Earn"));
        // This waits well past the stub's three seconds of unscaled ad time, so the Finished
        // result has reached its callback.
        Wait(6.2f);
        Assert.Equal(10, LivesManager.instance.GetLivesLeft());
        Assert.False(Shown("LivesPanel") || Shown("ScreenLock"));
        Assert.False(Handheld.indicatorOn);
    }

    [Fact]
    public void AnAdThatDoesNotFinishEarnsNothing()
    {
        LoseWithLivesLeft(1);
        Click("Play");
        // The stub reads Advertisement.result when Show is called, so the result must be set
        // before the click.
        Advertisement.result = ShowResult.Skipped;
        Click("Earn");
        // 3.1 s is just past the stub's AdSeconds of 3, so the Skipped answer has arrived.
        Wait(3.1f);
        Assert.Equal(0, LivesManager.instance.GetLivesLeft());
        Assert.True(Shown("LivesPanel"));
        Assert.False(Shown("NoAds") || Shown("ScreenLock"));
        Advertisement.result = ShowResult.Failed;
        Click("Earn");
        Wait(3.1f);
        Assert.True(Shown("NoAds"));
        Find("NoAds").SetActive(false);
        // With ready false, IsReady fails and no ad plays, so NoAds is expected at once, with no
        // wait.
        Advertisement.ready = false;
        Click("Earn");
        Assert.True(Shown("NoAds"));
        Assert.False(Shown("ScreenLock"));
        Assert.Equal(0, LivesManager.instance.GetLivesLeft());
    }

    [Fact]
    public void HighscoresListTheTopFiveAndTheLeaderboards()
    {
        Click("Play");
        Rally(() => Score > 0);
        LetBallThrough();
        Wait(0.8f);
        int score = Score;
        Click("Home");
        Click("Highscores");
        // The list always has five numbered rows, and rows with no score stay blank after their
        // number.
        Assert.Equal("1. " + score + "\n2. \n3. \n4. \n5. \n", TextOf("List"));
        Click("GooglePlay");
        // The Play Games stub keeps each board's best score and logs it when the leaderboard UI is
        // asked for.
        Assert.True(Logged("Leaderboard " + GPGSIds.leaderboard_score + ": local player " + score));
        Click("GameCenter");
        Assert.True(Logged("no Game Center here"));
    }

    [Fact]
    public void SettingsToggleMusicSoundWinningAndDeath()
    {
        Click("Settings");
        Click("Music");
        Assert.False(AudioManager.instance.musicSetting);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicSetting"));
        Assert.True(Shown("MusicSlash"));
        // Music off should stop the menu music, and turning it back on plays it again within 0.1
        // s.
        Assert.False(Source("menuMusic").isPlaying);
        Click("Music");
        Wait(0.1f);
        Assert.False(Shown("MusicSlash"));
        Assert.True(Source("menuMusic").isPlaying);
        Click("Sound");
        Assert.True(Shown("SoundSlash"));
        // The played log is cleared so the check below only sees what the Winning click plays, now
        // that sound is off.
        AudioSource.played.Clear();
        Click("Winning");
        Assert.False(Played("button"));
        Assert.True(Shown("WinCollider"));
        Assert.False(Shown("WinningSlash"));
        Click("Winning");
        Click("DisableDeath");
        Click("Close");
        Click("Play");
        // With death disabled, play should still be running after 4 s and no life should have been
        // taken.
        Wait(4);
        Assert.True(GameManager.instance.isPlaying);
        Assert.Equal(20, LivesManager.instance.GetLivesLeft());
    }

    /// <summary>
    /// The Buy image's sprite name is "owned" or "buy", which tells whether the shown character is
    /// already owned.
    /// </summary>
    static string BuyButton { get { return Get<UnityEngine.UI.Image>("Buy").sprite.name; } }

    /// <summary>
    /// Each arrow click is given 0.6 s before the store is checked again.
    /// </summary>
    static void Arrow(string name)
    {
        Click(name);
        Wait(0.6f);
    }

    [Fact]
    public void TheStoreWrapsAroundAndSellsOnlyWhenPaid()
    {
        OpenShop();
        Assert.Equal("owned", BuyButton);
        Arrow("Right");
        Assert.Equal("buy", BuyButton);
        Arrow("Right");
        // Three steps right from the first, owned entry land on an owned entry again, and the Left
        // below lands on the entry the purchase names as uzzi.
        Arrow("Right");
        Assert.Equal("owned", BuyButton);
        Arrow("Left");
        Click("Buy");
        // By default the store stub declines the payment, so the character stays unbought.
        Assert.True(Logged("OnPurchaseFailed: FAIL. Product: 'com.bridevo.hmtt.uzzi'"));
        Assert.False(Shown("ScreenLock"));
        Assert.Equal("buy", BuyButton);
        UnityPurchasing.SetStorePaysForTests(true);
        Click("Buy");
        Assert.Equal("owned", BuyButton);
        Assert.Equal("Uzzi", Get<Animator>("Character").runtimeAnimatorController.name);
        Assert.Equal("uzziBackground", Get<SpriteRenderer>("Background").sprite.name);
        Assert.True(Shown("UzziItems"));
        Assert.Equal("Uzzi", Events("Store.boughtProduct")[0]["product"]);
        Arrow("Right");
        // Buy on an owned entry chooses that character and closes the store.
        Click("Buy");
        Assert.Equal("Main Character", PlayerPrefs.GetString("Character"));
        Assert.False(Shown("StorePanel"));
        Assert.False(Shown("UzziItems"));
    }

    [Fact]
    public void RemovingAdsGivesInfiniteLives()
    {
        UnityPurchasing.SetStorePaysForTests(true);
        Click("RemoveAds");
        // int.MaxValue is the life count the game shows as the Infinity sign, with the number text
        // left empty.
        Assert.Equal(int.MaxValue, LivesManager.instance.GetLivesLeft());
        Assert.True(Shown("Infinity"));
        Assert.Equal("", TextOf("LivesText"));
    }

    [Fact]
    public void TheChosenCharacterIsLoadedAtTheNextStart()
    {
        UnityPurchasing.SetStorePaysForTests(true);
        OpenShop();
        Arrow("Right");
        Click("Buy");
        // Restart keeps PlayerPrefs, so the choice made before it must come back from there.
        Restart();
        Assert.Equal("Queen", Get<Animator>("Character").runtimeAnimatorController.name);
        Assert.True(Shown("QueenItems") && Shown("QueenBackgroundFire"));
    }

    [Fact]
    public void TheUzziChallengeUnlocksUzziAtAHundredPoints()
    {
        // gameCount is set to 4 before the lost round, and that round is expected to offer the
        // Uzzi challenge.
        PlayerPrefs.SetInt("gameCount", 4);
        LoseWithLivesLeft(20);
        Assert.True(Shown("UzziChallenge"));
        Click("Accept");
        Assert.Equal("uzzi", PlayerPrefs.GetString("activeChallenge"));
        LoseOnLevelTwo();
        Wait(0.8f);
        Assert.True(Shown("UzziSuccess"));
        Assert.True(Get<PurchaseManager>("PurchaseManager").HasBoughtItem("Uzzi"));
        Assert.Equal("Uzzi", Get<Animator>("Character").runtimeAnimatorController.name);
        Click("Close");
        Assert.False(Shown("UzziSuccess"));
    }

    [Fact]
    public void AnalyticsHearGameStoreAndButtonEvents()
    {
        Click("Settings");
        Click("Close");
        Click("Highscores");
        Click("Close");
        OpenShop();
        Arrow("Right");
        Click("Buy");
        Click("Close");
        Click("Rate");
        var clicks = Events("UI.click").Select(e => e["button"]).ToList();
        Assert.Equal(new object[] { "settings", "highscore", "store", "buyCharacter:Queen", "rate" }, clicks);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Click("Rate");
        Assert.True(Logged("OpenURL: market://details?id=com.bridevo.hmtt"));
    }

    [Fact]
    public void ButtonsUnderTheCanvasPlayTheButtonSound()
    {
        AudioSource.played.Clear();
        Click("Settings");
        Click("Close");
        Click("Play");
        Click("Pause");
        Assert.Equal(4, AudioSource.played.Count(p => p == "soundEffects: button"));
    }

    [Fact]
    public void DebugAidsShowFramesBreakOnABallAndSlowTime()
    {
        Wait(1);
        Assert.Equal("60 fps", TextOf("FPS"));
        var trigger = Get<DebugScript>("DebugTrigger");
        // shouldBreak is private, so the test sets it by reflection, making the first ball break
        // play.
        trigger.GetType().GetField("shouldBreak", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(trigger, true);
        Click("Play");
        // Host.Wait returns less than the 3 s asked for, which shows play stopped early.
        Assert.True(Host.Wait(3) < 3);
        Assert.True(Player.paused);
        Player.paused = false;
        CameraShake.instance.TimeSlowMo();
        // timeScale is sampled once a frame for 40 frames after the slow motion starts.
        var scales = Enumerable.Range(0, 40).Select(i => { Wait(Player.FrameTime); return Time.timeScale; }).ToList();
        // turn is the first frame where the scale rises. For samples 1, 0.6, 0.25, 0.4, the turn
        // is 3, and sample 2 (0.25) is the low point checked below.
        int turn = Enumerable.Range(1, scales.Count - 1).First(i => scales[i] > scales[i - 1]);
        Assert.InRange(scales[turn - 1], 0.2f, 0.3f);
        for (int i = turn + 1; i < scales.Count; i++) Assert.True(scales[i] >= scales[i - 1], "time scale fell again at frame " + i);
        Assert.Equal(1, scales.Last());
    }
}
