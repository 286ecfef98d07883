/*
 * Checks the game's scoring, lives, high score, challenge and purchase rules by calling managers
 * directly and by broadcasting Messenger messages, then checks the messaging system on its own.
 * DropBallOn and RoundLost are shortcuts: the first drops a ball that was never returned onto an
 * object, and the second fakes the end of a round with a chosen game count and score. The
 * Messenger tests build their expected string from what each listener appends, so both the order
 * of calls and C# string concatenation rules show in the result.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's rules, through the scene's own objects and messages.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Takes a pooled ball, places it 1.2 units above the target and activates it. It then waits
    /// half a second for the ball to land. The ball never touched the racket.
    /// </summary>
    static void DropBallOn(string target)
    {
        var ball = BallPool.instance.GetAvailableObject();
        ball.transform.position = Find(target).transform.position + new Vector3(0, 1.2f, 0);
        ball.SetActive(true);
        Wait(0.5f);
    }

    [Fact]
    public void FirstHitCombosAndMissesScoreTheStreak()
    {
        Click("Play");
        Wait(0.5f);
        // Broadcasts hit, hit, miss, hit, hit and records the score gained by each.
        int[] gains = new[] { true, true, false, true, true }.Select(hit =>
        {
            int before = Score;
            Messenger.Broadcast("machine hit", hit);
            return Score - before;
        }).ToArray();
        // The first hit gives 5 and the second gives 12. A miss gives 0, and the streak then
        // continues with 10 and 6.
        Assert.Equal(new[] { 5, 12, 0, 10, 6 }, gains);
        Wait(0.9f);
        var shown = Player.Objects.Where(g => g.name == "PointIndicator(Clone)" && g.activeSelf).Select(g => g.transform.FindChild("Text").GetComponent<Text>().text);
        // Only the first three active indicators are compared. Their texts match the gains, and
        // the zero gain makes none.
        Assert.Equal(new[] { "5", "12", "10" }, shown.Take(3));
    }

    [Fact]
    public void ABallOnTheNetOrGroundBreaksTheStreakAndTheNetBurnsThreeSeconds()
    {
        Click("Play");
        Wait(1);
        Messenger.Broadcast("machine hit", true);
        AudioSource.played.Clear();
        DropBallOn("Net");
        // A ball landing on the net resets hitsInARow to 0.
        Assert.Equal(0, Field(ScoreManager.instance, "hitsInARow"));
        Assert.True(Shown("NetFire"));
        Assert.True(Played("net on fire"));
        // The net fire still burns at 2.4 seconds and is out by 2.8, which brackets the
        // three-second burn.
        Wait(2.4f);
        Assert.True(Shown("NetFire"));
        Wait(0.4f);
        Assert.False(Shown("NetFire"));
        Messenger.Broadcast("machine hit", true);
        // A ball landing on the ground also resets the streak.
        DropBallOn("GroundLeft");
        Assert.Equal(0, Field(ScoreManager.instance, "hitsInARow"));
    }

    [Fact]
    public void OnlyAReturnedBallDamagesTheMachine()
    {
        Click("Play");
        Wait(1);
        // A ball that never touched the racket does not lower the machine's health, and the round
        // goes on.
        DropBallOn("Machine");
        Assert.Equal(100, Health);
        Assert.True(GameManager.instance.isPlaying);
    }

    [Fact]
    public void TheRefillTimeReadsInMinutesThenSeconds()
    {
        // "-1" means that no out-of-lives time is stored.
        Assert.Equal("-1", LivesManager.instance.GetDisplayTimeToLives());
        // Sets the refill moment 90.5 seconds ahead, which is displayed as whole minutes.
        PlayerPrefs.SetString("OutOfLivesTime", UnbiasedTime.Instance.Now().AddSeconds(90.5).ToBinary().ToString());
        Assert.Equal("1 MIN", LivesManager.instance.GetDisplayTimeToLives());
        Wait(45);
        // After 45 seconds, 45.5 remain, and the display switches to seconds. Another 46 seconds
        // pass the refill moment, so the display shows "0 SEC" and lives are back to 20.
        Assert.Equal("45 SEC", LivesManager.instance.GetDisplayTimeToLives());
        Wait(46);
        Assert.Equal("0 SEC", LivesManager.instance.GetDisplayTimeToLives());
        Assert.Equal(20, LivesManager.instance.GetLivesLeft());
    }

    [Fact]
    public void HighscoresKeepTheTopFiveAndIgnoreScoresUnderOne()
    {
        // 0 and -3 are not saved. The other six are sorted descending, and only the top five are
        // kept, so 10 drops out.
        foreach (var score in new[] { 0, 40, 10, 60, 30, 50, 20, -3 }) HighscoreManager.SaveScore(score);
        Assert.Equal("60,50,40,30,20", PlayerPrefs.GetString("Highscores"));
        Assert.Equal(60, HighscoreManager.GetHighscore());
        Click("Highscores");
        Assert.Equal("1. 60\n2. 50\n3. 40\n4. 30\n5. 20\n", TextOf("List"));
    }

    [Fact]
    public void AScoreEqualToTheHighScoreIsNotNew()
    {
        HighscoreManager.SaveScore(6);
        Click("Play");
        Rally(() => Health == 75);
        LetBallThrough();
        Wait(0.8f);
        Assert.Equal(6, Score);
        Assert.Equal("SCORE: 6  / HIGH SCORE: 6", TextIn("GameOverPanel", "Score"));
    }

    static void RoundLost(int gameCount, int score)
    {
        // Stores the round number as gameCount, then broadcasts a lost game and the final score.
        // The challenge logic reads both.
        PlayerPrefs.SetInt("gameCount", gameCount);
        Messenger.Broadcast("end game", false);
        Messenger.Broadcast("score saved", score);
    }

    [Fact]
    public void ChallengesComeAtRoundFiveThenTwoRoundsAfterUzzi()
    {
        ToggleSetting("DisableDeath");
        Click("Play");
        var promotions = Find("PromotionManager").GetComponent<PromotionManager>();
        // For each challenge, the round before its start shows nothing, and its start round shows
        // the offer. After Accept, a score one below the target fails, the target itself succeeds,
        // and the active challenge is cleared. Uzzi ends at round 7, and Queen starts at round 9.
        foreach (var (challenge, round, target) in new[] { ("Uzzi", 4, 100), ("Queen", 8, 200) })
        {
            RoundLost(round, 0);
            Assert.False(Shown(challenge + "Challenge"));
            RoundLost(round + 1, 0);
            Assert.True(Shown(challenge + "Challenge"));
            Click("Accept");
            RoundLost(round + 2, target - 1);
            Assert.False(Shown(challenge + "Success"));
            RoundLost(round + 3, target);
            Assert.True(Shown(challenge + "Success"));
            Assert.Equal(string.Empty, promotions.activeChallenge);
        }
        // After both challenges the promotion is shown. It is hidden again at round 37 and returns
        // at round 76.
        Assert.True(Shown("TinyPassengers"));
        Click("Open");
        Assert.True(Logged("OpenURL: market://details?id=com.bridevo.wheee"));
        Click("Close");
        RoundLost(37, 0);
        Assert.False(Shown("TinyPassengers"));
        RoundLost(76, 0);
        Assert.True(Shown("TinyPassengers"));
    }

    [Fact]
    public void BoughtItemsAreKeptOnceEach()
    {
        var purchases = Get<PurchaseManager>("PurchaseManager");
        Assert.True(purchases.HasBoughtItem("Main Character"));
        Assert.False(purchases.HasBoughtItem("Queen"));
        purchases.SetBoughtItems("Queen");
        // Buying the same item twice stores it once in the comma-separated list.
        purchases.SetBoughtItems("Queen");
        Assert.Equal("Main Character,Queen", PlayerPrefs.GetString("BoughtItems"));
        Assert.True(purchases.HasBoughtItem("Queen"));
    }
}

/// <summary>The Messenger's listeners with 0 to 4 arguments, removal and mismatches.</summary>
public class MessengerTests : Play
{
    [Fact]
    public void ListenersHearTheirMessagesUntilRemoved()
    {
        string heard = "";
        Callback zero = () => heard += "0";
        Messenger.AddListener("zero", zero);
        Messenger.AddListener("zero", () => heard += "z");
        Messenger.AddListener<int>("one", a => heard += a);
        Messenger.AddListener<int, string>("two", (a, b) => heard += a + b);
        Messenger.AddListener<int, string, bool>("three", (a, b, c) => heard += a + b + c);
        Messenger.AddListener<int, int, int, int>("four", (a, b, c, d) => heard += a + b + c + d);
        Messenger.Broadcast("zero");
        Messenger.Broadcast("one", 1);
        Messenger.Broadcast("two", 2, "b");
        Messenger.Broadcast("three", 3, "c", true);
        Messenger.Broadcast("four", 1, 2, 3, 4);
        Messenger.Broadcast("nobody listens");
        // Each listener appends its arguments. `heard += a + b + c + d` adds the ints first (1 + 2
        // + 3 + 4 = 10), while `a + b` with a string gives "2b" and the bool prints as "True".
        // "nobody listens" has no listeners and does not throw.
        Assert.Equal("0z12b3cTrue10", heard);
        Messenger.RemoveListener("zero", zero);
        // Only the removed delegate stops hearing "zero"; the lambda still appends "z".
        Messenger.Broadcast("zero");
        Assert.Equal("0z12b3cTrue10z", heard);
    }

    [Fact]
    public void MismatchedListenersAndBroadcastsThrow()
    {
        Callback<int> listener = a => { };
        // The type argument is inferred from Callback<int>, which fixes "one" as a single-int
        // message.
        Messenger.AddListener("one", listener);
        // Once "one" carries an int, adding, broadcasting or removing with a string listener
        // throws, and so does removing from a message that was never added.
        Assert.Throws<Messenger.ListenerException>(() => Messenger.AddListener<string>("one", a => { }));
        Assert.Throws<Messenger.ListenerException>(() => Messenger.Broadcast("one", "text"));
        Assert.Throws<Messenger.ListenerException>(() => Messenger.RemoveListener<string>("one", a => { }));
        Assert.Throws<Messenger.ListenerException>(() => Messenger.RemoveListener("never added", () => { }));
        Messenger.RemoveListener("one", listener);
        // With its last listener removed, "one" can be broadcast without error, but removing that
        // listener a second time throws.
        Messenger.Broadcast("one", 1);
        Assert.Throws<Messenger.ListenerException>(() => Messenger.RemoveListener("one", listener));
    }
}
