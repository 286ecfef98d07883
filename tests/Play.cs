// Each test loads the example's scene afresh and plays it with the clicks and waits a player would use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>A fresh start: PlayerPrefs cleared, services reset, the scene loaded and run for a moment.</summary>
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Analytics.events.Clear();
        GooglePlayGames.PlayGamesPlatform.boards.Clear();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        UnityPurchasing.SetStorePaysForTests(false);
        Restart();
    }

    /// <summary>Starts the game again as a new run of the app: PlayerPrefs kept, the last scene and its listeners gone.</summary>
    protected static void Restart(int width = 1280, int height = 720, bool run = true)
    {
        Player.Unload();
        ((Dictionary<string, Delegate>)typeof(Messenger).GetField("listeners", Any).GetValue(null)).Clear();
        typeof(PurchaseManager).GetField("storeController", Any).SetValue(null, null);
        typeof(PurchaseManager).GetField("storeExtensionProvider", Any).SetValue(null, null);
        Screen.width = width;
        Screen.height = height;
        UnityEngine.Random.InitState(7);
        Scene.Load();
        if (run) Wait(0.1f);
    }

    /// <summary>Plays a round with that many lives saved and loses it, back on the start screen.</summary>
    protected static void LoseWithLivesLeft(int lives)
    {
        PlayerPrefs.SetInt("LivesLeft", lives);
        Restart();
        Click("Play");
        LetBallThrough();
        Wait(0.8f);
        Click("Home");
    }

    /// <summary>Settings, the setting's button, Close: Winning puts the win collider that returns every ball on or off.</summary>
    protected static void ToggleSetting(string button)
    {
        Click("Settings");
        Click(button);
        Click("Close");
    }

    /// <summary>Beats Level 1 with the win collider, then turns it off from the pause panel and loses on Level 2.</summary>
    protected static void LoseOnLevelTwo()
    {
        ToggleSetting("Winning");
        Click("Play");
        for (float t = 0; t < 30 && !Events("Game.LevelReached").Any(); t += 0.5f) Wait(0.5f);
        Wait(12);
        Click("Pause");
        ToggleSetting("Winning");
        Click("Resume");
        LetBallThrough();
    }

    protected static string TextIn(string panel, string name) { return Find(panel).transform.FindChild(name).GetComponent<Text>().text; }

    protected static void OpenShop()
    {
        Click("Shop");
        Wait(0.1f);
    }

    protected static void Click(string name) { Assert.True(Host.Click(name), "no active button " + name); }

    protected static void Wait(float seconds) { Host.Wait(seconds); }

    protected static GameObject Find(string name) { return Scene.Find(name); }

    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    protected static bool Shown(string name) { return Find(name).activeInHierarchy; }

    protected static string TextOf(string name) { return Get<Text>(name).text; }

    protected static object Field(object target, string name) { return target.GetType().GetField(name, Any).GetValue(target); }

    protected static List<IDictionary<string, object>> Events(string name)
    {
        return Analytics.events.Where(e => e.Key == name).Select(e => e.Value).ToList();
    }

    protected static bool Logged(string line) { return UnityEngine.Debug.lines.Any(l => l.Contains(line)); }

    protected static int Score { get { return ScoreManager.instance.GetCurrent(); } }

    protected static IEnumerable<GameObject> FlyingBalls()
    {
        return Player.Objects.Where(g => g.CompareTag("Ball") && g.activeInHierarchy && !g.GetComponent<Rigidbody2D>().isKinematic);
    }

    /// <summary>Swings at every ball that comes at the racket, as a player would, until the condition holds.</summary>
    protected static void Rally(Func<bool> until, float timeout = 30)
    {
        var racket = Find("Racket").transform;
        for (float t = 0; t < timeout && !until(); t += Player.FrameTime)
        {
            bool near = FlyingBalls().Any(b =>
            {
                var body = b.GetComponent<Rigidbody2D>();
                var gap = ((Vector2)b.transform.position - (Vector2)racket.position).magnitude - 0.8f;
                return body.velocity.x < 0 && gap < body.velocity.magnitude * 0.1f;
            });
            if (near && Get<Animator>("Character").stateName != "Stroke") Click("Touch");
            Wait(Player.FrameTime);
        }
        Assert.True(until(), "the rally did not get there");
    }

    protected static int Health { get { return Get<HealthBarController>("HealthBar").percentage; } }

    /// <summary>Lets the balls through until the round is lost.</summary>
    protected static void LetBallThrough()
    {
        for (float t = 0; t < 10 && GameManager.instance.isPlaying; t += 0.1f) Wait(0.1f);
        Assert.False(GameManager.instance.isPlaying);
    }

    protected static AudioSource Source(string name) { return Get<AudioSource>(name); }

    protected static bool Played(string sound) { return AudioSource.played.Any(p => p.EndsWith(": " + sound)); }
}
