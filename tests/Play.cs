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

    /// <summary>A fresh start: the last scene unloaded, PlayerPrefs cleared, its listeners and services gone.</summary>
    protected Play()
    {
        Player.Unload();
        PlayerPrefs.DeleteAll();
        ((Dictionary<string, Delegate>)typeof(Messenger).GetField("listeners", Any).GetValue(null)).Clear();
        typeof(PurchaseManager).GetField("storeController", Any).SetValue(null, null);
        typeof(PurchaseManager).GetField("storeExtensionProvider", Any).SetValue(null, null);
        Analytics.events.Clear();
        GooglePlayGames.PlayGamesPlatform.boards.Clear();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        UnityPurchasing.SetStorePaysForTests(false);
        Screen.width = 1280;
        Screen.height = 720;
        Scene.Load();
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

    static IEnumerable<GameObject> FlyingBalls()
    {
        return Player.Objects.Where(g => g.CompareTag("Ball") && g.activeInHierarchy && !g.GetComponent<Rigidbody2D>().isKinematic);
    }

    /// <summary>Waits for the next ball coming at the racket and swings just before it arrives; returns the ball when it flies back.</summary>
    protected static GameObject Swing(float timeout = 10)
    {
        var racket = Find("Racket").transform;
        for (float t = 0; t < timeout; t += Player.FrameTime)
        {
            var ball = FlyingBalls().FirstOrDefault(b =>
            {
                var body = b.GetComponent<Rigidbody2D>();
                var gap = ((Vector2)b.transform.position - (Vector2)racket.position).magnitude - 0.8f;
                return body.velocity.x < 0 && gap < body.velocity.magnitude * 0.1f;
            });
            if (ball != null)
            {
                Click("Touch");
                Wait(0.3f);
                return ball.GetComponent<BallController>().hasTouchedRacket ? ball : null;
            }
            Wait(Player.FrameTime);
        }
        return null;
    }

    /// <summary>Returns the next ball and waits until it has met the machine.</summary>
    protected static void HitMachine()
    {
        var ball = Swing();
        Assert.True(ball != null, "the ball did not fly back");
        for (float t = 0; t < 3 && FlyingBalls().Contains(ball); t += Player.FrameTime) Wait(Player.FrameTime);
    }

    /// <summary>Waits until a ball has hit the character (or the round is otherwise over).</summary>
    protected static void LetBallThrough(float timeout = 10)
    {
        for (float t = 0; t < timeout && GameManager.instance.isPlaying; t += 0.1f) Wait(0.1f);
    }
}
