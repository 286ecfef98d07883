/*
 * Drives whole rounds through the running scene. Each test clicks buttons, lets simulated time
 * pass with Wait, or rallies until a condition holds, then checks panels, texts, audio sources,
 * analytics events, score, lives and the machine's health. Several tests clear AudioSource.played
 * partway so that Played only sees sounds from the steps that follow. Expected scores are written
 * as sums of racket points and bonuses, so each term can be traced to one hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starting, playing, winning and losing rounds.</summary>
public class RoundTests : Play
{
    [Fact]
    public void StartShowsTheStartScreenAndSignsIn()
    {
        // Before the first frame the menu music is not yet playing; one frame later it is.
        Restart(run: false);
        Assert.False(Source("menuMusic").isPlaying);
        Wait(Player.FrameTime);
        Assert.True(Source("menuMusic").isPlaying);
        foreach (var button in new[] { "Play", "Settings", "Highscores", "Shop", "RemoveAds", "Rate" })
            Assert.True(Shown(button), button);
        Assert.Equal("20", TextOf("LivesText"));
        Assert.True(Logged("Authenticated!"));
        Assert.True(Logged("OnInitialized: PASS"));
        // The camera's orthographic size depends on the screen shape: 5.2 by default, 6.66 at 4:3
        // (1024x768) and 5.61 at 3:2 (1440x960).
        Assert.Equal(5.2f, Get<Camera>("Camera").orthographicSize);
        Restart(1024, 768);
        Assert.Equal(6.66f, Get<Camera>("Camera").orthographicSize);
        Restart(1440, 960);
        Assert.Equal(5.61f, Get<Camera>("Camera").orthographicSize);
    }

    [Fact]
    public void PlayStartsARoundAndTheMachineShoots()
    {
        Click("Play");
        Assert.True(Shown("InGamePanel"));
        Assert.False(Shown("StartPanel"));
        Assert.Equal("0", TextOf("Score"));
        Assert.Equal("Level 1 music", Source("music").clip.name);
        Assert.True(Source("music").isPlaying);
        // gameCount counts started rounds, so the first Play makes it 1.
        Assert.Equal(1, GameManager.instance.gameCount);
        Assert.Single(Events("Game.Started"));
        Wait(1);
        Assert.NotEmpty(FlyingBalls());
        Assert.True(Played("machineShoot"));
    }

    [Fact]
    public void PlayWithNoLivesOpensTheLivesPanel()
    {
        LoseWithLivesLeft(1);
        Click("Play");
        // With no lives left, Play opens the lives panel instead of a round, and gameCount stays
        // at 1.
        Assert.True(Shown("LivesPanel"));
        Assert.False(Shown("InGamePanel"));
        Assert.Equal(1, GameManager.instance.gameCount);
    }

    [Fact]
    public void ASwingReturnsTheBallAndScoresRacketPoints()
    {
        Click("Play");
        // Cleared so that the swing and racket sounds checked below can only come from this rally.
        AudioSource.played.Clear();
        Rally(() => FlyingBalls().Any(b => b.GetComponent<BallController>().hasTouchedRacket));
        Assert.True(Played("swing"));
        Assert.True(Played("raquet"));
        Assert.Equal(1, Score);
        // The point indicator is checked only after 0.4 seconds, not at the moment of the hit.
        Wait(0.4f);
        Assert.Contains(Player.Objects, g => g.name == "PointIndicator(Clone)" && g.activeInHierarchy);
    }

    [Fact]
    public void HittingTheMachineDamagesItAndScoresCombos()
    {
        Click("Play");
        AudioSource.played.Clear();
        // The camera position is saved so the test can show that a machine hit moves the camera.
        var camera = Find("Camera").transform.localPosition;
        Rally(() => Health == 75);
        // One racket point for the return, plus 5 for the first machine hit.
        Assert.Equal(1 + 5, Score);
        Assert.Equal("FIRST HIT!", TextIn("Combo(Clone)", "Text"));
        Assert.NotEqual(camera, Find("Camera").transform.localPosition);
        Rally(() => Health == 50);
        // The second rally adds another racket point and a combo of 12: 1 + 5 + 1 + 12 = 19.
        Assert.Equal(1 + 5 + 1 + 12, Score);
        Assert.Equal("COMBO!", TextIn("Combo(Clone)", "Text"));
        // At 50 health, two fire objects burn and the fire loop plays its second clip.
        Assert.Equal(2, Player.Objects.Count(g => g.name.StartsWith("Fire ") && g.activeSelf));
        Assert.Equal("fire2", Source("fireLoop").clip.name);
        Assert.True(Source("fireLoop").isPlaying);
        Assert.True(Played("machineHit"));
    }

    [Fact]
    public void TheMachineHealsOneStepAtATime()
    {
        ToggleSetting("DisableDeath");
        Click("Play");
        Rally(() => Health == 50);
        AudioSource.played.Clear();
        // The machine heals one 25-point step after about five seconds: 50 becomes 75, then 100
        // five seconds later.
        Wait(5.1f);
        Assert.Equal(75, Health);
        Assert.True(Played("machineRecharge"));
        Wait(5);
        Assert.Equal(100, Health);
        // At full health every fire object is inactive again.
        Assert.DoesNotContain(Player.Objects, g => g.name.StartsWith("Fire ") && g.activeSelf);
    }

    [Fact]
    public void TheFourthHitDestroysTheMachineAndTheNextLevelFollows()
    {
        var points = new System.Collections.Generic.List<string>();
        // Records each "points added" message as "name points", so the bonuses can be checked in
        // order.
        Messenger.AddListener<int, string>("points added", (p, name) => points.Add(name + " " + p));
        Click("Play");
        Rally(() => Events("Game.LevelReached").Any());
        Assert.Equal("Level 1", Events("Game.LevelReached")[0]["level"]);
        // Racket entries are left out because their number depends on how long the rallies last.
        // The four machine hits give 5, then combos of 12, 18 and 24, and destroying the machine
        // adds 50.
        Assert.Equal(new[] { "perfect start 5", "combo 12", "combo 18", "combo 24", "destroy 50" }, points.Where(p => !p.StartsWith("racket")));
        // At level 1 each racket entry is worth one point, so the score is the racket count plus 5
        // + 12 + 18 + 24 + 50 = 109.
        Assert.Equal(points.Count(p => p.StartsWith("racket")) + 5 + 12 + 18 + 24 + 50, Score);
        Wait(1);
        Assert.Equal("Celebrate", Get<Animator>("Character").stateName);
        // After the celebration the next level begins. Level 2 doubles the racket points to 2,
        // sets the machine's heal loop to 4 and restores full health.
        Wait(10.5f);
        Assert.Equal("Level 2 music", Source("music").clip.name);
        Assert.Equal(2, ScoreManager.instance.racketHitPoints);
        Assert.Equal(4, Get<MachineDamageController>("Machine").healthLoopTime);
        Assert.Equal(100, Health);
        Wait(1);
        Assert.NotEmpty(FlyingBalls());
    }

    [Fact]
    public void AfterLevelThreeTheWinShowPlaysAndHellfireCannotBeDamaged()
    {
        ToggleSetting("Winning");
        Click("Play");
        // Waits in 0.1-second steps until the third level is reached, for at most 90 seconds of
        // simulated time.
        for (float t = 0; t < 90 && Events("Game.LevelReached").Count < 3; t += 0.1f) Wait(0.1f);
        Assert.Equal("Level 3", Events("Game.LevelReached")[2]["level"]);
        AudioSource.played.Clear();
        // About 3.5 seconds after level 3, particles, win music and the fireworks sound start. The
        // win panel follows 1.2 seconds later.
        Wait(3.5f);
        Assert.True(Find("ParticlesA").GetComponent<ParticleSystem>().particleCount > 0);
        Assert.True(Source("winMusic").isPlaying);
        Assert.True(Played("fireworksSound"));
        Wait(1.2f);
        Assert.True(Shown("WinningPanel"));
        // At first only "You Win" shows; "Not" appears 8 seconds later, after the fireworks.
        Assert.True(Shown("You") && Shown("Win") && !Shown("Not"));
        Wait(2.5f);
        Assert.Contains(Player.Objects, g => g.name == "Firework(Clone)" && g.activeSelf);
        Wait(5.5f);
        Assert.True(Shown("Not"));
        Wait(6);
        Assert.Equal("Hellfire music", Source("music").clip.name);
        Assert.False(Shown("HealthBar"));
        // In the hellfire stage the health bar is hidden and the machine's collider is off, so
        // balls cannot damage it.
        Assert.False(Get<Collider2D>("Machine").enabled);
        Wait(5);
        // Five more seconds bring no fourth level event.
        Assert.Equal(3, Events("Game.LevelReached").Count);
    }

    [Fact]
    public void LosingARoundCostsALifeAndShowsTheScore()
    {
        Click("Play");
        Rally(() => Score == 1);
        AudioSource.played.Clear();
        LetBallThrough();
        Assert.True(Played("playerDeath"));
        // Losing a round costs one of the 20 lives.
        Assert.Equal(19, LivesManager.instance.GetLivesLeft());
        Assert.True(Source("menuMusic").isPlaying);
        Assert.Equal("Level 1", Events("Game.Over")[0]["level"]);
        Wait(0.8f);
        Assert.True(Shown("GameOverPanel"));
        int score = Score;
        // The first loss beats the empty high score, so it is shown as new, saved locally and
        // posted to the score leaderboard.
        Assert.Equal("NEW HIGH SCORE: " + score, TextIn("GameOverPanel", "Score"));
        Assert.Equal(score, HighscoreManager.GetHighscore());
        Assert.Equal(score, GooglePlayGames.PlayGamesPlatform.boards[GPGSIds.leaderboard_score]);
        // A second round lost at once scores 0, so the panel shows that score next to the earlier
        // high score.
        Click("PlayAgain");
        LetBallThrough();
        Wait(0.8f);
        Assert.Equal("SCORE: 0  / HIGH SCORE: " + score, TextIn("GameOverPanel", "Score"));
    }

    [Fact]
    public void LosingOnALaterLevelSendsTheMachineBackToLevelOne()
    {
        LoseOnLevelTwo();
        Assert.Equal("Level 2", Events("Game.Over")[0]["level"]);
        Wait(5);
        // Five seconds after the game ends, the machine is back on level 1.
        Assert.Equal("Level 1", MachineController.instance.GetMachineLevelName());
        Assert.True(Source("menuMusic").isPlaying);
    }

    [Fact]
    public void PauseFreezesTheGameUntilResume()
    {
        Click("Play");
        Wait(0.8f);
        Click("Pause");
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("InGamePanel"));
        // Pausing sets timeScale to 0, so the ball does not move during the one-second wait. The
        // round's music is muted and the menu music plays instead.
        Assert.Equal(0, Time.timeScale);
        var ball = FlyingBalls().First().transform.position;
        Wait(1);
        Assert.Equal(ball, FlyingBalls().First().transform.position);
        Assert.Equal(0, Source("music").volume);
        Assert.True(Source("menuMusic").isPlaying);
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("InGamePanel"));
        Assert.True(Source("music").isPlaying);
        // After resuming, the menu music stops within 0.6 seconds.
        Wait(0.6f);
        Assert.False(Source("menuMusic").isPlaying);
        // A combo popup that is showing when the game pauses is gone 0.1 seconds after resuming.
        Rally(() => Shown("Combo(Clone)"));
        Click("Pause");
        Click("Resume");
        Wait(0.1f);
        Assert.False(Shown("Combo(Clone)"));
        // Two pause-and-resume cycles produce four Game.Paused events in total.
        Assert.Equal(4, Events("Game.Paused").Count);
    }

    [Fact]
    public void HomeFromPauseGoesBackToTheStartScreen()
    {
        Click("Play");
        Wait(1);
        Click("Pause");
        Click("Home");
        Assert.True(Shown("StartPanel"));
        Assert.False(Shown("PausePanel") || Shown("InGamePanel"));
        // Going home from pause restores timeScale to 1 and costs no life.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(20, LivesManager.instance.GetLivesLeft());
        Wait(1);
        Assert.True(Source("menuMusic").isPlaying);
        Assert.Equal(1, Source("menuMusic").volume);
        Assert.False(Source("music").isPlaying);
        Click("Play");
        // Going home during the level-up pause must not let the next level start. Twelve seconds
        // later no round is running and no balls fly.
        Rally(() => Events("Game.LevelReached").Any());
        Click("Pause");
        Click("Home");
        Assert.True(Shown("StartPanel"));
        Wait(12);
        Assert.False(GameManager.instance.isPlaying);
        Assert.Empty(FlyingBalls());
    }
}
